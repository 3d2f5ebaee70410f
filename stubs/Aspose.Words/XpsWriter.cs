// 替代品：Aspose.Words 的替换实现（仅 CMyWord 调用的成员），用 DocumentFormat.OpenXml 写 Word 文档，用 WPF 写 XPS。
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using Wpf = System.Windows.Documents;

namespace Aspose.Words.Saving
{
    /// <summary>
    /// 把文档模型排成 WPF 流文档，再用 XpsDocumentWriter 分页写成 XPS 包。
    /// 页面取第一节的页面设置，每节从新页开始；WPF 表格不支持单元格内垂直居中与行高，按内容自动排列
    /// </summary>
    internal static class XpsWriter
    {
        /// <summary>
        /// 1 磅合多少设备无关像素（1/96 英寸）
        /// </summary>
        private const double Dip = 96.0 / 72.0;

        /// <summary>
        /// A4 纸宽、高（磅）
        /// </summary>
        private const double A4Width = 210 / 25.4 * 72;
        private const double A4Height = 297 / 25.4 * 72;

        /// <summary>
        /// 把文档写成 XPS 包放进流中；流保持打开，位置回到开头，供 Package.Open 读取
        /// </summary>
        internal static void Write(Document document, Stream stream)
        {
            List<Section> sections = document.Sections.ToList();
            PageSetup setup = sections.Count > 0 ? sections[0].PageSetup : new PageSetup();
            Font normal = new Font();
            Wpf.FlowDocument flow = new Wpf.FlowDocument
            {
                PageWidth = A4Width * Dip,
                PageHeight = A4Height * Dip,
                ColumnWidth = A4Width * Dip,
                PagePadding = new Thickness(setup.LeftMargin * Dip, setup.TopMargin * Dip, setup.RightMargin * Dip, setup.BottomMargin * Dip),
                FontFamily = new FontFamily(normal.Name),
                FontSize = normal.Size * Dip
            };
            double contentWidth = A4Width - setup.LeftMargin - setup.RightMargin;
            for (int i = 0; i < sections.Count; i++)
            {
                Wpf.Section part = new Wpf.Section { BreakPageBefore = i > 0 };
                AddBlocks(part.Blocks, sections[i].Body.Paragraphs, contentWidth);
                flow.Blocks.Add(part);
            }

            Wpf.DocumentPaginator paginator = ((Wpf.IDocumentPaginatorSource)flow).DocumentPaginator;
            paginator.PageSize = new Size(flow.PageWidth, flow.PageHeight);
            using (Package package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
            {
                XpsDocument xps = new XpsDocument(package);
                XpsDocument.CreateXpsDocumentWriter(xps).Write(paginator);
                xps.Close();
            }
            stream.Position = 0;
        }

        /// <summary>
        /// 依次排入段落与表格；width 为可用宽度（磅）
        /// </summary>
        private static void AddBlocks(Wpf.BlockCollection blocks, IEnumerable<Node> nodes, double width)
        {
            foreach (Node node in nodes)
            {
                blocks.Add(node is Table table ? MakeTable(table, width) : MakeParagraph((Paragraph)node, width));
            }
        }

        /// <summary>
        /// 段落：对齐、最小行高，文字块与嵌入型图片（比可用宽度 width 宽的图片按比例缩小）
        /// </summary>
        private static Wpf.Paragraph MakeParagraph(Paragraph paragraph, double width)
        {
            // Only the paragraph's own format is read here. Its StyleName, the styles' fonts and
            // paragraph formats, and the two "add space" flags never reach the XPS output. Aspose,
            // by contrast, renders a paragraph with its style applied.
            ParagraphFormat format = paragraph.ParagraphFormat;
            Wpf.Paragraph result = new Wpf.Paragraph { Margin = new Thickness(0) };
            if (format.Alignment == ParagraphAlignment.Center)
            {
                result.TextAlignment = TextAlignment.Center;
            }
            else if (format.Alignment == ParagraphAlignment.Justify)
            {
                result.TextAlignment = TextAlignment.Justify;
            }
            else
            {
                result.TextAlignment = TextAlignment.Left;
            }
            // 最小行高：按最高内容排，但不低于该值；多倍行距只用到单倍，即 WPF 的自动行高
            if (format.LineSpacingRule == LineSpacingRule.AtLeast && format.LineSpacing > 0)
            {
                result.LineStackingStrategy = LineStackingStrategy.MaxHeight;
                result.LineHeight = format.LineSpacing * Dip;
            }

            foreach (Node node in paragraph.Runs)
            {
                if (node is Shape shape)
                {
                    BitmapFrame image = BitmapFrame.Create(new MemoryStream(shape.ImageData.Bytes), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    double scale = Math.Min(1, width / shape.Width);
                    result.Inlines.Add(new Wpf.InlineUIContainer(new System.Windows.Controls.Image
                    {
                        Source = image,
                        Width = shape.Width * scale * Dip,
                        Height = shape.Height * scale * Dip,
                        Stretch = Stretch.Fill
                    }));
                }
                else
                {
                    Run run = (Run)node;
                    result.Inlines.Add(new Wpf.Run(run.Text)
                    {
                        FontFamily = new FontFamily(run.Font.Name),
                        FontSize = run.Font.Size * Dip,
                        FontWeight = run.Font.Bold ? FontWeights.Bold : FontWeights.Normal,
                        FontStyle = run.Font.Italic ? FontStyles.Italic : FontStyles.Normal
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// 表格：列宽取第一行各单元格宽度，比可用宽度 width 宽时按比例缩窄；对齐与左缩进用边距表示；
        /// 合并区域的第一格跨行跨列，其余格略去；每格画左、上边框，最右列、最下行再画右、下边框
        /// </summary>
        private static Wpf.Table MakeTable(Table table, double width)
        {
            List<List<Cell>> rows = table.Rows.Select(row => row.Cells.ToList()).ToList();
            List<double> columns = rows[0].Select(cell => cell.CellFormat.Width).ToList();
            double tableWidth = columns.Sum();
            double left = table.Alignment == TableAlignment.Center ? Math.Max(0, (width - tableWidth) / 2) : table.LeftIndent;
            double right = Math.Max(0, width - left - tableWidth);
            double scale = (width - left - right) / tableWidth;

            Wpf.Table result = new Wpf.Table { CellSpacing = 0, Margin = new Thickness(left * Dip, 0, right * Dip, 0) };
            foreach (double column in columns)
            {
                result.Columns.Add(new Wpf.TableColumn { Width = new GridLength(column, GridUnitType.Star) });
            }
            // Every border of the table is drawn in the top border's colour, while Aspose draws
            // each border in its own colour.
            System.Drawing.Color color = table.Borders[BorderType.Top].Color;
            Brush brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));

            Wpf.TableRowGroup group = new Wpf.TableRowGroup();
            for (int r = 0; r < rows.Count; r++)
            {
                Wpf.TableRow row = new Wpf.TableRow();
                for (int c = 0; c < rows[r].Count; c++)
                {
                    CellFormat format = rows[r][c].CellFormat;
                    if (format.HorizontalMerge == CellMerge.Previous || format.VerticalMerge == CellMerge.Previous)
                    {
                        continue;
                    }
                    int columnSpan = 1;
                    while (c + columnSpan < rows[r].Count && rows[r][c + columnSpan].CellFormat.HorizontalMerge == CellMerge.Previous)
                    {
                        columnSpan++;
                    }
                    int rowSpan = 1;
                    while (format.VerticalMerge == CellMerge.First && r + rowSpan < rows.Count && c < rows[r + rowSpan].Count
                        && rows[r + rowSpan][c].CellFormat.VerticalMerge == CellMerge.Previous)
                    {
                        rowSpan++;
                    }

                    Wpf.TableCell cell = new Wpf.TableCell
                    {
                        ColumnSpan = columnSpan,
                        RowSpan = rowSpan,
                        Padding = new Thickness(format.LeftPadding * Dip, format.TopPadding * Dip, format.RightPadding * Dip, format.BottomPadding * Dip),
                        BorderBrush = brush,
                        BorderThickness = new Thickness(
                            LineWidth(table, c == 0 ? BorderType.Left : BorderType.Vertical),
                            LineWidth(table, r == 0 ? BorderType.Top : BorderType.Horizontal),
                            c + columnSpan == rows[r].Count ? LineWidth(table, BorderType.Right) : 0,
                            r + rowSpan == rows.Count ? LineWidth(table, BorderType.Bottom) : 0)
                    };
                    double cellWidth = columns.Skip(c).Take(columnSpan).Sum() * scale - format.LeftPadding - format.RightPadding;
                    AddBlocks(cell.Blocks, rows[r][c].ChildNodes, cellWidth);
                    row.Cells.Add(cell);
                }
                group.Rows.Add(row);
            }
            result.RowGroups.Add(group);
            return result;
        }

        /// <summary>
        /// 表格某条边框的线宽（像素），无线时为 0
        /// </summary>
        private static double LineWidth(Table table, BorderType type)
        {
            (LineStyle style, double width, System.Drawing.Color _) = table.Borders[type];
            return style == LineStyle.None ? 0 : width * Dip;
        }
    }
}
