/*
 * Gives every dialog body a two-column label/control grid and an OK/Cancel strip; subclasses add
 * rows with AddRow and override OnAcceptAsync to validate and save. OK runs AcceptAsync, which
 * closes the hosting form with OK only after OnAcceptAsync returns true and turns any exception
 * into a logged error message. Cancel closes with Cancel straight away. SetTimeControl and
 * OnOffLineControl are two small dialogs built on this base.
 */
using ClassHelper;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.DialogControls
{
    /// <summary>The body of a modal dialog (UserControlBase.ShowModalForm) with OK / Cancel: OK closes it once OnAcceptAsync agrees.</summary>
    public class DialogControlBase : UserControl
    {
        protected readonly TableLayoutPanel Body;

        public DialogControlBase()
        {
            Size = new Size(420, 200);
            Body = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            // Column 0 holds labels at a fixed 130 px, and column 1 takes the remaining width for
            // the control.
            Body.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            Body.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Right-to-left flow puts the first added button, Cancel, at the right edge and OK to
            // its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            var buttonCancel = new Button { Text = "Huỷ (Cancel)", Width = 100 };
            var buttonOk = new Button { Text = "Đồng ý (OK)", Width = 100 };
            buttonCancel.Click += (s, e) => Close(DialogResult.Cancel);
            buttonOk.Click += async (s, e) => await AcceptAsync();
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);
            Controls.Add(Body);
            Controls.Add(buttons);
        }

        protected void AddRow(string label, Control control)
        {
            control.Dock = DockStyle.Fill;
            // a click gives the row the keyboard, also when a button held it (Mono does not move it to a time picker)
            control.MouseDown += (s, e) => control.Focus();
            // RowCount is the next free row. It is raised only after both cells are placed, so the
            // label and the control share the same row.
            Body.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(3, 6, 3, 3) }, 0, Body.RowCount);
            Body.Controls.Add(control, 1, Body.RowCount);
            Body.RowCount++;
        }

        protected virtual Task<bool> OnAcceptAsync()
        {
            return Task.FromResult(true);
        }

        /// <summary>What the OK button does: closes the dialog with OK when OnAcceptAsync succeeds.</summary>
        public async Task<bool> AcceptAsync()
        {
            try
            {
                // A false result leaves the form open and shows nothing here; any message comes
                // from the override.
                if (!await OnAcceptAsync()) return false;
                Close(DialogResult.OK);
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from the override are logged and their message shown, and the form
                // stays open.
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message);
                return false;
            }
        }

        protected void Close(DialogResult result)
        {
            var form = FindForm();
            // Setting DialogResult on a form shown modally closes it; when there is no parent
            // form, nothing happens.
            if (form != null) form.DialogResult = result;
        }
    }

    /// <summary>Chooses the time at the top of a chart.</summary>
    public class SetTimeControl : DialogControlBase
    {
        /// <summary>
        /// Uses spin buttons instead of a drop-down calendar, and the format includes seconds.
        /// </summary>
        private readonly DateTimePicker picker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss", ShowUpDown = true };

        public SetTimeControl()
        {
            Size = new Size(380, 110);
            AddRow("Thời gian (Time):", picker);
        }

        public DateTime Value
        {
            get => picker.Value;
            set => picker.Value = value;
        }
    }

    /// <summary>Chooses whether a sensor is on line or off line.</summary>
    public class OnOffLineControl : DialogControlBase
    {
        private readonly RadioButton radioOn = new RadioButton { Text = "Trực tuyến (On line)", AutoSize = true };
        private readonly RadioButton radioOff = new RadioButton { Text = "Ngoại tuyến (Off line)", AutoSize = true };
        private readonly Label labelSensor = new Label { AutoSize = true };

        public OnOffLineControl()
        {
            Size = new Size(380, 150);
            AddRow("Cảm biến (Sensor):", labelSensor);
            AddRow("", radioOn);
            AddRow("", radioOff);
        }

        public string SensorName
        {
            get => labelSensor.Text;
            set => labelSensor.Text = value;
        }

        /// <summary>true: off line; false: on line.</summary>
        public bool? IsOff
        {
            // Null while neither button is checked, which is the state of a new control before
            // IsOff is set.
            get => radioOff.Checked ? true : radioOn.Checked ? false : (bool?)null;
            set
            {
                // Null and false both check the on-line button, so after any set exactly one
                // button is checked.
                radioOff.Checked = value == true;
                radioOn.Checked = value != true;
            }
        }

        protected override Task<bool> OnAcceptAsync()
        {
            // OK is refused until one of the two buttons is checked.
            return Task.FromResult(IsOff.HasValue);
        }
    }
}
