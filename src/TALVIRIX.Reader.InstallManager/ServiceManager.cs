using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace TALVIRIX.Reader.InstallManager
{
    /// <summary>
    /// Manages one Windows service through the service control tool sc.exe (found on PATH).
    /// </summary>
    public class ServiceManager : IManager
    {
        /// <summary>sc.exe's exit code for "The specified service does not exist as an installed service."</summary>
        public const int ServiceDoesNotExist = 1060;
        /// <summary>How long Start and Stop wait for a pending state to end.</summary>
        static readonly TimeSpan PendingTimeout = TimeSpan.FromSeconds(30);

        public string NameService { get; }

        public ServiceManager(string serviceName)
        {
            NameService = serviceName;
        }

        /// <summary>
        /// Runs sc.exe with the arguments and returns its code and output; a code other than 0 and
        /// those in <paramref name="accepted"/> throws with sc's message.
        /// </summary>
        static (int code, string output) Sc(string arguments, params int[] accepted)
        {
            var info = new ProcessStartInfo("sc.exe", arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                // sc prints "FAILED 1060:"; its whole code is read there, as an exit status may be cut to a byte.
                var failed = Regex.Match(output, @"FAILED (\d+)");
                var code = failed.Success ? int.Parse(failed.Groups[1].Value) : process.ExitCode;
                if (code != 0 && !accepted.Contains(code))
                    throw new InvalidOperationException($"sc {arguments}: {output.Trim()}");
                return (code, output);
            }
        }

        /// <summary>
        /// The STATE name sc query prints ("STATE : 4  RUNNING" gives RUNNING), NotRegister when the
        /// service does not exist, UNKNOWN when no state can be read.
        /// </summary>
        public eState Query()
        {
            var (code, output) = Sc($"query \"{NameService}\"", ServiceDoesNotExist);
            return ParseState(code, output);
        }

        public static eState ParseState(int code, string output)
        {
            if (code == ServiceDoesNotExist || output.Contains("does not exist")) return eState.NotRegister;
            var match = Regex.Match(output, @"STATE\s*:\s*\d+\s+([A-Z_]+)");
            return match.Success && Enum.TryParse(match.Groups[1].Value, out eState state) && state >= eState.RUNNING ? state : eState.UNKNOWN;
        }

        /// <summary>The state in the terms frmMain.WakeUpService switches on.</summary>
        public eState GetStatus() => ToStatus(Query());

        /// <summary>An sc STATE name (or NotRegister) in the terms frmMain.WakeUpService switches on.</summary>
        public static eState ToStatus(eState scState)
        {
            switch (scState)
            {
                case eState.RUNNING: return eState.Running;
                case eState.STOPPED: return eState.Stop;
                case eState.PAUSED: return eState.Waiting;
                case eState.START_PENDING: case eState.CONTINUE_PENDING: case eState.STARTING: return eState.StartPending;
                case eState.STOP_PENDING: case eState.PAUSE_PENDING: return eState.StopPending;
                case eState.NotRegister: return eState.NotRegister;
                default: return eState.Error;
            }
        }

        /// <summary>Starts the service (1056: already running) and waits while it is pending.</summary>
        public eState Start()
        {
            Sc($"start \"{NameService}\"", 1056, ServiceDoesNotExist);
            return WaitWhile(eState.START_PENDING, eState.STARTING, eState.CONTINUE_PENDING);
        }

        /// <summary>Stops the service (1062: not started) and waits while it is pending.</summary>
        public eState Stop()
        {
            Sc($"stop \"{NameService}\"", 1062, ServiceDoesNotExist);
            return WaitWhile(eState.STOP_PENDING);
        }

        eState WaitWhile(params eState[] pending)
        {
            var timeout = DateTime.Now + PendingTimeout;
            var state = Query();
            while (pending.Contains(state) && DateTime.Now < timeout)
            {
                Thread.Sleep(250);
                state = Query();
            }
            return state;
        }

        /// <summary>
        /// Registers the executable at path as an automatic service (1073: already registered).
        /// The port it listens on travels in its Configs/ServiceConfig.json, which the caller writes.
        /// </summary>
        public eState Install(string path, int port)
        {
            Sc($"create \"{NameService}\" binPath= \"{Path.GetFullPath(path)}\" start= auto", 1073);
            return Query();
        }

        /// <summary>Stops the service, then deletes it.</summary>
        public eState Uninstall()
        {
            Stop();
            Sc($"delete \"{NameService}\"", ServiceDoesNotExist);
            return Query();
        }

        /// <summary>
        /// Downloads the zip at url (http or file), stops the service, unpacks the zip over the
        /// service's folder (the folder of path) and starts the service again, telling each step to
        /// log. Returns the error text, or null when the service runs again.
        /// </summary>
        public async Task<string> CheckForUpdateAsync(string path, string url, Action<string> log)
        {
            try
            {
                var folder = Path.GetDirectoryName(Path.GetFullPath(path));
                var package = Path.Combine(Path.GetTempPath(), NameService + "-update.zip");
                log($"Download {url}");
                using (var client = new WebClient()) await client.DownloadFileTaskAsync(new Uri(url), package);
                log($"Downloaded {new FileInfo(package).Length} bytes. Stop {NameService}");
                log($"{NameService}: {await Task.Run(() => Stop())}");
                var count = await Task.Run(() =>
                {
                    using (var archive = ZipFile.OpenRead(package))
                    {
                        foreach (var entry in archive.Entries)
                        {
                            var target = Path.Combine(folder, entry.FullName);
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            if (entry.Name != "") entry.ExtractToFile(target, true);
                        }
                        return archive.Entries.Count;
                    }
                });
                File.Delete(package);
                log($"Unpacked {count} entries to {folder}. Start {NameService}");
                var state = await Task.Run(() => Start());
                log($"{NameService}: {state}");
                return state == eState.RUNNING ? null : $"{NameService}: {state}";
            }
            catch (Exception ex)
            {
                log(ex.Message);
                return ex.Message;
            }
        }
    }
}
