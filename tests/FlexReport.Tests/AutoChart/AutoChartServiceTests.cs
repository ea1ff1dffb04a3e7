/*
 * Tests the auto-chart service end to end, with every service call run through OnOwnThread. One
 * test starts the host through its non-public OnStart, then uses a WCF client to store, list, read
 * back and delete report files before stopping the host. The other seeds the shared test database,
 * writes schedule files directly with XmlSerializer, starts the scheduler, waits for its png
 * charts and moved times, then draws charts with CreateAutoChart and checks their pixels. Both
 * tests share the Dir folder with the service, so each one records the names it creates and
 * deletes them in its finally block.
 */
extern alias autochart;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using autochart::AutoChartService;
using autochart::FENROTORChartTool;
using FlexReport.Tests.PelbeRix;
using Xunit;

namespace FlexReport.Tests.AutoChart
{
    // The report files live where the service keeps them (CommonApplicationData); every test removes its own files.
    [Collection("FlexReport database")]
    public class AutoChartServiceTests
    {
        /// <summary>
        /// Every xml, png and log path below is this folder, a backslash and a name.
        /// </summary>
        private static readonly string Dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service";

        private static void CallHost(AutoChartHost oHost, string strMethod, params object[] args)
        {
            // OnStart and OnStop are non-public instance methods, so they are reached by
            // reflection. A wrong name makes GetMethod return null and the call fail, and an
            // exception thrown inside the host arrives wrapped in a TargetInvocationException.
            typeof(AutoChartHost).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oHost, args);
        }

        private static DataObject Data(string strApp, string strServer)
        {
            // Each report covers midnight today to midnight tomorrow. The X colour "Red" is read
            // back later through GetDeSerializeFlexData.
            return new DataObject { AppName = strApp, ServerName = strServer, strXColor = "Red", strYColor = "#008000", FromDate = DateTime.Today, ToDate = DateTime.Today.AddDays(1) };
        }

        private static string Time(DateTime dt)
        {
            // Schedule times use this form: eight o'clock on the fifth of January 2030 gives
            // "20300105 080000", which the tests parse back with ParseExact.
            return dt.ToString("yyyyMMdd HHmmss");
        }

        // Runs an action on a thread of its own, without xunit's synchronization context, as under mono-service: the
        // scheduler's BackgroundWorker would post to xunit's context (which waits for it), and Mono's WCF client leaves
        // a completed transaction scope on its calling thread (which breaks later database calls on that thread).
        private static void OnOwnThread(Action oAction)
        {
            Exception oError = null;
            // Catching inside the thread keeps an assertion failure from ending the process, and
            // the exception is handed back to the test instead.
            Thread oThread = new Thread(() => { try { oAction(); } catch (Exception ex) { oError = ex; } });
            oThread.Start();
            // Join makes the action finish before the test checks its effects.
            oThread.Join();
            if (oError != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(oError).Throw();
        }

        // Storing, listing, reading back, deleting and the connection calls, through the real host (App.config's endpoint) and a WCF client.
        [Fact]
        public void Host_StoresListsReadsAndDeletesReportsOverWcf()
        {
            OnOwnThread(HostAndClient);
        }

        private static void HostAndClient()
        {
            AutoChartHost oHost = new AutoChartHost();
            // OnStart gets the service's argument array; none are needed here.
            CallHost(oHost, "OnStart", new object[] { new string[0] });
            // The address must match the endpoint the host opened from App.config, or every call
            // below fails.
            ChannelFactory<IMyAutoService> oFactory = new ChannelFactory<IMyAutoService>(new BasicHttpBinding(), "http://localhost:8734/FENROTOR/AutoChartService");
            IMyAutoService oClient = oFactory.CreateChannel();
            // Starts empty, so a failure before the reports are listed leaves the finally block
            // nothing to delete.
            List<string> lstAdded = new List<string>();
            try
            {
                Assert.Equal("test", oClient.TestConnection());
                Assert.True(oClient.ValidateFilePath(Path.GetTempPath()));
                Assert.False(oClient.ValidateFilePath("/no/such/folder"));
                Assert.True(System.Net.IPAddress.TryParse(oClient.GetIPAddressOfAutoChart(), out System.Net.IPAddress oIp));

                // Taken before storing, so that report files left in the folder by other runs are
                // not counted as this test's.
                List<string> lstBefore = oClient.GetReportList(1);
                // No ImageName: the file is named <UpdateType>AutoChart<n>; an empty server on the Features - Servers tab means all servers.
                DataObject oFirst = Data("SAUTO_FEAT", "");
                oFirst.SelectedTabName = "FeatureServer";
                oFirst.GroupName = "Features - Servers";
                oFirst.AvgGrouping = 3;
                // These schedule values are read back unchanged through
                // GetDeSerializeScheduleData.
                oClient.SetSerialize(new AutoFlexData { DataObjectValue = oFirst, AutoChartSchedule = new AutoChartScheduleInfo { UpdateType = "Monthly", MonthlyTime = "20300105 080000", M_CheckValue = "Day", M_Date = 5 } });
                oClient.SetSerialize(new AutoFlexData { DataObjectValue = Data("SAUTO_OTHER", "lic9"), AutoChartSchedule = new AutoChartScheduleInfo { ImageName = "SAutoWire", UpdateType = "Daily", DailyTime = "20300101 090000", D_Monday = true } });
                // a report file that can't be written (its name is too long) is an error, not a save
                Assert.IsAssignableFrom<IOException>(Record.Exception(() => new MyAutoService().SetSerialize(new AutoFlexData { DataObjectValue = Data("SAUTO_OTHER", ""), AutoChartSchedule = new AutoChartScheduleInfo { ImageName = new string('n', 300), UpdateType = "Daily" } })));
                // Except leaves only the names created by the two client calls; the call with the
                // 300-character name must add none.
                lstAdded = oClient.GetReportList(1).Except(lstBefore).ToList();
                // Single fails if the unnamed report produced no MonthlyAutoChart name or more
                // than one.
                string strAuto = lstAdded.Single(n => n.StartsWith("MonthlyAutoChart"));
                Assert.Contains("SAutoWire", lstAdded);

                AutoChartScheduleInfo oSchedule = oClient.GetDeSerializeScheduleData(strAuto);
                Assert.Equal(new object[] { "Monthly", "20300105 080000", 5, "Day" }, new object[] { oSchedule.UpdateType, oSchedule.MonthlyTime, oSchedule.M_Date, oSchedule.M_CheckValue });
                Assert.EndsWith(strAuto + ".xml", oSchedule.CurrentFileName);
                DataObject oData = oClient.GetDeSerializeFlexData(strAuto);
                // The empty server name comes back as "All Servers".
                Assert.Equal(new object[] { "SAUTO_FEAT", "All Servers", DateTime.Today, 3, "Red" }, new object[] { oData.AppName, oData.ServerName, oData.FromDate, oData.AvgGrouping, oData.strXColor });
                // This overload takes the full file path from CurrentFileName and, with true,
                // returns both the data and the schedule.
                AutoFlexData oFlex = oClient.GetDeSerializeFlexData(oClient.GetDeSerializeScheduleData("SAutoWire").CurrentFileName, true);
                Assert.Equal(new object[] { "SAUTO_OTHER", "lic9", "Daily", true }, new object[] { oFlex.DataObjectValue.AppName, oFlex.DataObjectValue.ServerName, oFlex.AutoChartSchedule.UpdateType, oFlex.AutoChartSchedule.D_Monday });
                AutoReportBind oBind = oClient.GetDeSerializeSelectedRptValues(strAuto);
                Assert.Equal(new object[] { "SAUTO_FEAT", "FeatureServer", DateTime.Today.ToString("yyyyMMdd"), DateTime.Today.AddDays(1).ToString("yyyyMMdd") }, new object[] { oBind.AppName, oBind.SelectedTabName, oBind.StrFromDate, oBind.StrToDate });
                // An unknown report name gives null, not an exception.
                Assert.Null(oClient.GetDeSerializeScheduleData("SAutoNoSuchReport"));

                // A copy with the .disabled extension is listed as a failed report under type 2.
                // It is not in lstAdded, so only DeleteReport removes it.
                File.Copy(oSchedule.CurrentFileName, Dir + "\\SAutoOld.disabled", true);
                Assert.Contains("SAutoOld", oClient.GetReportList(2));
                Assert.Contains("SAutoOld", oClient.GetFailedReportList());
                oClient.DeleteReport(2, new List<string> { "SAutoOld" });
                Assert.DoesNotContain("SAutoOld", oClient.GetReportList(2));

                // Deleting one type 1 report must leave the other one listed.
                oClient.DeleteReport(1, new List<string> { strAuto });
                List<string> lstAfter = oClient.GetReportList(1);
                Assert.DoesNotContain(strAuto, lstAfter);
                Assert.Contains("SAutoWire", lstAfter);
            }
            finally
            {
                foreach (string strName in lstAdded)
                    File.Delete(Dir + "\\" + strName + ".xml");
                // Abort rather than Close, since Close on a faulted channel would throw from the
                // finally block.
                oFactory.Abort();
                // The assertion after the finally block only runs if the try block succeeded, and
                // it checks that OnStop closed the listener.
                CallHost(oHost, "OnStop");
            }
            // the stop closes the host
            Assert.ThrowsAny<CommunicationException>(() => new ChannelFactory<IMyAutoService>(new BasicHttpBinding(), "http://localhost:8734/FENROTOR/AutoChartService").CreateChannel().TestConnection());
        }

        private static void Store(string strName, DataObject oData, AutoChartScheduleInfo oSchedule)
        {
            // The service writes the chart under this ImageName inside Dir, and reads the schedule
            // back from CurrentFileName.
            oSchedule.ImageName = strName + ".png";
            oSchedule.CurrentFileName = Dir + "\\" + strName + ".xml";
            // CreateDirectory does nothing when the folder already exists, and it creates the
            // folder on a first run.
            Directory.CreateDirectory(Dir);
            using (FileStream fs = File.Create(oSchedule.CurrentFileName))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(FENROTORSerialize)).Serialize(fs, new FENROTORSerialize { DataObjectValue = oData, AutoChartSchedule = oSchedule });
            }
        }

        private static bool IsLine(Bitmap bmp, int x, int y)
        {
            Color c = bmp.GetPixel(x, y);
            // Only a blue pixel counts as part of the line, so the red and green axes never count.
            return c.B > 180 && c.R < 100 && c.G < 100;
        }

        // Samples of today, 06:00 to 18:00 every 15 minutes: 3 licences of SAUTO_FEAT on SRV1 and 1 on SRV2 (one statement).
        private static string Seed()
        {
            // Seeds the feature SAUTO_FEAT on both servers; SAUTO_NONE gets no samples.
            StringBuilder sb = new StringBuilder("INSERT INTO tblAppName VALUES (1,'SAUTO_FEAT',''), (2,'SAUTO_NONE','');"
                + "INSERT INTO tblServerNames VALUES (1,'SRV1',''), (2,'SRV2',''); INSERT INTO UserDetailedLogTemp VALUES ");
            // i from 0 to 48 gives 49 times: 06:00 plus 15×48 minutes is 18:00.
            for (int i = 0; i <= 48; i++)
            {
                string strDate = DateTime.Today.AddHours(6).AddMinutes(15 * i).ToString("yyyy-MM-dd HH:mm:ss");
                // The separator is left off the first pair, so the VALUES list has no leading
                // comma.
                sb.AppendFormat("{0}(1,1,1,1,'{1}',0,3,{2},0), (2,1,1,1,'{1}',0,1,{3},0)", i == 0 ? "" : ", ", strDate, i + 1, i + 100);
            }
            return sb.ToString();
        }

        private static int SchedulerPasses()
        {
            // Month and day are not padded, so the third of March gives "-3-3".
            string strLog = Dir + "\\Logs\\AutoErrorLog_" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + ".txt";
            // Each scheduler start logs one line with this ending; a missing log counts as no
            // passes.
            return File.Exists(strLog) ? File.ReadAllLines(strLog).Count(x => x.EndsWith("BackobjAutoChart_DoWork==>single thread started")) : 0;
        }

        // Due Daily, Hourly and Monthly reports get their chart and their next time; a Daily report for another
        // weekday is left alone; a Daily report missed by more than an hour only moves on; a report without data is passed
        // over; a second start adds no second scheduler. CreateAutoChart draws the summed samples of the report's servers
        // at once, and a feature without samples gives a chart without a line; a week report taken on a Sunday, where weeks
        // begin on Monday, covers the week that ends that Sunday.
        [Fact]
        public void Scheduler_ChartsDueReportsAndMovesTheirTimes_CreateAutoChartDrawsTheSamples()
        {
            FlexReportTestDb.Create(Seed());
            DateTime dtNow = DateTime.Now;
            // strDue, three minutes ago, is due now; strLate, three hours ago, is missed by more
            // than an hour.
            string strDue = Time(dtNow.AddMinutes(-3)), strLate = Time(dtNow.AddHours(-3));
            AutoChartScheduleInfo oToday = new AutoChartScheduleInfo { UpdateType = "Daily", DailyTime = strDue, D_Sunday = true, D_Monday = true, D_Tuesday = true, D_Wednesday = true, D_Thursday = true, D_Friday = true, D_Saturday = true };
            AutoChartScheduleInfo oOtherDay = new AutoChartScheduleInfo { UpdateType = "Daily", DailyTime = strDue };
            // Sets only tomorrow's weekday flag: on a Tuesday this sets D_Wednesday, so today's
            // flag stays false.
            typeof(AutoChartScheduleInfo).GetProperty("D_" + dtNow.AddDays(1).DayOfWeek).SetValue(oOtherDay, true);
            AutoChartScheduleInfo oLate = new AutoChartScheduleInfo { UpdateType = "Daily", DailyTime = strLate, D_Sunday = true, D_Monday = true, D_Tuesday = true, D_Wednesday = true, D_Thursday = true, D_Friday = true, D_Saturday = true };
            // Every name that may leave a file goes here for cleanup; the count of 9 also stops
            // the loop below.
            List<string> strNames = new List<string> { "SAutoDaily", "SAutoOtherDay", "SAutoLate", "SAutoHourly", "SAutoMonthly", "SAutoNow", "SAutoSrv1", "SAutoEmpty", "SAutoWeek" };
            try
            {
                Store("SAutoDaily", Data("SAUTO_FEAT", "All Servers"), oToday);
                Store("SAutoOtherDay", Data("SAUTO_FEAT", "All Servers"), oOtherDay);
                Store("SAutoLate", Data("SAUTO_FEAT", "All Servers"), oLate);
                Store("SAutoHourly", Data("SAUTO_FEAT", ""), new AutoChartScheduleInfo { UpdateType = "Hourly", DailyTime = strDue, HourlyTime = 60 });
                Store("SAutoMonthly", Data("SAUTO_FEAT", ""), new AutoChartScheduleInfo { UpdateType = "Monthly", MonthlyTime = strDue, M_CheckValue = "Day", M_Date = dtNow.AddMinutes(-3).Day });

                // the pass takes the files in the folder's order: the report without data goes before SAutoDaily
                for (int i = 0; i < 50 && strNames.Count == 9; i++)
                {
                    // An xml file with no data in it. It is kept only if the folder lists it
                    // before SAutoDaily.xml; otherwise it is deleted and the next name is tried,
                    // for up to 50 tries.
                    File.WriteAllText(Dir + "\\SAutoBad" + i + ".xml", "<FENROTORSerialize />");
                    List<string> lstOrder = new DirectoryInfo(Dir).GetFiles("*.xml").Select(f => f.Name).ToList();
                    if (lstOrder.IndexOf("SAutoBad" + i + ".xml") < lstOrder.IndexOf("SAutoDaily.xml"))
                        strNames.Add("SAutoBad" + i);
                    else
                        File.Delete(Dir + "\\SAutoBad" + i + ".xml");
                }

                MyAutoService oService = new MyAutoService();
                int iPasses = SchedulerPasses();
                // A second service started after the first must not add a second scheduler pass.
                OnOwnThread(oService.StartAutoChartService);
                OnOwnThread(new MyAutoService().StartAutoChartService);
                Assert.True(SchedulerPasses() - iPasses <= 1);
                DateTime dtDue = DateTime.ParseExact(strDue, "yyyyMMdd HHmmss", null);
                // Waits up to 90 × 500 ms, or 45 s, for the three due charts.
                for (int i = 0; i < 90 && !new[] { "SAutoDaily", "SAutoHourly", "SAutoMonthly" }.All(n => File.Exists(Dir + "\\" + n + ".png")); i++)
                    Thread.Sleep(500);
                // Gives the service time to rewrite the schedule files after the pictures appear,
                // before they are read.
                Thread.Sleep(2000);
                Assert.Equal(Time(dtDue.AddDays(1)), oService.GetDeSerializeScheduleData("SAutoDaily").DailyTime);
                Assert.Equal(Time(dtDue.AddMinutes(60)), oService.GetDeSerializeScheduleData("SAutoHourly").DailyTime);
                // Each due report moves on by its own step: a day, the 60 minutes of HourlyTime,
                // or a month.
                Assert.Equal(Time(dtDue.AddMonths(1)), oService.GetDeSerializeScheduleData("SAutoMonthly").MonthlyTime);
                Assert.Equal(strDue, oService.GetDeSerializeScheduleData("SAutoOtherDay").DailyTime);
                // The late report moves one day from its own time, not from now, and gets no
                // chart.
                Assert.Equal(Time(DateTime.ParseExact(strLate, "yyyyMMdd HHmmss", null).AddDays(1)), oService.GetDeSerializeScheduleData("SAutoLate").DailyTime);
                Assert.Equal(new[] { true, true, true, false, false }, new[] { "SAutoDaily", "SAutoHourly", "SAutoMonthly", "SAutoOtherDay", "SAutoLate" }.Select(n => File.Exists(Dir + "\\" + n + ".png")));

                // 0..5 licences over 330 pixels from y=370; 12:00 is at x=410; X axis red, Y axis green as the report says.
                DataObject oAll = Data("SAUTO_FEAT", "All Servers");
                oAll.strXAxisColor = Color.Red;
                oAll.strYAxisColor = Color.Green;
                // The image is written to Dir under this name and read back below.
                oService.CreateAutoChart(oAll, new AutoChartScheduleInfo { ImageName = "SAutoNow.png" });
                DataObject oSrv1 = Data("SAUTO_FEAT", "SRV1");
                oService.CreateAutoChart(oSrv1, new AutoChartScheduleInfo { ImageName = "SAutoSrv1.png" });
                oService.CreateAutoChart(Data("SAUTO_NONE", ""), new AutoChartScheduleInfo { ImageName = "SAutoEmpty.png" });
                DataObject oWeek = Data("SAUTO_NONE", "");
                oWeek.BWeekChecked = true;
                // 13 December 2026 is a Sunday. With de-DE, where weeks begin on Monday, the
                // expected week runs from Monday the 7th to Monday the 14th.
                oWeek.FromDate = new DateTime(2026, 12, 13);
                CultureInfo oCulture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    oService.CreateAutoChart(oWeek, new AutoChartScheduleInfo { ImageName = "SAutoWeek.png" });
                }
                finally
                {
                    // The culture is restored even if the call throws, so later code on this
                    // thread is not affected.
                    Thread.CurrentThread.CurrentCulture = oCulture;
                }
                Assert.Equal(new[] { new DateTime(2026, 12, 7), new DateTime(2026, 12, 14) }, new[] { oWeek.FromDate, oWeek.ToDate });
                // Reading the bytes first keeps Bitmap from holding the png file open, so the
                // finally block can delete it.
                using (Bitmap bmp = new Bitmap(new MemoryStream(File.ReadAllBytes(Dir + "\\SAutoNow.png"))))
                {
                    // At 330 pixels for 0 to 5 licences, each licence is 66 pixels. The sum of 4
                    // licences is at 370 − 264 = 106, and SRV1's 3 licences alone are at 370 − 198
                    // = 172.
                    Assert.True(IsLine(bmp, 410, 106) && !IsLine(bmp, 410, 172));
                    // The X axis lies along y = 370 and the Y axis along x = 60.
                    Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(300, 370).ToArgb());
                    Assert.Equal(Color.Green.ToArgb(), bmp.GetPixel(60, 250).ToArgb());
                }
                using (Bitmap bmp = new Bitmap(new MemoryStream(File.ReadAllBytes(Dir + "\\SAutoSrv1.png"))))
                {
                    // SRV1 alone draws at its 3 licences, not at the sum of both servers.
                    Assert.True(IsLine(bmp, 410, 172) && !IsLine(bmp, 410, 106));
                }
                using (Bitmap bmp = new Bitmap(new MemoryStream(File.ReadAllBytes(Dir + "\\SAutoEmpty.png"))))
                {
                    // Checks 70 columns from x = 65 to 755 over y = 40 to 368; the feature without
                    // samples gives no blue pixel in any of them.
                    Assert.DoesNotContain(true, Enumerable.Range(0, 70).Select(i => Enumerable.Range(40, 329).Any(y => IsLine(bmp, 65 + 10 * i, y))));
                }
            }
            finally
            {
                foreach (string strName in strNames)
                {
                    // File.Delete does not throw for a missing file, so names that never produced
                    // a file can still be listed here.
                    File.Delete(Dir + "\\" + strName + ".xml");
                    File.Delete(Dir + "\\" + strName + ".png");
                }
            }
        }
    }
}
