/*
 * Bindable view-model for the crack depth test: IDs, surface speed, distances L1 to L3, arrival
 * times, depth and memo. Each setter acts only on a real change. While the main window is current,
 * every setter marks the global data manager modified, and the speed, L1, L2 and L3 setters also
 * write the value into the current hit. The speed, L1 and L3 setters then ask for the depth to be
 * recomputed. SetValue fills the fields from an opened file, and CopyValue fills them from another
 * instance.
 */
using System.ComponentModel;

namespace OBDATEC
{
    /// <summary>
    /// 裂缝深度测试消息
    /// </summary>
    public class CrackTestMessage : INotifyPropertyChanged
    {
        #region 绑定字段


        /// <summary>
        /// Because of the equality check, assigning the same string raises no notification and
        /// leaves the modified flag alone.
        /// </summary>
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
        public string StrCrackID
        {
            get { return _StrCrackID; }
            set
            {
                if (value != _StrCrackID)
                {
                    _StrCrackID = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("StrCrackID");
                }
            }
        }
        string _StrCrackID = string.Empty;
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
                        App.GIETDataManage.BIsModified = true;
                        // Speed is written into the current hit before CalCrackDepth, so the
                        // recomputation uses it. CalCrackDepth then refreshes the manager's crack
                        // message from the hit, which may reset FT1, FT2 and I32D. The same speed
                        // value comes back, so the equality check ends the chain.
                        App.GIETDataManage.SetSpeed(_I32SurSpeed);
                        //计算裂缝深度
                        App.GIETDataManage.CalCrackDepth();
                    }
                    OnPropertyChanged("I32SurSpeed");
                }
            }
        }

        private int _I32L1 = 0;
        /// <summary>
        /// L1
        /// </summary>
        public int I32L1
        {
            get { return _I32L1; }
            set
            {
                if (value != _I32L1)
                {
                    _I32L1 = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                        // Same order as speed: store L1 in the current hit, then recompute depth.
                        App.GIETDataManage.SetCrackL1(_I32L1);
                        //计算裂缝深度
                        App.GIETDataManage.CalCrackDepth();
                    }
                    OnPropertyChanged("I32L1");
                }
            }
        }
        /// <summary>
        /// 裂缝传感器距离
        /// </summary>
        private int _I32L2 = 0;

        public int I32L2
        {
            get { return _I32L2; }
            set
            {
                if (value != _I32L2)
                {
                    _I32L2 = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                        // L2 is stored in the hit, but unlike L1 and L3 no depth recalculation
                        // follows.
                        App.GIETDataManage.SetCrackL2(_I32L2);
                    }
                    OnPropertyChanged("I32L2");
                }
            }
        }
        /// <summary>
        /// L3
        /// </summary>
        private int _I32L3 = 0;

        public int I32L3
        {
            get { return _I32L3; }
            set
            {
                if (value != _I32L3)
                {
                    _I32L3 = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                        App.GIETDataManage.SetCrackL3(_I32L3);
                        //计算裂缝深度
                        App.GIETDataManage.CalCrackDepth();
                    }
                    OnPropertyChanged("I32L3");
                }
            }
        }
        /// <summary>
        /// T1
        /// </summary>
        private float _FT1 = 0.0F;

        /// <summary>
        /// FT1 is derived from a marker index. Setting it here only marks the data modified and
        /// writes nothing back to the hit.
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
        /// 裂缝深度
        /// </summary>
        private int _I32D = 0;

        /// <summary>
        /// Depth is for display: its setter writes nothing back to the hit.
        /// </summary>
        public int I32D
        {
            get { return _I32D; }
            set
            {
                if (value != _I32D)
                {
                    _I32D = value;
                    if (App.MGDCurrentEWindowDefine == EWindowDefine.Main)
                    {
                        App.GIETDataManage.BIsModified = true;
                    }
                    OnPropertyChanged("I32D");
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

        #endregion 绑定字段
        #region 方法

        /// <summary>
        /// 设置信息值
        /// </summary>
        /// <param name="cAppFile"></param>
        /// <param name="dataOperate"></param>
        public void SetValue(CAppFile cAppFile, DataOperate dataOperate)
        {
            // IDs are taken from projectInfo first. For a PC-analysed file they are replaced at
            // the end by the saved analysis result.
            StrStructID = cAppFile.projectInfo.StructureNo;
            StrTestAreaID = cAppFile.projectInfo.CheckRangeNo;
            StrCrackID = cAppFile.projectInfo.CrackNo;
            // Three sources, in order. A PC-analysed file uses the current hit in dataOperate,
            // which must already be loaded. An instrument-analysed file uses crackAnaly. Otherwise
            // sample parameters supply speed and distances, and times and depth start at zero.
            if (cAppFile.fileHeader.IsFileAnalyseByPc)
            {
                int index = dataOperate.CurIndex;
                // While the main window is current, the speed, L1 and L3 assignments trigger a
                // depth recalculation. The explicit FT1, FT2 and I32D assignments that follow
                // therefore decide what is shown.
                I32SurSpeed = dataOperate.datas[index - 1].Speed;
                I32L1 = dataOperate.datas[index - 1].CCrackData.L1;
                I32L2 = dataOperate.datas[index - 1].CCrackData.L2;
                I32L3 = dataOperate.datas[index - 1].CCrackData.L3;
                FT1 = dataOperate.datas[index - 1].CCrackData.Index1 * dataOperate.Interval;
                FT2 = dataOperate.datas[index - 1].CCrackData.Index2 * dataOperate.Interval;
                I32D = dataOperate.datas[index - 1].CCrackData.I32CrackDepth;
            }
            else if (cAppFile.crackAnaly.BIsAnalyse)
            {
                I32SurSpeed = cAppFile.crackAnaly.I32SurSpeed;
                I32L1 = cAppFile.crackAnaly.I32L1;
                I32L2 = cAppFile.crackAnaly.I32L2;
                I32L3 = cAppFile.crackAnaly.I32L3;
                // Times are rebuilt from stored sample indices. For example, I32IndexOne 200 at
                // Interval 0.5 gives FT1 = 100.
                FT1 = cAppFile.crackAnaly.I32IndexOne * cAppFile.samplePara.Interval;
                FT2 = cAppFile.crackAnaly.I32IndexTwo * cAppFile.samplePara.Interval;
                I32D = cAppFile.crackAnaly.I32CrackDepth;
            }
            else
            {
                I32SurSpeed = cAppFile.samplePara.Speed;
                I32L1 = cAppFile.samplePara.Sensor1Dis;
                I32L2 = cAppFile.samplePara.Sensor2Dis;
                I32L3 = cAppFile.samplePara.HammerDis;
                FT1 = 0;
                FT2 = 0;
                I32D = 0;
            }
            // The memo from projectInfo is overwritten just below for PC-analysed files.
            StrMeMo = cAppFile.projectInfo.Note;
            if (cAppFile.fileHeader.IsFileAnalyseByPc)
            {
                StrStructID = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.StructID;
                StrTestAreaID = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.StrTestID;
                StrCrackID = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.StrCrackID;
                StrMeMo = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.StrMemo;
            }
        }
        /// <summary>
        /// 复制信息
        /// </summary>
        /// <param name="crackTestMessage"></param>
        public void CopyValue(CrackTestMessage crackTestMessage)
        {
            // Copies through the setters, so while the main window is current the copy also writes
            // speed and distances into the current hit and recomputes depth.
            StrStructID = crackTestMessage.StrStructID;
            StrTestAreaID = crackTestMessage.StrTestAreaID;
            StrCrackID = crackTestMessage.StrCrackID;

            I32SurSpeed = crackTestMessage.I32SurSpeed;
            I32L1 = crackTestMessage.I32L1;
            I32L2 = crackTestMessage.I32L2;
            I32L3 = crackTestMessage.I32L3;
            FT1 = crackTestMessage.FT1;
            FT2 = crackTestMessage.FT2;
            I32D = crackTestMessage.I32D;
            StrMeMo = crackTestMessage.StrMeMo;


        }
        #endregion 方法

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
