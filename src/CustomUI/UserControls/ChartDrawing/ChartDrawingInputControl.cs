/*
 * Builds, in code, a small form for picking a time range and a drawing type, filled from an
 * IChartDrawingInput by LoadUI. LoadUI must be called before the buttons do anything, because Next
 * returns at once while no callback is set. Both buttons go through Next. For the view button,
 * Next validates through ApplyTo, which writes the range and type back into the same input object,
 * then sets the modal dialog's result to OK and awaits the callback. For cancel, it only awaits
 * the callback. Errors from the callback are logged and shown instead of escaping the click
 * handler.
 */
using DTO.Enums;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.ChartDrawing
{
    /// <summary>
    /// Chooses the time range and the drawing type of a device's chart drawing report. "Xem" writes the
    /// choice into the input, closes the modal form (OK) and calls next(true); "Huỷ" calls next(false).
    /// </summary>
    public class ChartDrawingInputControl : UserControlBase
    {
        /// <summary>
        /// Both pickers use this format, which goes down to the minute.
        /// </summary>
        private const string TimeFormat = "dd.MM.yyyy HH:mm";
        private readonly Label lblDevice = new Label { Location = new Point(12, 12), Size = new Size(400, 20) };
        private readonly DateTimePicker dtpFrom = new DateTimePicker { Location = new Point(110, 42), Width = 200, Format = DateTimePickerFormat.Custom, CustomFormat = TimeFormat };
        private readonly DateTimePicker dtpTo = new DateTimePicker { Location = new Point(110, 74), Width = 200, Format = DateTimePickerFormat.Custom, CustomFormat = TimeFormat };
        /// <summary>
        /// DropDownList lets the user only pick a listed type, never type free text.
        /// </summary>
        private readonly ComboBox cbType = new ComboBox { Location = new Point(110, 106), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Button btnView = new Button { Text = "Xem", Location = new Point(110, 146), Size = new Size(95, 30) };
        private readonly Button btnCancel = new Button { Text = "Huỷ", Location = new Point(215, 146), Size = new Size(95, 30) };
        private IChartDrawingInput _input;
        private Func<bool, Task> _next;

        public ChartDrawingInputControl()
        {
            Size = new Size(430, 195);
            Controls.Add(lblDevice);
            Controls.Add(new Label { Text = "Từ lúc", Location = new Point(12, 45), AutoSize = true });
            Controls.Add(dtpFrom);
            Controls.Add(new Label { Text = "Đến lúc", Location = new Point(12, 77), AutoSize = true });
            Controls.Add(dtpTo);
            Controls.Add(new Label { Text = "Kiểu vẽ", Location = new Point(12, 109), AutoSize = true });
            Controls.Add(cbType);
            Controls.Add(btnView);
            Controls.Add(btnCancel);
            // Only these two drawing types can be chosen.
            cbType.Items.AddRange(new object[] { EnumChartDrawingType.ZeroOneView, EnumChartDrawingType.FullView });
            // These async lambdas are event handlers, so Next catches its own errors instead of
            // letting them reach the handler.
            btnView.Click += async (s, e) => await Next(true);
            btnCancel.Click += async (s, e) => await Next(false);
        }

        public Task LoadUI(IChartDrawingInput input, Func<bool, Task> next)
        {
            _input = input;
            _next = next;
            var device = input.DeviceConfig;
            lblDevice.Text = $"Tủ {device?.Central} - Vị trí {device?.Position} - {device?.Name} ({input.DetectorConfig?.ID})";
            dtpFrom.Value = input.FromTime;
            dtpTo.Value = input.ToTime;
            // Selection is by the boxed enum value, which matches the enum items added in the
            // constructor.
            cbType.SelectedItem = input.ChartDrawingType;
            return Task.CompletedTask;
        }

        /// <summary>Writes the chosen range and type into the input; false (and the input unchanged) when the range is empty.</summary>
        public bool ApplyTo(IChartDrawingInput input, DateTime from, DateTime to, EnumChartDrawingType type)
        {
            // Example: from 08:00 to 08:00 returns false, and the input keeps its old range and
            // type.
            if (from >= to) return false;
            input.FromTime = from;
            input.ToTime = to;
            input.ChartDrawingType = type;
            return true;
        }

        /// <summary>What "Xem" (true) and "Huỷ" (false) do.</summary>
        public async Task Next(bool next)
        {
            if (_next == null) return;
            try
            {
                if (next)
                {
                    // With nothing selected, the view falls back to ZeroOneView.
                    var type = cbType.SelectedItem is EnumChartDrawingType t ? t : EnumChartDrawingType.ZeroOneView;
                    if (!ApplyTo(_input, dtpFrom.Value, dtpTo.Value, type))
                    {
                        DialogHelper.Warning("Thời gian bắt đầu phải trước thời gian kết thúc.");
                        // The warning keeps the form open: neither the dialog result nor the
                        // callback is touched.
                        return;
                    }
                    var form = FindForm();
                    // Setting DialogResult on a modal form closes it with OK; when the control is
                    // not hosted in a modal form, only the callback runs.
                    if (form != null && form.Modal) form.DialogResult = DialogResult.OK;
                }
                await _next(next);
            }
            catch (Exception ex)
            {
                ClassHelper.LogHelper.Log(ex);
                DialogHelper.Error(ex.Message);
            }
        }
    }
}
