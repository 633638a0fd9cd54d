/*
 * Queries measure data, logs, calibration formulas and timing information from the service host,
 * and sends lock-control and calibration-mode changes. Each static method builds one request and
 * passes it to a new private InnerService. Most InnerService overloads go through
 * BaseCaller.CallService and return the reply directly rather than as a Task. The report request
 * instead goes through CallServiceAsync and returns a Task.
 */
using DTO.Enums;
using KSP3.Reader.Contract;
using KSP3.Reader.Contract.InterfaceServices;
using KSP3.Reader.Contract.Requests;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.ServiceCaller
{
    public class MeasureDataCaller
    {
        /// <summary>
        /// Both time bounds default to null and are sent as null when omitted; IdDevices is copied
        /// into a list, which is empty when no IDs are passed.
        /// </summary>
        public static Task<GetMeasureDataReportResponse> GetMeasureDataReport(DateTime? FromTime = null, DateTime? ToTime = null, params Guid[] IdDevices)
        {
            var request = new GetMeasureDataReportRequest()
            {
                FromTime = FromTime,
                IdDevices = IdDevices.ToList(),
                ToTime = ToTime
            };
            return new InnerService().Post(request);
        }

        /// <summary>
        /// Synchronous, unlike the report call: the caller gets the reply object itself, not a
        /// Task.
        /// </summary>
        public static GetMeasureLogResponse Get(DateTime? FromTime = null, DateTime? ToTime = null)
        {
            return new InnerService().Get(new GetMeasureLogRequest()
            {
                FromTime = FromTime,
                ToTime = ToTime
            });
        }

        /// <summary>
        /// Takes no parameters; the request object is empty, and the whole reply comes from the
        /// service.
        /// </summary>
        public static GetInfoTimeFetchDataInServiceResponse GetInfoTimeFetchDataInService()
        {
            return new InnerService().Get(new GetInfoTimeFetchDataInServiceRequest());
        }

        public static GetMeasureDataAndLogsResponse GetMeasureDataAndLogs(DateTime? LogFromTime = null, DateTime? LogToTime = null)
        {
            return new InnerService().Get(new GetMeasureDataAndLogsRequest()
            {
                LogFromTime = LogFromTime,
                LogToTime = LogToTime
            });
        }
        /// <summary>
        /// Returns the nullable int exactly as the service replies, so callers must handle null.
        /// </summary>
        public static int? GetPortServerNotifier()
        {
            return new InnerService().Get(new GetPortServerNotifierRequest());
        }

        public static GetCalibFormulaResponse GetCalibFormula()
        {
            return new InnerService().Get(new GetCalibFormulaRequest());
        }

        public static GetMeasureDataReponse GetMeasureData()
        {
            return new InnerService().Get(new GetMeasureDataRequest());
        }

        /// <summary>
        /// Sets both lock-control states of one device in a single request.
        /// </summary>
        public static UpdateLockControlReponse Post(Guid IDDevice, EnumLockControlState LockControlState1, EnumLockControlState LockControlState2)
        {
            return new InnerService().Post(new UpdateLockControlRequest()
            {
                IDDevice = IDDevice,
                LockControlState1 = LockControlState1,
                LockControlState2 = LockControlState2
            });
        }

        /// <summary>
        /// Named Put, but sends its request through InnerService.Post like the other update.
        /// </summary>
        public static UpdateCalibModeRespone Put(Guid IDDevice, EnumCalibMode CalibMode)
        {
            return new InnerService().Post(new UpdateCalibModeRequest()
            {
                IDDevice = IDDevice,
                CalibMode = CalibMode
            });
        }

        private class InnerService : BaseCaller, IMeasureDataService
        {
            public GetMeasureLogResponse Get(GetMeasureLogRequest request)
            {
                // CallService receives a lambda that starts an async request yet returns the reply
                // itself, so turning the task into a plain result happens inside BaseCaller.
                return CallService(c => c.RequestAsync<GetMeasureLogResponse>(request));
            }
            public GetInfoTimeFetchDataInServiceResponse Get(GetInfoTimeFetchDataInServiceRequest request)
            {
                return CallService(c => c.RequestAsync<GetInfoTimeFetchDataInServiceResponse>(request));
            }

            public GetMeasureDataAndLogsResponse Get(GetMeasureDataAndLogsRequest request)
            {
                return CallService(c => c.RequestAsync<GetMeasureDataAndLogsResponse>(request));
            }

            public int? Get(GetPortServerNotifierRequest request)
            {
                return CallService(c => c.RequestAsync<int?>(request));
            }

            public GetCalibFormulaResponse Get(GetCalibFormulaRequest request)
            {
                return CallService(c => c.RequestAsync<GetCalibFormulaResponse>(request));
            }

            public GetMeasureDataReponse Get(GetMeasureDataRequest request)
            {
                return CallService(c => c.RequestAsync<GetMeasureDataReponse>(request));
            }

            public UpdateLockControlReponse Post(UpdateLockControlRequest request)
            {
                return CallService(c => c.RequestAsync<UpdateLockControlReponse>(request));
            }

            public UpdateCalibModeRespone Post(UpdateCalibModeRequest request)
            {
                return CallService(c => c.RequestAsync<UpdateCalibModeRespone>(request));
            }

            /// <summary>
            /// The only overload here that stays asynchronous; GetMeasureDataReport returns this
            /// Task unchanged.
            /// </summary>
            public Task<GetMeasureDataReportResponse> Post(GetMeasureDataReportRequest request)
            {
                return CallServiceAsync<GetMeasureDataReportResponse>(c => c.RequestAsync<GetMeasureDataReportResponse>(request));
            }
        }

    }
}
