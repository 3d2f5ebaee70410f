namespace OBDATEC
{
    /// <summary>
    /// 软件版本信息，产品类型由编译属性 SoftType 决定
    /// </summary>
    public static class myAppVersionInfo
    {
#if SOFT_CRACK
        public static SoftType softType = SoftType.Crack;
#else
        public static SoftType softType = SoftType.Speed;
#endif

        /// <summary>
        /// 版本号（三段数字）
        /// </summary>
        public static string AppVersion = "1.0.9";

        /// <summary>
        /// 版本日期
        /// </summary>
        public static string AppVersionDate = "20190301";

        /// <summary>
        /// 软件名称
        /// </summary>
        public static string AppName
        {
            get { return softType == SoftType.Crack ? "RSM裂缝深度" : "RSM表观波速"; }
        }

        /// <summary>
        /// 版本说明
        /// </summary>
        public static string AppVersionString
        {
            get { return "V" + AppVersion + " (" + AppVersionDate + ")"; }
        }
    }
}
