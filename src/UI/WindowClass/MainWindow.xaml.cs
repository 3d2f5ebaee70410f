/*
 * Runs the main window of the application. It handles the commands for opening, saving, exporting,
 * printing and editing wave data, and its CanExecute handlers decide when each command is enabled.
 * Most handlers read or change shared static state on App, such as AppFile, FileProject,
 * GIETDataManage, GExportIETWordManage and MGDCurrentEWindowDefine, and then set
 * myMainView.BIsReDraw so the main view redraws. Opening a file follows one sequence:
 * AppFile.OpenFile loads the data, FileProject records the path and GetPath derives its path
 * lists, paraBar rebuilds its tree from those lists, and RefreshView copies the loaded data into
 * GIETDataManage. The window switches between a Main mode and an Export (report) mode through
 * App.MGDCurrentEWindowDefine, and most CanExecute handlers test that mode and whether a file is
 * open. Settings are written to an XML file beside the executable on close and read back on load.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using System.Xml;
using Common;
using OBDATEC.Analyse;
using OBDATEC.Setting;
using OBDATEC.WordOffice;

namespace OBDATEC
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Raises Elapsed every 1500 ms to zero App.AppFile.ClickNum. Being a System.Timers.Timer,
        /// it calls ResetClickNum on a thread-pool thread, not on the UI thread. Window_Closing
        /// stops it.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Set to true when a change to a SampleOption property queues AdjustSize, so that further
        /// changes do not queue more calls. In this class it is only ever set to true, so at most
        /// one AdjustSize call is queued for the life of the window.
        /// </summary>
        private bool _sampleStatusDirty;

        /// <summary>
        /// Sizes the window to the primary screen and tags Width and Height with SampleMetadata so
        /// OnPropertyChanged can recognise them. It then starts the click-reset timer and hooks the
        /// preview handler that commits text box edits before any command runs.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // The primary screen size is in device-independent units and is assigned before the
            // metadata override, so these values are what the window starts with.
            Width = SystemParameters.PrimaryScreenWidth;
            Height = SystemParameters.PrimaryScreenHeight;

            //FrameworkElement的Width和Height属性，使用原属性方式而非依赖属性方式注册，
            //也作为Sample状态决策的条件之一 
            WidthProperty.OverrideMetadata(typeof(MainWindow), new SampleMetadata(1440.0,
                SampleMetadataOptions.SampleOption));
            // WPF allows OverrideMetadata only once per type in a process and throws on a second
            // call. Constructing a second MainWindow would therefore fail here. The 1440 by 800
            // defaults apply only where no local value is set.
            HeightProperty.OverrideMetadata(typeof(MainWindow), new SampleMetadata(800.0,
                SampleMetadataOptions.SampleOption));

            //创建一个计时器，每1.5秒（1500ms）重置一次点击计数
            timer = new System.Timers.Timer(1500);
            // The handler runs on a thread-pool thread, so ResetClickNum writes ClickNum from
            // outside the UI thread.
            timer.Elapsed += new ElapsedEventHandler(ResetClickNum);
            timer.AutoReset = true; //每到指定时间Elapsed事件自动触发
            // Setting Enabled to true starts the timer. From this point ResetClickNum fires every
            // 1.5 seconds until Window_Closing disables it.
            timer.Enabled = true; //是否执行System.Timers.Timer.Elapsed事件

            // Registers for every command executed inside this window, and runs before the
            // command's own Executed handler. Save, for example, therefore sees the committed text
            // box value.
            CommandManager.AddPreviewExecutedHandler(this, OnPreviewCommand);
        }

        /// <summary>
        /// 命令执行前提交有焦点的文本框的绑定：工具栏、菜单为焦点范围，文本框不失去焦点，其值不会写入
        /// </summary>
        private void OnPreviewCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Reads the element that has logical focus in the window's focus scope. Because
            // toolbars and menus are separate focus scopes, a text box keeps logical focus here
            // even after the user clicks a toolbar button.
            TextBox textBox = FocusManager.GetFocusedElement(this) as TextBox;
            if (textBox != null)
            {
                // Writes the text box's current text to its binding source. The null-conditional
                // call skips text boxes with no binding on Text.
                textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
        }

        /// <summary>
        /// Timer callback that zeroes the click counter, so any clicks counted elsewhere only add
        /// up within one 1.5-second period.
        /// </summary>
        public void ResetClickNum(object source, ElapsedEventArgs e)
        {
            App.AppFile.ClickNum = 0;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Throws if Application.Current is not an App, because the result of the as cast is
            // used directly.
            string appRegistryKey = (Application.Current as App).AppRegistryKey;
            // The recent-file list is stored in the registry under a RecentFileList subkey of the
            // application's key.
            RecentFileList.UseRegistryPersister(appRegistryKey + "\\RecentFileList");
            // Opening from the recent menu goes through FileOpenCore, which removes the entry from
            // the list if it fails to open.
            RecentFileList.MenuClick += (s, e1) => { FileOpenCore(e1.Filepath); };
            // With no argument the title is only the application name.
            UpdateTitle();

            UpdateWindowInterface();
            myMainView.BIsReDraw = true;

            // The start file is chosen in priority order. First comes an existing command-line
            // file, then the path saved in the config if it ends in the project suffix, then the
            // most recent file. ReadConfig must run before strCurPath is read below, because it
            // fills strCurPath from the XML.
            string FileName = GetStartFile(App.AppFile.fileSuffixName);
            string strStartUpFileName = "";
            ReadConfig();
            if (FileName == "")
            {
                if (App.FileProject.strCurPath.Trim() != "")
                {
                    // Compares the last four characters of the saved path with fileSuffixName, so
                    // it matches only when the suffix is four characters long. For a saved path
                    // ending in "run1.XYZW" with suffix "XYZW", the check passes and that path
                    // becomes the start file.
                    if (App.FileProject.strCurPath.Substring(App.FileProject.strCurPath.Length - 4, 4) ==
                        App.AppFile.fileSuffixName)
                    {
                        strStartUpFileName = App.FileProject.strCurPath;
                    }
                }
            }
            else
            {
                strStartUpFileName = FileName;
            }

            // If neither the command line nor the config gave a file, fall back to the most
            // recently used file.
            if
                (strStartUpFileName == "" && RecentFileList.RecentFiles.Count > 0)
            {
                strStartUpFileName = RecentFileList.RecentFiles[0];
            }
            // File.Exists returns false for an empty string, so when no candidate was found
            // nothing is opened and the window starts empty.
            if (File.Exists(strStartUpFileName))
            {

                // FileProject is updated and its tree built before the file data is loaded by
                // OpenFile. If loading fails, a message box shows but the tree already lists the
                // new file.
                App.FileProject.strCurPath = strStartUpFileName;
                App.FileProject.OpenFile = strStartUpFileName;
                App.FileProject.GetPath();
                myMainView.paraBar.InitialTreeNode(App.FileProject.FileDocumentPath, App.FileProject.FilePath,
                    App.FileProject.IsFileAnalyse);
                // OpenFile loads the data and moves the path to the top of the recent list.
                // RefreshView then pushes the loaded data into GIETDataManage and requests a
                // redraw.
                OpenFile(strStartUpFileName);
                RefreshView();
            }
        }

        /// <summary>
        /// Re-reads the XML config and reopens the file path it stores. Unlike OpenFile, it calls
        /// AppFile.OpenFile directly, so the recent list is not updated and a failure is silent.
        /// </summary>
        public void LoadConfig()
        {
            ReadConfig(); 
            string FileName = App.FileProject.strCurPath ; 
            if (File.Exists(FileName))
            {
                if (App.AppFile.OpenFile(FileName))
                {
                    App.FileProject.OpenFile = FileName;
                    App.FileProject.GetPath();
                    myMainView.paraBar.InitialTreeNode(App.FileProject.FileDocumentPath, App.FileProject.FilePath,
                    App.FileProject.IsFileAnalyse);
                    RefreshView();
                }
            }
           
        }

        /// <summary>
        /// Shows the spectrum and refinement menu items only for single-point data. Crack and
        /// Double data hide all three, and any other info type leaves their visibility unchanged.
        /// </summary>
        public void UpdateWindowInterface()
        {
            if (App.GIETDataManage.EInfoType == InfoType.Crack)
            {
                FrequencyRefinement.Visibility = Visibility.Hidden;
                SpectrumRefinement.Visibility = Visibility.Hidden;
                Spectrum.Visibility = Visibility.Hidden;
            }
            else if (App.GIETDataManage.EInfoType == InfoType.Double)
            {
                Spectrum.Visibility = Visibility.Hidden;
                SpectrumRefinement.Visibility = Visibility.Hidden;
                FrequencyRefinement.Visibility = Visibility.Hidden;
            }
            else if (App.GIETDataManage.EInfoType == InfoType.Single)
            {
                Spectrum.Visibility = Visibility.Visible;
                SpectrumRefinement.Visibility = Visibility.Visible;
                FrequencyRefinement.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Scans every command-line argument, including argument 0, the executable path. It returns
        /// the full path of the first one that contains strFileExtension anywhere in its text and
        /// exists on disk, or an empty string if none does.
        /// </summary>
        private string GetStartFile(string strFileExtension)
        {
            string[] commandArgs = Environment.GetCommandLineArgs();
            string FileName = "";
            for (int i = 0; i < commandArgs.Length; i++)
            {
                string tmp = commandArgs[i];
                if (tmp.Contains(strFileExtension))
                {
                    bool exists = File.Exists(tmp);
                    if (exists)
                    {
                        FileName = Path.GetFullPath(tmp);
                        break;
                    }
                }
            }
            return FileName;
        }

        /// <summary>
        /// Stops the timer and saves the config on every close attempt, even one that is then
        /// cancelled. If the print preview is showing, closing only leaves the preview and keeps
        /// the window open. Otherwise unsaved data is offered for saving; Cancel discards the
        /// changes but does not stop the close.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            timer.Enabled = false;
            SaveConfig();

            //处理打印预览
            if (docViewer.Visibility == Visibility.Visible)
            {
                docViewer.Visibility = Visibility.Hidden;
                docViewer.Document = null;
                mainDockPanel.Visibility = Visibility.Visible;
                // The preview's document has just been released from the viewer, so a collection
                // lets the memory it held be reclaimed right away.
                GC.Collect();
                // Cancelling the close keeps the window open and returns to the main panel.
                e.Cancel = true;
            }
            else
            {
                if (App.GIETDataManage.BIsModified)
                {
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        if (App.AppFile.IsOpen)
                        {
                            if (
                                MessageBox.Show(this, "是否保存当前文件", "是否保存当前文件", MessageBoxButton.OKCancel,
                                    MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                            {
                                // Saves to the path of the currently open project file.
                                App.AppFile.SaveFile(App.FileProject.OpenFile, App.GIETDataManage);
                            }

                            // Cleared whether the user chose OK or Cancel, so the prompt is not
                            // shown again.
                            App.GIETDataManage.BIsModified = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole config XML on every call. It adds a root element with version and
        /// timestamp attributes and lets FileProject append its data. Display settings are then
        /// saved under the root's last child, which is whatever FileProject.Save appended last. Any
        /// exception is swallowed, so a failed write never blocks closing.
        /// </summary>
        private void SaveConfig()
        {
            try
            {
                string xmlFilePath = AppDomain.CurrentDomain.BaseDirectory + "IXREMEX_IET.xml";

                if (string.IsNullOrEmpty(xmlFilePath)) return;

                XmlDocument xmldoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmldecl);
                XmlElement xmlroot = xmldoc.CreateElement("IXREMEX_IET");
                xmlroot.SetAttribute("ID", "IXREMEX_IET");
                xmlroot.SetAttribute("Version", myAppVersionInfo.AppVersion);
                // The format argument 2 selects one of ShareElement's date formats.
                xmlroot.SetAttribute("Date", ShareElement.DateTimeToStr(DateTime.Now, 2));
                xmldoc.AppendChild(xmlroot);
                App.FileProject.Save(xmldoc, xmlroot);
                // ReadConfig loads display settings from elements named FileProject. That matches
                // this nesting only while the last child appended by FileProject.Save has that
                // name.
                App.GDisplaySet.Save(xmldoc, xmlroot.LastChild as XmlElement);
                xmldoc.Save(xmlFilePath);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Loads the XML config, if present, into FileProject and GDisplaySet. A missing file or
        /// any parse error leaves both unchanged.
        /// </summary>
        private void ReadConfig()
        {
            try
            {
                string xmlConfig = AppDomain.CurrentDomain.BaseDirectory + "IXREMEX_IET.xml";
                if (string.IsNullOrEmpty(xmlConfig) || !File.Exists(xmlConfig)) return;
                XmlDocument config = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                config.XmlResolver = null;
                config.Load(xmlConfig);
                if (config.HasChildNodes)
                {
                    // GetElementsByTagName searches the whole document, so the root element is
                    // found wherever it appears.
                    XmlNodeList list = config.GetElementsByTagName("IXREMEX_IET");
                    if (list.Count > 0)
                    {
                        App.FileProject.Read(list);
                        // Display settings are read from every element named FileProject, which
                        // SaveConfig places them inside.
                        App.GDisplaySet.Read(config.GetElementsByTagName("FileProject"));
                    }
                }
            }
            catch
            {
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void MainToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;
            // The automatic Expand / Collapse Button has no use because of AVALONDOCK,
            // so it is desirable to remove, it.
            // If, do not operate here, the display which is the turn formerly, and which becomes
            // troublesome appears.
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            // The toolbar template might not contain an OverflowGrid part, hence the null check.
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Runs for every dependency property change on the window. It keeps Width and Height in
        /// step with the rendered size, and queues AdjustSize when a SampleOption property changes.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // This compares object references, so boxed values that are equal but distinct, such
            // as two doubles, do not match. Only the same instance or two nulls return early.
            if (e.NewValue == e.OldValue)
            {
                return;
            }

            string propertyName = e.Property.Name;
            // After a resize or maximize, the rendered size is copied into Width and Height. Those
            // assignments raise OnPropertyChanged again for Width and Height, which then reach the
            // metadata check below.
            if (string.Compare(propertyName, "ActualHeight") == 0 || string.Compare(propertyName, "ActualWidth") == 0)
            {
                Width = ActualWidth;
                Height = ActualHeight;
                return;
            }

            // Among the properties shown, only Width and Height carry SampleMetadata, through the
            // overrides in the constructor. Every other property yields null here.
            SampleMetadata metadata = e.Property.GetMetadata(typeof(MainWindow)) as SampleMetadata;
            if (metadata != null && metadata.Options.HasFlag(SampleMetadataOptions.SampleOption)
                && !_sampleStatusDirty)
            {
                _sampleStatusDirty = true;
                // BeginInvoke queues AdjustSize on the dispatcher to run after the current
                // property change finishes.
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(AdjustSize));
            }
        }

        private void AdjustSize()
        {

        }

        #region 文件管理

        //下面是文件打开、保存、另存和打印

        public bool OpenFile(string filePath)
        {
            // Only loads the data and updates the recent list. Callers must update FileProject and
            // the tree themselves. On success the path moves to the top of the recent list; on
            // failure the user sees an error message.
            if (App.AppFile.OpenFile(filePath))
            {
                RecentFileList.InsertFile(filePath);
                return true;
            }
            else
            {
                MessageBox.Show(this, "读取文件错误", "读取文件错误", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Opens the file named by App.ArgsOpenFile and reports progress in the status bar. It
        /// skips the FileProject update, tree rebuild and RefreshView that OnOpenFile performs.
        /// </summary>
        public void OpenFileByClickDocument()
        {
            if (App.ArgsOpenFile != "")
            {
                UpdateStatusInfo("正在打开工程文件");
                if (OpenFile(App.ArgsOpenFile))
                {
                    UpdateStatusInfo("工程文件打开成功");
                }
                else
                {
                    UpdateStatusInfo("工程文件打开失败");
                }
            }
        }

        /// <summary>
        /// Opens a file chosen from the recent-file menu. A path that fails to load is removed from
        /// the list. On success, it runs the FileProject, tree and view steps but does not move the
        /// entry within the list.
        /// </summary>
        private bool FileOpenCore(string filepath)
        {
            UpdateStatusInfo("正在打开历史工程文件");
            {
                if (!App.AppFile.OpenFile(filepath))
                {
                    RecentFileList.RemoveFile(filepath);
                    UpdateStatusInfo("打开历史工程文件失败");
                    return false; 
                }
                App.FileProject.OpenFile = filepath;
                App.FileProject.GetPath();
                myMainView.paraBar.InitialTreeNode(App.FileProject.FileDocumentPath, App.FileProject.FilePath,
                    App.FileProject.IsFileAnalyse);
                App.FileProject.strCurPath = filepath;
                RefreshView();
                UpdateStatusInfo("打开历史工程文件成功");
                return true;
            }            
        }

        /// <summary>
        /// Shows a prompt in the status bar. A value of 0 hides the progress bar and a positive
        /// value shows it; a negative value is stored but leaves visibility unchanged. For example,
        /// ("saving", 40) shows the bar at 40, and a later ("done") hides it and resets it to 0.
        /// </summary>
        public void UpdateStatusInfo(string prompt, int value = 0)
        {
            // Throws if the status bar's DataContext is not a StatusBarInfo, because info is used
            // without a null check.
            StatusBarInfo info = statusBar.DataContext as StatusBarInfo;
            info.PromptLabel = prompt;
            if (value == 0 && info.VisibleProgress == Visibility.Visible)
            {
                info.VisibleProgress = Visibility.Hidden;
            }
            else if (value > 0 && info.VisibleProgress == Visibility.Hidden)
            {
                info.VisibleProgress = Visibility.Visible;
            }
            info.ValueProgress = value;
            // Clearing and restoring the DataContext makes every binding on the status bar re-read
            // the same object.
            statusBar.DataContext = null;
            statusBar.DataContext = info;
        }

        /// <summary>
        /// Builds the window title from the application name, adding "——" and the path when one is
        /// given. For example, a path "D:\a.x" gives "AppName——D:\a.x".
        /// </summary>
        public void UpdateTitle(string filePath = "")
        {
            string title = myAppVersionInfo.AppName;
            if (!string.IsNullOrEmpty(filePath))
            {
                title = title + "——" + filePath;
            }
            Title = title;
        }

        /// <summary>
        /// Shows an open dialog limited to the project suffix in both the stored case and lower
        /// case, then opens the chosen file. With suffix "XYZ" the filter is "title|*.XYZ;*.xyz;".
        /// The dialog title defaults to the crack-depth wording if softType matches neither case.
        /// </summary>
        private void OnOpenFile(object sender, ExecutedRoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            string title = "RSM裂缝深度文件";
            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                title = "RSM裂缝深度文件";
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                title = "RSM表观波速文件";
            }
            dlg.Title = "打开" + title;
            string strFilter = title + "|*." + App.AppFile.fileSuffixName + ";*." + App.AppFile.fileSuffixName.ToLower() + ";";

            dlg.Filter = strFilter;
            dlg.Multiselect = false;
            dlg.FileName = string.Empty;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = false;
            dlg.DefaultExt = App.AppFile.fileSuffixName;
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                string filePath = dlg.FileName;
                UpdateStatusInfo("正在打开工程文件");
                // Here the data is loaded first and FileProject and the tree are updated only on
                // success, unlike the order in Window_Loaded.
                if (OpenFile(filePath))
                {
                    App.FileProject.strCurPath = filePath;
                    App.FileProject.OpenFile = filePath;
                    App.FileProject.GetPath();
                    myMainView.paraBar.InitialTreeNode(App.FileProject.FileDocumentPath, App.FileProject.FilePath,
                        App.FileProject.IsFileAnalyse);
                    UpdateStatusInfo("工程文件打开成功");
                    RefreshView();
                }
                else
                {
                    UpdateStatusInfo("工程文件打开失败");
                }
            }
        }

        /// <summary>
        /// Must follow a successful AppFile.OpenFile. It copies the loaded file into
        /// GIETDataManage, sets menu visibility for the new info type, and requests a redraw.
        /// </summary>
        public void RefreshView()
        {
            App.GIETDataManage.SetValue(App.AppFile);
            UpdateWindowInterface();

            myMainView.BIsReDraw = true;

        }

        /// <summary>
        /// Saves the working data to the open project path. On failure it returns with no message
        /// and leaves BIsModified set. On success it marks the file as analysed, rebuilds the tree,
        /// clears the modified flag, and records the save with the same path as source and target.
        /// </summary>
        private void OnSaveFile(object sender, ExecutedRoutedEventArgs e)
        {
            if (!App.AppFile.SaveFile(App.FileProject.OpenFile, App.GIETDataManage))
            {
                return;
            }
            App.FileProject.SetCurrentOpenFileAnalyse();
            myMainView.paraBar.InitialTreeNode(App.FileProject.FileDocumentPath, App.FileProject.FilePath,
                App.FileProject.IsFileAnalyse);
            App.GIETDataManage.BIsModified = false;
            //保存界面中的记录
            string appName = "IXREMEX-IET(C)";
            string proname = App.GIETDataManage.CProjectMessage.StrProName;
            string itemname = App.GIETDataManage.CProjectMessage.ItemName;
            AnalyseSaveRecord.SaveRecord(appName, proname, itemname, App.FileProject.OpenFile,
                App.FileProject.OpenFile, 0);
        }

        /// <summary>
        /// Saves a copy under a new name. The suggested name is built from the open path, so
        /// "D:\p\test.ext" becomes "test_copy." plus the project suffix.
        /// </summary>
        private void OnSaveAs(object sender, ExecutedRoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                dlg.Title = "另存为RSM裂缝深度文件";
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                dlg.Title = "另存为RSM表观波速文件";
            }

            // Removes everything up to the last backslash, then everything from the last dot, to
            // get the bare file name.
            string fileName = App.FileProject.OpenFile.Remove(0, App.FileProject.OpenFile.LastIndexOf('\\') + 1);
            fileName = fileName.Remove(fileName.LastIndexOf('.'));
            fileName = fileName + "_copy." + App.AppFile.fileSuffixName;
            dlg.FileName = fileName;

            string strFilter = App.AppFile.fileSuffixName + "文件(*." + App.AppFile.fileSuffixName + ")|*." +
                              App.AppFile.fileSuffixName;
            dlg.Filter = strFilter;
            dlg.DefaultExt = App.AppFile.fileSuffixName;
            dlg.AddExtension = true;

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                UpdateStatusInfo("正在保存工程文件");
                string filePath = dlg.FileName;
                // Writes AppFile to the new path without changing FileProject.OpenFile. Later Save
                // commands still write to the original file. The record below logs both the
                // original and the new path.
                if (!App.AppFile.SaveAsFile(filePath))
                {
                    UpdateStatusInfo("保存工程文件失败");
                    return;
                }
                UpdateStatusInfo("保存工程文件完毕");
                //保存界面中的记录
                string appName = "IXREMEX-IET(C)";
                string proname = App.GIETDataManage.CProjectMessage.StrProName;
                string itemname = App.GIETDataManage.CProjectMessage.ItemName;
                AnalyseSaveRecord.SaveRecord(appName, proname, itemname, App.FileProject.OpenFile,
                    filePath, 0);
            }
        }

        /// <summary>
        /// Exports the project to an .xlsx file, suggesting the crack or speed number as the file
        /// name. CustomWait is shown while exporting, and any exception from CMyExcel is reported
        /// in the status bar instead of being thrown.
        /// </summary>
        private void OnExportExcel(object sender, ExecutedRoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            
            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                dlg.Title = "输出RSM裂缝深度文件到Excel";
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                dlg.Title = "输出RSM表观波速文件到Excel";
            }

            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                dlg.FileName = App.AppFile.projectInfo.CrackNo;
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                dlg.FileName = App.AppFile.projectInfo.SpeedNo;
            }
            
            dlg.Filter = "Excel文件(*.xlsx)|*.XLSX|所有文件|*.*";
            dlg.DefaultExt = "xlsx";
            dlg.AddExtension = true;

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                CustomWait.Start();
                UpdateStatusInfo("正在输出工程文件为Excel");
                string filePath = dlg.FileName;
                // The check is a case-sensitive substring test for "xls" or "XLS" anywhere in the
                // path. For example, "D:\r1" becomes "D:\r1.xlsx", while "D:\xlsdata\r1" is left
                // unchanged.
                if (!filePath.Contains("xls") && !filePath.Contains("XLS"))
                {
                    filePath = filePath + ".xlsx";
                }
                CMyExcel myExcel = new CMyExcel();
                try
                {
                    myExcel.CreateExcel(filePath);
                    myExcel.SaveExcel();
                    UpdateStatusInfo("输出为Excel成功");
                }
                catch
                {
                    UpdateStatusInfo("输出为Excel失败");
                }
                CustomWait.Stop();
            }
        }

        /// <summary>
        /// Like most handlers below, enables the command only when a file is open and the window is
        /// in Main mode.
        /// </summary>
        private void CanExecute_ExportExcel(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && (App.MGDCurrentEWindowDefine == EWindowDefine.Main))
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Shows the system settings dialog. After OK it redraws the main view, and also refreshes
        /// the report view when that view is visible.
        /// </summary>
        private void OnSystemSet(object sender, ExecutedRoutedEventArgs e)
        {
            CDlgSystemSetting dlg = new CDlgSystemSetting();
            dlg.Owner = this;
            dlg.ShowDialog();
            if (dlg.BIsOkClose)
            {
                myMainView.BIsReDraw = true;
                if (myReportView.Visibility == Visibility.Visible)
                {
                    myReportView.UpdateModel();
                }
            }
        }

        private void CanExecute_Openfile(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CanExecute_Savefile(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && (App.MGDCurrentEWindowDefine == EWindowDefine.Main))
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_SaveAS(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && (App.MGDCurrentEWindowDefine == EWindowDefine.Main))
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// System settings need only an open file and stay available in Export mode.
        /// </summary>
        private void CanExecute_SystemSet(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_RecentList(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                e.CanExecute = true;
            else
            {
                e.CanExecute = false;
            }
        }

        private void OnExit(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void CanExecute_Exit(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Shows the page setup window as a modal dialog owned by the application's main window.
        /// Its result is read but not used here.
        /// </summary>
        private void OnPrintSettings(object sender, ExecutedRoutedEventArgs e)
        {
            // Create our window
            PrintPageSettingWindow settingWin = new PrintPageSettingWindow();
            settingWin.Owner = Application.Current.MainWindow;
            settingWin.ShowInTaskbar = false;

            bool dialogResult = settingWin.ShowDialog().Value;
        }

        /// <summary>
        /// Prints the currently selected report entry. The dialog defaults to portrait and all
        /// pages, and also lets the user enter a page range. Project messages are saved first so
        /// the rendered report includes them. Printing is queued at ApplicationIdle so it runs
        /// after pending layout and rendering work on the dispatcher.
        /// </summary>
        private void OnPrint(object sender, ExecutedRoutedEventArgs e)
        {
            PrintDialog pdlg = new PrintDialog();
            //设定方向为纵向
            pdlg.PrintTicket.PageOrientation = PageOrientation.Portrait;

            //设定打印范围
            pdlg.PageRangeSelection = PageRangeSelection.AllPages;
            pdlg.UserPageRangeEnabled = true;
            bool? result = pdlg.ShowDialog();
            if (result == true)
            {
                CustomWait.Start();
                CustomWait.Stop();
                App.GExportIETWordManage.SaveProMessage();
                // Renders ReportDocument.xaml with the selected entry of LData. CurrentSelectIndex
                // must be a valid index into LData.
                FlowDocument doc = PrintPreviewWindow.LoadDocumentAndRender("ReportDocument.xaml", App.GExportIETWordManage.LData[App.GExportIETWordManage.CurrentSelectIndex], new ReportDocumentRenderer());
                // Print the document
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                    new DoPrintMethod(DoPrint),
                    pdlg,
                    PrintPreviewWindow.GetPaginator(doc));
            }
        }

        /// <summary>
        /// Delegate type used to pass DoPrint and its two arguments through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void DoPrintMethod(PrintDialog pdlg, DocumentPaginator paginator);
        // Print helper method.
        private void DoPrint(PrintDialog pdlg, DocumentPaginator paginator)
        {
            // Sends the paginated document to the printer chosen in the dialog. "Order Document"
            // is the job name shown in the print queue.
            pdlg.PrintDocument(paginator, "Order Document");
        }
        private void CanExecute_Export(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the about box with the application name and version string.
        /// </summary>
        private void OnAbout(object sender, ExecutedRoutedEventArgs e)
        {
            AboutWindow.Show(this, myAppVersionInfo.AppName, myAppVersionInfo.AppName,
                myAppVersionInfo.AppVersionString);
        }

        private void CanExecute_About(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        #endregion 文件管理

        /// <summary>
        /// Restores the current channel to its stored data, then redraws.
        /// </summary>
        private void OnRecoverCurChannel(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.RecoverCurrentChn();
            myMainView.BIsReDraw = true;
        }

        /// <summary>
        /// After confirmation, writes the current data to the open file and clears the modified
        /// flag. It then marks the file as not analysed and rebuilds the tree if that changed.
        /// Finally it reloads the file from disk and restores every channel from the reloaded
        /// AppFile. The reload must follow the write so AppFile holds exactly what was just saved.
        /// </summary>
        private void OnRecoverChannels(object sender, ExecutedRoutedEventArgs e)
        {
            if (MessageBox.Show(this, "是否恢复所有通道", "警告",
                    MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
            {
                return;
            }
            App.AppFile.SaveAsFile(App.FileProject.OpenFile);
            App.GIETDataManage.BIsModified = false;
            if (App.FileProject.SetCurrentOpenFileNotAnalyse())
            {
                myMainView.paraBar.InitialTreeNode(App.FileProject.FileDocumentPath, App.FileProject.FilePath,
                    App.FileProject.IsFileAnalyse);
            }
            App.AppFile.OpenFile(App.FileProject.OpenFile);
            App.GIETDataManage.RecoverAllChn(App.AppFile); 
            myMainView.BIsReDraw = true;
        }

        /// <summary>
        /// Each move and reverse handler changes the wave in GIETDataManage and then requests a
        /// redraw.
        /// </summary>
        private void OnMoveUp(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.WaveMoveUp();
            myMainView.BIsReDraw = true;
        }

        private void OnMoveDown(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.WaveMoveDown();
            myMainView.BIsReDraw = true;
        }

        private void OnMoveLeft(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.WaveMoveLeft();
            myMainView.BIsReDraw = true;
        }

        private void OnMoveRight(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.WaveMoveRight();
            myMainView.BIsReDraw = true;
        }

        private void OnMoveReverse(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.WaveReverse();
            myMainView.BIsReDraw = true;
        }

        private void OnCopy(object sender, ExecutedRoutedEventArgs e)
        {
            // Copying changes no display, so no redraw is requested.
            App.GIETDataManage.WaveCopy();
        }

        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            // Redraws only when WavePaste reports that something was pasted.
            if (App.GIETDataManage.WavePaste())
            {
                myMainView.BIsReDraw = true;
            }
        }

        private void CanExecute_Recover(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && (App.MGDCurrentEWindowDefine == EWindowDefine.Main))
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Sets the view type before SwitchView, which reads it to set the toggle buttons.
        /// </summary>
        private void OnMainView(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.EViewType = ViewType.MainView;
            SwitchView();
        }
        private void OnAnalyView(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.EViewType = ViewType.AnalyseView;
            SwitchView();
        }

        /// <summary>
        /// Syncs the toolbar with EViewType. In the main view, all four fill buttons are disabled
        /// and Fill4 (no fill) is shown checked, but GIETDataManage.Fill is not changed. In the
        /// analysis view the fill buttons are enabled and keep their current checked state.
        /// </summary>
        public void SwitchView()
        {
            if (App.GIETDataManage.EViewType == ViewType.MainView)
            {
                MainView.IsChecked = true;
                AnalyView.IsChecked = false;
                Fill1.IsEnabled = false;
                Fill2.IsEnabled = false;
                Fill3.IsEnabled = false;
                Fill4.IsEnabled = false;
                Fill4.IsChecked = true;
            }
            else
            {
                MainView.IsChecked = false;
                AnalyView.IsChecked = true;
                Fill1.IsEnabled = true;
                Fill2.IsEnabled = true;
                Fill3.IsEnabled = true;
                Fill4.IsEnabled = true;
            }
            myMainView.BIsReDraw = true;
        }

        //判断当前窗口是否可以切换
        private void CanExecute_MainView(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        //判断当前窗口是否可以切换
        private void CanExecute_AnalyView(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Toggles between the main and analysis views, using the same SwitchView path as the two
        /// view commands.
        /// </summary>
        private void OnSpectrum(object sender, ExecutedRoutedEventArgs e)
        {
            if (App.GIETDataManage.EViewType == ViewType.MainView)
            {
                App.GIETDataManage.EViewType = ViewType.AnalyseView;
            }
            else
            {
                App.GIETDataManage.EViewType = ViewType.MainView;
            }
            SwitchView();
        }

        /// <summary>
        /// The four fill handlers act as a radio group. Each sets one fill mode and checks only its
        /// own button: Fill1 forward, Fill2 back, Fill3 two-way, Fill4 none.
        /// </summary>
        private void OnWavePositiveFill(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.Fill = FillMode.Forwardfill;
            Fill1.IsChecked = true;
            Fill2.IsChecked = false;
            Fill3.IsChecked = false;
            Fill4.IsChecked = false;
            myMainView.BIsReDraw = true;
        }

        private void OnWaveNegativeFill(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.Fill = FillMode.Backfill;
            Fill1.IsChecked = false;
            Fill2.IsChecked = true;
            Fill3.IsChecked = false;
            Fill4.IsChecked = false;
            myMainView.BIsReDraw = true;
        }

        private void OnWaveBidirectionFill(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.Fill = FillMode.TwoWayfill;
            Fill1.IsChecked = false;
            Fill2.IsChecked = false;
            Fill3.IsChecked = true;
            Fill4.IsChecked = false;
            myMainView.BIsReDraw = true;
        }

        private void OnWaveNoFill(object sender, ExecutedRoutedEventArgs e)
        {
            App.GIETDataManage.Fill = FillMode.Nofill;
            Fill1.IsChecked = false;
            Fill2.IsChecked = false;
            Fill3.IsChecked = false;
            Fill4.IsChecked = true;
            myMainView.BIsReDraw = true;
        }
        #region 波形空间分辨率
        /// <summary>
        /// 波形空间分辨率 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimeRefinement(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the time-refinement dialog for the current record. CurIndex is 1-based,
            // because datas[index - 1] is read. The valid time passed to the dialog is the sample
            // count times the interval; for example, 1024 samples at 0.5 gives 512.
            SetTimeRefinement setTime = new SetTimeRefinement();
            setTime.Owner = this;
            int index = App.GIETDataManage.CDataOperate.CurIndex;
            // This checks only the upper bound of the 1-based index.
            if (index <= App.GIETDataManage.CDataOperate.datas.Count)
            {
                float timeExpend = App.GIETDataManage.CDataOperate.datas[index - 1].TimeExpend;
                float validtime = ((App.GIETDataManage.CDataOperate.SampleLen*App.GIETDataManage.CDataOperate.Interval));
                setTime.InitData(timeExpend, validtime);
                setTime.ShowDialog();
                if (setTime.DialogResult == true)
                {
                    // Applies the chosen refinement through GIETDataManage, then redraws.
                    App.GIETDataManage.SetTimeRefinementValue(setTime.TimeRefinement); 
                    myMainView.BIsReDraw = true;
                }
            }
        }
        #endregion

        #region 滤波
        /// <summary>
        /// Edits the low-pass and high-pass filter settings of the current record and re-filters
        /// the wave. Info types other than Crack, Double and Single do nothing.
        /// </summary>
        private void OnPass(object sender, ExecutedRoutedEventArgs e)
        {
            CDlgSetPass setPassDlg = new CDlgSetPass();
            setPassDlg.Owner = this;
            int index = App.GIETDataManage.CDataOperate.CurIndex;
            if (App.GIETDataManage.EInfoType == InfoType.Crack || App.GIETDataManage.EInfoType == InfoType.Double)
            {
                if (index <= App.GIETDataManage.CDataOperate.datas.Count)
                {
                    // Int32SelectChn is 1-based, so channel 2 reads slot 1 of LowPass and
                    // HighPass.
                    int nChn = App.GIETDataManage.CSelectChn.Int32SelectChn - 1;
                    int lowPassValue = App.GIETDataManage.CDataOperate.datas[index - 1].LowPass[nChn];
                    int highPassValue = App.GIETDataManage.CDataOperate.datas[index - 1].HighPass[nChn];
                    setPassDlg.InitData(lowPassValue, highPassValue);
                    setPassDlg.ShowDialog();
                    if (setPassDlg.DialogResult == true)
                    {
                        // The dialog opens with the selected channel's values, but the result is
                        // written to both slots 0 and 1, so both channels end up with the same
                        // filter.
                        App.GIETDataManage.CDataOperate.datas[index - 1].LowPass[0] = setPassDlg.I32LowPass;
                        App.GIETDataManage.CDataOperate.datas[index - 1].LowPass[1] = setPassDlg.I32LowPass;
                        App.GIETDataManage.CDataOperate.datas[index - 1].HighPass[0] = setPassDlg.I32HighPass;
                        App.GIETDataManage.CDataOperate.datas[index - 1].HighPass[1] = setPassDlg.I32HighPass;
                        App.GIETDataManage.WavePass();
                        myMainView.BIsReDraw = true;
                    }
                }
            }
            else if (App.GIETDataManage.EInfoType == InfoType.Single)
            {
                if (index <= App.GIETDataManage.CDataOperate.datas.Count)
                {
                    // Single data uses only slot 0 of the filter arrays.
                    int lowPassValue = App.GIETDataManage.CDataOperate.datas[index - 1].LowPass[0];
                    int highPassValue = App.GIETDataManage.CDataOperate.datas[index - 1].HighPass[0];
                    setPassDlg.InitData(lowPassValue, highPassValue);
                    setPassDlg.ShowDialog();
                    if (setPassDlg.DialogResult == true)
                    {
                        App.GIETDataManage.CDataOperate.datas[index - 1].LowPass[0] = setPassDlg.I32LowPass;
                        App.GIETDataManage.CDataOperate.datas[index - 1].HighPass[0] = setPassDlg.I32HighPass;
                        App.GIETDataManage.WavePass();
                        myMainView.BIsReDraw = true;
                    }
                }
            }
        }
        #endregion

        #region 频谱细化
        /// <summary>
        /// 频谱细化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSpectrumRefinement(object sender, ExecutedRoutedEventArgs e)
        {
            // Edits the spectrum refinement factor of the current record's single-point data,
            // which SetSpectrum receives as its owner window. The command is enabled only for
            // Single data in Main mode.
            SetSpectrum setSpectrum = new SetSpectrum(this);
            int index = App.GIETDataManage.CDataOperate.CurIndex;
            if (index <= App.GIETDataManage.CDataOperate.datas.Count)
            {
                int spectrumExpend = App.GIETDataManage.CDataOperate.datas[index - 1].CSingleData.SpectrumExpend;
                setSpectrum.InitSpectrum(spectrumExpend);
                setSpectrum.ShowDialog();
                if (setSpectrum.DialogResult == true)
                {
                    // Stores the new factor directly on the record, then redraws. GIETDataManage
                    // is not otherwise notified here.
                    App.GIETDataManage.CDataOperate.datas[index - 1].CSingleData.SpectrumExpend = setSpectrum.CurrentSpectrum;
                    myMainView.BIsReDraw = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Enters Export mode and prepares the report data. It swaps the toolbars by width, hides
        /// the main view, and shows the report view with its node tree. OnExitReport undoes each of
        /// these steps.
        /// </summary>
        private void OnReport(object sender, ExecutedRoutedEventArgs e)
        {
            
            App.MGDCurrentEWindowDefine = EWindowDefine.Export;
            App.GExportIETWordManage.SetValue();

            MainToolBar.Width = 0;
            ReportToolBar.Width = ActualWidth;

            myMainView.Visibility = Visibility.Hidden;
            myReportView.Visibility = Visibility.Visible;
            myReportView.InitDisplay();
            myReportView.RefreshNode(App.GExportIETWordManage.LDataNode);
        }

        /// <summary>
        /// Enables the report command only when at least one file of the current document has been
        /// analysed. Unlike most handlers, it does not check the window mode.
        /// </summary>
        private void CanExecute_OnReport(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen)
            {
                // FileOpenDocumentIndex is 1-based. The loop stops at the first analysed file, so
                // lCount is only ever 0 or 1. For example, the flags {false, true, false} give 1,
                // which enables the command.
                int nWhichFile = App.FileProject.FileOpenDocumentIndex - 1;
                int lCount = 0;
                for (int i = 0; i < App.FileProject.FilePath[nWhichFile].Length; i++)
                {
                    if (App.FileProject.IsFileAnalyse[nWhichFile][i])
                    {
                        lCount++;
                        break;
                    }
                }

                if (lCount > 0)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Shows the display settings dialog modally with this window as its owner.
        /// </summary>
        private void OnDisplaySetting(object sender, ExecutedRoutedEventArgs e)
        {
            DisplaySettingWindow displaySettingDlg = new DisplaySettingWindow(this, false);
            displaySettingDlg.ShowDialog();
        }

        private void CanExecute_DisplaySetting(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void OnCut(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void OnOrgWave(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Toggles the selected channel between 1 and 2. Any value other than 1 becomes 1. The
        /// command is disabled for Single data.
        /// </summary>
        private void OnWaveChanged(object sender, ExecutedRoutedEventArgs e)
        {
            if (App.GIETDataManage.CSelectChn.Int32SelectChn == 1)
            {
                App.GIETDataManage.CSelectChn.Int32SelectChn = 2;
            }
            else
            {
                App.GIETDataManage.CSelectChn.Int32SelectChn = 1;
            }
            myMainView.BIsReDraw = true;
        }

        /// <summary>
        /// Generates a Word report for the current info type. Work starts only if DoExportReport
        /// returns true. The project messages are saved first so the report includes them, and the
        /// outcome is shown in the status bar. For types other than Crack, Single and Double the
        /// title is empty.
        /// </summary>
        private void OnWord(object sender, ExecutedRoutedEventArgs e)
        {
            CMyWord myWord = new CMyWord();
            string strMessageTitle = string.Empty;
            string strContent = string.Empty;

            if (App.GIETDataManage.EInfoType == InfoType.Crack)
            {
                strMessageTitle = "生成裂缝报告";
            }
            if ((App.GIETDataManage.EInfoType == InfoType.Single) || (App.GIETDataManage.EInfoType == InfoType.Double))
            {
                strMessageTitle = "生成波速报告";
            }

            strContent = "正在导出" + strMessageTitle;
            if (myWord.DoExportReport(strMessageTitle, false))
            {
                CustomWait.Start();
                UpdateStatusInfo(strContent);
                App.GExportIETWordManage.SaveProMessage();
                bool bSaved = myWord.GenerateWord(App.GIETDataManage.EInfoType, App.GExportIETWordManage.CProjectMessage.CheckBase, App.GExportIETWordManage, null);
                CustomWait.Stop();
                UpdateStatusInfo(bSaved ? "导出报告完成" : "导出报告失败");
            }

        }

        /// <summary>
        /// Exports the selected report entry as a BMP file. The suggested name is the entry's ID,
        /// chosen by info type: the crack ID for Crack, and the test point ID for Double or for any
        /// other type.
        /// </summary>
        private void OnPic(object sender, ExecutedRoutedEventArgs e)
        {
            string strTitle = "";
            if (App.GIETDataManage.EInfoType == InfoType.Crack)
            {
                strTitle = "导出裂缝图片";
            }
            else
            {
                strTitle = "导出表观波速图片";
            }
            IETDataManage mgdNew = null;
            App.GExportIETWordManage.SaveProMessage();
            // CurrentSelectIndex must be a valid index into LData.
            mgdNew = App.GExportIETWordManage.LData[App.GExportIETWordManage.CurrentSelectIndex];

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Title = strTitle;
            string fileName = App.FileProject.OpenFile.Remove(0, App.FileProject.OpenFile.LastIndexOf('\\') + 1);
            fileName = fileName.Remove(fileName.LastIndexOf('.')) + "R";
            if (mgdNew.EInfoType == InfoType.Crack)
            {
                fileName = mgdNew.CCrackTestMessage.StrCrackID;
            }
            else if (mgdNew.EInfoType == InfoType.Double)
            {
                fileName = mgdNew.CDoubleTestMessage.StrTestDotID;
            }
            else
            {
                fileName = mgdNew.CSingleTestMessage.StrTestDotID;
            }
            dlg.FileName = fileName;
            dlg.Filter = "导出bmp|*.bmp";
            dlg.ValidateNames = true;
            dlg.DefaultExt = "bmp";
            dlg.AddExtension = true;
            dlg.CheckFileExists = false;
            dlg.CheckPathExists = false;
            dlg.CreatePrompt = false;
            dlg.OverwritePrompt = true;
            dlg.ValidateNames = true;
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                string filePath = dlg.FileName;
                CustomWait.Start();
                UpdateStatusInfo("正在导出bmp");
                try
                {
                    // Renders the entry to a bitmap, encodes it as BMP into memory, then copies
                    // the bytes to the file. The using statement closes the file stream even when
                    // encoding throws. The busy indicator is stopped on both the success and the
                    // failure path.
                    WriteableBitmap bmpsourceNew = DrawImageTool.GetFilePicture(mgdNew);
                    BmpBitmapEncoder encoder = new BmpBitmapEncoder(); //创建一个BMP编码器
                    encoder.Frames.Add(BitmapFrame.Create(bmpsourceNew)); //添加图片信息
                    MemoryStream memoryStream = new MemoryStream();
                    using FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                    encoder.Save(memoryStream); //把文件存到流
                    fileStream.Write(memoryStream.ToArray(), 0, (int) memoryStream.Length);
                    fileStream.Flush();
                    fileStream.Close();
                    UpdateStatusInfo("导出bmp成功");
                    CustomWait.Stop();
                }
                catch
                {
                    CustomWait.Stop();
                    UpdateStatusInfo("导出bmp失败");
                }
            }

        }

        /// <summary>
        /// Returns to Main mode. It restores the main toolbar and view and hides the report view.
        /// It also hides the print preview, so leaving the report also leaves the preview.
        /// </summary>
        private void OnExitReport(object sender, ExecutedRoutedEventArgs e)
        {
            App.MGDCurrentEWindowDefine = EWindowDefine.Main;
            MainToolBar.Width = ActualWidth;
            ReportToolBar.Width = 0;

            myMainView.Visibility = Visibility.Visible;
            myReportView.Visibility = Visibility.Hidden;
            docViewer.Visibility = Visibility.Hidden;
            mainDockPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Channel switching needs an open file and data that is not Single. The window mode is not
        /// checked.
        /// </summary>
        private void CanExecute_WaveChanged(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen)
            {
                if (App.GIETDataManage.EInfoType != InfoType.Single)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #region 打印

        #region   打印预览

        /// <summary>
        /// Shows the print preview in place of the main panel. The old document is cleared first.
        /// The preview is left by closing the window, which Window_Closing intercepts, or by
        /// exiting the report.
        /// </summary>
        private void OnPrintPre(object sender, ExecutedRoutedEventArgs e)
        {
            docViewer.Document = null;
            mainDockPanel.Visibility = Visibility.Hidden;
            docViewer.Visibility = Visibility.Visible;
            CustomWait.Start(); 
            PreView();
            CustomWait.Stop();
        }

        /// <summary>
        /// Saves the project messages, generates the report as XPS into a memory stream, and loads
        /// that stream into the viewer.
        /// </summary>
        private void PreView()
        {
            CMyWord myword = new CMyWord();
            MemoryStream printStream = new MemoryStream();
            App.GExportIETWordManage.SaveProMessage();
            myword.GenerateXps(ref printStream, App.GIETDataManage.EInfoType, App.GExportIETWordManage.CProjectMessage.CheckBase, App.GExportIETWordManage);
            LoadXps(printStream);
        }

        /// <summary>
        /// Opens the XPS stream as a package and registers it in PackageStore under a fixed URI, so
        /// the XpsDocument can resolve its parts through that URI. PackageStore.AddPackage throws
        /// if the URI is already registered, so the previous preview's package is removed first.
        /// The package stays registered after the XpsDocument is closed.
        /// </summary>
        private void LoadXps(MemoryStream ms)
        {
            //流信息以XPS的方式加载
            Package package = Package.Open(ms, FileMode.Open, FileAccess.Read);
            //设置XPS包信息唯一的Uri路径
            Uri uri = new Uri("E://bin");
            //容错操作->如果当前Uri路径下有包存在则先进行清除
            PackageStore.RemovePackage(uri);
            //添加Package-参数1：定位xps的uri;参数2：从流中加载的package
            PackageStore.AddPackage(uri, package);
            //创建一个xps documnet：参数1->包的信息，压缩方案，包的路径
            XpsDocument xpsDocument = new XpsDocument(package, CompressionOption.SuperFast, uri.AbsoluteUri);
            //将XPS预览信息呈现出来
            docViewer.Document = xpsDocument.GetFixedDocumentSequence();
            //关闭
            xpsDocument.Close();
        }

        /// <summary>
        /// Preview, Word export, picture export and printing are enabled only in Export mode with a
        /// file open.
        /// </summary>
        private void CanExecute_PrintPre(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Export)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #endregion

        #region 导出报告

        private void CanExecute_Word(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Export)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        #endregion

        #region 按照格式生成bmp图片

        private void CanExecute_Pic(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Export)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }


        #endregion

        #region Print Settings

        /// <summary>
        /// Page setup is always available, whatever the mode.
        /// </summary>
        private void CanExecute_PrintSettings(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion

        #region Print

        private void CanExecute_Print(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Export)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        #endregion
        #endregion
        /// <summary>
        /// Spectrum refinement also requires Single data, matching UpdateWindowInterface, which
        /// shows that item only for Single.
        /// </summary>
        private void CanExecute_SpectrumRefinement(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main && App.GIETDataManage.EInfoType == InfoType.Single)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// 复制命令的响应方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_Copy(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy, paste, the move commands, time refinement and the pass filter are all enabled
            // only in Main mode with a file open.
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_Paste(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_MoveUp(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_MoveDown(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_MoveLeft(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_MoveRight(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_MoveReverse(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_TimeRefinement(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_Pass(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// The fill commands additionally require the analysis view, because SwitchView disables
        /// the fill buttons in the main view.
        /// </summary>
        private void CanExecute_WavePositiveFill(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && (App.MGDCurrentEWindowDefine == EWindowDefine.Main))
            {
                if (App.GIETDataManage.EViewType == ViewType.AnalyseView)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_WaveNegativeFill(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                if (App.GIETDataManage.EViewType == ViewType.AnalyseView)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_WaveBidirectionFill(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                if (App.GIETDataManage.EViewType == ViewType.AnalyseView)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void CanExecute_WaveNoFill(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.AppFile.IsOpen && App.MGDCurrentEWindowDefine == EWindowDefine.Main)
            {
                if (App.GIETDataManage.EViewType == ViewType.AnalyseView)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }
    }
}
