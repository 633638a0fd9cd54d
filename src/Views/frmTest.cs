/*
 * Edits a list of InsertMeasure records that persists between runs in InsertMeasures.json, stored
 * as one exported record per line rather than one JSON document. Load recreates an editor for each
 * stored line, or adds three new editors when the file does not exist yet. Closing the form and
 * the Save menu both write every editor back to the file.
 */
namespace TALVIRIX.DesktopApp.Views
{
    using ClassHelper;
    using CustomUI;
    using TALVIRIX.DesktopApp.UserControls.TestTools;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public class frmTest : Form
    {
        /// <summary>
        /// Relative path, so the file lives in the process's current working directory.
        /// </summary>
        public const string PATH_FILE_DATA = "InsertMeasures.json";
        private MenuStrip menuStrip1;
        private GroupBox groupBox1;
        private FlowLayoutPanel flowLayoutPanel1;
        private ToolStripMenuItem addNewInserterToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private System.ComponentModel.IContainer components = null;

        public frmTest()
        {
            this.InitializeComponent();
        }

        private void addNewInserterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.flowLayoutPanel1.Controls.Add(new InsertMeasure());
        }

        private void frmTest_Load(object sender, EventArgs e)
        {
            if (!File.Exists(PATH_FILE_DATA))
            {
                this.flowLayoutPanel1.Controls.Add(new InsertMeasure());
                this.flowLayoutPanel1.Controls.Add(new InsertMeasure());
                this.flowLayoutPanel1.Controls.Add(new InsertMeasure());
            }
            else
            {
                // An existing but empty file yields no editors, unlike a missing file.
                List<string> to_data = File.ReadAllLines(PATH_FILE_DATA).ToList();
                foreach (string data_record in to_data)
                {
                    InsertMeasure measure = new InsertMeasure();
                    measure.ImportData(data_record);
                    this.flowLayoutPanel1.Controls.Add(measure);
                }
            }
        }
        private void frmTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._saveConfig();
        }
        private void _saveConfig()
        {

            // Export order follows control order in the panel, which is also the order lines are
            // read back on Load. The Cast requires every child of the panel to be an
            // InsertMeasure; any other control would throw InvalidCastException.
            var datas = flowLayoutPanel1.Controls.Cast<InsertMeasure>().Select(q => q.ExportJson()).ToList();
              File.WriteAllLines(PATH_FILE_DATA, datas);

        }
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
           this._saveConfig();
            DialogHelper.Info("Lưu cài đặt thành công", "Thông báo - Info", null);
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
            this.menuStrip1 = new MenuStrip();
            this.addNewInserterToolStripMenuItem = new ToolStripMenuItem();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.groupBox1 = new GroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.addNewInserterToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(782, 28);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // addNewInserterToolStripMenuItem
            // 
            this.addNewInserterToolStripMenuItem.Name = "addNewInserterToolStripMenuItem";
            this.addNewInserterToolStripMenuItem.Size = new System.Drawing.Size(135, 24);
            this.addNewInserterToolStripMenuItem.Text = "Add new inserter";
            this.addNewInserterToolStripMenuItem.Click += new EventHandler(this.addNewInserterToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(54, 24);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 28);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(10);
            this.groupBox1.Size = new System.Drawing.Size(782, 639);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "INSERT DATA TO dbo.tblMeasure";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(10, 27);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(762, 602);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // frmTest
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(782, 667);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmTest";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Test data";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.frmTest_FormClosing);
            this.Load += new EventHandler(this.frmTest_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
