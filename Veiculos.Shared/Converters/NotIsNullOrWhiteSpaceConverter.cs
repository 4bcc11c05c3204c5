using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veiculos.Shared.Converters
{
    /// <summary>
    /// True when the bound text has something to show.
    /// </summary>
    public class NotIsNullOrWhiteSpaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrWhiteSpace(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
