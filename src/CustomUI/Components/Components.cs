using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI.Components
{
    public class TLabel : Label
    {
        public TLabel() { }
        public TLabel(IContainer container) { container?.Add(this); }
    }

    public class TPanel : Panel
    {
        public TPanel() { }
        public TPanel(IContainer container) { container?.Add(this); }
    }

    /// <summary>A button that never takes the focus, so clicking it leaves the focus where it was.</summary>
    public class TButtonNotFocus : Button
    {
        public TButtonNotFocus() { SetStyle(ControlStyles.Selectable, false); }
        public TButtonNotFocus(IContainer container) : this() { container?.Add(this); }
    }

    /// <summary>A timer of 100 ms that runs as soon as it is created (outside the designer).</summary>
    public class TimerRunWhenStart : Timer
    {
        public TimerRunWhenStart(IContainer container) : base(container)
        {
            Interval = 100;
            Enabled = LicenseManager.UsageMode != LicenseUsageMode.Designtime;
        }
    }
}
