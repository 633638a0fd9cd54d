/*
 * Tests ServiceManager and frmServiceManagement against the sc.exe under stubs/bin, which is
 * prepended to PATH, with its services kept in a fresh SC_HOME for each test. Tests get their own
 * copies of the built Reader service on free ports through CopyService, or files under
 * AppConstants.Service.FolderService through Owned. Each such path is recorded in temp. Dispose
 * uninstalls every service left in SC_HOME, then deletes those paths. Form tests call private
 * handlers and read private fields by reflection, pumping Windows messages where the form's timers
 * do the work. The last theory checks how sc output becomes states.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using TALVIRIX.DesktopApp.Configs;
using TALVIRIX.DesktopApp.Views;
using TALVIRIX.Reader.InstallManager;
using Xunit;

namespace TALVIRIX.DesktopApp.Tests
{
    /// <summary>
    /// ServiceManager and frmServiceManagement against stubs/bin/sc.exe (put on PATH, its services kept
    /// in a temporary SC_HOME), running copies of the Reader service stand-in. The form's own folder is
    /// AppConstants.Service.FolderService, beside the test host's folder.
    /// </summary>
    [Collection("ReaderService")]
    public class ServiceManagerTests : IDisposable
    {
        /// <summary>
        /// Serves both as the registered service name and as the exe file name inside each copy.
        /// </summary>
        const string Name = "KSP3.Reader.Hosting";
        static readonly string Root = FindRoot();
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own empty SC_HOME.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "sc-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Paths deleted by Dispose in list order; Owned puts files in front of folders.
        /// </summary>
        readonly List<string> temp = new List<string>();

        /// <summary>
        /// The fixture is not used here. Taking it places these tests in the shared collection, so
        /// they do not run in parallel with the other service tests.
        /// </summary>
        public ServiceManagerTests(ReaderServiceFixture fixture)
        {
            var bin = Path.Combine(Root, "stubs", "bin");
            // The process environment outlives each test instance, so the folder is prepended only
            // once. ':' is used as the PATH separator.
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(bin)) Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            // ServiceManager's sc calls then see only this test's services.
            Environment.SetEnvironmentVariable("SC_HOME", home);
            temp.Add(home);
        }

        public void Dispose()
        {
            // Each subfolder of SC_HOME is taken as a registered service name and uninstalled
            // before the copied folders are deleted.
            if (Directory.Exists(home)) foreach (var dir in Directory.GetDirectories(home)) new ServiceManager(Path.GetFileName(dir)).Uninstall();
            // Each recorded path is deleted as a folder if it is one, otherwise as a file if it
            // exists. Missing paths are skipped.
            foreach (var path in temp) if (Directory.Exists(path)) Directory.Delete(path, true); else if (File.Exists(path)) File.Delete(path);
        }

        static string FindRoot()
        {
            // Walks up from the test bin folder to the folder that has stubs/bin/sc.exe; it is
            // computed once for the class.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "bin", "sc.exe"))) dir = dir.Parent;
            return dir.FullName;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A copy of the Reader service stand-in on a free port; returns its exe.</summary>
        string CopyService(out int port)
        {
            // Each copy gets its own svc- folder, recorded for deletion. port is its HTTP port, a
            // second free port goes to the notifier, and no fetch interval is written.
            var folder = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
            temp.Add(folder);
            Directory.CreateDirectory(Path.Combine(folder, "Configs"));
            foreach (var file in Directory.GetFiles(Path.Combine(Root, "build", "ServiceLastestVersion"))) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            port = FreePort();
            File.WriteAllText(Path.Combine(folder, "Configs", "ServiceConfig.json"), $"{{\"PortWCF\":{port},\"PortServerNotifier\":{FreePort()}}}");
            return Path.Combine(folder, Name + ".exe");
        }

        static bool Answers(int port)
        {
            // True only when /config/get answers with a body containing "Version". A refused
            // connection raises WebException and gives false.
            try { using (var client = new WebClient()) return client.UploadString($"http://127.0.0.1:{port}/config/get", "{}").Contains("Version"); }
            catch (WebException) { return false; }
        }

        /// <summary>
        /// Invokes an instance method by name, public or private. Event handlers are called with
        /// the form as sender and EventArgs.Empty.
        /// </summary>
        static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

        /// <summary>
        /// Reads a private instance field, such as a designer control or _lastPositionFile, cast to
        /// T.
        /// </summary>
        static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        static void Pump(int milliseconds)
        {
            // Processes Windows messages every 20 ms for the given time, so the form's timers can
            // fire on this thread.
            for (var end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
        }

        /// <summary>Creates path's folder; the file, and the service folder if it was missing, go at the end.</summary>
        string Owned(string path)
        {
            // If the service folder is missing it will be created below, so it is queued for
            // deletion after everything in front of it.
            if (!Directory.Exists(AppConstants.Service.FolderService)) temp.Add(AppConstants.Service.FolderService);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file goes to the front of the list so it is deleted before its folders.
            temp.Insert(0, path);
            return path;
        }

        [Fact]
        public void ServiceManager_InstallsStartsStopsAndUninstalls()
        {
            var exe = CopyService(out var port);
            var manager = new ServiceManager(Name);
            // Install, Start and Stop return sc's raw state such as STOPPED or RUNNING. GetStatus
            // maps the state to Stop, Running or NotRegister.
            Assert.Equal(eState.NotRegister, manager.GetStatus());
            Assert.Equal(eState.STOPPED, manager.Install(exe, port));
            Assert.Equal(eState.Stop, manager.GetStatus());
            Assert.Equal(eState.RUNNING, manager.Start());
            // The service really listens while running and stops answering after Stop.
            Assert.True(Answers(port));
            Assert.Equal(eState.Running, manager.GetStatus());
            Assert.Equal(eState.STOPPED, manager.Stop());
            Assert.False(Answers(port));
            Assert.Equal(eState.NotRegister, manager.Uninstall());
        }

        [Fact]
        public void CheckForUpdate_UnpacksOverTheServiceFolderAndStartsItAgain()
        {
            var exe = CopyService(out var port);
            var manager = new ServiceManager(Name);
            manager.Install(exe, port);
            manager.Start();
            // The update package is a zip with one entry, Configs/UPDATED.txt holding "2", and it
            // is passed as a file URI.
            var package = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            temp.Add(package);
            using (var zip = new ZipArchive(File.Create(package), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("Configs/UPDATED.txt").Open())) writer.Write("2");
            var logs = new List<string>();

            // A null result means success. The entry is unpacked over the exe's folder, the log
            // mentions STOPPED, and the service answers again afterwards.
            Assert.Null(manager.CheckForUpdateAsync(exe, new Uri(package).AbsoluteUri, logs.Add).Result);
            Assert.Equal("2", File.ReadAllText(Path.Combine(Path.GetDirectoryName(exe), "Configs", "UPDATED.txt")));
            Assert.Contains(logs, l => l.Contains("STOPPED"));
            Assert.True(Answers(port));

            // A missing package returns an error message that also appears in the log, and the
            // service is still RUNNING.
            var error = manager.CheckForUpdateAsync(exe, new Uri(package + ".missing").AbsoluteUri, logs.Add).Result;
            Assert.Contains(error, logs);
            Assert.Equal(eState.RUNNING, manager.Query());
        }

        [Fact]
        public void Form_ShowsEachStateInItsColour()
        {
            // Registers a stopped copy first, so the form's Load finds it in the STOPPED state.
            new ServiceManager(Name).Install(CopyService(out _), 0);
            using (var form = new frmServiceManagement())
            {
                var label = Field<Label>(form, "tLabel_status");
                void Check(string action, string state, Color colour)
                {
                    // Invokes the named handler, then checks that the label reads "name : STATE"
                    // and has the expected background colour compared as ARGB.
                    Call(form, action, form, EventArgs.Empty);
                    Assert.Equal(Name + " : " + state, label.Text);
                    Assert.Equal(colour.ToArgb(), label.BackColor.ToArgb());
                }
                Check("frmServiceManagement_Load", "STOPPED", Color.FromArgb(68, 68, 69));
                Check("button_start_Click", "RUNNING", Color.FromArgb(0, 125, 2));
                Check("button_refreshStatus_Click", "RUNNING", Color.FromArgb(0, 125, 2));
                Check("button_stop_Click", "STOPPED", Color.FromArgb(68, 68, 69));
                Check("button_uninstall_Click", "NOTREGISTER", Color.FromArgb(173, 171, 186));
            }
        }

        [Fact]
        public void Form_Install_WritesTheAppPortAndKeepsOtherSettings()
        {
            // Creates the service's Configs folder and queues this config file for deletion.
            var file = Owned(Path.Combine(AppConstants.Service.FolderService, "Configs", "ServiceConfig.json"));
            // A preset file with a different PortWCF and an extra setting, to check that install
            // rewrites only the port.
            File.WriteAllText(file, "{\"PortWCF\":1,\"FetchIntervalSeconds\":7}");
            using (var form = new frmServiceManagement())
            {
                Call(form, "frmServiceManagement_Load", form, EventArgs.Empty);
                Call(form, "button_install_Click", form, EventArgs.Empty);
                Assert.Equal(Name + " : STOPPED", Field<Label>(form, "tLabel_status").Text);
            }
            var config = JObject.Parse(File.ReadAllText(file));
            // PortWCF now equals the app's configured value, while FetchIntervalSeconds survives
            // unchanged.
            Assert.Equal(ApplicationConfig.GetApplicationConfig().PortWCF, (int)config["PortWCF"]);
            Assert.Equal(7, (int)config["FetchIntervalSeconds"]);

            // a first install, when the service folder has no Configs folder yet
            Directory.Delete(Path.GetDirectoryName(file), true);
            // Without the Configs folder or a registration, the install below runs as a first
            // install.
            new ServiceManager(Name).Uninstall();
            // The list that FormThread.Run returns must be empty. The install must finish without
            // one even when Configs is missing.
            var messages = FormThread.Run(async _ =>
            {
                using (var form = new frmServiceManagement())
                {
                    Call(form, "frmServiceManagement_Load", form, EventArgs.Empty);
                    Call(form, "button_install_Click", form, EventArgs.Empty);
                    Assert.Equal(Name + " : STOPPED", Field<Label>(form, "tLabel_status").Text);
                }
            });
            Assert.Empty(messages);
            // The config file is created again and holds the app's PortWCF.
            Assert.Equal(ApplicationConfig.GetApplicationConfig().PortWCF, (int)JObject.Parse(File.ReadAllText(file))["PortWCF"]);
        }

        [Fact]
        public void Form_ReadLogs_FollowsTheDatedLogFromWhereItStopped()
        {
            // Today's log path, with its folder created and the file queued for deletion.
            var log = Owned(AppConstants.Service.FileLogService(DateTime.Today));
            File.WriteAllText(log, "one\n");
            FormThread.Run(async _ =>
            {
                using (var form = new frmServiceManagement())
                {
                    var box = Field<RichTextBox>(form, "richTextBox_logs");
                    Call(form, "button_readLogs_Click", form, EventArgs.Empty);
                    // Reading happens on the form's timer, so messages are pumped until the text
                    // appears.
                    Pump(1500);
                    Assert.Equal("one\n", box.Text);
                    // the service keeps its log open for writing
                    using (var writer = new StreamWriter(new FileStream(log, FileMode.Append, FileAccess.Write, FileShare.Read)) { AutoFlush = true })
                    {
                        // Text appended while another stream holds the file open for writing must
                        // still be read, continuing from where the last read stopped.
                        writer.Write("two\n");
                        Pump(1200);
                        Assert.Equal("one\ntwo\n", box.Text);
                    }
                    // Clears the box. Following continues, so only text appended afterwards,
                    // "three\n", is shown.
                    Call(form, "button6_Click", form, EventArgs.Empty);
                    File.AppendAllText(log, "three\n");
                    Pump(1200);
                    Assert.Equal("three\n", box.Text);
                    // A second click on read leaves _lastPositionFile at 0.
                    Call(form, "button_readLogs_Click", form, EventArgs.Empty);
                    Assert.Equal(0L, Field<long>(form, "_lastPositionFile"));

                    // the day's log is not there yet: following stops and says so
                    File.Delete(log);
                    // With the day's file gone, the timer ends disabled and the box reports "Not
                    // found file log".
                    Call(form, "button_readLogs_Click", form, EventArgs.Empty);
                    Pump(1500);
                    Assert.False(Field<System.Windows.Forms.Timer>(form, "timer1").Enabled);
                    Assert.Contains("Not found file log", box.Text);
                }
            });
        }

        [Fact]
        public void Form_DatePicker_ReadsThatDaysLogFromItsStart()
        {
            // A fixed past day, so its log file name differs from today's.
            var day = new DateTime(2001, 2, 3);
            File.WriteAllText(Owned(AppConstants.Service.FileLogService(day)), "old day\n");
            using (var form = new frmServiceManagement())
            {
                var box = Field<RichTextBox>(form, "richTextBox_logs");
                box.AppendText("other day\n");
                // Stale text and a non-zero read position show that picking a date starts that
                // day's log from its beginning.
                form.GetType().GetField("_lastPositionFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, 5L);
                // Setting Value raises the picker's change handling. After pumping, the box holds
                // only that day's file.
                Field<DateTimePicker>(form, "dateTimePicker_dateToReadLog").Value = day;
                Pump(500);
                Assert.Equal("old day\n", box.Text);
            }
        }

        [Theory]
        [InlineData(0, "SERVICE_NAME: S\n        STATE              : 4  RUNNING\n", eState.RUNNING, eState.Running)]
        [InlineData(0, "        STATE              : 1  STOPPED\n", eState.STOPPED, eState.Stop)]
        [InlineData(0, "        STATE              : 2  START_PENDING\n", eState.START_PENDING, eState.StartPending)]
        [InlineData(0, "        STATE              : 3  STOP_PENDING\n", eState.STOP_PENDING, eState.StopPending)]
        [InlineData(0, "        STATE              : 7  PAUSED\n", eState.PAUSED, eState.Waiting)]
        [InlineData(1060, "[SC] EnumQueryServicesStatus:OpenService FAILED 1060:\n\nThe specified service does not exist as an installed service.\n", eState.NotRegister, eState.NotRegister)]
        [InlineData(36, "The specified service does not exist as an installed service.", eState.NotRegister, eState.NotRegister)]
        [InlineData(0, "[SC] no state line", eState.UNKNOWN, eState.Error)]
        public void ParseState_ReadsTheStateLineAndTheNotInstalledAnswer(int code, string output, eState state, eState status)
        {
            // ParseState reads sc's exit code and output. The number after "STATE :" picks the
            // state, so "4  RUNNING" gives RUNNING. Exit code 1060, or the "does not exist" text
            // with any code, gives NotRegister, and output with no state line gives UNKNOWN.
            // ToStatus then maps that state to the form-level status, for example PAUSED to
            // Waiting and UNKNOWN to Error.
            Assert.Equal(state, ServiceManager.ParseState(code, output));
            Assert.Equal(status, ServiceManager.ToStatus(state));
        }
    }
}
