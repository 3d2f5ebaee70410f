/*
 * Edits page settings on a private copy of App.PrintPageInfo, so cancelling leaves the shared
 * settings unchanged. The constructor copies the shared settings into the copy and binds the form
 * to it. OK parses the start-page field, turns it back into an offset, and copies every value back
 * to App.PrintPageInfo.
 */
using System.Windows;

namespace OBDATEC.Setting
{
    /// <summary>
    /// 页面设置：编辑 App.PrintPageInfo（页边距、行高、页眉、页码、页脚）
    /// </summary>
    public partial class PrintPageSettingWindow : Window
    {
        #region ++Property++

        // 编辑中的页面设置副本，确定时写回 App.PrintPageInfo，取消时丢弃
        private PrintPageInfo _pageInfo = new PrintPageInfo();

        #endregion ++Property++

        /// <summary>
        /// 构造函数
        /// </summary>
        public PrintPageSettingWindow()
        {
            InitializeComponent();

            InitData();
        }

        #region ++Method++

        // 数据初始化
        private void InitData()
        {
            _pageInfo.CopyValue(App.PrintPageInfo);
            // 首页页码为 StartPageNum + 1
            TStartPage.Text = (_pageInfo.StartPageNum + 1).ToString();
            DataContext = _pageInfo;
        }

        #endregion ++Method++

        #region ++OkCancelEvent++

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void OkBtnClick(object sender, RoutedEventArgs e)
        {
            int nStartPage = 0;
            if (!int.TryParse(TStartPage.Text, out nStartPage))
            {
                MessageBox.Show(this, "输入格式错误！", null, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The field shows the first page number, so entering 1 stores an offset of 0. Any
            // integer is accepted, including zero or negative values.
            _pageInfo.StartPageNum = nStartPage - 1;

            App.PrintPageInfo.CopyValue(_pageInfo);
            DialogResult = true;
        }

        #endregion ++OkCancelEvent++
    }
}
