/*
 * Renders a two-channel waveform panel as a WPF element: GDI+ draws into the back buffer of a
 * WriteableBitmap, and OnRender paints that bitmap. Property changes and mouse moves queue
 * RefreshStaff on the dispatcher. RefreshStaff reloads samples from the application's data manager
 * through SetValue, unless a mouse move asked only for a cursor redraw, and then DrawWave lays out
 * the tag box, message strip and plot area, computes scale factors, and draws axes, traces,
 * optional fills and marker lines. Loaded samples are shifted vertically and horizontally once at
 * load time. The mouse handlers read the scale fields written by CalculateRatio to map pixels back
 * to sample indices. ExportDoubleWave runs the same drawing steps at twice the requested size into
 * a caller-supplied bitmap and overwrites the fields the on-screen view draws from.
 */
using System;
using System.Windows;
using System.Windows.Markup;   // for XmlLanguage
using System.Windows.Media;   // SolidColorBrush
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Collections.Generic;
using System.Drawing;

namespace OBDATEC
{
    /// <summary>
    /// 双波形显示控件
    /// </summary>
    public class DrawDoubleWave : FrameworkElement
    {
        #region variables

        /// <summary>
        /// Set when a RefreshStaff call has been queued and cleared at the start of RefreshStaff;
        /// for sample-option property changes it keeps a burst of changes from queuing more than
        /// one refresh.
        /// </summary>
        private bool _bsampleStatusDirty = false;

        /// <summary>
        /// 实际高度
        /// </summary>
        double _FactualHeight = 0;

        /// <summary>
        /// 实际宽度
        /// </summary>
        double _FactualWidth = 0;

        /// <summary>
        /// Pixels per sample along X and per amplitude unit along Y, written by CalculateRatio on
        /// every draw; GetCurIndex divides by the X ratio, so mouse positions are mapped with the
        /// scale of the last drawn frame.
        /// </summary>
        private double _LFpixelRatioX = 1;
        private double _LFpixelRatioY = 1;
        /// <summary>
        /// Amplitude shown at the top edge of the plot (its negative at the bottom) and the visible
        /// time span; 20 and 40 are the fallbacks used when there is nothing valid to scale.
        /// </summary>
        private float _FmaxY = 20;
        private float _FmaxX = 40;
        /// <summary>
        /// 栅格左间距：130
        /// </summary>
        private int _Int32LeftMargin = 130;
        /// <summary>
        /// 栅格右间距：25
        /// </summary>
        private int _Int32RightMargin = 25;
        /// <summary>
        /// 栅格下间距：35
        /// </summary>
        private int _Int32BottomMargin = 35;
        /// <summary>
        /// 栅格上间距：5
        /// </summary>
        private int _Int32UpMargin = 5;
        /// <summary>
        /// 消息指示器高度：25
        /// </summary>
        int _Int32UpMessageHeight = 25;
        /// <summary>
        /// Y轴单位长度（相对矩形大小）
        /// </summary>
        private int _Int32AxisScaleLength = 4;

        /// <summary>
        /// Not assigned anywhere in this class, so it stays 0 and the Y tick positions in
        /// DrawCoordinateAxis start exactly at the top of the plot.
        /// </summary>
        private int _Int32AxisArrowLength;

        int _Int32DisplayMsgLength = 190;

        /// <summary>
        /// 存放波形数据数组的链表
        /// </summary>
        private List<float[]> FAYData = new List<float[]>();

        /// <summary>
        /// 波形数据点数
        /// </summary>
        private int _Int32SampleNumber = 2048;

        /// <summary>
        /// 采样间隔时间,us
        /// </summary>
        private float _FSampleInterval = 1;
        /// <summary>
        /// 绘制波形的开始点
        /// </summary>
        private int _Int32Start;
        /// <summary>
        /// 绘制波形的结束（最后一个）点
        /// </summary>
        private int _Int32nEnd;

        /// <summary>
        /// Copied from App.GIETDataManage.Fill on every load; only the Analyse layout uses it, to
        /// shade areas between the trace and the midline.
        /// </summary>
        private FillMode _EfillMode = FillMode.Nofill;

        /// <summary>
        /// Time-axis unit label and the divisor that converts microsecond durations into it;
        /// ComputeUnit resets and recomputes both.
        /// </summary>
        string Unit = "us";
        int m_ndividedby = 1;

        /// <summary>
        /// Pixel offset added to every plotted Y in DrawWave after the amplitude mapping;
        /// CalculateRatio computes it from the plot height.
        /// </summary>
        private float _FDHeight = 0;

        /// <summary>
        /// 当前波形绘制区域的索引（针对波形放大到某幅值情况Rect）
        /// </summary>
        private int _I32Index = 0;

        /// <summary>
        /// Sample positions of the dotted index marker for channel 1 and channel 2, read from the
        /// loaded record's CDoubleData.
        /// </summary>
        private int _I32IndexOne = 0;
        private int _I32IndexTwo = 0;

        /// <summary>
        /// Absolute peak of each channel as computed in CalculateRatio; the message strip shows
        /// them as Max₁ and Max₂.
        /// </summary>
        private float _FMaxA1 = 0;
        private float _FMaxA2 = 0;

        private System.Drawing.Rectangle m_Rectangle = new System.Drawing.Rectangle();
        List<int> m_clickTime = new List<int>();

        /// <summary>
        /// Timestamp in milliseconds of the last single click on the tag box, used to detect a
        /// double click; it is reset to 0 after a double click, so a third quick click starts a new
        /// pair.
        /// </summary>
        int m_ClickTime = 0;

        /// <summary>
        /// Visible time span in the same unit as the sample interval; CalDrawWaveRange turns it
        /// into the last drawn sample index.
        /// </summary>
        float _TimeExpend = 0;
        /// <summary>
        /// Per-channel vertical zoom limits; when one is positive and not above its channel's peak,
        /// CalculateRatio uses it instead of the peak as the top of the Y scale in Analyse mode.
        /// </summary>
        float _A1Expend = 0;
        float _A2Expend = 0;

        #endregion

        /// <summary>
        /// Setting this to true queues a redraw through OnPropertyChanged; RefreshStaff sets it
        /// back to false, and that reset is filtered so it does not queue another redraw.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty =
            DependencyProperty.Register("IsReDraw", typeof(bool), typeof(DrawDoubleWave),
            new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// Registered with the same sample option as IsReDraw, so any change to it reaches the last
        /// branch of OnPropertyChanged and queues a refresh.
        /// </summary>
        public static readonly DependencyProperty CurrentDisplayViewProperty =
            DependencyProperty.Register("CurrentDisplayView", typeof(DisplayView), typeof(DrawDoubleWave),
            new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));

        #region properties

        /// <summary>
        /// Pixel X of the vertical cursor line, written on mouse move and reset to 0 on each load;
        /// DrawWave draws the line only while this lies inside the plot.
        /// </summary>
        public double DFMouseMoveX { get; set; }
        /// <summary>
        /// One-based record number: data is read from datas[CurIndex - 1], and its parity picks the
        /// background shade.
        /// </summary>
        public int CurIndex { get; set; }
        /// <summary>
        /// Channel shown in Analyse mode; the drawing code handles 1 and 2, and any other value
        /// draws no trace and no values in the strip.
        /// </summary>
        public int I32CurrentChn { get; set; }

        /// <summary>
        /// Denominator shown in the Total-mode tag after CurIndex; a value of 0 falls back to "/3".
        /// </summary>
        public int I32WaveTotalNumber { get; set; } = 3;

        /// <summary>
        /// Total draws both channels with a five-column message strip. Analyse draws only
        /// I32CurrentChn with a three-column strip, a wider tag, optional fill and the index
        /// marker.
        /// </summary>
        public DoubleWaveType EDoubleWaveType { get; set; }

        /// <summary>
        /// Recomputed on each load by comparing against the data manager's current record or
        /// selected channel; when true the tag box is filled red and mouse presses no longer call
        /// SetSelectWave.
        /// </summary>
        public bool BisSelect { get; set; }

        public bool IsReDraw
        {
            get => (bool)GetValue(IsReDrawProperty);
            set => SetValue(IsReDrawProperty, value);
        }

        public DisplayView CurrentDisplayView
        {
            get => (DisplayView)GetValue(CurrentDisplayViewProperty);
            set => SetValue(CurrentDisplayViewProperty, value);
        }

        /// <summary>
        /// Points the default style lookup at this type, so styles can target DrawDoubleWave.
        /// </summary>
        static DrawDoubleWave()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DrawDoubleWave),
                new FrameworkPropertyMetadata(typeof(DrawDoubleWave)));
        }
        #endregion


        /// <summary>
        /// Routes property changes to a deferred RefreshStaff. Size changes, and IsReDraw becoming
        /// true, always queue one. IsReDraw returning to false is ignored. Other properties queue
        /// one only under the metadata check below.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // == on two object values compares references, so only changes where both sides are
            // the same instance are skipped here.
            if (e.NewValue == e.OldValue) return;

            string strPropertyName = e.Property.Name;
            if (string.Compare(strPropertyName, "ActualHeight") == 0 ||
                string.Compare(strPropertyName, "ActualWidth") == 0)
            {
                _bsampleStatusDirty = true;
                // BeginInvoke defers the redraw until the dispatcher runs it, so RefreshStaff
                // reads ActualWidth and ActualHeight after the new size is in place.
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
            }
            else
            if (string.Compare(strPropertyName, "IsReDraw") == 0 && IsReDraw)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
            }
            else if (string.Compare(strPropertyName, "IsReDraw") != 0)     //绘制完成复位为false时不再重绘
            {
                // Other properties queue a refresh only when their metadata is a SampleMetadata
                // carrying the SampleOption flag and no refresh is already pending, so a burst of
                // such changes yields one redraw.
                SampleMetadata sampleMetadata = e.Property.GetMetadata(typeof(DrawDoubleWave)) as SampleMetadata;
                if (sampleMetadata != null && sampleMetadata.Options.HasFlag(SampleMetadataOptions.SampleOption)
                    && !_bsampleStatusDirty)
                {
                    _bsampleStatusDirty = true;
                    this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                }
            }
        }

        /// <summary>
        /// Maps a pixel X to a sample index by removing the plot's left edge and dividing by pixels
        /// per sample, then clamps to [0, SampleNumber − 1]. Example: plot X 130, ratio 0.3135 (642
        /// px over 2048 samples), mouse at 450 gives 320 / 0.3135 ≈ 1020.
        /// </summary>
        int GetCurIndex(double _DFMouseMoveX, System.Windows.Rect RectAxis)
        {
            int i32Index = (int)((_DFMouseMoveX - (double)RectAxis.X) / _LFpixelRatioX);
            if (i32Index < 0)
                i32Index = 0;
            if (i32Index >= _Int32SampleNumber)
                i32Index = _Int32SampleNumber - 1;
            return i32Index;
        }

        /// <summary>
        /// Mouse moves inside the plot request a cursor-only redraw; moves elsewhere set IsReDraw
        /// to false, which queues nothing.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            bool bisRedraw = false;
            // Plot area below the 25-pixel message strip, matching RectAxisTwo in DrawWave: X 130,
            // Y 30, width ActualWidth − 158, height ActualHeight − 68. For an 800×300 control that
            // is 642×232 starting at (130, 30).
            System.Windows.Rect RectAxis = new System.Windows.Rect(_Int32LeftMargin, _Int32UpMargin + _Int32UpMessageHeight, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin - _Int32UpMessageHeight);
            System.Windows.Point p = e.GetPosition(this);

            // CheckParaOK keeps the index from being computed when no samples are loaded.
            if (RectAxis.Contains(p) && CheckParaOK())
            {
                DFMouseMoveX = p.X;
                _I32Index = GetCurIndex(DFMouseMoveX, RectAxis);

                // Makes the next RefreshStaff skip SetValue, so moving the cursor redraws without
                // reloading and re-shifting the samples; RefreshStaff restores the flag
                // afterwards.
                _BIsValueChange = false;
                bisRedraw = true;
            }

            // Assigned on every move; a true value queues a refresh through OnPropertyChanged.
            IsReDraw = bisRedraw;
        }

        /// <summary>
        /// Any mouse button press makes this panel the selected one in the data manager, by record
        /// number in Total mode and by channel otherwise; an already selected panel does not call
        /// it again.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (EDoubleWaveType == DoubleWaveType.Total)//选中状态
            {
                if(this.BisSelect==false)
                    App.GIETDataManage.SetSelectWave(CurIndex);
            }
            else
                if (this.BisSelect == false)
                    App.GIETDataManage.SetSelectWave(this.I32CurrentChn);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            System.Windows.Rect RectAxis = new System.Windows.Rect(_Int32LeftMargin, _Int32UpMargin, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point p = e.GetPosition(this);

        }

        /// <summary>
        /// Handles two left-click actions. A double click on the tag box in the top-left corner
        /// toggles the application between main and analysis views. In Analyse mode, a click inside
        /// the plot sends the clicked sample index for this channel to the data manager. The event
        /// is always marked handled.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // Same rectangle as the tag drawn by DrawWaveTag, widened to 54 pixels in Analyse mode
            // so the hit area matches the wider tag.
            System.Windows.Rect RectAxis = new System.Windows.Rect(3, 3, 27, 20);
            System.Windows.Point p = e.GetPosition(this);

            if (EDoubleWaveType == DoubleWaveType.Analyse)
                RectAxis.Width = 54;

            // When the application's main window is not a MainWindow, nothing happens except
            // marking the event handled.
            MainWindow mainwindow = System.Windows.Application.Current.MainWindow as MainWindow;
            if (mainwindow != null)
            {
                if (CheckParaOK() && RectAxis.Contains(p))
                {
                    // Timestamp is in milliseconds, so two clicks on the tag within 300 ms count
                    // as a double click. Example: a first click at 10000 stores 10000; a second at
                    // 10200 differs by 200 and switches the view.
                    if (e.Timestamp - m_ClickTime < 300)
                    {
                        m_ClickTime = 0;

                        if (App.GIETDataManage.EViewType == ViewType.MainView)
                            App.GIETDataManage.EViewType = ViewType.AnalyseView;
                        else
                            App.GIETDataManage.EViewType = ViewType.MainView;

                        mainwindow.SwitchView();
                    }
                    else
                    {
                        m_ClickTime = e.Timestamp;
                    }
                }

                if (CheckParaOK() && EDoubleWaveType == DoubleWaveType.Analyse)
                {
                    // Uses the same below-strip plot rectangle as mouse move, so a click maps to
                    // the same sample the cursor line shows.
                    System.Windows.Rect rectAxis = new System.Windows.Rect(_Int32LeftMargin, _Int32UpMargin + _Int32UpMessageHeight, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin - _Int32UpMessageHeight);
                    if (rectAxis.Contains(p))
                    {
                        int i32Index = GetCurIndex(p.X, rectAxis);
                        App.GIETDataManage.SetDoubleAnalyseIndex(i32Index, I32CurrentChn);
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Clears any context menu and marks the event handled, so right-button release on this
        /// panel goes no further.
        /// </summary>
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonUp(e);
            System.Windows.Rect RectAxis = new System.Windows.Rect(_Int32LeftMargin, _Int32UpMargin, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point p = e.GetPosition(this);

            this.ContextMenu = null;

            if (RectAxis.Contains(p))
            {
            }
            e.Handled = true;
        }

        /// <summary>
        /// Only paints the bitmap prepared by DrawWave, stretched to the size captured at that
        /// time; before the first successful draw nothing is painted.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // 填充图像数据  
            if (_waveBitmap != null)
            {
                SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);

                drawingContext.DrawImage(_waveBitmap, new System.Windows.Rect(0,0, _FactualWidth, _FactualHeight));
            }
        }

        /// <summary>
        /// Queued by OnPropertyChanged. Clears the pending flag, reloads data unless a mouse move
        /// asked for a cursor-only pass, captures the current size, rebuilds the bitmap and asks
        /// WPF to call OnRender. It ends by resetting IsReDraw, so the next true assignment is a
        /// real change.
        /// </summary>
        private void RefreshStaff()
        {
            _bsampleStatusDirty = false;
            // A cursor-only pass consumes the false flag here and sets it back, so the following
            // refresh reloads again.
            if (_BIsValueChange)
            {
                SetValue();
            }
            else
            {
                _BIsValueChange = true;
            }

            // Size is read after SetValue and right before DrawWave, so the bitmap matches the
            // control at the moment of drawing.
            _FactualHeight = this.ActualHeight;
            _FactualWidth = this.ActualWidth;
            DrawWave();
            this.InvalidateVisual();
            // Resetting to false lets the next true from a mouse move register as a change;
            // OnPropertyChanged queues no work for this false.
            IsReDraw = false;
        }

        #region 私有方法
        /// <summary>
        /// Recreated by each DrawWave at the current size; OnRender draws it.
        /// </summary>
        private WriteableBitmap _waveBitmap;
        /// <summary>
        /// Per-channel lists parallel to FAYData, consumed by CalDrawWaveData: base values and
        /// percentages for the vertical shift, and sample counts for the horizontal shift.
        /// </summary>
        private List<float> _UpDownMoveBaseValue = new List<float>();
        private List<int> _UpDownMove = new List<int>();
        private List<int> _LeftOrRightMovePoint = new List<int>();

        /// <summary>
        /// 清除所有该类中的数据
        /// </summary>
        private void ClearValue()
        {
            // Empties the samples and shift lists and restores the Y-scale default, so a skipped
            // load leaves CheckParaOK false.
            FAYData.Clear();

            _UpDownMoveBaseValue.Clear();
            _UpDownMove.Clear();
            _LeftOrRightMovePoint.Clear();

            _FmaxY = 20;

            System.GC.Collect();
        }


        /// <summary>
        /// When false, the next RefreshStaff skips SetValue once; mouse move clears it and
        /// RefreshStaff sets it back to true.
        /// </summary>
        private bool _BIsValueChange = true;
        /// <summary>
        /// 为该类赋值
        /// </summary>
        private void SetValue()
        {
            // Starts from empty state, so any early return below leaves no samples and the panel
            // draws only its frame, tag and axes.
            ClearValue();
            
            _EfillMode = App.GIETDataManage.Fill;
            IETDataManage iETDataManage = null;
            // The main window reads the live data manager; any other window reads the export list
            // entry at CurrentSelectIndex.
            if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                iETDataManage = App.GIETDataManage;
            }
            else
            {
                iETDataManage = App.GExportIETWordManage.LData[App.GExportIETWordManage.CurrentSelectIndex];
            }
            // Only double-channel data is loaded; for other info types the lists stay empty and
            // CheckParaOK fails.
            if (iETDataManage.EInfoType != InfoType.Double)
                return;

            _FSampleInterval = iETDataManage.CDataOperate.Interval;
            _Int32SampleNumber = iETDataManage.CDataOperate.SampleLen;

            // Default visible span is the whole record, for example 2048 samples at 1 us give
            // 2048; it is replaced below by the record's own TimeExpend when a record is loaded.
            _TimeExpend = _FSampleInterval * _Int32SampleNumber;

            _Int32Start = 0;
            _Int32nEnd = _Int32SampleNumber - 1;

            // Cursor and index are reset, so a position from earlier data is not shown over new
            // data.
            _I32Index = 0;
            DFMouseMoveX = 0;

            // Total panels are selected when their record is the manager's current one; Analyse
            // panels when their channel is the selected channel.
            if (EDoubleWaveType == DoubleWaveType.Total)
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

            // datas is indexed with CurIndex − 1, so CurIndex counts from 1; records beyond the
            // list are not loaded.
            if (iETDataManage.CDataOperate.datas.Count > 0 && CurIndex - 1 < iETDataManage.CDataOperate.datas.Count)
            {
                for (int j = 0; j < iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet.Count; j++)
                {
                    // Copies the first SampleNumber values of each channel row into a new array,
                    // so the shifts applied later change only this control's copy.
                    float[] FYData = new float[_Int32SampleNumber];
                    for (int i = 0; i < _Int32SampleNumber; i++)
                    {
                        FYData[i] = iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet[j][i];
                    }
                    FAYData.Add(FYData);
                }
                _I32IndexOne = iETDataManage.CDataOperate.datas[CurIndex - 1].CDoubleData.Index1;
                _I32IndexTwo = iETDataManage.CDataOperate.datas[CurIndex - 1].CDoubleData.Index2;

                // The shift parameters are copied per channel; CalDrawWaveData indexes them by
                // channel, so each list needs at least one entry per loaded row.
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
                // TimeExpend and the A1/A2 limits come from the record, so the visible span and
                // vertical zoom follow the stored record state.
                _TimeExpend = iETDataManage.CDataOperate.datas[CurIndex - 1].TimeExpend;
                _A1Expend = iETDataManage.CDataOperate.datas[CurIndex - 1].CDoubleData.A1;
                _A2Expend = iETDataManage.CDataOperate.datas[CurIndex - 1].CDoubleData.A2;

                // Shifting runs after all three shift lists are filled, and the range is computed
                // from the TimeExpend loaded just above.
                CalDrawWaveData();
                CalDrawWaveRange();
            }
        }

        /// <summary>
        /// 为该类赋值
        /// </summary>
        private void SetValue(IETDataManage iETDataManage)
        {
            // Export variant: loads from the given manager without checking its info type. It
            // keeps the A1/A2 zoom limits already held and does not call CalDrawWaveRange, so the
            // full record length is drawn.
            ClearValue();
            _EfillMode = App.GIETDataManage.Fill;
            _FSampleInterval = iETDataManage.CDataOperate.Interval;
            _Int32SampleNumber = iETDataManage.CDataOperate.SampleLen;

            _TimeExpend = _FSampleInterval * _Int32SampleNumber;

            _Int32Start = 0;
            _Int32nEnd = _Int32SampleNumber - 1;

            _I32Index = 0;
            DFMouseMoveX = 0;

            if (EDoubleWaveType == DoubleWaveType.Total)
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
            // Overrides the result just computed, so exported images never show the red tag.
            BisSelect = false; //来回点击过来几次就闪一次，所以默认不选中

            if (iETDataManage.CDataOperate.datas.Count > 0 && CurIndex - 1 < iETDataManage.CDataOperate.datas.Count)
            {
                for (int j = 0; j < iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet.Count; j++)
                {
                    float[] FYData = new float[_Int32SampleNumber];
                    for (int i = 0; i < _Int32SampleNumber; i++)
                    {
                        FYData[i] = iETDataManage.CDataOperate.datas[CurIndex - 1].DataRet[j][i];
                    }
                    FAYData.Add(FYData);
                }
                _I32IndexOne = iETDataManage.CDataOperate.datas[CurIndex - 1].CDoubleData.Index1;
                _I32IndexTwo = iETDataManage.CDataOperate.datas[CurIndex - 1].CDoubleData.Index2;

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
        /// Turns the visible time span into the last drawn index, clamped to the record length.
        /// Example: TimeExpend 1024 at 1 us per sample with 2048 samples gives end index 1023, so
        /// the first half is spread across the full width; a span of 0 gives end −1 and no
        /// segments.
        /// </summary>
        private void CalDrawWaveRange()
        {
            int nend = (int)(_TimeExpend / _FSampleInterval);
            if (nend < 0)
                nend = 0;
            if (nend > _Int32SampleNumber)
                nend = _Int32SampleNumber;

            _Int32Start = 0;
            _Int32nEnd = nend - 1;
        }

        /// <summary>
        /// Applies each channel's stored shifts in place. A vertical offset of base × percent / 100
        /// is first added to every sample. Then a horizontal shift by the given number of samples
        /// moves the data, and the vacated end is filled with the edge sample.
        /// </summary>
        private void CalDrawWaveData()
        {
            for (int j = 0; j < FAYData.Count; j++)
            {
                // Example: base 10 and move 20 add 2.0 to every sample of that channel.
                float TemMove = (float)((_UpDownMoveBaseValue[j] * _UpDownMove[j]) / 100.0);
                for (int i = 0; i < _Int32SampleNumber; i++)
                {
                    FAYData[j][i] += TemMove;
                }
                if (_LeftOrRightMovePoint[j] > 0)
                {
                    // Right shift runs from the end backwards, so each source sample is read
                    // before it is overwritten. Example with shift 3: new[5] = old[2], new[4] =
                    // old[1], and indices 0 to 3 take the first sample.
                    for (int i = _Int32SampleNumber - 1; i >= 0; i--)
                    {
                        if ((i) > _LeftOrRightMovePoint[j])//右移
                        {
                            FAYData[j][i] = FAYData[j][i - _LeftOrRightMovePoint[j]];
                        }
                        else
                        {
                            FAYData[j][i] = FAYData[j][0];
                        }
                    }
                }
                else//左移
                {
                    // Left shift runs forwards; a zero shift also lands here and copies each
                    // sample onto itself. Example with 10 samples and shift −3: new[0..6] =
                    // old[3..9], and new[7..9] take the last sample.
                    int Tem = 0 - _LeftOrRightMovePoint[j];
                    for (int i = 0; i < _Int32SampleNumber; i++)
                    {
                        if ((_Int32SampleNumber - i) > Tem)
                        {
                            FAYData[j][i] = FAYData[j][i + Tem];
                        }
                        else
                        {
                            FAYData[j][i] = FAYData[j][_Int32SampleNumber - 1];
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 计算比例系数
        /// </summary>
        private void CalculateRatio(System.Drawing.Rectangle RectAxis)
        {
            // Picks the top-of-scale amplitude, then derives pixel ratios from the given plot
            // rectangle and refreshes the time unit. With data it reads FAYData[0] and FAYData[1],
            // so two channels must be loaded.
            if (CheckParaOK())
            {
                _FMaxA1 = myAlgorithm.GetAbsMaxValue(FAYData[0], _Int32SampleNumber);
                _FMaxA2 = myAlgorithm.GetAbsMaxValue(FAYData[1], _Int32SampleNumber);
                // Total panels scale to the larger of the two peaks so both traces fit.
                if (EDoubleWaveType == DoubleWaveType.Total)
                {
                    if (_FMaxA1 < _FMaxA2)
                        _FmaxY = _FMaxA2;
                    else
                        _FmaxY = _FMaxA1;
                }
                else
                {
                    // Analyse panels scale to their own channel's peak, or to the zoom limit if it
                    // is positive and not larger. Example: peak 8 and _A1Expend 2 give a ±2 scale,
                    // and values beyond it are clamped to the plot edges in DrawWave.
                    if (I32CurrentChn == 1)
                    {
                        _FmaxY = _FMaxA1;
                        if (_A1Expend > 0 && _A1Expend <= _FmaxY)
                            _FmaxY = _A1Expend;
                    }
                    else
                    {
                        _FmaxY = _FMaxA2;
                        if (_A2Expend > 0 && _A2Expend <= _FmaxY)
                            _FmaxY = _A2Expend;
                    }
                }

                // A result of float.MaxValue is treated as no amplitude.
                if (_FmaxY == float.MaxValue)
                    _FmaxY = 0;
            }
            else
                _FmaxY = 0.000000001f;

            //Y轴
            if (_FmaxY <= 0.000000001)
            {
                // No usable amplitude: a nominal ±20 axis is kept for the labels, and the Y ratio
                // is set to 0, which makes DrawWave skip all traces.
                _FmaxY = 20.0f;
                _LFpixelRatioY = 0;
            }
            else
            {
                // Half the plot height spans 0 to _FmaxY. Example: height 400 and max 5 give 40 px
                // per unit.
                _LFpixelRatioY = (double)RectAxis.Height / _FmaxY / 2;
                _FDHeight = (RectAxis.Height / 2 - RectAxis.Height / 2);
            }

            //X轴
            if (_Int32SampleNumber != 0 && _FSampleInterval > 0.000000001)
                _FmaxX = (_Int32nEnd - _Int32Start + 1) * _FSampleInterval;
            else
                _FmaxX = 40.0f;

            // X ratio spreads the visible samples over the full width. Example: 642 px over 2048
            // samples gives about 0.3135 px per sample; with end index 1023 it is about 0.627.
            if (_Int32SampleNumber != 0)
                _LFpixelRatioX = (double)RectAxis.Width * 1.0 / (_Int32nEnd - _Int32Start + 1);
            else
                _LFpixelRatioX = 1;

            // ComputeUnit only sets Unit and the divisor; _FmaxX stays in the interval's unit
            // until DrawCoordinateAxis divides it.
            ComputeUnit();
        }

        /// <summary>
        /// 检查绘制参数合法性
        /// </summary>
        private bool CheckParaOK()
        {
            // Drawing and hit-testing need at least one loaded channel, a positive sample count
            // and an interval of at least 1e-7.
            if (FAYData == null || _Int32SampleNumber < 1 || _FSampleInterval < 0.0000001 || FAYData.Count == 0)
                return false;
            return true;
        }
        #endregion
        /// <summary>
        /// 生成波形位图
        /// </summary>
        public bool ExportDoubleWave(ref System.Windows.Media.Imaging.WriteableBitmap _ExportBitmap, IETDataManage iETDataManage, double width, double height)
        {
            // Export renders at twice the requested size and overwrites the fields the on-screen
            // view draws from: size, samples, scales and index.
            _FactualHeight = height * 2;
            _FactualWidth = width * 2;

            // Data is loaded before the size check, so it is replaced even when the export then
            // returns false.
            SetValue(iETDataManage);

            // Needs at least 4 px of width and 2 px of height after doubling; smaller sizes return
            // false.
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
            {
                return false;
            }
            // The ref parameter is overwritten with a new bitmap; if the helper returns null, the
            // method returns false.
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);
            if (_ExportBitmap == null)
            {
                return false;
            }

            int Width = (int)_FactualWidth;
            int Height = (int)_FactualHeight;
            using System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
            using System.Drawing.SolidBrush SolidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            _ExportBitmap.Lock();
            // GDI+ draws straight into the locked WPF back buffer. The Bitmap wrapper treats that
            // memory as 24-bit RGB with the WPF stride, so the created bitmap's pixel format must
            // use three bytes per pixel.
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width, Height, _ExportBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _ExportBitmap.BackBuffer))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    using System.Drawing.Pen backBufferPen = new System.Drawing.Pen(System.Drawing.Color.Black);
                    backBufferPen.Width = 0.5f;


                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(1, 1, Width - 3, Height - 3);
                    // Frame inset 130 px from the left, 25 from the right, 5 from the top and 35
                    // from the bottom, less a 3-pixel border; its top 25 pixels form the message
                    // strip and the rest is the plot.
                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, Width - 3 - _Int32RightMargin - _Int32LeftMargin, Height - 3 - _Int32UpMargin - _Int32BottomMargin);
                    System.Drawing.Rectangle RectAxisTwo = new System.Drawing.Rectangle();
                    System.Drawing.Rectangle RectDisplayMsg = new System.Drawing.Rectangle();

                    RectAxisTwo.X = RectAxis.X;
                    RectAxisTwo.Y = RectAxis.Y + _Int32UpMessageHeight;
                    RectAxisTwo.Width = RectAxis.Width;
                    RectAxisTwo.Height = RectAxis.Height - _Int32UpMessageHeight;

                    m_Rectangle = RectAxis;

                    RectDisplayMsg.X = RectAxis.X;
                    RectDisplayMsg.Y = RectAxis.Y;
                    RectDisplayMsg.Width = RectAxis.Width;
                    RectDisplayMsg.Height = _Int32UpMessageHeight;

                    // Unlike the on-screen pass, export draws no border, no alternating background
                    // and no mouse cursor line.
                    DrawWaveTag(g, backBufferPen);

                    // CalculateRatio must run before the axis and trace drawing, since both read
                    // the ratios and _FmaxY it sets.
                    CalculateRatio(RectAxisTwo);
                    DrawCoordinateAxis(g, backBufferPen, RectAxisTwo);
                    DrawWave(g, backBufferPen, RectAxisTwo);

                    // Export always draws the dotted index marker, for either panel type. It also
                    // moves _I32Index to that marker, so the message strip reports the marker's
                    // time and values instead of the mouse position.
                    int i32IndexLine = _I32IndexOne;
                    if (I32CurrentChn == 2)
                        i32IndexLine = _I32IndexTwo;
                    _I32Index = i32IndexLine;

                    // Marker X is index × pixels per sample; for example index 512 at 0.3135 lands
                    // about 160 px right of the plot's left edge.
                    float indexLineX = (float)(i32IndexLine * _LFpixelRatioX);
                    using System.Drawing.Pen pen1 = new System.Drawing.Pen(System.Drawing.Color.Black);
                    pen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    pen1.Width = 1.4f;
                    g.DrawLine(pen1, new System.Drawing.PointF(RectAxisTwo.Left + indexLineX, RectAxisTwo.Y), new System.Drawing.PointF(RectAxisTwo.Left + indexLineX, RectAxisTwo.Y + RectAxisTwo.Height));


                    DrawDisplayMsg(g, backBufferPen, RectDisplayMsg);
                    g.Flush();
                    g.Dispose();
                }
            }

            // Marking the whole bitmap dirty before Unlock makes WPF pick up the GDI+ changes.
            _ExportBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, Width, Height));
            _ExportBitmap.Unlock();
            return true;
        }

        /// <summary>
        /// Rebuilds the on-screen bitmap from the current fields. With width under 4 or height
        /// under 2 it returns early and keeps the previous bitmap.
        /// </summary>
        private void DrawWave()
        {
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
            {
                return;
            }
            _waveBitmap = null;
            _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);
            if (_waveBitmap == null)
            {
                return;
            }

            int Width = (int)_FactualWidth;
            int Height = (int)_FactualHeight;
            using System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
            using System.Drawing.SolidBrush SolidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            _waveBitmap.Lock();
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width, Height, _waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _waveBitmap.BackBuffer))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    using System.Drawing.Pen backBufferPen = new System.Drawing.Pen(System.Drawing.Color.Black);

                    backBufferPen.Width = 0.5f;
                    
                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(1, 1, Width - 3, Height - 3);
                    // Border on the top, left and bottom sides of the inset frame.
                    g.DrawLine(backBufferPen, new System.Drawing.PointF(rect.X, rect.Y), new System.Drawing.PointF(rect.X + rect.Width, rect.Y));
                    g.DrawLine(backBufferPen, new System.Drawing.PointF(rect.X, rect.Y), new System.Drawing.PointF(rect.X, rect.Y + rect.Height));
                    g.DrawLine(backBufferPen, new System.Drawing.PointF(rect.X, rect.Y + rect.Height), new System.Drawing.PointF(rect.X + rect.Width, rect.Y + rect.Height));
                    // Frame inset by the four margins; RectAxisTwo and RectDisplayMsg below split
                    // it into plot and message strip, as in export.
                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, Width - 3 - _Int32RightMargin - _Int32LeftMargin, Height - 3 - _Int32UpMargin - _Int32BottomMargin);
                    m_Rectangle = RectAxis;
                    System.Drawing.Rectangle RectAxisTwo = new System.Drawing.Rectangle();
                    System.Drawing.Rectangle RectDisplayMsg = new System.Drawing.Rectangle();

                    RectAxisTwo.X = RectAxis.X;
                    RectAxisTwo.Y = RectAxis.Y + _Int32UpMessageHeight;
                    RectAxisTwo.Width = RectAxis.Width;
                    RectAxisTwo.Height = RectAxis.Height - _Int32UpMessageHeight;

                    RectDisplayMsg.X = RectAxis.X;
                    RectDisplayMsg.Y = RectAxis.Y;
                    RectDisplayMsg.Width = RectAxis.Width;
                    RectDisplayMsg.Height = _Int32UpMessageHeight;

                    // Even record numbers get a light grey background, so neighbouring panels
                    // alternate.
                    if ((CurIndex % 2) == 0) //奇偶行区分背景颜色
                    {
                        using System.Drawing.SolidBrush SolidBrushTemp = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(222, 222, 222));
                        g.FillRectangle(SolidBrushTemp, rect);
                    }

                    // Order matters: tag, then scales, axes, traces and fills, then strip text,
                    // then the cursor and marker lines on top.
                    DrawWaveTag(g, backBufferPen);

                    CalculateRatio(RectAxisTwo);
                    DrawCoordinateAxis(g, backBufferPen, RectAxisTwo);
                    DrawWave(g, backBufferPen, RectAxisTwo);

                    DrawDisplayMsg(g, backBufferPen, RectDisplayMsg);

                    // Only DFMouseMoveX is really tested; the Y passed is one pixel inside the
                    // plot, so the check reduces to whether the cursor X lies within the plot's
                    // horizontal range.
                    if (CheckParaOK() && RectAxisTwo.Contains((int)DFMouseMoveX, RectAxisTwo.Y + 1))
                    {
                        g.DrawLine(backBufferPen, new System.Drawing.PointF((float)DFMouseMoveX, RectAxisTwo.Y), new System.Drawing.PointF((float)DFMouseMoveX, RectAxisTwo.Y + RectAxisTwo.Height));

                    }

                    // Analyse panels also show their channel's dotted index marker; unlike the
                    // cursor, its X is computed from the sample index and the current ratio.
                    if (CheckParaOK() && EDoubleWaveType == DoubleWaveType.Analyse)
                    {
                        int i32IndexLine = _I32IndexOne;
                        if (I32CurrentChn == 2)
                            i32IndexLine = _I32IndexTwo;
                        float indexLineX= (float)(i32IndexLine * _LFpixelRatioX);
                        using System.Drawing.Pen pen1 = new System.Drawing.Pen(System.Drawing.Color.Black);
                        pen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        pen1.Width = 1.4f;
                        g.DrawLine(pen1, new System.Drawing.PointF(RectAxisTwo.Left+ indexLineX, RectAxisTwo.Y), new System.Drawing.PointF(RectAxisTwo.Left + indexLineX, RectAxisTwo.Y + RectAxisTwo.Height));
                    }

                    g.Flush();

                    g.Dispose();
                }
            }

            // Marking the whole bitmap dirty before Unlock makes WPF pick up the GDI+ changes.
            _waveBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, Width, Height));
            _waveBitmap.Unlock();
        }

        /// <summary>
        /// 画坐标轴 
        /// </summary>
        private void DrawCoordinateAxis(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle RectAxis)
        {
            //画矩形框
            backBufferGraphics.DrawRectangle(pen, RectAxis);
            using System.Drawing.Pen pen1 = new System.Drawing.Pen(App.GIETSystemSet.MidLineColor);
            // Midline at half height, which is the zero-amplitude level in DrawWave's mapping;
            // style 0 is solid, any other value dashed.
            if (App.GIETSystemSet.MidLineType == 0)
            {
                pen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            }
            else
            {
                pen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                pen1.DashOffset = 8;
            }
            backBufferGraphics.DrawLine(pen1, new System.Drawing.PointF(RectAxis.X, RectAxis.Y + RectAxis.Height / 2), new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height / 2));
            //画坐标轴
            float YStep = (float)((RectAxis.Height - _Int32AxisArrowLength) / 6.0);

            using System.Drawing.StringFormat stringFormatRight = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap)
            {
                LineAlignment = System.Drawing.StringAlignment.Center,// 垂直对齐
                Alignment = System.Drawing.StringAlignment.Far//水平对齐
            };

            // Seven Y labels split the range in thirds from +max to −max. Example: max 5 gives
            // +5.00, +3.33, +1.67, 0, −1.67, −3.33, −5.00. Max 2000 switches to E2, giving
            // +2.00E+003 and so on.
            float yMax = _FmaxY;
            string format = string.Empty;
            for (int j = 0; j < 7; j++)
            {
                // No tick at j 0 and 6, which fall on the frame's top and bottom edges.
                switch (j)
                {
                    case 0:
                        break;
                    case 6:
                        break;
                    default:
                        backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, YStep * j + RectAxis.Y + _Int32AxisArrowLength), new System.Drawing.PointF(RectAxis.X - _Int32AxisScaleLength, YStep * j + RectAxis.Y + _Int32AxisArrowLength));
                        break;
                }

                if (System.Math.Abs(yMax) > 1000 || System.Math.Abs(yMax) < 0.1)
                {
                    format = "E2";
                }
                else
                {
                    format = "F2";
                }
                // No labels are drawn when the scale is not positive.
                if (yMax > 0.000000001)
                {
                    string strTemp;
                    // Each label box is 81 px wide and ends at the tick, right-aligned and
                    // vertically centred on it; the top label is pinned to the plot top so it is
                    // not cut off above.
                    System.Drawing.RectangleF RectAxisStringTemp = new System.Drawing.RectangleF(RectAxis.X - _Int32AxisScaleLength - 81, YStep * j + RectAxis.Y + _Int32AxisArrowLength - 10, 81, 20);
                    switch (j)
                    {
                        case 0:
                            RectAxisStringTemp = new System.Drawing.RectangleF(RectAxis.X - _Int32AxisScaleLength - 81, RectAxis.Y, 81, 20);
                            strTemp = yMax.ToString(format);
                            break;
                        case 1:
                            strTemp = ((float)(yMax * 2 / 3.0)).ToString(format);
                            break;
                        case 2:
                            strTemp = ((float)(yMax / 3.0)).ToString(format);
                            break;
                        case 3:
                            strTemp = 0.ToString();
                            break;
                        case 4:
                            strTemp = ((float)(yMax / -3.0)).ToString(format);
                            break;
                        case 5:
                            strTemp = ((float)(yMax * 2 / -3.0)).ToString(format);
                            break;
                        case 6:
                            strTemp = ((float)(yMax / -1.0)).ToString(format);
                            break;
                        default:
                            strTemp = string.Empty;
                            break;
                    }
                    string strtemp = string.Empty;
                    // Plus sign only on the three labels above zero; negative labels already carry
                    // their minus.
                    if (j >= 0 && j <= 2)
                    {
                        strtemp = "+" + strTemp;
                    }
                    else
                    {
                        strtemp = strTemp;
                    }
                    float FontSize1 = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strtemp,
                   new System.Drawing.Rectangle((int)RectAxisStringTemp.X, (int)RectAxisStringTemp.Y, (int)RectAxisStringTemp.Width, (int)RectAxisStringTemp.Height));
                    using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", FontSize1);
                    backBufferGraphics.DrawString(strtemp, font, System.Drawing.Brushes.Black, RectAxisStringTemp, stringFormatRight);

                }
            }

            // The amplitude unit is drawn in the left margin, between X 40 and the plot's left
            // edge.
            string Y_Name = "m/s²";
            float FontSize;
            System.Drawing.RectangleF RectAxisString = new System.Drawing.RectangleF(40.0f, RectAxis.Height / 2 +20, _Int32LeftMargin-40, 22);
            using System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap)
            {
                LineAlignment = System.Drawing.StringAlignment.Center,
                Alignment = System.Drawing.StringAlignment.Near
            };
            FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", Y_Name,
            new System.Drawing.Rectangle((int)RectAxisString.X, (int)RectAxisString.Y, (int)RectAxisString.Width, (int)RectAxisString.Height));
            using System.Drawing.Font valueUnitFont = new System.Drawing.Font("微软雅黑", FontSize);
            backBufferGraphics.DrawString(Y_Name, valueUnitFont, System.Drawing.Brushes.Black, RectAxisString, stringFormat);


            using System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap)
            {
                LineAlignment = System.Drawing.StringAlignment.Center,// 垂直对齐
                Alignment = System.Drawing.StringAlignment.Near//水平对齐,朝左
            };
            float FontSize2 = 9;
            // _FmaxX is divided in place, so this relies on CalculateRatio having just reset it in
            // the interval's unit. A second division without that reset would shrink the axis
            // again. Example: 2048 us becomes 2.048 with Unit ms.
            ComputeUnit();
            _FmaxX = _FmaxX / m_ndividedby;//进行单位修正

            //X轴
            float xStart = (float)(_Int32Start * _LFpixelRatioX);
            // Searches a power-of-two tick step giving 5 to 10 major ticks. Example: span 2.048
            // gives 2 ticks at step 1, then 4 at 0.5, then 8 at 0.25, which stops. A span of 0 or
            // less skips the search and keeps step 1.
            float xStep = 1;
            int XNum = 1;
            if (_FmaxX > 0)     //时长为0时步长无法收敛，不再搜索
            {
                XNum = (int)(_FmaxX / xStep);
                while (XNum > 10 || XNum < 5)
                {
                    if (XNum > 10)
                    {

                        xStep = xStep * 2;
                        XNum = (int)(_FmaxX / xStep);
                    }
                    if (XNum < 5)
                    {
                        xStep = xStep / 2;
                        XNum = (int)(_FmaxX / xStep);
                    }
                }
            }


            // Pixels between major ticks: step / span × width. Example: 0.25 / 2.048 × 642 ≈ 78.4
            // px. A non-positive spacing, as from a negative plot width, ends axis drawing here.
            float Scalex = (float)((xStep / _FmaxX) * RectAxis.Width);
            if (Scalex <= 0)    //坐标区过窄，刻度间距不为正，不再绘制X轴刻度
            {
                return;
            }
            // Zero tick and label at xStart, which is 0 while _Int32Start stays 0 as the load
            // methods set it.
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF((float)(RectAxis.X + xStart), (float)(RectAxis.Y + RectAxis.Height)), new System.Drawing.PointF((float)(RectAxis.X + xStart), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength)));
            System.Drawing.RectangleF xaxisStringTemp = new System.Drawing.RectangleF((float)(RectAxis.X + xStart - 32), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2), 40, 18);
            FontSize2 = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", "0",
           new System.Drawing.Rectangle((int)xaxisStringTemp.X, (int)xaxisStringTemp.Y, (int)xaxisStringTemp.Width, (int)xaxisStringTemp.Height));
            using System.Drawing.Font zeroFont = new System.Drawing.Font("微软雅黑", FontSize2);
            backBufferGraphics.DrawString("0", zeroFont, System.Drawing.Brushes.Black, xaxisStringTemp, stringFormatRight);

            // Walks left from the zero tick labelling negative times. With xStart at 0 the first
            // position is already negative, so nothing is drawn.
            float IFront = xStart - Scalex;
            int i_1;
            for (i_1 = 1; IFront > 0f; ++i_1)
            {
                backBufferGraphics.DrawLine(pen, new System.Drawing.PointF((float)(RectAxis.X + IFront), (float)(RectAxis.Y + RectAxis.Height)), new System.Drawing.PointF((float)(RectAxis.X + IFront), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength)));
                System.Drawing.RectangleF xaxisStringTemp1 = new System.Drawing.RectangleF((float)(RectAxis.X + IFront - 20), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2), 40, 18);
                string i_1Str = (0.0f - (xStep * i_1)).ToString("f2");
                FontSize2 = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", i_1Str,
               new System.Drawing.Rectangle((int)xaxisStringTemp1.X, (int)xaxisStringTemp1.Y, (int)xaxisStringTemp1.Width, (int)xaxisStringTemp1.Height));

                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", FontSize2);
                backBufferGraphics.DrawString(i_1Str, font, System.Drawing.Brushes.Black, xaxisStringTemp1, stringFormatRight); //X左侧文字
               
                // Five minor ticks per interval, drawn rightward from the major; i = 0 redraws the
                // major position with a shorter stroke.
                for (int i = 0; i < 5; i++)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF((float)(RectAxis.X + IFront + (Scalex / 5) * i), (float)(RectAxis.Y + RectAxis.Height)), new System.Drawing.PointF((float)(RectAxis.X + IFront + (Scalex / 5) * i), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2)));
                }
                IFront -= Scalex;
            }
            // Steps back to the last major tick drawn on the left, or to xStart when none was
            // drawn.
            IFront += Scalex;
            // Remaining minor ticks between that leftmost major and the plot's left edge.
            if (IFront > (Scalex / 5))//多画的X小的刻度
            {
                float TemForX2 = IFront - (Scalex / 5);
                while (TemForX2 > 0)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF((float)(RectAxis.X + TemForX2), (float)(RectAxis.Y + RectAxis.Height)), new System.Drawing.PointF((float)(RectAxis.X + TemForX2), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2)));
                    TemForX2 -= (Scalex / 5);
                }

            }

            // Walks right from zero, drawing labelled major ticks at multiples of xStep up to the
            // plot width; a small tolerance keeps a tick that sits exactly on the right edge.
            // Example: step 0.25 and 78.4 px spacing give labels 0.25 to 2.00 at 78.4 through
            // 627.2 px.
            IFront = xStart + Scalex;
            i_1 = 1;
            while (IFront < RectAxis.Width || (System.Math.Abs(IFront - RectAxis.Width)) < 0.000001)
            {
                backBufferGraphics.DrawLine(pen, new System.Drawing.PointF((float)(RectAxis.X + IFront), (float)(RectAxis.Y + RectAxis.Height)), new System.Drawing.PointF((float)(RectAxis.X + IFront), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength)));
                System.Drawing.RectangleF xaxisStringTemp1 = new System.Drawing.RectangleF((float)(RectAxis.X + IFront - 20), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2), 40, 18);
                // The last label is nudged 10 px left so it stays closer to the plot.
                if ((IFront + Scalex) > RectAxis.Width)
                    xaxisStringTemp1.X = xaxisStringTemp1.X - 10;
                string i_1Str = (xStep * i_1).ToString("f2");
                FontSize2 = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", i_1Str,
              new System.Drawing.Rectangle((int)xaxisStringTemp1.X, (int)xaxisStringTemp1.Y, (int)xaxisStringTemp1.Width, (int)xaxisStringTemp1.Height));
                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", FontSize2);
                backBufferGraphics.DrawString(i_1Str, font, System.Drawing.Brushes.Black, xaxisStringTemp1, stringFormatRight);//X右侧文字
                // Minor ticks are drawn leftward from each major, filling the interval just
                // passed.
                for (int i = 0; i < 5; i++)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF((float)(RectAxis.X + IFront - (Scalex / 5) * i), (float)(RectAxis.Y + RectAxis.Height)), new System.Drawing.PointF((float)(RectAxis.X + IFront - (Scalex / 5) * i), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2)));
                }


                ++i_1;
                IFront += Scalex;

            }

            // Steps back to the last major tick drawn; unless it sits on the edge, minor ticks
            // continue from there to the right edge. Example: from 627.2 with 15.68 px steps the
            // next is 642.88, beyond 642, so none is added.
            IFront = IFront - Scalex;
            if (!(System.Math.Abs(IFront - RectAxis.Width) < 0.000001))
            {
                float TemForX2 = IFront + (Scalex / 5);
                while (TemForX2 < RectAxis.Width || (System.Math.Abs(TemForX2 - RectAxis.Width)) < 0.000001)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF((float)(RectAxis.X + TemForX2), (float)(RectAxis.Y + RectAxis.Height)), new System.Drawing.PointF((float)(RectAxis.X + TemForX2), (float)(RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2)));
                    TemForX2 += (Scalex / 5);
                }
            }

            // The time unit from ComputeUnit is written just right of the plot's bottom-right
            // corner.
            System.Drawing.RectangleF RectAxisStringMsg = new System.Drawing.RectangleF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height - 5, 30, 20);
            FontSize2 = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", Unit,
             new System.Drawing.Rectangle((int)RectAxisStringMsg.X, (int)RectAxisStringMsg.Y, (int)RectAxisStringMsg.Width, (int)RectAxisStringMsg.Height));
            using System.Drawing.Font timeUnitFont = new System.Drawing.Font("微软雅黑", FontSize2);
            backBufferGraphics.DrawString(Unit, timeUnitFont, System.Drawing.Brushes.Black, RectAxisStringMsg, stringFormat1);

        }

        private void ComputeUnit()
        {
            // Chooses us, ms or s from the full record length rather than the visible span,
            // dividing by 1000 per step. Example: 2048 samples at 1 us is 2048, giving ms and
            // divisor 1000. 5,000,000 us gives s and divisor 1,000,000. Lengths of a thousand
            // seconds or more stay in s.
            float TotalTimeLen = _Int32SampleNumber * _FSampleInterval;
            Unit = "us";
            m_ndividedby = 1;                                               //时间缩小的倍数
            while (TotalTimeLen >= 1000)
            {
                TotalTimeLen = TotalTimeLen / 1000.0f;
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
                    break;
            }
        }


        private void DrawWaveTag(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen)
        {
            // Tag box in the top-left corner, the same rectangle the left-button handler tests for
            // double clicks.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(3, 3, 27, 20);

            if (EDoubleWaveType == DoubleWaveType.Total)
            {
                // Selected Total panels get a red fill under the outline.
                if (BisSelect)
                    backBufferGraphics.FillRectangle(System.Drawing.Brushes.Red, rect);
                backBufferGraphics.DrawRectangle(pen, rect);
                string strWave = string.Empty;
                // Example: CurIndex 2 with total 5 shows 2/5; a total of 0 shows 2/3.
                if (I32WaveTotalNumber == 0)
                    strWave = CurIndex.ToString() + "/3";
                else
                    strWave = CurIndex.ToString() + "/" + I32WaveTotalNumber.ToString();
                using System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.DirectionRightToLeft)
                {
                    LineAlignment = System.Drawing.StringAlignment.Center,// 垂直对齐
                    Alignment = System.Drawing.StringAlignment.Center//水平对齐
                };
                float FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "黑体", strWave, rect);

                using System.Drawing.Font font = new System.Drawing.Font("黑体", FontSize);
                backBufferGraphics.DrawString(strWave, font, System.Drawing.Brushes.Black, rect, stringFormat1);
            }
            else
            {
                // Analyse tags are twice as wide to fit text such as 2-CH1, and turn red only when
                // shown in the main window.
                rect.Width = 54;
                if (BisSelect && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    backBufferGraphics.FillRectangle(System.Drawing.Brushes.Red, rect);
                backBufferGraphics.DrawRectangle(pen, rect);
                string strWave = string.Empty;
                strWave = CurIndex.ToString() + "-CH" + I32CurrentChn.ToString();
                using System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.DisplayFormatControl)
                {
                    LineAlignment = System.Drawing.StringAlignment.Center,// 垂直对齐
                    Alignment = System.Drawing.StringAlignment.Center//水平对齐
                };
                float FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "黑体", strWave, rect);
                using System.Drawing.Font font = new System.Drawing.Font("黑体", FontSize);
                backBufferGraphics.DrawString(strWave, font, System.Drawing.Brushes.Black, rect, stringFormat1);
            }
        }

        private void DrawDisplayMsg(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle rectDisplayMsg)
        {

            using System.Drawing.StringFormat stringFormatRight = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap)
            {
                LineAlignment = System.Drawing.StringAlignment.Far,// 底部，文字底部处于矩形低部偏上一点
                Alignment = System.Drawing.StringAlignment.Near
            };

            // Total mode splits the strip into five equal columns: time, both channel values at
            // _I32Index, and both channel peaks.
            if (EDoubleWaveType == DoubleWaveType.Total)
            {
                System.Drawing.Rectangle rect1 = new System.Drawing.Rectangle();
                rect1.X = rectDisplayMsg.X;
                rect1.Y = rectDisplayMsg.Y;
                rect1.Width = rectDisplayMsg.Width / 5;
                rect1.Height = rectDisplayMsg.Height;

                float FontSize = 0;
                // Time is index × interval and is always labelled us, whatever the axis unit.
                // Example: index 1020 at 1 us gives t:1020.00us.
                string strTemp = "t:" + (_I32Index * _FSampleInterval).ToString("f2") + "us";
                FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                using System.Drawing.Font fontT = new System.Drawing.Font("微软雅黑", FontSize);
                backBufferGraphics.DrawString(strTemp, fontT, System.Drawing.Brushes.Black, rect1, stringFormatRight);

                rect1.X = rectDisplayMsg.X + rectDisplayMsg.Width / 5;
                // The value lookups check the channel count, so a panel without data shows 0.00.
                if (FAYData.Count > 0)
                    strTemp = "A₁:" + FAYData[0][_I32Index].ToString("f2");
                else
                    strTemp = "A₁:" + 0.ToString("f2");
                FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                using System.Drawing.Font fontA1 = new System.Drawing.Font("微软雅黑", FontSize);
                backBufferGraphics.DrawString(strTemp, fontA1, System.Drawing.Brushes.Black, rect1, stringFormatRight);

                rect1.X = rectDisplayMsg.X + rectDisplayMsg.Width / 5 * 2;
                if (FAYData.Count > 1)
                    strTemp = "A₂:" + FAYData[1][_I32Index].ToString("f2");
                else
                    strTemp = "A₂:" + 0.ToString("f2");
                FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                using System.Drawing.Font fontA2 = new System.Drawing.Font("微软雅黑", FontSize);
                backBufferGraphics.DrawString(strTemp, fontA2, System.Drawing.Brushes.Black, rect1, stringFormatRight);

                rect1.X = rectDisplayMsg.X + rectDisplayMsg.Width / 5 * 3;
                strTemp = "Max₁:" + _FMaxA1.ToString("f2");
                FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                using System.Drawing.Font fontMax1 = new System.Drawing.Font("微软雅黑", FontSize);
                backBufferGraphics.DrawString(strTemp, fontMax1, System.Drawing.Brushes.Black, rect1, stringFormatRight);

                rect1.X = rectDisplayMsg.X + rectDisplayMsg.Width / 5 * 4;
                strTemp = "Max₂:" + _FMaxA2.ToString("f2");
                FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                using System.Drawing.Font fontMax2 = new System.Drawing.Font("微软雅黑", FontSize);
                backBufferGraphics.DrawString(strTemp, fontMax2, System.Drawing.Brushes.Black, rect1, stringFormatRight);
            }
            else
            {
                // Analyse mode uses three columns: time, then the value and the peak of
                // I32CurrentChn only.
                System.Drawing.Rectangle rect1 = new System.Drawing.Rectangle();
                rect1.X = rectDisplayMsg.X;
                rect1.Y = rectDisplayMsg.Y;
                rect1.Width = rectDisplayMsg.Width / 3;
                rect1.Height = rectDisplayMsg.Height;

                float FontSize = 0;
                string strTemp = "t:" + (_I32Index * _FSampleInterval).ToString("f2") + "us";
                FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                using System.Drawing.Font fontT = new System.Drawing.Font("微软雅黑", FontSize);
                backBufferGraphics.DrawString(strTemp, fontT, System.Drawing.Brushes.Black, rect1, stringFormatRight);

                if (I32CurrentChn == 1)
                {
                    rect1.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3;
                    if (FAYData.Count > 0)
                        strTemp = "A₁:" + FAYData[0][_I32Index].ToString("f2");
                    else
                        strTemp = "A₁:" + 0.ToString("f2");
                    FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                    using System.Drawing.Font fontA = new System.Drawing.Font("微软雅黑", FontSize);
                    backBufferGraphics.DrawString(strTemp, fontA, System.Drawing.Brushes.Black, rect1, stringFormatRight);

                    rect1.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3 * 2;
                    strTemp = "Max₁:" + _FMaxA1.ToString("f2");
                    FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                    using System.Drawing.Font fontMax = new System.Drawing.Font("微软雅黑", FontSize);
                    backBufferGraphics.DrawString(strTemp, fontMax, System.Drawing.Brushes.Black, rect1, stringFormatRight);
                }
                if (I32CurrentChn == 2)
                {
                    rect1.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3;
                    if (FAYData.Count > 1)
                        strTemp = "A₂:" + FAYData[1][_I32Index].ToString("f2");
                    else
                        strTemp = "A₂:" + 0.ToString("f2");
                    FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                    using System.Drawing.Font fontA = new System.Drawing.Font("微软雅黑", FontSize);
                    backBufferGraphics.DrawString(strTemp, fontA, System.Drawing.Brushes.Black, rect1, stringFormatRight);

                    rect1.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3 * 2;
                    strTemp = "Max₂:" + _FMaxA2.ToString("f2");
                    FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strTemp, rect1);
                    using System.Drawing.Font fontMax = new System.Drawing.Font("微软雅黑", FontSize);
                    backBufferGraphics.DrawString(strTemp, fontMax, System.Drawing.Brushes.Black, rect1, stringFormatRight);
                }
            }
        }

        /// <summary>
        /// 调用GDI画图
        /// </summary>
        private void DrawWave(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle RectAxis)
        {
            #region 内存位图显示
            // Traces are drawn only with data and a positive Y ratio; CalculateRatio sets the
            // ratio to 0 when there is no usable amplitude.
            if (CheckParaOK() && _LFpixelRatioY > 0.000000001)
            {
                int step = 1;//步长

                // pointlist gathers the clamped start point of every segment, plus the final point
                // when a segment reaches the last sample, for the Analyse fill. In Total mode both
                // channels append to it, but no fill is drawn.
                List<PointF> pointlist = new List<PointF>();
                List<int> dynmaic_pointlist_up = new List<int>();
                List<int> dynmaic_pointlist_down = new List<int>();
                pointlist.Clear();
                dynmaic_pointlist_up.Clear();
                dynmaic_pointlist_down.Clear();
                if (EDoubleWaveType == DoubleWaveType.Total || (EDoubleWaveType == DoubleWaveType.Analyse && I32CurrentChn == 1))
                {

                    // Draws the segment from sample i − 1 to sample i for each i up to the last
                    // visible index.
                    for (int i = step; i <= _Int32nEnd; i += step)
                    {
                        int pre = i - step;
                        // Y = top + (max − value) × ratio, so max maps to the top, 0 to the
                        // midline and −max to the bottom. Example: height 400, max 5, ratio 40,
                        // value 2.5 lands 100 px below the top.
                        PointF tempPreview = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * (i - step)),
                            (float)(RectAxis.Y + (_FmaxY - FAYData[0][pre]) * _LFpixelRatioY));
                        PointF tempNow = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * i),
                            (float)(RectAxis.Y + (_FmaxY - FAYData[0][i]) * _LFpixelRatioY));

                        tempPreview.Y = tempPreview.Y + _FDHeight;
                        tempNow.Y = tempNow.Y + _FDHeight;

                        // Points beyond ±max, for example under a vertical zoom, are clamped to
                        // the plot edges.
                        if (tempPreview.Y < RectAxis.Top)
                        {
                            tempPreview.Y = RectAxis.Top;
                        }
                        if (tempPreview.Y > RectAxis.Bottom)
                        {
                            tempPreview.Y = RectAxis.Bottom;
                        }
                        if (tempNow.Y < RectAxis.Top)
                        {
                            tempNow.Y = RectAxis.Top;
                        }
                        if (tempNow.Y > RectAxis.Bottom)
                        {
                            tempNow.Y = RectAxis.Bottom;
                        }

                        pointlist.Add(tempPreview);
                        // The end point is kept only when the segment ends at the record's last
                        // sample, so a shortened visible range leaves its final point out of the
                        // fill outline.
                        if ((i + step) >= _Int32SampleNumber)
                        {
                            pointlist.Add(tempNow);
                        }

                        using System.Drawing.Pen pen20 = new System.Drawing.Pen(App.GIETSystemSet.WaveColorOne);
                        // Line type 0 draws a 1-pixel trace and any other value 2 pixels; the
                        // colour comes from the system settings.
                        if (App.GIETSystemSet.LineTypeOne == 0)
                            pen20.Width = 1;
                        else
                            pen20.Width = 2;
                        backBufferGraphics.DrawLine(pen20, tempPreview, tempNow);
                    }
                }
                if (EDoubleWaveType == DoubleWaveType.Total || (EDoubleWaveType == DoubleWaveType.Analyse && I32CurrentChn == 2))
                {
                    for (int i = step; i <= _Int32nEnd; i += step)
                    {
                        int pre = i - step;
                        PointF tempPreview = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * (i - step)),
                            (float)(RectAxis.Y + (_FmaxY - FAYData[1][pre]) * _LFpixelRatioY));
                        PointF tempNow = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * i),
                            (float)(RectAxis.Y + (_FmaxY - FAYData[1][i]) * _LFpixelRatioY));

                        tempPreview.Y = tempPreview.Y + _FDHeight;
                        tempNow.Y = tempNow.Y + _FDHeight;

                        if (tempPreview.Y < RectAxis.Top)
                        {
                            tempPreview.Y = RectAxis.Top;
                        }
                        if (tempPreview.Y > RectAxis.Bottom)
                        {
                            tempPreview.Y = RectAxis.Bottom;
                        }
                        if (tempNow.Y < RectAxis.Top)
                        {
                            tempNow.Y = RectAxis.Top;
                        }
                        if (tempNow.Y > RectAxis.Bottom)
                        {
                            tempNow.Y = RectAxis.Bottom;
                        }

                        pointlist.Add(tempPreview);
                        if ((i + step) >= _Int32SampleNumber)
                        {
                            pointlist.Add(tempNow);
                        }

                        using System.Drawing.Pen backBufferpen1 = new System.Drawing.Pen(App.GIETSystemSet.WaveColorTwo);
                        if (App.GIETSystemSet.LineTypeTwo == 0)
                            backBufferpen1.Width = 1;
                        else
                            backBufferpen1.Width = 2;
                        backBufferGraphics.DrawLine(backBufferpen1, tempPreview, tempNow);
                    }
                }

                #region 波形区域填充需求
                // Shading is drawn only for Analyse panels with a fill mode other than Nofill:
                // forward fill shades above the midline, back fill below it, two-way fill both.
                if ((EDoubleWaveType == DoubleWaveType.Analyse) && _EfillMode != FillMode.Nofill)
                {
                    // another marks the first index of an open run and out_another its last; −1
                    // means no run is open.
                    int another = -1, out_another = -1;
                    using System.Drawing.SolidBrush SolidBrush11 = new System.Drawing.SolidBrush(System.Drawing.Color.DeepSkyBlue);

                    if (_EfillMode == FillMode.Forwardfill || _EfillMode == FillMode.TwoWayfill)
                    {
                        //计算封闭图形
                        for (int i = 0; i < pointlist.Count; ++i)
                        {
                            // Smaller Y is higher on screen, so these points lie above the
                            // midline.
                            if (pointlist[i].Y < RectAxis.Y + RectAxis.Height / 2f)
                            {
                                if (another == -1)
                                    another = i;
                                // A run still open at the final point is closed there.
                                if (another != -1 && i == pointlist.Count - 1)
                                {
                                    out_another = i;
                                    dynmaic_pointlist_up.Add(another);
                                    dynmaic_pointlist_up.Add(out_another);
                                }
                            }
                            else if (another != -1)
                            {
                                // A run ending exactly on the midline includes that point;
                                // otherwise it ends at the previous point. Each run is stored as a
                                // start and end index pair.
                                if (Math.Abs(pointlist[i].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001)
                                    out_another = i;
                                else
                                    out_another = i - 1;
                                dynmaic_pointlist_up.Add(another);
                                dynmaic_pointlist_up.Add(out_another);
                                another = -1;
                                out_another = -1;
                            }
                        }
                        List<System.Drawing.PointF> fill_up = new List<System.Drawing.PointF>();
                        // Each run becomes one polygon: midline crossing, trace points, midline
                        // crossing.
                        for (int i = 0; i < dynmaic_pointlist_up.Count / 2; ++i)//波动
                        {
                            for (int j = dynmaic_pointlist_up[i * 2]; j <= dynmaic_pointlist_up[i * 2 + 1]; ++j)
                            {
                                System.Drawing.PointF tmp = new System.Drawing.PointF();
                                if (j == dynmaic_pointlist_up[i * 2])
                                {
                                    if (!(Math.Abs(pointlist[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001))
                                    {
                                        if (j != 0)
                                        {
                                            // The run's start moves to where the segment from the
                                            // previous point crosses the midline: x = xj − (yj −
                                            // mid) / k. Example: previous (100, 220), current
                                            // (110, 180), midline 200 give k = −4 and x = 110 −
                                            // (−20 / −4) = 105.
                                            float k = (pointlist[j].Y - pointlist[j - 1].Y) / (pointlist[j].X - pointlist[j - 1].X);
                                            float x = pointlist[j].X - (pointlist[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / k;
                                            fill_up.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                        else
                                        {
                                            // A run starting at the first point has no previous
                                            // segment, so the point is dropped straight onto the
                                            // midline.
                                            fill_up.Add(new PointF(pointlist[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                    }
                                    else
                                    {
                                        tmp.X = pointlist[j].X;
                                        tmp.Y = pointlist[j].Y;
                                        fill_up.Add(tmp);
                                    }

                                }
                                else if (j == dynmaic_pointlist_up[i * 2 + 1])
                                {
                                    // A run ending at the final point drops vertically to the
                                    // midline to close the shape.
                                    if (j == pointlist.Count - 1)
                                    {
                                        fill_up.Add(new PointF(pointlist[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else if (!(Math.Abs(pointlist[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001))
                                    {
                                        // Otherwise the end is the midline crossing of the segment
                                        // to the next point, found with the same slope formula.
                                        float k = (pointlist[j].Y - pointlist[j + 1].Y) / (pointlist[j].X - pointlist[j + 1].X);
                                        float x = pointlist[j].X - (pointlist[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / k;
                                        fill_up.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else
                                    {
                                        tmp.X = pointlist[j].X;
                                        tmp.Y = pointlist[j].Y;
                                        fill_up.Add(tmp);
                                    }

                                }
                                else
                                {
                                    // Interior points above the plot top are held at the top edge.
                                    if (pointlist[j].Y < RectAxis.Y)
                                    {
                                        tmp.X = pointlist[j].X;
                                        tmp.Y = RectAxis.Y;
                                    }
                                    else
                                    {
                                        tmp.X = pointlist[j].X;
                                        tmp.Y = pointlist[j].Y;
                                    }
                                    fill_up.Add(tmp);
                                }
                            }
                            // Each run's polygon is filled, then the point list is cleared for the
                            // next run.
                            backBufferGraphics.FillPolygon(SolidBrush11, fill_up.ToArray(), System.Drawing.Drawing2D.FillMode.Alternate);
                            fill_up.Clear();
                        }
                    }
                    // Back fill repeats the same run detection and polygon building for points
                    // below the midline, with interior points held at the plot bottom.
                    if (_EfillMode == FillMode.Backfill || _EfillMode == FillMode.TwoWayfill)
                    {
                        another = -1;
                        out_another = -1;
                        for (int i = 0; i < pointlist.Count; ++i)
                        {
                            if (pointlist[i].Y > RectAxis.Y + RectAxis.Height / 2)
                            {
                                if (another == -1)
                                    another = i;
                                if (another != -1 && i == pointlist.Count - 1)
                                {
                                    out_another = i;
                                    dynmaic_pointlist_down.Add(another);
                                    dynmaic_pointlist_down.Add(out_another);
                                }
                            }
                            else if (another != -1)
                            {
                                if (Math.Abs(pointlist[i].Y - (RectAxis.Y + RectAxis.Height / 2)) < 0.000001)
                                    out_another = i;
                                else
                                    out_another = i - 1;
                                dynmaic_pointlist_down.Add(another);
                                dynmaic_pointlist_down.Add(out_another);
                                another = -1;
                                out_another = -1;
                            }
                        }
                        List<System.Drawing.PointF> fill_down = new List<System.Drawing.PointF>();
                        for (int i = 0; i < dynmaic_pointlist_down.Count / 2; ++i)//波动
                        {
                            for (int j = dynmaic_pointlist_down[i * 2]; j <= dynmaic_pointlist_down[i * 2 + 1]; ++j)
                            {
                                System.Drawing.PointF tmp = new System.Drawing.PointF();
                                if (j == dynmaic_pointlist_down[i * 2])
                                {
                                    if (!(Math.Abs(pointlist[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001))
                                    {
                                        if (j != 0)
                                        {
                                            float k = (pointlist[j].Y - pointlist[j - 1].Y) / (pointlist[j].X - pointlist[j - 1].X);
                                            float x = pointlist[j].X - (pointlist[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / k;
                                            fill_down.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                        else
                                        {
                                            fill_down.Add(new PointF(pointlist[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                        }

                                    }
                                    else
                                    {
                                        tmp.X = pointlist[j].X;
                                        tmp.Y = pointlist[j].Y;
                                        fill_down.Add(tmp);
                                    }


                                }
                                else if (j == dynmaic_pointlist_down[i * 2 + 1])
                                {
                                    if (j == pointlist.Count - 1)
                                    {
                                        fill_down.Add(new PointF(pointlist[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else if (!(Math.Abs(pointlist[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001))
                                    {
                                        float k = (pointlist[j].Y - pointlist[j + 1].Y) / (pointlist[j].X - pointlist[j + 1].X);
                                        // When the slope toward the next point is near zero, the
                                        // crossing formula would divide by it. The next segment is
                                        // used instead, or a vertical drop when that segment is
                                        // the final one.
                                        if (Math.Abs(k - 0) < 0.000001)//常值
                                        {
                                            if (j + 1 == pointlist.Count - 1)
                                            {
                                                fill_down.Add(new PointF(pointlist[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                            }
                                            else
                                            {
                                                k = (pointlist[j + 1].Y - pointlist[j + 2].Y) / (pointlist[j + 1].X - pointlist[j + 2].X);
                                                float x = pointlist[j + 1].X - (pointlist[j + 1].Y - (RectAxis.Y + RectAxis.Height / 2f)) / k;
                                                fill_down.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                            }
                                        }
                                        else
                                        {
                                            float x = pointlist[j].X - (pointlist[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / k;
                                            fill_down.Add(new PointF(x, RectAxis.Y + RectAxis.Height / 2f));
                                        }

                                    }
                                    else
                                    {
                                        tmp.X = pointlist[j].X;
                                        tmp.Y = pointlist[j].Y;
                                        fill_down.Add(tmp);
                                    }

                                }
                                else
                                {
                                    // Interior points below the plot bottom are held at the bottom
                                    // edge.
                                    if (pointlist[j].Y > RectAxis.Y + RectAxis.Height)
                                    {
                                        tmp.X = pointlist[j].X;
                                        tmp.Y = RectAxis.Y + RectAxis.Height;
                                    }
                                    else
                                    {
                                        tmp.X = pointlist[j].X;
                                        tmp.Y = pointlist[j].Y;
                                    }
                                    fill_down.Add(tmp);
                                }
                            }
                            // Each run's polygon is filled, then the point list is cleared for the
                            // next run.
                            backBufferGraphics.FillPolygon(SolidBrush11, fill_down.ToArray(), System.Drawing.Drawing2D.FillMode.Alternate);
                            fill_down.Clear();
                        }
                    }
                }
                #endregion
            }
            #endregion

        }

    }
}
