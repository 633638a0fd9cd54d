namespace TALVIRIX.DesktopApp.UserControls.TestTools
{
    partial class InsertMeasure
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDown_addValue = new System.Windows.Forms.NumericUpDown();
            this.checkBox_useRandom = new System.Windows.Forms.CheckBox();
            this.radioButton_randomLinear = new System.Windows.Forms.RadioButton();
            this.radioButton_random0_12k = new System.Windows.Forms.RadioButton();
            this.numericUpDown_min = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_max = new System.Windows.Forms.NumericUpDown();
            this.text_value = new System.Windows.Forms.TextBox();
            this.numericUpDown_id = new System.Windows.Forms.NumericUpDown();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.button1 = new System.Windows.Forms.Button();
            this.checkBox_auto8s = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.timerRunWhenStart1 = new TALVIRIX.DesktopApp.CustomUI.Components.TimerRunWhenStart(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_addValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_id)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox_useRandom);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.text_value);
            this.groupBox1.Controls.Add(this.numericUpDown_id);
            this.groupBox1.Controls.Add(this.button3);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.trackBar1);
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.checkBox_auto8s);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(640, 136);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Tag = "Test giá trị đầu đo: {0}";
            this.groupBox1.Text = "Test giá trị đầu đo: ---";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(19, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(210, 16);
            this.label3.TabIndex = 11;
            this.label3.Text = "Min                   Max                  +Value";
            // 
            // numericUpDown_addValue
            // 
            this.numericUpDown_addValue.Location = new System.Drawing.Point(172, 53);
            this.numericUpDown_addValue.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDown_addValue.Minimum = new decimal(new int[] {
            99999,
            0,
            0,
            -2147483648});
            this.numericUpDown_addValue.Name = "numericUpDown_addValue";
            this.numericUpDown_addValue.Size = new System.Drawing.Size(59, 22);
            this.numericUpDown_addValue.TabIndex = 10;
            this.numericUpDown_addValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_addValue.Value = new decimal(new int[] {
            2,
            0,
            0,
            -2147483648});
            // 
            // checkBox_useRandom
            // 
            this.checkBox_useRandom.AutoSize = true;
            this.checkBox_useRandom.Location = new System.Drawing.Point(389, 14);
            this.checkBox_useRandom.Name = "checkBox_useRandom";
            this.checkBox_useRandom.Size = new System.Drawing.Size(81, 20);
            this.checkBox_useRandom.TabIndex = 9;
            this.checkBox_useRandom.Text = "Random";
            this.checkBox_useRandom.UseVisualStyleBackColor = true;
            this.checkBox_useRandom.CheckedChanged += new System.EventHandler(this.checkBox_useRandom_CheckedChanged);
            // 
            // radioButton_randomLinear
            // 
            this.radioButton_randomLinear.AutoSize = true;
            this.radioButton_randomLinear.Location = new System.Drawing.Point(142, 12);
            this.radioButton_randomLinear.Name = "radioButton_randomLinear";
            this.radioButton_randomLinear.Size = new System.Drawing.Size(90, 20);
            this.radioButton_randomLinear.TabIndex = 1;
            this.radioButton_randomLinear.TabStop = true;
            this.radioButton_randomLinear.Text = "Random +";
            this.radioButton_randomLinear.UseVisualStyleBackColor = true;
            this.radioButton_randomLinear.CheckedChanged += new System.EventHandler(this.radioButton_randomInfyni_CheckedChanged);
            // 
            // radioButton_random0_12k
            // 
            this.radioButton_random0_12k.AutoSize = true;
            this.radioButton_random0_12k.Location = new System.Drawing.Point(14, 12);
            this.radioButton_random0_12k.Name = "radioButton_random0_12k";
            this.radioButton_random0_12k.Size = new System.Drawing.Size(115, 20);
            this.radioButton_random0_12k.TabIndex = 0;
            this.radioButton_random0_12k.TabStop = true;
            this.radioButton_random0_12k.Text = "Random 0-12k";
            this.radioButton_random0_12k.UseVisualStyleBackColor = true;
            this.radioButton_random0_12k.CheckedChanged += new System.EventHandler(this.radioButton_random0_12k_CheckedChanged);
            // 
            // numericUpDown_min
            // 
            this.numericUpDown_min.Location = new System.Drawing.Point(14, 53);
            this.numericUpDown_min.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDown_min.Minimum = new decimal(new int[] {
            99999,
            0,
            0,
            -2147483648});
            this.numericUpDown_min.Name = "numericUpDown_min";
            this.numericUpDown_min.Size = new System.Drawing.Size(72, 22);
            this.numericUpDown_min.TabIndex = 8;
            this.numericUpDown_min.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_min.Value = new decimal(new int[] {
            7000,
            0,
            0,
            0});
            // 
            // numericUpDown_max
            // 
            this.numericUpDown_max.Location = new System.Drawing.Point(94, 53);
            this.numericUpDown_max.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDown_max.Minimum = new decimal(new int[] {
            99999,
            0,
            0,
            -2147483648});
            this.numericUpDown_max.Name = "numericUpDown_max";
            this.numericUpDown_max.Size = new System.Drawing.Size(72, 22);
            this.numericUpDown_max.TabIndex = 8;
            this.numericUpDown_max.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_max.Value = new decimal(new int[] {
            9000,
            0,
            0,
            0});
            // 
            // text_value
            // 
            this.text_value.Location = new System.Drawing.Point(110, 52);
            this.text_value.Name = "text_value";
            this.text_value.Size = new System.Drawing.Size(100, 22);
            this.text_value.TabIndex = 11;
            this.text_value.Text = "3000";
            this.text_value.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // numericUpDown_id
            // 
            this.numericUpDown_id.Location = new System.Drawing.Point(28, 52);
            this.numericUpDown_id.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDown_id.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_id.Name = "numericUpDown_id";
            this.numericUpDown_id.Size = new System.Drawing.Size(76, 22);
            this.numericUpDown_id.TabIndex = 10;
            this.numericUpDown_id.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_id.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(351, 20);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(31, 26);
            this.button3.TabIndex = 9;
            this.button3.Text = "+";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(229, 20);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(31, 26);
            this.button2.TabIndex = 9;
            this.button2.Text = "-";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // trackBar1
            // 
            this.trackBar1.Location = new System.Drawing.Point(229, 52);
            this.trackBar1.Maximum = 240;
            this.trackBar1.Minimum = 1;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(156, 56);
            this.trackBar1.TabIndex = 7;
            this.trackBar1.Value = 8;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(3, 128);
            this.progressBar1.Maximum = 80;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(634, 5);
            this.progressBar1.TabIndex = 6;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(28, 82);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(171, 26);
            this.button1.TabIndex = 0;
            this.button1.Text = "Nhập giá trị";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // checkBox_auto8s
            // 
            this.checkBox_auto8s.AutoSize = true;
            this.checkBox_auto8s.Location = new System.Drawing.Point(264, 24);
            this.checkBox_auto8s.Name = "checkBox_auto8s";
            this.checkBox_auto8s.Size = new System.Drawing.Size(73, 20);
            this.checkBox_auto8s.TabIndex = 2;
            this.checkBox_auto8s.Text = "Auto 8s";
            this.checkBox_auto8s.UseVisualStyleBackColor = true;
            this.checkBox_auto8s.CheckedChanged += new System.EventHandler(this.checkBox_auto8s_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(120, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Giá trị";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Đầu đo";
            // 
            // timerRunWhenStart1
            // 
            this.timerRunWhenStart1.Tick += new System.EventHandler(this.timerRunWhenStart1_Tick_1);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButton_random0_12k);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.numericUpDown_max);
            this.panel1.Controls.Add(this.numericUpDown_addValue);
            this.panel1.Controls.Add(this.numericUpDown_min);
            this.panel1.Controls.Add(this.radioButton_randomLinear);
            this.panel1.Location = new System.Drawing.Point(389, 36);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(242, 82);
            this.panel1.TabIndex = 14;
            // 
            // InsertMeasure
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox1);
            this.Name = "InsertMeasure";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(646, 142);
            this.Load += new System.EventHandler(this.InsertMeasure_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_addValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_id)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox checkBox_auto8s;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.NumericUpDown numericUpDown_max;
        private System.Windows.Forms.NumericUpDown numericUpDown_min;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.NumericUpDown numericUpDown_id;
        private System.Windows.Forms.TextBox text_value;
        private TALVIRIX.DesktopApp.CustomUI.Components.TimerRunWhenStart timerRunWhenStart1;
        private System.Windows.Forms.RadioButton radioButton_randomLinear;
        private System.Windows.Forms.RadioButton radioButton_random0_12k;
        private System.Windows.Forms.CheckBox checkBox_useRandom;
        private System.Windows.Forms.NumericUpDown numericUpDown_addValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
    }
}
