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
        public float[] SpectrumData { get; set; }
        /// <summary>
        /// 频谱长度
        /// </summary>
        public int SpectrumLen { get; set; }
        /// <summary>
        /// 频谱跨度(Hz)
        /// </summary>
        public int SpectrumExpend { get; set; }
        /// <summary>
        /// 主频下标
        /// </summary>
        public int IndexSpectrum { get; set; }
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
            // Clone gives this instance its own array, so later edits to either spectrum do not
            // affect the other. A null source array stays null. The remaining members are value
            // types and copy directly.
            SpectrumData = (float[])singleData.SpectrumData?.Clone();
            SpectrumLen = singleData.SpectrumLen;
            SpectrumExpend = singleData.SpectrumExpend;
            IndexSpectrum = singleData.IndexSpectrum;
            Thickness = singleData.Thickness;
        }
    }
}
