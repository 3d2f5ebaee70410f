using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OBDATEC
{
    /// <summary>
    /// 位图工具：24 位白底位图的创建与拼接
    /// </summary>
    public static class DrawImageTool
    {
        /// <summary>
        /// 创建白底 24 位位图
        /// </summary>
        public static WriteableBitmap CreateWriteableBitmap(int width, int height, double dpiX, double dpiY)
        {
            if (width <= 0 || height <= 0)
            {
                return null;
            }
            WriteableBitmap bitmap = new WriteableBitmap(width, height, dpiX, dpiY, PixelFormats.Bgr24, null);
            int stride = bitmap.BackBufferStride;
            byte[] white = new byte[stride * height];
            Array.Fill(white, (byte)0xFF);
            bitmap.WritePixels(new Int32Rect(0, 0, width, height), white, stride, 0);
            return bitmap;
        }

        /// <summary>
        /// 把 src 贴到 dst 的 (x, y) 处
        /// </summary>
        public static void PasteToBitmap(WriteableBitmap src, WriteableBitmap dst, int x, int y)
        {
            if (src == null || dst == null)
            {
                return;
            }
            int width = Math.Min(src.PixelWidth, dst.PixelWidth - x);
            int height = Math.Min(src.PixelHeight, dst.PixelHeight - y);
            if (width <= 0 || height <= 0)
            {
                return;
            }
            int stride = src.BackBufferStride;
            byte[] pixels = new byte[stride * height];
            src.CopyPixels(new Int32Rect(0, 0, width, height), pixels, stride, 0);
            dst.WritePixels(new Int32Rect(x, y, width, height), pixels, stride, 0);
        }
    }
}
