using System;
using System.Globalization;
using System.Windows.Data;

namespace WPF
{
    /// <summary>
    /// Base of the converters that only convert towards the view; converting back is not supported.
    /// Invert is for converters that give a bool, to turn their answer round.
    /// </summary>
    public abstract class OneWayValueConverter : IValueConverter
    {
        public bool Invert { get; set; }

        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Base of the multi-value converters that only convert towards the view.
    /// </summary>
    public abstract class OneWayMultiValueConverter : IMultiValueConverter
    {
        public abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Base of the converters that convert both ways.
    /// </summary>
    public abstract class BasicValueConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
