/*
 * Draws a fixed diagram with GDI+ straight into a WriteableBitmap's back buffer: a grey rectangle,
 * a hanging strip above it, a round hammer head on a rod, an arrowed H marker and two arrowed wave
 * lines. On screen, size changes and changes to dependency properties flagged SampleOption queue
 * RefreshStaff on the dispatcher. RefreshStaff stores the current size, rebuilds _waveBitmap
 * through DrawWave and invalidates the visual so that OnRender paints it. ExportSingleSpeedModel
 * repeats the same layout at three times the requested size into a bitmap the caller passes in,
 * and leaves the on-screen fields alone.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using OBDATEC.Tools;
using System.Windows.Threading;

namespace OBDATEC
{
   public class SingleSpeed : FrameworkElement
    {
       float _t1 = 20, _t2 = 2000, _L1 = 10, _L2 = 10, _L3 = 10;
       /// <summary>
       /// Radius as its own comment describes it.
       /// </summary>
       int _hammerRadius = 8;// 弹性短棒半径

       //当前参数
       bool _bsampleStatusDirty=false;
       /// <summary>
       /// Size copied from ActualHeight/ActualWidth by RefreshStaff; DrawWave sizes the bitmap from
       /// it and OnRender scales to it, so both use the size of the last refresh even while a newer
       /// one is still queued.
       /// </summary>
       private double _FactualHeight;
       private double _FactualWidth;

       /// <summary>
       /// Bitmap that OnRender shows. DrawWave replaces it on every refresh, and it stays null
       /// until the first refresh that finds a large enough area.
       /// </summary>
       System.Windows.Media.Imaging.WriteableBitmap _waveBitmap;
       int _CurSpeed;//当前波速 

       #region 依赖属性相关代码

       #region IsReDraw
       /// <summary>
       /// Setting this to true only triggers a redraw because its metadata carries SampleOption.
       /// RefreshStaff sets it back to false when it finishes, and that change takes the early
       /// return in OnPropertyChanged.
       /// </summary>
       public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register("IsReDraw", typeof(bool), typeof(SingleSpeed), new SampleMetadata(false, SampleMetadataOptions.SampleOption));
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
       /// 当前视图
       /// </summary>
       public static readonly DependencyProperty CurrentDisplayViewProperty = DependencyProperty.Register("CurrentDisplayView", typeof(DisplayView), typeof(SingleSpeed), new SampleMetadata(DisplayView.Main, SampleMetadataOptions.SampleOption));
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
       
       /// <summary>
       /// Points the default style lookup at this type's own key, so a theme style keyed by
       /// SingleSpeed is the one applied.
       /// </summary>
       static SingleSpeed()
       {            
           DefaultStyleKeyProperty.OverrideMetadata(typeof(SingleSpeed), new FrameworkPropertyMetadata(typeof(SingleSpeed)));
       }

       /// <summary>
       /// 为了与Wpf代码的工整性,故将Word导出功能的生成函数名改为Draw+图像名
       /// 生成helm模型图
       /// </summary>
       /// <param name="waveBitmap"></param>
       /// <param name="width"></param>
       /// <param name="height"></param>
       public void ExportSingleSpeedModel(ref WriteableBitmap waveBitmap, double width, double height)
       {
           //导出尺寸只用局部变量，不改动屏幕绘制所用的_FactualWidth/_FactualHeight
           int nwidth = (int)(width * 3);
           // Everything is sized at three times the requested width and height, for example
           // 200×150 becomes a 600×450 bitmap. The ref argument is left untouched when the size is
           // too small. It is set to null if CreateWriteableBitmap returns null, and otherwise it
           // ends up holding a newly created bitmap.
           int nheight = (int)(height * 3);
           // Bails out below 2 pixels of height or 4 of width, since the nested layout would
           // otherwise collapse to zero or negative sizes.
           if ((nheight - 1 < 1) || (nwidth - 1 < 3))
           { //界面未就绪        
               return;
           }
           using System.Drawing.Pen blkPen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
           waveBitmap = null;
           waveBitmap = DrawImageTool.CreateWriteableBitmap(nwidth, nheight, 96, 96);
           if (waveBitmap == null)//不存在，或打开失败
           {
               return;
           }
           //bd画刷
           using System.Drawing.SolidBrush bd = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
           // Lock is needed before writing BackBuffer. The GDI+ bitmap below draws into that same
           // memory using the WriteableBitmap's stride, so its 24bpp format has to match the
           // pixels CreateWriteableBitmap allocates.
           waveBitmap.Lock();
           using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(nwidth, nheight, waveBitmap.BackBufferStride,
               System.Drawing.Imaging.PixelFormat.Format24bppRgb, waveBitmap.BackBuffer))
           {
               using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
               {
                   g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                   using System.Drawing.Pen blkPenTmp = new System.Drawing.Pen(System.Drawing.Color.Black);

                   // In the export this rectangle only positions the caption in the top-left
                   // corner; unlike DrawWave, no border is drawn here.
                   System.Drawing.Rectangle borderRect = new System.Drawing.Rectangle(2, 0, nwidth - 4, nheight - 5);



                   #region 中矩形

                   System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, nwidth, nheight);
                   // Layout for a 600×400 area: left=100, right=100+450=550, top1=50+300/5=110,
                   // bottom=50+300=350, giving graphRect (100,110,450,240).
                   int left = rectangle.Width / 6;
                   int right = left + ((rectangle.Width) * 3) / 4;
                   int top1 = rectangle.Height / 8 + (rectangle.Height * 3 / 4) / 5;
                   int bottom = rectangle.Height / 8 + (rectangle.Height * 3 / 4);
                   System.Drawing.Rectangle graphRect = new System.Drawing.Rectangle(left, top1, right - left, bottom - top1);
                   g.DrawRectangle(blkPen, graphRect);

                   using System.Drawing.SolidBrush dgBrush = new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray);
                   g.FillRectangle(dgBrush, graphRect);

                   //计算字符大小 矩形是一半高度
                   int textHeight = (graphRect.Top + (graphRect.Height * 5) / 6);
                   // The text band is the bottom sixth of graphRect, 40 pixels in the 600×400
                   // example. Dividing by PrimaryScreen.ScaleX gives the starting font size, for
                   // example 40 at a scale of 1.
                   float size = (graphRect.Bottom - textHeight) / PrimaryScreen.ScaleX;
                   System.Drawing.Font drawFont = new System.Drawing.Font("宋体", size);
                   System.Drawing.SizeF sizeF = g.MeasureString("L1", drawFont);

                   //字号最小停在正数，否则字体构造异常
                   while (sizeF.Height > (graphRect.Bottom - textHeight) && size > 0.5f)
                   {
                       // Steps down by 0.5 until the measured height of "L1" fits the band or the
                       // size reaches 0.5. Only the last font is kept, and each one it replaces is
                       // disposed.
                       size -= 0.5f;
                       drawFont.Dispose();
                       drawFont = new System.Drawing.Font("宋体", size);
                       sizeF = g.MeasureString("L1", drawFont);
                   }

                   System.Drawing.SizeF sf = g.MeasureString("示意图", drawFont);
                   System.Drawing.RectangleF rectF = new System.Drawing.RectangleF(borderRect.Left + 1, borderRect.Top + 1, sf.Width+1, sf.Height+1);
                   g.DrawString("示意图", drawFont, bd, rectF);

                   // In the 600×400 example: helmetPileHeight=240/8=30, helmetHeight=15 and
                   // clibleWidth=10, so every hammer part scales with graphRect's height apart
                   // from the fixed strip width.
                   int helmetPileHeight = (graphRect.Height / 8);        //桩柄画在矩形上方        
                   int helmetHeight = helmetPileHeight / 2;               //冲击锤高度，常数,可用户自定义
                   int clibleWidth = 10;

                   // X1 lies right of the rectangle's centre (325+7+5=337 in the example) and X2
                   // lies left of it (325-7-15=303). The wave runs down from X2 to the centre of
                   // the bottom edge and back up to X1.
                   int helmetLeftDotX1 = graphRect.Left + graphRect.Width / 2 + helmetHeight / 2 + clibleWidth / 2;
                   int helmetLeftDotX2 = graphRect.Left + graphRect.Width / 2 - helmetHeight / 2 - helmetPileHeight / 2;

                   //绘制冲击锤吊线  
                   using System.Drawing.SolidBrush clipBrush = new System.Drawing.SolidBrush(System.Drawing.Color.SpringGreen);
                   // The strip is a third of graphRect's height and ends at its top edge. In the
                   // example it is (332,30,10,80).
                   System.Drawing.Rectangle clipRect = new System.Drawing.Rectangle(helmetLeftDotX1 - clibleWidth / 2, top1 - graphRect.Height / 3, clibleWidth, graphRect.Height / 3);
                   g.DrawRectangle(blkPenTmp, clipRect);
                   g.FillRectangle(clipBrush, clipRect);

                   //绘制冲击锤头部  
                   using System.Drawing.SolidBrush helmetBrush = new System.Drawing.SolidBrush(System.Drawing.Color.PaleVioletRed);
                   // A circle of diameter helmetPileHeight whose right edge touches X2 and whose
                   // bottom touches graphRect's top, (273,80,30,30) in the example.
                   g.DrawEllipse(blkPenTmp, helmetLeftDotX2 - helmetPileHeight, graphRect.Top - helmetPileHeight, helmetPileHeight, helmetPileHeight);
                   g.FillEllipse(helmetBrush, helmetLeftDotX2 - helmetPileHeight, graphRect.Top - helmetPileHeight, helmetPileHeight, helmetPileHeight);

                   //绘制冲击锤杆
                   System.Drawing.Rectangle helmeRodRect = new System.Drawing.Rectangle(helmetLeftDotX2 - helmetPileHeight - helmetPileHeight * 3, graphRect.Top - helmetPileHeight / 2 - 1 - 2, helmetPileHeight * 3, 4);
                   // The rod is three diameters long and 4 pixels tall, centred on the head's
                   // middle height: (183,92,90,4) in the example.
                   g.DrawRectangle(blkPenTmp, helmeRodRect);
                   g.FillRectangle(helmetBrush, helmeRodRect);

                   //绘制冲击锤H提示线 及提示文字

                   using System.Drawing.Pen H = new System.Drawing.Pen(System.Drawing.Color.Black);
                   H.SetLineCap(System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.DashCap.Triangle);
                   // A vertical double-arrowed line one head-diameter left of the rod, spanning
                   // graphRect's inner height (x=153 from 111 to 349 in the example). The H label
                   // sits beside it, centred vertically and sized from the "L1" measurement.
                   g.DrawLine(H, helmeRodRect.Left - helmetPileHeight, graphRect.Top + 1, helmeRodRect.Left - helmetPileHeight, graphRect.Bottom - 1);
                   //文字显示
                   System.Drawing.RectangleF rectfTmp = new System.Drawing.RectangleF(helmeRodRect.Left-helmetPileHeight+2, graphRect.Top+ graphRect.Height/2-sizeF.Height/2f, sizeF.Width, sizeF.Height);
                   g.DrawString("H", drawFont, bd, rectfTmp);

                   //绘制波形
                   using System.Drawing.Pen mycolor = new System.Drawing.Pen(System.Drawing.Color.Black);
                   mycolor.StartCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
                   mycolor.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                   // NoAnchor start and Arrow end: the first segment points down into the bottom
                   // centre, and the second points back up to the top at X1.
                   g.DrawLine(mycolor, helmetLeftDotX2, graphRect.Top + 1, graphRect.Left + graphRect.Width / 2, graphRect.Bottom - 1);
                   g.DrawLine(mycolor, graphRect.Left + graphRect.Width / 2, graphRect.Bottom - 1, helmetLeftDotX1, graphRect.Top + 1);
                   drawFont.Dispose();

               
                   #endregion
                   // Flush pushes pending GDI+ output into the shared back buffer before it is
                   // marked dirty and unlocked.
                   g.Flush();
                   g.Dispose();
               }
           }
           // Marks the whole surface as changed so WPF re-uploads it on Unlock; without this the
           // drawn pixels would not show.
           waveBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, nwidth, nheight));
           waveBitmap.Unlock();
       }
       
       /// <summary>
       /// 属性改变
       /// </summary>
       /// <param name="e"></param>
       protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
       {
           // Queues a redraw through the dispatcher instead of drawing at once, so several changes
           // in one pass lead to a single RefreshStaff.
           base.OnPropertyChanged(e);
           if (e.NewValue == e.OldValue)
           {
               return;
           }
           string strPropertyName = e.Property.Name;
           if (string.Compare(strPropertyName, "ActualHeight") == 0 || string.Compare(strPropertyName, "ActualWidth") == 0)
           {//关键属性改变后，不需要马上绘制,否则绘制多次
               // Size changes queue RefreshStaff every time, even when the dirty flag is already
               // set. They also set the flag, which makes the SampleOption branch skip queuing
               // until RefreshStaff clears it.
               _bsampleStatusDirty = true;
               Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff)); 
               return;

           }
           else if (string.Compare(strPropertyName, "IsReDraw") == 0)
           {
               // Only IsReDraw becoming true asks for a redraw. Becoming false, as RefreshStaff
               // does, returns here.
               if (!IsReDraw)
               {
                   return;
               }
           }
           //关键属性改变标志
           SampleMetadata metadata = e.Property.GetMetadata(typeof(SingleSpeed)) as SampleMetadata;
           // Only properties registered with SampleMetadata carrying SampleOption lead to a
           // redraw. The dirty flag allows one queued RefreshStaff until RefreshStaff clears it.
           if (metadata != null && metadata.Options.HasFlag(SampleMetadataOptions.SampleOption))
           {//关键属性改变后，不需要马上绘制,否则绘制多次
               if (_bsampleStatusDirty == false)
               {
                   _bsampleStatusDirty = true;
                   Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));

               }
           }


       }
       /// <summary>
       /// 绘制波形
       /// </summary>
       /// <param name="drawingContext"></param>
       protected override void OnRender(DrawingContext drawingContext)
       {
           // Nothing is painted until a refresh has produced a bitmap, and that bitmap is
           // stretched to the stored size.
           base.OnRender(drawingContext);
           if (_waveBitmap != null)
           {
               drawingContext.DrawImage(_waveBitmap, new Rect(0, 0, _FactualWidth, _FactualHeight));
           }
       }

       /// <summary>
       /// 初始化
       /// </summary>
       /// <param name="e"></param>
       protected override void OnInitialized(EventArgs e)
       {
           base.OnInitialized(e);
       }

       #endregion
       #region 绘制波形
       /// <summary>
       /// The dirty flag is cleared first, so a property change during or after this refresh can
       /// queue the next one.
       /// </summary>
       private void RefreshStaff()
       {
           _bsampleStatusDirty = false;
           _FactualHeight = ActualHeight;
           _FactualWidth = ActualWidth;
           //修改新对象 双缓冲区 不传参类型
           DrawWave();
           //bitmap地址改变
           this.InvalidateVisual();
           //标志位复位
           this.IsReDraw = false;
       }
       /// <summary>
       /// Same layout as ExportSingleSpeedModel at 1:1 scale, plus a 1-pixel border inset 2 pixels
       /// from the left and right and 5 from the bottom. It replaces _waveBitmap with a new bitmap
       /// each time, and leaves the old one in place when the area is below 2×4 pixels.
       /// </summary>
       private void DrawWave()
       {
           //bitmap其他空间绘制
           if ((_FactualHeight - 1 < 1) || (_FactualWidth - 1 < 3))
           { //界面未就绪
               return;
           }
           _waveBitmap = null;
           // Fractional sizes are truncated, so 600.7 becomes 600 both here and in nwidth below.
           _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);
           if (_waveBitmap == null)//不存在，或打开失败
           {
               return;
           }
           int nwidth = (int)(_FactualWidth);
           int nheight = (int)(_FactualHeight);
           using System.Drawing.Pen blkPen = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
           //bd画刷
           using System.Drawing.SolidBrush bd = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
           // The back buffer must stay locked while the GDI+ bitmap below writes into it; it is
           // unlocked after AddDirtyRect.
           _waveBitmap.Lock();
           using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(nwidth, nheight, _waveBitmap.BackBufferStride,
               System.Drawing.Imaging.PixelFormat.Format24bppRgb, _waveBitmap.BackBuffer))
           {
               using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
               {
                   g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                   using System.Drawing.Pen blkPenTmp = new System.Drawing.Pen(System.Drawing.Color.Black);
                   
                   // The border doubles as the anchor for the caption drawn at its top-left.
                   System.Drawing.Rectangle borderRect = new System.Drawing.Rectangle(2, 0, nwidth - 4, nheight - 5);
                   g.DrawRectangle(blkPenTmp, borderRect);



                   #region 中矩形

                   System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, nwidth, nheight);
                   int left = rectangle.Width / 6;
                   int right = left + ((rectangle.Width) * 3) / 4;
                   // top1 is one fifth down the middle three quarters of the height, so the space
                   // above graphRect leaves room for the strip and the hammer head.
                   int top1 = rectangle.Height / 8 + (rectangle.Height * 3 / 4) / 5;
                   int bottom = rectangle.Height / 8 + (rectangle.Height * 3 / 4);
                   System.Drawing.Rectangle graphRect = new System.Drawing.Rectangle(left, top1, right - left, bottom - top1);
                   g.DrawRectangle(blkPen, graphRect);

                   using System.Drawing.SolidBrush dgBrush = new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray);
                   g.FillRectangle(dgBrush, graphRect);

                   //计算字符大小 矩形是一半高度
                   int textHeight = (graphRect.Top + (graphRect.Height * 5) / 6);
                   // The band is the bottom sixth of graphRect. In the 600×400 example it is 40
                   // pixels, and the font starts at 40 divided by PrimaryScreen.ScaleX.
                   float size = (graphRect.Bottom - textHeight) / PrimaryScreen.ScaleX;
                   System.Drawing.Font drawFont = new System.Drawing.Font("宋体", size);
                   System.Drawing.SizeF sizeF = g.MeasureString("L1", drawFont);

                   //字号最小停在正数，否则字体构造异常
                   while (sizeF.Height > (graphRect.Bottom - textHeight) && size > 0.5f)
                   {
                       // Shrinks in 0.5 steps until "L1" fits the band or the size reaches 0.5,
                       // disposing each font it replaces.
                       size -= 0.5f;
                       drawFont.Dispose();
                       drawFont = new System.Drawing.Font("宋体", size);
                       sizeF = g.MeasureString("L1", drawFont);
                   }

                   System.Drawing.SizeF sf = g.MeasureString("示意图", drawFont);
                   System.Drawing.RectangleF rectF = new System.Drawing.RectangleF(borderRect.Left + 1, borderRect.Top + 1, sf.Width + 1, sf.Height + 1);
                   g.DrawString("示意图", drawFont, bd, rectF);

                   // In the 600×400 example: head diameter 30, helmetHeight 15, strip width 10.
                   // X1=337 and X2=303 around the centre 325.
                   int helmetPileHeight = (graphRect.Height / 8);        //桩柄画在矩形上方        
                   int helmetHeight = helmetPileHeight / 2;               //冲击锤高度，常数,可用户自定义
                   int clibleWidth = 10;

                   int helmetLeftDotX1 = graphRect.Left + graphRect.Width / 2 + helmetHeight / 2 + clibleWidth / 2;
                   int helmetLeftDotX2 = graphRect.Left + graphRect.Width / 2 - helmetHeight / 2 - helmetPileHeight / 2;

                   //绘制冲击锤吊线  
                   using System.Drawing.SolidBrush clipBrush = new System.Drawing.SolidBrush(System.Drawing.Color.SpringGreen);
                   // A strip a third of graphRect's height that ends at its top edge.
                   System.Drawing.Rectangle clipRect = new System.Drawing.Rectangle(helmetLeftDotX1 - clibleWidth / 2, top1 - graphRect.Height / 3, clibleWidth, graphRect.Height / 3);
                   g.DrawRectangle(blkPenTmp, clipRect);
                   g.FillRectangle(clipBrush, clipRect);

                   //绘制冲击锤头部  
                   using System.Drawing.SolidBrush helmetBrush = new System.Drawing.SolidBrush(System.Drawing.Color.PaleVioletRed);
                   // Its right edge touches X2 and its bottom touches graphRect's top.
                   g.DrawEllipse(blkPenTmp, helmetLeftDotX2 - helmetPileHeight, graphRect.Top - helmetPileHeight, helmetPileHeight, helmetPileHeight);
                   g.FillEllipse(helmetBrush, helmetLeftDotX2 - helmetPileHeight, graphRect.Top - helmetPileHeight, helmetPileHeight, helmetPileHeight);

                   //绘制冲击锤杆
                   System.Drawing.Rectangle helmeRodRect = new System.Drawing.Rectangle(helmetLeftDotX2 - helmetPileHeight - helmetPileHeight * 3, graphRect.Top - helmetPileHeight / 2 - 1 - 2, helmetPileHeight * 3, 4);
                   // Three head diameters long and 4 pixels tall, reaching left from the head.
                   g.DrawRectangle(blkPenTmp, helmeRodRect);
                   g.FillRectangle(helmetBrush, helmeRodRect);

                   //绘制冲击锤H提示线 及提示文字

                   using System.Drawing.Pen H = new System.Drawing.Pen(System.Drawing.Color.Black);
                   H.SetLineCap(System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.DashCap.Triangle);
                   // Double-arrowed H line one head diameter left of the rod, across graphRect's
                   // inner height.
                   g.DrawLine(H, helmeRodRect.Left - helmetPileHeight, graphRect.Top + 1, helmeRodRect.Left - helmetPileHeight, graphRect.Bottom - 1);
                   //文字显示
                   System.Drawing.RectangleF rectfTmp = new System.Drawing.RectangleF(helmeRodRect.Left - helmetPileHeight + 2, graphRect.Top + graphRect.Height / 2 - sizeF.Height / 2f, sizeF.Width, sizeF.Height);
                   g.DrawString("H", drawFont, bd, rectfTmp);

                   //绘制波形
                   using System.Drawing.Pen mycolor = new System.Drawing.Pen(System.Drawing.Color.Black);
                   mycolor.StartCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
                   mycolor.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                   // The two arrowed segments form a V: down from X2 to the bottom centre, then up
                   // to X1.
                   g.DrawLine(mycolor, helmetLeftDotX2, graphRect.Top + 1, graphRect.Left + graphRect.Width / 2, graphRect.Bottom - 1);
                   g.DrawLine(mycolor, graphRect.Left + graphRect.Width / 2, graphRect.Bottom - 1, helmetLeftDotX1, graphRect.Top + 1);
                   drawFont.Dispose();

                   #endregion

               }
           }
           // Marks the full surface dirty so WPF shows the new pixels after Unlock.
           _waveBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, nwidth, nheight));
           _waveBitmap.Unlock();
       }
       #endregion

    }
}
