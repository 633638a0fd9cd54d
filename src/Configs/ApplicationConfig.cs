/*
 * Holds the desktop app's settings and loads or saves them as JSON in a file under the
 * application's base directory. GetApplicationConfig falls back to a new instance with property
 * defaults when the file is missing or unreadable. SaveApplicationConfig reports failure as false.
 * Both methods log exceptions instead of throwing them.
 */
using ClassHelper;
using Newtonsoft.Json;
using System;
using System.IO;

namespace TALVIRIX.DesktopApp.Configs
{
    public class ApplicationConfig
    {
        public const string FileName = "Configs/ApplicationConfig.json";

        public string FileLatestVersionUrl { get; set; }
        public string ServiceLatestVersionUrl { get; set; }
        public string Language { get; set; } = "vi";

        /// <summary>
        /// Connect to Service Host
        /// </summary>
        public string HostService { get; set; } = "http://localhost:8080";

        /// <summary>
        /// IP connect to UDP Server
        /// </summary>
        public string UdpService { get; set; } = "127.0.0.1";

        public int PortWCF
        {
            // Parsed from HostService on every read, so the default host gives 8080; a malformed
            // HostService throws a UriFormatException here.
            get => new Uri(HostService).Port;
        }


        public static string PathFile { get => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName); }

        public static ApplicationConfig GetApplicationConfig()
        {
            try
            {
                if (File.Exists(PathFile))
                {
                    string json = File.ReadAllText(PathFile);
                    // Properties absent from the JSON keep the initializer defaults declared
                    // above, because Newtonsoft builds the object through its default constructor.
                    return JsonConvert.DeserializeObject<ApplicationConfig>(json);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
            }
            // Reached when the file is absent or when reading or parsing threw; the result carries
            // only the property defaults.
            return new ApplicationConfig();
        }

        public bool SaveApplicationConfig()
        {
            try
            {
                var json = JsonConvert.SerializeObject(this);
                // Overwrites the whole file; a missing Configs folder makes WriteAllText throw,
                // which ends in the false return.
                File.WriteAllText(PathFile, json);

                return true;
            }
            catch (Exception e)
            {
                LogHelper.Log(e);
            }
            return false;
        }
    }
}
