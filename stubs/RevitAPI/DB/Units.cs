// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
// Internal units are those of Revit: feet, square feet, cubic feet, radians.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public enum DisplayUnit
    {
        IMPERIAL = 0,
        METRIC = 1,
    }

    public enum UnitSystem
    {
        Imperial = 0,
        Metric = 1,
    }

    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId() : this("")
        {
        }

        public ForgeTypeId(string typeId)
        {
            TypeId = typeId ?? "";
        }

        public string TypeId { get; }
        public bool Empty() => TypeId.Length == 0;
        public bool Equals(ForgeTypeId other) => !(other is null) && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
        public override string ToString() => TypeId;

        public static bool operator ==(ForgeTypeId left, ForgeTypeId right) => left is null ? right is null : left.Equals(right);
        public static bool operator !=(ForgeTypeId left, ForgeTypeId right) => !(left == right);
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Feet => new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");
        public static ForgeTypeId Inches => new ForgeTypeId("autodesk.unit.unit:inches-1.0.1");
        public static ForgeTypeId FeetFractionalInches => new ForgeTypeId("autodesk.unit.unit:feetFractionalInches-1.0.0");
        public static ForgeTypeId Millimeters => new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
        public static ForgeTypeId Centimeters => new ForgeTypeId("autodesk.unit.unit:centimeters-1.0.1");
        public static ForgeTypeId Meters => new ForgeTypeId("autodesk.unit.unit:meters-1.0.1");
        public static ForgeTypeId Degrees => new ForgeTypeId("autodesk.unit.unit:degrees-1.0.1");
        public static ForgeTypeId General => new ForgeTypeId("autodesk.unit.unit:general-1.0.1");
    }

    public static class UnitUtils
    {
        /// <summary>The internal value of one display unit, and the symbol written after it.</summary>
        internal static readonly Dictionary<string, (double Factor, string Symbol)> Known = new Dictionary<string, (double, string)>
        {
            { UnitTypeId.Feet.TypeId, (1, "'") },
            { UnitTypeId.Inches.TypeId, (1 / 12.0, "\"") },
            { UnitTypeId.FeetFractionalInches.TypeId, (1, "") },
            { UnitTypeId.Millimeters.TypeId, (1 / 304.8, "mm") },
            { UnitTypeId.Centimeters.TypeId, (1 / 30.48, "cm") },
            { UnitTypeId.Meters.TypeId, (1 / 0.3048, "m") },
            { UnitTypeId.Degrees.TypeId, (Math.PI / 180, "°") },
            { UnitTypeId.General.TypeId, (1, "") },
        };

        private static double Factor(ForgeTypeId unitTypeId) =>
            Known.TryGetValue(unitTypeId.TypeId, out var unit) ? unit.Factor : throw new Autodesk.Revit.Exceptions.ArgumentException("Unknown unit.");

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value * Factor(unitTypeId);
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value / Factor(unitTypeId);
    }

    public class FormatOptions
    {
        private readonly ForgeTypeId _unitTypeId;

        public FormatOptions(ForgeTypeId unitTypeId)
        {
            _unitTypeId = unitTypeId;
        }

        public FormatOptions(FormatOptions formatOptions)
        {
            _unitTypeId = formatOptions._unitTypeId;
            Accuracy = formatOptions.Accuracy;
        }

        public double Accuracy { get; set; } = 0.01;
        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
    }

    public class FormatValueOptions
    {
        private FormatOptions _formatOptions;

        public FormatOptions GetFormatOptions() => _formatOptions;
        public void SetFormatOptions(FormatOptions formatOptions) => _formatOptions = formatOptions;
    }

    /// <summary>The display format of each kind of value: the plainest metric or imperial project.</summary>
    public class Units
    {
        private readonly Dictionary<ForgeTypeId, FormatOptions> _options = new Dictionary<ForgeTypeId, FormatOptions>();

        public Units(UnitSystem unitSystem)
        {
            bool metric = unitSystem == UnitSystem.Metric;
            _options[SpecTypeId.Length] = metric ? new FormatOptions(UnitTypeId.Millimeters) { Accuracy = 1 } : new FormatOptions(UnitTypeId.FeetFractionalInches) { Accuracy = 1 / 3072.0 };
        }

        internal Units(Units units)
        {
            foreach (var option in units._options)
            {
                _options[option.Key] = new FormatOptions(option.Value);
            }
        }

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            new FormatOptions(_options.TryGetValue(specTypeId, out FormatOptions options) ? options : new FormatOptions(UnitTypeId.General));
    }

    public static class UnitFormatUtils
    {
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing) =>
            Format(units, specTypeId, value, forEditing, new FormatValueOptions());

        /// <summary>The value in the display unit, rounded to the accuracy: "3048", "10' - 6 1/2\"", ...</summary>
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing, FormatValueOptions options)
        {
            FormatOptions format = options.GetFormatOptions() ?? units.GetFormatOptions(specTypeId);
            string unit = format.GetUnitTypeId().TypeId;
            double accuracy = format.Accuracy;
            if (unit == UnitTypeId.FeetFractionalInches.TypeId)
            {
                return FeetAndInches(value, accuracy * 12);
            }
            double shown = Math.Round(UnitUtils.ConvertFromInternalUnits(value, format.GetUnitTypeId()) / accuracy) * accuracy;
            int decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(accuracy) - 1e-9));
            return shown.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        /// <summary>Feet and inches with the inch fraction reduced: 10' - 6 1/2".</summary>
        private static string FeetAndInches(double feet, double inchAccuracy)
        {
            int denominator = (int)Math.Round(1 / inchAccuracy);
            long steps = (long)Math.Round(Math.Abs(feet) * 12 * denominator);
            long wholeFeet = steps / (12L * denominator);
            long rest = steps - wholeFeet * 12 * denominator;
            long inches = rest / denominator, numerator = rest % denominator, divisor = denominator;
            while (numerator > 0 && numerator % 2 == 0 && divisor % 2 == 0)
            {
                numerator /= 2;
                divisor /= 2;
            }
            string inchText = inches.ToString(CultureInfo.InvariantCulture) + (numerator > 0 ? " " + numerator + "/" + divisor : "") + "\"";
            string sign = feet < 0 && steps > 0 ? "-" : "";
            return sign + wholeFeet + "' - " + inchText;
        }

        private static readonly Regex FeetInches =
            new Regex("^(?<sign>-)?\\s*(?:(?<feet>\\d+(?:\\.\\d*)?)\\s*')?\\s*-?\\s*(?:(?<inches>\\d+(?:\\.\\d*)?)(?:\\s+(?<num>\\d+)\\s*/\\s*(?<den>\\d+))?\\s*\"?)?$");

        private static readonly Regex Number = new Regex("^(?<number>[-+]?(?:\\d+(?:\\.\\d*)?|\\.\\d+))\\s*(?<symbol>mm|cm|m|ft|in|'|\"|°)?$");

        /// <summary>
        /// Reads a number in the display unit, or with a unit symbol (mm, cm, m, ft, in, ', ", °),
        /// or in feet and inches (10' - 6 1/2"), into internal units.
        /// </summary>
        public static bool TryParse(Units units, ForgeTypeId specTypeId, string stringToParse, out double value)
        {
            value = 0;
            string text = (stringToParse ?? "").Trim();
            FormatOptions format = units.GetFormatOptions(specTypeId);
            Match number = Number.Match(text);
            if (number.Success)
            {
                string symbol = number.Groups["symbol"].Value;
                ForgeTypeId unit = symbol.Length == 0 ? format.GetUnitTypeId()
                    : new ForgeTypeId(UnitUtils.Known.First(u => u.Value.Symbol == symbol || (symbol == "ft" && u.Key == UnitTypeId.Feet.TypeId) || (symbol == "in" && u.Key == UnitTypeId.Inches.TypeId)).Key);
                value = UnitUtils.ConvertToInternalUnits(double.Parse(number.Groups["number"].Value, CultureInfo.InvariantCulture), unit);
                return true;
            }
            Match feetInches = FeetInches.Match(text);
            if (text.Length == 0 || !feetInches.Success || !(text.Contains("'") || text.Contains("\"")))
            {
                return false;
            }
            double Group(string name) => feetInches.Groups[name].Success ? double.Parse(feetInches.Groups[name].Value, CultureInfo.InvariantCulture) : 0;
            double inches = Group("feet") * 12 + Group("inches") + (Group("den") > 0 ? Group("num") / Group("den") : 0);
            value = (feetInches.Groups["sign"].Success ? -inches : inches) / 12;
            return true;
        }
    }
}
