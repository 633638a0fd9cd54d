/*
 * Reads, saves and deletes detector configurations through the service host. Each public method
 * builds one request type and passes it to a new private InnerService. InnerService implements the
 * detector service contract by forwarding each request through BaseCaller.CallServiceAsync and
 * asking for the matching reply type.
 */
using DatabaseEntity.dbKSP3;
using DTO.Interfaces;
using KSP3.Reader.Contract;
using KSP3.Reader.Contract.InterfaceServices;
using KSP3.Reader.Contract.Requests;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.ServiceCaller
{
    public class DetectorConfigCaller
    {
        /// <summary>
        /// DeviceConfigCaller passes each device's Detector value here, nulls included, and reads
        /// the reply's Detectors dictionary.
        /// </summary>
        public static Task<DetectorConfigResponse> GetListDetector(params string[] IDDectectors)
        {
            var request = new DetectorConfigRequest()
            {
                IDDectectors = IDDectectors.ToList(),
            };
            return new InnerService().Get(request);
        }

        /// <summary>
        /// The detector and its formula list travel together in one request, so the service
        /// receives both in a single call.
        /// </summary>
        public static Task<int> SaveDetectorConfig(DetectorConfigEntity detector, List<DetectorFormulaConfigEntity> formulas)
        {
            var request = new SaveDetectorConfigRequest()
            {
                Detector = detector,
                DetectorFormulas = formulas,
            };
            return new InnerService().Post(request);
        }

        public static Task DeleteDetector(DetectorConfigEntity detector)
        {
            var request = new DeleteDetectorRequest()
            {
                Detector = detector,
            };

            // The int reply from InnerService.Delete is dropped, since this method returns a plain
            // Task.
            return new InnerService().Delete(request);
        }

        private class InnerService : BaseCaller, IDetectorConfigService
        {
            public Task<int> Delete(DeleteDetectorRequest request)
            {
                return CallServiceAsync<int>(c => c.RequestAsync<int>(request));
            }

            public Task<DetectorConfigResponse> Get(DetectorConfigRequest request)
            {
                return CallServiceAsync<DetectorConfigResponse>(c => c.RequestAsync<DetectorConfigResponse>(request));
            }

            public Task<int> Post(SaveDetectorConfigRequest request)
            {
                return CallServiceAsync<int>(c => c.RequestAsync<int>(request));
            }
        }
    }
}
