using System.Collections.Generic;

namespace OBDATEC
{
    /// <summary>
    /// 一次锤击的数据：各通道波形、显示参数与分析结果
    /// </summary>
    public class Data
    {
        /// <summary>
        /// 裂缝深度分析结果
        /// </summary>
        public CrackData CCrackData { get; set; } = new CrackData();
        /// <summary>
        /// 双通道分析结果
        /// </summary>
        public DoubleData CDoubleData { get; set; } = new DoubleData();
        /// <summary>
        /// 单通道分析结果
        /// </summary>
        public SingleData CSingleData { get; set; } = new SingleData();
        /// <summary>
        /// 处理后的波形，每通道一条
        /// </summary>
        public List<float[]> DataRet { get; set; } = new List<float[]>();
        /// <summary>
        /// 原始波形，恢复时使用
        /// </summary>
        public List<float[]> WaveData { get; set; } = new List<float[]>();
        /// <summary>
        /// 各通道原始波形的绝对值最大值
        /// </summary>
        public List<float> FMaxValue { get; set; } = new List<float>();
        /// <summary>
        /// 各通道高通截止频率(Hz)
        /// </summary>
        public List<int> HighPass { get; set; } = new List<int>();
        /// <summary>
        /// 各通道低通截止频率(Hz)
        /// </summary>
        public List<int> LowPass { get; set; } = new List<int>();
        /// <summary>
        /// 各通道水平平移点数
        /// </summary>
        public List<int> MoveH { get; set; } = new List<int>();
        /// <summary>
        /// 各通道垂直平移（最大值的百分比）
        /// </summary>
        public List<int> MoveV { get; set; } = new List<int>();
        /// <summary>
        /// 各通道是否被拷贝
        /// </summary>
        public List<bool> IsCopy { get; set; } = new List<bool>();
        /// <summary>
        /// 时域跨度(μs)
        /// </summary>
        public float TimeExpend { get; set; }
        /// <summary>
        /// 波速(m/s)
        /// </summary>
        public int Speed { get; set; }

        /// <summary>
        /// 通道的最大幅值，即默认放大值
        /// </summary>
        /// <param name="chn">通道，从0起</param>
        /// <returns></returns>
        public float GetAMax(int chn)
        {
            return FMaxValue[chn];
        }

        /// <summary>
        /// 清空各通道数据
        /// </summary>
        public void Clear()
        {
            DataRet.Clear();
            WaveData.Clear();
            FMaxValue.Clear();
            HighPass.Clear();
            LowPass.Clear();
            MoveH.Clear();
            MoveV.Clear();
            IsCopy.Clear();
        }
    }
}
