using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Charts
{
    /// <summary>The time window of a chart view: TopTime at the top, one pixel = SecondInAPixel seconds down to BottomTime.</summary>
    public interface IChart10ComponentConfig
    {
        bool IsDebug { get; set; }
        DateTime TopTime { get; set; }
        DateTime BottomTime { get; set; }
        int SecondInAPixel { get; set; }
    }

    /// <summary>The sensors of a view of several charts side by side and where their data come from.</summary>
    public interface IMultiChartConfigView
    {
        int ColumnCount { get; }
        Task<List<DeviceConfigEntity>> GetDeviceConfigs();
        Task<List<DetectorConfigEntity>> GetDetectorConfigs(IEnumerable<string> idDectectors);
        Task<DateTime> GetLatestTime();
        Task<List<MeasureDataEntity>> GetMeasureData(DateTime fromTime, DateTime toTime, List<Guid> idDevices);
    }

    /// <summary>The config of Chart2v2 / Chart4v2.</summary>
    public interface IChartDetailConfig : IMultiChartConfigView, IChart10ComponentConfig
    {
    }

    public interface IChartSavedTime
    {
        Task<DateTime> GetSavedTime();
        Task<bool> SaveSavedTime(DateTime savedTime);
    }

    public interface ITimeOnChart
    {
        Task SetModeOnline(bool isOnline);
        Task ShowSetTimeDialog();
        Task GoToSavedTime();
        Task SetSavedTimeByTimeTop();
    }

    public interface IPrintable
    {
        Task<Bitmap> ExportPrintPage();
    }

    /// <summary>A view told of each new fetch of the service.</summary>
    public interface LatestFetchDataView
    {
        Task SetLatestFetchData(DateTime latestFetchData);
    }

    public class ChartConfig
    {
        public bool IsDebug { get; set; }
        public int SecondInAPixel { get; set; } = 8;
    }
}
