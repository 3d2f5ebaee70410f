/*
 * Builds Chinese-language test reports with Aspose.Words. Each checked measurement record becomes
 * its own document section, holding a title and a fixed four-column table of project data,
 * measured values, a model diagram and a test curve. A caller first asks DoExportReport for a
 * target, which is kept in m_strDocFilePath. It then calls GenerateWord to build, save, optionally
 * open and log the report, or GenerateXps to write the same content into a memory stream. Both
 * builders clone the page-configured blank section that Initialize creates, append one section per
 * checked record and then drop that blank first section. CrackWord and SpeedWord lay out every
 * cell through the shared SetCellFormat, SetParaFormat and AddRunToParagraph helpers.
 */
#region using

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Saving;
using Aspose.Words.Tables;
using Microsoft.Win32;
using Cell = Aspose.Words.Tables.Cell;
using HorizontalAlignment = Aspose.Words.Drawing.HorizontalAlignment;
using ShapeType = Aspose.Words.Drawing.ShapeType;
using VerticalAlignment = Aspose.Words.Drawing.VerticalAlignment;

#endregion using

namespace OBDATEC.WordOffice
{
    /// <summary>
    /// 报告操作类
    /// </summary>
    public class CMyWord
    {
        #region 变量

        /// <summary>
        /// The single Aspose document that every generated section is added to. It is created once
        /// in Initialize and never replaced, and the generators assume its first section is still
        /// the blank template, so one CMyWord instance builds exactly one report.
        /// </summary>
        private Document       doc;
        /// <summary>
        /// Builder bound to doc. Its current section carries the A4 size and margins from
        /// SetPageSetup, and CrackWord and SpeedWord clone that section as the template for every
        /// record's section.
        /// </summary>
        private DocumentBuilder builder;
        /// <summary>
        /// Table style that CreateTableStyle finds as the built-in style named Table Normal or,
        /// when that name is absent, adds under its own name with 12-point text.
        /// </summary>
        private Style          _tableStyle;

        #region 构造、析构函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CMyWord()
        {
            // Runs before any other member can be used, so every method below can rely on doc and
            // builder being non-null and on the page setup being applied to the template section.
            Initialize();
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~CMyWord()
        {
            doc     = null;
            builder = null;
        }

        #endregion 构造、析构函数

        /// <summary>
        /// 实际报告文件路径
        /// </summary>
        public string StrDocFilePath
        {
            // Reads and writes the same storage as the public m_strDocFilePath field, so assigning
            // either one changes the path that Save later writes to.
            get { return m_strDocFilePath; }
            set { m_strDocFilePath = value; }
        }

        /// <summary>
        /// Target used by Save: a file path chosen in the save dialog, or a folder path in EMF
        /// mode. It starts empty, and Save refuses to write while it is null or empty, so a
        /// successful DoExportReport call or a direct assignment must come first.
        /// </summary>
        public string m_strDocFilePath = string.Empty;

       #endregion 变量


        /// <summary>
        /// 导出报告
        /// </summary>
        /// <param name="title"></param>
        /// <param name="transFromEMFImage"></param>
        /// <returns></returns>
        public bool DoExportReport(string title, bool transFromEMFImage = false)
        {
            // Becomes true only when the user confirms a dialog. On cancel m_strDocFilePath is
            // left untouched, so a path stored by an earlier call survives.
            var result = false;

            // Two modes. By default a save-file dialog picks a report file. With transFromEMFImage
            // a folder dialog picks a directory instead, and that directory, not a file, is stored
            // as the path.
            if (!transFromEMFImage)
            {
                //保存报告对话框
                var strFilePath = "报吿";
                // Uses the Microsoft.Win32 dialog, whose ShowDialog returns a nullable bool rather
                // than a Windows Forms DialogResult; the folder branch below uses the Windows
                // Forms dialog instead.
                var dialog      = new SaveFileDialog();
                dialog.Title            = title;
                dialog.FileName         = @"报吿";
                dialog.ValidateNames    = true;
                // Each filter entry pairs a label with a pattern, giving four choices. Save later
                // checks only whether the chosen name ends in .xps; every other choice is written
                // the same way.
                dialog.Filter           = "doc报吿|*.doc|docx报吿|*.docx|模板|*.dot|Xps|*.xps";
                // With AddExtension on, a name typed without an extension gets one appended, for
                // example .doc when the first filter entry is selected, so the stored path
                // normally carries an extension that Save can inspect.
                dialog.DefaultExt       = "doc";
                dialog.AddExtension     = true;
                // Existence checks are off, so the dialog accepts a new file name. A folder that
                // does not exist is accepted too and then surfaces in Save as a write failure with
                // an error message box. Replacing an existing file is confirmed through
                // OverwritePrompt instead.
                dialog.CheckFileExists  = false;
                dialog.CheckPathExists  = false;
                dialog.CreatePrompt     = false;
                dialog.OverwritePrompt  = true;
                dialog.ValidateNames    = true;

                // ShowDialog returns true for OK and false for Cancel, and its nullable result can
                // also be null. Both the null test and the cast are needed before FileName can be
                // trusted as the user's choice.
                var b = dialog.ShowDialog();
                if (b != null && (bool)b)
                {
                    strFilePath       = dialog.FileName;
                    m_strDocFilePath = strFilePath;
                    result            = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                // Seeds the folder dialog with the document path of the currently open entry.
                // FileOpenDocumentIndex is treated as one-based, so an index of 1 reads element 0
                // of FileDocumentPath.
                string pathInit = App.FileProject.FileDocumentPath[App.FileProject.FileOpenDocumentIndex - 1];

                var folder = new System.Windows.Forms.FolderBrowserDialog();
                // An empty stored path leaves the dialog at its own default starting folder rather
                // than assigning an empty SelectedPath.
                if (pathInit != "")
                {
                    folder.SelectedPath = pathInit;
                }
                folder.Description = "选择导出EMF格式图片文件夹";
                folder.ShowNewFolderButton = false;
                // Only Cancel is treated as refusal. Any other result, normally OK, stores the
                // selected folder with surrounding whitespace trimmed and reports success.
                if (folder.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    result = false;
                }
                else
                {
                    var strFilePath = folder.SelectedPath.Trim();
                    m_strDocFilePath = strFilePath;
                    result           = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 生成指定信息图形模式的报告
        /// </summary>
        /// <param name="infoType">信息类型</param>
        /// <param name="checkBase">检测依据</param>
        /// <param name="exportIETWordManage">报告导出对象管理</param>
        /// <param name="originalPath">报告源文件存储路径</param>
        /// <returns></returns>
        public bool GenerateWord(InfoType infoType, int checkBase, ExportIETWordManage exportIETWordManage, string originalPath = null)
        {
            var bResult = true;

            // Forces a full garbage collection before the loop below allocates bitmaps, PNG
            // streams and document nodes for every checked record.
            GC.Collect();
            // Crack records go to CrackWord. Every other InfoType value goes to SpeedWord, which
            // then picks its table layout from each record's own EInfoType.
            switch (infoType)
            {
                case InfoType.Crack:
                    // LData, LDataNode and LAppFile are read with the same index. The three lists
                    // must stay aligned, and LDataNode and LAppFile must be at least as long as
                    // LData, or indexing them throws.
                    for (var i = 0; i < exportIETWordManage.LData.Count; i++)
                    {
                        // Only records whose node is checked produce a section. Unchecked records
                        // are skipped without leaving an empty page, so the section count equals
                        // the number of checked nodes.
                        if (exportIETWordManage.LDataNode[i].IsCheckOrNot)
                        {
                            var crackSection = CrackWord(checkBase, exportIETWordManage.LData[i], exportIETWordManage.LAppFile[i]);
                            // Sections are appended after the initial blank section in LData
                            // order, so the printed report follows the list order of the checked
                            // records.
                            doc.Sections.Add(crackSection);
                        }
                    }
                    // Index 0 is the blank section Initialize created, which every new section was
                    // cloned from. It is removed only after all cloning is done. The step relies
                    // on that blank section still being first, so a second generation call on the
                    // same instance would remove a real report section instead. With no checked
                    // record, this removes the only section.
                    doc.Sections.RemoveAt(0);  //删除空白页
                    break;
                default:
                    for (var i = 0; i < exportIETWordManage.LData.Count; i++)
                    {
                        if (exportIETWordManage.LDataNode[i].IsCheckOrNot)
                        {
                            var speedSection = SpeedWord(infoType,checkBase, exportIETWordManage.LData[i], exportIETWordManage.LAppFile[i]);
                            doc.Sections.Add(speedSection);
                        }
                    }
                    doc.Sections.RemoveAt(0);
                    break;
            }
            // Save opens the written file afterwards only when the caller passed no originalPath.
            // A failed save, or a save with no path set, returns false here before any save record
            // is written.
            if (!Save(originalPath == null))
            {
                return false;
            }
            //报吿记录
            string senderName = "IXREMEX-IET(C)";
            // Project and item names for the record come from the first LData entry whether or not
            // that entry was checked. An empty LData makes First throw at this point.
            string projectName = exportIETWordManage.LData.First().CProjectMessage.StrProName;
            string itemName = exportIETWordManage.LData.First().CProjectMessage.ItemName;
            // The logged source is the currently open project file unless the caller supplied its
            // own originalPath. The saved report path and the fixed sender name are logged in both
            // cases.
            if (originalPath == null)
            {
                AnalyseSaveRecord.SaveRecord(senderName, projectName, itemName, App.FileProject.OpenFile, m_strDocFilePath, 1);
            }
            else
            {
                AnalyseSaveRecord.SaveRecord(senderName, projectName, itemName, originalPath, m_strDocFilePath, 1);
            }
            return bResult;
        }

        /// <summary>
        /// 生成xps报告文档
        /// </summary>
        /// <param name="xps"></param>
        /// <param name="infoType"></param>
        /// <param name="checkBase"></param>
        /// <param name="exportIETWordManage"></param>
        /// <returns></returns>
        public bool GenerateXps(ref MemoryStream xps, InfoType infoType, int checkBase,ExportIETWordManage exportIETWordManage)
        {
            bool bResult = true;
            GC.Collect();
            // Builds the sections exactly as GenerateWord does, including the same removal of the
            // blank template at index 0, so the same one-call-per-instance rule applies.
            switch (infoType)
            {
                case InfoType.Crack:
                    for (int i = 0; i < exportIETWordManage.LData.Count; i++)
                    {
                        if (exportIETWordManage.LDataNode[i].IsCheckOrNot)
                        {
                            var crackSection = CrackWord(checkBase, exportIETWordManage.LData[i], exportIETWordManage.LAppFile[i]);
                            doc.Sections.Add(crackSection);
                        }
                    }
                    doc.Sections.RemoveAt(0);  //删除空白页
                    break;
                default:
                    for (var i = 0; i < exportIETWordManage.LData.Count; i++)
                    {
                        if (exportIETWordManage.LDataNode[i].IsCheckOrNot)
                        {
                            var speedSection = SpeedWord(infoType, checkBase, exportIETWordManage.LData[i], exportIETWordManage.LAppFile[i]);
                            doc.Sections.Add(speedSection);
                        }
                    }
                    doc.Sections.RemoveAt(0);
                    break;
            }

            // Writes XPS into the caller's stream, which must be non-null and writable. Unlike
            // GenerateWord, no file path is needed, nothing is opened and no save record is
            // written. The ref argument is only written to and is never replaced.
            var options = new XpsSaveOptions(SaveFormat.Xps);
            doc.Save(xps, options);
            return bResult;
        }

        /// <summary>
        /// 保存报告
        /// </summary>
        /// <param name="bOpen"></param>
        /// <returns>是否保存成功</returns>
        private bool Save(bool bOpen = false)
        {
            // Read before saving so that an error box can be owned by the main window. When the
            // application's main window is not a MainWindow, the as-cast gives null and an
            // ownerless box is shown instead.
            var app = System.Windows.Application.Current.MainWindow as MainWindow;

            // Stops here when no target was ever chosen or assigned. Returning false lets
            // GenerateWord end without writing a save record.
            if (string.IsNullOrEmpty(m_strDocFilePath))
            {
                return false;
            }
            try
            {
                // The format is decided only by the extension, compared in lower case: R.XPS gives
                // XPS output, while .doc, .docx, .dot and any other ending get DocSaveOptions for
                // the Doc format.
                SaveOptions opts = m_strDocFilePath.ToLower().EndsWith(".xps") ? (SaveOptions)new XpsSaveOptions(SaveFormat.Xps) : new DocSaveOptions(SaveFormat.Doc);
                // A target that cannot be written, such as a file still open in another program or
                // a folder that does not exist, throws here and is handled in the catch below.
                doc.Save(m_strDocFilePath, opts);
            }
            catch (Exception)
            {
                const string warningMessage = "导出报吿失败，请关闭目标文件或修改报吿文件名称";

                // Stops the wait indicator before the modal error message appears, then shows the
                // message owned by the main window when one was found.
                CustomWait.Stop();

                if (app == null)
                {
                    System.Windows.MessageBox.Show(warningMessage, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                else
                {
                    System.Windows.MessageBox.Show(app, warningMessage, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                return false;
            }

            //根据选择确定是否打开报吿
            if (bOpen)
            {
                // Opening only runs after the save succeeded, so the program that gets launched
                // always shows the file that was just written.
                OpenCurWord(m_strDocFilePath);
            }
            return true;
        }

        /// <summary>
        /// 使用office打开当前报吿
        /// </summary>
        private void OpenCurWord(string wordPath)
        {
            // Nothing is launched unless LocalMachineOfficeInfo reports Office as installed.
            // Otherwise the saved report stays closed and no message is shown.
            if (LocalMachineOfficeInfo.IsInstallOffice())
            {
                // UseShellExecute passes the document path to the shell, which starts whatever
                // program is registered for the file's extension, in a maximized window.
                System.Diagnostics.Process proc1 = new System.Diagnostics.Process { StartInfo = { FileName = wordPath, UseShellExecute = true, WindowStyle = ProcessWindowStyle.Maximized } };
                proc1.Start();
            }
        }

        /// <summary>
        /// 获取检测依据
        /// </summary>
        /// <param name="checkBase"></param>
        /// <returns></returns>
        public static string GetCheckBase(int checkBase)
        {
            // Maps the selector 0 to 3 onto four fixed standard codes. Any other value, for
            // example -1 or 4, returns the empty string, so the standard cell in the report stays
            // blank.
            string result = string.Empty;
            //检测依据
            if (checkBase == 0)
            {
                result = "JGJ/T 411-2017";
            }
            else if (1 == checkBase)
            {
                result = "SL713-2015";
            }
            else if (2 == checkBase)
            {
                result = "T/CECS G: J50-01-2019";
            }
            else if (3 == checkBase)
            {
                result = "ASTM C1383-15";
            }

            return result;
        }

        /// <summary>
        /// 裂缝检测报告
        /// </summary>
        /// <param name="checkBase"></param>
        /// <param name="iETDataManage"></param>
        /// <returns></returns>
        private Section CrackWord(int checkBase, IETDataManage iETDataManage,CAppFile cAppFile)
        {
            // Cloning the builder's current section copies the A4 paper size and millimetre-based
            // margins set in SetPageSetup into this record's section, so every page of the report
            // shares them.
            Section section = builder.CurrentSection.Clone();
            // Line numbering starts at 0, and the header distance is set to 10 points for this
            // section, replacing the 25.4 points SetPageSetup gave the template.
            section.PageSetup.LineStartingNumber = 0;
            section.PageSetup.HeaderDistance     = 10;

            #region 标题

            // Title paragraph. The base format is applied first, and the next line then replaces
            // its Justify alignment with centring.
            Paragraph paragraph1 = new Paragraph(doc);
            SetParaFormat(paragraph1);
            paragraph1.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            // Adds a 16-point bold title run. AddRunToParagraph creates runs from doc, so the
            // paragraph must belong to the same document, which it does because it was created
            // with doc.
            AddRunToParagraph(paragraph1, "裂缝垂直深度检测报告", "宋体", 16, true, false);
            section.Body.Paragraphs.Add(paragraph1);

            // An empty 10-point bold paragraph sits between the title and the table as vertical
            // spacing.
            Paragraph paragraph2 = new Paragraph(doc);
            AddRunToParagraph(paragraph2, "", "宋体", 10, true, false);
            section.Body.Paragraphs.Add(paragraph2);

            #endregion 标题
            // 创建18行4列的表
            Table table1 = new Table(doc);
            // j runs from 0 to 17 inclusive, giving 18 rows. Each row gets four cells whose widths
            // of 100, 155, 100 and 155 points add up to 510, the preferred table width set after
            // the loop.
            for (int j = 0; j <= 17; j++)
            {
                Row row = new Row(doc);
                // Every crack row uses the Auto rule with a height value of 20 points. The seven
                // rows beside the model image therefore pass 7 × 20 = 140 points, matching the
                // image height of 140.
                SetRowFormat(row, HeightRule.Auto, 20);
                for (int k = 0; k < 4; k++)
                {
                    Cell      cell      = new Cell(doc);
                    Paragraph paragraph = new Paragraph(doc);
                    // Each cell starts with one centred Plain Text paragraph. The cases below may
                    // reformat it or leave it empty, but it is appended to the cell after the
                    // switch in every case.
                    SetParaFormat(paragraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                    // Rows follow a fixed plan. Rows 0 to 3 hold project data spanning columns 1
                    // to 3. Rows 4 to 7 hold paired fields. Rows 8 to 14 hold measured values
                    // beside a merged model image. Row 15 is a full-width curve label, row 16 the
                    // curve image and row 17 the conclusion.
                    switch (j)  // 所在行
                    {
                            #region 行内容

                        case 0:      //row 1
                            switch (k)  // 所在列
                            {
                                case 0://
                                    // The trailing true, true sets both WrapText and FitText for
                                    // crack cells. The speed tables mostly pass a single false,
                                    // which gives no wrapping and no fitting.
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "工程名称", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // Trim('\0') strips NUL characters from both ends of the
                                    // stored name, so a field padded with NUL characters prints as
                                    // its text alone.
                                    string strProName = iETDataManage.CProjectMessage.StrProName.Trim('\0');
                                    // HorizontalMerge First here, and Previous in columns 2 and 3,
                                    // join three cells into one value cell of 155 + 100 + 155 =
                                    // 410 points beside the 100-point label.
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strProName, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    // Continuation cells of the merge receive only an empty run,
                                    // so the merged cell shows just the text placed in its First
                                    // cell.
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 1:      //row 2
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "项目名称", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // The item name is trimmed and merged across three columns in
                                    // the same way as the project name in the row above.
                                    string strItemName = iETDataManage.CProjectMessage.ItemName.Trim('\0');
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strItemName, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 2:      //row 3
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "施工单位", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // Builder and check company fill rows 2 and 3 with the same
                                    // three-column merge, each trimmed of NUL padding.
                                    string strBuilder = iETDataManage.CProjectMessage.Builder.Trim('\0');
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strBuilder, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 3:      //row 4
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "检测单位", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    string strCheckCompany = iETDataManage.CProjectMessage.CheckCompany.Trim('\0');
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strCheckCompany, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 4:      //row 5
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "构建编号", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // Row 4 is the first row without merging: the structure number
                                    // and the test-area number each get their own 155-point cell
                                    // next to their labels.
                                    string strStructID = iETDataManage.CCrackTestMessage.StrStructID.Trim('\0');
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strStructID, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "测区编号", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    string strTestAreaID = iETDataManage.CCrackTestMessage.StrTestAreaID.Trim('\0');
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strTestAreaID, "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 5:      //row 6
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "裂缝编号", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // Row 5 gives the crack number the full three-column value
                                    // cell again, while the speed layouts use this row for the
                                    // test-point number.
                                    string strCrackID = iETDataManage.CCrackTestMessage.StrCrackID.Trim('\0');
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strCrackID, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 6:      //row 7
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "检测依据", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // The standard text depends only on checkBase, so every
                                    // section of one report shows the same standard.
                                    string strCheckBase = GetCheckBase(checkBase);
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strCheckBase, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "仪器型号", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    // The instrument cell holds a fixed string, the same one that
                                    // GenerateWord passes as the sender name to the save record.
                                    string strSenderName = "IXREMEX-IET(C)";
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strSenderName, "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 7:      //row 8
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "施工日期", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // Build and check dates are printed as stored strings after
                                    // NUL trimming. No date parsing or formatting happens here.
                                    string strBuildDay = iETDataManage.CProjectMessage.BuildDay.Trim('\0');
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strBuildDay, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "检测日期", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    string strCheckDay = iETDataManage.CProjectMessage.CheckDay.Trim('\0');
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strCheckDay, "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 8:      //row 9
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "L1(mm)", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // Lengths L1 to L3 are integers printed without any unit
                                    // conversion; the millimetre unit appears only in the label.
                                    string strL1 = iETDataManage.CCrackTestMessage.I32L1.ToString();
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strL1, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    // Column 2 of row 8 starts a merge in both directions:
                                    // horizontally with column 3, and vertically down to row 14.
                                    // The result is a block 255 points wide and seven rows tall
                                    // that holds the model image.
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.First, true, true);
                                    WriteableBitmap writeableBitmap = null;
                                    ModelCrack modelCrack = new ModelCrack();
                                    // ExportModelCrack fills writeableBitmap through the ref
                                    // argument at 240 by 140. The drawing comes from ModelCrack
                                    // and uses no record data.
                                    modelCrack.ExportModelCrack(ref writeableBitmap, 240, 140);
                                    // The bitmap is encoded as PNG into a memory stream because
                                    // the Aspose image shape takes its picture data from a stream.
                                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                                    encoder.Frames.Add(BitmapFrame.Create(writeableBitmap));
                                    MemoryStream pngMemoryStream = new MemoryStream();
                                    encoder.Save(pngMemoryStream);
                                    Paragraph para = new Paragraph(doc);
                                    SetParaFormat(para, ParagraphAlignment.Justify, StyleIdentifier.Normal, "Normal", LineSpacingRule.Multiple, 12, true, true, true);
                                    // The image goes into its own justified paragraph. The default
                                    // cell paragraph is still appended after it, so this cell
                                    // holds the picture followed by an empty line.
                                    Shape imageShape = new Shape(doc, ShapeType.Image);
                                    imageShape.ImageData.SetImage(pngMemoryStream);
                                    // 240 points fits the merged 255-point block after 5.4 points
                                    // of padding on each side: 255 − 10.8 = 244.2.
                                    imageShape.Width = 240;//样板边框
                                    imageShape.Height = 140;//
                                    imageShape.HorizontalAlignment = HorizontalAlignment.Center;
                                    imageShape.VerticalAlignment = VerticalAlignment.Center;
                                    imageShape.IsLayoutInCell = true;
                                    imageShape.WrapSide = WrapSide.Both;
                                    // Inline wrapping keeps the image in the text flow of its
                                    // paragraph inside the cell instead of floating it over the
                                    // page.
                                    imageShape.WrapType = WrapType.Inline;
                                    para.Runs.Add(imageShape);
                                    cell.ChildNodes.Add(para);
                                    break;
                                case 3:      //
                                    // Column 3 continues the horizontal merge and also starts its
                                    // own vertical merge, so the rows below can continue it with
                                    // Previous. It gets no run, only the default empty paragraph.
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.First, true, true);
                                    break;
                            }
                            break;
                        case 9:      //row 10
                            switch (k)  // 所在列
                            {
                                case 0:    
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "L2(mm)", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    string strL2 = iETDataManage.CCrackTestMessage.I32L2.ToString();
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strL2, "宋体", 12, false, false);
                                    break;
                                case 2:     
                                    // Rows 9 to 14 continue the image block. Column 2 opens the
                                    // horizontal merge again with First and continues the vertical
                                    // merge with Previous, while column 3 continues both merges.
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 10:      //row 11
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "L3(mm)", "宋体", 12, false, false);
                                    break;
                                case 1:    
                                    string strL3 = iETDataManage.CCrackTestMessage.I32L3.ToString();
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strL3, "宋体", 12, false, false);
                                    break;
                                case 2:    
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:     
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 11:      //row 12
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "T1(us)", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // Times are printed with two decimals through F2, for example
                                    // 12.3 becomes 12.30. The decimal separator follows the
                                    // current culture.
                                    string strT1 = iETDataManage.CCrackTestMessage.FT1.ToString("F2");
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strT1, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 12:      //row 13
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "T2(us)", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    string strT2 = iETDataManage.CCrackTestMessage.FT2.ToString("F2");
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strT2, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 13:      //row 14
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "C(m/s)", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // The speed value is printed as a plain integer next to its
                                    // m/s label.
                                    string strSurSpeed = iETDataManage.CCrackTestMessage.I32SurSpeed.ToString();
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strSurSpeed, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 14:      //row 15
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "D(mm)", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    // The depth value is shown here and reused, as the same
                                    // integer, in the conclusion sentence of the last row.
                                    string strD = iETDataManage.CCrackTestMessage.I32D.ToString();
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strD, "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 15:      //row 16
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    // Row 15 merges all four cells into one 510-point row that
                                    // holds only the curve label.
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                    // Reformatting the same paragraph replaces the centred
                                    // alignment set when the cell was created with left alignment;
                                    // the other settings are reapplied unchanged.
                                    SetParaFormat(paragraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                                    AddRunToParagraph(paragraph, "测试曲线:", "宋体", 12, false, false);
                                    break;
                                case 1:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                        case 16:      //row 17
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                    // The curve picture is drawn by DrawImageTool from this
                                    // record, unlike the model image above, which takes no record
                                    // data.
                                    WriteableBitmap writeableBitmap = DrawImageTool.GetFilePicture(iETDataManage);
                                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                                    encoder.Frames.Add(BitmapFrame.Create(writeableBitmap));
                                    MemoryStream pngMemoryStream = new MemoryStream();
                                    encoder.Save(pngMemoryStream);
                                    Paragraph para = new Paragraph(doc);
                                    SetParaFormat(para, ParagraphAlignment.Justify, StyleIdentifier.Normal, "Normal", LineSpacingRule.Multiple, 12, true, true, true);
                                    Shape imageShape = new Shape(doc, ShapeType.Image);
                                    imageShape.ImageData.SetImage(pngMemoryStream);
                                    // 490 points fits the fully merged 510-point row: 510 − 2 ×
                                    // 5.4 = 499.2. The height of 260 sets how tall this row
                                    // becomes.
                                    imageShape.Width = 490;//样板边框
                                    imageShape.Height = 260;//
                                    imageShape.HorizontalAlignment = HorizontalAlignment.Center;
                                    imageShape.VerticalAlignment = VerticalAlignment.Center;
                                    imageShape.IsLayoutInCell = true;
                                    imageShape.WrapSide = WrapSide.Both;
                                    imageShape.WrapType = WrapType.Inline;
                                    para.Runs.Add(imageShape);
                                    cell.ChildNodes.Add(para);
                                    break;
                                case 1:      //
                                    // Columns 1 to 3 continue the full-row merge with no run of
                                    // their own, leaving only the default paragraph.
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    break;
                                case 2:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    break;
                                case 3:      //
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    break;
                            }
                            break;
                        case 17:      //row 18
                            switch (k)  // 所在列
                            {
                                case 0:      //
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "检测结论", "宋体", 12, false, false);
                                    break;
                                case 1:
                                    // The conclusion is built from the depth value. For example,
                                    // I32D = 85 gives 裂缝垂直深度为85毫米.
                                    string strD = "裂缝垂直深度为" + iETDataManage.CCrackTestMessage.I32D.ToString() + "毫米";
                                    SetParaFormat(paragraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                                    // The conclusion spans columns 1 to 3 (410 points) through the
                                    // First and Previous merge flags, and is left-aligned unlike
                                    // the centred cells around it.
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, strD, "宋体", 12, false, false);
                                    break;
                                case 2:
                                    SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                                case 3:
                                    SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                    AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                    break;
                            }
                            break;
                            #endregion 行内容
                    }
                    // Every cell gets its default paragraph here, including image cells and merge
                    // continuations. A Word table cell needs at least one paragraph, so this
                    // append must stay outside the switch.
                    cell.ChildNodes.Add(paragraph);
                    row.Cells.Add(cell);
                }
                table1.Rows.Add(row);
            }
            // Zero left indent combined with centre alignment places the 510-point table in the
            // middle of the text area.
            table1.LeftIndent              = 0;//表格左边界缩进
            table1.PreferredWidth          = PreferredWidth.FromPoints(510);//表格的宽度
            table1.StyleOptions            = TableStyleOptions.RowBands | TableStyleOptions.ColumnBands;
            table1.Alignment               = TableAlignment.Center;
            // The table is added after the title paragraphs, so it follows them in the section
            // body.
            section.Body.Paragraphs.Add(table1);
            return section;
        }

        /// <summary>
        /// 波速检测报告
        /// </summary>
        /// <param name="checkBase"></param>
        /// <param name="iETDataManage"></param>
        /// <param name="cAppFile"></param>
        /// <returns></returns>
        private Section SpeedWord(InfoType infoType,int checkBase, IETDataManage iETDataManage,CAppFile cAppFile)
        {
            // The section template is the same as in CrackWord: a clone of the builder's current
            // section with the same line-numbering and header-distance overrides.
            Section section = builder.CurrentSection.Clone();
            section.PageSetup.LineStartingNumber = 0;
            section.PageSetup.HeaderDistance     = 10;

            #region 标题

            Paragraph paragraph1                 = new Paragraph(doc);
            SetParaFormat(paragraph1);
            paragraph1.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            AddRunToParagraph(paragraph1, "表观波速检测报告", "宋体", 16, true, false);
            section.Body.Paragraphs.Add(paragraph1);

            Paragraph paragraph2 = new Paragraph(doc);
            AddRunToParagraph(paragraph2, "", "宋体", 10, true, false);
            section.Body.Paragraphs.Add(paragraph2);

            #endregion 标题

            Table table1 = new Table(doc);
            #region Double
            // The layout is chosen from the record's own EInfoType. Double builds 16 rows; every
            // other type builds the 14-row layout in the else branch.
            if (iETDataManage.EInfoType == InfoType.Double)
            {
                // 创建16行4列的表
                for (int j = 0; j < 16; j++)
                {
                    Row row = new Row(doc);
                    SetRowFormat(row, HeightRule.Auto, 20);
                    for (int k = 0; k < 4; k++)
                    {
                        Cell      cell      = new Cell(doc);
                        Paragraph paragraph = new Paragraph(doc);
                        SetParaFormat(paragraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                        switch (j)  // 所在行
                        {
                                #region 行内容

                            case 0:      //row 1
                                switch (k)  // 所在列
                                {
                                    case 0:
                                        // The single trailing false turns WrapText off, and
                                        // FitText keeps its default of false, so these cells
                                        // neither wrap nor shrink their text.
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "工程名称", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strProName  = iETDataManage.CProjectMessage.StrProName.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strProName, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 1:      //row 2
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "项目名称", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strItemName = iETDataManage.CProjectMessage.ItemName.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strItemName, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 2:      //row 3
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "施工单位", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strBuilder  = iETDataManage.CProjectMessage.Builder.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strBuilder, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 3:
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "检测单位", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strCheckCompany = iETDataManage.CProjectMessage.CheckCompany.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strCheckCompany, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 4:      //row 5
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "构建编号", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strStructID = iETDataManage.CDoubleTestMessage.StrStructID.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strStructID, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "测区编号", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        string strTestAreaID = iETDataManage.CDoubleTestMessage.StrTestAreaID.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strTestAreaID, "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 5:      //row 6
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "测点编号", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        // Row 5 shows the test-point number across three merged
                                        // columns, the place where the crack table shows the crack
                                        // number.
                                        string strTestDotID = iETDataManage.CDoubleTestMessage.StrTestDotID.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strTestDotID, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 6:      //row 7
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "检测依据", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strCheckBase = GetCheckBase(checkBase);
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strCheckBase, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "仪器型号", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        string strSenderName = "IXREMEX-IET(C)";
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strSenderName, "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 7:      //row 8
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "施工日期", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strBuildDay = iETDataManage.CProjectMessage.BuildDay.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strBuildDay, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "检测日期", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        string strCheckDay = iETDataManage.CProjectMessage.CheckDay.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strCheckDay, "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 8:      //row 9
                                // Rows 8 to 12 call SetRowFormat again, replacing the 20-point
                                // height with 28. Five rows pass 5 × 28 = 140 points, the model
                                // image height.
                                SetRowFormat(row, HeightRule.Auto, 28);
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "截面系数", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        // The section factor is printed with two decimals, for
                                        // example 1.5 becomes 1.50.
                                        string strSectionFactor = iETDataManage.CDoubleTestMessage.FSectionFactor.ToString("F2");
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strSectionFactor, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        // The model image block for the double layout covers
                                        // columns 2 and 3 of rows 8 to 12, merged the same way as
                                        // in the crack table.
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.First, false);
                                        WriteableBitmap writeableBitmap = null;
                                        DoubleSpeed doubleSpeed = new DoubleSpeed();
                                        // ExportDoubleSpeedModel draws its model into the ref
                                        // bitmap at 240 by 140, the same size used for the crack
                                        // model, so the shape settings below match.
                                        doubleSpeed.ExportDoubleSpeedModel(ref writeableBitmap, 240, 140);
                                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                                        encoder.Frames.Add(BitmapFrame.Create(writeableBitmap));
                                        MemoryStream pngMemoryStream = new MemoryStream();
                                        encoder.Save(pngMemoryStream);
                                        Paragraph para = new Paragraph(doc);
                                        SetParaFormat(para, ParagraphAlignment.Justify, StyleIdentifier.Normal, "Normal", LineSpacingRule.Multiple, 12, true, true, true);
                                        Shape imageShape = new Shape(doc, ShapeType.Image);
                                        imageShape.ImageData.SetImage(pngMemoryStream);
                                        imageShape.Width = 240;//样板边框
                                        imageShape.Height = 140;//
                                        imageShape.HorizontalAlignment = HorizontalAlignment.Center;
                                        imageShape.VerticalAlignment = VerticalAlignment.Center;
                                        imageShape.IsLayoutInCell = true;
                                        imageShape.WrapSide = WrapSide.Both;
                                        imageShape.WrapType = WrapType.Inline;
                                        para.Runs.Add(imageShape);
                                        cell.ChildNodes.Add(para);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.First, false);
                                        break;
                                }
                                break;
                            case 9:      //row 10
                                SetRowFormat(row, HeightRule.Auto, 28);
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "ΔL(mm)", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        // ΔL is an integer and is printed without decimals.
                                        string strDeltaL = iETDataManage.CDoubleTestMessage.I32DeltaL.ToString();
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strDeltaL, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 10:      //row 11
                                SetRowFormat(row, HeightRule.Auto, 28);
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "T1(us)", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strT1 = iETDataManage.CDoubleTestMessage.FT1.ToString("F2");
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strT1, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 11:      //row 12
                                SetRowFormat(row, HeightRule.Auto, 28);
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "T2(us)", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strT2 = iETDataManage.CDoubleTestMessage.FT2.ToString("F2");
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strT2, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 12:      //row 13
                                SetRowFormat(row, HeightRule.Auto, 28);
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "C(m/s)", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        // C reads I32SurSpeed, the same field that the conclusion
                                        // row repeats in its sentence.
                                        string strSpeed = iETDataManage.CDoubleTestMessage.I32SurSpeed.ToString();
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strSpeed, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 13:      //row 14
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        // The curve label row merges all four cells, and the next
                                        // row merges them again to hold the 490 by 260 curve
                                        // image.
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        SetParaFormat(paragraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                                        AddRunToParagraph(paragraph, "测试曲线", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 14:      //row 15
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        WriteableBitmap writeableBitmap = DrawImageTool.GetFilePicture(iETDataManage);
                                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                                        encoder.Frames.Add(BitmapFrame.Create(writeableBitmap));
                                        MemoryStream pngMemoryStream = new MemoryStream();
                                        encoder.Save(pngMemoryStream);
                                        Paragraph para = new Paragraph(doc);
                                        SetParaFormat(para, ParagraphAlignment.Justify, StyleIdentifier.Normal, "Normal", LineSpacingRule.Multiple, 12, true, true, true);
                                        Shape imageShape = new Shape(doc, ShapeType.Image);
                                        imageShape.ImageData.SetImage(pngMemoryStream);
                                        imageShape.Width = 490;//样板边框
                                        imageShape.Height = 260;//
                                        imageShape.HorizontalAlignment = HorizontalAlignment.Center;
                                        imageShape.VerticalAlignment = VerticalAlignment.Center;
                                        imageShape.IsLayoutInCell = true;
                                        imageShape.WrapSide = WrapSide.Both;
                                        imageShape.WrapType = WrapType.Inline;
                                        para.Runs.Add(imageShape);
                                        cell.ChildNodes.Add(para);
                                        break;
                                    case 1:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            // 最后一行
                            case 15:      //row 16
                                string strVelocity = iETDataManage.CDoubleTestMessage.I32SurSpeed.ToString();
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "检测结论", "宋体", 12, false, false);
                                        break;
                                    case 1:
                                        // The conclusion is the speed plus its unit. For example,
                                        // I32SurSpeed = 3800 gives 表观波速为3800m/s.
                                        string strInfo = "表观波速为" + strVelocity + "m/s";
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        SetParaFormat(paragraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                                        AddRunToParagraph(paragraph, strInfo, "宋体", 12, false, false);
                                        break;
                                    case 2:
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                                #endregion 行内容
                        }
                        cell.ChildNodes.Add(paragraph);
                        row.Cells.Add(cell);
                    }
                    table1.Rows.Add(row);
                }
            }
            #endregion
            else
                #region Single
            {
                // The 14 rows are planned as follows. Rows 0 to 7 hold identification data as in
                // the double layout. Rows 8 to 10 hold values beside the model image. Row 11 is
                // the curve label, row 12 the curve image and row 13 the conclusion.
                for (int j = 0; j < 14; j++)
                {
                    Row row = new Row(doc);

                    SetRowFormat(row, HeightRule.Auto, 20);
                    for (int k = 0; k < 4; k++)
                    {
                        Cell      cell      = new Cell(doc);
                        Paragraph paragraph = new Paragraph(doc);
                        SetParaFormat(paragraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                        switch (j)  // 所在行
                        {
                            case 0:      //row 1
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "工程名称", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strProName = iETDataManage.CProjectMessage.StrProName.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strProName, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 1:      //row 2
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "项目名称", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strItemName = iETDataManage.CProjectMessage.ItemName.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strItemName, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 2:      //row 3
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "施工单位", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strBuilder = iETDataManage.CProjectMessage.Builder.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strBuilder, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 3:      //row 4
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "检测单位", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strCheckCompany = iETDataManage.CProjectMessage.CheckCompany.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strCheckCompany, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 4:      //row 5
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "构建编号", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strStructID = iETDataManage.CSingleTestMessage.StrStructID.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strStructID, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "测区编号", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        string strTestAreaID = iETDataManage.CSingleTestMessage.StrTestAreaID.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strTestAreaID, "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 5:      //row 6
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "测点编号", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        // As in the double layout, row 5 carries the test-point
                                        // number, here read from CSingleTestMessage.
                                        string strTestDotID = iETDataManage.CSingleTestMessage.StrTestDotID.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strTestDotID, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 6:      //row 7
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "检测依据", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strCheckBase = GetCheckBase(checkBase);
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strCheckBase, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "仪器型号", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        string strSenderName = "IXREMEX-IET(C)";
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strSenderName, "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 7:      //row 8
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "施工日期", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strBuildDay = iETDataManage.CProjectMessage.BuildDay.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strBuildDay, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "检测日期", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        string strCheckDay = iETDataManage.CProjectMessage.CheckDay.Trim('\0');
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strCheckDay, "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 8:      //row 9
                                // Only three value rows sit beside the image, so each passes a
                                // height of 47: 3 × 47 = 141 points, about the 140-point model
                                // image.
                                SetRowFormat(row, HeightRule.Auto, 47);
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "H(mm)", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        // H is read from the test-area thickness field and printed
                                        // as an integer.
                                        string strH = iETDataManage.CSingleTestMessage.I32TestAreaThick.ToString();
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strH, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.First, false);
                                        WriteableBitmap writeableBitmap = null;
                                        SingleSpeed singleSpeed = new SingleSpeed();
                                        // The single-layout model image uses the same 240 by 140
                                        // size and the same shape settings as the other two model
                                        // images.
                                        singleSpeed.ExportSingleSpeedModel(ref writeableBitmap, 240, 140);
                                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                                        encoder.Frames.Add(BitmapFrame.Create(writeableBitmap));
                                        MemoryStream pngMemoryStream = new MemoryStream();
                                        encoder.Save(pngMemoryStream);
                                        Paragraph para = new Paragraph(doc);
                                        SetParaFormat(para, ParagraphAlignment.Justify, StyleIdentifier.Normal, "Normal", LineSpacingRule.Multiple, 12, true, true, true);
                                        Shape imageShape = new Shape(doc, ShapeType.Image);
                                        imageShape.ImageData.SetImage(pngMemoryStream);
                                        imageShape.Width = 240;//样板边框
                                        imageShape.Height = 140;//
                                        imageShape.HorizontalAlignment = HorizontalAlignment.Center;
                                        imageShape.VerticalAlignment = VerticalAlignment.Center;
                                        imageShape.IsLayoutInCell = true;
                                        imageShape.WrapSide = WrapSide.Both;
                                        imageShape.WrapType = WrapType.Inline;
                                        para.Runs.Add(imageShape);
                                        cell.ChildNodes.Add(para);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.First, false);
                                        break;
                                }
                                break;
                            case 9:      //row 10
                                SetRowFormat(row, HeightRule.Auto, 47);
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "f(Hz)", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        // The analysed frequency is printed with two decimals, for
                                        // example 2500 becomes 2500.00.
                                        string strFrequency = iETDataManage.CSingleTestMessage.FAnalyseFrequency.ToString("F2");
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strFrequency, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        // These continuation cells get no run, only the default
                                        // paragraph that is appended after the switch.
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, false);
                                        break;
                                }
                                break;
                            case 10:      //row 11
                                SetRowFormat(row, HeightRule.Auto, 47);
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "C(m/s)", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        string strSpeed = iETDataManage.CSingleTestMessage.I32SurSpeed.ToString();
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strSpeed, "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous, false);
                                        break;
                                }
                                break;
                            case 11:      //row 12
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        // This label row passes true, true, so its cells wrap and
                                        // fit text, unlike the other single-layout rows, which
                                        // pass false.
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, true);
                                        SetParaFormat(paragraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                                        AddRunToParagraph(paragraph, "测试曲线:", "宋体", 12, false, false);
                                        break;
                                    case 1:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, true, true);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            case 12:      //row 13
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        WriteableBitmap writeableBitmap = DrawImageTool.GetFilePicture(iETDataManage);
                                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                                        encoder.Frames.Add(BitmapFrame.Create(writeableBitmap));
                                        MemoryStream pngMemoryStream = new MemoryStream();
                                        encoder.Save(pngMemoryStream);
                                        Paragraph para = new Paragraph(doc);
                                        SetParaFormat(para, ParagraphAlignment.Justify, StyleIdentifier.Normal, "Normal", LineSpacingRule.Multiple, 12, true, true, true);
                                        Shape imageShape = new Shape(doc, ShapeType.Image);
                                        imageShape.ImageData.SetImage(pngMemoryStream);
                                        imageShape.Width = 490;
                                        imageShape.Height = 260;
                                        imageShape.HorizontalAlignment = HorizontalAlignment.Center;
                                        imageShape.VerticalAlignment = VerticalAlignment.Center;
                                        imageShape.IsLayoutInCell = true;
                                        imageShape.WrapSide = WrapSide.Both;
                                        imageShape.WrapType = WrapType.Inline;
                                        para.Runs.Add(imageShape);
                                        cell.ChildNodes.Add(para);
                                        break;
                                    case 1:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 2:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:      //
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                            // 最后一行
                            case 13:      //row 14
                                string strVelocity = iETDataManage.CSingleTestMessage.I32SurSpeed.ToString();
                                switch (k)  // 所在列
                                {
                                    case 0:      //
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "检测结论", "宋体", 12, false, false);
                                        break;
                                    case 1:
                                        // The same sentence pattern as the double layout, built
                                        // from CSingleTestMessage.I32SurSpeed instead.
                                        string strInfo = "表观波速为" + strVelocity + "m/s";
                                        SetParaFormat(paragraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, strInfo, "宋体", 12, false, false);
                                        break;
                                    case 2:
                                        SetCellFormat(cell, 100, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                    case 3:
                                        SetCellFormat(cell, 155, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.None, false);
                                        AddRunToParagraph(paragraph, "", "宋体", 12, false, false);
                                        break;
                                }
                                break;
                        }
                        cell.ChildNodes.Add(paragraph);
                        row.Cells.Add(cell);
                    }
                    table1.Rows.Add(row);
                }
            }
            #endregion
            // Table placement is identical for both speed layouts and for the crack table:
            // centred, 510 points wide, banding flags set.
            table1.LeftIndent              = 0;//表格左边界缩进
            table1.PreferredWidth          = PreferredWidth.FromPoints(510);//表格的宽度
            table1.StyleOptions            = TableStyleOptions.RowBands | TableStyleOptions.ColumnBands;
            table1.Alignment               = TableAlignment.Center;
            section.Body.Paragraphs.Add(table1);
            return section;
        }

        /// <summary>
        ///初始化函数
        /// </summary>
        private void Initialize()
        {
            // The order matters: the builder needs doc, page setup is applied through the builder,
            // and CreateTableStyle returns early unless both already exist.
            doc = new Document();
            builder = new DocumentBuilder(doc);
            SetPageSetup(builder);
            CreateTableStyle();
        }

        /// <summary>
        /// 对打印页面设置
        /// </summary>
        /// <param name="builder"></param>
        private void SetPageSetup(DocumentBuilder builder)
        {
            // A4 paper. Margins come from App.PrintPageInfo in millimetres and are converted to
            // points with /25.4 × 72, for example 25 mm gives 25 / 25.4 × 72 ≈ 70.9 points.
            builder.PageSetup.PaperSize      = PaperSize.A4;
            builder.PageSetup.TopMargin      = App.PrintPageInfo.TopMargin    / 25.4 * 72;
            builder.PageSetup.LeftMargin     = App.PrintPageInfo.LeftMargin   / 25.4 * 72;
            builder.PageSetup.BottomMargin   = App.PrintPageInfo.BottomMargin / 25.4 * 72;
            builder.PageSetup.RightMargin    = App.PrintPageInfo.RightMargin  / 25.4 * 72;
            // Footer and header distances are set directly in points, so 25.4 here is about 9 mm.
            // Cloned report sections later set the header distance to 10.
            builder.PageSetup.FooterDistance = 25.4;
            builder.PageSetup.HeaderDistance = 25.4;
            // The AtLeast rule lets lines grow for larger text while keeping the configured
            // minimum, converted from millimetres in the same way as the margins.
            builder.ParagraphFormat.LineSpacingRule    = LineSpacingRule.AtLeast;
            builder.ParagraphFormat.LineSpacing        = App.PrintPageInfo.LineHeight / 25.4 * 72;
            SetPageInfo();
        }

        private void SetPageInfo()
        {
        }

        /// <summary>
        /// 创建表格格式
        /// </summary>
        private void CreateTableStyle()
        {
            // Returns without touching the styles if the document or the builder has not been
            // created yet.
            if (doc == null || builder == null)
                return;

            _tableStyle = null;
            //两种格式Table Normal 、TableNormal
            var styleName = "Table Normal";
            var styles    = doc.Styles;
            if (styles != null && styles.Count > 0)
            {
                foreach (Style style in styles)
                {
                    if (string.Compare(style.Name, styleName) == 0)
                    {
                        _tableStyle = style;
                        // Stops at the first style whose name matches, leaving _tableStyle set to
                        // it.
                        break;
                    }
                }
            }

            // When no style of that name exists, a table style named myTableStyle is added to the
            // document's styles, with left-aligned, at-least spacing and 12-point 宋体 text.
            if (_tableStyle == null)
            {
                styleName   = "myTableStyle";
                _tableStyle = styles.Add(StyleType.Table, styleName);

                //设置表格格式的段落文字
                _tableStyle.ParagraphFormat.Alignment       = ParagraphAlignment.Left;
                _tableStyle.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                _tableStyle.Font.Size                       = 12;
                _tableStyle.Font.Name                       = "宋体";

            }
        }

        /// <summary>
        /// 设置行格式
        /// </summary>
        /// <param name="row">表格行</param>
        /// <param name="height">表格所在行高度</param>
        private void SetRowFormate(Row row,double height)
        {
            row.RowFormat.HeightRule            = HeightRule.AtLeast;
            row.RowFormat.Height                = height;
            row.RowFormat.AllowBreakAcrossPages = true;
            row.RowFormat.HeadingFormat         = false;
        }

        /// <summary>
        /// Sets all four row properties at once. By default rows may split across pages and are not
        /// repeated as heading rows. Calling it again on the same row, as the speed layouts do,
        /// overwrites the earlier values.
        /// </summary>
        private void SetRowFormat(Row row,HeightRule heightRule,double height,bool isAllowBreakAcrossPages = true,bool isHeadingFormat= false)
        {
            row.RowFormat.HeightRule            = heightRule;
            row.RowFormat.Height                = height;
            row.RowFormat.AllowBreakAcrossPages = isAllowBreakAcrossPages;
            row.RowFormat.HeadingFormat         = isHeadingFormat;
        }

        // 设置表格边框颜色为白色
        private void SetTableBorderWhite(Table table)
        {
            table.SetBorder(BorderType.Top, LineStyle.None, 0.5, System.Drawing.Color.White, true);//设置表示边框
            table.SetBorder(BorderType.Right, LineStyle.None, 0.5, System.Drawing.Color.White, true);//--right
            table.SetBorder(BorderType.Bottom, LineStyle.None, 0.5, System.Drawing.Color.White, true);// bottom
            table.SetBorder(BorderType.Left, LineStyle.None, 0.5, System.Drawing.Color.White, true);//--left
            table.SetBorder(BorderType.Horizontal, LineStyle.None, 0.5, System.Drawing.Color.White, true);//水平线
            table.SetBorder(BorderType.Vertical, LineStyle.None, 0.5, System.Drawing.Color.White, true);//垂直线
        }

        /// <summary>
        /// 设置单元格格式_DJSingleOne
        /// </summary>
        /// <param name="cell">表格</param>
        private void SetCellFormat_DJSingleOne(Cell cell)
        {
            cell.CellFormat.Width                   = 24;
            cell.CellFormat.PreferredWidth          = PreferredWidth.FromPoints(24);
            cell.CellFormat.RightPadding            = 5.4;
            cell.CellFormat.LeftPadding             = 5.4;
            cell.CellFormat.TopPadding              = 0;
            cell.CellFormat.BottomPadding           = 0;
            cell.CellFormat.Orientation             = TextOrientation.Horizontal;
            cell.CellFormat.VerticalAlignment       = CellVerticalAlignment.Center;
            cell.CellFormat.WrapText                = true;
            cell.CellFormat.FitText                 = false;
        }

        /// <summary>
        /// 设置单元格格式_DJSingleTwo
        /// </summary>
        /// <param name="cell">表格</param>
        private void SetCellFormat_DJSingleTwo(Cell cell)
        {
            cell.CellFormat.Width                   = 57.5;
            cell.CellFormat.PreferredWidth          = PreferredWidth.FromPoints(57.5);
            cell.CellFormat.RightPadding            = 5.4;
            cell.CellFormat.LeftPadding             = 5.4;
            cell.CellFormat.Orientation             = TextOrientation.Horizontal;
            cell.CellFormat.VerticalAlignment       = CellVerticalAlignment.Center;
            cell.CellFormat.WrapText                = true;
            cell.CellFormat.FitText                 = false;

        }

        /// <summary>
        /// 设置表格
        /// </summary>
        /// <param name="cell">表格</param>
        /// <param name="width">表格宽度</param>
        /// <param name="textOrientation">文本方向</param>
        /// <param name="cellVerticalAlignment">垂直对齐方式</param>
        /// <param name="isWrapText">换行</param>
        private void SetCellFormat(Cell cell, double width,TextOrientation textOrientation,CellVerticalAlignment cellVerticalAlignment, CellMerge HcellMerge,CellMerge VcellMerge,bool isWrapText = true,bool isFitText = false)
        {
            // Width and preferred width get the same point value, so the grid stays at 100, 155,
            // 100 and 155, which adds up to the table's 510 points.
            cell.CellFormat.Width                   = width;
            cell.CellFormat.PreferredWidth          = PreferredWidth.FromPoints(width);
            // Horizontal padding of 5.4 points per side leaves width − 10.8 for content, for
            // example 155 − 10.8 = 144.2 in a value cell. Top and bottom padding are zero.
            cell.CellFormat.RightPadding            = 5.4;
            cell.CellFormat.LeftPadding             = 5.4;
            cell.CellFormat.TopPadding              = 0;
            cell.CellFormat.BottomPadding           = 0;
            cell.CellFormat.Orientation             = textOrientation;
            cell.CellFormat.VerticalAlignment       = cellVerticalAlignment;
            cell.CellFormat.WrapText                = isWrapText;
            cell.CellFormat.FitText                 = isFitText;
            // The merge flags follow the Word model. First starts a merged range, and Previous
            // joins the cell to the one before it: to the left for horizontal merges, above for
            // vertical ones. None leaves the cell separate.
            cell.CellFormat.HorizontalMerge         = HcellMerge;
            cell.CellFormat.VerticalMerge           = VcellMerge;
        }

        /// <summary>
        /// 初始化段落文字格式
        /// </summary>
        /// <param name="pragraph">段落</param>
        private void SetParaFormat(Paragraph paragraph)
        {
            // Base look for the title paragraphs: justified plain-text style at body-text outline
            // level.
            paragraph.ParagraphFormat.Alignment                 = ParagraphAlignment.Justify;//与左右边界对齐
            paragraph.ParagraphFormat.StyleIdentifier           = StyleIdentifier.PlainText;//纯文本样式
            paragraph.ParagraphFormat.StyleName                 = "Plain Text";//纯文本样式
            paragraph.ParagraphFormat.OutlineLevel              = OutlineLevel.BodyText;
            // With the Multiple rule, Aspose measures spacing in points where 12 equals one line,
            // so 12 gives single spacing and 18 would give one and a half lines.
            paragraph.ParagraphFormat.LineSpacingRule           = LineSpacingRule.Multiple;
            paragraph.ParagraphFormat.LineSpacing               = 12;
            // Turns on automatic spacing between Chinese characters and Latin letters or digits,
            // which affects mixed text such as 表观波速为3800m/s.
            paragraph.ParagraphFormat.AddSpaceBetweenFarEastAndAlpha = true;
            paragraph.ParagraphFormat.AddSpaceBetweenFarEastAndDigit = true;
        }

        private void SetParaFormat(Paragraph paragraph, ParagraphAlignment paragraphAlignment,StyleIdentifier styleIdentifier,string styleName,LineSpacingRule lineSpacingRule ,double lineSpacing, bool isAddSpaceFarEastAlpha,bool isAddSpaceFarEastDigit,bool isWordWrap)
        {
            // Same settings as the first overload but with values chosen by the caller.
            // OutlineLevel is left as it is here.
            paragraph.ParagraphFormat.Alignment                 = paragraphAlignment;//aligned
            paragraph.ParagraphFormat.StyleIdentifier           = styleIdentifier; //style
            paragraph.ParagraphFormat.StyleName                 = styleName; //style
            paragraph.ParagraphFormat.LineSpacingRule           = lineSpacingRule; //rule
            paragraph.ParagraphFormat.LineSpacing               = lineSpacing; //space
            paragraph.ParagraphFormat.AddSpaceBetweenFarEastAndAlpha = isAddSpaceFarEastAlpha;
            paragraph.ParagraphFormat.AddSpaceBetweenFarEastAndDigit = isAddSpaceFarEastDigit;
        }

        /// <summary>
        /// 将文本添加到段落
        /// </summary>
        /// <param name="paragraph">段落</param>
        /// <param name="str">字符串</param>
        /// <param name="fontName">字体名称</param>
        /// <param name="fontsize">文本大小</param>
        /// <param name="isBold">是否：加粗</param>
        /// <param name="isItalic">是否：斜体</param>
        private void AddRunToParagraph(Paragraph paragraph, string str, string fontName,double fontsize,bool isBold,bool isItalic)
        {
            // Each call creates a separate run, so text added twice to one paragraph appears as
            // two runs, each with its own font settings.
            Run run  = new Run(doc);
            run.Font.Name = fontName;
            run.Font.Size = fontsize;
            run.Font.Bold = isBold;
            run.Font.Italic = isItalic;
            // An empty string still produces a run with the given font, which is how continuation
            // cells and spacer paragraphs receive one.
            run.Text = str;
            paragraph.Runs.Add(run);
        }

    }
}
