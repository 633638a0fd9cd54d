/*
 * Test control that writes one measurement row for the chosen device id, either per click or per
 * timer cycle, and can first replace the value text with a random or stepped number. GenarateValue
 * fills the text, and SetValue inserts it and reports the row count in the group title. The timer
 * handler repeats both each time its progress bar fills, and the trackbar sets the cycle length.
 * ExportJson and ImportData round-trip all settings through MyData.
 */
using DatabaseEntity.dbBridge;
using DatabaseEntity.dbKSP3;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;
using TALVIRIX.DesktopApp.ServiceCaller;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.UserControls.TestTools
{
    public partial class InsertMeasure : UserControlBase
    {
        private Random _random = new Random();
        /// <summary>
        /// Set by ImportData. Load checks it only after the device list arrives, and when it is set
        /// Load skips its default min, max and interval.
        /// </summary>
        private bool _imported;
        public InsertMeasure()
        {
            InitializeComponent();
        }
		public void GenarateValue() 
        {
            // With Random unchecked the typed text is inserted unchanged.
            if (!this.checkBox_useRandom.Checked) return;
            int min = (int)numericUpDown_min.Value;
            int max = (int)numericUpDown_max.Value;
            if (this.radioButton_randomLinear.Checked)
            {
                // Stepped mode: a non-numeric text starts from a random value, then the step is
                // added and the result clamped, e.g. 8999 plus 5 with max 9000 gives 9000.
                if(!decimal.TryParse(Value, out decimal oldValue))
                {
                    oldValue = _random.Next(min, max);
                }
                oldValue += numericUpDown_addValue.Value;
                oldValue = Math.Max(oldValue, min);
                oldValue = Math.Min(oldValue, max);
                Value = oldValue.ToString();
            }
            else if (this.radioButton_random0_12k.Checked)
            {
                // Random.Next excludes max, so 7000–9000 yields 7000 to 8999. It throws if min
                // exceeds max, and both the click and timer handlers catch that.
                Value = _random.Next(min, max).ToString();
            }
        }
        private async void button1_Click(object sender, EventArgs e)
        {
            try
            {
                GenarateValue();
                await SetValue();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        public string ExportJson()
        {
            // randomType stores 1 for the 0–12k radio, 2 for stepped and 0 for neither, and
            // ImportData maps it back the same way.
            var data = new MyData()
            {
                daudo = this.numericUpDown_id.Value,
                value = this.text_value.Text,
                timeAuto = trackBar1.Value,
                random = checkBox_useRandom.Checked,
                fromValue =  numericUpDown_min.Value,
                toValue = numericUpDown_max.Value,
                addValue = numericUpDown_addValue.Value,
                auto8s = checkBox_auto8s.Checked,
                randomType = radioButton_random0_12k.Checked ? 1 : radioButton_randomLinear.Checked ? 2 : 0,
            };

            return ClassHelper.ConvertHelper.ToJson(data, false);
        }
        public void ImportData(string json)
        {
            var data = ClassHelper.ConvertHelper.FromJson<MyData>(json);
            _imported = true;
            this.numericUpDown_id.Value = data.daudo;
            this.text_value.Text = data.value;
            this.checkBox_auto8s.Checked = data.auto8s;
            // Setting this fires trackBar1_Scroll, which updates the checkbox label and the
            // progress length. A value outside 1–240 throws.
            this.trackBar1.Value = data.timeAuto;
            this.checkBox_useRandom.Checked = data.random;
            this.numericUpDown_min.Value = data.fromValue;
            this.numericUpDown_max.Value = data.toValue;    
            this.numericUpDown_addValue.Value = data.addValue;
            // Each radio change reruns its handler, which sets the Random box from the radios, so
            // the box can end up differing from the imported random flag.
            this.radioButton_random0_12k.Checked = data.randomType == 1 ;
            this.radioButton_randomLinear.Checked = data.randomType == 2 ;
        }
        public override void OnDisponse()
        {
            base.OnDisponse();
            timerRunWhenStart1?.Dispose();
        }

        public class MyData
        {
            public decimal daudo { get; set; }
            public string value { get; set; }
            public bool auto8s { get; set; }
            public int timeAuto { get; set; }
            public bool random { get; set; }
            public int randomType { get; set; }
            public decimal fromValue { get; set; }
            public decimal toValue { get; set; }
            public decimal addValue { get; set; }
        }

        private async Task SetValue()
        {
            var rows = await MeasureCaller.InsertMeasure(new MeasureEntity[] {
                      new MeasureEntity(){ date_time=DateTime.Now,idDevice=SelectedId,Value=Value}
                    });
            // The Tag holds the title format with one placeholder, which is filled with the time
            // and the row count returned by the insert.
            this.groupBox1.Text = string.Format(this.groupBox1.Tag.ToString(),
                $"{ClassHelper.TextFormatHelper.FormatDateTime(DateTime.Now, "dd.MM.yyyy HH:mm:ss")}>> Insert done {rows} data on Measure KSP2CVer2");
            this.BackColor = Color.Green;
        }

        private int SelectedId { get => (int)numericUpDown_id.Value; }
        private string Value { get => text_value.Text; set => text_value.Text = value; }

		private async void InsertMeasure_Load(object sender, EventArgs e)
		{
            if (this.DesignMode) return;
            this.timerRunWhenStart1.Enabled = this.checkBox_auto8s.Checked;
            var devices = await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();
            this.numericUpDown_id.Minimum = 1;
            // CopyID is nullable, so with no devices or no ids Max yields null and the id upper
            // bound falls back to 1.
            this.numericUpDown_id.Maximum = devices.Max(q => q.CopyID)??this.numericUpDown_id.Minimum;
            if (_imported) return;

            this.numericUpDown_min.Value = 7000;
            this.numericUpDown_max.Value = 10000;

            this.trackBar1.Value = 4;
        }

		private async void timerRunWhenStart1_Tick_1(object sender, EventArgs e)
		{
            try
            {
                // A cycle is progressBar1.Maximum ticks, ten per trackbar step, so 8 gives 80
                // ticks before the next insert. Errors go to the group title instead of a dialog.
                if (this.progressBar1.Value >= this.progressBar1.Maximum)
                {

                    progressBar1.Value = 0;
                    GenarateValue();
                    await SetValue();
                }
                else progressBar1.Value++;
            }
            catch (Exception ex)
            {
                this.groupBox1.Text = ex.Message;
            }
		}

		private void checkBox_auto8s_CheckedChanged(object sender, EventArgs e)
		{
            // Restarting the count means that enabling auto mode waits a full cycle before the
            // first insert.
            this.progressBar1.Value = 0;
            this.timerRunWhenStart1.Enabled = this.checkBox_auto8s.Checked;
        }

		private void trackBar1_Scroll(object sender, EventArgs e)
		{
            this.checkBox_auto8s.Text = $"Auto {this.trackBar1.Value}s";
            progressBar1.Maximum = this.trackBar1.Value * 10;
        }

		private void button2_Click(object sender, EventArgs e)
		{
            // Bounds checks keep the trackbar within 1–240, since assigning a value outside its
            // range throws.
            if(this.trackBar1.Value > this.trackBar1.Minimum)
            {
                this.trackBar1.Value--;
            }
		}

		private void button3_Click(object sender, EventArgs e)
		{
            if (this.trackBar1.Value < this.trackBar1.Maximum)
            {
                this.trackBar1.Value++;
            }
        }

		private void radioButton_random0_12k_CheckedChanged(object sender, EventArgs e)
		{
            // Both radios share this logic: the step box shows only in stepped mode, and choosing
            // either radio turns Random on.
            this.numericUpDown_addValue.Visible = this.radioButton_randomLinear.Checked;
            checkBox_useRandom.Checked = this.radioButton_random0_12k.Checked || this.radioButton_randomLinear.Checked;
        }

		private void radioButton_randomInfyni_CheckedChanged(object sender, EventArgs e)
		{
			this.numericUpDown_addValue.Visible = this.radioButton_randomLinear.Checked;
			checkBox_useRandom.Checked = this.radioButton_random0_12k.Checked || this.radioButton_randomLinear.Checked;
        }

		private void checkBox_useRandom_CheckedChanged(object sender, EventArgs e)
		{
            // The random settings panel is shown only while Random is checked.
            this.panel1.Visible = this.checkBox_useRandom.Checked;
        }
	}
}
