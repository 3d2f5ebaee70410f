/*
 * Draws a ruler along one edge of its own area, either horizontal or vertical: an axis line, big
 * ticks with small ticks between them, value labels, and an optional name and unit. On each
 * render, Initialize caches the actual size and CalcCellParameters derives the big-cell count.
 * OnRender then picks DrawRulerH or DrawBiDirectional for a horizontal staff. For a vertical staff
 * it picks DrawRulerV, which hands off to DrawRulerPSTV in PST label mode, or DrawRulerV2 when
 * GraduationValues is set. The draw methods share and may change the cached cell-count field, so
 * each pass must start from Initialize. Size changes and changes to properties whose metadata
 * carries the SampleOption flag are turned into a queued RefreshStaff that invalidates the visual.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;


namespace OBDATEC
{
    /// <summary>
    /// This is the axis direction: OnRender uses the horizontal draw methods for Holizontal and the
    /// vertical ones otherwise.
    /// </summary>
    public enum StaffOrientation
    {
        Holizontal = 0, Vertocal = 1
    }

    /// <summary>
    /// For a vertical staff, left puts the axis line at the control's right edge and any other
    /// value puts it at x = 1. For a horizontal staff, top puts it at the bottom edge and any other
    /// value puts it at y = 0.
    /// </summary>
    public enum StaffLocation
    {
        left = 0, right = 1, top = 2, bottom = 3
    }

    /// <summary>
    /// Only the horizontal draw methods read this value. Its numeric value 0 or 1 is also cast to
    /// the label FlowDirection there.
    /// </summary>
    public enum RulerValueOrientation
    {
        Asc = 0,
        Des = 1
    }

    /// <summary>
    /// PSTLabel sends a vertical staff without explicit values to DrawRulerPSTV, which places
    /// labels between ticks instead of on them.
    /// </summary>
    public enum RulerLabelMode
    {
        NormalLabel = 0x1000,
        PSTLabel = 0x2000
    }

    /// <summary>
    /// The staff is not measured from content: a vertical staff with zero width or a horizontal one
    /// with zero height is given a Width or Height of 30 on render.
    /// </summary>
    public class AxisStaff : FrameworkElement
    {
        /// <summary>
        /// Every property here registers SampleMetadata with the SampleOption flag, which
        /// OnPropertyChanged checks before queuing a refresh. The CLR wrappers below only get and
        /// set, except GraduationBeg, whose setter also invalidates at once.
        /// </summary>
        public static readonly DependencyProperty GraduationBegProperty =
           DependencyProperty.Register("GraduationBeg", typeof(float), typeof(AxisStaff),
           new SampleMetadata((float)0, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty GraduationEndProperty =
            DependencyProperty.Register("GraduationEnd", typeof(float), typeof(AxisStaff),
            new SampleMetadata(10f, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// On a vertical staff this is the value distance between big ticks. A value of 0 makes
        /// CalcCellParameters return early, so the counts from the previous render stay in force.
        /// </summary>
        public static readonly DependencyProperty GraduationStepProperty =
        DependencyProperty.Register("GraduationStep", typeof(float), typeof(AxisStaff),
        new SampleMetadata(0.02f, SampleMetadataOptions.SampleOption));
        public static readonly DependencyProperty GraduationUnitProperty =
        DependencyProperty.Register("GraduationUnit", typeof(string), typeof(AxisStaff),
        new SampleMetadata(null, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty SmallCellFmtProperty =
        DependencyProperty.Register("SmallCellFmt", typeof(SmallCellFormat), typeof(AxisStaff),
        new SampleMetadata(SmallCellFormat.format1, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// Setting this to true queues a refresh. RefreshStaff resets it to false, and
        /// OnPropertyChanged ignores that reset.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty =
        DependencyProperty.Register("IsReDraw", typeof(bool), typeof(AxisStaff),
        new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty StaffLocationProperty =
        DependencyProperty.Register("StaffLocation", typeof(StaffLocation), typeof(AxisStaff),
        new SampleMetadata(StaffLocation.left, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty StaffOrientationProperty =
       DependencyProperty.Register("StaffOrientation", typeof(StaffOrientation), typeof(AxisStaff),
       new SampleMetadata(StaffOrientation.Vertocal, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty RulerValueOrientationProperty = DependencyProperty.Register(
                "RulerValueOrientation",
                typeof(RulerValueOrientation),
                typeof(AxisStaff), new SampleMetadata(RulerValueOrientation.Asc, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty StaffNameProperty =
               DependencyProperty.Register("StaffName", typeof(string), typeof(AxisStaff),
               new SampleMetadata(null, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty StaffUnitProperty =
        DependencyProperty.Register("StaffUnit", typeof(string), typeof(AxisStaff),
        new SampleMetadata(null, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty BiDirectionalProperty =
        DependencyProperty.Register("BiDirectional", typeof(bool), typeof(AxisStaff),
        new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty RulerLabelModeProperty =
        DependencyProperty.Register("RulerLabelMode", typeof(RulerLabelMode), typeof(AxisStaff),
        new SampleMetadata(RulerLabelMode.NormalLabel, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// When this is non-null on a vertical staff, DrawRulerV2 labels ticks with these values by
        /// index, and GraduationCount supplies the tick count.
        /// </summary>
        public static readonly DependencyProperty GraduationValuesProperty =
        DependencyProperty.Register("GraduationValues", typeof(float[]), typeof(AxisStaff),
        new SampleMetadata(null, SampleMetadataOptions.SampleOption));

        public static readonly DependencyProperty GraduationCountProperty =
        DependencyProperty.Register("GraduationCount", typeof(int), typeof(AxisStaff),
        new SampleMetadata(0, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// Points the default style key at this type so that a theme style keyed on AxisStaff
        /// applies to it.
        /// </summary>
        static AxisStaff()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AxisStaff),
                new FrameworkPropertyMetadata(typeof(AxisStaff)));
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        public float GraduationBeg
        {
            get { return (float)GetValue(GraduationBegProperty); }
            set { SetValue(GraduationBegProperty, value); InvalidateVisual(); }
        }
        public float GraduationEnd
        {
            get { return (float)GetValue(GraduationEndProperty); }
            set { SetValue(GraduationEndProperty, value); }
        }
        public float GraduationStep
        {
            get { return (float)GetValue(GraduationStepProperty); }
            set { SetValue(GraduationStepProperty, value); }
        }
        public string GraduationUnit
        {
            get { return (string)GetValue(GraduationUnitProperty); }
            set { SetValue(GraduationUnitProperty, value); }
        }
        public SmallCellFormat SmallCellFmt
        {
            get { return (SmallCellFormat)GetValue(SmallCellFmtProperty); }
            set { SetValue(SmallCellFmtProperty, value); }
        }
        public bool IsReDraw
        {
            get { return (bool)GetValue(IsReDrawProperty); }
            set { SetValue(IsReDrawProperty, value); }
        }

        public StaffLocation StaffLocation
        {
            get { return (StaffLocation)GetValue(StaffLocationProperty); }
            set { SetValue(StaffLocationProperty, value); }
        }
        public StaffOrientation StaffOrientation
        {
            get { return (StaffOrientation)GetValue(StaffOrientationProperty); }
            set { SetValue(StaffOrientationProperty, value); }
        }

        public RulerValueOrientation RulerValueOrientation
        {
            get
            {
                return (RulerValueOrientation)GetValue(RulerValueOrientationProperty);
            }

            set { SetValue(RulerValueOrientationProperty, value); }
        }

        public string StaffName
        {
            get { return (string)GetValue(StaffNameProperty); }
            set { SetValue(StaffNameProperty, value); }
        }
        public string StaffUnit
        {
            get { return (string)GetValue(StaffUnitProperty); }
            set { SetValue(StaffUnitProperty, value); }
        }
        public bool BiDirectional
        {
            get { return (bool)GetValue(BiDirectionalProperty); }
            set { SetValue(BiDirectionalProperty, value); }
        }

        public RulerLabelMode RulerLabelMode
        {
            get { return (RulerLabelMode)GetValue(RulerLabelModeProperty); }
            set { SetValue(RulerLabelModeProperty, value); }
        }

        public float[] GraduationValues
        {
            get { return (float[])GetValue(GraduationValuesProperty); }
            set { SetValue(GraduationValuesProperty, value); }
        }

        public int GraduationCount
        {
            get { return (int)GetValue(GraduationCountProperty); }
            set { SetValue(GraduationCountProperty, value); }
        }

        /// <summary>
        /// An exception in any drawing step ends that pass, and only its message is written to the
        /// console, so rendering continues with a partly drawn staff.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            try
            {
                // Freezing makes the pen unmodifiable, so all draw calls of this pass can share it
                // without change tracking.
                Pen pen = new Pen(new SolidColorBrush(Colors.Black), 0.5);
                pen.Freeze();

                base.OnRender(drawingContext);
                // Initialize runs before the size check so that a zero-size staff still receives
                // its fallback Width or Height of 30, which leads to a new layout and render.
                Initialize();

                // This reads ActualWidth and ActualHeight rather than the cached fields, so the
                // pass that only set the fallback size draws nothing.
                if (ActualWidth < 3 || ActualHeight < 1) return;

                drawingContext.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, 0, ActualWidth, ActualHeight));
                Point startPoint = new Point(), endPoint = new Point();
                // The axis line lies along the edge the ticks start from: x = width for a left
                // vertical staff (otherwise x = 1), and y = height for a top horizontal staff
                // (otherwise y = 0).
                if (StaffOrientation == StaffOrientation.Vertocal)
                {
                    startPoint.Y = 0;
                    endPoint.Y = _actualheight;
                    if (StaffLocation == StaffLocation.left)
                    {
                        startPoint.X = endPoint.X = _actualwidth;
                    }
                    else
                    {
                        startPoint.X = endPoint.X = 1;
                    }
                }
                else
                {
                    startPoint.X = 0;
                    endPoint.X = _actualwidth;
                    if (StaffLocation == StaffLocation.top)
                    {
                        startPoint.Y = endPoint.Y = _actualheight;
                    }
                    else
                    {
                        startPoint.Y = endPoint.Y = 0;
                    }
                }

                drawingContext.DrawLine(pen, startPoint, endPoint);

                // Horizontal staffs never read GraduationValues. Vertical staffs use DrawRulerV2
                // only when GraduationValues is set.
                if (StaffOrientation == StaffOrientation.Holizontal)
                {
                    if (BiDirectional)
                    {
                        DrawBiDirectional(drawingContext, pen);
                    }
                    else
                    {
                        DrawRulerH(drawingContext, pen);
                    }
                }
                else
                {
                    if (GraduationValues == null)
                    {
                        DrawRulerV(drawingContext, pen);
                    }
                    else
                    {
                        DrawRulerV2(drawingContext, pen);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue) return;
            // Size changes queue a refresh without checking or setting the dirty flag, so a resize
            // that changes both dimensions queues two refreshes.
            if (e.Property.Name == "ActualWidth" || e.Property.Name == "ActualHeight")
            {
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(this.RefreshStaff));
                return;
            }

            // RefreshStaff sets IsReDraw back to false, and returning here keeps that reset from
            // queuing yet another refresh.
            if (e.Property.Name == "IsReDraw" && IsReDraw == false) return;
            SampleMetadata psm = e.Property.GetMetadata(typeof(AxisStaff)) as SampleMetadata;

            if (psm != null)
            if (psm.Options.HasFlag(SampleMetadataOptions.SampleOption))
            {

                // The dirty flag merges several property sets made before the dispatcher runs into
                // a single queued RefreshStaff. The flag is cleared when that refresh runs.
                if (_sampleStatusDirty == false)
                {
                    _sampleStatusDirty = true;
                    Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(this.RefreshStaff));
                }
            }
        }

        private bool _sampleStatusDirty = false;

        /// <summary>
        /// This runs later on the dispatcher. It clears the flag first so that changes made after
        /// this point can queue a new refresh.
        /// </summary>
        private void RefreshStaff()
        {
            _sampleStatusDirty = false;
            InvalidateVisual();

            IsReDraw = false;
        }

        public const double _inchCm = 2.54;

        /// <summary>
        /// Copies the actual size into _actualwidth and _actualheight, which every draw method
        /// uses, then recomputes the cell counts. Setting Width or Height here changes layout, so a
        /// later pass draws at the new size.
        /// </summary>
        private void Initialize()
        {
            _actualwidth = ActualWidth;
            _actualheight = ActualHeight;

            if (StaffOrientation == StaffOrientation.Vertocal)
            {
                if (ActualWidth == 0)
                {
                    _actualwidth = 30;
                    this.Width = 30;
                }
            }
            else
            {
                if (ActualHeight == 0)
                {
                    _actualheight = 30;
                    this.Height = 30;
                }
            }
            CalcCellParameters();
        }

        /// <summary>
        /// A horizontal staff always gets 4 big cells. A vertical staff gets one big cell per step,
        /// counting both ends, each worth one step. For example, Beg 0, End 10 and Step 0.02 give
        /// (10 + 0.02) / 0.02 + 0.5 = 501.5, truncated to 501. A count of 0 is raised to 1, and
        /// each big cell is split into 5 small cells.
        /// </summary>
        private void CalcCellParameters()
        {
            if (GraduationStep == 0) return;
            double Step = GraduationStep;
            _bigcellcount = Convert.ToInt32(Step + 0.5);
            if (StaffOrientation == StaffOrientation.Holizontal)
            {
                _bigcellcount = 4;
            }
            else
            {
                int count = (int)((GraduationEnd - GraduationBeg + Step) / Step + 0.5);
                _stepCountPerBigCell = 1;
                _bigcellcount = count;
            }

            if (_bigcellcount == 0)
                _bigcellcount = 1;
            _smallcellcount = 5;
        }

        private void DrawRulerH(DrawingContext drawingcontext, Pen pen)
        {
            // The value per big cell is the range divided by the cell count: Beg 0 and End 100
            // over 4 cells give 25.
            double cellsize = (GraduationEnd - GraduationBeg) / _bigcellcount;

            double x = 0;
            double y = 0;
            double _Xsmall = 0;
            double textX = 2, textY = 2;

            // The width of the formatted cell size serves as the label width when deciding how far
            // apart ticks and labels go.
            string istr = cellsize.ToString("0.00");
            FormattedText ft = GetFormattedText(istr);


            _Xsmall = _actualwidth / _bigcellcount;
            double i = ft.Width;
            int msp = 1;
            // When a cell is narrower than that label, cells are split by 2^ceil(log2(label /
            // cell)). For example, 80 px over 4 cells gives 20 px cells; with a 25 px label the
            // ratio is 1.25, so msp is 2, giving 8 cells of 10 px, each worth half the value.
            if (_Xsmall < i)
            {
                msp = (int)Math.Ceiling(Math.Log(i / _Xsmall, 2.0));
                msp =(int)Math.Pow(2, msp*1.0);
                _bigcellcount *= msp;
                cellsize /= msp;
                _Xsmall /= msp;
            }

            // showfreq is the number of cells that one label plus its extent spans, rounded.
            // Labels go only on every showfreq-th tick, and never less often than every tick.
            int showfreq = (int)(( ft.Width+ ft.Extent)/ _Xsmall + 0.5);
            if (showfreq == 0)
                showfreq = 1;

            // On a top staff, ticks rise from the bottom edge; otherwise they hang from the top
            // edge. The label row sits just past the big-tick length.
            y = StaffLocation == StaffLocation.top ? _actualheight - _pixelbigcell : 0;

            if (StaffLocation == StaffLocation.top)
            {
                textY = _actualheight - ft.Height - _pixelbigcell;
            }
            else
            {
                textY = _pixelbigcell;
            }

            for (int k = 0; k < _bigcellcount; k++)
            {
                x = k * _Xsmall;
                textX = x;

                drawingcontext.DrawLine(pen, new Point(x, y), new Point(x, y + _pixelbigcell));
                DrawSmallRuler(drawingcontext, pen, StaffOrientation == StaffOrientation.Vertocal ? y : x, _Xsmall);

                // The staff name is drawn once, with the first cell. It goes at x = 5 for Asc, or
                // for Des at the width minus twice the name width, and is moved 30% of its height
                // away from the axis.
                if (k == 0 && !string.IsNullOrEmpty(StaffName))
                {

                    FormattedText ft3 = GetFormattedText(StaffName);
                    double lx = (RulerValueOrientation == RulerValueOrientation.Des) ? _actualwidth : 0;
                    lx = (RulerValueOrientation == RulerValueOrientation.Des) ? (int)(lx - ft3.Width * 2) : 5;

                    double ly = textY;
                    if (StaffLocation == StaffLocation.top)
                    {
                        ly -= (ft3.Height * 0.3);
                    }
                    else
                    {
                        ly += (ft3.Height * 0.3);
                    }

                    drawingcontext.DrawText(ft3, new System.Windows.Point(lx, ly));
                }

                // Tick 0 never receives a value label.
                if (k != 0 && k % showfreq == 0)
                {
                    double cellvalue = 0;
                    // orient 0 or 1 becomes FlowDirection LeftToRight or RightToLeft. With Des,
                    // values count down from the left: 4 cells of 25 from 0 show 75 at tick 1, and
                    // the label is shifted right by half its width. With Asc, the label is shifted
                    // left by half its width.
                    int orient = RulerValueOrientation == RulerValueOrientation.Des ? 1 : 0;
                    if (RulerValueOrientation == RulerValueOrientation.Des)
                    {
                        cellvalue = GraduationBeg + (_bigcellcount - k) * cellsize;
                        textX += (ft.Width / 2.0);
                        orient = 1;
                    }
                    else
                        if (RulerValueOrientation == RulerValueOrientation.Asc)
                        {
                            cellvalue = GraduationBeg + k * cellsize;
                            textX -= (ft.Width / 2.0);

                            orient = 0;
                        }

                    if (StaffOrientation == StaffOrientation.Holizontal)
                    {
                        istr = cellvalue.ToString("0");
                    }
                    else
                        istr = cellvalue.ToString("0.0");

                    FormattedText ft2 = GetFormattedText(istr, (FlowDirection)orient);
                    drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
                }
            }
            // The unit is right-aligned to the staff end and moved away from the axis: down by
            // half its height on a bottom staff, and up by two thirds of its height otherwise.
            if (!string.IsNullOrEmpty(StaffUnit))
            {
                FormattedText ft2 = GetFormattedText(StaffUnit);

                if (StaffLocation == StaffLocation.bottom)
                    textY += (ft2.Height/2);
                else
                    textY -= (ft2.Height*2/3);

                textX = _actualwidth - ft2.Width;
                drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
            }
        }

        /// <summary>
        /// CalcCellParameters rewrites _bigcellcount on each render, and the draw methods may scale
        /// or replace it during that render.
        /// </summary>
        private int _bigcellcount = 10;
        private int _smallcellcount = 5;

        /// <summary>
        /// These are the lengths in pixels of the big and small ticks.
        /// </summary>
        private double _pixelbigcell = 5;
        private double _pixelsmallcell = 3;
        /// <summary>
        /// Initialize fills these cached sizes, so the initial values apply only until the first
        /// render.
        /// </summary>
        private double _actualwidth = 30, _actualheight = 300;

        /// <summary>
        /// Labels every big tick with Beg + k × cellsize, formatted through ShareElement.ToString
        /// using the _decimal value derived from the step.
        /// </summary>
        private void DrawRulerV(DrawingContext drawingcontext, Pen pen)
        {
            if (RulerLabelMode == RulerLabelMode.PSTLabel)
            {
                DrawRulerPSTV(drawingcontext, pen);
                return;
            }


            double cellsize = _stepCountPerBigCell*GraduationStep;
            double x = 0;
            double y = 0;
            double _Ysmall = 0;
            double textY = 2, textX = 2;

            // End + Step is formatted only to size the label column, which sets textX for every
            // label.
            double hh = GraduationEnd + GraduationStep;
            int _decimal = ShareElement.GetDecimalNum(GraduationStep);
            string istr = ShareElement.ToString(hh, _decimal);
            FormattedText ft2 = GetFormattedText(istr);


            _Ysmall = _actualheight / _bigcellcount;

            // Here y carries the horizontal tick position and x the vertical one. On a left staff
            // the ticks end at the right edge.
            y = StaffLocation == StaffLocation.left ? _actualwidth - _pixelbigcell : _pixelbigcell;

            if (StaffLocation == StaffLocation.right)
            {
                textX = _actualwidth - _pixelbigcell - ft2.Width;
            }
            else
            {
                textX = _actualwidth - ft2.Width - _pixelbigcell-2;
            }

            double hr = ft2.Height*1.5;

            // If a cell is shorter than 1.5 label heights, cells are merged by a power of two. For
            // example, 501 cells over 300 px are about 0.6 px each; with hr at 20 the ratio is
            // about 33, so msp is 64, giving 501 / 64 = 7 cells of about 38 px, each worth 64
            // steps.
            if (StaffOrientation == StaffOrientation.Vertocal && _Ysmall < hr)
            {
                int msp = (int)Math.Ceiling(Math.Log(hr / _Ysmall, 2.0));
                msp = (int)Math.Pow(2, msp * 1.0);
                _bigcellcount /= msp;
                _Ysmall *= msp;
                cellsize *= msp;
            }
            for (int k = 0; k < _bigcellcount; k++)
            {
                x = k * _Ysmall;
                textY = x;

                drawingcontext.DrawLine(pen, new Point(y, x), new Point(y + _pixelbigcell, x));
                DrawSmallRuler(drawingcontext, pen,StaffOrientation ==StaffOrientation.Vertocal? x:y, _Ysmall);

                double  cellvalue = GraduationBeg + k * cellsize;

                istr = ShareElement.ToString(cellvalue,_decimal);
                ft2 = GetFormattedText(istr, FlowDirection.LeftToRight);
                // Each label is vertically centred on its tick.
                drawingcontext.DrawText(ft2, new Point(textX, textY - ft2.Height / 2.0));

                // At the middle tick, the name is drawn one line below that tick's label, rotated
                // 90 degrees about its own origin.
                if (k == (_bigcellcount / 2) && !string.IsNullOrEmpty(StaffName))
                {
                    ft2 = GetFormattedText(StaffName);
                    textY += ft2.Height;
                    RotateTransform rt = new RotateTransform(90, textX, textY);
                    drawingcontext.PushTransform(rt);
                    drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
                    drawingcontext.Pop();
                }
            }

            // The unit goes one line below textY as the loop left it.
            if (!string.IsNullOrEmpty(StaffUnit))
            {
                ft2 = GetFormattedText(StaffUnit);

                textY += ft2.Height;

                drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
            }
        }

        /// <summary>
        /// This PST-label variant draws big ticks only, with no small ticks. Each label is centred
        /// in the cell below its tick rather than on the tick itself.
        /// </summary>
        private void DrawRulerPSTV(DrawingContext drawingcontext, Pen pen)
        {
            double cellsize = _stepCountPerBigCell * GraduationStep;
            double x = 0;
            double y = 0;
            float _Ysmall = 0;

            double textY = 2, textX = 2;

            double hh = GraduationEnd + GraduationStep;
            int _decimal = ShareElement.GetDecimalNum(GraduationStep);
            string istr = ShareElement.ToString(hh, _decimal);
            FormattedText ft2 = GetFormattedText(istr);

            // The height is truncated to whole pixels before dividing. _Ypsm keeps this unmerged
            // spacing for placing labels after any merge.
            _Ysmall = (int)_actualheight * 1f / _bigcellcount;
            float _Ypsm = _Ysmall;
            y = StaffLocation == StaffLocation.left ? _actualwidth - _pixelbigcell : _pixelbigcell;

            if (StaffLocation == StaffLocation.right)
            {
                // On a right staff, labels start at x = 10, where the ticks end. On a left staff,
                // they end 5 px before the ticks start.
                textX = _pixelbigcell + 5;
            }
            else
            {
                textX = _actualwidth - ft2.Width - _pixelbigcell - 5;
            }

            double hr = ft2.Height * 1.5;
            int msp = 1;
            if (StaffOrientation == StaffOrientation.Vertocal && _Ysmall < hr)
            {
                msp = (int)Math.Ceiling(Math.Log(hr / _Ysmall, 2.0));
                msp = (int)Math.Pow(2, msp * 1.0);
                _bigcellcount /= msp;
                _Ysmall *= msp;
                cellsize *= msp;
            }

            for (int k = 0; k < _bigcellcount; k++)
            {
                x = k * _Ysmall;
                // Without a merge, the label sits mid-cell. After a merge it sits half an unmerged
                // cell below its tick, so it stays next to that tick.
                if (msp == 1)
                {
                    textY = x + _Ysmall / 2;
                }
                else
                {
                    textY = x + _Ypsm / 2;
                }


                drawingcontext.DrawLine(pen, new Point(y, x), new Point(y + _pixelbigcell, x));
                double cellvalue = 0;
                cellvalue = GraduationBeg + k * cellsize;

                if (StaffOrientation == StaffOrientation.Holizontal)
                {
                    istr = cellvalue.ToString("0");
                }
                else
                    istr = ShareElement.ToString(cellvalue, _decimal);

                ft2 = GetFormattedText(istr, FlowDirection.LeftToRight);
                textY -= ft2.Height / 2.0;
                // A label is skipped when its top would not fall below y = 0.
                if (textY > 0)
                {
                    drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
                }

                // The name is drawn half a line below the middle tick's label, rotated 90 degrees.
                if (k == (_bigcellcount / 2) && !string.IsNullOrEmpty(StaffName))
                {
                    ft2 = GetFormattedText(StaffName);
                    textY += (ft2.Height / 2.0);

                    RotateTransform rt = new RotateTransform(90, textX, textY);
                    drawingcontext.PushTransform(rt);
                    drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
                    drawingcontext.Pop();
                }
            }

            if (!string.IsNullOrEmpty(StaffUnit))
            {
                ft2 = GetFormattedText(StaffUnit);


                // The unit goes one line below the last label position.
                textY += ft2.Height;
                drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
            }
        }

        /// <summary>
        /// Draws GraduationCount evenly spaced ticks and labels them from GraduationValues by
        /// index. Unlike the other vertical methods, msp does not cut the tick count; it only thins
        /// labels to every msp-th tick. The last tick is never labelled, so only indices up to
        /// GraduationCount - 2 are read.
        /// </summary>
        private void DrawRulerV2(DrawingContext drawingcontext, Pen pen)
        {
            if (GraduationValues == null)
            {
                DrawRulerPSTV(drawingcontext, pen);
                return;
            }

            // GraduationCount replaces the count from CalcCellParameters. With a count of 0, the
            // float division gives infinity and the loop draws no ticks.
            _bigcellcount = GraduationCount;

            float _Ysmall = (int)_actualheight * 1f / _bigcellcount;

            float _Ypsm = _Ysmall;
            double x = 0;
            double y = 0;

            double textY = 2, textX = 2;

            double hh = GraduationEnd + GraduationStep;
            // Two decimals are used only to size the label column; each label later gets the digit
            // count derived from its own value.
            int _decimal = 2;
            string istr = ShareElement.ToString(hh, _decimal);
            FormattedText ft2 = GetFormattedText(istr);

            y = StaffLocation == StaffLocation.left ? _actualwidth - _pixelbigcell : _pixelbigcell;

            if (StaffLocation == StaffLocation.right)
            {
                textX = _pixelbigcell + 5;
            }
            else
            {
                textX = _actualwidth - ft2.Width - _pixelbigcell - 5;
            }

            double hr = ft2.Height * 1.5;
            int msp = 1;
            if (StaffOrientation == StaffOrientation.Vertocal && _Ysmall < hr)
            {
                msp = (int)Math.Ceiling(Math.Log(hr / _Ysmall, 2.0));
                msp = (int)Math.Pow(2, msp * 1.0);
            }

            for (int k = 0; k < _bigcellcount; k++)
            {
                x = k * _Ysmall;

                if (msp == 1)
                {
                    textY = x + _Ysmall / 2;
                }
                else
                {
                    textY = x + _Ypsm / 2;
                }

                drawingcontext.DrawLine(pen, new Point(y, x), new Point(y + _pixelbigcell, x));

                // For example, 10 ticks over 100 px with hr at 20 give a ratio of 2, so msp is 2
                // and labels go on ticks 0, 2, 4, 6 and 8.
                if (k % msp == 0 && k != _bigcellcount - 1)
                {
                    double cellvalue = GraduationValues[k];
                    _decimal = ShareElement.GetDecimalNum(cellvalue);
                    istr = ShareElement.ToString(cellvalue, _decimal);
                    ft2 = GetFormattedText(istr, FlowDirection.LeftToRight);
                    textY -= ft2.Height / 2.0;
                    if (textY > 0)
                    {
                        drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
                    }
                }
            }

            if (!string.IsNullOrEmpty(StaffUnit))
            {
                ft2 = GetFormattedText(StaffUnit);

                // The unit is pinned to the bottom of the staff.
                textY = _actualheight - ft2.Height;
                drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
            }
        }

        /// <summary>
        /// Draws the small ticks between two graduations.
        /// </summary>
        /// <param name="drawingcontext"></param>
        /// <param name="pen"></param>
        /// <param name="_Y1"></param>
        /// <param name="cellheight"></param>
        private void DrawSmallRuler(DrawingContext drawingcontext, Pen pen, double _Y1, double cellheight)
        {
            // Divides one big cell into _smallcellcount parts and draws the inner boundaries. With
            // the default 5 that is four ticks: a 40 px cell starting at 100 gets ticks at 108,
            // 116, 124 and 132.
            double _dX = cellheight / _smallcellcount;

            double X1 = 0;
            double Y1 = 0;
            if (StaffOrientation == StaffOrientation.Vertocal)
            {
                X1 = StaffLocation == StaffLocation.left ? _actualwidth - _pixelsmallcell : 0;
            }
            else
            {
                Y1 = (StaffLocation == StaffLocation.top) ? _actualheight - _pixelsmallcell : 0;
            }

            for (int i = 1; i < _smallcellcount; i++)
            {
                if (StaffOrientation == StaffOrientation.Vertocal)
                {
                    Y1 = _Y1 + i * _dX;
                    drawingcontext.DrawLine(pen, new Point(X1, Y1), new Point(X1 + _pixelsmallcell, Y1));
                }
                else
                {
                    X1 = _Y1 + i * _dX;
                    drawingcontext.DrawLine(pen, new Point(X1, Y1), new Point(X1, Y1 + _pixelsmallcell));
                }
            }
        }

        /// <summary>
        /// All text uses the zh-cn culture, one fixed typeface, size 10 and black. The label widths
        /// used for spacing therefore depend on that font.
        /// </summary>
        private FormattedText GetFormattedText(string text, FlowDirection flowd = FlowDirection.LeftToRight)
        {
            return new FormattedText(
                text,
                CultureInfo.GetCultureInfo("zh-cn"),
                flowd,
                new Typeface("Microsoft YaHei"),
                10,
                Brushes.Black);
        }

        /// <summary>
        /// Draws a horizontal staff labelled on both sides of a centre tick, where cellsize is the
        /// range over half the cells. With 4 cells, Beg 0 and End 100, cellsize is 50, and ticks 1,
        /// 2 and 3 show End - 50 = 50, Beg = 0, and (3 - 2) × 50 = 50.
        /// </summary>
        private void DrawBiDirectional(DrawingContext drawingcontext, Pen pen)
        {
            double cellsize = (GraduationEnd - GraduationBeg) / (_bigcellcount / 2);
            double x = 0;
            double y = 0;
            double _Ysmall = 0;
            double textX = 2, textY = 2;

            // End is formatted here only to get the label height used for textY.
            string  istr = GraduationEnd.ToString("0");
            FormattedText ft = GetFormattedText(istr);
            _Ysmall = _actualwidth / _bigcellcount;

            y = StaffLocation == StaffLocation.top ? _actualheight - _pixelbigcell : 0;

            if (StaffLocation == StaffLocation.top)
            {
                textY = _actualheight - ft.Height - _pixelbigcell;
            }
            else
            {
                textY = _pixelbigcell;
            }

            for (int k = 0; k < _bigcellcount; k++)
            {
                x = k * _Ysmall;
                textX = x;

                drawingcontext.DrawLine(pen, new Point(x, y), new Point(x, y + _pixelbigcell));
                DrawSmallRuler(drawingcontext,pen,StaffOrientation ==StaffOrientation.Vertocal? y:x, _Ysmall);

                if (k != 0)
                {
                    double cellvalue = 0;
                    int orient = RulerValueOrientation == RulerValueOrientation.Des ? 1 : 0;
                    if (k == 1)
                    {
                        cellvalue = GraduationEnd - k * cellsize;
                    }
                    else if (k == 3)
                    {
                        cellvalue = (k - _bigcellcount/2) * cellsize;
                    }
                    else
                    {
                        cellvalue = GraduationBeg;
                    }

                    if (StaffOrientation == StaffOrientation.Holizontal)
                    {
                        istr = cellvalue.ToString("0");
                    }
                    else
                        istr = cellvalue.ToString("0.0");

                    FormattedText ft2 = GetFormattedText(istr, (FlowDirection)orient);
                    // Each label is centred on its tick.
                    textX -= (ft2.Width / 2.0);
                    drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
                }
            }

            if (!string.IsNullOrEmpty(StaffUnit))
            {
                // The unit goes at the left end and is moved away from the axis in the same way as
                // in DrawRulerH.
                textX = 2;
                FormattedText ft2 = GetFormattedText(StaffUnit);
                if (StaffLocation == StaffLocation.bottom)
                    textY += (ft2.Height / 2);
                else
                    textY -= (ft2.Height * 2 / 3);

                drawingcontext.DrawText(ft2, new System.Windows.Point(textX, textY));
            }
        }

        /// <summary>
        /// A horizontal staff reports GraduationEnd. A vertical staff reports _bigcellcount ×
        /// _stepCountPerBigCell × GraduationStep as the last render left those fields, including
        /// any division by msp in DrawRulerV or DrawRulerPSTV and the count set by DrawRulerV2.
        /// </summary>
        public float GetTotalGraduation()
        {
            if (StaffOrientation == StaffOrientation.Holizontal)
            {
                return GraduationEnd;
            }

            return _bigcellcount * _stepCountPerBigCell * GraduationStep;
        }

        /// <summary>
        /// CalcCellParameters sets this to 1 for a vertical staff, so the initial 5 lasts only
        /// until then.
        /// </summary>
        private int _stepCountPerBigCell = 5;
    }
}
