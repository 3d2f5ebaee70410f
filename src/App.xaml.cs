/*
 * Holds the program-wide state in static properties that windows and controls share, and picks the
 * first window from the command line. OnStartup registers code-page encodings, creates the
 * registry key and reads the system settings. It then chooses a window by argument count: two or
 * more arguments store a list file and an output directory and show ReportWindow for batch
 * reports. Otherwise it keeps an optional single data file and shows MainWindow.
 * CurrentAssemblyName appends the product type, so the two products get separate registry subkeys.
 */
using System.Reflection;
using System.Text;
using System.Windows;

namespace OBDATEC
{
    /// <summary>
    /// App.xaml 的交互逻辑：程序的全局对象与启动
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 程序集名称加产品类型（注册表中本程序的子项：两个产品程序集同名，最近文件等各存一处）
        /// </summary>
        public static string CurrentAssemblyName { get; set; } = Assembly.GetExecutingAssembly().GetName().Name + "-" + myAppVersionInfo.softType;

        /// <summary>
        /// 当前打开的数据文件
        /// </summary>
        public static CAppFile AppFile { get; set; } = new CAppFile();

        /// <summary>
        /// 当前文件所在目录的文件集合
        /// </summary>
        public static CFileProject FileProject { get; set; } = new CFileProject();

        /// <summary>
        /// 主窗口的分析数据
        /// </summary>
        public static IETDataManage GIETDataManage { get; set; } = new IETDataManage();

        /// <summary>
        /// 报告窗口的数据
        /// </summary>
        public static ExportIETWordManage GExportIETWordManage { get; set; } = new ExportIETWordManage();

        /// <summary>
        /// 当前窗口（主窗口或报告窗口）
        /// </summary>
        public static EWindowDefine MGDCurrentEWindowDefine { get; set; } = EWindowDefine.Main;

        /// <summary>
        /// 系统设置
        /// </summary>
        public static SystemSet GIETSystemSet { get; set; } = new SystemSet();

        /// <summary>
        /// 系统设置的保存与读取
        /// </summary>
        public static GIETJson GIETJson { get; set; } = new GIETJson();

        /// <summary>
        /// 打印页面设置
        /// </summary>
        public static PrintPageInfo PrintPageInfo { get; set; } = new PrintPageInfo();

        /// <summary>
        /// 显示设置（随 IXREMEX_IET.xml 保存）
        /// </summary>
        public static DisplaySet GDisplaySet { get; set; } = new DisplaySet();

        /// <summary>
        /// 命令行给出的数据文件
        /// </summary>
        public static string ArgsOpenFile { get; set; } = "";

        /// <summary>
        /// 批量报告：工程文件列表（文本文件，每行一个数据文件）
        /// </summary>
        public static string ReportProjectFileTxtPath { get; set; } = "";

        /// <summary>
        /// 批量报告：报告输出目录
        /// </summary>
        public static string ReportOutputPath { get; set; } = "";

        /// <summary>
        /// 本程序在 HKEY_CURRENT_USER 下的注册表项
        /// </summary>
        public string AppRegistryKey
        {
            // The path is rebuilt on each read from CompanyName and CurrentAssemblyName. For
            // example, an assembly named X built as the Speed product gives "Software\" +
            // CompanyName + "\X-Speed".
            get { return "Software\\" + CRegeditOpt.CompanyName + "\\" + CurrentAssemblyName; }
        }

        /// <summary>
        /// 启动：命令行为“工程文件列表 输出目录”时批量生成报告，否则打开主窗口（可带一个数据文件）
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Makes code-page encodings such as GB2312, used for the data files' text, available
            // through Encoding.GetEncoding on runtimes that don't include them by default.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            //注册表项 HKCU\Software\公司名\程序集名
            CRegeditOpt.CreateAppRegistryKey("OBDATEC");
            // Settings are read before either window is constructed, so both windows start with
            // the loaded values.
            GIETJson.ReadSystemSet();

            // Arguments beyond the second are ignored. For example, "list.txt outdir" opens only
            // the report window and never creates MainWindow.
            if (e.Args.Length >= 2)
            {
                ReportProjectFileTxtPath = e.Args[0];
                ReportOutputPath = e.Args[1];
                ReportWindow reportWindow = new ReportWindow();
                reportWindow.Show();
            }
            else
            {
                // Exactly one argument is kept as the data file to open; with none, ArgsOpenFile
                // keeps its empty default.
                if (e.Args.Length == 1)
                {
                    ArgsOpenFile = e.Args[0];
                }
                MainWindow mainWindow = new MainWindow();
                mainWindow.Show();
            }
        }
    }
}
