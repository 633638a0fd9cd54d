/*
 * Lays out one chart column per device across the available width and shares one time window among
 * them: it runs from TopTime down to BottomTime, which ChartColumn.PixelToTime derives from the
 * plot height and SecondInAPixel. LoadMultiUI stores the configs, fills the columns with devices
 * and detectors, then calls GoToTime. GoToTime pushes the window to each column, loads the
 * measurements for it, writes it back to the time config and redraws. Going online moves the
 * window to the latest time. Setting a time or going to the saved time puts it offline, and while
 * offline, new-data notices no longer move it.
 */
using ClassHelper;
using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.Chart1Components;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.ChartDataFatory;
using TALVIRIX.DesktopApp.CustomUI.UserControls.DialogControls;
using TALVIRIX.DesktopApp.CustomUI.UserControls.LocalPreview;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Base
{
    public interface IChartLayoutBaseLoadUI
    {
        /// <summary>
        /// Implemented by views that load from a chart detail config.
        /// </summary>
        Task LoadUI(IChartDetailConfig config, IChartSavedTime chartSavedTime, ILPViewEvent lpViewEvent);
    }

    /// <summary>
    /// Charts side by side over one time window (TopTime down, SecondInAPixel seconds a pixel). Online, the window
    /// follows the newest data; set, saved or gone-to times put it offline. By default the sensors and values come
    /// from an IMultiChartConfigView (Chart2v2, Chart4v2, LPView); Chart1 reads its ChartData instead.
    /// </summary>
    public class ChartLayoutBase : UserControlBase, ITimeOnChart, IPrintable, LatestFetchDataView
    {
        /// <summary>
        /// Used in the status line and in the saved-time message.
        /// </summary>
        public const string TimeFormat = "dd.MM.yyyy HH:mm:ss";
        protected readonly FlowLayoutPanel HeaderPanel;
        private readonly Label labelStatus;
        private readonly Panel columnPanel;
        protected readonly List<ChartColumn> Columns = new List<ChartColumn>();
        protected IChartSavedTime ChartSavedTime;
        protected ILPViewEvent LPViewEvent;
        protected IMultiChartConfigView MultiConfig;
        protected IChart10ComponentConfig TimeConfig;
        /// <summary>
        /// Result of the last save. It stays in the status line until the next save replaces it.
        /// </summary>
        private string savedMessage;

        public ChartLayoutBase()
        {
            columnPanel = new Panel { Dock = DockStyle.Fill, BackColor = Color.WhiteSmoke };
            columnPanel.Resize += (s, e) => LayoutColumns();
            labelStatus = new Label { AutoSize = true, Margin = new Padding(6, 8, 6, 0) };
            HeaderPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32, WrapContents = false };
            HeaderPanel.Controls.Add(labelStatus);
            // The fill panel is added before the header so the header is docked first and keeps
            // the top 32 px.
            Controls.Add(columnPanel);
            Controls.Add(HeaderPanel);
        }

        public DateTime TopTime { get; private set; } = DateTime.Now;
        public int SecondInAPixel { get; protected set; } = 8;
        public bool IsDebug { get; protected set; }
        public bool IsOnline { get; private set; } = true;
        /// <summary>
        /// Recomputed on each read, so resizing the panel moves the bottom of the window.
        /// </summary>
        public DateTime BottomTime => ChartColumn.PixelToTime(TopTime, PlotHeight, SecondInAPixel);
        /// <summary>
        /// At least 100 px, even when the panel is smaller.
        /// </summary>
        protected int PlotHeight => Math.Max(100, columnPanel.ClientSize.Height - ChartColumn.HeaderHeight);
        protected virtual string Title => "";

        protected void SetColumns(int count)
        {
            while (Columns.Count > count)
            {
                // Surplus columns are removed from the end and disposed.
                var last = Columns[Columns.Count - 1];
                Columns.Remove(last);
                columnPanel.Controls.Remove(last);
                last.Dispose();
            }
            while (Columns.Count < count)
            {
                var column = new ChartColumn();
                // Each new column gets its click handler once, when it is created.
                column.ColumnClick += async (s, e) => await OnColumnClick(column);
                Columns.Add(column);
                columnPanel.Controls.Add(column);
            }
            LayoutColumns();
        }

        private void LayoutColumns()
        {
            if (Columns.Count == 0) return;
            var size = columnPanel.ClientSize;
            // Integer division: 1000 px over 3 columns gives 333 px each at 0, 333 and 666, and 1
            // px stays empty on the right.
            var width = size.Width / Columns.Count;
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].SetBounds(i * width, 0, width, size.Height);
            }
        }

        protected virtual async Task OnColumnClick(ChartColumn column)
        {
            // Nothing happens for an empty column or when no view-event handler was given.
            if (LPViewEvent == null || column.Device == null) return;
            try
            {
                await LPViewEvent.ShowChartDetail(column.Device.ID);
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message);
            }
        }

        /// <summary>Takes the sensors of the view and its time window from config, then shows the newest data.</summary>
        protected async Task LoadMultiUI(IMultiChartConfigView config, IChart10ComponentConfig timeConfig, IChartSavedTime chartSavedTime, ILPViewEvent lpViewEvent)
        {
            MultiConfig = config;
            TimeConfig = timeConfig;
            ChartSavedTime = chartSavedTime;
            LPViewEvent = lpViewEvent;
            // Configs are stored before LoadDevices and GoToTime, which read them.
            IsDebug = timeConfig.IsDebug;
            // Values of zero or less fall back to 8 s a pixel.
            SecondInAPixel = timeConfig.SecondInAPixel > 0 ? timeConfig.SecondInAPixel : 8;
            await LoadDevices();
            await GoToTime(timeConfig.TopTime, true);
        }

        protected async Task LoadDevices()
        {
            var devices = await MultiConfig.GetDeviceConfigs() ?? new List<DeviceConfigEntity>();
            // Detectors are fetched once for the distinct ids. The query is skipped when no device
            // has one.
            var idDetectors = devices.Where(q => q.Detector != null).Select(q => q.Detector).Distinct().ToList();
            var detectors = idDetectors.Count == 0 ? new List<DetectorConfigEntity>() : await MultiConfig.GetDetectorConfigs(idDetectors);
            // There is always at least one column. Devices beyond ColumnCount are not shown, and
            // columns beyond the device list stay empty.
            SetColumns(Math.Max(1, MultiConfig.ColumnCount));
            for (int i = 0; i < Columns.Count; i++)
            {
                var device = i < devices.Count ? devices[i] : null;
                Columns[i].Device = device;
                Columns[i].Detector = detectors?.FirstOrDefault(q => q.ID == device?.Detector);
                // Old points and comments are cleared so nothing from earlier devices is drawn
                // before the next load.
                Columns[i].Points = new List<ChartPoint>();
                Columns[i].Comments = new List<CommentMeasureDataEntity>();
            }
        }

        protected virtual Task<DateTime> GetLatestTime()
        {
            // The current clock time is used when no multi-chart config is set.
            return MultiConfig?.GetLatestTime() ?? Task.FromResult(DateTime.Now);
        }

        /// <summary>Puts the data of fromTime..toTime into the columns.</summary>
        protected virtual async Task LoadDataAsync(DateTime fromTime, DateTime toTime)
        {
            var ids = Columns.Where(q => q.Device != null).Select(q => q.Device.ID).ToList();
            if (MultiConfig == null || ids.Count == 0) return;
            // One query covers every device, and it is then split by device id into each column's
            // points.
            var data = await MultiConfig.GetMeasureData(fromTime, toTime, ids) ?? new List<MeasureDataEntity>();
            foreach (var column in Columns.Where(q => q.Device != null))
            {
                column.Points = ChartDataFactory.Default.CreatePoints(data.Where(q => q.IDDevice == column.Device.ID));
            }
        }

        /// <summary>
        /// Exceptions are not caught here. SetModeOnline catches its own, and other callers must
        /// catch theirs.
        /// </summary>
        public async Task GoToTime(DateTime topTime, bool isOnline)
        {
            TopTime = topTime;
            IsOnline = isOnline;
            foreach (var column in Columns)
            {
                // Columns get the new window before loading, so they draw the data under the same
                // settings.
                column.TopTime = TopTime;
                column.SecondInAPixel = SecondInAPixel;
                column.IsDebug = IsDebug;
            }
            // BottomTime is read from the current plot height, so the loaded range matches what
            // fits on screen.
            await LoadDataAsync(BottomTime, TopTime);
            if (TimeConfig != null)
            {
                // Writes the window back so the time config holds the shown range.
                TimeConfig.TopTime = TopTime;
                TimeConfig.BottomTime = BottomTime;
            }
            UpdateStatus();
            foreach (var column in Columns) column.Invalidate();
        }

        protected void UpdateStatus()
        {
            var mode = IsOnline ? "Trực tuyến (Online)" : "Ngoại tuyến (Offline)";
            labelStatus.Text = $"{Title}  {mode}  {TopTime.ToString(TimeFormat)} - {BottomTime.ToString(TimeFormat)}  ({SecondInAPixel} s/pixel)  {savedMessage}".Trim();
        }

        public async Task SetModeOnline(bool isOnline)
        {
            try
            {
                // Online jumps to the latest time. Offline freezes the window at the current top.
                if (isOnline) await GoToTime(await GetLatestTime(), true);
                else await GoToTime(TopTime, false);
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message);
            }
        }

        public async Task ShowSetTimeDialog()
        {
            var dialog = new SetTimeControl { Value = TopTime };
            // The window moves only when the dialog returns OK.
            if (ShowModalForm(dialog, "Chọn thời gian - Set time") == DialogResult.OK)
            {
                await GoToTime(dialog.Value, false);
            }
        }

        public async Task GoToSavedTime()
        {
            // The saved time always opens offline.
            await GoToTime(await ChartSavedTime.GetSavedTime(), false);
        }

        public async Task SetSavedTimeByTimeTop()
        {
            var isSaved = await ChartSavedTime.SaveSavedTime(TopTime);
            savedMessage = isSaved ? $"Đã lưu thời gian {TopTime.ToString(TimeFormat)}" : "Lưu thời gian không thành công";
            UpdateStatus();
        }

        public async Task SetLatestFetchData(DateTime latestFetchData)
        {
            // Offline views ignore new data so their window stays where it was put.
            if (IsOnline) await GoToTime(latestFetchData, true);
        }

        /// <summary>The status line and the charts, scaled to fit a page-sized bitmap (A4 landscape, as the chart drawing).</summary>
        public Task<Bitmap> ExportPrintPage()
        {
            // Each side is at least 200 px. A client area of 1375 by 975 scales by min(1100/1375,
            // 780/975) = 0.8 and keeps its proportions.
            var width = Math.Max(ClientSize.Width, 200);
            var height = Math.Max(ClientSize.Height, 200);
            var scale = Math.Min((float)PrintPageWidth / width, (float)PrintPageHeight / height);
            var bitmap = new Bitmap(PrintPageWidth, PrintPageHeight);
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 9f))
            {
                g.Clear(Color.White);
                g.ScaleTransform(scale, scale);
                g.DrawString(labelStatus.Text, font, Brushes.Black, 6, 8);
                foreach (var column in Columns)
                {
                    // Each column is drawn at its position inside this control, offset by the
                    // column panel.
                    column.Render(g, new Rectangle(columnPanel.Left + column.Left, columnPanel.Top + column.Top, column.Width, column.Height));
                }
            }
            return Task.FromResult(bitmap);
        }
    }
}
