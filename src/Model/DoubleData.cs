namespace OBDATEC
{
    /// <summary>
    /// 一次锤击的双通道分析结果
    /// </summary>
    public class DoubleData
    {
        /// <summary>
        /// 通道1首波下标
        /// </summary>
        public int Index1 { get; set; }
        /// <summary>
        /// 通道2首波下标
        /// </summary>
        public int Index2 { get; set; }
        /// <summary>
        /// 距离差(mm)
        /// </summary>
        public int I32DeltaL { get; set; }
        /// <summary>
        /// 通道1放大
        /// </summary>
        public float A1 { get; set; }
        /// <summary>
        /// 通道2放大
        /// </summary>
        public float A2 { get; set; }

        /// <summary>
        /// 复制值
        /// </summary>
        /// <param name="doubleData"></param>
        public void CopyValue(DoubleData doubleData)
        {
            Index1 = doubleData.Index1;
            Index2 = doubleData.Index2;
            I32DeltaL = doubleData.I32DeltaL;
            A1 = doubleData.A1;
            A2 = doubleData.A2;
        }
    }
}
