/*
 * Draws a fixed schematic with System.Drawing straight into the back buffer of a WPF
 * WriteableBitmap. The figure has a gray block with two green upright bars joined by a bracket on
 * top, a pink circle and bar at the upper left, and a double-headed arrow labelled ΔL. On screen,
 * changes to size or to properties flagged SampleOption set a dirty flag and queue RefreshStaff on
 * the dispatcher. RefreshStaff records the size, rebuilds the bitmap in DrawWave and invalidates,
 * and OnRender then only stretches that cached bitmap. ExportDoubleSpeedModel draws the same
 * figure at triple size into a bitmap the caller supplies, without touching the on-screen state.
 */
#pragma warning disable CA1416

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;


using OBDATEC.Tools;


namespace OBDATEC
{
    /// <summary>
    /// 双速探测前提，参数示意图
    /// </summary>
    public class DoubleSpeed : FrameworkElement
    {
        #region 变量与常数
        float _t1 = 20;
        float _t2 = 2000;
        float _L1 = 10;
        float _L2 = 10;
        float _L3 = 10;

        //桩的半径
        int _hammerRadius = 8;

        /// <summary>
        /// Set when a refresh is queued and cleared at the start of RefreshStaff. While it is set,
        /// further SampleOption changes do not queue another refresh, so a burst of changes
        /// collapses into one redraw.
        /// </summary>
        private bool _bsampleStatusDirty;
        /// <summary>
        /// Size recorded by RefreshStaff. DrawWave sizes the bitmap from it and OnRender stretches
        /// to it, so the two agree even if ActualWidth/ActualHeight move on before the next
        /// refresh.
        /// </summary>
        double _FactualHeight;
        double _FactualWidth;

        /// <summary>
        /// The on-screen bitmap, rebuilt by each DrawWave that passes its size check. While it is
        /// null, OnRender draws nothing.
        /// </summary>
        private WriteableBitmap _waveBitmap = null;

        int _CurSpeed;

        #endregion

        #region 重要属性

        /// <summary>
        /// 是否重新绘制
        /// </summary>
        public bool IsReDraw
        {
            // Setting this to true schedules a redraw through OnPropertyChanged. RefreshStaff sets
            // it back to false when finished, and OnPropertyChanged ignores that reset.
            get { return (bool)this.GetValue(IsReDrawProperty); }
            set { this.SetValue(IsReDrawProperty, value); }
        }

        /// <summary>
        /// 当前显示视图
        /// </summary>
        public DisplayView CurrentDisplayView
        {
            // Registered with SampleOption, so a change only schedules a redraw; DrawWave does not
            // read this value.
            get { return (DisplayView)GetValue(CurrentDisplayViewProperty); }
            set { SetValue(CurrentDisplayViewProperty, value); }
        }

        #endregion

        #region 依赖属性
        /// <summary>
        /// The SampleOption flag in this metadata is what OnPropertyChanged checks to decide that a
        /// change needs a redraw. The default is false.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register("IsReDraw", typeof(bool), typeof(DoubleSpeed), new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty CurrentDisplayViewProperty = DependencyProperty.Register("CurrentDisplayView", typeof(DisplayView), typeof(DoubleSpeed),
           new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));

        #endregion

        static DoubleSpeed()
        {
            // Makes a theme style keyed by DoubleSpeed apply to this element.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleSpeed), new FrameworkPropertyMetadata(typeof(DoubleSpeed)));
        }

        public void ExportDoubleSpeedModel(ref WriteableBitmap waveBitmap, double width, double height)
        {
            //导出尺寸只用局部变量，不改动屏幕绘制所用的_FactualWidth/_FactualHeight
            double exportWidth = width*3;
            double exportHeight = height*3;

            // The tripled size must be at least 4 px wide and 2 px tall after truncation. For
            // example, height 0.5 gives exportHeight 1.5, (int)0.5 is 0, and the method returns.
            if ((int)(exportHeight - 1) < 1 || (int)(exportWidth - 1) < 3)
            {
                return;
            }

            waveBitmap = null;

            waveBitmap = DrawImageTool.CreateWriteableBitmap((int)exportWidth, (int)exportHeight, 96, 96);
            if (waveBitmap == null) return;
            int width1 = (int)exportWidth;
            int height1 = (int)exportHeight;

            using System.Drawing.Pen blackLine = new System.Drawing.Pen(System.Drawing.Color.Black, 2);

            using System.Drawing.SolidBrush blackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

            // The GDI+ Bitmap wraps the WPF back buffer through its pointer and stride, so drawing
            // writes straight into the WriteableBitmap. The buffer stays locked until AddDirtyRect
            // and Unlock. The 24-bit format given here must match the pixel layout
            // CreateWriteableBitmap gives the bitmap.
            waveBitmap.Lock();
            using (System.Drawing.Bitmap btemp = new System.Drawing.Bitmap(width1, height1, waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, waveBitmap.BackBuffer))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(btemp))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    using System.Drawing.Pen blackpen = new System.Drawing.Pen(System.Drawing.Color.Black);

                    //边框矩形
                    System.Drawing.Rectangle rect_3 = new System.Drawing.Rectangle(2, 0, width1 - 4, height1 - 5);

                    System.Drawing.Rectangle rect_1 = new System.Drawing.Rectangle(0, 0, width1, height1);
                    // Sets the gray block's corners with integer division. For a 600×300 export:
                    // x=100, x2=100+450=550, y1=37+225/5=82 and y2=37+225=262, so rect1 is
                    // (100,82,450,180).
                    int x = rect_1.Width / 6;
                    int x2 = (x + rect_1.Width * 3 / 4);
                    int y1 = rect_1.Height / 8 + rect_1.Height * 3 / 4 / 5;
                    int y2 = rect_1.Height / 8 + rect_1.Height * 3 / 4;
                    System.Drawing.Rectangle rect1 = new System.Drawing.Rectangle(x, y1, (x2 - x), y2 - y1);
                    g.DrawRectangle(blackLine, rect1);
                    using System.Drawing.SolidBrush graySolidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray);
                    g.FillRectangle(graySolidBrush, rect1);

                    // The bottom sixth of rect1 sets the text height. With rect1 (100,82,450,180),
                    // y3=82+150=232 against Bottom 262, a 30 px strip, which is divided by
                    // PrimaryScreen.ScaleX to give the starting font size.
                    int y3 = rect1.Top + rect1.Height * 5 / 6;
                    float fontsize22 = (rect1.Bottom - y3) / PrimaryScreen.ScaleX;
                    System.Drawing.Font font2 = new System.Drawing.Font("宋体", fontsize22);
                    System.Drawing.SizeF fsize2 = g.MeasureString("L1", font2);
                    //字号最小停在正数，否则字体构造异常
                    while (fsize2.Height > rect1.Bottom - y3 && fontsize22 > 0.5f)
                    {
                        fontsize22 = fontsize22 - 0.5f;
                        font2.Dispose();
                        font2 = new System.Drawing.Font("宋体", fontsize22);
                        fsize2 = g.MeasureString("L1", font2);
                    }

                    // The caption sits just inside the top-left corner of rect_3, in the same
                    // font, with its box widened by 1 px so the measured text does not clip.
                    fsize2 = g.MeasureString("示意图", font2);
                    System.Drawing.RectangleF fR2 = new System.Drawing.RectangleF(rect_3.Left + 1, rect_3.Top + 1, fsize2.Width + 1, fsize2.Height + 1);
                    g.DrawString("示意图", font2, blackBrush, fR2);

                    //起止点Y坐标
                    int ystart = rect1.Height / 8;
                    int yend = ystart * 6;
                    //桩的宽度（像素单位）
                    int hammerwidth = 10;
                    //起始掌桩点
                    int x0 = rect1.Left + rect1.Width / 3;
                    //中间掌桩点
                    int xmid = rect1.Left + rect1.Width / 2;
                    //终止掌桩点
                    int xend = rect1.Left + rect1.Width / 2 + yend;

                    using System.Drawing.SolidBrush greenSolidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.SpringGreen);
                    // A 10 px bar centred on xmid, one third of rect1's height tall, whose bottom
                    // rests on rect1's top edge. In the 180 px example it runs from y 22 to 82.
                    System.Drawing.Rectangle rect_2 = new System.Drawing.Rectangle(xmid - hammerwidth / 2, y1 - rect1.Height / 3, hammerwidth, rect1.Height / 3);
                    g.DrawRectangle(blackpen, rect_2);
                    g.FillRectangle(greenSolidBrush, rect_2);

                    System.Drawing.Rectangle rect_3a = new System.Drawing.Rectangle(xend - hammerwidth / 2, y1 - rect1.Height / 3, hammerwidth, rect1.Height / 3);
                    g.DrawRectangle(blackpen, rect_3a);
                    g.FillRectangle(greenSolidBrush, rect_3a);

                    // Short ticks ystart/2 high above both bars, joined by a horizontal line, form
                    // a bracket over them.
                    g.DrawLine(blackpen, xmid, y1 - rect1.Height / 3, xmid, y1 - rect1.Height / 3 - ystart / 2);
                    g.DrawLine(blackpen, xend, y1 - rect1.Height / 3, xend, y1 - rect1.Height / 3 - ystart / 2);
                    g.DrawLine(blackpen, xmid, y1 - rect1.Height / 3 - ystart / 2, xend, y1 - rect1.Height / 3 - ystart / 2);

                    using System.Drawing.SolidBrush VioletRedSolidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.PaleVioletRed);
                    // A circle of diameter ystart with its right edge at x0 and its bottom
                    // touching rect1's top. In the example it is (228,60,22,22).
                    g.DrawEllipse(blackpen, x0 - ystart, rect1.Top - ystart, ystart, ystart);
                    g.FillEllipse(VioletRedSolidBrush, x0 - ystart, rect1.Top - ystart, ystart, ystart);

                    // A 4 px tall bar, 3·ystart wide, ending at the circle's left edge. Its top at
                    // Top−ystart/2−3 (82−11−3=68) puts it about level with the circle's centre at
                    // y 71.
                    System.Drawing.Rectangle RectTmp = new System.Drawing.Rectangle(x0 - ystart - ystart * 3, rect1.Top - ystart / 2 - 1 - 2, ystart * 3, 4);
                    g.DrawRectangle(blackpen, RectTmp);
                    g.FillRectangle(VioletRedSolidBrush, RectTmp);

                    // Ticks dropping ystart into the gray block under each bar, marking the two
                    // ends that the arrow below spans.
                    g.DrawLine(blackpen, xmid, y1 + 1, xmid, y1 + 1 + ystart);
                    g.DrawLine(blackpen, xend, y1 + 1, xend, y1 + 1 + ystart);

                    using System.Drawing.Pen linePentmp = new System.Drawing.Pen(System.Drawing.Color.Black);
                    // Arrowheads at both ends make the next line a two-way dimension arrow.
                    linePentmp.SetLineCap(System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.DashCap.Triangle);

                    g.DrawLine(linePentmp, xmid, rect1.Top + ystart / 2, xend, rect1.Top + ystart / 2);

                    fsize2 = g.MeasureString("ΔL", font2);
                    // Centres the ΔL label horizontally between xmid and xend, directly under the
                    // arrow.
                    System.Drawing.RectangleF fR22 = new System.Drawing.RectangleF((xmid + xend) / 2 - fsize2.Width / 2, rect1.Top + ystart / 2 + 1, fsize2.Width, fsize2.Height);
                    g.DrawString("ΔL", font2, blackBrush, fR22);
                    // font2 is not inside a using block, so it is released here after its last
                    // use.
                    font2.Dispose();

                    // Flush pushes pending GDI+ work into the shared back buffer before the WPF
                    // bitmap is marked dirty and unlocked.
                    g.Flush();
                    g.Dispose();
                }
            }
            // Marking the whole bitmap dirty while it is still locked makes WPF take up the new
            // pixels once Unlock runs.
            waveBitmap.AddDirtyRect(new Int32Rect(0, 0, width1, height1));
            waveBitmap.Unlock();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.NewValue == e.OldValue)
            {
                return;
            }

            string propertyName = e.Property.Name;
            // A size change always queues a refresh, even if one is already pending, so the new
            // size is picked up.
            if (string.Compare(propertyName, "ActualHeight") == 0 || string.Compare(propertyName, "ActualWidth") == 0)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                return;
            }

            // Ignores the reset to false that RefreshStaff itself performs. Without this return,
            // that reset would queue another refresh, whose own reset would queue yet another,
            // without end.
            if (string.Compare(propertyName, "IsReDraw") == 0 && IsReDraw == false)
            {
                return;
            }

            // Only properties whose metadata for this type is SampleMetadata with the SampleOption
            // flag trigger a redraw. Other property changes fall through with no effect.
            SampleMetadata metadata = e.Property.GetMetadata(typeof(DoubleSpeed)) as SampleMetadata;
            if (metadata != null && metadata.Options.HasFlag(SampleMetadataOptions.SampleOption))
            {
                {
                    // Coalesces the changes: a refresh already queued will pick up this change
                    // too.
                    if (!_bsampleStatusDirty)
                    {
                        _bsampleStatusDirty = true;
                        this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                    }
                }
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (_waveBitmap != null)
            {
                // No drawing work happens here. The cached bitmap is only stretched to the
                // recorded size and is rebuilt solely by RefreshStaff.
                drawingContext.DrawImage(_waveBitmap, new Rect(0, 0, _FactualWidth, _FactualHeight));
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Runs later on the dispatcher. The flag is cleared first so that changes made during the
        /// redraw can queue a new refresh. IsReDraw is reset last, after InvalidateVisual has asked
        /// for OnRender.
        /// </summary>
        private void RefreshStaff()
        {
            _bsampleStatusDirty = false;
            _FactualHeight = this.ActualHeight;
            _FactualWidth = this.ActualWidth;

            DrawWave();
            this.InvalidateVisual();
            IsReDraw = false;
        }

        /// <summary>
        /// 显示双速法示意图
        /// </summary>
        private void DrawWave()
        {
            // Below 4 px width or 2 px height after truncation, the earlier bitmap is kept, and
            // OnRender stretches it into the small area.
            if ((int)(this._FactualHeight - 1) < 1 || (int)(this._FactualWidth - 1) < 3)
            {
                return;
            }

            _waveBitmap = null;

            _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)this._FactualWidth, (int)this._FactualHeight, 96, 96);
            // If creation fails, _waveBitmap stays null and OnRender draws nothing until a later
            // refresh succeeds.
            if (_waveBitmap == null) return;
            int width1 = (int)_FactualWidth;
            int height1 = (int)_FactualHeight;

            using System.Drawing.Pen blackLine = new System.Drawing.Pen(System.Drawing.Color.Black, 2);

            using System.Drawing.SolidBrush blackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

            _waveBitmap.Lock();
            using (System.Drawing.Bitmap btemp = new System.Drawing.Bitmap(width1, height1, _waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _waveBitmap.BackBuffer))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(btemp))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    using System.Drawing.Pen blackpen = new System.Drawing.Pen(System.Drawing.Color.Black);

                    //边框矩形
                    System.Drawing.Rectangle rect_3 = new System.Drawing.Rectangle(2, 0, width1 - 4, height1 - 5);
                    // On screen, an outer border is drawn 2 px in from each side and 5 px short of
                    // the bottom.
                    g.DrawRectangle(blackpen, rect_3);

                    // From here the layout and drawing steps are the same as in
                    // ExportDoubleSpeedModel but use the screen size, so a change to the figure
                    // has to be made in both places.
                    System.Drawing.Rectangle rect_1 = new System.Drawing.Rectangle(0, 0, width1, height1);
                    int x = rect_1.Width / 6;
                    int x2 = (x + rect_1.Width * 3 / 4);
                    int y1 = rect_1.Height / 8 + rect_1.Height * 3 / 4 / 5;
                    int y2 = rect_1.Height / 8 + rect_1.Height * 3 / 4;
                    System.Drawing.Rectangle rect1 = new System.Drawing.Rectangle(x, y1, (x2 - x), y2 - y1);
                    g.DrawRectangle(blackLine, rect1);
                    using System.Drawing.SolidBrush graySolidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray);
                    g.FillRectangle(graySolidBrush, rect1);

                    int y3 = rect1.Top + rect1.Height * 5 / 6;
                    float fontsize22 = (rect1.Bottom - y3) / PrimaryScreen.ScaleX;
                    System.Drawing.Font font2 = new System.Drawing.Font("宋体", fontsize22);
                    System.Drawing.SizeF fsize2 = g.MeasureString("L1", font2);
                    //字号最小停在正数，否则字体构造异常
                    while (fsize2.Height > rect1.Bottom - y3 && fontsize22 > 0.5f)
                    {
                        fontsize22 = fontsize22 - 0.5f;
                        font2.Dispose();
                        font2 = new System.Drawing.Font("宋体", fontsize22);
                        fsize2 = g.MeasureString("L1", font2);
                    }

                    fsize2 = g.MeasureString("示意图", font2);
                    System.Drawing.RectangleF fR2 = new System.Drawing.RectangleF(rect_3.Left + 1, rect_3.Top + 1, fsize2.Width + 1, fsize2.Height + 1);
                    g.DrawString("示意图", font2, blackBrush, fR2);

                    //起止点Y坐标
                    int ystart = rect1.Height / 8;
                    // The bar spacing xend−xmid equals yend, which is six times one eighth of the
                    // block height.
                    int yend = ystart * 6;
                    //桩的宽度（像素单位）
                    int hammerwidth = 10;
                    //起始掌桩点
                    int x0 = rect1.Left + rect1.Width / 3;
                    //中间掌桩点
                    int xmid = rect1.Left + rect1.Width / 2;
                    //终止掌桩点
                    int xend = rect1.Left + rect1.Width / 2 + yend;

                    using System.Drawing.SolidBrush greenSolidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.SpringGreen);
                    System.Drawing.Rectangle rect_2 = new System.Drawing.Rectangle(xmid - hammerwidth / 2, y1 - rect1.Height / 3, hammerwidth, rect1.Height / 3);
                    g.DrawRectangle(blackpen, rect_2);
                    g.FillRectangle(greenSolidBrush, rect_2);

                    System.Drawing.Rectangle rect_3a = new System.Drawing.Rectangle(xend - hammerwidth / 2, y1 - rect1.Height / 3, hammerwidth, rect1.Height / 3);
                    g.DrawRectangle(blackpen, rect_3a);
                    g.FillRectangle(greenSolidBrush, rect_3a);

                    g.DrawLine(blackpen, xmid, y1 - rect1.Height / 3, xmid, y1 - rect1.Height / 3 - ystart / 2);
                    g.DrawLine(blackpen, xend, y1 - rect1.Height / 3, xend, y1 - rect1.Height / 3 - ystart / 2);
                    g.DrawLine(blackpen, xmid, y1 - rect1.Height / 3 - ystart / 2, xend, y1 - rect1.Height / 3 - ystart / 2);

                    using System.Drawing.SolidBrush VioletRedSolidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.PaleVioletRed);
                    g.DrawEllipse(blackpen, x0 - ystart, rect1.Top - ystart, ystart, ystart);
                    g.FillEllipse(VioletRedSolidBrush, x0 - ystart, rect1.Top - ystart, ystart, ystart);

                    // The pink bar stays level with the circle and ends at its left edge, for the
                    // same arithmetic as in the export method.
                    System.Drawing.Rectangle RectTmp = new System.Drawing.Rectangle(x0 - ystart - ystart * 3, rect1.Top - ystart / 2 - 1 - 2, ystart * 3, 4);
                    g.DrawRectangle(blackpen, RectTmp);
                    g.FillRectangle(VioletRedSolidBrush, RectTmp);

                    g.DrawLine(blackpen, xmid, y1 + 1, xmid, y1 + 1 + ystart);
                    g.DrawLine(blackpen, xend, y1 + 1, xend, y1 + 1 + ystart);

                    using System.Drawing.Pen linePentmp = new System.Drawing.Pen(System.Drawing.Color.Black);
                    linePentmp.SetLineCap(System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.DashCap.Triangle);

                    // The dimension arrow runs ystart/2 below the block top, between the two tick
                    // marks drawn just above.
                    g.DrawLine(linePentmp, xmid, rect1.Top + ystart / 2, xend, rect1.Top + ystart / 2);

                    fsize2 = g.MeasureString("ΔL", font2);
                    System.Drawing.RectangleF fR22 = new System.Drawing.RectangleF((xmid + xend) / 2 - fsize2.Width / 2, rect1.Top + ystart / 2 + 1, fsize2.Width, fsize2.Height);
                    g.DrawString("ΔL", font2, blackBrush, fR22);
                    // Released by hand because font2 may have been replaced inside the shrink
                    // loop.
                    font2.Dispose();
                }
            }
            // The whole-bitmap dirty rect is added before Unlock so that the next OnRender shows
            // the new figure.
            _waveBitmap.AddDirtyRect(new Int32Rect(0, 0, width1, height1));
            _waveBitmap.Unlock();            
        }        
    }
}
