/*
 * Static helpers used across the program: a font-size search that fits text into a rectangle, a
 * byte fill over any array, Roman numeral conversion, and date and number formatting.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace OBDATEC
{
    /// <summary>
    /// 公共函数
    /// </summary>
    public static class ShareElement
    {
        /// <summary>
        /// 求使文字恰好放入矩形的最大字号
        /// </summary>
        public static float GetSuitableFontSize(Graphics g, string fontFamily, string text, Rectangle rect)
        {
            // Converts the rectangle height from pixels to points (pixels × 72 / dpi) as the
            // largest size to try. For example, 24 pixels at 96 dpi gives 18 pt; the value is
            // never below 1.
            float start = Math.Max(1f, rect.Height * 72f / g.DpiY);
            //字号从 start 起每次减 0.5，二分查找第一个放得下的字号（字号越小越容易放下）
            int low = 0;
            // Number of 0.5 pt steps from start down to 1 pt. At 18 pt this is 34, so the
            // candidates run 18, 17.5, … down to 1.
            int high = (int)Math.Ceiling((start - 1f) / 0.5f);
            while (low < high)
            {
                int mid = (low + high) / 2;
                // Smaller sizes fit more easily, so the fit result is monotonic in mid and the
                // search narrows to the first fitting step. If no size fits, low ends at high and
                // the result is clamped to 1 pt.
                if (IsTextFit(g, fontFamily, text, rect, start - 0.5f * mid))
                {
                    high = mid;
                }
                else
                {
                    low = mid + 1;
                }
            }
            return Math.Max(1f, start - 0.5f * low);
        }

        private static bool IsTextFit(Graphics g, string fontFamily, string text, Rectangle rect, float size)
        {
            using (Font font = new Font(fontFamily, size))
            {
                SizeF textSize = g.MeasureString(text, font);
                return textSize.Width <= rect.Width && textSize.Height <= rect.Height;
            }
        }

        /// <summary>
        /// 按字节填充数组（同 C 语言 memset）
        /// </summary>
        public static void memset(Array dst, int value, int byteCount)
        {
            // Clamps the count to the array's byte size, so a large byteCount fills the whole
            // array and stops there. Only the low byte of value is written.
            int count = Math.Min(byteCount, Buffer.ByteLength(dst));
            for (int i = 0; i < count; i++)
            {
                Buffer.SetByte(dst, i, (byte)value);
            }
        }

        /// <summary>
        /// 十进制转罗马数字
        /// </summary>
        public static string DecToRoman(int value)
        {
            int[] nums = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] romans = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            string str = "";
            for (int i = 0; i < nums.Length; i++)
            {
                // Greedy subtraction from the largest value down; for example, 1994 becomes M, CM,
                // XC, IV. Zero or negative input gives an empty string.
                while (value >= nums[i])
                {
                    str += romans[i];
                    value -= nums[i];
                }
            }
            return str;
        }

        /// <summary>
        /// 日期转字符串：0 日期，1 时间，2 日期和时间
        /// </summary>
        public static string DateTimeToStr(DateTime time, int format)
        {
            switch (format)
            {
                case 0:
                    return time.ToString("yyyy-MM-dd");
                case 1:
                    return time.ToString("HH:mm:ss");
                default:
                    return time.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        /// <summary>
        /// 显示数值所需的小数位数
        /// </summary>
        public static int GetDecimalNum(double value)
        {
            int num = 0;
            double v = Math.Abs(value);
            // Multiplies by 10 until the value is within 1e-6 of an integer, capped at 6 digits.
            // For example, 2.25 → 22.5 → 225 gives 2.
            while (num < 6 && Math.Abs(v - Math.Round(v)) > 1e-6)
            {
                v *= 10;
                num++;
            }
            return num;
        }

        /// <summary>
        /// 按小数位数格式化
        /// </summary>
        public static string ToString(double value, int decimals)
        {
            return value.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }
    }
}
