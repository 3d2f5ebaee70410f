// 替代品：Aspose.Words 的替换实现（仅 CMyWord 调用的成员），用 DocumentFormat.OpenXml 写 Word 文档，用 WPF 写 XPS。
namespace Aspose.Words.Saving
{
    /// <summary>
    /// 保存选项：决定 Document.Save 写出的格式
    /// </summary>
    public abstract class SaveOptions
    {
        /// <summary>
        /// 以指定格式建立选项
        /// </summary>
        protected SaveOptions(SaveFormat saveFormat)
        {
            SaveFormat = saveFormat;
        }

        /// <summary>
        /// 保存格式
        /// </summary>
        public SaveFormat SaveFormat { get; }
    }

    /// <summary>
    /// Word 文档的保存选项（写 WordprocessingML 包，不产生 Word 97 二进制格式）
    /// </summary>
    public class DocSaveOptions : SaveOptions
    {
        /// <summary>
        /// 以指定格式建立选项
        /// </summary>
        public DocSaveOptions(SaveFormat saveFormat) : base(saveFormat)
        {
        }
    }

    /// <summary>
    /// XPS 文档的保存选项
    /// </summary>
    public class XpsSaveOptions : SaveOptions
    {
        /// <summary>
        /// 以指定格式建立选项
        /// </summary>
        public XpsSaveOptions(SaveFormat saveFormat) : base(saveFormat)
        {
        }
    }
}
