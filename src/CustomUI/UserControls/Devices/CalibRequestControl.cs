/*
 * Keeps two device lists, those requesting calibration and those confirmed, and redraws a
 * scrolling panel from them on every change. A confirm button only raises OnConfirm. The device
 * moves to the confirmed list only when the caller then passes it to RequestingCalibMode with a
 * null requesting list. Distinct, or removing before adding, keeps repeated IDs out of each list.
 */
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using DTO.Implements;
using DTO.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Devices
{
    /// <summary>
    /// The devices requesting calibration (CalibMode Requesting), each with a button confirming it
    /// (OnConfirm with CalibMode Requested), and the devices already confirmed (Requested).
    /// </summary>
    public class CalibRequestControl : UserControlBase
    {
        private readonly Panel list = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };

        public event EventHandler<IUpdateCalibMode> OnConfirm;

        /// <summary>The devices still requesting calibration.</summary>
        public List<DeviceConfigEntity> DeviceRequestings { get; private set; } = new List<DeviceConfigEntity>();
        /// <summary>The devices whose request is confirmed.</summary>
        public List<DeviceConfigEntity> DeviceRequesteds { get; private set; } = new List<DeviceConfigEntity>();

        public CalibRequestControl()
        {
            Size = new Size(520, 320);
            Controls.Add(list);
        }

        /// <summary>
        /// With a requesting list: both lists are replaced (a fresh read of the service). Without one: the
        /// requested devices move from the requesting list to the requested one (a confirmation).
        /// </summary>
        public void RequestingCalibMode(List<DeviceConfigEntity> requesting, List<DeviceConfigEntity> requested)
        {
            if (requesting != null)
            {
                // The incoming lists are deduplicated by ID and sorted; a device present in both
                // lists stays in both.
                DeviceRequestings = Distinct(requesting);
                DeviceRequesteds = Distinct(requested ?? new List<DeviceConfigEntity>());
            }
            else
            {
                foreach (var device in requested ?? new List<DeviceConfigEntity>())
                {
                    // Prefers the object already shown, so the row keeps that object's Central,
                    // Position and Name rather than those of the passed device.
                    var known = DeviceRequestings.FirstOrDefault(q => q.ID == device.ID)
                        ?? DeviceRequesteds.FirstOrDefault(q => q.ID == device.ID) ?? device;
                    // Removing from both lists before adding keeps a device confirmed twice from
                    // appearing twice. The device is appended at the end of the confirmed list,
                    // not sorted in.
                    DeviceRequestings.RemoveAll(q => q.ID == device.ID);
                    DeviceRequesteds.RemoveAll(q => q.ID == device.ID);
                    DeviceRequesteds.Add(known);
                }
            }
            BuildRows();
        }

        /// <summary>Raises OnConfirm for the device: its request becomes Requested.</summary>
        public void Confirm(DeviceConfigEntity device)
        {
            OnConfirm?.Invoke(this, new UpdateCalibMode { IDDevice = device.ID, CalibMode = EnumCalibMode.Requested });
        }

        private static List<DeviceConfigEntity> Distinct(IEnumerable<DeviceConfigEntity> devices)
        {
            // Nulls are dropped and the first device per ID wins. Devices are ordered by Central,
            // then Position, as numbers, with non-numeric values last: Centrals "10", "2", "A"
            // give 2, 10, A.
            return devices.Where(q => q != null).GroupBy(q => q.ID).Select(q => q.First())
                .OrderBy(q => int.TryParse(q.Central, out var c) ? c : int.MaxValue)
                .ThenBy(q => int.TryParse(q.Position, out var p) ? p : int.MaxValue)
                .ToList();
        }

        private static string Describe(DeviceConfigEntity device)
        {
            // With neither Central nor Position set, the row shows the device ID alone.
            return device.Central == null && device.Position == null ? device.ID.ToString()
                : $"Tủ {device.Central} - Vị trí {device.Position} - {device.Name}";
        }

        private void BuildRows()
        {
            list.SuspendLayout();
            // The old labels and buttons are disposed, not only removed, because the panel is
            // rebuilt on every change.
            foreach (Control c in list.Controls.Cast<Control>().ToList()) c.Dispose();
            list.Controls.Clear();
            var top = 8;
            // The lambda changes the captured top, so each header pushes the rows after it down 28
            // px.
            Action<string> header = text =>
            {
                list.Controls.Add(new Label { Text = text, Location = new Point(8, top), AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
                top += 28;
            };
            header($"Thiết bị yêu cầu Kalib ({DeviceRequestings.Count})");
            foreach (var device in DeviceRequestings)
            {
                list.Controls.Add(new Label { Text = Describe(device), Location = new Point(20, top + 6), Size = new Size(320, 20) });
                var button = new Button { Text = "Xác nhận", Location = new Point(350, top), Size = new Size(100, 28) };
                // The foreach variable is fresh on each pass, so each button confirms its own
                // device.
                button.Click += (s, e) => Confirm(device);
                list.Controls.Add(button);
                // Requesting rows are 34 px apart to fit the 28 px button; confirmed rows hold
                // labels only and are 26 px apart.
                top += 34;
            }
            top += 10;
            header($"Thiết bị đã xác nhận ({DeviceRequesteds.Count})");
            foreach (var device in DeviceRequesteds)
            {
                list.Controls.Add(new Label { Text = Describe(device), Location = new Point(20, top), Size = new Size(430, 20), ForeColor = Color.DarkGreen });
                top += 26;
            }
            list.ResumeLayout();
        }
    }
}
