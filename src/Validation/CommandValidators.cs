/*
 * WPF validation rules that accept text only if it parses as an integer or a double within the
 * inclusive Min–Max range set on the rule.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace GalraNo.Validators {
    public class IntRangeRule : ValidationRule
    {
        public int Min { get; set; }
        public int Max { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int val = 0;
            try
            {
                // Empty text skips parsing and is checked as 0, so it passes only if 0 is within
                // the range. Null or non-string values throw here and are reported as not an
                // integer.
                if (((string)value).Length > 0)
                {
                    val = Int32.Parse((String)value);
                }
            }
            catch (Exception)
            {
                return new ValidationResult(false, "Must be integer.");
            }

            if ((val < Min) || (val > Max))
            {
                return new ValidationResult(false,
                    "Integer must be in range: " + Min + " - " + Max + ".");
            }

            return new ValidationResult(true, null);
        }
    }
    public class DoubleRangeRule : ValidationRule
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double val = 0;
            try
            {
                if (((string)value).Length > 0)
                {
                    // Parsing uses the current culture, not the cultureInfo argument.
                    val = Double.Parse((String)value);
                }
            }
            catch (Exception)
            {
                return new ValidationResult(false, "Illegal characters or ");
            }

            if ((val < Min) || (val > Max))
            {
                return new ValidationResult(false,
                    "Please enter value in the range: " + Min + " - " + Max + ".");
            }

            return new ValidationResult(true, null);
        }
    }
}
