/*
 * Service interfaces of the Reader contract, one per area. Each method is an overload picked by
 * its request type alone, so names such as Get, Post and Delete add nothing to the choice. Every
 * return type is the T of that request's IReturn<T>, wrapped in a Task in most interfaces, while
 * IMeasureDataService answers most of its requests synchronously.
 */
using DatabaseEntity.dbKSP3;
using KSP3.Reader.Contract.Requests;
using System.Threading.Tasks;

namespace KSP3.Reader.Contract.InterfaceServices
{
    public interface ICommentMeasureDataService
    {
        Task<int> Post(SaveCommentMeasureDataRequest request);
        Task<GetCommentMeasureDataRespone> Post(GetCommentMeasureDataRequest request);
    }

    public interface IDetectorConfigService
    {
        Task<int> Delete(DeleteDetectorRequest request);
        Task<DetectorConfigResponse> Get(DetectorConfigRequest request);
        Task<int> Post(SaveDetectorConfigRequest request);
    }

    public interface IDeviceConfigService
    {
        Task<GetDeviceByIDResponse> Get(GetDeviceByIDRequest request);
        Task<GetDeviceConfigResponse> Get(GetDeviceConfigRequest request);
        Task<bool> Post(ReloadDeviceConfigRequest request);
        Task<bool> Post(UpdateOnOffRequest request);
        Task<int> Post(SaveDeviceConfigRequest request);
    }

    public interface IMeasureService
    {
        Task<int> Post(InsertMeasureRequest request);
        Task<GetMeasureDataReportResponse> Post(GetMeasureDataReportRequest request);
    }

    public interface IMeasureDataService
    {
        /// <summary>
        /// Unlike the Task methods of the other interfaces, these overloads answer directly; only
        /// the report overload at the end of this interface returns a Task.
        /// </summary>
        GetMeasureLogResponse Get(GetMeasureLogRequest request);
        GetInfoTimeFetchDataInServiceResponse Get(GetInfoTimeFetchDataInServiceRequest request);
        GetMeasureDataAndLogsResponse Get(GetMeasureDataAndLogsRequest request);
        /// <summary>
        /// The port comes back as int?, matching the IReturn&lt;int?&gt; of
        /// GetPortServerNotifierRequest.
        /// </summary>
        int? Get(GetPortServerNotifierRequest request);
        GetCalibFormulaResponse Get(GetCalibFormulaRequest request);
        GetMeasureDataReponse Get(GetMeasureDataRequest request);
        UpdateLockControlReponse Post(UpdateLockControlRequest request);
        UpdateCalibModeRespone Post(UpdateCalibModeRequest request);
        /// <summary>
        /// IMeasureService answers the same request with the same Task of the report response.
        /// </summary>
        Task<GetMeasureDataReportResponse> Post(GetMeasureDataReportRequest request);
    }

    public interface ISettingAppService
    {
        Task<SettingAppEntity> Post(SettingAppRequest request);
        Task<int> Post(SaveSettingAppRequest request);
    }
}
