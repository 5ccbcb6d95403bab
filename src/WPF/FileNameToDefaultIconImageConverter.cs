/*
 * Binding converter that maps a file name, via its string form, to the default icon for its file
 * type from UIHelper; a null value passes through as null and converting back throws.
 */
namespace WPF {
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class FileNameToDefaultIconImageConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value != null) {
                return UIHelper.GetFileTypeIconAsBitmapFrame(value.ToString());
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
