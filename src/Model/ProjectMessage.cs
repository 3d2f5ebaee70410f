/*
 * Holds project details for data binding and raises PropertyChanged for each property whose value
 * actually changes. Every setter ignores an equal value; otherwise it stores the value, flags
 * App.GIETDataManage as modified only while the main window is current, and then notifies.
 * SetValue fills the object from a loaded file, either through CopyValue from the saved PC
 * analysis result matching the test type and channel mode, or from the instrument's project block.
 * CopyValue goes through the setters, so the same flagging and notifications apply.
 */
using System.ComponentModel;

namespace OBDATEC
{
    /// <summary>
    /// 工程信息
    /// </summary>
    public class ProjectMessage : INotifyPropertyChanged
    {
        #region 绑定字段

        /// <summary>
        /// 工程名称
        /// </summary>
        private string _StrProName = string.Empty;

        /// <summary>
        /// All eight properties follow this pattern: reassigning an equal value leaves BIsModified
        /// and listeners untouched.
        /// </summary>
        public string StrProName
        {
            get { return _StrProName; }
            set
            {
                if (value != _StrProName)
                {
                    _StrProName = value;
                    // Edits count as unsaved changes only in the main window. In any other window
                    // the value still changes and notifies, but BIsModified keeps its state.
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    // Raised after the field and the modified flag are updated, so a handler
                    // reading StrProName sees the new value.
                    OnPropertyChanged("StrProName");
                }
            }
        }
        /// <summary>
        /// 单位工程名称
        /// </summary>
        private string _ItemName = string.Empty;

        public string ItemName
        {
            get { return _ItemName; }
            set
            {
                if (value != _ItemName)
                {
                    _ItemName = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("ItemName");
                }
            }
        }
        /// <summary>
        /// 施工单位
        /// </summary>
        private string _Builder = string.Empty;

        public string Builder
        {
            get { return _Builder; }
            set
            {
                if (value != _Builder)
                {
                    _Builder = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("Builder");
                }
            }
        }
        /// <summary>
        /// 检测单位
        /// </summary>
        private string _CheckCompany = string.Empty;

        public string CheckCompany
        {
            get { return _CheckCompany; }
            set
            {
                if (value != _CheckCompany)
                {
                    _CheckCompany = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("CheckCompany");
                }
            }
        }
        /// <summary>
        /// 检测依据
        /// </summary>
        private int _CheckBase = 0;

        /// <summary>
        /// CheckBase and InstrumentType are integers defaulting to 0. SetValue's instrument branch
        /// never assigns them, nor ItemName, so those keep whatever they held before.
        /// </summary>
        public int CheckBase
        {
            get { return _CheckBase; }
            set
            {
                if (value != _CheckBase)
                {
                    _CheckBase = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("CheckBase");
                }
            }
        }
        /// <summary>
        /// 仪器设备
        /// </summary>
        private int _InstrumentType = 0;

        public int InstrumentType
        {
            get { return _InstrumentType; }
            set
            {
                if (value != _InstrumentType)
                {
                    _InstrumentType = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("InstrumentType");
                }
            }
        }
        /// <summary>
        /// 建造日期
        /// </summary>
        private string _BuildDay = string.Empty;

        public string BuildDay
        {
            get { return _BuildDay; }
            set
            {
                if (value != _BuildDay)
                {
                    _BuildDay = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("BuildDay");
                }
            }
        }
        /// <summary>
        /// 检测日期
        /// </summary>
        private string _CheckDay = string.Empty;

        public string CheckDay
        {
            get { return _CheckDay; }
            set
            {
                if (value != _CheckDay)
                {
                    _CheckDay = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("CheckDay");
                }
            }
        }

        #endregion

        /// <summary>
        /// 复制信息
        /// </summary>
        /// <param name="projectMessage"></param>
        public void CopyValue(ProjectMessage projectMessage)
        {
            // Assigns through the public setters rather than the fields. Each differing value
            // fires PropertyChanged and, in the main window, sets BIsModified, while equal values
            // are skipped one by one.
            StrProName = projectMessage.StrProName;
            ItemName = projectMessage.ItemName;
            Builder = projectMessage.Builder;
            CheckCompany = projectMessage.CheckCompany;
            CheckBase = projectMessage.CheckBase;
            InstrumentType = projectMessage.InstrumentType;
            BuildDay = projectMessage.BuildDay;
            CheckDay = projectMessage.CheckDay;
        }

        /// <summary>
        /// 设置工程信息：PC分析过的文件取分析结果中保存的工程信息，否则取仪器记录的工程信息
        /// </summary>
        /// <param name="cAppFile"></param>
        /// <param name="isRecover">恢复所有通道时为true，只取仪器记录的工程信息</param>
        public void SetValue(CAppFile cAppFile, bool isRecover)
        {
            // The saved PC result is used only when the file header says the file was analysed on
            // a PC and the call is not a recovery. With isRecover true, the instrument data is
            // used even for an analysed file.
            if (cAppFile.fileHeader.IsFileAnalyseByPc && !isRecover)
            {
                // Test type takes priority over sampling mode: type 4 copies the crack result
                // whatever SampleModel holds. Example: an analysed file with TestType 5 and
                // SampleModel 1, not recovering, takes the double-channel result.
                if (cAppFile.samplePara.TestType == 4)//金属扶裂
                {
                    CopyValue(cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.CProjectMessage);
                }
                else if (cAppFile.samplePara.SampleModel == 0)//单通道
                {
                    CopyValue(cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.CProjectMessage);
                }
                else//双通道
                {
                    CopyValue(cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.CProjectMessage);
                }
            }
            else
            {
                // Only five fields have a counterpart in the instrument's project block. Each is
                // assigned through its setter, so unchanged ones raise nothing.
                StrProName = cAppFile.projectInfo.StrProName;
                Builder = cAppFile.projectInfo.Builder;
                CheckCompany = cAppFile.projectInfo.CheckCompany;
                BuildDay = cAppFile.projectInfo.BuildDay;
                CheckDay = cAppFile.projectInfo.CheckDay;
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;
        //属性变化时的通知操作
        private void OnPropertyChanged(string PropertyName)
        {
            // Copies the delegate to a local before the null check. A handler removed on another
            // thread between the check and the call then cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        #endregion
    }
}
