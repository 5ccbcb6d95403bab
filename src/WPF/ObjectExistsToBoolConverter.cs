/*
 * Multi-binding converter reporting whether the first value is contained in the collection given
 * as the second, with an optional equality comparer as a third value used only for hash sets.
 */
namespace WPF {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    public class ObjectExistsToBoolConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            if (values != null && values.Length >= 2 && values[0] != null && values[1] != null) {
                if (values[1] is HashSet<object>) {
                    // HashSet has no Contains overload taking a comparer, so with one the LINQ
                    // Contains scans the elements instead of hashing.
                    IEqualityComparer<object> comparer = values.Length > 2 ? values[2] as IEqualityComparer<object> : null;
                    if (comparer == null) {
                        return (values[1] as HashSet<object>).Contains(values[0]);
                    } else {
                        return (values[1] as HashSet<object>).Contains(values[0], comparer);
                    }
                } else if (values[1] is List<object>) {
                    return (values[1] as List<object>).Contains(values[0]);
                } else if (values[1] is IList<object>) {
                    return (values[1] as IList<object>).Contains(values[0]);
                } else if (values[1] is IList) {
                    return (values[1] as IList).Contains(values[0]);
                }
            }
            // Null inputs, fewer than two values or an unsupported collection type all give false,
            // never null.
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
