/*
 * Fetches, saves and toggles device configurations through the service host and converts fetched
 * DeviceConfigEntity lists into the caller's requested type. The Get methods pass their reply
 * lists to ConvertDevicesTo. ConvertDevicesTo returns a list as is, maps it with MapperHelper, or,
 * for ISensorConfig, builds SensorConfig objects enriched with detector details fetched through
 * DetectorConfigCaller. Every call uses a new private InnerService that forwards its request
 * through BaseCaller.CallServiceAsync.
 */
using AutoMapper;
using ClassHelper;
using DatabaseEntity.dbKSP3;
using KSP3.Reader.Contract;
using KSP3.Reader.Contract.InterfaceServices;
using KSP3.Reader.Contract.Requests;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DTO.Interfaces;

namespace TALVIRIX.DesktopApp.ServiceCaller
{
    public class DeviceConfigCaller
    {
        public static Task<bool> Post()
        {
            return new InnerService().Post(new ReloadDeviceConfigRequest());
        }

        public static async Task<List<T>> GetByID<T>(params Guid[] ids) where T : class
        {
            // Empty ids skip the service round trip and give an empty list, not null.
            if (ids.Any() == false) return new List<T>();
            var result = await new InnerService().Get(new GetDeviceByIDRequest() { ids = ids });
            // A null reply or a null reply list leads to a null result from ConvertDevicesTo.
            return await ConvertDevicesTo<T>(result?.DeviceConfig);
        }

        public static async Task<List<T>> GetDeviceConfig<T>() where T : class
        {
            var datas = await new InnerService().Get(new GetDeviceConfigRequest());
            return await ConvertDevicesTo<T>(datas?.DeviceConfigs);
        }

        public static Task<bool> UpdateOnOff(Guid ID, bool? IsOff)
        {
            return new InnerService().Post(new UpdateOnOffRequest() { ID = ID, IsOff = IsOff });
        }

        private static async Task<List<T>> ConvertDevicesTo<T>(List<DeviceConfigEntity> deviceConfigs) where T : class
        {
            if (deviceConfigs == null) return null;

            // This matches only when T is exactly DeviceConfigEntity, since List<T> is invariant;
            // the list is then returned unchanged.
            if (deviceConfigs is List<T> typedConfigs) return typedConfigs;

            // Any T other than ISensorConfig is mapped element by element, so it needs an
            // AutoMapper map from DeviceConfigEntity, like those in SensorFullProfile.
            if (typeof(T) != typeof(ISensorConfig)) return deviceConfigs.Select(q => MapperHelper.Map<DeviceConfigEntity, T>(q)).ToList();

            // Only the ISensorConfig path calls the service a second time, sending one Detector ID
            // per device in list order.
            var detectors = await DetectorConfigCaller.GetListDetector(deviceConfigs.Select(q => q.Detector).ToArray());

            var result = deviceConfigs.Select(q =>
            {
                var sensor = new DTO.Implements.SensorConfig();

                // Device values are filled first; detector details, when found, are filled into
                // the same object afterward.
                ConvertHelper.FillValueTo(q, sensor);

                // Devices with no Detector, or with one absent from the reply, keep only their
                // device values.
                if (q.Detector != null && detectors.Detectors.TryGetValue(q.Detector, out DetectorConfigEntity details))
                {
                    ConvertHelper.FillValueTo(details, sensor);
                }

                return sensor as T;
            }).ToList();



            return result;
        }

        public static Task<int> SaveDeviceConfigs(params DeviceConfigEntity[] devices)
        {
            return new InnerService().Post(new SaveDeviceConfigRequest() { DeviceConfigs = devices.ToList() });
        }

        private class InnerService : BaseCaller, IDeviceConfigService
        {
            public Task<GetDeviceByIDResponse> Get(GetDeviceByIDRequest request)
            {
                return CallServiceAsync<GetDeviceByIDResponse>(c => c.RequestAsync<GetDeviceByIDResponse>(request));
            }

            public Task<GetDeviceConfigResponse> Get(GetDeviceConfigRequest request)
            {
                return CallServiceAsync<GetDeviceConfigResponse>(c => c.RequestAsync<GetDeviceConfigResponse>(request));
            }

            public Task<bool> Post(ReloadDeviceConfigRequest request)
            {
                return CallServiceAsync<bool>(c => c.RequestAsync<bool>(request));
            }

            public Task<bool> Post(UpdateOnOffRequest request)
            {
                return CallServiceAsync<bool>(c => c.RequestAsync<bool>(request));
            }

            public Task<int> Post(SaveDeviceConfigRequest request)
            {
                return CallServiceAsync<int>(c => c.RequestAsync<int>(request));
            }
        }
    }
}
