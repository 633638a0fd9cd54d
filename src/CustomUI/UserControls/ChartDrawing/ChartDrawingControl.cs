/*
 * Draws one device's measure values over a time range as a line chart, both on screen and into a
 * print bitmap. LoadUI must run first: it stores the config, fetches the device's data for the
 * range, keeps only rows that have a value and a time inside the range, sorts them by time and
 * asks for a repaint. OnPaint and ExportPrintPage share one Render routine, so the screen and the
 * printed page draw the same thing into different bounds. GetAxisRange and ToAxisValue are static,
 * so the scaling can be computed without a control.
 */
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.ChartDrawing
{
    /// <summary>
    /// The chart drawing report: a device's measure values over the chosen time range. ZeroOneView draws
    /// each value scaled to 0..1 between MinValue and MaxValue (clamped); FullView draws the values on their
    /// own scale, widened to hold MinValue and MaxValue, which are drawn as lines.
    /// </summary>
    public class ChartDrawingControl : UserControlBase, IPrintable
    {
        /// <summary>
        /// Null until LoadUI runs; Render draws nothing while it or its Input is null.
        /// </summary>
        private IChartDrawing _config;
        /// <summary>
        /// Starts empty so Render can enumerate it before any load; each LoadUI replaces the list
        /// rather than changing it.
        /// </summary>
        private List<MeasureDataEntity> _data = new List<MeasureDataEntity>();

        public IChartDrawing Config => _config;
        public IReadOnlyList<MeasureDataEntity> Data => _data;

        public ChartDrawingControl()
        {
            // Double buffering avoids flicker when the whole chart is repainted, and ResizeRedraw
            // repaints on every resize because all positions scale to the client size.
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }

        public async Task LoadUI(IChartDrawing config)
        {
            _config = config;
            var input = config.Input;
            var id = input.DeviceConfig.ID;
            // A null result from GetMeasureData is treated as no data.
            var data = await config.GetMeasureData(input.FromTime, input.ToTime, new List<Guid> { id }) ?? new List<MeasureDataEntity>();
            // The fetch may return other devices or rows outside the range, so they are filtered
            // again here; rows without Value or MeasureTime are dropped, so Render can read .Value
            // without checks.
            _data = data.Where(q => q.IDDevice == id && q.Value.HasValue && q.MeasureTime.HasValue
                    && q.MeasureTime >= input.FromTime && q.MeasureTime <= input.ToTime)
                .OrderBy(q => q.MeasureTime).ToList();
            Invalidate();
        }

        /// <summary>The value range of the vertical axis.</summary>
        public static void GetAxisRange(EnumChartDrawingType type, double min, double max, IEnumerable<double> values, out double axisMin, out double axisMax)
        {
            // ZeroOneView values are already scaled and clamped by ToAxisValue, so the axis is
            // fixed at 0..1.
            if (type == EnumChartDrawingType.ZeroOneView)
            {
                axisMin = 0;
                axisMax = 1;
                return;
            }
            // DefaultIfEmpty keeps Min and Max from throwing when there are no values; the axis
            // then spans just min..max. Example: min 10, max 50 and values 5 and 40 give an axis
            // of 5..50.
            axisMin = Math.Min(min, values.DefaultIfEmpty(min).Min());
            axisMax = Math.Max(max, values.DefaultIfEmpty(max).Max());
            // An empty or reversed span, such as min = max = 20 with no data, is widened by one,
            // so the y mapping in Render never divides by zero.
            if (axisMax <= axisMin) axisMax = axisMin + 1;
        }

        /// <summary>The value drawn for a measure value: scaled to 0..1 between min and max for ZeroOneView, else itself.</summary>
        public static double ToAxisValue(EnumChartDrawingType type, double value, double min, double max)
        {
            if (type != EnumChartDrawingType.ZeroOneView) return value;
            // With no span to scale into, values at or above max are drawn at 1 and the rest at 0.
            if (max <= min) return value >= max ? 1 : 0;
            // Example: min 10, max 50 and value 30 give 0.5; value 60 is clamped to 1 and value 0
            // to 0.
            return Math.Max(0, Math.Min(1, (value - min) / (max - min)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Render(e.Graphics, ClientRectangle);
        }

        public Task<Bitmap> ExportPrintPage()
        {
            return Task.FromResult(RenderBitmap());
        }

        /// <summary>
        /// Defaults to the print page size; the caller owns the returned bitmap.
        /// </summary>
        private Bitmap RenderBitmap(int width = PrintPageWidth, int height = PrintPageHeight)
        {
            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            {
                // Gives the printed page the same white background the control has on screen.
                g.Clear(Color.White);
                Render(g, new Rectangle(0, 0, width, height));
            }
            return bmp;
        }

        private void Render(Graphics g, Rectangle bounds)
        {
            // Nothing is drawn before LoadUI has supplied a config with an input.
            if (_config?.Input == null) return;
            var input = _config.Input;
            var device = input.DeviceConfig;
            var type = input.ChartDrawingType;
            double min = _config.MinValue, max = _config.MaxValue;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (var titleFont = new Font(Font.FontFamily, 11F, FontStyle.Bold))
            {
                g.DrawString($"Tủ {device.Central} - Vị trí {device.Position} - {device.Name}   Đầu đo: {input.DetectorConfig?.ID} {input.DetectorConfig?.Range}",
                    titleFont, Brushes.Black, bounds.Left + 10, bounds.Top + 8);
            }
            g.DrawString($"{input.FromTime:dd.MM.yyyy HH:mm} → {input.ToTime:dd.MM.yyyy HH:mm}   {type}   Min = {min}   Max = {max}",
                Font, Brushes.DimGray, bounds.Left + 10, bounds.Top + 30);

            // The plot area leaves 70 px on the left for value labels, 60 px at the top for the
            // two title lines and 45 px below for time labels.
            var plot = Rectangle.FromLTRB(bounds.Left + 70, bounds.Top + 60, bounds.Right - 30, bounds.Bottom - 45);
            // Too small for a readable chart, so only the titles are shown.
            if (plot.Width < 20 || plot.Height < 20) return;
            // The values are index-aligned with _data; the points are later built from both lists
            // by index.
            var values = _data.Select(q => ToAxisValue(type, q.Value.Value, min, max)).ToList();
            GetAxisRange(type, min, max, values, out var axisMin, out var axisMax);
            // Maps a value to a pixel row, with axisMin at the bottom and axisMax at the top.
            Func<double, float> y = v => (float)(plot.Bottom - (v - axisMin) / (axisMax - axisMin) * plot.Height);
            // At least one second, so an empty or reversed time range does not divide by zero in
            // x.
            var span = Math.Max(1, (input.ToTime - input.FromTime).TotalSeconds);
            Func<DateTime, float> x = t => (float)(plot.Left + (t - input.FromTime).TotalSeconds / span * plot.Width);

            using (var grid = new Pen(Color.Gainsboro))
            {
                for (int i = 0; i <= 4; i++)
                {
                    // Five grid lines at the quarters of the axis; ZeroOneView labels show up to
                    // two decimals (0, 0.25, 0.5…), FullView labels show one.
                    var v = axisMin + (axisMax - axisMin) * i / 4;
                    var py = y(v);
                    g.DrawLine(grid, plot.Left, py, plot.Right, py);
                    var label = type == EnumChartDrawingType.ZeroOneView ? v.ToString("0.##") : v.ToString("0.#");
                    var size = g.MeasureString(label, Font);
                    g.DrawString(label, Font, Brushes.Black, plot.Left - size.Width - 4, py - size.Height / 2);
                }
                for (int i = 0; i <= 4; i++)
                {
                    var t = input.FromTime.AddSeconds(span * i / 4);
                    var px = x(t);
                    g.DrawLine(grid, px, plot.Top, px, plot.Bottom);
                    var label = t.ToString("dd.MM HH:mm");
                    var size = g.MeasureString(label, Font);
                    // The time label is centred on its line but pulled left, so the last label
                    // does not run past the right edge.
                    g.DrawString(label, Font, Brushes.Black, Math.Min(px - size.Width / 2, bounds.Right - size.Width), plot.Bottom + 6);
                }
            }
            g.DrawRectangle(Pens.Black, plot);
            // In FullView the MinValue and MaxValue limits are drawn as dashed lines; in
            // ZeroOneView they coincide with the plot's bottom and top.
            if (type != EnumChartDrawingType.ZeroOneView)
            {
                using (var limit = new Pen(Color.OrangeRed) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                {
                    g.DrawLine(limit, plot.Left, y(min), plot.Right, y(min));
                    g.DrawLine(limit, plot.Left, y(max), plot.Right, y(max));
                }
            }
            // The grid and limits are still drawn when there is no data, with a message in place
            // of the line.
            if (values.Count == 0)
            {
                g.DrawString("Không có dữ liệu", Font, Brushes.Gray, plot.Left + 10, plot.Top + 10);
                return;
            }
            var points = _data.Select((q, i) => new PointF(x(q.MeasureTime.Value), y(values[i]))).ToArray();
            using (var pen = new Pen(Color.RoyalBlue, 2F))
            {
                // DrawLines needs at least two points, so a single value shows only as its dot.
                if (points.Length > 1) g.DrawLines(pen, points);
                foreach (var p in points) g.FillEllipse(Brushes.RoyalBlue, p.X - 2, p.Y - 2, 4, 4);
            }
        }
    }
}
