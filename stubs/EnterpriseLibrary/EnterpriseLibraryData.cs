// Stand-in for Microsoft Enterprise Library Data Access Application Block (Microsoft.Practices.EnterpriseLibrary.Data),
// which NuGet does not serve. Only the members FlexReport calls: DatabaseFactory.CreateDatabase(), Database and the
// "dataConfiguration" section (DatabaseSettings). The provider factory is the one named by the connection string's
// providerName: the stand-in compiled into the same assembly (type <providerName>.<last part>Factory, static Instance).
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    public class DatabaseSettings : ConfigurationSection
    {
        [ConfigurationProperty("defaultDatabase", IsRequired = true)]
        public string DefaultDatabase
        {
            get { return (string)this["defaultDatabase"]; }
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase()
        {
            // Read through ElementInformation so that a section declared with another assembly's copy of this stand-in also works.
            ConfigurationSection oSection = (ConfigurationSection)ConfigurationManager.GetSection("dataConfiguration");
            ConnectionStringSettings oSettings = ConfigurationManager.ConnectionStrings[(string)oSection.ElementInformation.Properties["defaultDatabase"].Value];
            string strProviderName = oSettings.ProviderName;
            Type oType = typeof(DatabaseFactory).Assembly.GetType(strProviderName + "." + strProviderName.Substring(strProviderName.LastIndexOf('.') + 1) + "Factory");
            return new Database(oSettings.ConnectionString, (DbProviderFactory)oType.GetField("Instance").GetValue(null));
        }
    }

    public class Database
    {
        private readonly string m_ConnectionString;
        private readonly DbProviderFactory m_DbProviderFactory;

        public Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            m_ConnectionString = connectionString;
            m_DbProviderFactory = dbProviderFactory;
        }

        public DbProviderFactory DbProviderFactory
        {
            get { return m_DbProviderFactory; }
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand oCommand = m_DbProviderFactory.CreateCommand();
            oCommand.CommandType = CommandType.Text;
            oCommand.CommandText = query;
            return oCommand;
        }

        // The reader owns its connection: closing the reader closes it.
        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection oConn = OpenConnection(command);
            try
            {
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                oConn.Close();
                throw;
            }
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (OpenConnection(command))
            {
                return command.ExecuteScalar();
            }
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (OpenConnection(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        private DbConnection OpenConnection(DbCommand command)
        {
            DbConnection oConn = m_DbProviderFactory.CreateConnection();
            oConn.ConnectionString = m_ConnectionString;
            oConn.Open();
            command.Connection = oConn;
            return oConn;
        }
    }
}
