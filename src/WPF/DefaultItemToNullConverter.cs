/*
 * Maps the NotSelectedListItem placeholder to null in both directions and passes every other
 * value, including null, through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Text;
using System.Windows.Automation;
using WPF;
using Utilities;
using System.Security.Cryptography;

namespace WPF
{
    public class DefaultItemToNullConverter : BasicValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(value);
        }

        /// <summary>
        /// Both overrides share this helper. The test is by type, so any NotSelectedListItem
        /// instance becomes null, not just one particular object.
        /// </summary>
        private object Convert(object value)
        {
            if (value is NotSelectedListItem)
                return null;

            return value;
        }
    }
}
