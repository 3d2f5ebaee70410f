/*
 * Shows dual-channel test information by binding this control's data context to the shared
 * CDoubleTestMessage object after the XAML loads.
 */
using System.Windows.Controls;

namespace OBDATEC
{
    /// <summary>
    /// DoubleInfo.xaml 的交互逻辑
    /// 双通道（单孔双发）文件的检测信息，绑定App.GIETDataManage.CDoubleTestMessage
    /// </summary>
    public partial class DoubleInfo : UserControl
    {
        public DoubleInfo()
        {
            InitializeComponent();
            this.DataContext = App.GIETDataManage.CDoubleTestMessage;
        }
    }
}
