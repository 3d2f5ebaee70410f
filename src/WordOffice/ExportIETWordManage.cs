/*
 * Collects the data files to report on and keeps one of them as the current selection for report
 * editing. SetValue works from the project's open folder: it picks the files flagged for analysis,
 * finds the currently open file among them, loads each file, copies the selected file's messages
 * into its own message objects and builds a DataNode list. SetExportValue does the same for a
 * single given path. SwitchProMessage and SaveProMessage copy the four message groups between
 * LData[CurrentSelectIndex] and this object's properties in opposite directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBDATEC;
using System.Windows;

namespace OBDATEC
{
    /// <summary>
    /// Word导出类
    /// 
    /// </summary>
    public class ExportIETWordManage
    {
        /// <summary>
        /// Working copies of the selected file's messages, which report editing reads and changes;
        /// SaveProMessage writes them back.
        /// </summary>
        public CrackTestMessage CCrackTestMessage { get; set; } = new CrackTestMessage();//裂缝检测
        public DoubleTestMessage CDoubleTestMessage { get; set; } = new DoubleTestMessage();//双面对测相关参数声明
        public SingleTestMessage CSingleTestMessage { get; set; } = new SingleTestMessage();//单点检测
        public ProjectMessage CProjectMessage { get; set; } = new ProjectMessage();//项目基本信息
        /// <summary>
        /// True when the open file is one of the files flagged for analysis, as found by
        /// CurrentFileAnalyseAndSelectIndex.
        /// </summary>
        public bool IsCurrentOpenFileAnalyse = false;//当前文件是否在分析
        /// <summary>
        /// One array of file names per call to GetAnalyseFilePath. After ClearValue and one call it
        /// holds a single array, which is the only one the loading and matching methods read.
        /// </summary>
        public List<string[]> FilePath = new List<string[]>();
        public List<string> FileDocumentPath = new List<string>();
        /// <summary>
        /// Loaded data and the opened files are added in the same order, so LData[k] and
        /// LAppFile[k] describe the same file.
        /// </summary>
        public List<IETDataManage> LData = new List<IETDataManage>();
        public List<CAppFile> LAppFile = new List<CAppFile>();
        /// <summary>
        /// Index into LData of the file whose messages are being edited. ClearValue leaves it
        /// unchanged, so it keeps its old value until one of the setup paths sets it.
        /// </summary>
        public int CurrentSelectIndex = -1;
        ////以上是参数传递的变量
        public List<DataNode> LDataNode = new List<DataNode>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExportIETWordManage()
        {

        }

        /// <summary>
        /// 获取选择分析的路径
        /// </summary>
        public void GetAnalyseFilePath()
        {
            //设置FilePath
            List<string> ListTemp = new List<string>();
            // FileOpenDocumentIndex is used as 1-based. For flags [true,false,true] and names
            // [a,b,c], the array added is [a,c].
            for (int i = 0; i < App.FileProject.IsFileAnalyse[App.FileProject.FileOpenDocumentIndex- 1].Length; i++)
            {
                if (App.FileProject.IsFileAnalyse[App.FileProject.FileOpenDocumentIndex - 1][i])
                {
                    ListTemp.Add(App.FileProject.FilePath[App.FileProject.FileOpenDocumentIndex - 1][i]);
                }
            }
            FilePath.Add(ListTemp.ToArray());
        }

        /// <summary>
        /// 获取需要分析的文件内数据
        /// </summary>
        public void GetAnalyseFiledata()
        {
            //获取数据
            for (int i = 0; i < FilePath[0].Length; i++)
            {
                CAppFile appFile = new CAppFile();
                IETDataManage GData = new IETDataManage();
                // Each name is joined to the open folder path with a backslash before the file is
                // opened.
                string file = App.FileProject.FileDocumentPath[App.FileProject.FileOpenDocumentIndex - 1] + "\\" + FilePath[0][i];
                appFile.OpenFile(file);
                GData.SetValue(appFile);
                // Overwrites whatever SetValue left in CheckBase with the value held by
                // App.GIETDataManage, so every loaded file uses the same setting.
                GData.CProjectMessage.CheckBase = App.GIETDataManage.CProjectMessage.CheckBase;
                LData.Add(GData);
                LAppFile.Add(appFile);
            }
        }

        /// <summary>
        /// 获取需要分析的文件内数据
        /// </summary>
        public void GetFilePathAnalyse(List<string> PathList)
        {
            //获取数据            
            for (int i = 0; i < PathList.Count; i++)
            {
                // Same loading as GetAnalyseFiledata, but with full paths given directly instead
                // of names joined to the project folder.
                CAppFile appFile = new CAppFile();
                IETDataManage GData = new IETDataManage();
                appFile.OpenFile(PathList[i]);
                GData.SetValue(appFile);
                // CheckBase again comes from App.GIETDataManage, overwriting the per-file value.
                GData.CProjectMessage.CheckBase = App.GIETDataManage.CProjectMessage.CheckBase;
                LData.Add(GData);
                LAppFile.Add(appFile);
            }
        }

        /// <summary>
        /// 根据当前的文件是否包含需要分析的文件来设置全局篇变量
        /// </summary>
        public bool CurrentFileAnalyseAndSelectIndex()
        {
            // Rebuilds each full path and compares it with the open file's path using
            // culture-aware, case-sensitive CompareTo. With names [a,c] and c open, the result is
            // true and the index is 1.
            bool IsContainCurrentFile = false;
            int index = 0;
            for (int i = 0; i < FilePath[0].Length; i++)
            {
                if ((App.FileProject.FileDocumentPath[App.FileProject.FileOpenDocumentIndex - 1] + "\\" + FilePath[0][i]).CompareTo(App.FileProject.OpenFile) == 0)
                {
                    IsContainCurrentFile = true;
                    break;
                }
                index++;
            }
            if (IsContainCurrentFile)//包含则
            {
                CurrentSelectIndex = index;
            }
            else
            {
                // With no match the first file is selected, which still needs at least one file to
                // exist for SwitchProMessage.
                CurrentSelectIndex = 0;//不包含的话则设置为0  
            }
            return IsContainCurrentFile;
        }

        /// <summary>
        /// 获取数据节点
        /// </summary>
        public void SetLDataNode()
        {
            // Row numbers start at 1, while DataIndex counts every file from 0 across all FilePath
            // arrays, keeping it in step with LData's order.
            LDataNode.Clear();
            //设置LDataNode//活动文件
            int activeIndex = 0;
            int number = 1;
            for (int i = 0; i < FilePath.Count; i++)
            {
                for (int j = 0; j < FilePath[i].Length; j++)
                {
                    // Builds each row's full path from the open folder, the same way
                    // GetAnalyseFiledata does.
                    string fileName = App.FileProject.FileDocumentPath[App.FileProject.FileOpenDocumentIndex - 1] + "\\" + FilePath[i][j];

                    DataNode node = new DataNode();
                    node.Number = number;//编号
                    node.FileName = FilePath[i][j];//文件名称
                    node.FilePath = fileName;
                    string strID = string.Empty;
                    string strTestResult = string.Empty;
                    // Crack files report depth in mm, while single and double tests report
                    // apparent speed in m/s. Other types get an empty ID and result.
                    if (LData[j].EInfoType == InfoType.Crack)
                    {
                        strID = LData[activeIndex].CCrackTestMessage.StrCrackID;
                        strTestResult = "裂缝深度为" + LData[activeIndex].CCrackTestMessage.I32D.ToString() + "mm";
                    }
                    else if (LData[j].EInfoType == InfoType.Single)
                    {
                        strID = LData[activeIndex].CSingleTestMessage.StrTestDotID;
                        strTestResult = "表观波速为" + LData[activeIndex].CSingleTestMessage.I32SurSpeed.ToString() + "m/s";
                    }
                    else if (LData[j].EInfoType == InfoType.Double)
                    {
                        strID = LData[activeIndex].CDoubleTestMessage.StrTestDotID;
                        strTestResult = "表观波速为" + LData[activeIndex].CDoubleTestMessage.I32SurSpeed.ToString() + "m/s";
                    }
                    node.ID = strID;//编号
                    node.ReportDate = DateTime.Now;
                    // CheckDay has to be convertible by Convert.ToDateTime, otherwise building the
                    // rows stops with an exception.
                    node.TestDate = Convert.ToDateTime(LData[activeIndex].CProjectMessage.CheckDay);//检测日期
                    node.TestResult = strTestResult;
                    node.DataIndex = activeIndex;
                    LDataNode.Add(node);
                    activeIndex++;
                    number++;
                }
            }
        }

        /// <summary>
        /// 获取数据节点
        /// </summary>
        /// <param name="PathList"></param> 
        public void SetFilePathLDataNode(List<string> PathList)
        {
            // LData must already hold one entry per path in the same order, as GetFilePathAnalyse
            // leaves it.
            LDataNode.Clear();
            //设置LDataNode
            int activeIndex = 0;
            int number = 1;
            for (int i = 0; i < PathList.Count; i++)
            {
                DataNode node = new DataNode();
                node.Number = number;//编号
                // Keeps the text after the last backslash, or the whole string when there is none.
                // For example, folder\A1.dat becomes A1.dat.
                string fileName = PathList[i].Remove(0, PathList[i].LastIndexOf('\\') + 1);
                // Then drops the last extension, so A1.dat becomes A1. A name without a dot stays
                // as it is.
                int dotIndex = fileName.LastIndexOf('.');
                if (dotIndex >= 0)
                {
                    fileName = fileName.Remove(dotIndex);
                }

                node.FileName = fileName;//文件名称
                node.FilePath = PathList[i];
                string strID = string.Empty;
                string strTestResult = string.Empty;
                if (LData[i].EInfoType == InfoType.Crack)
                {
                    strID = LData[activeIndex].CCrackTestMessage.StrCrackID;
                    strTestResult = "裂缝深度为" + LData[activeIndex].CCrackTestMessage.I32D.ToString() + "mm";
                }
                else if (LData[i].EInfoType == InfoType.Single)
                {
                    strID = LData[activeIndex].CSingleTestMessage.StrTestDotID;
                    strTestResult = "表观波速为" + LData[activeIndex].CSingleTestMessage.I32SurSpeed.ToString() + "m/s";
                }
                else if (LData[i].EInfoType == InfoType.Double)
                {
                    strID = LData[activeIndex].CDoubleTestMessage.StrTestDotID;
                    strTestResult = "表观波速为" + LData[activeIndex].CDoubleTestMessage.I32SurSpeed.ToString() + "m/s";
                }
                node.ID = strID;//编号
                node.ReportDate = DateTime.Now;
                node.TestDate = Convert.ToDateTime(LData[activeIndex].CProjectMessage.CheckDay);//检测日期
                node.TestResult = strTestResult;
                node.DataIndex = activeIndex;
                LDataNode.Add(node);
                activeIndex++;
                number++;
            }
        }

        /// <summary>
        /// 设置值
        /// </summary>
        public void SetValue()
        {
            // The order matters: the selected index has to exist before GetAnalyseFiledata fills
            // LData, and SwitchProMessage indexes LData with it.
            ClearValue();//首先清除所有值
            //1、FilePath、IsCurrentOpenFileAnalyse 
            GetAnalyseFilePath();
            IsCurrentOpenFileAnalyse = CurrentFileAnalyseAndSelectIndex();
            //2、LData、CurrentSelectIndex、LAppFile
            GetAnalyseFiledata();
            //以上步骤应该先执行，后面的LDataNode应用到了CurrentSelectIndex
            SwitchProMessage();            
            //5、设置LDataNode
            SetLDataNode();            
        }

        /// <summary>
        /// 导出单个文档，根据路径设置
        /// </summary>
        /// <param name="strPath"></param>
        public void SetExportValue(string strPath)
        {
            // Loads a single path, so that file becomes the current one and the only row.
            ClearValue();//首先清除所有值
            //1、FilePath
            List<string> ListPath = new List<string>();
            ListPath.Add(strPath);
            //2、LData、LAppFile
            GetFilePathAnalyse(ListPath);          
            // Index 0 is the only file just loaded.
            CurrentSelectIndex = 0;
            SwitchProMessage();
            //3、设置LDataNode
            SetFilePathLDataNode(ListPath);
        }

        /// <summary>
        /// 根据CurrentSelectIndex切换全局信息
        /// </summary>
        public void SwitchProMessage()
        {
            //3、根据CurrentSelectIndex切换全局的CProjectMessage
            CProjectMessage.CopyValue(LData[CurrentSelectIndex].CProjectMessage);
            //4、根据CurrentSelectIndex切换CCrackTestMessage、CDoubleTestMessage、CSingleTestMessage
            CCrackTestMessage.CopyValue(LData[CurrentSelectIndex].CCrackTestMessage);
            // Each group is copied through CopyValue from the selected entry into this object's
            // own instance, so edits land here first and reach LData only through SaveProMessage.
            CDoubleTestMessage.CopyValue(LData[CurrentSelectIndex].CDoubleTestMessage);
            CSingleTestMessage.CopyValue(LData[CurrentSelectIndex].CSingleTestMessage);
        }

        /// <summary>
        /// 将报告界面编辑的信息写回CurrentSelectIndex对应的文件（SwitchProMessage的逆操作）
        /// </summary>
        public void SaveProMessage()
        {
            // Needs CurrentSelectIndex still to point at a valid LData entry from the last
            // SwitchProMessage.
            LData[CurrentSelectIndex].CProjectMessage.CopyValue(CProjectMessage);
            LData[CurrentSelectIndex].CCrackTestMessage.CopyValue(CCrackTestMessage);
            LData[CurrentSelectIndex].CDoubleTestMessage.CopyValue(CDoubleTestMessage);
            LData[CurrentSelectIndex].CSingleTestMessage.CopyValue(CSingleTestMessage);
        }

        /// <summary>
        /// 清除所有值
        /// </summary>
        public void ClearValue()
        {
            // LDataNode, CurrentSelectIndex and IsCurrentOpenFileAnalyse are not reset here; the
            // setup methods overwrite them afterwards.
            FilePath.Clear();//共享文档包括哪些文件
            FileDocumentPath.Clear();
            LData.Clear();// 将需要打开的文件序列中的数据集合
            LAppFile.Clear();//打开的需要分析的文件
        }
    }
}
