/*
 * Shows a two-level tree of directory nodes holding file nodes, and opens the chosen file through
 * the main window. InitialTreeNode builds the nodes from three parallel lists. The selection
 * handler filters out directory nodes and the file already open, then queues the open with
 * Dispatcher.BeginInvoke so it runs after the selection event ends. OpenTreeFile asks MainWindow
 * to open the file. Only on success does it update App.FileProject and rebuild the tree from that
 * object's lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace OBDATEC
{
    /// <summary>
    /// ParameterBar.xaml 的交互逻辑
    /// 文件树：按文档目录列出数据文件，标出已分析的文件，选择文件即打开
    /// </summary>
    public partial class ParameterBar : UserControl
    {
        public ParameterBar()
        {
            InitializeComponent();
        }

        private delegate void DOpenTreeFile(string strFilePath);

        /// <summary>
        /// 根据工程的文档路径、文件名称和分析标志建立文件树
        /// </summary>
        /// <param name="fileDocumentPath">文档路径集合</param>
        /// <param name="filePath">各文档下的文件名称</param>
        /// <param name="isFileAnalyse">各文件是否已分析</param>
        public void InitialTreeNode(List<string> fileDocumentPath, List<string[]> filePath, List<bool[]> isFileAnalyse)
        {
            // The lists are parallel: filePath[i] and isFileAnalyse[i] belong to
            // fileDocumentPath[i], and a shorter inner array throws IndexOutOfRangeException. For
            // example, directory "C:\x" with files ["a.IETS"] gives one node "C:\x" with a child
            // named "C:\x\a.IETS", displayed as "a.IETS".
            List<FileTreeNode> LDocumentNode = new List<FileTreeNode>();
            for (int i = 0; i < fileDocumentPath.Count; i++)
            {
                FileTreeNode documentNode = new FileTreeNode();
                documentNode.Name = fileDocumentPath[i];
                documentNode.DispayName = fileDocumentPath[i];
                for (int j = 0; j < filePath[i].Length; j++)
                {
                    FileTreeNode fileNode = new FileTreeNode();
                    // Name holds the full path, which is used for File.Exists, for the comparison
                    // with App.FileProject.OpenFile and for opening the file.
                    fileNode.Name = fileDocumentPath[i] + "\\" + filePath[i][j];
                    fileNode.DispayName = filePath[i][j];
                    if (isFileAnalyse[i][j])
                    {
                        fileNode.AnalysizeFlag = "已分析";
                    }
                    documentNode.Children.Add(fileNode);
                }
                LDocumentNode.Add(documentNode);
            }
            // Assigning a new list replaces the whole tree, including any expansion and selection
            // state.
            this.FileTree.ItemsSource = LDocumentNode;
        }

        /// <summary>
        /// 选择文件树中的文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Directory nodes carry a folder path as Name, so File.Exists is false for them and
            // the handler returns without opening anything.
            FileTreeNode node = e.NewValue as FileTreeNode;
            //目录节点和当前打开的文件不再打开
            if (node == null || !File.Exists(node.Name) || node.Name == App.FileProject.OpenFile)
            {
                return;
            }
            //选择事件结束后再打开，打开时可能提示保存当前文件
            Dispatcher.BeginInvoke(new DOpenTreeFile(OpenTreeFile), node.Name);
        }

        /// <summary>
        /// 打开文件树中选择的文件
        /// </summary>
        /// <param name="strFilePath"></param>
        private void OpenTreeFile(string strFilePath)
        {
            MainWindow window = Application.Current.MainWindow as MainWindow;
            window.UpdateStatusInfo("正在打开工程文件");
            //先打开文件：提示保存时当前文件仍是原来的文件
            if (window.OpenFile(strFilePath))
            {
                // App.FileProject changes only after OpenFile succeeds, so a failed or declined
                // open leaves the previously open file recorded. GetPath is called before the tree
                // is rebuilt from FileDocumentPath, FilePath and IsFileAnalyse.
                App.FileProject.strCurPath = strFilePath;
                App.FileProject.OpenFile = strFilePath;
                App.FileProject.GetPath();
                InitialTreeNode(App.FileProject.FileDocumentPath, App.FileProject.FilePath,
                    App.FileProject.IsFileAnalyse);
                window.UpdateStatusInfo("工程文件打开成功");
                window.RefreshView();
            }
            else
            {
                // On failure the tree and App.FileProject stay as they were.
                window.UpdateStatusInfo("工程文件打开失败");
            }
        }
    }
}
