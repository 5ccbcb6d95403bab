using System;
using System.Globalization;

namespace Utilities
{
    public static class Getter
    {
        /// <summary>
        /// Reads a property path such as "Customer.Name" by reflection; null when the object or a
        /// step on the path is null or has no such property.
        /// </summary>
        public static object GetPropertyOfObject(object obj, string propertyPath)
        {
            foreach (var name in propertyPath.Split('.'))
            {
                if (obj == null)
                    return null;
                var property = obj.GetType().GetProperty(name);
                if (property == null)
                    return null;
                obj = property.GetValue(obj, null);
            }
            return obj;
        }

        /// <summary>
        /// A number of any type, or text that parses as one in the current culture, as a double;
        /// null for anything else.
        /// </summary>
        public static double? GetDouble(object value)
        {
            if (value == null)
                return null;
            if (value is IConvertible && !(value is string) && !(value is bool) && !(value is char) && !(value is DateTime))
                return Convert.ToDouble(value, CultureInfo.CurrentCulture);
            double d;
            if (double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out d))
                return d;
            return null;
        }
    }
}
