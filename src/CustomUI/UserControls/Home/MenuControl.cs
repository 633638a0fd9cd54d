/*
 * Builds a wrapping bar of flat buttons from a fixed table, one button per menu action, and raises
 * MenuClick with that button's action value when it is clicked. The constructor reads the current
 * UI culture once, so captions are English only when the two-letter language is "en" and
 * Vietnamese otherwise; changing the culture later does not relabel the buttons. Each button
 * carries its action in Tag, and one shared click handler reads it back from the sender, so the
 * table alone decides which actions appear and in what order.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.Components;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Home
{
    /// <summary>The tool bar under the main menu: one button per job of frmMain.OnMenuClick.</summary>
    public class MenuControl : UserControl
    {
        /// <summary>
        /// Raised with the clicked button's action. With no subscriber a click does nothing,
        /// because the handler uses ?.Invoke.
        /// </summary>
        public event EventHandler<eMenuControl> MenuClick;

        // value, Vietnamese text, English text
        private static readonly (eMenuControl Value, string Vi, string En)[] Entries =
        {
            (eMenuControl.ViewList_CollumCount2, "Màn hình 2 cột", "Main 2 columns"),
            (eMenuControl.ViewList_CollumCount4, "Màn hình 4 cột", "Main 4 columns"),
            (eMenuControl.ViewList_View1, "1 biểu đồ", "1 chart"),
            (eMenuControl.ViewList_View2, "2 biểu đồ", "2 charts"),
            (eMenuControl.ViewList_View4, "4 biểu đồ", "4 charts"),
            (eMenuControl.ViewGraph_LP1, "LP1", "LP1"),
            (eMenuControl.ViewGraph_LP2, "LP2", "LP2"),
            (eMenuControl.ViewGraph_LP3, "LP3", "LP3"),
            (eMenuControl.ViewGraph_LP4, "LP4", "LP4"),
            (eMenuControl.OnOffLine, "Trực tuyến", "Online"),
            (eMenuControl.SetTime, "Đặt thời gian", "Set time"),
            (eMenuControl.SetSavedTime, "Lưu thời gian", "Save time"),
            (eMenuControl.GoToTime, "Về thời gian lưu", "Go to saved time"),
            (eMenuControl.ViewList_OnOffLine, "Bật/tắt cảm biến", "Sensor on/off"),
            (eMenuControl.Special_ViewConfig, "Cấu hình thiết bị", "Device config"),
            (eMenuControl.Configuration, "Báo cáo chi tiết", "Detail report"),
            (eMenuControl.Remark, "Ghi chú", "Remark"),
            (eMenuControl.AGSendingBack, "Gửi lại AG", "AG sending back"),
            (eMenuControl.AOSendingBack, "Gửi lại AO", "AO sending back"),
            (eMenuControl.ViewList_PrintPreview, "Xem trước bản in", "Print preview"),
            (eMenuControl.ViewList_Print, "In", "Print"),
            (eMenuControl.CheckLineOn10000ДS, "Kiểm tra line 10000ДS", "Check line 10000ДS"),
        };

        /// <summary>
        /// Fills the control and moves buttons onto a new row when the width runs out, so a narrow
        /// bar grows downward instead of clipping buttons.
        /// </summary>
        private readonly FlowLayoutPanel flow;

        public MenuControl()
        {
            flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = true, Padding = new Padding(2) };
            // Only the language part is compared, so any English region, for example en-GB, gets
            // English captions; every other language gets the Vietnamese text.
            var english = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en";
            foreach (var entry in Entries)
            {
                // The name comes from the enum member's name, so buttons have distinct names as
                // long as the table repeats no value.
                var button = new TButtonNotFocus
                {
                    Name = "button_" + entry.Value,
                    Text = english ? entry.En : entry.Vi,
                    Tag = entry.Value,
                    AutoSize = true,
                    Height = 26,
                    Margin = new Padding(1),
                    FlatStyle = FlatStyle.Flat,
                    BackColor = SystemColors.Control,
                };
                // The sender's Tag is cast back to eMenuControl. Storing anything else in Tag
                // would make this cast throw on click.
                button.Click += (s, e) => MenuClick?.Invoke(this, (eMenuControl)((Control)s).Tag);
                // Buttons are added in table order, which is their left-to-right order on the bar.
                flow.Controls.Add(button);
            }
            Controls.Add(flow);
        }
    }
}
