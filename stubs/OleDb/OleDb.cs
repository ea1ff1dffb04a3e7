// Stand-in for Microsoft Access (the Jet engine) and its client System.Data.OleDb, which Mono does not implement (its
// OleDbConnection constructor throws). The members FlexReport calls: OleDbConnection, OleDbCommand with its parameters,
// OleDbDataReader, OleDbDataAdapter, OleDbType and OleDbFactory. They hand on to SQLite files through Mono.Data.Sqlite:
// the .mdb named by the Jet connection string's Data Source (a Windows path) is a SQLite database. The Jet SQL sent is
// made SQLite's by Jet (Jet.cs), which also attaches the files of the database's linked tables.
// Compiled as source into a program, these types take precedence over System.Data.dll's (warning CS0436).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Only three members here, while the real OleDbType has many more, such as Integer, Boolean
    /// and VarWChar.
    /// </summary>
    public enum OleDbType
    {
        Date,
        Numeric,
        VarChar
    }

    public sealed class OleDbFactory : DbProviderFactory
    {
        public static readonly OleDbFactory Instance = new OleDbFactory();

        public override DbConnection CreateConnection()
        {
            return new OleDbConnection();
        }

        /// <summary>
        /// Only connections and commands are made here. CreateParameter, CreateDataAdapter and the
        /// rest are not overridden, so they give DbProviderFactory's null, unlike the real
        /// OleDbFactory.
        /// </summary>
        public override DbCommand CreateCommand()
        {
            return new OleDbCommand();
        }
    }

    public sealed class OleDbConnection : DbConnection
    {
        private readonly SqliteConnection m_Inner = new SqliteConnection();
        private string m_ConnectionString = string.Empty;
        private string m_DataSource = string.Empty;

        static OleDbConnection()
        {
            Jet.RegisterFunctions();
        }

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return m_Inner; }
        }

        // As Jet, a missing file is an error, not a new database. Write-ahead logging lets a reader of one connection stay
        // open while another writes, as Jet's page locks allow (Mono.Data.Sqlite sets the journal mode at each Open).
        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                m_ConnectionString = value;
                // Only Data Source is read; Provider and the other keywords are ignored. A real
                // OleDbConnection throws when no Provider is named.
                m_DataSource = (string)new DbConnectionStringBuilder { ConnectionString = value }["Data Source"];
                DbConnectionStringBuilder oSqlite = new DbConnectionStringBuilder();
                oSqlite.Add("Data Source", Jet.MapPath(m_DataSource));
                oSqlite.Add("FailIfMissing", "True");
                oSqlite.Add("Journal Mode", "WAL");
                m_Inner.ConnectionString = oSqlite.ConnectionString;
            }
        }

        public override string Database
        {
            get { return m_DataSource; }
        }

        public override string DataSource
        {
            get { return m_DataSource; }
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
            Jet.Prepare(m_Inner, Jet.MapPath(m_DataSource));
        }

        public override void Close()
        {
            m_Inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return m_Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(string.Empty, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    // Each execution runs a SQLite command of its own, finished when done (a reader's when the reader closes), so that
    // closing the connection closes the file.
    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection m_Parameters = new OleDbParameterCollection();
        private OleDbConnection m_Connection;
        private string m_CommandText = string.Empty;

        public OleDbCommand()
        {
            CommandTimeout = 30;
        }

        public OleDbCommand(string cmdText) : this()
        {
            CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection) : this(cmdText)
        {
            Connection = connection;
        }

        public override string CommandText
        {
            get { return m_CommandText; }
            set { m_CommandText = value ?? string.Empty; }
        }

        public override int CommandTimeout { get; set; }

        /// <summary>
        /// CommandType is kept, but Bind always sends the text as SQL. A real OleDbCommand also
        /// runs StoredProcedure and TableDirect.
        /// </summary>
        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set { m_Connection = (OleDbConnection)value; }
        }

        public new OleDbParameterCollection Parameters
        {
            get { return m_Parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_Parameters; }
        }

        /// <summary>
        /// The transaction is kept but never handed to the SQLite command. A real OleDbCommand
        /// throws when its connection has a pending local transaction and none is set.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// Does nothing here, while the real OleDbCommand tries to cancel a running command.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        // As OleDb, parameters are bound by position: the n-th marker (? or @name) takes the n-th parameter. A timeout
        // of 0 waits without limit.
        private SqliteCommand Bind()
        {
            int iMarkers;
            SqliteCommand oCmd = new SqliteCommand(Jet.ToSqlite(m_CommandText, out iMarkers), m_Connection.Inner);
            oCmd.CommandTimeout = CommandTimeout == 0 ? int.MaxValue / 1000 : CommandTimeout;
            for (int i = 0; i < iMarkers; i++)
                oCmd.Parameters.Add(new SqliteParameter("@p" + i, m_Parameters[i].Value ?? DBNull.Value));
            return oCmd;
        }

        public new OleDbDataReader ExecuteReader()
        {
            return (OleDbDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand oCmd = Bind();
            return new OleDbDataReader(oCmd.ExecuteReader(behavior), oCmd);
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand oCmd = Bind())
                return oCmd.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand oCmd = Bind())
                return oCmd.ExecuteScalar();
        }
    }

    // The value's own type is bound (SQLite's columns take any type), so the OleDbType given is not kept.
    public sealed class OleDbParameter : DbParameter
    {
        public override DbType DbType { get; set; }

        /// <summary>
        /// Direction is kept, but Bind passes only Value, so Output and ReturnValue parameters are
        /// never filled as they are in OleDb.
        /// </summary>
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override object Value { get; set; }

        public override void ResetDbType()
        {
        }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> m_Items = new List<OleDbParameter>();

        public OleDbParameter Add(string parameterName, OleDbType oleDbType)
        {
            return Add(new OleDbParameter { ParameterName = parameterName });
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType, int size, string sourceColumn)
        {
            return Add(new OleDbParameter { ParameterName = parameterName, Size = size, SourceColumn = sourceColumn });
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter { ParameterName = parameterName, Value = value });
        }

        private OleDbParameter Add(OleDbParameter parameter)
        {
            m_Items.Add(parameter);
            return parameter;
        }

        public override int Count
        {
            get { return m_Items.Count; }
        }

        public override object SyncRoot
        {
            get { return m_Items; }
        }

        public override int Add(object value)
        {
            m_Items.Add((OleDbParameter)value);
            return m_Items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object oValue in values)
                Add(oValue);
        }

        public override void Clear()
        {
            m_Items.Clear();
        }

        public override bool Contains(object value)
        {
            return IndexOf(value) >= 0;
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_Items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return m_Items.IndexOf(value as OleDbParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return m_Items.FindIndex(x => string.Equals(x.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            m_Items.Insert(index, (OleDbParameter)value);
        }

        public override void Remove(object value)
        {
            m_Items.Remove((OleDbParameter)value);
        }

        public override void RemoveAt(int index)
        {
            m_Items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            m_Items.RemoveAt(IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return m_Items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            // For a name that is not in the collection, IndexOf gives -1, and List then throws
            // ArgumentOutOfRangeException. The real collection throws IndexOutOfRangeException.
            return m_Items[IndexOf(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            m_Items[index] = (OleDbParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            m_Items[IndexOf(parameterName)] = (OleDbParameter)value;
        }
    }

    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly DbDataReader m_Inner;
        private readonly SqliteCommand m_Command;

        internal OleDbDataReader(DbDataReader inner, SqliteCommand command)
        {
            m_Inner = inner;
            m_Command = command;
        }

        public override int Depth { get { return m_Inner.Depth; } }
        public override int FieldCount { get { return m_Inner.FieldCount; } }
        public override bool HasRows { get { return m_Inner.HasRows; } }
        public override bool IsClosed { get { return m_Inner.IsClosed; } }
        public override int RecordsAffected { get { return m_Inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return m_Inner[ordinal]; } }
        public override object this[string name] { get { return m_Inner[name]; } }
        public override bool GetBoolean(int ordinal) { return m_Inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return m_Inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return m_Inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return m_Inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return m_Inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return m_Inner.GetDataTypeName(ordinal); }
        // A date computed by a query comes from SQLite as text.
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(m_Inner.GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override decimal GetDecimal(int ordinal) { return m_Inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return m_Inner.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return m_Inner.GetEnumerator(); }
        public override Type GetFieldType(int ordinal) { return m_Inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return m_Inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return m_Inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return m_Inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return m_Inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return m_Inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return m_Inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return m_Inner.GetOrdinal(name); }
        public override DataTable GetSchemaTable() { return m_Inner.GetSchemaTable(); }
        public override string GetString(int ordinal) { return m_Inner.GetString(ordinal); }
        public override object GetValue(int ordinal) { return m_Inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return m_Inner.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return m_Inner.IsDBNull(ordinal); }
        public override bool NextResult() { return m_Inner.NextResult(); }
        public override bool Read() { return m_Inner.Read(); }
        public override void Close() { m_Inner.Close(); m_Command.Dispose(); }
    }

    // Update(DataTable) writes the table's added rows through InsertCommand, as DbDataAdapter does.
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        /// <summary>
        /// This is the only constructor. The real OleDbDataAdapter also takes no argument, an
        /// OleDbCommand, or two strings.
        /// </summary>
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        public new OleDbCommand InsertCommand
        {
            get { return (OleDbCommand)base.InsertCommand; }
            set { base.InsertCommand = value; }
        }
    }
}
