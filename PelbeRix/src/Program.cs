/*
 * Starts the service process after two startup steps: it reads the default database's provider and
 * a registry flag to decide whether to call Service1.CompactMDB, then calls
 * Service1.UpdateTempTable.
 */
using Microsoft.Win32;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.ServiceProcess;
using System.Configuration.Install;

namespace PelbeRix
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            
            ServiceBase[] ServiceToRun;
            ServiceToRun = new ServiceBase[]
            {
                new Service1()
            };

            string var_DatabaseProvider;
            var_DatabaseProvider = DatabaseFactory.CreateDatabase().DbProviderFactory.ToString();
            using (RegistryKey oCompactKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\FENROTOR World\\FENROTOR FlexReport Service\\Compactmdb"))
            {
                // Compaction needs the OleDb provider, the registry key present, and its value
                // exactly lowercase "true"; a missing value converts to an empty string and skips
                // it.
                if (var_DatabaseProvider== "System.Data.OleDb.OleDbFactory" && oCompactKey != null && (Convert.ToString(oCompactKey.GetValue("Compactmdb")).Equals("true")))
                {
                    Service1.CompactMDB();
                }
            }
            Service1.UpdateTempTable();
            // Both startup calls finish before Run hands the thread to the service host.
            ServiceBase.Run(ServiceToRun);

        }
    }
}
