/*
 * Both public methods go through WriteLine, which builds one stamped line and appends it to the
 * current day's file. A shared lock keeps calls from this process from opening the file at the
 * same time. Any failure, such as a locked file or a missing folder permission, is swallowed, so
 * logging never throws into the caller.
 */
using System;
using System.IO;

namespace PelbeRix
{
    //Writes the service's debug and error messages, one dated line a call, to a dated ServiceLog file in the Logs folder of TrackErrorLog
    public static class CGlobalLogging
    {
        private static readonly object oLock = new object();

        public static void Debug(string strFunctionName, string strMessage)
        {
            WriteLine("DEBUG", strFunctionName, strMessage);
        }

        public static void Error(string strFunctionName, string strMessage)
        {
            WriteLine("ERROR", strFunctionName, strMessage);
        }

        private static void WriteLine(string strLevel, string strFunctionName, string strMessage)
        {
            try
            {
                string sLogPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\JTB World\FENROTOR FlexReport Service\Logs";
                // The time is read once, so the file name and the line stamp agree even when a
                // call spans midnight.
                DateTime oNow = DateTime.Now;
                lock (oLock)
                {
                    Directory.CreateDirectory(sLogPath);
                    // Month and day are not zero-padded, so day 5 of month 3 gives a name ending
                    // "-3-5.txt". Opening with append set to true adds to the day's existing file.
                    using (StreamWriter writer = new StreamWriter(sLogPath + @"\ServiceLog_" + oNow.Year + "-" + oNow.Month + "-" + oNow.Day + ".txt", true))
                    {
                        writer.WriteLine(oNow.ToString("yyyy-MM-dd HH:mm:ss") + " " + strLevel + " " + strFunctionName + "==>" + strMessage);
                    }
                }
            }
            catch (Exception ex)
            { }
        }
    }
}
