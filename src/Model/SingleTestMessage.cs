/*
 * Holds the single-channel test parameters for binding. Each setter skips equal values, flags
 * App.GIETDataManage as modified while the main window is current, and then raises
 * PropertyChanged. In the main window four setters also push their value into the shared data
 * manager: thickness through SetThickness, section factor through SetSection, and concrete grade
 * and Poisson ratio into CDataOperate. SetValue loads the fields from a file, preferring the saved
 * PC analysis result and the current data entry, otherwise the instrument's project and sampling
 * blocks. CopyValue replays another instance through the same setters.
 */
using System.ComponentModel;

namespace OBDATEC
{
    /// <summary>
    /// 单通道测试消息
    /// </summary>
    public class SingleTestMessage : INotifyPropertyChanged
    {
        #region 绑定字段

        /// <summary>
        /// 构件编号
        /// </summary>
        private string _StrStructID = string.Empty;

        /// <summary>
        /// Like every property here, an equal assignment is a no-op, so neither the modified flag
        /// nor listeners are touched.
        /// </summary>
        public string StrStructID
        {
            get { return _StrStructID; }
            set
            {
                if (value != _StrStructID)
                {
                    _StrStructID = value;
                    // Only main-window edits count as unsaved changes. Elsewhere the value changes
                    // and notifies without touching the data manager.
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("StrStructID");
                }
            }
        }
        /// <summary>
        /// 测区编号
        /// </summary>
        private string _StrTestAreaID = string.Empty;

        public string StrTestAreaID
        {
            get { return _StrTestAreaID; }
            set
            {
                if (value != _StrTestAreaID)
                {
                    _StrTestAreaID = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("StrTestAreaID");
                }
            }
        }
        /// <summary>
        /// 测点编号
        /// </summary>
        private string _StrTestDotID = string.Empty;

        public string StrTestDotID
        {
            get { return _StrTestDotID; }
            set
            {
                if (value != _StrTestDotID)
                {
                    _StrTestDotID = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("StrTestDotID");
                }
            }
        }
        /// <summary>
        /// 测试厚度(mm)
        /// </summary>
        private int _I32TestAreaThick = 0;

        public int I32TestAreaThick
        {
            get { return _I32TestAreaThick; }
            set
            {
                if (value != _I32TestAreaThick)
                {
                    _I32TestAreaThick = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        // Pushes the new thickness to the data manager before flagging the change
                        // and notifying, so the manager already holds it when listeners run.
                        // Outside the main window the manager is not updated at all.
                        App.GIETDataManage.SetThickness(_I32TestAreaThick);
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("I32TestAreaThick");
                }
            }
        }
        /// <summary>
        /// 截面系数
        /// </summary>
        private float _FSectionFactor = 0.01F;

        /// <summary>
        /// Starts at 0.01 rather than zero, so loading a section factor of exactly 0.01 counts as
        /// no change and raises nothing. The guard uses exact float equality, so any tiny
        /// difference counts as a change.
        /// </summary>
        public float FSectionFactor
        {
            get { return _FSectionFactor; }
            set
            {
                if (value != _FSectionFactor)
                {
                    _FSectionFactor = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.SetSection(_FSectionFactor);
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("FSectionFactor");
                }
            }
        }
        /// <summary>
        /// 混凝土强度等级
        /// </summary>
        private int _I32ConcreteStrength = 0;

        public int I32ConcreteStrength
        {
            get { return _I32ConcreteStrength; }
            set
            {
                if (value != _I32ConcreteStrength)
                {
                    _I32ConcreteStrength = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        // The concrete grade is written straight into
                        // CDataOperate.I32ConcreteRank, only in the main window. The Poisson ratio
                        // setter does the same with CDataOperate.FPoissonRatio.
                        App.GIETDataManage.CDataOperate.I32ConcreteRank = value;
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("I32ConcreteStrength");
                }
            }
        }
        /// <summary>
        /// 泊松比
        /// </summary>
        private float _FPoissonRatio = 0.01f;

        /// <summary>
        /// Shares the 0.01 default and the exact-equality guard of the section factor.
        /// </summary>
        public float FPoissonRatio
        {
            get { return _FPoissonRatio; }
            set
            {
                if (value != _FPoissonRatio)
                {
                    _FPoissonRatio = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.CDataOperate.FPoissonRatio = value;
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("FPoissonRatio");
                }
            }
        }
        /// <summary>
        /// 分析频率(Hz)
        /// </summary>
        private float _FAnalyseFrequency = 0.0F;

        /// <summary>
        /// SetValue never assigns the analysis frequency. It changes only through CopyValue or
        /// direct assignment and otherwise keeps its prior value.
        /// </summary>
        public float FAnalyseFrequency
        {
            get { return _FAnalyseFrequency; }
            set
            {
                if (value != _FAnalyseFrequency)
                {
                    _FAnalyseFrequency = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("FAnalyseFrequency");
                }
            }
        }
        /// <summary>
        /// 表观波速
        /// </summary>
        private int _I32SurSpeed = 0;

        public int I32SurSpeed
        {
            get { return _I32SurSpeed; }
            set
            {
                if (value != _I32SurSpeed)
                {
                    _I32SurSpeed = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("I32SurSpeed");
                }
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _StrMeMo = string.Empty;

        public string StrMeMo
        {
            get { return _StrMeMo; }
            set
            {
                if (value != _StrMeMo)
                {
                    _StrMeMo = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("StrMeMo");
                }
            }
        }

        #endregion

        /// <summary>
        /// 复制信息
        /// </summary>
        /// <param name="singleTestMessage"></param>
        public void CopyValue(SingleTestMessage singleTestMessage)
        {
            // Goes through the setters in this order. In the main window, copying calls
            // SetThickness before SetSection and then updates CDataOperate's concrete rank and
            // Poisson ratio, each only when the value differs.
            StrStructID = singleTestMessage.StrStructID;
            StrTestAreaID = singleTestMessage.StrTestAreaID;
            StrTestDotID = singleTestMessage.StrTestDotID;
            I32TestAreaThick = singleTestMessage.I32TestAreaThick;
            FSectionFactor = singleTestMessage.FSectionFactor;
            I32ConcreteStrength = singleTestMessage.I32ConcreteStrength;
            FPoissonRatio = singleTestMessage.FPoissonRatio;
            FAnalyseFrequency = singleTestMessage.FAnalyseFrequency;
            I32SurSpeed = singleTestMessage.I32SurSpeed;
            StrMeMo = singleTestMessage.StrMeMo;
        }

        /// <summary>
        /// 设置信息值
        /// </summary>
        /// <param name="cAppFile"></param>
        /// <param name="dataOperate"></param>
        public void SetValue(CAppFile cAppFile, DataOperate dataOperate)
        {
            // CurIndex is used as a one-based position: CurIndex 1 reads datas[0], and CurIndex 0
            // would give index -1, which is out of range.
            int index = dataOperate.CurIndex;
            // Unlike ProjectMessage.SetValue, there is no recovery flag and no test-type check:
            // any PC-analysed file is read from the single-channel saved result.
            if (cAppFile.fileHeader.IsFileAnalyseByPc)
            {
                StrStructID = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.StructID;
                StrTestAreaID = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.StrTestID;
                StrTestDotID = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.StrSpeedID;
                I32ConcreteStrength = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.I32ConcreteRank;
                FPoissonRatio = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.FPoissonRatio;
                // In this branch the section factor is assigned before the thickness, so in the
                // main window SetSection runs before SetThickness.
                FSectionFactor = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.FSection;
                StrMeMo = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.StrMemo;

                // Thickness and surface speed come from the selected entry of datas, not from the
                // saved result, so they follow whatever CurIndex selects. Example: CurIndex 3
                // takes datas[2].CSingleData.Thickness and datas[2].Speed.
                I32TestAreaThick = dataOperate.datas[index - 1].CSingleData.Thickness;
                I32SurSpeed = dataOperate.datas[index - 1].Speed;
            }
            else
            {
                StrStructID = cAppFile.projectInfo.StructureNo;
                StrTestAreaID = cAppFile.projectInfo.CheckRangeNo;
                StrTestDotID = cAppFile.projectInfo.SpeedNo;
                I32ConcreteStrength = cAppFile.samplePara.ConcreteGrade;
                FPoissonRatio = cAppFile.projectInfo.PoissonRatio;
                FSectionFactor = cAppFile.samplePara.Section;
                StrMeMo = cAppFile.projectInfo.Note;
                // When the record carries the instrument's own analysis, its thickness and speed
                // are used. Otherwise the sampling parameters' thickness and speed fill in.
                if (cAppFile.singleChannelAnaly.BIsAnalyse)
                {
                    I32TestAreaThick = cAppFile.singleChannelAnaly.I32Thickness;
                    I32SurSpeed = cAppFile.singleChannelAnaly.I32SurSpeed;
                }
                else
                {
                    I32TestAreaThick = cAppFile.samplePara.Thickness;
                    I32SurSpeed = cAppFile.samplePara.Speed;
                }
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;
        //属性变化时的通知操作
        private void OnPropertyChanged(string PropertyName)
        {
            // Copies the delegate to a local so that a handler removed on another thread after the
            // null check cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        #endregion
    }
}
