/*
 * Multi-binding converter that is true only when the first value's runtime type equals exactly the
 * Type in the second value, so subclasses give false and missing inputs give null.
 */
namespace WPF {
    using System;
    using System.Globalization;

    public class IsTypeToBoolConverter : OneWayMultiValueConverter {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            if (values != null && values.Length > 1 && values[0] != null && values[1] is Type) {
                return (values[1] as Type) == values[0].GetType();
            }
            return null;
        }
    }
}
