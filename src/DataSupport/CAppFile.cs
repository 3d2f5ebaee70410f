/*
 * Loads and saves instrument test files. OpenFile reads the whole file, checks its signature,
 * keeps a copy of the bytes up to the point where PC results are appended, and parses the header,
 * section positions, project, sample, channel and waveform sections plus the analysis block at
 * AnalyseResultPos. When the header marks the file as analysed on the PC, the result block stored
 * after that copied prefix is parsed too. SaveFile rebuilds the file from the kept prefix followed
 * by freshly gathered results, so OpenFile must succeed before any save.
 */
using System;
using System.Text;
using System.IO;
using System.Windows;
using OBDATEC.Info.FileIET;

namespace OBDATEC
{
    /// <summary>
    /// 存储文件加载类
    /// </summary>
    public class CAppFile
    {
        #region 变量&属性
        #region 变量
        /// <summary>
        /// 文件头/软件类型标志变量
        /// </summary>
        const string proMark = "GCXX";
        /// <summary>
        /// 采样参数标志变量
        /// </summary>
        const string sampleMark = "SYCS";
        /// <summary>
        /// 通道参数标志变量
        /// </summary>
        const string channelMark = "TDCS";
        /// <summary>
        /// 采样数据标志变量
        /// </summary>
        const string sampleDataMark = "SYSJ";
        /// <summary>
        /// 单通道测试结果标志变量
        /// </summary>
        const string SingleMark = "SYSS";
        /// <summary>
        /// 双通道测试结果标志变量
        /// </summary>
        const string DoubleMark = "SYSD";
        /// <summary>
        /// 测裂缝
        /// </summary>
        const string CrackMark = "SYLF";
        /// <summary>
        /// 原始文件
        /// </summary>
        byte[] orgBuff;
        /// <summary>
        /// 原始文件长度
        /// </summary>
        int orgLen;
        #endregion

        #region 属性
        /// <summary>
        /// 文件头
        /// </summary>
        public FileHeader fileHeader { get; set; }
        /// <summary>
        /// 参数位置
        /// </summary>
        public ParaPos ParaPos { get; set; }
        /// <summary>
        /// 工程信息
        /// </summary>
        public ProjectInfo projectInfo { get; set; }
        /// <summary>
        /// 波形参数
        /// </summary>
        public SamplePara samplePara { get; set; }
        /// <summary>
        /// 通道参数
        /// </summary>
        public ChanPara chanPara { get; set; }
        /// <summary>
        /// 样本数据
        /// </summary>
        public SampleData sampleData { get; set; }
        /// <summary>
        /// 单通道弹性波分析
        /// </summary>
        public SingleChannelAnalysis singleChannelAnaly { get; set; }
        /// <summary>
        /// 双通道弹性波分析
        /// </summary>
        public DoubleChannelAnalysis doubleChannelAnaly { get; set; }
        /// <summary>
        /// 测裂缝分析
        /// </summary>
        public CrackAnalysis crackAnaly { get; set; }
        /// <summary>
        /// 分析结果
        /// </summary>
        public AnalyseSaveResult analyseSaveResult { get; set; }
        /// <summary>
        /// 文件后缀名
        /// </summary>
        public string fileSuffixName { get; set; }
        /// <summary>
        /// 拷贝通道
        /// </summary>
        public int CopyChanNo { get; set; }
        /// <summary>
        /// 拷贝序号
        /// </summary>
        public int CopyIndex { get; set; }
        /// <summary>
        /// 单击次数
        /// </summary>
        public int ClickNum { get; set; }
        /// <summary>
        /// True only after the most recent OpenFile completed every read; OpenFile resets it first.
        /// </summary>
        public bool IsOpen { get; set; }
        /// <summary>
        /// 成像色标
        /// </summary>
        public string StrUnit { get; set; } = "cm/s";
        #endregion
        #endregion

        #region 类方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public CAppFile()
        {
            fileHeader = new FileHeader();
            ParaPos = new ParaPos();
            projectInfo = new ProjectInfo();
            samplePara = new SamplePara();
            chanPara = new ChanPara();
            sampleData = new SampleData();
            singleChannelAnaly = new SingleChannelAnalysis();
            doubleChannelAnaly = new DoubleChannelAnalysis();
            crackAnaly = new CrackAnalysis();
            analyseSaveResult = new AnalyseSaveResult();
            // The suffix is fixed at construction from the software type.
            fileSuffixName = GetFileSuffixName();
        }
        /// <summary>
        /// 析构函数
        /// </summary>
        ~CAppFile()
        {
        }
        /// <summary>
        /// 获取文件后缀名
        /// </summary>
        /// <returns></returns>
        string GetFileSuffixName()
        {
            // Crack builds get one suffix and speed builds another; any other software type gets
            // an empty suffix.
            if (myAppVersionInfo.softType == SoftType.Crack)//金属扶裂
            {
                return "IETL";
            }else if (myAppVersionInfo.softType == SoftType.Speed)//超声波速
            {
                return "IETS";
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 判断文件
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        bool IsFileRight(byte[] buffer)
        {
            bool IsRight = true;
            // The first 40 bytes are decoded as GB2312, NULs turned into spaces, trimmed and split
            // on '-'; the first two parts must equal the expected signature tokens. A header with
            // no '-' makes strings[1] throw, which OpenFile's catch turns into a false result.
            string str = Encoding.GetEncoding("gb2312").GetString(buffer, 0, 40).Replace('\0',' ').Trim();
            string[] strings = str.Split('-');
            if (strings[0] != "IXREMEX")
            {
                IsRight = false;
            }
            if (strings[1] != "IET")
            {
                IsRight = false;
            }
            return IsRight;
        }
        /// <summary>
        /// 获取信号数据长度
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        int GetRawDataLength(byte[] buffer)
        {
            int i = 0;
            // Reads the section positions from offset 40 into a local copy and, as a side effect,
            // loads the member samplePara so SampleModel can be checked.
            ParaPos paraPos = new ParaPos(); paraPos.Read(buffer, 40);
            i = paraPos.AnalyseResultPos;
            samplePara.Read(buffer, paraPos.SampleParaPos);
            if (myAppVersionInfo.softType == SoftType.Crack)//金属扶裂
            {
                // The prefix length is AnalyseResultPos plus a fixed size chosen by software type
                // and, for speed builds, by sample model. Example: AnalyseResultPos 1000 with
                // sample model 1 gives 1177; other types or models add nothing.
                i += 173;
            }else if (myAppVersionInfo.softType == SoftType.Speed)//超声波速
            {
                if (samplePara.SampleModel == 0)
                {
                    i += 157;
                }else if (samplePara.SampleModel == 1)
                {
                    i += 177;
                }
            }
            return i;
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filedata"></param>
        /// <returns></returns>
        bool saveFile(string path, byte[] filedata)
        {
            bool succeed = false;
            try
            {
                // A null array returns false without touching the disk, and FileMode.Create
                // replaces any existing file. The listed argument and I/O exceptions are shown in
                // a message box and yield false; other exception types propagate.
                if (filedata != null)
                {
                    using FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
                    Window mainW = Application.Current.MainWindow;
                    file.Write(filedata, 0, filedata.Length);
                    file.Flush();
                    file.Close();
                    succeed = true;
                }
                else
                {
                    succeed = false;
                }
            }
            catch (ArgumentException se)
            {
                MessageBox.Show(se.Message, "保存文件错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (FileNotFoundException fe)
            {
                MessageBox.Show(fe.Message, "保存文件错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (FileLoadException fel)
            {
                MessageBox.Show(fel.Message, "保存文件错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (IOException ioe)
            {
                MessageBox.Show(ioe.Message, "保存文件错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (UnauthorizedAccessException uae)
            {
                MessageBox.Show(uae.Message, "保存文件错误", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return succeed;
        }
        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool OpenFile(string filePath)
        {
            // Before loading, a modified file open in the main window is passed to SwitchOpenFile
            // and the modified flag is cleared.
            if (App.GIETDataManage.BIsModified && IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                App.GIETDataManage.SwitchOpenFile();
                App.GIETDataManage.BIsModified = false;
            }
            // IsOpen is cleared first, so any early return or exception below leaves it false,
            // while sections already parsed stay overwritten.
            IsOpen = false;
            try
            {
                using FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                long filelength = file.Length;

                byte[] filedata = new byte[filelength];
                file.Read(filedata, 0, (int)(filelength));
                file.Close();

                if (!IsFileRight(filedata))
                {
                  return false;
                }

                // orgBuff is sized from the computed prefix length and the copy is clamped to the
                // file length, so a shorter file leaves the tail of orgBuff zero. This prefix is
                // what SaveFile and SaveAsFile write back.
                orgLen = GetRawDataLength(filedata);
                int len = orgLen;
                orgBuff = new byte[len];
                if (len > filelength)
                {
                    len = (int)(filelength);
                }
                Buffer.BlockCopy(filedata, 0, orgBuff, 0, len);

                //读取文件头
                fileHeader.Read(filedata);
                //读取参数位置
                ParaPos.Read(filedata, 40);
                //读取工程信息
                projectInfo.Read(filedata, ParaPos.ProInfoPos);
                //读取采样参数
                samplePara.Read(filedata, ParaPos.SampleParaPos);
                //读取通道参数
                chanPara.Read(filedata, ParaPos.ChannelParaPos);
                //读取样本数据
                sampleData.Read(filedata, ParaPos.SampleDataPos,chanPara.Channels,samplePara.SampleLen);
                // Test type 4 reads a crack block; type 5 uses the sample model to pick single or
                // double channel, and any other model fails the open. Other test types skip this
                // step.
                if (samplePara.TestType == 4)//金属扶裂
                {
                    crackAnaly.Read(filedata, ParaPos.AnalyseResultPos);
                }else if (samplePara.TestType == 5)//超声波速
                {
                    if (samplePara.SampleModel == 0) {
                        singleChannelAnaly.Read(filedata, ParaPos.AnalyseResultPos); // 单通道
                    }else if (samplePara.SampleModel == 1) {
                        doubleChannelAnaly.Read(filedata, ParaPos.AnalyseResultPos); // 双通道
                    }
                    else
                    {
                        return false;
                    }
                }
                //读取分析结果数据段
                if (fileHeader.IsFileAnalyseByPc)
                {
                    // PC results start at orgLen and are read with codes 0, 1 or 2, the codes
                    // SaveFile uses when writing them; the block is only read when the header flag
                    // is set.
                    if (samplePara.TestType == 4)//金属扶裂
                    {
                        analyseSaveResult.Read(filedata, orgLen, 0);
                    }
                    else if (samplePara.TestType == 5)//超声波速
                    {
                        if (samplePara.SampleModel == 0)
                        {
                            analyseSaveResult.Read(filedata, orgLen, 1); // 单通道
                        }
                        else if (samplePara.SampleModel == 1)
                        {
                            analyseSaveResult.Read(filedata, orgLen, 2); // 双通道
                        }
                        else
                        {
                            return false;//超出范围
                        }
                    }
                }
                IsOpen = true;
                return true;
            }
            catch (Exception)
            {
                // Any exception while reading or parsing, such as a truncated file, makes the open
                // fail.
                return false;
            }
        }
        /// <summary>
        /// 判断文件是否进行过分析
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public bool IsFileAnalyse(string filepath)
        {
            using FileStream file = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            // Reads the whole file just to parse the header flag; exceptions are not caught here.
            long filelength = file.Length;
            byte[] filedata=new byte[filelength];
            file.Read(filedata,0,(int)filelength);
            file.Close();
            FileHeader fileheader = new FileHeader();
            fileheader.Read(filedata);
            return fileheader.IsFileAnalyseByPc;
        }
        /// <summary>
        /// 关闭文件
        /// </summary>
        public void CloseFile()
        {
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="iETDataManage"></param>
        /// <returns></returns>
        public bool SaveFile(string filePath, IETDataManage iETDataManage)
        {
            // Needs orgBuff and orgLen from a successful OpenFile; the new file is the original
            // prefix followed by a fresh result block.
            byte[] filedata = null;
            //resultType 用于判断分析结果的测试类型的数据 0.金属扶裂 1.单通道 2.双通道
            //获取分析结果
            analyseSaveResult.GetValue(iETDataManage);
            // Maps the info type to the 0/1/2 codes of AnalyseSaveResult, leaving 0 for an unknown
            // type. These codes must agree with what OpenFile derives from test type and sample
            // model, or the block is read with the wrong layout on reopen.
            int resultType = 0;
            if (iETDataManage.EInfoType == InfoType.Crack)
            {
                resultType = 0;
            }else if (iETDataManage.EInfoType == InfoType.Single)
            {
                resultType = 1;
            }else if (iETDataManage.EInfoType == InfoType.Double)
            {
                resultType = 2;
            }
            //获取分析结果数据
            analyseSaveResult.GetValue(iETDataManage);
            // The buffer is exactly the prefix plus the result length. Example: orgLen 1177 and a
            // double result of 50180 bytes give 51357 bytes.
            filedata = new byte[orgLen + analyseSaveResult.GetLength(resultType)];
            Buffer.BlockCopy(orgBuff, 0, filedata, 0, orgLen);
            // Byte 12 is set to 53 only in the new copy; orgBuff keeps its own value.
            filedata[12] = 53;
            analyseSaveResult.Write(ref filedata, orgLen, resultType);

            return saveFile(filePath, filedata);
        }
        public bool SaveAsFile(string filePath = "")
        {
            // Writes only the original prefix, dropping any result block, after setting byte 12 of
            // orgBuff itself to 50. With the default empty path FileStream throws
            // ArgumentException, which saveFile reports before returning false.
            orgBuff[12] = 50;
            return saveFile(filePath, orgBuff);
        }
        /// <summary>
        /// 返回文件类型，金属扶裂，单通道。双通道
        /// </summary>
        /// <returns></returns>
        public int FileType()
        {
            // Returns 1 for crack, 2 or 3 for single or double channel speed files, and 0
            // otherwise; these codes differ from the 0/1/2 result codes used with
            // AnalyseSaveResult.
            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                return 1;
            }else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                if (samplePara.SampleModel == 0)//单通道
                {
                    return 2;
                }else if(samplePara.SampleModel == 1)//双通道
                {
                    return 3;
                }
            }
            return 0;
            #endregion
        }
    }
}
