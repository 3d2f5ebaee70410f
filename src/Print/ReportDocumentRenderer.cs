/*
 * Fills a report FlowDocument with a single page-wide table built from an IETDataManage record: a
 * centered title row, a two-column name/value table, and the test-curve image. Render is the entry
 * point and must run before any helper. It loads the table and cell styles from the document's
 * resources and recomputes the line height and the width and height fields that the helpers read.
 * The helpers only build table, row, cell and image elements from those fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using OBDATEC.WordOffice;

namespace OBDATEC
{
    public class ReportDocumentRenderer: IDocumentRenderer
    {
        /// <summary>
        /// Styles are looked up by key in Render; a missing key leaves the field null, and the
        /// element then gets no style.
        /// </summary>
        private Style _pageTableStyle;
        private Style _headerTableStyle;
        private Style _borderCellStyle;
        private Style _noBorderCellStyle;
        private Style _titleCellStyle;

        /// <summary>
        /// Layout defaults that Render overwrites from the document line height and
        /// App.PrintPageInfo; the graph size fields are then shrunk again to fit the image.
        /// </summary>
        double _docLineHeight = 21;
        double _headerTableH = 21 * 2;
        int _headerTableW = 554;
        int _graphHeight = 888;
        int _graphWidth = 554;
        int _htableRowCount = 2;

        public void Render(FlowDocument doc, object data)
        {
            // Nothing is added when either argument is null; a data object that is not an
            // IETDataManage fails at the cast below.
            if (doc == null || data == null)
                return;

            _pageTableStyle = doc.Resources["PageTableStyle"] as Style;
            _headerTableStyle = doc.Resources["HeaderTableStyle"] as Style;
            _borderCellStyle = doc.Resources["BorderedCellStyle"] as Style;
            _noBorderCellStyle = doc.Resources["NoBorderCellStyle"] as Style;
            _titleCellStyle = doc.Resources["TitleCellStyle"] as Style;

            _docLineHeight = doc.LineHeight;
            // The header band counts as _htableRowCount lines; e.g. a 21 px line height gives 42.
            _headerTableH = _htableRowCount * _docLineHeight;
            _headerTableW = App.PrintPageInfo.UsedPageWidth - 4;
            _graphWidth = _headerTableW;
            // Adding 0.5 before the int cast rounds positive values to the nearest integer: 900.7
            // - 42 = 858.7 becomes 859.
            _graphHeight = (int)(App.PrintPageInfo.UsedPageHeight - _headerTableH + 0.5);

            //所选文件的报告信息：名称与值交替
            IETDataManage iETDataManage = (IETDataManage)data;
            ProjectMessage proMessage = iETDataManage.CProjectMessage;
            string strTitle = "表观波速检测报告";
            string[] strTestItems;
            // The record type picks the title and the test rows: Crack, Double, and every other
            // type is handled as single.
            if (iETDataManage.EInfoType == InfoType.Crack)
            {
                CrackTestMessage crackMessage = iETDataManage.CCrackTestMessage;
                strTitle = "裂缝垂直深度检测报告";
                strTestItems = new string[]
                {
                    "构建编号", crackMessage.StrStructID, "测区编号", crackMessage.StrTestAreaID, "裂缝编号", crackMessage.StrCrackID,
                    "L1(mm)", crackMessage.I32L1.ToString(), "L2(mm)", crackMessage.I32L2.ToString(), "L3(mm)", crackMessage.I32L3.ToString(),
                    "T1(us)", crackMessage.FT1.ToString("F2"), "T2(us)", crackMessage.FT2.ToString("F2"),
                    "C(m/s)", crackMessage.I32SurSpeed.ToString(), "D(mm)", crackMessage.I32D.ToString(),
                    "检测结论", "裂缝垂直深度为" + crackMessage.I32D + "毫米"
                };
            }
            else if (iETDataManage.EInfoType == InfoType.Double)
            {
                DoubleTestMessage doubleMessage = iETDataManage.CDoubleTestMessage;
                strTestItems = new string[]
                {
                    "构建编号", doubleMessage.StrStructID, "测区编号", doubleMessage.StrTestAreaID, "测点编号", doubleMessage.StrTestDotID,
                    "截面系数", doubleMessage.FSectionFactor.ToString("F2"), "ΔL(mm)", doubleMessage.I32DeltaL.ToString(),
                    "T1(us)", doubleMessage.FT1.ToString("F2"), "T2(us)", doubleMessage.FT2.ToString("F2"),
                    "C(m/s)", doubleMessage.I32SurSpeed.ToString(), "检测结论", "表观波速为" + doubleMessage.I32SurSpeed + "m/s"
                };
            }
            else
            {
                SingleTestMessage singleMessage = iETDataManage.CSingleTestMessage;
                strTestItems = new string[]
                {
                    "构建编号", singleMessage.StrStructID, "测区编号", singleMessage.StrTestAreaID, "测点编号", singleMessage.StrTestDotID,
                    "H(mm)", singleMessage.I32TestAreaThick.ToString(), "f(Hz)", singleMessage.FAnalyseFrequency.ToString("F2"),
                    "C(m/s)", singleMessage.I32SurSpeed.ToString(), "检测结论", "表观波速为" + singleMessage.I32SurSpeed + "m/s"
                };
            }
            // Items alternate name and value. The eight project pairs come first and the test
            // pairs follow, giving 19 rows for a crack record, 17 for double and 15 for single.
            string[] strItems = new string[]
            {
                "工程名称", proMessage.StrProName, "项目名称", proMessage.ItemName, "施工单位", proMessage.Builder,
                "检测单位", proMessage.CheckCompany, "检测依据", CMyWord.GetCheckBase(proMessage.CheckBase), "仪器型号", "IXREMEX-IET(C)",
                "施工日期", proMessage.BuildDay, "检测日期", proMessage.CheckDay
            }.Concat(strTestItems).ToArray();

            //信息表：名称列定宽，值列占余下宽度
            int i32Rows = strItems.Length / 2;
            // Both columns start at equal star widths; fixing column 0 at 120 px leaves the
            // remaining width to the values.
            Table infoTable = NewTable(i32Rows, 2, _headerTableStyle);
            SetCellWidth(infoTable, 0, 120);
            for (int i = 0; i < i32Rows; i++)
            {
                SetCellText(infoTable.RowGroups[0].Rows[i].Cells[0], strItems[2 * i]);
                // Values may wrap and have NUL characters stripped from both ends, while names
                // stay on one line.
                SetCellText(infoTable.RowGroups[0].Rows[i].Cells[1], strItems[2 * i + 1].Trim('\0'), true);
            }

            //测试曲线：与导出BMP相同的图片，保持比例，限于信息表下余下的高度
            System.Windows.Media.Imaging.WriteableBitmap bitmap = DrawImageTool.GetFilePicture(iETDataManage);
            // Each info row is counted as one line plus 1.3 px; e.g. 858 - 19 × 22.3 leaves 434.3
            // px for the image.
            double fRemainHeight = _graphHeight - i32Rows * (_docLineHeight + 1.3);
            // The height is the smaller of the remaining space and the height the full width needs
            // at the bitmap's aspect ratio. The width is then recomputed from that height, so the
            // ratio is kept; e.g. width 550 and an 800×600 bitmap give 412.5, truncated to 412,
            // then width 549.
            _graphHeight = (int)Math.Min(fRemainHeight, _graphWidth * bitmap.PixelHeight / (double)bitmap.PixelWidth);
            _graphWidth = (int)(_graphHeight * bitmap.PixelWidth / (double)bitmap.PixelHeight);

            //整页表格：标题行、信息表与测试曲线，宽度为页面设置的可用宽度
            Table pageTable = NewPageTable();
            // The outer table has one fixed-pixel column as wide as the info table, and each of
            // its rows holds one cell.
            pageTable.Columns.Add(new TableColumn() { Width = new GridLength(_headerTableW, GridUnitType.Pixel) });
            TableRowGroup rowGroup = new TableRowGroup();
            rowGroup.Rows.Add(TableTitleRow(strTitle));
            rowGroup.Rows.Add(InsertTableToTable(infoTable));
            // Must come after the size computation above, because the image takes its size from
            // _graphWidth and _graphHeight.
            rowGroup.Rows.Add(InsertPictureToTable(bitmap));
            pageTable.RowGroups.Add(rowGroup);
            doc.Blocks.Add(pageTable);
        }

        private Table NewPageTable()
        {
            return new Table()
            {
                LineHeight = _docLineHeight,
                Style = _pageTableStyle
            };
        }

        /// <summary>
        /// Stretch.Fill is applied at the computed size, which already follows the bitmap's aspect
        /// ratio, so the ratio differs only by integer rounding.
        /// </summary>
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
            // A null bitmap yields a row with no cells.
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
        
        /// <summary>
        /// Estimates the rows that fit in the graph height at line height plus 1.3 each, plus the
        /// header rows; e.g. 858 / 22.3 ≈ 38.5, plus 2, truncates to 40.
        /// </summary>
        private int getTotalRowPerPage()
        {
            return (int)(_graphHeight / (_docLineHeight + 1.3) + _htableRowCount);
        }

        private TableCell NewTableCell(string sText)
        {
            // The paragraph is kept in one piece and on the same page as the block that follows
            // it.
            var t = new TableCell(new Paragraph(
                                    new Run(sText))
            {
                KeepTogether = true,
                KeepWithNext = true,
                Padding = new Thickness(0)
            });
            t.LineHeight = _docLineHeight;
            t.Style = _borderCellStyle;
            return t;
        }

        private Table NewTable(int rowcount, int colcount, Style _style)
        {
            Table t = new Table() { 
                LineHeight = _docLineHeight,
                Style = _style };
            // BeginInit and EndInit bracket the column and row construction so the table is
            // initialized as one batch.
            t.BeginInit();
            for (int i = 0; i < colcount; i++)
                t.Columns.Add(new TableColumn() { Width = new GridLength(1, GridUnitType.Star)});
            TableRowGroup rowgroup = new TableRowGroup();
            for (int i = 0; i < rowcount; i++)
            {
                TableRow newRow = new TableRow();
                for (int j = 0; j < colcount; j++)
                {
                    // Every cell starts empty with the bordered style, and SetCellText adds its
                    // content later.
                    newRow.Cells.Add(new TableCell()
                    {
                        LineHeight = _docLineHeight,
                        Style = _borderCellStyle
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
            // The text sits in a TextBlock hosted inline so its own wrapping and white background
            // apply. BlockLineHeight at the document line height keeps row heights in step with
            // the rest of the page.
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
            // Null tables, out-of-range column indices and null columns are ignored without error.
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
