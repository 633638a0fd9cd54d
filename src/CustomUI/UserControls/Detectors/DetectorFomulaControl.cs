/*
 * Edits one detector formula row: a selection box, the start value, the formula text and a state,
 * laid out left to right in a non-wrapping flow panel. Setting Entity fills the boxes and
 * refreshes the detail label. Reading Entity writes the edited values back into that same object
 * and never throws, so bad numbers arrive as null. IsShowDetail only toggles the label showing the
 * entity's ID and creation time.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Detectors
{
    /// <summary>One formula of a detector: from FromValue of f, the value is FormulaOfValue.</summary>
    public class DetectorFomulaControl : UserControl
    {
        /// <summary>
        /// The object from the last Entity set; the getter changes it in place, and ID and
        /// CreateTime carry over untouched because no box edits them.
        /// </summary>
        private DetectorFormulaConfigEntity entity = new DetectorFormulaConfigEntity();
        private bool isShowDetail;
        private readonly CheckBox checkBox_selected = new CheckBox { Width = 24, Dock = DockStyle.Left };
        private readonly TextBox textBox_FromValue = new TextBox { Width = 100 };
        private readonly TextBox textBox_Formula = new TextBox { Width = 250 };
        private readonly TextBox textBox_State = new TextBox { Width = 40 };
        private readonly Label label_detail = new Label { AutoSize = true, Padding = new Padding(0, 5, 0, 0) };

        public DetectorFomulaControl()
        {
            Size = new System.Drawing.Size(960, 30);
            Margin = new Padding(2);
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            flow.Controls.Add(checkBox_selected);
            flow.Controls.Add(NewLabel("Từ f ="));
            flow.Controls.Add(textBox_FromValue);
            flow.Controls.Add(NewLabel("Giá trị ="));
            flow.Controls.Add(textBox_Formula);
            flow.Controls.Add(NewLabel("Trạng thái"));
            flow.Controls.Add(textBox_State);
            flow.Controls.Add(label_detail);
            Controls.Add(flow);
        }

        /// <summary>The formula shown; get returns it with the edited values (FromValue null when not a number).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public DetectorFormulaConfigEntity Entity
        {
            get
            {
                // FromValue is read with the invariant culture, matching how the setter writes it,
                // so "0.5" round-trips; text that does not parse, including an empty box, becomes
                // null.
                entity.FromValue = double.TryParse(textBox_FromValue.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var from) ? from : (double?)null;
                entity.FormulaOfValue = textBox_Formula.Text.Trim();
                // The state uses int.TryParse with the current culture, so "1.0" or an empty box
                // gives null.
                entity.State = int.TryParse(textBox_State.Text.Trim(), out var state) ? state : (int?)null;
                return entity;
            }
            set
            {
                entity = value ?? new DetectorFormulaConfigEntity();
                textBox_FromValue.Text = entity.FromValue?.ToString(CultureInfo.InvariantCulture) ?? "";
                textBox_Formula.Text = entity.FormulaOfValue ?? "";
                textBox_State.Text = entity.State?.ToString() ?? "";
                // The detail label is rebuilt here so it reflects the new entity even while
                // hidden.
                ShowDetail();
            }
        }

        /// <summary>Shows the formula's ID and creation time.</summary>
        [DefaultValue(false)]
        public bool IsShowDetail
        {
            get { return isShowDetail; }
            set { isShowDetail = value; ShowDetail(); }
        }

        [DefaultValue(false)]
        public bool IsSelected
        {
            get { return checkBox_selected.Checked; }
            set { checkBox_selected.Checked = value; }
        }

        private void ShowDetail()
        {
            label_detail.Visible = isShowDetail;
            // The text is filled whether or not the label is visible, so turning IsShowDetail on
            // later shows the current values.
            label_detail.Text = $"ID: {entity.ID}  {entity.CreateTime:dd/MM/yyyy HH:mm:ss}";
        }

        private static Label NewLabel(string text)
        {
            return new Label { Text = text, AutoSize = true, Padding = new Padding(0, 5, 0, 0) };
        }
    }
}
