/*
 * Drives the real main window against the service that the ReaderService collection fixture
 * shares. OnMainForm builds and shows frmMain inside FormThread.Run, so each test body runs on
 * that STA thread with every message box recorded and answered. Afterwards the form is closed with
 * the close confirmation skipped. LoadedMainScreen waits until the main screen has a selected
 * cabinet before any tile, log or menu is read. Tests that change ApplicationConfig.json or the UI
 * culture restore them or confine the change to their own thread.
 */
using DatabaseEntity.dbBridge;
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using DTO.Implements;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.Components;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Home;
using TALVIRIX.DesktopApp.ServiceCaller;
using TALVIRIX.DesktopApp.UserControls;
using TALVIRIX.DesktopApp.Views;
using Xunit;

using static TALVIRIX.DesktopApp.Tests.FormThread;

namespace TALVIRIX.DesktopApp.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, and they all share the same
    /// ReaderServiceFixture instance.
    /// </summary>
    [Collection("ReaderService")]
    public class MainScreenTests
    {
        private readonly ReaderServiceFixture fixture;
        public MainScreenTests(ReaderServiceFixture fixture) { this.fixture = fixture; }

        // frmMain started as Program does (shown, so frmMain_Load runs) on an STA thread; every message box is
        // recorded ("title: text") and answered with answer.
        private static void OnMainForm(Func<frmMain, List<string>, Task> body, DialogResult answer = DialogResult.Yes) => Run(async messages =>
        {
            var form = new frmMain();
            form.Show();
            try { await body(form, messages); }
            finally
            {
                // The test may already have closed the form, hence the IsDisposed check. Skipping
                // the confirmation keeps this close from adding a question to messages.
                form.IsSkipConfirmClose = true;
                if (!form.IsDisposed) form.Close();
            }
        }, answer);

        /// <summary>
        /// The search is recursive, so controls nested in panels are found too. It gives null when
        /// nothing matches.
        /// </summary>
        private static Control Find(Control parent, string name) => parent.Controls.Find(name, true).FirstOrDefault();

        private static async Task<MainScreen> LoadedMainScreen(frmMain form)
        {
            var controller = Get<ViewMainController>(form, "mainControllerView2");
            // Wait pumps the window messages for up to 30 s, so the form's loading can run on this
            // same thread.
            Assert.True(Wait(() => controller.GetUI<MainScreen>()?.GetCabinetSelected() != null, 30), "the main screen shows no cabinet");
            return controller.GetUI<MainScreen>();
        }

        [Fact]
        public void Start_ShowsTheSeededCabinetsAndSensorsWithTheGreenIndicator()
        {
            OnMainForm(async (form, messages) =>
            {
                var screen = await LoadedMainScreen(form);
                var devices = await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();
                // The expected cabinets are the distinct Central values of all devices, sorted as
                // numbers. They must match the order of the cabinet buttons, for example "1", "2",
                // "10" rather than "1", "10", "2".
                var centrals = devices.Select(q => q.Central).Distinct().OrderBy(int.Parse).ToList();
                Assert.Equal(centrals, Find(screen, "panel_cabinets").Controls.Cast<Control>().Select(q => q.Name));
                Assert.Equal("1", screen.GetCabinetSelected().Name);
                foreach (var central in centrals.Take(2))
                {
                    screen.SetCabinetSelected(central);
                    // The tiles of a cabinet are named "tile_" plus the device ID and must follow
                    // the numeric Position order.
                    var expected = devices.Where(q => q.Central == central).OrderBy(q => int.Parse(q.Position)).Select(q => "tile_" + q.ID);
                    Assert.Equal(expected, Find(screen, "panel_sensors").Controls.Cast<Control>().Select(q => q.Name));
                }
                Assert.True(Get<WCFClient>(form, "wcfClient1").IsConnected);
                Assert.Empty(messages);
            });
        }

        [Fact]
        public void RawReading_BecomesTheSensorsValueOnTheUdpNotice()
        {
            OnMainForm(async (form, messages) =>
            {
                var screen = await LoadedMainScreen(form);
                // The device must be in cabinet 1, not switched off, and have a CopyID, because
                // measures are inserted under the CopyID rather than the ID.
                var device = (await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>()).First(q => q.Central == "1" && q.IsOff != true && q.CopyID != null);
                // A random reading from 1000 to 8999 keeps a value left over from an earlier run
                // from passing the test.
                var raw = new Random().Next(1000, 9000).ToString(CultureInfo.InvariantCulture);
                await MeasureCaller.InsertMeasure(new MeasureEntity { date_time = DateTime.Now, idDevice = device.CopyID.Value, Value = raw });
                // The fixture's wait runs on a pool thread, so the STA thread stays free while the
                // service takes its next cycle.
                await Task.Run(() => fixture.WaitForNextCycle());
                var data = MeasureDataCaller.GetMeasureData().MeasureDatas.Single(q => q.IDDevice == device.ID);
                Assert.Equal(raw, data.RawValue);

                var label = Find(Find(screen, "tile_" + device.ID), "label_value");
                // The tile shows the service's computed value formatted with "0.##", for example
                // 437.1 rather than 437.10. The log line must show the device name and the raw
                // reading as "f=".
                Assert.True(Wait(() => label.Text == data.Value?.ToString("0.##"), 20), $"tile shows {label.Text}, service {data.Value}");
                var logs = Get<ListBox>(screen, "listBox_logs").Items.Cast<string>();
                Assert.Contains(logs, q => q.Contains(device.Name) && q.Contains("f=" + raw));
            });
        }

        [Fact]
        public void ServiceDown_FetchAndCalibConfirmGetNothing_AndClosingEndsThePolling()
        {
            var config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configs", "ApplicationConfig.json");
            var saved = File.ReadAllText(config);
            var log = Path.Combine(ClassHelper.LogHelper.FolderLogs, $"{DateTime.Now:yyyy-MM-dd}.log");
            try
            {
                // Every service address in the config now points to port 1 instead of the
                // fixture's port. The finally block writes the saved text back.
                File.WriteAllText(config, saved.Replace(":" + fixture.Port, ":1"));
                Run(async messages =>
                {
                    var form = new frmMain();
                    // With no service reachable, the fetch returns null and the calibration update
                    // returns false.
                    Assert.Null(await form.FetchNewDataAndLogs(null, null));
                    Assert.False(await form.UpdateCalibMode(new UpdateCalibMode { IDDevice = Guid.NewGuid(), CalibMode = EnumCalibMode.Requested }));
                    typeof(frmMain).GetMethod("AutoFetchDataAndLogs", Any).Invoke(form, null);
                    await Task.Delay(1000);
                    // The log's length is noted before DisponseForm, so only the text written
                    // after it is read back and checked for the stop line.
                    var logged = File.Exists(log) ? new FileInfo(log).Length : 0;
                    form.DisponseForm();
                    await Task.Delay(1000);
                    form.Dispose();
                    using (var reader = new StreamReader(log))
                    {
                        reader.BaseStream.Seek(logged, SeekOrigin.Begin);
                        Assert.Contains("AutoFetchDataAndLogs stop", reader.ReadToEnd());
                    }
                });
            }
            finally { File.WriteAllText(config, saved); }
        }

        [Fact]
        public void MenuControl_RaisesEachValueThatOnMenuClickActsOn()
        {
            var menu = new MenuControl();
            var raised = new List<eMenuControl>();
            menu.MenuClick += (s, e) => raised.Add(e);
            // Each button is clicked through OnClick, and every raised value is collected.
            foreach (var button in menu.Controls[0].Controls.Cast<Control>()) Click(button);
            // Every value except None and ViewList_SettingPrintout must be raised exactly once.
            // The lists are compared after sorting, so a duplicate or a missing value fails.
            var expected = Enum.GetValues(typeof(eMenuControl)).Cast<eMenuControl>()
                .Where(q => q != eMenuControl.None && q != eMenuControl.ViewList_SettingPrintout);
            Assert.Equal(expected.OrderBy(q => q), raised.OrderBy(q => q));
        }

        [Fact]
        public void CheckLineOn10000ДS_SaysTheFeatureIsInDevelopment()
        {
            OnMainForm(async (form, messages) =>
            {
                await LoadedMainScreen(form);
                // The button is found by its name, which is "button_" plus the enum value.
                Click(Find(Get<MenuControl>(form, "menuControl1"), "button_" + eMenuControl.CheckLineOn10000ДS));
                Assert.True(Wait(() => messages.Count > 0, 10));
                // Exactly one message box must appear. It is recorded as "title: text", so the
                // text is checked at its end.
                Assert.EndsWith("Tính năng đang phát triển", messages.Single());
            });
        }

        /// <summary>
        /// With the confirmation skipped, the form closes without a question. Otherwise one
        /// question is asked, and Yes closes the form while No leaves it open and visible.
        /// </summary>
        [Theory]
        [InlineData(true, DialogResult.Yes, false, 0)]
        [InlineData(false, DialogResult.Yes, false, 1)]
        [InlineData(false, DialogResult.No, true, 1)]
        public void FilesOutput_ExitsAfterTheConfirmationWhenItIsAsked(bool skipConfirm, DialogResult answer, bool staysOpen, int questions)
        {
            OnMainForm(async (form, messages) =>
            {
                await LoadedMainScreen(form);
                form.IsSkipConfirmClose = skipConfirm;
                Get<ToolStripMenuItem>(form, "outputToolStripMenuItem").PerformClick();
                // The first wait ends once the form is gone, or once a question was recorded and
                // its box has closed. The second wait gives the close up to 2 more seconds.
                Wait(() => form.IsDisposed || messages.Count > 0 && !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"), 10);
                Wait(() => form.IsDisposed, 2);
                Assert.Equal(staysOpen, !form.IsDisposed && form.Visible);
                Assert.Equal(questions, messages.Count(q => q.StartsWith("Xác nhận - Confirm")));
            }, answer);
        }

        [Theory]
        [InlineData("vi", "Tệp", "Màn hình 2 cột")]
        [InlineData("en", "Files", "Main 2 columns")]
        public void Language_GivesTheMenusInThatLanguage(string language, string files, string mainScreen)
        {
            string[] texts = null;
            // A thread of its own is enough here, because the form is only built and never shown.
            // The culture is set before the constructor runs, so the menu texts are read in that
            // language.
            var thread = new Thread(() =>
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                using (var form = new frmMain())
                {
                    var button = Find(Get<MenuControl>(form, "menuControl1"), "button_" + eMenuControl.ViewList_CollumCount2);
                    texts = new[] { Get<ToolStripMenuItem>(form, "filesToolStripMenuItem").Text, button.Text };
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // texts is set inside the thread and read only after Join.
            Assert.Equal(new[] { files, mainScreen }, texts);
        }
    }
}
