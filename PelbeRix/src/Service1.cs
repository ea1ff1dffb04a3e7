/*
 * Runs as a Windows service that periodically turns log records, each with a check-out time and an
 * end time, into fixed-interval samples stored in a UserDetailedLogTemp table. The configured data
 * provider picks the path: SQL Server, or Access with a separate "-temp.mdb" file. OnStart applies
 * a process priority read from the registry and hands control to a background loop. That loop
 * reads the sampling interval and, on the Access path, stops the service once the temp file nears
 * 2 GB. Both sampling methods load id-to-name lookups, remove samples that will be rebuilt, read
 * the log rows, round and step each check-out time, and flush rows in batches above 100,000.
 * Further static helpers rebuild report tables hourly, schedule a weekly Friday-night compaction
 * by an external program, and append failures to dated log files that are purged after two months.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Timers;
using System.IO;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using System.Configuration;

namespace PelbeRix
{
    /// <summary>
    /// The class declares no static fields, so the loop and its helpers keep nothing between calls;
    /// every pass rereads the registry and the dataConfiguration section.
    /// </summary>
    public class Service1 : ServiceBase
    {
        /// <summary>
        /// Stays null because InitializeComponent never creates it; Dispose checks for that before
        /// disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public Service1()
        {
            // InitializeComponent sets ServiceName to "Service1" first; the next line then
            // replaces that value.
            InitializeComponent();
            // OnStart passes this value to Process.GetProcessesByName, and CallService_DoWork
            // stops the service using the same literal, so the two strings must stay in step.
            ServiceName = "FENROTOR FlexReport Sampling Service";
        }

        protected override void OnStart(string[] args)
        {
           
            try
            {
                CGlobalLogging.Debug("OnStart", "Starting");
                // Used only when the registry key exists. If the key exists but the value is
                // missing, GetValue returns null and Convert.ToInt32 turns that into 0, which
                // selects Idle.
                int iProcessPriority = 0;
                // When the key is absent, the priority block is skipped and the process keeps
                // whatever priority it already has.
                RegistryKey oRegistrykey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\FENROTOR World\FENROTOR FlexReport Service\ServicePriority");

                if (oRegistrykey != null)
                {
                    iProcessPriority = Convert.ToInt32(oRegistrykey.GetValue("iProcPriority"));
                    CGlobalLogging.Debug("OnStart", "iProcessPriority: " + iProcessPriority.ToString());
                    // GetProcessesByName compares against the process name without its extension.
                    // Only processes named exactly like ServiceName are changed; when none match,
                    // the loop body never runs.
                    foreach (Process oChildProcess in Process.GetProcessesByName(ServiceName))
                    {
                        // Mapping: 0 gives Idle, 1 BelowNormal, 2 Normal, 3 AboveNormal, and any
                        // other number gives Normal. High and RealTime are never set from here.
                        if (iProcessPriority == 0)
                        {
                            oChildProcess.PriorityClass = ProcessPriorityClass.Idle;
                        }
                        else if (iProcessPriority == 1)
                        {
                            oChildProcess.PriorityClass = ProcessPriorityClass.BelowNormal;
                        }
                        else if (iProcessPriority == 2)
                        {
                            oChildProcess.PriorityClass = ProcessPriorityClass.Normal;
                        }
                        else if (iProcessPriority == 3)
                        {
                            oChildProcess.PriorityClass = ProcessPriorityClass.AboveNormal;
                        }
                        else
                        {
                            oChildProcess.PriorityClass = ProcessPriorityClass.Normal;
                        }
                    }
                }

                // DoWork runs CallService_DoWork on a thread-pool thread, so OnStart returns at
                // once. No completion handler is attached and the worker object is not kept.
                BackgroundWorker oBackgroundWorker = new BackgroundWorker();
                oBackgroundWorker.DoWork += new DoWorkEventHandler(CallService_DoWork);
                oBackgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Any failure above, such as a registry read or a refused priority change, leaves
                // OnStart, and the service start fails.
                throw ex;
            }
            // Logged only when the worker was queued without an exception.
            CGlobalLogging.Debug("OnStart", "Ended");
        }

        /// <summary>
        /// Nothing is signalled here. The sampling loop ends only through the break after the
        /// Access size check, an exception escaping it, or the end of the process.
        /// </summary>
        protected override void OnStop()
        {
        }

        /// <summary>
        /// Its EventArgs parameter lets it be attached as a DoWorkEventHandler. It waits two
        /// minutes, then runs a pass every thirty minutes while the registry gate is 1. Each pass
        /// hands off to SamplingNewRecordSql for SqlClient, or otherwise to CheckAccessDBSize and
        /// then SamplingNewRecord. Errors from one pass are logged and the next pass still runs.
        /// </summary>
        public static void CallService_DoWork(object sender, EventArgs e)
        {
            CGlobalLogging.Debug("CallService_DoWork", "Started");
            try
            {
                // 120,000 ms, a two-minute delay before the first pass after start.
                Thread.Sleep(120000);
                while (true)
                {
                    try
                    {
                        // The key is reopened on every pass, so changing the registry switches
                        // sampling on or off without a restart.
                        RegistryKey oRegistrykey2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\FENROTOR World\FENROTOR FlexReport Service\FirstSampling");
                        if (oRegistrykey2 != null)
                        {
                            // Only the value 1 enables a pass. A missing key, a missing value
                            // (read as 0) or any other number skips the work but still waits the
                            // full thirty minutes.
                            if (Convert.ToInt32(oRegistrykey2.GetValue("iFirstSampling")) == 1)
                            {
                                try
                                {
                                    CGlobalLogging.Debug("CallService_DoWork", "Processing");
                                    // The default of 15 minutes applies when the PrecisionMinute
                                    // key is missing. When the key exists but lacks the value,
                                    // GetValue returns this default too. A value of 0 makes the
                                    // later Minute % iPrecisionValue throw DivideByZeroException
                                    // for every row, and each row is logged and skipped.
                                    int iPrecisionValue = 15;
                                    RegistryKey oRegistrykey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\FENROTOR World\FENROTOR FlexReport Service\PrecisionMinute");
                                    if (oRegistrykey != null)
                                    {
                                        iPrecisionValue = Convert.ToInt32(oRegistrykey.GetValue("PrecisionMinute", iPrecisionValue));
                                    }

                                    Database oD = DatabaseFactory.CreateDatabase();
                                    // The factory's ToString gives its type name. Any provider
                                    // other than SqlClient, not only OleDb, falls to the Access
                                    // branch.
                                    if (oD.DbProviderFactory.ToString() == "System.Data.SqlClient.SqlClientFactory")
                                    {
                                        SamplingNewRecordSql(iPrecisionValue);
                                    }
                                    else
                                    {
                                        // True means the temp .mdb is above 1.9 GB. In that case
                                        // the service stops itself rather than write more samples.
                                        if (CheckAccessDBSize())
                                        {
                                            // A ServiceController with only a name targets the
                                            // service on the local machine. Stop is skipped when
                                            // the service already reports Stopped.
                                            ServiceController sc = new ServiceController();
                                            sc.ServiceName = "FENROTOR FlexReport Sampling Service";
                                            if (!sc.Status.Equals(ServiceControllerStatus.Stopped))
                                            {
                                                sc.Stop();
                                            }
                                            // Leaves the endless loop, so the worker ends even if
                                            // the stop request has not finished.
                                            break;
                                        }
                                        else
                                        {
                                            SamplingNewRecord(iPrecisionValue);
                                        }
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    // Logs failures from one sampling pass, including a missing
                                    // dataConfiguration section, which fails before the sampling
                                    // methods' own try blocks. The loop then continues with the
                                    // wait.
                                    TrackErrorLog("Service1->CallService_DoWork() 1", DateTime.Now.ToString() + " " + ex1.ToString());
                                }
                              
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        // Catches failures outside the sampling call, such as a registry access
                        // error, so one bad pass does not end the loop.
                        CGlobalLogging.Error("CallService_DoWork inner", ex2.ToString());
                    }
                    // 1,800,000 ms, thirty minutes. It is counted after the pass finishes, so the
                    // real cycle is thirty minutes plus the pass time.
                    Thread.Sleep(1800000);

                }
            }
            catch (Exception ex)
            {
                // Reached only if something escapes both inner handlers, for example an interrupt
                // during Thread.Sleep.
                CGlobalLogging.Error("CallService_DoWork", ex.ToString());
            }
            // Runs after the break from the Access size check as well as after an escaped
            // exception.
            CGlobalLogging.Debug("CallService_DoWork", "Ended");
        }

        // This method adds sampling records on SQL Server. The samples are collected in memory and bulk copied into the temporary table.
        private static void SamplingNewRecordSql(int iPrecisionValue)
        {
            DatabaseSettings settings;
            // Each dictionary maps an id to a trimmed, upper-cased name. The sampling loop later
            // searches them in reverse, by name, to get the id.
            Dictionary<int, string> appData = new Dictionary<int, string>();
            Dictionary<int, string> serverData = new Dictionary<int, string>();
            Dictionary<int, string> userData = new Dictionary<int, string>();
            Dictionary<int, string> hostData = new Dictionary<int, string>();

            // If the section or its default database entry is missing, the NullReferenceException
            // happens here, before the try block, and reaches the pass-level handler in
            // CallService_DoWork.
            settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
            string strFinalConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings[settings.DefaultDatabase].ConnectionString;
            CGlobalLogging.Error("SamplingNewRecordSql", "With IndexDB");
            IDataReader dr = null;
            try
            {
                using (SqlConnection oConn = new SqlConnection(strFinalConnectionString))
                {
                    if (oConn.State == ConnectionState.Closed)
                        oConn.Open();
                    CGlobalLogging.Error("SamplingNewRecordSql", "Database connected");
                    CGlobalLogging.Debug("SamplingNewRecordSql", "Starting with iPrecisionVale: " + iPrecisionValue.ToString());
                    // A second Database object; its commands open and close their own pooled
                    // connections, separate from oConn.
                    Database oD = DatabaseFactory.CreateDatabase();
                    try
                    {
                        IDataReader oDataReader = null;
                        // The four lookups run in order: applications, servers, users, hosts.
                        // CommandTimeout 0 means no client-side time limit.
                        DbCommand oCmd = oD.GetSqlStringCommand("select appId, AppName from tblAppName");
                        oCmd.CommandTimeout = 0;
                        oDataReader = oD.ExecuteReader(oCmd);
                        while (oDataReader.Read())
                        {
                            // Dictionary.Add throws on a duplicate id. The catch below then skips
                            // the remaining lookups, so names from those tables find no id and
                            // their rows produce no samples.
                            appData.Add(Convert.ToInt32(oDataReader["appId"].ToString()), oDataReader["AppName"].ToString().Trim().ToUpper());
                        }
                        oDataReader.Close();

                        oCmd = oD.GetSqlStringCommand("select serverID, serverName from tblServerNames");
                        oCmd.CommandTimeout = 0;
                        oDataReader = oD.ExecuteReader(oCmd);
                        while (oDataReader.Read())
                        {
                            serverData.Add(Convert.ToInt32(oDataReader["serverID"].ToString()), oDataReader["serverName"].ToString().Trim().ToUpper());
                        }
                        oDataReader.Close();

                        oCmd = oD.GetSqlStringCommand("select UserID, UserName from tblUserDetails");
                        oCmd.CommandTimeout = 0;
                        oDataReader = oD.ExecuteReader(oCmd);
                        while (oDataReader.Read())
                        {
                            userData.Add(Convert.ToInt32(oDataReader["UserID"].ToString()), oDataReader["UserName"].ToString().Trim().ToUpper());
                        }
                        oDataReader.Close();

                        oCmd = oD.GetSqlStringCommand("select HostID, HostName from tblHostDetails");
                        oCmd.CommandTimeout = 0;
                        oDataReader = oD.ExecuteReader(oCmd);
                        while (oDataReader.Read())
                        {
                            hostData.Add(Convert.ToInt32(oDataReader["HostID"].ToString()), oDataReader["HostName"].ToString().Trim().ToUpper());
                        }
                        oDataReader.Close();
                        CGlobalLogging.Debug("CallService_DoWork", "Read Master table values");
                    }
                    catch (Exception ex1)
                    {
                        // Evaluating ToString here has no effect; the same text is built again for
                        // the log call below.
                        ex1.ToString();
                        Service1.TrackErrorLog("Service1->SamplingNewRecordSql() 2", DateTime.Now.ToString() + " " + ex1.ToString());
                    }

                    // MAX over an empty table returns NULL, which arrives as DBNull.Value, and iID
                    // stays 0.
                    DbCommand oCmd1 = oD.GetSqlStringCommand("SELECT max(ID)AS ID FROM UserDetailedLogTemp");
                    oCmd1.CommandTimeout = 0;
                    var irow = oD.ExecuteScalar(oCmd1);
                    CGlobalLogging.Debug("SamplingNewRecordSql", "Got the MAX id from temp table");
                    int iID = 0;
                    if (!irow.Equals(DBNull.Value))
                    {
                        iID = Convert.ToInt32(irow);
                    }
                    // Rows from tblUserDetailedLogPrev are read on every pass with ID 0, so their
                    // old samples are deleted first to avoid duplicates. Samples with IDs up to
                    // iID are kept and their source rows are not read again. The trailing
                    // CHECKPOINT asks SQL Server to write dirty pages to disk after the delete.
                    oCmd1 = oD.GetSqlStringCommand("Delete from UserDetailedLogTemp where ID='0' or ID>'" + iID.ToString() + "'; checkpoint;");
                    oCmd1.CommandTimeout = 0;
                    oD.ExecuteNonQuery(oCmd1);
                    CGlobalLogging.Debug("SamplingNewRecordSql", "Cleared temp table where id=0 & id=" + iID.ToString());
                    
                    string strQuery = string.Empty;
                    // Both halves drop the seconds with dateadd, so 10:37:45 becomes 10:37:00.
                    // LingerValue is 1 when lingerDate is set, and a NULL Licenses becomes 1. The
                    // first half takes only current-log rows above iID. The second takes every
                    // previous-log row, always with ID 0.
                    strQuery = "SELECT A.ServerName,A.UserName,A.UserHost,A.AppName,dateadd(ss,-(DATEPART(ss,A.DateField)),A.DateField) as DateField,"
                    + "Case When A.lingerDate is null then 0 ELSE 1 END As LingerValue"
                    + ",dateadd(ss,-( DATEPART(ss,A.CheckedOutDate)),A.CheckedOutDate) as CheckedOutDate,A.LicHandle,IsNull(A.Licenses,1) AS Licenses,IsNull(A.ID,0) AS ID,ProjectID "
                    + "FROM tblUserDetailedLog A WHERE A.ID >" + iID.ToString() + " "
                    + "UNION ALL "
                    + "SELECT B.ServerName,B.UserName,B.UserHost,B.AppName,dateadd(ss,-(Datepart(ss,B.DateField)),B.DateField) as DateField,"
                    + "Case When B.lingerDate is null then 0 ELSE 1 END As LingerValue"
                    + ",dateadd(ss,-(Datepart(ss,B.CheckedOutDate)),B.CheckedOutDate) as CheckedOutDate,B.LicHandle,IsNull(B.Licenses,1) AS Licenses,0 As ID,ProjectID "
                    + "FROM tblUserDetailedLogPrev  B ";
                    oCmd1 = oD.GetSqlStringCommand(strQuery);
                    oCmd1.CommandTimeout = 0;
                    dr = oD.ExecuteReader(oCmd1);
                    // The column order here must match the row[0]..row[8] indices used below. The
                    // first four columns have the default string type but receive numeric ids.
                    DataTable dt = new DataTable();
                    DataColumn dtServerName = new DataColumn("ServerName"); dt.Columns.Add(dtServerName);
                    DataColumn dtUserName = new DataColumn("UserName"); dt.Columns.Add(dtUserName);
                    DataColumn dtUserHost = new DataColumn("UserHost"); dt.Columns.Add(dtUserHost);
                    DataColumn dtAppName = new DataColumn("AppName"); dt.Columns.Add(dtAppName);
                    DataColumn dtDateField = new DataColumn("DateField"); dtDateField.DataType = System.Type.GetType("System.DateTime"); dt.Columns.Add(dtDateField);
                    DataColumn dtLingerValue = new DataColumn("LingerValue"); dtLingerValue.DataType = System.Type.GetType("System.Int32"); dt.Columns.Add(dtLingerValue);
                    DataColumn dtLicenses = new DataColumn("Licenses"); dtLicenses.DataType = System.Type.GetType("System.Int32"); dt.Columns.Add(dtLicenses);
                    DataColumn dtID = new DataColumn("ID"); dtID.DataType = System.Type.GetType("System.Int32"); dt.Columns.Add(dtID);
                    DataColumn dtProjectID = new DataColumn("ProjectID"); dtProjectID.DataType = System.Type.GetType("System.Int32"); dt.Columns.Add(dtProjectID);
                    // The table is new, so this Clear finds nothing to remove.
                    dt.Rows.Clear();
                    while (dr.Read())
                    {
                        try
                        {
                            // A NULL CheckedOutDate makes Convert.ToDateTime throw. The outer
                            // per-row catch logs it and the next row continues.
                            DateTime CheckedOutDate = Convert.ToDateTime(dr["CheckedOutDate"]);
                            // Rounds down to the interval inside the hour. With iPrecisionValue
                            // 15, 10:37 becomes 10:30 because 37 % 15 = 7. With 7, 10:37 becomes
                            // 10:35 because 37 % 7 = 2.
                            CheckedOutDate = CheckedOutDate.AddMinutes(-(CheckedOutDate.Minute % iPrecisionValue));
                            try
                            {
                                // FirstOrDefault scans the dictionary linearly for each row and
                                // field. With no match it returns the default pair, whose Key is
                                // 0.
                                int iServerID = serverData.FirstOrDefault(x => x.Value == dr["ServerName"].ToString().Trim().ToUpper()).Key;
                                int iUserID = userData.FirstOrDefault(x => x.Value == dr["UserName"].ToString().Trim().ToUpper()).Key;
                                int iHostID = hostData.FirstOrDefault(x => x.Value == dr["UserHost"].ToString().Trim().ToUpper()).Key;
                                int iAppID = appData.FirstOrDefault(x => x.Value == dr["AppName"].ToString().Trim().ToUpper()).Key;
                                // Emits one sample per interval while the stepped time is before
                                // DateField. A check-out at 10:30 with DateField 11:05 and
                                // interval 15 gives samples at 10:30, 10:45 and 11:00. When
                                // DateField is not after the rounded time, no sample is made.
                                while (CheckedOutDate < Convert.ToDateTime(dr["DateField"]))
                                {
                                    // A 0 from any lookup means the name was not found, and the
                                    // row is skipped. The time still advances, so the loop ends
                                    // normally.
                                    if (iUserID > 0 && iServerID > 0 && iHostID > 0 && iAppID > 0)
                                    {
                                        #region "Build datatable"
                                        DataRow row;
                                        row = dt.NewRow();
                                        row[0] = iServerID;
                                        row[1] = iUserID;
                                        row[2] = iHostID;
                                        row[3] = iAppID;
                                        row[4] = CheckedOutDate;
                                        row[5] = dr["LingerValue"];
                                        row[6] = dr["Licenses"];
                                        row[7] = dr["ID"];
                                        row[8] = dr["ProjectID"];
                                        dt.Rows.Add(row);
                                        #endregion "Build datatable"
                                    }
                                    CheckedOutDate = CheckedOutDate.AddMinutes(iPrecisionValue);
                                }
                            }
                            catch (Exception e1)
                            {
                                // Only the time is logged, not the exception, for example a NULL
                                // DateField. The batch check below still runs for this row.
                                Service1.TrackErrorLog("Service1->SamplingNewRecordSql() 3", DateTime.Now.ToString());
                            }
                            #region "Bulk Copy Temporary data"
                            try
                            {
                                // Checked once per source row, so a flushed batch can exceed
                                // 100,000 by that row's sample count.
                                if (dt.Rows.Count > 100000)
                                {
                                    // Each bulk copy opens its own connection from the connection
                                    // string rather than using oConn.
                                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(strFinalConnectionString))
                                    {
                                        CGlobalLogging.Error("SamplingNewRecordSql", "Enter First BulkCopy count:" + dt.Rows.Count.ToString());
                                        bulkCopy.BulkCopyTimeout = 0;
                                        // The batch size equals the current row count, so the
                                        // whole buffered table is sent as a single batch.
                                        bulkCopy.BatchSize = dt.Rows.Count;
                                        bulkCopy.DestinationTableName = "UserDetailedLogTemp";
                                        // Columns are mapped by name, so UserDetailedLogTemp must
                                        // have columns with exactly these nine names.
                                        bulkCopy.ColumnMappings.Clear();
                                        bulkCopy.ColumnMappings.Add("ServerName", "ServerName");
                                        bulkCopy.ColumnMappings.Add("UserName", "UserName");
                                        bulkCopy.ColumnMappings.Add("UserHost", "UserHost");
                                        bulkCopy.ColumnMappings.Add("AppName", "AppName");
                                        bulkCopy.ColumnMappings.Add("DateField", "DateField");
                                        bulkCopy.ColumnMappings.Add("LingerValue", "LingerValue");
                                        bulkCopy.ColumnMappings.Add("Licenses", "Licenses");
                                        bulkCopy.ColumnMappings.Add("ID", "ID");
                                        bulkCopy.ColumnMappings.Add("ProjectID", "ProjectID");

                                        bulkCopy.WriteToServer(dt);
                                        bulkCopy.Close();
                                        CGlobalLogging.Error("SamplingNewRecordSql", "Exit First BulkCopy");
                                    }
                                    // If WriteToServer throws, this Clear is skipped. The rows
                                    // stay in dt and are sent again with the next flush.
                                    dt.Rows.Clear();
                                }
                            }
                            catch (Exception e1)
                            {
                                Service1.TrackErrorLog("Service1->SamplingNewRecordSql() 4", DateTime.Now.ToString());
                            }
                            #endregion "Bulk Copy Temporary data"
                        }
                        catch (Exception ex)//To catch the errors in inner datareader
                        {
                            CGlobalLogging.Error("SamplingNewRecordSql", ex.ToString());
                        }
                    }
                    #region "Bulk Copy Temporary data"
                    try
                    {
                        // Sends whatever remains below the 100,000 threshold after the last source
                        // row. An empty table skips the copy.
                        if (dt.Rows.Count > 0)
                        {
                            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(strFinalConnectionString))
                            {
                                CGlobalLogging.Error("SamplingNewRecordSql", "Enter Second BulkCopy count: " + dt.Rows.Count.ToString());
                                bulkCopy.BulkCopyTimeout = 0;
                                bulkCopy.BatchSize = dt.Rows.Count;
                                bulkCopy.DestinationTableName = "UserDetailedLogTemp";
                                bulkCopy.ColumnMappings.Clear();
                                bulkCopy.ColumnMappings.Add("ServerName", "ServerName");
                                bulkCopy.ColumnMappings.Add("UserName", "UserName");
                                bulkCopy.ColumnMappings.Add("UserHost", "UserHost");
                                bulkCopy.ColumnMappings.Add("AppName", "AppName");
                                bulkCopy.ColumnMappings.Add("DateField", "DateField");
                                bulkCopy.ColumnMappings.Add("LingerValue", "LingerValue");
                                bulkCopy.ColumnMappings.Add("Licenses", "Licenses");
                                bulkCopy.ColumnMappings.Add("ID", "ID");
                                bulkCopy.ColumnMappings.Add("ProjectID", "ProjectID");

                                bulkCopy.WriteToServer(dt);
                                bulkCopy.Close();
                                CGlobalLogging.Error("SamplingNewRecordSql", "Exit Second BulkCopy");
                                dt.Rows.Clear();
                            }
                        }
                        // The reader is closed here on success. If the final copy throws, the
                        // reader is disposed in the finally block instead.
                        dr.Close();
                        dr.Dispose();
                    }
                    catch (Exception e1)
                    {
                        Service1.TrackErrorLog("Service1->SamplingNewRecordSql() 5", DateTime.Now.ToString());
                    }
                    #endregion "Bulk Copy Temporary data"
                    if (oConn.State != ConnectionState.Closed)
                        oConn.Close();
                }
            }
            catch (Exception ex)//For outer exception datareader
            {
                CGlobalLogging.Error("SamplingNewRecordSql", "Outer: " + ex.ToString());
                CGlobalLogging.Error("SamplingNewRecordSql", "Outer stacktrace: " + ex.StackTrace.ToString());
            }
            finally
            {
                // The reader may already be closed. Disposing a closed reader again is harmless.
                if (dr != null)
                    dr.Dispose();
                // Forces a collection after every pass, once the large DataTable is out of use.
                GC.Collect();
                // Runs whether the pass succeeded or failed. A fresh connection issues CHECKPOINT
                // so SQL Server writes dirty pages to disk, and errors from that are logged
                // without being rethrown.
                using (SqlConnection oConn = new SqlConnection(strFinalConnectionString))
                {
                    try
                    {

                        if (oConn.State == ConnectionState.Closed)
                            oConn.Open();

                        using (SqlCommand cmd = new SqlCommand("", oConn))
                        {
                            cmd.CommandTimeout = 0;
                            cmd.CommandText = "checkpoint";
                            cmd.ExecuteNonQuery();
                            CGlobalLogging.Debug("SamplingNewRecordSql", "CheckPoint added");
                        }
                    }
                    catch (Exception ex)
                    {
                        CGlobalLogging.Error("SamplingNewRecordSql", "Error occured while adding CheckPoint:" + ex.ToString());
                        Service1.TrackErrorLog("Service1->SamplingNewRecordSql() 6", DateTime.Now.ToString());
                    }
                    finally
                    {
                        if (oConn.State != ConnectionState.Closed)
                            oConn.Close();
                    }
                }
            }

        }

        /// <summary>
        /// The Access counterpart of SamplingNewRecordSql. It reads lookups and log rows from the
        /// main .mdb through Enterprise Library and writes samples into the sibling "-temp.mdb"
        /// through an OleDb data adapter.
        /// </summary>
        private static void SamplingNewRecord(int iPrecisionValue)
        {
            // Declared outside the try so the finally block can dispose it whatever fails.
            OleDbConnection oConn = null;
            try
            {
                Dictionary<int, string> appData = new Dictionary<int, string>();
                Dictionary<int, string> serverData = new Dictionary<int, string>();
                Dictionary<int, string> userData = new Dictionary<int, string>();
                Dictionary<int, string> hostData = new Dictionary<int, string>();
                CGlobalLogging.Debug("SamplingNewRecord", "Starting with iPrecisionVale: " + iPrecisionValue.ToString());
                Database oD = DatabaseFactory.CreateDatabase();
                DbCommand oCmd;
                DatabaseSettings settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
                string strFinalConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings[settings.DefaultDatabase].ConnectionString;

                // Example: "...;Data Source=C:\db\Report.mdb;" splits on '\' to give the last part
                // "Report.mdb;". Splitting that on ';' gives "Report.mdb", which becomes
                // "Report-temp.mdb".
                string[] splittedStringArray = strFinalConnectionString.Split(new char[] { '\\' });
                int length = splittedStringArray.Length;
                string[] lastString = splittedStringArray[length - 1].Split(new char[] { ';' });
                string fileName = lastString[0];
                fileName = fileName.Replace(".mdb", "-temp.mdb");
                // Replace changes every occurrence of the file name in the connection string, not
                // only the one in the path.
                strFinalConnectionString = strFinalConnectionString.Replace(lastString[0], fileName);

                // This connection points at the temp file. It is used for the MAX, the delete and
                // the adapter inserts, never for the lookups.
                oConn = new OleDbConnection(strFinalConnectionString);
                oConn.Open();
                try
                {
                    IDataReader oDataReader = null;
                    // Only this first lookup sets CommandTimeout to 0; the other three keep the
                    // command's default timeout. A duplicate id throws from Add, and the catch
                    // stops the remaining lookups.
                    oCmd = oD.GetSqlStringCommand("select appId, AppName from tblAppName");
                    oCmd.CommandTimeout = 0;
                    oDataReader = oD.ExecuteReader(oCmd);
                    while (oDataReader.Read())
                    {
                        appData.Add(Convert.ToInt32(oDataReader["appId"].ToString()), oDataReader["AppName"].ToString().Trim().ToUpper());
                    }
                    oDataReader.Close();

                    oCmd = oD.GetSqlStringCommand("select serverID, serverName from tblServerNames");
                    oDataReader = oD.ExecuteReader(oCmd);
                    while (oDataReader.Read())
                    {
                        serverData.Add(Convert.ToInt32(oDataReader["serverID"].ToString()), oDataReader["serverName"].ToString().Trim().ToUpper());
                    }
                    oDataReader.Close();

                    oCmd = oD.GetSqlStringCommand("select UserID, UserName from tblUserDetails");
                    oDataReader = oD.ExecuteReader(oCmd);
                    while (oDataReader.Read())
                    {
                        userData.Add(Convert.ToInt32(oDataReader["UserID"].ToString()), oDataReader["UserName"].ToString().Trim().ToUpper());
                    }
                    oDataReader.Close();

                    oCmd = oD.GetSqlStringCommand("select HostID, HostName from tblHostDetails");
                    oDataReader = oD.ExecuteReader(oCmd);
                    while (oDataReader.Read())
                    {
                        hostData.Add(Convert.ToInt32(oDataReader["HostID"].ToString()), oDataReader["HostName"].ToString().Trim().ToUpper());
                    }
                    oDataReader.Close();
                    CGlobalLogging.Debug("CallService_DoWork", "Read Master table values");
                }
                catch (Exception ex1)
                {
                    Service1.TrackErrorLog("Service1->SamplingNewRecordSql() 7", DateTime.Now.ToString() + " " + ex1.ToString());
                    // Evaluating ToString here has no effect.
                    ex1.ToString();
                }

                // Runs against the temp file. An empty table gives DBNull, so iID stays 0.
                OleDbCommand oCmd1 = new OleDbCommand("SELECT max(ID) AS ID FROM UserDetailedLogTemp", oConn);
                oCmd1.CommandTimeout = 0;
                var irow = oCmd1.ExecuteScalar();
                int iID = 0;
                if (!irow.Equals(DBNull.Value))
                {
                    iID = Convert.ToInt32(irow);
                }
                // Unlike the SQL path, this removes samples whose ID equals the maximum, and the
                // query below reads IDs >= iID. With a maximum of 500, the samples for ID 500 are
                // deleted and that source row is sampled again, together with every newer row.
                oCmd1 = new OleDbCommand("Delete from UserDetailedLogTemp where ID=0 or ID=" + iID.ToString(), oConn);
                oCmd1.CommandTimeout = 0;
                oCmd1.ExecuteNonQuery();

                string strQuery = string.Empty;

                // Access syntax: dateadd('s', ...) drops the seconds, and IIf replaces a NULL or
                // zero Licenses with 1 and a NULL ID with 0. Previous-log rows always get ID 0,
                // and their samples are removed by the delete above on each pass.
                strQuery = "(SELECT A.ServerName,A.UserName,A.UserHost,A.AppName,dateadd('s',-(second(A.DateField)),A.DateField) as DateField,IIf(IsNull([A.lingerDate]),0,1) As LingerValue,"
                    + "dateadd('s',-(second(A.CheckedOutDate)),A.CheckedOutDate) as CheckedOutDate,A.LicHandle,IIf(IsNull([A.Licenses]) OR A.Licenses=0,1,A.Licenses) AS Licenses,IIf(IsNull([A.ID]),0,ID) AS ID,ProjectID FROM tblUserDetailedLog A WHERE A.ID >=" + iID.ToString() + " "
                    + "ORDER BY CheckedOutDate"
                    + " UNION ALL "
                    + "SELECT B.ServerName,B.UserName,B.UserHost,B.AppName,dateadd('s',-(second(B.DateField)),B.DateField) as DateField,IIf(IsNull([B.lingerDate]),0,1) As LingerValue,"
                    + "dateadd('s',-(second(B.CheckedOutDate)),B.CheckedOutDate) as CheckedOutDate,B.LicHandle,IIf(IsNull([B.Licenses]) OR B.Licenses=0,1,B.Licenses) AS Licenses,0 As ID,ProjectID "
                    + "FROM tblUserDetailedLogPrev B ORDER BY CheckedOutDate)";

                oCmd = oD.GetSqlStringCommand(strQuery);
                oCmd.CommandTimeout = 0;
                IDataReader dr = oD.ExecuteReader(oCmd);
                // Same nine-column layout as the SQL path. The positional Rows.Add below depends
                // on this order.
                DataTable dt = new DataTable();
                DataColumn dtServerName = new DataColumn("ServerName"); dt.Columns.Add(dtServerName);
                DataColumn dtUserName = new DataColumn("UserName"); dt.Columns.Add(dtUserName);
                DataColumn dtUserHost = new DataColumn("UserHost"); dt.Columns.Add(dtUserHost);
                DataColumn dtAppName = new DataColumn("AppName"); dt.Columns.Add(dtAppName);
                DataColumn dtDateField = new DataColumn("DateField"); dtDateField.DataType = System.Type.GetType("System.DateTime"); dt.Columns.Add(dtDateField);
                DataColumn dtLingerValue = new DataColumn("LingerValue"); dtLingerValue.DataType = System.Type.GetType("System.Int32"); dt.Columns.Add(dtLingerValue);
                DataColumn dtLicenses = new DataColumn("Licenses"); dtLicenses.DataType = System.Type.GetType("System.Int32"); dt.Columns.Add(dtLicenses);
                DataColumn dtID = new DataColumn("ID"); dtID.DataType = System.Type.GetType("System.Int32"); dt.Columns.Add(dtID);
                DataColumn dtProjectID = new DataColumn("ProjectID"); dtProjectID.DataType = System.Type.GetType("System.Int32"); dt.Columns.Add(dtProjectID);

                // The adapter never selects. Update runs only InsertCommand, because every row in
                // dt is in the Added state.
                string strInsertQuerySQL = "SELECT * FROM UserDetailedLogTemp";
                // OleDb binds parameters by position, not by name. The Add calls below must follow
                // the order of the VALUES list, and the @ names only document it.
                string strInsertQuery = "INSERT INTO UserDetailedLogTemp(ServerName,UserName,UserHost,AppName,DateField,LingerValue,Licenses,ID,ProjectID) VALUES (@ServerName, @UserName, @UserHost, @AppName,@DateField,@LingerValue,@Licenses,@ID,@ProjectID)";
                System.Data.OleDb.OleDbDataAdapter oDA = new System.Data.OleDb.OleDbDataAdapter(strInsertQuerySQL, oConn);
                oDA.InsertCommand = new System.Data.OleDb.OleDbCommand(strInsertQuery);
                // The last argument of each parameter is the dt column whose value is taken for
                // each row during Update.
                oDA.InsertCommand.Parameters.Add("@ServerName", System.Data.OleDb.OleDbType.VarChar, 100, "ServerName");
                oDA.InsertCommand.Parameters.Add("@UserName", System.Data.OleDb.OleDbType.VarChar, 100, "UserName");
                oDA.InsertCommand.Parameters.Add("@UserHost", System.Data.OleDb.OleDbType.VarChar, 100, "UserHost");
                oDA.InsertCommand.Parameters.Add("@AppName", System.Data.OleDb.OleDbType.VarChar, 100, "AppName");
                oDA.InsertCommand.Parameters.Add("@DateField", System.Data.OleDb.OleDbType.Date, 25, "DateField");
                oDA.InsertCommand.Parameters.Add("@LingerValue", System.Data.OleDb.OleDbType.Numeric, 10, "LingerValue");
                oDA.InsertCommand.Parameters.Add("@Licenses", System.Data.OleDb.OleDbType.Numeric, 10, "Licenses");
                oDA.InsertCommand.Parameters.Add("@ID", System.Data.OleDb.OleDbType.Numeric, 10, "ID");
                oDA.InsertCommand.Parameters.Add("@ProjectID", System.Data.OleDb.OleDbType.Numeric, 10, "ProjectID");
                oDA.InsertCommand.Connection = oConn;

                dt.Rows.Clear();
                while (dr.Read())
                {
                    try
                    {
                        DateTime CheckedOutDate = Convert.ToDateTime(dr["CheckedOutDate"]);
                        CheckedOutDate = CheckedOutDate.AddMinutes(-(CheckedOutDate.Minute % iPrecisionValue));

                        // These lookups match the SQL path, but there is no check for 0 here. Rows
                        // with an unmatched name are still stored, with id 0.
                        int iServerID = serverData.FirstOrDefault(x => x.Value == dr["ServerName"].ToString().Trim().ToUpper()).Key;
                        int iUserID = userData.FirstOrDefault(x => x.Value == dr["UserName"].ToString().Trim().ToUpper()).Key;
                        int iHostID = hostData.FirstOrDefault(x => x.Value == dr["UserHost"].ToString().Trim().ToUpper()).Key;
                        int iAppID = appData.FirstOrDefault(x => x.Value == dr["AppName"].ToString().Trim().ToUpper()).Key;

                        try
                        {
                            // A NULL DateField throws here and is logged below without the
                            // exception text. Samples already added for that row stay in dt.
                            while (CheckedOutDate < Convert.ToDateTime(dr["DateField"]))
                            {
                                // The values go in column order: the four ids, the sample time,
                                // then LingerValue, Licenses, ID and ProjectID taken from the
                                // source row.
                                dt.Rows.Add(iServerID, iUserID, iHostID, iAppID, CheckedOutDate, dr["LingerValue"], dr["Licenses"], dr["ID"], dr["ProjectID"]);
                                CheckedOutDate = CheckedOutDate.AddMinutes(iPrecisionValue);
                            }
                            // Checked after each source row, as on the SQL path. Update inserts
                            // row by row through InsertCommand, and rows are accepted before they
                            // are cleared.
                            if (dt.Rows.Count > 100000)
                            {
                                // The first flush finds the connection open from earlier. Every
                                // later flush reopens it, because the line after Update closes it.
                                if (oDA.InsertCommand.Connection.State == ConnectionState.Closed)
                                    oDA.InsertCommand.Connection.Open();
                                oDA.Update(dt);
                                oDA.InsertCommand.Connection.Close();
                                dt.Rows.Clear();
                            }
                        }
                        catch (Exception ex1)
                        {
                            Service1.TrackErrorLog("Service1->SamplingNewRecordSql() 8", DateTime.Now.ToString());
                        }

                    }
                    catch (Exception ex)//To catch the errors in inner datareader
                    {
                        CGlobalLogging.Error("SamplingNewRecord", ex.ToString());
                    }
                }

                #region "Bulk Copy Temporary data"
                try
                {
                    // Final flush of the remaining rows. If Update throws, the closes and disposes
                    // after it are skipped, and only oConn is disposed, in the finally block.
                    if (oDA.InsertCommand.Connection.State == ConnectionState.Closed)
                        oDA.InsertCommand.Connection.Open();
                    oDA.Update(dt);
                    oDA.InsertCommand.Connection.Close();
                    dt.Rows.Clear();
                    // The reader belongs to the main database through oD. Closing oConn does not
                    // affect it.
                    dr.Close();
                    oConn.Close();
                    dr.Dispose();
                    oDA.Dispose();
                    oConn.Dispose();
                }
                catch (Exception e1)
                {
                    Service1.TrackErrorLog("Service1->SamplingNewRecordSql() 9", DateTime.Now.ToString());
                }
                #endregion "Bulk Copy Temporary data"
            }
            catch (Exception ex)//For outer exception datareader
            {
                CGlobalLogging.Error("SamplingNewRecord", "Outer: " + ex.ToString());
            }
            finally
            {
                if (oConn != null)
                    oConn.Dispose();
                // Forces a collection after each pass, as the SQL path does.
                GC.Collect();
            }

        }

        /// <summary>
        /// Returns true only when the provider is OleDb and the temp .mdb is larger than 1.9 GB.
        /// Any error while locating or measuring the file returns false, so sampling continues.
        /// </summary>
        private static bool CheckAccessDBSize()
        {
            Database oD = DatabaseFactory.CreateDatabase();
            // Compares the factory's type name. For SqlClient the method returns false without
            // touching any file.
            if (oD.DbProviderFactory.ToString() == "System.Data.OleDb.OleDbFactory")
            {
                try
                {
                    DatabaseSettings settings;
                    settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");

                    string strFinalConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings[settings.DefaultDatabase].ConnectionString;
                    // Assumes the path is the second ';'-separated part. Example: "Provider=X;Data
                    // Source=C:\db\Report.mdb" gives "Data Source=C:\db\Report.mdb", then
                    // "C:\db\Report.mdb" after splitting on '='.
                    string[] MasterParts = strFinalConnectionString.Split(new char[] { ';' });
                    string[] MDBParts = new string[0];
                    string sPath = string.Empty;
                    if (MasterParts.Length > 1)
                        MDBParts = MasterParts[1].Split(new char[] { '=' });
                    if (MDBParts.Length > 1)
                        sPath = MDBParts[1];
                    // When no path was found, sPath stays empty. FileInfo then throws and the
                    // catch returns false.
                    sPath = sPath.Replace(".mdb", "-temp.mdb");

                    FileInfo fileInfo = new FileInfo(sPath);
                    // 1,073,741,824 is 1024 cubed bytes. A file of 2,147,483,648 bytes therefore
                    // gives 2.0.
                    float tempSize = fileInfo.Length / 1073741824f;

                    CGlobalLogging.Debug("CheckAccessDBSize", "lngSize: " + tempSize.ToString());
                    // The 1.9 limit leaves room below the 2 GB Access file limit named in the log
                    // message. 2.0 returns true; 1.9 itself does not.
                    if (tempSize > 1.9)
                    {
                        CGlobalLogging.Error("CheckAccessDBSize", "The Temp Database size exceeds 1.9 GB. Maximum size is 2 GB. Please compact, delete old data or start with a new database.");
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // A missing temp file raises FileNotFoundException from Length and lands here.
                    Service1.TrackErrorLog("Service1->CheckAccessDBSize() 10", DateTime.Now.ToString());
                    CGlobalLogging.Error("CheckAccessDBSize", ex.ToString());
                    return false;
                }
            }
            return false;
        }

        //This method is to increment 1 hour to update the temporary database table
        public static void UpdateTempTable()
        {
            try
            {
                // 3,600,000 ms is one hour. AutoReset defaults to true, so the timer fires every
                // hour, and the first refresh comes an hour after this call, not at once.
                System.Timers.Timer aTimer = new System.Timers.Timer(3600000);
                aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                // Stop on a newly created timer changes nothing. Start then enables it.
                aTimer.Stop();
                aTimer.Start();
            }
            catch (Exception ex)
            {
                Service1.TrackErrorLog("Service1->UpdateTempTable() 11", DateTime.Now.ToString());
            }
        }

        //This is the method called on the event of Timer. It refreshes the temporary tables from the current data.
        public static void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a pool thread without waiting for the previous
            // handler. A refresh that runs longer than an hour can overlap the next one.
            UpdateTable();
        }

        /// <summary>
        /// Rebuilds eleven report tables by clearing each one and refilling it from the live
        /// tables. For OleDb it copies row by row from the main .mdb into the temp .mdb. For SQL
        /// Server it runs one INSERT ... SELECT per table on the server.
        /// </summary>
        public static void UpdateTable()
        {
            string sFunctionName = "Service1->UpdateTable() 1: ";
            // Writes an entry to the sampling log at the start of every refresh, not only on
            // errors.
            TrackErrorLog(sFunctionName, DateTime.Now.ToString());
            Database oD = DatabaseFactory.CreateDatabase();
            string strDbProvider = oD.DbProviderFactory.ToString();

            // The names here and strQueries in each branch are parallel arrays. Index i of one
            // must match index i of the other, or data lands in the wrong table.
            string[] strTablesNames = new string[11];
            strTablesNames[0] = "tblTempAppName";
            strTablesNames[1] = "tblTempServerName";
            strTablesNames[2] = "tblTempFeatureGroups";
            strTablesNames[3] = "tblTempServerGroups";
            strTablesNames[4] = "tblTempFeatureServer";
            strTablesNames[5] = "tblTempDetailedLog";
            strTablesNames[6] = "tblTempUserName";
            strTablesNames[7] = "tblTempHostName";
            strTablesNames[8] = "tblTempGroupName";
            strTablesNames[9] = "tblTempHostGroupName";
            strTablesNames[10] = "tblTempOldNewDate";

            DbCommand oCmd;
            if (strDbProvider == "System.Data.OleDb.OleDbFactory")
            {
                DatabaseSettings settings;
                settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
                string strFinalConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings[settings.DefaultDatabase].ConnectionString;
                OleDbConnection oConn = new OleDbConnection(strFinalConnectionString);
                // Same ".mdb" to "-temp.mdb" substitution as the sampling path, applied to the
                // whole connection string.
                OleDbConnection oConn_Temp = new OleDbConnection(strFinalConnectionString.Replace(".mdb", "-temp.mdb"));
                if (oConn_Temp.State != ConnectionState.Closed)
                    oConn_Temp.Close();

                string[] strQueries = new string[11];
                strQueries[0] = "select distinct AppName, Description from tblAppName";
                strQueries[1] = "select distinct ServerName, Description from tblServerNames";
                strQueries[2] = "select tblAppGroupsJunction.AppGroupName,tblAppName.AppName from tblAppGroupsJunction inner join tblAppName on tblAppGroupsJunction.AppName=tblAppName.AppID";
                strQueries[3] = "select tblServerGroupsJunction.ServerGroupName,tblServerNames.ServerName from tblServerGroupsJunction inner join tblServerNames on tblServerGroupsJunction.ServerName=tblServerNames.ServerID";
                strQueries[4] = "select distinct AppName,ServerName from log union select distinct appname, ServerName from tblUserDetailedLog union select distinct appname,ServerName from tblUserDetailedLogPrev";
                strQueries[5] = "SELECT distinct tblAppName.AppName, tblServerNames.ServerName, tblUserDetails.UserName, tblHostDetails.HostName "
                + "FROM (((UserDetailedLogTemp inner JOIN tblAppName on tblAppName.AppId = UserDetailedLogTemp.AppName) "
                + "inner join tblServerNames on tblServerNames.ServerId = UserDetailedLogTemp.ServerName) "
                + "inner join tblUserDetails on tblUserDetails.UserId = UserDetailedLogTemp.UserName) "
                + "inner join tblHostDetails on tblHostDetails.HostId = UserDetailedLogTemp.UserHost ";
                strQueries[6] = "select distinct UserName from tblUserDetails";
                strQueries[7] = "select distinct HostName from tblHostDetails";
                strQueries[8] = "select distinct udt.UserName,Cstr(gp.GroupId) as GroupId, udt.UserDescription1, ugps.GroupName from " +
                                            "(tblUserNameGroup gp inner join tblUserDetails udt on gp.UserName = udt.UserID)" +
                                           " inner join tblGroups ugps on gp.GroupId = ugps.GroupId";
                strQueries[9] = "select distinct hdt.HostName,Cstr(gp.HostGroupId) as HostGroupId, hdt.HostDescription1 , hgps.HostGroupName" +
                                        "	FROM (tblUserNameHostGroup gp inner join tblHostDetails hdt on gp.HostName=hdt.HostId) inner" +
                                        "	join tblHostGroups hgps on gp.HostGroupId = hgps.HostGroupId";
                strQueries[10] = "SELECT MIN(t.Oldestdate)as Oldestdate , Max(t.newestdate) as Newestdate " +
                                "from(SELECT MIN(DateTime) as Oldestdate, MAX(DateTime) as newestdate from log " +
                                "UNION SELECT MIN(DateField) as Oldestdate, MAX(CheckedOutDate) as newestdate from tblUserDetailedLog " +
                                "UNION SELECT  MIN(DateField) as Oldestdate, MAX(CheckedOutDate) as newestdate from tblUserDetailedLogPrev " +
                                "UNION SELECT  MIN(DateField) as Oldestdate, MAX(DateField) as newestdate from UserDetailedLogTemp) as t";
                // The main connection stays open for all eleven source queries. The temp
                // connection is opened and closed once per table.
                oConn.Open();
                try
                {
                    // Drops two columns from tblTempHostName. Any error, for example when they are
                    // already gone, is ignored.
                    oConn_Temp.Open();
                    OleDbCommand cmd_2 = new OleDbCommand("ALTER TABLE tblTempHostName Drop COLUMN HostName, HostGroupName;", oConn_Temp);
                    cmd_2.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                }
                oConn_Temp.Close();
                try
                {
                    for (int i = 0; i < strQueries.Length; i++)
                    {
                        OleDbCommand cmd = new OleDbCommand(strQueries[i], oConn);
                        // The source query runs outside the inner try. If it fails, for example on
                        // a missing table, the outer catch ends the loop and later tables keep
                        // their old rows.
                        OleDbDataReader oDtrd = cmd.ExecuteReader();
                        try
                        {

                            oConn_Temp.Open();
                            // Each target table is emptied before its refill. A failure partway
                            // leaves it partly filled until the next hourly run.
                            OleDbCommand cmd_1 = new OleDbCommand("DELETE FROM " + strTablesNames[i], oConn_Temp);
                            cmd_1.ExecuteNonQuery();
                            switch (i)
                            {
                                case 0://Application Table

                                    while (oDtrd.Read())
                                    {
                                        // A new command is built for every source row. The ?
                                        // placeholders are filled in the order the parameters are
                                        // added.
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempAppName (AppName , Description)values(?,?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@AppName", oDtrd.GetValue(0).ToString());
                                        cmd_2.Parameters.AddWithValue("@Description", oDtrd.GetValue(1).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 1://ServerName Table
                                    while (oDtrd.Read())
                                    {
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempServerName (ServerName , Description)values(?,?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@ServerName", oDtrd.GetValue(0).ToString());
                                        cmd_2.Parameters.AddWithValue("@Description", oDtrd.GetValue(1).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 2:////Create Feature Groups
                                    while (oDtrd.Read())
                                    {
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempFeatureGroups (AppGroupName , AppName)values(?,?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@AppGroupName", oDtrd.GetValue(0).ToString());
                                        cmd_2.Parameters.AddWithValue("@AppName", oDtrd.GetValue(1).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 3:////Create Server Group
                                    while (oDtrd.Read())
                                    {
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempServerGroups (ServerGroupName , ServerName)values(?,?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@ServerGroupName", oDtrd.GetValue(0).ToString());
                                        cmd_2.Parameters.AddWithValue("@ServerName", oDtrd.GetValue(1).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 4:////Create Feature Server
                                    while (oDtrd.Read())
                                    {
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempFeatureServer (AppName , ServerName)values(?,?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@AppName", oDtrd.GetValue(0).ToString());
                                        cmd_2.Parameters.AddWithValue("@ServerName", oDtrd.GetValue(1).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 5://Create Detailed log
                                    while (oDtrd.Read())
                                    {
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempDetailedLog (AppName , ServerName, UserName , HostName)values(?,?,?,?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@AppName", oDtrd.GetValue(0).ToString());
                                        cmd_2.Parameters.AddWithValue("@ServerName", oDtrd.GetValue(1).ToString());
                                        cmd_2.Parameters.AddWithValue("@UserName", oDtrd.GetValue(2).ToString());
                                        cmd_2.Parameters.AddWithValue("@HostName", oDtrd.GetValue(3).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 6://Create Temp User
                                    while (oDtrd.Read())
                                    {
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempUserName (UserName)values(?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@UserName", oDtrd.GetValue(0).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 7://Create Temp Host
                                    while (oDtrd.Read())
                                    {
                                        // The HostDesc column receives the host names read from
                                        // tblHostDetails.
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempHostName (HostDesc)values(?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@HostDesc", oDtrd.GetValue(0).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 8://Create Temp UserGroup
                                    while (oDtrd.Read())
                                    {
                                        // UserDescription is always written as an empty literal.
                                        // Index 3 takes GroupName, so the description in column 2
                                        // of the source query is not copied.
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempGroupName (UserName , GroupId,UserDescription, GroupName)values(?,?,'',?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@UserName", oDtrd.GetValue(0).ToString());
                                        cmd_2.Parameters.AddWithValue("@GroupId", oDtrd.GetValue(1).ToString());
                                        cmd_2.Parameters.AddWithValue("@GroupName", oDtrd.GetValue(3).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 9://HostGroup
                                    while (oDtrd.Read())
                                    {
                                        // As with user groups, HostDescription is written empty
                                        // and column 3 supplies HostGroupName.
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempHostGroupName (HostName , HostGroupId, HostDescription , HostGroupName)values(?,?,'',?) ", oConn_Temp);
                                        cmd_2.Parameters.AddWithValue("@HostName", oDtrd.GetValue(0).ToString());
                                        cmd_2.Parameters.AddWithValue("@HostGroupId", oDtrd.GetValue(1).ToString());
                                        cmd_2.Parameters.AddWithValue("@HostGroupName", oDtrd.GetValue(3).ToString());
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                                case 10://Update New and Old Date
                                    while (oDtrd.Read())
                                    {
                                        OleDbCommand cmd_2 = new OleDbCommand("insert into tblTempOldNewDate (OldestDate , NewestDate )values(?,?)", oConn_Temp);
                                        // GetDateTime throws when MIN or MAX is NULL, as happens
                                        // when every source table is empty. The inner catch logs
                                        // it, and tblTempOldNewDate stays empty.
                                        cmd_2.Parameters.Add("@OldestDate", OleDbType.Date).Value = oDtrd.GetDateTime(0);
                                        cmd_2.Parameters.Add("@NewestDate", OleDbType.Date).Value = oDtrd.GetDateTime(1);
                                        cmd_2.ExecuteNonQuery();
                                    }
                                    oDtrd.Close();
                                    break;
                            }
                            oConn_Temp.Close();
                        }
                        catch (Exception oex)
                        {
                            // Closes the reader and the temp connection so the next table can
                            // reuse the temp file. The main connection stays open.
                            oDtrd.Close();
                            oConn_Temp.Close();
                            CGlobalLogging.Error("UpdateTempTableInsertQueryOleDB", oex.ToString());
                        }
                    }
                }
                catch (Exception ex1)
                {
                    string sFunctionName1 = "Service1->UpdateTable() 12";
                    TrackErrorLog(sFunctionName1, DateTime.Now.ToString());
                }
                // Only reached when no exception escapes the outer catch. The main connection is
                // closed after the loop either way.
                oConn.Close();
            }
            else
            {
                #region "Alter table to update"
                try
                {
                    // Same column drop as the OleDb branch, with errors ignored.
                    oCmd = oD.GetSqlStringCommand("Alter table tblTempHostName Drop column HostName,HostGroupName");
                    oD.ExecuteNonQuery(oCmd);
                }
                catch (Exception oex)
                { }
                #region  "Assign Values For Arrays"
                string[] strQueries = new string[11];
                // Each statement fills its table server-side. The (nolock) hints read without
                // shared locks, so rows still being written may be copied.
                strQueries[0] = "INSERT into tblTempAppName (AppName, Description) select distinct AppName, Description from tblAppName(nolock)";
                strQueries[1] = "INSERT into tblTempServerName (ServerName, Description) select distinct ServerName, Description from tblServerNames(nolock)";
                // The junction's AppName column is converted to int to join it with AppID. A value
                // that cannot convert fails this statement only.
                strQueries[2] = "INSERT into tblTempFeatureGroups (AppGroupName,AppName) select tblAppGroupsJunction.AppGroupName,tblAppName.AppName from tblAppGroupsJunction(nolock) inner join tblAppName(nolock) on  Convert(int,tblAppGroupsJunction.AppName)=tblAppName.AppID";
                strQueries[3] = "INSERT into tblTempServerGroups (ServerGroupName,ServerName) select tblServerGroupsJunction.ServerGroupName,tblServerNames.ServerName from tblServerGroupsJunction(nolock) inner join tblServerNames(nolock) on  Convert(int,tblServerGroupsJunction.ServerName)=tblServerNames.ServerID";
                strQueries[4] = "INSERT into tblTempFeatureServer (AppName,ServerName) select distinct AppName,ServerName from log(nolock) union select distinct appname, ServerName from tblUserDetailedLog(nolock) union select distinct appname,ServerName from tblUserDetailedLogPrev(nolock)";
                strQueries[5] = "INSERT into tblTempDetailedLog (ServerName,UserName,HostName,AppName) select distinct srvrtbl.ServerName as ServerName, usrtbl.UserName as UserName, hsttbl.HostName as HostName, apptbl.AppName as AppName from UserDetailedLogTemp(nolock) maintbl "
                                        + " join tblServerNames(nolock) srvrtbl on maintbl.ServerName = srvrtbl.serverID "
                                        + " join tblAppName(nolock) apptbl on apptbl.AppID = maintbl.AppName "
                                        + " join tblUserDetails(nolock) usrtbl on usrtbl.UserID = maintbl.UserName "
                                        + " join tblHostDetails(nolock) hsttbl on hsttbl.HostID = maintbl.UserHost";
                strQueries[6] = "INSERT into tblTempUserName (UserName) select distinct UserName from tblUserDetails(nolock)";
                strQueries[7] = "INSERT into tblTempHostName (HostDesc) select distinct HostName from tblHostDetails(nolock)";
                strQueries[8] = "INSERT into tblTempGroupName (UserName,GroupId,UserDescription,GroupName) " +
                                            " select distinct udt.UserName UserName," +
                                            "convert(varchar, gp.GroupId) as GroupId, udt.UserDescription1, ugps.GroupName from " +
                                            " tblUserNameGroup(nolock) gp join tblUserDetails(nolock) udt on gp.UserName = udt.UserID" +
                                            " join  tblGroups(nolock) ugps on gp.GroupId = ugps.GroupId";
                strQueries[9] = "INSERT into tblTempHostGroupName (HostName,HostGroupId,HostDescription,HostGroupName) " +
                                         "select distinct hdt.HostName HostName,convert(varchar, gp.HostGroupId) as HostGroupId, hdt.HostDescription1 , hgps.HostGroupName" +
                                        "    FROM tblUserNameHostGroup(nolock) gp join tblHostDetails hdt on gp.HostName=hdt.HostId " +
                                        "    join tblHostGroups(nolock) hgps on gp.HostGroupId = hgps.HostGroupId";
                strQueries[10] = "INSERT into tblTempOldNewDate (Oldestdate,Newestdate)SELECT MIN(t.Oldestdate)as Oldestdate , Max(t.newestdate) as Newestdate " +
                                "from(SELECT MIN(DateTime) as Oldestdate, MAX(DateTime) as newestdate from log(nolock) " +
                                "UNION SELECT MIN(DateField) as Oldestdate, MAX(CheckedOutDate) as newestdate from tblUserDetailedLog(nolock) " +
                                "UNION SELECT  MIN(DateField) as Oldestdate, MAX(CheckedOutDate) as newestdate from tblUserDetailedLogPrev(nolock) " +
                                "UNION SELECT  MIN(DateField) as Oldestdate, MAX(DateField) as newestdate from UserDetailedLogTemp(nolock)) as t";
                try
                {
                    for (int i = 0; i < strQueries.Length; i++)
                    {
                        try
                        {
                            // Delete and insert run as separate commands. If the insert fails, the
                            // table stays empty until the next run. Only the insert has
                            // CommandTimeout 0.
                            oCmd = oD.GetSqlStringCommand("Delete from " + strTablesNames[i]);
                            oD.ExecuteNonQuery(oCmd);
                            oCmd = oD.GetSqlStringCommand(strQueries[i]);
                            oCmd.CommandTimeout = 0;
                            oD.ExecuteNonQuery(oCmd);
                        }
                        catch (Exception oInnerExp)
                        {
                            CGlobalLogging.Error("UpdateTempTableInsertQuerySQL", oInnerExp.ToString());
                            string sFunctionName1 = "Service1->UpdateTable() 14";
                            TrackErrorLog(sFunctionName1, DateTime.Now.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The per-table catch handles statement errors. This outer catch sees only
                    // failures outside it.
                    string sFunctionName1 = "Service1->UpdateTable() 13";
                    TrackErrorLog(sFunctionName1, DateTime.Now.ToString());
                }
                #endregion "Assign Values For Arrays"
                #endregion "Alter table to update"
            }
        }

        //Schedules the weekly compaction of the mdb file on Friday evening and runs it at once if the last compaction is more than a week old.
        public static void CompactMDB()
        {
            try
            {
                // Seven consecutive days always include one Friday, so the loop always sets
                // oDesiredDate.
                int iTimePeriod = 7;
                DateTime oDesiredDate = default(DateTime);
                for (int i = 0; i < iTimePeriod; i++)
                {
                    DateTime oDate = DateTime.Now;
                    oDate = oDate.AddDays(i);
                    if (oDate.DayOfWeek.ToString() == "Friday")
                    {
                        oDate = DateTime.Now;
                        oDesiredDate = oDate.AddDays(i);
                        break;
                    }
                }
                // The run time is 22:55 on the Friday found, with the time of day taken from here
                // rather than from now.
                DateTime oDateRun = new DateTime(oDesiredDate.Year, oDesiredDate.Month, oDesiredDate.Day, 22, 55, 0, 0);
                // On a Friday after 22:55 the found date is today and already past, so the run
                // moves to next Friday.
                if (oDateRun < DateTime.Now)
                    oDateRun = oDateRun.AddDays(7);
                // The largest gap is about seven days, 604,800,000 ms, which fits in an int.
                int ts = (int)(DateTime.Now - oDateRun).TotalMilliseconds;
                try
                {
                    if (ts < 0)
                        ts = -ts;
                    // An interval of 0, reached when now equals the run time exactly, makes the
                    // Timer constructor throw ArgumentException. The catch below then schedules a
                    // run one minute later.
                    System.Timers.Timer aTimer = new System.Timers.Timer(ts);
                    aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent_CompactMDB);
                    aTimer.Stop();
                    aTimer.Start();
                }
                catch 
                {
                    System.Timers.Timer aTimer = new System.Timers.Timer(60000); //One minute,
                    aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent_CompactMDB);
                    aTimer.Stop();
                    aTimer.Start();
                }
                // A service reads HKEY_CURRENT_USER of the account it runs under, so the value
                // must be set in that account's hive.
                RegistryKey oRegistrykey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\FENROTOR World\FENROTOR FlexReport Service\prevCompactedDate");
                if (oRegistrykey != null)
                {
                    // A missing value gives an empty string. DateTime.Parse then throws
                    // FormatException, and the catch below logs it, so no immediate compaction
                    // happens.
                    DateTime oPrevDate = DateTime.Parse(oRegistrykey.GetValue("CompactedDate", string.Empty).ToString());
                    // Counts whole days from the previous compaction to the coming Friday. A gap
                    // of 10 days compacts now; a gap of exactly 7 does not.
                    if ((oDesiredDate.Date.Subtract(oPrevDate.Date).Days) > 7)
                    {
                        CallDoWork_CompactMDB();
                    }
                }
            }
            catch (Exception ex)
            {
                TrackErrorLog("CompactMDB", ex.ToString());
            }
        }

        /// <summary>
        /// Launches the compaction, then sets the same timer to fire at the following Friday's
        /// 22:55.
        /// </summary>
        public static void OnTimedEvent_CompactMDB(object sender, ElapsedEventArgs e)
        {
            CallDoWork_CompactMDB();
            try
            {
                // When sender is not a Timer, this gives null. The Interval assignment below then
                // throws, and the exception is logged.
                System.Timers.Timer timer = sender as System.Timers.Timer;

                int iTimePeriod = 7;
                // Searching from tomorrow makes a run that fires on Friday night choose next
                // week's Friday, about seven days ahead, rather than the same evening.
                DateTime oDesiredDate = DateTime.Now.AddDays(1);
                DateTime oDateRun;
                for (int i = 0; i < iTimePeriod; i++)
                {
                    if (oDesiredDate.AddDays(i).DayOfWeek.ToString() == "Friday")
                    {
                        oDesiredDate = oDesiredDate.AddDays(i);
                        break;
                    }
                }
                oDateRun = new DateTime(oDesiredDate.Year, oDesiredDate.Month, oDesiredDate.Day, 22, 55, 0, 0);
                int ts = (int)(DateTime.Now - oDateRun).TotalMilliseconds;
                if (ts < 0)
                    ts = -ts;
                // Assigning Interval to an enabled System.Timers.Timer restarts its countdown, and
                // AutoReset keeps it running.
                timer.Interval = ts;
            }
            catch (Exception ex)
            {
                TrackErrorLog("OnTimedEvent_CompactMDB", ex.ToString());
            }
        }

        /// <summary>
        /// Starts the external compaction program on the main .mdb and returns without waiting for
        /// it.
        /// </summary>
        public static void CallDoWork_CompactMDB()
        {
            try
            {
                Database oD = DatabaseFactory.CreateDatabase();
                string strDbProvider = oD.DbProviderFactory.ToString(); 
                DatabaseSettings settings;
                settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");

                string strFinalConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings[settings.DefaultDatabase].ConnectionString;
                // Same path parsing as CheckAccessDBSize, but without the "-temp" substitution, so
                // the main .mdb is the one compacted.
                string[] MasterParts = strFinalConnectionString.Split(new char[] { ';' });
                string[] MDBParts = new string[0];
                string sPath = string.Empty;
                if (MasterParts.Length > 1)
                    MDBParts = MasterParts[1].Split(new char[] { '=' });
                if (MDBParts.Length > 1)
                    sPath = MDBParts[1];
                // Walks four parent directories up from the application base directory. The
                // compaction program's build folder is expected under the result.
                string root = Directory.GetParent(Directory.GetParent(Directory.GetParent(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).FullName).FullName).FullName).FullName;

                string configuration;
                // With a debugger attached, the Debug build of the compaction program is started;
                // otherwise the Release build.
                if (Debugger.IsAttached)
                {
                    configuration = "Debug";
                }
                else
                {
                    configuration = "Release";
                }
                string pathcombined = Path.Combine(root, "FENROTOR FlexReport Compact MDB", "bin", configuration, "FENROTOR FlexReport Compact MDB.exe");

                ProcessStartInfo startinfo = new ProcessStartInfo();

                startinfo.CreateNoWindow = false;
                startinfo.UseShellExecute = false;
                startinfo.FileName = pathcombined;
                startinfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The path is quoted so a space in it still arrives as a single argument.
                startinfo.Arguments = "\"" + sPath + "\"";
                try
                {
                    // Process.Start returns as soon as the process is created. Its exit code is
                    // not read.
                    Process.Start(startinfo);
                }
                catch(Exception ex) 
                {
                    TrackErrorLog("CallDoWork_CompactMDB", ex.ToString());
                }
                
            }
            catch (Exception ex)
            {
            }
        }
        #region "Error Messaging Functions"

        //Writes the errors logged in the exception handling to a dated SamplingLog file in the Logs folder
        public static void TrackErrorLog(string strFunctionName, string StrMessage)
        {
            try
            {
                string strLogMessage = string.Empty;
                string sErrLogPath = string.Empty;
                string strAssemblyDir = string.Empty;
                string sCreatedDate = string.Empty;
                string strYear = string.Empty;
                string strMonth = string.Empty;
                string strDay = string.Empty;
                // Each line starts with the current time as HHmmss, then the function name and the
                // message, separated by "==>".
                strLogMessage = DateTime.Now.ToString("HHmmss") + " ==> ";
                // The log folder lives under the shared application-data folder. It and its Logs
                // subfolder are created on first use.
                strAssemblyDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service";
                DirectoryInfo oDirectoryInfo = new DirectoryInfo(strAssemblyDir);
                if (!oDirectoryInfo.Exists)
                {
                    oDirectoryInfo.Create();
                }
                sErrLogPath = strAssemblyDir + @"\Logs";
                DirectoryInfo oDirectoryInfo1 = new DirectoryInfo(sErrLogPath);
                if (!oDirectoryInfo1.Exists)
                {
                    oDirectoryInfo1.Create();
                }
                // Old files are purged on every call, so every log write also scans the folder.
                DeleteLogFiles(sErrLogPath);
                sErrLogPath += @"\SamplingLog";

                strYear = (DateTime.Now.Year).ToString();
                strMonth = (DateTime.Now.Month).ToString();
                strDay = (DateTime.Now.Day).ToString();
                // Month and day are not zero-padded. On March 5th the file name ends in
                // "-3-5.txt".
                sCreatedDate = strYear + "-" + strMonth + "-" + strDay;

                // The true argument appends, creating the file when it does not exist. Any
                // failure, including the file being held by another writer, is swallowed: the line
                // is lost, and the caller never sees an exception.
                using (StreamWriter writer = new StreamWriter(sErrLogPath + "_" + sCreatedDate + ".txt", true))
                {
                    writer.WriteLine(strLogMessage + strFunctionName + "==>" + StrMessage);
                    writer.Flush();
                    writer.Close();
                    writer.Dispose();
                }
            }
            catch (Exception ex)
            { }
        }

        //Delete the error log files in log folder which are 2 months old
        private static void DeleteLogFiles(string strDirectory)
        {
            try
            {
                string[] files = Directory.GetFiles(strDirectory, "*.txt");

                foreach (string strFile in files)
                {
                    try
                    {
                        string strFileName = Path.GetFileNameWithoutExtension(strFile);
                        // Uses the file's creation time, not the date in its name, to decide its
                        // age.
                        DateTime dtFileDate = Convert.ToDateTime(Directory.GetCreationTime(strFile));
                        if (strFileName.Contains("Log"))
                        {
                            // Compares against now minus two calendar months. A file created 70
                            // days ago is removed, one created 50 days ago is kept.
                            if (dtFileDate < DateTime.Now.AddMonths(-2))
                            {
                                File.Delete(strFile);
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }
        }

        #endregion "Error Messaging Functions"

        /// <summary>
        /// Disposes components only when it was created, then lets ServiceBase release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a placeholder ServiceName that the constructor replaces right after this call.
        /// </summary>
        private void InitializeComponent()
        {
            ServiceName = "Service1";
        }
    }
}
