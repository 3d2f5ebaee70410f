/*
 * Signal-processing and plotting helpers for sampled float waveforms: radix-2 FFT and inverse FFT,
 * second-order IIR low- and high-pass filters, trapezoidal integration, differentiation,
 * least-squares slope, exponential gain, and baseline fill polygons. ComplexFFT pads the input
 * into a power-of-two buffer and runs the private FFT, which calls BitReverse before its butterfly
 * stages. ComplexIFFT does the same through IFFT. FilterAmend pads the signal into a double-length
 * buffer, filters it, copies the middle back and calls FilterRevise to realign the peak. The only
 * shared state is the constant fields, so the methods can be called in any order.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.IO;

namespace OBDATEC
{
    public class myAlgorithm
    {
        /// <summary>
        /// Single-precision π used by FFTS for its twiddle angles.
        /// </summary>
        private const float pi = 3.1415927f;
        private const float sqrt2 = 1.4142135f;
        /// <summary>
        /// Tolerance for DeepEqual: two values count as equal when they differ by less than 0.0001.
        /// </summary>
        private const float DEEPPESP = 0.0001f;

        /// <summary>
        /// 取数组绝对值最大值
        /// </summary>
        /// <param name="pdatas"></param>
        /// <param name="datalen"></param>
        /// <returns></returns>
        public static float GetAbsMaxValue(float[] pdatas, int datalen)
        {
            // A null array returns float.MaxValue instead of throwing; datalen must not exceed the
            // array length.
            if (pdatas == null)
            {
                return float.MaxValue;
            }
            // Starting from float.MinValue means a datalen of 0 returns float.MinValue.
            float fmaxdata = float.MinValue;
            for (int i = 0; i < datalen; i++)
            {
                if (fmaxdata < Math.Abs(pdatas[i])) fmaxdata = Math.Abs(pdatas[i]);
            }
            return fmaxdata;
        }
        #region FFT


        /// <summary>
        /// In-place forward radix-2 FFT on separate real and imaginary arrays; N must be a power of
        /// two, and the result is not scaled by 1/N.
        /// </summary>
        public static void FFTS(ref float[] xinRe, ref float[] xinIm, int N)
        {
            if (N < 2) return;
            compx temp = new compx { imag = 0, real = 0 };
            compx TmpData = new compx { real = 0, imag = 0 };
            int L;
            int i, j, k, Lev, p, ia;
            float w;
            int k0, k1, mm;

            L = N / 2;
            int tmpN = N / 2;
            Lev = 1;
            // Lev becomes log2(N): for N=8, tmpN goes 4→2→1, giving Lev=3 butterfly stages.
            while (tmpN > 1) { tmpN = tmpN / 2; Lev++; }
            k0 = N - 2;
            p = N / 2;
            // Bit-reversal reordering: p holds the bit-reversed partner of ia, and swapping only
            // when ia<p exchanges each pair once. For N=8 this swaps 1↔4 and 3↔6.
            for (ia = 1; ia <= k0; ia++)
            {
                if (ia < p)
                {
                    float TmpV = xinRe[p];
                    xinRe[p] = xinRe[ia];
                    xinRe[ia] = TmpV;
                    TmpV = xinIm[p];
                    xinIm[p] = xinIm[ia];
                    xinIm[ia] = TmpV;
                }
                i = L;
                // Adds one to p in reversed bit order: clear the high set bits from the top down,
                // then set the first clear one.
                while (p >= i)
                {
                    p = p - i;
                    i = i / 2;
                }
                p = p + i;
            }
            for (k = 1; k <= Lev; k++)
            {
                // Stage k merges blocks of k0=2^k points; the twiddle for butterfly j is
                // e^{-i·2π·mm/N} with mm=2^(Lev−k)·j.
                k0 = (int)Math.Pow(2, k);
                k1 = k0 / 2;
                j = 0;
                while (j <= (k1 - 1))
                {
                    mm = (int)Math.Pow(2, Lev - k) * j;
                    w = 2 * pi / N * mm;
                    temp.real = (float)Math.Cos(w);
                    // The negated sine gives the forward transform direction.
                    temp.imag = -(float)Math.Sin(w);
                    ia = j;
                    while (ia < N - 1)
                    {
                        // q is the lower half's partner, k1 further on. x[q] is overwritten before
                        // x[ia] because both new values need the old x[ia].
                        int q = ia + k1;
                        TmpData = ComplexMultiply(xinRe[q], xinIm[q], temp);
                        xinRe[q] = xinRe[ia] - TmpData.real;
                        xinIm[q] = xinIm[ia] - TmpData.imag;
                        xinRe[ia] = xinRe[ia] + TmpData.real;
                        xinIm[ia] = xinIm[ia] + TmpData.imag;
                        ia = ia + k0;
                    }
                    j = j + 1;
                }
            }
        }

        /// <summary>
        /// Complex product (b1Re + i·b1Im)(b2.real + i·b2.imag); for example (1+2i)(3+4i) = (3−8) +
        /// (4+6)i = −5+10i.
        /// </summary>
        public static compx ComplexMultiply(float b1Re, float b1Im, compx b2)
        {
            compx b1;
            b1.real = 0;
            b1.imag = 0;
            b1.real = b1Re * b2.real - b1Im * b2.imag;
            b1.imag = b1Re * b2.imag + b1Im * b2.real;

            return b1;
        }

        /// <summary>
        /// 时域转换频域
        /// </summary>
        /// <param name="data">原始数据</param>
        /// <param name="number_of_samples">数据长度</param>
        /// <param name="sample_rate">采样率</param>
        /// <param name="nRefineIndex">细化倍数</param>
        /// <returns></returns>
        public static unsafe int ComplexFFT(float[] data, int number_of_samples, int sample_rate, int nRefineIndex, out float[] datades)
        {
            //from wave to fourier
            datades = null;
            // A null input returns 0 with datades null; otherwise the return value is the
            // transform length, and datades is the magnitude spectrum of that length.
            if (data == null) return 0;
            // The FFT length comes from sample_rate, not number_of_samples. A rate of 1000 gives
            // log2≈9.97, which rounds to 10, so the length is 1024; a rate of 1500 gives 10.55,
            // which rounds to 11, so the length is 2048.
            uint nFFTapplyNum = (uint)GetNearestPowerOf2(sample_rate);
            float[] pxRl = new float[nFFTapplyNum]; ShareElement.memset(pxRl, 0, (int)nFFTapplyNum * 4);
            float[] pxIm = new float[nFFTapplyNum]; ShareElement.memset(pxIm, 0, (int)nFFTapplyNum * 4);
            // Pinning lets datapRl and datapIm read the results that FFT writes in place into pxRl
            // and pxIm.
            fixed (float* datapRl = &pxRl[0])
            {
                fixed (float* datapIm = &pxIm[0])
                {
                    // The input is cut to the smallest of the sample count, the rate and the FFT
                    // length, and the remaining slots stay zero. For example, 800 samples at rate
                    // 1000 fill 800 of 1024 slots and leave 224 zeros.
                    int datanum = Math.Min(Math.Min(number_of_samples, sample_rate), (int)nFFTapplyNum);
                    float[] datares = new float[nFFTapplyNum]; ShareElement.memset(datares, 0, (int)nFFTapplyNum * 4);
                    // A refine factor of 1 gives the plain magnitude spectrum, with no 1/N or
                    // window scaling.
                    if (nRefineIndex == 1)//normal index.
                    {
                        for (int i = 0; i < datanum; i++) pxRl[i] = data[i];
                        FFT(pxRl, pxIm, (int)nFFTapplyNum);
                        int jindex = 0;
                        ShareElement.memset(datares, 0, 4 * (int)nFFTapplyNum);
                        for (UInt32 i = 0; i < nFFTapplyNum; i++)
                        {
                            // Magnitude √(re²+im²) is stored for every bin, including the mirrored
                            // upper half.
                            datares[jindex] = (float)Math.Sqrt(Math.Pow(datapRl[i] * 1, 2) + Math.Pow(datapIm[i] * 1, 2));
                            jindex++;
                        }
                    }
                    else
                    {
                        // Refinement: pass j multiplies the input by e^{-i·2π·j·i/(iCalnum·R)},
                        // shifting the spectrum by j/R of the iCalnum-point bin spacing. Bin i of
                        // pass j lands in slot i·R+j, so R shifted spectra are interleaved. With
                        // R=2, pass 0 fills the even slots and pass 1 fills the odd ones.
                        double dReTmp, dImTmp;
                        int iCalnum = datanum;
                        for (int j = 0; j < nRefineIndex; j++)
                        {
                            // Both buffers are cleared on every pass because the previous FFT
                            // overwrote them in place.
                            ShareElement.memset(pxRl, 0, (int)nFFTapplyNum * 4);
                            ShareElement.memset(pxIm, 0, (int)nFFTapplyNum * 4);
                            for (int i = 0; i < iCalnum; i++)
                            {
                                dReTmp = Math.Cos(2 * Math.PI / iCalnum * j / nRefineIndex * i);
                                dImTmp = -Math.Sin(2 * Math.PI / iCalnum * j / nRefineIndex * i);
                                pxRl[i] = (float)(data[i] * dReTmp);
                                pxIm[i] = (float)(data[i] * dImTmp);
                            }
                            FFT(pxRl, pxIm, (int)nFFTapplyNum);
                            // Each pass contributes only its first nFFT/R bins, so slots stay
                            // below nFFT: with nFFT=1024 and R=4, each pass gives 256 bins.
                            // Writing stops once a slot reaches number_of_samples.
                            for (int i = 0; i < nFFTapplyNum / nRefineIndex; i++)
                            {
                                int jindex = i * nRefineIndex + j;
                                if (jindex >= number_of_samples)
                                {
                                    break;
                                }
                                datares[jindex] = (float)Math.Sqrt(Math.Pow(datapRl[i] * 1, 2) + Math.Pow(datapIm[i] * 1, 2));
                            }
                        }
                    }
                    // The output always has nFFTapplyNum entries, and slots that were never
                    // written stay zero.
                    datades = new float[nFFTapplyNum];
                    Buffer.BlockCopy(datares, 0, datades, 0, (int)nFFTapplyNum * 4);
                    pxRl = null; pxIm = null;
                    return (int)nFFTapplyNum;

                }
            }
        }
        /*
         * 定长IFFT
         */
        public static void ComplexIFFT(float[] pdataReal, float[] pdataImg, int ulSampleRate, ref float[] pDataResReal)
        {
            // On invalid input the method returns and leaves pDataResReal as the caller passed it.
            if (pdataReal == null || pdataImg == null || ulSampleRate == 0)
            {
                return;
            }
            // ulSampleRate is the transform length and must be a power of two for IFFT; pdataReal
            // must hold at least that many values.
            pDataResReal = new float[ulSampleRate];
            ShareElement.memset(pDataResReal, 0, ulSampleRate * 4);
            Buffer.BlockCopy(pdataReal, 0, pDataResReal, 0, ulSampleRate * 4);
            // The imaginary input is cloned, so the caller's array is not modified. Only the real
            // part of the 1/n-scaled inverse is returned; the imaginary result is discarded.
            IFFT(pDataResReal, (float[])pdataImg.Clone(), ulSampleRate);
        }
        //高通滤波 滤波算法
        //v0.2.36 数据全部后移50%
        //滤波完再按照最大值进行移位
        public void FilterAmend(float[] _pdatas, int _dataLen, float _sampleInterval, bool bLowFilter, int _pass)
        {
            // nPoint scales the search windows with data length: 4096 samples give nPoint=4, and
            // anything under 2048 gives 1.
            int nPoint = _dataLen / 1024;
            if (nPoint < 1)
            {
                nPoint = 1;
            }

            int fPoints = 0;
            // The reference peak is the largest absolute value among the first 255·nPoint samples,
            // starting from index 0.
            int endpoints = Math.Min(255 * nPoint, _dataLen);

            float[] buffer = new float[_dataLen * 2];//复制已有数据 然后为新数据做镜像
            float[] outdata = new float[_dataLen * 2];
            int maxPoint2 = 0;//反转曲线得最大位置

            int maxPoint1 = 0;
            float MaxAmp1 = Math.Abs(_pdatas[0]);
            for (int iTmp = fPoints; iTmp < fPoints + endpoints; iTmp++)
            {
                if (Math.Abs(_pdatas[iTmp]) > MaxAmp1)
                {
                    MaxAmp1 = Math.Abs(_pdatas[iTmp]);
                    maxPoint1 = iTmp;
                }
            }
            // A low-pass cutoff below 1 is raised to 1.
            if (bLowFilter && _pass < 1) _pass = 1;
            //build data
            for (int i = 0; i < _dataLen / 2; i++)
            {
                // Buffer layout for dataLen=1000: slots 0–499 hold the first sample, 500–1499 hold
                // the data and 1500–1999 are zero. The leading constant run lets the filter settle
                // before real data arrives.
                buffer[i] = _pdatas[0];
            }
            for (int i = _dataLen / 2; i < _dataLen * 3 / 2; i++)
            {
                buffer[i] = _pdatas[i - _dataLen / 2];
            }
            for (int i = _dataLen * 3 / 2; i < _dataLen * 2; i++)
            {
                buffer[i] = 0f;
            }
            for (int i = 0; i < _dataLen * 2; i++)
            {
                outdata[i] = 0f;
            }
            // _pass is an int, so overload resolution picks the long-cutoff filters (int→long
            // beats int→float), which copy the input and take the interval in microseconds.
            if (bLowFilter)
            {
                LowpassFilter(buffer, outdata, _dataLen * 2, _sampleInterval, _pass);
            }//执行低频滤波
            else
            {
                HighpassFilter(buffer, outdata, _dataLen * 2, _sampleInterval, _pass);
            }//执行高频滤波
            // Only the middle section, which lines up with the original samples, is copied back;
            // the padding is discarded.
            for (int i = _dataLen / 2; i < _dataLen * 3 / 2; i++)
            {
                _pdatas[i - _dataLen / 2] = outdata[i];
            }
            if (buffer != null)
            {
                buffer = null;
            }
            if (outdata != null)
            {
                outdata = null;
            }
            int start, end;
            // The filtered peak is searched within ±200·nPoint samples of the original peak,
            // clamped to the array.
            start = maxPoint1 - 200 * nPoint;
            end = maxPoint1 + 200 * nPoint;
            if (start < 0) start = 0;
            if (end >= _dataLen) end = _dataLen - 1;
            // The sign of the filtered value at the original peak decides whether a maximum or a
            // minimum is tracked, so a negative pulse is followed as a minimum.
            if (_pdatas[maxPoint1] >= 0)
            {
                // The search starts from data[0] with maxPoint2=0, and maxPoint2 stays 0 if no
                // window sample beats it.
                MaxAmp1 = _pdatas[0];
                for (int i = start; i < end; i++)
                {
                    if (_pdatas[i] > MaxAmp1) { MaxAmp1 = _pdatas[i]; maxPoint2 = i; }
                }
            }
            else
            {
                MaxAmp1 = _pdatas[0];
                for (int i = start; i < end; i++)
                {
                    if (_pdatas[i] < MaxAmp1) { MaxAmp1 = _pdatas[i]; maxPoint2 = i; }
                }
            }
            // Shifts the filtered data so its peak returns to the original peak position.
            FilterRevise(_pdatas, _dataLen, maxPoint1, maxPoint2);
        }
        /*
         * 滤波时数据移位（不多于200）
         */
        private void FilterRevise(float[] data, int dataLen, int MaxPoint1, int MaxPoint2)
        {
            // Offsets larger than 200 samples leave the data unchanged.
            if (Math.Abs(MaxPoint1 - MaxPoint2) > 200)
            {
                return;
            }
            int len = 0;
            // For example, MaxPoint1=100 and MaxPoint2=130 give len=30: the data moves 30 samples
            // left and the last 30 repeat the final value.
            len = MaxPoint2 - MaxPoint1;
            int i;
            if (len > 0)
            {
                len = MaxPoint2 - MaxPoint1;
                for (i = 0; i < dataLen - len; i++)
                {
                    data[i] = data[i + len];
                }
                for (i = dataLen - len; i < dataLen; i++)
                {
                    data[i] = data[dataLen - 1];
                }
            }
            else if (len < 0)
            {
                // For a negative offset the data moves right, and the head is filled with data[0].
                len = -len;
                for (i = dataLen - 1; i > len; i--)
                {
                    data[i] = data[i - len];
                }
                for (i = len; i >= 0; i--)
                {
                    data[i] = data[0];
                }
            }
        }

        //低通滤波(滤高频通低频)
        public static void LowpassFilter(float[] d1, float[] d2, int len, float cycle, float freq)
        {
            // A cutoff outside 0–50000 returns without writing d2.
            if (freq < 0 || freq > 50000) return;
            // pd1 is a working copy, so d1 and d2 may be the same array; the copy into d2 is
            // skipped in that case.
            float[] pd1 = new float[len];
            int i = 0;
            for (i = 0; i < len; i++)
            {
                pd1[i] = d1[i];
            }
            if (d1 != d2)
            {
                for (i = 0; i < len; i++)
                {
                    d2[i] = d1[i];
                }
            }
            // A zero sampling interval leaves d2 as an unfiltered copy.
            if (cycle == 0)
            {
                return;
            }
            float b0;
            float a1;
            float a2;
            float a3;

            float tj;
            float tj1;
            float tj2;
            float ssj;
            // tj is the sample rate if cycle is in seconds. The coefficients form a second-order
            // Butterworth low-pass by the bilinear transform: 9.869605 = π², 4.442883 = √2·π and
            // 19.73921 = 2π². The DC gain is 1, since 4·a3 equals 1−a1+a2.
            tj = 1 / cycle;
            b0 = (tj * tj + 9.869605f * freq * freq + 4.442883f * freq * tj) * 1f;
            a1 = (2 * tj * tj - 19.73921f * freq * freq) / b0 * 1f;
            a2 = (tj * tj + 9.869605f * freq * freq - 4.442883f * freq * tj) / b0 * 1f;
            a3 = (9.869605f * freq * freq) / b0 * 1f;
            // The first two outputs pass the input through unchanged and seed the recursion.
            tj2 = pd1[0];
            tj1 = pd1[1];
            d2[0] = pd1[0];
            d2[1] = pd1[1];
            for (i = 2; i < len; i++)
            {
                // d2[i] still holds the raw input here, because d2 is written only after it is
                // read. The output is y[i] = a1·y[i−1] − a2·y[i−2] + a3·(x[i−2] + 2x[i−1] + x[i]).
                ssj = d2[i];
                pd1[i] = -a2 * pd1[i - 2] + a1 * pd1[i - 1] + a3 * (tj2 + 2 * tj1 + ssj);
                tj2 = tj1;
                tj1 = ssj;
                d2[i] = pd1[i];
            }
            pd1 = null;
        }
        /// <summary>
        /// 高通滤波
        /// </summary>
        /// <param name="Sour"></param>
        /// <param name="Dest"></param>
        /// <param name="Datlen"></param>
        /// <param name="Time"></param>
        /// <param name="FiltH"></param>
        public static void HighpassFilter(float[] sour, float[] dest, int datlen, float Time, float FiltH)
        {
            // Time is in microseconds; T1 = tan(π·fc·T) is the prewarped cutoff for a second-order
            // high-pass. A constant input gives x−2x+x = 0, so DC decays to zero.
            double x1, x2, x4, x5, x6, T1, xi, i, b1;
            int j;
            int w = datlen - 1;
            double e = Math.PI;
            b1 = FiltH;
            T1 = Math.Tan(e * b1 * Time / 1000000);
            x1 = T1 * T1 + 1.41421356 * T1 + 1;
            x4 = -1 * (2 * T1 * T1 - 2) / x1;
            x5 = ((T1 * T1 + 1 - 1.41421356 * T1) / x1) * 1;
            x6 = 1 / x1;
            float[] pd2 = new float[datlen];
            // All source reads happen before the matching dest writes, and earlier inputs are kept
            // in x2 and xi, so sour and dest may be the same array.
            x2 = sour[0];
            xi = sour[1];
            pd2[0] = (float)(x6 * sour[0]);
            pd2[1] = (float)(x4 * sour[0] + x6 * (sour[1] - 2 * x2));
            dest[0] = pd2[0];
            dest[1] = pd2[1];
            for (j = 2; j <= w; j++)
            {
                i = sour[j];
                // The output is y[j] = x4·y[j−1] − x5·y[j−2] + x6·(x[j−2] − 2x[j−1] + x[j]).
                pd2[j] = (float)(-x5 * pd2[j - 2] + x4 * pd2[j - 1] + x6 * (x2 - 2 * xi + i));
                x2 = xi;
                xi = i;
                dest[j] = pd2[j];
            }
            pd2 = null;
        }

        /// <summary>
        /// 最小二乘法求斜率
        /// </summary>
        public static float MinSqrMethod_Sng(float[] sour, int L0, int L1, float A, float b)
        {
            // Least-squares slope over indices L0..L1 inclusive, using the index as x, and only
            // the slope is returned. For values 1, 3, 5 at indices 0–2: n=3, Σx=3, Σy=9, Σxx=5,
            // Σxy=13, so the slope is (39−27)/(15−9) = 2.
            long i;
            float sumX = 0;
            float sumY = 0;
            float sumXY = 0;
            float sumXX = 0;
            float count = L1 - L0 + 1;
            for (i = L0; i <= L1; i++)
            {
                sumX += i;
                sumY += sour[i];
                sumXX += i * i;
                sumXY += sour[i] * i;
            }
            // A zero denominator, for example when L0==L1, returns 1e10 as a near-vertical slope.
            if (Math.Abs(count * sumXX - sumX * sumX) > 1e-06)
            {
                A = (count * sumXY - sumX * sumY) / COMPARE_ZERO(count * sumXX - sumX * sumX);
            }
            else
            {
                A = 1e+10f;
            }
            b = (sumY - A * sumX) / count;
            return A;
        }

        //四舍五入取整
        public static int VBint(float f)
        {
            // Rounds halves away from zero: 2.5→3, −2.5→−3, 2.4→2.
            if (f > 0) return (int)(f + 0.5);
            if (f < 0) return (int)(f - 0.5);
            return 0;
        }

        //取最接近的2的幂
        private static int GetNearestPowerOf2(int rate)
        {
            // Rounds log2 to the nearest integer, so the switch between 2^k and 2^(k+1) falls near
            // 1.414·2^k: 1448 gives 1024 and 1449 gives 2048.
            int bit = (int)(Math.Log(rate * 1.0) / Math.Log(2) + 0.5);
            return (int)Math.Pow(2, bit * 1.0);
        }

        /// <summary>
        /// Unscaled in-place forward FFT. After bit-reversal it builds n/2 twiddles e^{-2πij/n} and
        /// runs stages m = 2, 4, …, n. n must be a power of two and at least 2.
        /// </summary>
        private static void FFT(float[] xreal, float[] ximag, int n)
        {
            float[] wreal = new float[n / 2];
            float[] wimag = new float[n / 2];
            BitReverse(xreal, ximag, n);
            double arg = -2 * Math.PI / n;
            double treal = Math.Cos(arg);
            double timag = Math.Sin(arg);
            wreal[0] = 1f;
            wimag[0] = 0f;
            double ureal, uimag;
            int m, k, j;
            // Each twiddle is the previous one rotated by e^{-2πi/n}, computed in double and
            // stored as float.
            for (j = 1; j < n / 2; j++)
            {
                wreal[j] = (float)(wreal[j - 1] * treal - wimag[j - 1] * timag);
                wimag[j] = (float)(wreal[j - 1] * timag + wimag[j - 1] * treal);
            }
            for (m = 2; m <= n; m *= 2)
            {
                for (k = 0; k < n; k += m)
                {
                    for (j = 0; j < m / 2; j++)
                    {
                        int index1 = k + j;
                        int index2 = index1 + m / 2;
                        // t = n·j/m picks W_m^j from the size-n table; for n=8, m=4, j=1 this
                        // gives t=2, which is e^{-2πi·2/8}.
                        int t = n * j / m;
                        treal = wreal[t] * xreal[index2] - wimag[t] * ximag[index2];
                        timag = wreal[t] * ximag[index2] + wimag[t] * xreal[index2];
                        ureal = xreal[index1];
                        uimag = ximag[index1];
                        xreal[index1] = (float)(ureal + treal);
                        ximag[index1] = (float)(uimag + timag);
                        xreal[index2] = (float)(ureal - treal);
                        ximag[index2] = (float)(uimag - timag);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors FFT with a positive angle and float arithmetic, then divides by n, so
        /// IFFT(FFT(x)) returns x up to rounding.
        /// </summary>
        private static void IFFT(float[] xreal, float[] ximag, int n)
        {
            if (xreal == null || ximag == null || n < 1)
            {
                return;
            }
            float[] wreal = new float[n / 2];
            float[] wimag = new float[n / 2];
            BitReverse(xreal, ximag, n);
            float arg = (float)(2 * Math.PI / n);
            float treal = (float)Math.Cos(arg);
            float timag = (float)Math.Sin(arg);
            wreal[0] = 1f;
            wimag[0] = 0f;
            float ureal, uimag;
            int m, k, j;
            for (j = 1; j < n / 2; j++)
            {
                wreal[j] = wreal[j - 1] * treal - wimag[j - 1] * timag;
                wimag[j] = wreal[j - 1] * timag + wimag[j - 1] * treal;
            }
            for (m = 2; m <= n; m *= 2)
            {
                for (k = 0; k < n; k += m)
                {
                    for (j = 0; j < m / 2; j++)
                    {
                        int index1 = k + j;
                        int index2 = index1 + m / 2;
                        int t = n * j / m;
                        treal = wreal[t] * xreal[index2] - wimag[t] * ximag[index2];
                        timag = wreal[t] * ximag[index2] + wimag[t] * xreal[index2];
                        ureal = xreal[index1];
                        uimag = ximag[index1];
                        xreal[index1] = ureal + treal;
                        ximag[index1] = uimag + timag;
                        xreal[index2] = ureal - treal;
                        ximag[index2] = uimag - timag;
                    }
                }
            }
            for (j = 0; j < n; j++)
            {
                xreal[j] /= n;
                ximag[j] /= n;
            }
        }

        //位反转置换
        private static void BitReverse(float[] xreal, float[] ximag, int n)
        {
            int i, j, a, b;
            int bits = 0;
            // bits is log2(n) for a power of two; n=8 gives 3.
            for (i = 1; i < n; i *= 2)
            {
                bits++;
            }
            for (i = 0; i < n; i++)
            {
                a = i;
                b = 0;
                for (j = 0; j < bits; j++)
                {
                    // Reverses the low bits of i: 1 (001) becomes 4 (100), and 3 (011) becomes 6
                    // (110). Swapping only when b>i exchanges each pair once.
                    b = (b << 1) + (a & 1);
                    a >>= 1;
                }
                if (b > i)
                {
                    swap(ref xreal[i], ref xreal[b]);
                    swap(ref ximag[i], ref ximag[b]);
                }
            }
        }

        private static void swap(ref float a, ref float b)
        {
            float t = a;
            a = b;
            b = t;
        }

        public static float COMPARE_ZERO(float a)
        {
            // An exact zero becomes 1 so it can serve as a divisor, as in MinSqrMethod_Sng.
            if (a == 0) return 1f;
            return a;
        }

        /// <summary>
        /// 取数组最大值
        /// </summary>
        public static float GetMaxValue(float[] pdatas, int datalen)
        {
            // Null returns float.MaxValue, and a datalen of 0 returns float.MinValue.
            if (pdatas == null)
            {
                return float.MaxValue;
            }
            float fmaxdata = float.MinValue;
            for (int i = 0; i < datalen; i++)
            {
                if (fmaxdata < pdatas[i]) fmaxdata = pdatas[i];
            }
            return fmaxdata;
        }

        /// <summary>
        /// 取数组绝对值最大值及其位置
        /// </summary>
        public static float GetAbsMaxValue(float[] pdatas, int datalen, out int maxIndex)
        {
            // Because the comparison is strict, the first of equal maxima wins; maxIndex is 0 for
            // null or empty input.
            maxIndex = 0;
            if (pdatas == null)
            {
                return float.MaxValue;
            }
            float fmaxdata = float.MinValue;
            for (int i = 0; i < datalen; i++)
            {
                if (fmaxdata < Math.Abs(pdatas[i]))
                {
                    fmaxdata = Math.Abs(pdatas[i]);
                    maxIndex = i;
                }
            }
            return fmaxdata;
        }

        /// <summary>
        /// 生成以基线为界的填充点
        /// </summary>
        public static float insidefill(System.Windows.Point[] s, int len, System.Windows.Point[] d, bool IsUp, float baseptY)
        {
            // Builds a fill polygon in d from curve s. A baseline crossing point is inserted
            // wherever the curve changes side, then points on the unwanted side are clamped to the
            // baseline. d[0] is left to the caller, so d needs room for len points, one per
            // crossing, and one more. The return value is the number of points written. s is
            // shifted by the baseline during the call and restored at the end.
            int count = 1;
            int sign = 1;
            int i;
            for (i = 0; i < len; i++)
            {
                s[i].Y -= baseptY;
            }
            i = 0;
            while (i < len)
            {
                if (s[i].Y != 0)
                {
                    sign = s[i].Y < 0 ? -1 : 1;
                    while (i < len && ((s[i].Y < 0 && sign < 0) || (s[i].Y > 0 && sign > 0)))
                    {
                        d[count++] = s[i];
                        i++;
                    }
                    if (i >= len) break;
                    if (s[i].Y == 0)
                    {
                        d[count++] = s[i];
                        i++;
                    }
                    else
                    {
                        // Linear interpolation of the zero crossing: for (0,−2)→(4,2), slope dx/dy
                        // is 1 and X = 4 − 1·2 = 2. X is truncated to an integer, and i is not
                        // advanced, so s[i] starts the next run.
                        float slope = (float)(s[i].X - s[i - 1].X) / (float)(s[i].Y - s[i - 1].Y);
                        d[count].X = (int)(s[i].X - slope * s[i].Y);
                        d[count].Y = 0;
                        count++;
                    }
                }
                else
                {
                    d[count++] = s[i++];
                }
            }
            sign = 1;
            // With IsUp, points whose relative Y is above 0 are clamped to the baseline; otherwise
            // points below 0 are clamped.
            if (IsUp) sign = -1;
            for (i = 1; i < count; i++)
            {
                if (sign * d[i].Y < 0) d[i].Y = 0;
                // Starting at 1 leaves d[0] untouched while the baseline offset is added back.
                d[i].Y += baseptY;
            }
            for (i = 0; i < len; i++)
            {
                s[i].Y += baseptY;
            }
            return count - 1;
        }

        /// <summary>
        /// Same fill as the Point version, but it compares against baseptY directly, so s is not
        /// modified. The crossing X is s_i.X − slope·(s_i.Y − baseptY).
        /// </summary>
        public static int insidefill(System.Drawing.PointF[] s, int len, System.Drawing.PointF[] d, bool IsUp, float baseptY)
        {
            int count = 1;
            int sign = 1;
            int i = 0;
            while (i < len)
            {
                if (s[i].Y != baseptY)
                {
                    sign = s[i].Y < baseptY ? -1 : 1;
                    while (i < len && ((s[i].Y < baseptY && sign < 0) || (s[i].Y > baseptY && sign > 0)))
                    {
                        d[count++] = s[i];
                        i++;
                    }
                    if (i >= len) break;
                    if (s[i].Y == baseptY)
                    {
                        d[count++] = s[i];
                        i++;
                    }
                    else
                    {
                        float slope = (s[i].X - s[i - 1].X) / (s[i].Y - s[i - 1].Y);
                        d[count].X = (int)(s[i].X - slope * (s[i].Y - baseptY));
                        d[count].Y = baseptY;
                        count++;
                    }
                }
                else
                {
                    d[count++] = s[i++];
                }
            }
            sign = 1;
            if (IsUp) sign = -1;
            for (i = 1; i < count; i++)
            {
                if (sign * (d[i].Y - baseptY) < 0) d[i].Y = baseptY;
            }
            return count - 1;
        }

        public static bool DeepEqual(float d1, float d2)
        {
            // The comparison is strict, so NaN never counts as equal.
            return Math.Abs(d1 - d2) < DEEPPESP;
        }

        /// <summary>
        /// 判断两矩形是否相交
        /// </summary>
        public static bool IsRectIntersection(System.Windows.Rect rect1, System.Windows.Rect rect2)
        {
            // Computes the overlap box; edges that only touch still count as intersecting because
            // the tests use a strict >.
            double left = Math.Max(rect1.Left, rect2.Left);
            double top = Math.Max(rect1.Top, rect2.Top);
            double right = Math.Min(rect1.Right, rect2.Right);
            double bottom = Math.Min(rect1.Bottom, rect2.Bottom);
            if (left > right) return false;
            if (top > bottom) return false;
            return true;
        }

        public static System.Windows.Media.Color GetMediaColorFromDrawColor(System.Drawing.Color color)
        {
            // Copies the four 8-bit ARGB channels one to one.
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static System.Drawing.Color GetDrawColorFromMediaColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        //高通数据
        public static void HighpassFilter(float[] Sour, float[] Dest, int Datlen, float Time, long FiltH)
        {
            // Same second-order high-pass as the double-precision version, done in float
            // arithmetic in place in Dest after copying Sour, so Sour and Dest may be the same
            // array.
            float A;
            float B;
            float C;

            float E;
            float F;
            float G;

            float N2, N1, N;

            int i;
            int J;

            J = Datlen - 1;
            double pi = 3.14159265;

            B = FiltH * 1;
            A = (float)Math.Tan(pi * B * Time / 1000000);

            C = (float)(A * A + 1.41421356 * A + 1);
            E = -1 * (2 * A * A - 2) / C;
            F = (float)((A * A + 1 - 1.41421356 * A) / C);
            G = 1 / C;
            for (i = 0; i <= J; i++) Dest[i] = Sour[i];
            N2 = Dest[0];
            N = Dest[1];
            // Dest[0] is filtered first, and that filtered value feeds Dest[1].
            Dest[0] = G * Dest[0];
            Dest[1] = E * Dest[0] + G * (Dest[1] - 2 * N2);
            for (i = 2; i <= J; i++)
            {
                // N1 captures the raw input before Dest[i] is overwritten; N2 and N keep the raw
                // x[i−2] and x[i−1].
                N1 = Dest[i];
                Dest[i] = -F * Dest[i - 2] + E * Dest[i - 1] + G * (N2 - 2 * N + N1);
                N2 = N;
                N = N1;
            }
        }

        //低频滤波
        public static void LowpassFilter(float[] Sour, float[] Dest, int Datlen, float Time, long FiltL)
        {
            double x2, pi, tL, y0;
            float x1, x4, x5, x6, xi, x;
            int i, j;

            j = Datlen - 1;
            pi = 3.1415926;
            tL = FiltL;
            // x2 is the sample rate in Hz if Time is in microseconds. The coefficients match the
            // float-cutoff low-pass (y0 corresponds to b0), so the DC gain is 1.
            x2 = 1E6f / Time;
            y0 = x2 * x2 + pi * pi * tL * tL + 1.41421356 * pi * tL * x2;

            x1 = (float)((2 * x2 * x2 - 2 * pi * pi * tL *
                tL) / y0);
            x4 = (float)((x2 * x2 + pi * pi * tL * tL - 1.41421356 * pi * tL * x2) / y0);
            x5 = (float)((pi * pi * tL * tL) / y0);
            for (i = 0; i <= j; i++) Dest[i] = Sour[i];
            x6 = Dest[0];
            xi = Dest[1];

            // The first two samples stay as raw input, and the rest are filtered in place using
            // raw inputs held in x6 and xi.
            for (i = 2; i <= j; i++)
            {
                x = Dest[i];
                Dest[i] = -x4 * Dest[i - 2] + x1 * Dest[i - 1] + x5 * (x6 + 2 * xi + x);
                x6 = xi;
                xi = x;
            }
        }

        //积分算法
        public static void DigitalIntegrate(float[] d1, ref float[] d2, long len, float cycle)
        {
            // Trapezoidal integration with mean removal; d2 must already hold len entries.
            // Constant input 1,1,1 with cycle 1 gives average 1 and output 1,1,1, a flat line
            // instead of a ramp.
            int i = 0;
            if (len == 0) return;
            float average = 0;
            for (i = 0; i < len; i++)
            {
                average += d1[i];
            }
            // average is the mean times cycle, subtracted once per step to cancel the drift a DC
            // offset would add.
            average = average * cycle / len;
            float ssj = 0;
            d2[0] = d1[0] * cycle;
            for (i = 1; i < len; i++)
            {
                ssj = d1[i];
                d2[i] = d2[i - 1] + (d1[i - 1] + ssj) * cycle / 2 - average;
            }
        }

        //微分算法
        public static void GetDerivative(float[] OriginalDat, int nLength, ref float[] DesDat, float TimeInterval)
        {//DesDat导数值
            // Forward difference producing nLength−1 values, and DesDat[nLength−1] is not written.
            // For [0, 2, 6] with interval 2 the result is [1, 2].
            for (int i = 0; i < nLength - 1; i++)
            {
                DesDat[i] = (OriginalDat[i + 1] - OriginalDat[i]) / TimeInterval;
            }
        }
        #endregion

        #region Public Method

        ///  <summary>
        /// 数据放大 取对数曲线
        ///  </summary>
        ///  <param name="d1">输入数据</param>
        ///  <param name="len">数据长度</param>
        ///  <param name="firstpoint">左界</param>
        ///  <param name="lastpoint">右界</param>
        ///  <param name="iExp">参数</param>
        public static void ExpAmplify(ref float[] d1, int len, int firstpoint, int lastpoint, int iExp)
        {
            // iExp ≤ 1 or an empty range leaves the data unchanged, and samples before firstpoint
            // are never touched.
            if (iExp <= 1) return;
            if (lastpoint <= firstpoint) return;
            // The gain grows as e^{base2·j} up to just below iExp, then stays at iExp from
            // lastpoint on. With iExp=4 on 0..3, indices 0–2 get ×1.41, ×2 and ×2.83, and index 3
            // onward gets ×4.
            float base2 = (float)Math.Log(iExp) / (lastpoint - firstpoint + 1);
            for (int i = firstpoint; i < lastpoint; i++)
            {
                int j = i - firstpoint + 1;
                float fKex = (float)(Math.Exp(base2 * j));
                d1[i] *= fKex;
            }
            for (int i = lastpoint; i < len; i++)
            {
                d1[i] *= iExp;
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="strPath">文件路径</param>
        public static void DeleteFile(string strPath)
        {
            // A missing path is skipped quietly, but File.Delete can still throw, for example on a
            // locked file.
            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }
        }
        #endregion
    }
}
