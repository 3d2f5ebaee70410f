/*
 * WPF binding converters between text and int, float and DateTime. When text can't be parsed,
 * ConvertBack returns DependencyProperty.UnsetValue, so the binding leaves the source unchanged.
 * The float converter always uses the invariant culture, while the int and date parsing uses the
 * thread's current culture; the culture argument is ignored throughout.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace OBDATEC
{
    /// <summary>
    /// 整数与文本互转
    /// </summary>
    public class Int32ToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? "" : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int result;
            // Empty text, "12a" or an out-of-range value such as "3000000000" makes TryParse fail,
            // and UnsetValue is returned.
            if (int.TryParse(value as string, out result))
            {
                return result;
            }
            return DependencyProperty.UnsetValue;
        }
    }

    /// <summary>
    /// 浮点数与文本互转
    /// </summary>
    public class FloatToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed float; with the invariant culture, 1.5 always shows as
            // "1.5" and never "1,5".
            return value == null ? "" : ((float)value).ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float result;
            if (float.TryParse(value as string, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return DependencyProperty.UnsetValue;
        }
    }

    /// <summary>
    /// 日期文本与日期选择互转
    /// </summary>
    public class TestDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            // Text that can't be parsed, including an empty string, returns null, which leaves the
            // date control empty.
            if (DateTime.TryParse(value as string, out date))
            {
                return date;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The time part is dropped, and the text is always written in the fixed year-month-day
            // form.
            return value == null ? "" : ((DateTime)value).ToString("yyyy-MM-dd");
        }
    }
}
