// Stand-in for the Reader service (the Windows service KSP3.Reader.Hosting that the app installs and talks to).
// It serves every route of KSP3.Reader.Contract as a JSON POST on http://127.0.0.1:{PortWCF}/, keeps its data
// in memory from seed.json (ReaderStore), runs the fetch cycle every FetchIntervalSeconds and sends the
// measureDataCompleteCallback UDP notice to the subscribed clients. Settings: Configs/ServiceConfig.json.
using DTO.Enums;
using DTO.Implements;
using KSP3.Reader.Contract.Attributes;
using KSP3.Reader.Contract.Requests;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace KSP3.Reader.Hosting
{
    public class Program
    {
        public static string BaseFolder => AppDomain.CurrentDomain.BaseDirectory;

        private static readonly object logLock = new object();
        private static readonly ConcurrentDictionary<IPEndPoint, DateTime> subscribers = new ConcurrentDictionary<IPEndPoint, DateTime>();
        private static Dictionary<string, Tuple<Type, MethodInfo, Type>> routes;
        private static ReaderStore store;
        private static UdpClient notifier;

        public static void Main(string[] args)
        {
            try
            {
                var config = ReadConfig();
                int port = config.Value<int?>("PortWCF") ?? 8080;
                int portNotifier = config.Value<int?>("PortServerNotifier") ?? port + 1;
                int interval = Math.Max(1, config.Value<int?>("FetchIntervalSeconds") ?? 10);

                store = ReaderStore.Load(Path.Combine(BaseFolder, "seed.json"), port, portNotifier);
                routes = MapRoutes();

                var listener = new HttpListener();
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Prefixes.Add($"http://localhost:{port}/");
                listener.Start();
                notifier = new UdpClient(new IPEndPoint(IPAddress.Loopback, portNotifier));
                Log($"Started: version {store.Version}, http://127.0.0.1:{port}/ ({routes.Count} routes), UDP notifier 127.0.0.1:{portNotifier}, fetch every {interval}s");

                Task.Run(() => ReceiveSubscribers());
                Task.Run(() => FetchLoop(interval));
                while (true)
                {
                    var context = listener.GetContext();
                    Task.Run(() => Serve(context));
                }
            }
            catch (Exception ex)
            {
                Log("Stopped: " + ex);
                Environment.Exit(1);
            }
        }

        private static JObject ReadConfig()
        {
            var file = Path.Combine(BaseFolder, "Configs", "ServiceConfig.json");
            return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }

        /// <summary>Each request type of the contract (by its RouteAttribute) with the store's Handle method for it and the type its IReturn names.</summary>
        private static Dictionary<string, Tuple<Type, MethodInfo, Type>> MapRoutes()
        {
            var result = new Dictionary<string, Tuple<Type, MethodInfo, Type>>(StringComparer.OrdinalIgnoreCase);
            foreach (var type in typeof(GetConfigServiceRequest).Assembly.GetTypes())
            {
                var route = type.GetCustomAttribute<RouteAttribute>();
                if (route == null) continue;
                var returnType = type.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IReturn<>)).GetGenericArguments()[0];
                var handler = typeof(ReaderStore).GetMethod("Handle", new[] { type });
                if (handler == null || handler.ReturnType != returnType)
                    throw new MissingMethodException($"ReaderStore.Handle({type.Name}) returning {returnType.Name}");
                result[route.Path] = Tuple.Create(type, handler, returnType);
            }
            return result;
        }

        private static void Serve(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            int status = 200;
            string json;
            try
            {
                if (!routes.TryGetValue(path, out var route))
                {
                    status = 404;
                    json = JsonConvert.SerializeObject(new ApiException { Message = $"Không có route {path}" });
                }
                else
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var request = JsonConvert.DeserializeObject(string.IsNullOrWhiteSpace(body) ? "{}" : body, route.Item1);
                    object response;
                    lock (store)
                        response = route.Item2.Invoke(store, new[] { request });
                    json = JsonConvert.SerializeObject(response, route.Item3, null);
                }
            }
            catch (Exception ex)
            {
                var error = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                status = 500;
                json = JsonConvert.SerializeObject(new ApiException { Message = error.Message });
                Log($"{path}: {error.Message}");
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(json);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Log($"{path}: answer not sent: {ex.Message}");
            }
        }

        private static async Task ReceiveSubscribers()
        {
            while (true)
            {
                try
                {
                    var received = await notifier.ReceiveAsync();
                    if (PackageUdpComunicate.GetComunicateType(received.Buffer) == EnumComunicate.subcribeCallback)
                        subscribers[received.RemoteEndPoint] = DateTime.Now;
                }
                catch (Exception ex)
                {
                    Log("UDP: " + ex.Message);
                }
            }
        }

        private static async Task FetchLoop(int intervalSeconds)
        {
            while (true)
            {
                try
                {
                    string summary;
                    lock (store)
                        summary = store.RunFetchCycle(DateTime.Now, TimeSpan.FromSeconds(intervalSeconds));
                    if (summary != null) Log(summary);
                    Notify();
                }
                catch (Exception ex)
                {
                    Log("Fetch cycle: " + ex);
                }
                await Task.Delay(TimeSpan.FromSeconds(intervalSeconds));
            }
        }

        /// <summary>Sends measureDataCompleteCallback to each client that subscribed within the last minute.</summary>
        private static void Notify()
        {
            var packet = PackageUdpComunicate.MeasureDataCompleteCallback;
            foreach (var subscriber in subscribers.ToArray())
            {
                if (DateTime.Now - subscriber.Value > TimeSpan.FromMinutes(1))
                {
                    subscribers.TryRemove(subscriber.Key, out _);
                    continue;
                }
                try
                {
                    notifier.Send(packet, packet.Length, subscriber.Key);
                }
                catch (Exception ex)
                {
                    subscribers.TryRemove(subscriber.Key, out _);
                    Log($"UDP {subscriber.Key}: {ex.Message}");
                }
            }
        }

        /// <summary>A line in logs/yyyy-MM-dd.log beside the exe.</summary>
        public static void Log(string message)
        {
            var now = DateTime.Now;
            var line = $"{now:HH:mm:ss.fff} {message}";
            lock (logLock)
            {
                try
                {
                    var folder = Path.Combine(BaseFolder, "logs");
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, $"{now:yyyy-MM-dd}.log"), line + Environment.NewLine);
                }
                catch (Exception)
                {
                }
                Console.WriteLine(line);
            }
        }
    }
}
