/*
 * Splits a sensor's data into narrow views: core device settings, hover details and detector
 * ranges. ISensorConfig joins these views and adds the latest measure data. IMeasureDataAndLog
 * carries a batch of measure data and logs together with the service's last fetch time.
 * IUpdateCalibMode names a device and the calibration mode to set.
 */
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using System;
using System.Collections.Generic;

namespace DTO.Interfaces
{
    public interface ISensorCore
    {
        Guid ID { get; set; }
        string Name { get; set; }
        string Central { get; set; }
        string Position { get; set; }
        string Detector { get; set; }
        int? CopyID { get; set; }
        int? TimeReader { get; set; }
        bool? IsOff { get; set; }
    }

    public interface ISensorHoverInfomation
    {
        Guid ID { get; set; }
        string Name { get; set; }
        string Central { get; set; }
        string Position { get; set; }
        string PA_AGChannels { get; set; }
        string PA_AOChannels { get; set; }
    }

    public interface ISensorDetectorConfig
    {
        string Range { get; set; }
        double MinChart { get; set; }
        double MaxChart { get; set; }
        double MinHightChart { get; set; }
        double MaxHightChart { get; set; }
        double? MinValue { get; set; }
        double? MaxValue { get; set; }
    }

    /// <summary>
    /// A sensor as the screens show it: its device config, its detector's ranges and its latest measure data.
    /// </summary>
    public interface ISensorConfig : ISensorCore, ISensorHoverInfomation, ISensorDetectorConfig
    {
        /// <summary>
        /// These members hide the same-named ones of ISensorCore and ISensorHoverInfomation, so ID
        /// or Name read through an ISensorConfig is not ambiguous. A single public property in the
        /// implementing class fills every declaration.
        /// </summary>
        new Guid ID { get; set; }
        new string Name { get; set; }
        new string Central { get; set; }
        new string Position { get; set; }
        /// <summary>
        /// These six members match the fields of MeasureDataEntity one for one.
        /// </summary>
        DateTime? MeasureTime { get; set; }
        string RawValue { get; set; }
        double? Value { get; set; }
        int? CalibMode { get; set; }
        int? LockControlState1 { get; set; }
        int? LockControlState2 { get; set; }
    }

    public interface IMeasureDataAndLog
    {
        DateTime? LatestFetchDataInService { get; set; }
        List<MeasureDataEntity> MeasureDatas { get; set; }
        List<MeasureLog> MeasureLogs { get; set; }
    }

    public interface IUpdateCalibMode
    {
        Guid IDDevice { get; set; }
        EnumCalibMode CalibMode { get; set; }
    }
}
