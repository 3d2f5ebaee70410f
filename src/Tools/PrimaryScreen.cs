/*
 * Reads the horizontal DPI through a Graphics for the desktop window, created and disposed on each
 * get; 144 dpi gives 1.5.
 */
using System;
using System.Drawing;

namespace OBDATEC.Tools
{
    /// <summary>
    /// 主屏幕信息
    /// </summary>
    public static class PrimaryScreen
    {
        /// <summary>
        /// 水平缩放比例（96 dpi 为 1）
        /// </summary>
        public static float ScaleX
        {
            get
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return g.DpiX / 96f;
                }
            }
        }
    }
}
