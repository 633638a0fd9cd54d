/*
 * Sends new measure records to the service host. InsertMeasure copies its arguments into an
 * InsertMeasureRequest and posts it through a fresh private InnerService, which forwards it
 * through BaseCaller.CallServiceAsync. InnerService also implements the report request of the
 * measure service contract, but no static method here reaches it.
 */
using DatabaseEntity.dbBridge;
using KSP3.Reader.Contract.Requests;
using KSP3.Reader.Contract;
using KSP3.Reader.Contract.InterfaceServices;
using System.Linq;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.ServiceCaller
{
    public class MeasureCaller
    {
        public static Task<int> InsertMeasure(params MeasureEntity[] Measures)
        {
            var request = new InsertMeasureRequest()
            {
                Measures = Measures.ToList()
            };
            return new InnerService().Post(request);
        }

        private class InnerService : BaseCaller, IMeasureService
        {
            public Task<int> Post(InsertMeasureRequest request)
            {
                return CallServiceAsync<int>(c => c.RequestAsync<int>(request));
            }

            public Task<GetMeasureDataReportResponse> Post(GetMeasureDataReportRequest request)
            {
                return CallServiceAsync<GetMeasureDataReportResponse>(c => c.RequestAsync<GetMeasureDataReportResponse>(request));
            }
        }
    }
}
