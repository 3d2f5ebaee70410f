/*
 * Plain settings holder for wave movement, value expansion, age selection, and the colors and line
 * types of two waves and a mid line. It uses System.Drawing colors, not the WPF colors used by
 * DisplaySet.
 */
using System.Drawing;

namespace OBDATEC
{
    public class SystemSet
    {
        /// <summary>
        /// 移动点数
        /// </summary>
        public int MovePoints { get; set; } = 10;

        /// <summary>
        /// 移动步数
        /// </summary>
        public int MoveProportion { get; set; } = 10;

        /// <summary>
        /// 扩展比例
        /// </summary>
        public int ValueExpend { get; set; } = 8;

        /// <summary>
        /// 龄期选择
        /// </summary>
        public int Age { get; set; } = 14;


        /// <summary>
        /// 波形颜色和线性
        /// </summary>
        public Color WaveColorOne { get; set; } = Color.Blue;
        /// <summary>
        /// The line type integers have no initializer, so they start at 0.
        /// </summary>
        public int LineTypeOne { get; set; }


        /// <summary>
        /// 波形颜色和线型
        /// </summary>
        public Color WaveColorTwo { get; set; } = Color.Red;
        public int LineTypeTwo { get; set; }



        /// <summary>
        /// 中线颜色和线型
        /// </summary>
        public Color MidLineColor { get; set; } = Color.Black;
        public int MidLineType { get; set; }

        /// <summary>
        /// Copies all ten properties one by one. Every property is an int or a System.Drawing.Color
        /// struct, so the copy shares nothing with the source.
        /// </summary>
        public void Copy(SystemSet other)
        {
            MovePoints = other.MovePoints;
            MoveProportion = other.MoveProportion;
            ValueExpend = other.ValueExpend;
            Age = other.Age;
            WaveColorOne = other.WaveColorOne;
            LineTypeOne = other.LineTypeOne;
            WaveColorTwo = other.WaveColorTwo;
            LineTypeTwo = other.LineTypeTwo;
            MidLineColor = other.MidLineColor;
            MidLineType = other.MidLineType;
        }

    }

}
