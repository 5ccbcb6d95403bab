/*
 * Tells whether the first multi-binding value is in the collection given as the second, giving
 * false when fewer than two values arrive.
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
using System.Collections;
using Utilities;


namespace WPF
{
    public class GuidExistToBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values != null && values.Length >= 2)
            {
                // A Guid is looked up in a HashSet<Guid> directly. Otherwise any IList is searched
                // with its own Contains, and a second value that is neither gives false.
                if (values[0] is Guid && values[1] is HashSet<Guid>)
                    return (values[1] as HashSet<Guid>).Contains((Guid)values[0]);
                else if (values[1] is IList)
                    return (values[1] as IList).Contains(values[0]);
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack yields no values, so the converter is only usable one way.
            return null;
        }
    }
}
