using DatabaseEntity.dbKSP3;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.AOAG
{
    public enum eAlarmType { AG, AO }

    /// <summary>The devices of the selected cabinet and the channels (of the alarm type) each is connected to, by position.</summary>
    public interface IPAControlConfig
    {
        Task<Dictionary<string, List<string>>> GetConnectionDeviceSwitchs();
        Task<List<DeviceConfigEntity>> GetDeviceConfigs();
    }

    public interface IAGAOSendingBackConfig : IPAControlConfig
    {
        string SelectedCentral { get; set; }
        eAlarmType AlarmType { get; set; }
        Task<List<string>> GetCentrals();
    }
}
