using DatabaseEntity.dbKSP3;
using DTO.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Devices
{
    /// <summary>Where the device-config editor reads and saves the device of the current chart.</summary>
    public interface IConfigDeviceLoader
    {
        Task<DetectorConfigEntity> GetDetectorConfig(string ID);
        Task<List<DetectorConfigEntity>> GetDetectors();
        Task<DeviceConfigEntity> GetDevice();
        Task<bool> SaveDevice(DeviceConfigEntity deviceConfig);
        Task<ISensorConfig> GetSensor(Guid idDevice);
    }
}
