/*
 * Keeps scheduled chart reports as XML files in one report folder under the common application
 * data folder, and runs a background polling loop that turns due reports into charts. Callers save
 * a report with SetSerialize, list or delete reports by file extension, and read parts of a stored
 * report back through the deserialize methods. The polling loop is a chain of BackgroundWorker
 * instances. Each DoWork makes one pass over every .xml file, checks its hourly, daily or monthly
 * stamp against the current minute, calls CallChartCls for due reports, writes the next stamp back
 * into the file, and then sleeps 30 seconds. Its completion handler starts the next worker while
 * any .xml file remains, and the static _schedulerStarted flag, guarded by _locker, lets only one
 * chain start through ClaimScheduler. Most failures are written to a dated log file by
 * TrackAutoChart rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoChartService
{
    /// <summary>
    /// Implements IMyAutoService. The only instance state is StartedFileName; the scheduler flag
    /// and its lock are static, so every instance in the process shares one worker chain.
    /// </summary>
    public class MyAutoService: AutoChartService.IMyAutoService
    {
        /// <summary>
        /// Holds the full path that SetSerialize generated for a new report. SetSerialize clears it
        /// at the start of each call and leaves it empty when the report already carried a
        /// CurrentFileName.
        /// </summary>
        public string StartedFileName = string.Empty;

        /// <summary>
        /// Guards _schedulerStarted in ClaimScheduler and in the completion handler. Because it is
        /// static, those checks are serialised across all instances.
        /// </summary>
        public static readonly object _locker = new object();

        // true while the scheduler's worker chain runs: one chain at a time (see ClaimScheduler)
        private static bool _schedulerStarted;

        /// <summary>
        /// Lists report names, without extension, from the report folder. iFileType 1 selects .xml
        /// files and 2 selects .disabled files; any other value, or a missing folder, yields an
        /// empty list.
        /// </summary>
        public System.Collections.Generic.List<string> GetReportList(int iFileType)
        {
            // Stays empty when iFileType is neither 1 nor 2, so the loop below adds nothing.
            string[] arrFiles = new string[0];
            System.Collections.Generic.List<string> lstReports = new System.Collections.Generic.List<string>();
            // This is the same folder that SetSerialize writes to and the worker scans; the path
            // is joined with backslashes.
            string strDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service";
            if (System.IO.Directory.Exists(strDirectory))
            {
                if (iFileType == 1)
                {
                    arrFiles = System.IO.Directory.GetFiles(strDirectory, "*.xml");
                }
                else if (iFileType == 2)
                {
                    arrFiles = System.IO.Directory.GetFiles(strDirectory, "*.disabled");
                }
                foreach (string strFile in arrFiles)
                {
                    // Only the bare name is returned: a file named DailyAutoChart2.xml is reported
                    // as DailyAutoChart2. DeleteReport rebuilds the full path from such names.
                    lstReports.Add(System.IO.Path.GetFileNameWithoutExtension(strFile));
                }
            }
            return lstReports;
        }

        /// <summary>
        /// Gives the same result as GetReportList(2): the names of the .disabled files in the
        /// report folder, or an empty list when the folder is missing.
        /// </summary>
        public List<string> GetFailedReportList()
        {
            List<string> lstReports = new List<string>();
            string strDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service";
            if (System.IO.Directory.Exists(strDirectory))
            {
                foreach (string strFile in System.IO.Directory.GetFiles(strDirectory, "*.disabled"))
                {
                    lstReports.Add(System.IO.Path.GetFileNameWithoutExtension(strFile));
                }
            }
            return lstReports;
        }

        /// <summary>
        /// Deletes each named report of the given kind (1 for .xml, 2 for .disabled) from the
        /// report folder, pausing two seconds per entry. A null list throws before any work is
        /// done. A failure on one entry is swallowed, and the remaining entries are still tried.
        /// </summary>
        public string DeleteReport(int iFileType, List<string> Collection)
        {
            string strCommonPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            foreach (string strReport in Collection)
            {
                try
                {
                    string strFileName = string.Empty;
                    // Keeps only the text after the last slash or backslash, so a full path and a
                    // bare name both work: C:\x\Report1 becomes Report1. A name without separators
                    // is kept whole, because LastIndexOfAny returns -1 and adding 1 gives index 0.
                    string strName = strReport.Substring(strReport.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                    if (iFileType == 1)
                    {
                        strFileName = strCommonPath + @"\JTB World\FENROTOR FlexReport Service\" + strName + ".xml";
                    }
                    else if (iFileType == 2)
                    {
                        strFileName = strCommonPath + @"\JTB World\FENROTOR FlexReport Service\" + strName + ".disabled";
                    }
                    // For an iFileType other than 1 or 2 the name stays empty; File.Exists returns
                    // false for it, so nothing is deleted.
                    if (System.IO.File.Exists(strFileName))
                    {
                        System.IO.File.Delete(strFileName);
                    }
                    // Runs whether or not a file was deleted, so a list of five names takes at
                    // least ten seconds.
                    System.Threading.Thread.Sleep(2000);
                }
                catch
                {
                }
            }
            // Returns the common application data folder itself, not the report folder or the
            // deleted paths.
            return strCommonPath;
        }

        /// <summary>
        /// Saves a report and its schedule as XML in the report folder, then starts the worker
        /// chain when this is the only .xml report. A report without a CurrentFileName gets a new
        /// numbered name from CheckFileName. A report that has one is rewritten under the report
        /// folder with that file name. Write failures are logged and rethrown.
        /// </summary>
        public void SetSerialize(FENROTORChartTool.AutoFlexData value)
        {
            // Blocks the caller for five seconds before any file work starts.
            System.Threading.Thread.Sleep(5000);

            FENROTORChartTool.FENROTORSerialize objSerialize = new FENROTORChartTool.FENROTORSerialize
            {
                DataObjectValue = value.DataObjectValue
            };
            objSerialize.DataObjectValue = value.DataObjectValue;
            // Uses the non-short-circuit &, so all three comparisons run. An empty server name is
            // turned into All Servers before saving only on the FeatureServer tab with the servers
            // group.
            if (objSerialize.DataObjectValue.ServerName == "" & objSerialize.DataObjectValue.SelectedTabName == "FeatureServer" & objSerialize.DataObjectValue.GroupName == "Features - Servers")
            {
                objSerialize.DataObjectValue.ServerName = "All Servers";
            }
            objSerialize.AutoChartSchedule = value.AutoChartSchedule;
            // Cleared here, so it holds a value only when this call picks a new file name below.
            StartedFileName = string.Empty;
            string strPathFileNameToSave = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service";
            // Creates the report folder on the first save, so the later File.Open can create the
            // report file inside it.
            if (!System.IO.Directory.Exists(strPathFileNameToSave))
            {
                System.IO.Directory.CreateDirectory(strPathFileNameToSave);
            }
            try
            {
                // Removes any file in the report folder whose name equals ImageName exactly, with
                // no extension added. A failed delete is ignored and the save goes on.
                if (System.IO.File.Exists(strPathFileNameToSave + "\\" + objSerialize.AutoChartSchedule.ImageName))
                {
                    System.IO.File.Delete(strPathFileNameToSave + "\\" + objSerialize.AutoChartSchedule.ImageName);
                }
            }
            catch (Exception)
            {
            }
            // A null or blank CurrentFileName marks a new report; otherwise the stored name
            // decides which file is overwritten.
            if (objSerialize.AutoChartSchedule.CurrentFileName == null || objSerialize.AutoChartSchedule.CurrentFileName.Trim().Equals(string.Empty))
            {
                // Returns the full path of the first free name, for example
                // folder\DailyAutoChart1.xml when no ImageName is set and that file does not exist
                // yet.
                strPathFileNameToSave = CheckFileName(strPathFileNameToSave, value.AutoChartSchedule);
                objSerialize.AutoChartSchedule.CurrentFileName = strPathFileNameToSave;
                StartedFileName = strPathFileNameToSave;
            }
            else
            {
                // Drops any directory part of the stored name and places the file under the report
                // folder: a name saved as D:\old\Rep.xml is written to the report folder as
                // Rep.xml.
                strPathFileNameToSave = strPathFileNameToSave + "\\" + objSerialize.AutoChartSchedule.CurrentFileName.Substring(objSerialize.AutoChartSchedule.CurrentFileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                objSerialize.AutoChartSchedule.CurrentFileName = strPathFileNameToSave;
                // The old file is removed first because the OpenOrCreate mode below does not
                // truncate. Writing a shorter document over a longer one would otherwise leave the
                // old tail bytes after the new XML.
                if (System.IO.File.Exists(strPathFileNameToSave))
                {
                    System.IO.File.Delete(strPathFileNameToSave);
                }
            }
            try
            {
                strPathFileNameToSave = objSerialize.AutoChartSchedule.CurrentFileName;
                var xs = new System.Xml.Serialization.XmlSerializer(typeof(FENROTORChartTool.FENROTORSerialize));
                // Writes the whole document to the path that both branches above stored in
                // CurrentFileName.
                using (var stream1 = System.IO.File.Open(strPathFileNameToSave, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    xs.Serialize(stream1, objSerialize);
                    stream1.Close();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so the caller sees it and the worker
                // start below is skipped.
                TrackAutoChart("SetSerialize", ex.ToString());
                throw;
            }

            //Start the AutoChart Service First Time
            strPathFileNameToSave = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service";

            // The chain starts here only when the folder holds exactly one .xml file after this
            // save and ClaimScheduler grants the start. With several reports present nothing is
            // started here; a chain that is already running picks up the new file on its next
            // pass.
            if (System.IO.Directory.Exists(strPathFileNameToSave) && System.IO.Directory.GetFiles(strPathFileNameToSave, "*.xml").Length == 1 && ClaimScheduler())
            {
                //New File
                System.ComponentModel.BackgroundWorker objAutoChart = new System.ComponentModel.BackgroundWorker();
                objAutoChart.DoWork += new System.ComponentModel.DoWorkEventHandler(BackobjAutoChart_DoWork);
                objAutoChart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackobjAutoChart_RunWorkerCompleted);
                objAutoChart.RunWorkerAsync();
            }
            return;

        }

        /// <summary>
        /// Returns the chart settings (DataObjectValue) of a stored report. A name that does not
        /// contain the common application data path is treated as a bare report name and expanded
        /// to its .xml file in the report folder; a full path is used as given. Returns null when
        /// the file is missing.
        /// </summary>
        public FENROTORChartTool.DataObject GetDeSerializeFlexData(string ReportFileName)
        {
            FENROTORChartTool.FENROTORSerialize objSerialize = new FENROTORChartTool.FENROTORSerialize();
            // For example, Report1 becomes Report1.xml inside the report folder. The worker's full
            // paths contain the data folder and pass through unchanged.
            if (!ReportFileName.Contains(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)))
            {
                ReportFileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service\" + ReportFileName + ".xml";
            }
            string strFileName = ReportFileName;
            if (System.IO.File.Exists(strFileName))
            {
                try
                {
                    // Forces a full garbage collection before every read, including once per
                    // report on each worker pass.
                    System.GC.Collect();
                    var xs = new System.Xml.Serialization.XmlSerializer(typeof(FENROTORChartTool.FENROTORSerialize));
                    // Opened for reading and writing with shared access. Since existence was
                    // checked just above, OpenOrCreate normally opens the existing file.
                    using (System.IO.Stream stream1 = System.IO.File.Open(strFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                    {
                        objSerialize = (FENROTORChartTool.FENROTORSerialize)xs.Deserialize(stream1);
                        stream1.Close();
                    }
                }
                catch (Exception ex)
                {
                    // On a read or parse error the failure is logged. The method then falls
                    // through and returns the DataObjectValue of the freshly constructed, unfilled
                    // wrapper, not null.
                    TrackAutoChart("DataObject GetDeSerializeFlexData", ReportFileName + ": " + ex.Message.ToString() + "-->" + ex.Source.ToString() + System.Environment.NewLine + ex.StackTrace.ToString() + System.Environment.NewLine + ex.ToString());
                }
            }
            else
            {
                // A missing file gives null, which makes the worker skip that report.
                return null;
            }
            return objSerialize.DataObjectValue;
        }

        /// <summary>
        /// Builds an AutoReportBind from the chart settings of a stored report, using the same name
        /// expansion as GetDeSerializeFlexData. The read has no catch, so a read or parse error
        /// reaches the caller.
        /// </summary>
        public FENROTORChartTool.AutoReportBind GetDeSerializeSelectedRptValues(string ReportFileName)
        {
            FENROTORChartTool.FENROTORSerialize objSerialize = new FENROTORChartTool.FENROTORSerialize();
            FENROTORChartTool.AutoReportBind objRpt = new FENROTORChartTool.AutoReportBind();
            if (!ReportFileName.Contains(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)))
            {
                ReportFileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service\" + ReportFileName + ".xml";
            }
            string strFileName = ReportFileName;
            // When the file is missing, the default wrapper created above is used and its
            // DataObjectValue is copied below.
            if (System.IO.File.Exists(strFileName))
            {
                var xs = new System.Xml.Serialization.XmlSerializer(typeof(FENROTORChartTool.FENROTORSerialize));
                using (System.IO.Stream stream1 = System.IO.File.Open(strFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    objSerialize = (FENROTORChartTool.FENROTORSerialize)xs.Deserialize(stream1);
                    stream1.Close();
                }
            }

            // Copies each setting one by one into the binding object; only the two dates below
            // change form.
            FENROTORChartTool.DataObject objData = objSerialize.DataObjectValue;
            objRpt.AppGroup = objData.AppGroup;
            objRpt.AppGroupTitle = objData.AppGroupTitle;
            objRpt.AppName = objData.AppName;
            objRpt.AppNameDesc = objData.AppNameDesc;
            objRpt.AppNameTitle = objData.AppNameTitle;
            objRpt.ChartClsToCall = objData.ChartClsToCall;
            objRpt.FeatureNameDescGroup = objData.FeatureNameDescGroup;
            objRpt.FeatureNameGroup = objData.FeatureNameGroup;
            objRpt.GroupName = objData.GroupName;
            objRpt.GroupNameList = objData.GroupNameList;
            objRpt.HostGroup = objData.HostGroup;
            objRpt.HostGroupTitle = objData.HostGroupTitle;
            objRpt.HostName = objData.HostName;
            objRpt.HostNameTitle = objData.HostNameTitle;
            objRpt.HourSelectedList = objData.HourSelectedList;
            objRpt.HoursUsedCmbSelectedString = objData.HoursUsedCmbSelectedString;
            objRpt.HoursUsedFrom = objData.HoursUsedFrom;
            objRpt.HoursUsedTo = objData.HoursUsedTo;
            objRpt.ServerGroup = objData.ServerGroup;
            objRpt.ServerGroupTitle = objData.ServerGroupTitle;
            objRpt.ServerName = objData.ServerName;
            objRpt.ServerNameDesc = objData.ServerNameDesc;
            objRpt.ServerNameDescGroup = objData.ServerNameDescGroup;
            objRpt.ServerNameGroup = objData.ServerNameGroup;
            objRpt.ServerNameTitle = objData.ServerNameTitle;
            objRpt.StrCmbMultipleInOneText = objData.StrCmbMultipleInOneText;
            objRpt.StrHourFeatureGroup = objData.StrHourFeatureGroup;
            objRpt.StrHourFeatures = objData.StrHourFeatures;
            objRpt.StrHourHostGroup = objData.StrHourHostGroup;
            objRpt.StrHourHostName = objData.StrHourHostName;
            objRpt.StrHoursChartTitle = objData.StrHoursChartTitle;
            objRpt.StrHourServerGroup = objData.StrHourServerGroup;
            objRpt.StrHourServers = objData.StrHourServers;
            objRpt.StrHourUserGroup = objData.StrHourUserGroup;
            objRpt.StrHourUserName = objData.StrHourUserName;
            objRpt.StrInterval = objData.StrInterval;
            objRpt.StrPresetValue = objData.StrPresetValue;
            objRpt.TimeFrame = objData.TimeFrame;
            objRpt.UserGroup = objData.UserGroup;
            objRpt.UserGroupTitle = objData.UserGroupTitle;
            objRpt.UserName = objData.UserName;
            objRpt.UserNameTitle = objData.UserNameTitle;
            objRpt.SelectedTabName = objData.SelectedTabName;
            objRpt.FSFeatureGroupList = objData.FSFeatureGroupList;
            objRpt.FSServerGroupList = objData.FSServerGroupList;
            objRpt.MultipleInOne = objData.MultipleInOne;
            objRpt.ChartType = objData.ChartType;
            objRpt.MinLine = objData.MinLine;
            objRpt.MaxLine = objData.MaxLine;
            objRpt.AvgLine = objData.AvgLine;
            objRpt.SDeviationLine = objData.SDeviationLine;
            objRpt.PanelWidth = objData.PanelWidth;
            objRpt.HoursFeature = objData.HoursFeature;
            objRpt.HoursServer = objData.HoursServer;
            objRpt.HoursUser = objData.HoursUser;
            objRpt.HoursHost = objData.HoursHost;
            objRpt.HoursFeatureGroup = objData.HoursFeatureGroup;
            objRpt.HoursServerGroup = objData.HoursServerGroup;
            objRpt.HoursUserGroup = objData.HoursUserGroup;
            objRpt.HoursHostGroup = objData.HoursHostGroup;
            objRpt.IChaartTypeSelected = objData.IChaartTypeSelected;
            objRpt.BShowDateTime = objData.BShowDateTime;
            objRpt.BorrowedUsed = objData.BorrowedUsed;
            objRpt.BDenailsChecked = objData.BDenailsChecked;
            objRpt.BSuccess = objData.BSuccess;
            objRpt.BColorOn = objData.BColorOn;
            objRpt.BHighlightTodayChecked = objData.BHighlightTodayChecked;
            objRpt.BFirstChartReturn = objData.BFirstChartReturn;
            objRpt.BOneDayInterval = objData.BOneDayInterval;
            objRpt.BConcurrentUsage = objData.BConcurrentUsage;
            objRpt.BFillEffectChecked = objData.BFillEffectChecked;
            objRpt.BMonthChecked = objData.BMonthChecked;
            objRpt.BWeekChecked = objData.BWeekChecked;
            objRpt.BFromToChecked = objData.BFromToChecked;
            objRpt.BPlaySoundChecked = objData.BPlaySoundChecked;
            objRpt.BEnableTimeFrameChecked = objData.BEnableTimeFrameChecked;
            objRpt.BDifferences = objData.BDifferences;
            objRpt.BHideMaxLicChecked = objData.BHideMaxLicChecked;
            objRpt.CHoursFeatures = objData.CHoursFeatures;
            objRpt.CHoursServers = objData.CHoursServers;
            objRpt.CHoursUser = objData.CHoursUser;
            objRpt.CHoursHost = objData.CHoursHost;
            objRpt.CHoursFeatureGroup = objData.CHoursFeatureGroup;
            objRpt.CHoursServerGroup = objData.CHoursServerGroup;
            objRpt.CHoursUserGroup = objData.CHoursUserGroup;
            objRpt.CHoursHostGroup = objData.CHoursHostGroup;
            objRpt.CHoursFeaturesDec = objData.CHoursFeaturesDec;
            objRpt.CHoursServersDec = objData.CHoursServersDec;
            objRpt.CHoursUserDec = objData.CHoursUserDec;
            objRpt.CHoursHostDec = objData.CHoursHostDec;
            objRpt.WeekDays = objData.WeekDays;
            objRpt.AvgGrouping = objData.AvgGrouping;
            objRpt.ToolsSettings = objData.ToolsSettings;
            // Each date becomes text made of a four-digit year, a two-digit month and a two-digit
            // day with no separators; the time of day is dropped.
            objRpt.StrFromDate = objData.FromDate.ToString("yyyyMMdd");
            objRpt.StrToDate = objData.ToDate.ToString("yyyyMMdd");
            objRpt.BMultipleChart = objData.BMultipleChart;
            objRpt.ReportGroupType = objData.ReportGroupType;
            objRpt.ReportOption = objData.ReportOption;
            objRpt.ReportInterval = objData.ReportInterval;
            return objRpt;
        }

        /// <summary>
        /// Returns both the schedule and the chart settings of the report at ReportFileName. The
        /// name is used as a full path, with no expansion. Returns null when the file is missing.
        /// </summary>
        public FENROTORChartTool.AutoFlexData GetDeSerializeFlexData(string ReportFileName, bool IsAllowMultiProcess)
        {
            FENROTORChartTool.FENROTORSerialize objSerialize = new FENROTORChartTool.FENROTORSerialize();
            FENROTORChartTool.AutoFlexData objFlexData = new FENROTORChartTool.AutoFlexData();
            string strFileName = ReportFileName;
            if (System.IO.File.Exists(strFileName))
            {
                try
                {
                    var xs = new System.Xml.Serialization.XmlSerializer(typeof(FENROTORChartTool.FENROTORSerialize));
                    // Unlike the other readers, this opens the file read-only with FileMode.Open,
                    // so it never creates a file.
                    using (System.IO.Stream stream1 = System.IO.File.Open(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    {
                        objSerialize = (FENROTORChartTool.FENROTORSerialize)xs.Deserialize(stream1);
                        stream1.Close();
                    }
                    objFlexData.AutoChartSchedule = objSerialize.AutoChartSchedule;
                    objFlexData.DataObjectValue = objSerialize.DataObjectValue;
                }
                catch (Exception ex)
                {
                    // After a logged failure the method still returns the new AutoFlexData, whose
                    // two members were never assigned. A non-null result therefore does not prove
                    // the file was read.
                    TrackAutoChart("AutoFlexData GetDeSerializeFlexData", ReportFileName + ": " + ex.Message.ToString() + "-->" + ex.Source.ToString() + System.Environment.NewLine + ex.StackTrace.ToString() + System.Environment.NewLine + ex.ToString());
                }
            }
            else
            {
                return null;
            }
            return objFlexData;

        }

        /// <summary>
        /// Returns the schedule part of a stored report, expanding a bare name as
        /// GetDeSerializeFlexData does. Returns null when the file is missing, and the default
        /// wrapper's AutoChartSchedule after a logged read error.
        /// </summary>
        public FENROTORChartTool.AutoChartScheduleInfo GetDeSerializeScheduleData(string ReportFileName)
        {
            FENROTORChartTool.FENROTORSerialize objSerialize = new FENROTORChartTool.FENROTORSerialize();
            string strFileName = ReportFileName;
            if (!ReportFileName.Contains(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)))
            {
                strFileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service\" + ReportFileName + ".xml";
            }
            if (System.IO.File.Exists(strFileName))
            {
                try
                {
                    System.GC.Collect();
                    var xs = new System.Xml.Serialization.XmlSerializer(typeof(FENROTORChartTool.FENROTORSerialize));
                    using (System.IO.Stream stream1 = System.IO.File.Open(strFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                    {
                        objSerialize = (FENROTORChartTool.FENROTORSerialize)xs.Deserialize(stream1);
                        stream1.Close();
                    }
                }
                catch (Exception ex)
                {
                    TrackAutoChart("GetDeSerializeScheduleData", ex.Message.ToString() + "-->" + ex.Source.ToString() + System.Environment.NewLine + ex.StackTrace.ToString() + System.Environment.NewLine + ex.ToString());
                }
            }
            else
            {
                return null;
            }
            return objSerialize.AutoChartSchedule;
        }
        /// <summary>
        /// Starts the worker chain for reports already on disk, but only when the folder exists,
        /// holds at least one .xml file, and ClaimScheduler grants the start. Every exception is
        /// swallowed.
        /// </summary>
        public void StartExistingFile()
        {
            try
            {
                string strDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service";
                // Requires at least one .xml file, whereas SetSerialize starts the chain only when
                // exactly one exists.
                if (System.IO.Directory.Exists(strDirectory) && System.IO.Directory.GetFiles(strDirectory, "*.xml").Length != 0 && ClaimScheduler())
                {
                    System.ComponentModel.BackgroundWorker objAutoChart = new System.ComponentModel.BackgroundWorker();
                    objAutoChart.DoWork += new System.ComponentModel.DoWorkEventHandler(BackobjAutoChart_DoWork);
                    objAutoChart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackobjAutoChart_RunWorkerCompleted);
                    objAutoChart.RunWorkerAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps the polling loop going. Each finished worker hands over to a new one while any
        /// .xml report remains, and the scheduler flag is released once none is left.
        /// </summary>
        private void BackobjAutoChart_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                System.IO.DirectoryInfo diTop = new System.IO.DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service");
                // Clearing and re-setting the flag inside one lock means ClaimScheduler cannot
                // slip in between and start a second chain.
                lock (_locker)
                {
                    // Cleared first, so if the folder has vanished and GetFiles throws, the flag
                    // stays false and a later ClaimScheduler can start a new chain.
                    _schedulerStarted = false;
                    if (diTop.GetFiles("*.xml").Length != 0)
                    {
                        System.ComponentModel.BackgroundWorker objAutoChart = new System.ComponentModel.BackgroundWorker();
                        objAutoChart.DoWork += new System.ComponentModel.DoWorkEventHandler(BackobjAutoChart_DoWork);
                        objAutoChart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackobjAutoChart_RunWorkerCompleted);
                        objAutoChart.RunWorkerAsync();
                        // Set again only after RunWorkerAsync has returned, so an exception there
                        // leaves the flag false and is logged below.
                        _schedulerStarted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                TrackAutoChart("BackobjAutoChart_RunWorkerCompleted  e.Error=", ex.Message.ToString() + System.Environment.NewLine + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Starts one more worker with the same handlers without going through ClaimScheduler, so
        /// the flag is neither checked nor set. Its completion still runs the handover above.
        /// </summary>
        private void RestartWorkerWhileErrorHappen(string strRestartFileName)
        {
            try
            {
                System.ComponentModel.BackgroundWorker objAutoChart = new System.ComponentModel.BackgroundWorker();
                objAutoChart.DoWork += new System.ComponentModel.DoWorkEventHandler(BackobjAutoChart_DoWork);
                objAutoChart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackobjAutoChart_RunWorkerCompleted);
                objAutoChart.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                TrackAutoChart("RestartWorkerWhileErrorHappen:  e.Error=", ex.Message.ToString() + System.Environment.NewLine + ex.StackTrace.ToString());
            }
        }

        // Claims the start of the scheduler's worker chain: false while a chain runs, which goes on until no report is left.
        private static bool ClaimScheduler()
        {
            // The test and the set happen under one lock, so of two concurrent callers exactly one
            // gets true.
            lock (_locker)
            {
                if (_schedulerStarted)
                {
                    return false;
                }
                _schedulerStarted = true;
                return true;
            }
        }

        /// <summary>
        /// Appends one line (local time, then function name, then message) to a daily log file in
        /// the Logs subfolder of the report folder, after first pruning old logs. Any failure is
        /// swallowed, so logging never throws into the caller.
        /// </summary>
        private void TrackAutoChart(string strFunctionName, string StrMessage)
        {
            try
            {
                // The line prefix uses the current culture's default date and time format.
                string strTime = System.DateTime.Now.ToString() + " ==> ";
                string strLogDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service\Logs";
                string strLogFile = strLogDirectory + "\\AutoErrorLog";
                System.IO.DirectoryInfo diLog = new System.IO.DirectoryInfo(strLogDirectory);
                if (!diLog.Exists)
                {
                    diLog.Create();
                }
                string strYear = System.DateTime.Now.Year.ToString();
                string strMonth = System.DateTime.Now.Month.ToString();
                string strDay = System.DateTime.Now.Day.ToString();
                // The parts are not zero-padded: the fifth day of March gives a name ending in
                // -3-5, as in AutoErrorLog_<year>-3-5.txt.
                string strDate = strYear + "-" + strMonth + "-" + strDay;
                // Runs on every log write, so each write first scans the Logs folder for old
                // files.
                DeleteLogFiles(strLogDirectory);
                // The true argument opens the file in append mode, creating the day's file if it
                // does not exist.
                using (System.IO.StreamWriter swLog = new System.IO.StreamWriter(strLogFile + "_" + strDate + ".txt", true))
                {
                    swLog.WriteLine(strTime + strFunctionName + "==>" + StrMessage);
                    swLog.Flush();
                    swLog.Close();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Deletes .txt files in the given folder whose names contain Log and that were created
        /// more than two months ago. Failures on single files, or on listing the folder, are
        /// ignored.
        /// </summary>
        private void DeleteLogFiles(string strDirectory)
        {
            try
            {
                foreach (string strFile in System.IO.Directory.GetFiles(strDirectory, "*.txt"))
                {
                    try
                    {
                        string strName = System.IO.Path.GetFileNameWithoutExtension(strFile);
                        // Directory.GetCreationTime also accepts a file path and returns that
                        // file's creation time in local time.
                        System.DateTime dtCreated = System.Convert.ToDateTime(System.IO.Directory.GetCreationTime(strFile));
                        if (strName.Contains("Log"))
                        {
                            // Measured from now: a file created two months and one day ago is
                            // deleted, while one created last month is kept.
                            if (dtCreated < System.DateTime.Now.AddMonths(-2))
                            {
                                System.IO.File.Delete(strFile);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts the worker chain unless one is already running, then blocks the caller for five
        /// seconds. Errors after the claim are logged.
        /// </summary>
        public void StartAutoChartService()
        {
            // Returns at once when a chain already holds the flag.
            if (!ClaimScheduler())
            {
                return;
            }
            try
            {
                System.ComponentModel.BackgroundWorker objAutoChart = new System.ComponentModel.BackgroundWorker();
                objAutoChart.DoWork += new System.ComponentModel.DoWorkEventHandler(BackobjAutoChart_DoWork);
                objAutoChart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackobjAutoChart_RunWorkerCompleted);
                objAutoChart.RunWorkerAsync();
                // Only the calling thread waits here; the worker has already been started.
                System.Threading.Thread.Sleep(5000);
            }
            catch (Exception ex)
            {
                TrackAutoChart("StartAutoChartService", ex.Message.ToString() + "-->" + ex.Source.ToString() + System.Environment.NewLine + ex.StackTrace.ToString() + System.Environment.NewLine + ex.ToString());
            }

        }

        /// <summary>
        /// Runs one polling pass. It reads every .xml report, checks whether its schedule is due at
        /// the current minute, renders due charts through CallChartCls.ChartServicecls, and writes
        /// the next due stamp back into the file. The pass ends with a 30 second sleep, after which
        /// the completion handler starts the next pass.
        /// </summary>
        protected void BackobjAutoChart_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // A single try wraps the whole pass, so an exception from one report ends the pass;
            // the reports after it wait for the next pass.
            try
            {
                TrackAutoChart("BackobjAutoChart_DoWork", "single thread started");

                System.IO.DirectoryInfo diTop = new System.IO.DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service");

                // The file list is taken once; files added during the pass are seen on the next
                // one.
                System.IO.FileInfo[] _arrfiFileInformation = diTop.GetFiles("*.xml");

                System.DateTime dtCurrentTime = System.DateTime.Now;

                // First the sub-second ticks are removed, then the next line removes the seconds:
                // 10:17:43.250 becomes 10:17:43 and then 10:17:00.
                dtCurrentTime = dtCurrentTime.AddTicks(-(dtCurrentTime.Ticks % System.TimeSpan.TicksPerSecond));
                dtCurrentTime = dtCurrentTime.AddSeconds(-dtCurrentTime.Second);//"let the daily time always accurate to the Minute."

                /*
	       * 如果发现符合xml后缀名的文件,就for以下遍历。
	       * */
                if (_arrfiFileInformation.Length > 0)
                {
                    foreach (System.IO.FileInfo fileInformation in _arrfiFileInformation)
                    {
                        TrackAutoChart("BackobjAutoChart_DoWork", "Read one by one XML files");
                        string FilePath = fileInformation.FullName;
                        bool isNow = false;   
                        TrackAutoChart("BackobjAutoChart_DoWork", "strFilePathItr:" + FilePath);
                        // Rechecked because a report can be deleted between the listing and this
                        // point.
                        if (System.IO.File.Exists(FilePath))
                        {
                            System.GC.Collect();//"强制回收资源"
                            FENROTORChartTool.DataObject objFlex = null;
                            FENROTORChartTool.AutoChartScheduleInfo objSchedule = null;


                            string fileName = FilePath;
                            TrackAutoChart("BackobjAutoChart_DoWork", "Get data");

                            // The full path contains the common application data folder, so both
                            // readers use it unchanged. Each reader opens and parses the file
                            // separately.
                            objFlex = GetDeSerializeFlexData(fileName);
                            objSchedule = GetDeSerializeScheduleData(fileName);
                            TrackAutoChart("BackobjAutoChart_DoWork", "End Get data");

                            // A null from either reader, such as for a file deleted in the
                            // meantime, skips the report for this pass without any stamp change.
                            if ((objSchedule != null && objFlex != null))
                            {
                                // The axis colours are rebuilt from their HTML colour strings on
                                // each pass, before the chart is drawn.
                                objFlex.strXAxisColor = System.Drawing.ColorTranslator.FromHtml(objFlex.strXColor);
                                objFlex.strYAxisColor = System.Drawing.ColorTranslator.FromHtml(objFlex.strYColor);
                                #region FromToDate

                                //Get the TimeFrame using Preset || Week || Month
                                objFlex = SetFromToDate(objFlex);
                                TrackAutoChart("BackobjAutoChart_DoWork", "FromDate: " + objFlex.FromDate.ToString());
                                TrackAutoChart("BackobjAutoChart_DoWork", "ToDate: " + objFlex.ToDate.ToString());

                                #endregion FromToDate

                                #region Hourly

                                // Hourly reports keep their next due stamp in DailyTime, as text
                                // in the form yyyyMMdd HHmmss, and the stamp advances by
                                // HourlyTime minutes after each run.
                                if (objSchedule.UpdateType == "Hourly")
                                {
                                    TrackAutoChart("BackobjAutoChart_DoWork", "Hourly started");
                                    // A zero or negative interval leaves the report untouched.
                                    if (objSchedule.HourlyTime > 0)
                                    {
                                        System.DateTime dtUpdateTime;
                                        int iHourly = objSchedule.HourlyTime;
                                        String strUpdateTime = objSchedule.DailyTime;
                                        TrackAutoChart("BackobjAutoChart_DoWork", "strUpdateTime:" + strUpdateTime);
                                        // With no stamp, nothing is run or written for an hourly
                                        // report, because all the hourly work sits in the else
                                        // branch.
                                        if (string.IsNullOrEmpty(strUpdateTime))
                                        {
                                            dtUpdateTime = dtCurrentTime;
                                        }
                                        else
                                        {
                                            string[] arrtime = strUpdateTime.Split(' ');
                                            // Parses the stamp by fixed positions: the first part
                                            // gives year (4 digits), month and day; the second
                                            // gives hour, minute and second, so 143000 gives
                                            // 14:30:00. Text in another shape throws and ends the
                                            // pass through the outer catch.
                                            dtUpdateTime = new System.DateTime(Convert.ToInt32(arrtime[0].Substring(0, 4)), Convert.ToInt32(arrtime[0].Substring(4, 2)), Convert.ToInt32(arrtime[0].Substring(6, 2)), Convert.ToInt32(arrtime[1].Substring(0, 2)), Convert.ToInt32(arrtime[1].Substring(2, 2)), Convert.ToInt32(arrtime[1].Substring(4, 2)));

                                            System.TimeSpan ts = dtCurrentTime - dtUpdateTime;

                                            // isNow is set when dtChartCreatedNow lies within the
                                            // 30 seconds up to the current minute. This forces a
                                            // run even outside the normal window.
                                            if (objSchedule.dtChartCreatedNow <= dtCurrentTime)
                                            {
                                                if (objSchedule.dtChartCreatedNow.AddSeconds(30) >= dtCurrentTime)
                                                {
                                                    isNow = true;
                                                }
                                            }

                                            // The window lasts HourlyTime * 30 seconds after the
                                            // stamp. With HourlyTime 60, a stamp of 10:00 and a
                                            // current minute of 10:17, ts is 1020 seconds, which
                                            // is below 1800, so the chart is made.
                                            if ((ts.TotalSeconds >= 0 && ts.TotalSeconds < objSchedule.HourlyTime * 30) || isNow)
                                            {
                                                CallChartCls objChart = new CallChartCls();
                                                TrackAutoChart("BackobjAutoChart_DoWork", "calling service method");

                                                objChart.ChartServicecls(objFlex, objSchedule, true);

                                                TrackAutoChart("BackobjAutoChart_DoWork", "after calling service method");

                                                // The next stamp counts from the old stamp, not from
                                                // now: 10:00 plus 60 minutes gives 11:00. Later
                                                // passes in the same window then see a negative ts
                                                // and do nothing.
                                                dtUpdateTime = dtUpdateTime.AddMinutes(iHourly);
                                                TrackAutoChart("BackobjAutoChart_DoWork", "Next time: " + dtUpdateTime.ToString("yyyyMMdd HHmmss"));
                                                // Writes to the stored CurrentFileName rather than
                                                // the scanned path; the Daily option updates the
                                                // DailyTime element.
                                                UpdateTime(objSchedule.CurrentFileName, dtUpdateTime.ToString("yyyyMMdd HHmmss"), "Daily");
                                                isNow = false;
                                            }
                                            else if (ts.TotalSeconds >= objSchedule.HourlyTime * 30)
                                            {
                                                // Catch-up after a missed window: the stamp steps
                                                // forward by whole intervals until it lies more than
                                                // one second past now. A stamp of 08:00 at 10:45
                                                // with interval 60 goes 09:00, 10:00, then 11:00. No
                                                // chart is made.
                                                while (!(dtUpdateTime > dtCurrentTime.AddSeconds(1)))
                                                {
                                                    dtUpdateTime = dtUpdateTime.AddMinutes(iHourly);
                                                }
                                                TrackAutoChart("BackobjAutoChart_DoWork", "Next time updated: " + dtUpdateTime.ToString("yyyyMMdd HHmmss"));
                                                UpdateTime(objSchedule.CurrentFileName, dtUpdateTime.ToString("yyyyMMdd HHmmss"), "Daily");
                                            }
                                        }

                                    }
                                    TrackAutoChart("Do_Work_DailyChart", "HourlyChart Ended");
                                }

                                #endregion Hourly

                                #region Daily

                                else if (objSchedule.UpdateType == "Daily")
                                {
                                    TrackAutoChart("BackobjAutoChart_DoWork", "Daily started");
                                    System.DateTime dtUpdateTime;
                                    // Trim throws on a null DailyTime, which ends the pass through
                                    // the outer catch.
                                    String strUpdateTime = objSchedule.DailyTime.Trim();
                                    TrackAutoChart("BackobjAutoChart_DoWork", "strUpdateTime:" + strUpdateTime);
                                    // With no stamp the current minute is used. The chart is then
                                    // made now if today is an enabled day, and the next stamp
                                    // becomes one day later.
                                    if (string.IsNullOrEmpty(strUpdateTime))
                                    {
                                        dtUpdateTime = dtCurrentTime;
                                    }
                                    else
                                    {
                                        string[] arrtime = strUpdateTime.Split(' ');
                                        dtUpdateTime = new System.DateTime(Convert.ToInt32(arrtime[0].Substring(0, 4)), Convert.ToInt32(arrtime[0].Substring(4, 2)), Convert.ToInt32(arrtime[0].Substring(6, 2)), Convert.ToInt32(arrtime[1].Substring(0, 2)), Convert.ToInt32(arrtime[1].Substring(2, 2)), Convert.ToInt32(arrtime[1].Substring(4, 2)));
                                    }
                                    System.TimeSpan tsTime = dtCurrentTime - dtUpdateTime;
                                    
                                    // A daily report is due during the 60 minutes that start at
                                    // its stamp; before the stamp, nothing happens.
                                    if (tsTime.TotalMinutes >= 0 && tsTime.TotalMinutes < 60)
                                    {
                                        // Today's weekday must have its D_ flag set; the |
                                        // operator evaluates all seven tests. If the day is
                                        // disabled, the stamp is not moved here; the catch-up
                                        // branch moves it once the hour has passed.
                                        if ((objSchedule.D_Sunday && dtCurrentTime.DayOfWeek == System.DayOfWeek.Sunday) |
                                            (objSchedule.D_Monday && dtCurrentTime.DayOfWeek == System.DayOfWeek.Monday) |
                                            (objSchedule.D_Tuesday && dtCurrentTime.DayOfWeek == System.DayOfWeek.Tuesday) |
                                            (objSchedule.D_Wednesday && dtCurrentTime.DayOfWeek == System.DayOfWeek.Wednesday) |
                                            (objSchedule.D_Thursday && dtCurrentTime.DayOfWeek == System.DayOfWeek.Thursday) |
                                            (objSchedule.D_Friday && dtCurrentTime.DayOfWeek == System.DayOfWeek.Friday) |
                                            (objSchedule.D_Saturday && dtCurrentTime.DayOfWeek == System.DayOfWeek.Saturday))
                                        {
                                            CallChartCls objChart = new CallChartCls();
                                            TrackAutoChart("BackobjAutoChart_DoWork", "calling service method");

                                            objChart.ChartServicecls(objFlex, objSchedule, true);

                                            TrackAutoChart("BackobjAutoChart_DoWork", "after calling service method");

                                            // The next stamp is exactly one day after the old one
                                            // and keeps its time of day.
                                            dtUpdateTime = dtUpdateTime.AddDays(1);
                                            TrackAutoChart("BackobjAutoChart_DoWork", "Next time: " + dtUpdateTime.ToString("yyyyMMdd HHmmss"));
                                            UpdateTime(objSchedule.CurrentFileName, dtUpdateTime.ToString("yyyyMMdd HHmmss"), "Daily");
                                        }

                                    }
                                    else if (tsTime.TotalMinutes >= 60)
                                    {
                                        // Adds whole days until the stamp lies more than one hour
                                        // past now. A stamp of Monday 06:00 at Tuesday 09:30 (1650
                                        // minutes late) goes to Tuesday 06:00, which is not past
                                        // 10:30, and then to Wednesday 06:00.
                                        while (!(dtUpdateTime > dtCurrentTime.AddHours(1)))
                                        {
                                            dtUpdateTime = dtUpdateTime.AddDays(1);

                                        }
                                        TrackAutoChart("BackobjAutoChart_DoWork", "Next time updated: " + dtUpdateTime.ToString("yyyyMMdd HHmmss"));
                                        UpdateTime(objSchedule.CurrentFileName, dtUpdateTime.ToString("yyyyMMdd HHmmss"), "Daily");
                                    }
                                    TrackAutoChart("Do_Work_DailyChart", "DailyChart Ended");


                                }

                                #endregion Daily

                                #region Monthly

                                else if (objSchedule.UpdateType == "Monthly")
                                {
                                    // Monthly reports keep their next stamp in MonthlyTime and
                                    // write it back to the scanned path.
                                    System.DateTime dtUpdateTime;
                                    String strUpdateTime = objSchedule.MonthlyTime;

                                    TrackAutoChart("BackobjAutoChart_DoWork", "strUpdateTime:" + strUpdateTime);
                                    if (string.IsNullOrEmpty(strUpdateTime))
                                    {
                                        dtUpdateTime = dtCurrentTime;
                                    }
                                    else
                                    {
                                        string[] arrtime = strUpdateTime.Split(' ');
                                        dtUpdateTime = new System.DateTime(Convert.ToInt32(arrtime[0].Substring(0, 4)), Convert.ToInt32(arrtime[0].Substring(4, 2)), Convert.ToInt32(arrtime[0].Substring(6, 2)), Convert.ToInt32(arrtime[1].Substring(0, 2)), Convert.ToInt32(arrtime[1].Substring(2, 2)), Convert.ToInt32(arrtime[1].Substring(4, 2)));
                                    }

                                    // Day mode: the report is considered only on the day of the
                                    // month equal to M_Date. On other days nothing happens, not
                                    // even catch-up.
                                    if (objSchedule.M_CheckValue.Equals("Day"))
                                    {
                                        if (dtCurrentTime.Day.Equals(objSchedule.M_Date))
                                        {
                                            System.DateTime dtTempUpdateTime;
                                            // Parses MonthlyTime again into a separate value, so
                                            // this branch needs a stamp; an empty one throws in
                                            // Substring and ends the pass.
                                            string[] arrtime = objSchedule.MonthlyTime.Split(' ');
                                            dtTempUpdateTime = new System.DateTime(Convert.ToInt32(arrtime[0].Substring(0, 4)), Convert.ToInt32(arrtime[0].Substring(4, 2)), Convert.ToInt32(arrtime[0].Substring(6, 2)), Convert.ToInt32(arrtime[1].Substring(0, 2)), Convert.ToInt32(arrtime[1].Substring(2, 2)), Convert.ToInt32(arrtime[1].Substring(4, 2)));

                                            System.TimeSpan ts = dtCurrentTime - dtTempUpdateTime;

                                            // The report is due within one day (1440 minutes)
                                            // after the stamp.
                                            if (ts.TotalMinutes >= 0 && ts.TotalMinutes < 1440)
                                            {
                                                CallChartCls objChart = new CallChartCls();
                                                TrackAutoChart("BackobjAutoChart_DoWork", "calling service method");

                                                objChart.ChartServicecls(objFlex, objSchedule, true);

                                                TrackAutoChart("BackobjAutoChart_DoWork", "after calling service method");

                                                // The next stamp is one calendar month later.
                                                // AddMonths clamps the day to the month's length, so
                                                // the 31st moving into a 30-day month becomes the
                                                // 30th.
                                                dtUpdateTime = dtUpdateTime.AddMonths(1);
                                                TrackAutoChart("BackobjAutoChart_DoWork", "Next time: " + dtUpdateTime.ToString("yyyyMMdd HHmmss"));
                                                UpdateTime(fileName, dtUpdateTime.ToString("yyyyMMdd HHmmss"), "Monthly");
                                            }
                                            else if (ts.TotalMinutes >= 1440)
                                            {
                                                // Adds months until the stamp lies more than one day
                                                // past now. No chart is made.
                                                while (!(dtUpdateTime > dtCurrentTime.AddDays(1)))
                                                {
                                                    dtUpdateTime = dtUpdateTime.AddMonths(1);

                                                }
                                                TrackAutoChart("BackobjAutoChart_DoWork", "Next time updated: " + dtUpdateTime.ToString("yyyyMMdd HHmmss"));
                                                UpdateTime(fileName, dtUpdateTime.ToString("yyyyMMdd HHmmss"), "Monthly");
                                            }
                                        }
                                    }
                                    else if (objSchedule.M_CheckValue.Equals("The"))
                                    {
                                        // The month scanned is the month of the stamp, not of the
                                        // current date; with an empty stamp it is the current
                                        // month.
                                        System.DateTime dtMonthStart = new System.DateTime(dtUpdateTime.Year, dtUpdateTime.Month, 1);
                                        int count = 0;

                                        // Continues only when today is the selected weekday,
                                        // compared by its English name.
                                        if ((objSchedule.M_Selected_Day.Equals("Sunday") && dtCurrentTime.DayOfWeek == System.DayOfWeek.Sunday) |
                                        (objSchedule.M_Selected_Day.Equals("Monday") && dtCurrentTime.DayOfWeek == System.DayOfWeek.Monday) |
                                        (objSchedule.M_Selected_Day.Equals("Tuesday") && dtCurrentTime.DayOfWeek == System.DayOfWeek.Tuesday) |
                                        (objSchedule.M_Selected_Day.Equals("Wednesday") && dtCurrentTime.DayOfWeek == System.DayOfWeek.Wednesday) |
                                        (objSchedule.M_Selected_Day.Equals("Thursday") && dtCurrentTime.DayOfWeek == System.DayOfWeek.Thursday) |
                                        (objSchedule.M_Selected_Day.Equals("Friday") && dtCurrentTime.DayOfWeek == System.DayOfWeek.Friday) |
                                        (objSchedule.M_Selected_Day.Equals("Saturday") && dtCurrentTime.DayOfWeek == System.DayOfWeek.Saturday))
                                        {
                                            // Walks every day of that month and counts the dates
                                            // of the selected weekday that are not after now.
                                            for (System.DateTime dttime = dtMonthStart; dttime < dtMonthStart.AddMonths(1); dttime = dttime.AddDays(1))
                                            {
                                                if (dttime.DayOfWeek.ToString().Equals(objSchedule.M_Selected_Day))
                                                {
                                                    if (dttime <= dtCurrentTime)
                                                    {
                                                        count++;
                                                        // Only First to Fourth are recognised. The count can
                                                        // reach the wanted ordinal at a date before today:
                                                        // with Second chosen and today being the third such
                                                        // weekday, the match is the second one. Whether a
                                                        // chart is made then depends on the stamp window
                                                        // below.
                                                        if ((objSchedule.M_Selected_Week.Equals("First") && count.Equals(1)) |
                                                        (objSchedule.M_Selected_Week.Equals("Second") && count.Equals(2)) |
                                                        (objSchedule.M_Selected_Week.Equals("Third") && count.Equals(3)) |
                                                        (objSchedule.M_Selected_Week.Equals("Fourth") && count.Equals(4)))
                                                        {
                                                            System.DateTime dtTempUpdateTime;
                                                            string[] arrtime = objSchedule.MonthlyTime.Split(' ');
                                                            dtTempUpdateTime = new System.DateTime(Convert.ToInt32(arrtime[0].Substring(0, 4)), Convert.ToInt32(arrtime[0].Substring(4, 2)), Convert.ToInt32(arrtime[0].Substring(6, 2)), Convert.ToInt32(arrtime[1].Substring(0, 2)), Convert.ToInt32(arrtime[1].Substring(2, 2)), Convert.ToInt32(arrtime[1].Substring(4, 2)));

                                                            System.TimeSpan ts = dtCurrentTime - dtTempUpdateTime;

                                                            if (ts.TotalMinutes >= 0 && ts.TotalMinutes < 1440)
                                                            {
                                                                CallChartCls objChart = new CallChartCls();
                                                                TrackAutoChart("BackobjAutoChart_DoWork", "calling service method");

                                                                objChart.ChartServicecls(objFlex, objSchedule, true);

                                                                TrackAutoChart("BackobjAutoChart_DoWork", "after calling service method");

                                                                dtUpdateTime = dtUpdateTime.AddMonths(1);
                                                                TrackAutoChart("BackobjAutoChart_DoWork", "Next time: " + dtUpdateTime.ToString("yyyyMMdd HHmmss"));
                                                                UpdateTime(fileName, dtUpdateTime.ToString("yyyyMMdd HHmmss"), "Monthly");
                                                            }
                                                            else if (ts.TotalMinutes >= 1440)
                                                            {
                                                                while (!(dtUpdateTime > dtCurrentTime.AddDays(1)))
                                                                {
                                                                    dtUpdateTime = dtUpdateTime.AddMonths(1);

                                                                }
                                                                TrackAutoChart("BackobjAutoChart_DoWork", "Next time updated: " + dtUpdateTime.ToString("yyyyMMdd HHmmss"));
                                                                UpdateTime(fileName, dtUpdateTime.ToString("yyyyMMdd HHmmss"), "Monthly");
                                                            }


                                                            // Stops the day walk after the first ordinal match,
                                                            // so each pass makes at most one due check per
                                                            // report.
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                #endregion Monthly
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TrackAutoChart("BackobjAutoChart_DoWork:", ex.Message.ToString() + "-->" + ex.Source.ToString() + System.Environment.NewLine + ex.StackTrace.ToString() + System.Environment.NewLine + ex.ToString());
            }
            // This sleep is outside the try, so even a failing pass waits 30 seconds before
            // completion starts the next worker. A due daily report is therefore seen by several
            // passes within its 60-minute window, and the stamp advance keeps it from running
            // twice.
            System.Threading.Thread.Sleep(30000);
        }

       
        /// <summary>
        /// Rewrites only the stamp element of a stored report and keeps the rest of the XML. Daily
        /// sets DailyTime and Monthly sets MonthlyTime, both under AutoChartSchedule. Errors are
        /// logged, not thrown.
        /// </summary>
        private void UpdateTime(string strFileName, string strTime, string strOption)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, DTDs and external entities referenced in the file are not fetched
            // during loading.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(strFileName);
                if (strOption == "Daily")
                {
                    // The // steps match at any depth, so the first DailyTime element below
                    // AutoChartSchedule is the one changed.
                    System.Xml.XmlNode xnDaily = xmlDoc.SelectSingleNode("FENROTORSerialize//AutoChartSchedule//DailyTime");
                    if (xnDaily != null)
                    {
                        xnDaily.InnerText = strTime;
                    }
                }
                else if (strOption == "Monthly")
                {
                    System.Xml.XmlNode xnMonthly = xmlDoc.SelectSingleNode("FENROTORSerialize//AutoChartSchedule//MonthlyTime");
                    if (xnMonthly != null)
                    {
                        xnMonthly.InnerText = strTime;
                    }
                }
                // The file is saved even when the option is unknown or the element is missing; in
                // those cases it is rewritten unchanged.
                xmlDoc.Save(strFileName);
            }
            catch (Exception ex)
            {
                TrackAutoChart("UpdateTime:", ex.Message.ToString() + "-->" + ex.Source.ToString() + System.Environment.NewLine + ex.StackTrace.ToString() + System.Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Replaces FromDate and ToDate on the given object and returns that same object. Month and
        /// week modes align the stored FromDate to its month or week, while preset mode computes a
        /// range from the current time using PresetValueSelectedIndex. With none of the three flags
        /// set, the dates are left as they are. Errors are logged and the object is still returned.
        /// </summary>
        private FENROTORChartTool.DataObject SetFromToDate(FENROTORChartTool.DataObject objcurrent)
        {
            try
            {
                System.DateTime dtFrom, dtTo, dtTemp;
                if (objcurrent.BMonthChecked)
                {
                    dtFrom = objcurrent.FromDate;
                    // Moves back to day 1: a FromDate on the 17th moves back 16 days.
                    dtFrom = dtFrom.AddDays(-(dtFrom.Day - 1));
                    // Truncates to midnight by formatting the date and parsing it back in the
                    // current culture.
                    dtFrom = System.Convert.ToDateTime(dtFrom.ToShortDateString() + " 00:00:00");
                    // The range runs from the 1st of that month to the 1st of the next month.
                    dtTo = dtFrom.AddMonths(1);
                    objcurrent.FromDate = dtFrom;
                    objcurrent.ToDate = dtTo;
                }
                else if (objcurrent.BWeekChecked)
                {
                    // Any first day of the week other than Monday is treated as Sunday.
                    string strFirstDay = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek.ToString();
                    dtTemp = System.Convert.ToDateTime(objcurrent.FromDate.ToShortDateString() + " 00:00");
                    int iDayOfWeek = (int)dtTemp.DayOfWeek;
                    if (strFirstDay == "Monday")
                    {
                        // Days back to Monday: a Wednesday (DayOfWeek 3) gives (3 + 6) % 7 = 2,
                        // and a Sunday (0) gives 6.
                        dtFrom = dtTemp.AddDays(-((iDayOfWeek + 6) % 7));
                    }
                    else
                    {
                        // The number of days back to Sunday equals the DayOfWeek number itself.
                        dtFrom = dtTemp.AddDays(-iDayOfWeek);
                    }
                    // The week range always spans seven days from that start.
                    dtTo = dtFrom.AddDays(7);
                    objcurrent.FromDate = dtFrom;
                    objcurrent.ToDate = dtTo;
                }
                else if (objcurrent.BPresetChecked)
                {
                    System.DateTime dtNow = System.DateTime.Now;
                    switch (objcurrent.PresetValueSelectedIndex)
                    {
                        // Index 0 is the previous calendar year. The date goes back one year, then
                        // to January, to day 1, and to midnight, and the range spans one year.
                        case 0:
                            dtTemp = dtNow.AddYears(-1);
                            dtTemp = dtTemp.AddMonths(-(dtNow.Month - 1));
                            dtFrom = dtTemp.AddDays(-(dtTemp.Day - 1));
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddHours(-dtFrom.Hour);
                            dtTo = dtFrom.AddYears(1);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 1:
                            // Index 1 is the previous quarter. In the last month of a quarter the
                            // date goes back 5 months, otherwise Month % 3 + 2 months. Month 5
                            // goes back 4 to January, month 6 back 5 to January, and month 1 back
                            // 3 to October. Each result is set to day 1 at midnight and spans
                            // three months.
                            if (dtNow.Month == 3 || dtNow.Month == 6 || dtNow.Month == 9 || dtNow.Month == 12)
                            {
                                dtTemp = dtNow.AddMonths(-(dtNow.Month % 3 + 5));
                            }
                            else
                            {
                                dtTemp = dtNow.AddMonths(-(dtNow.Month % 3 + 2));
                            }
                            dtFrom = dtTemp.AddDays(-(dtTemp.Day - 1));
                            dtFrom = dtFrom.AddHours(-dtFrom.Hour);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtTo = dtFrom.AddMonths(3);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 2:
                            // Index 2 is the previous calendar month, from its first day at
                            // midnight to the first of the current month.
                            dtFrom = System.DateTime.Now.AddMonths(-1);
                            dtFrom = dtFrom.AddDays(-(dtFrom.Day - 1));
                            dtFrom = System.Convert.ToDateTime(dtFrom.ToShortDateString() + " 00:00:00");
                            dtTo = dtFrom.AddMonths(1);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 3:
                            {
                                // Index 3 is the week containing the date seven days ago, aligned
                                // to the culture's first day as above and spanning seven days.
                                System.DateTime dtLastWeek = System.Convert.ToDateTime(dtNow.AddDays(-7).ToShortDateString() + " 00:00");
                                int iDayOfWeek = (int)dtLastWeek.DayOfWeek;
                                if (System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek.ToString() == "Monday")
                                {
                                    dtFrom = dtLastWeek.AddDays(-((iDayOfWeek + 6) % 7));
                                }
                                else
                                {
                                    dtFrom = dtLastWeek.AddDays(-iDayOfWeek);
                                }
                                dtTo = dtFrom.AddDays(7);
                                objcurrent.FromDate = dtFrom;
                                objcurrent.ToDate = dtTo;
                            }
                            break;
                        case 4:
                            // Index 4 is the current calendar year. Moving to January keeps the
                            // current day number, since January has 31 days, so subtracting that
                            // day minus one lands on January 1.
                            dtTemp = dtNow.AddMonths(-(dtNow.Month - 1));
                            dtFrom = dtTemp.AddDays(-(dtNow.Day - 1));
                            dtFrom = System.Convert.ToDateTime(dtFrom.ToShortDateString() + " 00:00:00");
                            dtTo = dtFrom.AddYears(1);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 5:
                            // Index 5 is the current quarter. A last-of-quarter month goes back 2
                            // months; other months go back Month % 3 - 1. Month 4 goes back 0,
                            // month 5 back 1 and month 6 back 2, all reaching April, which is then
                            // set to day 1 at midnight for three months.
                            if (dtNow.Month == 3 || dtNow.Month == 6 || dtNow.Month == 9 || dtNow.Month == 12)
                            {
                                dtTemp = dtNow.AddMonths(-(dtNow.Month % 3 + 2));
                                dtFrom = dtTemp.AddDays(-(dtTemp.Day - 1));
                                dtFrom = dtFrom.AddHours(-dtFrom.Hour);
                                dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                                dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                                dtTo = dtFrom.AddMonths(3);
                            }
                            else
                            {
                                dtTemp = dtNow.AddMonths(-(dtNow.Month % 3 - 1));
                                dtFrom = dtTemp.AddDays(-(dtTemp.Day - 1));
                                dtFrom = System.Convert.ToDateTime(dtFrom.ToShortDateString() + " 00:00:00");
                                dtTo = dtFrom.AddMonths(3);
                            }
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 6:
                            // Index 6 is the current calendar month, from its first day at
                            // midnight to the first of the next month.
                            dtFrom = System.DateTime.Now;
                            dtFrom = dtFrom.AddDays(-(dtFrom.Day - 1));
                            dtFrom = System.Convert.ToDateTime(dtFrom.ToShortDateString() + " 00:00:00");
                            dtTo = dtFrom.AddMonths(1);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 7:
                            {
                                // Index 7 is the current week, aligned as in week mode and
                                // spanning seven days.
                                System.DateTime dtToday = System.Convert.ToDateTime(dtNow.ToShortDateString() + " 00:00");
                                int iDayOfWeek = (int)dtToday.DayOfWeek;
                                if (System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek.ToString() == "Monday")
                                {
                                    dtFrom = dtToday.AddDays(-((iDayOfWeek + 6) % 7));
                                }
                                else
                                {
                                    dtFrom = dtToday.AddDays(-iDayOfWeek);
                                }
                                dtFrom = System.Convert.ToDateTime(dtFrom.ToShortDateString() + " 00:00:00");
                                dtTo = dtFrom.AddDays(7);
                                objcurrent.FromDate = dtFrom;
                                objcurrent.ToDate = dtTo;
                            }
                            break;
                        case 8:
                            // Indexes 8 to 13 run from 12, 6, 5, 4, 3 or 2 months ago up to now.
                            // From loses its minutes and whole seconds but keeps the hour, so
                            // 14:37:52 becomes 14:00.
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddMonths(-12);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 9:
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddMonths(-6);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 10:
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddMonths(-5);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 11:
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddMonths(-4);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 12:
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddMonths(-3);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 13:
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddMonths(-2);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 14:
                            // Index 14 runs from thirty days back at midnight up to now.
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddDays(-30);
                            dtFrom = System.Convert.ToDateTime(dtFrom.ToShortDateString() + " 00:00:00");
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 15:
                            // Indexes 15 to 18 run from 21, 14, 7 or 1 day back up to now, with
                            // minutes and seconds taken off From as above.
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddDays(-21);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 16:
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddDays(-14);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 17:
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddDays(-7);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        case 18:
                            dtTo = System.DateTime.Now;
                            dtFrom = dtTo.AddDays(-1);
                            dtFrom = dtFrom.AddSeconds(-dtFrom.Second);
                            dtFrom = dtFrom.AddMinutes(-dtFrom.Minute);
                            objcurrent.FromDate = dtFrom;
                            objcurrent.ToDate = dtTo;
                            break;
                        // Any other index leaves the dates unchanged.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The assignments sit at the end of each branch, so a parse failure there leaves
                // both dates as they were.
                TrackAutoChart("AutoChartService->MyAutoService->SetFromToDate()", ex.ToString());
            }
            return objcurrent;
        }

        /// <summary>
        /// Picks a free .xml file name in FilePath (the report folder) and returns its full path.
        /// If ImageName is set and its .xml file is free, that name is used as is. Otherwise the
        /// name, or UpdateType plus AutoChart when ImageName is empty, gets the first free number
        /// from 1 to 100.
        /// </summary>
        private string CheckFileName(string FilePath, FENROTORChartTool.AutoChartScheduleInfo Value)
        {
            int iCount = 1;
            string strName = string.Empty;
            // For example, UpdateType Daily with no ImageName tries DailyAutoChart1.xml, then
            // DailyAutoChart2.xml, and so on.
            if (string.IsNullOrEmpty(Value.ImageName))
            {
                strName = Value.UpdateType + "AutoChart";
            }
            else
            {
                strName = Value.ImageName;
                if (!System.IO.File.Exists(FilePath + "\\" + strName + ".xml"))
                {
                    FilePath = FilePath + "\\" + strName + ".xml";
                    // Setting the count to 200 skips the numbering loop because the plain name was
                    // free.
                    iCount = 200;
                }
            }
            // If all hundred numbered names exist, the loop ends without a match and the unchanged
            // folder path is returned.
            while (iCount <= 100)
            {
                if (!System.IO.File.Exists(FilePath + "\\" + strName + iCount.ToString() + ".xml"))
                {
                    FilePath = FilePath + "\\" + strName + iCount.ToString() + ".xml";
                    break;
                }
                iCount++;
            }
            return FilePath;
        }
        /// <summary>
        /// Returns the constant text test and touches no state.
        /// </summary>
        public string TestConnection()
        {
            return "test";
        }

        /// <summary>
        /// Makes one chart immediately from the given settings and schedule, after SetFromToDate
        /// has aligned the dates. This method itself reads and writes no report file, and errors
        /// are logged, not thrown.
        /// </summary>
        public void CreateAutoChart(FENROTORChartTool.DataObject ObjData, FENROTORChartTool.AutoChartScheduleInfo objSchedule)
        {
            try
            {
            #region FromToDate


            CallChartCls objChart = new CallChartCls();
            //Get the TimeFrame using Preset || Week || Month
            ObjData = SetFromToDate(ObjData);

            objChart.ChartServicecls(ObjData, objSchedule,true);
            # endregion FromToDate
          }
            catch (Exception ex)
            {
                TrackAutoChart("AutoChartService->MyAutoService->CreateAutoChart() :", ex.ToString() );
            }
        }

        /// <summary>
        /// Returns the first address that DNS lists for the local host name, which may be IPv4 or
        /// IPv6 depending on that order. On any failure it logs and returns an empty string.
        /// </summary>
        public string GetIPAddressOfAutoChart()
        {
            try
            {
                return System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0].ToString();  
            }
            catch (Exception ex)
            {
                TrackAutoChart("AutoChartService->MyAutoService->GetIPAddressOfAutoChart() :", ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns true only when filePath names an existing directory; a file path gives false.
        /// Any exception is logged and also gives false.
        /// </summary>
        public bool ValidateFilePath(string filePath)
        {
            bool isExist = false;
            try
            {
                if (System.IO.Directory.Exists(filePath))
                    isExist = true;

                return isExist;
            }
            catch (Exception ex)
            {
                TrackAutoChart("AutoChartService->MyAutoService->ValidateFilePath() :", ex.ToString());
                return isExist;
            }


        }
    }
}
