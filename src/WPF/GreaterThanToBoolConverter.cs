/*
 * Tests whether the bound value is greater than the converter parameter, flipping the result when
 * Invert is true.
 */
using System;
using System.Globalization;
using WPF;

namespace WPF
{
    public class GreaterThanToBoolConverter : OneWayValueConverter
    {
        public GreaterThanToBoolConverter()
        {
            Invert = false;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
                return null;

            long lg1, lg2;
            // Both sides are tried as long, then double, then decimal, and the first pair that
            // parses decides. For example, 10 against "9.5" fails as long and compares as double,
            // giving true, or false with Invert. Text that parses as none of these gives null.
            if (long.TryParse(value.ToString(), out lg1)
                && long.TryParse(parameter.ToString(), out lg2))
                return (lg1 > lg2) ^ Invert;
            double d1, d2;
            if (double.TryParse(value.ToString(), out d1)
                && double.TryParse(parameter.ToString(), out d2))
                return (d1 > d2) ^ Invert;
            decimal dc1, dc2;
            if (decimal.TryParse(value.ToString(), out dc1)
                && decimal.TryParse(parameter.ToString(), out dc2))
                return (dc1 > dc2) ^ Invert;

            return null;
        }
    }
}
