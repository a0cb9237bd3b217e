/*
 * Turns a bool binding value into the text "Yes" or "No" for display; the conversion is one way,
 * as ConvertBack always gives null.
 */
using System;
using System.Data.Common;
using System.Windows.Controls;
using System.Windows.Data;


namespace LoginPage.Converters
{
    internal class BooleanToSiNoConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed straight to bool, so any non-bool input, null included, throws.
            if((bool)value == false)
            {
                return "No";
            }
            return "Yes";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            return null;
        }
    }
}
