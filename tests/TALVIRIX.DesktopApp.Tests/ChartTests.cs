/*
 * Drives the desktop app's chart views against the Reader service shared through the ReaderService
 * collection, and checks what they show against what the service callers return; the views are
 * Chart1 inside frmMain, Chart2v2, Chart4v2 and LPView. UI tests run their bodies through OnSta. A
 * dialog that an awaited Show… call opens modally is answered by Answer, which must be set up
 * before that call. Expected values come from the service: Device picks one device by Central and
 * Position, and Report gives the values a column should plot. Asserts rely on seeded data
 * (MaxChart 1210; ten devices in Central 1, eight in 2, four in 3), and tests that change a device
 * write its old state back, because later tests share the same service.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.Chart1Components;
using TALVIRIX.DesktopApp.CustomUI.UserControls.CommentReportDataControls;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Devices;
using TALVIRIX.DesktopApp.CustomUI.UserControls.DialogControls;
using TALVIRIX.DesktopApp.CustomUI.UserControls.LocalPreview;
using TALVIRIX.DesktopApp.ServiceCaller;
using TALVIRIX.DesktopApp.Views;
using Xunit;
using static TALVIRIX.DesktopApp.Tests.FormThread;

namespace TALVIRIX.DesktopApp.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so these UI tests and DetectorTests
    /// never change the shared service at the same time.
    /// </summary>
    [Collection("ReaderService")]
    public class ChartTests
    {
        /// <summary>
        /// Asking for the fixture makes xUnit create it for the collection before any of these
        /// tests run.
        /// </summary>
        public ChartTests(ReaderServiceFixture fixture) { }

        /// <summary>
        /// The argument that Run passes to its body is dropped here; DetectorTests' OnForm shows it
        /// is the list of recorded message boxes.
        /// </summary>
        private static void OnSta(Func<Task> body) => Run(m => body());

        // answers the next modal dialog holding a T as a user would, then presses OK.
        private static void Answer<T>(Action<T> fill) where T : DialogControlBase
        {
            // A modal dialog blocks the awaited call that shows it, so the test cannot reach it
            // directly; a Forms timer ticks on the message loop the dialog keeps running and polls
            // every 100 ms.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += async (s, e) =>
            {
                // Only the direct child controls of each open form are searched, so T must sit at
                // the top level of the dialog's form.
                var dialog = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<T>()).FirstOrDefault();
                if (dialog == null) return;
                // The timer is disposed before the awaited accept, so a tick during AcceptAsync
                // cannot find the same dialog and answer it twice.
                timer.Dispose();
                fill(dialog);
                await dialog.AcceptAsync();
            };
            timer.Start();
        }

        /// <summary>
        /// Single throws unless exactly one device has this Central and Position, so the seed must
        /// hold one device per pair.
        /// </summary>
        private static async Task<DeviceConfigEntity> Device(string central = "1", string position = "1") =>
            (await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>()).Single(d => d.Central == central && d.Position == position);

        /// <summary>
        /// Single also asserts that loading leaves exactly one Chart1 among the form's controls.
        /// </summary>
        private static async Task<Chart1> ShowChart1(frmMain form, Guid id)
        {
            await form.LoadChartByIDDevice(id);
            return All(form).OfType<Chart1>().Single();
        }

        /// <summary>
        /// Rows without a Value or MeasureTime are dropped and the rest sorted by time, which gives
        /// the sequence a column's points are compared with.
        /// </summary>
        private static async Task<List<double>> Report(DateTime from, DateTime to, Guid id) =>
            (await MeasureDataCaller.GetMeasureDataReport(from, to, id)).MeasureDatas
                .Where(q => q.IDDevice == id && q.Value != null && q.MeasureTime != null).OrderBy(q => q.MeasureTime).Select(q => q.Value.Value).ToList();

        [Fact]
        public void Chart1_ShowsTheSensorValuesInTheDetectorRangeWithItsComments() => OnSta(async () =>
        {
            var device = await Device();
            // The test expects Chart1 to list this comment, so its range, from 9 to 3 minutes ago,
            // is placed in the recent past.
            var comment = new CommentMeasureDataEntity { ID = Guid.NewGuid(), IDDevice = device.ID, FromTime = DateTime.Now.AddMinutes(-9), ToTime = DateTime.Now.AddMinutes(-3), UserName = "A", Comment = "kiểm tra" };
            Assert.True(await CommentMeasureDataCaller.SaveComment(comment) > 0);
            using (var form = new frmMain())
            {
                var chart = await ShowChart1(form, device.ID);
                var column = All(chart).OfType<ChartColumn>().Single();
                Assert.Equal(device.ID, chart.Sensor.ID);
                Assert.Equal(1210, column.Detector.MaxChart);
                // With no TimeReader on the device, the column is expected to fall back to 8
                // seconds per pixel.
                Assert.Equal(device.TimeReader ?? 8, column.SecondInAPixel);
                Assert.NotEmpty(column.Points);
                Assert.Equal(await Report(chart.BottomTime, chart.TopTime, device.ID), column.Points.Select(p => p.Value));
                Assert.Contains(column.Comments, c => c.ID == comment.ID);
            }
        });

        /// <summary>
        /// The layout type is paired with the number of devices it shows side by side; both counts
        /// are at least 2, which the check on devices[1] needs.
        /// </summary>
        [Theory]
        [InlineData(typeof(Chart2v2), 2)]
        [InlineData(typeof(Chart4v2), 4)]
        public void ChartNv2_ShowsTheDetailConfigSensorsSideBySide(Type type, int count) => OnSta(async () =>
        {
            var devices = (await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>()).Take(count).ToList();
            var config = new frmMain.ChartDetailConfig { TopTime = DateTime.Now, SecondInAPixel = 8, SelectedDevices = devices, ColumnCount = count };
            var view = (ChartLayoutBase)Activator.CreateInstance(type);
            // LoadUI is given no parents here and is expected to write the BottomTime it computes
            // back into config, which the last assert checks.
            await ((IChartLayoutBaseLoadUI)view).LoadUI(config, null, null);
            var columns = All(view).OfType<ChartColumn>().ToList();
            Assert.Equal(devices.Select(d => d.ID), columns.Select(c => c.Device.ID));
            // Each column must load the detector that its device names, not a shared one.
            Assert.All(columns, c => Assert.Equal(c.Device.Detector, c.Detector.ID));
            Assert.Equal(await Report(view.BottomTime, view.TopTime, devices[1].ID), columns[1].Points.Select(p => p.Value));
            Assert.Equal(view.BottomTime, config.BottomTime);
        });

        [Fact]
        public void LPView_ShowsThePageOfTheCabinet_AClickOpensTheSensorChart_TheCabinetChanges() => OnSta(async () =>
        {
            using (var form = new frmMain())
            {
                var view = new LPView();
                // With no Central chosen, the view is expected to pick "1" and show page 1, that
                // is positions 1 to 10.
                await view.LoadUI(new frmMain.LPViewConfig { TopTime = DateTime.Now, SecondInAPixel = 8, Page = 1, SelectedCentral = null }, form, form);
                var columns = All(view).OfType<ChartColumn>().ToList();
                Assert.Equal("1", view.ViewConfig.SelectedCentral);
                Assert.Equal(10, columns.Count);
                Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), columns.Select(c => c.Device.Position));

                // The column list from before is reused: the view keeps its ten columns, fills
                // four with Central 3's devices and leaves the rest with no Device.
                await view.SelectCentral("3");
                Assert.Equal(new[] { "1", "2", "3", "4" }, columns.Where(c => c.Device != null).Select(c => c.Device.Position));
                Assert.All(columns.Where(c => c.Device != null), c => Assert.Equal("3", c.Device.Central));

                // MouseEventArgs takes button, clicks, x, y and wheel delta: here one left click
                // at (1, 1).
                var press = new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0);
                // The protected mouse handlers are called by name to give the third column a full
                // press-and-release click.
                Invoke(columns[2], "OnMouseDown", press);
                Invoke(columns[2], "OnMouseUp", press);
                // The chart opens asynchronously, so the test waits until the form holds a Chart1
                // with a Sensor.
                await Until(() => All(form).OfType<Chart1>().Any(c => c.Sensor != null));
                Assert.Equal(columns[2].Device.ID, All(form).OfType<Chart1>().Single().Sensor.ID);
            }
        });

        [Fact]
        public void TimeJobs_OnlineFollowsNewData_SetTimeAndSavedTimeGoOffline() => OnSta(async () =>
        {
            using (var form = new frmMain())
            {
                var chart = await ShowChart1(form, (await Device()).ID);
                var before = MeasureDataCaller.GetInfoTimeFetchDataInService().LatestFetchDataInService;
                await chart.SetModeOnline(true);
                // InRange is inclusive, and the upper bound is read after the switch to online, so
                // a fetch that runs in between still passes.
                Assert.InRange(chart.TopTime, before, MeasureDataCaller.GetInfoTimeFetchDataInService().LatestFetchDataInService);
                var next = chart.TopTime.AddSeconds(5);
                // While online, each new fetch time becomes TopTime.
                await chart.SetLatestFetchData(next);
                Assert.Equal(next, chart.TopTime);

                var chosen = new DateTime(2024, 3, 4, 5, 6, 7);
                Answer<SetTimeControl>(d => d.Value = chosen);
                await chart.ShowSetTimeDialog();
                // Choosing a time in the dialog moves TopTime there and leaves online mode; a
                // later fetch then no longer moves the chart.
                Assert.Equal((chosen, false), (chart.TopTime, chart.IsOnline));
                await chart.SetLatestFetchData(DateTime.Now);
                Assert.Equal(chosen, chart.TopTime);

                // Saving TopTime and going online again shows that GoToSavedTime leaves online
                // mode and returns to the chosen time.
                await chart.SetSavedTimeByTimeTop();
                await chart.SetModeOnline(true);
                await chart.GoToSavedTime();
                Assert.Equal((chosen, false), (chart.TopTime, chart.IsOnline));
            }
        });

        [Fact]
        public void OnOffLine_TheChoiceReachesTheCallbackAndTheService() => OnSta(async () =>
        {
            var device = await Device("2", "1");
            using (var form = new frmMain())
            {
                var chart = await ShowChart1(form, device.ID);
                bool? chosen = null;
                Answer<OnOffLineControl>(d => d.IsOff = true);
                await chart.ShowOnOffLine(async (sensor, isOff) =>
                {
                    chosen = isOff;
                    await DeviceConfigCaller.UpdateOnOff(sensor.ID, isOff);
                });
                // chosen stays null unless the chart calls the callback with the dialog's choice,
                // so this also proves the callback ran.
                Assert.True(chosen);
                Assert.True((await Device("2", "1")).IsOff);
                // Writes the seeded IsOff value back so that later tests see the device as it was.
                await DeviceConfigCaller.UpdateOnOff(device.ID, device.IsOff);
            }
        });

        [Fact]
        public void Remark_SendsTheCommentAndKeepsANewUser() => OnSta(async () =>
        {
            var device = await Device("1", "2");
            // A random six-character name makes sure the user list gains an entry it cannot
            // already hold.
            var user = "U" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var form = new frmMain())
            {
                var chart = await ShowChart1(form, device.ID);
                // focused starts false, so the later assert also fails if the dialog was never
                // filled.
                var (from, to, focused) = (chart.TopTime.AddMinutes(-20), chart.TopTime.AddMinutes(-5), false);
                Answer<CommentReportDataControl>(d =>
                {
                    // as after the OK button's warning, a click on a picker takes the keyboard from the button
                    var picker = All(d).OfType<DateTimePicker>().First();
                    All(d).OfType<Button>().First().Focus();
                    Invoke(picker, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    // Processing pending messages lets the mouse-down's focus change take effect
                    // before Focused is read.
                    Application.DoEvents();
                    focused = picker.Focused;
                    (d.UserName, d.Comment, d.FromTime, d.ToTime) = (user, "ghi chú", from, to);
                });
                // The chart saves the comment through the service and the user name through
                // frmMain's callbacks, which GetUserComment reads back.
                await chart.ShowComment(async c => (await CommentMeasureDataCaller.TrySaveComment(c)).Data, form.SaveUserComment, form.GetUserComment);
                Assert.True(focused);
                Assert.Contains(user, await form.GetUserComment());
                var column = All(chart).OfType<ChartColumn>().Single();
                // The exact range is compared, so the chart must keep the times as entered.
                Assert.Contains(column.Comments, c => c.UserName == user && c.Comment == "ghi chú" && (c.FromTime, c.ToTime) == (from, to));
            }
        });

        [Fact]
        public void ViewConfig_SavesTheDeviceThroughFrmMainAndReloadsTheChart() => OnSta(async () =>
        {
            var device = await Device("1", "3");
            using (var form = new frmMain())
            {
                var chart = await ShowChart1(form, device.ID);
                bool? completed = null;
                // " 3, ,4" is expected to be saved as "3,4", with spaces and empty entries
                // dropped.
                Answer<ConfigDeviceControl>(d => { d.DetectorID = "CH4"; d.TimeReader = 4; d.AGChannels = " 3, ,4"; });
                await chart.ShowConfig(form, ok => completed = ok);
                var saved = await Device("1", "3");
                Assert.True(completed);
                Assert.Equal(("CH4", 4, "3,4"), (saved.Detector, saved.TimeReader, saved.PA_AGChannels));
                // The chart reloads with the new TimeReader as seconds per pixel and the CH4
                // detector's MaxChart of 1210.
                Assert.Equal((4, 1210.0), (chart.SecondInAPixel, chart.ChartData.DetectorConfig.MaxChart));
                // device was read before the change, so saving it puts the seeded configuration
                // back.
                Assert.True(await form.SaveDevice(device));
            }
        });

        [Theory]
        [InlineData(8, 0)]
        [InlineData(8, 450)]
        [InlineData(1, 37)]
        public void TimeToPixelAndBack(int secondInAPixel, float pixel)
        {
            var top = new DateTime(2024, 1, 1, 12, 0, 0);
            var time = ChartColumn.PixelToTime(top, pixel, secondInAPixel);
            // PixelToTime goes back pixel × secondInAPixel seconds from top; for example, 450
            // pixels at 8 s give 3600 s, so 11:00.
            Assert.Equal(top.AddSeconds(-pixel * secondInAPixel), time);
            // TimeToPixel must invert PixelToTime exactly for these inputs.
            Assert.Equal(pixel, ChartColumn.TimeToPixel(top, time, secondInAPixel));
        }

        [Theory]
        [InlineData(-5, 0)]
        [InlineData(605, 50)]
        [InlineData(5000, 100)]
        public void ValueToPixel_StaysInTheWidth(double value, float pixel)
        {
            // The range 0..1210 is spread over a width of 101, whose last pixel is 100: 605 is
            // half, giving 50; -5 clamps to 0 and 5000 to 100. The values are compared to 3
            // decimals.
            Assert.Equal(pixel, ChartColumn.ValueToPixel(value, 0, 1210, 101), 3);
        }

        [Theory]
        [InlineData("1", 1, 10)]
        [InlineData("2", 1, 8)]
        [InlineData("1", 2, 0)]
        public async Task LPViewConfig_PagesTheCabinetByPosition(string central, int page, int count)
        {
            var config = new frmMain.LPViewConfig { SelectedCentral = central, Page = page };
            var devices = await config.GetDeviceConfigs();
            // Pages hold ten positions each, so page 2 of Central 1 starts at 11 and, with count
            // 0, must be empty; Central 2 fits on one page with positions 1 to 8.
            Assert.Equal(Enumerable.Range((page - 1) * 10 + 1, count).Select(i => i.ToString()), devices.Select(d => d.Position));
            Assert.All(devices, d => Assert.Equal(central, d.Central));
        }

        /// <summary>
        /// The seconds are kept and the 750 ms are dropped rather than rounded up, so only whole
        /// seconds survive the settings.
        /// </summary>
        [Fact]
        public void SavedTime_RoundTripsThroughTheSettingsToTheSecond() => OnSta(async () =>
        {
            using (var form = new frmMain())
            {
                var time = new DateTime(2023, 12, 31, 23, 59, 58, 750);
                Assert.True(await form.SaveSavedTime(time));
                Assert.Equal(time.AddMilliseconds(-750), await form.GetSavedTime());
            }
        });
    }
}
