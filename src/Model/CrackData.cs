namespace OBDATEC
{
    /// <summary>
    /// 一次锤击的裂缝深度分析结果
    /// </summary>
    public class CrackData
    {
        /// <summary>
        /// 裂缝深度(mm)
        /// </summary>
        public int I32CrackDepth { get; set; }
        /// <summary>
        /// L1(mm)
        /// </summary>
        public int L1 { get; set; }
        /// <summary>
        /// L2(mm)
        /// </summary>
        public int L2 { get; set; }
        /// <summary>
        /// L3(mm)
        /// </summary>
        public int L3 { get; set; }
        /// <summary>
        /// 通道1首波下标
        /// </summary>
        public int Index1 { get; set; }
        /// <summary>
        /// 通道2首波下标
        /// </summary>
        public int Index2 { get; set; }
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
        /// <param name="crackData"></param>
        public void CopyValue(CrackData crackData)
        {
            // Copies all eight fields by value, so the two objects share nothing afterwards. A
            // property added to the class must be added here too, or it keeps its old value. A
            // null argument throws NullReferenceException.
            I32CrackDepth = crackData.I32CrackDepth;
            L1 = crackData.L1;
            L2 = crackData.L2;
            L3 = crackData.L3;
            Index1 = crackData.Index1;
            Index2 = crackData.Index2;
            A1 = crackData.A1;
            A2 = crackData.A2;
        }
    }
}
