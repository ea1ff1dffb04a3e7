using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using PelbeRix;
using Xunit;

namespace FlexReport.Tests.PelbeRixAccess
{
    // Access mode: the test config's connection string is switched to a Jet one (a Windows path to a new FlexReport.mdb
    // and its -temp.mdb, made from 001's schemas) and switched back afterwards.
    [Collection("FlexReport database")]
    public class AccessModeTests : IDisposable
    {
        private const string Seed = @"
INSERT INTO tblAppName VALUES (1,'ACAD','AutoCAD'); INSERT INTO tblAppName VALUES (2,'INVENTOR','Inventor');
INSERT INTO tblServerNames VALUES (1,'lic1','main'); INSERT INTO tblServerNames VALUES (2,'lic2','backup');
INSERT INTO tblUserDetails VALUES (1,'alice','Alice A'); INSERT INTO tblUserDetails VALUES (2,'bob','Bob B');
INSERT INTO tblHostDetails VALUES (1,'pc-alice','desk'); INSERT INTO tblHostDetails VALUES (2,'pc-bob','lap');
INSERT INTO tblAppGroupsJunction VALUES ('CAD',2); INSERT INTO tblServerGroupsJunction VALUES ('Main',1);
INSERT INTO tblGroups VALUES (7,'Design'); INSERT INTO tblUserNameGroup VALUES (1,7);
INSERT INTO tblHostGroups VALUES (3,'Office'); INSERT INTO tblUserNameHostGroup VALUES (2,3);
INSERT INTO log VALUES ('lic1','ACAD','2026-12-10 07:30:00');
INSERT INTO tblUserDetailedLog VALUES (1,'lic1','Alice ','PC-ALICE','acad','2026-12-10 08:07:31','2026-12-10 09:05:10',NULL,'11',NULL,NULL);
INSERT INTO tblUserDetailedLogPrev VALUES ('LIC2','bob','pc-bob','INVENTOR','2026-12-10 10:20:00','2026-12-10 10:50:00','2026-12-10 10:55:00','7',0,5);";

        // Mono keeps the loaded configuration writable and never reloads it (its RefreshSection does nothing).
        private readonly ConnectionStringSettings m_Settings = ConfigurationManager.ConnectionStrings["FlexReport"];
        private readonly string[] m_Saved;
        private readonly string m_Mdb = Path.GetFullPath(Path.Combine("AccessTests", "FlexReport.mdb"));

        public AccessModeTests()
        {
            // Kept before Create overwrites them: the configuration is never reloaded, so without
            // the restore in Dispose later tests in the process would run against the Jet file.
            m_Saved = new[] { m_Settings.ConnectionString, m_Settings.ProviderName };
            // the service leaves commands undisposed: their connections close when collected, so before the files go
            GC.Collect();
            // Collect only queues the finalizers; waiting for them makes the connections close
            // before the files are deleted.
            GC.WaitForPendingFinalizers();
            Directory.CreateDirectory(Path.GetDirectoryName(m_Mdb));
            // Every file in the folder goes, so each test starts from the two files made below and
            // nothing a previous test left.
            foreach (string strFile in Directory.GetFiles(Path.GetDirectoryName(m_Mdb)))
                File.Delete(strFile);
            // The -temp.mdb is made first, so the last Create leaves the connection string on the
            // .mdb, which the tests and the service then use.
            Create(m_Mdb.Replace(".mdb", "-temp.mdb"), File.ReadAllText("FlexReportAccess-temp.sql"));
            Create(m_Mdb, File.ReadAllText("FlexReportAccess.sql") + Seed);
        }

        // An empty file is an empty database to the Jet stand-in, which creates no files (as Jet).
        private void Create(string strFile, string strSql)
        {
            File.WriteAllBytes(strFile, new byte[0]);
            // Jet takes a Windows path, while the full path may hold '/' separators.
            m_Settings.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFile.Replace('/', '\\');
            m_Settings.ProviderName = "System.Data.OleDb";
            FlexReportTestDb.Execute(strSql);
        }

        public void Dispose()
        {
            m_Settings.ConnectionString = m_Saved[0];
            m_Settings.ProviderName = m_Saved[1];
        }

        private static object Call(string strMethod, params object[] oArgs)
        {
            // Only private static methods are found. A wrong name leaves GetMethod null, and
            // exceptions from the method arrive wrapped in TargetInvocationException.
            return typeof(Service1).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, oArgs);
        }

        // The samples, read through the .mdb's link to the -temp.mdb that holds them.
        private static List<string> Samples()
        {
            return FlexReportTestDb.Rows("select ServerName, UserName, UserHost, AppName, DateField, LingerValue, Licenses, ID, ProjectID from UserDetailedLogTemp order by ID desc, DateField");
        }

        // Each checkout gives one row of ids per 15-minute step into the -temp.mdb (seconds and minutes cut to the
        // step); IIf(IsNull(Licenses) OR Licenses=0,1,..) and the linger flag come through; a small file is no reason to stop.
        [Fact]
        public void SamplingOnAccess_WritesOneRowPerPrecisionStepIntoTheTempFile()
        {
            Call("SamplingNewRecord", 15);

            // Alice's 08:07:31–09:05:10 gives five steps (08:00 to 09:00); Bob's 10:20–10:50 gives
            // three (10:15, 10:30, 10:45).
            Assert.Equal(new[] {
                "1|1|1|1|2026-12-10 08:00|0|1|1|", "1|1|1|1|2026-12-10 08:15|0|1|1|", "1|1|1|1|2026-12-10 08:30|0|1|1|",
                "1|1|1|1|2026-12-10 08:45|0|1|1|", "1|1|1|1|2026-12-10 09:00|0|1|1|",
                "2|2|2|2|2026-12-10 10:15|1|1|0|5", "2|2|2|2|2026-12-10 10:30|1|1|0|5", "2|2|2|2|2026-12-10 10:45|1|1|0|5" }, Samples());
            Assert.False((bool)Call("CheckAccessDBSize"));
        }

        // The next cycle samples the last ID and the open checkouts anew (deleted first) and adds the higher IDs.
        [Fact]
        public void SamplingAgainOnAccess_RenewsTheLastIdAndOpenCheckouts()
        {
            Call("SamplingNewRecord", 15);
            FlexReportTestDb.Execute("INSERT INTO tblUserDetailedLog VALUES (3,'lic2','bob','pc-bob','ACAD','2026-12-10 11:00:59','2026-12-10 11:29:00','2026-12-10 11:30:00','13',3,NULL)");

            Call("SamplingNewRecord", 15);

            // ID 3 (11:00:59–11:29:00) gives 11:00 and 11:15, ID 1 keeps its five rows, and the
            // three rows with ID 0 are Bob's.
            Assert.Equal(new[] { "3|2", "1|5", "0|3" }, FlexReportTestDb.Rows("select ID, count(*) from UserDetailedLogTemp group by ID order by ID desc"));
            // Rows sort by ID descending, then by date, so index 1 is the later of ID 3's two
            // rows.
            Assert.Equal("2|2|2|1|2026-12-10 11:15|1|3|3|", Samples()[1]);
        }

        // On Access, UpdateTable reads the .mdb (and the samples through its link) and fills the eleven tblTemp*
        // tables of the -temp.mdb.
        [Fact]
        public void UpdateTableOnAccess_FillsTheElevenTempTablesOfTheTempFile()
        {
            Call("SamplingNewRecord", 15);

            Service1.UpdateTable();

            string[] strExpected = {
                "tblTempAppName: ACAD|AutoCAD;INVENTOR|Inventor", "tblTempServerName: lic1|main;lic2|backup",
                "tblTempFeatureGroups: CAD|INVENTOR", "tblTempServerGroups: Main|lic1", "tblTempFeatureServer: ACAD|lic1;INVENTOR|LIC2;acad|lic1",
                "tblTempDetailedLog: lic1|alice|pc-alice|ACAD;lic2|bob|pc-bob|INVENTOR", "tblTempUserName: alice;bob",
                "tblTempHostName: pc-alice;pc-bob", "tblTempGroupName: alice|7||Design", "tblTempHostGroupName: pc-bob|3||Office",
                "tblTempOldNewDate: 2026-12-10 07:30|2026-12-10 10:45" };
            foreach (string strTable in strExpected)
            {
                string strName = strTable.Substring(0, strTable.IndexOf(':'));
                // Ordinal order puts upper case before lower case ("LIC2" rows before "acad"), so
                // the expected strings do not depend on the order the database returns.
                Assert.Equal(strTable, strName + ": " + string.Join(";", FlexReportTestDb.Rows("select * from " + strName).OrderBy(x => x, StringComparer.Ordinal)));
            }
        }

        // In Access mode, without the installer's Compactmdb key, Main compacts nothing and goes on to the hourly refresh
        // and the service's run.
        [Fact]
        public void Main_WithoutTheCompactmdbKey_GoesOnToTheService()
        {
            // Precondition of the machine: with the key present, Main would take the compaction
            // path instead.
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\FENROTOR World\FENROTOR FlexReport Service\Compactmdb"));

            typeof(Service1).Assembly.EntryPoint.Invoke(null, null);
        }

        // With the last compaction more than a week back, CompactMDB launches "FENROTOR FlexReport Compact MDB.exe"
        // on the .mdb. It is looked for from four folders above the bin folder: the one built for the service is put there.
        [Fact]
        public void CompactMDB_LaunchesTheCompactorOnTheMdb()
        {
            string strCompactor = Path.Combine("FENROTOR FlexReport Compact MDB", "bin", "Release");
            string strRoot = AppDomain.CurrentDomain.BaseDirectory;
            for (int i = 0; i < 4; i++)
                strRoot = Directory.GetParent(strRoot).FullName;
            Directory.CreateDirectory(Path.Combine(strRoot, strCompactor));
            // The compactor's own Release output is copied; overwriting lets a rerun replace an
            // earlier copy.
            foreach (string strFile in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", strCompactor)))
                File.Copy(strFile, Path.Combine(strRoot, strCompactor, Path.GetFileName(strFile)), true);
            // The row is inserted and then deleted, leaving the .mdb large with free space that
            // only a compaction gives back.
            FlexReportTestDb.Execute("INSERT INTO tblGroups VALUES (9,'" + new string('x', 400000) + "'); DELETE FROM tblGroups WHERE GroupId=9");
            long lBefore = new FileInfo(m_Mdb).Length;
            const string Key = @"SOFTWARE\FENROTOR World\FENROTOR FlexReport Service\prevCompactedDate";
            // Far more than a week back, so CompactMDB does not skip the compaction.
            Registry.CurrentUser.CreateSubKey(Key).SetValue("CompactedDate", "2000-01-01");
            try
            {
                Service1.CompactMDB();

                // The compactor runs as its own process: this waits up to 100 × 200 ms = 20 s for
                // the file to shrink.
                for (int i = 0; i < 100 && new FileInfo(m_Mdb).Length >= lBefore; i++)
                    Thread.Sleep(200);
                Assert.True(new FileInfo(m_Mdb).Length < lBefore / 2, lBefore + " -> " + new FileInfo(m_Mdb).Length);
            }
            finally
            {
                // Removed even on failure, so the machine does not keep the old date.
                Registry.CurrentUser.DeleteSubKeyTree(Key);
            }
        }
    }
}
