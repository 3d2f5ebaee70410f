/*
 * Dialog that produces Word reports for analysed projects. Pressing OK reads a list of project
 * paths from a text file and keeps those the app marks as analysed. For each one, it loads the
 * project's export values into the shared App.GExportIETWordManage, then generates a .doc file
 * named after the project plus a timestamp. Cancel, or an empty list, just closes the window.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using OBDATEC.WordOffice;

namespace OBDATEC
{
    /// <summary>
    /// ReportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReportWindow : Window    
    {
        public ReportWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 得到工程路径
        /// </summary>
        /// <returns></returns>
        private List<string> GetAnalysedFilePaths()
        {
            List<string> projectPath = new List<string>(); 

            List<string> strprj = new List<string>();

            // A missing list file yields an empty list, which OK_click handles the same way as
            // having no analysed projects.
            if (File.Exists(App.ReportProjectFileTxtPath))
            {
                using (FileStream fsprj = new FileStream(App.ReportProjectFileTxtPath, FileMode.Open, FileAccess.Read))
                {
                    // Reads as GB2312, but the true flag lets a byte order mark override that
                    // choice. Each line is one project path.
                    using (StreamReader srprj = new StreamReader(fsprj, Encoding.GetEncoding("GB2312"), true))
                    {
                        srprj.BaseStream.Seek(0, SeekOrigin.Begin);
                        string prjMessage = srprj.ReadLine();
                        while (prjMessage != null)
                        {
                            strprj.Add(prjMessage);
                            prjMessage = srprj.ReadLine();
                        }
                    }
                }
                if(strprj.Count != 0)
                {
                    for(int i = 0; i < strprj.Count; ++ i)
                    {
                        // Only paths that App.AppFile.IsFileAnalyse accepts are kept, in file
                        // order.
                        if(App.AppFile.IsFileAnalyse(strprj[i]))
                        {
                            projectPath.Add(strprj[i]);
                        }
                    }
                }
            }

            return projectPath;
        }

         /// <summary>
        /// 确定按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_click(object sender, RoutedEventArgs e)
        {
            List<string> projectPath = GetAnalysedFilePaths();
            if(projectPath.Count == 0)
            {
                Console.WriteLine("FAIL");
                // This early exit closes the window without calling CustomWait.Stop, unlike the
                // normal path.
                this.Close();
                return;
            }
            for (int i = 0; i < projectPath.Count; ++ i)
            {
                // Must come before GenerateWord, whose CheckBase argument is read from
                // App.GExportIETWordManage after this call has loaded the current project.
                App.GExportIETWordManage.SetExportValue(projectPath[i]);

                CMyWord myword = new CMyWord();
                // Keeps the file name after the last backslash, then drops everything from the
                // last dot on. For example, "proj\pile1.dat" becomes "pile1", and the report is
                // written to App.ReportOutputPath as pile1_, a yyyyMMddHHmmss timestamp and .doc.
                string path = projectPath[i].Remove(0, projectPath[i].LastIndexOf('\\') + 1);
                path = path.Remove(path.LastIndexOf('.'));
                myword.m_strDocFilePath = App.ReportOutputPath + "\\" + path + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".doc";
                myword.GenerateWord(App.GIETDataManage.EInfoType, App.GExportIETWordManage.CProjectMessage.CheckBase, App.GExportIETWordManage, projectPath[i]);
            }
            

            CustomWait.Stop();
            Console.WriteLine("END");
            this.Close();
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
