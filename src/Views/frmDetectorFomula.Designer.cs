namespace TALVIRIX.DesktopApp.Views
{
    partial class frmDetectorFomula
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
            DatabaseEntity.dbKSP3.DetectorConfigEntity detectorConfigEntity1 = new DatabaseEntity.dbKSP3.DetectorConfigEntity();
            this.tLabel1 = new TALVIRIX.DesktopApp.CustomUI.Components.TLabel(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.detectorConfigControl1 = new TALVIRIX.DesktopApp.CustomUI.UserControls.Detectors.DetectorConfigControl();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.numericUpDown_f = new System.Windows.Forms.NumericUpDown();
            this.tButtonNotFocus4 = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.tLabel_result = new TALVIRIX.DesktopApp.CustomUI.Components.TLabel(this.components);
            this.tButtonNotFocus3 = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.tButtonNotFocus2 = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.tButtonNotFocus1 = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.tLabel3 = new TALVIRIX.DesktopApp.CustomUI.Components.TLabel(this.components);
            this.tPanel1 = new TALVIRIX.DesktopApp.CustomUI.Components.TPanel(this.components);
            this.treeView_detector = new System.Windows.Forms.TreeView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tButtonNotFocus_addCopy = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.tButtonNotFocus_delete = new TALVIRIX.DesktopApp.CustomUI.Components.TButtonNotFocus(this.components);
            this.tLabel2 = new TALVIRIX.DesktopApp.CustomUI.Components.TLabel(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_f)).BeginInit();
            this.tPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tLabel1
            // 
            this.tLabel1.BackColor = System.Drawing.Color.Black;
            this.tLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tLabel1.ForeColor = System.Drawing.Color.White;
            this.tLabel1.Location = new System.Drawing.Point(0, 0);
            this.tLabel1.Margin = new System.Windows.Forms.Padding(0);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(1212, 45);
            this.tLabel1.TabIndex = 0;
            this.tLabel1.Text = "CẤU HÌNH CÔNG THỨC TÍNH GIÁ TRỊ ĐẦU ĐO";
            this.tLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.tPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 45);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3);
            this.panel1.Size = new System.Drawing.Size(1212, 478);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel8);
            this.panel2.Controls.Add(this.panel7);
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Controls.Add(this.tLabel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(198, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1011, 472);
            this.panel2.TabIndex = 4;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.flowLayoutPanel1);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 189);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(1011, 251);
            this.panel8.TabIndex = 8;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1011, 251);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.detectorConfigControl1);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 38);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1011, 151);
            this.panel7.TabIndex = 7;
            // 
            // detectorConfigControl1
            // 
            this.detectorConfigControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            detectorConfigEntity1.CreateTime = null;
            detectorConfigEntity1.Group = "";
            detectorConfigEntity1.ID = "";
            detectorConfigEntity1.MaxChart = 10D;
            detectorConfigEntity1.MaxHightChart = 10D;
            detectorConfigEntity1.MaxValue = null;
            detectorConfigEntity1.MinChart = 0D;
            detectorConfigEntity1.MinHightChart = 0D;
            detectorConfigEntity1.MinValue = null;
            detectorConfigEntity1.Range = "";
            detectorConfigEntity1.State = null;
            detectorConfigEntity1.UpdateTime = null;
            this.detectorConfigControl1.Entity = detectorConfigEntity1;
            this.detectorConfigControl1.GetMinMaxHightChart = null;
            this.detectorConfigControl1.GetMinMaxNormalChart = null;
            this.detectorConfigControl1.GetMinMaxValue = null;
            this.detectorConfigControl1.IsEdit = false;
            this.detectorConfigControl1.Location = new System.Drawing.Point(0, 0);
            this.detectorConfigControl1.Name = "detectorConfigControl1";
            this.detectorConfigControl1.Size = new System.Drawing.Size(1011, 151);
            this.detectorConfigControl1.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panel5);
            this.panel6.Controls.Add(this.tButtonNotFocus3);
            this.panel6.Controls.Add(this.tButtonNotFocus2);
            this.panel6.Controls.Add(this.tButtonNotFocus1);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 440);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(1011, 32);
            this.panel6.TabIndex = 6;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.White;
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.numericUpDown_f);
            this.panel5.Controls.Add(this.tButtonNotFocus4);
            this.panel5.Controls.Add(this.tLabel_result);
            this.panel5.Location = new System.Drawing.Point(318, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(312, 28);
            this.panel5.TabIndex = 12;
            // 
            // numericUpDown_f
            // 
            this.numericUpDown_f.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown_f.Location = new System.Drawing.Point(59, 0);
            this.numericUpDown_f.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDown_f.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.numericUpDown_f.Name = "numericUpDown_f";
            this.numericUpDown_f.Size = new System.Drawing.Size(173, 22);
            this.numericUpDown_f.TabIndex = 5;
            // 
            // tButtonNotFocus4
            // 
            this.tButtonNotFocus4.Dock = System.Windows.Forms.DockStyle.Right;
            this.tButtonNotFocus4.Location = new System.Drawing.Point(232, 0);
            this.tButtonNotFocus4.Name = "tButtonNotFocus4";
            this.tButtonNotFocus4.Size = new System.Drawing.Size(78, 21);
            this.tButtonNotFocus4.TabIndex = 4;
            this.tButtonNotFocus4.Text = "Test";
            this.tButtonNotFocus4.UseVisualStyleBackColor = true;
            this.tButtonNotFocus4.Click += new System.EventHandler(this.tButtonNotFocus4_Click);
            // 
            // tLabel_result
            // 
            this.tLabel_result.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tLabel_result.Dock = System.Windows.Forms.DockStyle.Left;
            this.tLabel_result.ForeColor = System.Drawing.Color.Black;
            this.tLabel_result.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tLabel_result.Location = new System.Drawing.Point(0, 0);
            this.tLabel_result.Margin = new System.Windows.Forms.Padding(0);
            this.tLabel_result.Name = "tLabel_result";
            this.tLabel_result.Size = new System.Drawing.Size(59, 21);
            this.tLabel_result.TabIndex = 3;
            this.tLabel_result.Tag = "";
            this.tLabel_result.Text = "f = ";
            this.tLabel_result.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tButtonNotFocus3
            // 
            this.tButtonNotFocus3.Dock = System.Windows.Forms.DockStyle.Left;
            this.tButtonNotFocus3.Location = new System.Drawing.Point(130, 0);
            this.tButtonNotFocus3.Name = "tButtonNotFocus3";
            this.tButtonNotFocus3.Size = new System.Drawing.Size(130, 32);
            this.tButtonNotFocus3.TabIndex = 11;
            this.tButtonNotFocus3.Text = "Xoá công thức";
            this.tButtonNotFocus3.UseVisualStyleBackColor = true;
            this.tButtonNotFocus3.Click += new System.EventHandler(this.tButtonNotFocus3_Click);
            // 
            // tButtonNotFocus2
            // 
            this.tButtonNotFocus2.Dock = System.Windows.Forms.DockStyle.Left;
            this.tButtonNotFocus2.Location = new System.Drawing.Point(0, 0);
            this.tButtonNotFocus2.Name = "tButtonNotFocus2";
            this.tButtonNotFocus2.Size = new System.Drawing.Size(130, 32);
            this.tButtonNotFocus2.TabIndex = 10;
            this.tButtonNotFocus2.Text = "Thêm công thức";
            this.tButtonNotFocus2.UseVisualStyleBackColor = true;
            this.tButtonNotFocus2.Click += new System.EventHandler(this.tButtonNotFocus2_Click);
            // 
            // tButtonNotFocus1
            // 
            this.tButtonNotFocus1.Dock = System.Windows.Forms.DockStyle.Right;
            this.tButtonNotFocus1.Location = new System.Drawing.Point(817, 0);
            this.tButtonNotFocus1.Name = "tButtonNotFocus1";
            this.tButtonNotFocus1.Size = new System.Drawing.Size(194, 32);
            this.tButtonNotFocus1.TabIndex = 9;
            this.tButtonNotFocus1.Text = "Lưu công thức";
            this.tButtonNotFocus1.UseVisualStyleBackColor = true;
            this.tButtonNotFocus1.Click += new System.EventHandler(this.tButtonNotFocus1_Click);
            // 
            // tLabel3
            // 
            this.tLabel3.BackColor = System.Drawing.Color.Black;
            this.tLabel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.tLabel3.ForeColor = System.Drawing.Color.White;
            this.tLabel3.Location = new System.Drawing.Point(0, 0);
            this.tLabel3.Margin = new System.Windows.Forms.Padding(0);
            this.tLabel3.Name = "tLabel3";
            this.tLabel3.Size = new System.Drawing.Size(1011, 38);
            this.tLabel3.TabIndex = 1;
            this.tLabel3.Text = "CÔNG THỨC";
            this.tLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tPanel1
            // 
            this.tPanel1.Controls.Add(this.treeView_detector);
            this.tPanel1.Controls.Add(this.panel3);
            this.tPanel1.Controls.Add(this.tLabel2);
            this.tPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tPanel1.Location = new System.Drawing.Point(3, 3);
            this.tPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tPanel1.Name = "tPanel1";
            this.tPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.tPanel1.Size = new System.Drawing.Size(195, 472);
            this.tPanel1.TabIndex = 3;
            // 
            // treeView_detector
            // 
            this.treeView_detector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_detector.Location = new System.Drawing.Point(0, 38);
            this.treeView_detector.Name = "treeView_detector";
            this.treeView_detector.Size = new System.Drawing.Size(194, 367);
            this.treeView_detector.TabIndex = 3;
            this.treeView_detector.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_detector_AfterSelect);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tButtonNotFocus_addCopy);
            this.panel3.Controls.Add(this.tButtonNotFocus_delete);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 405);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(194, 67);
            this.panel3.TabIndex = 2;
            // 
            // tButtonNotFocus_addCopy
            // 
            this.tButtonNotFocus_addCopy.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tButtonNotFocus_addCopy.Location = new System.Drawing.Point(0, 1);
            this.tButtonNotFocus_addCopy.Name = "tButtonNotFocus_addCopy";
            this.tButtonNotFocus_addCopy.Size = new System.Drawing.Size(194, 34);
            this.tButtonNotFocus_addCopy.TabIndex = 2;
            this.tButtonNotFocus_addCopy.Text = "Thêm mới - sao chép";
            this.tButtonNotFocus_addCopy.UseVisualStyleBackColor = true;
            this.tButtonNotFocus_addCopy.Click += new System.EventHandler(this.tButtonNotFocus_addCopy_Click);
            // 
            // tButtonNotFocus_delete
            // 
            this.tButtonNotFocus_delete.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tButtonNotFocus_delete.Location = new System.Drawing.Point(0, 35);
            this.tButtonNotFocus_delete.Name = "tButtonNotFocus_delete";
            this.tButtonNotFocus_delete.Size = new System.Drawing.Size(194, 32);
            this.tButtonNotFocus_delete.TabIndex = 0;
            this.tButtonNotFocus_delete.Text = "Xoá đang chọn";
            this.tButtonNotFocus_delete.UseVisualStyleBackColor = true;
            this.tButtonNotFocus_delete.Click += new System.EventHandler(this.tButtonNotFocus_delete_Click);
            // 
            // tLabel2
            // 
            this.tLabel2.BackColor = System.Drawing.Color.Black;
            this.tLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tLabel2.ForeColor = System.Drawing.Color.White;
            this.tLabel2.Location = new System.Drawing.Point(0, 0);
            this.tLabel2.Margin = new System.Windows.Forms.Padding(0);
            this.tLabel2.Name = "tLabel2";
            this.tLabel2.Size = new System.Drawing.Size(194, 38);
            this.tLabel2.TabIndex = 1;
            this.tLabel2.Text = "CẤU HÌNH";
            this.tLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmDetectorFomula
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1212, 523);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tLabel1);
            this.Name = "frmDetectorFomula";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Cấu hình công thức tính giá trị đầu đo";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmDetectorFomula_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_f)).EndInit();
            this.tPanel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private CustomUI.Components.TLabel tLabel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private CustomUI.Components.TLabel tLabel3;
        private CustomUI.Components.TPanel tPanel1;
        private CustomUI.Components.TLabel tLabel2;
        private System.Windows.Forms.TreeView treeView_detector;
        private System.Windows.Forms.Panel panel3;
        private CustomUI.Components.TButtonNotFocus tButtonNotFocus_delete;
        private CustomUI.Components.TButtonNotFocus tButtonNotFocus_addCopy;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private CustomUI.Components.TButtonNotFocus tButtonNotFocus3;
        private CustomUI.Components.TButtonNotFocus tButtonNotFocus2;
        private CustomUI.Components.TButtonNotFocus tButtonNotFocus1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel5;
        private CustomUI.Components.TLabel tLabel_result;
        private CustomUI.Components.TButtonNotFocus tButtonNotFocus4;
        private System.Windows.Forms.NumericUpDown numericUpDown_f;
        private CustomUI.UserControls.Detectors.DetectorConfigControl detectorConfigControl1;

    }
}
