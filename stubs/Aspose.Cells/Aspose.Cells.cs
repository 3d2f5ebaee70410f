// 替代品：Aspose.Cells 的替换实现（仅 CMyExcel 调用的成员），经 ClosedXML 写 .xlsx。
using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;
using ClosedXML.Graphics;

namespace Aspose.Cells
{
    /// <summary>
    /// 保存格式（只支持 .xlsx）。
    /// </summary>
    public enum SaveFormat
    {
        Xlsx
    }

    /// <summary>
    /// 水平对齐方式；General 为新样式的默认值。
    /// </summary>
    public enum TextAlignmentType
    {
        General,
        Left,
        Center
    }

    /// <summary>
    /// 样式里的字体：名称与字号（磅）。
    /// </summary>
    public class Font
    {
        /// <summary>
        /// 字体名称。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 字号（磅）。
        /// </summary>
        public int Size { get; set; }
    }

    /// <summary>
    /// 单元格样式：只记下对齐与字体（调用方没有把它用到单元格上）。
    /// </summary>
    public class Style
    {
        /// <summary>
        /// 水平对齐方式。
        /// </summary>
        public TextAlignmentType HorizontalAlignment { get; set; }

        /// <summary>
        /// 字体。
        /// </summary>
        public Font Font { get; } = new Font();
    }

    /// <summary>
    /// 工作簿：新建时带一张工作表 "Sheet1"。
    /// </summary>
    public class Workbook
    {
        private readonly XLWorkbook _book = new XLWorkbook(new LoadOptions { GraphicEngine = new WideGlyphEngine() });

        /// <summary>
        /// 新建工作簿，含一张空工作表。
        /// </summary>
        public Workbook()
        {
            Worksheets = new WorksheetCollection(_book);
            Worksheets.Add();
        }

        /// <summary>
        /// 工作表集合。
        /// </summary>
        public WorksheetCollection Worksheets { get; }

        /// <summary>
        /// 新建一个样式，字体取工作簿的默认字体。
        /// </summary>
        public Style CreateStyle()
        {
            Style style = new Style();
            style.Font.Name = _book.Style.Font.FontName;
            style.Font.Size = (int)_book.Style.Font.FontSize;
            return style;
        }

        /// <summary>
        /// 按 .xlsx 格式保存到文件（已有则覆盖），不看文件扩展名。
        /// </summary>
        public void Save(string fileName, SaveFormat saveFormat)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            {
                _book.SaveAs(stream);
            }
        }
    }

    /// <summary>
    /// 工作表集合，下标从 0 开始。
    /// </summary>
    public class WorksheetCollection
    {
        private readonly XLWorkbook _book;
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        internal WorksheetCollection(XLWorkbook book)
        {
            _book = book;
        }

        /// <summary>
        /// 第 index 张工作表（从 0 开始）。
        /// </summary>
        public Worksheet this[int index]
        {
            get { return _sheets[index]; }
        }

        /// <summary>
        /// 在末尾加一张空工作表（名为 "SheetN"），返回它的下标。
        /// </summary>
        public int Add()
        {
            _sheets.Add(new Worksheet(_book.Worksheets.Add()));
            return _sheets.Count - 1;
        }
    }

    /// <summary>
    /// 工作表。
    /// </summary>
    public class Worksheet
    {
        private readonly IXLWorksheet _sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            _sheet = sheet;
            Cells = new Cells(sheet);
        }

        /// <summary>
        /// 单元格集合。
        /// </summary>
        public Cells Cells { get; }

        /// <summary>
        /// 工作表名称（Excel 的规则：不超过 31 个字符，不含 []:*?/\）。
        /// </summary>
        public string Name
        {
            get { return _sheet.Name; }
            set { _sheet.Name = value; }
        }

        /// <summary>
        /// 按第 column 列（从 0 开始）各单元格的内容自动调整列宽。
        /// </summary>
        public void AutoFitColumn(int column)
        {
            _sheet.Column(column + 1).AdjustToContents();
        }
    }

    /// <summary>
    /// 工作表的单元格与列宽，行列下标从 0 开始。
    /// </summary>
    public class Cells
    {
        private readonly IXLWorksheet _sheet;

        internal Cells(IXLWorksheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>
        /// 第 row 行、第 column 列的单元格（从 0 开始）。
        /// </summary>
        public Cell this[int row, int column]
        {
            get { return new Cell(_sheet.Cell(row + 1, column + 1)); }
        }

        /// <summary>
        /// 设第 column 列（从 0 开始）的列宽，单位为 Excel 字符宽。
        /// </summary>
        public void SetColumnWidth(int column, double width)
        {
            _sheet.Column(column + 1).Width = width;
        }

        /// <summary>
        /// 第 column 列（从 0 开始）的列宽，单位为 Excel 字符宽。
        /// </summary>
        public double GetColumnWidth(int column)
        {
            return _sheet.Column(column + 1).Width;
        }
    }

    /// <summary>
    /// 单元格：写入的值保持原类型（文本或数字）。
    /// </summary>
    public class Cell
    {
        private readonly IXLCell _cell;

        internal Cell(IXLCell cell)
        {
            _cell = cell;
        }

        /// <summary>
        /// 写入文本（原样保存，不转成数字）；null 清空单元格。
        /// </summary>
        public void PutValue(string value)
        {
            _cell.Value = value == null ? Blank.Value : value;
        }

        /// <summary>
        /// 写入整数。
        /// </summary>
        public void PutValue(int value)
        {
            _cell.Value = value;
        }

        /// <summary>
        /// 写入实数。
        /// </summary>
        public void PutValue(double value)
        {
            _cell.Value = value;
        }
    }

    /// <summary>
    /// 自动列宽用的字形度量：照 ClosedXML 默认引擎，只把中日韩等全角字符量成一个字身宽
    /// （默认引擎在缺字的字体里把它们量得和数字一样窄，列宽会只有一半）。
    /// </summary>
    internal sealed class WideGlyphEngine : IXLGraphicEngine
    {
        private readonly IXLGraphicEngine _inner = DefaultGraphicEngine.Instance.Value;

        /// <inheritdoc />
        public XLPictureInfo GetPictureInfo(Stream imageStream, ClosedXML.Excel.Drawings.XLPictureFormat expectedFormat)
        {
            return _inner.GetPictureInfo(imageStream, expectedFormat);
        }

        /// <inheritdoc />
        public double GetTextHeight(IXLFontBase font, double dpiY)
        {
            return _inner.GetTextHeight(font, dpiY);
        }

        /// <inheritdoc />
        public double GetTextWidth(string text, IXLFontBase font, double dpiX)
        {
            return _inner.GetTextWidth(text, font, dpiX);
        }

        /// <inheritdoc />
        public double GetMaxDigitWidth(IXLFontBase font, double dpiX)
        {
            return _inner.GetMaxDigitWidth(font, dpiX);
        }

        /// <inheritdoc />
        public double GetDescent(IXLFontBase font, double dpiY)
        {
            return _inner.GetDescent(font, dpiY);
        }

        /// <summary>
        /// 全角字符的前进宽度取字身宽，其余照默认引擎。
        /// </summary>
        public GlyphBox GetGlyphBox(ReadOnlySpan<int> graphemeCluster, IXLFontBase font, Dpi dpi)
        {
            GlyphBox box = _inner.GetGlyphBox(graphemeCluster, font, dpi);
            if (graphemeCluster.Length > 0 && IsWide(graphemeCluster[0]))
            {
                return new GlyphBox(box.EmSize, box.EmSize, box.Descent);
            }
            return box;
        }

        /// <summary>
        /// 是否为东亚全角字符（汉字、假名、谚文、全角标点与字母）。
        /// </summary>
        private static bool IsWide(int c)
        {
            return (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF && c != 0x303F)
                || (c >= 0xAC00 && c <= 0xD7A3) || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F)
                || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6) || (c >= 0x20000 && c <= 0x3FFFD);
        }
    }
}
