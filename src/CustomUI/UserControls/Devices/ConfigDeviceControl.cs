/*
 * Edits four settings of a single device (the detector, seconds per pixel, and the AG and AO
 * channel strings) and saves them through an IConfigDeviceLoader. LoadUI must finish before OK: it
 * keeps the loader, loads Device and fills the detector list that DetectorID selects from.
 * OnAcceptAsync writes the edits into Device and then calls SaveDevice.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.DialogControls;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Devices
{
    /// <summary>Edits the device of the current chart (its detector, seconds a pixel, AG/AO channels) and saves it.</summary>
    public class ConfigDeviceControl : DialogControlBase
    {
        private readonly Label labelDevice = new Label { AutoSize = true };
        private readonly ComboBox comboDetector = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Label labelRange = new Label { AutoSize = true };
        /// <summary>
        /// Holds 1 to 3600 seconds; the TimeReader setter clamps to the same range.
        /// </summary>
        private readonly NumericUpDown numericTimeReader = new NumericUpDown { Minimum = 1, Maximum = 3600 };
        private readonly TextBox textAG = new TextBox();
        private readonly TextBox textAO = new TextBox();
        private IConfigDeviceLoader loader;

        public ConfigDeviceControl()
        {
            Size = new Size(460, 260);
            AddRow("Thiết bị (Device):", labelDevice);
            AddRow("Đầu đo (Detector):", comboDetector);
            AddRow("Dải đồ thị (Chart):", labelRange);
            AddRow("Giây / pixel:", numericTimeReader);
            AddRow("Kênh AG:", textAG);
            AddRow("Kênh AO:", textAO);
            comboDetector.SelectedIndexChanged += (s, e) =>
            {
                var item = comboDetector.SelectedItem as DetectorItem;
                // Shows the chart range of the chosen detector, or blank when nothing is selected.
                labelRange.Text = item == null ? "" : $"{item.Detector.MinChart} - {item.Detector.MaxChart} {item.Detector.Range}";
            };
        }

        public DeviceConfigEntity Device { get; private set; }
        /// <summary>
        /// Setting an ID that is not among the loaded detectors selects nothing, which
        /// OnAcceptAsync then rejects.
        /// </summary>
        public string DetectorID { get => (comboDetector.SelectedItem as DetectorItem)?.Detector.ID; set => comboDetector.SelectedItem = comboDetector.Items.Cast<DetectorItem>().FirstOrDefault(q => q.Detector.ID == value); }
        /// <summary>
        /// The value is clamped before assignment because NumericUpDown throws on a value outside
        /// Minimum..Maximum: 5000 becomes 3600 and 0 becomes 1.
        /// </summary>
        public int TimeReader { get => (int)numericTimeReader.Value; set => numericTimeReader.Value = Math.Max(1, Math.Min(3600, value)); }
        public string AGChannels { get => textAG.Text; set => textAG.Text = value; }
        public string AOChannels { get => textAO.Text; set => textAO.Text = value; }

        public async Task LoadUI(IConfigDeviceLoader loader)
        {
            this.loader = loader;
            // A missing device throws, and the exception reaches the caller of LoadUI.
            Device = await loader.GetDevice() ?? throw new InvalidOperationException("Không tìm thấy thiết bị.");
            var detectors = await loader.GetDetectors();
            comboDetector.Items.Clear();
            // The items must be in place before DetectorID is set below, since its setter searches
            // them.
            comboDetector.Items.AddRange(detectors.Select(q => (object)new DetectorItem(q)).ToArray());
            labelDevice.Text = $"{Device.Central}-{Device.Position} {Device.Name}";
            DetectorID = Device.Detector;
            // A device without a stored value starts at 8 seconds per pixel.
            TimeReader = Device.TimeReader ?? 8;
            AGChannels = Device.PA_AGChannels;
            AOChannels = Device.PA_AOChannels;
        }

        /// <summary>"1, 2,,3 " as "1,2,3"; null when empty.</summary>
        public static string NormalizeChannels(string channels)
        {
            // Only commas separate entries; blank entries are dropped, and text made only of
            // spaces yields null.
            var list = (channels ?? "").Split(',').Select(q => q.Trim()).Where(q => q.Length > 0).ToArray();
            return list.Length == 0 ? null : string.Join(",", list);
        }

        protected override async Task<bool> OnAcceptAsync()
        {
            if (DetectorID == null)
            {
                DialogHelper.Warning("Vui lòng chọn đầu đo.");
                return false;
            }
            // Device is changed before saving, so after a failed save it still holds the edited
            // values.
            Device.Detector = DetectorID;
            Device.TimeReader = TimeReader;
            Device.PA_AGChannels = NormalizeChannels(AGChannels);
            Device.PA_AOChannels = NormalizeChannels(AOChannels);
            // A false result shows the error and keeps the dialog open; an exception goes to
            // AcceptAsync instead.
            if (await loader.SaveDevice(Device)) return true;
            DialogHelper.Error("Lưu cấu hình thiết bị không thành công.");
            return false;
        }

        private class DetectorItem
        {
            public DetectorItem(DetectorConfigEntity detector) { Detector = detector; }
            public DetectorConfigEntity Detector { get; }
            /// <summary>
            /// The combo box shows this text for each detector: its ID with its chart range.
            /// </summary>
            public override string ToString() => $"{Detector.ID} ({Detector.MinChart} - {Detector.MaxChart})";
        }
    }
}
