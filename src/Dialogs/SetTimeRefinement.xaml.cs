/*
 * Dialog for the time span of the displayed waveform. InitData stores the current span and the
 * valid duration and binds the form to the dialog itself. OK accepts the edited span only if it is
 * in range, and leaves it in TimeRefinement for the caller to read.
 */
using System.Windows;

namespace OBDATEC.Analyse
{
    /// <summary>
    /// 时域细化：设置当前波形显示的时间跨度
    /// </summary>
    public partial class SetTimeRefinement : Window
    {
        #region ++Property++

        /// <summary>
        /// 时间跨度（微秒），确定后由主窗口读取
        /// </summary>
        public float TimeRefinement { set; get; }

        /// <summary>
        /// 有效时长（微秒），即采样长度乘以采样间隔
        /// </summary>
        public float FValidTime { set; get; }

        #endregion ++Property++

        /// <summary>
        /// 构造函数
        /// </summary>
        public SetTimeRefinement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="timeExpend">当前时间跨度</param>
        /// <param name="validTime">有效时长</param>
        public void InitData(float timeExpend, float validTime)
        {
            TimeRefinement = timeExpend;
            FValidTime = validTime;
            DataContext = this;
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void OkBtnClick(object sender, RoutedEventArgs e)
        {
            // Accepts spans in (0, FValidTime]. For example, with a valid duration of 1000 µs,
            // 1000 passes, while 0 or 1000.5 keep the dialog open.
            if (TimeRefinement <= 0 || TimeRefinement > FValidTime)
            {
                MessageBox.Show(this, "时间跨度应大于0且不超过有效时长！", null, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            DialogResult = true;
        }
    }
}
