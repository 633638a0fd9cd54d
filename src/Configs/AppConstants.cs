/*
 * Builds the paths of the service executable, its folder and its daily log files. They are
 * resolved from the folder one level above the one that holds the running desktop executable.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.Configs
{
    public class AppConstants
    {
        public class Service
        {
            /// <summary>
            /// Recomputed on every read, so the service folder sits beside the app's folder rather
            /// than inside it.
            /// </summary>
            public static string FolderService { get => Path.Combine(Directory.GetParent(Path.GetDirectoryName(Application.ExecutablePath)).FullName, "ServiceLastestVersion"); }
            public static string PathFileService { get => Path.Combine(FolderService, "KSP3.Reader.Hosting.exe"); }
            public static string FolderLogService { get => Path.Combine(FolderService, "logs"); }

            /// <summary>
            /// Gives one log file per calendar day, named in yyyy-MM-dd form; the time part of the
            /// argument is ignored.
            /// </summary>
            public static string FileLogService(DateTime date) => Path.Combine(FolderLogService, string.Format("{0:yyyy-MM-dd}.log", date));
        }
    }
}
