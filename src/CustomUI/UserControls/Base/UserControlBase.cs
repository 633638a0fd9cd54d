using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Base
{
    public class UserControlBase : UserControl
    {
        /// <summary>The size of an exported print page, in pixels (A4 landscape).</summary>
        protected const int PrintPageWidth = 1100, PrintPageHeight = 780;

        /// <summary>Called when the control is disposed.</summary>
        public virtual void OnDisponse()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) OnDisponse();
            base.Dispose(disposing);
        }

        /// <summary>Shows control in a modal window titled title; the control outlives the window.</summary>
        public DialogResult ShowModalForm(Control control, string title)
        {
            using (var form = new Form { Text = title, StartPosition = FormStartPosition.CenterParent, ClientSize = control.Size, MinimizeBox = false, ShowInTaskbar = false })
            {
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                try
                {
                    return form.ShowDialog(FindForm());
                }
                finally
                {
                    form.Controls.Remove(control);
                }
            }
        }
    }
}
