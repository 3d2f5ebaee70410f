/*
 * Builds and composes white 24-bit bitmaps. GetFilePicture picks drawers by the file's data type
 * and renders two 490×130 images. It pastes them at the top and at the halfway line of a 980×520
 * white canvas. CreateWriteableBitmap supplies the canvas, and PasteToBitmap copies each image
 * into it with clipping.
 */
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
            // Zero or negative sizes return null. PasteToBitmap ignores null, so a missing part is
            // simply left white.
            if (width <= 0 || height <= 0)
            {
                return null;
            }
            WriteableBitmap bitmap = new WriteableBitmap(width, height, dpiX, dpiY, PixelFormats.Bgr24, null);
            int stride = bitmap.BackBufferStride;
            // Bgr24 uses three bytes per pixel, so setting every byte to 0xFF makes each pixel
            // white. The buffer covers whole padded rows: stride × height bytes.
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
            // Clips to the part of src that fits to the right of and below (x, y). For example, a
            // 490-wide image at x = 600 in a 980-wide target copies 380 columns.
            int width = Math.Min(src.PixelWidth, dst.PixelWidth - x);
            int height = Math.Min(src.PixelHeight, dst.PixelHeight - y);
            if (width <= 0 || height <= 0)
            {
                return;
            }
            // One buffer sized by the source stride serves both the copy and the write, so the
            // pixels land row for row.
            int stride = src.BackBufferStride;
            byte[] pixels = new byte[stride * height];
            src.CopyPixels(new Int32Rect(0, 0, width, height), pixels, stride, 0);
            dst.WritePixels(new Int32Rect(x, y, width, height), pixels, stride, 0);
        }

        /// <summary>
        /// 所选文件的测试曲线图片（导出BMP、Word报告与打印共用）：上下两幅，各490×130绘制
        /// </summary>
        /// <param name="mgdNew">所选文件的数据</param>
        /// <returns>980×520的图片</returns>
        public static WriteableBitmap GetFilePicture(IETDataManage mgdNew)
        {
            WriteableBitmap bmpsourceNew = null;
            if (mgdNew.EInfoType == InfoType.Crack)
            {
                WriteableBitmap bmpsourceEN = null;
                WriteableBitmap bmpsourceES = null;
                DrawCrackWave drawcrackwaveen = new DrawCrackWave();
                drawcrackwaveen.I32CurrentChn = 1;
                drawcrackwaveen.CurIndex = mgdNew.CDataOperate.CurIndex;
                drawcrackwaveen.ECrackWaveType = CrackWaveType.Analyse;
                drawcrackwaveen.BisSelect = false;
                DrawCrackWave drawcrackwaveec = new DrawCrackWave();
                drawcrackwaveec.I32CurrentChn = 2;
                drawcrackwaveec.CurIndex = mgdNew.CDataOperate.CurIndex;
                drawcrackwaveec.ECrackWaveType = CrackWaveType.Analyse;
                drawcrackwaveec.BisSelect = false;
                // Each channel gets its own drawer: channel 1 and channel 2 of
                // CDataOperate.CurIndex. Both are drawn at 490×130 with BisSelect cleared.
                drawcrackwaveen.ExportCrackWave(ref bmpsourceEN, mgdNew, 490, 130);
                drawcrackwaveec.ExportCrackWave(ref bmpsourceES, mgdNew, 490, 130); //检波器2  BMP  

                bmpsourceNew = DrawImageTool.CreateWriteableBitmap(980, 520, 96, 96);
                DrawImageTool.PasteToBitmap(bmpsourceEN, bmpsourceNew, 0, 0);
                // The second image starts at y = 260, half of the 520-pixel canvas height.
                // Anything in each half beyond its pasted image stays white.
                DrawImageTool.PasteToBitmap(bmpsourceES, bmpsourceNew, 0, 260);
            }
            else if (mgdNew.EInfoType == InfoType.Single)
            {
                WriteableBitmap bmpsourceEW = null;
                WriteableBitmap bmpsourceESP = null;
                DrawSingleWave drawsinglewave = new DrawSingleWave();
                drawsinglewave.CurIndex = mgdNew.CDataOperate.CurIndex;
                drawsinglewave.BisSelect = false;
                DrawSpectrum drawspectrum = new DrawSpectrum();
                drawspectrum.INT32CurveIndex = mgdNew.CDataOperate.CurIndex;
                // Single-channel files show the waveform on top and its spectrum below, both for
                // CDataOperate.CurIndex.
                drawsinglewave.ExportSingleWave(ref bmpsourceEW, mgdNew, 490, 130);
                drawspectrum.ExportSpectrumWave(ref bmpsourceESP, mgdNew, 490, 130);

                bmpsourceNew = DrawImageTool.CreateWriteableBitmap(980, 520, 96, 96);
                DrawImageTool.PasteToBitmap(bmpsourceEW, bmpsourceNew, 0, 0);
                DrawImageTool.PasteToBitmap(bmpsourceESP, bmpsourceNew, 0, 260);
            }
            else if (mgdNew.EInfoType == InfoType.Double)
            {
                WriteableBitmap bmpsourceEN = null;
                WriteableBitmap bmpsourceES = null;
                DrawDoubleWave drawcrackwaveen = new DrawDoubleWave();
                drawcrackwaveen.I32CurrentChn = 1;
                drawcrackwaveen.CurIndex = mgdNew.CDataOperate.CurIndex;
                drawcrackwaveen.EDoubleWaveType = DoubleWaveType.Analyse;
                drawcrackwaveen.BisSelect = false;
                DrawDoubleWave drawcrackwaveec = new DrawDoubleWave();
                drawcrackwaveec.I32CurrentChn = 2;
                drawcrackwaveec.CurIndex = mgdNew.CDataOperate.CurIndex;
                drawcrackwaveec.EDoubleWaveType = DoubleWaveType.Analyse;
                drawcrackwaveec.BisSelect = false;
                // Dual-channel files use the same two-row layout as crack files, but with
                // DrawDoubleWave for channels 1 and 2.
                drawcrackwaveen.ExportDoubleWave(ref bmpsourceEN, mgdNew, 490, 130);
                drawcrackwaveec.ExportDoubleWave(ref bmpsourceES, mgdNew, 490, 130);

                bmpsourceNew = DrawImageTool.CreateWriteableBitmap(980, 520, 96, 96);
                DrawImageTool.PasteToBitmap(bmpsourceEN, bmpsourceNew, 0, 0);
                DrawImageTool.PasteToBitmap(bmpsourceES, bmpsourceNew, 0, 260);
            }
            // Stays null if EInfoType matches none of the three branches.
            return bmpsourceNew;
        }
    }
}
