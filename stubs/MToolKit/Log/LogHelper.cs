// Stand-in for the maker's MToolkit.Log library: one log file per application, thread-safe, never throws.
using System;
using System.IO;

namespace MToolkit.Log
{
    public class LogParamModel
    {
        public string AppName { get; set; }
        public bool IsLogEnabled { get; set; }
    }

    public static class LogHelper
    {
        private static readonly object sync = new object();
        private static LogParamModel param = new LogParamModel { AppName = "MToolKit", IsLogEnabled = true };

        public static void LogHelperInit(LogParamModel logParam)
        {
            if (logParam != null) param = logParam;
        }

        public static void LogInfo(string message) { Write("INFO", message); }

        public static void LogError(string message) { Write("ERROR", message); }

        public static void LogError(Exception ex) { Write("ERROR", ex == null ? "" : ex.ToString()); }

        private static void Write(string level, string message)
        {
            if (!param.IsLogEnabled) return;
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                string file = Path.Combine(dir, (param.AppName ?? "MToolKit") + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                lock (sync)
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(file, DateTime.Now.ToString("HH:mm:ss.fff") + " [" + level + "] " + message + Environment.NewLine);
                }
            }
            catch
            {
                // A log that cannot be written must never break the caller.
            }
        }
    }
}
