namespace TALVIRIX.DesktopApp.Views
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.panel_main = new System.Windows.Forms.Panel();
            this.wcfClient1 = new TALVIRIX.DesktopApp.UserControls.WCFClient();
            this.mainControllerView2 = new TALVIRIX.DesktopApp.CustomUI.Components.ViewMainController(this.components);
            this.menuControl1 = new TALVIRIX.DesktopApp.CustomUI.UserControls.Home.MenuControl();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.filesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingPrintoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.outputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loginToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.passwordChangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.operatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.normalReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.specialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.remarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onOffLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colorForManualMeasurementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nolanguageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VietNameseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EnglishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmNotificationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aGSendingbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aOSendingbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lP1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lP2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lP3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lP4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.chartsToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.timeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.presentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setManualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.lineNoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detectorFomulaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.centralUnitNoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendingbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tPanel1 = new TALVIRIX.DesktopApp.CustomUI.Components.TPanel(this.components);
            this.panel_top = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel_main.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_main
            // 
            this.panel_main.Controls.Add(this.wcfClient1);
            this.panel_main.Controls.Add(this.mainControllerView2);
            this.panel_main.Controls.Add(this.menuControl1);
            this.panel_main.Controls.Add(this.menuStrip1);
            resources.ApplyResources(this.panel_main, "panel_main");
            this.panel_main.Name = "panel_main";
            // 
            // wcfClient1
            // 
            resources.ApplyResources(this.wcfClient1, "wcfClient1");
            this.wcfClient1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.wcfClient1.Name = "wcfClient1";
            this.toolTip1.SetToolTip(this.wcfClient1, resources.GetString("wcfClient1.ToolTip"));
            // 
            // mainControllerView2
            // 
            resources.ApplyResources(this.mainControllerView2, "mainControllerView2");
            this.mainControllerView2.Name = "mainControllerView2";
            // 
            // menuControl1
            // 
            resources.ApplyResources(this.menuControl1, "menuControl1");
            this.menuControl1.Name = "menuControl1";
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filesToolStripMenuItem,
            this.loginToolStripMenuItem,
            this.reportToolStripMenuItem,
            this.specialToolStripMenuItem,
            this.chartsToolStripMenuItem,
            this.graphsToolStripMenuItem,
            this.lineControlToolStripMenuItem,
            this.timeToolStripMenuItem,
            this.lineNoToolStripMenuItem,
            this.centralUnitNoToolStripMenuItem,
            this.sendingbackToolStripMenuItem,
            this.infoToolStripMenuItem,
            this.devToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // filesToolStripMenuItem
            // 
            this.filesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printPreviewToolStripMenuItem,
            this.printOutToolStripMenuItem,
            this.settingPrintoutToolStripMenuItem,
            this.toolStripSeparator1,
            this.outputToolStripMenuItem});
            this.filesToolStripMenuItem.Name = "filesToolStripMenuItem";
            resources.ApplyResources(this.filesToolStripMenuItem, "filesToolStripMenuItem");
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            resources.ApplyResources(this.printPreviewToolStripMenuItem, "printPreviewToolStripMenuItem");
            // 
            // printOutToolStripMenuItem
            // 
            this.printOutToolStripMenuItem.Name = "printOutToolStripMenuItem";
            resources.ApplyResources(this.printOutToolStripMenuItem, "printOutToolStripMenuItem");
            // 
            // settingPrintoutToolStripMenuItem
            // 
            this.settingPrintoutToolStripMenuItem.Name = "settingPrintoutToolStripMenuItem";
            resources.ApplyResources(this.settingPrintoutToolStripMenuItem, "settingPrintoutToolStripMenuItem");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // outputToolStripMenuItem
            // 
            this.outputToolStripMenuItem.Name = "outputToolStripMenuItem";
            resources.ApplyResources(this.outputToolStripMenuItem, "outputToolStripMenuItem");
            this.outputToolStripMenuItem.Click += new System.EventHandler(this.outputToolStripMenuItem_Click);
            // 
            // loginToolStripMenuItem
            // 
            this.loginToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loginToolStripMenuItem1,
            this.passwordChangeToolStripMenuItem,
            this.operatorsToolStripMenuItem});
            this.loginToolStripMenuItem.Name = "loginToolStripMenuItem";
            resources.ApplyResources(this.loginToolStripMenuItem, "loginToolStripMenuItem");
            // 
            // loginToolStripMenuItem1
            // 
            this.loginToolStripMenuItem1.Name = "loginToolStripMenuItem1";
            resources.ApplyResources(this.loginToolStripMenuItem1, "loginToolStripMenuItem1");
            // 
            // passwordChangeToolStripMenuItem
            // 
            this.passwordChangeToolStripMenuItem.Name = "passwordChangeToolStripMenuItem";
            resources.ApplyResources(this.passwordChangeToolStripMenuItem, "passwordChangeToolStripMenuItem");
            // 
            // operatorsToolStripMenuItem
            // 
            this.operatorsToolStripMenuItem.Name = "operatorsToolStripMenuItem";
            resources.ApplyResources(this.operatorsToolStripMenuItem, "operatorsToolStripMenuItem");
            // 
            // reportToolStripMenuItem
            // 
            this.reportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.normalReportToolStripMenuItem,
            this.lineReportToolStripMenuItem});
            this.reportToolStripMenuItem.Name = "reportToolStripMenuItem";
            resources.ApplyResources(this.reportToolStripMenuItem, "reportToolStripMenuItem");
            // 
            // normalReportToolStripMenuItem
            // 
            this.normalReportToolStripMenuItem.Name = "normalReportToolStripMenuItem";
            resources.ApplyResources(this.normalReportToolStripMenuItem, "normalReportToolStripMenuItem");
            // 
            // lineReportToolStripMenuItem
            // 
            this.lineReportToolStripMenuItem.Name = "lineReportToolStripMenuItem";
            resources.ApplyResources(this.lineReportToolStripMenuItem, "lineReportToolStripMenuItem");
            // 
            // specialToolStripMenuItem
            // 
            this.specialToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configurationToolStripMenuItem,
            this.remarksToolStripMenuItem,
            this.onOffLineToolStripMenuItem,
            this.colorForManualMeasurementToolStripMenuItem,
            this.nolanguageToolStripMenuItem});
            this.specialToolStripMenuItem.Name = "specialToolStripMenuItem";
            resources.ApplyResources(this.specialToolStripMenuItem, "specialToolStripMenuItem");
            // 
            // configurationToolStripMenuItem
            // 
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            resources.ApplyResources(this.configurationToolStripMenuItem, "configurationToolStripMenuItem");
            // 
            // remarksToolStripMenuItem
            // 
            this.remarksToolStripMenuItem.Name = "remarksToolStripMenuItem";
            resources.ApplyResources(this.remarksToolStripMenuItem, "remarksToolStripMenuItem");
            // 
            // onOffLineToolStripMenuItem
            // 
            this.onOffLineToolStripMenuItem.Name = "onOffLineToolStripMenuItem";
            resources.ApplyResources(this.onOffLineToolStripMenuItem, "onOffLineToolStripMenuItem");
            // 
            // colorForManualMeasurementToolStripMenuItem
            // 
            this.colorForManualMeasurementToolStripMenuItem.Name = "colorForManualMeasurementToolStripMenuItem";
            resources.ApplyResources(this.colorForManualMeasurementToolStripMenuItem, "colorForManualMeasurementToolStripMenuItem");
            // 
            // nolanguageToolStripMenuItem
            // 
            this.nolanguageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.VietNameseToolStripMenuItem,
            this.EnglishToolStripMenuItem});
            this.nolanguageToolStripMenuItem.Name = "nolanguageToolStripMenuItem";
            resources.ApplyResources(this.nolanguageToolStripMenuItem, "nolanguageToolStripMenuItem");
            // 
            // VietNameseToolStripMenuItem
            // 
            this.VietNameseToolStripMenuItem.Name = "VietNameseToolStripMenuItem";
            resources.ApplyResources(this.VietNameseToolStripMenuItem, "VietNameseToolStripMenuItem");
            this.VietNameseToolStripMenuItem.Tag = "vi";
            this.VietNameseToolStripMenuItem.Click += new System.EventHandler(this.VietNameseToolStripMenuItem_Click);
            // 
            // EnglishToolStripMenuItem
            // 
            this.EnglishToolStripMenuItem.Name = "EnglishToolStripMenuItem";
            resources.ApplyResources(this.EnglishToolStripMenuItem, "EnglishToolStripMenuItem");
            this.EnglishToolStripMenuItem.Click += new System.EventHandler(this.EnglishToolStripMenuItem_Click);
            // 
            // chartsToolStripMenuItem
            // 
            this.chartsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainScreenToolStripMenuItem,
            this.alarmNotificationsToolStripMenuItem,
            this.aGSendingbackToolStripMenuItem,
            this.aOSendingbackToolStripMenuItem});
            this.chartsToolStripMenuItem.Name = "chartsToolStripMenuItem";
            resources.ApplyResources(this.chartsToolStripMenuItem, "chartsToolStripMenuItem");
            // 
            // mainScreenToolStripMenuItem
            // 
            this.mainScreenToolStripMenuItem.Name = "mainScreenToolStripMenuItem";
            resources.ApplyResources(this.mainScreenToolStripMenuItem, "mainScreenToolStripMenuItem");
            // 
            // alarmNotificationsToolStripMenuItem
            // 
            this.alarmNotificationsToolStripMenuItem.Name = "alarmNotificationsToolStripMenuItem";
            resources.ApplyResources(this.alarmNotificationsToolStripMenuItem, "alarmNotificationsToolStripMenuItem");
            // 
            // aGSendingbackToolStripMenuItem
            // 
            this.aGSendingbackToolStripMenuItem.Name = "aGSendingbackToolStripMenuItem";
            resources.ApplyResources(this.aGSendingbackToolStripMenuItem, "aGSendingbackToolStripMenuItem");
            // 
            // aOSendingbackToolStripMenuItem
            // 
            this.aOSendingbackToolStripMenuItem.Name = "aOSendingbackToolStripMenuItem";
            resources.ApplyResources(this.aOSendingbackToolStripMenuItem, "aOSendingbackToolStripMenuItem");
            // 
            // graphsToolStripMenuItem
            // 
            this.graphsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lP1ToolStripMenuItem,
            this.lP2ToolStripMenuItem,
            this.lP3ToolStripMenuItem,
            this.lP4ToolStripMenuItem});
            this.graphsToolStripMenuItem.Name = "graphsToolStripMenuItem";
            resources.ApplyResources(this.graphsToolStripMenuItem, "graphsToolStripMenuItem");
            // 
            // lP1ToolStripMenuItem
            // 
            this.lP1ToolStripMenuItem.Name = "lP1ToolStripMenuItem";
            resources.ApplyResources(this.lP1ToolStripMenuItem, "lP1ToolStripMenuItem");
            // 
            // lP2ToolStripMenuItem
            // 
            this.lP2ToolStripMenuItem.Name = "lP2ToolStripMenuItem";
            resources.ApplyResources(this.lP2ToolStripMenuItem, "lP2ToolStripMenuItem");
            // 
            // lP3ToolStripMenuItem
            // 
            this.lP3ToolStripMenuItem.Name = "lP3ToolStripMenuItem";
            resources.ApplyResources(this.lP3ToolStripMenuItem, "lP3ToolStripMenuItem");
            // 
            // lP4ToolStripMenuItem
            // 
            this.lP4ToolStripMenuItem.Name = "lP4ToolStripMenuItem";
            resources.ApplyResources(this.lP4ToolStripMenuItem, "lP4ToolStripMenuItem");
            // 
            // lineControlToolStripMenuItem
            // 
            this.lineControlToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chartToolStripMenuItem,
            this.chartsToolStripMenuItem1,
            this.chartsToolStripMenuItem2});
            this.lineControlToolStripMenuItem.Name = "lineControlToolStripMenuItem";
            resources.ApplyResources(this.lineControlToolStripMenuItem, "lineControlToolStripMenuItem");
            // 
            // chartToolStripMenuItem
            // 
            this.chartToolStripMenuItem.Name = "chartToolStripMenuItem";
            resources.ApplyResources(this.chartToolStripMenuItem, "chartToolStripMenuItem");
            // 
            // chartsToolStripMenuItem1
            // 
            this.chartsToolStripMenuItem1.Name = "chartsToolStripMenuItem1";
            resources.ApplyResources(this.chartsToolStripMenuItem1, "chartsToolStripMenuItem1");
            // 
            // chartsToolStripMenuItem2
            // 
            this.chartsToolStripMenuItem2.Name = "chartsToolStripMenuItem2";
            resources.ApplyResources(this.chartsToolStripMenuItem2, "chartsToolStripMenuItem2");
            // 
            // timeToolStripMenuItem
            // 
            this.timeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.presentToolStripMenuItem,
            this.setToolStripMenuItem,
            this.setManualToolStripMenuItem,
            this.setToolStripMenuItem1});
            this.timeToolStripMenuItem.Name = "timeToolStripMenuItem";
            resources.ApplyResources(this.timeToolStripMenuItem, "timeToolStripMenuItem");
            // 
            // presentToolStripMenuItem
            // 
            this.presentToolStripMenuItem.Name = "presentToolStripMenuItem";
            resources.ApplyResources(this.presentToolStripMenuItem, "presentToolStripMenuItem");
            // 
            // setToolStripMenuItem
            // 
            this.setToolStripMenuItem.Name = "setToolStripMenuItem";
            resources.ApplyResources(this.setToolStripMenuItem, "setToolStripMenuItem");
            // 
            // setManualToolStripMenuItem
            // 
            this.setManualToolStripMenuItem.Name = "setManualToolStripMenuItem";
            resources.ApplyResources(this.setManualToolStripMenuItem, "setManualToolStripMenuItem");
            // 
            // setToolStripMenuItem1
            // 
            this.setToolStripMenuItem1.Name = "setToolStripMenuItem1";
            resources.ApplyResources(this.setToolStripMenuItem1, "setToolStripMenuItem1");
            // 
            // lineNoToolStripMenuItem
            // 
            this.lineNoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.detectorFomulaToolStripMenuItem});
            this.lineNoToolStripMenuItem.Name = "lineNoToolStripMenuItem";
            resources.ApplyResources(this.lineNoToolStripMenuItem, "lineNoToolStripMenuItem");
            // 
            // detectorFomulaToolStripMenuItem
            // 
            this.detectorFomulaToolStripMenuItem.Name = "detectorFomulaToolStripMenuItem";
            resources.ApplyResources(this.detectorFomulaToolStripMenuItem, "detectorFomulaToolStripMenuItem");
            this.detectorFomulaToolStripMenuItem.Click += new System.EventHandler(this.detectorFomulaToolStripMenuItem_Click);
            // 
            // centralUnitNoToolStripMenuItem
            // 
            this.centralUnitNoToolStripMenuItem.Name = "centralUnitNoToolStripMenuItem";
            resources.ApplyResources(this.centralUnitNoToolStripMenuItem, "centralUnitNoToolStripMenuItem");
            // 
            // sendingbackToolStripMenuItem
            // 
            this.sendingbackToolStripMenuItem.Name = "sendingbackToolStripMenuItem";
            resources.ApplyResources(this.sendingbackToolStripMenuItem, "sendingbackToolStripMenuItem");
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            resources.ApplyResources(this.infoToolStripMenuItem, "infoToolStripMenuItem");
            // 
            // devToolStripMenuItem
            // 
            this.devToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkForUpdateToolStripMenuItem,
            this.openLogsToolStripMenuItem,
            this.serviceToolStripMenuItem,
            this.toolTestToolStripMenuItem});
            this.devToolStripMenuItem.Name = "devToolStripMenuItem";
            resources.ApplyResources(this.devToolStripMenuItem, "devToolStripMenuItem");
            // 
            // checkForUpdateToolStripMenuItem
            // 
            this.checkForUpdateToolStripMenuItem.Name = "checkForUpdateToolStripMenuItem";
            resources.ApplyResources(this.checkForUpdateToolStripMenuItem, "checkForUpdateToolStripMenuItem");
            this.checkForUpdateToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdateToolStripMenuItem_Click);
            // 
            // openLogsToolStripMenuItem
            // 
            this.openLogsToolStripMenuItem.Name = "openLogsToolStripMenuItem";
            resources.ApplyResources(this.openLogsToolStripMenuItem, "openLogsToolStripMenuItem");
            this.openLogsToolStripMenuItem.Click += new System.EventHandler(this.openLogsToolStripMenuItem_Click);
            // 
            // serviceToolStripMenuItem
            // 
            this.serviceToolStripMenuItem.Name = "serviceToolStripMenuItem";
            resources.ApplyResources(this.serviceToolStripMenuItem, "serviceToolStripMenuItem");
            this.serviceToolStripMenuItem.Click += new System.EventHandler(this.serviceToolStripMenuItem_Click);
            // 
            // toolTestToolStripMenuItem
            // 
            this.toolTestToolStripMenuItem.Name = "toolTestToolStripMenuItem";
            resources.ApplyResources(this.toolTestToolStripMenuItem, "toolTestToolStripMenuItem");
            this.toolTestToolStripMenuItem.Click += new System.EventHandler(this.toolTestToolStripMenuItem_Click);
            // 
            // tPanel1
            // 
            this.tPanel1.Controls.Add(this.panel_top);
            resources.ApplyResources(this.tPanel1, "tPanel1");
            this.tPanel1.Name = "tPanel1";
            // 
            // panel_top
            // 
            resources.ApplyResources(this.panel_top, "panel_top");
            this.panel_top.Name = "panel_top";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "1chart.bmp");
            this.imageList1.Images.SetKeyName(1, "2chart.bmp");
            this.imageList1.Images.SetKeyName(2, "2Page.bmp");
            this.imageList1.Images.SetKeyName(3, "4chart.bmp");
            this.imageList1.Images.SetKeyName(4, "alerm_notification.bmp");
            this.imageList1.Images.SetKeyName(5, "close.bmp");
            this.imageList1.Images.SetKeyName(6, "config.bmp");
            this.imageList1.Images.SetKeyName(7, "full_screeen_toggle.bmp");
            this.imageList1.Images.SetKeyName(8, "KSP.ico");
            this.imageList1.Images.SetKeyName(9, "left.bmp");
            this.imageList1.Images.SetKeyName(10, "line_report.bmp");
            this.imageList1.Images.SetKeyName(11, "lock.bmp");
            this.imageList1.Images.SetKeyName(12, "LP1.bmp");
            this.imageList1.Images.SetKeyName(13, "LP2.bmp");
            this.imageList1.Images.SetKeyName(14, "LP3.bmp");
            this.imageList1.Images.SetKeyName(15, "LP4.bmp");
            this.imageList1.Images.SetKeyName(16, "main_screen.bmp");
            this.imageList1.Images.SetKeyName(17, "normal_report.bmp");
            this.imageList1.Images.SetKeyName(18, "on_off_line.bmp");
            this.imageList1.Images.SetKeyName(19, "paper.bmp");
            this.imageList1.Images.SetKeyName(20, "print.bmp");
            this.imageList1.Images.SetKeyName(21, "print_preview.bmp");
            this.imageList1.Images.SetKeyName(22, "remark.bmp");
            this.imageList1.Images.SetKeyName(23, "report_red.bmp");
            this.imageList1.Images.SetKeyName(24, "report_yellow.bmp");
            this.imageList1.Images.SetKeyName(25, "right.bmp");
            this.imageList1.Images.SetKeyName(26, "sending_back.bmp");
            this.imageList1.Images.SetKeyName(27, "set_down.bmp");
            this.imageList1.Images.SetKeyName(28, "set_manually.bmp");
            this.imageList1.Images.SetKeyName(29, "set_presend.bmp");
            this.imageList1.Images.SetKeyName(30, "set_up.bmp");
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel_main);
            this.Name = "frmMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.panel_main.ResumeLayout(false);
            this.panel_main.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel_main;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem filesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingPrintoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem outputToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loginToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loginToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem passwordChangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem operatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem normalReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lineReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem specialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem remarksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem onOffLineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem colorForManualMeasurementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nolanguageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mainScreenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alarmNotificationsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aGSendingbackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aOSendingbackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem graphsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lP1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lP2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lP3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lP4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lineControlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem chartsToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem timeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem presentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setManualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem lineNoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem centralUnitNoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendingbackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem infoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem devToolStripMenuItem;
        private TALVIRIX.DesktopApp.CustomUI.Components.TPanel tPanel1;
        private System.Windows.Forms.Panel panel_top;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdateToolStripMenuItem;
        private TALVIRIX.DesktopApp.CustomUI.Components.ViewMainController mainControllerView2;
        private TALVIRIX.DesktopApp.CustomUI.UserControls.Home.MenuControl menuControl1;
        private System.Windows.Forms.ToolStripMenuItem openLogsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem serviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem VietNameseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EnglishToolStripMenuItem;
        private TALVIRIX.DesktopApp.UserControls.WCFClient wcfClient1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem toolTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detectorFomulaToolStripMenuItem;
    }
}
