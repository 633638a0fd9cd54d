/*
 * Shows message boxes with bilingual default titles. Info, Warning and Error take an optional
 * owner window; Confirm shows no owner.
 */
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI
{
    public static class DialogHelper
    {
        public static void Info(string message, string title = "Thông báo - Info", IWin32Window owner = null)
        {
            MessageBox.Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Warning(string message, string title = "Cảnh báo - Warning", IWin32Window owner = null)
        {
            MessageBox.Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void Error(string message, string title = "Lỗi - Error", IWin32Window owner = null)
        {
            MessageBox.Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static bool Confirm(string message, string title = "Xác nhận - Confirm")
        {
            // True only when the user picks Yes; closing the box counts as No.
            return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
