/*
 * Modal about box. The static Show creates the window, sets its owner, prefixes the title and
 * version text, and returns only after the user closes it.
 */
using System.Windows;

namespace OBDATEC
{
    /// <summary>
    /// 关于：显示程序名称与版本
    /// </summary>
    public partial class AboutWindow : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AboutWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 以模态方式显示关于窗口
        /// </summary>
        /// <param name="owner">所属窗口</param>
        /// <param name="appName">程序名称</param>
        /// <param name="title">窗口标题中的名称</param>
        /// <param name="version">版本说明</param>
        public static void Show(Window owner, string appName, string title, string version)
        {
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.Owner = owner;
            aboutWindow.Title = "关于" + title;
            aboutWindow.TextAppName.Text = appName;
            aboutWindow.TextVersion.Text = "版本：" + version;
            // ShowDialog blocks the caller until the window closes, and Owner keeps the box in
            // front of the owning window.
            aboutWindow.ShowDialog();
        }
    }
}
