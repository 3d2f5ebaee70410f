/*
 * The DataContext is read once in the constructor, so if that property is replaced later, this
 * control keeps the old instance.
 */
using System.Windows.Controls;

namespace OBDATEC
{
    /// <summary>
    /// SingleInfo.xaml 的交互逻辑
    /// 单通道（单孔单发）文件的检测信息，绑定App.GIETDataManage.CSingleTestMessage
    /// </summary>
    public partial class SingleInfo : UserControl
    {
        public SingleInfo()
        {
            InitializeComponent();
            this.DataContext = App.GIETDataManage.CSingleTestMessage;
        }
    }
}
