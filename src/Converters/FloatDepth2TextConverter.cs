/*
 * Formats a float to two decimals for WPF bindings and parses edited text back to a float.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace OBDATEC
{
    public class FloatDepth2TextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((float)value).ToString("0.00");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float depth;
            // Non-string or unparsable input returns 0f; parsing uses the current culture, not the
            // culture argument.
            if (float.TryParse(value as String, out depth))
            {
                return depth;
            }
            return 0f;
        }
    }
}
