/*
 * Holds the chosen wave channel as a 1-based number, plus the path of the image that shows it, and
 * raises PropertyChanged for the image path so bound controls update.
 */
using System.ComponentModel;

namespace OBDATEC
{
    /// <summary>
    /// 选择波形通道
    /// </summary>
    public class SelectChn : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at V1 to match the default channel 1.
        /// </summary>
        private string _StrSelectChnImagePath = "/Images/V1.png";
        /// <summary>
        /// 选择图片
        /// </summary>
        public string StrSelectChnImagePath
        {
            get { return _StrSelectChnImagePath; }
            set
            {
                if (value != _StrSelectChnImagePath)
                {
                    _StrSelectChnImagePath = value;
                    OnPropertyChanged("StrSelectChnImagePath");
                }
            }
        }

        private int _Int32SelectChn = 1;

        public int Int32SelectChn
        {
            get { return _Int32SelectChn; }
            set
            {
                if (value != _Int32SelectChn)
                {
                    _Int32SelectChn = value;
                    // The path follows the number, so 2 gives "/Images/V2.png". Only
                    // StrSelectChnImagePath raises PropertyChanged; Int32SelectChn does not.
                    StrSelectChnImagePath = "/Images/V" + _Int32SelectChn.ToString() + ".png";
                }
            }
        }



        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;
        //属性变化时的通知操作
        private void OnPropertyChanged(string PropertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        #endregion


    }
}
