/*
 * Shows one sensor as a single chart column fed by a ChartData, and opens the dialogs that act on
 * that sensor. LoadUI stores the sensor and its data, sets the scale (8 seconds per pixel when the
 * config gives none), binds one column to the data's device and detector, then jumps to the data's
 * TopTime. LoadDataAsync loads a time window: it records the window's end as ChartData.TopTime and
 * fills the column's points and comments. After a save, the dialog methods reload the current
 * window, so the chart shows the changed sensor or the new remark.
 */
using ClassHelper;
using DatabaseEntity.dbKSP3;
using DTO.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.ChartDataFatory;
using TALVIRIX.DesktopApp.CustomUI.UserControls.CommentReportDataControls;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Devices;
using TALVIRIX.DesktopApp.CustomUI.UserControls.DialogControls;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Charts
{
    /// <summary>One sensor's chart from its ChartData, with its on/off-line, remark and device-config dialogs.</summary>
    public class Chart1 : ChartLayoutBase
    {
        public ISensorConfig Sensor { get; private set; }
        public ChartData ChartData { get; private set; }
        protected override string Title => Sensor == null ? "" : $"{Sensor.Central}-{Sensor.Position} {Sensor.Name}";

        public async Task LoadUI(IChartSavedTime chartSavedTime, ISensorConfig sensor, ChartData chartData, ChartConfig chartConfig)
        {
            ChartSavedTime = chartSavedTime;
            Sensor = sensor;
            ChartData = chartData;
            IsDebug = chartConfig.IsDebug;
            // A zero or negative scale would make the time axis meaningless, so it falls back to
            // 8.
            SecondInAPixel = chartConfig.SecondInAPixel > 0 ? chartConfig.SecondInAPixel : 8;
            SetColumns(1);
            Columns[0].Device = chartData.DeviceConfig;
            Columns[0].Detector = chartData.DetectorConfig;
            await GoToTime(chartData.TopTime, true);
        }

        protected override Task<DateTime> GetLatestTime()
        {
            return ChartData.GetLatestTime();
        }

        protected override async Task LoadDataAsync(DateTime fromTime, DateTime toTime)
        {
            // Stored in ChartData, so the top of the last shown window stays with the data.
            ChartData.TopTime = toTime;
            Columns[0].Points = await ChartData.GetPoints(fromTime, toTime);
            Columns[0].Comments = await ChartData.GetComments(fromTime, toTime);
        }

        public async Task ShowOnOffLine(Func<ISensorConfig, bool?, Task> onSelected)
        {
            try
            {
                // The dialog starts from the sensor's current state; onSelected receives the
                // sensor and the chosen state only when the user confirms with OK.
                var dialog = new OnOffLineControl { SensorName = Title, IsOff = Sensor.IsOff };
                if (ShowModalForm(dialog, "Trực tuyến / Ngoại tuyến - On / Off line") != DialogResult.OK) return;
                await onSelected(Sensor, dialog.IsOff);
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message);
            }
        }

        /// <summary>The device-config editor; once saved the chart reloads the sensor; onComplete is told whether it was saved.</summary>
        public async Task ShowConfig(IConfigDeviceLoader loader, Action<bool> onComplete)
        {
            try
            {
                var dialog = new ConfigDeviceControl();
                await dialog.LoadUI(loader);
                var isSaved = ShowModalForm(dialog, "Cấu hình thiết bị - Device config") == DialogResult.OK;
                if (isSaved)
                {
                    // Keeps the old sensor when the loader finds none for the saved device.
                    Sensor = await loader.GetSensor(dialog.Device.ID) ?? Sensor;
                    ChartData.DeviceConfig = dialog.Device;
                    ChartData.DetectorConfig = await loader.GetDetectorConfig(dialog.Device.Detector);
                    // The device's TimeReader becomes the new scale when it has one; otherwise the
                    // current scale stays.
                    SecondInAPixel = dialog.Device.TimeReader ?? SecondInAPixel;
                    Columns[0].Device = ChartData.DeviceConfig;
                    Columns[0].Detector = ChartData.DetectorConfig;
                    // Reloads the same window with the new config, keeping the online mode.
                    await GoToTime(TopTime, IsOnline);
                }
                // Also called on cancel, with false; skipped if an exception was thrown earlier.
                onComplete?.Invoke(isSaved);
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message);
            }
        }

        /// <summary>A remark on a time range of the sensor (the last ten minutes to start with); the chart shows it once sent.</summary>
        public async Task ShowComment(Func<CommentMeasureDataEntity, Task<int>> sendDataComment, Func<List<string>, Task<bool>> saveUsers, Func<Task<List<string>>> getUsers)
        {
            var dialog = new CommentReportDataControl();
            // getUsers is awaited before the dialog opens, and exceptions from it or from the
            // dialog propagate to the caller.
            dialog.LoadUI(ChartData.DeviceConfig.ID, TopTime.AddMinutes(-10), TopTime, await getUsers(), sendDataComment, saveUsers);
            if (ShowModalForm(dialog, "Ghi chú - Remark") == DialogResult.OK)
            {
                await GoToTime(TopTime, IsOnline);
            }
        }
    }
}
