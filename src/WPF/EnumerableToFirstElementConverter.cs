/*
 * Gives the first item of a bound collection, or null when the value is null, empty or not an
 * IEnumerable; a string counts as IEnumerable and yields its first character.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace WPF
{
    public class EnumerableToFirstElementConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumerables = value as IEnumerable;
            if (enumerables != null)
                return enumerables.Cast<object>().FirstOrDefault();

            return null;
        }
    }
}
