using System;
using System.IO;

namespace ClassHelper
{
    /// <summary>
    /// Writes dated log files (logs/yyyy-MM-dd.log) under the working directory.
    /// </summary>
    public static class LogHelper
    {
        public const string FolderLogs = "logs";
        private static readonly object _lock = new object();

        public static void Log(Exception ex)
        {
            Log(ex?.ToString());
        }

        public static void Log(string message)
        {
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(FolderLogs);
                    var file = Path.Combine(FolderLogs, string.Format("{0:yyyy-MM-dd}.log", DateTime.Now));
                    File.AppendAllText(file, string.Format("{0:HH:mm:ss.fff} {1}{2}", DateTime.Now, message, Environment.NewLine));
                }
            }
            catch (Exception)
            {
            }
        }

        public static void LogDebugOnly(string message)
        {
#if DEBUG
            Log(message);
#endif
        }
    }
}
