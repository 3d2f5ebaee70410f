/*
 * Edits a copy of App.GDisplaySet, so the shared settings change only on OK. The three colour
 * pickers are filled from the copy and written back by hand, and the other values bind to the copy
 * through DataContext. OK copies the copy's values into App.GDisplaySet; closing any other way
 * discards the copy.
 */
using System.Windows;

namespace OBDATEC.Setting
{
    /// <summary>
    /// 显示设置：编辑 App.GDisplaySet（曲线颜色与线宽、中位线颜色与线宽、小数位数）
    /// </summary>
    public partial class DisplaySettingWindow : Window
    {
        #region ++Property++

        // 编辑中的显示设置副本，确定时写回 App.GDisplaySet，取消时丢弃
        private DisplaySet _displaySet;

        #endregion ++Property++

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="owner">所属窗口</param>
        /// <param name="bFlag">主窗口传入 false，未使用</param>
        public DisplaySettingWindow(Window owner, bool bFlag)
        {
            InitializeComponent();
            Owner = owner;

            InitData();
        }

        #region ++Method++

        // 数据初始化
        private void InitData()
        {
            // Bound edits go into this copy, not into the shared object, until OK is pressed.
            _displaySet = new DisplaySet(App.GDisplaySet);

            CP1.SelectedColor = _displaySet.WaveClr[0];
            CP2.SelectedColor = _displaySet.WaveClr[1];
            CP3.SelectedColor = _displaySet.MidLineClr;

            DataContext = _displaySet;
        }

        #endregion ++Method++

        #region ++OkCancelEvent++

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void OkBtnClick(object sender, RoutedEventArgs e)
        {
            // SelectedColor is nullable, so .Value throws if a picker has no colour; InitData
            // gives all three a colour at the start.
            _displaySet.WaveClr[0] = CP1.SelectedColor.Value;
            _displaySet.WaveClr[1] = CP2.SelectedColor.Value;
            _displaySet.MidLineClr = CP3.SelectedColor.Value;

            // Values are copied into the object App.GDisplaySet already holds, and the static
            // property itself is not reassigned here.
            App.GDisplaySet.Copy(_displaySet);
            DialogResult = true;
        }

        #endregion ++OkCancelEvent++
    }
}
