/*
 * Converts decimals to strings and back using the current thread's culture rather than the culture
 * the binding passes in, with an optional format string taken from the parameter. A value that is
 * neither a decimal nor parseable text passes through unchanged.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Data;


namespace WPF
{
    [ValueConversion(typeof(decimal), typeof(string))]
    public class DecimalToStringConverter : BasicValueConverter
    {

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Null and empty text give null in both directions.
            if (value == null || value.ToString() == "")
                return null;

            string format = null;
            if (parameter != null)
                format = parameter.ToString();

            decimal? val = null;
            var threadCulture = Thread.CurrentThread.CurrentCulture;
            if (value is decimal)
                val = (decimal)value;
            else if (decimal.TryParse(value.ToString(), NumberStyles.Currency, threadCulture, out decimal decVal))
                val = decVal;

            if (val.HasValue) 
            {
                if(!string.IsNullOrEmpty(format)) 
                    return val.Value.ToString(format, threadCulture);
                else
                    return val.Value.ToString(threadCulture);//use the current thread culture
            }

            return value;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.ToString() == "")
                return null;

            decimal? val = null;
            var threadCulture = Thread.CurrentThread.CurrentCulture;
            if (value is decimal)
                val = (decimal)value;
            else if (decimal.TryParse(value.ToString(), NumberStyles.Currency, threadCulture, out decimal decVal))
                val = decVal;

            // Text that does not parse is handed back as is, so the source receives the string
            // instead of a decimal.
            if (!val.HasValue)
                return value;

            return val.Value;
        }
    }
}
