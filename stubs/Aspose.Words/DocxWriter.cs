// 替代品：Aspose.Words 的替换实现（仅 CMyWord 调用的成员），用 DocumentFormat.OpenXml 写 Word 文档，用 WPF 写 XPS。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using Pic = DocumentFormat.OpenXml.Drawing.Pictures;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.Saving
{
    /// <summary>
    /// 把文档模型写成 WordprocessingML 包（.docx）：节、段落、文字块、表格与嵌入型 PNG 图片
    /// </summary>
    internal sealed class DocxWriter
    {
        /// <summary>
        /// A4 纸宽、高（缇，1 磅 = 20 缇）
        /// </summary>
        private const uint A4Width = 11906;
        /// <summary>
        /// Every section gets this fixed A4 size, and PageSetup's paper size is never read;
        /// Aspose.Words instead writes the page size that PageSetup holds.
        /// </summary>
        private const uint A4Height = 16838;

        private readonly MainDocumentPart _main;
        private uint _pictureId;

        private DocxWriter(MainDocumentPart main)
        {
            _main = main;
        }

        /// <summary>
        /// 把文档写入流；流须可读写、可定位，写完后不关闭
        /// </summary>
        internal static void Write(Document document, Stream stream)
        {
            using (WordprocessingDocument package = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = package.AddMainDocumentPart();
                main.AddNewPart<StyleDefinitionsPart>().Styles = new W.Styles(document.Styles.Select(WriteStyle));

                DocxWriter writer = new DocxWriter(main);
                W.Body body = new W.Body();
                List<Section> sections = document.Sections.ToList();
                for (int i = 0; i < sections.Count; i++)
                {
                    writer.AppendBlocks(body, sections[i].Body.Paragraphs);
                    W.SectionProperties properties = WriteSection(sections[i].PageSetup);
                    if (i < sections.Count - 1)
                    {
                        // 非末节的节属性放在该节最后一个段落里，新起一页
                        body.Append(new W.Paragraph(new W.ParagraphProperties(properties)));
                    }
                    else
                    {
                        body.Append(properties);
                    }
                }
                main.Document = new W.Document(body);
            }
        }

        /// <summary>
        /// 磅换算为缇
        /// </summary>
        private static int Twips(double points)
        {
            return (int)Math.Round(points * 20);
        }

        /// <summary>
        /// 磅换算为 EMU（1 磅 = 12700 EMU）
        /// </summary>
        private static long Emu(double points)
        {
            return (long)Math.Round(points * 12700);
        }

        /// <summary>
        /// 样式名去掉空格作样式 ID
        /// </summary>
        private static string StyleId(string name)
        {
            return name.Replace(" ", string.Empty);
        }

        /// <summary>
        /// 节属性：A4 纸、页边距、页眉页脚距离（PaperSize 只有 A4）
        /// </summary>
        private static W.SectionProperties WriteSection(PageSetup setup)
        {
            return new W.SectionProperties(
                new W.PageSize { Width = A4Width, Height = A4Height },
                new W.PageMargin
                {
                    Top = Twips(setup.TopMargin),
                    Bottom = Twips(setup.BottomMargin),
                    Left = (uint)Twips(setup.LeftMargin),
                    Right = (uint)Twips(setup.RightMargin),
                    Header = (uint)Twips(setup.HeaderDistance),
                    Footer = (uint)Twips(setup.FooterDistance),
                    Gutter = 0U
                });
        }

        /// <summary>
        /// 样式：名称、段落格式与字体
        /// </summary>
        private static W.Style WriteStyle(Style style)
        {
            return new W.Style(
                new W.StyleName { Val = style.Name },
                new W.StyleParagraphProperties(ParagraphChildren(style.ParagraphFormat)),
                new W.StyleRunProperties(RunChildren(style.Font)))
            {
                Type = style.Type == StyleType.Table ? W.StyleValues.Table : W.StyleValues.Paragraph,
                StyleId = StyleId(style.Name)
            };
        }

        /// <summary>
        /// 段落格式的各项（按架构顺序）：中西文、中文与数字间加空，行距，对齐，大纲级别
        /// </summary>
        private static IEnumerable<OpenXmlElement> ParagraphChildren(ParagraphFormat format)
        {
            yield return new W.AutoSpaceDE { Val = format.AddSpaceBetweenFarEastAndAlpha };
            yield return new W.AutoSpaceDN { Val = format.AddSpaceBetweenFarEastAndDigit };
            // 多倍行距以 1/240 行为单位（12 磅为单倍），最小值以缇为单位：两者都是磅数乘 20
            yield return new W.SpacingBetweenLines
            {
                Line = Twips(format.LineSpacing).ToString(),
                LineRule = format.LineSpacingRule == LineSpacingRule.AtLeast ? W.LineSpacingRuleValues.AtLeast : W.LineSpacingRuleValues.Auto
            };
            W.JustificationValues alignment = W.JustificationValues.Left;
            if (format.Alignment == ParagraphAlignment.Center)
            {
                alignment = W.JustificationValues.Center;
            }
            else if (format.Alignment == ParagraphAlignment.Justify)
            {
                alignment = W.JustificationValues.Both;
            }
            yield return new W.Justification { Val = alignment };
            // 正文文本的大纲级别为 9
            yield return new W.OutlineLevel { Val = 9 };
        }

        /// <summary>
        /// 字体的各项（按架构顺序）：字体名、加粗、斜体、字号（半磅）
        /// </summary>
        private static IEnumerable<OpenXmlElement> RunChildren(Font font)
        {
            yield return new W.RunFonts { Ascii = font.Name, HighAnsi = font.Name, EastAsia = font.Name, ComplexScript = font.Name };
            if (font.Bold)
            {
                yield return new W.Bold();
            }
            if (font.Italic)
            {
                yield return new W.Italic();
            }
            string halfPoints = ((int)Math.Round(font.Size * 2)).ToString();
            yield return new W.FontSize { Val = halfPoints };
            yield return new W.FontSizeComplexScript { Val = halfPoints };
        }

        /// <summary>
        /// 依次写出段落与表格
        /// </summary>
        private void AppendBlocks(OpenXmlCompositeElement parent, IEnumerable<Node> nodes)
        {
            foreach (Node node in nodes)
            {
                parent.Append(node is Table table ? WriteTable(table) : WriteParagraph((Paragraph)node));
            }
        }

        /// <summary>
        /// 段落：样式、段落格式，文字块与图片
        /// </summary>
        private W.Paragraph WriteParagraph(Paragraph paragraph)
        {
            W.ParagraphProperties properties = new W.ParagraphProperties(ParagraphChildren(paragraph.ParagraphFormat));
            properties.PrependChild(new W.ParagraphStyleId { Val = StyleId(paragraph.ParagraphFormat.StyleName) });
            W.Paragraph result = new W.Paragraph(properties);
            foreach (Node node in paragraph.Runs)
            {
                if (node is Shape shape)
                {
                    result.Append(WritePicture(shape));
                }
                else
                {
                    Run run = (Run)node;
                    result.Append(new W.Run(
                        new W.RunProperties(RunChildren(run.Font)),
                        new W.Text(run.Text) { Space = SpaceProcessingModeValues.Preserve }));
                }
            }
            return result;
        }

        /// <summary>
        /// 嵌入型图片：PNG 存为图片部件，按宽高（磅）显示
        /// </summary>
        private W.Run WritePicture(Shape shape)
        {
            // The image part is always declared as PNG, whatever bytes ImageData holds;
            // Aspose.Words keeps each image in its own format.
            ImagePart part = _main.AddImagePart(ImagePartType.Png);
            using (MemoryStream data = new MemoryStream(shape.ImageData.Bytes))
            {
                part.FeedData(data);
            }
            uint id = ++_pictureId;
            long cx = Emu(shape.Width);
            long cy = Emu(shape.Height);
            return new W.Run(new W.Drawing(new DW.Inline(
                new DW.Extent { Cx = cx, Cy = cy },
                new DW.DocProperties { Id = id, Name = "Picture " + id },
                new DW.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
                new A.Graphic(new A.GraphicData(
                    new Pic.Picture(
                        new Pic.NonVisualPictureProperties(
                            new Pic.NonVisualDrawingProperties { Id = id, Name = "image" + id + ".png" },
                            new Pic.NonVisualPictureDrawingProperties()),
                        new Pic.BlipFill(new A.Blip { Embed = _main.GetIdOfPart(part) }, new A.Stretch(new A.FillRectangle())),
                        new Pic.ShapeProperties(
                            new A.Transform2D(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = cx, Cy = cy }),
                            new A.PresetGeometry { Preset = A.ShapeTypeValues.Rectangle })))
                {
                    Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture"
                }))
            {
                DistanceFromTop = 0U,
                DistanceFromBottom = 0U,
                DistanceFromLeft = 0U,
                DistanceFromRight = 0U
            }));
        }

        /// <summary>
        /// 表格：首选宽度、对齐、缩进、边框、列宽（取第一行各单元格宽度）与各行
        /// </summary>
        private W.Table WriteTable(Table table)
        {
            W.TableProperties properties = new W.TableProperties();
            if (table.PreferredWidth != null)
            {
                properties.Append(new W.TableWidth { Width = Twips(table.PreferredWidth.Points).ToString(), Type = W.TableWidthUnitValues.Dxa });
            }
            properties.Append(
                new W.TableJustification { Val = table.Alignment == TableAlignment.Center ? W.TableRowAlignmentValues.Center : W.TableRowAlignmentValues.Left },
                new W.TableIndentation { Width = Twips(table.LeftIndent), Type = W.TableWidthUnitValues.Dxa },
                new W.TableBorders(
                    Border<W.TopBorder>(table, BorderType.Top),
                    Border<W.LeftBorder>(table, BorderType.Left),
                    Border<W.BottomBorder>(table, BorderType.Bottom),
                    Border<W.RightBorder>(table, BorderType.Right),
                    Border<W.InsideHorizontalBorder>(table, BorderType.Horizontal),
                    Border<W.InsideVerticalBorder>(table, BorderType.Vertical)),
                new W.TableLook
                {
                    FirstRow = false,
                    LastRow = false,
                    FirstColumn = false,
                    LastColumn = false,
                    NoHorizontalBand = !table.StyleOptions.HasFlag(TableStyleOptions.RowBands),
                    NoVerticalBand = !table.StyleOptions.HasFlag(TableStyleOptions.ColumnBands)
                });

            W.Table result = new W.Table(properties);
            result.Append(new W.TableGrid(table.Rows.First().Cells.Select(cell => new W.GridColumn { Width = Twips(cell.CellFormat.Width).ToString() })));
            foreach (Row row in table.Rows)
            {
                result.Append(WriteRow(row));
            }
            return result;
        }

        /// <summary>
        /// 表格的一条边框：线型、线宽（1/8 磅）、颜色
        /// </summary>
        private static T Border<T>(Table table, BorderType type) where T : W.BorderType, new()
        {
            (LineStyle style, double width, System.Drawing.Color color) = table.Borders[type];
            return new T
            {
                Val = style == LineStyle.Single ? W.BorderValues.Single : W.BorderValues.Nil,
                Size = (uint)Math.Round(width * 8),
                Color = $"{color.R:X2}{color.G:X2}{color.B:X2}"
            };
        }

        /// <summary>
        /// 表格行：行高、跨页断行、标题行，横向合并的单元格并成一格（gridSpan）
        /// </summary>
        private W.TableRow WriteRow(Row row)
        {
            RowFormat format = row.RowFormat;
            W.TableRowProperties properties = new W.TableRowProperties();
            if (!format.AllowBreakAcrossPages)
            {
                properties.Append(new W.CantSplit());
            }
            if (format.HeadingFormat)
            {
                properties.Append(new W.TableHeader());
            }
            properties.Append(new W.TableRowHeight
            {
                Val = (uint)Twips(format.Height),
                HeightType = format.HeightRule == HeightRule.AtLeast ? W.HeightRuleValues.AtLeast : W.HeightRuleValues.Auto
            });

            W.TableRow result = new W.TableRow(properties);
            List<Cell> cells = row.Cells.ToList();
            for (int k = 0; k < cells.Count; k++)
            {
                int span = 1;
                while (k + span < cells.Count && cells[k + span].CellFormat.HorizontalMerge == CellMerge.Previous)
                {
                    span++;
                }
                result.Append(WriteCell(cells.GetRange(k, span)));
                k += span - 1;
            }
            return result;
        }

        /// <summary>
        /// 单元格（横向合并的一组取第一格的格式与内容）：宽度、合并、内边距、换行、文字方向、适应文字、垂直对齐
        /// </summary>
        private W.TableCell WriteCell(List<Cell> group)
        {
            CellFormat format = group[0].CellFormat;
            double width = group.Sum(cell => cell.CellFormat.PreferredWidth != null ? cell.CellFormat.PreferredWidth.Points : cell.CellFormat.Width);
            W.TableCellProperties properties = new W.TableCellProperties(new W.TableCellWidth { Width = Twips(width).ToString(), Type = W.TableWidthUnitValues.Dxa });
            if (group.Count > 1)
            {
                properties.Append(new W.GridSpan { Val = group.Count });
            }
            if (format.VerticalMerge != CellMerge.None)
            {
                properties.Append(new W.VerticalMerge { Val = format.VerticalMerge == CellMerge.First ? W.MergedCellValues.Restart : W.MergedCellValues.Continue });
            }
            if (!format.WrapText)
            {
                properties.Append(new W.NoWrap());
            }
            // The text direction is always written as left-to-right, top-to-bottom, and
            // CellFormat.Orientation is never read; Aspose.Words writes the orientation set on the
            // cell.
            properties.Append(
                new W.TableCellMargin(
                    new W.TopMargin { Width = Twips(format.TopPadding).ToString(), Type = W.TableWidthUnitValues.Dxa },
                    new W.LeftMargin { Width = Twips(format.LeftPadding).ToString(), Type = W.TableWidthUnitValues.Dxa },
                    new W.BottomMargin { Width = Twips(format.BottomPadding).ToString(), Type = W.TableWidthUnitValues.Dxa },
                    new W.RightMargin { Width = Twips(format.RightPadding).ToString(), Type = W.TableWidthUnitValues.Dxa }),
                new W.TextDirection { Val = W.TextDirectionValues.LefToRightTopToBottom });
            if (format.FitText)
            {
                properties.Append(new W.TableCellFitText());
            }
            properties.Append(new W.TableCellVerticalAlignment
            {
                Val = format.VerticalAlignment == CellVerticalAlignment.Center ? W.TableVerticalAlignmentValues.Center : W.TableVerticalAlignmentValues.Top
            });

            W.TableCell result = new W.TableCell(properties);
            AppendBlocks(result, group[0].ChildNodes);
            return result;
        }
    }
}
