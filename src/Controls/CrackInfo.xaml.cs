/*
 * Shows crack-depth test information by binding this control's data context to the shared
 * CCrackTestMessage object after the XAML loads.
 */
using System.Windows.Controls;

namespace OBDATEC
{
    /// <summary>
    /// CrackInfo.xaml 的交互逻辑
    /// 裂缝深度文件的检测信息，绑定App.GIETDataManage.CCrackTestMessage
    /// </summary>
    public partial class CrackInfo : UserControl
    {
        public CrackInfo()
        {
            InitializeComponent();
            this.DataContext = App.GIETDataManage.CCrackTestMessage;
        }
    }
}
