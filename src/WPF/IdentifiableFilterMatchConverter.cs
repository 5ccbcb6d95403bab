/*
 * Multi-binding converter asking a filter, the second bound value, whether it matches the first
 * bound value; null comes back when fewer than two values arrive or either value has the wrong
 * type.
 */
namespace WPF {
    using System;
    using System.Globalization;
    using Utilities;

    public class IdentifiableFilterMatchConverter : OneWayMultiValueConverter {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            if (values != null && values.Length >= 2) {
                IIdentifiable identifiable = values[0] as IIdentifiable;
                IFilterMatchIdentifiable filter = values[1] as IFilterMatchIdentifiable;
                if (identifiable == null || filter == null) { return null; }
                return filter.FilterMatch(identifiable);
            }
            return null;
        }
    }
}
