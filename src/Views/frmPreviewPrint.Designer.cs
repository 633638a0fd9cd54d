using TALVIRIX.DesktopApp.CustomUI.Components;

namespace TALVIRIX.DesktopApp.Views
{
    partial class frmPreviewPrint
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPreviewPrint));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_paperSize = new System.Windows.Forms.Panel();
            this.tButtonNotFocus2 = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tButtonNotFocus1 = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.tButtonNotFocus1_settingPrint = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.tButtonNotFocus_print = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.printPreviewControl1 = new System.Windows.Forms.PrintPreviewControl();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel_paperSize);
            this.panel1.Controls.Add(this.tButtonNotFocus2);
            this.panel1.Controls.Add(this.tButtonNotFocus1);
            this.panel1.Controls.Add(this.tButtonNotFocus1_settingPrint);
            this.panel1.Controls.Add(this.tButtonNotFocus_print);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1360, 49);
            this.panel1.TabIndex = 0;
            // 
            // panel_paperSize
            // 
            this.panel_paperSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_paperSize.Location = new System.Drawing.Point(570, 0);
            this.panel_paperSize.Name = "panel_paperSize";
            this.panel_paperSize.Size = new System.Drawing.Size(790, 49);
            this.panel_paperSize.TabIndex = 7;
            // 
            // tButtonNotFocus2
            // 
            this.tButtonNotFocus2.Dock = System.Windows.Forms.DockStyle.Left;
            this.tButtonNotFocus2.ImageKey = "Rotation_48px.png";
            this.tButtonNotFocus2.ImageList = this.imageList1;
            this.tButtonNotFocus2.Location = new System.Drawing.Point(410, 0);
            this.tButtonNotFocus2.Name = "tButtonNotFocus2";
            this.tButtonNotFocus2.Size = new System.Drawing.Size(160, 49);
            this.tButtonNotFocus2.TabIndex = 6;
            this.tButtonNotFocus2.Text = "Xoay trang";
            this.tButtonNotFocus2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tButtonNotFocus2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.tButtonNotFocus2.UseVisualStyleBackColor = true;
            this.tButtonNotFocus2.Click += new System.EventHandler(this.tButtonNotFocus2_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Print_48px.png");
            this.imageList1.Images.SetKeyName(1, "Settings_48px.png");
            this.imageList1.Images.SetKeyName(2, "View_48px.png");
            this.imageList1.Images.SetKeyName(3, "Rotation_48px.png");
            // 
            // tButtonNotFocus1
            // 
            this.tButtonNotFocus1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tButtonNotFocus1.ImageKey = "View_48px.png";
            this.tButtonNotFocus1.ImageList = this.imageList1;
            this.tButtonNotFocus1.Location = new System.Drawing.Point(285, 0);
            this.tButtonNotFocus1.Name = "tButtonNotFocus1";
            this.tButtonNotFocus1.Size = new System.Drawing.Size(125, 49);
            this.tButtonNotFocus1.TabIndex = 5;
            this.tButtonNotFocus1.Text = "Xem";
            this.tButtonNotFocus1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tButtonNotFocus1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.tButtonNotFocus1.UseVisualStyleBackColor = true;
            this.tButtonNotFocus1.Click += new System.EventHandler(this.tButtonNotFocus1_Click_1);
            // 
            // tButtonNotFocus1_settingPrint
            // 
            this.tButtonNotFocus1_settingPrint.Dock = System.Windows.Forms.DockStyle.Left;
            this.tButtonNotFocus1_settingPrint.ImageKey = "Settings_48px.png";
            this.tButtonNotFocus1_settingPrint.ImageList = this.imageList1;
            this.tButtonNotFocus1_settingPrint.Location = new System.Drawing.Point(125, 0);
            this.tButtonNotFocus1_settingPrint.Name = "tButtonNotFocus1_settingPrint";
            this.tButtonNotFocus1_settingPrint.Size = new System.Drawing.Size(160, 49);
            this.tButtonNotFocus1_settingPrint.TabIndex = 3;
            this.tButtonNotFocus1_settingPrint.Text = "Thiết lập máy in";
            this.tButtonNotFocus1_settingPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tButtonNotFocus1_settingPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.tButtonNotFocus1_settingPrint.UseVisualStyleBackColor = true;
            this.tButtonNotFocus1_settingPrint.Click += new System.EventHandler(this.tButtonNotFocus1_settingPrint_Click);
            // 
            // tButtonNotFocus_print
            // 
            this.tButtonNotFocus_print.Dock = System.Windows.Forms.DockStyle.Left;
            this.tButtonNotFocus_print.ImageKey = "Print_48px.png";
            this.tButtonNotFocus_print.ImageList = this.imageList1;
            this.tButtonNotFocus_print.Location = new System.Drawing.Point(0, 0);
            this.tButtonNotFocus_print.Name = "tButtonNotFocus_print";
            this.tButtonNotFocus_print.Size = new System.Drawing.Size(125, 49);
            this.tButtonNotFocus_print.TabIndex = 1;
            this.tButtonNotFocus_print.Text = "In";
            this.tButtonNotFocus_print.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tButtonNotFocus_print.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.tButtonNotFocus_print.UseVisualStyleBackColor = true;
            this.tButtonNotFocus_print.Click += new System.EventHandler(this.tButtonNotFocus_print_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.printPreviewControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 49);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1360, 695);
            this.panel2.TabIndex = 1;
            // 
            // printPreviewControl1
            // 
            this.printPreviewControl1.AutoZoom = false;
            this.printPreviewControl1.BackColor = System.Drawing.Color.White;
            this.printPreviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl1.Document = this.printDocument1;
            this.printPreviewControl1.Location = new System.Drawing.Point(0, 0);
            this.printPreviewControl1.Name = "printPreviewControl1";
            this.printPreviewControl1.Size = new System.Drawing.Size(1360, 695);
            this.printPreviewControl1.TabIndex = 0;
            this.printPreviewControl1.Zoom = 1D;
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.Visible = false;
            // 
            // frmPreviewPrint
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1360, 744);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "frmPreviewPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Preview Print";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmPreviewPrint_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PrintPreviewControl printPreviewControl1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private TButtonNotFocus tButtonNotFocus_print;
        private System.Windows.Forms.PrintDialog printDialog1;
        private TButtonNotFocus tButtonNotFocus1_settingPrint;
        private TButtonNotFocus tButtonNotFocus1;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
        private System.Windows.Forms.ImageList imageList1;
        private TButtonNotFocus tButtonNotFocus2;
        private System.Windows.Forms.Panel panel_paperSize;
    }
}
