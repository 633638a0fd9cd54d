/*
 * Starts one Reader service process that every test class in the "ReaderService" collection
 * shares, and points the app's configuration at it. The constructor climbs from the test bin
 * folder to the folder holding the built service. It copies the service into a fresh temporary
 * folder and writes its ServiceConfig.json with free loopback ports and a one-second fetch
 * interval. It then launches the service under mono and polls until the service answers. Only
 * after that does it write ApplicationConfig.json, so the ServiceCaller classes reach that port.
 * WaitForNextCycle lets tests wait for fresh data, and Dispose kills the process and deletes the
 * copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TALVIRIX.DesktopApp.ServiceCaller;
using Xunit;

namespace TALVIRIX.DesktopApp.Tests
{
    /// <summary>
    /// xUnit creates one ReaderServiceFixture for all classes tagged [Collection("ReaderService")]
    /// and does not run those classes in parallel, so they share a single service and port.
    /// </summary>
    [CollectionDefinition("ReaderService")]
    public class ReaderServiceCollection : ICollectionFixture<ReaderServiceFixture>
    {
    }

    /// <summary>
    /// Runs a copy of the Reader service stand-in (build/ServiceLastestVersion) on a free loopback port with a
    /// fetch cycle of one second, and points the app's Configs/ApplicationConfig.json of the test bin at it.
    /// </summary>
    public class ReaderServiceFixture : IDisposable
    {
        private readonly Process process;
        private readonly string folder;

        public int Port { get; }

        public ReaderServiceFixture()
        {
            // Walks up through parent folders until one holds build/ServiceLastestVersion with the
            // service exe. Past the filesystem root, root becomes null and the next line throws.
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (root != null && !File.Exists(Path.Combine(root.FullName, "build", "ServiceLastestVersion", "KSP3.Reader.Hosting.exe"))) root = root.Parent;
            if (root == null) throw new FileNotFoundException("build/ServiceLastestVersion/KSP3.Reader.Hosting.exe: build stubs/ReaderService first");
            var source = Path.Combine(root.FullName, "build", "ServiceLastestVersion");
            // A GUID-named folder for each run, so this copy's config and logs do not collide with
            // another run or with the build output.
            folder = Path.Combine(Path.GetTempPath(), "reader-service-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(source)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            // Port is the HTTP port that the app and the tests call. The notifier port is picked
            // separately, and only the service's own config records it.
            Port = FreePort();
            Directory.CreateDirectory(Path.Combine(folder, "Configs"));
            File.WriteAllText(Path.Combine(folder, "Configs", "ServiceConfig.json"),
                $"{{\"PortWCF\":{Port},\"PortServerNotifier\":{FreePort()},\"FetchIntervalSeconds\":1}}");

            // Standard output is not redirected, so nothing has to drain it while the service
            // runs.
            process = Process.Start(new ProcessStartInfo("mono", "KSP3.Reader.Hosting.exe")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = false,
            });
            // Blocks until /config/get succeeds. It throws if the process exits or after 150
            // failed tries.
            WaitUntilAnswering();

            // Written into the test host's own Configs folder, replacing whatever
            // ApplicationConfig.json was there.
            var configs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configs");
            Directory.CreateDirectory(configs);
            File.WriteAllText(Path.Combine(configs, "ApplicationConfig.json"),
                $"{{\"HostService\":\"http://127.0.0.1:{Port}\",\"UdpService\":\"127.0.0.1\"}}");
        }

        /// <summary>Blocks until the service has run a fetch cycle after this call (at most ~10 s).</summary>
        public void WaitForNextCycle()
        {
            // Records the service's latest fetch time, then polls every 100 ms for at most 100
            // polls (about 10 s). It returns as soon as that time changes, or silently when the
            // limit is reached.
            var before = MeasureDataCaller.GetInfoTimeFetchDataInService().LatestFetchDataInService;
            for (int i = 0; i < 100 && MeasureDataCaller.GetInfoTimeFetchDataInService().LatestFetchDataInService == before; i++) Thread.Sleep(100);
        }

        private static int FreePort()
        {
            // Port 0 makes the OS pick any free loopback port. The listener is stopped at once so
            // the number can be handed to the service.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void WaitUntilAnswering()
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
            {
                // Up to 150 attempts 200 ms apart, each with a 2 s HTTP timeout, so the
                // TimeoutException comes after at least 30 s.
                for (int i = 0; i < 150; i++)
                {
                    // An exited process will never answer, so this fails fast and points at the
                    // copy's logs folder.
                    if (process.HasExited) throw new InvalidOperationException("The Reader service stand-in stopped at start; see " + folder + "/logs");
                    try
                    {
                        // Refused connections and timeouts land in the empty catch and count as
                        // not ready yet. A non-success status also leads to another try.
                        var answer = client.PostAsync($"http://127.0.0.1:{Port}/config/get", new StringContent("{}", Encoding.UTF8, "application/json")).Result;
                        if (answer.IsSuccessStatusCode) return;
                    }
                    catch (Exception)
                    {
                    }
                    Thread.Sleep(200);
                }
            }
            throw new TimeoutException("The Reader service stand-in does not answer on port " + Port);
        }

        public void Dispose()
        {
            try
            {
                // Kills the process only if it is still running, then waits up to 5 s before
                // deleting the folder. The catch swallows any exception, so disposal does not
                // throw.
                if (!process.HasExited) process.Kill();
                process.WaitForExit(5000);
                Directory.Delete(folder, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
