/*
 * Lets an operator manage a Windows service through an IManager and follow the service's dated log
 * file. The Load handler builds the manager from the service executable's file name and shows its
 * state. The install handler returns a state that SetState paints into the status label, and the
 * update handler refreshes the status after it runs. Log following is driven by timer1, whose
 * one-second tick calls ReadLogData. ReadLogData appends only the bytes written since
 * _lastPositionFile, an offset shared with the toggle button, the clear button and the date
 * picker.
 */
using ClassHelper;
using TALVIRIX.DesktopApp.Configs;
using TALVIRIX.Reader.InstallManager;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.Views
{
    public partial class frmServiceManagement : CustomUI.Views.frmBase2
    {
        /// <summary>
        /// Created in the Load handler, and stays null if the ServiceManager constructor throws, so
        /// the service buttons rely on Load having succeeded.
        /// </summary>
        IManager manager;
        private CustomUI.Components.TLabel tLabel_status;
        private System.Windows.Forms.Button button_install;
        private System.Windows.Forms.Button button_uninstall;
        private System.Windows.Forms.Button button_start;
        private System.Windows.Forms.Button button_stop;
        private System.Windows.Forms.Button button_checkForUpdate;
        private CustomUI.Components.TPanel tPanel1;
        private CustomUI.Components.TPanel tPanel2;
        private System.Windows.Forms.RichTextBox richTextBox_logs;
        private CustomUI.Components.TPanel tPanel3;
        private System.Windows.Forms.DateTimePicker dateTimePicker_dateToReadLog;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button_readLogs;
        private System.Windows.Forms.Button button_refreshStatus;
        private System.Windows.Forms.Button button_openFolder;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;

        public frmServiceManagement()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Toggles live log following. Stopping also clears the box and resets the read offset to
        /// 0, so the next start shows the whole day's file again from its first byte.
        /// </summary>
        private void button_readLogs_Click(object sender, EventArgs e)
        {
            timer1.Enabled = !timer1.Enabled;
            button_readLogs.Text = timer1.Enabled ? "Stop Read logs (1s)" : "Read logs";
            if (!timer1.Enabled)
            {
                this.richTextBox_logs.Clear();
                _lastPositionFile = 0;
            }
        }
        /// <summary>
        /// Appends to richTextBox_logs only the part of the chosen day's log that is new since the
        /// last read, and throws when that day's file is missing. Example: with _lastPositionFile
        /// at 1200 and a 1500-byte file, the stream seeks to 1200, the reader returns the last 300
        /// bytes, and the offset becomes 1500. On the next call a file still at 1500 bytes appends
        /// nothing.
        /// </summary>
        private async Task<bool> ReadLogData()
        {
            var pathOfCurrentFileOnDateToRead = AppConstants.Service.FileLogService(dateTimePicker_dateToReadLog.Value);
            if (!File.Exists(pathOfCurrentFileOnDateToRead))
            {
                throw new Exception($"Not found file log on date {dateTimePicker_dateToReadLog.Value}. {pathOfCurrentFileOnDateToRead}");
            }
            if (new FileInfo(pathOfCurrentFileOnDateToRead).Length > _lastPositionFile)
            {
                var pathOfCopyFilelog = pathOfCurrentFileOnDateToRead + ".copy";

                if (File.Exists(pathOfCopyFilelog)) File.Delete(pathOfCopyFilelog);
                File.Copy(pathOfCurrentFileOnDateToRead, pathOfCopyFilelog);

                using (FileStream fileStream = new FileStream(pathOfCopyFilelog, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
                {
                    using (StreamReader streamReader = new StreamReader(fileStream))
                    {
                        // The seek happens before the reader has read anything, so the reader
                        // starts at the new offset rather than from a buffer already filled at
                        // byte 0.
                        fileStream.Seek(_lastPositionFile, SeekOrigin.Begin);

                        var data = await streamReader.ReadToEndAsync();
                        _lastPositionFile = fileStream.Length;

                        this.richTextBox_logs.AppendText(data);
                        File.Delete(pathOfCopyFilelog);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Passes the executable's file name, without folder or extension, to ServiceManager; a
        /// path ending in Svc.exe gives Svc. Any failure is shown as the exception type and message
        /// in the status label instead of in a dialog.
        /// </summary>
        private void frmServiceManagement_Load(object sender, EventArgs e)
        {
            try
            {
                manager = new ServiceManager(Path.GetFileNameWithoutExtension(AppConstants.Service.PathFileService));
                RefreshStatus();
            }
            catch (Exception ex)
            {
                tLabel_status.Text = ex.GetType().Name + ". " + ex.Message;
            }
        }

        private void button_refreshStatus_Click(object sender, EventArgs e)
        {
            this.RefreshStatus();
        }
        private void button_uninstall_Click(object sender, EventArgs e)
        {
            SetState(() => manager.Uninstall());
        }
        private void button_start_Click(object sender, EventArgs e)
        {
            SetState(() => manager.Start());
        }
        private void button_stop_Click(object sender, EventArgs e)
        {
            SetState(() => manager.Stop());
        }
        void RefreshStatus()
        {
            SetState(() => manager.Query());
        }
        /// <summary>
        /// Runs a service action and paints its resulting state. The label is set to "..." and
        /// repainted with Refresh before getState runs, because getState blocks the UI thread and
        /// no ordinary paint would happen until it returns. OnError is passed to TryByMessageBox as
        /// the error handler, and OnError appends the exception message to the log box.
        /// </summary>
        void SetState(Func<eState> getState)
        {
            this.TryByMessageBox(() =>
            {
                this.tLabel_status.Text = manager.NameService + " : " + "...";
                this.tLabel_status.Refresh();

                var state = getState();

                this.tLabel_status.Text = manager.NameService + " : " + state.ToString().ToUpper();
                this.tLabel_status.Refresh();

                switch (state)
                {
                    case eState.RUNNING:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(0, 125, 2);
                        break;

                    case eState.STOPPED:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(68, 68, 69);
                        break;

                    case eState.START_PENDING:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(156, 121, 0);
                        break;

                    case eState.PAUSED:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(63, 97, 88);
                        break;

                    case eState.PAUSE_PENDING:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(230, 230, 216);
                        break;

                    case eState.CONTINUE_PENDING:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(186, 227, 208);
                        break;

                    case eState.STOP_PENDING:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(252, 252, 217);
                        break;

                    case eState.STARTING:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(220, 232, 107);
                        break;

                    // UNKNOWN and any state not listed above share the grey colour.
                    case eState.UNKNOWN:
                    default:
                        this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(173, 171, 186);
                        break;
                }
            }, this.OnError);
        }
        public void OnError(Exception ex)
        {
            richTextBox_logs.AppendText(ex.Message);
        }
        /// <summary>
        /// Each access calls ApplicationConfig.GetApplicationConfig anew rather than keeping a copy
        /// in the form.
        /// </summary>
        private ApplicationConfig configs => ApplicationConfig.GetApplicationConfig();
        /// <summary>
        /// Writes the service's ServiceConfig.json before installing. An existing file is read
        /// first so its other settings are kept, and only PortWCF is replaced by the desktop app's
        /// configured port; with no file, a new ServiceConfig gets just that port. The same port is
        /// then passed to Install, and SetState displays the state Install returns.
        /// </summary>
        private void button_install_Click(object sender, EventArgs e)
        {
            SetState(() =>
            {
                //Tạo file cài đặt cho service
                var folderServiceConfig = AppConstants.Service.FolderService;
                if (!Directory.Exists(folderServiceConfig)) Directory.CreateDirectory(folderServiceConfig);
                var fileServiceConfig = Path.Combine(folderServiceConfig, "Configs/ServiceConfig.json");

                //Tạo file cài đặt cho service
                Directory.CreateDirectory(Path.GetDirectoryName(fileServiceConfig));

                var serviceConfig = new ServiceConfig() { };

                if (File.Exists(fileServiceConfig))
                {
                    string text = File.ReadAllText(fileServiceConfig);
                    serviceConfig = ConvertHelper.FromJson<ServiceConfig>(text);
                    serviceConfig.PortWCF = configs.PortWCF;
                }
                else
                {
                    serviceConfig.PortWCF = configs.PortWCF;
                }

                var newConfig = ConvertHelper.ToJson(serviceConfig, true);

                File.WriteAllText(fileServiceConfig, newConfig);

                return manager.Install(AppConstants.Service.PathFileService, serviceConfig.PortWCF);
            });
        }

        /// <summary>
        /// Asks for confirmation, then runs the service update through manager.CheckForUpdateAsync
        /// while streaming its progress, returning early when ServiceLatestVersionUrl is blank. The
        /// log timer is stopped and the box cleared first so tailing output does not mix with
        /// update output.
        /// </summary>
        private async void button_checkForUpdate_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Bạn muốn cập nhật cho service. \nHệ thống sẽ tạm dừng đến khi cài đặt xong. \nNên khởi động lại máy sau khi cập nhật xong!", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;


            await this.TryByMessageBoxAsync(async () =>
            {
                var config = ApplicationConfig.GetApplicationConfig();

                if (string.IsNullOrWhiteSpace(config.ServiceLatestVersionUrl))
                {
                    MessageBox.Show("Link update empty. Please config in Configs/ApplicationConfig.json");
                    return;
                }
                timer1.Stop();
                this.richTextBox_logs.Clear();

                var fileUpdate = "update-service.txt";


                // Each progress message is timestamped, shown in the box and appended to
                // update-service.txt, a path relative to the current working directory. An empty
                // or whitespace result counts as success.
                var messageError = await manager.CheckForUpdateAsync(AppConstants.Service.PathFileService, config.ServiceLatestVersionUrl, log =>
                {
                    var text = $"\n{DateTime.Now}>> {log}";
                    this.richTextBox_logs.AppendText(text);
                    File.AppendAllText(fileUpdate, text);
                });
                
                if (string.IsNullOrWhiteSpace(messageError))
                {
                    MessageBox.Show("Update successfully");
                    // Restarts the whole application after success; the return skips opening the
                    // update log.
                    Application.Restart();
                    return;
                }
                else
                {
                    MessageBox.Show("Update not success. " + messageError);
                }
                // Reached only on failure; opens the update log with the program the shell
                // associates with .txt files.
                OpenWithShell(fileUpdate);
                
            }, this.OnError);

            // Runs once the wrapped update call has returned, including after the blank-URL early
            // return.
            this.RefreshStatus();
        }

        
        #region Logs

        /// <summary>
        /// Byte offset in the current day's log up to which text has already been appended; 0 means
        /// the next read starts at the beginning of the file.
        /// </summary>
        private long _lastPositionFile = 0L;

        /// <summary>
        /// Clears only the box, not the offset, so later reads go on appending new text instead of
        /// repeating earlier text.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            richTextBox_logs.Clear();
        }
        /// <summary>
        /// Another day is another file: the box and the offset start again from its first byte.
        /// </summary>
        private async void dateTimePicker_dateToReadLog_ValueChanged(object sender, EventArgs e)
        {
            richTextBox_logs.Clear();
            _lastPositionFile = 0;
            await this.TryByMessageBoxAsync(ReadLogData, this.OnError);
        }
        /// <summary>
        /// Opens a file or folder as the desktop does. Mono's shell execute never reaches xdg-open
        /// on Linux, so there the opener is named.
        /// </summary>
        internal static void OpenWithShell(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", $"\"{path}\"");
            else Process.Start(path);
        }
        /// <summary>
        /// Passing a folder path to Process.Start opens it in Windows Explorer; a missing folder
        /// only produces a message.
        /// </summary>
        private void button_openFolder_Click(object sender, EventArgs e)
        {
            this.TryByMessageBox(() =>
            {
                if (!Directory.Exists(AppConstants.Service.FolderLogService))
                {
                    MessageBox.Show("Not found folder log. " + AppConstants.Service.FolderLogService);
                }
                else
                {
                    OpenWithShell(AppConstants.Service.FolderLogService);
                }
            }, null);

        }
        /// <summary>
        /// Each tick shows "Fetching...", yields for 100 ms so the UI stays responsive, then reads
        /// new log data. If reading fails (its error goes to the box) the timer stops, and a stopped
        /// timer also resets the offset so the next start rereads the file.
        /// </summary>
        private async void timer1_Tick(object sender, EventArgs e)
        {
            this.button_readLogs.Text = "Fetching...";
            this.button_readLogs.Refresh();

            await Task.Delay(100);

            bool isReadSuccess = false;
            try { isReadSuccess = await ReadLogData(); }
            catch (Exception ex) { OnError(ex); }
            if (!isReadSuccess) timer1.Stop();

            this.button_readLogs.Text = timer1.Enabled ? "Stop Read (1s)" : "Start Read logs";
            this.button_readLogs.Refresh();
            if (!timer1.Enabled) _lastPositionFile = 0;
        }

        #endregion

        /// <summary>
        /// Keeps the newest log text in view by moving the caret to the end after every change and
        /// scrolling to it.
        /// </summary>
        private void richTextBox_logs_TextChanged(object sender, EventArgs e)
        {
            richTextBox_logs.SelectionStart = richTextBox_logs.Text.Length;
            richTextBox_logs.ScrollToCaret();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// tPanel1 holds the status label and service buttons, and tPanel2 holds the log box with
        /// the tPanel3 toolbar. timer1 is left disabled with a 1000 ms interval, so tailing starts
        /// only from button_readLogs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmServiceManagement));
            this.tLabel_status = new CustomUI.Components.TLabel(this.components);
            this.button_install = new System.Windows.Forms.Button();
            this.button_uninstall = new System.Windows.Forms.Button();
            this.button_start = new System.Windows.Forms.Button();
            this.button_stop = new System.Windows.Forms.Button();
            this.button_checkForUpdate = new System.Windows.Forms.Button();
            this.tPanel1 = new CustomUI.Components.TPanel(this.components);
            this.button_refreshStatus = new System.Windows.Forms.Button();
            this.tPanel2 = new CustomUI.Components.TPanel(this.components);
            this.richTextBox_logs = new System.Windows.Forms.RichTextBox();
            this.tPanel3 = new CustomUI.Components.TPanel(this.components);
            this.button_readLogs = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button_openFolder = new System.Windows.Forms.Button();
            this.dateTimePicker_dateToReadLog = new System.Windows.Forms.DateTimePicker();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tPanel1.SuspendLayout();
            this.tPanel2.SuspendLayout();
            this.tPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tLabel_status
            // 
            resources.ApplyResources(this.tLabel_status, "tLabel_status");
            this.tLabel_status.BackColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.tLabel_status.ForeColor = System.Drawing.Color.White;
            this.tLabel_status.Name = "tLabel_status";
            // 
            // button_install
            // 
            resources.ApplyResources(this.button_install, "button_install");
            this.button_install.Name = "button_install";
            this.button_install.UseVisualStyleBackColor = true;
            this.button_install.Click += new System.EventHandler(this.button_install_Click);
            // 
            // button_uninstall
            // 
            resources.ApplyResources(this.button_uninstall, "button_uninstall");
            this.button_uninstall.Name = "button_uninstall";
            this.button_uninstall.UseVisualStyleBackColor = true;
            this.button_uninstall.Click += new System.EventHandler(this.button_uninstall_Click);
            // 
            // button_start
            // 
            resources.ApplyResources(this.button_start, "button_start");
            this.button_start.Name = "button_start";
            this.button_start.UseVisualStyleBackColor = true;
            this.button_start.Click += new System.EventHandler(this.button_start_Click);
            // 
            // button_stop
            // 
            resources.ApplyResources(this.button_stop, "button_stop");
            this.button_stop.Name = "button_stop";
            this.button_stop.UseVisualStyleBackColor = true;
            this.button_stop.Click += new System.EventHandler(this.button_stop_Click);
            // 
            // button_checkForUpdate
            // 
            resources.ApplyResources(this.button_checkForUpdate, "button_checkForUpdate");
            this.button_checkForUpdate.Name = "button_checkForUpdate";
            this.button_checkForUpdate.UseVisualStyleBackColor = true;
            this.button_checkForUpdate.Click += new System.EventHandler(this.button_checkForUpdate_Click);
            // 
            // tPanel1
            // 
            resources.ApplyResources(this.tPanel1, "tPanel1");
            this.tPanel1.Controls.Add(this.button_refreshStatus);
            this.tPanel1.Controls.Add(this.button_stop);
            this.tPanel1.Controls.Add(this.button_checkForUpdate);
            this.tPanel1.Controls.Add(this.button_start);
            this.tPanel1.Controls.Add(this.button_uninstall);
            this.tPanel1.Controls.Add(this.button_install);
            this.tPanel1.Controls.Add(this.tLabel_status);
            this.tPanel1.Name = "tPanel1";
            // 
            // button_refreshStatus
            // 
            resources.ApplyResources(this.button_refreshStatus, "button_refreshStatus");
            this.button_refreshStatus.Name = "button_refreshStatus";
            this.button_refreshStatus.UseVisualStyleBackColor = true;
            this.button_refreshStatus.Click += new System.EventHandler(this.button_refreshStatus_Click);
            // 
            // tPanel2
            // 
            resources.ApplyResources(this.tPanel2, "tPanel2");
            this.tPanel2.Controls.Add(this.richTextBox_logs);
            this.tPanel2.Controls.Add(this.tPanel3);
            this.tPanel2.Name = "tPanel2";
            // 
            // richTextBox_logs
            // 
            resources.ApplyResources(this.richTextBox_logs, "richTextBox_logs");
            this.richTextBox_logs.Name = "richTextBox_logs";
            this.richTextBox_logs.TextChanged += new System.EventHandler(this.richTextBox_logs_TextChanged);
            // 
            // tPanel3
            // 
            resources.ApplyResources(this.tPanel3, "tPanel3");
            this.tPanel3.Controls.Add(this.button_readLogs);
            this.tPanel3.Controls.Add(this.button6);
            this.tPanel3.Controls.Add(this.button_openFolder);
            this.tPanel3.Controls.Add(this.dateTimePicker_dateToReadLog);
            this.tPanel3.Name = "tPanel3";
            // 
            // button_readLogs
            // 
            resources.ApplyResources(this.button_readLogs, "button_readLogs");
            this.button_readLogs.Name = "button_readLogs";
            this.button_readLogs.UseVisualStyleBackColor = true;
            this.button_readLogs.Click += new System.EventHandler(this.button_readLogs_Click);
            // 
            // button6
            // 
            resources.ApplyResources(this.button6, "button6");
            this.button6.Name = "button6";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // button_openFolder
            // 
            resources.ApplyResources(this.button_openFolder, "button_openFolder");
            this.button_openFolder.Name = "button_openFolder";
            this.button_openFolder.UseVisualStyleBackColor = true;
            this.button_openFolder.Click += new System.EventHandler(this.button_openFolder_Click);
            // 
            // dateTimePicker_dateToReadLog
            // 
            resources.ApplyResources(this.dateTimePicker_dateToReadLog, "dateTimePicker_dateToReadLog");
            this.dateTimePicker_dateToReadLog.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_dateToReadLog.Name = "dateTimePicker_dateToReadLog";
            this.dateTimePicker_dateToReadLog.ValueChanged += new System.EventHandler(this.dateTimePicker_dateToReadLog_ValueChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmServiceManagement
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tPanel2);
            this.Controls.Add(this.tPanel1);
            this.Name = "frmServiceManagement";
            this.Load += new System.EventHandler(this.frmServiceManagement_Load);
            this.tPanel1.ResumeLayout(false);
            this.tPanel2.ResumeLayout(false);
            this.tPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
