/*
 * Shows one of three data kinds (crack, single, double) in either a file view or an analysis view,
 * choosing panels from the global state in App.GIETDataManage. Setting BIsReDraw to true queues
 * Refresh on the dispatcher. Refresh updates the left parameter panel, then the display area, then
 * sets the flag back to false. In the analysis view, crack and double data get two sliders loaded
 * from the current record; once _BIsInitSlider is set, slider moves write back into that record
 * and redraw both channel plots. Resizing the border splits its height among the plots.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace OBDATEC
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl
    {
        

        /// <summary>
        /// Stays false while InitSlider sets Minimum, Maximum and Value, because each of those can
        /// raise ValueChanged (a lower Maximum coerces Value down). Without this guard, loading the
        /// sliders would write the coerced values back into the record and trigger redraws.
        /// </summary>
        private bool _BIsInitSlider;

        public MainView()
        {
            // Creates the named XAML elements, so it must run before any code here touches them.
            this.InitializeComponent();

            
        }

        #region 依赖项属性

        /// <summary>
        /// Used as a trigger: setting it to true schedules a full refresh, and Refresh sets it back
        /// to false.
        /// </summary>
        public bool BIsReDraw
        {
            get { return (bool)GetValue(BIsReDrawProperty); }
            set { SetValue(BIsReDrawProperty, value); }
        }

        /// <summary>
        /// Defaults to false. The registered name must match the string compared in
        /// OnPropertyChanged, or the refresh never fires.
        /// </summary>
        public static readonly DependencyProperty BIsReDrawProperty =
               DependencyProperty.Register("BIsReDraw", typeof(bool), typeof(MainView),
              new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        #endregion

        #region 方法

        /// <summary>
        /// Runs for every dependency property change on this control, so the property is filtered
        /// by name below.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue)
                return;

            // string.Compare returns 0 only when the two names are equal.
            if (string.Compare(e.Property.Name, "BIsReDraw") == 0)
            {
                // Only the change to true queues work. The reset to false inside Refresh also
                // comes through here but schedules nothing. BeginInvoke queues Refresh to run
                // later, so it never runs inside the setter's call.
                if (BIsReDraw == true)
                    Dispatcher.BeginInvoke(new DRefreshMainView(Refresh));
            }
        }

        /// <summary>
        /// 更新波形窗口显示
        /// </summary>
        private void Refresh()
        {
            //更新参数面板和波形窗口
            UpdateInfo();
            // The parameter panel is updated first, then the display area.
            UpdateDisplayView();

            // The reset is needed because WPF raises no change for a value that is already set;
            // without it, a second request for true would be ignored.
            BIsReDraw = false;
        }
        /// <summary>
        /// 更新显示区域
        /// </summary>
        private void UpdateDisplayView()
        {
            // In the file view the slider row is hidden and every analysis panel is collapsed.
            // Only the three stacked plots of the current kind are shown and flagged with
            // IsReDraw. If EInfoType matches none of the three kinds, only the slider row changes.
            if (App.GIETDataManage.EViewType == ViewType.MainView)//文件视图
            {
                this.GridSlider.Visibility =Visibility.Collapsed;
                if (App.GIETDataManage.EInfoType == InfoType.Crack)//裂缝
                {
                    CrackMainWave.Visibility = Visibility.Visible;
                    SingleMainWave.Visibility = Visibility.Collapsed;
                    DoubleMainWave.Visibility = Visibility.Collapsed;

                    DrawSingleAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawDoubleAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawCrackAnalyseWave.Visibility = Visibility.Collapsed;

                    this.CrackWaveOne.IsReDraw = true;
                    this.CrackWaveTwo.IsReDraw = true;
                    this.CrackWaveThree.IsReDraw = true;
                }
                else if (App.GIETDataManage.EInfoType == InfoType.Single)//单孔单发
                {
                    CrackMainWave.Visibility = Visibility.Collapsed;
                    SingleMainWave.Visibility = Visibility.Visible;
                    DoubleMainWave.Visibility = Visibility.Collapsed;

                    DrawSingleAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawDoubleAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawCrackAnalyseWave.Visibility = Visibility.Collapsed;

                    SingleWaveOne.IsReDraw = true;
                    SingleWaveTwo.IsReDraw = true;
                    SingleWaveThree.IsReDraw = true;
                }
                else if (App.GIETDataManage.EInfoType == InfoType.Double)//单孔双发
                {
                    CrackMainWave.Visibility = Visibility.Collapsed;
                    SingleMainWave.Visibility = Visibility.Collapsed;
                    DoubleMainWave.Visibility = Visibility.Visible;

                    DrawSingleAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawDoubleAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawCrackAnalyseWave.Visibility = Visibility.Collapsed;

                    DoubleWaveOne.IsReDraw = true;
                    DoubleWaveTwo.IsReDraw = true;
                    DoubleWaveThree.IsReDraw = true;
                }
            }
            else if (App.GIETDataManage.EViewType == ViewType.AnalyseView)//分析视图
            {
                // In the analysis view all file-view panels are collapsed first, whatever the
                // kind.
                CrackMainWave.Visibility = Visibility.Collapsed;
                SingleMainWave.Visibility = Visibility.Collapsed;
                DoubleMainWave.Visibility = Visibility.Collapsed;

                if (App.GIETDataManage.EInfoType == InfoType.Crack)//裂缝
                {
                    // This false, init, true sequence keeps the ValueChanged handlers from acting
                    // while InitSlider loads the sliders.
                    this._BIsInitSlider = false;
                    InitSlider();
                    this._BIsInitSlider = true;
                    this.GridSlider.Visibility =Visibility.Visible;
                    DrawCrackAnalyseWave.Visibility = Visibility.Visible;
                    DrawSingleAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawDoubleAnalyseWave.Visibility = Visibility.Collapsed;
                    // CurIndex is passed to both channels before IsReDraw is set, so the redraw
                    // uses the new record.
                    this.CrackChnOne.CurIndex = App.GIETDataManage.CDataOperate.CurIndex;
                    this.CrackChnTwo.CurIndex = App.GIETDataManage.CDataOperate.CurIndex;
                    this.CrackChnOne.IsReDraw = true;
                    this.CrackChnTwo.IsReDraw = true;
                }
                else if (App.GIETDataManage.EInfoType == InfoType.Single)//单孔单发
                {
                    // Single data has no slider parameters, so the slider row stays hidden.
                    this.GridSlider.Visibility = Visibility.Collapsed;
                    DrawCrackAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawSingleAnalyseWave.Visibility = Visibility.Visible;
                    DrawDoubleAnalyseWave.Visibility = Visibility.Collapsed;

                    this.AnalyseWave.CurIndex = App.GIETDataManage.CDataOperate.CurIndex;
                    // The spectrum plot takes the same index through its INT32CurveIndex property.
                    this.SpectrumWave.INT32CurveIndex = App.GIETDataManage.CDataOperate.CurIndex;
                    this.AnalyseWave.IsReDraw = true;
                    this.SpectrumWave.IsReDraw = true;
                }
                else if (App.GIETDataManage.EInfoType == InfoType.Double)//单孔双发
                {
                    this._BIsInitSlider = false;
                    InitSlider();
                    this._BIsInitSlider = true;
                    this.GridSlider.Visibility = Visibility.Visible;
                    DrawCrackAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawSingleAnalyseWave.Visibility = Visibility.Collapsed;
                    DrawDoubleAnalyseWave.Visibility = Visibility.Visible;
                    this.DoubleAnalyseChnOne.CurIndex = App.GIETDataManage.CDataOperate.CurIndex;
                    this.DoubleAnalyseChnTwo.CurIndex = App.GIETDataManage.CDataOperate.CurIndex;
                    this.DoubleAnalyseChnOne.IsReDraw = true;
                    this.DoubleAnalyseChnTwo.IsReDraw = true;
                }
            }
        }
        /// <summary>
        /// 初始化底部滚动条
        /// </summary>
        private void InitSlider()
        {
            // CurIndex is treated as 1-based, so it must be at least 1; for example, CurIndex 2
            // reads datas[1]. Maximum comes from GetAMax with channel 0 or 1, and Value comes from
            // A1 or A2 of the matching data. Maximum is set before Value, so WPF clamps a stored
            // value above the range to Maximum. For any other kind the sliders are left unchanged.
            if (App.GIETDataManage.EInfoType == InfoType.Crack)
            {
                // The floor of 0.01 keeps the slider from reaching zero. If GetAMax returns less
                // than this, WPF coerces Maximum up to Minimum.
                this.SliderOne.Minimum = 0.01;
                this.SliderOne.Maximum = App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].GetAMax(0);
                this.SliderOne.Value = App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].CCrackData.A1;

                this.SliderTwo.Minimum = 0.01;
                this.SliderTwo.Maximum = App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].GetAMax(1);
                this.SliderTwo.Value = App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].CCrackData.A2;
            }
            else if (App.GIETDataManage.EInfoType == InfoType.Double)
            {
                this.SliderOne.Minimum = 0.01;
                this.SliderOne.Maximum = App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].GetAMax(0);
                this.SliderOne.Value = App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].CDoubleData.A1;

                this.SliderTwo.Minimum = 0.01;
                this.SliderTwo.Maximum = App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].GetAMax(1);
                this.SliderTwo.Value = App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].CDoubleData.A2;
            }
        }
        /// <summary>
        /// 更新左侧参数面板显示
        /// </summary>
        private void UpdateInfo()
        {
            // Shows the model and info pair for the current kind and collapses the other two
            // pairs. The default branch leaves every panel as it was.
            switch (App.GIETDataManage.EInfoType)
            {
                case InfoType.Single:
                    this.SingleModel.Visibility = Visibility.Visible;
                    this.LSingleInfo.Visibility = Visibility.Visible;
                    this.DoubleModel.Visibility = Visibility.Collapsed;
                    this.LDoubleInfo.Visibility = Visibility.Collapsed;
                    this.CrackModel.Visibility = Visibility.Collapsed;
                    this.LCrackInfo.Visibility = Visibility.Collapsed;
                    break;
                case InfoType.Double:
                    this.SingleModel.Visibility = Visibility.Collapsed;
                    this.LSingleInfo.Visibility = Visibility.Collapsed;
                    this.DoubleModel.Visibility = Visibility.Visible;
                    this.LDoubleInfo.Visibility = Visibility.Visible;
                    this.CrackModel.Visibility = Visibility.Collapsed;
                    this.LCrackInfo.Visibility = Visibility.Collapsed;
                    break;
                case InfoType.Crack:
                    this.SingleModel.Visibility = Visibility.Collapsed;
                    this.LSingleInfo.Visibility = Visibility.Collapsed;
                    this.DoubleModel.Visibility = Visibility.Collapsed;
                    this.LDoubleInfo.Visibility = Visibility.Collapsed;
                    this.CrackModel.Visibility = Visibility.Visible;
                    this.LCrackInfo.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// On load only the parameter panel is synced; the display area waits for BIsReDraw.
        /// </summary>
        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateInfo();
        }

        /// <summary>
        /// Matches Refresh's signature so OnPropertyChanged can pass it to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void DRefreshMainView();
        private delegate void DUpdateInfoMessage();

        private void RankMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Does nothing unless a file is open. Indexes 0, 1 and 2 choose the project's sort
            // type. Any other index keeps the previous sort type, but the list is still re-sorted
            // and the tree rebuilt.
            if (App.AppFile.IsOpen == true)
            {
               
                    if (this.RankMode.SelectedIndex == 0)
                    {
                        App.FileProject.m_FileSortType = FileSortType.BaseProName;
                    }
                    if (this.RankMode.SelectedIndex == 1)
                    {
                        App.FileProject.m_FileSortType = FileSortType.BaseFileName;
                    }
                    if (this.RankMode.SelectedIndex == 2)
                    {
                        App.FileProject.m_FileSortType = FileSortType.BaseTeseDate;
                    }
                    // SortFile runs before InitialTreeNode is called with the project's paths and
                    // IsFileAnalyse.
                    App.FileProject.SortFile();
                    this.paraBar.InitialTreeNode(App.FileProject.FileDocumentPath,
                        App.FileProject.FilePath, App.FileProject.IsFileAnalyse);
            }
        }

        #endregion

        private void SwitchDisplayMode(object sender, EventArgs e)
        {
        }

        private void docpanelSingle_propertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            
        }

        private void OnLeft1Closed(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void gridLeft1_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void FileGb_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void paraBarLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void docpane1_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }


        /// <summary>
        /// 窗口大小改变，刷新绘图窗口的大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //更新文件界面显示
            this.CrackWaveOne.Height = this.MainBorder.ActualHeight / 3;
            // Each file-view plot gets a third of the border's actual height, so 900 gives 300
            // each. Hidden plots are sized too, so switching views needs no resize.
            this.CrackWaveTwo.Height = this.MainBorder.ActualHeight / 3;
            this.CrackWaveThree.Height = this.MainBorder.ActualHeight / 3;

            this.SingleWaveOne.Height = this.MainBorder.ActualHeight / 3;
            this.SingleWaveTwo.Height = this.MainBorder.ActualHeight / 3;
            this.SingleWaveThree.Height = this.MainBorder.ActualHeight / 3;

            this.DoubleWaveOne.Height = this.MainBorder.ActualHeight / 3;
            this.DoubleWaveTwo.Height = this.MainBorder.ActualHeight / 3;
            this.DoubleWaveThree.Height = this.MainBorder.ActualHeight / 3;

            //更新分析界面显示
            this.AnalyseWave.Height = this.MainBorder.ActualHeight / 2;
            // Analysis plots are stacked in pairs, each taking half the height, so 900 gives 450.
            this.SpectrumWave.Height = this.MainBorder.ActualHeight / 2;
            this.DoubleAnalyseChnOne.Height = this.MainBorder.ActualHeight / 2;
            this.DoubleAnalyseChnTwo.Height = this.MainBorder.ActualHeight / 2;
            this.CrackChnOne.Height = this.MainBorder.ActualHeight / 2;
            this.CrackChnTwo.Height = this.MainBorder.ActualHeight / 2;
        }

        /// <summary>
        /// Slider值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SliderOne_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This handler acts only after InitSlider has finished. It writes the slider value,
            // narrowed to float, into A1 of the current record: CCrackData for crack data,
            // CDoubleData for double data. It then flags both channel plots to redraw. For single
            // data it does nothing.
            if (this._BIsInitSlider)
            {
                if (App.GIETDataManage.EInfoType == InfoType.Crack)
                {
                    App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].CCrackData.A1 
                        = (float)this.SliderOne.Value;
                    this.CrackChnOne.IsReDraw = true;
                    this.CrackChnTwo.IsReDraw = true;
                }
                else if (App.GIETDataManage.EInfoType == InfoType.Double)
                {
                    App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].CDoubleData.A1 
                        = (float)this.SliderOne.Value;
                    this.DoubleAnalyseChnOne.IsReDraw = true;
                    this.DoubleAnalyseChnTwo.IsReDraw = true;
                }
            }
        }

        /// <summary>
        /// Slider值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SliderTwo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same flow as SliderOne, but it writes A2. The same two channel plots are redrawn,
            // because either parameter affects both channels.
            if (this._BIsInitSlider)
            {
                if (App.GIETDataManage.EInfoType == InfoType.Crack)
                {
                    App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].CCrackData.A2 
                        = (float)this.SliderTwo.Value;
                    this.CrackChnOne.IsReDraw = true;
                    this.CrackChnTwo.IsReDraw = true;
                }
                else if (App.GIETDataManage.EInfoType == InfoType.Double)
                {
                    App.GIETDataManage.CDataOperate.datas[App.GIETDataManage.CDataOperate.CurIndex - 1].CDoubleData.A2 
                        = (float)this.SliderTwo.Value;
                    this.DoubleAnalyseChnOne.IsReDraw = true;
                    this.DoubleAnalyseChnTwo.IsReDraw = true;
                }
            }
        }
    }
}
