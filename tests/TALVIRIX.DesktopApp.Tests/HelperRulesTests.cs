/*
 * Checks the detector formula rules and the conversion helpers directly, with no window or service
 * involved. Formulas turns a compact spec string into formula entries. Those entries are handed to
 * DetectorFormulaHelper for validation, range lookup, evaluation and chart bounds. The remaining
 * tests cover how ConvertHelper copies, casts and parses dates, and how MapperHelper maps between
 * the sensor and device types.
 */
using ClassHelper;
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using DTO.Implements;
using DTO.Interfaces;
using DTO.ModelHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace TALVIRIX.DesktopApp.Tests
{
    public class HelperRulesTests
    {
        /// <summary>"0=f/10|5000=f/10+5": FromValue=FormulaOfValue pairs; an empty FromValue is null.</summary>
        private static List<DetectorFormulaConfigEntity> Formulas(string spec)
        {
            // Empty parts are dropped, so "" yields an empty list. Each part is split at its first
            // '=' only, so "5000=f/10+5" gives FromValue 5000 and FormulaOfValue "f/10+5", while
            // "=f" gives a null FromValue. Numbers are parsed with the invariant culture, so
            // "4999.99" reads the same on any machine.
            return spec.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(q => q.Split(new[] { '=' }, 2)).Select(q => new DetectorFormulaConfigEntity
            {
                ID = Guid.NewGuid(),
                FromValue = q[0] == "" ? (double?)null : double.Parse(q[0], CultureInfo.InvariantCulture),
                FormulaOfValue = q[1],
            }).ToList();
        }

        /// <summary>
        /// Each spec carries one defect, or none when expectedError is null: an empty list, an
        /// entry with no start value, a blank expression, an expression that cannot be evaluated,
        /// or two entries starting at 0.
        /// </summary>
        [Theory]
        [InlineData("0=f/10|5000=f/10+5", null)]
        [InlineData("", "Chưa có công thức")]
        [InlineData("0=f/10|=f", "thiếu giá trị bắt đầu")]
        [InlineData("0=f/10|5000= ", "chưa có biểu thức")]
        [InlineData("0=f/10|5000=f/", "Không tính được")]
        [InlineData("0=f/10|0=f/20", "Trùng giá trị bắt đầu")]
        public void ValidateFormulas_NamesEachError(string spec, string expectedError)
        {
            // The error starts as null, so a valid list must leave it untouched for Assert.Null to
            // pass.
            string error = null;
            Assert.Equal(expectedError == null, DetectorFormulaHelper.ValidateFormulas(Formulas(spec), ref error));
            if (expectedError == null) Assert.Null(error);
            else Assert.Contains(expectedError, error);
        }

        [Theory]
        [InlineData(-0.5, null)]
        [InlineData(0, "f/10")]
        [InlineData(4999.99, "f/10")]
        [InlineData(5000, "f/10+5")]
        [InlineData(1e9, "f/10+5")]
        public void GetFormula_TakesTheFormulaWhoseRangeHoldsF(double f, string expected)
        {
            // The entries are listed out of order, so GetFormula must choose by range rather than
            // by position. 4999.99 falls under the 0 entry, 5000 and above fall under the 5000
            // entry, and -0.5 lies below every start, so it gets null; that is why ?. is needed.
            Assert.Equal(expected, DetectorFormulaHelper.GetFormula(Formulas("5000=f/10+5|0=f/10"), f)?.FormulaOfValue);
        }

        [Fact]
        public void ApplyValue_ComputesTheFormulaOfF()
        {
            // f is put into the formula inside parentheses. This gives "(4321)/10+5", which is
            // 432.1 + 5 = 437.1.
            Assert.True(DetectorFormulaHelper.ApplyValue("4321", Formulas("0=f/10+5")[0], out var result, out var calculated));
            Assert.Equal((437.1, "(4321)/10+5"), (result, calculated));
        }

        /// <summary>
        /// The cases fail for four reasons: division by zero (f-f is 0), a trailing operator, an
        /// unknown name, and an f that is not a number.
        /// </summary>
        [Theory]
        [InlineData("12", "f/(f-f)")]
        [InlineData("12", "f*")]
        [InlineData("12", "g+1")]
        [InlineData("abc", "f/10")]
        public void ApplyValue_FailsWhenItCannotBeCalculated(string f, string formula)
        {
            Assert.False(DetectorFormulaHelper.ApplyValue(f, Formulas("0=" + formula)[0], out _, out _));
        }

        [Fact]
        public void MinMax_FromTheBoundsOfTheFormulas()
        {
            // With f starting at 0, the lowest value is 0/10-3 = -3 and the constant 1205 is the
            // highest. The chart variants widen these bounds to the expected pairs, and a list
            // whose formula cannot be evaluated gives null.
            var formulas = Formulas("0=f/10-3|5000=f/10+5|12000=1205");
            Assert.Equal(Tuple.Create(-3.0, 1205.0), DetectorFormulaHelper.GetMinMaxValue(formulas));
            Assert.Equal(Tuple.Create(-10.0, 1210.0), DetectorFormulaHelper.GetMinMaxNormalChart(formulas));
            Assert.Equal(Tuple.Create(-3.0, 1300.0), DetectorFormulaHelper.GetMinMaxHightChart(formulas));
            Assert.Equal(Tuple.Create(0.0, 100.0), DetectorFormulaHelper.GetMinMaxHightChart(Formulas("0=f+20")));
            Assert.Null(DetectorFormulaHelper.GetMinMaxValue(Formulas("0=f*")));
        }

        [Fact]
        public void FillValueTo_CopiesWhatTheInterfaceDeclares_ButTheSkipped()
        {
            var target = new SensorConfig { ID = Guid.NewGuid(), Value = 1 };
            var id = target.ID;
            // Only properties declared by ISensorCore are copied, and the predicate skips ID, so
            // the target keeps its own ID. RawValue is expected to stay null after this call.
            ConvertHelper.FillValueTo<ISensorCore>(new SensorConfig { ID = Guid.NewGuid(), Central = "2", RawValue = "77" }, target, null, p => p.Name == "ID");
            Assert.Equal((id, "2", (string)null), (target.ID, target.Central, target.RawValue));
            // The null Value replaces the earlier 1, which shows that null source values are
            // copied as well. The target's ID and Central still hold after this second call.
            ConvertHelper.FillValueTo<ISensorConfig>(new MeasureDataEntity { IDDevice = Guid.NewGuid(), RawValue = "77", Value = null, CalibMode = 1 }, target, null, null);
            Assert.Equal((id, "2", "77", (double?)null, (int?)1), (target.ID, target.Central, target.RawValue, target.Value, target.CalibMode));
        }

        [Fact]
        public void CastTo_And_ParseToDateTime()
        {
            // An enum value casts to its number. Text that cannot be cast returns the fallback 7.
            // Text that does not match the format parses to null.
            Assert.Equal(1, ConvertHelper.CastTo<int>(EnumCalibMode.Requesting, 0));
            Assert.Equal(7, ConvertHelper.CastTo<int>("x", 7));
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), ConvertHelper.ParseToDateTime("2024-05-06 07:08:09", "yyyy-MM-dd HH:mm:ss"));
            Assert.Null(ConvertHelper.ParseToDateTime("06/05/2024", "yyyy-MM-dd HH:mm:ss"));
        }

        [Fact]
        public void MapperHelper_MapsSensorToDeviceAndDeviceToSensorCore()
        {
            var sensor = new SensorConfig { ID = Guid.NewGuid(), Name = "D", Central = "2", Position = "4", Detector = "CO", CopyID = 9, PA_AGChannels = "1,3", TimeReader = 8, MaxChart = 520 };
            // Properties are mapped by name both ways: sensor to device, then device back to the
            // core interface, keeping ID, cabinet, position and CopyID.
            var device = MapperHelper.Map<ISensorConfig, DeviceConfigEntity>(sensor);
            Assert.Equal((sensor.ID, "D", "2", "4", "CO", (int?)9, "1,3", (int?)8), (device.ID, device.Name, device.Central, device.Position, device.Detector, device.CopyID, device.PA_AGChannels, device.TimeReader));
            var core = MapperHelper.Map<DeviceConfigEntity, ISensorCore>(device);
            Assert.Equal((sensor.ID, "2", "4", (int?)9), (core.ID, core.Central, core.Position, core.CopyID));
        }
    }
}
