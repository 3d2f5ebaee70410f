using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;

namespace OBDATEC
{
    public class ReportDocument1Renderer: IDocumentRenderer
    {
        private Style _pageTableStyle;
        private Style _headerTableStyle;
        private Style _boderCellStyle;
        private Style _noBorderCellStyle;
        private Style _titleCellStyle;

        double _docLineHeight = 21;
        double _headerTableH = 21 * 2;
        int _headerTableW = 554;
        int _graphHeight = 888;
        int _graphWidth = 554;
        int _htableRowCount = 2;

        public void Render(FlowDocument doc, object data)
        {
            if (doc == null || data == null)
                return;

            _pageTableStyle = doc.Resources["PageTableStyle"] as Style;
            _headerTableStyle = doc.Resources["HeaderTableStyle"] as Style;
            _boderCellStyle = doc.Resources["BorderedCellStyle"] as Style;
            _noBorderCellStyle = doc.Resources["NoBorderCellStyle"] as Style;
            _titleCellStyle = doc.Resources["TitleCellStyle"] as Style;

            _docLineHeight = doc.LineHeight;
            _headerTableH = _htableRowCount * _docLineHeight;
            _headerTableW = App.PrintPageInfo.UsedPageWidth - 4;
            _graphWidth = _headerTableW;
            _graphHeight = (int)(App.PrintPageInfo.UsedPageHeight - _headerTableH + 0.5);
        }

        private Table NewPageTable()
        {
            return new Table()
            {
                LineHeight = _docLineHeight,
                Style = _pageTableStyle
            };
        }

        private BlockUIContainer Bitmap2BlockUI(System.Windows.Media.Imaging.WriteableBitmap bitmap)
        {
            if (bitmap == null)
                return null;

            return new BlockUIContainer(
                new System.Windows.Controls.Image
                {
                    Width = _graphWidth,
                    Height = _graphHeight,
                    Margin = new Thickness(0, 0, 0, 0),
                    Stretch = Stretch.Fill,
                    Source = bitmap
                });
        }

        private System.Windows.Documents.TableRow InsertPictureToTable(System.Windows.Media.Imaging.WriteableBitmap bitmap)
        {
            var graphRow = new System.Windows.Documents.TableRow();
            if (bitmap != null)
            {
                graphRow.Cells.Add(new TableCell(Bitmap2BlockUI(bitmap))
                {
                    LineHeight = _docLineHeight,
                    ColumnSpan = 1,
                    Style = _noBorderCellStyle,
                });
            }
            return graphRow;
        }

        private System.Windows.Documents.TableRow InsertTableToTable(Table newTable)
        {
            return new System.Windows.Documents.TableRow()
            {
                Cells ={
                    new TableCell(newTable){
                        LineHeight = _docLineHeight,
                        ColumnSpan = 1,
                        Style = _noBorderCellStyle
                    }}
            };
        }
        
        private System.Windows.Documents.TableRow TableTitleRow(string szTitle)
        {
            return new System.Windows.Documents.TableRow()
            {
                Cells ={
                    new TableCell(new Paragraph(new Run(szTitle))){
                        TextAlignment = System.Windows.TextAlignment.Center,
                        LineHeight = _docLineHeight,
                    Style = _titleCellStyle
                    }}
            };
        }
        
        private int getTotalRowPerPage()
        {
            return (int)(_graphHeight / (_docLineHeight + 1.3) + _htableRowCount);
        }

        private TableCell NewTableCell(string sText)
        {
            var t = new TableCell(new Paragraph(
                                    new Run(sText))
            {
                KeepTogether = true,
                KeepWithNext = true,
                Padding = new Thickness(0)
            });
            t.LineHeight = _docLineHeight;
            t.Style = _boderCellStyle;
            return t;
        }

        private Table NewTable(int rowcount, int colcount, Style _style)
        {
            Table t = new Table() { 
                LineHeight = _docLineHeight,
                Style = _style };
            t.BeginInit();
            for (int i = 0; i < colcount; i++)
                t.Columns.Add(new TableColumn() { Width = new GridLength(1, GridUnitType.Star)});
            TableRowGroup rowgroup = new TableRowGroup();
            for (int i = 0; i < rowcount; i++)
            {
                TableRow newRow = new TableRow();
                for (int j = 0; j < colcount; j++)
                {
                    newRow.Cells.Add(new TableCell()
                    {
                        LineHeight = _docLineHeight,
                        Style = _boderCellStyle
                    });
                }
                rowgroup.Rows.Add(newRow);
            }
            t.RowGroups.Add(rowgroup);
            t.EndInit();
            return t;
        }

        private void SetCellText(TableCell cell, string strValue, bool _allowWrap = false)
        {
            if (cell == null)
                return;
            TextBlock newText = new TextBlock { 
                LineHeight = _docLineHeight,
                Background = new SolidColorBrush(Colors.White),
                Text = strValue,
                TextWrapping = _allowWrap ? System.Windows.TextWrapping.Wrap : System.Windows.TextWrapping.NoWrap,
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight
            };
            cell.Blocks.Add(new Paragraph(new InlineUIContainer(newText)) { Padding = new Thickness(0)});
        }

        /// <summary>
        /// 设置某列宽度，为以像素为单位的固定宽度
        /// </summary>
        private void SetCellWidth(Table table, int col, double width)
        {
            if (table == null || table.Columns == null)
                return;
            if (col < 0 || col >= table.Columns.Count)
                return;
            TableColumn newcolumn = table.Columns[col];
            if (newcolumn == null)
                return;
            newcolumn.Width = new GridLength(width, GridUnitType.Pixel);
        }
    }
}
