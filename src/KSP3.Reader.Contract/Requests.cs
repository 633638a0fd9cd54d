/*
 * Request types of the Reader contract. Each class carries a RouteAttribute with the path it is
 * POSTed to, which IReturnHelper.GetUrl reads, and implements IReturn<T> to name the type the
 * service answers with; the service interfaces take each one as the argument that picks an
 * overload. RouteAttribute is declared with Inherited = false, so a class derived from one of
 * these has no route of its own, and GetUrl throws NotSupportedException for it. Classes with no
 * properties carry no parameters: their type and route are the whole request.
 */
using DatabaseEntity.dbBridge;
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using KSP3.Reader.Contract.Attributes;
using System;
using System.Collections.Generic;

namespace KSP3.Reader.Contract.Requests
{
    /// <summary>
    /// Answers an int, as every save, delete and insert request in this file does.
    /// </summary>
    [Route("/comment/save")]
    public class SaveCommentMeasureDataRequest : IReturn<int>
    {
        public List<CommentMeasureDataEntity> Comments { get; set; }
    }

    /// <summary>The comments of each device that overlap each given range.</summary>
    [Route("/comment/get")]
    public class GetCommentMeasureDataRequest : IReturn<GetCommentMeasureDataRespone>
    {
        /// <summary>
        /// The answer groups the comments it finds under a Guid key, one list per key (see
        /// GetCommentMeasureDataRespone).
        /// </summary>
        public List<CommentMeasureDataEntity> Comments { get; set; }
    }

    /// <summary>IDDectectors empty: every detector.</summary>
    [Route("/detector/get")]
    public class DetectorConfigRequest : IReturn<DetectorConfigResponse>
    {
        public List<string> IDDectectors { get; set; }
    }

    [Route("/detector/save")]
    public class SaveDetectorConfigRequest : IReturn<int>
    {
        /// <summary>
        /// A detector and its formula rows travel together in one save request.
        /// </summary>
        public DetectorConfigEntity Detector { get; set; }
        public List<DetectorFormulaConfigEntity> DetectorFormulas { get; set; }
    }

    [Route("/detector/delete")]
    public class DeleteDetectorRequest : IReturn<int>
    {
        public DetectorConfigEntity Detector { get; set; }
    }

    [Route("/device/reload")]
    public class ReloadDeviceConfigRequest : IReturn<bool>
    {
    }

    [Route("/device/get-by-id")]
    public class GetDeviceByIDRequest : IReturn<GetDeviceByIDResponse>
    {
        public Guid[] ids { get; set; }
    }

    [Route("/device/get")]
    public class GetDeviceConfigRequest : IReturn<GetDeviceConfigResponse>
    {
    }

    [Route("/device/on-off")]
    public class UpdateOnOffRequest : IReturn<bool>
    {
        public Guid ID { get; set; }
        /// <summary>
        /// Nullable, so the request may carry no on/off value at all; the service answers with a
        /// bool.
        /// </summary>
        public bool? IsOff { get; set; }
    }

    [Route("/device/save")]
    public class SaveDeviceConfigRequest : IReturn<int>
    {
        public List<DeviceConfigEntity> DeviceConfigs { get; set; }
    }

    [Route("/measure/insert")]
    public class InsertMeasureRequest : IReturn<int>
    {
        public List<MeasureEntity> Measures { get; set; }
    }

    [Route("/measure-data/report")]
    public class GetMeasureDataReportRequest : IReturn<GetMeasureDataReportResponse>
    {
        /// <summary>
        /// Both time bounds are nullable, and IdDevices is a list, so one report request can cover
        /// several devices.
        /// </summary>
        public DateTime? FromTime { get; set; }
        public DateTime? ToTime { get; set; }
        public List<Guid> IdDevices { get; set; }
    }

    [Route("/measure-log/get")]
    public class GetMeasureLogRequest : IReturn<GetMeasureLogResponse>
    {
        public DateTime? FromTime { get; set; }
        public DateTime? ToTime { get; set; }
    }

    [Route("/measure-data/info-time")]
    public class GetInfoTimeFetchDataInServiceRequest : IReturn<GetInfoTimeFetchDataInServiceResponse>
    {
    }

    [Route("/measure-data/data-and-logs")]
    public class GetMeasureDataAndLogsRequest : IReturn<GetMeasureDataAndLogsResponse>
    {
        public DateTime? LogFromTime { get; set; }
        public DateTime? LogToTime { get; set; }
    }

    [Route("/notifier/port")]
    public class GetPortServerNotifierRequest : IReturn<int?>
    {
    }

    [Route("/measure-data/calib-formula")]
    public class GetCalibFormulaRequest : IReturn<GetCalibFormulaResponse>
    {
    }

    [Route("/measure-data/latest")]
    public class GetMeasureDataRequest : IReturn<GetMeasureDataReponse>
    {
    }

    [Route("/measure-data/lock-control")]
    public class UpdateLockControlRequest : IReturn<UpdateLockControlReponse>
    {
        public Guid IDDevice { get; set; }
        /// <summary>
        /// A device has two lock-control states, and both are set together in one request.
        /// </summary>
        public EnumLockControlState LockControlState1 { get; set; }
        public EnumLockControlState LockControlState2 { get; set; }
    }

    [Route("/measure-data/calib-mode")]
    public class UpdateCalibModeRequest : IReturn<UpdateCalibModeRespone>
    {
        public Guid IDDevice { get; set; }
        public EnumCalibMode CalibMode { get; set; }
    }

    [Route("/setting/get")]
    public class SettingAppRequest : IReturn<SettingAppEntity>
    {
        /// <summary>
        /// One setting is asked for by its key, whereas saving takes a whole list of
        /// SettingAppEntity.
        /// </summary>
        public EnumSettingApp SettingKey { get; set; }
    }

    [Route("/setting/save")]
    public class SaveSettingAppRequest : IReturn<int>
    {
        public List<SettingAppEntity> Settings { get; set; }
    }

    /// <summary>
    /// Answers the service's version and its two ports, as GetConfigServiceResponse carries them.
    /// </summary>
    [Route("/config/get")]
    public class GetConfigServiceRequest : IReturn<GetConfigServiceResponse>
    {
    }
}
