/*
 * Tests the sampling service against a database rebuilt for each test, and tests its start-up and
 * logging against the log files it writes. FlexReportTestDb deletes the database file together
 * with its write-ahead-log and shared-memory files, then runs the schema script plus seed rows. It
 * also reads query results back as '|'-joined strings, which the tests compare whole. The sampling
 * tests call the service's non-public sampling method by reflection and then read
 * UserDetailedLogTemp or the tblTemp* tables; the start and log tests look only at lines added to
 * today's log files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Data;
using PelbeRix;
using Xunit;

namespace FlexReport.Tests
{
    // The test database of the config (FlexReportTests.sqlite, through the SQL Server stand-in), made anew from 001's schema.
    public static class FlexReportTestDb
    {
        /// <summary>
        /// The old file and its companion files are deleted first so no rows from an earlier test
        /// survive; File.Delete does nothing for a file that does not exist.
        /// </summary>
        public static void Create(string strSeedSql)
        {
            foreach (string strFile in new[] { "FlexReportTests.sqlite", "FlexReportTests.sqlite-wal", "FlexReportTests.sqlite-shm" })
                File.Delete(strFile);
            // The seed runs in the same batch, right after the schema script.
            Execute(File.ReadAllText("FlexReport.sql") + strSeedSql);
        }

        public static void Execute(string strSql)
        {
            // Each call opens the config's default database, and the whole multi-statement script
            // goes out as one command.
            Database oD = DatabaseFactory.CreateDatabase();
            oD.ExecuteNonQuery(oD.GetSqlStringCommand(strSql));
        }

        // The rows of a query, each as its values joined by '|' (dates as yyyy-MM-dd HH:mm), in the query's order.
        public static List<string> Rows(string strSql)
        {
            Database oD = DatabaseFactory.CreateDatabase();
            List<string> oRows = new List<string>();
            using (IDataReader oReader = oD.ExecuteReader(oD.GetSqlStringCommand(strSql)))
            {
                while (oReader.Read())
                {
                    string[] strValues = new string[oReader.FieldCount];
                    for (int i = 0; i < strValues.Length; i++)
                    {
                        object oValue = oReader.GetValue(i);
                        // Dates are cut to minutes so the expected strings hold no seconds. DBNull
                        // becomes an empty string through Convert.ToString, which is why a NULL
                        // last column ends a row with '|', as in "...|1|1|".
                        strValues[i] = oValue is DateTime ? ((DateTime)oValue).ToString("yyyy-MM-dd HH:mm") : Convert.ToString(oValue);
                    }
                    oRows.Add(string.Join("|", strValues));
                }
            }
            return oRows;
        }
    }
}

namespace FlexReport.Tests.PelbeRix
{
    /// <summary>
    /// Tests in the same xunit collection never run in parallel, and all of them rebuild the one
    /// database.
    /// </summary>
    [Collection("FlexReport database")]
    public class SamplingServiceTests
    {
        /// <summary>
        /// tblUserDetailedLog row 1 differs from the lookup names only in case and a trailing
        /// space, yet it is sampled; row 2's user carol is in no lookup table and yields no rows.
        /// The tblUserDetailedLogPrev row appears with ID 0 in the samples.
        /// </summary>
        private const string Seed = @"
INSERT INTO tblAppName VALUES (1,'ACAD','AutoCAD'); INSERT INTO tblAppName VALUES (2,'INVENTOR','Inventor');
INSERT INTO tblServerNames VALUES (1,'lic1','main'); INSERT INTO tblServerNames VALUES (2,'lic2','backup');
INSERT INTO tblUserDetails VALUES (1,'alice','Alice A'); INSERT INTO tblUserDetails VALUES (2,'bob','Bob B');
INSERT INTO tblHostDetails VALUES (1,'pc-alice','desk'); INSERT INTO tblHostDetails VALUES (2,'pc-bob','lap');
INSERT INTO tblAppGroupsJunction VALUES ('CAD',' 2'); INSERT INTO tblServerGroupsJunction VALUES ('Main','1');
INSERT INTO tblGroups VALUES (7,'Design'); INSERT INTO tblUserNameGroup VALUES (1,7);
INSERT INTO tblHostGroups VALUES (3,'Office'); INSERT INTO tblUserNameHostGroup VALUES (2,3);
INSERT INTO log VALUES ('lic1','ACAD','2026-12-10 07:30:00');
INSERT INTO tblUserDetailedLog VALUES (1,'lic1','Alice ','PC-ALICE','acad','2026-12-10 08:07:31','2026-12-10 09:05:10',NULL,'11',NULL,NULL);
INSERT INTO tblUserDetailedLog VALUES (2,'lic1','carol','pc-x','ACAD','2026-12-10 08:00:00','2026-12-10 09:00:00',NULL,'12',1,NULL);
INSERT INTO tblUserDetailedLogPrev VALUES ('LIC2','bob','pc-bob','INVENTOR','2026-12-10 10:20:00','2026-12-10 10:50:00','2026-12-10 10:55:00','7',2,5);";

        /// <summary>
        /// The sampling step is non-public, so it is reached by reflection; iPrecision is the step
        /// length in minutes.
        /// </summary>
        private static void SamplingNewRecordSql(int iPrecision)
        {
            typeof(Service1).GetMethod("SamplingNewRecordSql", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { iPrecision });
        }

        private static List<string> Samples()
        {
            // Ordered by ID descending and then by time, so the expected lists put the newest
            // checkout first.
            return FlexReportTestDb.Rows("select ServerName, UserName, UserHost, AppName, DateField, LingerValue, Licenses, ID, ProjectID from UserDetailedLogTemp order by ID desc, DateField");
        }

        // Each known checkout, new or still open, gives one row of ids per 15-minute step from its start (seconds and
        // minutes cut to the step) to its end; IsNull(Licenses,1) and the linger flag come through; unknown names give none.
        [Fact]
        public void SamplingOnSqlServer_WritesOneRowPerPrecisionStep()
        {
            FlexReportTestDb.Create(Seed);

            // For ID 1, the start 08:07:31 is cut to 08:00 and the end 09:05:10 gives a last step
            // of 09:00, so five rows. The Prev row runs 10:20 to 10:50, giving 10:15, 10:30 and
            // 10:45, with Licenses 2 and ProjectID 5 carried over, and ID 1's NULL Licenses
            // becomes 1.
            SamplingNewRecordSql(15);

            Assert.Equal(new[] {
                "1|1|1|1|2026-12-10 08:00|0|1|1|", "1|1|1|1|2026-12-10 08:15|0|1|1|", "1|1|1|1|2026-12-10 08:30|0|1|1|",
                "1|1|1|1|2026-12-10 08:45|0|1|1|", "1|1|1|1|2026-12-10 09:00|0|1|1|",
                "2|2|2|2|2026-12-10 10:15|1|2|0|5", "2|2|2|2|2026-12-10 10:30|1|2|0|5", "2|2|2|2|2026-12-10 10:45|1|2|0|5" }, Samples());
        }

        // The next cycle adds only checkouts with higher IDs and samples the open ones anew instead of twice.
        [Fact]
        public void SamplingAgain_TakesNewIdsOnlyAndRenewsOpenCheckouts()
        {
            FlexReportTestDb.Create(Seed);
            SamplingNewRecordSql(15);
            // ID 3 runs 11:00:59 to 11:29, so it gives the steps 11:00 and 11:15; bob on lic2 with
            // ACAD maps to the ids 2|2|2|1.
            FlexReportTestDb.Execute("INSERT INTO tblUserDetailedLog VALUES (3,'lic2','bob','pc-bob','ACAD','2026-12-10 11:00:59','2026-12-10 11:29:00','2026-12-10 11:30:00','13',3,NULL)");

            SamplingNewRecordSql(15);

            // Two rows for the new ID 3, still five for ID 1 and three for ID 0, so no checkout
            // was sampled twice.
            Assert.Equal(new[] { "3|2", "1|5", "0|3" }, FlexReportTestDb.Rows("select ID, count(*) from UserDetailedLogTemp group by ID order by ID desc"));
            // Index 1 is ID 3's second step, because ID 3 sorts first.
            Assert.Equal("2|2|2|1|2026-12-10 11:15|1|3|3|", Samples()[1]);
        }

        // UpdateTable fills the eleven tblTemp* tables, joining the junctions' text ids (Convert(int, ...)) and the samples' ids
        // (names compared as SQL Server's usual collation does, without case).
        [Fact]
        public void UpdateTable_FillsTheElevenTempTables()
        {
            FlexReportTestDb.Create(Seed);
            SamplingNewRecordSql(15);

            // Public and static, so it is called directly once sampling has filled
            // UserDetailedLogTemp.
            Service1.UpdateTable();

            Dictionary<string, string> oExpected = new Dictionary<string, string>
            {
                { "tblTempAppName", "ACAD|AutoCAD;INVENTOR|Inventor" },
                { "tblTempServerName", "lic1|main;lic2|backup" },
                { "tblTempFeatureGroups", "CAD|INVENTOR" },
                { "tblTempServerGroups", "Main|lic1" },
                { "tblTempFeatureServer", "ACAD|lic1;INVENTOR|LIC2" },
                { "tblTempDetailedLog", "lic1|alice|pc-alice|ACAD;lic2|bob|pc-bob|INVENTOR" },
                { "tblTempUserName", "alice;bob" },
                { "tblTempHostName", "pc-alice;pc-bob" },
                { "tblTempGroupName", "alice|7|Alice A|Design" },
                { "tblTempHostGroupName", "pc-bob|3|lap|Office" },
                { "tblTempOldNewDate", "2026-12-10 07:30|2026-12-10 10:45" },
            };
            // Both sides are upper-cased, and each table's rows are de-duplicated and sorted
            // ordinally before being joined with ';', so only the set of rows counts, not its
            // case, order or repeats.
            foreach (KeyValuePair<string, string> oTable in oExpected)
                Assert.Equal((oTable.Key + ": " + oTable.Value).ToUpperInvariant(), oTable.Key.ToUpperInvariant() + ": " + string.Join(";", FlexReportTestDb.Rows("select * from " + oTable.Key).Select(x => x.ToUpperInvariant()).Distinct().OrderBy(x => x, StringComparer.Ordinal)));
        }
    }

    public class ServiceStartAndLogTests
    {
        private static readonly string LogFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service\Logs";

        private static string Today(string strPrefix)
        {
            DateTime oNow = DateTime.Now;
            // Month and day have no leading zero, so month 3 and day 5 give "-3-5" rather than
            // "-03-05".
            return LogFolder + @"\" + strPrefix + "_" + oNow.Year + "-" + oNow.Month + "-" + oNow.Day + ".txt";
        }

        private static string[] Lines(string strFile)
        {
            // FileShare.ReadWrite keeps the read from failing while another writer has the file
            // open.
            using (FileStream oStream = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader oReader = new StreamReader(oStream))
                return oReader.ReadToEnd().Split('\n');
        }

        // OnStart logs its start and end and starts the sampling worker.
        [Fact]
        public void OnStart_StartsTheSamplingWorker()
        {
            // Lines already in today's log are counted so the checks below see only lines written
            // by this start; Split leaves an empty piece after the final newline, hence the minus
            // one.
            int iBefore = File.Exists(Today("ServiceLog")) ? Lines(Today("ServiceLog")).Length - 1 : 0;
            Service1 oService = new Service1();

            // As under mono-service, no synchronization context: xunit's would wait for the endless worker to end.
            SynchronizationContext oContext = SynchronizationContext.Current;
            // The context is cleared only around the OnStart call and restored in finally, so the
            // rest of the test keeps xunit's context.
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                // OnStart is non-public, so it is invoked by reflection with an empty argument
                // array.
                typeof(Service1).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oService, new object[] { new string[0] });
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(oContext);
            }

            // the worker waits for a thread of the pool, which the other tests' endless workers hold
            for (int i = 0; i < 300 && !Lines(Today("ServiceLog")).Skip(iBefore).Any(x => x.Contains("CallService_DoWork==>Started")); i++)
                Thread.Sleep(100);
            string[] strLines = Lines(Today("ServiceLog")).Skip(iBefore).ToArray();
            Assert.Contains(strLines, x => x.EndsWith("DEBUG OnStart==>Ended"));
            Assert.Contains(strLines, x => x.EndsWith("DEBUG CallService_DoWork==>Started"));
            Assert.Equal("FENROTOR FlexReport Sampling Service", oService.ServiceName);
        }

        // TrackErrorLog writes a dated SamplingLog line and removes the "Log" files older than two months, and only those.
        [Fact]
        public void TrackErrorLog_WritesTheDatedLogAndRemovesOldLogs()
        {
            // The folder may not exist yet if nothing has been logged.
            Directory.CreateDirectory(LogFolder);
            string strOldLog = LogFolder + @"\SamplingLog_2000-1-1.txt", strOldOther = LogFolder + @"\Notes_2000.txt";
            foreach (string strFile in new[] { strOldLog, strOldOther })
            {
                File.WriteAllText(strFile, "old");
                // Both files are three months old, past the two-month limit, so only the file name
                // containing "Log" decides which one goes.
                File.SetCreationTime(strFile, DateTime.Now.AddMonths(-3));
                File.SetLastWriteTime(strFile, DateTime.Now.AddMonths(-3)); // Mono on Linux takes the creation time from it
            }

            // A fresh GUID tells this test's lines apart from lines left by earlier runs.
            string strMessage = Guid.NewGuid().ToString();
            Service1.TrackErrorLog("Service1->Test", strMessage);
            CGlobalLogging.Error("TrackErrorLogTest", strMessage);

            Assert.Contains(Lines(Today("SamplingLog")), x => x.EndsWith(" ==> Service1->Test==>" + strMessage));
            Assert.Contains(Lines(Today("ServiceLog")), x => x.EndsWith(" ERROR TrackErrorLogTest==>" + strMessage));
            Assert.False(File.Exists(strOldLog));
            Assert.True(File.Exists(strOldOther));
            // The other file is removed by hand because the service is expected to leave it in
            // place.
            File.Delete(strOldOther);
        }
    }
}
