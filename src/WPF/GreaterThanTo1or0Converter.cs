/*
 * Compares the two values of a multi-binding as doubles. It returns the string "1" when the first
 * is greater and "0" otherwise, and null when Getter.GetDouble yields no value for either side.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Text;
using System.Windows.Automation;
using WPF;
using System.Globalization;
using System.Windows.Media.Converters;
using Utilities;


namespace WPF
{
    /// <summary>
    /// Converter for valid numbers. It will return 1 if the first value is bigger then the second otherwise it will return 0;
    /// </summary>
    public class GreaterThanTo1or0Converter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Parameter "Treat0AsNull", matched case-insensitively, turns a 0 on either side into
            // no value, so 5 and 0 give null instead of "1".
            var treat0AsNull = parameter != null && parameter.ToString().ToLower() == "Treat0AsNull".ToLower();

            // Exactly two values are required; any other count, or a null array, gives null.
            if (values != null && values.Length == 2)
            {
                var one = Getter.GetDouble(values[0]);
                var two = Getter.GetDouble(values[1]);

                if (treat0AsNull && one.HasValue && one.Value == 0)
                    one = null;
                if (treat0AsNull && two.HasValue && two.Value == 0)
                    two = null;

                //If either are null return null;
                if (one.HasValue && two.HasValue)
                {
                    if (one.Value > two.Value)
                        return "1";
                    else
                        return "0";
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way use is supported.
            throw new NotSupportedException();
        }
    }
}
