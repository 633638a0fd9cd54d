/*
 * Reads one app setting by key and saves settings through the service host. Both static methods
 * build a request and pass it to a fresh private InnerService, which forwards it through
 * BaseCaller.CallServiceAsync.
 */
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using KSP3.Reader.Contract;
using KSP3.Reader.Contract.InterfaceServices;
using KSP3.Reader.Contract.Requests;
using System.Linq;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.ServiceCaller
{
    public class SettingAppCaller
    {
        /// <summary>
        /// Returns the single SettingAppEntity the service sends back for the given key.
        /// </summary>
        public static Task<SettingAppEntity> GetSettingAppAsync(EnumSettingApp SettingKey)
        {
            var request = new SettingAppRequest()
            {
                SettingKey = SettingKey,
            };
            return new InnerService().Post(request);
        }

        /// <summary>
        /// Several settings go out in one request, and the int reply is passed through unchanged.
        /// </summary>
        public static Task<int> SaveSettingAsync(params SettingAppEntity[] Settings)
        {
            var request = new SaveSettingAppRequest()
            {
                Settings = Settings.ToList()
            };
            return new InnerService().Post(request);
        }

        private class InnerService : BaseCaller, ISettingAppService
        {
            public Task<SettingAppEntity> Post(SettingAppRequest request)
            {
                return CallServiceAsync<SettingAppEntity>(c => c.RequestAsync<SettingAppEntity>(request));
            }

            public Task<int> Post(SaveSettingAppRequest request)
            {
                return CallServiceAsync<int>(c => c.RequestAsync<int>(request));
            }
        }

    }
}
