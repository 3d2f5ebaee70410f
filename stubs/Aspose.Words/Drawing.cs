// 替代品：Aspose.Words 的替换实现（仅 CMyWord 调用的成员），用 DocumentFormat.OpenXml 写 Word 文档，用 WPF 写 XPS。
using System.IO;

namespace Aspose.Words.Drawing
{
    /// <summary>
    /// 图形：嵌入型图片，尺寸单位为磅
    /// </summary>
    public class Shape : Node
    {
        /// <summary>
        /// 新建属于该文档的图片图形
        /// </summary>
        public Shape(Document doc, ShapeType shapeType)
        {
        }

        /// <summary>
        /// 图片数据
        /// </summary>
        public ImageData ImageData { get; private set; } = new ImageData();

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// 浮动时的水平对齐；嵌入型图片随文字排列，不受其影响
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// 浮动时的垂直对齐；嵌入型图片随文字排列，不受其影响
        /// </summary>
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// 浮动时是否在单元格内定位；嵌入型图片总在单元格内
        /// </summary>
        public bool IsLayoutInCell { get; set; }

        /// <summary>
        /// 浮动时文字环绕的一侧；嵌入型图片不受其影响
        /// </summary>
        public WrapSide WrapSide { get; set; }

        /// <summary>
        /// 环绕方式（只有嵌入型）
        /// </summary>
        public WrapType WrapType { get; set; }

        internal override Node Copy()
        {
            Shape copy = (Shape)MemberwiseClone();
            copy.ImageData = new ImageData { Bytes = ImageData.Bytes };
            return copy;
        }
    }

    /// <summary>
    /// 图片数据（PNG）
    /// </summary>
    public class ImageData
    {
        internal byte[] Bytes { get; set; }

        /// <summary>
        /// 从流中读入整张图片：无论流的当前位置在哪，都从头读到尾
        /// </summary>
        public void SetImage(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(copy);
            Bytes = copy.ToArray();
        }
    }

    /// <summary>
    /// 图形类型
    /// </summary>
    public enum ShapeType
    {
        /// <summary>图片</summary>
        Image
    }

    /// <summary>
    /// 图形水平对齐
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>居中</summary>
        Center
    }

    /// <summary>
    /// 图形垂直对齐
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>居中</summary>
        Center
    }

    /// <summary>
    /// 文字环绕的一侧
    /// </summary>
    public enum WrapSide
    {
        /// <summary>两侧</summary>
        Both
    }

    /// <summary>
    /// 环绕方式
    /// </summary>
    public enum WrapType
    {
        /// <summary>嵌入型：图片如同一个字符排在段落中</summary>
        Inline
    }
}
