using System;

namespace OBDATEC.Info.FileIET
{
    /// <summary>
    /// 采样参数（布局见 FileIET.cs）
    /// </summary>
    public class SamplePara
    {
        /// <summary>
        /// 测试类型：4 裂缝深度，5 表观波速
        /// </summary>
        public int TestType { get; set; }
        /// <summary>
        /// 采样模式：0 单通道，1 双通道
        /// </summary>
        public int SampleModel { get; set; }
        /// <summary>
        /// 单通道所用传感器：1 A通道，2 B通道
        /// </summary>
        public int SensorNo { get; set; }
        /// <summary>
        /// 采样长度
        /// </summary>
        public int SampleLen { get; set; }
        /// <summary>
        /// 采样间隔(μs)
        /// </summary>
        public float Interval { get; set; }
        /// <summary>
        /// 截面系数
        /// </summary>
        public float Section { get; set; }
        /// <summary>
        /// 波速(m/s)
        /// </summary>
        public int Speed { get; set; }
        /// <summary>
        /// 传感器1距离L1(mm)
        /// </summary>
        public int Sensor1Dis { get; set; }
        /// <summary>
        /// 传感器2距离L2(mm)
        /// </summary>
        public int Sensor2Dis { get; set; }
        /// <summary>
        /// 锤击点距离L3(mm)
        /// </summary>
        public int HammerDis { get; set; }
        /// <summary>
        /// 双通道距离差(mm)
        /// </summary>
        public int DeltaDistance { get; set; }
        /// <summary>
        /// 测试厚度(mm)
        /// </summary>
        public int Thickness { get; set; }
        /// <summary>
        /// 混凝土强度等级
        /// </summary>
        public int ConcreteGrade { get; set; }
        /// <summary>
        /// 高通截止频率(Hz)
        /// </summary>
        public int HighPass { get; set; }
        /// <summary>
        /// 低通截止频率(Hz)
        /// </summary>
        public int LowPass { get; set; }

        /// <summary>
        /// 读取采样参数
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Read(byte[] buffer, int offset)
        {
            // Skip the 4-byte mark. Fifteen 4-byte fields follow, so the block is 4 + 60 = 64
            // bytes.
            offset += 4;
            // TestType and SampleModel together decide which analysis record is stored at
            // AnalyseResultPos: crack, single channel or double channel.
            TestType = BitConverter.ToInt32(buffer, offset); offset += 4;
            SampleModel = BitConverter.ToInt32(buffer, offset); offset += 4;
            SensorNo = BitConverter.ToInt32(buffer, offset); offset += 4;
            // SampleLen is a point count. Multiplied by Interval it gives the record length in μs,
            // for example 1024 points × 0.5 μs = 512 μs.
            SampleLen = BitConverter.ToInt32(buffer, offset); offset += 4;
            // Interval and Section are float32 in the middle of int32 fields. They must be read
            // with ToSingle at exactly these slots, or every value is wrong.
            Interval = BitConverter.ToSingle(buffer, offset); offset += 4;
            Section = BitConverter.ToSingle(buffer, offset); offset += 4;
            Speed = BitConverter.ToInt32(buffer, offset); offset += 4;
            Sensor1Dis = BitConverter.ToInt32(buffer, offset); offset += 4;
            Sensor2Dis = BitConverter.ToInt32(buffer, offset); offset += 4;
            HammerDis = BitConverter.ToInt32(buffer, offset); offset += 4;
            DeltaDistance = BitConverter.ToInt32(buffer, offset); offset += 4;
            Thickness = BitConverter.ToInt32(buffer, offset); offset += 4;
            ConcreteGrade = BitConverter.ToInt32(buffer, offset); offset += 4;
            HighPass = BitConverter.ToInt32(buffer, offset); offset += 4;
            LowPass = BitConverter.ToInt32(buffer, offset);
        }
    }
}
