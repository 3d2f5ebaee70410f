/*
 * Asks for the spectrum span. The caller calls InitSpectrum before showing the dialog, and reads
 * CurrentSpectrum only when the dialog returns true.
 */
using System.Windows;

namespace OBDATEC.Analyse
{
    /// <summary>
    /// 频谱细化：设置频谱显示的跨度
    /// </summary>
    public partial class SetSpectrum : Window
    {
        #region ++Property++

        /// <summary>
        /// 频谱跨度（Hz），确定后由主窗口读取
        /// </summary>
        public int CurrentSpectrum { set; get; }

        #endregion ++Property++

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="owner">所属窗口</param>
        public SetSpectrum(Window owner)
        {
            InitializeComponent();
            Owner = owner;
        }

        /// <summary>
        /// 初始化频谱跨度
        /// </summary>
        /// <param name="spectrum">当前频谱跨度</param>
        public void InitSpectrum(int spectrum)
        {
            CurrentSpectrum = spectrum;
            // DataContext is set here, not in the constructor, so the bindings first read the
            // value passed in; without this call they have no source.
            DataContext = this;
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void OkBtnClick(object sender, RoutedEventArgs e)
        {
            // Zero or a negative span shows an error and returns without setting DialogResult, so
            // the dialog stays open for correction.
            if (CurrentSpectrum <= 0)
            {
                MessageBox.Show(this, "频谱跨度应大于0！", null, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            DialogResult = true;
        }
    }
}
