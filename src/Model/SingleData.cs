namespace OBDATEC
{
    /// <summary>
    /// 一次锤击的单通道分析结果
    /// </summary>
    public class SingleData
    {
        /// <summary>
        /// 频谱数据
        /// </summary>
        public float[] SpecturmData { get; set; }
        /// <summary>
        /// 频谱长度
        /// </summary>
        public int SpecturmLen { get; set; }
        /// <summary>
        /// 频谱跨度(Hz)
        /// </summary>
        public int SpecturmExpend { get; set; }
        /// <summary>
        /// 主频下标
        /// </summary>
        public int IndexSpecturm { get; set; }
        /// <summary>
        /// 厚度(mm)
        /// </summary>
        public int Thickness { get; set; }

        /// <summary>
        /// 复制值，频谱数据另存一份
        /// </summary>
        /// <param name="singleData"></param>
        public void CopyValue(SingleData singleData)
        {
            SpecturmData = (float[])singleData.SpecturmData?.Clone();
            SpecturmLen = singleData.SpecturmLen;
            SpecturmExpend = singleData.SpecturmExpend;
            IndexSpecturm = singleData.IndexSpecturm;
            Thickness = singleData.Thickness;
        }
    }
}
