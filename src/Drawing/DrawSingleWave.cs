/*
 * Renders one sampled waveform, picked by its 1-based CurIndex, into a WriteableBitmap with GDI+
 * and shows that bitmap in OnRender. Size changes, property changes and IsReDraw queue
 * RefreshStaff on the dispatcher. RefreshStaff reloads and pre-shifts the samples from the
 * application's data manager, unless only the cursor moved, and then redraws the frame, axes,
 * trace, readout strip and cursor lines. Mouse moves place a sample cursor, a press asks the data
 * manager to select this wave, and a double click on the corner tag toggles the main window's
 * view. ExportSingleWave runs the same drawing into a caller's bitmap at twice the requested size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing;
using System.Windows;
using System.Threading;
using System.Printing;

using System.Drawing.Drawing2D;
using System.Windows.Input;

namespace OBDATEC
{
    /// <summary>
    /// All drawing state lives in instance fields shared by the refresh path and ExportSingleWave.
    /// An export therefore overwrites the loaded samples, sizes and scale factors until the next
    /// reload.
    /// </summary>
    public class DrawSingleWave : FrameworkElement
    {
        #region 变量定义
        /// <summary>
        /// Pixels per sample along X, set in CalculateRatio as axis width divided by the number of
        /// samples in the shown range; GetCurIndex divides by it to turn a mouse X back into a
        /// sample index.
        /// </summary>
        private double _LFpixelRatioX = 1;
        /// <summary>
        /// Pixels per amplitude unit along Y. CalculateRatio sets it to 0 when there is no usable
        /// amplitude, and the trace drawing then skips itself.
        /// </summary>
        private double _LFpixelRatioY = 1;
        /// <summary>
        /// Mouse X in element coordinates where the cursor line is drawn; SetValue resets it to 0,
        /// which lies left of the axis, so no cursor line shows right after a reload.
        /// </summary>
        public double DFMouseMoveX { get; set; }


        /// <summary>
        /// Amplitude mapped to the top edge of the plot; the bottom edge is its negative. Falls
        /// back to 20 when there is no usable data.
        /// </summary>
        private float _FmaxY = 20; //20
        /// <summary>
        /// Time span of the shown range in the sample-interval unit; DrawCoordinateAxis divides it
        /// by m_ndividedby before choosing tick steps.
        /// </summary>
        private float _FmaxX = 40;  //40

        /// <summary>
        /// 1-based position of this wave in the data manager's list: SetValue reads datas[CurIndex
        /// - 1], and even values get a grey background.
        /// </summary>
        public int CurIndex { get; set; }

        /// <summary>
        /// Plot layout margins in pixels; the mouse hit-test rectangles and both drawing paths
        /// build their rectangles from these same values, so changing one moves all of them
        /// together.
        /// </summary>
        private int _Int32LeftMargin = 115;
        private int _Int32RightMargin = 25;
        private int _Int32BottomMargin = 35;
        private int _Int32UpMargin = 5;

        //标识信息高度
        private int _Int32UpMessageHeight = 25;

        //坐标轴短刻度长度
        private int _Int32AxisScaleLength = 4;

        //坐标轴箭头长度
        private int _Int32AxisArrowLength;

        //显示信息框的长度
        private int _Int32DisplayMsgLength = 190;

        /// <summary>
        /// One float array per trace, copied out of the source data and then offset and shifted in
        /// place by CalDrawWaveData; only the first array is plotted and read by the readouts.
        /// </summary>
        private List<float[]> FAYData = new List<float[]>();
        /// <summary>
        /// Bitmap drawn by DrawWave and blitted by OnRender; it is replaced on each redraw.
        /// </summary>
        private WriteableBitmap _waveBitmap;

        /// <summary>
        /// Sample count per trace; it bounds every index into FAYData and the cursor clamp in
        /// GetCurIndex.
        /// </summary>
        private int _Int32SampleNumber = 2048;
        /// <summary>
        /// Time between samples; ComputeUnit and the readout strip treat it as microseconds.
        /// </summary>
        private float _FSampleInterval = 1.0f;
        private FillMode _EfillMode = FillMode.Nofill;

        /// <summary>
        /// Inclusive sample range to plot. SetValue sets the end to the last sample, and
        /// CalDrawWaveRange may cut it to the recorded duration.
        /// </summary>
        private int _Int32Start = 0;
        private int _Int32nEnd;

        private string Unit = "us";

        /// <summary>
        /// Extra Y offset added to every trace point after scaling; CalculateRatio sets it.
        /// </summary>
        private float _FDHeight;

        /// <summary>
        /// Divider from the base time unit to the unit in Unit (1, 1000 or 1000000), set by
        /// ComputeUnit.
        /// </summary>
        private int m_ndividedby = 1;

        private List<int> m_clickTime = new List<int>();
        /// <summary>
        /// Set while a RefreshStaff call is queued so repeated option changes queue only one;
        /// RefreshStaff clears it first thing.
        /// </summary>
        private bool _bsampleStatusDirty;
        /// <summary>
        /// When false, the next RefreshStaff only redraws and skips reloading data; the mouse-move
        /// path clears it and RefreshStaff sets it back to true.
        /// </summary>
        private bool _BIsValueChange = true;

        /// <summary>
        /// Sample index under the cursor, used by the t and A readouts.
        /// </summary>
        private int _I32Index = 0;
        /// <summary>
        /// Sample index of the dotted marker drawn in Analyse mode, measured from the axis left
        /// edge.
        /// </summary>
        private int _I32IndexLeftDown = 0;

        //存储绘图所有上下移动的平均值
        private List<float> _UpDownMoveBaseValue = new List<float>();
        //存储绘图所有上下移动偏移值
        private List<int> _UpDownMove = new List<int>();
        //存储绘图所有左右移动的点数
        private List<int> _LeftOrRightMovePoint = new List<int>();

        /// <summary>
        /// 声明依赖属性
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty;
        /// <summary>
        /// Both dependency properties are registered with SampleMetadataOptions.SampleOption, which
        /// OnPropertyChanged checks before queuing a refresh.
        /// </summary>
        public static readonly DependencyProperty CurrentDisplayViewProperty;

        /// <summary>
        /// Value from myAlgorithm.GetAbsMaxValue over the first trace, kept for the Max readout;
        /// CalculateRatio must run before DrawDisplayMsg reads it.
        /// </summary>
        private float _FMaxA = 0;
        /// <summary>
        /// Shown as a red-filled corner tag; a mouse press while it is false asks the data manager
        /// to select this wave.
        /// </summary>
        public bool BisSelect { get; set; }

        /// <summary>
        /// Denominator of the corner tag text; 0 falls back to showing 3.
        /// </summary>
        public int I32WaveTotalNumber { get; set; } = 3;

        //绘图区域
        private System.Drawing.Rectangle m_Rectangle;
        /// <summary>
        /// Pixel size the bitmap is drawn at. RefreshStaff copies ActualHeight/ActualWidth into
        /// these, while ExportSingleWave sets them to twice the requested size.
        /// </summary>
        private double _FactualHeight;
        private double _FactualWidth; 
        /// <summary>
        /// Analyse enables the area fill and the dotted marker.
        /// </summary>
        public SingleWaveType ESingleWaveType { get; set; }
        /// <summary>
        /// Timestamp of the last single click on the corner tag, used to spot a double click.
        /// </summary>
        private int m_ClickTime = 0;
        /// <summary>
        /// Recorded duration of the trace; CalDrawWaveRange divides it by the sample interval to
        /// get how many samples to plot.
        /// </summary>
        private float _TimeExpend = 0;
        #endregion



        #region 依赖属性、事件、命令
        /// <summary>
        /// 声明静态字段
        /// </summary>
        static DrawSingleWave()
        {
            //静态构造中对依赖属性进行初始化
            IsReDrawProperty = DependencyProperty.Register("IsReDraw", typeof(Boolean), typeof(DrawSingleWave), new SampleMetadata(false, SampleMetadataOptions.SampleOption));
            // The default value for CurrentDisplayView is DisplayView.Main; any change to it
            // reaches the metadata branch of OnPropertyChanged and queues a refresh.
            CurrentDisplayViewProperty = DependencyProperty.Register("CurrentDisplayView", typeof(DisplayView), typeof(DrawSingleWave), new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DrawSingleWave), new FrameworkPropertyMetadata(typeof(DrawSingleWave)));
        }

        /// <summary>
        /// 声明依赖属性
        /// </summary>
        public bool IsReDraw
        {
            get { return (bool)GetValue(IsReDrawProperty); }
            set { SetValue(IsReDrawProperty, value); }
        }

        /// <summary>
        /// 声明依赖属性
        /// </summary>
        public DisplayView CurrentDisplayView
        {
            get { return (DisplayView)GetValue(CurrentDisplayViewProperty); }
            set { SetValue(CurrentDisplayViewProperty, value); }
        }

        /// <summary>
        /// Turns property changes into at most one queued RefreshStaff. Size changes and IsReDraw
        /// becoming true always queue one. IsReDraw going back to false, which RefreshStaff itself
        /// does, is ignored so a redraw doesn't trigger another. Other properties queue one only if
        /// their metadata carries SampleOption and none is pending yet.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            //如果依赖属性的值没被改变，则什么也不做
            if (e.NewValue == e.OldValue) return;
            //判断改变的是不是依赖属性的抽样数据
            string propName = e.Property.Name;
            // Size changes set the dirty flag and queue a refresh without checking it, so a resize
            // always redraws.
            if (propName == "ActualHeight" || propName == "ActualWidth")
            {
                _bsampleStatusDirty = true;
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(this.RefreshStaff)); //使用UI调度器，对重绘界面操作进行调度处理
                return;
            }
            // IsReDraw true comes from the mouse-move handler; RefreshStaff resets it to false at
            // the end, which lets the next move raise a change again.
            if (propName == "IsReDraw" && IsReDraw)
            {
                _bsampleStatusDirty = true;
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(this.RefreshStaff)); //使用UI调度器，对重绘界面操作进行调度处理
                return;
            }
            if (propName == "IsReDraw")     //绘制完成复位为false时不再重绘
            {
                return;
            }
            // Registered metadata is a SampleMetadata, so a null here means the property isn't one
            // of this control's sample options and no redraw is queued.
            SampleMetadata metadata = e.Property.GetMetadata(typeof(DrawSingleWave)) as SampleMetadata;
            if (metadata != null)
            {
                if (metadata.Options.HasFlag(SampleMetadataOptions.SampleOption))
                {
                    //判断标记，避免重复调用，刷新界面
                    if (!_bsampleStatusDirty)
                    {
                        _bsampleStatusDirty = true;
                        Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(this.RefreshStaff)); //使用UI调度器，对重绘界面操作进行调度处理
                    }
                }
            }
        }
        /// <summary>
        /// 获取下标
        /// </summary>
        /// <param name="_DFMouseMoveX"></param>
        /// <param name="RectAxis"></param>
        /// <returns></returns>
        private int GetCurIndex(double _DFMouseMoveX, System.Windows.Rect RectAxis)
        {
            // Converts a mouse X to a sample index by removing the axis left edge and dividing by
            // pixels per sample, then clamps to 0..sample count - 1. Example: left edge 115, 0.5
            // px per sample, X = 215 gives (215 - 115) / 0.5 = 200.
            int temp = (int)((_DFMouseMoveX - RectAxis.X) / _LFpixelRatioX);
            if (temp < 0)
            {
                temp = 0;
            }
            if (temp >= _Int32SampleNumber)
            {
                temp = _Int32SampleNumber - 1;
            }
            return temp;

        }
        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            bool BflagMove = false;
            // Hit area is the plot region below the 25 px readout strip: X from the left margin, Y
            // from the top margin plus the strip height, with 3 px kept for the frame. Example:
            // width 800 gives 800 - 3 - 25 - 115 = 657 px wide.
            System.Windows.Rect RectAxis = new System.Windows.Rect(_Int32LeftMargin, _Int32UpMargin + _Int32UpMessageHeight, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin - _Int32UpMessageHeight);
            System.Windows.Point pos = e.GetPosition(this);
            if ( RectAxis.Contains(pos) && CheckParaOK() )
            {
                DFMouseMoveX = pos.X;
                // Clearing _BIsValueChange makes the refresh triggered below only redraw the
                // cursor and readouts without reloading the samples.
                _I32Index = GetCurIndex(DFMouseMoveX, RectAxis);
                _BIsValueChange = false;
                BflagMove = true;
            }
            // Outside the plot, or with no data, IsReDraw is set to false, so moving back inside
            // later produces a true change and a redraw.
            IsReDraw = BflagMove;
        }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (!BisSelect)
            {
                // Only an unselected wave forwards its CurIndex to the data manager's
                // SetSelectWave.
                App.GIETDataManage.SetSelectWave(CurIndex);
            }
        }

        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            System.Windows.Rect RectAxis = new System.Windows.Rect(_Int32LeftMargin, _Int32UpMargin, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point pos = e.GetPosition(this);
            if (RectAxis.Contains(pos))
            {
            }
        }
        /// <summary>
        /// 鼠标左键按起
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // Same 27x20 box at (3,3) that DrawWaveTag draws, so a click on the visible tag lands
            // here.
            System.Windows.Rect RectWaveTag = new System.Windows.Rect(3, 3, 27, 20);
            System.Windows.Point pos = e.GetPosition(this);
            MainWindow mMainWindow = System.Windows.Application.Current.MainWindow as MainWindow;

            if (mMainWindow != null)
            {
                if (CheckParaOK() && RectWaveTag.Contains(pos))
                {
                    // e.Timestamp is in milliseconds, so a second release on the tag within 300 ms
                    // of the first counts as a double click. Resetting the stored time to 0 stops
                    // a third quick click from toggling again.
                    if (e.Timestamp - m_ClickTime < 300)
                    {
                        m_ClickTime = 0;
                        // Toggles the data manager's view type between MainView and AnalyseView
                        // before asking the main window to switch, so SwitchView sees the new
                        // value.
                        if (App.GIETDataManage.EViewType == ViewType.MainView)
                        {
                            App.GIETDataManage.EViewType = ViewType.AnalyseView;
                        }
                        else
                        {
                            App.GIETDataManage.EViewType = ViewType.MainView;
                        }
                        mMainWindow.SwitchView();
                    }
                    else
                    {
                        m_ClickTime = e.Timestamp;
                    }
                }
            }
            // The release is marked handled wherever it lands, not only on the tag.
            e.Handled = true;
        }

        /// <summary>
        /// 鼠标右键按起
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonUp(e);

            System.Windows.Rect RectAxis = new System.Windows.Rect(_Int32LeftMargin, _Int32UpMargin, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point pos = e.GetPosition(this);
            // Clearing ContextMenu before marking the event handled keeps any context menu from
            // opening on this element.
            ContextMenu = null;
            if (RectAxis.Contains(pos))
            {
            }
            e.Handled = true;
        }

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_waveBitmap != null)
            {
                // Aliased edge mode keeps WPF from smoothing the edges of the bitmap when it is
                // drawn.
                SetValue(System.Windows.Media.RenderOptions.EdgeModeProperty, System.Windows.Media.EdgeMode.Aliased);
                // The bitmap is drawn at the size it was created with, so it stays one-to-one
                // until the next RefreshStaff rebuilds it.
                drawingContext.DrawImage(_waveBitmap, new System.Windows.Rect(0, 0, _FactualWidth, _FactualHeight));
            }
        }
        /// <summary>
        /// 与UI交换
        /// </summary>
        private void RefreshStaff()
        {
            // Runs on the dispatcher. It clears the pending flag first so any change made while it
            // runs can queue a new refresh.
            _bsampleStatusDirty = false;

            if (_BIsValueChange)
            {
                // A full reload clears the lists, copies and shifts the samples again, and resets
                // the cursor to index 0.
                SetValue();
            }
            else
            {
                _BIsValueChange = true;
            }



            // The sizes are captured just before drawing so a queued refresh uses the final layout
            // size, not the size at the time it was queued.
            this._FactualHeight = this.ActualHeight;
            this._FactualWidth = this.ActualWidth;
            DrawWave();
            this.InvalidateVisual();
            // Resetting IsReDraw is what lets the next mouse move raise a change again.
            IsReDraw = false;
        }

        /// <summary>
        /// 清除数据 
        /// </summary>
        private void ClearValue()
        {
            // Clears every per-trace list together, because CalDrawWaveData indexes the offset
            // lists with the same index as FAYData.
            FAYData.Clear();
            _UpDownMoveBaseValue.Clear();
            _UpDownMove.Clear();
            _LeftOrRightMovePoint.Clear();
            // Restores the default amplitude scale so a load that adds no data still draws a
            // 20-unit axis.
            _FmaxY = 20;
            System.GC.Collect(); 
        }
        /// <summary>
        /// 得到信息类
        /// </summary>
        private void SetValue()
        {
            // Loads data for on-screen drawing. The main window uses the shared data manager; any
            // other window uses the export list entry at CurrentSelectIndex. Non-Single data
            // leaves FAYData empty, so CheckParaOK fails and only the frame and axes are drawn.
            ClearValue();
            _EfillMode = App.GIETDataManage.Fill;

            IETDataManage ietDataManage = null;
            if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                ietDataManage=App.GIETDataManage;
            }
            else
            {
                ietDataManage=App.GExportIETWordManage.LData[App.GExportIETWordManage.CurrentSelectIndex];
            }

            if (ietDataManage.EInfoType != InfoType.Single)
            {
                return;
            }
            _FSampleInterval = ietDataManage.CDataOperate.Interval;
            _Int32SampleNumber = ietDataManage.CDataOperate.SampleLen;
            // Default duration is the full buffer; it is replaced below by the recorded TimeExpend
            // when trace data exists.
            _TimeExpend = _FSampleInterval * _Int32SampleNumber;
            _Int32Start = 0;
            _Int32nEnd = _Int32SampleNumber - 1;
            this._I32Index = 0;
            DFMouseMoveX = 0;
            // This wave counts as selected when its CurIndex equals the data operator's CurIndex.
            if (CurIndex == ietDataManage.CDataOperate.CurIndex)
            {
                BisSelect = true;
            }
            else
            {
                BisSelect = false;
            }
            // CurIndex is 1-based, so datas[CurIndex - 1] is this wave's entry; the check against
            // Count keeps that index in range from above.
            if (ietDataManage.CDataOperate.datas.Count > 0 && CurIndex - 1 < ietDataManage.CDataOperate.datas.Count)
            {
                for (int i = 0; i < ietDataManage.CDataOperate.datas[CurIndex - 1].DataRet.Count; i++)
                {
                    // Each trace is copied element by element into a new array of the sample
                    // count. CalDrawWaveData's in-place offset and shift then act on these arrays
                    // and not on DataRet. Each DataRet row must hold at least that many values.
                    float[] FBuffer = new float[_Int32SampleNumber];
                    for (int j = 0; j < (_Int32SampleNumber); j++)
                    {
                        FBuffer[j] = ietDataManage.CDataOperate.datas[CurIndex - 1].DataRet[i][j];
                    }
                    FAYData.Add(FBuffer);
                }

                // FMaxValue, MoveV and MoveH each hold one entry per trace, and CalDrawWaveData
                // expects at least as many entries as FAYData has arrays.
                for (int i = 0; i < ietDataManage.CDataOperate.datas[CurIndex - 1].FMaxValue.Count; i++)
                {
                    _UpDownMoveBaseValue.Add(ietDataManage.CDataOperate.datas[CurIndex - 1].FMaxValue[i]);
                }

                for (int i = 0; i < ietDataManage.CDataOperate.datas[CurIndex - 1].MoveV.Count; i++)
                {
                    _UpDownMove.Add(ietDataManage.CDataOperate.datas[CurIndex - 1].MoveV[i]);
                }

                for (int i = 0; i < ietDataManage.CDataOperate.datas[CurIndex - 1].MoveH.Count; i++)
                {
                    _LeftOrRightMovePoint.Add(ietDataManage.CDataOperate.datas[CurIndex - 1].MoveH[i]);
                }
                _TimeExpend = ietDataManage.CDataOperate.datas[CurIndex - 1].TimeExpend;
                // Offsets must be applied before the range is cut, and both run before
                // CalculateRatio reads the data at draw time.
                CalDrawWaveData();
                CalDrawWaveRange();
            }
        }

        /// <summary>
        /// Loads data for ExportSingleWave from the given manager. It always marks the wave
        /// unselected and skips CalDrawWaveRange, so the export plots the whole buffer, from index
        /// 0 to sample count - 1.
        /// </summary>
        private void SetValue(IETDataManage iETDataManage)
        {
            ClearValue();
            _EfillMode = App.GIETDataManage.Fill;
            _FSampleInterval = iETDataManage.CDataOperate.Interval;
            _Int32SampleNumber = iETDataManage.CDataOperate.SampleLen;
            _TimeExpend = _FSampleInterval * _Int32SampleNumber;
            _Int32Start = 0;
            _Int32nEnd = _Int32SampleNumber - 1;
            this._I32Index = 0;
            DFMouseMoveX = 0;
            BisSelect = false;
            if (iETDataManage.CDataOperate.datas.Count > 0 && CurIndex - 1 < iETDataManage.CDataOperate.datas.Count)
            {
                for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet.Count; i++)
                {
                    float[] FBuffer = new float[_Int32SampleNumber];
                    for (int j = 0; j < (_Int32SampleNumber); j++)
                    {
                        FBuffer[j] = iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet[i][j];
                    }
                    FAYData.Add(FBuffer);
                }

                for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].FMaxValue.Count; i++)
                {
                    _UpDownMoveBaseValue.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].FMaxValue[i]);
                }

                for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].MoveV.Count; i++)
                {
                    _UpDownMove.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].MoveV[i]);
                }

                for (int i = 0; i < iETDataManage.CDataOperate.datas[CurIndex - 1].MoveH.Count; i++)
                {
                    _LeftOrRightMovePoint.Add(iETDataManage.CDataOperate.datas[CurIndex - 1].MoveH[i]);
                }
                _TimeExpend = iETDataManage.CDataOperate.datas[CurIndex - 1].TimeExpend;
                CalDrawWaveData();
            }
        }
        /// <summary>
        /// 计算起始点和结束点
        /// </summary>
        private void CalDrawWaveRange()
        {
            // Number of samples covered by the recorded duration, clamped to 0..sample count.
            // Example: TimeExpend 500 and interval 0.5 give 1000 samples, so the end index is 999.
            int nData = (int)(_TimeExpend / _FSampleInterval);
            if (nData < 0)
            {
                nData = 0;
            }
            if (nData > _Int32SampleNumber)
            {
                nData = _Int32SampleNumber;
            }
            _Int32Start = 0;
            _Int32nEnd = nData - 1;
        }
        /// <summary>
        /// 计算绘图数据
        /// </summary>
        private void CalDrawWaveData()
        {
            // For each trace, the vertical offset is added first and the horizontal shift is done
            // second, both in place.
            for (int i = 0; i < FAYData.Count; i++)
            {
                // Vertical offset is a percentage of the stored base value. Example: base 8 and
                // MoveV 25 give 8 * 25 / 100 = +2 added to every sample.
                float moveBaseValue = (float)(_UpDownMoveBaseValue[i] * _UpDownMove[i] / 100.0);

                for (int j = 0; j < _Int32SampleNumber; j++)
                {
                    FAYData[i][j] += moveBaseValue;
                }

                // A positive shift moves samples to the right. The loop walks from the end
                // backward so each source sample is read before it is overwritten. Example: shift
                // 3 makes index 10 take the old index 7, and indexes 0..3 repeat the first sample.
                if (_LeftOrRightMovePoint[i] > 0)
                {
                    for (int j = _Int32SampleNumber - 1; j >= 0; j--)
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
                    // A zero or negative shift moves samples left by k = -shift. The loop walks
                    // forward so sources ahead are still unmodified. Example: 10 samples and k = 3
                    // give indexes 0..6 the old 3..9 and indexes 7..9 the old last sample; k = 0
                    // leaves the data unchanged.
                    int k = 0 - _LeftOrRightMovePoint[i];
                    for (int j = 0; j < _Int32SampleNumber; j++)
                    {

                        if (_Int32SampleNumber - j > k)
                        {
                            FAYData[i][j] = FAYData[i][j + k];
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
        /// 计算比例系数
        /// </summary>
        /// <param name="RectAxis"></param>
        private void CalculateRatio(System.Drawing.Rectangle RectAxis)
        {
            // Scales the plot so the amplitude _FmaxY reaches the top edge and its negative
            // reaches the bottom, and so the plotted sample range fills the width. It must run
            // before DrawCoordinateAxis, DrawWave and DrawDisplayMsg, which all read the values it
            // sets.
            if (CheckParaOK())
            {
                _FMaxA= myAlgorithm.GetAbsMaxValue(FAYData[0], _Int32SampleNumber);
                _FmaxY = _FMaxA;
                // A float.MaxValue result is treated as 0, which the check below turns into the
                // default 20-unit scale.
                if (_FmaxY == float.MaxValue)
                {
                    _FmaxY = 0;
                }
                
            }
            else
            {
                _FmaxY = (float)0.000000001;
            }

            //防止_FmaxY是0
            if (_FmaxY <= 0.000000001)
            {
                _FmaxY = 20;
                _LFpixelRatioY = 0;
            }
            else
            {
                // Half the height per _FmaxY because the centre line is zero. Example: height 400
                // and amplitude 10 give 20 px per unit.
                _LFpixelRatioY = (double)RectAxis.Height / _FmaxY  / 2;
                _FDHeight = RectAxis.Height / 2 - RectAxis.Height / 2;
            }

            if (_Int32SampleNumber != 0 && _FSampleInterval > 0.000000001)
            {
                // Span of the plotted range in the interval unit. Example: 1000 samples at 0.5
                // give 500.
                _FmaxX = ((_Int32nEnd - _Int32Start + 1)) * _FSampleInterval;

            }
            else
            {
                _FmaxX = 40;
            }
            if (_Int32SampleNumber != 0)
            {
                //startpoint~endpoint control 
                _LFpixelRatioX = RectAxis.Width  * 1.0 / (_Int32nEnd - _Int32Start + 1);            
            }
            else
            {
                _LFpixelRatioX = 1;
            }
            ComputeUnit();
        }

        private bool CheckParaOK()
        {
            // Data counts as drawable only with at least one trace, at least one sample and a
            // positive sample interval; every drawing and readout path checks this first.
            if (FAYData == null || _Int32SampleNumber < 1 || _FSampleInterval < 0.0000001 || FAYData.Count == 0)
            {
                return false;
            }
            return true;
        }

        #endregion


        #region 成员方法
        /// <summary>
        /// 导出图片
        /// </summary>
        /// <param name="_ExportBitmap"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public bool ExportSingleWave(ref WriteableBitmap _ExportBitmap, IETDataManage iETDataManage, double width, double height)
        {
            // Export draws at twice the requested width and height. These fields are shared with
            // on-screen drawing and keep the export values until the next RefreshStaff.
            _FactualHeight = height * 2;
            _FactualWidth = width * 2;
            SetValue(iETDataManage);
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
            {
                return false;
            }
            // The GDI+ bitmap below writes straight into this bitmap's back buffer as 24-bit RGB
            // using its stride, so the two must use the same pixel layout.
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);
            if (_ExportBitmap == null)
            {
                return false;
            }
            int nWidth = (int)_FactualWidth;
            int nHeight = (int)_FactualHeight;
            using Pen pen = new Pen(Color.Black, 2f);
            using SolidBrush brush = new SolidBrush(Color.Black);
            // The back buffer may only be written between Lock and Unlock; the dirty rect added
            // before Unlock covers the whole image.
            _ExportBitmap.Lock();
            using (Bitmap bmp = new Bitmap(nWidth, nHeight,
                _ExportBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb,
                _ExportBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(bmp))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    using Pen _Pen = new Pen(Color.Black);
                    _Pen.Width = 0.5f;
                    System.Drawing.Rectangle ClientRect = new System.Drawing.Rectangle(1, 1, nWidth - 3, nHeight - 3);
                    System.Drawing.Rectangle RectAxisAndRectMsg = new System.Drawing.Rectangle(
                                               _Int32LeftMargin,
                                               _Int32UpMargin,
                                               nWidth - 3 - _Int32RightMargin - _Int32LeftMargin,
                                               nHeight - 3 - _Int32UpMargin - _Int32BottomMargin
                                               );

                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(RectAxisAndRectMsg.X,
                                                                    RectAxisAndRectMsg.Y + _Int32UpMessageHeight,
                                                                    RectAxisAndRectMsg.Width,
                                                                    RectAxisAndRectMsg.Height - _Int32UpMessageHeight);
                    m_Rectangle = RectAxisAndRectMsg;
                    System.Drawing.Rectangle RectDisplayMsg = new System.Drawing.Rectangle(RectAxisAndRectMsg.X,
                                                                                            RectAxisAndRectMsg.Y,
                                                                                            RectAxisAndRectMsg.Width,
                                                                                            _Int32UpMessageHeight);

                    // Export draws the tag, axes, trace and readouts but no frame, background
                    // shading or cursor lines. CalculateRatio must come before the axis, trace and
                    // readout calls.
                    DrawWaveTag(backBufferGraphics, _Pen);

                    CalculateRatio(RectAxis);
                    DrawCoordinateAxis(backBufferGraphics, _Pen, RectAxis);
                    DrawWave(backBufferGraphics, _Pen, RectAxis);
                    DrawDisplayMsg(backBufferGraphics, _Pen, RectDisplayMsg);
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }

            // Marks the whole image changed so WPF picks up the GDI+ drawing.
            _ExportBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, nWidth, nHeight));
            _ExportBitmap.Unlock();
            return true;
        }
        /// <summary>
        /// 绘图
        /// </summary>
        private void DrawWave()
        {
            // Below 2 px high or 4 px wide nothing is drawn and the previous bitmap stays in
            // place.
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
            {
                return;
            }
            _waveBitmap = null;
            System.GC.Collect();
            System.GC.Collect();
            // A new bitmap is made at each refresh; if creation fails, _waveBitmap stays null and
            // OnRender draws nothing.
            _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);
            if (_waveBitmap == null)
            {
                return;
            }
            int nWidth = (int)_FactualWidth;
            int nHeight = (int)_FactualHeight;
            using Pen pen = new Pen(Color.Black, 2f);
            using SolidBrush brush = new SolidBrush(Color.Black);
            _waveBitmap.Lock();
            using (Bitmap bmp = new Bitmap(nWidth, nHeight,
                _waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb,
                _waveBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(bmp))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    using Pen _Pen = new Pen(Color.Black);
                    _Pen.Width = 0.5f;

                    //绘制矩形边框
                    System.Drawing.Rectangle ClientRect = new System.Drawing.Rectangle(1, 1, nWidth - 3, nHeight - 3);
                    // Frame lines are drawn on the top, left and bottom sides of the client area,
                    // 1 px in from the edge.
                    backBufferGraphics.DrawLine(_Pen, new PointF(ClientRect.X, ClientRect.Y), new PointF(ClientRect.X + ClientRect.Width, ClientRect.Y));
                    backBufferGraphics.DrawLine(_Pen, new PointF(ClientRect.X, ClientRect.Y), new PointF(ClientRect.X, ClientRect.Y + ClientRect.Height));
                    backBufferGraphics.DrawLine(_Pen, new PointF(ClientRect.X, ClientRect.Y + ClientRect.Height), new PointF(ClientRect.X + ClientRect.Width, ClientRect.Y + ClientRect.Height));
                    // Layout: axis-plus-readout area inside the margins, with the readout strip
                    // taking the top 25 px and the plot below it. Example: 800x400 gives an area
                    // of 657x357 at (115,5) and a plot of 657x332 at (115,30).
                    System.Drawing.Rectangle RectAxisAndRectMsg = new System.Drawing.Rectangle(
                                                _Int32LeftMargin,
                                                _Int32UpMargin,
                                                nWidth - 3 - _Int32RightMargin - _Int32LeftMargin,
                                                nHeight - 3 - _Int32UpMargin - _Int32BottomMargin
                                                );
                    m_Rectangle = RectAxisAndRectMsg;
                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(RectAxisAndRectMsg.X,
                                                                    RectAxisAndRectMsg.Y + _Int32UpMessageHeight,
                                                                    RectAxisAndRectMsg.Width,
                                                                    RectAxisAndRectMsg.Height - _Int32UpMessageHeight);

                    System.Drawing.Rectangle RectDisplayMsg = new System.Drawing.Rectangle(RectAxisAndRectMsg.X,
                                                                                            RectAxisAndRectMsg.Y,
                                                                                            RectAxisAndRectMsg.Width,
                                                                                            _Int32UpMessageHeight);
                    // Even-numbered waves get a light grey background so that neighbouring waves
                    // in a list alternate shades; it is filled before any other drawing so nothing
                    // is covered.
                    if (CurIndex % 2 == 0)
                    {
                        using SolidBrush mBrush = new SolidBrush(System.Drawing.Color.FromArgb(222, 222, 222));
                        backBufferGraphics.FillRectangle(mBrush, ClientRect);
                    }

                    DrawWaveTag(backBufferGraphics, _Pen);
                    // CalculateRatio must come before the axis, trace and readout calls, which
                    // read the scales and _FMaxA it sets.
                    CalculateRatio(RectAxis);
                    DrawCoordinateAxis(backBufferGraphics, _Pen, RectAxis);
                    DrawWave(backBufferGraphics, _Pen, RectAxis);
                    DrawDisplayMsg(backBufferGraphics, _Pen, RectDisplayMsg);

                    //绘制标识线
                    if (CheckParaOK() && RectAxis.Contains((int)DFMouseMoveX, RectAxis.Y+1))
                    {
                        //绘制竖线
                        backBufferGraphics.DrawLine(_Pen, new PointF((float)(DFMouseMoveX), RectAxis.Y), new PointF((float)(DFMouseMoveX), RectAxis.Y + RectAxis.Height));
                    }


                    if (CheckParaOK() && ESingleWaveType == SingleWaveType.Analyse)
                    {                
                        // The dotted marker sits at the stored sample index converted to pixels
                        // from the plot's left edge.
                        float X = (float)(_I32IndexLeftDown * _LFpixelRatioX);
                        using Pen mPen1 = new Pen(Color.Black);
                        mPen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        mPen1.Width = 1.4f;
                        backBufferGraphics.DrawLine(mPen1, new PointF(RectAxis.Left + X, RectAxis.Y), new PointF(RectAxis.Left + X, RectAxis.Y + RectAxis.Height));
                    }

                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }

            _waveBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, nWidth, nHeight));
            _waveBitmap.Unlock();
        }

        /// <summary>
        /// 绘制坐标轴
        /// </summary>
        /// <param name="backBufferGraphics"></param>
        /// <param name="pen"></param>
        /// <param name="RectAxis"></param>
        private void DrawCoordinateAxis(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle RectAxis)
        {
            backBufferGraphics.DrawRectangle(pen, RectAxis);

            //绘制中值轴
            using Pen penMidLine = new Pen(App.GIETSystemSet.MidLineColor);
            // Centre-line colour and style come from the system settings: type 0 is solid,
            // anything else dashed.
            if (App.GIETSystemSet.MidLineType == 0)
            {
                penMidLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            }
            else
            {
                penMidLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                penMidLine.DashOffset = 8;
            }
            backBufferGraphics.DrawLine(penMidLine,
                                        new PointF(RectAxis.X, RectAxis.Y + RectAxis.Height / 2),
                                        new PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height / 2));


            //绘制纵坐标
            float vFpixelHeight = (float)((RectAxis.Height - _Int32AxisArrowLength) / 6.0);

            using StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = StringAlignment.Far;

            float vMaxMV = _FmaxY;
            string sFormat = string.Empty;

            for (int i = 0; i < 7; i++)
            {
                switch (i)
                {
                    case 0:
                        break;
                    case 6:
                        break;
                    default:
                        backBufferGraphics.DrawLine(pen,
                                                        new PointF(RectAxis.X, vFpixelHeight * i + RectAxis.Y + _Int32AxisArrowLength),
                                        new PointF(RectAxis.X - _Int32AxisScaleLength, vFpixelHeight * i + RectAxis.Y + _Int32AxisArrowLength));
                        break;
                }

                
                // Magnitudes above 1000 or below 0.1 use two-decimal scientific notation, the rest
                // two fixed decimals.
                if (Math.Abs(vMaxMV) > 1000 || Math.Abs(vMaxMV) < 0.1)
                {
                    sFormat = "E2";
                }
                else
                {
                    sFormat = "F2";
                }


                if (vMaxMV > 0.000000001)
                {
                    string sVpixelMV = vMaxMV.ToString(sFormat);

                    // Each label sits in an 81x20 box right-aligned against the tick and centred
                    // on the level. The top label's box is pinned to the plot top so it stays
                    // inside the control.
                    RectangleF RectTemp = new RectangleF(RectAxis.X - _Int32AxisScaleLength - 81,
                                                                                    vFpixelHeight * (i) + RectAxis.Y + _Int32AxisArrowLength - 10,
                                                                                    81,
                                                                                    20);
                    switch (i)
                    {
                        case 0:
                            RectTemp = new RectangleF(RectAxis.X - _Int32AxisScaleLength - 81,
                                                                                    RectAxis.Y,
                                                                                    81,
                                                                                    20);
                            sVpixelMV = vMaxMV.ToString(sFormat);
                            break;
                        case 1:
                            // Levels run +max, +2/3, +1/3, 0, -1/3, -2/3, -max from top to bottom.
                            // Example: max 9 gives +9.00, +6.00, +3.00, 0, -3.00, -6.00, -9.00.
                            sVpixelMV = (vMaxMV * 2 / 3).ToString(sFormat);
                            break;
                        case 2:
                            sVpixelMV = (vMaxMV / 3).ToString(sFormat);
                            break;
                        case 3:
                            sVpixelMV = (0).ToString();
                            break;
                        case 4:
                            sVpixelMV = (vMaxMV / (-3)).ToString(sFormat);
                            break;
                        case 5:
                            sVpixelMV = (vMaxMV * 2 / (-3)).ToString(sFormat);
                            break;
                        case 6:
                            sVpixelMV = (vMaxMV / (-1)).ToString(sFormat);
                            break;
                    }

                    string mString = string.Empty;
                    // Levels 0..2 get an explicit plus sign; the zero label and the negative ones
                    // are used as formatted.
                    if (i >= 0 && i <= 2)
                    {
                        mString = "+" + sVpixelMV;
                    }
                    else
                    {
                        mString = sVpixelMV;
                    }
                    float fSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", mString, new Rectangle((int)RectTemp.X, (int)RectTemp.Y, (int)RectTemp.Width, (int)RectTemp.Height));
                    
                    using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fSize);
                    backBufferGraphics.DrawString(mString, font,
                                     Brushes.Black,
                                     RectTemp, stringFormat);
                }
                
            }
            string unit = "m/s²";
            // The amplitude unit is drawn left of the labels at a height derived from the plot
            // height alone.
            RectangleF RectTempUnit = new RectangleF(40,
                                     RectAxis.Height / 2 + 20,
                                     _Int32LeftMargin - 40,
                                     22);

            using StringFormat stringFormatUnit= new StringFormat(StringFormatFlags.NoWrap);
            stringFormatUnit.LineAlignment = StringAlignment.Center;
            stringFormatUnit.Alignment = StringAlignment.Near;
            float iFontSizeUnit= ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", unit, new Rectangle((int)RectTempUnit.X, (int)RectTempUnit.Y, (int)RectTempUnit.Width, (int)RectTempUnit.Height));

            using System.Drawing.Font valueUnitFont = new System.Drawing.Font("微软雅黑", iFontSizeUnit);
            backBufferGraphics.DrawString(unit, valueUnitFont,
                                 Brushes.Black,
                                 RectTempUnit, stringFormatUnit);



            //绘制横坐标
            using StringFormat mStringFormat = new StringFormat(StringFormatFlags.NoWrap);
            mStringFormat.LineAlignment = StringAlignment.Center;
            mStringFormat.Alignment = StringAlignment.Near;

            float iFontSize = 9;
            // ComputeUnit picks the time unit, and dividing the span by its divider turns it into
            // that unit. Example: 1000 samples at 0.5 us with a 2048-sample buffer gives ms, so
            // 500 becomes 0.5.
            ComputeUnit();
            _FmaxX = _FmaxX / m_ndividedby;

            float _FStart = (float)(_Int32Start * _LFpixelRatioX);
            float _FStep = 0.1f;
            int _nStep = 1;

            // Starting from 0.1, the step is doubled while there are more than 10 ticks and halved
            // while there are fewer than 5, so there end up 5..10 major ticks. Example: span 3.2
            // gives 32 ticks at 0.1, 16 at 0.2 and 8 at 0.4.
            if (_FmaxX > 0)     //时长为0时步长无法收敛，不再搜索
            {
                _nStep = (int)(_FmaxX / _FStep);
                while (_nStep > 10 || _nStep < 5)
                {
                    if (_nStep > 10)
                    {
                        _FStep = _FStep * 2;
                        _nStep = (int)(_FmaxX / _FStep);
                    }
                    if (_nStep < 5)
                    {
                        _FStep = _FStep / 2;
                        _nStep = (int)(_FmaxX / _FStep);
                    }
                }
            }

            // Pixels between major ticks. Example: step 0.4 over span 3.2 on a 640 px axis is 80
            // px.
            float FunitX = _FStep / _FmaxX * RectAxis.Width;
            if (FunitX <= 0)    //坐标区过窄，刻度间距不为正，不再绘制X轴刻度
            {
                return;
            }
            // The 0 label and its tick sit at the start offset; with a start index of 0 that is
            // the plot's left edge.
            backBufferGraphics.DrawLine(pen,
                                        new PointF(RectAxis.X + _FStart, RectAxis.Y + RectAxis.Height),
                                        new PointF(RectAxis.X + _FStart, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));
            System.Drawing.RectangleF RectTempZero = new RectangleF(RectAxis.X + _FStart - 32,
                                    RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2,
                                    40,
                                    18);

            iFontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", "0", new Rectangle((int)RectTempZero.X, (int)RectTempZero.Y, (int)RectTempZero.Width, (int)RectTempZero.Height));

            using System.Drawing.Font zeroFont = new System.Drawing.Font("微软雅黑", iFontSize);
            backBufferGraphics.DrawString("0", zeroFont,
                                              Brushes.Black,
                                              RectTempZero, stringFormat);
            // Ticks left of the start point carry negative times, with 5 minor ticks each. The
            // loop runs only when the start offset is positive.
            float Fuse = _FStart - FunitX;
            int n = 1;
            while (Fuse > 0)
            {
                backBufferGraphics.DrawLine(pen,
                                                new PointF(RectAxis.X + Fuse, RectAxis.Y + RectAxis.Height),
                                                new PointF(RectAxis.X + Fuse, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));

                System.Drawing.RectangleF RectTemp1 = new RectangleF(RectAxis.X + Fuse - 20,
                                                RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2,
                                                40,
                                                18);

                float _FData = 0 - _FStep * n;
                string s = _FData.ToString("f2");
                iFontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", s, new Rectangle((int)RectTemp1.X, (int)RectTemp1.Y, (int)RectTemp1.Width, (int)RectTemp1.Height));

                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", iFontSize);
                backBufferGraphics.DrawString(s, font,
                                                  Brushes.Black,
                                                  RectTemp1, stringFormat);

                for (int i = 0; i < 5; i++)
                {
                    backBufferGraphics.DrawLine(pen,
                                                    new PointF(RectAxis.X + Fuse + FunitX / 5 * i, RectAxis.Y + RectAxis.Height),
                                                    new PointF(RectAxis.X + Fuse + FunitX / 5 * i, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                }
                n++;
                Fuse = Fuse - FunitX;
            }
            // After the loop, Fuse is moved back to the leftmost major tick, and minor ticks
            // continue left of it down to the edge.
            Fuse = Fuse + FunitX;
            if (Fuse > FunitX / 5)
            {
                float Fuse1 = Fuse - FunitX / 5;
                while (Fuse1 > 0)
                {
                    backBufferGraphics.DrawLine(pen,
                         new PointF(RectAxis.X + Fuse1, RectAxis.Y + RectAxis.Height),
                         new PointF(RectAxis.X + Fuse1, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                    Fuse1 = Fuse1 - FunitX / 5;
                }
            }




            Fuse = _FStart + FunitX;
            n = 1;

            // Major ticks to the right are labelled step * n. A small tolerance keeps a tick that
            // lands exactly on the right edge. Each major also draws 5 shorter ticks going back
            // toward the previous one; the first overlaps the major tick.
            while (Fuse < RectAxis.Width || Math.Abs(Fuse - RectAxis.Width) < 0.000001)
            {
                backBufferGraphics.DrawLine(pen,
                                                new PointF(RectAxis.X + Fuse, RectAxis.Y + RectAxis.Height),
                                                new PointF(RectAxis.X + Fuse, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));

                System.Drawing.RectangleF RectTemp1 = new RectangleF(RectAxis.X + Fuse - 20,
                                                RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2,
                                                40,
                                                18);
                // The last label is moved 10 px left so it stays clear of the unit text drawn past
                // the right edge.
                if (Fuse + FunitX > RectAxis.Width)
                {
                    RectTemp1.X = RectTemp1.X - 10;
                }
                float _FData = _FStep * n;
                string mString = _FData.ToString("f2");
                iFontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", mString, new Rectangle((int)RectTemp1.X, (int)RectTemp1.Y, (int)RectTemp1.Width, (int)RectTemp1.Height));

                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", iFontSize);
                backBufferGraphics.DrawString(mString, font,
                                                  Brushes.Black,
                                                  RectTemp1, stringFormat);
                for (int i = 0; i < 5; i++)
                {
                    backBufferGraphics.DrawLine(pen,
                                                    new PointF(RectAxis.X + Fuse - FunitX / 5 * i, RectAxis.Y + RectAxis.Height),
                                                    new PointF(RectAxis.X + Fuse - FunitX / 5 * i, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                }
                n++;
                Fuse += FunitX;
            }
            // Fuse is moved back to the last major tick; unless that tick is at the right edge,
            // minor ticks continue past it up to the edge.
            Fuse = Fuse - FunitX;
            if (!(Math.Abs(Fuse - RectAxis.Width) < 0.000001))
            {
                float Fuse2 = Fuse + FunitX / 5;
                while (Fuse2 < RectAxis.Width || Math.Abs(Fuse2 - RectAxis.Width) < 0.000001)
                {
                    backBufferGraphics.DrawLine(pen,
                                                    new PointF(RectAxis.X + Fuse2, RectAxis.Y + RectAxis.Height),
                                                    new PointF(RectAxis.X + Fuse2, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                    Fuse2 = Fuse2 + FunitX / 5;
                }
            }



            // The time unit text goes just right of the plot's bottom-right corner.
            System.Drawing.RectangleF RectTempUnitX = new RectangleF(RectAxis.X + RectAxis.Width,
                        RectAxis.Y + RectAxis.Height - 5,
                        30,
                        20);

            iFontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", Unit, new Rectangle((int)RectTempUnitX.X, (int)RectTempUnitX.Y, (int)RectTempUnitX.Width, (int)RectTempUnitX.Height));

            using System.Drawing.Font timeUnitFont = new System.Drawing.Font("微软雅黑", iFontSize);
            backBufferGraphics.DrawString(Unit, timeUnitFont,
                                              Brushes.Black,
                                              RectTempUnitX, mStringFormat);

        }

        /// <summary>
        /// 计算单位换算参数
        /// </summary>
        private void ComputeUnit()
        {
            // The buffer length times the interval is taken as microseconds and scaled by 1000 per
            // step, at most twice. Example: 2048 * 0.5 = 1024 gives ms with divider 1000;
            // 4,000,000 gives s with divider 1000000. Larger values stay in s.
            float temp = _Int32SampleNumber * _FSampleInterval;
            Unit = "us";
            m_ndividedby = 1;
            while (temp >= 1000)
            {
                temp = temp / 1000;
                if (Unit == "us")
                {
                    Unit = "ms";
                    m_ndividedby = m_ndividedby * 1000;
                }
                else if (Unit == "ms")
                {
                    m_ndividedby = m_ndividedby * 1000;
                    Unit = "s";
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 绘制标识
        /// </summary>
        /// <param name="backBufferGraphics"></param>
        /// <param name="pen"></param>
        private void DrawWaveTag(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen)
        {
            // Corner tag in the same 27x20 box at (3,3) that the left-button-up handler tests for
            // double clicks; it is filled red when the wave is selected.
            System.Drawing.Rectangle RectWaveTag = new System.Drawing.Rectangle(3, 3, 27, 20);
            if (BisSelect)
            {
                backBufferGraphics.FillRectangle(Brushes.Red, RectWaveTag);
            }
            backBufferGraphics.DrawRectangle(pen, RectWaveTag);

            string s = string.Empty;
            // Text is CurIndex over the wave total, for example 2/3; a total of 0 falls back to 3.
            if (I32WaveTotalNumber == 0)
            {
                s = CurIndex.ToString() + "/" + (3).ToString();
            }
            else
            {
                s = CurIndex.ToString() + "/" + I32WaveTotalNumber.ToString();
            }
            using StringFormat mStringFormat = new StringFormat(StringFormatFlags.DirectionRightToLeft);
            mStringFormat.LineAlignment = StringAlignment.Center;
            mStringFormat.Alignment = StringAlignment.Center;
            // The font size is fitted to the tag box so longer counts shrink instead of
            // overflowing.
            float iFontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "黑体", s, RectWaveTag);

            using System.Drawing.Font font = new System.Drawing.Font("黑体", iFontSize);
            backBufferGraphics.DrawString(s, font,
                                              Brushes.Black,
                                              RectWaveTag, mStringFormat);
        }

        /// <summary>
        /// Splits the readout strip into three equal boxes, bottom-aligned. They show the cursor
        /// time (index times interval, labelled us), the first trace's value at the cursor after
        /// the offset and shift, and the Max value from CalculateRatio.
        /// </summary>
        private void DrawDisplayMsg(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle rectDisplayMsg)
        {
            using StringFormat mStringFormat = new StringFormat(StringFormatFlags.NoWrap);
            mStringFormat.LineAlignment = StringAlignment.Far;
            mStringFormat.Alignment = StringAlignment.Near;

            System.Drawing.Rectangle RectTemp = new System.Drawing.Rectangle();
            RectTemp.X = rectDisplayMsg.X;
            RectTemp.Y = rectDisplayMsg.Y;
            RectTemp.Width = rectDisplayMsg.Width / 3;
            RectTemp.Height = rectDisplayMsg.Height;
            float iFontSizeUnit = 0;
            // A cursor index past the first trace's length draws no readouts at all.
            if (FAYData.Count > 0 && _I32Index >= FAYData[0].Length)
            {
                return;
            }
            string s = "t:" + (_I32Index * _FSampleInterval).ToString("f2") + "us";
            iFontSizeUnit = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", s, RectTemp);



            using System.Drawing.Font fontT = new System.Drawing.Font("微软雅黑", iFontSizeUnit);
            backBufferGraphics.DrawString(s, fontT,
                                                  Brushes.Black,
                                                  RectTemp, mStringFormat);

            RectTemp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3;
            if (FAYData.Count > 0)
            {
                // Reads the shifted copy, so the value matches the plotted trace; with no data it
                // shows 0.00.
                s = "A:" + FAYData[0][_I32Index].ToString("f2");
            }
            else
            {
                s = "A:" + (0).ToString("f2");
            }
            iFontSizeUnit = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", s, RectTemp);

            using System.Drawing.Font fontA = new System.Drawing.Font("微软雅黑", iFontSizeUnit);
            backBufferGraphics.DrawString(s, fontA,
                                                  Brushes.Black,
                                                  RectTemp, mStringFormat);

            RectTemp.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3 * 2;
            s = "Max:" + (_FMaxA).ToString("f2");
            iFontSizeUnit = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", s, RectTemp);

            using System.Drawing.Font fontMax = new System.Drawing.Font("微软雅黑", iFontSizeUnit);
            backBufferGraphics.DrawString(s, fontMax,
                                                  Brushes.Black,
                                                  RectTemp, mStringFormat);
        }


        /// <summary>
        /// Plots only the first trace, and only when the data is valid and the Y ratio is positive.
        /// A value equal to _FmaxY maps to the plot top, 0 maps to the centre line, and -_FmaxY
        /// maps to the bottom. Example: top 30, max 10, 20 px per unit and value 5 give Y = 30 +
        /// (10 - 5) * 20 = 130.
        /// </summary>
        private void DrawWave(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle RectAxis)
        {
            if (CheckParaOK() && _LFpixelRatioY > 0.000000001)
            {

                int nStep = 1;
                // Buffers over 2048 samples are thinned to every nStep-th sample by integer
                // division. Example: 10000 samples gives a step of 4.
                if (_Int32SampleNumber > 2048)
                {
                    nStep = _Int32SampleNumber / 2048;
                }
                //画波形轨迹
                List<PointF> pointF = new List<PointF>();
                List<int> nWaveIndex = new List<int>();
                List<int> nWaveIndex1 = new List<int>();
                pointF.Clear();
                nWaveIndex.Clear();
                nWaveIndex1.Clear();
                // Each pass draws one segment from the previous kept sample to the current one and
                // records its start in pointF. The end point is added only when no later kept
                // sample fits in the buffer, so pointF feeds the fill below with one point per
                // segment.
                for (int i = nStep; i <= _Int32nEnd; i += nStep)
                {
                    int preIndex = i - nStep;

                    PointF pt1 = new PointF((float)(RectAxis.X + _LFpixelRatioX * (i - nStep)),
                        (float)(RectAxis.Y + (_FmaxY - FAYData[0][preIndex]) * _LFpixelRatioY));
                    PointF pt2 = new PointF((float)(RectAxis.X + _LFpixelRatioX * i),
                        (float)(RectAxis.Y + (_FmaxY - FAYData[0][i]) * _LFpixelRatioY));
                    pt1.Y = pt1.Y + _FDHeight;
                    pt2.Y = pt2.Y + _FDHeight;
                    pointF.Add(pt1);
                    if (i + nStep >= _Int32SampleNumber)
                    {
                        pointF.Add(pt2);
                    }
                    using Pen mPen = new Pen(App.GIETSystemSet.WaveColorOne);
                    // Trace colour comes from the system settings; line type 0 draws 1 px wide,
                    // anything else 2 px.
                    if (App.GIETSystemSet.LineTypeOne == 0)
                    {
                        mPen.Width = 1;
                    }
                    else
                    {
                        mPen.Width = 2;
                    }
                    backBufferGraphics.DrawLine(mPen, pt1, pt2);
                }

                // Area fill only appears in Analyse mode. Forward fills the parts above the centre
                // line, Back the parts below, and TwoWay both, each as separate polygons.
                if (ESingleWaveType == SingleWaveType.Analyse && _EfillMode != FillMode.Nofill)
                {
                    int temp = -1;
                    int temp1 = -1;
                    using SolidBrush sb = new SolidBrush(Color.DeepSkyBlue);

                    // The first pass records [start, end] index pairs of runs of points above the
                    // centre line, where screen Y is smaller. A run ends at the first point not
                    // above it: that point itself when it lies on the line, else the one before. A
                    // run still open at the last point ends there.
                    if (_EfillMode == FillMode.Forwardfill || _EfillMode == FillMode.TwoWayfill)
                    {
                        for (int j = 0; j < pointF.Count; j++)
                        {
                            if (pointF[j].Y < RectAxis.Y + RectAxis.Height / 2f)
                            {
                                //起点【0，n】
                                if (temp == -1)
                                {
                                    temp = j;
                                }
                                if (temp != -1 && j == pointF.Count - 1)
                                {
                                    temp1 = j;
                                    nWaveIndex.Add(temp);
                                    nWaveIndex.Add(temp1);
                                }
                            }
                            else
                            {
                                if (temp != -1)
                                {
                                    if (Math.Abs(pointF[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001)
                                    {
                                        temp1 = j;
                                    }
                                    else
                                    {
                                        temp1 = j - 1;
                                    }

                                    nWaveIndex.Add(temp);
                                    nWaveIndex.Add(temp1);
                                    temp = -1;
                                    temp1 = -1;
                                }
                            }
                        }

                        // Each run becomes one polygon: the edge points are moved onto the centre
                        // line, and the points in between are capped at the plot top so the fill
                        // stays inside the axes.
                        List<PointF> pointNewF = new List<PointF>();
                        for (int j = 0; j < nWaveIndex.Count / 2; j++)
                        {
                            for (int i = nWaveIndex[j * 2]; i <= nWaveIndex[j * 2 + 1]; i++)
                            {
                                PointF pt2 = new PointF();
                                //负偏点
                                if (i == nWaveIndex[j * 2])
                                {
                                    if (Math.Abs(pointF[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) >= 0.000001)
                                    {
                                        if (i != 0)
                                        {
                                            // A run start is replaced by the point where the
                                            // segment from the previous point crosses the centre
                                            // line, found by linear interpolation. Example:
                                            // (100,260) to (110,240) with the line at 250 gives
                                            // slope -2 and x = 110 - (240 - 250) / -2 = 105.
                                            float slope = (pointF[i].Y - pointF[i - 1].Y) / (pointF[i].X - pointF[i - 1].X);
                                            float x = pointF[i].X - (pointF[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) / slope;
                                            pointNewF.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                        else
                                        {
                                            pointNewF.Add(new PointF(pointF[i].X, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                    }
                                    else
                                    {
                                        pt2.X = pointF[i].X;
                                        pt2.Y = pointF[i].Y;
                                        pointNewF.Add(pt2);
                                    }
                                }
                                else if (i == nWaveIndex[j * 2 + 1])
                                {
                                    //负偏点
                                    if (i == pointF.Count - 1)
                                    {
                                        pointNewF.Add(new PointF(pointF[i].X, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else
                                    {
                                        if (Math.Abs(pointF[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) >= 0.000001)
                                        {
                                            float slope = (pointF[i].Y - pointF[i + 1].Y) / (pointF[i].X - pointF[i + 1].X);
                                            float x = pointF[i].X - (pointF[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) / slope;
                                            pointNewF.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                        else
                                        {
                                            pt2.X = pointF[i].X;
                                            pt2.Y = pointF[i].Y;
                                            pointNewF.Add(pt2);
                                        }
                                    }
                                }
                                else
                                {
                                    //超出边界
                                    if (pointF[i].Y < RectAxis.Y)
                                    {
                                        pt2.X = pointF[i].X;
                                        pt2.Y = RectAxis.Y;
                                    }
                                    else
                                    {
                                        pt2.X = pointF[i].X;
                                        pt2.Y = pointF[i].Y;
                                    }
                                    pointNewF.Add(pt2);
                                }

                            }
                            // The polygon closes itself along the centre line between its first
                            // and last points; the list is cleared for the next run.
                            backBufferGraphics.FillPolygon(sb, pointNewF.ToArray(), System.Drawing.Drawing2D.FillMode.Alternate);
                            pointNewF.Clear();
                        }
                    }

                    // The second pass mirrors the first for points below the centre line, using
                    // its own index list and capping interior points at the plot bottom.
                    if (_EfillMode == FillMode.Backfill || _EfillMode == FillMode.TwoWayfill)
                    {
                        temp = -1;
                        temp1 = -1;
                        for (int j = 0; j < pointF.Count; j++)
                        {
                            if (pointF[j].Y > RectAxis.Y + RectAxis.Height / 2)
                            {
                                //起点【0，n】
                                if (temp == -1)
                                {
                                    temp = j;
                                }
                                if (temp != -1 && j == pointF.Count - 1)
                                {
                                    temp1 = j;
                                    nWaveIndex1.Add(temp);
                                    nWaveIndex1.Add(temp1);
                                }
                            }
                            else
                            {
                                if (temp != -1)
                                {
                                    if (Math.Abs(pointF[j].Y - (RectAxis.Y + RectAxis.Height / 2)) < 0.000001)
                                    {
                                        temp1 = j;
                                    }
                                    else
                                    {
                                        temp1 = j - 1;
                                    }

                                    nWaveIndex1.Add(temp);
                                    nWaveIndex1.Add(temp1);
                                    temp = -1;
                                    temp1 = -1;
                                }
                            }
                        }

                        List<PointF> pointNewF = new List<PointF>();
                        for (int j = 0; j < nWaveIndex1.Count / 2; j++)
                        {
                            for (int i = nWaveIndex1[j * 2]; i <= nWaveIndex1[j * 2 + 1]; i++)
                            {
                                PointF pt2 = new PointF();
                                //负偏点
                                if (i == nWaveIndex1[j * 2])
                                {
                                    if (Math.Abs(pointF[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) >= 0.000001)
                                    {
                                        if (i != 0)
                                        {
                                            float slope = (pointF[i].Y - pointF[i - 1].Y) / (pointF[i].X - pointF[i - 1].X);
                                            float x = pointF[i].X - (pointF[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) / slope;
                                            pointNewF.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                        else
                                        {
                                            pointNewF.Add(new PointF(pointF[i].X, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                    }
                                    else
                                    {
                                        pt2.X = pointF[i].X;
                                        pt2.Y = pointF[i].Y;
                                        pointNewF.Add(pt2);
                                    }
                                }
                                else if (i == nWaveIndex1[j * 2 + 1])
                                {
                                    //负偏点
                                    if (i == pointF.Count - 1)
                                    {
                                        pointNewF.Add(new PointF(pointF[i].X, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else
                                    {
                                        if (Math.Abs(pointF[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) >= 0.000001)
                                        {
                                            float slope = (pointF[i].Y - pointF[i + 1].Y) / (pointF[i].X - pointF[i + 1].X);
                                            // A flat segment to the next point has no crossing.
                                            // The crossing is then taken from the following
                                            // segment, or placed at this point's X on the centre
                                            // line when the next point is the last one.
                                            if (Math.Abs(slope - 0) < 0.000001)
                                            {
                                                //求取连续两个点斜率仍相同的情况，即连续多个点的情况
                                                if (i + 1 == pointF.Count - 1)
                                                {
                                                    pointNewF.Add(new PointF(pointF[i].X, RectAxis.Y + RectAxis.Height / 2f));
                                                }
                                                else
                                                {
                                                    slope = (pointF[i + 1].Y - pointF[i + 2].Y) / (pointF[i + 1].X - pointF[i + 2].X);
                                                    float x = pointF[i + 1].X - (pointF[i + 1].Y - (RectAxis.Y + RectAxis.Height / 2f)) / slope;
                                                    pointNewF.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                                }
                                            }
                                            else
                                            {
                                                float x = pointF[i].X - (pointF[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) / slope;
                                                pointNewF.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                            }
                                        }
                                        else
                                        {
                                            pt2.X = pointF[i].X;
                                            pt2.Y = pointF[i].Y;
                                            pointNewF.Add(pt2);
                                        }
                                    }
                                }
                                else
                                {
                                    //超出边界
                                    if (pointF[i].Y > RectAxis.Y + RectAxis.Height)
                                    {
                                        pt2.X = pointF[i].X;
                                        pt2.Y = RectAxis.Y + RectAxis.Height;
                                    }
                                    else
                                    {
                                        pt2.X = pointF[i].X;
                                        pt2.Y = pointF[i].Y;
                                    }
                                    pointNewF.Add(pt2);
                                }
                            }

                            // Each below-line run is filled as its own polygon, in the same colour
                            // as the above-line runs.
                            backBufferGraphics.FillPolygon(sb, pointNewF.ToArray(), System.Drawing.Drawing2D.FillMode.Alternate);
                            pointNewF.Clear();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
