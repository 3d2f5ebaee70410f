/*
 * A WPF element that draws a fixed formula for D into a WriteableBitmap and paints that bitmap in
 * OnRender. The formula is "D=" followed by a radical sign over a bracketed fraction
 * (C(t₂-t₁)+L₁)/2, squared, minus L₃², and then fResult in millimetres. Size changes and changes
 * to flagged dependency properties set a dirty flag and queue RefreshStaff on the dispatcher.
 * RefreshStaff captures ActualWidth/ActualHeight, redraws through DrawWave and invalidates the
 * visual. ExportFormula draws the same picture at a caller-given size into a caller-owned bitmap,
 * reusing the font size found by the last screen draw. DrawFormula draws everything after "D=" for
 * both paths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Drawing.Drawing2D;
using Point = System.Windows.Point;
using Color = System.Drawing.Color;
using Brushes = System.Drawing.Brushes;
using Pen = System.Drawing.Pen;
using Rectangle = System.Drawing.Rectangle;
using System.Drawing;

namespace OBDATEC
{
    public class Formula : FrameworkElement
    {
        /// <summary>
        /// Font size chosen by the last DrawWave after shrinking to fit; it stays 0 until the first
        /// screen draw, which is why ExportFormula falls back to 14.
        /// </summary>
        public float fFontSize { get; set; }
        /// <summary>
        /// Value printed after the formula, rounded to three decimals.
        /// </summary>
        public float fResult { get; set; }
        /// <summary>
        /// True while a RefreshStaff is queued and not yet run; only the flagged-property branch of
        /// OnPropertyChanged checks it, so several such changes collapse into one redraw.
        /// </summary>
        private bool _bsampleStatusDirty;
        /// <summary>
        /// Size captured by RefreshStaff; DrawWave sizes the bitmap from it and OnRender uses it as
        /// the destination rect, so the two always agree.
        /// </summary>
        private double _FactualHeight = 0;
        private double _FactualWidth = 0;
        /// <summary>
        /// Screen bitmap, null until the first DrawWave that passes the size guard and gets a
        /// bitmap.
        /// </summary>
        private WriteableBitmap _waveBitmap;

		/// <summary>
		/// Setting this to true queues a redraw through OnPropertyChanged because its metadata
		/// carries SampleOption; RefreshStaff sets it back to false afterwards.
		/// </summary>
		public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register(
            "IsReDraw",
            typeof(bool),
            typeof(Formula),
            new SampleMetadata(false, SampleMetadataOptions.SampleOption));

		public bool IsReDraw
		{
			get { return (bool)GetValue(IsReDrawProperty); }
			set { SetValue(IsReDrawProperty, value);}
		}

		/// <summary>
		/// Registered with SampleOption, so any change to it queues a redraw, although the drawing
		/// code does not read it.
		/// </summary>
		public static readonly DependencyProperty CurrentDisplayViewProperty = DependencyProperty.Register(
            "CurrentDisplayView",
            typeof (DisplayView),
            typeof (Formula),
            new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));

        public DisplayView CurrentDisplayView
        {
            get { return (DisplayView)GetValue(CurrentDisplayViewProperty); }
            set { SetValue(CurrentDisplayViewProperty, value); }
        }

        static Formula()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Formula), new FrameworkPropertyMetadata(typeof(Formula)));
        }

        //给各个视图报表调用,图片
        public void ExportFormula(ref WriteableBitmap waveBitmap, AnalyseWaveType analyseWaveType,
                                    double width, double height, int Int32LeftMargin, int Int32RightMargin, int Int32BottomMargin, int Int32UpMargin)
        {
            //导出尺寸只用局部变量，不改动屏幕绘制所用的_FactualWidth/_FactualHeight
            double exportWidth = width;
            double exportHeight = height;

            // After truncation the height must be at least 2 and the width at least 4 (for
            // example, a height of 1.9 gives (int)0.9 = 0 and returns); on this early return the
            // caller's bitmap reference is left unchanged.
            if (((int)(exportHeight - 1.0) < 1) ||
                                       ((int)(exportWidth - 1.0) < 3))
            {
                return;
            }

            #region

            // The caller's reference is replaced here, so if creation fails the caller receives
            // null.
            waveBitmap = null;
            waveBitmap = DrawImageTool.CreateWriteableBitmap((int)exportWidth, (int)exportHeight, 96, 96);
            if (waveBitmap == null)
            {
                return;
            }

            int nWidthSpan = (int)exportWidth;
            int nHeightSpan = (int)exportHeight;

            using System.Drawing.Pen blackPen = new System.Drawing.Pen(Color.Black, 2);

            using System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Color.Black);

            // The GDI+ Bitmap wraps the back buffer pointer and stride, so drawing writes straight
            // into the WriteableBitmap's pixels; the buffer must stay locked until AddDirtyRect
            // and Unlock below.
            waveBitmap.Lock();
            using (Bitmap bmp = new Bitmap(nWidthSpan, nHeightSpan, waveBitmap.BackBufferStride,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb,
                waveBitmap.BackBuffer))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;

                    using System.Drawing.Pen blackPen2 = new Pen(Color.Black);
                    blackPen2.Width = 0.5f;

                    //未在屏幕上绘制过时fFontSize为0，取屏幕绘制的起始字号
                    using System.Drawing.Font font = new Font("宋体", fFontSize > 0 ? fFontSize : 14.0f);

                    // The size of "C" is the layout unit for the whole picture, whose band is
                    // three letter heights tall.
                    SizeF fLetterCSize = g.MeasureString("C", font);

                    // Centres the three-row band vertically, for example height 120 and letter
                    // height 16 gives (120-48)/2 = 36, so "D=" sits on the middle row at 52.
                    float fRectV = ((float)nHeightSpan - 3.0f * fLetterCSize.Height) / 2.0f;

                    float fRectH = ((float)nWidthSpan - 20.0f * fLetterCSize.Height) / 2;

                    string strWave = "D=";

                    // "D=" gets a box two letter widths wide on the middle row, truncated to whole
                    // pixels; DrawFormula measures everything else from its right edge.
                    System.Drawing.Rectangle rectFormula = new Rectangle((int)fRectH,
                                                                        (int)(fRectV + fLetterCSize.Height),
                                                                        (int)(fLetterCSize.Width * 2f),
                                                                        (int)fLetterCSize.Height);

                    g.DrawString(strWave, font, brush, rectFormula);

                    DrawFormula(g, font, brush, blackPen2, rectFormula, fRectV, fLetterCSize);

                    // Flushes pending GDI+ work while the back buffer is still locked.
                    g.Flush();
                    g.Dispose();
                }
            }

            // Marks the whole bitmap changed so WPF picks up every pixel written through GDI+.
            waveBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, nWidthSpan, nHeightSpan));
            waveBitmap.Unlock();

            #endregion
        }

        #region Property Changed
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // These are compared as object references, so the early return happens only when both
            // are the same object, such as both null.
            if (e.NewValue == e.OldValue)
            {
                return;
            }

            string strProp = e.Property.Name;

            // A size change always queues a refresh, even when one is already pending.
            if (string.Compare(strProp, "ActualHeight") == 0 || 
                string.Compare(strProp, "ActualWidth") == 0)
            {
                _bsampleStatusDirty = true;
				this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
				return;
			}

			// RefreshStaff sets IsReDraw to false itself; without this return, that reset would
			// queue a further refresh.
			if (string.Compare(strProp, "IsReDraw") == 0 && !this.IsReDraw)
			{
				return;
			}

			// Only properties whose metadata is SampleMetadata with the SampleOption flag queue a
			// redraw, and only when none is pending.
			if (e.Property.GetMetadata(typeof(Formula)) is SampleMetadata metadata
			         && metadata.Options.HasFlag(SampleMetadataOptions.SampleOption)
			         && !_bsampleStatusDirty)
			{
				_bsampleStatusDirty = true;
				//检查，设计控件的属性时，多次刷新
				this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
			}

            
        }
		#endregion
		

		#region 重绘
		/// <summary>
		/// Paints the cached bitmap at the captured size; before the first refresh nothing is
		/// drawn.
		/// </summary>
		protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			if (_waveBitmap != null)
			{
				//绘图图形
				drawingContext.DrawImage(_waveBitmap, new Rect(0, 0, _FactualWidth, _FactualHeight));
			}
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
		}

		#endregion

		#region 私有方法

		/// <summary>
		/// 根据实际尺寸　刷新各部分的位置
		/// </summary>
		private void RefreshStaff()
		{
			// The flag is cleared first so that changes made after this point can queue a new
			// refresh.
			this._bsampleStatusDirty = false;
			this._FactualHeight = ActualHeight;
			this._FactualWidth = ActualWidth;
			//设置波形绘图区间
			DrawWave();
			this.InvalidateVisual();

			// Resetting makes a later assignment of true a real change again; the change to false
			// itself is ignored in OnPropertyChanged.
			this.IsReDraw = false;
		}


        private void DrawWave()
        {
            // Same minimum-size rule as ExportFormula: height at least 2 and width at least 4
            // after truncation.
            if (((int)(this._FactualHeight - 1.0) < 1) ||
                                       ((int)(this._FactualWidth - 1.0) < 3))
            {
                return;
            }

            #region 

            this._waveBitmap = null;
            this._waveBitmap = DrawImageTool.CreateWriteableBitmap((int)this._FactualWidth, (int)this._FactualHeight, 96, 96);
            if (this._waveBitmap == null)
            {
                return;
            }

            int nWidthSpan = (int)this._FactualWidth;
            int nHeightSpan = (int)this._FactualHeight;

            using System.Drawing.Pen blackPen = new System.Drawing.Pen(Color.Black, 2);

            using System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Color.Black);

            this._waveBitmap.Lock();
            using (Bitmap bmp = new Bitmap(nWidthSpan, nHeightSpan, _waveBitmap.BackBufferStride,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb,
                this._waveBitmap.BackBuffer))

            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    using System.Drawing.Pen blackPen2 = new Pen(Color.Black);

                    // Each screen draw starts again from size 14 and only shrinks, so the font
                    // never grows past 14 when the control gets larger.
                    fFontSize = 14.0f;
                    float fRectH, fRectV;

                    System.Drawing.Font font = new Font("宋体", fFontSize);

                    SizeF fLetterCSize = g.MeasureString("C", font);

                    // Shrinks in 0.5 steps until three letter heights fit the height; if "C"
                    // measured 20 px high in a 40 px control, 60 > 40, so the size keeps dropping
                    // until 3 × height ≤ 40. The 0.5 floor stops the loop.
                    while (true)
                    {
                        //字号最小停在正数，否则字体构造异常
                        if(fLetterCSize.Height*(2 + 1)>nHeightSpan && fFontSize > 0.5f)
                        {
                            fFontSize -= 0.5f;
                            font.Dispose();
                            font = new Font("宋体", fFontSize);
                            fLetterCSize = g.MeasureString("C", font);
                        }
                        else
                        {
                            break;
                        }
                    }

                    // The width check requires 25 letter widths to fit, while the centring below
                    // uses 20; font and measurement are renewed together on every step.
                    while (true)
                    {
                        if (fLetterCSize.Width * 25 > nWidthSpan && fFontSize > 0.5f)
                        {
                            fFontSize -= 0.5f;
                            font.Dispose();
                            font = new Font("宋体", fFontSize);
                            fLetterCSize = g.MeasureString("C", font);
                        }
                        else
                        {
                            break;
                        }
                    }

                    
                    // Centres the formula using the final letter size, so a shrunken font still
                    // lands in the middle.
                    fRectH = ((float)nWidthSpan - fLetterCSize.Width * 20.0f) / 2;
                    fRectV = ((float)nHeightSpan - fLetterCSize.Height * 3.0f) / 2.0f;
                    
                    string strWave = "D=";

                    // A RectangleF keeps fractional positions here, whereas ExportFormula passes a
                    // whole-pixel Rectangle.
                    System.Drawing.RectangleF rectFormula = new RectangleF(fRectH,
                                                                        fRectV + fLetterCSize.Height,
                                                                        fLetterCSize.Width * 2f,
                                                                        fLetterCSize.Height);

                    g.DrawString(strWave, font, brush, rectFormula);

                    DrawFormula(g, font, brush, blackPen2, rectFormula, fRectV, fLetterCSize);
                    // The font is disposed by hand because the loops reassign it, which a using
                    // declaration would not allow.
                    font.Dispose();
                }
            }

            this._waveBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, nWidthSpan, nHeightSpan));
            this._waveBitmap.Unlock();

            #endregion
        }

        /// <summary>
        /// 绘制“D=”之后的根式、公式与计算结果（屏幕绘制与导出图片共用）
        /// </summary>
        private void DrawFormula(Graphics g, System.Drawing.Font font, System.Drawing.Brush brush, System.Drawing.Pen blackPen2,
                                 RectangleF rectFormula, float fRectV, SizeF fLetterCSize)
        {
            // The bracket arm length is 8 px, capped at half a letter width, so the cap applies
            // only when "C" is narrower than 16 px.
            float fBracketLen = 8.0f;

            if (fBracketLen > 0.5 * fLetterCSize.Width)
            {
                fBracketLen = 0.5f * fLetterCSize.Width;
            }

            // The radical sign is a long stroke from the band top, 1.1 letter widths right of
            // "D=", down to the band bottom, then a stroke up to 2 heights, then a short tick.
            // Every point is relative to rectFormula.Right and fRectV, so the drawing scales with
            // the font.
            g.DrawLine(
                       blackPen2,
                       new PointF(rectFormula.Right + 1.1f * fLetterCSize.Width, fRectV),
                       new PointF(rectFormula.Right + 0.6f * fLetterCSize.Width, fRectV + 3.0f * fLetterCSize.Height));

            g.DrawLine(
                       blackPen2,
                       new PointF(rectFormula.Right + 0.6f * fLetterCSize.Width, fRectV + 3.0f * fLetterCSize.Height),
                       new PointF(rectFormula.Right + 0.1f * fLetterCSize.Width, fRectV + 2.0f * fLetterCSize.Height));

            g.DrawLine(
                       blackPen2,
                       new PointF(rectFormula.Right, fRectV + 2.1f * fLetterCSize.Height),
                       new PointF(rectFormula.Right + 0.1f * fLetterCSize.Width, fRectV + 2.0f * fLetterCSize.Height));

            // The left bracket is a top arm, an upright and a bottom arm, 2 px right of the
            // radical's top, spanning 0.2 to 2.6 letter heights.
            g.DrawLine(blackPen2, 
                    new PointF(rectFormula.Right + 1.1f * fLetterCSize.Width+2, fRectV + 0.2f * fLetterCSize.Height),
                    new PointF(rectFormula.Right + 1.1f * fLetterCSize.Width + 2+fBracketLen, fRectV + 0.2f * fLetterCSize.Height));

            g.DrawLine(blackPen2,
                    new PointF(rectFormula.Right + 1.1f * fLetterCSize.Width + 2, fRectV + 0.2f * fLetterCSize.Height),
                    new PointF(rectFormula.Right + 1.1f * fLetterCSize.Width + 2, fRectV + 2.6f * fLetterCSize.Height));

            g.DrawLine(blackPen2,
                    new PointF(rectFormula.Right + 1.1f * fLetterCSize.Width + 2, fRectV + 2.6f * fLetterCSize.Height),
                    new PointF(rectFormula.Right + 1.1f * fLetterCSize.Width + 2+fBracketLen, fRectV + 2.6f * fLetterCSize.Height));


            // The numerator is measured so that the fraction bar, denominator and right bracket
            // follow its real width.
            string strWave = "C(t₂-t₁)+L₁";
            SizeF szText = new SizeF();
            szText = g.MeasureString(strWave, font);

            System.Drawing.RectangleF rectNumerator = new RectangleF(
                                                rectFormula.Right+ 1.1f * fLetterCSize.Width+fBracketLen+2, 
                                                fRectV + 0.2f * fLetterCSize.Height,
                                                szText.Width,
                                                fLetterCSize.Height);

            g.DrawString(strWave, font, brush, rectNumerator);

            // The fraction bar sits at 1.5 letter heights and is exactly as long as the numerator
            // box.
            g.DrawLine(
                        blackPen2,
                        new PointF(rectNumerator.Left, fRectV + 1.5f*fLetterCSize.Height),
                        new PointF(rectNumerator.Right, fRectV + 1.5f*fLetterCSize.Height));

            strWave = "2";
            // Centres the "2" under the bar: numerator left 100, width 80 and letter width 10 give
            // 100 + 40 - 5 = 135.
            System.Drawing.RectangleF rectDenominator = new RectangleF(
                                               (rectNumerator.Width)/2+ rectNumerator.Left - 0.5f * (fLetterCSize.Width),
                                               fRectV + 1.6f * fLetterCSize.Height,
                                               fLetterCSize.Width,
                                               fLetterCSize.Height);
            g.DrawString(strWave, font, brush, rectDenominator);

            // The right bracket mirrors the left one, from the numerator top down to the
            // denominator bottom (1.6 + 1 = 2.6 heights), matching the left bracket's range.
            g.DrawLine(blackPen2,
                   new PointF(rectNumerator.Right + fBracketLen + 2, rectNumerator.Top),
                   new PointF(rectNumerator.Right + 2, rectNumerator.Top));

            g.DrawLine(blackPen2,
                 new PointF(rectNumerator.Right + fBracketLen + 2, rectNumerator.Top),
                new PointF(rectNumerator.Right + fBracketLen + 2, rectDenominator.Bottom));

            g.DrawLine(blackPen2,
                new PointF(rectNumerator.Right + fBracketLen + 2, rectDenominator.Bottom),
                new PointF(rectNumerator.Right + 2, rectDenominator.Bottom));

            strWave = "²";

            // The square mark sits just past the right bracket at the numerator's top, so it
            // appears raised.
            System.Drawing.RectangleF rectSquare = new RectangleF(
                                                rectNumerator.Right + fBracketLen + 2,
                                                rectNumerator.Top,
                                                fLetterCSize.Width,
                                                fLetterCSize.Height);
            g.DrawString(strWave, font, brush, rectSquare);
            strWave = "-L₃²";
            szText = g.MeasureString(strWave, font);
            // "-L₃²" returns to the middle row, right after the square mark.
            System.Drawing.RectangleF rectMinusL3 = new RectangleF(rectSquare.Right,
                                                                  fRectV + fLetterCSize.Height,
                                                                  szText.Width,
                                                                  fLetterCSize.Height);

            g.DrawString(strWave, font, brush, rectMinusL3);

            // The radical's overbar runs from the top of its first stroke to the end of "-L₃²", so
            // it can only be drawn once that text has been measured.
            g.DrawLine(blackPen2,
                       new PointF(rectFormula.Right + 1.1f * fLetterCSize.Width, fRectV),
                       new PointF(rectMinusL3.Right, fRectV));

            //Append 
            strWave = string.Format("={0:F3}(mm)", this.fResult);
            szText = g.MeasureString(strWave, font);
            System.Drawing.RectangleF rectResult = new RectangleF(rectMinusL3.Right,
                                                                  fRectV + fLetterCSize.Height,
                                                                  szText.Width,
                                                                  fLetterCSize.Height);

            g.DrawString(strWave, font, brush, rectResult);
        }
		#endregion
	}
}
