/*
 * Drives the detector and formula editor frmDetectorFomula through its designer-named controls
 * against the shared Reader service, and checks its tree, formula rows and messages against what
 * DetectorConfigCaller returns. OnForm shows a new window for each test and hands the body the
 * recorded message boxes. Most tests first call SelectDetector, which waits for the tree to load
 * and selects a detector with at least two formulas; later asserts index formulas[0] and
 * formulas[1]. The save test creates TEST-DETECTOR and then deletes it, so later tests see the
 * service as seeded.
 */
using DatabaseEntity.dbKSP3;
using DTO.ModelHelpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Detectors;
using TALVIRIX.DesktopApp.ServiceCaller;
using TALVIRIX.DesktopApp.Views;
using Xunit;

using static TALVIRIX.DesktopApp.Tests.FormThread;

namespace TALVIRIX.DesktopApp.Tests
{
    [Collection("ReaderService")]
    public class DetectorTests
    {
        public DetectorTests(ReaderServiceFixture fixture) { }

        // The window shown on an STA thread; every message box is recorded ("title: text") and answered Yes.
        private static void OnForm(Func<frmDetectorFomula, List<string>, Task> body) => Run(async messages =>
        {
            // Each test gets its own window, which is disposed once the body's task completes.
            using (var form = new frmDetectorFomula())
            {
                // Show is not modal, so the body keeps running while the window is open.
                form.Show();
                await body(form, messages);
            }
        });

        /// <summary>
        /// FormThread.Click is written out because this method's own name would otherwise hide the
        /// statically imported one.
        /// </summary>
        private static void Click(frmDetectorFomula form, string button) => FormThread.Click(Get<Button>(form, button));
        private static List<DetectorFomulaControl> Rows(frmDetectorFomula form) => Get<FlowLayoutPanel>(form, "flowLayoutPanel1").Controls.OfType<DetectorFomulaControl>().ToList();
        private static DetectorConfigControl Config(frmDetectorFomula form) => Get<DetectorConfigControl>(form, "detectorConfigControl1");
        private static TreeView Tree(frmDetectorFomula form) => Get<TreeView>(form, "treeView_detector");
        /// <summary>
        /// Detector nodes sit two levels below the roots, under group nodes; only that third level
        /// is returned.
        /// </summary>
        private static IEnumerable<TreeNode> Detectors(frmDetectorFomula form) => Tree(form).Nodes.Cast<TreeNode>().SelectMany(r => r.Nodes.Cast<TreeNode>()).SelectMany(g => g.Nodes.Cast<TreeNode>());

        private static async Task<List<DetectorFormulaConfigEntity>> FormulasOf(string id)
        {
            // Formulas are sorted by FromValue, the order in which the form is expected to list
            // its rows.
            return (await DetectorConfigCaller.GetListDetector()).Formulas.Values.SelectMany(q => q).Where(q => q.IDDetector == id).OrderBy(q => q.FromValue).ToList();
        }

        // Selects the first detector with formulas; returns its formulas in the service.
        private static async Task<List<DetectorFormulaConfigEntity>> SelectDetector(frmDetectorFomula form)
        {
            await Until(() => Detectors(form).Any());
            foreach (var node in Detectors(form))
            {
                var formulas = await FormulasOf(((DetectorConfigEntity)node.Tag).ID);
                // Detectors with fewer than two formulas are skipped because the tests index the
                // second formula.
                if (formulas.Count < 2) continue;
                Tree(form).SelectedNode = node;
                // The wait ends only when the rows hold the service's formulas in the same order,
                // so an earlier selection still loading cannot pass.
                await Until(() => Config(form).IsEdit && Rows(form).Select(r => r.Entity.ID).SequenceEqual(formulas.Select(q => q.ID)));
                return formulas;
            }
            throw new Exception("no detector with formulas");
        }

        private static async Task AddCopy(frmDetectorFomula form)
        {
            var before = Rows(form).FirstOrDefault();
            Click(form, "tButtonNotFocus_addCopy");
            // Comparing the first row with the old one by reference waits until the rows are
            // rebuilt, and the copy must leave edit mode, since it is a new detector.
            await Until(() => !Config(form).IsEdit && Rows(form).Count > 0 && Rows(form)[0] != before);
        }

        [Fact]
        public void Tree_GroupsTheServiceDetectors() => OnForm(async (form, messages) =>
        {
            var detectors = (await DetectorConfigCaller.GetListDetector()).Detectors.Values.ToList();
            await Until(() => Detectors(form).Count() == detectors.Count);
            // A detector with a blank Group is expected under "Chưa phân loại"; both sides are
            // sorted because the order of groups is not checked.
            Assert.Equal(detectors.Select(d => string.IsNullOrWhiteSpace(d.Group) ? "Chưa phân loại" : d.Group).Distinct().OrderBy(g => g),
                Tree(form).Nodes[0].Nodes.Cast<TreeNode>().Select(g => g.Text).OrderBy(g => g));
        });

        [Fact]
        public void Select_LoadsDetectorAndFormulasByFromValue() => OnForm(async (form, messages) =>
        {
            var formulas = await SelectDetector(form);
            Assert.Equal(formulas[0].IDDetector, Config(form).Entity.ID);
            Assert.Equal(formulas.Select(q => q.FromValue).OrderBy(v => v), Rows(form).Select(r => r.Entity.FromValue));
        });

        [Fact]
        public void AddCopy_CopiesFormulasWithNewIDs_NewStartsFromCalibration() => OnForm(async (form, messages) =>
        {
            var formulas = await SelectDetector(form);
            await AddCopy(form);
            Assert.Equal(formulas.Select(q => q.FormulaOfValue), Rows(form).Select(r => r.Entity.FormulaOfValue));
            Assert.Empty(Rows(form).Select(r => r.Entity.ID).Intersect(formulas.Select(q => q.ID)));

            var calib = MeasureDataCaller.GetCalibFormula();
            // A group node holds no detector, so add-copy then starts from the calibration
            // formulas, one row for each entry of Requeting and Requeted.
            Tree(form).SelectedNode = Tree(form).Nodes[0].Nodes[0];
            Click(form, "tButtonNotFocus_addCopy");
            await Until(() => Rows(form).Count == calib.Requeting.Count + calib.Requeted.Count);
        });

        [Fact]
        public void FormulaRows_AddAndRemoveSelected() => OnForm(async (form, messages) =>
        {
            var formulas = await SelectDetector(form);
            // tButtonNotFocus2 adds one row and tButtonNotFocus3 removes the selected rows; after
            // removing the first, formulas[1] leads.
            Click(form, "tButtonNotFocus2");
            Assert.Equal(formulas.Count + 1, Rows(form).Count);
            Rows(form)[0].IsSelected = true;
            Click(form, "tButtonNotFocus3");
            Assert.Equal(formulas.Count, Rows(form).Count);
            Assert.Equal(formulas[1].ID, Rows(form)[0].Entity.ID);
        });

        [Fact]
        public void Save_ShowsValidationError_ElseSavesUnderDetectorID_AndDelete_RemovesIt() => OnForm(async (form, messages) =>
        {
            var formulas = await SelectDetector(form);
            await AddCopy(form);
            Config(form).Entity = new DetectorConfigEntity { ID = "TEST-DETECTOR", Group = "Test", MaxChart = 100, MaxHightChart = 1000 };
            // The empty row added before saving is expected to fail validation, so the form shows
            // one message starting with "Lỗi" and nothing reaches the service.
            Click(form, "tButtonNotFocus2");
            Click(form, "tButtonNotFocus1");
            await Until(() => messages.Count == 1);
            Assert.StartsWith("Lỗi", messages[0]);
            Assert.Empty(await FormulasOf("TEST-DETECTOR"));

            // The row added by tButtonNotFocus2 is expected to be last; once it is removed, only
            // the copied formulas are saved under the new ID.
            Rows(form).Last().IsSelected = true;
            Click(form, "tButtonNotFocus3");
            Click(form, "tButtonNotFocus1");
            await Until(() => Detectors(form).Any(n => n.Text == "TEST-DETECTOR"));
            Assert.Equal(formulas.Select(q => q.FormulaOfValue), (await FormulasOf("TEST-DETECTOR")).Select(q => q.FormulaOfValue));

            Tree(form).SelectedNode = Detectors(form).First(n => n.Text == "TEST-DETECTOR");
            Click(form, "tButtonNotFocus_delete");
            // Requiring a non-empty tree keeps a tree that is still reloading from passing the
            // check.
            await Until(() => Detectors(form).Any() && !Detectors(form).Any(n => n.Text == "TEST-DETECTOR"));
            Assert.DoesNotContain("TEST-DETECTOR", (await DetectorConfigCaller.GetListDetector()).Detectors.Values.Select(d => d.ID));
        });

        [Fact]
        public void Test_ShowsTheCalculation_OrThatNoFormulaMatches() => OnForm(async (form, messages) =>
        {
            var formulas = await SelectDetector(form);
            var f = formulas[1].FromValue.Value;
            // The expected result comes from the same helper the form uses, for an f equal to the
            // second formula's FromValue.
            DetectorFormulaHelper.ApplyValue(f.ToString(), formulas[1], out var expected, out _);
            Get<NumericUpDown>(form, "numericUpDown_f").Value = (decimal)f;
            Click(form, "tButtonNotFocus4");
            // An f below the first formula's FromValue is expected to match no formula.
            Get<NumericUpDown>(form, "numericUpDown_f").Value = (decimal)formulas[0].FromValue.Value - 1;
            Click(form, "tButtonNotFocus4");
            Assert.Equal(2, messages.Count);
            Assert.Contains($"OK. f={f}, {formulas[1].FormulaOfValue}=", messages[0]);
            Assert.EndsWith($"({expected})", messages[0]);
            Assert.Contains("Không tìm thấy công thức", messages[1]);
        });

        [Fact]
        public void ConfigButtons_FillRangesFromTheFormulas() => OnForm(async (form, messages) =>
        {
            var formulas = await SelectDetector(form);
            // Every button in the config control's first child container is pressed, each filling
            // one range from the current formulas.
            foreach (var button in Config(form).Controls[0].Controls.OfType<Button>()) button.PerformClick();
            var e = Config(form).Entity;
            // Tuple.Create gives tuples that compare by value, so the three ranges are matched
            // pair by pair against the helper's results.
            Assert.Equal(new[] { DetectorFormulaHelper.GetMinMaxNormalChart(formulas), DetectorFormulaHelper.GetMinMaxHightChart(formulas), DetectorFormulaHelper.GetMinMaxValue(formulas) },
                new[] { Tuple.Create(e.MinChart, e.MaxChart), Tuple.Create(e.MinHightChart, e.MaxHightChart), Tuple.Create(e.MinValue.Value, e.MaxValue.Value) });
        });
    }
}
