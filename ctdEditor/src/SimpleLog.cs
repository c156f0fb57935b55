/*
 * Appends timestamped messages to a log file in the application's base directory and writes
 * entries to the Windows event log. Every failure is swallowed, so a logging call never throws and
 * never reports that it failed.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace Bravenia.UI.Base
{
    class SimpleLog
    {
        /// <summary>
        /// Builds the path once, when the type is first used, so a process that runs past midnight
        /// keeps writing to the earlier day's file. Month and day are not zero-padded; for example,
        /// month 3 and day 5 give "Log_3_5_" followed by the year.
        /// </summary>
        private static string s_tmpLog = AppDomain.CurrentDomain.BaseDirectory + "\\Log_"
                                            + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year + ".log";

        /// <summary>
        /// Reads the clock on each call and is not used by WriteToLog.
        /// </summary>
        public static string GenerateDefaultLogFileName(string BaseFileName)
        {
            return AppDomain.CurrentDomain.BaseDirectory + "\\"
                                            + BaseFileName + "_"
                                            + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year + ".log";
        }
        public static void WriteToLog(string Message)
        {
            try
            {
                // Opens and closes the file on every call, which creates it if missing; each entry
                // is the time, a tab, the message and two blank lines.
                using (StreamWriter sw = File.AppendText(s_tmpLog))
                {
                    sw.WriteLine(DateTime.Now + "\t" + Message);
                    sw.WriteLine();
                    sw.WriteLine();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void WriteToEventLog(string Source, string Message, EventLogEntryType EntryType)
        {
            try
            {
                // Creating an event source usually needs administrative rights; if it fails, the
                // catch drops the entry silently.
                if (!EventLog.SourceExists(Source))
                {
                    EventLog.CreateEventSource(Source, "Application");
                }

                EventLog.WriteEntry(Source, Message, EntryType);
            }
            catch (Exception)
            {
            }
        }
    }
}
