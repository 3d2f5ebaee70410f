/*
 * Builds a print-ready FlowDocument from a XAML template and shows it as a paginated preview.
 * LoadDocumentAndRender sizes the page and margins from App.PrintPageInfo and lets an optional
 * renderer fill in the content. GetPaginator wraps the document's paginator with the header and
 * footer decoration. The window then writes that paginator into an in-memory XPS package and shows
 * the resulting fixed document.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.Windows.Threading;

namespace OBDATEC
{
    public partial class PrintPreviewWindow : Window
    {
        delegate void LoadXpsMethod();
        readonly object m_data;
        readonly FlowDocument m_doc;

        public static FlowDocument LoadDocumentAndRender(string strTmplName, object data, IDocumentRenderer renderer = null)
        {
            FlowDocument doc = (FlowDocument)Application.LoadComponent(
                new Uri(strTmplName, UriKind.RelativeOrAbsolute));
            // Millimetre settings become WPF device-independent pixels at 96 per inch; e.g. a 25.4
            // mm margin gives 96 and a 210 mm width about 793.7.
            double paddingLeft = App.PrintPageInfo.LeftMargin / 25.4 * 96;
            double paddingRight = App.PrintPageInfo.RightMargin / 25.4 * 96;
            double paddingTop = App.PrintPageInfo.TopMargin / 25.4 * 96;
            double paddingBottom = App.PrintPageInfo.BottomMargin / 25.4 * 96;

            // Padding grows to leave room for the bands the paginator draws outside the content
            // box. Header and footer heights are in points (12 pt becomes 16 px), while the
            // page-number band adds twice its font size, matching what the paginator reserves.
            if (App.PrintPageInfo.IsCheckHead)
                paddingTop += (App.PrintPageInfo.HeadHeight / 72 * 96);
            if (App.PrintPageInfo.IsPrintNumber)
                paddingBottom += (App.PrintPageInfo.PageNumHeight * 2);
            if (App.PrintPageInfo.IsCheckFoot)
                paddingBottom += (App.PrintPageInfo.FootHeight / 72 * 96);


            doc.ColumnGap = 0;
            doc.PageWidth = (App.PrintPageInfo.PageWidth / 25.4 * 96);
            doc.PageHeight = (App.PrintPageInfo.PageHeight / 25.4 * 96);
            doc.PagePadding = new Thickness(paddingLeft, paddingTop, 
                paddingRight, paddingBottom);

            // BlockLineHeight makes every line exactly this height, whatever the font metrics.
            doc.LineHeight = (App.PrintPageInfo.LineHeight / 25.4 * 96);
            doc.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            
            doc.DataContext = data;
            if (renderer != null)
                renderer.Render(doc, data);
            return doc;
        }

        public static DocumentPaginator GetPaginator(FlowDocument doc)
        {
            return new PaginatorHeaderFooter(((IDocumentPaginatorSource)doc).DocumentPaginator);
        }

        public PrintPreviewWindow(string strTmplName, object data, IDocumentRenderer renderer = null)
        {
            Owner = Application.Current.MainWindow;
            InitializeComponent();
            m_data = data;
            m_doc = LoadDocumentAndRender(strTmplName, data, renderer);
            // Loading waits until the dispatcher is idle, so the window finishes showing before
            // the XPS generation runs.
            Dispatcher.BeginInvoke(new LoadXpsMethod(LoadXps), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        public void LoadXps()
        {
            Package package = Package.Open(new MemoryStream(), FileMode.Create, FileAccess.ReadWrite);
            Uri uri = new Uri("pack://InMemoryDocument.xps");
            // PackageStore keeps packages by URI between calls, so a package left under this fixed
            // URI by an earlier preview is removed before the new one is registered.
            PackageStore.RemovePackage(uri);
            PackageStore.AddPackage(uri, package);

            XpsDocument xpsDoc = new XpsDocument(package, CompressionOption.Fast, uri.AbsoluteUri);
            XpsDocumentWriter xpsWriter = XpsDocument.CreateXpsDocumentWriter(xpsDoc);
            DocumentPaginator paginator = GetPaginator(m_doc);
            
            paginator.ComputePageCount();
            xpsWriter.Write(paginator);

            this.docViewer.Document = xpsDoc.GetFixedDocumentSequence();
            xpsDoc.Close();
        }
    }
}
