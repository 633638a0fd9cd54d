/*
 * Small enums used by the DTO types. The calibration and lock states are stored as ints elsewhere,
 * and PackageUdpComunicate sends EnumComunicate names as text.
 */
namespace DTO.Enums
{
    public enum EnumSettingApp { SavedTime, Comment }

    public enum EnumCalibMode { None = 0, Requesting = 1, Requested = 2, Confirmed = 3 }

    public enum EnumLockControlState { Unlock = 0, Lock = 1 }

    public enum EnumComunicate { Unknown = 0, subcribeCallback = 1, measureDataCompleteCallback = 2 }

    public enum EnumChartDrawingType { ZeroOneView, FullView }
}
