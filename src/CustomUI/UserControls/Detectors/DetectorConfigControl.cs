/*
 * Shows a detector configuration as text boxes in a fixed four-row grid and turns them back into
 * the same entity object on read. Setting Entity fills the boxes with invariant-culture text.
 * Reading Entity validates and parses them, throwing FormatException with the field's label at the
 * first bad value. Three rows have a button that asks a caller-supplied function for a min/max
 * pair and writes it into that row's two boxes, so GetMinMaxNormalChart, GetMinMaxHightChart and
 * GetMinMaxValue must be assigned for those buttons to fill anything.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Detectors
{
    /// <summary>Edits a detector's configuration; its chart and value ranges can be filled from its formulas.</summary>
    public class DetectorConfigControl : UserControl
    {
        /// <summary>
        /// Holds the object last given to the Entity setter; the getter writes the edits into this
        /// object rather than into a new one.
        /// </summary>
        private DetectorConfigEntity entity = new DetectorConfigEntity();
        private bool isEdit;
        private readonly TableLayoutPanel table = new TableLayoutPanel();
        private readonly TextBox textBox_ID = new TextBox();
        private readonly TextBox textBox_Group = new TextBox();
        private readonly TextBox textBox_Range = new TextBox();
        private readonly TextBox textBox_State = new TextBox();
        private readonly TextBox textBox_MinChart = new TextBox();
        private readonly TextBox textBox_MaxChart = new TextBox();
        private readonly TextBox textBox_MinHightChart = new TextBox();
        private readonly TextBox textBox_MaxHightChart = new TextBox();
        private readonly TextBox textBox_MinValue = new TextBox();
        private readonly TextBox textBox_MaxValue = new TextBox();

        public DetectorConfigControl()
        {
            table.Dock = DockStyle.Top;
            // Four rows of 32 px each, matching the row styles added below.
            table.Height = 4 * 32;
            // Eight columns for four label/box pairs, plus a ninth, column 8, for the fill button.
            table.ColumnCount = 9;
            table.RowCount = 4;
            for (int i = 0; i < 4; i++)
            {
                // Each pass adds one label column and one box column of 105 px and one row, so
                // four passes give columns 0-7 and rows 0-3.
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 105));
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 105));
                table.RowStyles.Add(new RowStyle(SizeType.Absolute, 32));
            }
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            AddRow(0, "Mã đầu đo", textBox_ID, "Nhóm", textBox_Group, "Dải đo", textBox_Range, "Trạng thái", textBox_State, null, null);
            AddRow(1, "Min biểu đồ", textBox_MinChart, "Max biểu đồ", textBox_MaxChart, null, null, null, null,
                "Theo công thức", (s, e) => Fill(GetMinMaxNormalChart, textBox_MinChart, textBox_MaxChart));
            AddRow(2, "Min biểu đồ cao", textBox_MinHightChart, "Max biểu đồ cao", textBox_MaxHightChart, null, null, null, null,
                "Theo công thức", (s, e) => Fill(GetMinMaxHightChart, textBox_MinHightChart, textBox_MaxHightChart));
            AddRow(3, "Giá trị min", textBox_MinValue, "Giá trị max", textBox_MaxValue, null, null, null, null,
                "Theo công thức", (s, e) => Fill(GetMinMaxValue, textBox_MinValue, textBox_MaxValue));
            Controls.Add(table);
            // Runs the setter on the default entity so the boxes start in step with it.
            Entity = entity;
        }

        /// <summary>The detector shown; get returns it with the edited values.</summary>
        public DetectorConfigEntity Entity
        {
            get
            {
                // Under DesignMode the missing-ID check is skipped, so the designer can read the
                // property without this exception.
                if (!DesignMode && string.IsNullOrWhiteSpace(textBox_ID.Text)) throw new FormatException("Chưa nhập Mã đầu đo");
                // Fields are written in order, so when a later box fails to parse, the fields
                // above it have already been changed on the entity.
                entity.ID = textBox_ID.Text.Trim();
                // An empty group is stored as null, while an empty range stays an empty string.
                entity.Group = textBox_Group.Text.Trim().Length == 0 ? null : textBox_Group.Text.Trim();
                entity.Range = textBox_Range.Text.Trim();
                // The state is parsed as a double and then cast, which drops any fraction: "2.7"
                // becomes 2.
                entity.State = (int?)ParseNullable(textBox_State, "Trạng thái");
                // The four chart limits are required (Parse); the min and max values may be left
                // empty (ParseNullable).
                entity.MinChart = Parse(textBox_MinChart, "Min biểu đồ");
                entity.MaxChart = Parse(textBox_MaxChart, "Max biểu đồ");
                entity.MinHightChart = Parse(textBox_MinHightChart, "Min biểu đồ cao");
                entity.MaxHightChart = Parse(textBox_MaxHightChart, "Max biểu đồ cao");
                entity.MinValue = ParseNullable(textBox_MinValue, "Giá trị min");
                entity.MaxValue = ParseNullable(textBox_MaxValue, "Giá trị max");
                return entity;
            }
            set
            {
                entity = value ?? new DetectorConfigEntity();
                textBox_ID.Text = entity.ID ?? "";
                textBox_Group.Text = entity.Group ?? "";
                textBox_Range.Text = entity.Range ?? "";
                textBox_State.Text = Format(entity.State);
                textBox_MinChart.Text = Format(entity.MinChart);
                textBox_MaxChart.Text = Format(entity.MaxChart);
                textBox_MinHightChart.Text = Format(entity.MinHightChart);
                textBox_MaxHightChart.Text = Format(entity.MaxHightChart);
                textBox_MinValue.Text = Format(entity.MinValue);
                textBox_MaxValue.Text = Format(entity.MaxValue);
            }
        }

        /// <summary>An existing detector: its ID cannot change.</summary>
        [DefaultValue(false)]
        public bool IsEdit
        {
            get { return isEdit; }
            // Only the ID box becomes read-only; the other fields stay editable.
            set { isEdit = value; textBox_ID.ReadOnly = value; }
        }

        /// <summary>
        /// Hidden from the designer's property grid and not serialized, so it is assigned in code
        /// only.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Func<Tuple<double, double>> GetMinMaxNormalChart { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Func<Tuple<double, double>> GetMinMaxHightChart { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Func<Tuple<double, double>> GetMinMaxValue { get; set; }

        private void AddRow(int row, string l1, TextBox t1, string l2, TextBox t2, string l3, TextBox t3, string l4, TextBox t4, string buttonText, EventHandler click)
        {
            // Pairs with a null box are skipped. Pair i takes label column 2i and box column 2i+1,
            // so the third pair lands in columns 4 and 5.
            var pairs = new[] { Tuple.Create(l1, t1), Tuple.Create(l2, t2), Tuple.Create(l3, t3), Tuple.Create(l4, t4) };
            for (int i = 0; i < pairs.Length; i++)
            {
                if (pairs[i].Item2 == null) continue;
                table.Controls.Add(new Label { Text = pairs[i].Item1, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, i * 2, row);
                pairs[i].Item2.Dock = DockStyle.Fill;
                table.Controls.Add(pairs[i].Item2, i * 2 + 1, row);
            }
            // Row 0 passes no button text and so gets no fill button.
            if (buttonText == null) return;
            var fillButton = new Button { Text = buttonText, Dock = DockStyle.Fill };
            fillButton.Click += click;
            table.Controls.Add(fillButton, 8, row);
        }

        private void Fill(Func<Tuple<double, double>> getMinMax, TextBox min, TextBox max)
        {
            // A missing function and a function returning null both end in the warning, and both
            // boxes keep their text.
            var minMax = getMinMax?.Invoke();
            if (minMax == null)
            {
                DialogHelper.Warning("Chưa có công thức tính được.");
                return;
            }
            // Item1 goes to the min box and Item2 to the max box, exactly as the function returned
            // them.
            min.Text = Format(minMax.Item1);
            max.Text = Format(minMax.Item2);
        }

        private static string Format(double? value)
        {
            // The invariant culture writes a point as the decimal separator, e.g. 1.5, so
            // ParseNullable can read the text back whatever the user's locale.
            return value?.ToString(CultureInfo.InvariantCulture) ?? "";
        }

        private static double? ParseNullable(TextBox textBox, string name)
        {
            var text = textBox.Text.Trim();
            if (text.Length == 0) return null;
            // Float allows surrounding spaces, a sign, a decimal point and an exponent, but no
            // thousands separator: "1.5e3" gives 1500, while "1,5" throws.
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)) return value;
            throw new FormatException($"Giá trị không hợp lệ: {name} = '{text}'");
        }

        private static double Parse(TextBox textBox, string name)
        {
            // An empty box gives null from ParseNullable and turns into a missing-value
            // FormatException here; non-numeric text has already thrown inside ParseNullable.
            return ParseNullable(textBox, name) ?? throw new FormatException($"Chưa nhập {name}");
        }
    }
}
