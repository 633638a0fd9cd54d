/*
 * Draws a table of the selected cabinet's devices against the channels of the alarm type, with a
 * green X where a device's position connects to a channel. LoadUI fills the cabinet list and loads
 * the table once. After that, picking a cabinet writes it back to the config and reloads. Device
 * and channel data come from the config on each reload and are drawn on a scrollable
 * double-buffered panel. The same drawing goes into a bitmap for printing, with a title row added.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.AOAG
{
    /// <summary>
    /// AO / AG sending back: for the selected cabinet, a grid of its devices (rows, by position) by the
    /// channels of the alarm type (columns), a cell marked where the device is connected to that channel.
    /// </summary>
    public class AGAOSendingBack : UserControlBase, IPrintable
    {
        /// <summary>
        /// Every cell is RowHeight tall. The first column is HeadWidth wide and each channel column
        /// is CellWidth wide.
        /// </summary>
        private const int RowHeight = 26, HeadWidth = 220, CellWidth = 44;
        private readonly ComboBox cbCentral = new ComboBox { Location = new Point(60, 10), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Label lblTitle = new Label { Location = new Point(200, 13), AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly GridPanel grid = new GridPanel { Location = new Point(0, 44), AutoScroll = true, BackColor = Color.White };
        /// <summary>
        /// Set while LoadUI fills the combo box, so the selection events it raises do not start
        /// reloads.
        /// </summary>
        private bool _loading;

        public IAGAOSendingBackConfig ViewConfig { get; private set; }
        public List<DeviceConfigEntity> Devices { get; private set; } = new List<DeviceConfigEntity>();
        public Dictionary<string, List<string>> ChannelMap { get; private set; } = new Dictionary<string, List<string>>();
        public List<string> Channels { get; private set; } = new List<string>();

        public AGAOSendingBack()
        {
            Controls.Add(new Label { Text = "Tủ", Location = new Point(12, 13), AutoSize = true });
            Controls.Add(cbCentral);
            Controls.Add(lblTitle);
            grid.Size = new Size(Width, Math.Max(10, Height - 44));
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            // AutoScrollPosition is zero or negative, so the drawing moves up and left as the
            // panel scrolls.
            grid.Paint += (s, e) => Render(e.Graphics, grid.AutoScrollPosition);
            Controls.Add(grid);
            cbCentral.SelectedIndexChanged += async (s, e) =>
            {
                // A cabinet chosen by the user becomes the config's selection before the reload
                // reads it.
                if (_loading || ViewConfig == null || !(cbCentral.SelectedItem is string central)) return;
                ViewConfig.SelectedCentral = central;
                await TryReload();
            };
        }

        public async Task LoadUI(IAGAOSendingBackConfig config)
        {
            ViewConfig = config;
            var centrals = await config.GetCentrals() ?? new List<string>();
            // A saved cabinet that is no longer listed is replaced by the first one listed, or by
            // null when none are.
            if (!centrals.Contains(config.SelectedCentral)) config.SelectedCentral = centrals.FirstOrDefault();
            _loading = true;
            try
            {
                cbCentral.Items.Clear();
                cbCentral.Items.AddRange(centrals.Cast<object>().ToArray());
                cbCentral.SelectedItem = config.SelectedCentral;
            }
            finally
            {
                _loading = false;
            }
            // Runs outside the _loading guard, and its errors reach the caller of LoadUI.
            await ReloadMap();
        }

        /// <summary>
        /// Used from the event handler, where an exception would go unobserved, so errors are
        /// logged and shown instead.
        /// </summary>
        private async Task TryReload()
        {
            try
            {
                await ReloadMap();
            }
            catch (Exception ex)
            {
                ClassHelper.LogHelper.Log(ex);
                DialogHelper.Error(ex.Message);
            }
        }

        private async Task ReloadMap()
        {
            lblTitle.Text = $"Gửi lại {ViewConfig.AlarmType} - Tủ {ViewConfig.SelectedCentral}";
            // With no cabinet the table is emptied instead of querying the config.
            if (ViewConfig.SelectedCentral == null)
            {
                Devices = new List<DeviceConfigEntity>();
                ChannelMap = new Dictionary<string, List<string>>();
            }
            else
            {
                Devices = await ViewConfig.GetDeviceConfigs() ?? new List<DeviceConfigEntity>();
                ChannelMap = NormalizeChannelMap(await ViewConfig.GetConnectionDeviceSwitchs());
            }
            Channels = GetChannelColumns(ChannelMap);
            // Sets the scrollable area to the whole table plus one pixel for the last border. For
            // example, 3 channels and 5 devices give 220 + 3 × 44 + 1 = 353 by 26 × 6 + 1 = 157.
            grid.AutoScrollMinSize = new Size(HeadWidth + CellWidth * Channels.Count + 1, RowHeight * (Devices.Count + 1) + 1);
            grid.Invalidate();
        }

        /// <summary>The channels of each position, trimmed, without empty or repeated entries (none for a null list).</summary>
        public static Dictionary<string, List<string>> NormalizeChannelMap(Dictionary<string, List<string>> map)
        {
            // For example, [" 2", "2", "", null, "A"] becomes ["2", "A"]. Keys are not trimmed.
            return (map ?? new Dictionary<string, List<string>>()).ToDictionary(q => q.Key,
                q => (q.Value ?? new List<string>()).Select(c => c?.Trim()).Where(c => !string.IsNullOrEmpty(c)).Distinct().ToList());
        }

        /// <summary>Every channel of the map once, numbers in numeric order first, then the others by name.</summary>
        public static List<string> GetChannelColumns(Dictionary<string, List<string>> map)
        {
            // Integer names come first, in numeric order, then the rest in ordinal order: ["10",
            // "A", "2", "B"] gives ["2", "10", "A", "B"].
            return map.Values.SelectMany(q => q).Distinct()
                .OrderBy(c => int.TryParse(c, out _) ? 0 : 1)
                .ThenBy(c => int.TryParse(c, out var n) ? n : 0)
                .ThenBy(c => c, StringComparer.Ordinal)
                .ToList();
        }

        public Task<Bitmap> ExportPrintPage()
        {
            return Task.FromResult(RenderBitmap());
        }

        private Bitmap RenderBitmap()
        {
            // One extra row holds the title line. The width is at least 400 so the title fits even
            // with few channels.
            var size = new Size(Math.Max(400, HeadWidth + CellWidth * Channels.Count + 1), RowHeight * (Devices.Count + 2) + 1);
            var bmp = new Bitmap(size.Width, size.Height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.DrawString(lblTitle.Text, lblTitle.Font, Brushes.Black, 4, 6);
                // The table starts one row down, below the title.
                Render(g, new Point(0, RowHeight));
            }
            return bmp;
        }

        private void Render(Graphics g, Point offset)
        {
            var font = Font;
            var center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            var left = new StringFormat { LineAlignment = StringAlignment.Center };
            // Fills and outlines a cell, then writes its text with 3 px padding on each side.
            Action<Rectangle, string, Brush, StringFormat> cell = (r, text, fill, format) =>
            {
                if (fill != null) g.FillRectangle(fill, r);
                g.DrawRectangle(Pens.Silver, r);
                if (text != null) g.DrawString(text, font, Brushes.Black, new RectangleF(r.X + 3, r.Y, r.Width - 6, r.Height), format);
            };
            // The header row draws the corner cell, then one cell per channel.
            cell(new Rectangle(offset.X, offset.Y, HeadWidth, RowHeight), "Vị trí - Thiết bị \\ Kênh", Brushes.Gainsboro, left);
            for (int c = 0; c < Channels.Count; c++)
            {
                cell(new Rectangle(offset.X + HeadWidth + c * CellWidth, offset.Y, CellWidth, RowHeight), Channels[c], Brushes.Gainsboro, center);
            }
            for (int r = 0; r < Devices.Count; r++)
            {
                var device = Devices[r];
                var top = offset.Y + (r + 1) * RowHeight;
                cell(new Rectangle(offset.X, top, HeadWidth, RowHeight), $"{device.Position} - {device.Name}", null, left);
                List<string> connected = null;
                // A device with no position, or with a position missing from the map, gets no
                // marked cells.
                if (device.Position != null) ChannelMap.TryGetValue(device.Position, out connected);
                for (int c = 0; c < Channels.Count; c++)
                {
                    // Matched exactly against the trimmed channel names.
                    var on = connected?.Contains(Channels[c]) == true;
                    cell(new Rectangle(offset.X + HeadWidth + c * CellWidth, top, CellWidth, RowHeight), on ? "X" : null, on ? Brushes.LightGreen : null, center);
                }
            }
        }

        private class GridPanel : Panel
        {
            public GridPanel()
            {
                DoubleBuffered = true;
                ResizeRedraw = true;
            }
        }
    }
}
