using System;
using System.Globalization;
using System.IO;
using eLogoBanking.Common.Models.Enums;

namespace eLogoBanking.Common
{
    /// <summary>
    /// Appends dated lines to a daily file in the temp folder. A line is written when its
    /// status is at or below the log level (1 = errors only, 3 = everything).
    /// </summary>
    public class Log
    {
        private static readonly object _sync = new object();
        private readonly int _logLevel;

        public Log(int logLevel)
        {
            _logLevel = logLevel;
        }

        private static string FilePath
        {
            get { return Path.Combine(Path.GetTempPath(), "eLogoBanking_" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log"); }
        }

        public void Write(string message, LogStatus status, string source)
        {
            if ((int)status > _logLevel)
            {
                return;
            }
            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}{4}",
                DateTime.Now, status, source, message, Environment.NewLine);
            try
            {
                lock (_sync)
                {
                    File.AppendAllText(FilePath, line);
                }
            }
            catch (Exception)
            {
                // logging must never break the caller
            }
        }
    }
}
