/*
 * Encrypts the bound value toward the target and decrypts it toward the source, the reverse of
 * DecryptStringConverter, with the string parameter passed as the key.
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
    public class EncryptStringConverter : BasicEncriptionConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing or non-string parameter gives null in either direction.
            if (parameter is string)
                return Encrypt(value, (string)parameter);

            return null;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is string)
                return Decrypt(value, (string)parameter);

            return null;
        }
    }
}
