using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DTO.ModelHelpers
{
    /// <summary>
    /// The formulas of a detector: from its FromValue of the raw value f up to the next FromValue,
    /// the measured value is FormulaOfValue, an arithmetic formula of f.
    /// </summary>
    public static class DetectorFormulaHelper
    {
        private static readonly Regex VariableF = new Regex(@"\bf\b", RegexOptions.IgnoreCase);

        public static bool ValidateFormulas(List<DetectorFormulaConfigEntity> formulas, ref string error)
        {
            if (formulas == null || formulas.Count == 0)
            {
                error = "Chưa có công thức nào.";
                return false;
            }
            foreach (var formula in formulas)
            {
                if (formula.FromValue == null)
                {
                    error = "Công thức thiếu giá trị bắt đầu (FromValue).";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(formula.FormulaOfValue))
                {
                    error = $"Công thức từ f={formula.FromValue} chưa có biểu thức.";
                    return false;
                }
                if (!ApplyValue(formula.FromValue.Value.ToString(CultureInfo.InvariantCulture), formula, out _, out _))
                {
                    error = $"Không tính được công thức '{formula.FormulaOfValue}' tại f={formula.FromValue}.";
                    return false;
                }
            }
            var duplicate = formulas.GroupBy(q => q.FromValue).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
            {
                error = $"Trùng giá trị bắt đầu f={duplicate.Key}.";
                return false;
            }
            return true;
        }

        /// <summary>The formula with the greatest FromValue not above f; null below every FromValue.</summary>
        public static DetectorFormulaConfigEntity GetFormula(List<DetectorFormulaConfigEntity> formulas, double f)
        {
            return formulas?.Where(q => q.FromValue != null && q.FromValue.Value <= f)
                .OrderByDescending(q => q.FromValue)
                .FirstOrDefault();
        }

        /// <summary>Puts f into the formula and computes it; calculated is the expression computed.</summary>
        public static bool ApplyValue(string f, DetectorFormulaConfigEntity formula, out double result, out string calculated)
        {
            result = 0;
            calculated = null;
            if (formula?.FormulaOfValue == null || !double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)) return false;
            calculated = VariableF.Replace(formula.FormulaOfValue, "(" + value.ToString("R", CultureInfo.InvariantCulture) + ")");
            try
            {
                using (var table = new DataTable())
                {
                    result = Convert.ToDouble(table.Compute(calculated, ""), CultureInfo.InvariantCulture);
                }
                return !double.IsNaN(result) && !double.IsInfinity(result);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The values of the formulas at the bounds of their ranges, lowest first.</summary>
        private static List<double> BoundValues(List<DetectorFormulaConfigEntity> formulas)
        {
            var ordered = formulas?.Where(q => q.FromValue != null).OrderBy(q => q.FromValue).ToList() ?? new List<DetectorFormulaConfigEntity>();
            var values = new List<double>();
            for (int i = 0; i < ordered.Count; i++)
            {
                var bounds = new List<double> { ordered[i].FromValue.Value };
                if (i + 1 < ordered.Count) bounds.Add(ordered[i + 1].FromValue.Value);
                foreach (var bound in bounds)
                {
                    if (ApplyValue(bound.ToString("R", CultureInfo.InvariantCulture), ordered[i], out var value, out _)) values.Add(value);
                }
            }
            values.Sort();
            return values;
        }

        /// <summary>The lowest and highest value the formulas give; null without a computable formula.</summary>
        public static Tuple<double, double> GetMinMaxValue(List<DetectorFormulaConfigEntity> formulas)
        {
            var values = BoundValues(formulas);
            return values.Count == 0 ? null : Tuple.Create(values.First(), values.Last());
        }

        /// <summary>The chart range of the values, widened to whole tens.</summary>
        public static Tuple<double, double> GetMinMaxNormalChart(List<DetectorFormulaConfigEntity> formulas)
        {
            var minMax = GetMinMaxValue(formulas);
            return minMax == null ? null : Tuple.Create(Math.Floor(minMax.Item1 / 10) * 10, Math.Ceiling(minMax.Item2 / 10) * 10);
        }

        /// <summary>The chart range for high values: from 0 to the highest value widened to whole hundreds.</summary>
        public static Tuple<double, double> GetMinMaxHightChart(List<DetectorFormulaConfigEntity> formulas)
        {
            var minMax = GetMinMaxValue(formulas);
            return minMax == null ? null : Tuple.Create(Math.Min(0, minMax.Item1), Math.Ceiling(minMax.Item2 / 100) * 100);
        }
    }
}
