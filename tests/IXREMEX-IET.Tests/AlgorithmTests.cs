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
            int start = data.Length / 2;
            for (int i = start; i < data.Length; i++)
            {
                double w = 2 * Math.PI * freq * i * interval / 1e6;
                re += data[i] * Math.Cos(w);
                im += data[i] * Math.Sin(w);
            }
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
        }

        [Fact]
        public void Filters_KeepOneToneOfTwoAndRemoveTheOther()
        {
            float interval = 10;
            float[] source = Tones(4000, interval, 1000, 20000);
            float[] low = new float[source.Length];
            float[] high = new float[source.Length];
            long cutOff = 5000;
            myAlgorithm.LowpassFilter(source, low, source.Length, interval, cutOff);
            myAlgorithm.HighpassFilter(source, high, source.Length, interval, cutOff);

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
            Assert.Equal(7f, myAlgorithm.GetAbsMaxValue(data, 3));
            Assert.Equal(9f, myAlgorithm.GetAbsMaxValue(data, 4, out index));
            Assert.Equal(3, index);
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
            Assert.Equal(byte.Parse(myAppVersionInfo.AppVersion.Split('.')[0]), read.FileSourceNum);

            byte[] foreign = new byte[40];
            Encoding.UTF8.GetBytes("IXREMEX-IET-2.0.0-20190301").CopyTo(foreign, 0);
            Assert.False(new FileVersion().ParseFileVersion(foreign));
        }
    }
}
