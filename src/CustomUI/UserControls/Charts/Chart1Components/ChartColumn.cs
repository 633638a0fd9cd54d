/*
 * Draws one sensor as a vertical time chart: time runs downward from TopTime, each pixel worth
 * SecondInAPixel seconds, and values run across the width. ChartPoint holds one time and value
 * pair. Render draws into any bounds, so OnPaint and a printed page share the same code. It draws
 * a header, a grid, comment bands and the value line clipped to the plot, using the static pixel
 * mappers for the conversions. ColumnClick is raised only when a mouse press and release both
 * happen on this column, so a release that started elsewhere is ignored.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.Chart1Components
{
    public class ChartPoint
    {
        public ChartPoint(DateTime time, double value)
        {
            Time = time;
            Value = value;
        }

        public DateTime Time { get; }
        public double Value { get; }
    }

    /// <summary>
    /// One sensor's values as a vertical time chart: time runs down from TopTime (one pixel = SecondInAPixel
    /// seconds), values across between the detector's MinChart and MaxChart; the comments of the range marked.
    /// </summary>
    public class ChartColumn : Control
    {
        /// <summary>
        /// The header strip above the plot holds the title, the latest value and the min/max
        /// labels; time pixel 0 starts below it.
        /// </summary>
        public const int HeaderHeight = 42;
        /// <summary>
        /// A time grid line every 60 pixels, which is 8 minutes at the default 8 seconds per pixel.
        /// </summary>
        private const int GridStep = 60;

        public ChartColumn()
        {
            // UserPaint with double buffering in WmPaint lets Render draw the whole column without
            // a flickering background erase.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// True only between a left-button press on this column and the next release.
        /// </summary>
        private bool isPressed;

        /// <summary>A click pressed and released on the column (not the release of a click that closed a dialog above it).</summary>
        public event EventHandler ColumnClick;

        public DeviceConfigEntity Device { get; set; }
        public DetectorConfigEntity Detector { get; set; }
        public List<ChartPoint> Points { get; set; } = new List<ChartPoint>();
        public List<CommentMeasureDataEntity> Comments { get; set; } = new List<CommentMeasureDataEntity>();
        public DateTime TopTime { get; set; } = DateTime.Now;
        public int SecondInAPixel { get; set; } = 8;
        public bool IsDebug { get; set; }

        /// <summary>The pixels of time the column shows.</summary>
        public int PlotHeight => Math.Max(1, Height - HeaderHeight);

        /// <summary>Pixels below the top of the plot where time stands.</summary>
        public static float TimeToPixel(DateTime topTime, DateTime time, int secondInAPixel)
        {
            // Max(1, …) guards against a zero or negative scale. Example: top 10:00, time 09:58
            // and 8 s per pixel give 120 / 8 = 15 pixels; times after TopTime give negative
            // pixels.
            return (float)((topTime - time).TotalSeconds / Math.Max(1, secondInAPixel));
        }

        public static DateTime PixelToTime(DateTime topTime, float pixel, int secondInAPixel)
        {
            // The inverse of TimeToPixel, with the same guard: 15 pixels at 8 s each is 120
            // seconds before topTime.
            return topTime.AddSeconds(-pixel * Math.Max(1, secondInAPixel));
        }

        /// <summary>Pixels from the left where value stands between min and max, kept inside the width.</summary>
        public static float ValueToPixel(double value, double min, double max, int width)
        {
            // With no span, every value is drawn at the left edge.
            if (max <= min) return 0;
            var ratio = Math.Max(0, Math.Min(1, (value - min) / (max - min)));
            // Example: value 25 between 0 and 100 in a 101 px width gives 0.25 × 100 = 25; values
            // out of range stick to an edge.
            return (float)(ratio * (width - 1));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            isPressed = e.Button == MouseButtons.Left;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The release must land inside the column; dragging off before releasing raises
            // nothing.
            if (isPressed && ClientRectangle.Contains(e.Location)) ColumnClick?.Invoke(this, EventArgs.Empty);
            isPressed = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Render(e.Graphics, ClientRectangle);
        }

        /// <summary>Draws the column into bounds (the screen or a printed page).</summary>
        public void Render(Graphics g, Rectangle bounds)
        {
            var min = Detector?.MinChart ?? 0;
            // Without a detector, or when MaxChart is not above MinChart, the range is min to min
            // + 100, so ValueToPixel always has a span.
            var max = Detector != null && Detector.MaxChart > Detector.MinChart ? Detector.MaxChart : min + 100;
            // One pixel is taken off the width and height, so the right and bottom border lines
            // fall inside bounds.
            var plot = new Rectangle(bounds.X, bounds.Y + HeaderHeight, bounds.Width - 1, Math.Max(1, bounds.Height - HeaderHeight - 1));
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            using (var bold = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold))
            using (var grid = new Pen(Color.Gainsboro))
            using (var line = new Pen(Color.Blue, 1.5f))
            using (var commentBrush = new SolidBrush(Color.FromArgb(90, Color.Orange)))
            {
                g.FillRectangle(Brushes.White, bounds);
                // A column with no device is drawn as an empty framed box.
                if (Device == null)
                {
                    g.DrawRectangle(Pens.DarkGray, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    return;
                }
                // header: the sensor, its latest value and the range
                var last = Points?.LastOrDefault();
                var title = Device == null ? "" : $"{Device.Central}-{Device.Position} {Device.Name}";
                g.DrawString(title, bold, Brushes.Black, new RectangleF(bounds.X + 2, bounds.Y + 1, bounds.Width - 4, 15));
                // The value shown is that of the last point in the list, or "--" when there is
                // none.
                var value = last == null ? "--" : last.Value.ToString("0.##");
                g.DrawString(value, bold, Brushes.DarkBlue, new RectangleF(bounds.X + 2, bounds.Y + 15, bounds.Width - 4, 15));
                g.DrawString(min.ToString("0.##"), font, Brushes.Gray, bounds.X + 2, bounds.Y + HeaderHeight - 13);
                var maxText = max.ToString("0.##");
                g.DrawString(maxText, font, Brushes.Gray, bounds.Right - 2 - g.MeasureString(maxText, font).Width, bounds.Y + HeaderHeight - 13);
                if (IsDebug)
                {
                    g.DrawString($"n={Points?.Count ?? 0}", font, Brushes.Red, bounds.Right - 40, bounds.Y + 15);
                }

                // grid: a value line each quarter, a time line each GridStep pixels
                for (int i = 0; i <= 4; i++)
                {
                    var x = plot.X + i * (plot.Width - 1) / 4f;
                    g.DrawLine(grid, x, plot.Y, x, plot.Bottom);
                }
                // Seconds between time grid lines: 60 px × 8 s = 480 s by default.
                var step = GridStep * SecondInAPixel;
                // Rounds TopTime down to a multiple of the step, so grid times land on whole steps
                // (with 480 s, 10:05 becomes 10:00); the loop then walks back in time.
                var firstGrid = new DateTime(TopTime.Ticks - TopTime.Ticks % TimeSpan.FromSeconds(step).Ticks);
                // The loop has no end condition of its own; it stops at the first line below the
                // plot.
                for (var t = firstGrid; ; t = t.AddSeconds(-step))
                {
                    var y = plot.Y + TimeToPixel(TopTime, t, SecondInAPixel);
                    if (y > plot.Bottom) break;
                    g.DrawLine(grid, plot.X, y, plot.Right, y);
                    g.DrawString(t.ToString("HH:mm"), font, Brushes.Gray, plot.X + 1, y);
                }

                // The clip is saved and restored, so the border drawn afterwards is not cut off.
                var clip = g.Clip;
                g.SetClip(plot);
                // the comments of the range: a band from FromTime to ToTime with its text
                foreach (var comment in Comments ?? new List<CommentMeasureDataEntity>())
                {
                    // ToTime is the later time, so it forms the upper edge of the band.
                    var yTop = plot.Y + TimeToPixel(TopTime, comment.ToTime, SecondInAPixel);
                    var yBottom = plot.Y + TimeToPixel(TopTime, comment.FromTime, SecondInAPixel);
                    // At least 2 px tall, so a comment on a very short range is still visible.
                    var band = RectangleF.FromLTRB(plot.X, yTop, plot.Right, Math.Max(yBottom, yTop + 2));
                    g.FillRectangle(commentBrush, band);
                    g.DrawString($"{comment.UserName}: {comment.Comment}", font, Brushes.SaddleBrown, new RectangleF(band.X + 2, band.Y + 1, band.Width - 4, Math.Max(14, band.Height)));
                }

                // the values: a line, broken where data are missing for more than 20 pixels
                var segment = new List<PointF>();
                ChartPoint previous = null;
                foreach (var point in Points ?? new List<ChartPoint>())
                {
                    // TimeToPixel(point, previous) is how many pixels previous lies above point.
                    // Example at 8 s per pixel: a gap of more than 160 seconds starts a new
                    // segment.
                    if (previous != null && TimeToPixel(point.Time, previous.Time, SecondInAPixel) > 20)
                    {
                        DrawSegment(g, line, segment);
                        segment.Clear();
                    }
                    segment.Add(new PointF(plot.X + ValueToPixel(point.Value, min, max, plot.Width), plot.Y + TimeToPixel(TopTime, point.Time, SecondInAPixel)));
                    previous = point;
                }
                // Draws the last segment, which the loop itself never flushes.
                DrawSegment(g, line, segment);
                g.Clip = clip;
                g.DrawRectangle(Pens.DarkGray, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                g.DrawLine(Pens.DarkGray, bounds.X, plot.Y, bounds.Right, plot.Y);
            }
        }

        private static void DrawSegment(Graphics g, Pen pen, List<PointF> segment)
        {
            // A lone point has no line to draw, so it is shown as a dot.
            if (segment.Count > 1) g.DrawLines(pen, segment.ToArray());
            else if (segment.Count == 1) g.FillEllipse(Brushes.Blue, segment[0].X - 2, segment[0].Y - 2, 4, 4);
        }
    }
}
