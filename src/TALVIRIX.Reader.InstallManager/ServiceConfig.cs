using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace TALVIRIX.Reader.InstallManager
{
    /// <summary>
    /// Configs/ServiceConfig.json of the service. Settings this class does not name are kept in
    /// Others, so reading and writing the file back leaves them as they were.
    /// </summary>
    public class ServiceConfig
    {
        public int PortWCF { get; set; }

        [JsonExtensionData]
        public IDictionary<string, JToken> Others { get; set; } = new Dictionary<string, JToken>();
    }
}
