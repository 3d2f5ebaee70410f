/*
 * Tracks the folders and matching data files around the currently opened file in three parallel
 * structures, indexed alike: folder paths, per-folder arrays of file names, and per-file analysed
 * flags. GetPath is the entry point: it scans the open file's folder, locates the open file,
 * refreshes every flag from App.AppFile, then reorders by the chosen sort type. Open positions are
 * stored 1-based, with 0 meaning none, and each sort finds them again by name after reordering.
 * Save and Read persist only the last path, as a LastFile element under FileProject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections;
using System.Xml;
using OBDATEC.Tools;

namespace OBDATEC
{
    public class CFileProject
    {
        /// <summary>
        /// 文件排序方式
        /// </summary>
        public FileSortType m_FileSortType;

        /// <summary>
        /// Written directly by Read through the out argument and written out by Save as LastFile.
        /// </summary>
        private string _strCurPath = "";

        /// <summary>
        /// 工程当前路径
        /// </summary>
        public string strCurPath
        {
            get { return _strCurPath; }
            set { _strCurPath = value; }
        }

        /// <summary>
        /// 工程路径文件集合
        /// </summary>
        public List<string[]> FilePath { get; set; }

        /// <summary>
        /// 文档路径文件集合
        /// </summary>
        public List<string> FileDocumentPath { get; set; }

        /// <summary>
        /// 当前打开文件目录
        /// </summary>
        public String OpenFile { get; set; }

        /// <summary>
        /// 当前打开文件在文档路径集合中的下标
        /// </summary>
        public int FileOpenDocumentIndex { get; set; }

        /// <summary>
        /// 当前打开文件在文件集合中的下标
        /// </summary>
        public int FileOpenIndex { get; set; }

        /// <summary>
        /// 文件是否已经分析
        /// </summary>
        public List<Boolean[]> IsFileAnalyse { get; set; }

        /// <summary>
        /// Starts with empty collections and both indices at 0, meaning no folder or file is open
        /// yet.
        /// </summary>
        public CFileProject()
        {
            IsFileAnalyse = new List<Boolean[]>();
            FilePath = new List<string[]>();
            FileDocumentPath = new List<string>();
            OpenFile = string.Empty;
            FileOpenDocumentIndex = 0;
            FileOpenIndex = 0;
            // File-name order is the default that SortFile applies on each GetPath.
            m_FileSortType = FileSortType.BaseFileName;
        }

        ~CFileProject()
        {

        }

        /// <summary>
        /// 获取文件信息
        /// </summary>
        public void GetPath()
        {
            // Order matters: the folder entry must exist before UpdateOpenIndex searches it, and
            // the flags are rebuilt to match the new name arrays before SortFile moves names and
            // flags together.
            GetChildfilePath();
            UpdateOpenIndex();
            GetfileAnalyse();
            SortFile();
            
        }

        /// <summary>
        /// 设置当前打开文件分析文件
        /// </summary>
        /// <returns></returns>
        public Boolean SetCurrentOpenFileAnalyse()
        {
             Boolean flag = false;
             // Touches the array only when a file is open, using the 1-based indices minus one;
             // returns true only when the flag actually changed from false to true.
             if (FileOpenIndex > 0 && !IsFileAnalyse[FileOpenDocumentIndex-1][FileOpenIndex-1])
             {
                 IsFileAnalyse[FileOpenDocumentIndex - 1][FileOpenIndex - 1] = true;
                 flag = true;
             }
             return flag;
        }

        /// <summary>
        /// 设置当前打开文件非分析文件
        /// </summary>
        /// <returns></returns>
        public Boolean SetCurrentOpenFileNotAnalyse()
        {
            Boolean flag = false;
            // Mirror of the method above: true only when a set flag was cleared.
            if (FileOpenIndex > 0 && IsFileAnalyse[FileOpenDocumentIndex - 1][FileOpenIndex - 1])
            {
                IsFileAnalyse[FileOpenDocumentIndex - 1][FileOpenIndex - 1] = false;
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 更新打开文件对应下标
        /// </summary>
        public void UpdateOpenIndex()
        {
            // Splits at the last backslash; for a hypothetical C:\d\t1.dat the folder is C:\d and
            // the name t1.dat.
            string strDocumentPath = OpenFile.Remove(OpenFile.LastIndexOf('\\'));
            string strFileName = OpenFile.Remove(0,OpenFile.LastIndexOf('\\')+1);
            // IndexOf gives -1 for an unknown folder, which becomes 0 (none) here.
            FileOpenDocumentIndex = FileDocumentPath.IndexOf(strDocumentPath) + 1;
            FileOpenIndex = 0;
            // No break: if several names match case-insensitively the last one wins, and no match
            // leaves FileOpenIndex at 0.
            for (int i = 0; i < FilePath[FileOpenDocumentIndex - 1].Length; i++)
            {
                if (string.Equals(strFileName, FilePath[FileOpenDocumentIndex - 1][i], StringComparison.OrdinalIgnoreCase))
                {
                    FileOpenIndex = i + 1;
                }
            }

        }

        /// <summary>
        /// 排序文件
        /// </summary>
        public void SortFile()
        {
            // Values outside these three cases leave the order untouched.
            switch (m_FileSortType)
            { 
                case FileSortType.BaseProName:
                    SortByProName();
                    break;
                case FileSortType.BaseFileName:
                    SortByFileName();
                    break;
                case FileSortType.BaseTeseDate:
                    SortByTestDate();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only _strCurPath is stored, as LastFile inside a new FileProject element appended as the
        /// last child of the given root.
        /// </summary>
        public void Save(XmlDocument xml, XmlElement xmlRoot)
        {
            XmlElement xmlInfoElement = xml.CreateElement("FileProject");
            xmlRoot.AppendChild(xmlInfoElement);

            XmlHelper.CreateElement(xml, xmlInfoElement, "LastFile", _strCurPath);
        }

        public void Read(XmlNodeList nodes)
        {
            // nodes[0] is just a starting value; the loop picks the first node whose last child is
            // named FileProject, the shape Save produces, and with no match _strCurPath keeps its
            // current value.
            XmlElement xmlElem = nodes[0] as XmlElement;
            bool IsFind = false;
            for (int i = 0; i < nodes.Count; i++)
            {
                if ((nodes[i] as XmlElement).LastChild.Name == "FileProject")
                {
                    xmlElem = nodes[i] as XmlElement;
                    IsFind = true;
                    break;
                }
            }

            if (IsFind)
            {
                XmlHelper.GetElementValue(xmlElem, "LastFile", out _strCurPath);

            }
        }

        /// <summary>
        /// 按照工程名称排序
        /// </summary>
        private void SortByProName()
        {
            // With no folders there is nothing to reorder.
            if (FileDocumentPath.Count > 0)
            {

                // Copies are taken because FileDocumentPath is sorted in place and the other two
                // lists are cleared, yet each sorted folder must still find its old arrays.
                string strOldPath = string.Empty;
                List<string[]> fileTempPath = new List<string[]> ();
                List<string> fileDocTempPath = new List<string>();
                List<bool[]> fileIsAnalyse = new List<bool[]>();

                if (FileOpenDocumentIndex > 0)
                {
                    strOldPath = FileDocumentPath[FileOpenDocumentIndex-1];
                }

                // Reset so it stays 0 if the previously open folder is not found again.
                FileOpenDocumentIndex = 0;

                for (int i = 0; i < FileDocumentPath.Count; i++)
                {
                    fileDocTempPath.Add(FileDocumentPath[i]);
                }

                for (int i = 0; i < FilePath.Count; i++)
                {
                    int iLen = FilePath[i].Length;
                    int iLen2 = IsFileAnalyse[i].Length;
                    string[] ts = new string[iLen];
                    bool[] ta = new bool[iLen2];

                    for (int j = 0; j < iLen; j++)
                    {
                        ts[j] = FilePath[i][j];
                    }
                    for (int j = 0; j < iLen2; j++)
                    {
                        ta[j] = IsFileAnalyse[i][j];
                    }
                    fileIsAnalyse.Add(ta);
                    fileTempPath.Add(ts);
                }

                FilePath.Clear();
                IsFileAnalyse.Clear();

                // Sorted with the default string comparison; FilePath and IsFileAnalyse are then
                // rebuilt in this order by matching each name to its old position. Example:
                // folders [B, A] with arrays [b-files, a-files] become [A, B] with [a-files,
                // b-files], and an open folder at 1 (B) moves to 2.
                FileDocumentPath.Sort();
                for (int i = 0; i < FileDocumentPath.Count; i++)
                {
                    int nIndex = 0;
                    for (int j = 0; j < FileDocumentPath.Count; j++)
                    {
                        if (FileDocumentPath[i].CompareTo(fileDocTempPath[j]) == 0)
                        {
                            nIndex = j;
                            FilePath.Add(fileTempPath[nIndex]);
                            IsFileAnalyse.Add(fileIsAnalyse[nIndex]);
                        }
                    }
                    // FileOpenIndex needs no update here because the files inside each folder keep
                    // their order.
                    if (strOldPath.CompareTo(FileDocumentPath[i]) == 0)
                    {
                        FileOpenDocumentIndex = i + 1;
                    }
                }
            }
        }

        /// <summary>
        /// 按照文件名称排序
        /// </summary>
        private void SortByFileName()
        {
            if (FileDocumentPath.Count > 0)
            {
                string strOldPath = string.Empty;
                // Remembers the open file by name, since its position changes during the sort.
                if (FileOpenDocumentIndex > 0 && FileOpenIndex > 0)
                {
                    strOldPath = FilePath[FileOpenDocumentIndex - 1][FileOpenIndex - 1];
                }
                
                for (int i = 0; i < FilePath.Count; i++)
                {
                    // SortedList keeps the names ordered and carries each file's flag with it;
                    // names taken from one directory listing are distinct, so Add does not meet a
                    // duplicate key.
                    var resultSorted = new SortedList<string, bool>();
                    for (int j = 0; j < FilePath[i].Length; j++)
                    {
                        resultSorted.Add(FilePath[i][j], IsFileAnalyse[i][j]);
                    }
                    var sorted2 = resultSorted.Keys;

                    // Keys has as many entries as the array, so every slot is overwritten.
                    // Example: [c, a, b] with flags [F, T, F] becomes [a, b, c] with [T, F, F].
                    for (int j = 0; j < FilePath[i].Length; j++)
                    {
                        FilePath[i][j] = sorted2[j];
                        IsFileAnalyse[i][j] = resultSorted[sorted2[j]];
                    }
                }
                
                // Relocates the open file within its folder: c at position 1 becomes 3. An empty
                // remembered name matches nothing and leaves the index unchanged.
                for (int j = 0; j < FilePath[FileOpenDocumentIndex - 1].Length; j++)
                {
                    if (strOldPath.CompareTo(FilePath[FileOpenDocumentIndex - 1][j]) == 0)
                    {
                        FileOpenIndex = j + 1;
                    }
                }
            }
        }

        /// <summary>
        /// 按照试验时间排序
        /// </summary>
        private void SortByTestDate()
        {
            if (FileDocumentPath.Count > 0)
            {
                // Checks whether any file in any folder is marked analysed; break leaves only the
                // inner loop, which is enough because Flag is never reset.
                Boolean Flag = false;
                int i,j;
                for (i=0;i<IsFileAnalyse.Count;i++)
                {
                    for(j=0;j<IsFileAnalyse[i].Length;j++)
                    {
                        if (IsFileAnalyse[i][j])
                        {
                            Flag = true;
                            break;
                        }
                    }
                }

                // With nothing analysed, plain name order is used and this method stops.
                if (Flag == false)
                {
                    SortByFileName();
                    return;
                }
                

                string strOldPath = string.Empty;
                if (FileOpenDocumentIndex > 0 && FileOpenIndex > 0)
                {
                    strOldPath = FilePath[FileOpenDocumentIndex - 1][FileOpenIndex - 1];
                }

                for (i = 0; i < FilePath.Count; i++)
                {
                    // Splits each folder into analysed and not-analysed names, each group kept
                    // sorted by SortedList.
                    var resultSorted1 = new SortedList<string, bool>();
                    var resultSorted2 = new SortedList<string, bool>();
                    for (j = 0; j < FilePath[i].Length; j++)
                    {
                        if (IsFileAnalyse[i][j])
                        {
                            resultSorted1.Add(FilePath[i][j],true);
                        }
                        else
                        {
                            resultSorted2.Add(FilePath[i][j], false);
                        }
                    }
                    var sorted1 = resultSorted1.Keys;
                    var sorted2 = resultSorted2.Keys;

                    // Analysed names are written first, then the rest; the two counts add up to
                    // the array length, so every slot is filled. Example: [a, b, c] with flags [F,
                    // F, T] becomes [c, a, b] with [T, F, F].
                    for (j = 0; j < sorted1.Count; j++)
                    {
                        FilePath[i][j] = sorted1[j];
                        IsFileAnalyse[i][j] = true;
                    }
                    for (j = sorted1.Count; j < sorted1.Count+sorted2.Count; j++)
                    {
                        FilePath[i][j] = sorted2[j-sorted1.Count];
                        IsFileAnalyse[i][j] = false;
                    }

                }

                // Same relocation by remembered name as in SortByFileName.
                for (j = 0; j < FilePath[FileOpenDocumentIndex - 1].Length; j++)
                {
                    if (strOldPath.CompareTo(FilePath[FileOpenDocumentIndex - 1][j]) == 0)
                    {
                        FileOpenIndex = j + 1;
                    }
                }
            }
        }

        /// <summary>
        /// 获取文档路径
        /// </summary>
        /// <returns></returns>
        private Boolean GetChildfilePath()
        {
            // The folder is the text before the last backslash of OpenFile.
            string strCurPath = OpenFile.Remove(OpenFile.LastIndexOf("\\"));
            // Each folder is listed once; the 1-based index points at its entry whether it is new
            // or existing.
            if (!FileDocumentPath.Contains(strCurPath))
            {
                FileDocumentPath.Add(strCurPath);
            }
            FileOpenDocumentIndex = FileDocumentPath.IndexOf(strCurPath) + 1;
            // Directory.GetFiles lists only the folder's top level, as full paths.
            string[] pString = Directory.GetFiles(strCurPath);
            int iNum = 0;
            
            for (int i = 0; i < pString.Length; i++)
            {
                string strExt = string.Empty;
                string strFile = string.Empty;
                int iIndex = pString[i].LastIndexOf("\\");
                strFile = pString[i].Remove(0, iIndex + 1);
                // The extension is the text after the last dot; a name with no dot is compared
                // whole, since LastIndexOf gives -1 and nothing is removed. Matching entries
                // become bare names and the rest are set to null.
                strExt = strFile.Remove(0, strFile.LastIndexOf('.') + 1);
                if (string.Equals(strExt, App.AppFile.fileSuffixName, StringComparison.OrdinalIgnoreCase))
                {
                    pString[i] = strFile;
                    iNum++;
                }
                else
                {
                    pString[i] = null;
                }
            }
            
            // The second pass packs the kept names into an array of exactly iNum slots, in listing
            // order.
            string[] path = new string[iNum];
            int j = 0;
            for (int i = 0; i < pString.Length; i++)
            {
                if (pString[i] != null)
                {
                    path[j] = pString[i];
                    j++;
                }
            }

            // A newly added folder has no array yet, so FilePath is one short and gets appended; a
            // known folder's array is replaced with the fresh scan. The method always returns
            // true.
            if (FilePath.Count < FileOpenDocumentIndex)
            {
                FilePath.Add(path);
            }
            else
            {
                FilePath[FileOpenDocumentIndex - 1] = path;
            }
            return true;
        }

        /// <summary>
        /// 获取分析文件信息
        /// </summary>
        private void GetfileAnalyse()
        {
            // Rebuilt from scratch for every folder, not only the one just scanned, so each flag
            // array matches its name array in count and order.
            IsFileAnalyse.Clear();
            for (int i = 0; i < FilePath.Count; i++)
            {
                int iLen = FilePath[i].Length;
                Boolean[] boolean = new Boolean[iLen];
                for (int j = 0; j < iLen; j++)
                {
                    // The full path is rebuilt from folder and name with a backslash separator.
                    boolean[j] = App.AppFile.IsFileAnalyse(FileDocumentPath[i] + @"\" + FilePath[i][j]);
                }
                IsFileAnalyse.Add(boolean);
            }
        }
    }
}
