/*
 * Declares the application's routed UI commands as static objects, so XAML and code-behind can
 * bind menus, toolbars and handlers to one shared instance each. Every command is created by a
 * field initializer with the same string as text and name and CustomCommands as owner, and each is
 * exposed through a get-only static property. The static constructor attaches keyboard shortcuts
 * to four of them. The others are raised only by command sources that reference them. A routed
 * command does nothing by itself: it runs only where a CommandBinding for it lies on the route of
 * the element that raises it.
 */
using System.Windows.Input;

namespace OBDATEC
{
    /// <summary>
    /// 自定义路由命令类
    /// </summary>
    public class CustomCommands
    {
        /// <summary>
        /// 声明自定义命令对象实例
        /// </summary>

        //菜单命令
        private static RoutedUICommand _openfileCommand
            = new RoutedUICommand("OpenFile",
                                                             "OpenFile", typeof(CustomCommands));
        /// <summary>
        /// The constructor arguments are display text, Name and owning type; a MenuItem bound to
        /// the command without its own Header shows this text.
        /// </summary>
        private static RoutedUICommand _savefileCommand
            = new RoutedUICommand("SaveFile",
                                                             "SaveFile", typeof(CustomCommands));
        private static RoutedUICommand _saveasCommand
            = new RoutedUICommand("SaveAs",
                                                             "SaveAs", typeof(CustomCommands));
        /// <summary>
        /// Like most of these commands, it gets no shortcut and is raised only through controls
        /// bound to it.
        /// </summary>
        private static RoutedUICommand _exportexcelCommand
            = new RoutedUICommand("ExportExcel",
                                                             "ExportExcel", typeof(CustomCommands));
        private static RoutedUICommand _systemsetCommand
            = new RoutedUICommand("SystemSet",
                                                             "SystemSet", typeof(CustomCommands));
        private static RoutedUICommand _printsettingsCommand
            = new RoutedUICommand("PrintSettings",
                                                             "PrintSettings", typeof(CustomCommands));
        private static RoutedUICommand _printpreCommand
            = new RoutedUICommand("PrintPre",
                                                             "PrintPre", typeof(CustomCommands));

        private static RoutedUICommand _printCommand
            = new RoutedUICommand("Print",
                                                             "Print", typeof(CustomCommands));
        /// <summary>
        /// Receives Ctrl+X in the static constructor.
        /// </summary>
        private static RoutedUICommand _exitCommand
            = new RoutedUICommand("Exit",
                                                             "Exit", typeof(CustomCommands));

        /// <summary>
        /// The text and Name are Recent, not RecentList; code that looks commands up by Name must
        /// use this string.
        /// </summary>
        private static RoutedUICommand _recentListCommand
            = new RoutedUICommand("Recent",
                                                             "Recent", typeof(CustomCommands));

        //通道菜单
        private static RoutedUICommand _recoverCurChannelCommand
            = new RoutedUICommand("RecoverCurChannel",
                                                             "RecoverCurChannel", typeof(CustomCommands));
        /// <summary>
        /// Channel-menu commands: each is a separate instance, so handlers must bind each one
        /// explicitly.
        /// </summary>
        private static RoutedUICommand _recoverChannelsCommand
           = new RoutedUICommand("RecoverChannels",
                                                            "RecoverChannels", typeof(CustomCommands));

        private static RoutedUICommand _copywaveCommand
            = new RoutedUICommand("CopyWave",
                                                             "CopyWave", typeof(CustomCommands));
        /// <summary>
        /// Exposed as PasteWaveCommand, but its text and Name are ParseWave.
        /// </summary>
        private static RoutedUICommand _pastewaveCommand
            = new RoutedUICommand("ParseWave",
                                                             "ParseWave", typeof(CustomCommands));

        //主曲线菜单

        private static RoutedUICommand _moveUpCommand
            = new RoutedUICommand("MoveUp",
                                                             "MoveUp", typeof(CustomCommands));
        private static RoutedUICommand _moveDownCommand
            = new RoutedUICommand("MoveDown",
                                                             "MoveDown", typeof(CustomCommands));
        private static RoutedUICommand _moveLeftCommand
            = new RoutedUICommand("MoveLeft",
                                                             "MoveLeft", typeof(CustomCommands));
        private static RoutedUICommand _moveRightCommand
            = new RoutedUICommand("MoveRight",
                                                             "MoveRight", typeof(CustomCommands));
        /// <summary>
        /// Text and Name are Reverce, exposed as ReverseCommand.
        /// </summary>
        private static RoutedUICommand _reverseCommand
            = new RoutedUICommand("Reverce",
                                                             "Reverce", typeof(CustomCommands));
        private static RoutedUICommand _mainviewCommand
            = new RoutedUICommand("MainView",
                                                             "MainView", typeof(CustomCommands));
        private static RoutedUICommand _analyviewCommand
            = new RoutedUICommand("AnalyView",
                                                             "AnalyView", typeof(CustomCommands));
        /// <summary>
        /// Text and Name are Spectum, exposed as SpectrumCommand.
        /// </summary>
        private static RoutedUICommand _spectrumCommand
            = new RoutedUICommand("Spectum",
                                                             "Spectum", typeof(CustomCommands));

        //滤波菜单
        private static RoutedUICommand _fillUpCommand
            = new RoutedUICommand("OnWavePositiveFill",
                                                             "OnWavePositiveFill", typeof(CustomCommands));
        /// <summary>
        /// The four fill commands differ only in their strings, which here read like handler names
        /// and appear as-is in any menu without its own header.
        /// </summary>
        private static RoutedUICommand _fillDownCommand
            = new RoutedUICommand("OnWaveNagetiveFill",
                                                             "OnWaveNagetiveFill", typeof(CustomCommands));
        private static RoutedUICommand _fillAllCommand
            = new RoutedUICommand("OnWaveVidirectionFill",
                                                             "OnWaveVidirectionFill", typeof(CustomCommands));
        private static RoutedUICommand _noFillCommand
            = new RoutedUICommand("OnWaveNoFill",
                                                             "OnWaveNoFill", typeof(CustomCommands));

        //信号处理
        private static RoutedUICommand _integralCommand
            = new RoutedUICommand("Integral",
                                                             "Integral", typeof(CustomCommands));
        /// <summary>
        /// Text and Name are lowercase differential, unlike the other strings.
        /// </summary>
        private static RoutedUICommand _differentialCommand
            = new RoutedUICommand("differential",
                                                             "differential", typeof(CustomCommands));
        private static RoutedUICommand _timerefinementCommand
            = new RoutedUICommand("TimeRefinement",
                                                             "TimeRefinement", typeof(CustomCommands));
        private static RoutedUICommand _passCommand
            = new RoutedUICommand("Pass",
                                                             "Pass", typeof(CustomCommands));

        /// <summary>
        /// Text and Name are SpecturmRefinement, exposed as SpectrumRefinementCommand.
        /// </summary>
        private static RoutedUICommand _spectrumrefinementCommand
            = new RoutedUICommand("SpecturmRefinement",
                                                             "SpecturmRefinement", typeof(CustomCommands));

        //窗口菜单
        private static RoutedUICommand _reportCommand
            = new RoutedUICommand("Report",
                                                             "Report", typeof(CustomCommands));
        private static RoutedUICommand _aboutCommand
            = new RoutedUICommand("About",
                                                             "About", typeof(CustomCommands));

        //工具条菜单
        private static RoutedUICommand _cutCommand
            = new RoutedUICommand("Cut",
                                                             "Cut", typeof(CustomCommands));
        private static RoutedUICommand _orgWaveCommand
            = new RoutedUICommand("OrgWave",
                                                             "OrgWave", typeof(CustomCommands));
        private static RoutedUICommand _wavechangeCommand
            = new RoutedUICommand("WaveChange",
                                                             "WaveChange", typeof(CustomCommands));

        //v1.0.368+.显示设置
        private static RoutedUICommand _displaySettingCommand
           = new RoutedUICommand("DisplaySetting",
                                                            "DisplaySetting", typeof(CustomCommands));
        //v1.0.424 add 报告转换
        private static RoutedUICommand _onwordCommand
            = new RoutedUICommand("OnWord",
                                                             "OnWord", typeof(CustomCommands));
        /// <summary>
        /// The report-conversion commands follow the same pattern and get no gestures.
        /// </summary>
        private static RoutedUICommand _onpicCommand
            = new RoutedUICommand("OnPic",
                                                             "OnPic", typeof(CustomCommands));
        private static RoutedUICommand _onexitreportCommand
            = new RoutedUICommand("OnExitReport",
                                                             "OnExitReport", typeof(CustomCommands));

        /// <summary>
        /// 构造函数
        /// </summary>
        static CustomCommands()
        {
            //初始化命令实例
            _openfileCommand.
                   InputGestures.Add((new KeyGesture(Key.O
                               , ModifierKeys.Control | ModifierKeys.Shift, "Ctrl+Shift+O")));
            // Field initializers run before this static constructor body, so every field is
            // already non-null here; the constructor runs once, before the first access to any
            // static member. The third KeyGesture argument is the display text a menu item shows
            // next to the command; open and save need Ctrl+Shift.
            _savefileCommand.
                   InputGestures.Add((new KeyGesture(Key.S
                               , ModifierKeys.Control | ModifierKeys.Shift, "Ctrl+Shift+S")));
            // Exit and print use Ctrl alone, without Shift.
            _exitCommand.InputGestures.Add(
                new KeyGesture(Key.X, ModifierKeys.Control, "Ctrl+X"));
            _printCommand.InputGestures.Add(
                new KeyGesture(Key.P, ModifierKeys.Control, "Ctrl+P"));
        }

        //v1.0.368+显示设置
        public static RoutedUICommand DisplaySettingCommand
        {
            // Returns the single instance created above; the shown code never reassigns these
            // fields, so every read yields the same object, which WPF needs to match a
            // CommandBinding to a command source.
            get { return _displaySettingCommand; }
        }
        //v1.0.320+切换初始窗口命令 wavechange
        public static RoutedUICommand CutCommand
        {
            // Text and Name are Cut; it has no gesture, so Ctrl+X goes to ExitCommand, not this
            // one.
            get { return _cutCommand; }
        }
        public static RoutedUICommand OrgWaveCommand
        {
            // Text and Name are OrgWave; no gesture.
            get { return _orgWaveCommand; }
        }
        public static RoutedUICommand WaveChangeCommand
        {
            // Backed by _wavechangeCommand, whose text and Name are WaveChange.
            get { return _wavechangeCommand; }
        }
        /// <summary>
        /// 打开文件命令
        /// </summary>
        public static RoutedUICommand OpenFileCommand
        {
            // This is the instance that carries Ctrl+Shift+O, so a menu item bound to it also
            // shows that shortcut text.
            get { return _openfileCommand; }
        }


        /// <summary>
        /// 保存文件命令
        /// </summary>
        public static RoutedUICommand SaveFileCommand
        {
            // This is the instance that carries Ctrl+Shift+S.
            get { return _savefileCommand; }
        }

        /// <summary>
        /// 另存为文件命令
        /// </summary>
        public static RoutedUICommand SaveAsCommand
        {
            // Has no shortcut, unlike SaveFileCommand.
            get { return _saveasCommand; }
        }

        /// <summary>
        /// 导出Excel命令
        /// </summary>
        public static RoutedUICommand ExportExcelCommand
        {
            // Text and Name are ExportExcel; no gesture.
            get { return _exportexcelCommand; }
        }

        /// <summary>
        /// 系统设置命令
        /// </summary>
        public static RoutedUICommand SystemSetCommand
        {
            // Text and Name are SystemSet; no gesture.
            get { return _systemsetCommand; }
        }

        /// <summary>
        /// 最近打开文件命令
        /// </summary>
        public static RoutedUICommand RecentListCommand
        {
            // Backed by the command named Recent.
            get { return _recentListCommand; }
        }

        /// <summary>
        /// 退出命令
        /// </summary>
        public static RoutedUICommand ExitCommand
        {
            // This is the instance that carries Ctrl+X.
            get { return _exitCommand; }
        }
        /// <summary>
        /// 打印设置
        /// </summary>
        public static RoutedUICommand PrintSettingsCommand
        {
            // Text and Name are PrintSettings; no gesture.
            get { return _printsettingsCommand; }
        }
        /// <summary>
        /// 打印预览
        /// </summary>
        public static RoutedUICommand PrintPreCommand
        {
            // Text and Name are PrintPre; no gesture.
            get { return _printpreCommand; }
        }
        /// <summary>
        /// 打印
        /// </summary>
        public static RoutedUICommand PrintCommand
        {
            // This is the instance that carries Ctrl+P.
            get { return _printCommand; }
        }

        /// <summary>
        /// 恢复当前通道命令
        /// </summary>
        public static RoutedUICommand RecoverCurChannelCommand
        {
            // Text and Name are RecoverCurChannel.
            get { return _recoverCurChannelCommand; }
        }
        /// <summary>
        /// 恢复所有通道命令
        /// </summary>
        public static RoutedUICommand RecoverChannelsCommand
        {
            // Text and Name are RecoverChannels.
            get { return _recoverChannelsCommand; }
        }
        /// <summary>
        /// 复制波形命令
        /// </summary>
        public static RoutedUICommand CopyWaveCommand
        {
            // Text and Name are CopyWave.
            get { return _copywaveCommand; }
        }
        /// <summary>
        /// 粘贴波形命令
        /// </summary>
        public static RoutedUICommand PasteWaveCommand
        {
            // Backed by the command whose text and Name are ParseWave.
            get { return _pastewaveCommand; }
        }
        /// <summary>
        /// 上移命令
        /// </summary>
        public static RoutedUICommand MoveUpCommand
        {
            // The four move commands carry no arrow-key gestures; any keyboard use must come from
            // bindings elsewhere.
            get { return _moveUpCommand; }
        }
        /// <summary>
        /// 下移命令
        /// </summary>
        public static RoutedUICommand MoveDownCommand
        {
            get { return _moveDownCommand; }
        }
        /// <summary>
        /// 左移命令
        /// </summary>
        public static RoutedUICommand MoveLeftCommand
        {
            get { return _moveLeftCommand; }
        }
        /// <summary>
        /// 右移命令
        /// </summary>
        public static RoutedUICommand MoveRightCommand
        {
            get { return _moveRightCommand; }
        }
        /// <summary>
        /// 翻转命令
        /// </summary>
        public static RoutedUICommand ReverseCommand
        {
            // Backed by the command whose text and Name are Reverce.
            get { return _reverseCommand; }
        }
        /// <summary>
        /// 切换到主页面
        /// </summary>
        public static RoutedUICommand MainViewCommand
        {
            // Text and Name are MainView.
            get { return _mainviewCommand; }
        }
        /// <summary>
        /// 分析窗口
        /// </summary>
        public static RoutedUICommand AnalyViewCommand
        {
            // Text and Name are AnalyView.
            get { return _analyviewCommand; }
        }
        /// <summary>
        /// 频谱窗口
        /// </summary>
        public static RoutedUICommand SpectrumCommand
        {
            // Backed by the command whose text and Name are Spectum.
            get { return _spectrumCommand; }
        }

        /// <summary>
        /// 填充上部
        /// </summary>
        public static RoutedUICommand FillUpCommand
        {
            // Backed by the command named OnWavePositiveFill.
            get { return _fillUpCommand; }
        }
        /// <summary>
        /// 填充下部
        /// </summary>
        public static RoutedUICommand FillDownCommand
        {
            // Backed by the command named OnWaveNagetiveFill.
            get { return _fillDownCommand; }
        }
        /// <summary>
        /// 双向填充
        /// </summary>
        public static RoutedUICommand FillAllCommand
        {
            // Backed by the command named OnWaveVidirectionFill.
            get { return _fillAllCommand; }
        }
        /// <summary>
        /// 取消填充
        /// </summary>
        public static RoutedUICommand NoFillCommand
        {
            // Backed by the command named OnWaveNoFill.
            get { return _noFillCommand; }
        }

        /// <summary>
        /// 积分
        /// </summary>
        public static RoutedUICommand IntegralCommand
        {
            // Text and Name are Integral.
            get { return _integralCommand; }
        }
        /// <summary>
        /// 微分
        /// </summary>
        public static RoutedUICommand DifferentialCommand
        {
            // Backed by the command whose text and Name are lowercase differential.
            get { return _differentialCommand; }
        }
        /// <summary>
        /// 时域细分
        /// </summary>
        public static RoutedUICommand TimeRefinementCommand
        {
            // Text and Name are TimeRefinement.
            get { return _timerefinementCommand; }
        }
        /// <summary>
        /// 带通滤波
        /// </summary>
        public static RoutedUICommand PassCommand
        {
            // Text and Name are Pass.
            get { return _passCommand; }
        }
        /// <summary>
        /// 频域细分
        /// </summary>
        public static RoutedUICommand SpectrumRefinementCommand
        {
            // Backed by the command whose text and Name are SpecturmRefinement.
            get { return _spectrumrefinementCommand; }
        }

        /// <summary>
        /// 报告窗口切换命令
        /// </summary>
        public static RoutedUICommand ReportCommand
        {
            // Text and Name are Report.
            get { return _reportCommand; }
        }
        /// <summary>
        /// 关于
        /// </summary>
        public static RoutedUICommand AboutCommand
        {
            // Text and Name are About.
            get { return _aboutCommand; }
        }
        //v1.0.424 add
        public static RoutedUICommand OnWordCommand
        {
            // Text and Name are OnWord; no gesture.
            get { return _onwordCommand; }
        }
        public static RoutedUICommand OnPicCommand
        {
            // Text and Name are OnPic; no gesture.
            get { return _onpicCommand; }
        }
        public static RoutedUICommand OnExitReportCommand
        {
            // Text and Name are OnExitReport; like most of the commands, it acts only where a
            // CommandBinding handles it.
            get { return _onexitreportCommand; }
        }
    }
}
