/*
 * Drives the app's report views and the calibration request control against the shared Reader
 * service, and also checks their static helpers directly. The UI tests pass their async body
 * through OnSta to FormThread.Run. They read devices and detectors from the service, load a
 * control, and compare what it holds with the service's own answers. The calibration test changes
 * calibration modes on the service and restores them in a finally block. The last tests call
 * static helpers of AGAOSendingBack and ChartDrawingControl with fixed numbers and check the
 * results.
 */
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.AOAG;
using TALVIRIX.DesktopApp.CustomUI.UserControls.ChartDrawing;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Devices;
using TALVIRIX.DesktopApp.ServiceCaller;
using TALVIRIX.DesktopApp.Views;
using Xunit;

using static TALVIRIX.DesktopApp.Tests.FormThread;

namespace TALVIRIX.DesktopApp.Tests
{
    [Collection("ReaderService")]
    public class ReportTests
    {
        private readonly ReaderServiceFixture fixture;

        public ReportTests(ReaderServiceFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Run's lambda parameter is ignored; only the body's task is handed back.
        /// </summary>
        private static void OnSta(Func<Task> body) => Run(m => body());

        /// <summary>
        /// Fetches the full device list from the service as DeviceConfigEntity on every call, with
        /// no caching.
        /// </summary>
        private static Task<List<DeviceConfigEntity>> Devices() => DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();

        [Fact]
        public void ChartDrawing_Xem_DrawsTheDeviceMeasureDataOfTheChosenRange() => OnSta(async () =>
        {
            // Waits for one fetch cycle so the service holds current measure data before the range
            // is queried.
            fixture.WaitForNextCycle();
            // Takes the first device that has a detector, then the first config of that detector.
            // The chart input needs both.
            var device = (await Devices()).First(d => d.Detector != null);
            var detector = (await DetectorConfigCaller.GetListDetector(device.Detector)).Detectors.Values.First();
            // The range runs from two days back to one minute ahead, so data fetched just now
            // falls inside it.
            var input = new ChartDrawingInput { DeviceConfig = device, DetectorConfig = detector, ChartDrawingType = EnumChartDrawingType.FullView, FromTime = DateTime.Now.AddDays(-2), ToTime = DateTime.Now.AddMinutes(1) };
            var view = new ChartDrawingControl();
            var inputControl = new ChartDrawingInputControl();
            // The callback loads the chart view only when it is called with true. The Next(true)
            // call below triggers it.
            await inputControl.LoadUI(input, async next => { if (next) await view.LoadUI(new frmMain.ChartDrawing { Input = input }); });

            await inputControl.Next(true);

            var report = await MeasureDataCaller.GetMeasureDataReport(input.FromTime, input.ToTime, device.ID);
            // The expected series is this device's non-null values in time order. The view's Data
            // must match it value for value.
            var expected = report.MeasureDatas.Where(q => q.IDDevice == device.ID && q.Value != null).OrderBy(q => q.MeasureTime).Select(q => q.Value).ToList();
            Assert.NotEmpty(expected);
            Assert.Equal(expected, view.Data.Select(q => q.Value));
            Assert.Equal(1100, view.Config.MaxValue);
        });

        [Theory]
        [InlineData(eAlarmType.AO)]
        [InlineData(eAlarmType.AG)]
        public void AGAOSendingBack_ShowsTheCabinetDevicesByPositionWithTheirChannels(eAlarmType type) => OnSta(async () =>
        {
            var all = await Devices();
            // Centrals are strings ordered through int.Parse, so "10" sorts after "9". Last picks
            // the highest-numbered central, and a non-numeric Central would throw here.
            var central = all.Select(d => d.Central).Distinct().OrderBy(int.Parse).Last();
            var view = new AGAOSendingBack();
            await view.LoadUI(new frmMain.AGAOSendingBackConfig { SelectedCentral = central, AlarmType = type });

            // The view must list that central's devices ordered numerically by Position.
            var devices = all.Where(d => d.Central == central).OrderBy(d => int.Parse(d.Position)).ToList();
            Assert.Equal(central, view.ViewConfig.SelectedCentral);
            Assert.Equal(devices.Select(d => d.ID), view.Devices.Select(d => d.ID));
            foreach (var d in devices)
            {
                // Expected channels per device come from the AO or AG list chosen by type. The
                // list is split on commas, trimmed, emptied of blank entries and de-duplicated in
                // first-seen order, and a null list counts as empty. For example, " 3, 1,,1" gives
                // 3 then 1.
                var channels = (type == eAlarmType.AO ? d.PA_AOChannels : d.PA_AGChannels) ?? "";
                Assert.Equal(channels.Split(',').Select(c => c.Trim()).Where(c => c != "").Distinct(), view.ChannelMap[d.Position]);
            }
            // Makes sure at least one device has channels, so the loop above cannot pass with
            // every list empty.
            Assert.Contains(view.ChannelMap.Values, c => c.Count > 0);
        });

        [Fact]
        public void AGAOSendingBack_WithoutACabinet_ShowsTheFirst() => OnSta(async () =>
        {
            var view = new AGAOSendingBack();
            await view.LoadUI(new frmMain.AGAOSendingBackConfig { SelectedCentral = null, AlarmType = eAlarmType.AO });
            // With no central selected, the view must fall back to the lowest-numbered central and
            // show only its devices.
            var first = (await Devices()).Select(d => d.Central).Distinct().OrderBy(int.Parse).First();
            Assert.Equal(first, view.ViewConfig.SelectedCentral);
            Assert.All(view.Devices, d => Assert.Equal(first, d.Central));
        });

        [Fact]
        public void Calibration_RequestShownAndConfirmedThroughFrmMain() => OnSta(async () =>
        {
            // Sorted by central and then by position. The first two devices become the requesting
            // and the requested one, so the service needs at least two devices.
            var devices = (await Devices()).OrderBy(d => int.Parse(d.Central)).ThenBy(d => int.Parse(d.Position)).ToList();
            DeviceConfigEntity requesting = devices[0], requested = devices[1];
            // Snapshot of each device's calibration mode, with null counted as 0. The finally
            // block uses it to restore only the modes that changed.
            var before = MeasureDataCaller.GetMeasureData().MeasureDatas.ToDictionary(q => q.IDDevice.Value, q => q.CalibMode ?? 0);
            try
            {
                Assert.True(MeasureDataCaller.Put(requesting.ID, EnumCalibMode.Requesting).IsSuccess);
                Assert.True(MeasureDataCaller.Put(requested.ID, EnumCalibMode.Requested).IsSuccess);
                using (var form = new frmMain())
                {
                    // Called directly with a null sender and null args to run one fetch of data
                    // and logs on the form.
                    await form.FetchNewDataAndLogs(null, null);
                    // The form must contain exactly one CalibRequestControl somewhere in its
                    // control tree, and it must be attached to a parent.
                    var control = All(form).OfType<CalibRequestControl>().Single();
                    Assert.NotNull(control.Parent);
                    Assert.Contains(requesting.ID, control.DeviceRequestings.Select(d => d.ID));
                    Assert.Contains(requested.ID, control.DeviceRequesteds.Select(d => d.ID));
                    Assert.DoesNotContain(requested.ID, control.DeviceRequestings.Select(d => d.ID));

                    // ToList takes a copy, so the loop does not walk DeviceRequestings while
                    // confirmations change it.
                    foreach (var d in control.DeviceRequestings.ToList()) control.Confirm(d);
                    // Waits until the control has left the form before checking that nothing is
                    // left to confirm.
                    await Until(() => control.Parent == null);

                    Assert.Empty(control.DeviceRequestings);
                    Assert.Null(control.Parent);
                    var mode = MeasureDataCaller.GetMeasureData().MeasureDatas.Single(q => q.IDDevice == requesting.ID).CalibMode;
                    // On the service, the confirmed device's mode is now Requested rather than
                    // Requesting.
                    Assert.Equal((int)EnumCalibMode.Requested, mode);
                }
            }
            finally
            {
                // Puts back, on the service, every device whose mode now differs from the
                // snapshot. Devices missing from the snapshot are left alone.
                foreach (var d in MeasureDataCaller.GetMeasureData().MeasureDatas.Where(q => before.TryGetValue(q.IDDevice.Value, out var m) && m != (q.CalibMode ?? 0)))
                    MeasureDataCaller.Put(d.IDDevice.Value, (EnumCalibMode)before[d.IDDevice.Value]);
            }
        });

        [Fact]
        public void CalibRequest_AConfirmationMovesTheDeviceToRequested_AFreshReadReplacesBoth()
        {
            // Local devices at positions 2 and 1, so the control's ordering is tested without the
            // service.
            DeviceConfigEntity a = new DeviceConfigEntity { ID = Guid.NewGuid(), Central = "1", Position = "2" }, b = new DeviceConfigEntity { ID = Guid.NewGuid(), Central = "1", Position = "1" };
            var control = new CalibRequestControl();
            DTO.Interfaces.IUpdateCalibMode raised = null;
            control.OnConfirm += (s, e) => raised = e;

            // The duplicate a must collapse to one entry, and the list comes back ordered by
            // position: b (1) before a (2).
            control.RequestingCalibMode(new List<DeviceConfigEntity> { a, b, a }, new List<DeviceConfigEntity>());
            Assert.Equal(new[] { b.ID, a.ID }, control.DeviceRequestings.Select(d => d.ID));

            // Only the OnConfirm event is checked here. It carries a's ID and the Requested mode.
            control.Confirm(a);
            Assert.Equal(a.ID, raised.IDDevice);
            Assert.Equal(EnumCalibMode.Requested, raised.CalibMode);

            // A null requesting list leaves only b requesting. The requested entry, a new object
            // with a's ID, is resolved to the same a instance the control already held.
            control.RequestingCalibMode(null, new List<DeviceConfigEntity> { new DeviceConfigEntity { ID = a.ID } });
            Assert.Equal(new[] { b.ID }, control.DeviceRequestings.Select(d => d.ID));
            Assert.Same(a, control.DeviceRequesteds.Single());

            // An empty requesting list together with a null requested list clears both.
            control.RequestingCalibMode(new List<DeviceConfigEntity>(), null);
            Assert.Empty(control.DeviceRequestings);
            Assert.Empty(control.DeviceRequesteds);
        }

        [Theory]
        [InlineData("1:3, 1,,1|2:|3:10,2", "1,2,3,10")]
        [InlineData("1:AO2,7|2:7, 12", "7,12,AO2")]
        public void ChannelMap_TrimsDropsEmptiesAndOrdersChannelsNumerically(string map, string columns)
        {
            // Builds the raw map from the inline text: '|' separates entries, ':' separates key
            // from channels, and ',' separates channels. An empty channel part becomes null, so
            // "2:" maps key 2 to null.
            var raw = map.Split('|').Select(p => p.Split(':')).ToDictionary(p => p[0], p => p[1] == "" ? null : p[1].Split(',').ToList());
            var normalized = AGAOSendingBack.NormalizeChannelMap(raw);
            // Normalizing keeps every key, including those whose channel list was null.
            Assert.Equal(raw.Keys, normalized.Keys);
            Assert.All(normalized.Values, v => Assert.DoesNotContain(v, c => c == "" || c != c.Trim()));
            // Columns are the distinct channels across all keys, numbers first in numeric order
            // and names after them. "1:AO2,7|2:7, 12" gives 7, 12, AO2.
            Assert.Equal(columns.Split(','), AGAOSendingBack.GetChannelColumns(normalized));
        }

        [Theory]
        [InlineData(EnumChartDrawingType.ZeroOneView, 50, 0)]
        [InlineData(EnumChartDrawingType.ZeroOneView, 600, 0.5)]
        [InlineData(EnumChartDrawingType.ZeroOneView, 5000, 1)]
        [InlineData(EnumChartDrawingType.FullView, 5000, 5000)]
        public void ChartDrawing_ZeroOneViewScalesBetweenMinAndMax(EnumChartDrawingType type, double value, double drawn)
        {
            // With min 100 and max 1100, ZeroOneView maps a value to (value - min) / (max - min)
            // clamped to 0..1. So 600 gives 500/1000 = 0.5, 50 gives 0, and 5000 gives 1. FullView
            // returns the value unchanged. Results are compared to 6 decimal places.
            Assert.Equal(drawn, ChartDrawingControl.ToAxisValue(type, value, 100, 1100), 6);
        }

        [Fact]
        public void ChartDrawing_FullViewAxisHoldsMinMaxAndEveryValue()
        {
            // FullView widens the range to cover every value: min(100, 40) = 40 and max(1100, 500)
            // = 1100. ZeroOneView gives 0 to 1 even when a value exceeds max.
            ChartDrawingControl.GetAxisRange(EnumChartDrawingType.FullView, 100, 1100, new[] { 40.0, 500 }, out var min, out var max);
            Assert.Equal((40.0, 1100.0), (min, max));
            ChartDrawingControl.GetAxisRange(EnumChartDrawingType.ZeroOneView, 100, 1100, new[] { 40.0, 5000 }, out min, out max);
            Assert.Equal((0.0, 1.0), (min, max));
        }
    }
}
