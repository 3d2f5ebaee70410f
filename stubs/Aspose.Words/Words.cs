// 替代品：Aspose.Words 的替换实现（仅 CMyWord 调用的成员），用 DocumentFormat.OpenXml 写 Word 文档，用 WPF 写 XPS。
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    /// <summary>
    /// 文档模型中的节点（节、段落、文字块、表格、行、单元格、图片）
    /// </summary>
    public abstract class Node
    {
        /// <summary>
        /// 深拷贝本节点及其全部子节点
        /// </summary>
        internal abstract Node Copy();
    }

    /// <summary>
    /// 有序的子节点集合
    /// </summary>
    public class NodeCollection<T> : IEnumerable<T> where T : Node
    {
        private readonly List<T> _items = new List<T>();

        /// <summary>
        /// 在末尾加入节点
        /// </summary>
        public void Add(T node)
        {
            _items.Add(node);
        }

        /// <summary>
        /// 删除指定位置的节点
        /// </summary>
        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        /// <summary>
        /// 逐个取节点
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// 深拷贝集合中的每个节点
        /// </summary>
        internal NodeCollection<T> Copy()
        {
            NodeCollection<T> copy = new NodeCollection<T>();
            foreach (T node in _items)
            {
                copy._items.Add((T)node.Copy());
            }
            return copy;
        }
    }

    /// <summary>
    /// Word 文档：若干节与样式表
    /// </summary>
    public class Document
    {
        /// <summary>
        /// 新建空白文档：一节（正文只有一个空段落），样式表含“Normal”与“Plain Text”
        /// </summary>
        public Document()
        {
            Section section = new Section();
            section.Body.Paragraphs.Add(new Paragraph(this));
            Sections.Add(section);
            Styles.Add(StyleType.Paragraph, "Normal");
            Styles.Add(StyleType.Paragraph, "Plain Text");
        }

        /// <summary>
        /// 文档的各节，每节从新页开始
        /// </summary>
        public NodeCollection<Section> Sections { get; } = new NodeCollection<Section>();

        /// <summary>
        /// 文档的样式表
        /// </summary>
        public StyleCollection Styles { get; } = new StyleCollection();

        /// <summary>
        /// 按保存选项的格式把文档写入文件（已有文件被覆盖）
        /// </summary>
        public void Save(string fileName, SaveOptions saveOptions)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            {
                Save(stream, saveOptions);
            }
        }

        /// <summary>
        /// 按保存选项的格式把文档写入流：Xps 写 XPS 包，Doc 写 WordprocessingML 包
        /// </summary>
        public void Save(Stream stream, SaveOptions saveOptions)
        {
            if (saveOptions.SaveFormat == SaveFormat.Xps)
            {
                XpsWriter.Write(this, stream);
            }
            else
            {
                DocxWriter.Write(this, stream);
            }
        }
    }

    /// <summary>
    /// 文档构建器：光标停在文档第一节的第一个段落
    /// </summary>
    public class DocumentBuilder
    {
        private readonly Paragraph _paragraph;

        /// <summary>
        /// 在文档开头建立构建器
        /// </summary>
        public DocumentBuilder(Document doc)
        {
            CurrentSection = doc.Sections.First();
            _paragraph = (Paragraph)CurrentSection.Body.Paragraphs.First();
        }

        /// <summary>
        /// 光标所在的节
        /// </summary>
        public Section CurrentSection { get; }

        /// <summary>
        /// 光标所在节的页面设置
        /// </summary>
        public PageSetup PageSetup
        {
            get { return CurrentSection.PageSetup; }
        }

        /// <summary>
        /// 光标所在段落的段落格式
        /// </summary>
        public ParagraphFormat ParagraphFormat
        {
            get { return _paragraph.ParagraphFormat; }
        }
    }

    /// <summary>
    /// 节：页面设置与正文
    /// </summary>
    public class Section : Node
    {
        /// <summary>
        /// 页面设置
        /// </summary>
        public PageSetup PageSetup { get; private set; } = new PageSetup();

        /// <summary>
        /// 正文
        /// </summary>
        public Body Body { get; private set; } = new Body();

        /// <summary>
        /// 深拷贝本节（页面设置与正文的全部内容）
        /// </summary>
        public Section Clone()
        {
            return (Section)Copy();
        }

        internal override Node Copy()
        {
            Section copy = (Section)MemberwiseClone();
            copy.PageSetup = PageSetup.Copy();
            copy.Body = new Body { Paragraphs = Body.Paragraphs.Copy() };
            return copy;
        }
    }

    /// <summary>
    /// 节的正文：段落与表格
    /// </summary>
    public class Body
    {
        /// <summary>
        /// 正文中依次排列的段落与表格
        /// </summary>
        public NodeCollection<Node> Paragraphs { get; internal set; } = new NodeCollection<Node>();
    }

    /// <summary>
    /// 页面设置，长度单位为磅
    /// </summary>
    public class PageSetup
    {
        /// <summary>
        /// 纸张大小（只有 A4：210 × 297 毫米）
        /// </summary>
        public PaperSize PaperSize { get; set; } = PaperSize.A4;

        /// <summary>
        /// 上边距
        /// </summary>
        public double TopMargin { get; set; } = 72;

        /// <summary>
        /// 左边距
        /// </summary>
        public double LeftMargin { get; set; } = 72;

        /// <summary>
        /// 下边距
        /// </summary>
        public double BottomMargin { get; set; } = 72;

        /// <summary>
        /// 右边距
        /// </summary>
        public double RightMargin { get; set; } = 72;

        /// <summary>
        /// 页眉距页面上沿的距离
        /// </summary>
        public double HeaderDistance { get; set; } = 36;

        /// <summary>
        /// 页脚距页面下沿的距离
        /// </summary>
        public double FooterDistance { get; set; } = 36;

        /// <summary>
        /// 行号起始值；文档未开启行号，写出时不产生行号
        /// </summary>
        public int LineStartingNumber { get; set; }

        internal PageSetup Copy()
        {
            return (PageSetup)MemberwiseClone();
        }
    }

    /// <summary>
    /// 段落：格式与依次排列的文字块、图片
    /// </summary>
    public class Paragraph : Node
    {
        /// <summary>
        /// 新建属于该文档的空段落
        /// </summary>
        public Paragraph(Document doc)
        {
        }

        /// <summary>
        /// 段落格式
        /// </summary>
        public ParagraphFormat ParagraphFormat { get; private set; } = new ParagraphFormat();

        /// <summary>
        /// 段落中的文字块（Run）与图片（Shape）
        /// </summary>
        public NodeCollection<Node> Runs { get; private set; } = new NodeCollection<Node>();

        internal override Node Copy()
        {
            Paragraph copy = (Paragraph)MemberwiseClone();
            copy.ParagraphFormat = ParagraphFormat.Copy();
            copy.Runs = Runs.Copy();
            return copy;
        }
    }

    /// <summary>
    /// 段落格式
    /// </summary>
    public class ParagraphFormat
    {
        /// <summary>
        /// 水平对齐
        /// </summary>
        public ParagraphAlignment Alignment { get; set; }

        /// <summary>
        /// 按内置样式标识指定段落样式（即设 StyleName 为该样式名）
        /// </summary>
        public StyleIdentifier StyleIdentifier
        {
            set { StyleName = value == StyleIdentifier.PlainText ? "Plain Text" : "Normal"; }
        }

        /// <summary>
        /// 段落样式名
        /// </summary>
        public string StyleName { get; set; } = "Normal";

        /// <summary>
        /// 大纲级别
        /// </summary>
        public OutlineLevel OutlineLevel { get; set; }

        /// <summary>
        /// 行距规则
        /// </summary>
        public LineSpacingRule LineSpacingRule { get; set; }

        /// <summary>
        /// 行距：Multiple 时 12 为单倍行距，AtLeast 时为最小行高（磅）
        /// </summary>
        public double LineSpacing { get; set; } = 12;

        /// <summary>
        /// 中文与西文之间自动加空
        /// </summary>
        public bool AddSpaceBetweenFarEastAndAlpha { get; set; } = true;

        /// <summary>
        /// 中文与数字之间自动加空
        /// </summary>
        public bool AddSpaceBetweenFarEastAndDigit { get; set; } = true;

        internal ParagraphFormat Copy()
        {
            return (ParagraphFormat)MemberwiseClone();
        }
    }

    /// <summary>
    /// 同一字体格式的一段文字
    /// </summary>
    public class Run : Node
    {
        /// <summary>
        /// 新建属于该文档的空文字块
        /// </summary>
        public Run(Document doc)
        {
        }

        /// <summary>
        /// 字体格式
        /// </summary>
        public Font Font { get; private set; } = new Font();

        /// <summary>
        /// 文字
        /// </summary>
        public string Text { get; set; } = string.Empty;

        internal override Node Copy()
        {
            Run copy = (Run)MemberwiseClone();
            copy.Font = Font.Copy();
            return copy;
        }
    }

    /// <summary>
    /// 字体格式
    /// </summary>
    public class Font
    {
        /// <summary>
        /// 字体名
        /// </summary>
        public string Name { get; set; } = "Times New Roman";

        /// <summary>
        /// 字号（磅）
        /// </summary>
        public double Size { get; set; } = 10;

        /// <summary>
        /// 加粗
        /// </summary>
        public bool Bold { get; set; }

        /// <summary>
        /// 斜体
        /// </summary>
        public bool Italic { get; set; }

        internal Font Copy()
        {
            return (Font)MemberwiseClone();
        }
    }

    /// <summary>
    /// 样式：名称、段落格式与字体
    /// </summary>
    public class Style
    {
        internal Style(StyleType type, string name)
        {
            Type = type;
            Name = name;
        }

        internal StyleType Type { get; }

        /// <summary>
        /// 样式名
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 样式的段落格式
        /// </summary>
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();

        /// <summary>
        /// 样式的字体
        /// </summary>
        public Font Font { get; } = new Font();
    }

    /// <summary>
    /// 文档的样式表
    /// </summary>
    public class StyleCollection : IEnumerable<Style>
    {
        private readonly List<Style> _styles = new List<Style>();

        /// <summary>
        /// 样式个数
        /// </summary>
        public int Count
        {
            get { return _styles.Count; }
        }

        /// <summary>
        /// 新建指定类型与名称的样式并加入样式表
        /// </summary>
        public Style Add(StyleType type, string name)
        {
            Style style = new Style(type, name);
            _styles.Add(style);
            return style;
        }

        /// <summary>
        /// 逐个取样式
        /// </summary>
        public IEnumerator<Style> GetEnumerator()
        {
            return _styles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// 保存格式
    /// </summary>
    public enum SaveFormat
    {
        /// <summary>Word 文档（写成 WordprocessingML 包）</summary>
        Doc,
        /// <summary>XPS 固定版式文档</summary>
        Xps
    }

    /// <summary>
    /// 段落水平对齐
    /// </summary>
    public enum ParagraphAlignment
    {
        /// <summary>左对齐</summary>
        Left,
        /// <summary>居中</summary>
        Center,
        /// <summary>两端对齐</summary>
        Justify
    }

    /// <summary>
    /// 内置段落样式标识
    /// </summary>
    public enum StyleIdentifier
    {
        /// <summary>正文（Normal）</summary>
        Normal,
        /// <summary>纯文本（Plain Text）</summary>
        PlainText
    }

    /// <summary>
    /// 行距规则
    /// </summary>
    public enum LineSpacingRule
    {
        /// <summary>多倍行距（12 磅为单倍）</summary>
        Multiple,
        /// <summary>最小值</summary>
        AtLeast
    }

    /// <summary>
    /// 表格行高规则
    /// </summary>
    public enum HeightRule
    {
        /// <summary>随内容自动</summary>
        Auto,
        /// <summary>最小值</summary>
        AtLeast
    }

    /// <summary>
    /// 样式类型
    /// </summary>
    public enum StyleType
    {
        /// <summary>段落样式</summary>
        Paragraph,
        /// <summary>表格样式</summary>
        Table
    }

    /// <summary>
    /// 段落大纲级别
    /// </summary>
    public enum OutlineLevel
    {
        /// <summary>正文文本</summary>
        BodyText
    }

    /// <summary>
    /// 纸张大小
    /// </summary>
    public enum PaperSize
    {
        /// <summary>A4（210 × 297 毫米）</summary>
        A4
    }

    /// <summary>
    /// 单元格文字方向
    /// </summary>
    public enum TextOrientation
    {
        /// <summary>水平</summary>
        Horizontal
    }

    /// <summary>
    /// 表格边框位置
    /// </summary>
    public enum BorderType
    {
        /// <summary>上边框</summary>
        Top,
        /// <summary>右边框</summary>
        Right,
        /// <summary>下边框</summary>
        Bottom,
        /// <summary>左边框</summary>
        Left,
        /// <summary>内部横线</summary>
        Horizontal,
        /// <summary>内部竖线</summary>
        Vertical
    }

    /// <summary>
    /// 边框线型
    /// </summary>
    public enum LineStyle
    {
        /// <summary>无线</summary>
        None,
        /// <summary>单实线</summary>
        Single
    }
}
