/*
 * Sends a request object as a JSON POST to the route derived from it and returns the deserialized
 * reply. Any non-success status becomes an exception carrying the server's message when that
 * message can be read.
 */
using KSP3.Reader.Contract.Attributes;
using KSP3.Reader.Contract.InterfaceServices;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.ServiceCaller
{
    public class ApiClient
    {
        public async Task<T> RequestAsync<T>(IReturn<T> request)
        {
            // Each call builds and disposes its own client, so the base address and the 8-second
            // timeout follow the current application config.
            using (var httpClient = this.GetClient())
            {
                IRouteInfo routeInfo = IReturnHelper.GetUrl(request);
                string url = routeInfo.Path;

                var data = await httpClient.PostAsync(url,
                    new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"));
                var response = await data?.Content?.ReadAsStringAsync();

                if (data?.IsSuccessStatusCode ?? false) return JsonConvert.DeserializeObject<T>(response);

                ApiException result = null;
                // An error body that is not JSON leaves result null, so the fallback message with
                // the reason phrase and request URI is used.
                try { result = JsonConvert.DeserializeObject<ApiException>(response); } catch (JsonException) { }

                throw new Exception(result?.Message ?? $"Lỗi API: {data?.ReasonPhrase}. {data?.RequestMessage.RequestUri}");
            }
        }

        private HttpClient GetClient()
        {
            var _applicationConfig = Configs.ApplicationConfig.GetApplicationConfig();
            var apiClient = new HttpClient();
            var host = _applicationConfig.HostService;
            apiClient.BaseAddress = new Uri(host);
            apiClient.Timeout = TimeSpan.FromSeconds(8);
            return apiClient;
        }

    }
}
