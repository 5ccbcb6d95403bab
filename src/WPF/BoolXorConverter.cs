/*
 * Combines multi-binding values with exclusive or, giving true when the first two booleans differ.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Text;
using System.Windows.Automation;
using WPF;
using System.Collections.Generic;
using System.Linq;


namespace WPF
{
    [ValueConversion(typeof(bool), typeof(bool))]
    [Obsolete]
    public class BoolXorConverter : OneWayMultiValueConverter
    {
        public override object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null)
                return null;

            // Every value must be a bool, though only the first two are combined: true, false,
            // true gives true. Any non-bool value, or fewer than two values, gives null.
            if (values.All(a => a is bool))
            {
                var boolValues = ((IEnumerable<object>)values).Cast<bool>().ToArray();
                if (boolValues.Length > 1)
                    return boolValues[0] ^ boolValues[1];
            }

            return null;
        }
    }
}
