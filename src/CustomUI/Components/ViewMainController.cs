/*
 * Keeps one instance of each screen type as a docked child and shows one screen at a time. The
 * per-type callbacks registered through RegisterOnCreateUI run once, in order, when that screen is
 * first created. A separate modal panel stays above whichever screen is showing until HideModal
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI.Components
{
    /// <summary>
    /// Holds the screens of the main window: one instance of each type, created on first show (running
    /// the callbacks registered for that type), one visible at a time; and a modal panel above them.
    /// </summary>
    public class ViewMainController : Panel
    {
        /// <summary>
        /// One instance per screen type. Keys are the exact T given to ShowUIAsync.
        /// </summary>
        private readonly Dictionary<Type, Control> _uis = new Dictionary<Type, Control>();
        private readonly Dictionary<Type, List<Func<Control, Task>>> _onCreate = new Dictionary<Type, List<Func<Control, Task>>>();
        private Control _current;
        private Panel _modal;
        private Label _modalTitle;

        public ViewMainController() { }
        public ViewMainController(IContainer container) { container?.Add(this); }

        public void RegisterOnCreateUI<T>(Func<T, Task> onCreate) where T : Control
        {
            if (!_onCreate.TryGetValue(typeof(T), out var list)) _onCreate[typeof(T)] = list = new List<Func<Control, Task>>();
            // Wraps the typed callback so callbacks for different types fit one list. The cast
            // holds because the list is looked up by typeof(T).
            list.Add(c => onCreate((T)c));
        }

        public T GetUI<T>() where T : Control
        {
            return _uis.TryGetValue(typeof(T), out var ui) ? (T)ui : null;
        }

        public Control GetCurrentUI()
        {
            return _current;
        }

        public async Task<bool> ShowUIAsync<T>(Func<T, Task> onShow = null) where T : Control
        {
            var ui = GetUI<T>();
            if (ui == null)
            {
                // T needs a public parameterless constructor.
                ui = Activator.CreateInstance<T>();
                ui.Dock = DockStyle.Fill;
                ui.Visible = false;
                _uis[typeof(T)] = ui;
                Controls.Add(ui);
                if (_onCreate.TryGetValue(typeof(T), out var list))
                {
                    // Each callback is awaited in turn before the screen is shown. Callbacks
                    // registered after creation never run for that instance.
                    foreach (var onCreate in list) await onCreate(ui);
                }
            }
            foreach (var other in _uis.Values.Where(c => c != ui)) other.Visible = false;
            _current = ui;
            ui.Visible = true;
            ui.BringToFront();
            // Keeps an open modal above the screen just brought to the front.
            _modal?.BringToFront();
            if (onShow != null) await onShow(ui);
            return true;
        }

        /// <summary>Shows control on a panel above the screens until HideModal; false when it is already shown.</summary>
        public bool ShowModal(Control control, string title)
        {
            if (_modal == null)
            {
                _modal = new Panel { Dock = DockStyle.Fill, BackColor = Color.FromArgb(64, 64, 64), Padding = new Padding(40) };
                _modalTitle = new Label { Dock = DockStyle.Top, Height = 32, ForeColor = Color.White, Font = new Font(Font.FontFamily, 12F, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter };
                Controls.Add(_modal);
            }
            _modalTitle.Text = title;
            // False only when the modal is already visible and already holds this control.
            var isNew = !_modal.Visible || !_modal.Controls.Contains(control);
            _modal.Controls.Clear();
            control.Dock = DockStyle.Fill;
            _modal.Controls.Add(control);
            // Added after the control, the title is docked first and takes the top strip, and the
            // control fills the rest.
            _modal.Controls.Add(_modalTitle);
            _modal.Visible = true;
            _modal.BringToFront();
            return isNew;
        }

        public void HideModal()
        {
            if (_modal == null) return;
            _modal.Visible = false;
            // Clearing detaches the control without disposing it, so the caller still owns it.
            _modal.Controls.Clear();
        }
    }
}
