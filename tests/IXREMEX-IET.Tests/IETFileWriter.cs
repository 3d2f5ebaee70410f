/*
 * Writes an instrument data file field by field: a 40-byte header string, five ints holding the
 * part offsets, project info, sample parameters, channel parameters, sample data, and an analysis
 * record supplied by the caller. Every field has a fixed length, so all offsets follow from the
 * hammer count, channel count and sample length. Open reads those bytes back through each CAppFile
 * part in the application's order, so tests can check reading without the open routine that needs
 * App.
 */
using System;
using System.IO;
using System.Text;

namespace OBDATEC.Tests
{
    /// <summary>
    /// 按 src/Info/FileIET/FileIET.cs 中的布局逐字节写出仪器数据文件
    /// </summary>
    internal sealed class IETFileWriter
    {
        /// <summary>
        /// Written into a 40-byte field; the bytes after its 26 characters stay zero.
        /// </summary>
        public const string Header = "IXREMEX-IET-2.0.0-20190301";
        /// <summary>
        /// Twelve texts in project info order. Indices 8 to 10 get 20-byte fields and the others
        /// get 100-byte fields.
        /// </summary>
        public static readonly string[] ProjectTexts =
        {
            "滨江大桥检测工程", "梁-01", "测区3", "LF-07", "BS-02", "中铁施工单位", "省建筑检测中心",
            "张工", "2019-03-01", "10:20:30", "2018-12-01", "备注：无"
        };
        public const float PoissonRatio = 0.2f;
        public const float Interval = 2.0f;
        public const float Section = 0.96f;
        public const int Speed = 4000, Sensor1Dis = 100, Sensor2Dis = 200, HammerDis = 150, DeltaDistance = 300,
            Thickness = 250, ConcreteGrade = 3, HighPass = 500, LowPass = 20000;

        /// <summary>
        /// The single stream every call appends to. Position is its write offset, which Device uses
        /// to check the layout.
        /// </summary>
        private readonly MemoryStream stream = new MemoryStream();

        public int Position
        {
            get { return (int)stream.Position; }
        }

        public IETFileWriter Text(string text, int length)
        {
            // A new array starts zeroed, so a short text is padded with zeros. The encoded text
            // must fit in length bytes.
            byte[] field = new byte[length];
            Encoding.GetEncoding("GB2312").GetBytes(text, 0, text.Length, field, 0);
            stream.Write(field, 0, length);
            return this;
        }

        public IETFileWriter Int(int value)
        {
            // Four bytes in the machine's byte order, as BitConverter gives them.
            stream.Write(BitConverter.GetBytes(value), 0, 4);
            return this;
        }

        public IETFileWriter Float(float value)
        {
            stream.Write(BitConverter.GetBytes(value), 0, 4);
            return this;
        }

        public IETFileWriter Bool(bool value)
        {
            // Booleans take one byte: 1 for true, 0 for false.
            stream.WriteByte(value ? (byte)1 : (byte)0);
            return this;
        }

        public IETFileWriter Zeros(int count)
        {
            stream.Write(new byte[count], 0, count);
            return this;
        }

        public byte[] ToArray()
        {
            return stream.ToArray();
        }

        /// <summary>
        /// 每个采样点的值：锤击*1000 + 通道*100 + 点号
        /// </summary>
        public static float Sample(int hammer, int chn, int i)
        {
            // For example, hammer 2, channel 1, point 15 gives 2115. Values this small are exact
            // in a float, so equality checks are reliable.
            return hammer * 1000 + chn * 100 + i;
        }

        /// <summary>
        /// 写出整个仪器文件，最后一段分析记录由 analy 写出（从标志开始）
        /// </summary>
        public static byte[] Device(string header, int testType, int sampleModel, int sensorNo, int channels,
            int hammers, int sampleLen, Action<IETFileWriter> analy)
        {
            IETFileWriter w = new IETFileWriter();
            w.Text(header, 40);
            // The header is 40 bytes and the five offsets take 20, so project info starts at 60.
            // Project info is 4 + 9*100 + 3*20 + 4 = 968 bytes, sample parameters are 4 + 15*4 =
            // 64, and channel parameters are 4 + 4 = 8.
            int proInfoPos = 60;
            int sampleParaPos = proInfoPos + 968;
            int channelParaPos = sampleParaPos + 64;
            int sampleDataPos = channelParaPos + 8;
            // Sample data starts with an 8-byte tag and hammer count. Then, for each hammer and
            // channel, come an 8-byte label and sampleLen floats. For 3 hammers, 2 channels and 16
            // points this gives 1108 + 6*72 = 1540.
            int analyResultPos = sampleDataPos + 8 + hammers * channels * (8 + 4 * sampleLen);
            w.Int(proInfoPos).Int(sampleParaPos).Int(channelParaPos).Int(sampleDataPos).Int(analyResultPos);

            w.Text("GCXX", 4);
            for (int i = 0; i < ProjectTexts.Length; i++)
            {
                w.Text(ProjectTexts[i], i >= 8 && i <= 10 ? 20 : 100);
            }
            w.Float(PoissonRatio);

            w.Text("SYCS", 4).Int(testType).Int(sampleModel).Int(sensorNo).Int(sampleLen).Float(Interval).Float(Section)
                .Int(Speed).Int(Sensor1Dis).Int(Sensor2Dis).Int(HammerDis).Int(DeltaDistance).Int(Thickness).Int(ConcreteGrade)
                .Int(HighPass).Int(LowPass);

            w.Text("TDCS", 4).Int(channels);

            w.Text("SYSJ", 4).Int(hammers);
            for (int h = 0; h < hammers; h++)
            {
                for (int c = 0; c < channels; c++)
                {
                    string letter = channels == 1 && sensorNo == 2 ? "B" : (c == 0 ? "A" : "B");
                    // Labels such as "A00000" fill 6 of their 8 bytes; the rest are zero.
                    w.Text(letter + "0000" + h, 8);
                    for (int i = 0; i < sampleLen; i++)
                    {
                        w.Float(Sample(h, c, i));
                    }
                }
            }

            // Makes sure the offsets written into the header match the bytes actually written.
            // Without this check the record could start somewhere other than AnalyseResultPos.
            if (w.Position != analyResultPos)
            {
                throw new InvalidOperationException("布局与位置不符");
            }
            // The callback writes the record starting with its tag, and nothing follows the
            // record.
            analy(w);
            return w.ToArray();
        }

        /// <summary>
        /// 按 CAppFile.OpenFile 的顺序读入各段（OpenFile 开头用到 App，测试中不能直接调用）
        /// </summary>
        public static CAppFile Open(byte[] filedata)
        {
            CAppFile f = new CAppFile();
            f.fileHeader.Read(filedata);
            // The five offsets start right after the 40-byte header string.
            f.ParaPos.Read(filedata, 40);
            f.projectInfo.Read(filedata, f.ParaPos.ProInfoPos);
            f.samplePara.Read(filedata, f.ParaPos.SampleParaPos);
            f.chanPara.Read(filedata, f.ParaPos.ChannelParaPos);
            // This read needs the channel count and sample length from the parts read before it,
            // so the order of these reads cannot change.
            f.sampleData.Read(filedata, f.ParaPos.SampleDataPos, f.chanPara.Channels, f.samplePara.SampleLen);
            // Type 4 reads the crack record. Type 5 chooses by sample model, and any other type or
            // model leaves every analysis part unread.
            if (f.samplePara.TestType == 4)
            {
                f.crackAnaly.Read(filedata, f.ParaPos.AnalyseResultPos);
            }
            else if (f.samplePara.TestType == 5)
            {
                if (f.samplePara.SampleModel == 0)
                {
                    f.singleChannelAnaly.Read(filedata, f.ParaPos.AnalyseResultPos);
                }
                else if (f.samplePara.SampleModel == 1)
                {
                    f.doubleChannelAnaly.Read(filedata, f.ParaPos.AnalyseResultPos);
                }
            }
            return f;
        }
    }
}
