/*
 * Table shapes of the main database: devices with their cabinet and position, detectors with their
 * chart ranges, the piecewise formulas that turn a raw reading into a value, latest measure data
 * keyed by IDDevice, comments over a time span, app settings and measure logs. A device's CopyID
 * ties it to the raw readings of the bridge database.
 */
using System;

namespace DatabaseEntity.dbKSP3
{
    /// <summary>
    /// A sensor (device) of a cabinet (Central), at a Position, read through a detector's formulas.
    /// </summary>
    public class DeviceConfigEntity
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Central { get; set; }
        public string Position { get; set; }
        public string Detector { get; set; }
        /// <summary>Device number of the raw readings (MeasureEntity.idDevice).</summary>
        public int? CopyID { get; set; }
        public string PA_AGChannels { get; set; }
        public string PA_AOChannels { get; set; }
        /// <summary>Seconds a pixel on the charts.</summary>
        public int? TimeReader { get; set; }
        public bool? IsOff { get; set; }
    }

    public interface IDetectorConfigEntity
    {
        string ID { get; set; }
        string Group { get; set; }
        string Range { get; set; }
        /// <summary>
        /// DetectorFormulaHelper derives ranges like these from the formulas. Values from 3 to 47
        /// give a normal range of 0 to 50 and a high range of 0 to 100.
        /// </summary>
        double MinChart { get; set; }
        double MaxChart { get; set; }
        double MinHightChart { get; set; }
        double MaxHightChart { get; set; }
        double? MinValue { get; set; }
        double? MaxValue { get; set; }
        int? State { get; set; }
        DateTime? CreateTime { get; set; }
        DateTime? UpdateTime { get; set; }
    }

    public class DetectorConfigEntity : IDetectorConfigEntity
    {
        public string ID { get; set; }
        public string Group { get; set; }
        public string Range { get; set; }
        public double MinChart { get; set; }
        public double MaxChart { get; set; }
        public double MinHightChart { get; set; }
        public double MaxHightChart { get; set; }
        public double? MinValue { get; set; }
        public double? MaxValue { get; set; }
        public int? State { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime? UpdateTime { get; set; }
    }

    /// <summary>
    /// From FromValue of the raw value f up to the next formula's FromValue, the value is FormulaOfValue (a formula of f).
    /// </summary>
    public class DetectorFormulaConfigEntity
    {
        public Guid ID { get; set; }
        public string IDDetector { get; set; }
        /// <summary>
        /// Formulas with a null FromValue are skipped by GetFormula and rejected by
        /// ValidateFormulas. With FromValue 0 and 4, f = 2.5 uses the first formula, and f = -1
        /// matches none.
        /// </summary>
        public double? FromValue { get; set; }
        /// <summary>
        /// f is the variable, as a whole word in either case, and is replaced by its value in
        /// parentheses before DataTable.Compute. For example, "f*2+1" at f = 3 becomes "(3)*2+1",
        /// which gives 7.
        /// </summary>
        public string FormulaOfValue { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? State { get; set; }
    }

    /// <summary>
    /// The latest (or a past) value of a device.
    /// </summary>
    public class MeasureDataEntity
    {
        /// <summary>
        /// Nullable, so a row may carry no device.
        /// </summary>
        public Guid? IDDevice { get; set; }
        public DateTime? MeasureTime { get; set; }
        public string RawValue { get; set; }
        public double? Value { get; set; }
        public int? CalibMode { get; set; }
        public int? LockControlState1 { get; set; }
        public int? LockControlState2 { get; set; }
    }

    public class CommentMeasureDataEntity
    {
        public Guid ID { get; set; }
        public Guid IDDevice { get; set; }
        /// <summary>
        /// The comment applies from FromTime to ToTime of the device's data.
        /// </summary>
        public DateTime FromTime { get; set; }
        public DateTime ToTime { get; set; }
        public string UserName { get; set; }
        public string Comment { get; set; }
        public DateTime? CreateTime { get; set; }
    }

    public class SettingAppEntity
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string Metadata { get; set; }
        public DateTime? UpdateTime { get; set; }
    }

    public class MeasureLog
    {
        /// <summary>
        /// Unlike most time fields here, CreateTime is not nullable, so every log entry has a time.
        /// </summary>
        public DateTime CreateTime { get; set; }
        public Guid? IDDevice { get; set; }
        public string Content { get; set; }
    }
}
