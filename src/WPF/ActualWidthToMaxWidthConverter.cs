/*
 * Subtracts a margin from a bound width so it can serve as a maximum width. The margin is 10 plus
 * the optional integer parameter, and the result keeps the input's numeric type: decimal, double,
 * or otherwise int.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Text;
using System.Windows.Automation;
using WPF;

namespace WPF
{
    public class ActualWidthToMaxWidthConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With parameter "5" the margin is 15, so an ActualWidth of 200.0 becomes 185.0.
            int movement = 10;
            if (parameter != null)
                movement += int.Parse(parameter.ToString());

            if (value is decimal)
                return (decimal)value - movement;
            else if(value is double)
                return (double)value - movement;

            return (int)value - movement;
        }
    }
}
