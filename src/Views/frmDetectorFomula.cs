/*
 * Edits one detector configuration together with its list of value formulas. Loading the form
 * fills the tree from the service's detector list. Selecting a node passes the detector through
 * LoadData, which puts the configuration into detectorConfigControl1 and one DetectorFomulaControl
 * per formula into flowLayoutPanel1. That panel holds the formulas being edited: GetListFormulas
 * reads them back for saving, for the Test button and for the min/max callbacks wired in
 * frmDetectorFomula_Load. Save and delete each run through TryByMessageBoxAsync and then rebuild
 * the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Entity = DatabaseEntity.dbKSP3.DetectorConfigEntity;
using FormulaEntity = DatabaseEntity.dbKSP3.DetectorFormulaConfigEntity;
using TALVIRIX.DesktopApp.CustomUI;
using DTO.ModelHelpers;
using ClassHelper;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Detectors;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.Views
{
    public partial class frmDetectorFomula : TALVIRIX.DesktopApp.CustomUI.Views.frmBase2
    {
        public frmDetectorFomula()
        {
            InitializeComponent();
        }

        /// <summary>
        /// base.OnLoad raises Load, so the callbacks in frmDetectorFomula_Load are set before
        /// anything else. The tree load is started but not awaited, so the form shows while data
        /// arrives. TopMost, set true by the designer, is cleared here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _ = TryByMessageBoxAsync(ReloadTree);
            this.TopMost = false;
        }

        /// <summary>
        /// Builds one root with group nodes tagged by group key and detector nodes tagged by
        /// entity. Example: A1 and B2 in group "X" and C3 in group "" give a node "X" holding A1
        /// and B2, plus a node for "" holding C3 and shown under the IfWhiteSpace caption.
        /// </summary>
        private async Task ReloadTree()
        {
            var datas = await ServiceCaller.DetectorConfigCaller.GetListDetector();
            var detectors = datas.Detectors.Values.ToList();


            var nodes = detectors
             .OrderBy(d => d.Group)
             .ThenBy(d => d.ID)
             .GroupBy(d => d.Group)
             .Select(group => new TreeNode(group.Key.IfWhiteSpace("Chưa phân loại"),
                 group.OrderBy(f => f.ID).Select(f => new TreeNode(f.ID) { Tag = f }).ToArray())
             { Tag = group.Key });
            var arrayNodes = nodes.ToArray();
            this.treeView_detector.Nodes.Clear();
            TreeNode root = new TreeNode("Công thức");
            root.Nodes.AddRange(arrayNodes);
            this.treeView_detector.Nodes.Add(root);
            this.treeView_detector.ExpandAll();
        }

        /// <summary>
        /// A null entity or blank ID counts as a new detector, so IsEdit is false. The group is
        /// always overwritten with groupName. Formulas come from idCopy when it is given, otherwise
        /// from the detector's own ID. If neither is set, formulas stay null and SetListFormulas
        /// uses its fallback list.
        /// </summary>
        public async Task LoadData(Entity detectorConfigEntity, string groupName, string idCopy)
        {
            var isAdd = string.IsNullOrWhiteSpace(detectorConfigEntity?.ID);
            this.detectorConfigControl1.IsEdit = !isAdd;
            var detector = detectorConfigEntity ?? new Entity();
            detector.Group = groupName;
            this.detectorConfigControl1.Entity = detector;
            List<FormulaEntity> formulas = null;

            var idDetectorLoadFormula = idCopy ?? detector.ID;
            if (!string.IsNullOrWhiteSpace(idDetectorLoadFormula))
            {
                var datas = await ServiceCaller.DetectorConfigCaller.GetListDetector();



                formulas = datas.Formulas
                    .Values
                    .SelectMany(q => q)
                    .Where(q => q.IDDetector == idDetectorLoadFormula)
                    .OrderBy(q => q.FromValue)
                    .ToList();
                // Copied formulas get fresh IDs so that saving does not reuse the source
                // detector's formula IDs.
                if (!string.IsNullOrWhiteSpace(idCopy))
                {
                    formulas.ForEach(q => q.ID = Guid.NewGuid());
                }

            }
            SetListFormulas(formulas);
        }

        /// <summary>
        /// Null is replaced by GetCalibFormula's Requeting items followed by its Requeted items. An
        /// empty list leaves the panel empty. Controls are built first, then added in a single
        /// AddRange.
        /// </summary>
        public void SetListFormulas(List<FormulaEntity> listFormulas)
        {
            this.flowLayoutPanel1.Controls.Clear();
            if (listFormulas == null)
            {
                var cals = ServiceCaller.MeasureDataCaller.GetCalibFormula();
                listFormulas = new List<FormulaEntity>();
                listFormulas.AddRange(cals.Requeting);
                listFormulas.AddRange(cals.Requeted);
            }
            var lst = new List<Control>();
            foreach (var i in listFormulas)
            {
                var comp = new DetectorFomulaControl();
                comp.IsShowDetail = false;
                comp.Entity = i;
                lst.Add(comp);
            }
            this.flowLayoutPanel1.Controls.AddRange(lst.ToArray());
        }

        /// <summary>
        /// The result follows panel order: loaded formulas come in FromValue order, and ones added
        /// later follow them.
        /// </summary>
        public List<FormulaEntity> GetListFormulas()
        {
            return this.flowLayoutPanel1.Controls.OfType<DetectorFomulaControl>()
                .Select(control => control.Entity)
                .ToList();
        }

        /// <summary>
        /// On the root or a group node there is no entity, so this opens a new detector. Its group
        /// is taken from the node's string tag; the root has no tag, so the group is null.
        /// </summary>
        private async void treeView_detector_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var detectorConfig = GetEntityFromSelectedNode();
            await LoadData(detectorConfig, GetNameSelected(detectorConfig?.Group), null);
        }

        /// <summary>
        /// The suggested name wins when it is not blank. Otherwise the group key tag of the
        /// selected node is used.
        /// </summary>
        private string GetNameSelected(string suggestName = null)
        {
            if (suggestName.NotNullOrWhiteSpace()) return suggestName;
            if (this.treeView_detector.SelectedNode?.Tag is string groupName) { return groupName; }
            return null;
        }

        private void tButtonNotFocus_addCopy_Click(object sender, EventArgs e)
        {
            var detector = GetEntityFromSelectedNode();
            if (detector == null) { AddNewDetector(); }
            else
                CopyDetector(detector);
        }

        /// <summary>
        /// Root and group nodes return null, because their tags are a string or null.
        /// </summary>
        private Entity GetEntityFromSelectedNode()
        {
            if (this.treeView_detector.SelectedNode?.Tag is Entity detector)
                return ConvertHelper.DeepCopy<Entity>(detector);
            return null;
        }

        /// <summary>
        /// The copy gets a new empty entity with a null group, and the source's formulas are
        /// re-IDed inside LoadData.
        /// </summary>
        private async void CopyDetector(Entity detector)
        {
            await LoadData(null, null, detector.ID);
        }

        private async void AddNewDetector()
        {
            await LoadData(null, GetNameSelected(), null);
        }

        private void tButtonNotFocus1_Click(object sender, EventArgs e)
        {
            SaveAll();
        }

        /// <summary>
        /// Every formula is stamped with the detector ID before validation, so rows added or copied
        /// here are saved against this detector. The tree reloads after the save attempt whether
        /// validation passed or not.
        /// </summary>
        private async void SaveAll()
        {
            await TryByMessageBoxAsync(async () =>
            {
                var detector = this.detectorConfigControl1.Entity;
                var formulas = GetListFormulas();
                formulas.ForEach(q => q.IDDetector = detector.ID);
                string error = null;
                if (DetectorFormulaHelper.ValidateFormulas(formulas, ref error))
                {
                    await ServiceCaller.DetectorConfigCaller.SaveDetectorConfig(detector, formulas);
                    DialogHelper.Info("Lưu thành công!");
                }
                else DialogHelper.Error(error);
            });
            await ReloadTree();

        }

        /// <summary>
        /// Nothing happens without a selected detector node or without confirmation. The editor
        /// panels are not cleared after a delete.
        /// </summary>
        private async void tButtonNotFocus_delete_Click(object sender, EventArgs e)
        {
            await TryByMessageBoxAsync(async () =>
            {
                var detector = GetEntityFromSelectedNode();
                if (detector == null) return;
                if (!DialogHelper.Confirm($"Xác nhận xoá {detector.ID}?")) return;
                await ServiceCaller.DetectorConfigCaller.DeleteDetector(detector);
            });
            await ReloadTree();
        }

        private void tButtonNotFocus2_Click(object sender, EventArgs e)
        {
            // New formulas start with State 1 and are appended at the end of the panel. IDDetector
            // is assigned at save time.
            var formulaControl = new DetectorFomulaControl()
            { Entity = new FormulaEntity() { ID = Guid.NewGuid(), CreateTime = DateTime.Now, State = 1 } };
            flowLayoutPanel1.Controls.Add(formulaControl);
        }

        private void tButtonNotFocus3_Click(object sender, EventArgs e)
        {
            // The selection is gathered into a list first, because removing controls while
            // enumerating Controls would change the collection mid-loop.
            var selectedControls = flowLayoutPanel1.Controls
                .OfType<DetectorFomulaControl>()
                .Where(q => q.IsSelected)
                .ToList();
            foreach (var i in selectedControls)
            {
                flowLayoutPanel1.Controls.Remove(i);
            }
        }

        private void tButtonNotFocus4_Click(object sender, EventArgs e)
        {
            TryByMessageBox(() =>
            {
                // The designer limits the input to between -999999 and 999999. The formula is
                // chosen from the unsaved panel list, not from the server.
                double f = (double)this.numericUpDown_f.Value;
                var formulas = GetListFormulas();
                FormulaEntity formula = DetectorFormulaHelper.GetFormula(formulas, f);
                if (formula == null)
                {
                    DialogHelper.Error($"Không tìm thấy công thức cho f={f}");
                }
                else
                {
                    var isOK = DetectorFormulaHelper.ApplyValue(f.ToString(), formula, out var result, out var calculated);
                    DialogHelper.Info($"{(isOK ? "OK" : "Lỗi")}. f={f}, {formula.FormulaOfValue}={calculated} ({result})");
                }
            });
        }

        /// <summary>
        /// Each callback reads the panel when it is invoked, so the config control sees unsaved
        /// formula edits.
        /// </summary>
        private void frmDetectorFomula_Load(object sender, EventArgs e)
        {
            this.detectorConfigControl1.GetMinMaxNormalChart =
                () =>
                {
                    var formulas = GetListFormulas();
                    return DetectorFormulaHelper.GetMinMaxNormalChart(formulas);
                };
            this.detectorConfigControl1.GetMinMaxHightChart =
                () =>
                {
                    var formulas = GetListFormulas();
                    return DetectorFormulaHelper.GetMinMaxHightChart(formulas);
                };

            this.detectorConfigControl1.GetMinMaxValue =
                () =>
                {
                    var formulas = GetListFormulas();
                    return DetectorFormulaHelper.GetMinMaxValue(formulas);
                };
        }
    }
}
