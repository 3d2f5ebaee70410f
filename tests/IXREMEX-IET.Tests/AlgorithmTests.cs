/*
 * Checks the signal routines of myAlgorithm and the FileVersion header against results worked out
 * by hand. Tones builds test signals as sums of unit sines, with the sample interval in
 * microseconds. Amplitude measures how much of one frequency a filtered signal still holds, and
 * the filter test feeds one into the other. FilterAmend is called on an instance; the other
 * routines are called on the class. The last test writes a version header with GetVersionBytes and
 * parses it back.
 */
using System;
using System.Text;
using Xunit;

namespace OBDATEC.Tests
{
    /// <summary>
    /// 算法与文件版本的测试
    /// </summary>
    public class AlgorithmTests
    {
        private static float[] Tones(int len, float interval, params float[] freqs)
        {
            float[] data = new float[len];
            for (int i = 0; i < len; i++)
            {
                foreach (float f in freqs)
                {
                    // The phase is f·i·interval/1e6 cycles, so f is in hertz and interval in
                    // microseconds; with interval 10 and f 1000, one period spans 100 samples.
                    data[i] += (float)Math.Sin(2 * Math.PI * f * i * interval / 1e6);
                }
            }
            return data;
        }

        /// <summary>
        /// 信号后半段中某一频率分量的幅值
        /// </summary>
        private static double Amplitude(float[] data, float interval, float freq)
        {
            double re = 0, im = 0;
            // Only the second half is measured, so whatever a filter does at the start of the data
            // is left out.
            int start = data.Length / 2;
            for (int i = start; i < data.Length; i++)
            {
                double w = 2 * Math.PI * freq * i * interval / 1e6;
                re += data[i] * Math.Cos(w);
                im += data[i] * Math.Sin(w);
            }
            // A unit sine over whole cycles gives a correlation magnitude of count/2, so the
            // factor 2/count turns the result back into an amplitude of about 1.
            return 2 * Math.Sqrt(re * re + im * im) / (data.Length - start);
        }

        [Fact]
        public void FFTS_FindsTheBinOfATone()
        {
            int n = 256;
            float[] re = new float[n];
            float[] im = new float[n];
            for (int i = 0; i < n; i++)
            {
                // The input has exactly 16 cycles in 256 samples, so the energy falls in bin 16;
                // only bins below n/2 are searched because a real input gives a mirrored upper
                // half.
                re[i] = (float)Math.Sin(2 * Math.PI * 16 * i / n);
            }
            myAlgorithm.FFTS(ref re, ref im, n);
            int peak = 0;
            double max = 0;
            for (int i = 0; i < n / 2; i++)
            {
                double mag = Math.Sqrt(re[i] * re[i] + im[i] * im[i]);
                if (mag > max)
                {
                    max = mag;
                    peak = i;
                }
            }
            Assert.Equal(16, peak);

            // 复数输入：e^(i2π·5n/N) 只落在第 5 个频点，虚部同实部一起按位反转
            for (int i = 0; i < n; i++)
            {
                re[i] = (float)Math.Cos(2 * Math.PI * 5 * i / n);
                im[i] = (float)Math.Sin(2 * Math.PI * 5 * i / n);
            }
            myAlgorithm.FFTS(ref re, ref im, n);
            for (int i = 0; i < n; i++)
            {
                // A unit complex exponential adds n ones in its bin, so bin 5 must have magnitude
                // 256 and every other bin about 0, to two decimal places.
                Assert.Equal(i == 5 ? n : 0, Math.Sqrt(re[i] * re[i] + im[i] * im[i]), 2);
            }
        }

        /// <summary>
        /// ComplexFFT 的长度取采样率最接近的2的幂，可能小于样本数（2500 -> 2048）；ComplexIFFT 不改调用者的虚部
        /// </summary>
        [Fact]
        public void ComplexFFT_RateRoundedDownToAPowerOfTwo_AndComplexIFFT_KeepsTheCallersImaginaryPart()
        {
            float[] spectrum;
            // The call returns 2048 for 2500 samples, not 4096, and the spectrum it returns has
            // the same length.
            Assert.Equal(2048, myAlgorithm.ComplexFFT(Tones(2500, 1, 16000), 2500, 2500, 1, out spectrum));
            Assert.Equal(2048, spectrum.Length);

            float[] real = { 1f, 2f, 3f, 4f };
            float[] imag = { 4f, 3f, 2f, 1f };
            float[] result = null;
            myAlgorithm.ComplexIFFT(real, imag, 4, ref result);
            Assert.Equal(new[] { 4f, 3f, 2f, 1f }, imag);
            // The first inverse sample is the mean of the real inputs, (1+2+3+4)/4 = 2.5.
            Assert.Equal(2.5f, result[0], 4);
        }

        /// <summary>
        /// FilterAmend：少于255点、奇数点的数据也能滤波
        /// </summary>
        [Theory]
        [InlineData(100)]
        [InlineData(301)]
        public void FilterAmend_ShortOrOddData_IsFiltered(int len)
        {
            float[] data = Tones(len, 10, 1000);

            new myAlgorithm().FilterAmend(data, len, 10, true, 5000);

            // Only finiteness is checked: the test requires that a length below 255 or an odd
            // length runs through and leaves no NaN or infinity in the data, which is filtered in
            // place.
            Assert.All(data, v => Assert.True(float.IsFinite(v)));
        }

        /// <summary>
        /// 梯形积分：每步加上前一点与当前点的平均值（再减去均值），0、2 交替的数据积分后处处为 0
        /// </summary>
        [Fact]
        public void DigitalIntegrate_AddsTheTrapezoidOfThePreviousAndCurrentSample()
        {
            float[] result = new float[4];

            myAlgorithm.DigitalIntegrate(new[] { 0f, 2f, 0f, 2f }, ref result, 4, 1f);

            // Each adjacent pair averages 1, which is also the mean of the data, so every step
            // adds 0 once the mean is taken off.
            Assert.Equal(new[] { 0f, 0f, 0f, 0f }, result);
        }

        [Fact]
        public void Filters_KeepOneToneOfTwoAndRemoveTheOther()
        {
            float interval = 10;
            // At a 10μs interval the rate is 100 kHz, and the 5000 Hz cutoff lies between the two
            // tones, 1000 Hz and 20000 Hz.
            float[] source = Tones(4000, interval, 1000, 20000);
            float[] low = new float[source.Length];
            float[] high = new float[source.Length];
            long cutOff = 5000;
            myAlgorithm.LowpassFilter(source, low, source.Length, interval, cutOff);
            myAlgorithm.HighpassFilter(source, high, source.Length, interval, cutOff);

            // The tone on the passing side must keep 90% to 110% of its amplitude, and the other
            // must drop below 0.05.
            Assert.InRange(Amplitude(low, interval, 1000), 0.9, 1.1);
            Assert.True(Amplitude(low, interval, 20000) < 0.05);
            Assert.InRange(Amplitude(high, interval, 20000), 0.9, 1.1);
            Assert.True(Amplitude(high, interval, 1000) < 0.05);
        }

        [Fact]
        public void GetAbsMaxValue_TakesTheLargestMagnitudeWithinTheLength()
        {
            float[] data = { 1f, -7f, 3f, 9f };
            int index;
            // A length of 3 covers only 1, -7 and 3, so the answer is 7, a magnitude without its
            // sign; with the full length, 9 wins at index 3.
            Assert.Equal(7f, myAlgorithm.GetAbsMaxValue(data, 3));
            Assert.Equal(9f, myAlgorithm.GetAbsMaxValue(data, 4, out index));
            Assert.Equal(3, index);
            // Null data gives float.MaxValue, not an exception.
            Assert.Equal(float.MaxValue, myAlgorithm.GetAbsMaxValue(null, 3));
        }

        [Fact]
        public void FileVersion_ParsesWhatItGeneratesAndRejectsAForeignHeader()
        {
            FileVersion version = new FileVersion();
            byte[] bytes = new byte[40];
            version.GetVersionBytes(ref bytes, 40);

            FileVersion read = new FileVersion();
            Assert.True(read.ParseFileVersion(bytes));
            Assert.Equal(myAppVersionInfo.AppVersion, read.VersionString);
            Assert.Equal(myAppVersionInfo.AppVersionDate, read.DateString);
            // FileSourceNum must equal the major number of AppVersion.
            Assert.Equal(byte.Parse(myAppVersionInfo.AppVersion.Split('.')[0]), read.FileSourceNum);

            byte[] foreign = new byte[40];
            // A header that GetVersionBytes did not write must be rejected.
            Encoding.UTF8.GetBytes("IXREMEX-IET-2.0.0-20190301").CopyTo(foreign, 0);
            Assert.False(new FileVersion().ParseFileVersion(foreign));
        }
    }
}
