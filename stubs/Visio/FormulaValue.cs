// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The value of a ShapeSheet formula. A formula evaluator is out of scope: a result is computed only
// for a plain literal, that is a number with an optional unit ("2", "1.5 in", "25 mm", "12 pt",
// "90 deg", "50%"), a quoted string ("\"text\"", with "" for a quote inside) or TRUE/FALSE, each
// optionally preceded by "=". Any other formula (an expression, a reference, a function such as
// GUARD(...)) is kept as text: its string result is the formula text itself and its number result
// is 0. An empty formula gives "" and 0.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VisioStandIn
{
    internal sealed class FormulaValue
    {
        private const double MillimetresPerInch = 25.4;

        private static readonly Regex NumberPattern = new Regex(
            @"^(?<n>[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?)\s*(?<u>[A-Za-z%'""\.]*)$",
            RegexOptions.CultureInvariant);

        private readonly bool _isLiteral;
        private readonly bool _isText;
        private readonly double _number;
        private readonly string _text;

        private FormulaValue(bool isLiteral, bool isText, double number, string text)
        {
            _isLiteral = isLiteral;
            _isText = isText;
            _number = number;
            _text = text;
        }

        /// <summary>
        /// True for a number, a quoted string, TRUE/FALSE or an empty formula.
        /// </summary>
        public bool IsLiteral
        {
            get { return _isLiteral; }
        }

        /// <summary>
        /// The value in internal units: inches for lengths, radians for angles.
        /// </summary>
        public double Number
        {
            get { return _number; }
        }

        public static FormulaValue Parse(string formula)
        {
            string text = (formula ?? string.Empty).Trim();
            if (text.StartsWith("=", StringComparison.Ordinal))
            {
                text = text.Substring(1).Trim();
            }
            if (text.Length == 0)
            {
                return new FormulaValue(true, true, 0, string.Empty);
            }
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                string inner = text.Substring(1, text.Length - 2);
                if (!inner.Replace("\"\"", string.Empty).Contains("\""))
                {
                    inner = inner.Replace("\"\"", "\"");
                    double parsed;
                    double number = double.TryParse(inner, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : 0;
                    return new FormulaValue(true, true, number, inner);
                }
            }
            if (string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase))
            {
                return new FormulaValue(true, true, 1, "TRUE");
            }
            if (string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase))
            {
                return new FormulaValue(true, true, 0, "FALSE");
            }
            Match match = NumberPattern.Match(text);
            if (match.Success)
            {
                double value = double.Parse(match.Groups["n"].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                double factor = ToInternalUnits(match.Groups["u"].Value);
                if (!double.IsNaN(factor))
                {
                    return new FormulaValue(true, false, value * factor, null);
                }
            }
            return new FormulaValue(false, true, 0, formula);
        }

        /// <summary>
        /// True for a formula protected with GUARD(...), which Formula and FormulaU do not overwrite.
        /// </summary>
        public static bool IsGuarded(string formula)
        {
            string text = (formula ?? string.Empty).TrimStart(' ', '=');
            return text.StartsWith("GUARD(", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The formula of a number in internal units, as ResultForce and the host's own drops write it.
        /// </summary>
        public static string FormatNumber(double value)
        {
            return value.ToString("0.############", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The result in the units that a Visio unit code (visPoints 50, visInches 65, visFeet 66,
        /// visCentimeters 69, visMillimeters 70, visMeters 71, visDegrees 81) or a unit name ("in",
        /// "mm", "cm", "m", "pt", "ft", "deg", "rad") asks for. Other codes (visPageUnits,
        /// visDrawingUnits, visNumber, ...) and an empty or missing unit give internal units.
        /// </summary>
        public double GetNumber(object units)
        {
            return _number / ToInternalUnits(UnitName(units), 1);
        }

        /// <summary>
        /// A number given in those units, in internal units.
        /// </summary>
        public static double FromUnits(double value, object units)
        {
            return value * ToInternalUnits(UnitName(units), 1);
        }

        public string GetText(object units)
        {
            if (_isText)
            {
                return _text;
            }
            return FormatNumber(GetNumber(units));
        }

        private static string UnitName(object units)
        {
            if (units == null || units is System.Reflection.Missing)
            {
                return string.Empty;
            }
            string name = units as string;
            if (name != null)
            {
                return name;
            }
            int code;
            try
            {
                code = Convert.ToInt32(units, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return string.Empty;
            }
            switch (code)
            {
                case 50:
                    return "pt";
                case 66:
                    return "ft";
                case 69:
                    return "cm";
                case 70:
                    return "mm";
                case 71:
                    return "m";
                case 81:
                    return "deg";
                default:
                    return string.Empty;
            }
        }

        private static double ToInternalUnits(string unit)
        {
            return ToInternalUnits(unit, double.NaN);
        }

        private static double ToInternalUnits(string unit, double unknown)
        {
            switch ((unit ?? string.Empty).Trim().TrimEnd('.').ToLowerInvariant())
            {
                case "":
                case "u":
                case "in":
                case "inch":
                case "inches":
                case "\"":
                case "rad":
                    return 1;
                case "ft":
                case "'":
                    return 12;
                case "mm":
                    return 1 / MillimetresPerInch;
                case "cm":
                    return 10 / MillimetresPerInch;
                case "m":
                    return 1000 / MillimetresPerInch;
                case "pt":
                    return 1.0 / 72;
                case "deg":
                    return Math.PI / 180;
                case "%":
                    return 0.01;
                default:
                    return unknown;
            }
        }
    }
}
