/*
 * Converts a boolean binding value to its opposite on the way from the source to the target.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MyMedicineApp.Converters
{
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or is not a bool.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
