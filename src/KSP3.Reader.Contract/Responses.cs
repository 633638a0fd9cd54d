/*
 * Response types of the Reader contract, each the T of some request's IReturn<T>. They are plain
 * property bags with no constructors or initializers, so in a new instance every list and
 * dictionary is null and every flag is false until the service fills them.
 * GetMeasureDataReportResponse answers the report request in both IMeasureService and
 * IMeasureDataService.
 */
using DatabaseEntity.dbKSP3;
using DTO.Interfaces;
using System;
using System.Collections.Generic;

namespace KSP3.Reader.Contract
{
    public class GetCommentMeasureDataRespone
    {
        /// <summary>
        /// One list of comments for each Guid key.
        /// </summary>
        public Dictionary<Guid, List<CommentMeasureDataEntity>> Comments { get; set; }
    }

    public class DetectorConfigResponse
    {
        public Dictionary<string, DetectorConfigEntity> Detectors { get; set; }
        public Dictionary<string, List<DetectorFormulaConfigEntity>> Formulas { get; set; }
    }

    public class GetDeviceByIDResponse
    {
        public List<DeviceConfigEntity> DeviceConfig { get; set; }
    }

    public class GetDeviceConfigResponse
    {
        public List<DeviceConfigEntity> DeviceConfigs { get; set; }
    }

    public class GetMeasureDataReportResponse
    {
        public List<MeasureDataEntity> MeasureDatas { get; set; }
    }

    public class GetMeasureLogResponse
    {
        public List<MeasureLog> MeasureLogs { get; set; }
    }

    public class GetInfoTimeFetchDataInServiceResponse
    {
        /// <summary>
        /// Not nullable here, unlike the same property in GetMeasureDataAndLogsResponse; only the
        /// next fetch time may be missing.
        /// </summary>
        public DateTime LatestFetchDataInService { get; set; }
        public DateTime? NextTimeFetchDataInService { get; set; }
    }

    public class GetMeasureDataAndLogsResponse : IMeasureDataAndLog
    {
        public DateTime? LatestFetchDataInService { get; set; }
        public DateTime? NextTimeFetchDataInService { get; set; }
        public List<MeasureDataEntity> MeasureDatas { get; set; }
        public List<MeasureLog> MeasureLogs { get; set; }
    }

    /// <summary>The formulas that a new detector starts from.</summary>
    public class GetCalibFormulaResponse
    {
        public List<DetectorFormulaConfigEntity> Requeting { get; set; }
        public List<DetectorFormulaConfigEntity> Requeted { get; set; }
    }

    public class GetMeasureDataReponse
    {
        public List<MeasureDataEntity> MeasureDatas { get; set; }
    }

    public class UpdateLockControlReponse
    {
        /// <summary>
        /// False unless the service sets it; the calib-mode response carries the same single flag.
        /// </summary>
        public bool IsSuccess { get; set; }
    }

    public class UpdateCalibModeRespone
    {
        public bool IsSuccess { get; set; }
    }

    public class GetConfigServiceResponse
    {
        public string Version { get; set; }
        /// <summary>
        /// PortWCF has the same name as the port setting in ServiceConfig.
        /// </summary>
        public int PortWCF { get; set; }
        public int PortServerNotifier { get; set; }
    }
}
