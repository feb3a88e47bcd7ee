using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace DORVENEX.Common.Converters
{
    /// <summary>
    /// True when any of the bound values is true (a logical or for a MultiBinding).
    /// </summary>
    public class AnyTrueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.Any(v => v is bool b && b);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
