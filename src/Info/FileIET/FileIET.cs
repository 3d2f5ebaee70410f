// 仪器数据文件（*.IETL 裂缝深度，*.IETS 表观波速）的字节布局
// 整数 int32、浮点 float32 均为小端；文本为 GB2312，定长，不足补 '\0'；bool 为 1 字节（0 否，非 0 是）。
// 每个数据段以 4 字节 ASCII 标志开头（CAppFile 中的 proMark 等常量），段内偏移从标志算起。
//
// | 位置                  | 长度   | 内容                                                             | 读取类
// |-----------------------|--------|------------------------------------------------------------------|------------------
// | 0                     | 40     | 文件头文本 "IXREMEX-IET-x.y.z-yyyyMMdd"，补 '\0'                  | FileHeader
// | 12                    | (1)    | 文件头中第一位版本号：'2' 仪器生成，'5' 已在 PC 上分析             | FileHeader
// | 40                    | 20     | 5 个 int32：ProInfoPos, SampleParaPos, ChannelParaPos,           | ParaPos
// |                       |        | SampleDataPos, AnalyseResultPos（各段在文件中的起始位置）            |
// | ProInfoPos            | 968    | 工程信息 "GCXX"                                                   | ProjectInfo
// |   +4                  | 100    | StrProName 工程名称                                               |
// |   +104                | 100    | StructureNo 构件编号                                              |
// |   +204                | 100    | CheckRangeNo 测区编号                                             |
// |   +304                | 100    | CrackNo 裂缝编号                                                  |
// |   +404                | 100    | SpeedNo 波速编号                                                  |
// |   +504                | 100    | Builder 施工单位                                                  |
// |   +604                | 100    | CheckCompany 检测单位                                             |
// |   +704                | 100    | Checker 检测人员                                                  |
// |   +804                | 20     | CheckDay 检测日期 "yyyy-MM-dd"                                    |
// |   +824                | 20     | CheckTime 检测时间 "HH:mm:ss"                                     |
// |   +844                | 20     | BuildDay 施工日期 "yyyy-MM-dd"                                    |
// |   +864                | 100    | Note 备注                                                         |
// |   +964                | 4      | PoissonRatio 泊松比 float32                                              |
// | SampleParaPos         | 64     | 采样参数 "SYCS"，其后全为 int32，Interval、Section 为 float32       | SamplePara
// |   +4                  | 4      | TestType 测试类型：4 裂缝深度，5 表观波速                         |
// |   +8                  | 4      | SampleModel 采样模式：0 单通道，1 双通道                          |
// |   +12                 | 4      | SensorNo 单通道所用传感器：1 A 通道，2 B 通道                     |
// |   +16                 | 4      | SampleLen 采样长度（点数，2 的整数次幂）                          |
// |   +20                 | 4      | Interval 采样间隔 μs（float32）                                    |
// |   +24                 | 4      | Section 截面系数（float32）                                       |
// |   +28                 | 4      | Speed 波速 m/s                                                    |
// |   +32                 | 4      | Sensor1Dis 传感器 1 距离 L1 mm                                    |
// |   +36                 | 4      | Sensor2Dis 传感器 2 距离 L2 mm                                    |
// |   +40                 | 4      | HammerDis 锤击点距离 L3 mm                                        |
// |   +44                 | 4      | DeltaDistance 双通道距离差 ΔL mm                                         |
// |   +48                 | 4      | Thickness 测试厚度 mm                                             |
// |   +52                 | 4      | ConcreteGrade 混凝土强度等级（序号）                                  |
// |   +56                 | 4      | HighPass 高通截止频率 Hz                                          |
// |   +60                 | 4      | LowPass 低通截止频率 Hz                                           |
// | ChannelParaPos        | 8      | 通道参数 "TDCS"                                                   | ChanPara
// |   +4                  | 4      | Channels 每次锤击的通道数：单通道 1，裂缝与双通道 2               |
// | SampleDataPos         | 8+H*C*(8+4*N) | 采样数据 "SYSJ"（H 锤击数，C 通道数，N 采样长度）          | SampleData
// |   +4                  | 4      | Hammers 锤击次数 H                                                |
// |   +8                  |        | H*C 条通道记录，按锤击先后、同一锤击内 A 在 B 前：                 | ChannelData
// |     记录 +0           | 8      | HammerStr 通道字母 + "0000" + 锤击序号（从 0 起），如 "A00000"     |
// |     记录 +8           | 4*N    | Data 波形，N 个 float32                                           |
// | AnalyseResultPos        | 173    | 裂缝深度分析（TestType 4）"SYLF"                                  | CrackAnalysis
// |   +4                  | 1      | BIsAnalyse 是否已在仪器上分析                                     |
// |   +5                  | 4*13   | I32HammerNo（选中锤击，从 1 起）, I32L1, I32L2, I32L3,            |
// |                       |        | I32IndexOne, I32IndexTwo, FA1Extend, FA2Extend, I32HighPass,      |
// |                       |        | I32LowPass, FTimeExpendP, I32SurSpeed, I32CrackDepth（mm）        |
// |   +57                 | 116    | 保留                                                              |
// | AnalyseResultPos        | 157    | 单通道分析（TestType 5，SampleModel 0）"SYSS"                     | SingleChannelAnalysis
// |   +4                  | 1      | BIsAnalyse 是否已在仪器上分析                                       |
// |   +5                  | 4*6    | I32HammerNo, I32HighPass, I32LowPass, I32SpectrumIndex（频谱峰值   |
// |                       |        | 下标）, I32Thickness（mm）, I32SurSpeed（m/s）                    |
// |   +29                 | 128    | 保留                                                              |
// | AnalyseResultPos        | 177    | 双通道分析（TestType 5，SampleModel 1）"SYSD"                     | DoubleChannelAnalysis
// |   +4                  | 1      | BIsAnalyse 是否已在仪器上分析                                     |
// |   +5                  | 4*11   | I32HammerNo, I32DeltaDistance（mm）, I32IndexOne, I32IndexTwo,    |
// |                       |        | FA1Extend, FA2Extend, I32HighPass, I32LowPass, FTimeExpendP,      |
// |                       |        | FSectionFactor, I32SurSpeed                                       |
// |   +49                 | 128    | 保留                                                              |
// | AnalyseResultPos+173/157/177 |   | 仪器数据到此结束；PC 分析结果（AnalyseSaveResult）紧接其后        |
//
// 名称以 I32 开头的为 int32，以 F 开头的为 float32。分析记录是仪器数据的最后一段，
// CAppFile.GetRawDataLength 以 AnalyseResultPos 加上记录长度 173/157/177 作为仪器数据的长度。

using System;

namespace OBDATEC.Info.FileIET
{
    /// <summary>
    /// 文件头
    /// </summary>
    public class FileHeader
    {
        /// <summary>
        /// 是否已在PC上分析（文件头第12字节为'5'）
        /// </summary>
        public bool IsFileAnalyseByPc { get; set; }

        /// <summary>
        /// 读取文件头
        /// </summary>
        /// <param name="buffer"></param>
        public void Read(byte[] buffer)
        {
            // Byte 12 is the first digit of the version in the header text, compared with the
            // ASCII code of '5'. A '2' or any other byte gives false, so only '5' selects the
            // PC-saved results. A buffer shorter than 13 bytes throws IndexOutOfRangeException.
            IsFileAnalyseByPc = buffer[12] == '5';
        }
    }

    /// <summary>
    /// 参数位置
    /// </summary>
    public class ParaPos
    {
        /// <summary>
        /// 工程信息位置
        /// </summary>
        public int ProInfoPos { get; set; }
        /// <summary>
        /// 采样参数位置
        /// </summary>
        public int SampleParaPos { get; set; }
        /// <summary>
        /// 通道参数位置
        /// </summary>
        public int ChannelParaPos { get; set; }
        /// <summary>
        /// 采样数据位置
        /// </summary>
        public int SampleDataPos { get; set; }
        /// <summary>
        /// 分析结果位置
        /// </summary>
        public int AnalyseResultPos { get; set; }

        /// <summary>
        /// 读取参数位置
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Read(byte[] buffer, int offset)
        {
            // Called with offset 40. The five values are absolute file positions, not offsets
            // relative to this block. They are not checked against the file length, and every
            // later Read relies on them. They must be read in this order: ProInfo, SamplePara,
            // ChannelPara, SampleData, AnalyseResult.
            ProInfoPos = BitConverter.ToInt32(buffer, offset); offset += 4;
            SampleParaPos = BitConverter.ToInt32(buffer, offset); offset += 4;
            ChannelParaPos = BitConverter.ToInt32(buffer, offset); offset += 4;
            SampleDataPos = BitConverter.ToInt32(buffer, offset); offset += 4;
            // AnalyseResultPos also marks where the instrument data ends. Adding the record length
            // for the test type (173, 157 or 177) gives the raw data length, and PC results follow
            // right after it.
            AnalyseResultPos = BitConverter.ToInt32(buffer, offset);
        }
    }

    /// <summary>
    /// 通道参数
    /// </summary>
    public class ChanPara
    {
        /// <summary>
        /// 每次锤击的通道数
        /// </summary>
        public int Channels { get; set; }

        /// <summary>
        /// 读取通道参数
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Read(byte[] buffer, int offset)
        {
            // The +4 skips the section mark. Channels scales the sample data block. With H = 3
            // hammers, C = 2 and N = 1024 points, the block is 8 + 3 × 2 × (8 + 4 × 1024) = 24632
            // bytes.
            Channels = BitConverter.ToInt32(buffer, offset + 4);
        }
    }
}
