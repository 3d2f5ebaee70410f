/*
 * Renders one sampled waveform channel as a WPF element. Drawing is done with System.Drawing into
 * the back buffer of a WriteableBitmap, and OnRender then blits that bitmap. Changes to size,
 * BisSelect, IsReDraw, or any property registered with SampleOption metadata set a dirty flag and
 * queue RefreshStaff on the Dispatcher. RefreshStaff runs the SetValue hook, snapshots the actual
 * size and repaints: frame, tag box, scale from CalculateRatio, axes, and a vertical cursor at
 * DFMouseMoveX. Mouse moves update DFMouseMoveX and raise IsReDraw, which queues that refresh;
 * RefreshStaff lowers IsReDraw again. DrawExportBitmap repeats the frame and axis drawing into a
 * bitmap the caller receives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OBDATEC
{
    public class DrawWaveBase : System.Windows.FrameworkElement
    {
        /// <summary>
        /// Element-space X of the last pointer position that fell inside the axis rectangle;
        /// DrawWave draws the cursor line here when it lies inside the axis horizontally.
        /// </summary>
        public double DFMouseMoveX { get; set; }

        /// <summary>
        /// Shown as the numerator in the tag box, and its parity picks the background: even values
        /// get a light grey fill.
        /// </summary>
        public int CurIndex { get; set; }

        public int I32CurrentChn { get; set; }
        /// <summary>
        /// Denominator in the tag box; when set to 0 the tag falls back to showing 3.
        /// </summary>
        public int I32WaveTotalNumber { get; set; } = 3;
        public bool BisSelect
        {
            get
            {
                return (bool)GetValue(BisSelectProperty);
            }
            set
            {
                base.SetValue(BisSelectProperty, value);
            }
        }

        public bool IsReDraw
        {
            get
            {
                return (bool)GetValue(IsReDrawProperty);
            }
            set
            {
                base.SetValue(IsReDrawProperty, value);
            }
        }

        /// <summary>
        /// The SampleOption flag in this metadata is what OnPropertyChanged tests to decide that a
        /// change needs a repaint; the default is false.
        /// </summary>
        public static readonly DependencyProperty BisSelectProperty = DependencyProperty.Register("BisSelect",
                                                                typeof(bool),
                                                                typeof(DrawWaveBase),
                                   new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// Acts as a repaint request: setting it true queues a refresh, and RefreshStaff sets it
        /// back to false so the next true is again a change.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register("IsReDraw",
                                                        typeof(bool),
                                                        typeof(DrawWaveBase),
                                        new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        public DisplayView CurrentDisplayView
        {
            get { return (DisplayView)GetValue(CurrentDisplayViewProperty); }
            set { base.SetValue(CurrentDisplayViewProperty, value); }
        }

        /// <summary>
        /// Registered with SampleOption metadata, so changing the view queues a repaint like the
        /// other sample options.
        /// </summary>
        public static readonly DependencyProperty CurrentDisplayViewProperty = DependencyProperty.Register("CurrentDisplayView",
                                                    typeof(DisplayView),
                                                    typeof(DrawWaveBase),
                               new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// Overrides the default style key so WPF looks up a style keyed by this type rather than
        /// by FrameworkElement.
        /// </summary>
        static DrawWaveBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DrawWaveBase), new FrameworkPropertyMetadata(typeof(DrawWaveBase)));
        }

        /// <summary>
        /// True while a RefreshStaff call is queued; it keeps repeated sample-option changes from
        /// queueing more than one refresh before it runs.
        /// </summary>
        protected bool _bsampleStatusDirty = false;

        /// <summary>
        /// Height snapshot taken in RefreshStaff; bitmap creation, hit-testing rectangles and
        /// OnRender all use it rather than the live ActualHeight.
        /// </summary>
        protected double _FactualHeight;

        /// <summary>
        /// Width snapshot taken in RefreshStaff, alongside _FactualHeight; both stay 0 until the
        /// first refresh.
        /// </summary>
        protected double _FactualWidth;

        /// <summary>
        /// Pixels per sample on the X axis, set by CalculateRatio as axis width divided by
        /// _Int32SampleNumber.
        /// </summary>
        protected double _LFpixelRatioX = 1;

        /// <summary>
        /// Pixels per data unit on the Y axis, chosen so that the range from minus to plus _FmaxY
        /// fills the axis height; 0 when there is no usable peak.
        /// </summary>
        protected double _LFpixelRatioY = 1;

        /// <summary>
        /// Not assigned in this class, so it stays 0 unless a subclass sets it; the Y tick spacing
        /// and positions subtract or add it.
        /// </summary>
        protected int _Int32AxisArrowLength;

        /// <summary>
        /// Peak magnitude used for the Y labels; CalculateRatio resets it to 20 when there is no
        /// usable data.
        /// </summary>
        protected float _FmaxY = 20.0f;

        /// <summary>
        /// Full X span in microseconds (sample count times interval); DrawCoordinateAxis divides it
        /// in place by m_ndividedby, and CalculateRatio recomputes it before each draw.
        /// </summary>
        protected float _FmaxX = 40.0f;

        /// <summary>
        /// The margins define the axis rectangle: left edge at 115, top at 5, and width/height
        /// reduced by these margins plus a 3 px frame allowance.
        /// </summary>
        protected int _Int32LeftMargin = 115;

        protected int _Int32RightMargin = 30;

        protected int _Int32BottomMargin = 30;

        protected int _Int32UpMargin = 5;

        /// <summary>
        /// Length in pixels of major tick marks; minor X ticks are drawn 2 px shorter.
        /// </summary>
        protected int _Int32AxisScaleLength = 4;

        /// <summary>
        /// Height of the message rectangle placed in the right margin beside the axis.
        /// </summary>
        protected int _Int32DisplayMsgLength = 190;

        /// <summary>
        /// Sample count: it sets the X ratio and the total duration, and CheckParaOK rejects values
        /// below 1.
        /// </summary>
        protected int _Int32SampleNumber = 2048;

        /// <summary>
        /// Time between samples, in the base unit ComputeUnit starts from (us); CheckParaOK rejects
        /// values below 1e-7.
        /// </summary>
        protected float _FSampleInterval = 1.0f;

        protected int _Int32nEnd = 2048;

        protected FillMode _EfillMode = FillMode.Nofill;

        protected WriteableBitmap _waveBitmap = null;
        /// <summary>
        /// Sample values for the channel; while null, CheckParaOK fails, the Y scale falls back to
        /// defaults and no cursor line is drawn.
        /// </summary>
        protected float[] FAYData = null;

        /// <summary>
        /// X-axis unit label; ComputeUnit picks us, ms or s and keeps m_ndividedby in step with it.
        /// </summary>
        protected string Unit = "us";

        protected int _Int32Start = 0;

        protected float _FDHeight;

        /// <summary>
        /// Divisor turning microseconds into the unit in Unit: 1, 1000 or 1000000.
        /// </summary>
        protected int m_ndividedby = 1;

        /// <summary>
        /// Axis rectangle from the most recent DrawWave or DrawExportBitmap, kept for later use.
        /// </summary>
        protected System.Drawing.Rectangle m_Rectangle;

        /// <summary>
        /// Timestamp of the last left-button release in the tag box, used to time pairs of clicks;
        /// 0 after a pair completes.
        /// </summary>
        protected int m_ClickTime;

        protected List<Int32> m_clickTime = new List<int>();

        /// <summary>
        /// Translates property changes into queued repaints. Size and BisSelect changes always mark
        /// the state dirty and queue RefreshStaff. IsReDraw is ignored when it turns false, which
        /// is what RefreshStaff itself sets. Any other change queues a refresh only if its metadata
        /// has SampleOption and no refresh is pending yet. Queuing through the Dispatcher means a
        /// burst of changes in one pass is drawn once, after the current work finishes.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.NewValue == e.OldValue)
                return;

            string sz1 = e.Property.Name;

            // ActualHeight and ActualWidth are matched by name, so a layout resize rebuilds the
            // bitmap at the new size.
            if (string.Compare(sz1, "ActualHeight") == 0 || string.Compare(sz1, "ActualWidth") == 0)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));

                return;
            }
            else if (string.Compare(sz1, "BisSelect") == 0)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));

                return;
            }
            else if (string.Compare(sz1, "IsReDraw") == 0)
            {
                // A true value falls through to the metadata check below, so it only queues a
                // refresh when none is pending.
                if (IsReDraw == false)
                    return;
            }

            // Metadata is looked up for this type, so properties registered with plain metadata
            // come back as null and never trigger a repaint here.
            SampleMetadata tSampleMetadata = e.Property.GetMetadata(typeof(DrawWaveBase)) as SampleMetadata;

            if (tSampleMetadata != null && tSampleMetadata.Options.HasFlag(SampleMetadataOptions.SampleOption) && _bsampleStatusDirty == false)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
            }
        }

        private int GetCurIndex(double _DFMouseMoveX, Rect RectAxis)
        {
            int curIndex = (int)((_DFMouseMoveX - RectAxis.X) / _LFpixelRatioX);
            if (curIndex < 0) curIndex = 0;
            if (curIndex >= _Int32SampleNumber) curIndex = _Int32SampleNumber - 1;

            return curIndex;
        }

        /// <summary>
        /// Records the pointer X while it is inside the axis area, then raises IsReDraw on every
        /// move so the cursor line is redrawn.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            bool bisReDraw = true;

            // Same axis rectangle as the bitmap drawing uses, built from the size snapshot. For
            // example, a 500 px width gives a width of 500-3-30-115 = 352 starting at X 115.
            Rect RectAxis = new Rect(_Int32LeftMargin, _Int32UpMargin, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point p = e.GetPosition(this);

            if (RectAxis.Contains(p))
            {
                // Outside the axis the last inside position is kept, so the cursor stays where the
                // pointer left the plot.
                DFMouseMoveX = p.X;
            }

            IsReDraw = bisReDraw;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            Rect RectAxis = new Rect(_Int32LeftMargin, _Int32UpMargin, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point p = e.GetPosition(this);

        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            Rect RectAxis = new Rect(_Int32LeftMargin, _Int32UpMargin, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point p = e.GetPosition(this);

            if (RectAxis.Contains(p))
            {
            }
        }

        /// <summary>
        /// Treats the top-left 30x20 box, which covers the tag drawn by DrawWaveTag, as a click
        /// target. It only times clicks when the main window is a MainWindow and the sample data
        /// passes CheckParaOK.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            var RectDisplayMsg = new Rect(3, 3, 30, 20);
            System.Windows.Point p = e.GetPosition(this);
            if (Application.Current.MainWindow is MainWindow && CheckParaOK() && RectDisplayMsg.Contains(p))
            {
                // A second release within 300 ms of the stored one clears the stored time, so a
                // third quick click starts a new pair instead of also counting as a pair.
                if (e.Timestamp - m_ClickTime < 300)
                {
                    m_ClickTime = 0;
                }
                else
                {
                    m_ClickTime = e.Timestamp;
                }
            }

            // Marked handled in all cases, so the left-button-up event stops routing from here.
            e.Handled = true;
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonUp(e);

            Rect RectAxis = new Rect(_Int32LeftMargin, _Int32UpMargin, (int)_FactualWidth - 3 - _Int32RightMargin - _Int32LeftMargin, (int)_FactualHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
            System.Windows.Point p = e.GetPosition(this);

            // Clears any context menu on this element, and the event is marked handled, so
            // right-clicking the plot opens no menu.
            ContextMenu = null;
            if (RectAxis.Contains(p))
            {
            }

            e.Handled = true;
        }

        /// <summary>
        /// Only blits the prepared bitmap, stretched to the size snapshot; nothing is drawn until
        /// RefreshStaff has created _waveBitmap.
        /// </summary>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_waveBitmap != null)
            {
                // Aliased edges keep the blitted lines and text crisp rather than blending them at
                // pixel edges.
                this.SetValue(RenderOptions.EdgeModeProperty, System.Windows.Media.EdgeMode.Aliased);
                drawingContext.DrawImage(_waveBitmap, new Rect(0, 0, _FactualWidth, _FactualHeight));
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Runs on the Dispatcher after a queued change. The dirty flag is cleared first, so
        /// property changes made during SetValue or the drawing queue a fresh refresh instead of
        /// being lost. Size is captured after SetValue, then the bitmap is rebuilt and the element
        /// invalidated so OnRender shows it. Lowering IsReDraw last lets the next mouse move raise
        /// it again.
        /// </summary>
        private void RefreshStaff()
        {
            _bsampleStatusDirty = false;
            SetValue();

            _FactualHeight = this.ActualHeight;
            _FactualWidth = this.ActualWidth;
            if (BisSelect)
            {

            }
            DrawWave();
            this.InvalidateVisual();
            IsReDraw = false;
        }

        private void ClearValue()
        {
            FAYData = null;
            _FmaxY = 20.0f;
        }

        /// <summary>
        /// Override point called at the start of every refresh, before the size snapshot and
        /// drawing; the base version does nothing.
        /// </summary>
        protected virtual void SetValue()
        {

        }

        /// <summary>
        /// Derives the scale for both axes from the data and the axis rectangle. Example: axis
        /// height 200 with peak 5 gives a Y ratio of 200/5/2 = 20 px per unit. With 2048 samples at
        /// 1.0 spacing, _FmaxX is 2048, and a 352 px width gives an X ratio of 352/2048 ≈ 0.172 px
        /// per sample.
        /// </summary>
        private void CalculateRatio(System.Drawing.Rectangle RectAxis)
        {
            if (CheckParaOK())
            {
                // The peak comes from myAlgorithm.GetAbsMaxValue over the first _Int32SampleNumber
                // values; a float.MaxValue result is treated as no peak.
                _FmaxY = myAlgorithm.GetAbsMaxValue(FAYData, _Int32SampleNumber);

                if (_FmaxY == float.MaxValue)
                    _FmaxY = 0;
            }
            else
            {
                // Invalid parameters force a value at the threshold below, so they take the same
                // default path as a zero peak.
                _FmaxY = 0.000000001f;
            }

            // A missing or near-zero peak falls back to labels of ±20 and a Y ratio of 0, which
            // avoids dividing by a zero peak.
            if (_FmaxY <= 0.000000001f)
            {
                _FmaxY = 20.0f;
                _LFpixelRatioY = 0.0f;
            }
            else
            {
                _LFpixelRatioY = (double)(RectAxis.Height) / _FmaxY / 2;
                _FDHeight = RectAxis.Height / 2 - RectAxis.Height / 2;
            }

            // The X span falls back to 40 when the count is 0 or the interval is not positive.
            if (_Int32SampleNumber != 0 && _FSampleInterval > 0.000000001f)
                _FmaxX = _Int32SampleNumber * _FSampleInterval;
            else
                _FmaxX = 40;

            if (_Int32SampleNumber != 0)
                _LFpixelRatioX = RectAxis.Width * 1.0 / _Int32SampleNumber;
            else
                _LFpixelRatioX = 1;

            // Keeps Unit and m_ndividedby consistent with the span just computed.
            ComputeUnit();
        }

        /// <summary>
        /// Data is drawable only with a non-null array, at least one sample and an interval of at
        /// least 1e-7; DrawWave, CalculateRatio and the click handler depend on this check.
        /// </summary>
        private bool CheckParaOK()
        {
            if (FAYData == null ||
                _Int32SampleNumber < 1 ||
                _FSampleInterval < 0.0000001)
                return false;

            return true;
        }

        /// <summary>
        /// Renders the frame and axes into a new bitmap that it stores in the ref argument. It
        /// returns false when the size snapshot is under 2 px high or 4 px wide, which includes
        /// before the first refresh, or when the bitmap cannot be created. Unlike DrawWave, it
        /// draws a full border rectangle and adds no grey fill, tag, message area or cursor line.
        /// </summary>
        public bool DrawExportBitmap(ref WriteableBitmap _ExportBitmap)
        {
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
                return false;
            _ExportBitmap = null;
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap((int)(_FactualWidth), (int)(_FactualHeight), 96, 96);
            if (_ExportBitmap == null)
                return false;

            int widthx = (int)_FactualWidth;
            int heightx = (int)_FactualHeight;
            using System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
            using System.Drawing.SolidBrush solidbrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

            // The back buffer must stay locked while GDI+ writes into it; the dirty rect and
            // Unlock afterwards make WPF pick up the new pixels.
            _ExportBitmap.Lock();
            // Wraps the WriteableBitmap's back buffer as a 24bpp GDI+ bitmap with the WPF stride,
            // so GDI+ drawing writes straight into the WPF pixels with no copy.
            using (var image = new System.Drawing.Bitmap(widthx,
                heightx,
                _ExportBitmap.BackBufferStride,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb,
                _ExportBitmap.BackBuffer))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(image))
                {
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    using System.Drawing.Pen Pen = new System.Drawing.Pen(System.Drawing.Color.Black);
                    Pen.Width = 0.5f;
                    System.Drawing.Rectangle ClientRect = new System.Drawing.Rectangle(3 - 2, 3 - 2, widthx - 3, heightx - 3);
                    graphics.DrawRectangle(Pen, ClientRect);

                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, widthx - 3 - _Int32RightMargin - _Int32LeftMargin, heightx - 3 - _Int32UpMargin - _Int32BottomMargin);
                    m_Rectangle = RectAxis;
                    System.Drawing.Rectangle RectDisplayMsg = new System.Drawing.Rectangle(RectAxis.X + RectAxis.Width, RectAxis.Y, _Int32RightMargin, _Int32DisplayMsgLength);

                    // The ratios must be computed before the axis labels are drawn, because
                    // DrawCoordinateAxis reads _FmaxY and _FmaxX.
                    CalculateRatio(RectAxis);
                    DrawCoordinateAxis(graphics, Pen, RectAxis);
                    DrawWave(graphics, Pen, RectAxis);
                    graphics.Flush();
                    graphics.Dispose();
                }
            }
            _ExportBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, widthx, heightx));
            _ExportBitmap.Unlock();

            return true;
        }

        /// <summary>
        /// Rebuilds _waveBitmap at the size snapshot. It skips the work when the element is under 2
        /// px high or 4 px wide, so OnRender keeps showing nothing or the older bitmap. The same
        /// back-buffer wrapping is used as in DrawExportBitmap, but here the bitmap is the one
        /// OnRender displays.
        /// </summary>
        private void DrawWave()
        {
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
                return;
            _waveBitmap = null;
            _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)(_FactualWidth), (int)(_FactualHeight), 96, 96);
            if (_waveBitmap == null)
                return;

            int widthx = (int)_FactualWidth;
            int heightx = (int)_FactualHeight;
            using System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
            using System.Drawing.SolidBrush solidbrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

            _waveBitmap.Lock();
            using (var image = new System.Drawing.Bitmap(widthx,
                heightx,
                _waveBitmap.BackBufferStride,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb,
                _waveBitmap.BackBuffer))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(image))
                {
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    using System.Drawing.Pen Pen = new System.Drawing.Pen(System.Drawing.Color.Black);
                    Pen.Width = 0.5f;
                    // The frame is inset 1 px from the top-left; only its top, left and bottom
                    // edges are drawn.
                    System.Drawing.Rectangle ClientRect = new System.Drawing.Rectangle(3 - 2, 3 - 2, widthx - 3, heightx - 3);
                    graphics.DrawLine(Pen, new System.Drawing.PointF(ClientRect.X, ClientRect.Y), new System.Drawing.PointF(ClientRect.X + ClientRect.Width, ClientRect.Y));
                    graphics.DrawLine(Pen, new System.Drawing.PointF(ClientRect.X, ClientRect.Y), new System.Drawing.PointF(ClientRect.X, ClientRect.Y + ClientRect.Height));
                    graphics.DrawLine(Pen, new System.Drawing.PointF(ClientRect.X, ClientRect.Y + ClientRect.Height), new System.Drawing.PointF(ClientRect.X + ClientRect.Width, ClientRect.Y + ClientRect.Height));

                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, widthx - 3 - _Int32RightMargin - _Int32LeftMargin, heightx - 3 - _Int32UpMargin - _Int32BottomMargin);
                    m_Rectangle = RectAxis;
                    System.Drawing.Rectangle RectDisplayMsg = new System.Drawing.Rectangle(RectAxis.X + RectAxis.Width, RectAxis.Y, _Int32RightMargin, _Int32DisplayMsgLength);
                    // Even-indexed channels get a light grey background, so stacked channels
                    // alternate shades; it is filled before the tag and axes so they draw on top.
                    if (CurIndex % 2 == 0)
                    {
                        using System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(222, 222, 222));
                        graphics.FillRectangle(solidBrush, ClientRect);
                    }

                    DrawWaveTag(graphics, Pen);

                    CalculateRatio(RectAxis);
                    DrawCoordinateAxis(graphics, Pen, RectAxis);
                    DrawWave(graphics, Pen, RectAxis);
                    DrawDisplayMsg(graphics, Pen, RectDisplayMsg);
                    // The test point sits 1 px below the axis top, so only the cursor's X decides
                    // whether the line is drawn inside the plot.
                    if (CheckParaOK() && RectAxis.Contains((int)DFMouseMoveX, RectAxis.Y + 1))
                    {
                        graphics.DrawLine(Pen, new System.Drawing.PointF((float)DFMouseMoveX, RectAxis.Y), new System.Drawing.PointF((float)DFMouseMoveX, RectAxis.Y + RectAxis.Height));
                    }

                    graphics.Flush();
                    graphics.Dispose();
                }
            }
            _waveBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, widthx, heightx));
            _waveBitmap.Unlock();
        }

        /// <summary>
        /// Draws the left and bottom axes with arrowheads and a dashed zero line at mid-height. It
        /// adds seven Y labels from +_FmaxY down to -_FmaxY and X ticks with labels in the unit
        /// ComputeUnit chooses. It divides _FmaxX in place, so it relies on CalculateRatio having
        /// run just before.
        /// </summary>
        private void DrawCoordinateAxis(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle RectAxis)
        {
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, RectAxis.Y), new System.Drawing.PointF(RectAxis.X, RectAxis.Y + RectAxis.Height));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height));


            using System.Drawing.Pen pen2 = new System.Drawing.Pen(System.Drawing.Color.AliceBlue);
            pen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            pen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            pen2.DashOffset = 8.0f;
            backBufferGraphics.DrawLine(pen2, new System.Drawing.PointF(RectAxis.X, RectAxis.Y + RectAxis.Height / 2), new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height / 2));


            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, RectAxis.Y), new System.Drawing.PointF(RectAxis.X - 2, RectAxis.Y + 3));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, RectAxis.Y), new System.Drawing.PointF(RectAxis.X + 2, RectAxis.Y + 3));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + RectAxis.Width - 3, RectAxis.Y + RectAxis.Height - 2));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + RectAxis.Width - 3, RectAxis.Y + RectAxis.Height + 2));

            // Seven Y labels split the height into six equal steps; ticks are drawn only for the
            // five inner steps because the top and bottom fall on the axis ends.
            float yTickStep = (float)((RectAxis.Height - _Int32AxisArrowLength) / 6.0);

            using System.Drawing.StringFormat strFormatY = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
            strFormatY.LineAlignment = System.Drawing.StringAlignment.Center;
            strFormatY.Alignment = System.Drawing.StringAlignment.Far;
            float show_value = _FmaxY;
            string sz_format = String.Empty;
            for (int i = 0; i < 7; ++i)
            {
                switch (i)
                {
                    case 0:

                        break;
                    case 6:

                        break;
                    default:
                        backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, yTickStep * i + RectAxis.Y + _Int32AxisArrowLength), new System.Drawing.PointF(RectAxis.X - _Int32AxisScaleLength, yTickStep * i + RectAxis.Y + _Int32AxisArrowLength));
                        break;
                }

                // Formatting is chosen once from the peak: magnitudes above 1000 or below 0.1 use
                // scientific notation, others two decimals. For example, 6 gives labels +6.00,
                // +4.00, +2.00, 0, -2.00, -4.00, -6.00.
                if (Math.Abs(show_value) > 1000 || Math.Abs(show_value) < 0.1)
                {
                    sz_format = "E2";
                }
                else
                {
                    sz_format = "F2";
                }

                if (show_value > 0.000000001f)
                {
                    string sz1;
                    // Labels sit in an 81 px box ending at the tick's outer end, right-aligned and
                    // vertically centred on the tick.
                    System.Drawing.RectangleF rect = new System.Drawing.RectangleF(RectAxis.X - _Int32AxisScaleLength - 81, yTickStep * i + RectAxis.Y + _Int32AxisArrowLength - 10, 81, 20);
                    switch (i)
                    {
                        case 0:
                            // The top label is pinned to the axis top rather than centred on it,
                            // which keeps it inside the bitmap.
                            rect = new System.Drawing.RectangleF(RectAxis.X - _Int32AxisScaleLength - 81, RectAxis.Y, 81, 20);
                            sz1 = String.Format("{0}", show_value.ToString(sz_format));
                            break;
                        case 1:
                            sz1 = String.Format("{0}", (show_value * 2.0f / 3.0f).ToString(sz_format));
                            break;
                        case 2:
                            sz1 = String.Format("{0}", (show_value / 3.0f).ToString(sz_format));
                            break;
                        case 3:
                            sz1 = String.Format("{0}", 0);
                            break;
                        case 4:
                            sz1 = String.Format("{0}", (show_value / -3.0f).ToString(sz_format));
                            break;
                        case 5:
                            sz1 = String.Format("{0}", (show_value * 2.0f / -3.0f).ToString(sz_format));
                            break;
                        case 6:
                            sz1 = String.Format("{0}", (show_value / -1.0f).ToString(sz_format));
                            break;
                        default:
                            rect = new System.Drawing.RectangleF(RectAxis.X - _Int32AxisScaleLength - 81, yTickStep * i + RectAxis.Y + _Int32AxisArrowLength - 10, 81, 20);
                            sz1 = String.Format("{0}", show_value.ToString(sz_format));
                            break;
                    }
                    string szd = String.Empty;
                    // Only the three labels above zero get an explicit plus sign; the zero label
                    // has none.
                    if (i >= 0 && i <= 2)
                    {
                        szd = String.Format("+{0}", sz1);
                    }
                    else
                    {
                        szd = String.Format("{0}", sz1);
                    }
                    float fontsizeaxisY = ShareElement.GetSuitableFontSize(backBufferGraphics, ("微软雅黑"), szd, new System.Drawing.Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));
                    using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fontsizeaxisY);
                    backBufferGraphics.DrawString(szd, font, System.Drawing.Brushes.Black, rect, strFormatY);
                }
            }

            {
                string szitem = "m";

                // The box starts at X 40 and reaches the left margin, at half the axis height
                // measured from the top of the bitmap.
                System.Drawing.RectangleF rect = new System.Drawing.RectangleF(40, RectAxis.Height / 2 - 10, _Int32LeftMargin - 40, 22);
                using System.Drawing.StringFormat strFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
                strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                strFormat.Alignment = System.Drawing.StringAlignment.Near;
                float fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, ("微软雅黑"), szitem, new System.Drawing.Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));
                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fontSize);
                backBufferGraphics.DrawString(szitem, font, System.Drawing.Brushes.Black, rect, strFormat);
            }
            using System.Drawing.StringFormat strFormatX = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
            strFormatX.LineAlignment = System.Drawing.StringAlignment.Center;
            strFormatX.Alignment = System.Drawing.StringAlignment.Near;

            float fontSizeaxisX = 9;
            // Recomputes the unit from the current span so that the division below and the label
            // at the axis end agree.
            ComputeUnit();
            _FmaxX = _FmaxX / m_ndividedby;
            float px = (float)(0 * _LFpixelRatioX);
            // Ten major X divisions share the axis width less 5 px. devalue is the value of one
            // division: 2048 us becomes 2.048 ms, giving labels 0.20, 0.41 and so on.
            float peixelRange = (float)((RectAxis.Width - 5) / 10.0f);
            float devalue = (float)(_FmaxX / 10.0f);
            if (peixelRange <= 0)   //坐标区过窄，刻度间距不为正，不再绘制X轴刻度
            {
                return;
            }
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + px, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + px, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));
            System.Drawing.RectangleF rectLeft = new System.Drawing.RectangleF(RectAxis.X + px - 32, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2, 40, 18);
            fontSizeaxisX = ShareElement.GetSuitableFontSize(backBufferGraphics, ("微软雅黑"), "0", new System.Drawing.Rectangle((int)rectLeft.X, (int)rectLeft.Y, (int)rectLeft.Width, (int)rectLeft.Height));
            using System.Drawing.Font zeroFont = new System.Drawing.Font("微软雅黑", fontSizeaxisX);
            backBufferGraphics.DrawString("0", zeroFont, System.Drawing.Brushes.Black, rectLeft, strFormatY);

            // Walks left from the origin at px, labelling negative multiples of devalue while the
            // position stays to the right of the axis start.
            float valuex = px - peixelRange;
            int index = 1;
            while (valuex > 0)
            {
                backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + valuex, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + valuex, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));
                System.Drawing.RectangleF rect = new System.Drawing.RectangleF(RectAxis.X + valuex - 20, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2, 40, 18);
                string sz1 = (0 - devalue * index).ToString("f2");
                fontSizeaxisX = ShareElement.GetSuitableFontSize(backBufferGraphics, ("微软雅黑"), sz1, new System.Drawing.Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));
                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fontSizeaxisX);
                backBufferGraphics.DrawString(sz1, font, System.Drawing.Brushes.Black, rect, strFormatY);
                for (int j = 0; j < 5; j++)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + valuex + peixelRange / 5.0f * j, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + valuex + peixelRange / 5.0f * j, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                }
                index++;
                valuex -= peixelRange;
            }
            // Steps back to the last major tick placed and fills minor ticks from there toward the
            // axis start.
            valuex += peixelRange;
            if (valuex > peixelRange / 5.0f)
            {
                float szvalue = valuex - peixelRange / 5.0f;
                while (szvalue > 0)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + szvalue, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + szvalue, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                    szvalue -= (peixelRange / 5.0f);
                }

            }
            // Walks right from the origin, placing a major tick and label every peixelRange up to
            // the axis width; the epsilon lets a tick that lands exactly on the end be included.
            valuex = px + peixelRange;
            index = 1;
            while (valuex < RectAxis.Width || Math.Abs(valuex - RectAxis.Width) < 0.000001)
            {
                backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + valuex, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + valuex, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength));
                System.Drawing.RectangleF rect = new System.Drawing.RectangleF(RectAxis.X + valuex - 20, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2, 40, 18);
                // The last label is moved 10 px left so it does not collide with the unit label
                // drawn past the axis end.
                if (valuex + peixelRange > RectAxis.Width)
                {
                    rect.X -= 10;
                }
                string sz1 = ((devalue * index)).ToString("f2");
                fontSizeaxisX = ShareElement.GetSuitableFontSize(backBufferGraphics, ("微软雅黑"), sz1, new System.Drawing.Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));
                using System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fontSizeaxisX);
                backBufferGraphics.DrawString(sz1, font, System.Drawing.Brushes.Black, rect, strFormatY);

                // Each major tick gets minor ticks at fifths of a division back toward the
                // previous one; j = 0 redraws the major position with a shorter mark.
                for (int j = 0; j < 5; j++)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + valuex - peixelRange / 5.0f * j, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + valuex - peixelRange / 5.0f * j, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                }
                index++;
                valuex += peixelRange;
            }
            // If the last major tick did not land on the axis end, minor ticks continue in fifths
            // of a division up to the width.
            valuex -= peixelRange;
            if (!(Math.Abs(valuex - RectAxis.Width) < 0.000001))
            {
                float szvalue = valuex + peixelRange / 5.0f;
                while (szvalue < RectAxis.Width || Math.Abs(szvalue - RectAxis.Width) < 0.000001)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + szvalue, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + szvalue, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 2));
                    szvalue += (peixelRange / 5.0f);
                }
            }
            // The unit text sits just past the right end of the bottom axis, in the right margin.
            System.Drawing.RectangleF rectlast = new System.Drawing.RectangleF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height - 5, 30, 20);
            fontSizeaxisX = ShareElement.GetSuitableFontSize(backBufferGraphics, ("微软雅黑"), Unit, new System.Drawing.Rectangle((int)rectlast.X, (int)rectlast.Y, (int)rectlast.Width, (int)rectlast.Height));
            using System.Drawing.Font unitFont = new System.Drawing.Font("微软雅黑", fontSizeaxisX);
            backBufferGraphics.DrawString(Unit, unitFont, System.Drawing.Brushes.Black, rectlast, strFormatX);
        }
        /// <summary>
        /// Treats sample count times interval as microseconds and steps the unit up by thousands,
        /// at most twice. Example: 999 stays us with divisor 1; 2048 becomes ms with divisor 1000;
        /// 5000000 becomes s with divisor 1000000. Values still at or above 1000 s stay in seconds.
        /// </summary>
        private void ComputeUnit()
        {
            float szvalue = _Int32SampleNumber * _FSampleInterval;

            Unit = "us";
            m_ndividedby = 1;
            while (szvalue >= 1000)
            {
                szvalue = szvalue / 1000.0f;
                if (Unit == "us")
                {
                    Unit = "ms";
                    m_ndividedby *= 1000;
                    continue;
                }
                else if (Unit == "ms")
                {
                    m_ndividedby *= 1000;
                    Unit = "s";
                    continue;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Draws the channel tag in the top-left 27x20 box: red fill when BisSelect is true, a
        /// border, and "CurIndex/total" such as "2/3". The font size comes from
        /// ShareElement.GetSuitableFontSize for that box.
        /// </summary>
        private void DrawWaveTag(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen)
        {
            System.Drawing.Rectangle RectDisplayMsg = new System.Drawing.Rectangle(3, 3, 27, 20);
            if (BisSelect)
            {
                backBufferGraphics.FillRectangle(System.Drawing.Brushes.Red, RectDisplayMsg);
            }
            backBufferGraphics.DrawRectangle(pen, RectDisplayMsg);
            string sz1 = string.Empty;
            if (I32WaveTotalNumber == 0)
            {
                sz1 = CurIndex.ToString() + "/" + 3.ToString();
            }
            else
            {
                sz1 = CurIndex.ToString() + "/" + I32WaveTotalNumber.ToString();
            }

            using System.Drawing.StringFormat strFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.DirectionRightToLeft);
            strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            strFormat.Alignment = System.Drawing.StringAlignment.Center;
            float fontsize = ShareElement.GetSuitableFontSize(backBufferGraphics, ("黑体"), sz1, RectDisplayMsg);
            using System.Drawing.Font font = new System.Drawing.Font("黑体", fontsize);
            backBufferGraphics.DrawString(sz1, font, System.Drawing.Brushes.Black, RectDisplayMsg, strFormat);
        }

        /// <summary>
        /// Builds a bottom-aligned, non-wrapping format for the message area in the right margin;
        /// DrawWave calls it after the axes.
        /// </summary>
        private void DrawDisplayMsg(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle rectDisplayMsg)
        {
            using System.Drawing.StringFormat strFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
            strFormat.LineAlignment = System.Drawing.StringAlignment.Far;
            strFormat.Alignment = System.Drawing.StringAlignment.Near;
        }

        private void DrawWave(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle RectAxis)
        {
        }
    }
}
