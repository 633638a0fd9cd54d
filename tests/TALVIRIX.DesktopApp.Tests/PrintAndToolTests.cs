/*
 * Exercises printing, the update check, the logs opener and the frmTest measure inserter against
 * the shared service. OnSta wraps FormThread.Run: it answers every message box with OK and also
 * drives the print preview and the print dialog, so printing runs through with no user. The print
 * test waits for a new PDF in the folders Pdfs lists. The other tests change
 * ApplicationConfig.json, PATH or frmTest's data file, and put back or delete what they changed.
 */
using ClassHelper;
using DatabaseEntity.dbKSP3;
using DTO.ModelHelpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.Configs;
using TALVIRIX.DesktopApp.CustomUI.Components;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Home;
using TALVIRIX.DesktopApp.ServiceCaller;
using TALVIRIX.DesktopApp.UserControls.TestTools;
using TALVIRIX.DesktopApp.Views;
using Xunit;

using static TALVIRIX.DesktopApp.Tests.FormThread;

namespace TALVIRIX.DesktopApp.Tests
{
    [Collection("ReaderService")]
    public class PrintAndToolTests
    {
        private readonly ReaderServiceFixture service;
        public PrintAndToolTests(ReaderServiceFixture fixture) { service = fixture; }

        // Each window is answered: message boxes recorded and closed, the preview's "In" pressed then closed,
        // the print dialog's OK pressed.
        private static List<string> OnSta(Func<Task> body) => Run(m => body(), DialogResult.OK, f =>
        {
            // In the preview, the print handler is called through reflection with (null,
            // EventArgs.Empty) and the preview is then closed. A window named DialogForm gets its
            // OK button pressed. Any other window is left as it is.
            if (f is frmPreviewPrint) { Invoke(f, "tButtonNotFocus_print_Click"); f.Close(); }
            else if (f.GetType().Name == "DialogForm") All(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
        });

        /// <summary>
        /// The user's PDF folder and the cups-pdf spool folder are scanned only if they exist. The
        /// test compares the list it takes beforehand with later lists.
        /// </summary>
        private static string[] Pdfs() => new[] { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"), "/var/spool/cups-pdf/ANONYMOUS" }
            .Where(Directory.Exists).SelectMany(d => Directory.GetFiles(d, "*.pdf")).ToArray();

        [Theory]
        [InlineData(eMenuControl.ViewList_Print)]
        [InlineData(eMenuControl.ViewList_PrintPreview)]
        public void Print_SendsTheShownChartToTheDefaultPrinter(eMenuControl menu)
        {
            var before = Pdfs();
            OnSta(async () =>
            {
                var device = (await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>()).First();
                using (var form = new frmMain { ClientSize = new Size(1600, 900) })
                {
                    // The chart of the first device is loaded, then the menu handler is called
                    // with (null, menu) and its returned Task awaited. This covers both printing
                    // and the preview path.
                    await form.LoadChartByIDDevice(device.ID);
                    await (Task)Invoke(form, "OnMenuClick", null, menu);
                    // drawn at 0,0 a pixel to a hundredth of an inch, the exported page fits the A4 paper turned to landscape
                    var page = await ((IPrintable)Get<ViewMainController>(form, "mainControllerView2").GetCurrentUI()).ExportPrintPage();
                    var paper = new PreviewPrintData().PrinterSettings.DefaultPageSettings.PaperSize;
                    // PaperSize keeps portrait sizes, as PreviewPrintData_ChoosesA4Landscape
                    // shows, so the landscape page's width is checked against the paper's height
                    // and its height against the paper's width.
                    Assert.InRange(page.Width, 1, paper.Height);
                    Assert.InRange(page.Height, 1, paper.Width);
                }
                // The test waits up to 15 s for a new PDF that is not empty.
                await Until(() => Pdfs().Except(before).Any(f => new FileInfo(f).Length > 0));
            });
        }

        [Theory]
        [InlineData(null, "Link update empty. Please config in Configs/ApplicationConfig.json")]
        [InlineData(0, "You version is lastest!")]
        [InlineData(1, "Can't download file update: ")]
        [InlineData(-1, "Have error when check update. ")]
        public void CheckForUpdate_TellsWhatTheUpdateXmlOffers(int? minorStep, string message)
        {
            var folder = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var xml = Path.Combine(folder, "update.xml");
            // Under a test runner there may be no entry assembly, so the version falls back to
            // frmMain's assembly.
            var running = (Assembly.GetEntryAssembly() ?? typeof(frmMain).Assembly).GetName().Version;
            // 0 offers the running version, and 1 offers the next minor version with a setup file
            // that does not exist. For -1 and null, no xml is written, so -1 points at a missing
            // file and null leaves the URL empty.
            if (minorStep >= 0)
                File.WriteAllText(xml, $"<item><version>{new Version(running.Major, running.Minor + minorStep.Value, running.Build, running.Revision)}</version><url>missing-setup.zip</url></item>");
            var config = ApplicationConfig.PathFile;
            var saved = File.ReadAllText(config);
            var json = JObject.Parse(saved);
            json["FileLatestVersionUrl"] = minorStep == null ? "" : new Uri(xml).AbsoluteUri;
            File.WriteAllText(config, json.ToString());
            try
            {
                var shown = OnSta(async () =>
                {
                    using (var form = new frmMain()) Invoke(form, "checkForUpdateToolStripMenuItem_Click");
                });
                // Exactly one message box must appear. Its title is empty, so the recorded text
                // begins with ": ".
                Assert.StartsWith(": " + message, Assert.Single(shown));
            }
            finally { File.WriteAllText(config, saved); }
        }

        [Fact]
        public void OpenLogs_HandsTheLogsFolderToTheOpener()
        {
            var bin = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            // The fake xdg-open writes "$PWD/$1" to a file named opened, so the test sees the path
            // the app handed over, resolved against the working directory.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$PWD/$1\" > {bin}/opened\n");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x " + bin + "/xdg-open") { UseShellExecute = false }).WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            // The script's folder goes first on PATH so it is found before any real opener. PATH
            // is restored in the finally block.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try { OnSta(async () => { using (var form = new frmMain()) Invoke(form, "openLogsToolStripMenuItem_Click"); }); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            var opened = Path.Combine(bin, "opened");
            // The opener may write its file only after the form is gone, so the test polls up to
            // 50 times, 100 ms apart.
            for (int i = 0; i < 50 && !File.Exists(opened); i++) Thread.Sleep(100);
            Assert.Equal(Path.Combine(Environment.CurrentDirectory, "logs"), File.ReadAllText(opened).Trim());
            Assert.True(Directory.Exists("logs"));
        }

        /// <summary>
        /// The random flag is true whenever randomType is not 0. The defaults give the range 7000
        /// to 10000 with nothing added.
        /// </summary>
        private static string Settings(int device, string value, int randomType = 0, decimal from = 7000, decimal to = 10000, decimal add = 0) =>
            new InsertMeasure.MyData { daudo = device, value = value, timeAuto = 3, random = randomType != 0, randomType = randomType, fromValue = from, toValue = to, addValue = add }.ToJson(false);

        [Fact]
        public void ToolTest_InsertsAValueTheServiceTurnsIntoTheSensorValue_AndKeepsItsEditors()
        {
            var sensor = DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>().Result.First(q => q.CopyID != null && q.Detector != null);
            var formulas = DetectorConfigCaller.GetListDetector(sensor.Detector).Result.Formulas[sensor.Detector];
            // The expected sensor value is computed with the detector's own formulas for the same
            // reading, 4567.
            Assert.True(DetectorFormulaHelper.ApplyValue("4567", DetectorFormulaHelper.GetFormula(formulas, 4567), out var expected, out _));
            var settings = Settings(sensor.CopyID.Value, "4567");
            // One settings line in the data file makes frmTest open with exactly one InsertMeasure
            // editor.
            File.WriteAllLines(frmTest.PATH_FILE_DATA, new[] { settings });
            OnSta(async () =>
            {
                using (var form = new frmTest())
                {
                    form.Show();
                    var editor = Get<FlowLayoutPanel>(form, "flowLayoutPanel1").Controls.OfType<InsertMeasure>().Single();
                    await Task.Delay(1000); // its Load reads the devices
                    Get<Button>(editor, "button1").PerformClick();
                    // The group box reports "Insert done 1 " once the editor has inserted its
                    // first value.
                    await Until(() => Get<GroupBox>(editor, "groupBox1").Text.Contains("Insert done 1 "));
                    Invoke(form, "addNewInserterToolStripMenuItem_Click");
                    form.Close();
                }
            });
            var lines = File.ReadAllLines(frmTest.PATH_FILE_DATA);
            File.Delete(frmTest.PATH_FILE_DATA);
            // Adding an inserter and then closing saves both editors. The first line must come
            // back unchanged and a second line is added.
            Assert.Equal(2, lines.Length);
            Assert.Equal(settings, lines[0]);
            service.WaitForNextCycle();
            var data = MeasureDataCaller.GetMeasureData().MeasureDatas.Single(q => q.IDDevice == sensor.ID);
            Assert.Equal(("4567", expected), (data.RawValue, data.Value.Value));
        }

        [Theory]
        [InlineData("5000", 1, 7000, 7001, 0, 7000)]          // random: from the lower bound, below the upper one
        [InlineData("9990", 2, 7000, 10000, 20, 10000)]       // linear: stops at the upper bound
        [InlineData("7005", 2, 7000, 10000, -20, 7000)]       // linear: stops at the lower bound
        [InlineData("abc", 2, 8000, 8001, 0, 8000)]           // linear from no number: starts at random
        [InlineData("1234", 0, 7000, 10000, 0, 1234)]         // no random: the value stays
        public void GenarateValue_KeepsTheValueInsideItsBounds(string value, int type, int from, int to, int add, int expected)
        {
            using (var editor = new InsertMeasure())
            {
                editor.ImportData(Settings(1, value, type, from, to, add));
                // Type 1 picks a random start and type 2 moves it by add, as traced in the cases.
                // For example, 9990 + 20 = 10010 lies above 10000, so the value stops at 10000,
                // and 7005 - 20 = 6985 stops at 7000. A range of 7000 to 7001 leaves only 7000.
                editor.GenarateValue();
                Assert.Equal((decimal)expected, decimal.Parse(Get<TextBox>(editor, "text_value").Text));
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void InsertMeasure_ExportsTheSettingsItImported(int randomType)
        {
            var json = Settings(3, "8123", randomType, 100, 900, -5);
            using (var editor = new InsertMeasure())
            {
                editor.ImportData(json);
                // The exported JSON must equal the imported text for every random type, including
                // a negative add.
                Assert.Equal(json, editor.ExportJson());
            }
        }

        [Fact]
        public void PreviewPrintData_ChoosesA4Landscape()
        {
            var data = new PreviewPrintData();
            var page = data.PrinterSettings.DefaultPageSettings;
            Assert.Equal(("A4", true), (page.PaperSize.PaperName, page.Landscape));
            // The paper size keeps its portrait sizes, width below height, even with Landscape
            // set.
            Assert.True(page.PaperSize.Width < page.PaperSize.Height);
        }
    }
}
