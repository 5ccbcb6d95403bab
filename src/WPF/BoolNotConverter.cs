/*
 * Negates a bound boolean in both directions, so a value flipped on its way to the target is
 * flipped back on its way to the source.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace WPF
{
    /// <summary>
    /// This allow us to toggle boolean values from true to false and vice versa.
    /// Used for binding targets that do not natively have boolean-to-boolean converter.
    /// If data is of boolean type return the boolean as not(!)
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class BoolNotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
        object parameter,
        System.Globalization.CultureInfo culture)
        {
            // A boxed bool passes the bool? test, so true gives false and false gives true. Null
            // or any other type, including the string "true", gives null.
            if (value is bool?)
                if ((value as bool?).HasValue)
                    return !((value as bool?).Value);
            return null;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter,
        System.Globalization.CultureInfo culture)
        {
            // Same negation as Convert, so two passes return the original value.
            if (value is bool?)
                if ((value as bool?).HasValue)
                    return !((value as bool?).Value);
            return null;
        }
    }
}
