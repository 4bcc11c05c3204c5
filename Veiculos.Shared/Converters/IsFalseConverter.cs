/*
 * Inverts a bound bool in both directions of the binding.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Veiculos.Shared.Converters
{
    /// <summary>
    /// Negates a bool, both ways.
    /// </summary>
    public class IsFalseConverter : IValueConverter
    {
        /// <summary>
        /// Unboxing throws when the value is null or not a bool.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;
    }
}
