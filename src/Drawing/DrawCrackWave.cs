/*
 * Draws one record of two sampled channels as a WPF waveform panel, using GDI+ to draw into a
 * WriteableBitmap that OnRender then paints. A size change, IsReDraw turning true, or any property
 * registered with the SampleOption flag posts RefreshStaff to the dispatcher. RefreshStaff reloads
 * the selected record through SetValue and shifts the samples, then DrawWave lays out the frame,
 * tag, axes, curves and message strip. General panels show both channels; Analyse panels show the
 * channel in I32CurrentChn, with an optional fill to the midline and a dotted line at the record's
 * index. Mouse moves update a cursor index without reloading data, clicks select the panel or
 * switch views, and ExportCrackWave repeats the same steps at double size into a caller's bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

//波形绘制类(通用、测试页面和分析页面波形绘制)
namespace OBDATEC
{
    /// <summary>
    /// The on-screen path and the export path share every instance field below, so sample data,
    /// ranges and pixel ratios describe whichever of the two ran last.
    /// </summary>
    class DrawCrackWave : FrameworkElement
    {
        //********************************************依赖属性***************************************************

        #region IsReDraw
        /// <summary>
        /// 重绘标志
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty =
            DependencyProperty.Register("IsReDraw",
            typeof(bool), typeof(DrawCrackWave),
            new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// Setting true asks for a redraw through OnPropertyChanged, and RefreshStaff sets it back
        /// to false when done, so the next mouse move that sets true raises a fresh change. Setting
        /// the value it already holds raises no change in WPF, which keeps repeated moves from
        /// queuing extra refreshes while one is pending.
        /// </summary>
        public bool IsReDraw
        {
            get
            {
                return (bool)GetValue(IsReDrawProperty);
            }

            set
            {
                SetValue(IsReDrawProperty, value);
            }
        }

        #endregion

        #region CurrentDisplayView
        /// <summary>
        /// 当前显示的视图属性
        /// </summary>
        public static readonly DependencyProperty CurrentDisplayViewProperty =
                    DependencyProperty.Register("CurrentDisplayView",
                    typeof(DisplayView), typeof(DrawCrackWave),
                    new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// Registered with the SampleOption flag, so a change reaches the flag branch of
        /// OnPropertyChanged and queues a refresh with a data reload; nothing else in this class
        /// reads it.
        /// </summary>
        public DisplayView CurrentDisplayView
        {
            get
            {
                return (DisplayView)GetValue(CurrentDisplayViewProperty);
            }

            set
            {
                SetValue(CurrentDisplayViewProperty, value);
            }
        }

        #endregion

        #region  构造析构

        /// <summary>
        /// Points the default style key at this type, so a theme style keyed by DrawCrackWave is
        /// used instead of the base FrameworkElement style.
        /// </summary>
        static DrawCrackWave()
        {
            //默认样式重写
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DrawCrackWave),
                new FrameworkPropertyMetadata(typeof(DrawCrackWave)));

        }
        #endregion
        #region  属性事件
        /// <summary>
        /// 属性发生变更，触发更新，避免频繁刷新
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call keeps normal WPF change handling; everything after it only decides
            // whether to queue RefreshStaff.
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue) return;
            string propertyName = e.Property.Name;
            // A size change redraws because the bitmap is sized from ActualWidth and ActualHeight,
            // which RefreshStaff copies into _FactualWidth and _FactualHeight. BeginInvoke posts
            // the work so it runs after the current layout pass instead of inside the property
            // change.
            if (string.Compare(propertyName, ActualHeightProperty.Name) == 0 ||
            string.Compare(propertyName, ActualWidthProperty.Name) == 0)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                return;
            }
            if (string.Compare(propertyName, IsReDrawProperty.Name) == 0)
            {
                // Only the change to true queues work; RefreshStaff's own reset to false arrives
                // here and returns, so a redraw does not trigger another redraw.
                if (IsReDraw)
                {
                    _bsampleStatusDirty = true;
                    this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                    return;
                }
                return;     //绘制完成复位为false时不再重绘
            }
            // Any other property counts only if its metadata is a SampleMetadata carrying the
            // SampleOption flag; ordinary WPF properties stop at the null check.
            SampleMetadata metadata = e.Property.GetMetadata(typeof(DrawCrackWave)) as SampleMetadata;
            if (metadata == null) return;
            if (metadata.Options.HasFlag(SampleMetadataOptions.SampleOption))
            {
                // While a refresh is already queued the flag is set, so a burst of option changes
                // collapses into one RefreshStaff call; RefreshStaff clears the flag as its first
                // step.
                if (_bsampleStatusDirty)
                    return;
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                return;
            }
        }

        /// <summary>
        /// 计算当前值
        /// </summary>
        /// <param name="_DFMouseMoveX"></param>
        /// <param name="RectAxis"></param>
        /// <returns></returns>
        private int GetCurIndex(double _DFMouseMoveX, Rect RectAxis)
        {
            // Maps a mouse X to a sample index by removing the plot's left edge and dividing by
            // the pixels per sample from CalculateRatio, then clamps the result to
            // 0.._Int32SampleNumber-1. Example: left edge 130, ratio 0.5, mouse X 230 gives
            // (230-130)/0.5 = 200; ratio 0.313 with mouse X 131 gives 3.19, truncated to 3.
            int _I32Index = (int)((_DFMouseMoveX - RectAxis.X) / _LFpixelRatioX);
            if (_I32Index < 0)
            {
                _I32Index = 0;
            }
            if (_I32Index >= _Int32SampleNumber)
            {
                _I32Index = _Int32SampleNumber - 1;
            }
            return _I32Index;
        }

        /// <summary>
        /// The hit rectangle repeats the plot area drawn by DrawWave: 130 px left and 25 px right
        /// margins, 5 px top plus the 25 px message strip, 35 px bottom, less 3 px of frame. For an
        /// 800 x 300 bitmap this is X 130..772 and Y 30..262.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            bool BChange = false;
            Rect RectAxis = new Rect(_Int32LeftMargin, _Int32UpMargin + _Int32UpMessageHeight,
                (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin,
                (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin - _Int32UpMessageHeight);
            System.Windows.Point point = e.GetPosition(this);
            if (RectAxis.Contains(point) && CheckParaOK())       //鼠标动作时限定在坐标区
            {
                // Only moves over a plot with data update the cursor. Clearing _BIsValueChange
                // makes the next RefreshStaff redraw the cursor line and message values without
                // reloading and reshifting the samples.
                DFMouseMoveX = point.X;
                _I32Index = GetCurIndex(DFMouseMoveX, RectAxis);
                _BIsValueChange = false;
                BChange = true;
            }
            // Outside the plot IsReDraw becomes false, so no redraw is queued and the last cursor
            // line stays where it was drawn.
            IsReDraw = BChange;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // A press of any button picks this panel: General panels pass their wave number,
            // Analyse panels their channel number. Panels already marked selected skip the call,
            // and BisSelect itself only changes when SetValue runs on the next reload.
            if (ECrackWaveType == CrackWaveType.General)
            {
                if (!BisSelect)
                {
                    App.GIETDataManage.SetSelectWave(CurIndex);
                }
            }
            else
            {
                if (!BisSelect)
                {
                    App.GIETDataManage.SetSelectWave(I32CurrentChn);
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            Rect RectAxis = new Rect(_Int32LeftMargin, _Int32UpMargin,
                (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin,
                (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point point = e.GetPosition(this);
            if (RectAxis.Contains(point))       //鼠标动作时限定在坐标区
            {
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // The double-click target is the tag box that DrawWaveTag draws at (3,3), 27 x 20 px,
            // widened to 54 px for Analyse to match the wider tag.
            Rect RectAxis = new Rect(3, 3, 27, 20);
            System.Windows.Point point = e.GetPosition(this);

            if (ECrackWaveType == CrackWaveType.Analyse)
            {
                RectAxis.Width = 54;
            }

            MainWindow frmWindow = Application.Current.MainWindow as MainWindow;
            if (frmWindow != null)
            {
                // A second release on the tag within 300 ms of the stored Timestamp counts as a
                // double click. It toggles EViewType between MainView and AnalyseView and then
                // asks the main window to switch. Timestamps are in milliseconds, so releases at
                // 5000 and 5210 differ by 210 and switch.
                if (CheckParaOK() && RectAxis.Contains(point))
                {
                    //鼠标左建双击，切换放大共显示窗体与原显示窗体
                    if (e.Timestamp - m_ClickTime < 300)
                    {
                        // Zeroing the stored time makes a quick third click start a new pair
                        // instead of switching straight back.
                        m_ClickTime = 0;//切换后计时置0
                        if (App.GIETDataManage.EViewType == ViewType.MainView)
                        {
                            App.GIETDataManage.EViewType = ViewType.AnalyseView;
                        }
                        else
                        {
                            App.GIETDataManage.EViewType = ViewType.MainView;
                        }
                        frmWindow.SwitchView();
                    }
                    else
                    {
                        m_ClickTime = e.Timestamp;
                    }
                }
                //鼠标左键单击并滑动动作获取响应的波形位置
                if (CheckParaOK() && ECrackWaveType == CrackWaveType.Analyse)    //鼠标动作时限定在坐标区
                {
                    // In Analyse panels, a release inside the plot (below the message strip) is
                    // converted to a sample index with GetCurIndex, and that index is passed with
                    // the channel to the data manager.
                    Rect RectAxis2 = new Rect(_Int32LeftMargin,
                _Int32UpMargin + _Int32UpMessageHeight,
                (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin,
                (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin - _Int32UpMessageHeight);

                    if (RectAxis2.Contains(point))
                    {
                        int _I32Index = GetCurIndex(point.X, RectAxis2);
                        {
                            //set选择曲线
                              
                            App.GIETDataManage.SetCrackAnalyseIndex(_I32Index, I32CurrentChn);
                        }
                    }
                }
                
            }
            // The release is marked handled even when no main window is found, so parent elements
            // do not also receive it.
            e.Handled = true;
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonUp(e);
            Rect RectAxis = new Rect(_Int32LeftMargin, _Int32UpMargin,
                (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin,
                (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point point = e.GetPosition(this);
            // Clearing ContextMenu on every right release leaves the element with no context menu.
            // Marking the event handled stops it from bubbling further.
            ContextMenu = null;
           
            if (RectAxis.Contains(point))       //鼠标右键单击
            {
            }
            e.Handled = true;
        }
        #endregion
        #region  绘图
        /// <summary>
        /// Nothing is painted until a refresh has built _waveBitmap. The image is stretched to the
        /// size stored at the last build, which RefreshStaff sets from ActualWidth and
        /// ActualHeight.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_waveBitmap != null)
            {               
                SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
                drawingContext.DrawImage(_waveBitmap, new Rect(0, 0, _FactualWidth, _FactualHeight));
            }
        }
        #endregion

        //********************************************绘制策略************************************************
        #region ***************绘制**************
        /// <summary>
        /// 刷新波形
        /// </summary>
        private void RefreshStaff()
        {
            // The dirty flag is cleared first so property changes made during this refresh can
            // queue a new one. Data is reloaded through SetValue unless a mouse move cleared
            // _BIsValueChange; in that case only the flag is restored, so the refresh after it
            // reloads again. The size is read before DrawWave so the bitmap matches the element,
            // and InvalidateVisual makes OnRender paint the new bitmap.
            _bsampleStatusDirty = false;
            //重新计算坐标值
            if (_BIsValueChange)
                SetValue();//请求设置原始数据
            else
                _BIsValueChange = true;
            _FactualHeight = ActualHeight;
            _FactualWidth = ActualWidth;
            DrawWave();
            this.InvalidateVisual();
            // Resetting IsReDraw lets the next mouse move set it to true and raise another change
            // notification.
            IsReDraw = false;
        }
        /// <summary>
        /// 清除数据
        /// </summary>
        private void ClearValue()
        {
            // Empties every per-channel list before a reload so rows from the previous record are
            // not drawn again, and returns _FmaxY to its 20 default until CalculateRatio sets it.
            // The forced collection asks the runtime to reclaim the previous sample arrays now.
            FAYData.Clear();       //清空原始采样数据            
            _UpDownMoveBaseValue.Clear();               //纵向
            _UpDownMove.Clear();
            _LeftOrRightMovePoint.Clear();       //横向
            _FmaxY = 20;                        //y轴最大值                                        
            System.GC.Collect();                //垃圾回收
        }
        /// <summary>
        /// 设置值
        /// </summary>
        private void SetValue()
        {
            // Loads the on-screen record. The main window uses the global data set; any other
            // window uses the selected entry of the export list. The clear runs first, so a record
            // that is not of the Crack type leaves FAYData empty: CheckParaOK then fails, and
            // DrawWave draws only the frame, tag, axes and message strip.
            ClearValue();       //清除原有数据
            _EfillMode = App.GIETDataManage.Fill;

            //处理不同类型的数据集(交互，显示)
            IETDataManage iETDataManage = null;
            if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                iETDataManage = App.GIETDataManage;       //主业面数据集
            }
            else
            {
                iETDataManage = App.GExportIETWordManage.LData[App.GExportIETWordManage.CurrentSelectIndex];
            }

            if (iETDataManage.EInfoType != InfoType.Crack) return;
            // The default span is interval times sample count, e.g. 0.5 x 2048 = 1024. A loaded
            // record's own TimeExpend replaces it below, and the cursor and drawn range reset to
            // the full buffer.
            _FSampleInterval = iETDataManage.CDataOperate.Interval;
            _Int32SampleNumber = iETDataManage.CDataOperate.SampleLen;
            _TimeExpend = _FSampleInterval * _Int32SampleNumber;
            _Int32Start = 0;
            _Int32nEnd = _Int32SampleNumber - 1;
            _I32Index = 0;
            DFMouseMoveX = 0;
            //选择状态是通过不同页面refresh时序进行增加选择属性，避免重新获取选中状态
            if (ECrackWaveType == CrackWaveType.General)
            {
                // Selection is matched by wave number for General panels and by channel for
                // Analyse panels; DrawWaveTag fills the tag red when it matches.
                if (CurIndex == iETDataManage.CDataOperate.CurIndex)
                {
                    BisSelect = true;
                }
                else
                {
                    BisSelect = false;
                }
            }
            else
            {
                if (I32CurrentChn == iETDataManage.CSelectChn.Int32SelectChn)
                {
                    BisSelect = true;
                }
                else
                {
                    BisSelect = false;
                }
            }

           
            // CurIndex is 1-based, so wave 1 reads datas[0]. When the record list is empty or too
            // short, the lists stay empty and the range keeps the full-buffer values set above.
            if (iETDataManage.CDataOperate.datas.Count > 0)
            {
                if (CurIndex - 1 < iETDataManage.CDataOperate.datas.Count)
                {
                    for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet.Count; i++)
                    {
                        // Each channel row is copied element by element into a new array of
                        // _Int32SampleNumber floats, so the in-place shifts in CalDrawWaveData
                        // leave the source record unchanged. Every row must hold at least that
                        // many samples.
                        float[] FYData = new float[_Int32SampleNumber];
                        for (int i32Len = 0; i32Len < _Int32SampleNumber; i32Len++)
                        {
                            FYData[i32Len] = iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet[i][i32Len];
                        }
                        FAYData.Add(FYData);
                    }
                    // Index1 and Index2 are the per-channel sample positions drawn as a dotted
                    // line in Analyse panels and in exports.
                    _I32IndexOne = iETDataManage.CDataOperate.datas[CurIndex - 1].CCrackData.Index1;
                    _I32IndexTwo = iETDataManage.CDataOperate.datas[CurIndex - 1].CCrackData.Index2;
                    //获取基底值
                    for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].FMaxValue.Count; i++)
                    {
                        // CalDrawWaveData reads FMaxValue, MoveV and MoveH per channel, so each
                        // list needs an entry for every copied row.
                        _UpDownMoveBaseValue.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].FMaxValue[i]);
                    }
                    //纵向移动
                    for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].MoveV.Count; i++)
                    {
                        _UpDownMove.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].MoveV[i]);
                    }
                    //横向移动
                    for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].MoveH.Count; i++)
                    {
                        _LeftOrRightMovePoint.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].MoveH[i]);
                    }

                    // The record's span overrides the default; CalDrawWaveRange turns it into the
                    // last sample to draw.
                    _TimeExpend = iETDataManage.CDataOperate.datas[CurIndex - 1].TimeExpend;
                    // A1 and A2 are optional amplitude limits for Analyse panels; CalculateRatio
                    // applies them only when positive and not above the channel's peak.
                    _A1Expend = iETDataManage.CDataOperate.datas[CurIndex - 1].CCrackData.A1;   //解析界面由共显放大显示
                    _A2Expend = iETDataManage.CDataOperate.datas[CurIndex - 1].CCrackData.A2;
                    // The order matters: shifts are applied before the range is derived, and both
                    // happen before DrawWave calls CalculateRatio, which measures the shifted
                    // data.
                    CalDrawWaveData();
                    CalDrawWaveRange();
                }
            }
        }


        /// <summary>
        /// 设置值
        /// </summary>
        private void SetValue(IETDataManage iETDataManage)
        {
            // Export variant of the loader. It takes the data set from the caller, skips the Crack
            // type check, and forces BisSelect off so the exported tag is not filled red. It does
            // not call CalDrawWaveRange, so _Int32nEnd stays at the last sample and the whole
            // buffer is drawn. The A1 and A2 limits keep whatever values they held before.
            ClearValue();       //清除原有数据
            _EfillMode = App.GIETDataManage.Fill;

            _FSampleInterval = iETDataManage.CDataOperate.Interval;
            _Int32SampleNumber = iETDataManage.CDataOperate.SampleLen;
            _TimeExpend = _FSampleInterval * _Int32SampleNumber;
            _Int32Start = 0;
            _Int32nEnd = _Int32SampleNumber - 1;
            _I32Index = 0;
            DFMouseMoveX = 0;
            //选择状态是通过不同页面refresh时序进行增加选择属性，避免重新获取选中状态
            if (ECrackWaveType == CrackWaveType.General)
            {
                if (CurIndex == iETDataManage.CDataOperate.CurIndex)
                {
                    BisSelect = true;
                }
                else
                {
                    BisSelect = false;
                }
            }
            else
            {
                if (I32CurrentChn == iETDataManage.CSelectChn.Int32SelectChn)
                {
                    BisSelect = true;
                }
                else
                {
                    BisSelect = false;
                }
            }

            BisSelect = false;  //图片导出无需筛选框
            if (iETDataManage.CDataOperate.datas.Count > 0)
            {
                if (CurIndex - 1 < iETDataManage.CDataOperate.datas.Count)
                {
                    for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet.Count; i++)
                    {
                        float[] FYData = new float[_Int32SampleNumber];
                        for (int i32Len = 0; i32Len < _Int32SampleNumber; i32Len++)
                        {
                            FYData[i32Len] = iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet[i][i32Len];
                        }
                        FAYData.Add(FYData);
                    }
                    _I32IndexOne = iETDataManage.CDataOperate.datas[CurIndex - 1].CCrackData.Index1;
                    _I32IndexTwo = iETDataManage.CDataOperate.datas[CurIndex - 1].CCrackData.Index2;
                    //获取基底值
                    for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].FMaxValue.Count; i++)
                    {
                        _UpDownMoveBaseValue.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].FMaxValue[i]);
                    }
                    //纵向移动
                    for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].MoveV.Count; i++)
                    {
                        _UpDownMove.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].MoveV[i]);
                    }
                    //横向移动
                    for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].MoveH.Count; i++)
                    {
                        _LeftOrRightMovePoint.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].MoveH[i]);
                    }

                    _TimeExpend = iETDataManage.CDataOperate.datas[CurIndex - 1].TimeExpend;
                    CalDrawWaveData();
                }               
            }
        }

        /// <summary>
        /// 计算波形绘制范围
        /// </summary>
        private void CalDrawWaveRange()
        {
            // Converts the record's span into a sample count and clamps it to the buffer. Example:
            // span 512 at interval 0.5 gives 1024, so samples 0..1023 are drawn; span 5000 with
            // 2048 samples gives 10000, clamped to 2048, so the end is 2047. A span of 0 gives an
            // end of -1, and the curve loops in DrawWave then draw nothing.
            int i32Range = (int)(_TimeExpend / (_FSampleInterval));
            if (i32Range < 0)
            {
                i32Range = 0;
            }
            if (i32Range > _Int32SampleNumber)
            {
                i32Range = _Int32SampleNumber;
            }
            _Int32Start = 0;
            _Int32nEnd = i32Range - 1;
        }

        /// <summary>
        /// 波形数据处理
        /// </summary>
        private void CalDrawWaveData()
        {
            //纵向移动
            for (int i = 0; i < FAYData.Count; ++i)
            {
                // Applies each channel's display offsets in place. The vertical shift is a
                // percentage of the channel's base value: base 50 and MoveV 20 add 50*20/100 = 10
                // to every sample in the buffer, including samples outside the drawn range.
                float MoveVdata = (float)(_UpDownMoveBaseValue[i] * _UpDownMove[i] / 100.0);
                for (int j = 0; j < _Int32SampleNumber; ++j)
                {
                    FAYData[i][j] += MoveVdata;               //基底值只移动纵轴！
                }

                //横向移动
                if (_LeftOrRightMovePoint[i] > 0)
                {
                    // A positive shift moves samples right. Walking backwards reads each source
                    // j-shift before it is overwritten. Example with shift 3: sample 10 takes old
                    // sample 7, and samples 0..3 all take old sample 0, which is not overwritten
                    // until the last step.
                    for (int j = _Int32SampleNumber - 1; j >= 0; --j)
                    {
                        if (j > _LeftOrRightMovePoint[i])
                        {
                            FAYData[i][j] = FAYData[i][j - _LeftOrRightMovePoint[i]];
                        }
                        else
                        {
                            FAYData[i][j] = FAYData[i][0];
                        }
                    }
                }
                else
                {
                    //左移       
                    int movenum = 0 - _LeftOrRightMovePoint[i];
                    // Zero and negative shifts land here. Walking forwards reads each source j+n
                    // before it is overwritten. Example with n = 2 and 2048 samples: sample 0
                    // takes old sample 2, and samples 2046 and 2047 take the old last sample. With
                    // n = 0 every sample copies itself and nothing changes.
                    for (int j = 0; j < _Int32SampleNumber; ++j)
                    {
                        if (_Int32SampleNumber - j > movenum)
                        {
                            FAYData[i][j] = FAYData[i][j + movenum];
                        }
                        else
                        {
                            FAYData[i][j] = FAYData[i][_Int32SampleNumber - 1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 计算对应比率
        /// </summary>
        /// <param name="RectAxis"></param>
        private void CalculateRatio(System.Drawing.Rectangle RectAxis)
        {            
            //如果坐标转换需要的参数异常
            if (CheckParaOK())
            {
                // Derives the vertical scale from the shifted data, so it must run after
                // CalDrawWaveData. It reads rows 0 and 1, so once CheckParaOK passes FAYData is
                // expected to hold two channels. General panels share one scale set by the larger
                // channel peak, so both curves fit.
                _FMaxA1 = myAlgorithm.GetAbsMaxValue(FAYData[0], _Int32SampleNumber);
                _FMaxA2 = myAlgorithm.GetAbsMaxValue(FAYData[1], _Int32SampleNumber);
                //工程界面共显显示
                if (ECrackWaveType == CrackWaveType.General)
                {
                    if (_FMaxA1 < _FMaxA2)
                    {
                        _FmaxY = _FMaxA2;
                    }
                    else
                    {
                        _FmaxY = _FMaxA1;
                    }
                }
                else//解析界面共显放大显示
                {
                    // Analyse panels scale to the shown channel's peak, narrowed to its A1 or A2
                    // limit when that limit is positive and not above the peak. Example: peak 80
                    // and limit 30 give _FmaxY 30, and DrawWave clamps samples beyond ±30 to the
                    // plot edges.
                    if (I32CurrentChn == 1)
                    {
                        _FmaxY = _FMaxA1;
                        if (_A1Expend > 0 && _A1Expend <= _FmaxY)
                        {
                            _FmaxY = _A1Expend;
                        }
                    }
                    else
                    {
                        _FmaxY = _FMaxA2;
                        if (_A2Expend > 0 && _A2Expend <= _FmaxY)
                        {
                            _FmaxY = _A2Expend;
                        }
                    }
                }
                // A float.MaxValue peak counts as no range: it becomes 0 and falls into the
                // default branch below.
                if (_FmaxY == float.MaxValue)
                {
                    _FmaxY = 0;
                }
            }
            else
            {
                // Without usable data this tiny value sends the code into the default branch
                // below.
                _FmaxY = 0.000000001f;
            }
            // With no positive range the axis shows ±20 and _LFpixelRatioY is 0, which makes
            // DrawWave skip the curves. Otherwise +_FmaxY maps to the plot top and -_FmaxY to the
            // bottom: a 200 px plot with _FmaxY 20 gives 5 px per unit.
            if (_FmaxY <= 1e-09)
            {
                _FmaxY = 20f;
                _LFpixelRatioY = 0;
            }
            else
            {
                _LFpixelRatioY = (double)RectAxis.Height / _FmaxY / 2;
                _FDHeight = RectAxis.Height / 2 - RectAxis.Height / 2;
            }
            //x轴
            if (_Int32SampleNumber != 0 && _FSampleInterval > 0.000000001f)
            {
                _FmaxX = (_Int32nEnd - _Int32Start + 1) * _FSampleInterval;
            }
            else
            {
                _FmaxX = 40;
            }
            // Pixels per sample over the drawn range: a 642 px plot with 2048 samples gives about
            // 0.313, so sample 1000 sits about 313 px right of the plot's left edge. GetCurIndex
            // reverses this mapping for the mouse.
            if (_Int32SampleNumber != 0)
            {
                _LFpixelRatioX = (double)RectAxis.Width * 1.0f / (_Int32nEnd - _Int32Start + 1);
            }
            else
            {
                _LFpixelRatioX = 1;
            }
            // ComputeUnit runs here so the axis unit follows the record that was just loaded.
            ComputeUnit();
        }
        /// <summary>
        /// 检查原始参数
        /// </summary>
        private bool CheckParaOK()
        {
            // Guards every step that indexes FAYData or divides by the scale. There must be at
            // least one channel row, at least one sample, and an interval of at least 1e-7.
            if (FAYData == null || _Int32SampleNumber < 1 || _FSampleInterval < 1E-7 || FAYData.Count == 0)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 成员变量
        /// <summary>
        /// 获取或设置 当前响应权点
        /// </summary>
        public double DFMouseMoveX { get; set; }
        /// <summary>
        /// 获取或设置 当前波形总数
        /// </summary>
        public int I32WaveTotalNumber { get; set; } = 3;
        /// <summary>
        /// 获取或设置 当前波形
        /// </summary>
        public int CurIndex { get; set; }
        /// <summary>
        /// 获取或设置 当前
        /// </summary>
        public int I32CurrentChn { get; set; }
        /// <summary>
        /// 获取或设置 裂缝波位界面类型
        /// </summary>
        public CrackWaveType ECrackWaveType { get; set; }
        /// <summary>
        /// 获取或设置 选中状态
        /// </summary>
        public bool BisSelect { get; set; }

        /// <summary>
        /// True from the moment a refresh is queued until RefreshStaff starts; OnPropertyChanged
        /// uses it to merge SampleOption changes into one refresh.
        /// </summary>
        private bool _bsampleStatusDirty;

        /// <summary>
        /// Pixels per sample and per amplitude unit, set by CalculateRatio for the plot of the last
        /// draw; GetCurIndex and the dotted index lines reuse the X ratio.
        /// </summary>
        private double _LFpixelRatioX = 1.0f;
        private double _LFpixelRatioY = 1.0f;
        /// <summary>
        /// _FmaxY is half the amplitude axis, so the plot spans -_FmaxY..+_FmaxY. _FmaxX is the
        /// drawn time span, converted to the display unit during axis drawing.
        /// </summary>
        private float _FmaxY = 20f;
        private float _FmaxX = 40f;
        /// <summary>
        /// Fixed layout in pixels. The 130 px left margin holds the amplitude labels and unit, the
        /// 25 px strip above the plot holds the message values, and the 35 px bottom margin holds
        /// the time labels. The mouse hit tests rebuild their rectangles from these same values, so
        /// the drawing and the hit tests must change together.
        /// </summary>
        private int _Int32LeftMargin = 130;
        private int _Int32RightMargin = 25;
        private int _Int32BottomMargin = 35;
        private int _Int32UpMargin = 5;
        private int _Int32UpMessageHeight = 25;
        private int _Int32AxisScaleLength = 4;
        private int _Int32DisplayMsgLength = 190;
        /// <summary>
        /// Bitmap size of the last draw. OnRender paints at this size and the mouse tests use it;
        /// an export sets them to twice the requested size.
        /// </summary>
        private double _FactualHeight;
        private double _FactualWidth;
        private int _Int32AxisArrowLength = 0;

        /// <summary>
        /// On-screen image, rebuilt by each DrawWave call and painted by OnRender.
        /// </summary>
        private WriteableBitmap _waveBitmap;

        /// <summary>
        /// One float array per channel (row 0 and row 1), each _Int32SampleNumber long and already
        /// offset by CalDrawWaveData.
        /// </summary>
        private List<float[]> FAYData = new List<float[]>();
        private int _Int32SampleNumber = 2048;
        private float _FSampleInterval = 1f;
        /// <summary>
        /// First and last drawn samples. The start is set to 0 on every load, and the end comes
        /// from CalDrawWaveRange or the end of the buffer.
        /// </summary>
        private int _Int32Start;
        private int _Int32nEnd;
        private float _FDHeight;
        /// <summary>
        /// Sample shown in the message strip: set by the mouse, reset to 0 on reload, and set to
        /// the record's index during export.
        /// </summary>
        private int _I32Index;
        private System.Drawing.Rectangle m_Rectangle;
        /// <summary>
        /// Fill mode copied from the global data set on each load; only Analyse panels use it.
        /// </summary>
        private FillMode _EfillMode = FillMode.Nofill;
        /// <summary>
        /// Per-channel sample positions where the dotted index line is drawn.
        /// </summary>
        private int _I32IndexOne;
        private int _I32IndexTwo;
        /// <summary>
        /// ComputeUnit sets Unit and m_ndividedby together: us with 1, ms with 1000, or s with
        /// 1000000.
        /// </summary>
        private string Unit = "us";
        private int m_ndividedby = 1;
        //双击波形动作，用于分析界面放大显示,第二个为上次动作的时间戳   TimeStamp
        private int m_ClickTime = 0;
        private List<int> m_clickTime = new List<int>();

        /// <summary>
        /// Absolute peaks of rows 0 and 1 from the last CalculateRatio, shown as Max₁ and Max₂.
        /// </summary>
        private float _FMaxA1;
        private float _FMaxA2;

        private float _TimeExpend;//时长
        private float _A1Expend;  //东/北显示范围
        private float _A2Expend;  //西/南显示范围

        /// <summary>
        /// When false, the next RefreshStaff skips the data reload; mouse moves clear it and
        /// RefreshStaff restores it.
        /// </summary>
        private bool _BIsValueChange = true;
        #endregion

        #region 全局统一坐标绘制属性
        /// <summary>
        /// Per-channel base value, vertical shift percentage and horizontal shift in samples,
        /// filled by the loaders and read by CalDrawWaveData.
        /// </summary>
        private List<float> _UpDownMoveBaseValue = new List<float>();
        private List<int> _UpDownMove = new List<int>();
        private List<int> _LeftOrRightMovePoint = new List<int>();//横向移动
        
        #endregion

        //********************************************绘制实现************************************************
        #region ***************波形绘制**************
        /// <summary>
        /// 导出波形
        /// </summary>
        /// <param name="iETDataManage"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public bool ExportCrackWave(ref WriteableBitmap _ExportBitmap, IETDataManage iETDataManage, double width, double height)
        {
            // Doubles the requested size for a sharper image, then loads the record into the same
            // fields the on-screen view uses, so the view's data and size stay replaced until the
            // next RefreshStaff. Returns false when the doubled size is too small, which leaves
            // the caller's bitmap untouched, or when the bitmap cannot be created.
            _FactualHeight = height * 2;    //导出图片扩大，效果更好
            _FactualWidth = width * 2;

            SetValue(iETDataManage);       //添加主业面数据到绘制数据集

            // Example: width 100 and height 60 become 200 x 120 and pass; a doubled width below 4
            // px or a doubled height below 2 px fails.
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
            {
                return false;
            }            
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96); //修改可以避免闪烁 
            if (_ExportBitmap == null)
            {
                return false;
            }
            int bitmapWidth = (int)_FactualWidth;
            int bitmapHeight = (int)_FactualHeight;
            using System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
            using System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);


            // Lock opens the back buffer. The GDI+ bitmap below wraps that memory with the same
            // stride as 24-bit RGB, so the bitmap must be created in a matching format, and every
            // GDI+ call writes straight into the exported pixels. AddDirtyRect and Unlock at the
            // end publish them.
            _ExportBitmap.Lock();

            using (Bitmap tempbackBitmap = new System.Drawing.Bitmap(bitmapWidth, bitmapHeight, _ExportBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _ExportBitmap.BackBuffer))
            {
                using (var backBufferGraphics = System.Drawing.Graphics.FromImage(tempbackBitmap))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    using System.Drawing.Pen pen2 = new System.Drawing.Pen(System.Drawing.Color.Black);
                    pen2.Width = 0.5f;
                    // Same layout as DrawWave: an axis rectangle inside the margins, split into a
                    // 25 px message strip on top and the plot below. The export draws no frame,
                    // background or mouse cursor line.
                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, bitmapWidth - 3 - _Int32RightMargin - _Int32LeftMargin, bitmapHeight - 3 - _Int32UpMargin - _Int32BottomMargin);

                    System.Drawing.Rectangle m_Rectangle = new System.Drawing.Rectangle();
                    m_Rectangle.X = RectAxis.X;
                    m_Rectangle.Y = RectAxis.Y + _Int32UpMessageHeight;
                    m_Rectangle.Width = RectAxis.Width;
                    m_Rectangle.Height = RectAxis.Height - _Int32UpMessageHeight;
                    this.m_Rectangle = RectAxis;

                    System.Drawing.Rectangle RectDisplay = new System.Drawing.Rectangle();
                    RectDisplay.X = RectAxis.X;
                    RectDisplay.Y = RectAxis.Y;
                    RectDisplay.Width = RectAxis.Width;
                    RectDisplay.Height = _Int32UpMessageHeight;
                    this.DrawWaveTag(backBufferGraphics, pen2);       //通道标识
                    // CalculateRatio must run before the axes and curves, because both read the
                    // scales it sets.
                    this.CalculateRatio(m_Rectangle);                       //先计算正确的范围
                    this.DrawCoordinateAxis(backBufferGraphics, pen2, m_Rectangle);//绘制信息栏及坐标轴
                    this.DrawWave(backBufferGraphics, pen2, m_Rectangle);                   //绘制波形 

                    // Unlike the screen view, the export draws the dotted index line for both
                    // panel types, using Index2 for channel 2 and Index1 otherwise. Storing the
                    // index in _I32Index makes the message strip show the values at that sample.
                    int _I32Index = _I32IndexOne;
                    if (I32CurrentChn == 2)
                    {
                        _I32Index = _I32IndexTwo;
                    }
                    this._I32Index = _I32Index;
                    // X offset of the index line: index 512 at 0.313 px per sample is about 160 px
                    // right of the plot's left edge.
                    float indexLineX = (float)(_I32Index * _LFpixelRatioX);

                    using System.Drawing.Pen penIndex = new System.Drawing.Pen(System.Drawing.Color.Black);
                    penIndex.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    penIndex.Width = 1.4F;

                    backBufferGraphics.DrawLine(penIndex, new System.Drawing.PointF(m_Rectangle.Left + indexLineX, m_Rectangle.Y), new System.Drawing.PointF(m_Rectangle.Left + indexLineX, m_Rectangle.Y + m_Rectangle.Height));
                    this.DrawDisplayMsg(backBufferGraphics, pen2, RectDisplay);       //绘制波形组区需要显示的消息

                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }        
            }
            _ExportBitmap.AddDirtyRect(new Int32Rect(0, 0, bitmapWidth, bitmapHeight));
            _ExportBitmap.Unlock();
            return true;
        }

        /// <summary>
        /// 绘制信息栏、坐标轴、波形
        /// </summary>
        private void DrawWave()
        {
            // Rebuilds the on-screen image from the current fields. Sizes below 4 x 2 px return
            // early and keep the previous bitmap. A new bitmap is made on every other call; if
            // creation fails, _waveBitmap stays null and OnRender paints nothing.
            if ((int)(_FactualHeight - 1) < 1
                || (int)(_FactualWidth - 1) < 3)
            {
                return;
            }
            _waveBitmap = null;
            _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96); //修改可以避免闪烁 
            if (_waveBitmap == null)
            {
                return;
            }    
            int bitmapWidth = (int)_FactualWidth; ;
            int bitmapHeight = (int)_FactualHeight;
            using System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
            using System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

            //图像绘制
            _waveBitmap.Lock();
            // The GDI+ bitmap wraps the locked back buffer with its stride and a 24-bit RGB
            // layout, so drawing lands directly in the WPF image; AddDirtyRect and Unlock
            // afterwards make WPF take up the new pixels.
            using (Bitmap tempbackBitmap = new System.Drawing.Bitmap(bitmapWidth, bitmapHeight, _waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _waveBitmap.BackBuffer))
            {
                using (var backBufferGraphics = System.Drawing.Graphics.FromImage(tempbackBitmap))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    using System.Drawing.Pen penLine = new System.Drawing.Pen(System.Drawing.Color.Black);
                    penLine.Width = 0.5f;
                    // The client rectangle leaves 1 px at the top and left and 2 px at the right
                    // and bottom; only its top, left and bottom edges are stroked.
                    System.Drawing.Rectangle ClientRect = new System.Drawing.Rectangle(1, 1, bitmapWidth - 3, bitmapHeight - 3);

                    //外边框：上、左、下
                    backBufferGraphics.DrawLine(penLine, new System.Drawing.PointF(ClientRect.X, ClientRect.Y), new System.Drawing.PointF(ClientRect.X + ClientRect.Width, ClientRect.Y));
                    backBufferGraphics.DrawLine(penLine, new System.Drawing.PointF(ClientRect.X, ClientRect.Y), new System.Drawing.PointF(ClientRect.X, ClientRect.Y + ClientRect.Height));
                    backBufferGraphics.DrawLine(penLine, new System.Drawing.PointF(ClientRect.X, ClientRect.Y + ClientRect.Height), new System.Drawing.PointF(ClientRect.X + ClientRect.Width, ClientRect.Y + ClientRect.Height));

                    // The axis rectangle splits into a 25 px message strip on top and the plot
                    // below it, and the plot must match the rectangles the mouse handlers test.
                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, bitmapWidth - 3 - _Int32RightMargin - _Int32LeftMargin, bitmapHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
                    this.m_Rectangle = RectAxis;
                    System.Drawing.Rectangle RectAxisTmp = new System.Drawing.Rectangle();
                    RectAxisTmp.X = RectAxis.X;
                    RectAxisTmp.Y = RectAxis.Y + _Int32UpMessageHeight;
                    RectAxisTmp.Width = RectAxis.Width;
                    RectAxisTmp.Height = RectAxis.Height - _Int32UpMessageHeight;
                    System.Drawing.Rectangle RectMsg = new System.Drawing.Rectangle();
                    RectMsg.X = RectAxis.X;
                    RectMsg.Y = RectAxis.Y;
                    RectMsg.Width = RectAxis.Width;
                    RectMsg.Height = _Int32UpMessageHeight;

                    //设置背景色
                    if (CurIndex % 2 == 0)
                    {
                        using System.Drawing.SolidBrush blackbrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(222, 222, 222));
                        // Even-numbered panels get a light grey fill over the client area.
                        backBufferGraphics.FillRectangle(blackbrush, ClientRect);
                    }

                    // Drawing order: tag, then the scales, then the axes that read those scales,
                    // then the curves, and last the message strip, which shows the peaks set by
                    // CalculateRatio.
                    this.DrawWaveTag(backBufferGraphics, penLine);       //通道标识
                    this.CalculateRatio(RectAxisTmp);                       //先计算正确的范围
                    this.DrawCoordinateAxis(backBufferGraphics, penLine, RectAxisTmp);//绘制信息栏及坐标轴
                    this.DrawWave(backBufferGraphics, penLine, RectAxisTmp);                   //绘制波形            
                    this.DrawDisplayMsg(backBufferGraphics, penLine, RectMsg);       //绘制波形组区需要显示的消息

                    // The cursor line is drawn at the last mouse X only while that X lies inside
                    // the plot. After a reload DFMouseMoveX is 0, which is left of the plot, so no
                    // cursor line appears.
                    if (CheckParaOK() && RectAxisTmp.Contains((int)DFMouseMoveX, RectAxisTmp.Y + 1))
                    {
                        backBufferGraphics.DrawLine(penLine, new System.Drawing.PointF((float)DFMouseMoveX, RectAxisTmp.Y), new System.Drawing.PointF((float)DFMouseMoveX, RectAxisTmp.Y + RectAxisTmp.Height));
                    }
                    //裂缝计算值位置线，仅解析界面
                    if (CheckParaOK() && ECrackWaveType == CrackWaveType.Analyse)
                    {
                        // Analyse panels also show the dotted line at the record's index for the
                        // shown channel.
                        int i32IndexLine = _I32IndexOne;
                        if (I32CurrentChn == 2)
                        {
                            i32IndexLine = _I32IndexTwo;
                        }
                        float indexLineX = (float)(i32IndexLine * _LFpixelRatioX);
                        using System.Drawing.Pen penIndex = new System.Drawing.Pen(System.Drawing.Color.Black);
                        penIndex.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        penIndex.Width = 1.4F;
                        backBufferGraphics.DrawLine(penIndex, new System.Drawing.PointF(RectAxisTmp.Left + indexLineX, RectAxisTmp.Y), new System.Drawing.PointF(RectAxisTmp.Left + indexLineX, RectAxisTmp.Y + RectAxisTmp.Height));
                    }
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }
            _waveBitmap.AddDirtyRect(new Int32Rect(0, 0, bitmapWidth, bitmapHeight));
            _waveBitmap.Unlock();
        }

        /// <summary>
        /// 绘制坐标轴
        /// </summary>
        /// <param name="backBufferGraphics"></param>
        /// <param name="pen"></param>
        /// <param name="RectAxis"></param>
        private void DrawCoordinateAxis(System.Drawing.Graphics backBufferGraphics,
            System.Drawing.Pen pen, System.Drawing.Rectangle RectAxis)
        {
            //000：绘制波形显示区域
            backBufferGraphics.DrawRectangle(pen, RectAxis);
            //绘制分界线--横线
            using System.Drawing.Pen penMidLine = new System.Drawing.Pen(App.GIETSystemSet.MidLineColor); //画中线
            // Draws the plot outline and the midline, which marks amplitude 0. The midline's
            // colour and style come from the global settings: type 0 is solid and any other value
            // is dashed.
            if (App.GIETSystemSet.MidLineType == 0)
            {
                penMidLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            }
            else
            {
                penMidLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                penMidLine.DashOffset = 8;
            }
            backBufferGraphics.DrawLine(penMidLine, new System.Drawing.PointF(RectAxis.X, RectAxis.Y + RectAxis.Height / 2),
                new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height / 2));


            //绘制坐标刻度和标注
            float fDpace = (float)((RectAxis.Height - _Int32AxisArrowLength) / 6.0);

            using System.Drawing.StringFormat FormatRight = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
            FormatRight.LineAlignment = System.Drawing.StringAlignment.Center;//SamplesNumber
            FormatRight.Alignment = System.Drawing.StringAlignment.Far;

            //绘制Y轴刻度,共七个分割点，包含坐标起始原点和终点
            float axisValue = this._FmaxY;
            string strType = string.Empty;
            // Seven Y positions divide the plot into six equal gaps, and the end ticks are skipped
            // because they coincide with the outline. Labels step in thirds from +_FmaxY at the
            // top, through 0 in the middle, to -_FmaxY at the bottom: _FmaxY 30 gives +30.00,
            // +20.00, +10.00, 0, -10.00, -20.00, -30.00.
            for (int i = 0; i < 7; i++)
            {
                switch (i)
                {
                    case 0:         //第一个刻度的垂直线与矩形重叠，不需要绘制
                        break;
                    case 6:         //该刻度线同第一个刻度线
                        break;
                    default:
                        backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, fDpace * i + RectAxis.Y + _Int32AxisArrowLength),
                            new System.Drawing.PointF(RectAxis.X - _Int32AxisScaleLength, fDpace * i + RectAxis.Y + _Int32AxisArrowLength));
                        break;
                }

                // The format is chosen from _FmaxY, so every label uses it. Exponent format
                // applies when that value is above 1000 or below 0.1, e.g. 2500 shows as
                // 2.50E+003.
                if (Math.Abs(axisValue) > 1000 || Math.Abs(axisValue) < 0.1)
                {
                    strType = "E2";
                }
                else
                {
                    strType = "F2";
                }
                if (axisValue > 1e-9)
                {
                    string strTmp = axisValue.ToString(strType);
                    //坐标轴绘制区重新调整绘制方法
                    System.Drawing.RectangleF rect;
                    // Each label sits in an 81 px box right-aligned against its tick and centred
                    // on it. The top label is pinned to the plot top so it does not rise above the
                    // plot.
                    rect = new System.Drawing.RectangleF(RectAxis.X - _Int32AxisScaleLength - 81, fDpace * i + RectAxis.Y + _Int32AxisArrowLength - 10, 81, 20);

                    switch (i)
                    { 
                        case 0:
                            rect = new System.Drawing.RectangleF(RectAxis.X - _Int32AxisScaleLength - 81, RectAxis.Y, 81, 20);
                            strTmp = axisValue.ToString(strType); 
                            break;
                        case 1:
                            strTmp = (axisValue * 2 / 3).ToString(strType);
                            break;
                        case 2:
                            strTmp = (axisValue / 3).ToString(strType); break;
                        case 3://此时位于坐标轴中间
                            strTmp = 0.ToString(); break;
                        case 4:
                            strTmp = (axisValue / -3).ToString(strType); break;
                        case 5:
                            strTmp = (axisValue * 2 / -3).ToString(strType); break;
                        case 6:
                            strTmp = (axisValue / -1).ToString(strType); break;
                        default:
                            break;
                    }

                    string strMax = string.Empty;
                    // Positions 0..2 get an explicit plus sign; the negative labels already carry
                    // a minus.
                    if (i >= 0 && i <= 2)
                    {
                        strMax = "+" + strTmp;
                    }
                    else
                    {
                        strMax = strTmp;
                    }
                    float fontSize1 = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strMax, new System.Drawing.Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));

                    using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fontSize1);
                    backBufferGraphics.DrawString(strMax, font,
                       System.Drawing.Brushes.Black, rect, FormatRight);
                }


            }

            //绘制单位幅值
            string strDValue;
            // The amplitude unit is fixed text placed inside the left margin, 20 px below half the
            // plot height.
            strDValue = "m/s²";
            RectangleF rectMaxValue = new RectangleF(40, RectAxis.Height / 2 + 20, _Int32LeftMargin - 40, 22);
            using StringFormat formatMaxValue = new StringFormat(StringFormatFlags.NoWrap);
            formatMaxValue.LineAlignment = StringAlignment.Center;
            formatMaxValue.Alignment = StringAlignment.Near;

            float fSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strDValue,
                new System.Drawing.Rectangle((int)rectMaxValue.X, (int)rectMaxValue.Y, (int)rectMaxValue.Width, (int)rectMaxValue.Height));
            using System.Drawing.Font valueUnitFont = new System.Drawing.Font("微软雅黑", fSize);
            backBufferGraphics.DrawString(strDValue, valueUnitFont,
                System.Drawing.Brushes.Black, rectMaxValue, formatMaxValue);

            #region //绘制X轴刻度，共五个分割点，包含坐标起始原点和终点
            RectangleF rectTime;
            using StringFormat formatTime = new StringFormat(StringFormatFlags.NoWrap);
            formatTime.LineAlignment = StringAlignment.Center;//SamplesNumber
            formatTime.Alignment = StringAlignment.Near;
            float fontSizeAxisX;
            fontSizeAxisX = 9;

            // _FmaxX is converted to the display unit here; CalculateRatio resets it before every
            // draw, so the division is never applied twice. Example: 2048 us with divisor 1000
            // becomes 2.048 ms.
            ComputeUnit();
            _FmaxX = _FmaxX / m_ndividedby;   //分割显示刻度，如果直接去整数，数据会有误差

            float XBegin = (float)((0) * _LFpixelRatioX);
            // Ten major ticks span the plot width less 5 px, each worth a tenth of the span.
            // Example: a 642 px plot and 2.048 ms give 63.7 px and 0.2048 ms per tick, labelled
            // 0.20, 0.41 and so on.
            float XYStep1 = (float)((RectAxis.Width - 5) / 10.0);
            float XYStep2 = _FmaxX / 10f;
            if (XYStep1 <= 0)       //坐标区过窄，刻度间距不为正，不再绘制X轴刻度
            {
                return;
            }

            //绘制X轴第一个点
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + XBegin, RectAxis.Y + RectAxis.Height),
                new System.Drawing.PointF(RectAxis.X + XBegin, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));

            // The origin label 0 is right-aligned in a box that ends 8 px right of the tick.
            rectTime = new RectangleF(RectAxis.X + XBegin - 32, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2, 40, 18); //分割点时间显示格式
            fontSizeAxisX = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", "0",
                new System.Drawing.Rectangle((int)rectTime.X, (int)rectTime.Y, (int)rectTime.Width, (int)rectTime.Height));
            using System.Drawing.Font zeroFont = new System.Drawing.Font("微软雅黑", fontSizeAxisX);
            backBufferGraphics.DrawString("0", zeroFont, System.Drawing.Brushes.Black, rectTime, FormatRight);

            //绘制起始点左边
            float XBegin1 = XBegin - XYStep1;
            int nIndexLeft = 1;
            // Draws negative major ticks leftward from the origin while they stay right of the
            // plot's left edge, each with five minor ticks starting at it and spreading to its
            // right.
            while (XBegin1 > 0)
            {
                //绘制X轴左边分割点
                backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + XBegin1, RectAxis.Y + RectAxis.Height),
                        new System.Drawing.PointF(RectAxis.X + XBegin1, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));
                //X轴时间显示区域
                rectTime = new RectangleF(RectAxis.X + XBegin1 - 20, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2, 40, 18);
                axisValue = -1 * XYStep2 * nIndexLeft;
                string strFxdivff = axisValue.ToString("f2");

                fontSizeAxisX = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strFxdivff,
                    new System.Drawing.Rectangle((int)rectTime.X, (int)rectTime.Y, (int)rectTime.Width, (int)rectTime.Height));

                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fontSizeAxisX);
                backBufferGraphics.DrawString(strFxdivff, font, System.Drawing.Brushes.Black, rectTime, FormatRight);

                #region //绘制每个刻度的细分
                for (int iFxdiv = 0; iFxdiv < 5; iFxdiv++)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + XBegin1 + XYStep1 / 5 * iFxdiv, RectAxis.Y + RectAxis.Height),
                        new System.Drawing.PointF(RectAxis.X + XBegin1 + XYStep1 / 5 * iFxdiv, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                }
                #endregion

                nIndexLeft++;
                XBegin1 -= XYStep1;
            }

            //绘制细分点
            XBegin1 = XBegin1 + XYStep1;
            // Steps back to the last major tick drawn and fills any room left before the plot's
            // left edge with minor ticks every fifth of a step.
            if (XBegin1 > (XYStep1 / 5))
            {
                float beginFxdiv = XBegin1 - XYStep1 / 5;
                while (beginFxdiv > 0)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + beginFxdiv, RectAxis.Y + RectAxis.Height),
                        new System.Drawing.PointF(RectAxis.X + beginFxdiv, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                    beginFxdiv -= XYStep1 / 5;
                }
            }

            //绘制起始点右边
            float XBegin2 = (float)((0) * _LFpixelRatioX) + XYStep1;
            // Positive ticks start one step right of the origin and continue while inside the plot
            // width. A small tolerance keeps a tick that lands exactly on the right edge.
            nIndexLeft = 1;
            while (XBegin2 < RectAxis.Width || Math.Abs(XBegin2 - RectAxis.Width) < 0.000001)
            {
                //X轴右边分割点
                backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + XBegin2, RectAxis.Y + RectAxis.Height),
                        new System.Drawing.PointF(RectAxis.X + XBegin2, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));

                //X轴右边时间显示区域
                rectTime = new RectangleF(RectAxis.X + XBegin2 - 20, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2, 40, 18);
                // The last label's box moves 10 px left, so its right-aligned text ends 10 px past
                // its tick instead of 20.
                if (XBegin2 + XYStep1 > RectAxis.Width)
                {
                    rectTime.X = rectTime.X - 10;
                }
                axisValue = XYStep2 * nIndexLeft;
                string strFxdivff = axisValue.ToString("f2");

                fontSizeAxisX = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strFxdivff,
                    new System.Drawing.Rectangle((int)rectTime.X, (int)rectTime.Y, (int)rectTime.Width, (int)rectTime.Height));

                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fontSizeAxisX);
                backBufferGraphics.DrawString(strFxdivff, font, System.Drawing.Brushes.Black, rectTime, FormatRight);

                #region //绘制每个刻度的细分
                // Minor ticks run leftward from each major tick and fill the gap back to the
                // previous tick.
                for (int iFxdiv = 0; iFxdiv < 5; iFxdiv++)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + XBegin2 - XYStep1 / 5 * iFxdiv, RectAxis.Y + RectAxis.Height),
                        new System.Drawing.PointF(RectAxis.X + XBegin2 - XYStep1 / 5 * iFxdiv, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                }
                #endregion

                nIndexLeft++;
                XBegin2 += XYStep1;
            }

            //绘制细分点
            XBegin2 = XBegin2 - XYStep1;
            // After the loop, any gap between the last major tick and the right edge gets minor
            // ticks. With ten steps over the width minus 5 px that gap is 5 px, so a minor tick
            // fits only if a fifth of a step is 5 px or less.
            if (!(Math.Abs(XBegin2 - RectAxis.Width) < 0.000001))
            {
                float beginFxdiv = XBegin2 + XYStep1 / 5;
                while (beginFxdiv < RectAxis.Width || Math.Abs(beginFxdiv - RectAxis.Width) < 0.000001)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + beginFxdiv, RectAxis.Y + RectAxis.Height),
                        new System.Drawing.PointF(RectAxis.X + beginFxdiv, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                    beginFxdiv += XYStep1 / 5;
                }
            }
            // The time unit chosen by ComputeUnit is written just past the plot's right end, level
            // with the bottom axis.
            RectangleF rectTimeUnit = new RectangleF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height - 5, 30, 20);
            fontSizeAxisX = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", Unit,
                new System.Drawing.Rectangle((int)rectTimeUnit.X, (int)rectTimeUnit.Y, (int)rectTimeUnit.Width, (int)rectTimeUnit.Height));
            using System.Drawing.Font timeUnitFont = new System.Drawing.Font("微软雅黑", fontSizeAxisX);
            backBufferGraphics.DrawString(Unit, timeUnitFont, System.Drawing.Brushes.Black, rectTimeUnit, formatTime);
            #endregion
        }

        /// <summary>
        /// Picks the time unit from the whole buffer's duration, taken as microseconds. Each factor
        /// of 1000 moves the unit from us to ms to s and multiplies the divisor by 1000. Example:
        /// 2048 samples at 1.0 give 2048, so ms with divisor 1000; 5,000,000 gives s with divisor
        /// 1,000,000. Seconds are the largest unit, so longer spans still end in s.
        /// </summary>
        private void ComputeUnit()
        {
            float _FmaxX2 = _Int32SampleNumber * _FSampleInterval;
            Unit = "us";
            m_ndividedby = 1;
            while (_FmaxX2 >= 1000)
            {
                _FmaxX2 /= 1000;
                if (Unit == "us")
                {
                    Unit = "ms";
                    m_ndividedby *= 1000;
                }
                else if (Unit == "ms")
                {
                    m_ndividedby *= 1000;
                    Unit = "s";
                }
                else
                {
                    break;
                }
            }
        }
        //通道标识
        private void DrawWaveTag(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen)
        {
            // The tag box at (3,3), 27 x 20 px, is also the double-click target in
            // OnPreviewMouseLeftButtonUp; Analyse panels widen both to 54 px.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(3, 3, 27, 20);

            if (ECrackWaveType == CrackWaveType.General)
            {
                if (BisSelect)
                {
                    //选中后变成红色
                    backBufferGraphics.FillRectangle(System.Drawing.Brushes.Red, rect);//矩形框
                }
                backBufferGraphics.DrawRectangle(pen, rect);
                string _str = string.Empty;

                // General tags read wave/total, e.g. 2/3; a total of 0 is shown as 3.
                _str = I32WaveTotalNumber == 0 ? (CurIndex.ToString() + "/" + 3.ToString()) : (CurIndex.ToString() + "/" + I32WaveTotalNumber.ToString());
                using System.Drawing.StringFormat _format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.DirectionRightToLeft);

                _format.LineAlignment = System.Drawing.StringAlignment.Center;
                _format.Alignment = System.Drawing.StringAlignment.Center;
                float fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "黑体", _str, rect);
                using System.Drawing.Font font = new System.Drawing.Font("黑体", fontSize);
                backBufferGraphics.DrawString(_str, font, System.Drawing.Brushes.Black, rect, _format);
            }
            else
            {
                rect.Width = 54;
                // Analyse tags turn red only while the main window is the current window, and read
                // wave and channel, e.g. 2-CH1.
                if (BisSelect && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                {
                    backBufferGraphics.FillRectangle(System.Drawing.Brushes.Red, rect);//矩形框
                }
                backBufferGraphics.DrawRectangle(pen, rect);

                string _str = string.Empty;

                _str = CurIndex.ToString() + "-CH" + I32CurrentChn.ToString();

                using System.Drawing.StringFormat _format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.DisplayFormatControl);
                _format.LineAlignment = System.Drawing.StringAlignment.Center;
                _format.Alignment = System.Drawing.StringAlignment.Center;

                float fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "黑体", _str, rect);
                using System.Drawing.Font font = new System.Drawing.Font("黑体", fontSize);
                backBufferGraphics.DrawString(_str, font, System.Drawing.Brushes.Black, rect, _format);
            }

        }


        //绘制波形组区需要显示的消息
        private void DrawDisplayMsg(System.Drawing.Graphics backBufferGraphics,
            System.Drawing.Pen pen, System.Drawing.Rectangle rectDisplayMsg)
        {
            using StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            // Text is aligned to the bottom and left of equal columns across the strip above the
            // plot.
            format.LineAlignment = StringAlignment.Far;
            format.Alignment = StringAlignment.Near;

            System.Drawing.Rectangle rtTmp = new System.Drawing.Rectangle();

            if (ECrackWaveType == CrackWaveType.General)
            {
                rtTmp = new System.Drawing.Rectangle();
                rtTmp.X = rectDisplayMsg.X;
                rtTmp.Y = rectDisplayMsg.Y;
                rtTmp.Width = rectDisplayMsg.Width / 5;     //五分割
                rtTmp.Height = rectDisplayMsg.Height;

                // The General strip shows time, A₁, A₂, Max₁ and Max₂ in five columns. Time is
                // index times interval and is always labelled us, whatever unit the axis uses:
                // index 200 at interval 0.5 gives t:100.00us.
                float fontSize = 0;
                //显示时间
                string strTmp = "t:" + (_I32Index * _FSampleInterval).ToString("f2") + "us";

                fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                using System.Drawing.Font fontT = new System.Drawing.Font("微软雅黑", fontSize);
                backBufferGraphics.DrawString(strTmp, fontT, System.Drawing.Brushes.Black, rtTmp, format);

                // Sample values are read at _I32Index from the shifted data, and a row that is not
                // present shows 0.00. The index must stay below each row's length; the clamp in
                // GetCurIndex keeps mouse values inside it.
                rtTmp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 5;
                //显示数据
                if (FAYData.Count > 0)
                {
                    strTmp = "A₁:" + FAYData[0][_I32Index].ToString("f2");
                }
                else
                {
                    strTmp = "A₁:" + 0.ToString("f2");
                }
                fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                using System.Drawing.Font fontA1 = new System.Drawing.Font("微软雅黑", fontSize);
                backBufferGraphics.DrawString(strTmp, fontA1, System.Drawing.Brushes.Black, rtTmp, format);

                rtTmp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 5 * 2;
                if (FAYData.Count > 1)
                {
                    strTmp = "A₂:" + FAYData[1][_I32Index].ToString("f2");
                }
                else
                {
                    strTmp = "A₂:" + 0.ToString("f2");
                }
                fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                using System.Drawing.Font fontA2 = new System.Drawing.Font("微软雅黑", fontSize);
                backBufferGraphics.DrawString(strTmp, fontA2, System.Drawing.Brushes.Black, rtTmp, format);

                rtTmp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 5 * 3;
                // The peaks come from the last CalculateRatio and are only updated when
                // CheckParaOK passes.
                strTmp = "Max₁:" + _FMaxA1.ToString("f2");
                fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                using System.Drawing.Font fontMax1 = new System.Drawing.Font("微软雅黑", fontSize);
                backBufferGraphics.DrawString(strTmp, fontMax1, System.Drawing.Brushes.Black, rtTmp, format);

                rtTmp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 5 * 4;
                strTmp = "Max₂:" + _FMaxA2.ToString("f2");
                fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                using System.Drawing.Font fontMax2 = new System.Drawing.Font("微软雅黑", fontSize);
                backBufferGraphics.DrawString(strTmp, fontMax2, System.Drawing.Brushes.Black, rtTmp, format);
            }
            else
            {
                rtTmp = new System.Drawing.Rectangle();
                rtTmp.X = rectDisplayMsg.X;
                rtTmp.Y = rectDisplayMsg.Y;
                rtTmp.Width = rectDisplayMsg.Width / 3;     //三分割
                rtTmp.Height = rectDisplayMsg.Height;

                float fontSize = 0;

                string strTmp = "t:" + (_I32Index * _FSampleInterval).ToString("f2") + "us";

                fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                using System.Drawing.Font fontT = new System.Drawing.Font("微软雅黑", fontSize);
                backBufferGraphics.DrawString(strTmp, fontT, System.Drawing.Brushes.Black, rtTmp, format);
               
                // The Analyse strip shows the time plus the shown channel's value and peak in
                // three columns; a channel other than 1 or 2 shows only the time.
                if (I32CurrentChn == 1)
                {
                    rtTmp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3;
                    if (FAYData.Count > 0)
                    {
                        strTmp = "A₁:" + FAYData[0][_I32Index].ToString("f2");
                    }
                    else
                    {
                        strTmp = "A₁:" + 0.ToString("f2"); ;
                    }

                    fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                    using System.Drawing.Font fontA = new System.Drawing.Font("微软雅黑", fontSize);
                    backBufferGraphics.DrawString(strTmp, fontA, System.Drawing.Brushes.Black, rtTmp, format);
                    
                    rtTmp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3 * 2;
                    strTmp = "Max₁:" + _FMaxA1.ToString("f2");
                    fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                    using System.Drawing.Font fontMax = new System.Drawing.Font("微软雅黑", fontSize);
                    backBufferGraphics.DrawString(strTmp, fontMax, System.Drawing.Brushes.Black, rtTmp, format);
                }
                if (I32CurrentChn == 2)
                {
                    rtTmp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3;
                    if (FAYData.Count > 1)
                    {
                        strTmp = "A₂:" + FAYData[1][_I32Index].ToString("f2");
                    }
                    else
                    {
                        strTmp = "A₂:" + 0.ToString("f2");
                    }
                    fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                    using System.Drawing.Font fontA = new System.Drawing.Font("微软雅黑", fontSize);
                    backBufferGraphics.DrawString(strTmp, fontA, System.Drawing.Brushes.Black, rtTmp, format);

                   
                    rtTmp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3 * 2;
                    strTmp = "Max₂:" + _FMaxA2.ToString("f2");
                    fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTmp, rtTmp);
                    using System.Drawing.Font fontMax = new System.Drawing.Font("微软雅黑", fontSize);
                    backBufferGraphics.DrawString(strTmp, fontMax, System.Drawing.Brushes.Black, rtTmp, format);
                }
            }           
        }

        /// <summary>
        /// 绘制波形
        /// </summary>
        /// <param name="backBufferGraphics"></param>
        /// <param name="pen"></param>
        /// <param name="RectAxis"></param>
        private void DrawWave(System.Drawing.Graphics backBufferGraphics,
            System.Drawing.Pen pen, System.Drawing.Rectangle RectAxis)
        {
            // Draws nothing unless the data check passes and CalculateRatio produced a positive Y
            // scale. Each sample maps to X = left + index x _LFpixelRatioX and Y = top + (_FmaxY -
            // value) x _LFpixelRatioY. Example with _FmaxY 20, 5 px per unit and top 30: value 20
            // gives 30, value 0 gives 130 on the midline, and value -20 gives 230.
            if (CheckParaOK() && _LFpixelRatioY > 0.000000001f)
            {
                //绘制两通道数据
                int step = 1; //精度设置
                // Collects the curve points for the fill step. Analyse panels draw only one
                // channel, so there it holds just that channel's points.
                List<System.Drawing.PointF> lsPtVoltageY = new List<System.Drawing.PointF>();
                List<int> lsOne = new List<int>();
                List<int> lsTwo = new List<int>();
                lsPtVoltageY.Clear();
                lsOne.Clear();
                lsTwo.Clear();
                // Channel 1 (row 0) is drawn for General panels and for Analyse channel 1.
                if (ECrackWaveType == CrackWaveType.General || (ECrackWaveType == CrackWaveType.Analyse && I32CurrentChn == 1))
                {
                    //绘制上面数据
                    for (int j = step; j <= _Int32nEnd; j = j + step)
                    {
                        // Each step draws the segment from sample j-1 to sample j, so samples
                        // 0.._Int32nEnd are joined by _Int32nEnd segments.
                        int j0 = j - step;
                        System.Drawing.PointF pt1 = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * (j - step)),
                            (float)(RectAxis.Y + (_FmaxY - (FAYData[0][j0])) * _LFpixelRatioY));
                        System.Drawing.PointF pt2 = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * (j)),
                            (float)(RectAxis.Y + (_FmaxY - (FAYData[0][j])) * _LFpixelRatioY));
                        //考虑基值及计算移动
                        pt1.Y = pt1.Y + _FDHeight;
                        pt2.Y = pt2.Y + _FDHeight;
                        // Points are clamped to the plot, so values beyond the scale, such as
                        // those cut off by an A1 or A2 limit, run along the plot edge.
                        if (pt1.Y < RectAxis.Top)
                        {
                            pt1.Y = RectAxis.Top;
                        }
                        if (pt1.Y > RectAxis.Bottom)
                        {
                            pt1.Y = RectAxis.Bottom;
                        }
                        if (pt2.Y < RectAxis.Top)
                        {
                            pt2.Y = RectAxis.Top;
                        }
                        if (pt2.Y > RectAxis.Bottom)
                        {
                            pt2.Y = RectAxis.Bottom;
                        }
                        // Segment start points are stored. The final end point is added only when
                        // the loop reaches the buffer's last sample, so a range shorter than the
                        // buffer stores no closing point.
                        lsPtVoltageY.Add(pt1);
                        if (j + step >= _Int32SampleNumber)
                        {
                            lsPtVoltageY.Add(pt2);
                        }
                        using System.Drawing.Pen penV = new System.Drawing.Pen(App.GIETSystemSet.WaveColorOne);
                        // Line width comes from the per-channel setting: type 0 gives 1 px and any
                        // other value gives 2 px.
                        if (App.GIETSystemSet.LineTypeOne == 0)
                        {
                            penV.Width = 1;
                        }
                        else
                        {
                            penV.Width = 2;
                        }
                        backBufferGraphics.DrawLine(penV, pt1, pt2);
                    }
                }
                // Channel 2 (row 1) is drawn for General panels and for Analyse channel 2, using
                // the second colour and line type.
                if (ECrackWaveType == CrackWaveType.General || (ECrackWaveType == CrackWaveType.Analyse && I32CurrentChn == 2))
                {
                    //绘制下面数据
                    for (int j = step; j <= _Int32nEnd; j = j + step)
                    {
                        int j0 = j - step;
                        System.Drawing.PointF pt1 = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * (j - step)),
                            (float)(RectAxis.Y + (_FmaxY - (FAYData[1][j0])) * _LFpixelRatioY));
                        System.Drawing.PointF pt2 = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * (j)),
                            (float)(RectAxis.Y + (_FmaxY - (FAYData[1][j])) * _LFpixelRatioY));
                        pt1.Y = pt1.Y + _FDHeight;
                        pt2.Y = pt2.Y + _FDHeight;
                        //考虑基值及计算移动,此时为上通道
                        lsPtVoltageY.Add(pt1);

                        if (pt1.Y < RectAxis.Top)
                        {
                            pt1.Y = RectAxis.Top;
                        }
                        if (pt1.Y > RectAxis.Bottom)
                        {
                            pt1.Y = RectAxis.Bottom;
                        }
                        if (pt2.Y < RectAxis.Top)
                        {
                            pt2.Y = RectAxis.Top;
                        }
                        if (pt2.Y > RectAxis.Bottom)
                        {
                            pt2.Y = RectAxis.Bottom;
                        }
                        if (j + step >= _Int32SampleNumber)
                        {
                            lsPtVoltageY.Add(pt2);
                        }

                        using System.Drawing.Pen penV = new System.Drawing.Pen(App.GIETSystemSet.WaveColorTwo);
                        if (App.GIETSystemSet.LineTypeTwo == 0)
                        {
                            penV.Width = 1;
                        }
                        else
                        {
                            penV.Width = 2;
                        }
                        backBufferGraphics.DrawLine(penV, pt1, pt2);
                    }
                }

                //填充模式、判定波形区域，仅在解析界面工作
                if (ECrackWaveType == CrackWaveType.Analyse && _EfillMode != FillMode.Nofill)
                {
                    // The fill shades the area between the curve and the midline. Runs of
                    // consecutive points on one side are first recorded as begin/end index pairs,
                    // and each run then becomes one polygon.
                    int nIndexBegin = -1;
                    int nIndexEnd = -1;

                    using System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.DeepSkyBlue);
                    // Forward fill marks runs above the midline (smaller Y). A run closes at the
                    // point before the first one at or below the midline, or at that point itself
                    // when it lies exactly on the midline. A run still open at the last point
                    // closes there.
                    if (_EfillMode == FillMode.Forwardfill || _EfillMode == FillMode.TwoWayfill)
                    {
                        for (int i = 0; i < lsPtVoltageY.Count; i++)
                        {
                            if (lsPtVoltageY[i].Y < RectAxis.Y + RectAxis.Height / 2f)
                            {
                                if (nIndexBegin == -1)
                                {
                                    nIndexBegin = i;
                                }
                                if (nIndexBegin != -1 && i == lsPtVoltageY.Count - 1)
                                {
                                    nIndexEnd = i;
                                    lsOne.Add(nIndexBegin);
                                    lsOne.Add(nIndexEnd);
                                }
                            }
                            else
                            {
                                if (nIndexBegin != -1)
                                {
                                    if (Math.Abs(lsPtVoltageY[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001)
                                    {
                                        nIndexEnd = i;
                                    }
                                    else
                                    {
                                        nIndexEnd = i - 1;
                                    }
                                    lsOne.Add(nIndexBegin);
                                    lsOne.Add(nIndexEnd);
                                    nIndexBegin = -1;
                                    nIndexEnd = -1;
                                }
                            }
                        }
                        //计算两端的端点坐标
                        List<System.Drawing.PointF> _point = new List<System.Drawing.PointF>();
                        // Each polygon starts and ends on the midline. The first point is replaced
                        // by the spot where the segment from its predecessor crosses the midline,
                        // the last by the spot where the segment to its successor crosses it, and
                        // points in between are clamped to the plot top.
                        for (int i = 0; i < lsOne.Count / 2; i++)
                        {
                            for (int j = lsOne[i * 2]; j <= lsOne[i * 2 + 1]; j++)
                            {
                                System.Drawing.PointF _Point = new System.Drawing.PointF();
                                if (j == lsOne[i * 2])
                                {
                                        if (!(Math.Abs(lsPtVoltageY[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001))
                                        {
                                            if (j != 0)
                                            {
                                                // The crossing comes from linear interpolation, x =
                                                // xj - (yj - mid)/slope. Example: previous point
                                                // (100, 140), current point (101, 120), midline 130:
                                                // slope -20, so x = 101 - (-10)/(-20) = 100.5.
                                                float _Slope = (lsPtVoltageY[j].Y - lsPtVoltageY[j - 1].Y) / (lsPtVoltageY[j].X - lsPtVoltageY[j - 1].X);
                                                float _x = lsPtVoltageY[j].X - (lsPtVoltageY[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / _Slope;
                                                _point.Add(new System.Drawing.PointF(_x, RectAxis.Y + RectAxis.Height / 2f));
                                            }
                                            else
                                            {
                                                // The very first stored point has no predecessor, so
                                                // the polygon starts directly below it on the
                                                // midline.
                                                _point.Add(new System.Drawing.PointF(lsPtVoltageY[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                            }
                                        }
                                        else
                                        {
                                            _Point.X = lsPtVoltageY[j].X;
                                            _Point.Y = lsPtVoltageY[j].Y;
                                            _point.Add(_Point);
                                        }                                    
                                }
                                else if (j == lsOne[i * 2 + 1])
                                {
                                    // A run that ends at the last stored point drops straight to
                                    // the midline under it.
                                    if (j == lsPtVoltageY.Count -1)
                                    {
                                        _point.Add(new System.Drawing.PointF(lsPtVoltageY[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else
                                    {
                                        if (!(Math.Abs(lsPtVoltageY[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001))
                                        {
                                            float _Slope = (lsPtVoltageY[j].Y - lsPtVoltageY[j + 1].Y) / (lsPtVoltageY[j].X - lsPtVoltageY[j + 1].X);
                                            float _x = lsPtVoltageY[j].X - (lsPtVoltageY[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / _Slope;
                                            _point.Add(new System.Drawing.PointF(_x, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                        else
                                        {
                                            _Point.X = lsPtVoltageY[j].X;
                                            _Point.Y = lsPtVoltageY[j].Y;
                                            _point.Add(_Point);
                                        }
                                    }
                                }
                                else
                                {
                                    if (lsPtVoltageY[j].Y < RectAxis.Y)
                                    {
                                        _Point.X = lsPtVoltageY[j].X;
                                        _Point.Y = RectAxis.Y;
                                    }
                                    else
                                    {
                                        _Point.X = lsPtVoltageY[j].X;
                                        _Point.Y = lsPtVoltageY[j].Y;
                                    }
                                    _point.Add(_Point);
                                }
                            }
                            // FillPolygon closes the shape from the last midline point back to the
                            // first, so the filled area is bounded by the curve and the midline.
                            backBufferGraphics.FillPolygon(brush, _point.ToArray(), System.Drawing.Drawing2D.FillMode.Alternate);
                            _point.Clear();
                        }
                    }

                    // Back fill mirrors the forward pass for runs below the midline (larger Y) and
                    // clamps interior points to the plot bottom.
                    if (_EfillMode == FillMode.Backfill || _EfillMode == FillMode.TwoWayfill)
                    {
                        nIndexBegin = -1;
                        nIndexEnd = -1;
                        for (int i = 0; i < lsPtVoltageY.Count; i++)
                        {
                            if (lsPtVoltageY[i].Y > RectAxis.Y + RectAxis.Height / 2)
                            {
                                if (nIndexBegin == -1)
                                {
                                    nIndexBegin = i;
                                }
                                if (nIndexBegin != -1 && i == lsPtVoltageY.Count - 1)
                                {
                                    nIndexEnd = i;
                                    lsTwo.Add(nIndexBegin);
                                    lsTwo.Add(nIndexEnd);
                                }
                            }
                            else
                            {
                                if (nIndexBegin != -1)
                                {
                                    if (Math.Abs(lsPtVoltageY[i].Y - (RectAxis.Y + RectAxis.Height / 2)) < 0.000001)
                                    {
                                        nIndexEnd = i;
                                    }
                                    else
                                    {
                                        nIndexEnd = i - 1;
                                    }
                                    lsTwo.Add(nIndexBegin);
                                    lsTwo.Add(nIndexEnd);
                                    nIndexBegin = -1;
                                    nIndexEnd = -1;
                                }
                            }
                        }

                        List<System.Drawing.PointF> _point = new List<System.Drawing.PointF>();
                        for (int i = 0; i < lsTwo.Count / 2; i++)
                        {
                            for (int j = lsTwo[i * 2]; j <= lsTwo[i * 2 + 1]; j++)
                            {
                                System.Drawing.PointF _Point = new System.Drawing.PointF();
                                if (j == lsTwo[i * 2])
                                {
                                    if (!(Math.Abs(lsPtVoltageY[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001))
                                    {
                                        if (j != 0)
                                        {
                                            float _Slope = (lsPtVoltageY[j].Y - lsPtVoltageY[j - 1].Y) / (lsPtVoltageY[j].X - lsPtVoltageY[j - 1].X);
                                            float _x = lsPtVoltageY[j].X - (lsPtVoltageY[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / _Slope;
                                            _point.Add(new System.Drawing.PointF(_x, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                        else
                                        {
                                            _point.Add(new System.Drawing.PointF(lsPtVoltageY[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                    }
                                    else
                                    {
                                        _Point.X = lsPtVoltageY[j].X;
                                        _Point.Y = lsPtVoltageY[j].Y;
                                        _point.Add(_Point);
                                    }
                                }
                                else if (j == lsTwo[i * 2 + 1])
                                {
                                    if (j == lsPtVoltageY.Count - 1)
                                    {
                                        _point.Add(new System.Drawing.PointF(lsPtVoltageY[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else
                                    {
                                        if (!(Math.Abs(lsPtVoltageY[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001))
                                        {
                                            float _Slope = (lsPtVoltageY[j].Y - lsPtVoltageY[j + 1].Y) / (lsPtVoltageY[j].X - lsPtVoltageY[j + 1].X);
                                            if (Math.Abs(_Slope - 0) < 0.000001)//如果斜率等于0，则说明此时点和下一个点为同一个点，需要获取下下个点的斜率
                                            {
                                                // When the run's last point is the second-to-last
                                                // stored point, the closing point drops straight to
                                                // the midline instead of taking the crossing from
                                                // the next segment.
                                                if (j + 1 == lsPtVoltageY.Count - 1)//如果是最后一个点
                                                {
                                                    _point.Add(new System.Drawing.PointF(lsPtVoltageY[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                                }
                                                else
                                                {
                                                    _Slope = (lsPtVoltageY[j + 1].Y - lsPtVoltageY[j + 2].Y) / (lsPtVoltageY[j + 1].X - lsPtVoltageY[j + 2].X);
                                                    float _x = lsPtVoltageY[j + 1].X - (lsPtVoltageY[j + 1].Y - (RectAxis.Y + RectAxis.Height / 2f)) / _Slope;
                                                    _point.Add(new System.Drawing.PointF(_x, RectAxis.Y + RectAxis.Height / 2f));
                                                }
                                                
                                            }
                                            else
                                            {
                                                float _x = lsPtVoltageY[j].X - (lsPtVoltageY[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / _Slope;
                                                _point.Add(new System.Drawing.PointF(_x, RectAxis.Y + RectAxis.Height / 2f));
                                            }                                          
                                        }
                                        else
                                        {
                                            _Point.X = lsPtVoltageY[j].X;
                                            _Point.Y = lsPtVoltageY[j].Y;
                                            _point.Add(_Point);
                                        }
                                    }
                                }
                                else
                                {
                                    if (lsPtVoltageY[j].Y > RectAxis.Y + RectAxis.Height)
                                    {
                                        _Point.X = lsPtVoltageY[j].X;
                                        _Point.Y = RectAxis.Y + RectAxis.Height;
                                    }
                                    else
                                    {
                                        _Point.X = lsPtVoltageY[j].X;
                                        _Point.Y = lsPtVoltageY[j].Y;
                                    }
                                    _point.Add(_Point);
                                }
                            }
                            backBufferGraphics.FillPolygon(brush, _point.ToArray(), System.Drawing.Drawing2D.FillMode.Alternate);
                            _point.Clear();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
