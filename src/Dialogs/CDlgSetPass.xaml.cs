using System.Windows;

namespace OBDATEC.Analyse
{
    /// <summary>
    /// 滤波：设置低通与高通截止频率
    /// </summary>
    public partial class CDlgSetPass : Window
    {
        #region ++Property++

        /// <summary>
        /// 低通截止频率（Hz）
        /// </summary>
        public int I32LowPass { set; get; }

        /// <summary>
        /// 高通截止频率（Hz）
        /// </summary>
        public int I32HighPass { set; get; }

        #endregion ++Property++

        /// <summary>
        /// 构造函数
        /// </summary>
        public CDlgSetPass()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="lowPass">当前低通频率</param>
        /// <param name="highPass">当前高通频率</param>
        public void InitData(int lowPass, int highPass)
        {
            I32LowPass = lowPass;
            I32HighPass = highPass;
            DataContext = this;
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void OkBtnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
