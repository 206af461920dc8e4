using System;
using System.IO;

namespace SFTPServer
{
    /// <summary>
    /// Appends time-stamped lines to the error log named by the ErrorLogFile parameter and to step
    /// logs. It creates no GlobalFunctions or DatabaseConnection, since both create an ErrorLogger.
    /// </summary>
    class ErrorLogger
    {
        // One lock for every log file, so lines written from several threads never interleave.
        private static object lockLogFile = new object();

        EnvironmentParameters ep = new EnvironmentParameters();

        public void WriteError(string text)
        {
            writeLine(ep.getParameter("ErrorLogFile"), text);
        }

        public void WriteStepLog(string StepLogFile, string text, bool WriteToLog)
        {
            if (WriteToLog)
            {
                writeLine(StepLogFile, text);
            }
        }

        private void writeLine(string logFile, string text)
        {
            lock (lockLogFile)
            {
                File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
            }
        }
    }
}
