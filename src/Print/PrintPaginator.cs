/*
 * Decorates the pages of another DocumentPaginator with an optional header, page number and
 * footer, all driven by the shared settings in App.PrintPageInfo. Page count, size and source pass
 * straight through to the wrapped paginator, so pagination itself is unchanged and only GetPage
 * adds drawing. GetPage takes the inner page and draws each enabled band into its own
 * DrawingVisual, placed relative to the page's ContentBox. It then stacks those visuals over the
 * original page visual. The private helpers turn stored index and numbering settings into a font
 * family, an x coordinate and the page label.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Globalization;

namespace OBDATEC
{
    public class PaginatorHeaderFooter : DocumentPaginator
    {
        /// <summary>
        /// The paginator being decorated; every property and GetPage read from it, so it must be
        /// set to a non-null instance.
        /// </summary>
        private readonly DocumentPaginator m_paginator;

        #region Properties
        public override bool IsPageCountValid
        {
            get
            {
                return this.m_paginator.IsPageCountValid;
            }
        }
        public override int PageCount
        {
            get
            {
                return this.m_paginator.PageCount;
            }
        }
        public override Size PageSize
        {
            get
            {
                return this.m_paginator.PageSize;
            }
            set
            {
                this.m_paginator.PageSize = value;
            }
        }
        public override IDocumentPaginatorSource Source
        {
            get
            {
                return this.m_paginator.Source;
            }
        }
        #endregion

        public PaginatorHeaderFooter(DocumentPaginator paginator)
        {
            m_paginator = paginator;
        }
        public override void ComputePageCount()
        {
            base.ComputePageCount();
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            DocumentPage page = this.m_paginator.GetPage(pageNumber);
            ContainerVisual newVisual = new ContainerVisual();
            // Heights reserved by the header and page-number bands; pagenumheight stays 0 when
            // numbers are off, so the footer then starts right at the content bottom.
            double headerHeight = 0;
            double pagenumheight = 0;
            DrawingVisual headerVisual = null;
            DrawingVisual footerVisual = null;
            DrawingVisual pagenumberVisual = null;

            if (App.PrintPageInfo.IsCheckHead && App.PrintPageInfo.HeadContent != null)
            {
                headerVisual = new DrawingVisual();
                using (DrawingContext drawingContext = headerVisual.RenderOpen())
                {
                    // Position index 2 anchors the text at the content box's right edge and
                    // switches to right-to-left flow so it is laid out from that edge; other
                    // indices use left-to-right.
                    FlowDirection direction = App.PrintPageInfo.HeadPosIndex == 2 ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                    double _fontsize = App.PrintPageInfo.HeadHeight;
                    FormattedText formattedText = new FormattedText(
                        App.PrintPageInfo.HeadContent,
                        CultureInfo.CurrentCulture,
                        direction,
                        new Typeface(GetFontFamilyName(App.PrintPageInfo.HeadFontIndex)),
                        _fontsize,
                        Brushes.Black);
                    double xx = GetTextPosX(App.PrintPageInfo.HeadPosIndex, page);
                    // For the centered case GetTextPosX returns the box midpoint, so half the text
                    // width is subtracted; e.g. a box from 96 to 700 gives 398, and a 100-wide
                    // text starts at 348.
                    if (App.PrintPageInfo.HeadPosIndex == 1)
                        xx = xx - formattedText.Width / 2;
                    // The header text starts twice the font size above ContentBox.Top, inside the
                    // top page padding, and a rule is drawn along the content top.
                    headerHeight = _fontsize * 2;
                    drawingContext.DrawText(formattedText, new Point(xx, page.ContentBox.Top - headerHeight));
                    //Draw line
                    drawingContext.DrawLine(new Pen(Brushes.Black, 0.5), new Point(page.ContentBox.Left, page.ContentBox.Top), new Point(page.ContentBox.Right, page.ContentBox.Top));
                }
            }

            if (App.PrintPageInfo.IsPrintNumber)
            {
                pagenumberVisual = new DrawingVisual();
                using (DrawingContext drawingContext = pagenumberVisual.RenderOpen())
                {
                    FlowDirection direction = App.PrintPageInfo.NumberPosIndex == 2 ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                    double _fontsize = App.PrintPageInfo.PageNumHeight;
                    // pageNumber is zero-based, so the label is built from pageNumber + 1 plus the
                    // configured start offset.
                    FormattedText formattedText = new FormattedText(
                        GetPageNumberText(pageNumber + 1),
                        CultureInfo.CurrentCulture,
                        direction,
                        new Typeface("SimSun"),
                        _fontsize,
                        Brushes.Black);
                    double xx = GetTextPosX(App.PrintPageInfo.NumberPosIndex, page);
                    if (App.PrintPageInfo.NumberPosIndex == 1)
                        xx = xx - formattedText.Width / 2;
                    // Recorded so the footer is pushed below the page number, which itself is
                    // drawn starting at ContentBox.Bottom.
                    pagenumheight = _fontsize * 2;
                    drawingContext.DrawText(formattedText, new Point(xx, page.ContentBox.Bottom));
                }
            }

            if (App.PrintPageInfo.IsCheckFoot)
            {
                footerVisual = new DrawingVisual();
                using (DrawingContext drawingContext = footerVisual.RenderOpen())
                {

                    FlowDirection direction = App.PrintPageInfo.FootPosIndex == 2 ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                    double _fontsize = App.PrintPageInfo.FootHeight;
                    //Draw line
                    drawingContext.DrawLine(new Pen(Brushes.Black, 0.5), new Point(page.ContentBox.Left, page.ContentBox.Bottom + pagenumheight), new Point(page.ContentBox.Right, page.ContentBox.Bottom + pagenumheight));
                    FormattedText formattedText = new FormattedText(
                        App.PrintPageInfo.FootContent,
                        CultureInfo.CurrentCulture,
                        direction,
                        new Typeface(GetFontFamilyName(App.PrintPageInfo.FootFontIndex)),
                        _fontsize,
                        Brushes.Black);
                    double xx = GetTextPosX(App.PrintPageInfo.FootPosIndex, page);
                    if (App.PrintPageInfo.FootPosIndex == 1)
                        xx = xx - formattedText.Width / 2;
                    drawingContext.DrawLine(new Pen(Brushes.Black, 0.5), new Point(page.ContentBox.Left, page.ContentBox.Bottom + pagenumheight), new Point(page.ContentBox.Right, page.ContentBox.Bottom + pagenumheight));
                    // The footer text shares its top edge with the footer rule, offset by the
                    // page-number band height.
                    drawingContext.DrawText(formattedText, new Point(xx, page.ContentBox.Bottom + pagenumheight));
                }
            }


            //Document Visual 可能会被UIElement的Parent干扰导致无法被Visual获取,利用虚拟VisualBrig封装一层就好了
            ContainerVisual visualwrap = new ContainerVisual();
            visualwrap.Children.Add(page.Visual);
            // The page content is added first so the header, footer and number visuals are
            // rendered above it.
            newVisual.Children.Add(visualwrap);

            if (App.PrintPageInfo.IsCheckHead)
                newVisual.Children.Add(headerVisual);
            if (App.PrintPageInfo.IsCheckFoot)
                newVisual.Children.Add(footerVisual);
            if (App.PrintPageInfo.IsPrintNumber)
                newVisual.Children.Add(pagenumberVisual);

            // Reuses the inner page's size, bleed box and content box so the decorated page keeps
            // the original layout metrics.
            return new DocumentPage(newVisual, page.Size, page.BleedBox, page.ContentBox);
        }

        /// <summary>
        /// Indices 0 through 4 pick one of five fixed font family names; any other index falls back
        /// to SimSun, the same face used for page numbers.
        /// </summary>
        private string GetFontFamilyName(int nIndex)
        {
            if (nIndex == 0)
                return "宋体";
            if (nIndex == 1)
                return "黑体";
            if (nIndex == 2)
                return "隶书";
            if (nIndex == 3)
                return "仿宋_GB2312";
            if (nIndex == 4)
                return "楷体_GB2312";
            return "SimSun";
        }

        /// <summary>
        /// Maps a position index to an anchor x: 0 is the content box's left edge, 2 its right
        /// edge, and any other value the midpoint, which callers shift left by half the text width.
        /// </summary>
        private double GetTextPosX(int nPosIndex, DocumentPage page)
        {
            if (nPosIndex == 0)
                return page.ContentBox.Left;
            if (nPosIndex == 2)
                return page.ContentBox.Right;
            return page.ContentBox.Left + ((page.ContentBox.Right - page.ContentBox.Left) / 2);
        }

        /// <summary>
        /// Adds the configured start number to the one-based page number; e.g. StartPageNum 0 on
        /// the first page gives 1. PageNumType 0 prints decimal digits, and any other value goes
        /// through ShareElement.DecToRoman.
        /// </summary>
        private string GetPageNumberText(int pagenumber)
        {
            int num = App.PrintPageInfo.StartPageNum + pagenumber;
            if (App.PrintPageInfo.PageNumType == 0)
            {
                return num.ToString();
            }
            else
            {
                return ShareElement.DecToRoman(num);
            }
        }


    }
}
