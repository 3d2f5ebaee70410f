/*
 * Tests the analysis path, using files built in memory by IETFileWriter (alias W) and opened into
 * CAppFile. SetValue is checked for files analysed on the device, files not analysed, and files
 * analysed on the PC; those carry 53 in byte 12 and PC saved results. CalCrackDepth and
 * CalSpectrumData are checked against depths and bins worked out by hand. The tests then check the
 * byte layout of AnalyseSaveResult.Write, the config round trip of CFileProject, its one-based
 * open indices, and SortFile over real files in a temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Xunit;
using W = OBDATEC.Tests.IETFileWriter;

namespace OBDATEC.Tests
{
    /// <summary>
    /// 分析流程的测试：载入波形、裂缝深度、频谱、分析结果写出、工程配置与文件排序
    /// </summary>
    public class AnalysisTests
    {
        static AnalysisTests()
        {
            // GB2312 is available in .NET Core only after the code-page provider is registered,
            // and Write and the assertions below both use it.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        private static byte[] CrackFile(bool analysed)
        {
            // Going by the assertions below, the device block after the tag and the analysed flag
            // holds: current index 2, L1 110, L2 210, L3 160, Index1 12, Index2 40, A1 1.5, A2
            // 2.5, high pass 800, low pass 15000, time 2048, speed 3900 and depth 87. Zero bytes
            // fill the rest.
            return W.Device(W.Header, 4, 1, 1, 2, 3, 16, w => w.Text("SYLF", 4).Bool(analysed)
                .Int(2).Int(110).Int(210).Int(160).Int(12).Int(40).Float(1.5f).Float(2.5f).Int(800).Int(15000)
                .Float(2048f).Int(3900).Int(87).Zeros(116));
        }

        private static float[] DeviceWave(int hammer, int chn)
        {
            // Gives the samples W wrote for one hammer and channel, 16 of them as in W.Device, for
            // comparison with what SetValue loads.
            return Enumerable.Range(0, 16).Select(i => W.Sample(hammer, chn, i)).ToArray();
        }

        /// <summary>
        /// 三种类型的 PC 分析结果；双通道 3 次锤击，每次锤击两条波形 -(10h+1)、-(10h+2)
        /// </summary>
        private static AnalyseSaveResult SavedResult()
        {
            AnalyseSaveResult r = new AnalyseSaveResult();
            CrackAnalyseSaveResult c = r.CCrackAnalyseSaveResult;
            c.StructID = "LF-梁01";
            c.I32WaveNumber = 1;
            c.I32SampleLen = 4;
            c.LCrackDatas.Add(new CrackData());
            c.LFWaveData.AddRange(new[] { new float[4], new float[4] });
            c.I32LLowPass.AddRange(new[] { 15000, 15000 });
            c.I32LHighPass.AddRange(new[] { 800, 800 });
            c.FLTimeExpend.Add(32f);
            c.I32LSurSpeed.Add(3900);
            SingleAnalyseSaveResult s = r.CSingleAnalyseSaveResult;
            s.StructID = "SS-梁01";
            s.I32WaveNumber = 1;
            s.I32SampleLen = 4;
            s.LSingleDatas.Add(new SingleData { SpectrumData = new float[4] });
            s.LFWaveData.Add(new float[4]);
            s.I32LLowPass.Add(18000);
            s.I32LHighPass.Add(600);
            s.FLTimeExpend.Add(32f);
            s.I32LSurSpeed.Add(3600);
            s.I32ConcreteRank = 5;
            DoubleAnalyseSaveResult d = r.CDoubleAnalyseSaveResult;
            d.StructID = "SD-梁01";
            d.I32SampleLen = 16;
            d.I32SelectWave = 3;
            d.I32ConcreteRank = 6;
            d.FSection = 0.85f;
            d.FPoissonRatio = 0.25f;
            for (int h = 0; h < 3; h++)
            {
                // Each hammer's two waves sit at LFWaveData[2h] and [2h+1], each filled with one
                // value so a test can see which came back; for example, h = 2 gives -21 and -22.
                d.LFWaveData.Add(Enumerable.Repeat(-(10f * h + 1), 16).ToArray());
                d.LFWaveData.Add(Enumerable.Repeat(-(10f * h + 2), 16).ToArray());
                d.LDoubleDatas.Add(new DoubleData { Index1 = h + 1, Index2 = h + 5, I32DeltaL = 300 + h, A1 = h, A2 = h });
                // Filters are stored per channel (two per hammer), while time and speed are stored
                // per hammer.
                d.I32LLowPass.AddRange(new[] { 10000 + 2 * h, 10001 + 2 * h });
                d.I32LHighPass.AddRange(new[] { 100 + 2 * h, 101 + 2 * h });
                d.FLTimeExpend.Add(500f + h);
                d.I32LSurSpeed.Add(4200 + h);
            }
            return r;
        }

        [Fact]
        public void SetValue_CrackFileAnalysedOnDevice_PutsEachHammersWavesAndTheDeviceAnalysis()
        {
            DataOperate op = new DataOperate();

            op.SetValue(W.Open(CrackFile(true)), InfoType.Crack);

            // Each of the three hammers becomes one Data entry, holding both channels.
            Assert.Equal(3, op.datas.Count);
            for (int h = 0; h < 3; h++)
            {
                Data d = op.datas[h];
                Assert.Equal(new[] { DeviceWave(h, 0), DeviceWave(h, 1) }, d.DataRet);
                Assert.Equal(d.DataRet, d.WaveData);
                Assert.Equal(new[] { h * 1000 + 15f, h * 1000 + 115f }, d.FMaxValue);
                CrackData c = d.CCrackData;
                Assert.Equal(new[] { 87, 110, 210, 160, 12, 40 }, new[] { c.I32CrackDepth, c.L1, c.L2, c.L3, c.Index1, c.Index2 });
                Assert.Equal(new[] { 1.5f, 2.5f, 2048f }, new[] { c.A1, c.A2, d.TimeExpend });
                Assert.Equal(new[] { 800, 800, 15000, 15000, 3900 }, d.HighPass.Concat(d.LowPass).Append(d.Speed));
            }
            Assert.Equal(2, op.CurIndex);
            Assert.Equal(new[] { 2f, 0.96f, 0.2f }, new[] { op.Interval, op.Section, op.FPoissonRatio });
        }

        [Fact]
        public void SetValue_CrackFileNotAnalysed_ReplacesThePreviousFileWithTheSampleParameters()
        {
            DataOperate op = new DataOperate();
            op.SetValue(W.Open(CrackFile(true)), InfoType.Crack);

            // The second file replaces the first, so the count stays 3 and does not become 6.
            op.SetValue(W.Open(CrackFile(false)), InfoType.Crack);

            Assert.Equal(3, op.datas.Count);
            Assert.Equal(1, op.CurIndex);
            for (int h = 0; h < 3; h++)
            {
                Data d = op.datas[h];
                CrackData c = d.CCrackData;
                // Without a device analysis, depth and indices are 0 and the distances come from
                // W's sample parameters.
                Assert.Equal(new[] { 0, W.Sensor1Dis, W.Sensor2Dis, W.HammerDis, 0, 0 }, new[] { c.I32CrackDepth, c.L1, c.L2, c.L3, c.Index1, c.Index2 });
                // TimeExpend is the 16 samples times W.Interval.
                Assert.Equal(new[] { h * 1000 + 15f, h * 1000 + 115f, 16 * W.Interval }, new[] { c.A1, c.A2, d.TimeExpend });
                Assert.Equal(new[] { W.HighPass, W.HighPass, W.LowPass, W.LowPass, W.Speed }, d.HighPass.Concat(d.LowPass).Append(d.Speed));
            }
        }

        /// <summary>
        /// PC 分析过的双通道文件：显示 PC 保存的波形与结果，原始波形留作恢复。
        /// AnalyseSaveResult.Read 经 ProjectMessage 的 setter 用到 App，故直接放入 OpenFile 会读出的对象。
        /// </summary>
        [Fact]
        public void SetValue_DoubleFileAnalysedOnPc_TakesTheSavedWavesAndResultsPerHammer()
        {
            // The device block holds values that differ from the saved PC result (DeltaL 320
            // against 300+h, speed 4100 against 4200+h), so the assertions show that the PC result
            // wins.
            byte[] file = W.Device(W.Header, 5, 1, 1, 2, 3, 16, w => w.Text("SYSD", 4).Bool(true)
                .Int(1).Int(320).Int(9).Int(30).Float(0.5f).Float(0.75f).Int(700).Int(16000).Float(1024f)
                .Float(0.9f).Int(4100).Zeros(128));
            file[12] = 53;
            CAppFile f = W.Open(file);
            f.analyseSaveResult = SavedResult();
            DataOperate op = new DataOperate();

            op.SetValue(f, InfoType.Double);

            Assert.Equal(3, op.datas.Count);
            for (int h = 0; h < 3; h++)
            {
                Data d = op.datas[h];
                // Hammer h takes saved waves 2h and 2h+1.
                Assert.Equal(f.analyseSaveResult.CDoubleAnalyseSaveResult.LFWaveData.Skip(2 * h).Take(2), d.DataRet);
                Assert.Equal(new[] { DeviceWave(h, 0), DeviceWave(h, 1) }, d.WaveData);
                Assert.Equal(new[] { h + 1, h + 5, 300 + h }, new[] { d.CDoubleData.Index1, d.CDoubleData.Index2, d.CDoubleData.I32DeltaL });
                Assert.Equal(new[] { 100 + 2 * h, 101 + 2 * h, 10000 + 2 * h, 10001 + 2 * h, 4200 + h },
                    d.HighPass.Concat(d.LowPass).Append(d.Speed));
                Assert.Equal(500f + h, d.TimeExpend);
            }
            // CurIndex 3 comes from the saved I32SelectWave and not from the device's index 1;
            // section, Poisson ratio and concrete rank also come from the saved result.
            Assert.Equal(3, op.CurIndex);
            Assert.Equal(new[] { 0.85f, 0.25f, 6f }, new[] { op.Section, op.FPoissonRatio, op.I32ConcreteRank });
        }

        /// <summary>
        /// 仪器未分析、PC 分析过的单通道文件：重新打开时恢复 PC 保存的波形、频谱与参数，不再自动选峰
        /// </summary>
        [Fact]
        public void SetValue_SingleFileAnalysedOnlyOnPc_TakesTheSavedWavesAndResults()
        {
            byte[] file = W.Device(W.Header, 5, 0, 1, 1, 3, 16, w => w.Text("SYSS", 4).Bool(false).Zeros(152));
            file[12] = 53;
            CAppFile f = W.Open(file);
            // The saved result object that Open created is filled in place, so SetValue reads
            // these values.
            SingleAnalyseSaveResult s = f.analyseSaveResult.CSingleAnalyseSaveResult;
            s.I32SelectWave = 2;
            s.FSection = 0.85f;
            s.FPoissonRatio = 0.25f;
            s.I32ConcreteRank = 4;
            for (int h = 0; h < 3; h++)
            {
                s.LFWaveData.Add(Enumerable.Repeat(-(h + 1f), 16).ToArray());
                s.LSingleDatas.Add(new SingleData { SpectrumData = Enumerable.Repeat(h + 0.5f, 16).ToArray(), IndexSpectrum = h + 3, Thickness = 200 + h });
                s.I32LHighPass.Add(600 + h);
                s.I32LLowPass.Add(18000 + h);
                s.FLTimeExpend.Add(20f + h);
                s.I32LSurSpeed.Add(3500 + h);
            }
            DataOperate op = new DataOperate();

            op.SetValue(f, InfoType.Single);

            for (int h = 0; h < 3; h++)
            {
                Data d = op.datas[h];
                Assert.Equal(s.LFWaveData[h], d.DataRet[0]);
                Assert.Equal(DeviceWave(h, 0), d.WaveData[0]);
                Assert.Equal(s.LSingleDatas[h].SpectrumData, d.CSingleData.SpectrumData);
                Assert.Equal(new[] { h + 3, 200 + h, 600 + h, 18000 + h, 3500 + h },
                    new[] { d.CSingleData.IndexSpectrum, d.CSingleData.Thickness, d.HighPass[0], d.LowPass[0], d.Speed });
                Assert.Equal(20f + h, d.TimeExpend);
            }
            // CurIndex 2 is the saved I32SelectWave.
            Assert.Equal(2, op.CurIndex);
            Assert.Equal(new[] { 0.85f, 0.25f, 4f }, new[] { op.Section, op.FPoissonRatio, op.I32ConcreteRank });
        }

        /// <summary>
        /// 锤击点距传感器1 L1=100mm、距裂缝 L3=150mm，传感器2在裂缝另一侧同样 150mm。
        /// 深度 200mm 时绕射路径 2×√(150²+200²)=500mm，直达路径 100mm，4000m/s 下时差 100μs，即 50 个 2μs 采样点
        /// </summary>
        private static DataOperate CrackPick(int index1, int index2)
        {
            // With CurIndex 2, only datas[1] is calculated; depth 87 marks a value that must stay
            // unchanged.
            DataOperate op = new DataOperate { Interval = 2f, CurIndex = 2 };
            for (int h = 0; h < 2; h++)
            {
                CrackData c = new CrackData { L1 = 100, L2 = 150, L3 = 150, Index1 = index1, Index2 = index2, I32CrackDepth = 87 };
                op.datas.Add(new Data { Speed = 4000, CCrackData = c });
            }
            return op;
        }

        [Fact]
        public void CalCrackDepth_FromTheTimeDifference_GivesTheDepthOfTheCurrentHammer()
        {
            // Index1 10 and Index2 60 are 50 samples apart, 100μs at 2μs per sample.
            DataOperate op = CrackPick(10, 60);

            op.CalCrackDepth();

            Assert.Equal(200, op.datas[1].CCrackData.I32CrackDepth);
            // The other hammer keeps 87, so only the current hammer is recalculated.
            Assert.Equal(87, op.datas[0].CCrackData.I32CrackDepth);
        }

        [Fact]
        public void CalCrackDepth_PathShorterThanTwiceL3_GivesZero()
        {
            // 时差 20μs：绕射路径 80+100=180mm，短于 2×150mm
            DataOperate op = CrackPick(10, 20);

            op.CalCrackDepth();

            // Half the path is 90mm, less than L3 = 150mm, so √(90²−150²) has no real value, and
            // the depth is expected to be 0.
            Assert.Equal(0, op.datas[1].CCrackData.I32CrackDepth);
        }

        [Fact]
        public void CalSpectrumData_PeaksAtTheBinOfTheToneFrequency()
        {
            // 2μs、256 点：31250Hz 落在第 31250×256×2e-6 = 16 个频点，幅值 N/2 按 314 归一化
            DataOperate op = new DataOperate { Interval = 2f, SampleLen = 256 };
            Data d = new Data();
            d.DataRet.Add(Enumerable.Range(0, 256).Select(i => (float)Math.Sin(2 * Math.PI * 31250 * i * 2e-6)).ToArray());
            d.FMaxValue.Add(1f);
            d.MoveH.Add(0);
            d.MoveV.Add(0);
            op.datas.Add(d);

            op.CalSpectrumData(0);

            float[] s = d.CSingleData.SpectrumData;
            // The peak is searched only in the first 128 bins, the non-mirrored half of 256.
            Assert.Equal(16, Array.IndexOf(s, s.Take(128).Max()));
            // 128/314 is about 0.408.
            Assert.Equal(128f / 314, s[16], 3);
        }

        /// <summary>
        /// SaveFile 的写法：仪器数据之后按 GetLength 分配，Write 从仪器数据末尾写起、恰好写满。
        /// Read 经 ProjectMessage 的 setter 用到 App，在 Linux 上不能运行，故不做往返
        /// </summary>
        [Theory]
        [InlineData(0, "LF-梁01", 448 + 4, 3900)]
        [InlineData(1, "SS-梁01", 4, 5)]
        [InlineData(2, "SD-梁01", 4, 6)]
        public void AnalyseSaveResult_Write_FillsExactlyTheLengthSaveFileAllocates(int type, string id, int fromEnd, int last)
        {
            AnalyseSaveResult r = SavedResult();
            byte[] device = CrackFile(true);
            int end = device.Length + r.GetLength(type);
            // Eight bytes past the computed end are set to 0xEE as a guard; they must survive,
            // which shows Write stops at the length GetLength gives.
            byte[] file = new byte[end + 8];
            Buffer.BlockCopy(device, 0, file, 0, device.Length);
            file.AsSpan(end).Fill(0xEE);

            r.Write(ref file, device.Length, type);

            // The device bytes before the offset must be unchanged.
            Assert.Equal(device, file.Take(device.Length));
            // Every type starts with the structure ID in a 100-byte GB2312 field padded with
            // zeros.
            Assert.Equal(id, Encoding.GetEncoding("GB2312").GetString(file, device.Length, 100).TrimEnd('\0'));
            // For cracks, speed 3900 sits 452 bytes before the end, so 448 bytes follow it; single
            // and double results end with their concrete rank, 5 and 6, in the last 4 bytes.
            Assert.Equal(last, BitConverter.ToInt32(file, end - fromEnd));
            Assert.All(file.Skip(end), b => Assert.Equal(0xEE, b));
        }

        /// <summary>
        /// 编号超过 100 字节（50 个汉字以上）时只写入放得下的整字，不占用其后的测试编号字段
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void AnalyseSaveResult_Write_TextLongerThanItsFieldStopsAtTheField(int type)
        {
            AnalyseSaveResult r = SavedResult();
            // In GB2312, 3 ASCII characters plus 60 characters of 2 bytes each make 123 bytes; 3 +
            // 48 characters use 99 bytes, and a 49th would need 101, so one byte stays zero.
            string id = "LF-" + new string('梁', 60);
            r.CCrackAnalyseSaveResult.StructID = r.CSingleAnalyseSaveResult.StructID = r.CDoubleAnalyseSaveResult.StructID = id;
            r.CCrackAnalyseSaveResult.StrTestID = r.CSingleAnalyseSaveResult.StrTestID = r.CDoubleAnalyseSaveResult.StrTestID = "T-01";
            byte[] file = new byte[r.GetLength(type)];

            r.Write(ref file, 0, type);

            Encoding gb2312 = Encoding.GetEncoding("GB2312");
            Assert.Equal(id.Substring(0, 3 + 48), gb2312.GetString(file, 0, 100).TrimEnd('\0'));
            // The test ID field starts at byte 100 and must be intact.
            Assert.Equal("T-01", gb2312.GetString(file, 100, 100).TrimEnd('\0'));
        }

        [Fact]
        public void MyBitConvert_BooleanInBytes_FitsInTheLastByte()
        {
            byte[] bytes = new byte[4];

            // The return value is the number of bytes written: 1 when the byte at index 3 fits, 0
            // when the start is at the end of the array.
            Assert.Equal(1, MyBitConvert.BooleanInBytes(true, bytes, 3));
            Assert.Equal(1, bytes[3]);
            Assert.Equal(0, MyBitConvert.BooleanInBytes(true, bytes, 4));
        }

        /// <summary>
        /// 按 MainWindow.SaveConfig / ReadConfig 的做法写出配置文件再读回，返回 IXREMEX_IET 节点
        /// </summary>
        private static XmlNodeList SaveAndLoadConfig(Action<XmlDocument, XmlElement> save)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = doc.CreateElement("IXREMEX_IET");
            doc.AppendChild(root);
            save(doc, root);
            // The config goes through a real temporary file, which is deleted in finally even when
            // the load fails.
            string path = Path.GetTempFileName();
            try
            {
                doc.Save(path);
                XmlDocument config = new XmlDocument();
                config.Load(path);
                return config.GetElementsByTagName("IXREMEX_IET");
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CFileProject_ConfigSavedThenRead_RestoresTheLastFile()
        {
            // The path has Chinese text, spaces, & and <> so the round trip must escape and
            // unescape them.
            string last = @"D:\检测数据\滨江 & <大桥>\LF-07.IETL";
            CFileProject read = new CFileProject();

            read.Read(SaveAndLoadConfig((doc, root) => new CFileProject { strCurPath = last }.Save(doc, root)));

            Assert.Equal(last, read.strCurPath);
        }

        [Fact]
        public void CFileProject_ConfigWithoutFileProject_KeepsTheCurrentPath()
        {
            CFileProject read = new CFileProject { strCurPath = "a.IETL" };

            // The config has no file project node, so Read must leave strCurPath as it was.
            read.Read(SaveAndLoadConfig((doc, root) => root.AppendChild(doc.CreateElement("DisplaySet"))));

            Assert.Equal("a.IETL", read.strCurPath);
        }

        /// <summary>
        /// 打开文件的下标：文件名大小写不同也找得到（Windows 的文件名不分大小写）；目录中没有时为 0，不留上一个文件的下标
        /// </summary>
        [Fact]
        public void CFileProject_UpdateOpenIndex_FindsTheFileWhateverItsCase_AndNoStaleIndex()
        {
            CFileProject p = new CFileProject();
            p.FileDocumentPath.Add(@"D:\检测数据");
            p.FilePath.Add(new[] { "a.IETL", "B.IETL" });
            p.IsFileAnalyse.Add(new[] { false, false });
            p.OpenFile = @"D:\检测数据\b.ietl";

            p.UpdateOpenIndex();
            // FileOpenIndex is one-based: B.IETL is second, so it gives 2, and case does not
            // matter.
            Assert.Equal(2, p.FileOpenIndex);

            p.OpenFile = @"D:\检测数据\c.IETL";
            p.UpdateOpenIndex();
            Assert.Equal(0, p.FileOpenIndex);
            // Index 0 means not found; SetCurrentOpenFileAnalyse then returns false and no flag
            // changes.
            Assert.False(p.SetCurrentOpenFileAnalyse());
            Assert.Equal(new[] { false, false }, p.IsFileAnalyse[0]);
        }

        /// <summary>
        /// 文件树节点相等：字段相同且每个子节点相同；叶节点与自身、与同字段的叶节点相等
        /// </summary>
        [Fact]
        public void FileTreeNode_Equals_ComparesTheFieldsAndEveryChild()
        {
            FileTreeNode leaf = new FileTreeNode { Name = "a.IETL", DispayName = "a" };
            Assert.True(leaf.Equals(leaf));
            Assert.True(leaf.Equals(new FileTreeNode { Name = "a.IETL", DispayName = "a" }));

            FileTreeNode last = new FileTreeNode { Name = "z.IETL" };
            FileTreeNode one = new FileTreeNode { Name = "目录" };
            FileTreeNode other = new FileTreeNode { Name = "目录" };
            one.Children.AddRange(new[] { leaf, last });
            other.Children.AddRange(new[] { new FileTreeNode { Name = "b.IETL" }, last });
            // The fields match but the first children differ, so the nodes are not equal.
            Assert.False(one.Equals(other));
            // Putting the same leaf instance in the first child makes every child match.
            other.Children[0] = leaf;
            Assert.True(one.Equals(other));
        }

        /// <summary>
        /// 两个目录的真实文件（c、b 已在 PC 上分析），按 GetPath 的步骤填好，打开的是 b 目录中的 b.IETL。
        /// 各排序后：每个目录的文件顺序、分析标记，以及打开文件的下标仍指向 b.IETL
        /// </summary>
        [Theory]
        [InlineData(FileSortType.BaseProName, "z;c a b", "0;101")]
        [InlineData(FileSortType.BaseFileName, "a b c;z", "011;0")]
        [InlineData(FileSortType.BaseTeseDate, "b c a;z", "110;0")]
        public void SortFile_OrdersEachFolderAndFollowsTheOpenFile(FileSortType sortType, string files, string analysed)
        {
            string root = Directory.CreateTempSubdirectory().FullName;
            try
            {
                CFileProject p = new CFileProject();
                // The first folder, b目录, holds c, a and b in that order; the second, a目录, holds z.
                foreach (string[] folder in new[] { new[] { "b目录", "c", "a", "b" }, new[] { "a目录", "z" } })
                {
                    string dir = Path.Combine(root, folder[0]);
                    Directory.CreateDirectory(dir);
                    string[] names = folder.Skip(1).Select(n => n + ".IETL").ToArray();
                    foreach (string name in names)
                    {
                        byte[] file = CrackFile(true);
                        // Byte 12 is 53 for c and b and 50 for a and z; the flags IsFileAnalyse
                        // reads from these files give the expected strings below.
                        file[12] = (byte)(name == "c.IETL" || name == "b.IETL" ? 53 : 50);
                        File.WriteAllBytes(Path.Combine(dir, name), file);
                    }
                    p.FileDocumentPath.Add(dir);
                    p.FilePath.Add(names);
                    p.IsFileAnalyse.Add(names.Select(n => new CAppFile().IsFileAnalyse(Path.Combine(dir, n))).ToArray());
                }
                p.OpenFile = p.FileDocumentPath[0] + "\\b.IETL";
                // The open file is b.IETL in the first folder, so the open indices are set before
                // sorting.
                p.UpdateOpenIndex();
                p.m_FileSortType = sortType;

                p.SortFile();

                // Folders are separated by ';'. By project name the folders swap and their files
                // keep their order; by file name each folder is sorted on its own.
                Assert.Equal(files, string.Join(";", p.FilePath.Select(f => string.Join(" ", f.Select(Path.GetFileNameWithoutExtension)))));
                // The analysed flags must move with their files; for example, a b c gives 011
                // because b and c were written as analysed.
                Assert.Equal(analysed, string.Join(";", p.IsFileAnalyse.Select(a => string.Concat(a.Select(b => b ? '1' : '0')))));
                // Every name must still exist in its own folder, so no file moves between folders.
                Assert.All(Enumerable.Range(0, 2), i => Assert.All(p.FilePath[i], n => Assert.True(File.Exists(Path.Combine(p.FileDocumentPath[i], n)))));
                // Both indices are one-based. After sorting by project name b目录 is second, so the
                // open file is at folder 2, file 3; after sorting by file name it is at folder 1,
                // file 2.
                Assert.Equal(p.OpenFile, p.FileDocumentPath[p.FileOpenDocumentIndex - 1] + "\\" + p.FilePath[p.FileOpenDocumentIndex - 1][p.FileOpenIndex - 1]);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
