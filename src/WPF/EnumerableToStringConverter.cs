/*
 * Joins one named property of every item in a bound collection into a comma-separated string, with
 * the property name given as the converter parameter.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace WPF
{
    /// <summary>
    /// Will find all the string items of a the list then add the property along with a comma for each item. Will trim off the last comma.
    /// </summary>
    public class EnumerableToStringConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEnumerable && parameter != null && !string.IsNullOrEmpty(parameter.ToString()))
            {
                var vals = value as IEnumerable;
                StringBuilder b = new StringBuilder();
                foreach (var valProp in vals)
                {
                    // Items whose property is null are skipped. For values "A", null and "B" the
                    // builder holds "A, B, ", and cutting at the last comma gives "A, B".
                    var val = Utilities.Getter.GetPropertyOfObject(valProp, parameter.ToString());
                    if (val != null)
                        b.AppendFormat("{0}, ", val);
                }
                var t = b.ToString();
                if (t.Length > 0)
                    return t.Substring(0, t.LastIndexOf(","));
                return t;
            }
            // Without a collection or a non-empty property name, the value passes through
            // unchanged.
            return value;
        }
    }
}
