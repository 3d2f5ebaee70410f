/*
 * Pairs a list of analysed files with the exportMessageInfo panel, both driven by
 * App.GExportIETWordManage. Choosing a file first saves the panel's data for the previous index,
 * then switches CurrentSelectIndex, loads the new file's data and redraws the panel.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace OBDATEC
{
    /// <summary>
    /// ReportView.xaml 的交互逻辑
    /// 报告视图：左侧为参与报告的已分析文件（勾选的文件输出到报告），右侧为所选文件的报告信息
    /// </summary>
    public partial class ReportView : UserControl
    {
        public ReportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化显示：清空文件列表，按当前选择的文件更新报告信息
        /// </summary>
        public void InitDisplay()
        {
            this.FileList.ItemsSource = null;
            this.exportMessageInfo.UpdateModel();
        }

        /// <summary>
        /// 刷新文件列表，并选中当前选择的文件
        /// </summary>
        /// <param name="LDataNode">文件节点</param>
        public void RefreshNode(List<DataNode> LDataNode)
        {
            this.FileList.ItemsSource = LDataNode;
            // Find returns null when no node has CurrentSelectIndex, which leaves nothing
            // selected.
            this.FileList.SelectedItem = LDataNode.Find(node => node.DataIndex == App.GExportIETWordManage.CurrentSelectIndex);
        }

        /// <summary>
        /// 更新报告信息的显示
        /// </summary>
        public void UpdateModel()
        {
            this.exportMessageInfo.UpdateModel();
        }

        /// <summary>
        /// 选择文件：切换报告信息到该文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataNode node = this.FileList.SelectedItem as DataNode;
            // Setting SelectedItem in RefreshNode raises this event with the current index, and
            // this check stops it from saving and reloading the same file.
            if (node == null || node.DataIndex == App.GExportIETWordManage.CurrentSelectIndex)
            {
                return;
            }
            // Saving has to come before the index changes, so it runs while CurrentSelectIndex
            // still names the file being shown.
            App.GExportIETWordManage.SaveProMessage();
            App.GExportIETWordManage.CurrentSelectIndex = node.DataIndex;
            App.GExportIETWordManage.SwitchProMessage();
            this.exportMessageInfo.UpdateModel();
        }
    }
}
