/*
 * Bindable view-model for the double-channel speed test: IDs, distance difference, arrival times,
 * section factor, concrete grade, Poisson ratio, surface speed and memo. Setters act only on a
 * real change. While the main window is current, they mark the global data manager modified. The
 * distance-difference and section-factor setters also make the manager recompute, and the grade
 * and Poisson-ratio setters copy the value into its CDataOperate. SetValue loads the fields from
 * an opened file, and CopyValue loads them from another instance.
 */
using System.ComponentModel;

namespace OBDATEC
{
    /// <summary>
    /// 双通道测试消息
    /// </summary>
    public class DoubleTestMessage : INotifyPropertyChanged
    {

        #region 绑定字段


        public string StrStructID
        {
            get { return _StrStructID; }
            set
            {
                if (value != _StrStructID)
                {
                    _StrStructID = value;
                    // Edits made while another window is current still update and notify, but do
                    // not mark the data modified.
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("StrStructID");
                }
            }
        }
        string _StrStructID = string.Empty;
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
        string _StrTestAreaID = string.Empty;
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
        string _StrTestDotID = string.Empty;
        /// <summary>
        /// 距离差
        /// </summary>
        private int _I32DeltaL = 300;

        public int I32DeltaL
        {
            get { return _I32DeltaL; }
            set
            {
                if (value != _I32DeltaL)
                {
                    _I32DeltaL = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        // SetdeltaL runs before the flag is set. It stores the value in the
                        // current hit, recalculates speed and refreshes the manager's double
                        // message, so I32SurSpeed may change during this call.
                        App.GIETDataManage.SetdeltaL(_I32DeltaL);
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("I32DeltaL");
                }
            }
        }
        /// <summary>
        /// T1
        /// </summary>
        private float _FT1 = 0.0F;

        /// <summary>
        /// Times are derived from marker indices. Setting one here only marks the data modified and
        /// writes nothing back.
        /// </summary>
        public float FT1
        {
            get { return _FT1; }
            set
            {
                if (value != _FT1)
                {
                    _FT1 = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("FT1");
                }
            }
        }
        /// <summary>
        /// T2
        /// </summary>
        private float _FT2 = 0.0F;

        public float FT2
        {
            get { return _FT2; }
            set
            {
                if (value != _FT2)
                {
                    _FT2 = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("FT2");
                }
            }
        }
        /// <summary>
        /// 截面系数
        /// </summary>
        private float _FSectionFactor = 0.01F;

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
                        // CDataOperate.SetSection receives the section factor, and then the
                        // message for the current mode is refreshed.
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
                        // The grade is copied into CDataOperate as I32ConcreteRank; no
                        // recalculation is triggered here.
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
                        App.GIETDataManage.BIsModified = true;
                        // Stored in CDataOperate without triggering a recalculation.
                        App.GIETDataManage.CDataOperate.FPoissonRatio = value;
                    }
                    OnPropertyChanged("FPoissonRatio");
                }
            }
        }
        /// <summary>
        /// 表观声速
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
                        // Unlike the crack message, surface speed here only marks the change and
                        // is not written back into the hit.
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
        /// Runs through the setters, so while the main window is current, copying the distance
        /// difference and section factor also triggers the manager's recalculations. I32SurSpeed is
        /// assigned after those two, so it ends with the source's value.
        /// </summary>
        public void CopyValue(DoubleTestMessage doubleTestMessage)
        {
            StrStructID = doubleTestMessage.StrStructID;
            StrTestAreaID = doubleTestMessage.StrTestAreaID;
            StrTestDotID = doubleTestMessage.StrTestDotID;
            I32DeltaL = doubleTestMessage.I32DeltaL;
            FT1 = doubleTestMessage.FT1;
            FT2 = doubleTestMessage.FT2;
            FSectionFactor = doubleTestMessage.FSectionFactor;
            I32ConcreteStrength = doubleTestMessage.I32ConcreteStrength;
            FPoissonRatio = doubleTestMessage.FPoissonRatio;
            I32SurSpeed = doubleTestMessage.I32SurSpeed;
            StrMeMo = doubleTestMessage.StrMeMo;
        }

        public void SetValue(CAppFile cAppFile, DataOperate dataOperate)
        {
            // The index is read up front, but only the PC-analysed branch uses it, and there the
            // current hit must already be loaded.
            int index = dataOperate.CurIndex;
            // A PC-analysed file takes IDs, grade, Poisson ratio, section and memo from the saved
            // analysis result, and its per-hit values from dataOperate.
            if (cAppFile.fileHeader.IsFileAnalyseByPc)
            {
                StrStructID = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.StructID;
                StrTestAreaID = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.StrTestID;
                StrTestDotID = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.StrSpeedID;
                I32ConcreteStrength = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.I32ConcreteRank;
                FPoissonRatio = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.FPoissonRatio;
                FSectionFactor = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.FSection;
                StrMeMo = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.StrMemo;

                I32DeltaL = dataOperate.datas[index - 1].CDoubleData.I32DeltaL;
                // A time is a sample index times the interval. For example, Index1 120 at Interval
                // 0.5 gives FT1 = 60.
                FT1 = dataOperate.datas[index - 1].CDoubleData.Index1 * dataOperate.Interval;
                FT2 = dataOperate.datas[index - 1].CDoubleData.Index2 * dataOperate.Interval;
                I32SurSpeed = dataOperate.datas[index - 1].Speed;
            }
            else
            {
                StrStructID = cAppFile.projectInfo.StructureNo;
                StrTestAreaID = cAppFile.projectInfo.CheckRangeNo;
                StrTestDotID = cAppFile.projectInfo.SpeedNo;
                I32ConcreteStrength = cAppFile.samplePara.ConcreteGrade;
                FPoissonRatio = cAppFile.projectInfo.PoissonRatio;
                StrMeMo = cAppFile.projectInfo.Note;
                // Otherwise IDs, grade, Poisson ratio and memo come from the project and sample
                // info. An instrument analysis then supplies distance, times, section and speed.
                // Without one, the sample parameters supply them and both times are zero.
                if (cAppFile.doubleChannelAnaly.BIsAnalyse)
                {
                    I32DeltaL = cAppFile.doubleChannelAnaly.I32DeltaDistance;
                    FT1 = cAppFile.doubleChannelAnaly.I32IndexOne * cAppFile.samplePara.Interval;
                    FT2 = cAppFile.doubleChannelAnaly.I32IndexTwo * cAppFile.samplePara.Interval;
                    FSectionFactor = cAppFile.doubleChannelAnaly.FSectionFactor;
                    I32SurSpeed = cAppFile.doubleChannelAnaly.I32SurSpeed;
                }
                else
                {
                    I32DeltaL = cAppFile.samplePara.DeltaDistance;
                    FSectionFactor = cAppFile.samplePara.Section;
                    FT1 = 0;
                    FT2 = 0;
                    I32SurSpeed = cAppFile.samplePara.Speed;
                }
            }

        }

        #region INotifyPropertyChanged 成员

        /// <summary>
        /// OnPropertyChanged copies the handler to a local before the null check. A subscriber
        /// removed between the check and the call therefore cannot cause a null reference.
        /// </summary>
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
