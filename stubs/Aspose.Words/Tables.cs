// 替代品：Aspose.Words 的替换实现（仅 CMyWord 调用的成员），用 DocumentFormat.OpenXml 写 Word 文档，用 WPF 写 XPS。
using System;
using System.Collections.Generic;

namespace Aspose.Words.Tables
{
    /// <summary>
    /// 表格：行、宽度、对齐与边框。新表格的四周与内部均为 0.5 磅黑色单实线
    /// </summary>
    public class Table : Node
    {
        /// <summary>
        /// 新建属于该文档的空表格
        /// </summary>
        public Table(Document doc)
        {
            foreach (BorderType type in Enum.GetValues<BorderType>())
            {
                Borders[type] = (LineStyle.Single, 0.5, System.Drawing.Color.Black);
            }
        }

        /// <summary>
        /// 表格的行
        /// </summary>
        public NodeCollection<Row> Rows { get; private set; } = new NodeCollection<Row>();

        /// <summary>
        /// 左缩进（磅），左对齐时有效
        /// </summary>
        public double LeftIndent { get; set; }

        /// <summary>
        /// 首选宽度，未设时为自动
        /// </summary>
        public PreferredWidth PreferredWidth { get; set; }

        /// <summary>
        /// 表格样式选项（是否使用条带行、条带列）
        /// </summary>
        public TableStyleOptions StyleOptions { get; set; }

        /// <summary>
        /// 表格在页面中的水平对齐
        /// </summary>
        public TableAlignment Alignment { get; set; }

        /// <summary>
        /// 各位置的边框：线型、线宽（磅）、颜色
        /// </summary>
        internal Dictionary<BorderType, (LineStyle Style, double Width, System.Drawing.Color Color)> Borders { get; private set; } =
            new Dictionary<BorderType, (LineStyle Style, double Width, System.Drawing.Color Color)>();

        /// <summary>
        /// 设置一个位置的边框；单元格没有自己的边框，故 isOverrideCellBorders 无须处理
        /// </summary>
        public void SetBorder(BorderType borderType, LineStyle lineStyle, double lineWidth, System.Drawing.Color color, bool isOverrideCellBorders)
        {
            Borders[borderType] = (lineStyle, lineWidth, color);
        }

        internal override Node Copy()
        {
            Table copy = (Table)MemberwiseClone();
            copy.Rows = Rows.Copy();
            copy.Borders = new Dictionary<BorderType, (LineStyle Style, double Width, System.Drawing.Color Color)>(Borders);
            return copy;
        }
    }

    /// <summary>
    /// 表格行
    /// </summary>
    public class Row : Node
    {
        /// <summary>
        /// 新建属于该文档的空行
        /// </summary>
        public Row(Document doc)
        {
        }

        /// <summary>
        /// 行中的单元格，第 k 个单元格位于第 k 列（合并的单元格仍占位）
        /// </summary>
        public NodeCollection<Cell> Cells { get; private set; } = new NodeCollection<Cell>();

        /// <summary>
        /// 行格式
        /// </summary>
        public RowFormat RowFormat { get; private set; } = new RowFormat();

        internal override Node Copy()
        {
            Row copy = (Row)MemberwiseClone();
            copy.Cells = Cells.Copy();
            copy.RowFormat = RowFormat.Copy();
            return copy;
        }
    }

    /// <summary>
    /// 行格式
    /// </summary>
    public class RowFormat
    {
        /// <summary>
        /// 行高规则
        /// </summary>
        public HeightRule HeightRule { get; set; }

        /// <summary>
        /// 行高（磅），HeightRule 为 AtLeast 时有效
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// 允许跨页断行
        /// </summary>
        public bool AllowBreakAcrossPages { get; set; } = true;

        /// <summary>
        /// 作为标题行在每页重复
        /// </summary>
        public bool HeadingFormat { get; set; }

        internal RowFormat Copy()
        {
            return (RowFormat)MemberwiseClone();
        }
    }

    /// <summary>
    /// 单元格：格式与其中的段落、表格
    /// </summary>
    public class Cell : Node
    {
        /// <summary>
        /// 新建属于该文档的空单元格
        /// </summary>
        public Cell(Document doc)
        {
        }

        /// <summary>
        /// 单元格格式
        /// </summary>
        public CellFormat CellFormat { get; private set; } = new CellFormat();

        /// <summary>
        /// 单元格中依次排列的段落与表格
        /// </summary>
        public NodeCollection<Node> ChildNodes { get; private set; } = new NodeCollection<Node>();

        internal override Node Copy()
        {
            Cell copy = (Cell)MemberwiseClone();
            copy.CellFormat = CellFormat.Copy();
            copy.ChildNodes = ChildNodes.Copy();
            return copy;
        }
    }

    /// <summary>
    /// 单元格格式，长度单位为磅
    /// </summary>
    public class CellFormat
    {
        /// <summary>
        /// 单元格（所在列）宽度
        /// </summary>
        public double Width { get; set; } = 72;

        /// <summary>
        /// 首选宽度，未设时取 Width
        /// </summary>
        public PreferredWidth PreferredWidth { get; set; }

        /// <summary>
        /// 右内边距
        /// </summary>
        public double RightPadding { get; set; } = 5.4;

        /// <summary>
        /// 左内边距
        /// </summary>
        public double LeftPadding { get; set; } = 5.4;

        /// <summary>
        /// 上内边距
        /// </summary>
        public double TopPadding { get; set; }

        /// <summary>
        /// 下内边距
        /// </summary>
        public double BottomPadding { get; set; }

        /// <summary>
        /// 文字方向
        /// </summary>
        public TextOrientation Orientation { get; set; }

        /// <summary>
        /// 垂直对齐
        /// </summary>
        public CellVerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// 文字自动换行
        /// </summary>
        public bool WrapText { get; set; } = true;

        /// <summary>
        /// 文字伸缩以填满单元格宽度
        /// </summary>
        public bool FitText { get; set; }

        /// <summary>
        /// 横向合并：First 开始一组，其后的 Previous 并入左边的单元格
        /// </summary>
        public CellMerge HorizontalMerge { get; set; }

        /// <summary>
        /// 纵向合并：First 开始一组，其下的 Previous 并入上边的单元格
        /// </summary>
        public CellMerge VerticalMerge { get; set; }

        internal CellFormat Copy()
        {
            return (CellFormat)MemberwiseClone();
        }
    }

    /// <summary>
    /// 首选宽度（磅）
    /// </summary>
    public sealed class PreferredWidth
    {
        private PreferredWidth(double points)
        {
            Points = points;
        }

        internal double Points { get; }

        /// <summary>
        /// 以磅为单位的首选宽度
        /// </summary>
        public static PreferredWidth FromPoints(double points)
        {
            return new PreferredWidth(points);
        }
    }

    /// <summary>
    /// 单元格合并方式
    /// </summary>
    public enum CellMerge
    {
        /// <summary>不合并</summary>
        None,
        /// <summary>合并区域的第一个单元格</summary>
        First,
        /// <summary>并入前一个单元格</summary>
        Previous
    }

    /// <summary>
    /// 单元格垂直对齐
    /// </summary>
    public enum CellVerticalAlignment
    {
        /// <summary>顶端</summary>
        Top,
        /// <summary>居中</summary>
        Center
    }

    /// <summary>
    /// 表格样式选项
    /// </summary>
    [Flags]
    public enum TableStyleOptions
    {
        /// <summary>条带行</summary>
        RowBands = 1,
        /// <summary>条带列</summary>
        ColumnBands = 2
    }

    /// <summary>
    /// 表格水平对齐
    /// </summary>
    public enum TableAlignment
    {
        /// <summary>左对齐</summary>
        Left,
        /// <summary>居中</summary>
        Center
    }
}
