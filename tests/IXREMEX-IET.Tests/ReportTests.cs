/*
 * Tests the report pieces that run without App and WPF: which files a batch report keeps, the
 * report nodes built from loaded data, the standard text for each check-basis index, the usable
 * page area from the print settings, and the save record log. The info objects' setters go through
 * App, so values are put straight into private fields by reflection. Static paths are swapped
 * inside try/finally and restored, and temporary folders are deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using OBDATEC.WordOffice;
using Xunit;

namespace OBDATEC.Tests
{
    /// <summary>
    /// 报告的测试：批量报告的文件筛选与节点、检测依据的文字、页面设置给打印留出的区域。
    /// 报告本身（Word、XPS、BMP、打印、Excel）经 App 与 WPF，在 Linux 上不能运行
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// IETFileWriter encodes texts as GB2312, which needs the code-page provider registered
        /// first.
        /// </summary>
        static ReportTests()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// 设置私有字段：信息类的 setter 用到 App，这里直接放入 SetValue 会从文件得到的值
        /// </summary>
        private static void SetField(object target, string name, object value)
        {
            // GetField returns null for an unknown name, so a misspelt field fails here with a
            // NullReferenceException rather than passing silently.
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// The check day is given as a string; the report nodes later show it parsed as TestDate.
        /// </summary>
        private static IETDataManage Data(InfoType infoType, string strCheckDay)
        {
            IETDataManage data = new IETDataManage();
            data.EInfoType = infoType;
            SetField(data.CProjectMessage, "_CheckDay", strCheckDay);
            return data;
        }

        /// <summary>
        /// 批量报告（ReportWindow.GetAnalysedFilePaths）：列表中的文件只留下在PC上分析过的（文件头第12字节为'5'）
        /// </summary>
        [Fact]
        public void BatchList_KeepsOnlyTheFilesAnalysedOnThePc()
        {
            // A GUID-named folder keeps reruns and other tests from sharing files.
            string folder = Path.Combine(Path.GetTempPath(), "ReportTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // One hammer and two channels, followed by a crack record with its flag false and
                // 168 zero bytes. It is the same 173-byte size as the other crack records.
                byte[] device = IETFileWriter.Device(IETFileWriter.Header, 4, 1, 1, 2, 1, 16, w => w.Text("SYLF", 4).Bool(false).Zeros(168));
                byte[] analysed = (byte[])device.Clone();
                // The two files differ only in byte 12.
                analysed[12] = (byte)'5';
                string devicePath = Path.Combine(folder, "LF-06.IETL");
                string analysedPath = Path.Combine(folder, "LF-07.IETL");
                File.WriteAllBytes(devicePath, device);
                File.WriteAllBytes(analysedPath, analysed);

                CAppFile appFile = new CAppFile();

                // IsFileAnalyse takes a path and is used as the filter, so only the file with '5'
                // at byte 12 remains, in list order.
                Assert.Equal(new[] { analysedPath }, new[] { devicePath, analysedPath }.Where(appFile.IsFileAnalyse));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// SetExportValue 为每个文件建的报告节点：文件名去掉目录与扩展名，编号与结论按文件类型取，
        /// 节点已勾选，所以 GenerateWord（只输出勾选的节点）的批量报告含有该文件
        /// </summary>
        [Fact]
        public void ReportNodes_NameEachFileWithTheIdAndResultOfItsType_AndAreTicked()
        {
            IETDataManage crack = Data(InfoType.Crack, "2019-03-01");
            SetField(crack.CCrackTestMessage, "_StrCrackID", "LF-07");
            SetField(crack.CCrackTestMessage, "_I32D", 200);
            IETDataManage single = Data(InfoType.Single, "2019-03-02");
            SetField(single.CSingleTestMessage, "_StrTestDotID", "BS-02");
            SetField(single.CSingleTestMessage, "_I32SurSpeed", 3600);
            IETDataManage dual = Data(InfoType.Double, "2019-03-03");
            SetField(dual.CDoubleTestMessage, "_StrTestDotID", "BS-03");
            SetField(dual.CDoubleTestMessage, "_I32SurSpeed", 4100);
            ExportIETWordManage manage = new ExportIETWordManage();
            manage.LData.AddRange(new[] { crack, single, dual });
            // The third path has no extension and still gives "BS-03", so only the directory and
            // any extension are removed.
            List<string> paths = new List<string> { "D:\\检测\\LF-07.IETL", "D:\\检测\\BS-02.IETS", "D:\\检测\\BS-03" };

            manage.SetFilePathLDataNode(paths);

            Assert.Equal(new[] { "LF-07", "BS-02", "BS-03" }, manage.LDataNode.Select(node => node.FileName));
            Assert.Equal(paths, manage.LDataNode.Select(node => node.FilePath));
            Assert.Equal(new[] { "LF-07", "BS-02", "BS-03" }, manage.LDataNode.Select(node => node.ID));
            // The result text depends on the type: crack files use _I32D in millimetres, and both
            // speed types use _I32SurSpeed in metres per second.
            Assert.Equal(new[] { "裂缝深度为200mm", "表观波速为3600m/s", "表观波速为4100m/s" }, manage.LDataNode.Select(node => node.TestResult));
            Assert.Equal(new[] { new DateTime(2019, 3, 1), new DateTime(2019, 3, 2), new DateTime(2019, 3, 3) }, manage.LDataNode.Select(node => node.TestDate));
            // Number counts from 1, while DataIndex is the 0-based position of the data in LData.
            Assert.Equal(new[] { 1, 2, 3 }, manage.LDataNode.Select(node => node.Number));
            Assert.Equal(new[] { 0, 1, 2 }, manage.LDataNode.Select(node => node.DataIndex));
            Assert.All(manage.LDataNode, node => Assert.True(node.IsCheckOrNot));
        }

        /// <summary>
        /// 报告界面“检测依据”列表的序号（ProjectMessage.CheckBase）在 Word、XPS 与打印中写成的规范
        /// </summary>
        [Fact]
        public void CheckBase_IndexOfThePanelList_IsTheStandardTheReportPrints()
        {
            // Indices 0 to 3 give the four standard texts, and index 4, past the list, gives an
            // empty string.
            Assert.Equal(new[] { "JGJ/T 411-2017", "SL713-2015", "T/CECS G: J50-01-2019", "ASTM C1383-15", "" },
                Enumerable.Range(0, 5).Select(CMyWord.GetCheckBase));
        }

        /// <summary>
        /// 页面设置到打印：可用宽度为纸宽减左右边距（毫米换成1/96英寸），可用高度再减去页眉、页码、页脚所占，
        /// 与 LoadDocumentAndRender 留出的 PagePadding 一致；ReportDocumentRenderer 按它定表格宽度。
        /// 165mm = 623.6，252mm = 952.44，页眉12磅 = 16，页码10的两倍 = 20，页脚9磅 = 12
        /// </summary>
        [Fact]
        public void PageSettings_UsedArea_LeavesTheMarginsAndTheHeaderPageNumberAndFooter()
        {
            PrintPageInfo info = new PrintPageInfo();
            info.LeftMargin = 25f;
            info.RightMargin = 20f;
            info.TopMargin = 25f;
            info.BottomMargin = 20f;
            info.HeadHeight = 12f;
            info.PageNumHeight = 10f;
            info.FootHeight = 9f;

            // The width works out to about 623.6 but is compared with 623, so it is checked as a
            // whole number.
            Assert.Equal(623, info.UsedPageWidth);
            // With the flags off, the header, page number and footer heights are set but not
            // subtracted.
            Assert.Equal(952.44, info.UsedPageHeight, 2);

            info.IsCheckHead = true;
            info.IsPrintNumber = true;
            info.IsCheckFoot = true;

            // 952.44 − (16 + 20 + 12) = 904.44. The width is not changed by these flags.
            Assert.Equal(904.44, info.UsedPageHeight, 2);
        }

        /// <summary>
        /// 保存与报告的记录：能写时追加一行；记录文件写不了（如安装目录不可写）时不抛出，保存、报告与批量报告照常完成
        /// </summary>
        [Fact]
        public void SaveRecord_IsAppendedWhenWritable_AndAnUnwritableRecordDoesNotStopTheJob()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ReportTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // RecordFilePath is static, so it is saved here and restored in finally.
            string strRecordPath = AnalyseSaveRecord.RecordFilePath;
            try
            {
                AnalyseSaveRecord.RecordFilePath = Path.Combine(folder, "AnalyseSaveRecord.txt");
                AnalyseSaveRecord.SaveRecord("RSM表观波速", "工程", "项目", "a.IETS", "a.doc", 1);
                // The folder "无此目录" is never created, so this write fails, and SaveRecord must not
                // throw.
                AnalyseSaveRecord.RecordFilePath = Path.Combine(folder, "无此目录", "AnalyseSaveRecord.txt");
                AnalyseSaveRecord.SaveRecord("RSM表观波速", "工程", "项目", "b.IETS", "b.doc", 1);

                string[] lines = File.ReadAllLines(Path.Combine(folder, "AnalyseSaveRecord.txt"));
                // A single line proves the failed call wrote nothing. The text before the first
                // tab is not checked.
                Assert.EndsWith("\tRSM表观波速\t工程\t项目\ta.IETS\ta.doc\t1", Assert.Single(lines));
            }
            finally
            {
                AnalyseSaveRecord.RecordFilePath = strRecordPath;
                Directory.Delete(folder, true);
            }
        }
    }
}
