// Stand-in for the AutoUpdater.NET library (namespace AutoUpdaterDotNET), which the package
// registry does not serve. Only the members frmMain calls: Start reads the update XML
// (<item><version>..</version><url>..</url></item>) at a file: or http URL, compares its version
// with the running app's and raises CheckForUpdateEvent; DownloadUpdate fetches the named file
// to a temp folder and starts it.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml.Linq;

namespace AutoUpdaterDotNET
{
    public enum Mode
    {
        Normal,
        Forced,
        ForcedDownload
    }

    public delegate void CheckForUpdateEventHandler(UpdateInfoEventArgs args);

    public class UpdateInfoEventArgs : EventArgs
    {
        public bool IsUpdateAvailable { get; set; }
        public string DownloadURL { get; set; }
        public string CurrentVersion { get; set; }
        public Version InstalledVersion { get; set; }
        public Exception Error { get; set; }
    }

    public static class AutoUpdater
    {
        // Kept as set by the caller; this stand-in has no dialogs of its own to apply them to.
        public static bool Mandatory { get; set; }
        public static Mode UpdateMode { get; set; }
        public static bool ReportErrors { get; set; }
        public static bool RunUpdateAsAdmin { get; set; }

        public static event CheckForUpdateEventHandler CheckForUpdateEvent;

        public static void Start(string appCast, Assembly myAssembly = null)
        {
            var args = new UpdateInfoEventArgs();
            try
            {
                args.InstalledVersion = (myAssembly ?? Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName().Version;
                string xml;
                using (var web = new WebClient())
                    xml = web.DownloadString(appCast);
                var item = XDocument.Parse(xml).Root;
                if (item.Name.LocalName != "item") item = item.Element("item");
                args.CurrentVersion = item.Element("version").Value.Trim();
                args.DownloadURL = new Uri(new Uri(appCast), item.Element("url").Value.Trim()).AbsoluteUri;
                args.IsUpdateAvailable = new Version(args.CurrentVersion) > args.InstalledVersion;
            }
            catch (Exception ex)
            {
                args.Error = ex;
            }
            CheckForUpdateEvent?.Invoke(args);
        }

        public static bool DownloadUpdate(UpdateInfoEventArgs args)
        {
            try
            {
                var uri = new Uri(args.DownloadURL);
                var folder = Path.Combine(Path.GetTempPath(), "AutoUpdater");
                Directory.CreateDirectory(folder);
                var file = Path.Combine(folder, Path.GetFileName(uri.LocalPath));
                using (var web = new WebClient())
                    web.DownloadFile(uri, file);
                // Mono 6 opens no document through the shell: hand what is not a program to the desktop's opener.
                if (Environment.OSVersion.Platform == PlatformID.Unix && !file.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    Process.Start("xdg-open", "\"" + file + "\"");
                else
                    Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
