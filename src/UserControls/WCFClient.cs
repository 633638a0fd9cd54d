/*
 * Acts as a small connection indicator: a square panel painted green while the last call succeeded
 * and red otherwise. A label appears on hover to show the last outcome. Callers route their
 * service calls through TryGetData, whose success or failure sets IsConnected and Message.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.UserControls
{
    public class WCFClient : UserControl
    {
        private bool _isConnected;
        private Panel panel1;
        private CustomUI.Components.TLabel tLabel1;
        private System.ComponentModel.IContainer components = null;

        public WCFClient()
        {
            this.InitializeComponent();
        }
        public virtual string Message
        {
            get => tLabel1.Text;
            protected set
            {
                this.tLabel1.Text = value;
            }
        }
        public virtual bool IsConnected
        {
            get => _isConnected;
            // Invalidate makes OnPaint run again, and OnPaint is where the panel colour is
            // actually changed.
            protected set
            {
                _isConnected = value;

                this.Invalidate();
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            panel1.BackColor = _isConnected ? Color.FromArgb(2, 224, 24) : Color.FromArgb(227, 5, 5);
        }

        /// <summary>
        /// Runs the supplied call against a new ApiClient on each invocation. On success it returns
        /// the data and shows "OK"; on any exception it logs it, shows the exception type name and
        /// returns default(T). A null delegate makes the await throw NullReferenceException, which
        /// is handled the same way.
        /// </summary>
        public async Task<T> TryGetData<T>(Func<ServiceCaller.ApiClient, Task<T>> call)
        {
            try
            {
                var data = await call?.Invoke(new ServiceCaller.ApiClient());
                this.IsConnected = true;
                this.Message = "OK";
                return data;
            }
            catch (Exception ex)
            {
                ClassHelper.LogHelper.Log(ex);
                this.IsConnected = false;
                this.Message = ex.GetType().Name;
            }
            return default(T);
        }

        /// <summary>
        /// Squares the panel from its height and shrinks the control to that width, hiding the
        /// label until hover.
        /// </summary>
        private void WCFClient_Load(object sender, EventArgs e)
        {
            panel1.Width = panel1.Height;
            this.tLabel1.Visible = false;
            this.ClientSize = new Size(panel1.Width, this.ClientSize.Height);
            this.Invalidate();
        }

        private void panel1_MouseHover(object sender, EventArgs e)
        {
            // Widens the control by 60 pixels to make room for the message; MouseLeave restores
            // the square.
            this.ClientSize = new Size(panel1.Width + 60, this.ClientSize.Height);
            this.tLabel1.Visible = true;
        }

        private void panel1_MouseLeave(object sender, EventArgs e)
        {
            this.tLabel1.Visible = false;
            this.ClientSize = new Size(panel1.Width, this.ClientSize.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new Panel();
            this.tLabel1 = new CustomUI.Components.TLabel(this.components);
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(19, 19);
            this.panel1.TabIndex = 5;
            this.panel1.MouseLeave += new EventHandler(this.panel1_MouseLeave);
            this.panel1.MouseHover += new EventHandler(this.panel1_MouseHover);
            // 
            // tLabel1
            // 
            this.tLabel1.BackColor = Color.Black;
            this.tLabel1.Dock = DockStyle.Fill;
            this.tLabel1.ForeColor = Color.White;
            this.tLabel1.Location = new Point(19, 0);
            this.tLabel1.Margin = new Padding(0);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new Size(56, 19);
            this.tLabel1.TabIndex = 6;
            this.tLabel1.Text = "OK";
            this.tLabel1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // WCFClient
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.tLabel1);
            this.Controls.Add(this.panel1);
            this.Name = "WCFClient";
            this.Size = new Size(75, 19);
            this.Load += new EventHandler(this.WCFClient_Load);
            this.ResumeLayout(false);
        }
    }
}
