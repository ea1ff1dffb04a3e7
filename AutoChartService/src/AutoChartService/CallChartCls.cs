// Makes a stored report's chart: the licences in use of the report's features (AppName) on its servers
// (ServerName; "All Servers" or empty means all) from FromDate to ToDate, summed per sample time from the
// sampling service's UserDetailedLogTemp, drawn as a line chart and saved as a PNG beside the reports.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace AutoChartService
{
    /// <summary>
    /// Builds a stored report's chart in two steps. GetLicensesInUse reads the licence sums per
    /// feature and sample time from the database, and DrawChart turns them into an 800x420 bitmap.
    /// ChartServicecls runs both and, when asked, writes the bitmap as a PNG file.
    /// </summary>
    public class CallChartCls
    {
        /// <summary>
        /// Colours are given to the lines in the sorted order of the feature names and wrap around,
        /// so a seventh feature gets Blue again (index 6 % 6 = 0).
        /// </summary>
        private static readonly Color[] m_LineColors = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Brown };

        /// <summary>
        /// The chart is always queried and drawn, even when bSaveImage is false; the bitmap is then
        /// disposed and nothing is returned. FileMode.Create overwrites any existing image with the
        /// same name.
        /// </summary>
        public void ChartServicecls(FENROTORChartTool.DataObject objData, FENROTORChartTool.AutoChartScheduleInfo objSchedule, bool bSaveImage)
        {
            SortedDictionary<string, SortedDictionary<DateTime, double>> dicLines = GetLicensesInUse(objData);

            using (Bitmap bmpChart = DrawChart(objData, dicLines))
            {
                if (bSaveImage)
                {
                    string strImageName = objSchedule.ImageName;
                    if (string.IsNullOrEmpty(strImageName))
                    {
                        // When ImageName is empty, the image is named after the report file, so
                        // "Weekly.xml" gives "Weekly.png".
                        strImageName = System.IO.Path.GetFileNameWithoutExtension(objSchedule.CurrentFileName) + ".png";
                    }
                    // This is the same base folder that CGlobalLogging writes its Logs folder
                    // into. It is not created here, so the FileStream throws
                    // DirectoryNotFoundException if the folder is missing.
                    string strDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service";
                    // a stream, so that Mono maps the Windows path (libgdiplus would take the name as it is)
                    using (System.IO.FileStream fsImage = new System.IO.FileStream(strDirectory + "\\" + strImageName, System.IO.FileMode.Create))
                    {
                        bmpChart.Save(fsImage, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a comma list into quoted SQL literals for an IN clause. Entries are trimmed, blank
        /// entries are dropped and single quotes are doubled, so "a, ,b'c" gives "'a','b''c'". A
        /// list with only blanks gives an empty string.
        /// </summary>
        private static string ToInList(string strNames)
        {
            List<string> lstNames = new List<string>();
            foreach (string strName in strNames.Split(','))
            {
                if (strName.Trim() != string.Empty)
                {
                    lstNames.Add("'" + strName.Trim().Replace("'", "''") + "'");
                }
            }
            return string.Join(",", lstNames.ToArray());
        }

        private SortedDictionary<string, SortedDictionary<DateTime, double>> GetLicensesInUse(FENROTORChartTool.DataObject objData)
        {
            SortedDictionary<string, SortedDictionary<DateTime, double>> dicLines = new SortedDictionary<string, SortedDictionary<DateTime, double>>();
            string strApps = ToInList(objData.AppName ?? string.Empty);
            // With no feature names the query is skipped and the dictionary stays empty, so the
            // chart shows only its axes and title.
            if (strApps == string.Empty)
            {
                return dicLines;
            }
            // The joins turn the stored ids into feature and server names. FromDate is inclusive
            // and ToDate is exclusive. Grouping by feature and time sums the licences of every
            // matching server into one value, so each feature becomes a single line.
            string strQuery = "select tblAppName.AppName, UserDetailedLogTemp.DateField, sum(UserDetailedLogTemp.Licenses) as Licenses "
                + "from UserDetailedLogTemp inner join tblAppName on tblAppName.AppID = UserDetailedLogTemp.AppName "
                + "inner join tblServerNames on tblServerNames.ServerID = UserDetailedLogTemp.ServerName "
                + "where UserDetailedLogTemp.DateField >= '" + objData.FromDate.ToString("yyyy-MM-dd HH:mm:ss") + "' "
                + "and UserDetailedLogTemp.DateField < '" + objData.ToDate.ToString("yyyy-MM-dd HH:mm:ss") + "' "
                + "and tblAppName.AppName in (" + strApps + ") ";
            string strServers = objData.ServerName ?? string.Empty;
            // The server filter is left out only when the trimmed text is empty or exactly "All
            // Servers". A list such as "All Servers,S1" is filtered on both names.
            if (strServers.Trim() != string.Empty && strServers.Trim() != "All Servers")
            {
                strQuery += "and tblServerNames.ServerName in (" + ToInList(strServers) + ") ";
            }
            strQuery += "group by tblAppName.AppName, UserDetailedLogTemp.DateField";

            // CreateDatabase with no name uses the default database set in the Enterprise Library
            // configuration.
            Database oD = DatabaseFactory.CreateDatabase();
            DbCommand oCmd = oD.GetSqlStringCommand(strQuery);
            using (IDataReader oDataReader = oD.ExecuteReader(oCmd))
            {
                while (oDataReader.Read())
                {
                    string strApp = oDataReader["AppName"].ToString().Trim();
                    // A feature gets its own line only when a row for it is read, so every line
                    // drawn later has at least one point.
                    if (!dicLines.ContainsKey(strApp))
                    {
                        dicLines.Add(strApp, new SortedDictionary<DateTime, double>());
                    }
                    // The inner SortedDictionary keeps each line's points in time order, which
                    // DrawLines relies on. If two trimmed names collide, the later row for the
                    // same time overwrites the earlier one.
                    dicLines[strApp][Convert.ToDateTime(oDataReader["DateField"])] = Convert.ToDouble(oDataReader["Licenses"]);
                }
            }
            return dicLines;
        }

        /// <summary>
        /// The plot area leaves a 60-pixel left margin for the Y labels and 50 pixels under the
        /// plot for the X labels. The caller owns the returned bitmap and disposes it.
        /// </summary>
        private Bitmap DrawChart(FENROTORChartTool.DataObject objData, SortedDictionary<string, SortedDictionary<DateTime, double>> dicLines)
        {
            Rectangle rcPlot = new Rectangle(60, 40, 700, 330);
            Bitmap bmpChart = new Bitmap(800, 420);
            double dMax = 0;
            foreach (SortedDictionary<DateTime, double> dicLine in dicLines.Values)
            {
                foreach (double dValue in dicLine.Values)
                {
                    dMax = Math.Max(dMax, dValue);
                }
            }
            // The top of the scale is the highest value rounded up to a multiple of 5, and never
            // less than 5. A maximum of 23 gives 25 with ticks 0, 5, …, 25; no data gives 5 with
            // ticks 0 to 5. Either way every tick label is a whole number.
            dMax = Math.Max(5, Math.Ceiling(dMax / 5) * 5);
            // The span is at least one second, so the X mapping never divides by zero when ToDate
            // is not after FromDate.
            double dSpan = Math.Max(1, (objData.ToDate - objData.FromDate).TotalSeconds);

            using (Graphics g = Graphics.FromImage(bmpChart))
            using (Font fntText = new Font(FontFamily.GenericSansSerif, 8))
            using (Pen penX = new Pen(objData.strXAxisColor, 2))
            using (Pen penY = new Pen(objData.strYAxisColor, 2))
            using (SolidBrush brX = new SolidBrush(objData.strXAxisColor))
            using (SolidBrush brY = new SolidBrush(objData.strYAxisColor))
            {
                g.Clear(Color.White);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.DrawString(objData.AppName + "  " + objData.FromDate.ToString("yyyy-MM-dd HH:mm") + " - " + objData.ToDate.ToString("yyyy-MM-dd HH:mm"), fntText, Brushes.Black, rcPlot.Left, 10);

                // Y axis: licences in use, 0 to the highest value rounded up to a multiple of 5
                g.DrawLine(penY, rcPlot.Left, rcPlot.Top, rcPlot.Left, rcPlot.Bottom);
                for (int i = 0; i <= 5; i++)
                {
                    // This runs from the bottom up. With Bottom 370 and Height 330, i = 1 gives y
                    // = 304. Each label is raised 6 pixels so it is centred on its tick.
                    float fY = rcPlot.Bottom - rcPlot.Height * i / 5f;
                    g.DrawLine(penY, rcPlot.Left - 4, fY, rcPlot.Left, fY);
                    g.DrawString((dMax * i / 5).ToString(), fntText, brY, 5, fY - 6);
                }
                // X axis: time from FromDate to ToDate
                g.DrawLine(penX, rcPlot.Left, rcPlot.Bottom, rcPlot.Right, rcPlot.Bottom);
                for (int i = 0; i <= 4; i++)
                {
                    float fX = rcPlot.Left + rcPlot.Width * i / 4f;
                    g.DrawLine(penX, fX, rcPlot.Bottom, fX, rcPlot.Bottom + 4);
                    // Each of the five X labels is FromDate plus a quarter step of the span, so a
                    // one-day span is labelled every 6 hours.
                    g.DrawString(objData.FromDate.AddSeconds(dSpan * i / 4).ToString("MM-dd HH:mm"), fntText, brX, fX - 30, rcPlot.Bottom + 8);
                }

                int iLine = 0;
                foreach (KeyValuePair<string, SortedDictionary<DateTime, double>> kvLine in dicLines)
                {
                    List<PointF> lstPoints = new List<PointF>();
                    foreach (KeyValuePair<DateTime, double> kvPoint in kvLine.Value)
                    {
                        // Time maps to x and licences map to y. A sample halfway through the span
                        // lands at x = 60 + 350 = 410. A value of 10 with a top of 25 lands at y =
                        // 370 - 132 = 238.
                        lstPoints.Add(new PointF((float)(rcPlot.Left + rcPlot.Width * (kvPoint.Key - objData.FromDate).TotalSeconds / dSpan),
                            (float)(rcPlot.Bottom - rcPlot.Height * kvPoint.Value / dMax)));
                    }
                    using (Pen penLine = new Pen(m_LineColors[iLine % m_LineColors.Length], 2))
                    using (SolidBrush brLine = new SolidBrush(penLine.Color))
                    {
                        // DrawLines needs at least two points, so a lone sample is drawn as a
                        // small 2x2 square instead.
                        if (lstPoints.Count > 1)
                        {
                            g.DrawLines(penLine, lstPoints.ToArray());
                        }
                        else
                        {
                            g.DrawRectangle(penLine, lstPoints[0].X - 1, lstPoints[0].Y - 1, 2, 2);
                        }
                        // The legend lists the feature names 14 pixels apart from the top right of
                        // the plot, each in its line's colour.
                        g.DrawString(kvLine.Key, fntText, brLine, rcPlot.Right - 120, rcPlot.Top + 14 * iLine);
                    }
                    iLine++;
                }
            }
            return bmpChart;
        }
    }
}
