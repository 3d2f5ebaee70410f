/*
 * Small shared types: a float complex pair for FFT work, a curve label item, status-bar state that
 * defaults to a ready prompt with hidden progress, and an interface that fills a flow document
 * from data.
 */
using System.Windows;
using System.Windows.Documents;

namespace OBDATEC
{
    /// <summary>
    /// 复数（FFT 运算用）
    /// </summary>
    public struct compx
    {
        public float real;
        public float imag;
    }

    /// <summary>
    /// 曲线样式项
    /// </summary>
    public class CurveStyleItem
    {
        public string sLabelContent { get; set; }
    }

    /// <summary>
    /// 状态栏信息：提示文字与进度
    /// </summary>
    public class StatusBarInfo
    {
        public string PromptLabel { get; set; } = "就绪";

        public Visibility VisibleProgress { get; set; } = Visibility.Hidden;

        public int ValueProgress { get; set; }
    }

    /// <summary>
    /// 打印文档的数据填充
    /// </summary>
    public interface IDocumentRenderer
    {
        void Render(FlowDocument doc, object data);
    }
}
