/*
 * Calls the ServiceCaller classes against the shared Reader service and checks what comes back.
 * One test compares sensor settings with those of their detector, then toggles the sensor's off
 * flag and puts it back. Another inserts a raw measure and listens on UDP for the service's
 * completion notice. It then waits one fetch cycle and checks the converted value in current data,
 * reports, logs and fetch times. The last test checks that a failed call throws with the service's
 * message.
 */
using DatabaseEntity.dbBridge;
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using DTO.Implements;
using DTO.Interfaces;
using DTO.ModelHelpers;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using TALVIRIX.DesktopApp.ServiceCaller;
using Xunit;

namespace TALVIRIX.DesktopApp.Tests
{
    [Collection("ReaderService")]
    public class ServiceCallerTests
    {
        private readonly ReaderServiceFixture service;

        /// <summary>
        /// Injected by the collection; only WaitForNextCycle is used from it.
        /// </summary>
        public ServiceCallerTests(ReaderServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public async Task GetDeviceConfig_FillsSensorsWithTheirDetector_AndOnOffIsKept()
        {
            var sensors = await DeviceConfigCaller.GetDeviceConfig<ISensorConfig>();
            var detectors = await DetectorConfigCaller.GetListDetector();
            // The service's data must span at least two centrals.
            Assert.True(sensors.Select(q => q.Central).Distinct().Count() >= 2);
            var sensor = sensors.First(q => q.Detector != null && detectors.Detectors.ContainsKey(q.Detector));
            var detector = detectors.Detectors[sensor.Detector];
            // A sensor's range, chart limits and max value must equal those of its detector, so
            // GetDeviceConfig has to fill them in from the detector list.
            Assert.Equal((detector.Range, detector.MinChart, detector.MaxChart, detector.MaxValue), (sensor.Range, sensor.MinChart, sensor.MaxChart, sensor.MaxValue));
            Assert.True(sensor.MaxChart > sensor.MinChart);

            // Switches the sensor off and reads it back by ID. The following call restores the
            // original IsOff value without asserting it.
            Assert.True(await DeviceConfigCaller.UpdateOnOff(sensor.ID, true));
            Assert.True((await DeviceConfigCaller.GetByID<ISensorConfig>(sensor.ID)).Single().IsOff);
            await DeviceConfigCaller.UpdateOnOff(sensor.ID, sensor.IsOff);
        }

        [Fact]
        public async Task InsertMeasure_BecomesTheSensorValueAfterTheNextCycle_WithTheUdpNotice()
        {
            // Needs a sensor that is switched on, has a detector and has a CopyID. The CopyID is
            // the id the measure is inserted under below.
            var sensor = (await DeviceConfigCaller.GetDeviceConfig<ISensorConfig>()).First(q => q.CopyID != null && q.IsOff != true && q.Detector != null);
            var formulas = (await DetectorConfigCaller.GetListDetector(sensor.Detector)).Formulas[sensor.Detector];
            // The expected value comes from converting the raw "4321" with the detector formula
            // that GetFormula picks for 4321.
            Assert.True(DetectorFormulaHelper.ApplyValue("4321", DetectorFormulaHelper.GetFormula(formulas, 4321), out var expected, out _));
            var from = DateTime.Now;

            // Port 0 binds this socket to any free loopback port to receive the notice.
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var subscribe = PackageUdpComunicate.SubcribeCallback;
                // Subscribes to the notifier port the service reports, before the insert, so the
                // completion notice is sent to this socket.
                udp.Send(subscribe, subscribe.Length, new IPEndPoint(IPAddress.Loopback, MeasureDataCaller.GetPortServerNotifier().Value));
                Assert.Equal(1, await MeasureCaller.InsertMeasure(new MeasureEntity { date_time = from, idDevice = sensor.CopyID.Value, Value = "4321" }));
                // The receive starts after the insert, but a datagram that arrived earlier waits
                // in the socket buffer. The test gives it up to 5 s.
                var notice = udp.ReceiveAsync();
                Assert.True(notice.Wait(5000));
                Assert.Equal(EnumComunicate.measureDataCompleteCallback, PackageUdpComunicate.GetComunicateType(notice.Result.Buffer));
            }
            // The notice is not taken as proof the data is ready; values are read only after the
            // next fetch cycle.
            service.WaitForNextCycle();

            var data = MeasureDataCaller.GetMeasureData().MeasureDatas.Single(q => q.IDDevice == sensor.ID);
            Assert.Equal(("4321", expected), (data.RawValue, data.Value.Value));
            var report = await MeasureDataCaller.GetMeasureDataReport(from, null, sensor.ID);
            Assert.Contains(report.MeasureDatas, q => q.RawValue == "4321" && q.Value == expected);
            Assert.Contains(MeasureDataCaller.Get(from, null).MeasureLogs, q => q.IDDevice == sensor.ID);
            var info = MeasureDataCaller.GetInfoTimeFetchDataInService();
            // The next fetch must lie after the latest one, and the latest must have happened at
            // or after the insert.
            Assert.True(info.NextTimeFetchDataInService > info.LatestFetchDataInService && info.LatestFetchDataInService >= from);
        }

        [Fact]
        public async Task ApiClient_FailedCall_ThrowsWithTheServiceMessage()
        {
            // Deleting an unknown detector id fails. The caller raises a plain Exception whose
            // message quotes that id.
            var error = await Assert.ThrowsAsync<Exception>(() => DetectorConfigCaller.DeleteDetector(new DetectorConfigEntity { ID = "no-such-detector" }));
            Assert.Contains("'no-such-detector'", error.Message);
        }
    }
}
