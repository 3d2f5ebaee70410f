using System;

namespace OBDATEC.Info.FileIET
{
    /// <summary>
    /// 仪器上的裂缝深度分析结果，173字节（布局见 FileIET.cs）
    /// </summary>
    public class CrackAnalysis
    {
        /// <summary>
        /// 是否分析过
        /// </summary>
        public bool BIsAnalyse { get; set; }
        /// <summary>
        /// 选中锤击（从1起）
        /// </summary>
        public int I32HammerNo { get; set; }
        /// <summary>
        /// L1(mm)
        /// </summary>
        public int I32L1 { get; set; }
        /// <summary>
        /// L2(mm)
        /// </summary>
        public int I32L2 { get; set; }
        /// <summary>
        /// L3(mm)
        /// </summary>
        public int I32L3 { get; set; }
        /// <summary>
        /// 通道1首波下标
        /// </summary>
        public int I32IndexOne { get; set; }
        /// <summary>
        /// 通道2首波下标
        /// </summary>
        public int I32IndexTwo { get; set; }
        /// <summary>
        /// 通道1放大
        /// </summary>
        public float FA1Extend { get; set; }
        /// <summary>
        /// 通道2放大
        /// </summary>
        public float FA2Extend { get; set; }
        /// <summary>
        /// 高通截止频率(Hz)
        /// </summary>
        public int I32HighPass { get; set; }
        /// <summary>
        /// 低通截止频率(Hz)
        /// </summary>
        public int I32LowPass { get; set; }
        /// <summary>
        /// 时间跨度(μs)
        /// </summary>
        public float FTimeExpendP { get; set; }
        /// <summary>
        /// 表观波速(m/s)
        /// </summary>
        public int I32SurSpeed { get; set; }
        /// <summary>
        /// 裂缝深度(mm)
        /// </summary>
        public int I32CrackDepth { get; set; }

        /// <summary>
        /// 读取裂缝深度分析结果
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Read(byte[] buffer, int offset)
        {
            // The offset passed in is AnalyseResultPos. The first 4 bytes are the section mark,
            // which is skipped and not checked. Only 57 of the 173 record bytes are read, and the
            // trailing 116 reserved bytes are never touched.
            offset += 4;
            // Any nonzero byte counts as analysed, not just 1.
            BIsAnalyse = buffer[offset] != 0; offset += 1;
            // Fields must be read in exact file order. Swapping or dropping one line shifts every
            // later field by 4 bytes and raises no error. BitConverter uses the host byte order,
            // while the file is little-endian.
            I32HammerNo = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32L1 = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32L2 = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32L3 = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32IndexOne = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32IndexTwo = BitConverter.ToInt32(buffer, offset); offset += 4;
            // FA1Extend, FA2Extend and FTimeExpendP are float32 among int32 fields. Reading one
            // with ToInt32 still succeeds but gives a meaningless value, so each To* call must
            // match the layout.
            FA1Extend = BitConverter.ToSingle(buffer, offset); offset += 4;
            FA2Extend = BitConverter.ToSingle(buffer, offset); offset += 4;
            I32HighPass = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32LowPass = BitConverter.ToInt32(buffer, offset); offset += 4;
            FTimeExpendP = BitConverter.ToSingle(buffer, offset); offset += 4;
            I32SurSpeed = BitConverter.ToInt32(buffer, offset); offset += 4;
            // The last field ends at +57. If the buffer is shorter than offset + 57, BitConverter
            // throws instead of returning a partial value.
            I32CrackDepth = BitConverter.ToInt32(buffer, offset);
        }
    }

    /// <summary>
    /// 仪器上的单通道分析结果，157字节（布局见 FileIET.cs）
    /// </summary>
    public class SingleChannelAnalysis
    {
        /// <summary>
        /// 是否分析过
        /// </summary>
        public bool BIsAnalyse { get; set; }
        /// <summary>
        /// 选中锤击（从1起）
        /// </summary>
        public int I32HammerNo { get; set; }
        /// <summary>
        /// 高通截止频率(Hz)
        /// </summary>
        public int I32HighPass { get; set; }
        /// <summary>
        /// 低通截止频率(Hz)
        /// </summary>
        public int I32LowPass { get; set; }
        /// <summary>
        /// 频谱峰值下标
        /// </summary>
        public int I32SpectrumIndex { get; set; }
        /// <summary>
        /// 厚度(mm)
        /// </summary>
        public int I32Thickness { get; set; }
        /// <summary>
        /// 表观波速(m/s)
        /// </summary>
        public int I32SurSpeed { get; set; }

        /// <summary>
        /// 读取单通道分析结果
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Read(byte[] buffer, int offset)
        {
            // Skip the 4-byte mark. Only 29 of the 157 bytes are read (4 + 1 + 6 × 4), and the 128
            // reserved bytes after +29 are left alone.
            offset += 4;
            BIsAnalyse = buffer[offset] != 0; offset += 1;
            I32HammerNo = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32HighPass = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32LowPass = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32SpectrumIndex = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32Thickness = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32SurSpeed = BitConverter.ToInt32(buffer, offset);
        }
    }

    /// <summary>
    /// 仪器上的双通道分析结果，177字节（布局见 FileIET.cs）
    /// </summary>
    public class DoubleChannelAnalysis
    {
        /// <summary>
        /// 是否分析过
        /// </summary>
        public bool BIsAnalyse { get; set; }
        /// <summary>
        /// 选中锤击（从1起）
        /// </summary>
        public int I32HammerNo { get; set; }
        /// <summary>
        /// 距离差(mm)
        /// </summary>
        public int I32DeltaDistance { get; set; }
        /// <summary>
        /// 通道1首波下标
        /// </summary>
        public int I32IndexOne { get; set; }
        /// <summary>
        /// 通道2首波下标
        /// </summary>
        public int I32IndexTwo { get; set; }
        /// <summary>
        /// 通道1放大
        /// </summary>
        public float FA1Extend { get; set; }
        /// <summary>
        /// 通道2放大
        /// </summary>
        public float FA2Extend { get; set; }
        /// <summary>
        /// 高通截止频率(Hz)
        /// </summary>
        public int I32HighPass { get; set; }
        /// <summary>
        /// 低通截止频率(Hz)
        /// </summary>
        public int I32LowPass { get; set; }
        /// <summary>
        /// 时间跨度(μs)
        /// </summary>
        public float FTimeExpendP { get; set; }
        /// <summary>
        /// 截面系数
        /// </summary>
        public float FSectionFactor { get; set; }
        /// <summary>
        /// 表观波速(m/s)
        /// </summary>
        public int I32SurSpeed { get; set; }

        /// <summary>
        /// 读取双通道分析结果
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Read(byte[] buffer, int offset)
        {
            // Skip the 4-byte mark. Only 49 of the 177 bytes are read (4 + 1 + 11 × 4), and the
            // last 128 are reserved.
            offset += 4;
            BIsAnalyse = buffer[offset] != 0; offset += 1;
            I32HammerNo = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32DeltaDistance = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32IndexOne = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32IndexTwo = BitConverter.ToInt32(buffer, offset); offset += 4;
            // The order matters here too: four float32 fields sit between the int32 fields.
            // FSectionFactor comes right before I32SurSpeed.
            FA1Extend = BitConverter.ToSingle(buffer, offset); offset += 4;
            FA2Extend = BitConverter.ToSingle(buffer, offset); offset += 4;
            I32HighPass = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32LowPass = BitConverter.ToInt32(buffer, offset); offset += 4;
            FTimeExpendP = BitConverter.ToSingle(buffer, offset); offset += 4;
            FSectionFactor = BitConverter.ToSingle(buffer, offset); offset += 4;
            I32SurSpeed = BitConverter.ToInt32(buffer, offset);
        }
    }
}
