/*
 * Shows the application's shared system settings in a dialog and writes them back when the user
 * confirms. The constructor builds the controls, hides the second-wave section for single-type
 * data, then copies App.GIETSystemSet values into text boxes, color pickers and radio-button
 * pairs. Two clickable headers switch between a system page and a display page by toggling panel
 * visibility and highlight colors. On OK, the four numeric fields are validated together. Only if
 * all of them parse are the integers, colors and line types stored in App.GIETSystemSet and saved
 * through App.GIETJson, and BIsOkClose then tells the caller the dialog closed by confirmation.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace OBDATEC
{
    /// <summary>
    /// CDlgSystemSetting.xaml 的交互逻辑
    /// </summary>
    public partial class CDlgSystemSetting : Window
    {
        #region ++Property++

        /// <summary>
        /// Stays false unless OkBtnClick completes, so after the dialog closes a caller can tell a
        /// confirmed save from Cancel or the window's close box.
        /// </summary>
        public bool BIsOkClose { set; get; }

        // 整数转文本
        private Int32ToStringConverter int32ToStringConverter = new Int32ToStringConverter();

        #endregion ++Property++

        /// <summary>
        /// 构造函数
        /// </summary>
        public CDlgSystemSetting()
        {
            // Must run first, because InitInterface and InitData read and write the named controls
            // that InitializeComponent creates.
            InitializeComponent();

            InitInterface();
            InitData();
        }

        #region ++Method++

        // 界面初始化
        private void InitInterface()
        {
            // Only the Single info type hides the second wave section; every other type leaves it
            // as defined in the markup.
            if (App.GIETDataManage.EInfoType == InfoType.Single)
            {
                WaveTwo.Visibility = Visibility.Collapsed;
            }
        }

        // 数据初始化
        private void InitData()
        {
            // The text boxes hold plain integer text that OkBtnClick later parses back with
            // Convert.ToInt32.
            T1.Text = App.GIETSystemSet.MovePoints.ToString();
            T2.Text = App.GIETSystemSet.MoveProportion.ToString();
            T3.Text = App.GIETSystemSet.ValueExpend.ToString();
            T4.Text = App.GIETSystemSet.Age.ToString();

            // WaveColorOne && LineTypeOne
            byte nA = App.GIETSystemSet.WaveColorOne.A;
            byte nR = App.GIETSystemSet.WaveColorOne.R;
            byte nG = App.GIETSystemSet.WaveColorOne.G;
            byte nB = App.GIETSystemSet.WaveColorOne.B;
            // Rebuilds a WPF media color channel by channel from the stored System.Drawing color,
            // since the picker takes the WPF type; OkBtnClick does the reverse conversion.
            CP1.SelectedColor = Color.FromArgb(nA, nR, nG, nB);
            // A stored LineTypeOne of 0 selects RB2, the point style, and any other value, not
            // just 1, selects RB1, the line style.
            if (App.GIETSystemSet.LineTypeOne == 0)
            {
                RB1.IsChecked = false;
                RB2.IsChecked = true;
            }
            else
            {
                RB1.IsChecked = true;
                RB2.IsChecked = false;
            }

            // WaveColorTwo && LineTypeTwo
            nA = App.GIETSystemSet.WaveColorTwo.A;
            nR = App.GIETSystemSet.WaveColorTwo.R;
            nG = App.GIETSystemSet.WaveColorTwo.G;
            nB = App.GIETSystemSet.WaveColorTwo.B;
            CP2.SelectedColor = Color.FromArgb(nA, nR, nG, nB);
            if (App.GIETSystemSet.LineTypeTwo == 0)
            {
                RB21.IsChecked = false;
                RB22.IsChecked = true;
            }
            else
            {
                RB21.IsChecked = true;
                RB22.IsChecked = false;
            }

            // MidLineColor & MidLineType
            nA = App.GIETSystemSet.MidLineColor.A;
            nR = App.GIETSystemSet.MidLineColor.R;
            nG = App.GIETSystemSet.MidLineColor.G;
            nB = App.GIETSystemSet.MidLineColor.B; ;
            CP3.SelectedColor = Color.FromArgb(nA, nR, nG, nB);
            // The mid line uses the opposite order from the wave pairs: 0 checks the first button
            // RB3 and any other value checks RB4.
            if (App.GIETSystemSet.MidLineType == 0)
            {
                RB3.IsChecked = true;
                RB4.IsChecked = false;
            }
            else
            {
                RB3.IsChecked = false;
                RB4.IsChecked = true;
            }
        }

        #endregion ++Method++

        #region ++Event++

        /// <summary>
        /// 点击系统设置
        /// </summary>
        private void G1MouseLeftButtonDown(object sender, MouseButtonEventArgs Event)
        {
            SolidColorBrush DarkBlueBrush = new SolidColorBrush(Colors.DarkBlue);
            SolidColorBrush WhiteBrush    = new SolidColorBrush(Colors.White);
            SolidColorBrush BlackBrush    = new SolidColorBrush(Colors.Black);
            // Highlights the system header and shows panel B1. G2MouseLeftButtonDown mirrors these
            // assignments, so a control added to one page must be toggled in both handlers.
            G1.Background     = DarkBlueBrush;
            G2.Background     = WhiteBrush;
            LabelTitle.Content= "系统设置";
            B1.Visibility     = Visibility.Visible;
            B2.Visibility     = Visibility.Collapsed;
            LF1.Foreground    = WhiteBrush;
            LF2.Foreground    = BlackBrush;

            // Marks the click handled so it does not bubble further to parent elements.
            Event.Handled = true;
        }

        /// <summary>
        /// 点击显示设置
        /// </summary>
        private void G2MouseLeftButtonDown(object sender, MouseButtonEventArgs Event)
        {
            SolidColorBrush DarkBlueBrush = new SolidColorBrush(Colors.DarkBlue);
            SolidColorBrush WhiteBrush    = new SolidColorBrush(Colors.White);
            SolidColorBrush BlackBrush    = new SolidColorBrush(Colors.Black);
            G1.Background     = WhiteBrush;
            G2.Background     = DarkBlueBrush;
            LabelTitle.Content= "显示设置";
            B1.Visibility     = Visibility.Collapsed;
            B2.Visibility     = Visibility.Visible;
            LF1.Foreground    = BlackBrush;
            LF2.Foreground    = WhiteBrush;

            Event.Handled = true;
        }

        /// <summary>
        /// 点击功能页面
        /// </summary>
        private void G3MouseLeftButtonDown(object sender, MouseButtonEventArgs Event)
        {
            SolidColorBrush WhiteBrush = new SolidColorBrush(Colors.White);
            SolidColorBrush BlackBrush = new SolidColorBrush(Colors.Black);

            // Clears the highlight of both headers but leaves the title and panel visibility as
            // they were, so the previously shown page stays visible.
            G1.Background = WhiteBrush;
            G2.Background = WhiteBrush;
            LF1.Foreground= BlackBrush;
            LF2.Foreground= BlackBrush;

            Event.Handled = true;
        }

        #endregion ++Event++

        #region ++OkCancelEvent++

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void OkBtnClick(object sender, RoutedEventArgs e)
        {
            MainWindow oMainWindow = System.Windows.Application.Current.MainWindow as MainWindow;

            // 转换系统设置页面
            int nMovePoints = 0;
            int nProportion  = 0;
            int nExpend      = 0;
            int nAge         = 0;
            bool bIsMovePoints = true;
            bool bIsProportion  = true;
            bool bIsExpend      = true;
            bool bIsAge         = true;
            try
            {
                // Each field gets its own try block so all four are attempted. For example, "12a"
                // throws FormatException and "99999999999" throws OverflowException, and either
                // one just clears that field's flag.
                nMovePoints= Convert.ToInt32(T1.Text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                bIsMovePoints = false;
            }
            try
            {
                nProportion = Convert.ToInt32(T2.Text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                bIsProportion = false;
            }
            try
            {
                nExpend = Convert.ToInt32(T3.Text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                bIsExpend = false;
            }
            try
            {
                nAge = Convert.ToInt32(T4.Text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                bIsAge = false;
            }
            // Any failed field stops the method before anything is assigned, so the settings stay
            // untouched and the dialog stays open for correction; the message box is owned by the
            // main window.
            if (!bIsProportion || !bIsMovePoints || !bIsExpend || !bIsAge)
            {
                string sMsg = "输入格式错误！";
                MessageBox.Show(oMainWindow, sMsg, null, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            App.GIETSystemSet.MovePoints    = nMovePoints;
            App.GIETSystemSet.MoveProportion= nProportion;
            App.GIETSystemSet.ValueExpend   = nExpend;
            App.GIETSystemSet.Age           = nAge;

            // 第一层曲线设置
            byte nR = CP1.SelectedColor.Value.R;
            byte nG = CP1.SelectedColor.Value.G;
            byte nB = CP1.SelectedColor.Value.B;
            byte nA = CP1.SelectedColor.Value.A;
            App.GIETSystemSet.WaveColorOne = System.Drawing.Color.FromArgb(nA, nR, nG, nB);

            // A type is written only when exactly one button of the pair is checked; if neither is
            // checked, LineTypeOne keeps its previous value.
            if (RB1.IsChecked == false && RB2.IsChecked == true)
            { App.GIETSystemSet.LineTypeOne = 0; } // 点
            if (RB1.IsChecked == true  && RB2.IsChecked == false)
            { App.GIETSystemSet.LineTypeOne = 1; } // 线

            // 第二层曲线设置
            nR = CP2.SelectedColor.Value.R;
            nG = CP2.SelectedColor.Value.G;
            nB = CP2.SelectedColor.Value.B;
            nA = CP2.SelectedColor.Value.A;
            App.GIETSystemSet.WaveColorTwo = System.Drawing.Color.FromArgb(nA, nR, nG, nB);

            if (RB21.IsChecked == false && RB22.IsChecked == true)
            { App.GIETSystemSet.LineTypeTwo = 0; } // 点
            if (RB21.IsChecked == true  && RB22.IsChecked == false)
            { App.GIETSystemSet.LineTypeTwo = 1; } // 线

            // 中位线设置
            nR = CP3.SelectedColor.Value.R;
            nG = CP3.SelectedColor.Value.G;
            nB = CP3.SelectedColor.Value.B;
            nA = CP3.SelectedColor.Value.A;
            App.GIETSystemSet.MidLineColor = System.Drawing.Color.FromArgb(nA, nR, nG, nB);

            // Follows InitData's inverted mapping for the mid line: RB3 means 0 and RB4 means 1.
            if (RB3.IsChecked == true  && RB4.IsChecked == false)
            { App.GIETSystemSet.MidLineType = 0; }
            if (RB3.IsChecked == false && RB4.IsChecked == true)
            { App.GIETSystemSet.MidLineType = 1; }

            // 写入INI文件
            App.GIETJson.WriteSystemSet();

            // Set only after WriteSystemSet returns and just before Close, so the flag is true
            // only when every value has been stored and saved.
            BIsOkClose = true;
            Close();
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void CancelBtnClick(object sender, RoutedEventArgs e)
        {
            // Closes without touching App.GIETSystemSet, so edits made in the controls are
            // discarded and BIsOkClose stays false.
            Close();
        }

        #endregion ++OkCancelEvent++
    }
}
