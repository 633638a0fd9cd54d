/*
 * Draws the home screen from an IConfigRequired source and keeps it current. LoadUI stores the
 * source and runs ReLoadData, which rebuilds the cabinet buttons and, through SetCabinetSelected,
 * one tile per sensor of the chosen cabinet. FetchDataAndLogs, called from outside, applies new
 * measure data to the sensor objects the tiles hold and merges new logs. It then redraws at once,
 * or marks the screen dirty so OnVisibleChanged redraws it when shown. Tiles keep no values of
 * their own; they reread the shared ISensorConfig objects each time ShowSensor runs.
 */
using ClassHelper;
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using DTO.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Home
{
    /// <summary>
    /// The home screen: the cabinets as buttons, the sensors of the selected cabinet as tiles with their
    /// latest value and states, the measure logs and the next fetch time of the service.
    /// </summary>
    public class MainScreen : UserControlBase
    {
        /// <summary>
        /// The data source passed to LoadUI; every read the screen makes goes through it.
        /// </summary>
        public interface IConfigRequired
        {
            Task<List<string>> GetCentralNames();
            Task<List<ISensorConfig>> FetchAllSensorSource();
            Task<List<MeasureLog>> FetchNewLogs(DateTime? fromTime, DateTime? toTime);
            Task<DateTime?> GetNextTimeFetchDataInService();
            Task<IMeasureDataAndLog> FetchNewDataAndLogs(DateTime? logFromTime, DateTime? logToTime);
            Task<bool> UpdateLockControlState(Guid id, EnumLockControlState s1, EnumLockControlState s2);
            Task<List<MeasureDataEntity>> FetchNewData();
        }

        public class SensorEventArgs : EventArgs
        {
            public SensorEventArgs(Guid id) { ID = id; }
            public Guid ID { get; }
        }

        public event EventHandler<SensorEventArgs> ClickSensor;
        public event EventHandler<SensorEventArgs> RightClickSensor;

        /// <summary>
        /// Upper bound on the merged log list that is kept and shown.
        /// </summary>
        private const int MaxLogs = 200;
        private IConfigRequired config;
        private List<ISensorConfig> sensors = new List<ISensorConfig>();
        private List<MeasureLog> logs = new List<MeasureLog>();
        private DateTime? nextFetchTime;
        private string selectedCentral;
        /// <summary>
        /// Set when data arrived without a redraw; cleared by RefreshUI.
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Holds tiles of the selected cabinet only, keyed by sensor ID, and is rebuilt by
        /// SetCabinetSelected.
        /// </summary>
        private readonly Dictionary<Guid, SensorTile> tiles = new Dictionary<Guid, SensorTile>();
        private readonly FlowLayoutPanel panel_cabinets;
        private readonly FlowLayoutPanel panel_sensors;
        private readonly Label label_nextTime;
        private readonly ListBox listBox_logs;

        /// <summary>
        /// Returns English when the UI culture's language is English and Vietnamese otherwise. It
        /// is evaluated on each call, so text built earlier keeps its language.
        /// </summary>
        internal static string T(string vi, string en) => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" ? en : vi;

        public MainScreen()
        {
            BackColor = Color.FromArgb(32, 32, 32);
            panel_sensors = new FlowLayoutPanel { Name = "panel_sensors", Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(6) };
            listBox_logs = new ListBox { Name = "listBox_logs", Dock = DockStyle.Bottom, Height = 140, BackColor = Color.Black, ForeColor = Color.Gainsboro, IntegralHeight = false };
            var label_logs = new Label { Dock = DockStyle.Bottom, Height = 20, ForeColor = Color.White, Text = T("Nhật ký đo", "Measure logs") };
            label_nextTime = new Label { Name = "label_nextTime", Dock = DockStyle.Right, Width = 260, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleRight };
            panel_cabinets = new FlowLayoutPanel { Name = "panel_cabinets", Dock = DockStyle.Fill, WrapContents = false };
            var panel_top = new Panel { Dock = DockStyle.Top, Height = 34 };
            panel_top.Controls.Add(panel_cabinets);
            panel_top.Controls.Add(label_nextTime);
            // The fill panel is added first and the docked edges after. WinForms docks from the
            // end of the collection, so the top bar, the log list and the log label take their
            // edges before the sensor panel fills the rest.
            Controls.Add(panel_sensors);
            Controls.Add(label_logs);
            Controls.Add(listBox_logs);
            Controls.Add(panel_top);
        }

        /// <summary>Loads the screen; when the service does not answer yet, the next FetchDataAndLogs loads it.</summary>
        public async Task LoadUI(IConfigRequired config)
        {
            this.config = config;
            try
            {
                // Any failure, such as the service not answering yet, is only logged; while the
                // sensor list stays empty, the next FetchDataAndLogs calls ReLoadData again.
                await ReLoadData();
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
            }
        }

        /// <summary>Reads the cabinets, the sensors with their latest data, the logs of the last day and the next fetch time.</summary>
        public async Task ReLoadData()
        {
            var centrals = await config.GetCentralNames() ?? new List<string>();
            sensors = await config.FetchAllSensorSource() ?? new List<ISensorConfig>();
            // Logs from the last 24 hours replace the merged list entirely.
            logs = await config.FetchNewLogs(DateTime.Now.AddDays(-1), null) ?? new List<MeasureLog>();
            nextFetchTime = await config.GetNextTimeFetchDataInService();

            panel_cabinets.Controls.Clear();
            foreach (var central in centrals)
            {
                var button = new Components.TButtonNotFocus { Name = central, Text = T("Tủ ", "Cabinet ") + central, AutoSize = true, Height = 28, FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
                // The button's Name holds the raw cabinet name, so the click handler and
                // GetCabinetSelected find the cabinet by it, not by the displayed text.
                button.Click += (s, e) => SetCabinetSelected(((Control)s).Name);
                panel_cabinets.Controls.Add(button);
            }
            // Keeps the previous cabinet if it still exists, else takes the first one. With no
            // cabinets, central is null and only sensors with a null Central get tiles.
            SetCabinetSelected(centrals.Contains(selectedCentral) ? selectedCentral : centrals.FirstOrDefault());
            ShowLogsAndTime();
        }

        /// <summary>Fetches the new measure data and logs since the last one shown; updateUI shows them now, else when the screen shows again.</summary>
        public async Task<IMeasureDataAndLog> FetchDataAndLogs(bool updateUI)
        {
            IMeasureDataAndLog data;
            try
            {
                // Covers a LoadUI that failed or found no sensors, since without sensors no data
                // can be matched.
                if (sensors.Count == 0) await ReLoadData();
                // After a merge the logs are sorted newest first, so the first log's time is the
                // latest shown; with no logs the start is null.
                data = await config.FetchNewDataAndLogs(logs.FirstOrDefault()?.CreateTime, null);
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                return null;
            }
            // A null answer leaves sensors, logs and the next fetch time untouched.
            if (data == null) return null;
            ApplyMeasureData(data.MeasureDatas);
            // A log counts as known when its time to the tick, its device and its content all
            // match, so one returned again is not listed twice. The result is sorted newest first
            // and cut to 200.
            var known = new HashSet<string>(logs.Select(LogKey));
            logs = (data.MeasureLogs ?? new List<MeasureLog>()).Where(q => !known.Contains(LogKey(q)))
                .Concat(logs).OrderByDescending(q => q.CreateTime).Take(MaxLogs).ToList();
            nextFetchTime = await config.GetNextTimeFetchDataInService();
            // Without updateUI, ApplyMeasureData and the log merge have still run; only the redraw
            // waits for RefreshUI.
            if (updateUI) RefreshUI();
            else isDirty = true;
            return data;
        }

        public void SetCabinetSelected(string central)
        {
            selectedCentral = central;
            foreach (Control button in panel_cabinets.Controls)
            {
                button.BackColor = button.Name == central ? Color.SteelBlue : Color.FromArgb(64, 64, 64);
            }
            panel_sensors.SuspendLayout();
            panel_sensors.Controls.Clear();
            // Old tiles are taken off the panel, then disposed, and their entries dropped before
            // new tiles are made.
            foreach (var tile in tiles.Values) tile.Dispose();
            tiles.Clear();
            // Tiles follow Position as a number, with non-numeric positions last: "3", "12", "X"
            // in that order.
            foreach (var sensor in sensors.Where(q => q.Central == central).OrderBy(q => int.TryParse(q.Position, out var p) ? p : int.MaxValue))
            {
                var tile = new SensorTile(sensor);
                tile.SensorClick += (s, e) =>
                {
                    // The tile reports every click with its mouse button; right clicks and all
                    // others are told apart here.
                    if (e.Button == MouseButtons.Right) RightClickSensor?.Invoke(this, new SensorEventArgs(sensor.ID));
                    else ClickSensor?.Invoke(this, new SensorEventArgs(sensor.ID));
                };
                // The tile reports 1 or 2, which ToggleLockControl maps to lock state 1 or 2.
                tile.LockClick += async (s, index) => await ToggleLockControl(sensor, index);
                tiles[sensor.ID] = tile;
                panel_sensors.Controls.Add(tile);
            }
            panel_sensors.ResumeLayout();
        }

        public Control GetCabinetSelected()
        {
            return panel_cabinets.Controls.Cast<Control>().FirstOrDefault(q => q.Name == selectedCentral);
        }

        protected override async void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Only a dirty screen does any work, and only once config is set; a fetch that redrew
            // while visible has already cleared isDirty through RefreshUI.
            if (!Visible || !isDirty || config == null) return;
            // Only measure data is fetched here; the logs were already merged when the screen was
            // marked dirty.
            ApplyMeasureData(await config.FetchNewData());
            RefreshUI();
        }

        /// <summary>Toggles lock-control 1 or 2 of the sensor through the service.</summary>
        private async Task ToggleLockControl(ISensorConfig sensor, int index)
        {
            // A null state counts as 0 in the enum.
            var s1 = (EnumLockControlState)(sensor.LockControlState1 ?? 0);
            var s2 = (EnumLockControlState)(sensor.LockControlState2 ?? 0);
            // Only the chosen lock flips: Lock becomes Unlock and any other value becomes Lock,
            // while the other state is sent unchanged.
            if (index == 1) s1 = s1 == EnumLockControlState.Lock ? EnumLockControlState.Unlock : EnumLockControlState.Lock;
            else s2 = s2 == EnumLockControlState.Lock ? EnumLockControlState.Unlock : EnumLockControlState.Lock;
            // The tiles are redrawn from the sensor objects as they stand; this method does not
            // write the new states into them.
            if (await config.UpdateLockControlState(sensor.ID, s1, s2)) RefreshUI();
            else DialogHelper.Error(T("Không cập nhật được trạng thái khoá.", "Could not update the lock state."));
        }

        private void ApplyMeasureData(List<MeasureDataEntity> measureDatas)
        {
            if (measureDatas == null) return;
            // Sensor IDs must be unique, since ToDictionary throws an ArgumentException on a
            // repeated key.
            var byDevice = sensors.ToDictionary(q => q.ID);
            // Rows without a device ID, or for a device not in the sensor list, are skipped.
            foreach (var d in measureDatas.Where(q => q.IDDevice.HasValue && byDevice.ContainsKey(q.IDDevice.Value)))
            {
                // The target is the sensor object its tile also reads, so whatever FillValueTo
                // writes there is what the next ShowSensor shows.
                ConvertHelper.FillValueTo<ISensorConfig>(d, byDevice[d.IDDevice.Value], null, p => p.Name.Equals("ID"));
            }
        }

        private void RefreshUI()
        {
            // Cleared first, so a pending redraw is not repeated when the screen becomes visible.
            isDirty = false;
            foreach (var tile in tiles.Values) tile.ShowSensor();
            ShowLogsAndTime();
        }

        private void ShowLogsAndTime()
        {
            label_nextTime.Text = T("Lần đọc tiếp theo: ", "Next fetch: ") + (nextFetchTime?.ToString("dd.MM.yyyy HH:mm:ss") ?? "---");
            listBox_logs.BeginUpdate();
            listBox_logs.Items.Clear();
            listBox_logs.Items.AddRange(logs.Select(q => (object)$"{q.CreateTime:dd.MM.yyyy HH:mm:ss}  {q.Content}").ToArray());
            listBox_logs.EndUpdate();
        }

        /// <summary>
        /// The key joins ticks, device and content, so two logs that differ only in content are
        /// both kept.
        /// </summary>
        private static string LogKey(MeasureLog log) => $"{log.CreateTime.Ticks}|{log.IDDevice}|{log.Content}";

        /// <summary>One sensor: position and name, latest value, on/off, lock-control 1/2 (buttons that toggle them) and calib mode.</summary>
        private class SensorTile : Panel
        {
            public event MouseEventHandler SensorClick;
            public event EventHandler<int> LockClick;
            private readonly ISensorConfig sensor;
            private readonly Label label_name, label_value, label_state;
            private readonly Button button_lock1, button_lock2;

            public SensorTile(ISensorConfig sensor)
            {
                this.sensor = sensor;
                Name = "tile_" + sensor.ID;
                Size = new Size(170, 112);
                Margin = new Padding(4);
                BorderStyle = BorderStyle.FixedSingle;
                label_name = new Label { Dock = DockStyle.Top, Height = 20, Font = new Font(Font, FontStyle.Bold) };
                label_value = new Label { Name = "label_value", Dock = DockStyle.Top, Height = 34, Font = new Font(Font.FontFamily, 16F, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter };
                label_state = new Label { Dock = DockStyle.Top, Height = 20 };
                button_lock1 = new Components.TButtonNotFocus { Name = "button_lock1", Bounds = new Rectangle(2, 80, 80, 26), FlatStyle = FlatStyle.Flat };
                button_lock2 = new Components.TButtonNotFocus { Name = "button_lock2", Bounds = new Rectangle(86, 80, 80, 26), FlatStyle = FlatStyle.Flat };
                button_lock1.Click += (s, e) => LockClick?.Invoke(this, 1);
                button_lock2.Click += (s, e) => LockClick?.Invoke(this, 2);
                // Top-docked controls are laid out from the end of the collection. Name (20 px),
                // value (34 px) and state (20 px) therefore stack from the top down to 74 px,
                // leaving the buttons at y 80 below them.
                Controls.AddRange(new Control[] { button_lock1, button_lock2, label_state, label_value, label_name });
                // The tile and its labels all raise SensorClick, so a click anywhere except on the
                // lock buttons reaches the screen.
                foreach (var c in new Control[] { this, label_name, label_value, label_state }) c.MouseClick += (s, e) => SensorClick?.Invoke(this, e);
                ShowSensor();
            }

            public void ShowSensor()
            {
                // Only an IsOff of true counts as off; null is shown as on.
                var isOff = sensor.IsOff == true;
                BackColor = isOff ? Color.DimGray : Color.FromArgb(0, 64, 0);
                ForeColor = Color.White;
                label_name.Text = $"{sensor.Position}. {sensor.Name}";
                // Shows at most two decimals without trailing zeros: 3.14159 shows 3.14, 5 shows
                // 5, and null shows ---.
                label_value.Text = sensor.Value?.ToString("0.##") ?? "---";
                var calib = (EnumCalibMode)(sensor.CalibMode ?? 0);
                // The calib mode is appended by its enum name unless it is None.
                label_state.Text = (isOff ? T("Tắt", "Off") : T("Bật", "On")) + (calib == EnumCalibMode.None ? "" : "  Kalib: " + calib);
                ShowLock(button_lock1, "K1", sensor.LockControlState1);
                ShowLock(button_lock2, "K2", sensor.LockControlState2);
            }

            private static void ShowLock(Button button, string name, int? state)
            {
                // Only the Lock value counts as locked; null and any other value show Unlock.
                var locked = state == (int)EnumLockControlState.Lock;
                button.Text = name + ": " + (locked ? T("Khoá", "Lock") : T("Mở", "Unlock"));
                button.BackColor = locked ? Color.DarkRed : Color.FromArgb(64, 64, 64);
            }
        }
    }
}
