/*
 * Renders one stored frequency spectrum as a WPF element. Amplitudes are copied from a data
 * manager, then GDI+ draws the axes, the curve, an optional fill, a three-reading header and
 * marker lines into a WriteableBitmap's back buffer, which OnRender paints. Property changes and
 * mouse input never draw directly: they mark the element dirty and queue RefreshStaff on the
 * dispatcher, which reloads data, takes the current size, runs DrawWave and invalidates the
 * visual. Call order matters: SetValue and CalSpectrumDrawLength fix the sample count, interval
 * and plotted bin count, and CalculateRatio then derives the scales, unit and divisor that all
 * drawing reads. ExportSpectrumWave reuses the same fields and layout to render a double-size
 * image into a caller's bitmap, and m_CurveRect, rewritten on every render, is the hit area the
 * mouse handlers use to turn pixels back into bin indices.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Security.Permissions;
using System.Threading;
using OBDATEC;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Encoder = System.Drawing.Imaging.Encoder;
using PointF = System.Drawing.PointF;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;
using HatchStyle = System.Drawing.Drawing2D.HatchStyle;
using Brush = System.Drawing.Brush;
using Brushes = System.Drawing.Brushes;
using Point = System.Windows.Point;
using FontStyle = System.Drawing.FontStyle;

namespace OBDATEC
{
    //频谱
    public class DrawSpectrum : FrameworkElement
    {
        /// <summary>
        /// Set when a refresh has been queued and cleared at the start of RefreshStaff, so several
        /// metadata-flagged property changes in one dispatcher pass lead to a single queued redraw.
        /// </summary>
        private bool _bsampleStatusDirty;
        /// <summary>
        /// Horizontal pixels per plotted bin, set by CalculateRatio as plot width / _I32DrawNumber;
        /// the mouse handlers divide an X offset by it to get a bin index, and its start value of 1
        /// keeps that division defined before the first draw.
        /// </summary>
        private double _LFpixelRatioX = 1;        //放大倍数
        /// <summary>
        /// Vertical pixels per amplitude unit (plot height / _SpectrumMaxY); a value of 0 marks an
        /// all-zero spectrum and makes DrawSpectrumWave skip the curve.
        /// </summary>
        private double _LFpixelRatioY = 1;        //放大倍数
        /// <summary>
        /// Pixel size of the bitmap being drawn: ActualHeight/ActualWidth for the screen, twice the
        /// requested size during export; OnRender also uses it as the destination size of the
        /// image.
        /// </summary>
        private double _FactualHeight;            //图像真实高度
        private double _FactualWidth;             //图像真实宽度
        /// <summary>
        /// One-based index of the curve in the data manager's datas list; 0 or anything above the
        /// list count loads no spectrum.
        /// </summary>
        private int _Int32curveIndex;

        /// <summary>
        /// 左边沿留白
        /// </summary>
        private int _Int32LeftMargin = 115;

        /// <summary>
        /// 右边留白
        /// </summary>
        private int _Int32RightMargin = 25;

        /// <summary>
        /// 底部留白
        /// </summary>
        private int _Int32BottomMargin = 35;

        /// <summary>
        /// 上面留白
        /// </summary>
        private int _Int32UpMargin = 5;

        /// <summary>
        /// 上部消息区高度
        /// </summary>
        private int _Int32UpMessageHeight = 25;

        /// <summary>
        /// 坐标轴刻度线长度
        /// </summary>
        private int _Int32AxisScaleLength = 4;

        /// <summary>
        /// 显示属性消息长度
        /// </summary>
        private int _Int32DisplayMsgLength = 190;

        /// <summary>
        /// 坐标轴箭头长度
        /// </summary>
        private int _Int32AxisArrowLength;
        /// <summary>
        /// Screen image built by DrawWave and painted by OnRender; a new bitmap replaces it on
        /// every successful redraw.
        /// </summary>
        private WriteableBitmap _waveBitmap;

        //频谱数据
        private float[] FAYData;

        //采样长度
        private int _Int32SampleNumber = 2048;

        /// <summary>
        /// Number of leading bins actually plotted, computed by CalSpectrumDrawLength from
        /// _SpectrumExpend; it never exceeds the loaded sample count once set, and the curve, scale
        /// and maximum searches all stop at it.
        /// </summary>
        private int _I32DrawNumber = 2048;        //绘制点数
        //采样间隔
        private float _FSampleInterval = 1.0f;

        //鼠标移动X轴位置
        private double _DFMouseMoveX = 0;
        /// <summary>
        /// Hover X in element pixels; DrawWave draws the red dotted cursor and its frequency label
        /// only when this is at or right of the plot's left edge.
        /// </summary>
        public double DFMouseMoveX
        {
            get { return _DFMouseMoveX;}
            set { _DFMouseMoveX = value; }
        }
        /// <summary>
        /// Read from App.GIETDataManage.Fill on every data load; anything but Nofill makes
        /// DrawSpectrumWave fill the area under the curve.
        /// </summary>
        private FillMode _EfillMode = FillMode.Nofill;        //填充类型
        private float _FDHeight;      //频谱和时域均分时的基准高度
        /// <summary>
        /// Frequency at the right end of the X axis, 1e6 / sample interval capped at
        /// _SpectrumExpend; it selects the axis unit and the ten tick labels.
        /// </summary>
        private float _SpectrumMaxX;  //频谱的X轴最大值
        /// <summary>
        /// Amplitude at the top of the Y axis, taken from the plotted bins, or 20 when they are all
        /// zero so the axis still gets labels.
        /// </summary>
        private float _SpectrumMaxY;  //频谱的Y轴最大值
        /// <summary>
        /// Upper frequency limit for plotting, overwritten per curve from SpectrumExpend; it limits
        /// both the plotted bin count and _SpectrumMaxX.
        /// </summary>
        private int _SpectrumExpend = 500000;

        //y轴刻度数
        private int iCellNum = 4;
        /// <summary>
        /// Axis unit text chosen by GetSpectrumUnit and drawn under the right end of the X axis.
        /// </summary>
        private string _SpectrumUnit = "Hz";
        /// <summary>
        /// Divides tick frequencies into the chosen unit (1, 1000 or 1e6); only GetSpectrumUnit
        /// writes it, so CalculateRatio must run before DrawSpectrumCoordinate.
        /// </summary>
        private float unitDivisor;//系数
        /// <summary>
        /// Selected bin loaded from the curve's IndexSpectrum; when above 0 a black vertical line
        /// marks it, and the header's F reading shows its frequency.
        /// </summary>
        private int _SpectrumIndex;//频谱的选点
        /// <summary>
        /// Frequency of the highest positive bin among the plotted ones, shown as MaxF in the
        /// header.
        /// </summary>
        private float _FMaxF = 0;   //频谱最大频率

        /// <summary>
        /// Loaded from the curve's Speed and shown as the C reading in m/s.
        /// </summary>
        private int _I32SurfaceSpeed = 0;
        /// <summary>
        /// Time unit text; ComputeUnit sets it together with the divisor below.
        /// </summary>
        private string Unit = "us";                    //波形的计量单位
        private int m_ndividedby = 1;                  //波形单位的换算
        /// <summary>
        /// Plot rectangle in element pixels, rewritten on each render and each export; the mouse
        /// handlers hit-test against it and treat its X as the zero-frequency pixel.
        /// </summary>
        private Rect m_CurveRect;      //谱绘图区域
        //曲线索引 仅当波形长度相等时候 高度才对应
        public int INT32CurveIndex
        {
            get { return _Int32curveIndex; }
            set { _Int32curveIndex = value; }
        }

        /// <summary>
        /// 刷新波形的标志 依赖属性
        /// </summary>
        public bool IsReDraw
        {
            get
            {
                return (bool) GetValue(IsReDrawProperty);
            }
            set
            {
                // The mouse handlers set this to true to request a redraw; RefreshStaff sets it
                // back to false, so the next true is again a change.
                SetValue(IsReDrawProperty, value);
            }
        }
        /// <summary>
        /// 记录当前显示窗口 依赖属性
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

        /// <summary>
        /// Registered with SampleOption so its changes reach the refresh logic in
        /// OnPropertyChanged; a change to true has its own branch there, which queues a refresh
        /// even while one is already pending.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register(
            "IsReDraw",
            typeof(bool),
            typeof(DrawSpectrum),
            new SampleMetadata(false, SampleMetadataOptions.SampleOption));


        /// <summary>
        /// Defaults to Main; because its metadata carries SampleOption, a change queues a refresh
        /// unless one is already pending.
        /// </summary>
        public static readonly DependencyProperty CurrentDisplayViewProperty = DependencyProperty.Register(
            "CurrentDisplayView",
            typeof(DisplayView),
            typeof(DrawSpectrum),
            new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));

        //构造函数
        static DrawSpectrum()
        {
            // Points default style lookup at this type, so a theme style keyed by DrawSpectrum
            // applies to it.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DrawSpectrum), new FrameworkPropertyMetadata(typeof(DrawSpectrum)));
        }

        //谱图导出
        public bool ExportSpectrumWave(ref WriteableBitmap _ExportBitmap, IETDataManage iETDataManage, double width, double height)
        {
            // Draws the given manager's curve into a new bitmap returned through _ExportBitmap at
            // twice the requested size, e.g. 400x300 becomes an 800x600 image; it returns false
            // when the size is too small or the bitmap cannot be created. It writes the same
            // fields as the screen path (size, loaded data, scales, m_CurveRect) and leaves them
            // that way until the next RefreshStaff.
            _FactualHeight = height*2;            //图像真实高度
            _FactualWidth = width*2;             //图像真实宽度
            // Data is loaded before the size test, so the loaded fields change even when the
            // method then returns false.
            SetValue(iETDataManage);
            //极端情况不绘制
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
            {
                // (int)(H-1) < 1 rejects heights under 2 and (int)(W-1) < 3 rejects widths under
                // 4.
                return false;
            }
            // 96 DPI on both axes makes one bitmap pixel equal one device-independent unit.
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);

            if (_ExportBitmap == null)
            {
                return false;
            }
            System.Drawing.Size windowSize = new System.Drawing.Size((int)_FactualWidth, (int)_FactualHeight);
            int iWidth = windowSize.Width;
            int iHeight = windowSize.Height;
            using Pen blackPen = new Pen(Color.Black, 2);
            using SolidBrush blackBrush = new SolidBrush(Color.Black);
            // The back buffer must be locked while GDI+ writes into it; AddDirtyRect and Unlock at
            // the end publish the whole image.
            _ExportBitmap.Lock();
            // The GDI+ Bitmap is built over the WriteableBitmap's own memory and stride, so
            // drawing writes straight into it without a copy; the 24-bit RGB format given here
            // decides how GDI+ lays out pixels in that memory.
            using (Bitmap bitmap = new Bitmap(iWidth, iHeight, _ExportBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _ExportBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(bitmap))
                {
                    // High-quality smoothing antialiases the lines and polygon fills.
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    //绘制框架
                    using Pen framePen = new Pen(Color.Black);
                    framePen.Width = 0.5f;

                    //绘制坐标系
                    Rectangle RectAxis = new Rectangle(_Int32LeftMargin, _Int32UpMargin, windowSize.Width - 3 - _Int32RightMargin - _Int32LeftMargin, windowSize.Height - 3 - _Int32UpMargin - _Int32BottomMargin);

                    // The axis area is the bitmap minus the margins (left 115, right 25, top 5,
                    // bottom 35) and 3 more pixels; the plot is that area minus the 25-pixel
                    // header strip on top. For 800x400 the axis area is (115,5,657,357) and the
                    // plot is (115,30,657,332).
                    Rectangle RectspectrumAxis = new Rectangle();
                    RectspectrumAxis.X = RectAxis.X;
                    RectspectrumAxis.Y = RectAxis.Y + _Int32UpMessageHeight;
                    RectspectrumAxis.Width = RectAxis.Width; ;
                    RectspectrumAxis.Height = RectAxis.Height - _Int32UpMessageHeight;
                    // Stored for mouse hit testing; after an export it holds double-size
                    // coordinates until the next screen draw.
                    m_CurveRect.X = RectspectrumAxis.X;
                    m_CurveRect.Y = RectspectrumAxis.Y;
                    m_CurveRect.Width = RectspectrumAxis.Width;
                    m_CurveRect.Height = RectspectrumAxis.Height;


                    // Header strip above the plot, e.g. (115,5,657,25) for an 800x400 bitmap.
                    Rectangle RectDisplayMsg = new Rectangle();
                    RectDisplayMsg.X = RectAxis.X;
                    RectDisplayMsg.Y = RectAxis.Y;
                    RectDisplayMsg.Width = RectAxis.Width;
                    RectDisplayMsg.Height = _Int32UpMessageHeight;

                    // Order matters: CalculateRatio sets the scales, unit and divisor that the
                    // axis, curve and marker code read.
                    CalculateRatio(RectspectrumAxis);
                    DrawSpectrumCoordinate(backBufferGraphics, framePen, RectspectrumAxis);
                    DrawSpectrumWave(backBufferGraphics, framePen, RectspectrumAxis);
                    DrawDisplayMsg(backBufferGraphics, framePen, RectDisplayMsg);
                    //绘制选点线
                    if (_SpectrumIndex > 0)
                    {
                        using Pen blackdashPen = new Pen(Color.Black);
                        blackdashPen.Width = 1.5f;
                        // Selection line X is plot left + bin * pixels per bin; e.g. bin 100 at
                        // 657/512 ≈ 1.283 px per bin lands at 115 + 128.3 = 243.3.
                        float index = (float)(RectspectrumAxis.X + _SpectrumIndex * _LFpixelRatioX);
                        PointF pt0 = new PointF(index, RectspectrumAxis.Y);
                        PointF pt1 = new PointF(index, RectspectrumAxis.Y + RectspectrumAxis.Height);
                        backBufferGraphics.DrawLine(blackdashPen, pt0, pt1);
                    }
                    // Flush pushes pending GDI+ drawing into the shared buffer before the dirty
                    // rectangle is added.
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }
            // Marks the whole image as changed so WPF re-reads every pixel after Unlock.
            _ExportBitmap.AddDirtyRect(new Int32Rect(0, 0, iWidth, iHeight));
            _ExportBitmap.Unlock();
            return true;
        }

        /// 重写FrameworkElement方法
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Routes property changes to a deferred redraw. Size changes and IsReDraw becoming
            // true always queue RefreshStaff; any other property whose metadata is a
            // SampleMetadata carrying SampleOption queues it only when none is pending.
            // BeginInvoke defers the work to the dispatcher, so it runs after the current change
            // has been applied.
            base.OnPropertyChanged(e);

            if (e.NewValue == e.OldValue)
            {
                return;
            }
            var prop_name = e.Property.Name;
            //如果是样本状态改变属性，若已经标记为样本状态改变，则不再进行刷新，由绘图完成后再reset
            if (string.Compare(prop_name, "ActualHeight") == 0 || string.Compare(prop_name, "ActualWidth") == 0)
            {
                // Resizes skip the pending check and always queue RefreshStaff, which reads
                // ActualWidth and ActualHeight when it runs.
                _bsampleStatusDirty = true;
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                return;
            }

            if (string.Compare(prop_name, "IsReDraw") == 0 && IsReDraw)
            {
                #region 鼠标重绘
                // Only a change to true lands here; the false written back by RefreshStaff falls
                // through to the metadata check below.
                _bsampleStatusDirty = true;
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                #endregion
                return;
            }

            //如果是包含样本状态改变属性的改变
            var sampleElement = e.Property.GetMetadata(typeof(DrawSpectrum)) as SampleMetadata;
            // The dirty flag keeps a burst of such changes down to one queued refresh until
            // RefreshStaff clears it.
            if (sampleElement != null && sampleElement.Options.HasFlag(SampleMetadataOptions.SampleOption))
            {
                if (!_bsampleStatusDirty)
                {
                    _bsampleStatusDirty = true;
                    Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                }
            }
        }
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // The pointer X is stored only inside the plot, so it keeps its last in-plot value
            // once the pointer leaves; every move still requests a redraw.
            base.OnPreviewMouseMove(e);

            Point point = e.GetPosition(this);    //获取相对坐标
            if (m_CurveRect.Contains(point))
            {
                _DFMouseMoveX = point.X;
            }
            IsReDraw = true;
        }
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // A left click inside the plot selects a bin: the pixel offset from the plot's left
            // edge divided by pixels per bin, truncated. E.g. X = 243 with left 115 and 1.283 px
            // per bin gives 128 / 1.283 ≈ 99.8, so bin 99.
            base.OnPreviewMouseLeftButtonDown(e);

            Point point = e.GetPosition(this);    //获取相对坐标

            if (m_CurveRect.Contains(point))
            {
                {
                    _DFMouseMoveX = point.X;
                    int index = (int)((_DFMouseMoveX - m_CurveRect.X) / _LFpixelRatioX);
                    // The bin goes to the shared data manager; the black selection line follows
                    // _SpectrumIndex, which SetValue reloads from the curve's IndexSpectrum during
                    // the redraw.
                    App.GIETDataManage.SetSpectrumIndex(index);
                    IsReDraw = true;
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {


        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Paints the last bitmap built by DrawWave at _FactualWidth x _FactualHeight; before
            // the first successful refresh there is no bitmap and nothing is drawn.
            if (_waveBitmap != null)
            {
                drawingContext.DrawImage(_waveBitmap, new System.Windows.Rect(0, 0, _FactualWidth, _FactualHeight));
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

        }
        
        //画框图
        private void DrawWave()
        {
            //极端情况不绘制
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
            {
                // Heights under 2 or widths under 4 return here, leaving the previous _waveBitmap
                // in place.
                return;
            }
            // Builds the screen image: a thin outer frame, the same layout, axes, curve and header
            // as the export, a red dotted hover line with a frequency label, and the selection
            // line. It reads its size from _FactualWidth/_FactualHeight and its data from the
            // fields filled by SetValue.
            _waveBitmap = null;
            _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);

            if (_waveBitmap==null)
            {
                // On failure _waveBitmap stays null, so OnRender draws nothing.
                return;
            }
            System.Drawing.Size windowSize = new System.Drawing.Size((int) _FactualWidth, (int) _FactualHeight);
            int iWidth = windowSize.Width;
            int iHeight = windowSize.Height;
            using Pen blackPen = new Pen(Color.Black, 2);
            using SolidBrush blackBrush = new SolidBrush(Color.Black);
            _waveBitmap.Lock();
            using (Bitmap bitmap = new Bitmap(iWidth, iHeight, _waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _waveBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(bitmap))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    //绘制框架
                    using Pen framePen = new Pen(Color.Black);
                    framePen.Width = 0.5f;
                    // The frame rectangle is inset 1 pixel, with 3 pixels taken from its width and
                    // height so that its lines fall inside the bitmap.
                    Rectangle ClientRect = new Rectangle(1, 1, windowSize.Width - 3, windowSize.Height - 3);

                    // Only the top, left and bottom edges are drawn; the right edge stays open.
                    backBufferGraphics.DrawLine(framePen, new System.Drawing.PointF(ClientRect.X, ClientRect.Y), new System.Drawing.PointF(ClientRect.X + ClientRect.Width, ClientRect.Y));
                    backBufferGraphics.DrawLine(framePen, new System.Drawing.PointF(ClientRect.X, ClientRect.Y), new System.Drawing.PointF(ClientRect.X, ClientRect.Y + ClientRect.Height));
                    backBufferGraphics.DrawLine(framePen, new System.Drawing.PointF(ClientRect.X, ClientRect.Y + ClientRect.Height), new System.Drawing.PointF(ClientRect.X + ClientRect.Width, ClientRect.Y + ClientRect.Height));

                    //绘制坐标系
                    Rectangle RectAxis = new Rectangle(_Int32LeftMargin, _Int32UpMargin, windowSize.Width - 3 - _Int32RightMargin - _Int32LeftMargin, windowSize.Height - 3 - _Int32UpMargin - _Int32BottomMargin);

                    Rectangle RectspectrumAxis = new Rectangle();
                    RectspectrumAxis.X = RectAxis.X;
                    RectspectrumAxis.Y = RectAxis.Y + _Int32UpMessageHeight;
                    RectspectrumAxis.Width = RectAxis.Width; ;
                    RectspectrumAxis.Height = RectAxis.Height - _Int32UpMessageHeight;

                    // Plot rectangle kept for the mouse handlers' hit test and pixel-to-bin
                    // mapping.
                    m_CurveRect.X = RectspectrumAxis.X;
                    m_CurveRect.Y = RectspectrumAxis.Y;
                    m_CurveRect.Width = RectspectrumAxis.Width;
                    m_CurveRect.Height = RectspectrumAxis.Height;


                    Rectangle RectDisplayMsg = new Rectangle();
                    RectDisplayMsg.X = RectAxis.X;
                    RectDisplayMsg.Y = RectAxis.Y;
                    RectDisplayMsg.Width = RectAxis.Width;
                    RectDisplayMsg.Height = _Int32UpMessageHeight;


                    CalculateRatio(RectspectrumAxis);
                    DrawSpectrumCoordinate(backBufferGraphics, framePen, RectspectrumAxis);
                    DrawSpectrumWave(backBufferGraphics, framePen, RectspectrumAxis);
                    DrawDisplayMsg(backBufferGraphics, framePen, RectDisplayMsg);

                    // The hover marker appears only when the stored X is at or right of the plot's
                    // left edge; SetValue resets that X to 0 on each data load.
                    if (_DFMouseMoveX >= RectspectrumAxis.X)
                    {
                        using Pen pinkPen = new Pen(Color.Red);
                        pinkPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        pinkPen.Width = 1.8f;
                        PointF pt0;
                        PointF pt1;
                        pt0 = new PointF((float)_DFMouseMoveX, RectspectrumAxis.Y);
                        pt1 = new PointF((float)_DFMouseMoveX, RectspectrumAxis.Y + RectspectrumAxis.Height);
                        backBufferGraphics.DrawLine(pinkPen, pt0, pt1);
                        // Bin under the cursor, using the same mapping as the click handler; the
                        // bound check uses the full sample count, and FAYData is null when no
                        // curve was loaded.
                        int dataIndex = (int)((_DFMouseMoveX - RectspectrumAxis.X) / _LFpixelRatioX);
                        if (dataIndex >= 0 && dataIndex < _Int32SampleNumber && FAYData != null)
                        {
                            // Y of that bin on the curve, mapped as in DrawSpectrumWave (MaxY at
                            // the top edge, 0 at the bottom).
                            int yValue = (int)(RectspectrumAxis.Y + (_SpectrumMaxY - FAYData[dataIndex]) * _LFpixelRatioY);
                            int rectWidth = 100;
                            // A 100x24 label box centred vertically on the curve point, then
                            // clamped to stay within the plot's vertical span.
                            RectangleF rect = new RectangleF((float)_DFMouseMoveX, yValue - 12, rectWidth, 24);
                            if (rect.Y < RectspectrumAxis.Y)
                            {
                                rect.Y = RectspectrumAxis.Y;
                            }
                            if (rect.Y + rect.Height > RectspectrumAxis.Bottom)
                            {
                                rect.Y = RectspectrumAxis.Bottom - rect.Height;
                            }
                            // Bin to frequency is 1e6 * bin / (interval * sample count), truncated
                            // to whole Hz; e.g. bin 100 with interval 0.5 and 2048 samples gives
                            // 1e8 / 1024 = 97656.25, shown as 97656Hz.
                            string ytext = ((int)(float)(1e6 * dataIndex / (_FSampleInterval * _Int32SampleNumber))).ToString();
                            ytext += "Hz";
                            using StringFormat sf1 = new StringFormat(StringFormatFlags.NoWrap);
                            sf1.LineAlignment = StringAlignment.Near;
                            sf1.Alignment = StringAlignment.Near;
                            // Within 80 pixels of the plot's right edge the box moves to the left
                            // of the line, and the text is aligned right and bottom so it stays
                            // inside.
                            if (RectspectrumAxis.X + RectspectrumAxis.Width - _DFMouseMoveX < 80) 
                            {
                                rect = new RectangleF((float)_DFMouseMoveX - rectWidth, yValue - 12, rectWidth, 24);
                                sf1.LineAlignment = StringAlignment.Far;
                                sf1.Alignment = StringAlignment.Far;
                            }
                            float fsize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑",
                                                                           ytext, new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));
                            using Font font = new Font("微软雅黑", fsize, FontStyle.Bold | FontStyle.Underline);
                            backBufferGraphics.DrawString(ytext,
                                                          font,
                                                          Brushes.Red, rect, sf1);
                        }
                    }
                    //绘制选点线
                    if (_SpectrumIndex > 0)
                    {
                        using Pen blackdashPen = new Pen(Color.Black);
                        blackdashPen.Width = 1.5f;
                        // Same bin-to-pixel mapping as the export's selection line.
                        float index = (float)(RectspectrumAxis.X + _SpectrumIndex * _LFpixelRatioX);
                        PointF pt0 = new PointF(index,RectspectrumAxis.Y);
                        PointF pt1 = new PointF(index, RectspectrumAxis.Y + RectspectrumAxis.Height);
                        backBufferGraphics.DrawLine(blackdashPen, pt0, pt1);
                    }
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }
            // The whole image is marked dirty before Unlock so WPF picks up the new pixels.
            _waveBitmap.AddDirtyRect(new Int32Rect(0, 0, iWidth, iHeight));
            _waveBitmap.Unlock();

        }

        //计算单位
        private void ComputeUnit()
        {
            // Picks a time unit for the record length (sample count × interval), starting from us
            // and dividing by 1000 while the length is at least 1000. E.g. 2048 × 1.0 = 2048
            // becomes 2.048 with Unit "ms" and m_ndividedby 1000.
            float flength = _Int32SampleNumber * _FSampleInterval;

            Unit = "us";
            m_ndividedby = 1;
            while (flength >= 1000)
            {
                flength = flength / 1000;
                if (Unit == "us")
                {
                    Unit = "ms";
                    m_ndividedby *= 1000;
                }
                else if (Unit == "ms")
                {
                    m_ndividedby *= 1000;
                }
                else
                {
                    break;
                }
            }

        }

        /// <summary> 
        /// 绘制频谱图
        /// </summary>
        private void DrawSpectrumWave(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, Rectangle RectAxis)
        {
            // Nothing is drawn when no data is loaded or the Y scale is 0 (all-zero spectrum).
            // Otherwise bin i lands at X = left + i * ratioX and Y = top + (MaxY − value) *
            // ratioY, so MaxY meets the top edge and 0 meets the bottom.
            if (!CheckParaOK() || _LFpixelRatioY <= 0.000000001)
            {
                return;
            }
            int step = 1;
            List<PointF> pointFs = new List<PointF>();
            pointFs.Clear();
            // With step 1 each pass draws bins it−1 to it; pointFs collects each segment's start
            // point plus, on the last pass, the final end point, so it holds _I32DrawNumber points
            // for the fill.
            for (int it = step; it < _I32DrawNumber; it += step)
            {
                int itLast = it - step;
                System.Drawing.PointF point = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * (it - step)), (float)(RectAxis.Y + (_SpectrumMaxY - FAYData[itLast]) * _LFpixelRatioY));
                System.Drawing.PointF point1 = new System.Drawing.PointF((float)(RectAxis.X + _LFpixelRatioX * it), (float)(RectAxis.Y + (_SpectrumMaxY - FAYData[it]) * _LFpixelRatioY));
                pointFs.Add(point);
                if (it + step >= _I32DrawNumber)
                {
                    pointFs.Add(point1);
                }
                using Pen blackPen = new Pen(App.GIETSystemSet.WaveColorOne);
                if (App.GIETSystemSet.LineTypeOne == 0)
                {
                    blackPen.Width = 1;
                }
                else
                {
                    blackPen.Width = 2;
                }
                backBufferGraphics.DrawLine(blackPen, point, point1);
            }
            // The fill polygon runs down to the bottom edge under the first point, along the
            // curve, and down again under the last point; it uses one solid colour whichever
            // non-Nofill mode is set.
            if (_EfillMode != FillMode.Nofill)
            {
                List<PointF> list = new List<PointF>();
                list.Add(new PointF(pointFs[0].X, RectAxis.Y + RectAxis.Height));
                for(int i=0;i<pointFs.Count;i++)
                {
                    list.Add(pointFs[i]);
                }
                list.Add(new PointF(pointFs[pointFs.Count - 1].X, RectAxis.Y + RectAxis.Height));
                using SolidBrush solidBrush = new SolidBrush(Color.DeepSkyBlue);
                backBufferGraphics.FillPolygon(solidBrush, list.ToArray());
            }
        }

        //获取频谱单位
        private string GetSpectrumUnit()
        {
            // Chooses the axis unit from _SpectrumMaxX and sets unitDivisor to match: at least 1e6
            // gives MHz and 1e6, at least 1000 gives kHz and 1000, otherwise Hz and 1. E.g. 500000
            // gives kHz, so a tick at 150000 Hz reads 150.00.
            string strUnit = "";
            if (_SpectrumMaxX >= 1000 * 1000)
            {
                strUnit = "MHz"; unitDivisor = 1000 * 1000;
            }
            else if (_SpectrumMaxX >= 1000)
            {
                strUnit = "kHz";
                unitDivisor = 1000;
            }
            else
            {
                strUnit = "Hz";
                unitDivisor = (float)1.0;
            }
            return strUnit;
        }

        //计算比例尺
        private void CalculateRatio(Rectangle RectAxis)
        {
            // Derives the scales for a plot rectangle when data is loaded; with no data every
            // scale keeps its previous value. Y gets pixels per amplitude unit from the largest
            // value among the plotted bins; X gets an end frequency of 1e6 / interval, capped at
            // _SpectrumExpend, and pixels per plotted bin.
            if (CheckParaOK())
            {
                _SpectrumMaxY = myAlgorithm.GetAbsMaxValue(FAYData, _I32DrawNumber);
                //最大值是0时
                if (_SpectrumMaxY <= 0.000000001)
                {
                    // For an all-zero or non-positive spectrum, 20 gives the Y axis the labels 20,
                    // 15, 10, 5 and 0, and a ratio of 0 tells DrawSpectrumWave to skip the curve.
                    _SpectrumMaxY = 20;
                    _LFpixelRatioY = 0;
                }
                else
                {
                    // E.g. height 332 and maximum 250 give 1.328 pixels per amplitude unit.
                    _LFpixelRatioY = RectAxis.Height * 1.0 / _SpectrumMaxY;
                    _FDHeight = RectAxis.Height / 2 - RectAxis.Height / 2;
                }
                // E.g. interval 0.5 gives 2,000,000; with _SpectrumExpend at 500000 the axis ends
                // at 500000, matching the 512 of 2048 bins that CalSpectrumDrawLength keeps.
                _SpectrumMaxX = 1e6f / _FSampleInterval;
                if (_SpectrumMaxX > _SpectrumExpend)
                {
                    _SpectrumMaxX = _SpectrumExpend;
                }
                _SpectrumUnit = GetSpectrumUnit();
                //_I32PointWidth为绘图区宽度
                if (_Int32SampleNumber != 0)
                {
                    // E.g. width 657 over 512 plotted bins gives about 1.283 pixels per bin.
                    _LFpixelRatioX = RectAxis.Width * 1.0 / _I32DrawNumber;  //像素间隔
                }
                else
                {
                    _LFpixelRatioX = 1;
                }
            }
        }

        private bool CheckParaOK()
        {
            // Data counts as usable only when a spectrum array is loaded, the sample count is at
            // least 1 and the interval is at least 1e-7; the scaling and curve code test this
            // first.
            if (FAYData == null || _Int32SampleNumber < 1 || _FSampleInterval < (float)(0.0000001))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 绘制频谱坐标系坐标系
        /// </summary>
        private void DrawSpectrumCoordinate(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, Rectangle RectAxis)
        {
            // Draws the plot frame, the unit text under its right end, ten X divisions with tick
            // labels, and four Y divisions labelled from _SpectrumMaxY down to 0. It relies on
            // _SpectrumUnit, unitDivisor, _SpectrumMaxX and _SpectrumMaxY from CalculateRatio.
            backBufferGraphics.DrawRectangle(pen, RectAxis);
            using StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.LineAlignment = StringAlignment.Center;
            // Labels are right-aligned and vertically centred in their boxes.
            sf.Alignment = StringAlignment.Far;
            
            Rectangle rectShow = new Rectangle(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height + 4, 30, 20);
            float fsize1 = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑",
                                                                           _SpectrumUnit, rectShow);
            using System.Drawing.Font unitFont = new System.Drawing.Font("微软雅黑", fsize1);
            backBufferGraphics.DrawString(_SpectrumUnit, unitFont, Brushes.Black, rectShow, sf);
            // Each tenth of the width gets a 4-pixel major tick and four 2-pixel minor ticks at
            // fifths; the right end gets neither.
            float fx = (float)(RectAxis.Width / 10.0);
            float fx5 = fx / 5.0f;
            float x_num = _SpectrumMaxX / 10;
            for (int i = 0; i <= 10; i++)
            {
                //绘制分度线
                if (i != 10)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + fx * i, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + fx * i, RectAxis.Y + RectAxis.Height + 4));
                }
                if (i != 10)
                {
                    for (int j = 1; j < 5; j++)
                    {
                        backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + fx * i + fx5 * j, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + fx * i + fx5 * j, RectAxis.Y + RectAxis.Height + 2));
                    }
                }
                string temp = string.Empty;
                // Tick label i is (_SpectrumMaxX / 10) * i in the chosen unit with two decimals;
                // e.g. a maximum of 500000 in kHz gives 0.00, 50.00 … 450.00, and the label at i =
                // 10 is not drawn.
                temp = (x_num * i / unitDivisor).ToString("f2");
                // A 40-pixel box centred on the tick, 5 pixels below the axis.
                Rectangle rect = new Rectangle((int)(RectAxis.X + fx * i - 20), RectAxis.Bottom + 5, 40, 20);
                if(i!=10)
                {
                    float fsize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑",
                                                                           temp, rect);
                    using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fsize);
                    backBufferGraphics.DrawString(temp, font, Brushes.Black, rect, sf);
                }
            }


            //大纵坐标和幅值对应关系
            //当振幅为0，或小于0.1或大于1000时 应能正确显示
            //振幅在（1000-0.1）之间时e与f间切换
            float fy = (float)(RectAxis.Height / (iCellNum * 1.0));
            // Four divisions: label i reads MaxY − (MaxY/4)·i, so a maximum of 250 gives 250.0,
            // 187.5, 125.0, 62.5 and 0.0; short 5-pixel ticks appear only at the three inner
            // lines.
            float fy_num = _SpectrumMaxY / iCellNum;//计算y轴刻度数

            for (int i = 0; i <= iCellNum; i++)
            {
                if (i != 0 && i != iCellNum)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X - 5, RectAxis.Y + i * fy), new System.Drawing.PointF(RectAxis.X, RectAxis.Y + i * fy));
                }
                string temp = string.Empty;
                string sformat = string.Empty;
                // The format depends on the size of MaxY: above 1000 or below 0.1 it is scientific
                // with one decimal (0.05 gives 5.0E-002), below 1 it has two decimals, otherwise
                // one.
                if (Math.Abs(_SpectrumMaxY) > 1000 || Math.Abs(_SpectrumMaxY) < 0.1)
                {
                    sformat = "E1";
                }
                else if (Math.Abs(_SpectrumMaxY) < 1)
                {
                    sformat = "F2";
                }
                else
                {
                    sformat = "F1";
                }
                temp = (_SpectrumMaxY - fy_num * i).ToString(sformat);
                // A label box 76 wide ending 4 pixels left of the axis, raised 6 pixels to centre
                // on its line; the top label is not raised, so it stays below the plot's top edge.
                Rectangle rectShow1 = new Rectangle(RectAxis.X - 80, (int)(RectAxis.Y + fy * i - 6), 76, 20);
                if (i == 0)
                {
                    rectShow1 = new Rectangle(RectAxis.X - 80, (int)(RectAxis.Y + fy * i), 76, 20);
                }
                float fsize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑",
                                                                           temp, rectShow1);
                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fsize);
                backBufferGraphics.DrawString(temp, font, Brushes.Black, rectShow1, sf);
            }
        }

        /// <summary>
        /// 绘制显示属性信息
        /// </summary>
        private void DrawDisplayMsg(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, Rectangle rectDisplayMsg)
        {
            using StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            // Splits the header strip into three equal integer-width columns (657 gives 219)
            // showing MaxF, the selected bin's frequency and the surface speed, each aligned to
            // the bottom left.
            sf.LineAlignment = StringAlignment.Far;
            sf.Alignment = StringAlignment.Near;
            Rectangle rectShow = new Rectangle();
            rectShow.X = rectDisplayMsg.X;
            rectShow.Y = rectDisplayMsg.Y;
            rectShow.Width = rectDisplayMsg.Width / 3;
            rectShow.Height = rectDisplayMsg.Height;
            float fsize = 0;
            string str = "MaxF:" + _FMaxF.ToString("f2") + "Hz";
            fsize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑",
                                                                           str, rectShow);
            using System.Drawing.Font fontMaxF = new System.Drawing.Font("微软雅黑", fsize);
            backBufferGraphics.DrawString(str, fontMaxF, Brushes.Black, rectShow, sf);
            rectShow.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3;
            // Same bin-to-frequency formula as the hover label, but not truncated; bin 0 shows
            // F:0.00Hz.
            float fSelectF = (float)(1e6 * _SpectrumIndex / (_FSampleInterval * _Int32SampleNumber));
            str = "F:" + fSelectF.ToString("f2") + "Hz";
            fsize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑",
                                                                           str, rectShow);
            using System.Drawing.Font fontF = new System.Drawing.Font("微软雅黑", fsize);
            backBufferGraphics.DrawString(str, fontF, Brushes.Black, rectShow, sf);
            rectShow.X = rectDisplayMsg.X + rectDisplayMsg.Width / 3 * 2;
            str = "C:" + _I32SurfaceSpeed.ToString("") + "m/s";
            fsize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑",
                                                                           str, rectShow);
            using System.Drawing.Font fontC = new System.Drawing.Font("微软雅黑", fsize);
            backBufferGraphics.DrawString(str, fontC, Brushes.Black, rectShow, sf);
        }

        //获取最大值坐标
        private int GetMaxSpectrumPoint() 
        {
            // Scans the plotted bins for the first largest value above 0; if none is positive it
            // returns 0, so MaxF reads 0. FAYData must already be loaded.
            float value = 0;
            int maxIndex = 0;
            for (int i = 0; i < _I32DrawNumber;i++ )
            {
                if (FAYData[i] > value) 
                {
                    maxIndex = i; value = FAYData[i];
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// 波形进行填充
        /// </summary>
        /// <param name="backBufferGraphics"></param>
        /// <param name="RectAxis"></param>
        /// <param name="pointFs"></param>
        /// <param name="_EfillMode"></param>
        private void FillWave(System.Drawing.Graphics backBufferGraphics, Rectangle RectAxis, List<System.Drawing.PointF> pointFs, FillMode _EfillMode)
        {
            // Fills the areas between the polyline and the plot's horizontal midline. Forward mode
            // fills runs of points above the midline (smaller Y), back mode fills runs below it,
            // and two-way does both. Each run becomes a polygon that starts and ends on the
            // midline, either at an interpolated crossing or at the run's own X at the ends of the
            // list.
            List<int> FillStartlistint = new List<int>();   //开始点
            List<int> FillEndlistint = new List<int>();     //结束点
            if (_EfillMode != FillMode.Nofill)
            {
                int StartNum = -1;
                int EndNum = -1;
                using SolidBrush fillBrush = new SolidBrush(Color.DeepSkyBlue);
                if (_EfillMode == FillMode.Forwardfill || _EfillMode == FillMode.TwoWayfill)
                {
                    // A run starts at the first point above the midline and ends at the last such
                    // point before one that is not, or at that next point itself when it lies
                    // exactly on the midline; a run that reaches the last point closes there.
                    for (int ncount = 0; ncount < pointFs.Count; ncount++)
                    {
                        if (pointFs[ncount].Y < RectAxis.Y + RectAxis.Height / 2f)
                        {
                            if (StartNum == -1)
                            {
                                StartNum = ncount;
                            }
                            if (StartNum != -1 && ncount == pointFs.Count - 1)
                            {
                                EndNum = ncount;
                                FillStartlistint.Add(StartNum);
                                FillEndlistint.Add(EndNum);
                            }
                        }
                        else
                        {
                            if (StartNum != -1)
                            {
                                if (Math.Abs(pointFs[ncount].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001)
                                {
                                    EndNum = ncount;
                                }
                                else
                                {
                                    EndNum = ncount-1;
                                }
                                FillStartlistint.Add(StartNum);
                                FillEndlistint.Add(EndNum);
                                StartNum = -1;
                                EndNum = -1;
                            }
                        }
                    }
                    List<PointF> planePointFs = new List<PointF>();
                    for (int icount = 0; icount < FillStartlistint.Count; icount++)
                    {
                        for (int j = FillStartlistint[icount]; j <= FillEndlistint[icount]; j++) 
                        {
                            PointF pointf = new PointF();
                            if (j == FillStartlistint[icount])
                            {
                                if (Math.Abs(pointFs[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001)
                                {
                                    pointf.X = pointFs[j].X;
                                    pointf.Y = pointFs[j].Y;
                                    planePointFs.Add(pointf);
                                }
                                else 
                                {
                                    if (j != 0)
                                    {
                                        // The crossing with the midline on the line through j−1
                                        // and j: slope k = dy/dx, then x = x_j − (y_j − mid) / k.
                                        // E.g. (10,40) and (20,60) with mid 50 give k = 2 and x =
                                        // 20 − 10/2 = 15.
                                        float kvalue = (pointFs[j].Y - pointFs[j - 1].Y) / (pointFs[j].X - pointFs[j - 1].X);
                                        float xcoord = pointFs[j].X - (pointFs[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / kvalue;
                                        planePointFs.Add(new PointF(xcoord, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else
                                    {
                                        planePointFs.Add(new PointF(pointFs[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                }
                            }
                            else if (j == FillEndlistint[icount])
                            {
                                if (j == pointFs.Count - 1)
                                {
                                    // A run that reaches the end of the list drops straight to the
                                    // midline under its last point.
                                    planePointFs.Add(new PointF(pointFs[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                }
                                else 
                                {
                                    if (Math.Abs(pointFs[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001)
                                    {
                                        pointf.X = pointFs[j].X;
                                        pointf.Y = pointFs[j].Y;
                                        planePointFs.Add(pointf);
                                    }
                                    else
                                    {
                                        float kvalue = (pointFs[j].Y - pointFs[j+1].Y) / (pointFs[j].X - pointFs[j+1].X);
                                        float xcoord = pointFs[j].X - (pointFs[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / kvalue;
                                        planePointFs.Add(new PointF(xcoord, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                }
                            }
                            else 
                            {
                                // Inner points are clamped to the plot's top edge, so the fill
                                // never rises above the frame.
                                if (pointFs[j].Y < RectAxis.Y)
                                {
                                    pointf.X = pointFs[j].X;
                                    pointf.Y = RectAxis.Y;
                                }
                                else 
                                {
                                    pointf.X = pointFs[j].X;
                                    pointf.Y = pointFs[j].Y;
                                }
                                planePointFs.Add(pointf);
                            }
                        }
                        // Each run is filled as its own polygon, and the buffer is cleared for the
                        // next run.
                        backBufferGraphics.FillPolygon(fillBrush, planePointFs.ToArray());
                        planePointFs.Clear();
                    }
                }
                if (_EfillMode == FillMode.Backfill || _EfillMode == FillMode.TwoWayfill)
                {
                    StartNum = -1;
                    EndNum = -1;
                    FillStartlistint.Clear();
                    FillEndlistint.Clear();
                    // The same run detection, mirrored for points below the midline.
                    for (int ncount = 0; ncount < pointFs.Count; ncount++)
                    {
                        if (pointFs[ncount].Y > RectAxis.Y + RectAxis.Height / 2)
                        {
                            if (StartNum == -1)
                            {
                                StartNum = ncount;
                            }
                            if (StartNum != -1 && ncount == pointFs.Count - 1)
                            {
                                EndNum = ncount;
                                FillStartlistint.Add(StartNum);
                                FillEndlistint.Add(EndNum);
                            }
                        }
                        else
                        {
                            if (StartNum != -1)
                            {
                                if (Math.Abs(pointFs[ncount].Y - (RectAxis.Y + RectAxis.Height / 2)) < 0.000001)
                                {
                                    EndNum = ncount;
                                }
                                else
                                {
                                    EndNum = ncount-1;
                                }
                                FillStartlistint.Add(StartNum);
                                FillEndlistint.Add(EndNum);
                                StartNum = -1;
                                EndNum = -1;
                            }
                        }
                    }
                    List<PointF> inverseplanePointFs = new List<PointF>();
                    for (int icount = 0; icount < FillStartlistint.Count; icount++)
                    {
                        for (int j = FillStartlistint[icount]; j <= FillEndlistint[icount]; j++)
                        {
                            PointF pointf = new PointF();
                            if (j == FillStartlistint[icount])
                            {
                                if (Math.Abs(pointFs[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001)
                                {
                                    pointf.X = pointFs[j].X;
                                    pointf.Y = pointFs[j].Y;
                                    inverseplanePointFs.Add(pointf);
                                }
                                else
                                {
                                    if (j != 0)
                                    {
                                        float kvalue = (pointFs[j].Y - pointFs[j - 1].Y) / (pointFs[j].X - pointFs[j - 1].X);
                                        float xcoord = pointFs[j].X - (pointFs[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / kvalue;
                                        inverseplanePointFs.Add(new PointF(xcoord, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                    else
                                    {
                                        inverseplanePointFs.Add(new PointF(pointFs[j].X, RectAxis.Y + RectAxis.Height / 2f));
                                    }
                                }
                            }
                            else if (j == FillEndlistint[icount])
                            {
                                if (j == pointFs.Count - 1)
                                {
                                    inverseplanePointFs.Add(new PointF(pointFs[j].X, RectAxis.Y + RectAxis.Height / 2f)); 
                                }
                                else 
                                {
                                    if (Math.Abs(pointFs[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) < 0.000001)
                                    {
                                        pointf.X = pointFs[j].X;
                                        pointf.Y = pointFs[j].Y;
                                        inverseplanePointFs.Add(pointf);
                                    }
                                    else
                                    {
                                        float kvalue = (pointFs[j].Y - pointFs[j + 1].Y) / (pointFs[j].X - pointFs[j + 1].X);
                                        // A flat end segment has slope 0, so the crossing uses the
                                        // next segment (j+1 to j+2) instead, or drops straight
                                        // under j when j+1 is the last point.
                                        if (Math.Abs(kvalue - 0) < 0.000001)
                                        {
                                            if (j + 1 == pointFs.Count - 1)
                                            {
                                                inverseplanePointFs.Add(new PointF(pointFs[j].X,RectAxis.Y + RectAxis.Height / 2f));
                                            }
                                            else 
                                            {
                                                kvalue = (pointFs[j + 1].Y - pointFs[j + 2].Y) / (pointFs[j + 1].X - pointFs[j + 2].X);
                                                float xcoord = pointFs[j + 1].X - (pointFs[j + 1].Y - (RectAxis.Y + RectAxis.Height / 2f)) / kvalue;
                                                inverseplanePointFs.Add(new PointF(xcoord, RectAxis.Y + RectAxis.Height / 2f));  
                                            }
                                        }
                                        else
                                        {
                                            float xcoord = pointFs[j].X - (pointFs[j].Y - (RectAxis.Y + RectAxis.Height / 2f)) / kvalue;
                                            inverseplanePointFs.Add(new PointF(xcoord, RectAxis.Y + RectAxis.Height / 2f));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Inner points are clamped to the plot's bottom edge.
                                if (pointFs[j].Y > RectAxis.Y + RectAxis.Height)
                                {
                                    pointf.X = pointFs[j].X;
                                    pointf.Y = RectAxis.Y + RectAxis.Height;
                                }
                                else
                                {
                                    pointf.X = pointFs[j].X;
                                    pointf.Y = pointFs[j].Y;
                                }
                                inverseplanePointFs.Add(pointf);
                            }
                        }
                        backBufferGraphics.FillPolygon(fillBrush, inverseplanePointFs.ToArray());
                        inverseplanePointFs.Clear();
                    }
                }
            }
        }
        //设置显示属性
        private void SetValue()
        {
            // Loads the current curve's spectrum: the main window reads App.GIETDataManage, and
            // any other window reads the selected entry of App.GExportIETWordManage.LData. FAYData
            // is cleared first, so when the source is not of Single type or the curve has no
            // spectrum nothing is plotted, while the sample count, interval and other fields keep
            // their earlier values.
            ClearValue();
            // The fill mode always comes from the main data manager, whichever source supplies the
            // data.
            _EfillMode = App.GIETDataManage.Fill;
            IETDataManage thisdata = null;
            if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                thisdata = App.GIETDataManage;
            }
            else
            {
                thisdata = App.GExportIETWordManage.LData[App.GExportIETWordManage.CurrentSelectIndex];
            }
            if (thisdata.EInfoType != InfoType.Single)
            {
                return;
            }
            // _Int32curveIndex is one-based: valid values are 1..datas.Count, read at datas[index
            // − 1].
            if (_Int32curveIndex > 0 && _Int32curveIndex <= thisdata.CDataOperate.datas.Count && thisdata.CDataOperate.datas[_Int32curveIndex - 1].CSingleData.SpectrumData != null)
            {
                _Int32SampleNumber = thisdata.CDataOperate.SampleLen;
                _FSampleInterval = thisdata.CDataOperate.Interval;
                // A fresh array of SampleLen values is filled, so the curve's SpectrumData must
                // hold at least that many entries.
                FAYData = new float[_Int32SampleNumber];
                _SpectrumExpend = thisdata.CDataOperate.datas[_Int32curveIndex - 1].CSingleData.SpectrumExpend;
                _SpectrumIndex = thisdata.CDataOperate.datas[_Int32curveIndex - 1].CSingleData.IndexSpectrum; //谱选点
                _I32SurfaceSpeed = thisdata.CDataOperate.datas[_Int32curveIndex - 1].Speed;
                for (int i = 0; i < _Int32SampleNumber; i++)
                {
                    FAYData[i] = thisdata.CDataOperate.datas[_Int32curveIndex - 1].CSingleData.SpectrumData[i];
                }
                // This must follow the sample count, interval and SpectrumExpend assignments and
                // come before GetMaxSpectrumPoint, which scans only the _I32DrawNumber bins set
                // here.
                CalSpectrumDrawLength();
                // E.g. a maximum at bin 100 with interval 0.5 and 2048 samples gives 1e8 / 1024 =
                // 97656.25 Hz.
                _FMaxF = (float)(1e6 * GetMaxSpectrumPoint() / (_FSampleInterval * _Int32SampleNumber));
                // The hover position is cleared on every load; 0 lies left of the plot, so
                // DrawWave's hover test is false for it.
                DFMouseMoveX = 0;
            }
        }

        private void SetValue(IETDataManage iETDataManage)
        {
            // Loads the same way as SetValue(), but from the given manager and without the
            // Single-type check; ExportSpectrumWave calls it.
            ClearValue();
            _EfillMode = App.GIETDataManage.Fill;
            if (_Int32curveIndex > 0 && _Int32curveIndex <= iETDataManage.CDataOperate.datas.Count && iETDataManage.CDataOperate.datas[_Int32curveIndex - 1].CSingleData.SpectrumData != null)
            {
                _Int32SampleNumber = iETDataManage.CDataOperate.SampleLen;
                _FSampleInterval = iETDataManage.CDataOperate.Interval;
                FAYData = new float[_Int32SampleNumber];
                _SpectrumExpend = iETDataManage.CDataOperate.datas[_Int32curveIndex - 1].CSingleData.SpectrumExpend;
                _SpectrumIndex = iETDataManage.CDataOperate.datas[_Int32curveIndex - 1].CSingleData.IndexSpectrum; //谱选点
                _I32SurfaceSpeed = iETDataManage.CDataOperate.datas[_Int32curveIndex - 1].Speed;
                for (int i = 0; i < _Int32SampleNumber; i++)
                {
                    FAYData[i] = iETDataManage.CDataOperate.datas[_Int32curveIndex - 1].CSingleData.SpectrumData[i];
                }
                CalSpectrumDrawLength();
                _FMaxF = (float)(1e6 * GetMaxSpectrumPoint() / (_FSampleInterval * _Int32SampleNumber));
                DFMouseMoveX = 0;
            }
        }
        //计算实际绘制频谱长度
        private void CalSpectrumDrawLength()
        {
            // Keeps only the bins up to _SpectrumExpend. With a top frequency of 1e6 / interval,
            // all bins are drawn when the limit is above it, otherwise bins × limit / top. E.g.
            // 2048 samples at interval 0.5 (top 2,000,000) with limit 500000 give 2048 × 0.25 =
            // 512. An invalid count or interval leaves the previous value.
            if (_Int32SampleNumber < 1 || _FSampleInterval <= 0.0000001)
            {
                return;
            }
            //1e6f 表示注明小数，单位为微秒   1/周期为频谱最大频率
            //扩展频率比最大频率大，全部绘制
            if (_SpectrumExpend*1.0 > 1e6*1.0 / _FSampleInterval)
            {
                _I32DrawNumber = _Int32SampleNumber;
            }
            else
            {
                _I32DrawNumber = (int)(_Int32SampleNumber * (_SpectrumExpend / (1e6 / _FSampleInterval)));
            }
        }
        //清空变量
        private void ClearValue()
        {
            // Dropping the array makes CheckParaOK fail until a new spectrum is loaded.
            FAYData = null;
        }
        //刷新绘图
        private void RefreshStaff()
        {
            // Runs on the dispatcher after a queued change. Clearing the dirty flag first lets
            // changes made during the redraw queue another one. It then reloads the data, takes
            // the current size, rebuilds the bitmap, asks WPF to call OnRender, and resets
            // IsReDraw so the next true from a mouse handler is a change again.
            _bsampleStatusDirty = false;
            SetValue();
            _FactualHeight = ActualHeight;            //图像真实高度
            _FactualWidth = ActualWidth;             //图像真实宽度
            DrawWave();
            InvalidateVisual();
            IsReDraw = false;
        }
    }
}
