/*
 * Builds instrument files byte for byte for the three analysis kinds (crack, single-channel and
 * double-channel) with IETFileWriter. It reads each file back through every part's Read in the
 * same order as the application's open routine, then checks every field against the values that
 * were written. The header check and the raw data length are private CAppFile methods, so the
 * tests call them by reflection. The static softType setting is shared, so it is changed only
 * inside try/finally and is always restored for later tests.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using OBDATEC.Info.FileIET;
using Xunit;

namespace OBDATEC.Tests
{
    public class FileIETTests
    {
        /// <summary>
        /// IETFileWriter.Text encodes with GB2312, and that encoding is only available after the
        /// code-page provider is registered, so this runs before any test builds a file.
        /// </summary>
        static FileIETTests()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Crack test (type 4), with two channels and three hammers. After its tag the record is
        /// 4+1+24+8+8+4+8+116 = 173 bytes, the size the crack tests subtract or add.
        /// </summary>
        private static byte[] CrackFile()
        {
            return IETFileWriter.Device(IETFileWriter.Header, 4, 1, 1, 2, 3, 16, w => w.Text("SYLF", 4).Bool(true)
                .Int(2).Int(110).Int(210).Int(160).Int(12).Int(40).Float(1.5f).Float(2.5f).Int(800).Int(15000)
                .Float(2048f).Int(3900).Int(87).Zeros(116));
        }

        /// <summary>
        /// Single-channel speed test (type 5, model 0, sensor 2, one channel). Its record is
        /// 4+1+24+128 = 157 bytes.
        /// </summary>
        private static byte[] SingleFile()
        {
            return IETFileWriter.Device(IETFileWriter.Header, 5, 0, 2, 1, 3, 16, w => w.Text("SYSS", 4).Bool(true)
                .Int(3).Int(600).Int(18000).Int(5).Int(240).Int(3600).Zeros(128));
        }

        /// <summary>
        /// Double-channel speed test (type 5, model 1, two channels, two hammers). Its record is
        /// 4+1+16+8+8+8+4+128 = 177 bytes.
        /// </summary>
        private static byte[] DoubleFile()
        {
            return IETFileWriter.Device(IETFileWriter.Header, 5, 1, 1, 2, 2, 16, w => w.Text("SYSD", 4).Bool(true)
                .Int(1).Int(320).Int(9).Int(30).Float(0.5f).Float(0.75f).Int(700).Int(16000).Float(1024f)
                .Float(0.9f).Int(4100).Zeros(128));
        }

        /// <summary>
        /// Checks every part that comes before the analysis record. Channel data is flattened
        /// hammer by hammer, with channels inside each hammer. For example, hammer 2, channel 1 of
        /// a two-channel file sits at index 2*2+1 = 5.
        /// </summary>
        private static void AssertDeviceParts(CAppFile f, int testType, int sampleModel, int sensorNo, int channels, int hammers)
        {
            Assert.Equal(IETFileWriter.ProjectTexts, new[]
            {
                f.projectInfo.StrProName, f.projectInfo.StructureNo, f.projectInfo.CheckRangeNo, f.projectInfo.CrackNo,
                f.projectInfo.SpeedNo, f.projectInfo.Builder, f.projectInfo.CheckCompany, f.projectInfo.Checker,
                f.projectInfo.CheckDay, f.projectInfo.CheckTime, f.projectInfo.BuildDay, f.projectInfo.Note
            });
            Assert.Equal(IETFileWriter.PoissonRatio, f.projectInfo.PoissonRatio);

            SamplePara p = f.samplePara;
            Assert.Equal(new[] { testType, sampleModel, sensorNo, 16 }, new[] { p.TestType, p.SampleModel, p.SensorNo, p.SampleLen });
            Assert.Equal(new[] { IETFileWriter.Interval, IETFileWriter.Section }, new[] { p.Interval, p.Section });
            Assert.Equal(new[]
            {
                IETFileWriter.Speed, IETFileWriter.Sensor1Dis, IETFileWriter.Sensor2Dis, IETFileWriter.HammerDis, IETFileWriter.DeltaDistance,
                IETFileWriter.Thickness, IETFileWriter.ConcreteGrade, IETFileWriter.HighPass, IETFileWriter.LowPass
            }, new[] { p.Speed, p.Sensor1Dis, p.Sensor2Dis, p.HammerDis, p.DeltaDistance, p.Thickness, p.ConcreteGrade, p.HighPass, p.LowPass });

            Assert.Equal(channels, f.chanPara.Channels);
            Assert.Equal(hammers, f.sampleData.Hammers);
            Assert.Equal(hammers * channels, f.sampleData.ChannelDatas.Count);
            for (int h = 0; h < hammers; h++)
            {
                for (int c = 0; c < channels; c++)
                {
                    ChannelData channelData = f.sampleData.ChannelDatas[h * channels + c];
                    // A one-channel file read by sensor 2 labels its data "B". Otherwise channel 0
                    // is "A" and any other channel is "B", so hammer 2 of the single file is
                    // "B00002".
                    string letter = channels == 1 && sensorNo == 2 ? "B" : (c == 0 ? "A" : "B");
                    Assert.Equal(letter + "0000" + h, channelData.HammerStr);
                    // Each point encodes its own hammer, channel and index, so a misplaced offset
                    // shows up as a wrong value rather than a matching zero.
                    Assert.Equal(Enumerable.Range(0, 16).Select(i => IETFileWriter.Sample(h, c, i)), channelData.Data);
                }
            }
        }

        [Fact]
        public void CrackFile_IsReadInOpenFileOrder()
        {
            byte[] file = CrackFile();

            CAppFile f = IETFileWriter.Open(file);

            Assert.False(f.fileHeader.IsFileAnalyseByPc);
            AssertDeviceParts(f, 4, 1, 1, 2, 3);
            CrackAnalysis a = f.crackAnaly;
            Assert.True(a.BIsAnalyse);
            Assert.Equal(new[] { 2, 110, 210, 160, 12, 40, 800, 15000, 3900, 87 },
                new[] { a.I32HammerNo, a.I32L1, a.I32L2, a.I32L3, a.I32IndexOne, a.I32IndexTwo, a.I32HighPass, a.I32LowPass, a.I32SurSpeed, a.I32CrackDepth });
            Assert.Equal(new[] { 1.5f, 2.5f, 2048f }, new[] { a.FA1Extend, a.FA2Extend, a.FTimeExpendP });
            // The analysis record is the last thing in a device file. Here the record starts at
            // 1540, so the file is 1540 + 173 = 1713 bytes long.
            Assert.Equal(f.ParaPos.AnalyseResultPos + 173, file.Length);
        }

        [Fact]
        public void SingleFile_IsReadInOpenFileOrder()
        {
            byte[] file = SingleFile();

            CAppFile f = IETFileWriter.Open(file);

            Assert.False(f.fileHeader.IsFileAnalyseByPc);
            AssertDeviceParts(f, 5, 0, 2, 1, 3);
            SingleChannelAnalysis a = f.singleChannelAnaly;
            Assert.True(a.BIsAnalyse);
            Assert.Equal(new[] { 3, 600, 18000, 5, 240, 3600 },
                new[] { a.I32HammerNo, a.I32HighPass, a.I32LowPass, a.I32SpectrumIndex, a.I32Thickness, a.I32SurSpeed });
            // The record starts at 1324 (1108 + 3*72), so the file is 1324 + 157 = 1481 bytes
            // long.
            Assert.Equal(f.ParaPos.AnalyseResultPos + 157, file.Length);
        }

        [Fact]
        public void DoubleFile_AnalysedOnPc_IsReadInOpenFileOrder()
        {
            byte[] device = DoubleFile();
            // SaveFile：第12字节置'5'，PC分析结果紧接在仪器数据之后
            byte[] file = new byte[device.Length + 64];
            Buffer.BlockCopy(device, 0, file, 0, device.Length);
            // Byte 12 is the first version digit of the header string. Setting it to '5' (53)
            // makes IsFileAnalyseByPc read true; the unchanged files read false.
            file[12] = 53;
            for (int i = device.Length; i < file.Length; i++)
            {
                file[i] = 0xFF;
            }

            CAppFile f = IETFileWriter.Open(file);

            Assert.True(f.fileHeader.IsFileAnalyseByPc);
            AssertDeviceParts(f, 5, 1, 1, 2, 2);
            DoubleChannelAnalysis a = f.doubleChannelAnaly;
            Assert.True(a.BIsAnalyse);
            Assert.Equal(new[] { 1, 320, 9, 30, 700, 16000, 4100 },
                new[] { a.I32HammerNo, a.I32DeltaDistance, a.I32IndexOne, a.I32IndexTwo, a.I32HighPass, a.I32LowPass, a.I32SurSpeed });
            Assert.Equal(new[] { 0.5f, 0.75f, 1024f, 0.9f }, new[] { a.FA1Extend, a.FA2Extend, a.FTimeExpendP, a.FSectionFactor });
            // The record starts at 1396 (1108 + 4*72), and 1396 + 177 gives the device data
            // length.
            Assert.Equal(f.ParaPos.AnalyseResultPos + 177, device.Length);
        }

        [Fact]
        public void TruncatedSampleData_Throws()
        {
            byte[] file = CrackFile();
            // Cutting 173 + 10 bytes ends the file 10 bytes before the analysis record, inside the
            // floats of the last channel. Reading the sample data then runs past the end, and Open
            // has no catch, so the exception reaches the test.
            byte[] shortFile = new byte[file.Length - 173 - 10];
            Buffer.BlockCopy(file, 0, shortFile, 0, shortFile.Length);

            // OpenFile 捕获异常并返回 false
            Assert.ThrowsAny<ArgumentException>(() => IETFileWriter.Open(shortFile));
        }

        [Fact]
        public void Header_NotIXREMEXIET_IsRejected()
        {
            object appFile = new CAppFile();
            // Looks up the private instance method by name. A renamed method would make this null
            // and fail at Invoke.
            MethodInfo isFileRight = typeof(CAppFile).GetMethod("IsFileRight", BindingFlags.Instance | BindingFlags.NonPublic);
            byte[] file = CrackFile();
            byte[] analysed = (byte[])file.Clone();
            analysed[12] = 53;
            byte[] other = (byte[])file.Clone();
            // Overwrites the first 26 bytes with another header of the same length. That header
            // also has '5' at byte 12, so the rejection must come from the other characters, not
            // from the analysed flag.
            Encoding.ASCII.GetBytes("IXREMEX-PST-5.0.0-20160901").CopyTo(other, 0);

            Assert.True((bool)isFileRight.Invoke(appFile, new object[] { file }));
            Assert.True((bool)isFileRight.Invoke(appFile, new object[] { analysed }));
            Assert.False((bool)isFileRight.Invoke(appFile, new object[] { other }));
        }

        [Fact]
        public void RawDataLength_EndsAtTheDeviceAnalysisRecord()
        {
            object appFile = new CAppFile();
            MethodInfo getRawDataLength = typeof(CAppFile).GetMethod("GetRawDataLength", BindingFlags.Instance | BindingFlags.NonPublic);
            // GetRawDataLength depends on this static setting. Saving it here and restoring it in
            // finally keeps the values set below from reaching other tests.
            SoftType softType = myAppVersionInfo.softType;
            try
            {
                myAppVersionInfo.softType = SoftType.Crack;
                byte[] crack = CrackFile();
                // Under Crack, the raw data length of a crack file is the whole device file, so it
                // ends exactly where the 173-byte record ends.
                Assert.Equal(crack.Length, (int)getRawDataLength.Invoke(appFile, new object[] { crack }));

                // Single and double files are both measured under Speed, and each must also end at
                // its own record.
                myAppVersionInfo.softType = SoftType.Speed;
                byte[] single = SingleFile();
                byte[] dual = DoubleFile();
                Assert.Equal(single.Length, (int)getRawDataLength.Invoke(appFile, new object[] { single }));
                Assert.Equal(dual.Length, (int)getRawDataLength.Invoke(appFile, new object[] { dual }));
            }
            finally
            {
                myAppVersionInfo.softType = softType;
            }
        }
    }
}
