using System;

namespace OBDATEC
{
    /// <summary>
    /// 产品类型：裂缝深度（*.IETL）或表观波速（*.IETS）
    /// </summary>
    public enum SoftType
    {
        Crack,
        Speed
    }

    /// <summary>
    /// 当前文件的数据类型：裂缝、单通道、双通道
    /// </summary>
    public enum InfoType
    {
        Crack,
        Single,
        Double
    }

    /// <summary>
    /// 当前窗口状态：主分析窗口或报告导出
    /// </summary>
    public enum EWindowDefine
    {
        Main,
        Export
    }

    /// <summary>
    /// 显示视图：主视图（文件视图）或分析视图
    /// </summary>
    public enum ViewType
    {
        MainView,
        AnalyseView
    }

    /// <summary>
    /// 波形填充方式
    /// </summary>
    public enum FillMode
    {
        Nofill,
        Forwardfill,
        Backfill,
        TwoWayfill
    }

    /// <summary>
    /// 双通道波形控件类型：全部波形或分析波形
    /// </summary>
    public enum DoubleWaveType
    {
        Total,
        Analyse
    }

    /// <summary>
    /// 裂缝波形控件类型：全部波形或分析波形
    /// </summary>
    public enum CrackWaveType
    {
        General,
        Analyse
    }

    /// <summary>
    /// 单通道波形控件类型
    /// </summary>
    public enum SingleWaveType
    {
        Analyse
    }

    /// <summary>
    /// 分析波形类型
    /// </summary>
    public enum AnalyseWaveType
    {
    }

    /// <summary>
    /// 文件树排序方式：按工程名、按文件名、按测试日期
    /// </summary>
    public enum FileSortType
    {
        BaseProName,
        BaseFileName,
        BaseTeseDate
    }

    /// <summary>
    /// 依赖属性改变时的处理选项
    /// </summary>
    [Flags]
    public enum SampleMetadataOptions
    {
        SampleOption = 1
    }

    /// <summary>
    /// 控件所在的显示界面
    /// </summary>
    public enum DisplayView
    {
        Main
    }

    /// <summary>
    /// 标尺小格的格式
    /// </summary>
    public enum SmallCellFormat
    {
        format1
    }
}
