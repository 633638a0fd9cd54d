using DatabaseEntity.dbKSP3;
using DTO.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.ChartDrawing
{
    /// <summary>What the chart drawing report shows: a device, its detector, the time range and the drawing type.</summary>
    public interface IChartDrawingInput
    {
        DeviceConfigEntity DeviceConfig { get; set; }
        DetectorConfigEntity DetectorConfig { get; set; }
        EnumChartDrawingType ChartDrawingType { get; set; }
        DateTime FromTime { get; set; }
        DateTime ToTime { get; set; }
    }

    public class ChartDrawingInput : IChartDrawingInput
    {
        public DeviceConfigEntity DeviceConfig { get; set; }
        public DetectorConfigEntity DetectorConfig { get; set; }
        public EnumChartDrawingType ChartDrawingType { get; set; }
        public DateTime FromTime { get; set; }
        public DateTime ToTime { get; set; }
    }

    /// <summary>The measure data of the report and the value range it is drawn in.</summary>
    public interface IChartDrawingComponentConfig
    {
        Task<List<MeasureDataEntity>> GetMeasureData(DateTime fromTime, DateTime toTime, List<Guid> idDevices);
        int MaxValue { get; set; }
        int MinValue { get; set; }
    }

    public interface IChartDrawing : IChartDrawingComponentConfig
    {
        IChartDrawingInput Input { get; set; }
    }
}
