// Stand-in for Microsoft SQL Server and its client System.Data.SqlClient (no SQL Server can be had here, and Mono's
// SqlClient has nothing to talk to). The members FlexReport calls: SqlConnection, SqlCommand, SqlBulkCopy with its
// column mappings and SqlClientFactory. They hand on to a SQLite file through Mono.Data.Sqlite; the connection string
// names that file ("Data Source=/path/FlexReport.sqlite"). The T-SQL sent is made SQLite's by TSql (TSql.cs).
// Compiled as source into a program, these types take precedence over System.Data.dll's (warning CS0436).
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    /// <summary>
    /// As in the OleDb stub, CreateParameter, CreateDataAdapter and the rest are not overridden, so
    /// they give null.
    /// </summary>
    public sealed class SqlClientFactory : DbProviderFactory
    {
        public static readonly SqlClientFactory Instance = new SqlClientFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlCommand();
        }
    }

    // Write-ahead logging (Journal Mode=WAL) lets a reader stay open while another connection writes, as SQL Server does.
    public sealed class SqlConnection : DbConnection
    {
        private readonly SqliteConnection m_Inner = new SqliteConnection();
        private string m_ConnectionString = string.Empty;

        static SqlConnection()
        {
            TSql.RegisterFunctions();
        }

        public SqlConnection()
        {
        }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return m_Inner; }
        }

        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                m_ConnectionString = value ?? string.Empty;
                m_Inner.ConnectionString = m_ConnectionString + ";Journal Mode=WAL";
            }
        }

        public override string Database
        {
            get { return m_Inner.Database; }
        }

        public override string DataSource
        {
            get { return m_Inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return m_Inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return m_Inner.State; }
        }

        public override void Open()
        {
            m_Inner.Open();
        }

        public override void Close()
        {
            m_Inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            m_Inner.ChangeDatabase(databaseName);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return m_Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCommand(string.Empty, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCommand : DbCommand
    {
        private readonly SqliteCommand m_Inner = new SqliteCommand();
        private SqlConnection m_Connection;
        private string m_CommandText = string.Empty;

        public SqlCommand()
        {
        }

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public override string CommandText
        {
            get { return m_CommandText; }
            set { m_CommandText = value ?? string.Empty; }
        }

        public override int CommandTimeout { get; set; } = 30;

        public override CommandType CommandType
        {
            get { return m_Inner.CommandType; }
            set { m_Inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return m_Inner.UpdatedRowSource; }
            set { m_Inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set
            {
                m_Connection = (SqlConnection)value;
                m_Inner.Connection = m_Connection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            // There is no typed Parameters as SqlCommand has. Parameters gives SQLite's
            // collection, and CreateParameter gives SqliteParameters.
            get { return m_Inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return m_Inner.Transaction; }
            set { m_Inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            m_Inner.Cancel();
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return m_Inner.CreateParameter();
        }

        // The T-SQL made SQLite's; as on SQL Server, a timeout of 0 waits without limit.
        private SqliteCommand Inner()
        {
            m_Inner.CommandText = TSql.ToSqlite(m_CommandText);
            m_Inner.CommandTimeout = CommandTimeout == 0 ? int.MaxValue / 1000 : CommandTimeout;
            return m_Inner;
        }

        /// <summary>
        /// This returns SQLite's reader, not a SqlDataReader, so a cast to SqlDataReader fails.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Inner().ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            return Inner().ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return Inner().ExecuteScalar();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlBulkCopyColumnMapping
    {
        public SqlBulkCopyColumnMapping(string sourceColumn, string destinationColumn)
        {
            SourceColumn = sourceColumn;
            DestinationColumn = destinationColumn;
        }

        public string SourceColumn { get; private set; }

        public string DestinationColumn { get; private set; }
    }

    public sealed class SqlBulkCopyColumnMappingCollection : Collection<SqlBulkCopyColumnMapping>
    {
        public SqlBulkCopyColumnMapping Add(string sourceColumn, string destinationColumn)
        {
            SqlBulkCopyColumnMapping oMapping = new SqlBulkCopyColumnMapping(sourceColumn, destinationColumn);
            Add(oMapping);
            return oMapping;
        }
    }

    // Copies the rows of a DataTable into DestinationTableName in one transaction (the service's BatchSize is the whole table).
    public sealed class SqlBulkCopy : IDisposable
    {
        private readonly string m_ConnectionString;
        private readonly SqlBulkCopyColumnMappingCollection m_ColumnMappings = new SqlBulkCopyColumnMappingCollection();

        public SqlBulkCopy(string connectionString)
        {
            m_ConnectionString = connectionString;
        }

        public int BulkCopyTimeout { get; set; }

        public int BatchSize { get; set; }

        public string DestinationTableName { get; set; }

        public SqlBulkCopyColumnMappingCollection ColumnMappings
        {
            get { return m_ColumnMappings; }
        }

        /// <summary>
        /// Only mapped columns are copied, matched by name. With no mappings, the real SqlBulkCopy
        /// maps columns by position, which this stub does not.
        /// </summary>
        public void WriteToServer(DataTable table)
        {
            string[] strSource = new string[m_ColumnMappings.Count];
            StringBuilder oColumns = new StringBuilder();
            StringBuilder oValues = new StringBuilder();
            for (int i = 0; i < strSource.Length; i++)
            {
                strSource[i] = m_ColumnMappings[i].SourceColumn;
                oColumns.Append(i == 0 ? "" : ",").Append('[').Append(m_ColumnMappings[i].DestinationColumn).Append(']');
                oValues.Append(i == 0 ? "@p" : ",@p").Append(i);
            }
            using (SqlConnection oConn = new SqlConnection(m_ConnectionString))
            {
                oConn.Open();
                using (SqliteCommand oCmd = oConn.Inner.CreateCommand())
                {
                    oCmd.CommandTimeout = BulkCopyTimeout == 0 ? int.MaxValue / 1000 : BulkCopyTimeout;
                    oCmd.CommandText = "INSERT INTO " + DestinationTableName + " (" + oColumns + ") VALUES (" + oValues + ")";
                    for (int i = 0; i < strSource.Length; i++)
                        oCmd.Parameters.Add(new SqliteParameter("@p" + i));
                    using (SqliteTransaction oTransaction = oConn.Inner.BeginTransaction())
                    {
                        foreach (DataRow oRow in table.Rows)
                        {
                            for (int i = 0; i < strSource.Length; i++)
                                oCmd.Parameters[i].Value = oRow[strSource[i]];
                            oCmd.ExecuteNonQuery();
                        }
                        oTransaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Close and Dispose do nothing here; WriteToServer disposes its own connection each time.
        /// </summary>
        public void Close()
        {
        }

        void IDisposable.Dispose()
        {
        }
    }
}
