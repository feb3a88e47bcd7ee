using System;
using System.Globalization;
using Xamarin.Forms;

namespace DORVENEX.Common.Converters
{
    /// <summary>
    /// Turns a bool into its negation, both ways; a value that is not a bool counts as false.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
