/*
 * Base form that gives windows a shared font and key preview, a way to fill their current screen,
 * and wrappers that turn any exception from an action into a log entry and an error box owned by
 * this form. DisponseForm runs from FormClosed, so subclasses release their resources by
 * overriding it.
 */
using ClassHelper;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI.Views
{
    public class frmBase2 : Form
    {
        public frmBase2()
        {
            // Runs after the form has closed.
            FormClosed += (s, e) => DisponseForm();
        }

        /// <summary>The look that every window of the app shares.</summary>
        public virtual void LoadUI()
        {
            // The form receives key presses before its focused control does.
            KeyPreview = true;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        }

        /// <summary>Fills the working area of the screen the form is on.</summary>
        public void ResetSize()
        {
            // WorkingArea leaves out the taskbar, and FromControl picks the screen that holds the
            // largest part of the form.
            var area = Screen.FromControl(this).WorkingArea;
            Location = area.Location;
            Size = area.Size;
        }

        /// <summary>Called once when the form goes away.</summary>
        public virtual void DisponseForm()
        {
        }

        /// <summary>
        /// Catches every exception: it logs it, shows its message, then calls onError if given. A
        /// null action does nothing.
        /// </summary>
        public void TryByMessageBox(Action action, Action<Exception> onError = null)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message, "Lỗi - Error", this);
                onError?.Invoke(ex);
            }
        }

        public async Task TryByMessageBoxAsync(Func<Task> action, Action<Exception> onError = null)
        {
            try
            {
                // Awaiting inside the try means faults raised after the first await are also
                // caught here, not just synchronous throws.
                if (action != null) await action();
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message, "Lỗi - Error", this);
                onError?.Invoke(ex);
            }
        }
    }
}
