/*
 * Draws a schematic of a test piece with a notch into a WPF WriteableBitmap. It does this by
 * wrapping the bitmap's locked back buffer in a System.Drawing bitmap and painting on it with
 * GDI+. On screen, OnPropertyChanged queues RefreshStaff on the dispatcher when the element's
 * actual size changes or when a property with SampleOption metadata changes (IsReDraw only when it
 * becomes true). RefreshStaff then calls DrawWave, which rebuilds _waveBitmap at the captured
 * size, and OnRender stretches that bitmap over the element. _bsampleStatusDirty is shared by
 * these steps so that several option changes fold into one queued refresh. ExportModelCrack
 * repeats the drawing into a caller's bitmap at 1.5 times a given size and leaves the on-screen
 * state alone.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Drawing;
using OBDATEC.Tools;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace OBDATEC
{
    public class ModelCrack : FrameworkElement
    {
        #region Private Field
        /// <summary>
        /// Set when a RefreshStaff call has been queued and cleared when that call runs. While it
        /// is set, option changes do not queue another call, but size changes queue one regardless.
        /// </summary>
        private bool _bsampleStatusDirty;

        private float _t1 = 20;
        private float _t2 = 2000;
        /// <summary>
        /// L1, L2 and L3 matter only through their ratios: they split two thirds of the diagram
        /// body's width between them, so the equal defaults of 10 give three equal segments.
        /// </summary>
        private float _L1 = 10;
        private float _L2 = 10;
        private float _L3 = 10;
        /// <summary>
        /// Default only: both drawing methods overwrite HammerRadius with one twelfth of the
        /// diagram body's height, so a value set from outside is replaced on the next draw.
        /// </summary>
        private int _hammerRadius = 8;

        //实际绘画高度
        private double _FactualHeight = 0;
        //实际绘画宽度
        private double _FactualWidth = 0;
        //波形bitmap
        private WriteableBitmap _waveBitmap = null;
        //当前使用速度
        private int _CurSpeed = 0;

        #endregion

        #region Public property
        //当前应力波速
        public int CurSpeed
        {
            get { return _CurSpeed; }
            set { _CurSpeed = value; }
        }
        public float T1
        {
            get { return _t1; }
            set { _t1 = value; }
        }
        public float T2
        {
            get { return _t2; }
            set { _t2 = value; }
        }
        public float L1
        {
            get { return _L1; }
            set { _L1 = value; }
        }
        public float L2
        {
            get { return _L2; }
            set { _L2 = value; }
        }
        public float L3
        {
            get { return _L3; }
            set { _L3 = value; }
        }
        /// <summary>
        /// Passed to DrawEllipse as both width and height, so on the picture this value is the
        /// hammer circle's diameter.
        /// </summary>
        public int HammerRadius
        {
            get { return _hammerRadius; }
            set { _hammerRadius = value; }
        }

        /// <summary>
        /// flag indicate whether the control need to be redrawn. marked as sample metadata
        /// </summary>
        public bool IsReDraw
        {
            get { return (bool)GetValue(IsReDrawProperty); }
            set { SetValue(IsReDrawProperty, value); }
        }

        /// <summary>
        /// Registered with SampleMetadata flagged SampleOption, so setting it to true sends
        /// OnPropertyChanged down the refresh path.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty =
            DependencyProperty.Register("IsReDraw",
            typeof(bool),
            typeof(ModelCrack),
            new SampleMetadata(false, SampleMetadataOptions.SampleOption));


        //track the current displayview( main or preview        
        public DisplayView CurrentDisplayView
        {
            get { return (DisplayView)GetValue(CurrentDisplayViewProperty); }
            set { SetValue(CurrentDisplayViewProperty, value); }
        }

        /// <summary>
        /// Also carries SampleOption metadata, so switching the view queues a redraw the same way
        /// IsReDraw does.
        /// </summary>
        public static readonly DependencyProperty CurrentDisplayViewProperty =
            DependencyProperty.Register("CurrentDisplayView",
            typeof(DisplayView),
            typeof(ModelCrack),
            new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));
        #endregion

        #region Constructor

        /// <summary>
        /// Points the default style key at this type, so a style keyed by ModelCrack in the
        /// resources applies to it.
        /// </summary>
        static ModelCrack()
        {
            // Override the metadata of the DefaultStyleKey property.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModelCrack),
                new FrameworkPropertyMetadata(typeof(ModelCrack)));
        }

        public ModelCrack()
            : base()
        {
        }
        #endregion

        #region Public Method

        /// <summary>
        /// 按给定宽高的1.5倍创建bitmap，并将示意图绘制到其中
        /// </summary>
        public void ExportModelCrack(ref WriteableBitmap waveBitmap, double width, double height)
        {
            //导出尺寸只用局部变量，不改动屏幕绘制所用的_FactualWidth/_FactualHeight
            double exportWidth = width * 1.5;
            // The export size is 1.5 times the requested size; a request of 400 by 200 gives a
            // bitmap of 600 by 300 pixels at 96 DPI.
            double exportHeight =  height * 1.5;

            // Casting truncates, so this needs a height of at least 2 and a width of at least 4.
            // For smaller requests the method returns before touching the caller's reference.
            if ((int)(exportHeight - 1) < 1 || (int)(exportWidth - 1) < 3)
                return;

            // From here on the caller's reference is replaced; if creation yields null, the caller
            // gets null back.
            waveBitmap = null;
            waveBitmap = DrawImageTool.CreateWriteableBitmap((int)exportWidth, (int)exportHeight, 96, 96);
            if (waveBitmap == null)
                return;
            int width1 = (int)exportWidth;
            int height1 = (int)exportHeight;


            using Pen _waveRightPen = new Pen(System.Drawing.Color.Black, 2.0F);
            using SolidBrush solidBrush = new SolidBrush(System.Drawing.Color.Black);
            // The back buffer may only be written between Lock and Unlock. The GDI+ bitmap below
            // draws straight into that memory, with no copy, and it is disposed before Unlock.
            waveBitmap.Lock();
            // The stride comes from the WriteableBitmap so rows line up. GDI+ writes 24-bit pixels
            // here, so the WriteableBitmap's own format must have the same byte layout for the
            // picture to come out right.
            using (System.Drawing.Bitmap modelCrackBitmap = new System.Drawing.Bitmap(width1, height1, waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, waveBitmap.BackBuffer))
            {
                using (Graphics graphic = Graphics.FromImage(modelCrackBitmap))
                {
                    graphic.SmoothingMode = SmoothingMode.AntiAlias;
                    using Pen pen = new Pen(System.Drawing.Color.Black);

                    // No frame is drawn in the export; frameRect serves only to place the title at
                    // its top-left corner.
                    System.Drawing.Rectangle frameRect = new System.Drawing.Rectangle(2, 0, width1 - 4, height1 - 5);
                    System.Drawing.Rectangle paintRect = new System.Drawing.Rectangle(0, 0, width1, height1);
                    //绘图主区域
                    float summ = L1 + L2 + L3;
                    // The diagram body spans the middle three quarters of the width and starts one
                    // fifth of the way into the middle three quarters of the height. For 800 by
                    // 400: left is 100, right is 700, up is 50 + 60 = 110 and down is 350, so rect
                    // is 600 by 240 at (100, 110).
                    int left = paintRect.Width / 8;
                    int right = left + paintRect.Width * 3 / 4;
                    int up = paintRect.Height / 8 + paintRect.Height * 3 / 4 / 5;
                    int down = paintRect.Height / 8 + paintRect.Height * 3 / 4;

                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(left, up, right - left, down - up);
                    //求取符合拉伸要求的字体大小
                    int yWordDisplay = rect.Top + rect.Height * 5 / 6;
                    // The bottom sixth of rect is the label band. With rect 240 high, yWordDisplay
                    // is 110 + 200 = 310, which leaves 40 units; that height divided by
                    // PrimaryScreen.ScaleX is the starting font size.
                    float fontSize = (rect.Bottom - yWordDisplay) / PrimaryScreen.ScaleX;

                    Font gdiFont = new Font("宋体", fontSize);
                    SizeF sizeF = graphic.MeasureString("L1", gdiFont);
                    // Shrinks the size in steps of 0.5 until the measured height of "L1" fits the
                    // band. The fitted font and sizeF then serve every label and the title, so all
                    // text shares one size.
                    while (true)
                    {
                        //字号最小停在正数，否则字体构造异常
                        if (sizeF.Height <= rect.Bottom - yWordDisplay || fontSize <= 0.5f)
                            break;
                        fontSize -= 0.5f;
                        gdiFont.Dispose();
                        gdiFont = new Font("宋体", fontSize);
                        sizeF = graphic.MeasureString("L1", gdiFont);
                    }

                    SizeF titleF = graphic.MeasureString("示意图", gdiFont);
                    RectangleF titleRect = new RectangleF(frameRect.Left + 1, frameRect.Top + 1,
                        titleF.Width + 1, titleF.Height + 1);
                    graphic.DrawString("示意图", gdiFont, solidBrush, titleRect);

                    //求绘图点
                    int x4L1L2Incur = rect.Left + rect.Width / 6;
                    // x4L1L2Incur sits one sixth of the way into rect, the L1, L3 and L2 segments
                    // share the next two thirds in proportion to their lengths, and x4D lies a
                    // quarter of the way from x4L2 to the right edge. With rect spanning 100 to
                    // 700 and lengths of 10 each, the positions are 200, 333, 466, 600 and 625.
                    int x4L2Incur = (int)(x4L1L2Incur + L1 / summ * (rect.Width * 2 / 3));
                    int x4L1_2L3 = (int)(x4L1L2Incur + (L1 + L3) / summ * (rect.Width * 2 / 3));
                    int x4L2 = x4L1L2Incur + rect.Width * 2 / 3;
                    int x4D = x4L2 + (right - x4L2) / 4;

                    // The top edge is split with a two-pixel gap at x4L1_2L3, so no line closes
                    // the notch opening.
                    graphic.DrawLine(pen, left, up, x4L1_2L3 - 1, up);
                    graphic.DrawLine(pen, x4L1_2L3 + 1, up, right, up);
                    graphic.DrawLine(pen, left, up, left, down);
                    graphic.DrawLine(pen, right, up, right, down);
                    graphic.DrawLine(pen, left, down, right, down);

                    // The notch sides run from the edges of that gap down to a tip three quarters
                    // of the way into rect. A horizontal line then runs from the tip to x4D and
                    // forms the base of the depth arrow.
                    graphic.DrawLine(pen, x4L1_2L3 - 1, up, x4L1_2L3, rect.Top + rect.Height * 3 / 4);
                    graphic.DrawLine(pen, x4L1_2L3 + 1, up, x4L1_2L3, rect.Top + rect.Height * 3 / 4);
                    graphic.DrawLine(pen, x4L1_2L3, rect.Top + rect.Height * 3 / 4, x4D, rect.Top + rect.Height * 3 / 4);
                    //绘制实际应力波
                    //绘制传感器

                    using SolidBrush sensorBrush = new SolidBrush(System.Drawing.Color.SpringGreen);
                    // Each sensor box is one twelfth of rect's height wide and one sixth high,
                    // centered on its marker and standing on the top edge. For rect 240 high that
                    // is 20 by 40, starting 10 to the left of x4L1L2Incur or x4L2.
                    System.Drawing.Rectangle sensorRect = new System.Drawing.Rectangle(x4L1L2Incur - rect.Height / 24, up - rect.Height / 6,
                        rect.Height / 12, rect.Height / 6);
                    graphic.DrawRectangle(pen, sensorRect);
                    graphic.FillRectangle(sensorBrush, sensorRect);
                    System.Drawing.Rectangle sensorStartRect = new System.Drawing.Rectangle(x4L2 - rect.Height / 24, up - rect.Height / 6,
                        rect.Height / 12, rect.Height / 6);
                    graphic.DrawRectangle(pen, sensorStartRect);
                    graphic.FillRectangle(sensorBrush, sensorStartRect);

                    //绘制HammerRadius
                    HammerRadius = rect.Height / 12;
                    using SolidBrush hammerBrush = new SolidBrush(System.Drawing.Color.PaleVioletRed);
                    // The hammer circle is centered on x4L2Incur, with its bottom one unit above
                    // the top of rect.
                    graphic.DrawEllipse(pen, x4L2Incur - HammerRadius / 2, rect.Top - HammerRadius - 1,
                        HammerRadius, HammerRadius);
                    graphic.FillEllipse(hammerBrush, x4L2Incur - HammerRadius / 2, rect.Top - HammerRadius - 1,
                        HammerRadius, HammerRadius);

                    //绘制标记线
                    using Pen linepen = new Pen(System.Drawing.Color.Black);
                    // A custom pattern of 3 on and 3 off, in multiples of the pen width, gives the
                    // dashed marker lines.
                    linepen.DashStyle = DashStyle.Custom;
                    linepen.DashPattern = new float[] { 3, 3 };
                    graphic.DrawLine(linepen, x4L1L2Incur, up, x4L1L2Incur, down);  //T1
                    graphic.DrawLine(linepen, x4L2Incur, up, x4L2Incur, down);  //T2
                    // The notch marker starts at the notch tip rather than at the top edge, so it
                    // does not cross the notch.
                    graphic.DrawLine(linepen, x4L1_2L3, rect.Top + rect.Height * 3 / 4, x4L1_2L3, down);
                    graphic.DrawLine(linepen, x4L2, up, x4L2, down);  //L2
                    //线宽为0 用GDI+绘图要考虑：1.例如画笔的宽度为1，起始和终止点坐标都为整数，则执行画线命令后线的宽度会为2个像素
                    //2.例如画笔的宽度为1，起始和终止点坐标都为的反常规的小数，则执行画线命令后不会划线。
                    using Pen widthPen = new Pen(System.Drawing.Color.Black);
                    // Arrowheads at both ends turn each segment into a dimension line along the
                    // label band.
                    widthPen.SetLineCap(LineCap.ArrowAnchor, LineCap.ArrowAnchor, DashCap.Triangle);
                    graphic.DrawLine(widthPen, x4L1L2Incur, yWordDisplay, x4L2Incur, yWordDisplay);
                    graphic.DrawLine(widthPen, x4L2Incur, yWordDisplay, x4L1_2L3, yWordDisplay);
                    graphic.DrawLine(widthPen, x4L1_2L3, yWordDisplay, x4L2, yWordDisplay);
                    graphic.DrawLine(widthPen, x4D, rect.Top + rect.Height * 3 / 4, x4D, rect.Top);



                    // Each label is centered in its segment: the segment start plus half of the
                    // space left after the text width. For L1 between 200 and 333 with text 20
                    // wide, x is 200 + 56.5 = 256.5.
                    RectangleF r4L1Text = new RectangleF(x4L1L2Incur + (x4L2Incur - x4L1L2Incur - sizeF.Width) / 2,
                        yWordDisplay, sizeF.Width, down - yWordDisplay);
                    graphic.DrawString("L1", gdiFont, solidBrush, r4L1Text);
                    RectangleF r4L3Text = new RectangleF(x4L2Incur + (x4L1_2L3 - x4L2Incur - sizeF.Width) / 2,
                        yWordDisplay, sizeF.Width, down - yWordDisplay);
                    graphic.DrawString("L3", gdiFont, solidBrush, r4L3Text);
                    RectangleF r4L2Text = new RectangleF(x4L1_2L3 + (x4L2 - x4L1_2L3 - sizeF.Width) / 2, yWordDisplay,
                        sizeF.Width, down - yWordDisplay);
                    graphic.DrawString("L2", gdiFont, solidBrush, r4L2Text);
                    // D is placed just right of x4D and vertically centered on the span from
                    // rect.Top to the notch tip; its box reaches to the image's right edge.
                    RectangleF r4DText = new RectangleF(x4D, rect.Top + (rect.Height * 3 / 4 - sizeF.Height) / 2,
                        paintRect.Right - x4D, sizeF.Height);
                    graphic.DrawString("D", gdiFont, solidBrush, r4DText);

                    using Pen tipsPen = new Pen(System.Drawing.Color.DodgerBlue);
                    tipsPen.StartCap = LineCap.NoAnchor;
                    tipsPen.EndCap = LineCap.ArrowAnchor;
                    // Blue arrows trace two paths. One runs directly from the hammer point left to
                    // the first sensor marker, 10 units below rect.Top. The other runs down to the
                    // notch tip and back up to the second sensor at x4L2.
                    graphic.DrawLine(tipsPen, x4L2Incur, rect.Top + 10, x4L1L2Incur, rect.Top + 10);
                    graphic.DrawLine(tipsPen, x4L2Incur, rect.Top, x4L1_2L3, rect.Top + rect.Height * 3 / 4);
                    graphic.DrawLine(tipsPen, x4L1_2L3, rect.Top + rect.Height * 3 / 4, x4L2, rect.Top);
                    // The font is not in a using block because the fitting loop replaces it, so it
                    // is released by hand here.
                    gdiFont.Dispose();
                    graphic.Flush();
                    graphic.Dispose();

                }
            }
            // Marking the whole area dirty before Unlock makes WPF pick up the new pixels.
            waveBitmap.AddDirtyRect(new Int32Rect(0, 0, width1, height1));
            waveBitmap.Unlock();
        }
        #endregion

        #region Override

        /// <summary>
        /// Called for every dependency property change; the checks below narrow it to size changes
        /// and properties with SampleOption metadata.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue) return;

            var policyPropertyName = e.Property.Name;
            // A size change queues a refresh even when one is already pending. The queued call
            // reads ActualWidth and ActualHeight when it runs, not when it was queued.
            if (string.Compare(policyPropertyName, "ActualHeight") == 0 || string.Compare(policyPropertyName, "ActualWidth") == 0)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                return;
            }

            //如果不采用IsReDraw.则可以忽略
            if (string.Compare(policyPropertyName, "IsReDraw") == 0 && IsReDraw == false)
                return;

            // Properties registered with any other metadata type give null here and are ignored.
            SampleMetadata md = e.Property.GetMetadata(typeof(ModelCrack)) as SampleMetadata;
            if (md != null && md.Options.HasFlag(SampleMetadataOptions.SampleOption))
            {
                // only when there is no pending sample action, we can change the sample option status
                if (!_bsampleStatusDirty)
                {
                    // The flag makes a burst of option changes, made before the queued call runs,
                    // produce a single RefreshStaff call.
                    _bsampleStatusDirty = true;
                    this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                }
            }
        }

        /// <summary>
        /// Draws only the cached bitmap; before the first successful DrawWave, nothing is drawn.
        /// </summary>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_waveBitmap != null)
            {
                // The bitmap is created at the truncated integer size and 96 DPI, so one pixel
                // maps to one device-independent unit, and a fractional actual size stretches it
                // slightly.
                drawingContext.DrawImage(_waveBitmap, new Rect(0, 0, _FactualWidth, _FactualHeight));
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Runs on the dispatcher after being queued. Clearing the flag first lets changes made
        /// during the redraw queue another call.
        /// </summary>
        private void RefreshStaff()
        {
            _bsampleStatusDirty = false;
            _FactualHeight = this.ActualHeight;
            _FactualWidth = this.ActualWidth;

            DrawWave();
            this.InvalidateVisual();
            // Resetting to false lets a later true count as a change again. The notification this
            // raises stops at the IsReDraw check in OnPropertyChanged.
            IsReDraw = false;
        }
        
        /// <summary>
        /// Rebuilds _waveBitmap at the size captured by RefreshStaff, with the same layout as
        /// ExportModelCrack plus a frame around the whole image.
        /// </summary>
        private void DrawWave()
        {
            // A size that is too small returns before _waveBitmap is replaced, so OnRender keeps
            // showing the previous bitmap stretched to the new size.
            if ((int)(_FactualHeight - 1) < 1 || (int)(_FactualWidth - 1) < 3)
                return;

            _waveBitmap = null;
            _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);
            if (_waveBitmap == null)
                return;
            // Lengths are checked after the new bitmap is stored. A non-positive length therefore
            // leaves a fresh bitmap with no diagram in place of the old one. The check also keeps
            // summ above zero for the divisions below.
            if (L1 <= 0 || L2 <= 0 || L3 <= 0)
                return;

            int width = (int)_FactualWidth;
            int height = (int)_FactualHeight;
            using Pen _waveRightPen = new Pen(System.Drawing.Color.Black, 2.0F);
            using SolidBrush solidBrush = new SolidBrush(System.Drawing.Color.Black);
            _waveBitmap.Lock();
            using (System.Drawing.Bitmap modelCrackBitmap = new System.Drawing.Bitmap(width, height, _waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _waveBitmap.BackBuffer))
            {
                using (Graphics graphic = Graphics.FromImage(modelCrackBitmap))
                {
                    graphic.SmoothingMode = SmoothingMode.AntiAlias;

                    using Pen pen = new Pen(System.Drawing.Color.Black);

                    // The frame is inset 2 on the left and right and ends 5 above the bottom.
                    System.Drawing.Rectangle frameRect = new System.Drawing.Rectangle(2, 0, width - 4, height - 5);
                    graphic.DrawRectangle(pen, frameRect);
                    System.Drawing.Rectangle paintRect = new System.Drawing.Rectangle(0, 0, width, height);
                    //绘图主区域
                    float summ = L1 + L2 + L3;
                    // Same proportions as the export. For a 400 by 200 element: left is 50, right
                    // is 350, up is 25 + 30 = 55 and down is 175, so rect is 300 by 120.
                    int left = paintRect.Width / 8;
                    int right = left + paintRect.Width * 3 / 4;
                    int up = paintRect.Height / 8 + paintRect.Height * 3 / 4 / 5;
                    int down = paintRect.Height / 8 + paintRect.Height * 3 / 4;

                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(left, up, right - left, down - up);
                    //求取符合拉伸要求的字体大小
                    int yWordDisplay = rect.Top + rect.Height * 5 / 6;
                    // Here yWordDisplay is 55 + 100 = 155, which leaves a band of 20 units above
                    // rect.Bottom at 175.
                    float fontSize = (rect.Bottom - yWordDisplay) / PrimaryScreen.ScaleX;

                    Font gdiFont = new Font("宋体", fontSize);
                    SizeF sizeF = graphic.MeasureString("L1", gdiFont);
                    while (true)
                    {
                        //字号最小停在正数，否则字体构造异常
                        if (sizeF.Height <= rect.Bottom - yWordDisplay || fontSize <= 0.5f)
                            break;
                        fontSize -= 0.5f;
                        gdiFont.Dispose();
                        gdiFont = new Font("宋体", fontSize);
                        sizeF = graphic.MeasureString("L1", gdiFont);
                    }

                    SizeF titleF = graphic.MeasureString("示意图", gdiFont);
                    RectangleF titleRect = new RectangleF(frameRect.Left + 1, frameRect.Top + 1,
                        titleF.Width + 1, titleF.Height + 1);
                    graphic.DrawString("示意图", gdiFont, solidBrush, titleRect);

                    //求绘图点
                    int x4L1L2Incur = rect.Left + rect.Width / 6;
                    // Positions are truncated to integers, and x4L2 is computed on its own, so the
                    // last segment takes up any rounding. With lengths 10, 20 and 10 (sum 40) and
                    // a 200-wide share starting at 100, x4L2Incur is 150, x4L1_2L3 is 200 and x4L2
                    // is 300.
                    int x4L2Incur = (int)(x4L1L2Incur + L1 / summ * (rect.Width * 2 / 3));
                    int x4L1_2L3 = (int)(x4L1L2Incur + (L1 + L3) / summ * (rect.Width * 2 / 3));
                    int x4L2 = x4L1L2Incur + rect.Width * 2 / 3;
                    int x4D = x4L2 + (right - x4L2) / 4;

                    graphic.DrawLine(pen, left, up, x4L1_2L3 - 1, up);
                    graphic.DrawLine(pen, x4L1_2L3 + 1, up, right, up);
                    graphic.DrawLine(pen, left, up, left, down);
                    graphic.DrawLine(pen, right, up, right, down);
                    graphic.DrawLine(pen, left, down, right, down);

                    // In the 400 by 200 case the notch tip lies at 55 + 90 = 145.
                    graphic.DrawLine(pen, x4L1_2L3 - 1, up, x4L1_2L3, rect.Top + rect.Height * 3 / 4);
                    graphic.DrawLine(pen, x4L1_2L3 + 1, up, x4L1_2L3, rect.Top + rect.Height * 3 / 4);
                    graphic.DrawLine(pen, x4L1_2L3, rect.Top + rect.Height * 3 / 4, x4D, rect.Top + rect.Height * 3 / 4);
                    //绘制实际应力波

                    //绘制传感器
                    using SolidBrush sensorBrush = new SolidBrush(System.Drawing.Color.SpringGreen);
                    // In the 400 by 200 case the sensor boxes are 10 wide and 20 high, shifted 5
                    // to the left of their markers.
                    System.Drawing.Rectangle sensorRect = new System.Drawing.Rectangle(x4L1L2Incur - rect.Height / 24, up - rect.Height / 6,
                        rect.Height / 12, rect.Height / 6);
                    graphic.DrawRectangle(pen, sensorRect);
                    graphic.FillRectangle(sensorBrush, sensorRect);
                    System.Drawing.Rectangle sensorStartRect = new System.Drawing.Rectangle(x4L2 - rect.Height / 24, up - rect.Height / 6,
                        rect.Height / 12, rect.Height / 6);
                    graphic.DrawRectangle(pen, sensorStartRect);
                    graphic.FillRectangle(sensorBrush, sensorStartRect);

                    //绘制HammerRadius
                    HammerRadius = rect.Height / 12;
                    using SolidBrush hammerBrush = new SolidBrush(System.Drawing.Color.PaleVioletRed);
                    // In the 400 by 200 case HammerRadius becomes 10, and the circle's bottom sits
                    // at 54, just above the top edge at 55.
                    graphic.DrawEllipse(pen, x4L2Incur - HammerRadius / 2, rect.Top - HammerRadius - 1,
                        HammerRadius, HammerRadius);
                    graphic.FillEllipse(hammerBrush, x4L2Incur - HammerRadius / 2, rect.Top - HammerRadius - 1, 
                        HammerRadius, HammerRadius);

                    //绘制标记线
                    using Pen linepen = new Pen(System.Drawing.Color.Black);
                    linepen.DashStyle = DashStyle.Custom;
                    linepen.DashPattern = new float[] { 3, 3 };
                    graphic.DrawLine(linepen, x4L1L2Incur, up, x4L1L2Incur, down);  //T1
                    graphic.DrawLine(linepen, x4L2Incur, up, x4L2Incur, down);  //T2
                    graphic.DrawLine(linepen, x4L1_2L3, rect.Top + rect.Height * 3 / 4, x4L1_2L3, down);
                    graphic.DrawLine(linepen, x4L2, up, x4L2, down);  //L2
                    //线宽为0 用GDI+绘图要考虑：1.例如画笔的宽度为1，起始和终止点坐标都为整数，则执行画线命令后线的宽度会为2个像素
                    //2.例如画笔的宽度为1，起始和终止点坐标都为的反常规的小数，则执行画线命令后不会划线。
                    using Pen widthPen = new Pen(System.Drawing.Color.Black);
                    widthPen.SetLineCap(LineCap.ArrowAnchor, LineCap.ArrowAnchor, DashCap.Triangle);
                    // These dimension lines sit on the top of the label band, at 155 in the 400 by
                    // 200 case.
                    graphic.DrawLine(widthPen, x4L1L2Incur, yWordDisplay, x4L2Incur, yWordDisplay);
                    graphic.DrawLine(widthPen, x4L2Incur, yWordDisplay, x4L1_2L3, yWordDisplay);
                    graphic.DrawLine(widthPen, x4L1_2L3, yWordDisplay, x4L2, yWordDisplay);
                    graphic.DrawLine(widthPen, x4D, rect.Top + rect.Height * 3 / 4, x4D, rect.Top);

                    RectangleF r4L1Text = new RectangleF(x4L1L2Incur + (x4L2Incur - x4L1L2Incur - sizeF.Width) / 2,
                        yWordDisplay, sizeF.Width, down - yWordDisplay);
                    graphic.DrawString("L1", gdiFont, solidBrush, r4L1Text);
                    RectangleF r4L3Text = new RectangleF(x4L2Incur + (x4L1_2L3 - x4L2Incur - sizeF.Width) / 2,
                        yWordDisplay, sizeF.Width, down - yWordDisplay);
                    graphic.DrawString("L3", gdiFont, solidBrush, r4L3Text);
                    RectangleF r4L2Text = new RectangleF(x4L1_2L3 + (x4L2 - x4L1_2L3 - sizeF.Width) / 2, yWordDisplay,
                        sizeF.Width, down - yWordDisplay);
                    graphic.DrawString("L2", gdiFont, solidBrush, r4L2Text);
                    RectangleF r4DText = new RectangleF(x4D, rect.Top + (rect.Height * 3 / 4 - sizeF.Height) / 2,
                        paintRect.Right - x4D, sizeF.Height);
                    graphic.DrawString("D", gdiFont, solidBrush, r4DText);

                    using Pen tipsPen = new Pen(System.Drawing.Color.DodgerBlue);
                    tipsPen.StartCap = LineCap.NoAnchor;
                    tipsPen.EndCap = LineCap.ArrowAnchor;
                    // The 10-unit offset is fixed and does not scale with the element's size.
                    graphic.DrawLine(tipsPen, x4L2Incur, rect.Top + 10, x4L1L2Incur, rect.Top + 10);
                    graphic.DrawLine(tipsPen, x4L2Incur, rect.Top, x4L1_2L3, rect.Top + rect.Height * 3 / 4);
                    graphic.DrawLine(tipsPen, x4L1_2L3, rect.Top + rect.Height * 3 / 4, x4L2, rect.Top);
                    gdiFont.Dispose();
                }
            }
            // Marks the whole bitmap dirty so the new pixels show once the buffer is unlocked.
            _waveBitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
            _waveBitmap.Unlock();
        }
        #endregion
    }
}
