/*
 * Negates a boolean for WPF bindings, both toward the view and back to the source, so a bound flag
 * shows inverted.
 */
using System;
using System.Windows.Data;

namespace renledor
{
    public class BoolValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing requires a bool; a null or non-bool value throws.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
