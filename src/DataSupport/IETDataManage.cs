/*
 * Coordinates the analysis state of one opened test file. It picks crack, single-channel or
 * double-channel mode, fills the matching test-message object and the project message from the
 * file, and keeps them in step with the per-hit records in CDataOperate. CDataOperate.CurIndex is
 * a 1-based hit number, so every lookup reads datas[CurIndex - 1]. Set methods write an edit into
 * the current hit, ask CDataOperate to recompute, then call the matching Switch method, which
 * copies the hit's values back into the message. Wave edits act on the channel held in CSelectChn,
 * turned into a 0-based index.
 */
using System;
using System.Linq;
using System.Windows;

namespace OBDATEC
{
    /// <summary>
    /// Holds one message object per test mode. Only the one that matches EInfoType is filled and
    /// refreshed by the methods below.
    /// </summary>
    public class IETDataManage
    {
        /// <summary>
        /// 裂缝深度测试消息
        /// </summary>
        public CrackTestMessage CCrackTestMessage { get; set; }

        /// <summary>
        ///双通道测试消息
        /// </summary>
        public DoubleTestMessage CDoubleTestMessage { get; set; }
        /// <summary>
        ///单通道测试消息
        /// </summary>
        public SingleTestMessage CSingleTestMessage { get; set; }

        /// <summary>
        /// 工程信息
        /// </summary>
        public ProjectMessage CProjectMessage { get; set; }
        /// <summary>
        /// 数据操作
        /// </summary>
        public DataOperate CDataOperate { get; set; }
        /// <summary>
        /// 信息类型
        /// </summary>
        public InfoType EInfoType { get; set; }

        /// <summary>
        /// 视图类型
        /// </summary>
        public ViewType EViewType { get; set; }

        public FillMode Fill { get; set; } = FillMode.Nofill;

        /// <summary>
        /// Dirty flag. WavePass sets it here, and the message classes' setters set it while the
        /// main window is current. SetValue and RecoverAllChn clear it as their last step.
        /// </summary>
        public bool BIsModified { get; set; }

        /// <summary>
        /// 选择通道
        /// </summary>
        public SelectChn CSelectChn { get; set; }



        /// <summary>
        /// Creates every message object up front, so none is null in any mode. The starting
        /// EInfoType then comes from the software type alone, because no file has been read yet.
        /// </summary>
        public IETDataManage()
        {
            CCrackTestMessage = new CrackTestMessage();
            CDoubleTestMessage = new DoubleTestMessage();
            CSingleTestMessage = new SingleTestMessage();
            CProjectMessage = new ProjectMessage();
            CDataOperate = new DataOperate();
            CSelectChn = new SelectChn();
            InitValue();

        }

        /// <summary>
        /// 初始化值
        /// </summary>
        void InitValue()
        {
            // For any other software type, EInfoType keeps its default value.
            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                EInfoType = InfoType.Crack;
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                EInfoType = InfoType.Single;
            }
        }

        /// <summary>
        /// Crack software always gives Crack. Speed software splits on the file's SampleModel: 0
        /// gives Single and any other value gives Double.
        /// </summary>
        void SetInfoType(CAppFile cAppFile)
        {
            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                EInfoType = InfoType.Crack;
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                if (cAppFile.samplePara.SampleModel == 0)
                {
                    EInfoType = InfoType.Single;
                }
                else
                {
                    EInfoType = InfoType.Double;
                }
            }

        }

        /// <summary>
        /// 设置值
        /// </summary>
        /// <param name="cAppFile"></param>
        public void SetValue(CAppFile cAppFile)
        {
            // Resets to channel 1 and the main view before loading, so wave edits and
            // SetSelectWave start from a known state.
            CSelectChn.Int32SelectChn = 1;
            EViewType = ViewType.MainView;
            SetInfoType(cAppFile);
            // CDataOperate must be loaded before SetTestMessage runs, because the message SetValue
            // methods and the Switch methods read datas[CurIndex - 1] from it.
            CDataOperate.SetValue(cAppFile, EInfoType);
            SetTestMessage(cAppFile);
            CProjectMessage.SetValue(cAppFile, false);
            // Cleared last because the message setters called above mark the data modified
            // whenever the main window is current. Clearing it earlier would leave a freshly
            // loaded file flagged as changed.
            BIsModified = false;
        }

        /// <summary>
        /// 按当前类型由文件与分析数据设置测试信息，并切换到当前锤击的值
        /// </summary>
        /// <param name="cAppFile"></param>
        void SetTestMessage(CAppFile cAppFile)
        {
            // EInfoType holds a single value, so at most one of these three branches runs.
            if (EInfoType == InfoType.Crack)
            {
                CCrackTestMessage.SetValue(cAppFile, CDataOperate);
                SwitchCrackMessage();
            }
            if (EInfoType == InfoType.Double)
            {
                CDoubleTestMessage.SetValue(cAppFile, CDataOperate);
                SwitchDoubleMessage();
            }
            if (EInfoType == InfoType.Single)
            {
                CSingleTestMessage.SetValue(cAppFile, CDataOperate);
                SwitchSingleMessage(true);
            }
        }

        /// <summary>
        /// 打开文件时切换
        /// </summary>
        public void SwitchOpenFile()
        {
            //提示是否保存
            if (MessageBox.Show(Application.Current.MainWindow as MainWindow, "是否保存当前文件", "是否保存当前文件",
                MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
            {
                // Saves only when the user answers OK. Cancel returns without saving.
                App.AppFile.SaveFile(App.FileProject.OpenFile, App.GIETDataManage);
            }
        }
        /// <summary>
        /// 设置频率索引
        /// </summary>
        public void SetSpectrumIndex(int index)
        {
            // Unlike the guarded setters below, this indexes datas directly, so CurIndex must
            // already point at a loaded hit. The new FFT bin feeds CalculateSpeed, and the
            // single-channel message is then refreshed with thickness reloaded.
            CDataOperate.datas[CDataOperate.CurIndex - 1].CSingleData.IndexSpectrum = index;
            CDataOperate.CalculateSpeed();
            SwitchSingleMessage(true);
        }

        /// <summary>
        /// 设置当前选择的波形
        /// </summary>
        /// <param name="index"></param>

        public void SetSelectWave(int index)
        {
            // In the main view the index picks a hit and refreshes the message for the current
            // mode. In any other view it picks the channel, which also updates the channel image
            // through SelectChn.
            if (EViewType == ViewType.MainView)
            {
                CDataOperate.CurIndex = index;
                if (EInfoType == InfoType.Crack)
                {
                    SwitchCrackMessage();
                }
                if (EInfoType == InfoType.Single)
                {
                    // Called with its default, so thickness is reloaded from the newly chosen hit.
                    SwitchSingleMessage();
                }
                if (EInfoType == InfoType.Double)
                {
                    SwitchDoubleMessage();
                }
            }
            else
            {
                CSelectChn.Int32SelectChn = index;
            }

            // The redraw flag is raised in both cases. The as-cast yields null when the main
            // window is not a MainWindow, and then nothing is flagged.
            MainWindow window = Application.Current.MainWindow as MainWindow;
            if (window != null)
            {
                window.myMainView.BIsReDraw = true;
            }
        }

        /// <summary>
        /// 切换裂缝信息值
        /// </summary>
        public void SwitchCrackMessage()
        {
            int CurIndex = CDataOperate.CurIndex;
            // Only the upper bound is checked; CurIndex is expected to be 1 or more.
            if (CurIndex <= CDataOperate.datas.Count)
            {
                float Interval = CDataOperate.Interval;
                // An arrival time is a sample index times the sample interval. For example, Index1
                // = 150 with Interval = 0.5 gives FT1 = 75.
                CCrackTestMessage.FT1 = CDataOperate.datas[CurIndex - 1].CCrackData.Index1 * Interval;
                CCrackTestMessage.FT2 = CDataOperate.datas[CurIndex - 1].CCrackData.Index2 * Interval;

                // While the main window is current, the I32SurSpeed, I32L1 and I32L3 setters write
                // the value back into this hit and recompute depth. The hit already holds the same
                // values, so their equality checks keep this from looping.
                CCrackTestMessage.I32L1 = CDataOperate.datas[CurIndex - 1].CCrackData.L1;
                CCrackTestMessage.I32L2 = CDataOperate.datas[CurIndex - 1].CCrackData.L2;
                CCrackTestMessage.I32L3 = CDataOperate.datas[CurIndex - 1].CCrackData.L3;
                CCrackTestMessage.I32SurSpeed = CDataOperate.datas[CurIndex - 1].Speed;
                CCrackTestMessage.I32D = CDataOperate.datas[CurIndex - 1].CCrackData.I32CrackDepth;
            }
        }
        /// <summary>
        /// 切换单通道消息值
        /// </summary>
        public void SwitchSingleMessage(bool isUpdateThickness = true)
        {
            int CurIndex = CDataOperate.CurIndex;
            if (CurIndex <= CDataOperate.datas.Count)
            {
                CSingleTestMessage.I32SurSpeed = CDataOperate.datas[CurIndex - 1].Speed;
                //计算FFT频率值

                int IndexSpectrum = CDataOperate.datas[CurIndex - 1].CSingleData.IndexSpectrum;
                float interval = CDataOperate.Interval;
                int sampleLen = CDataOperate.SampleLen;
                // Frequency of FFT bin IndexSpectrum: the bin index over the record length
                // interval * sampleLen, scaled by 1e6. For example, IndexSpectrum 10 with interval
                // 2 and sampleLen 1024 gives 1e7 / 2048 = 4882.8125. The division is floating
                // point, so a zero interval or length yields infinity or NaN rather than an
                // exception.
                CSingleTestMessage.FAnalyseFrequency = (float)((1e6 * IndexSpectrum) / (interval * sampleLen));
                // SetThickness passes false, so the thickness field is not rewritten with the
                // value it has just stored.
                if (isUpdateThickness)
                {
                    CSingleTestMessage.I32TestAreaThick = CDataOperate.datas[CurIndex - 1].CSingleData.Thickness;
                }

            }
        }
        /// <summary>
        /// 切换双通道消息值
        /// </summary>
        public void SwitchDoubleMessage()
        {
            int CurIndex = CDataOperate.CurIndex;
            if (CurIndex <= CDataOperate.datas.Count)
            {
                float Interval = CDataOperate.Interval;
                // Times are built from sample indices exactly as in crack mode. Distance
                // difference and speed are copied unchanged.
                CDoubleTestMessage.FT1 = CDataOperate.datas[CurIndex - 1].CDoubleData.Index1 * Interval;
                CDoubleTestMessage.FT2 = CDataOperate.datas[CurIndex - 1].CDoubleData.Index2 * Interval;

                CDoubleTestMessage.I32DeltaL = CDataOperate.datas[CurIndex - 1].CDoubleData.I32DeltaL;
                CDoubleTestMessage.I32SurSpeed = CDataOperate.datas[CurIndex - 1].Speed;
            }
        }

        #region 分析设置
        /// <summary>
        /// 设置裂缝分析索引
        /// </summary>
        /// <param name="index"></param>
        public void SetCrackAnalyseIndex(int index, int chn)
        {
            // chn 1 moves the first arrival marker and any other chn moves the second.
            // CalCrackDepth then recomputes depth and refreshes the crack message, but only while
            // a file is open.
            int curIndex = CDataOperate.CurIndex;
            if (chn == 1)
            {
                CDataOperate.datas[curIndex - 1].CCrackData.Index1 = index;
            }
            else
            {
                CDataOperate.datas[curIndex - 1].CCrackData.Index2 = index;
            }
            CalCrackDepth();
            MainWindow window = Application.Current.MainWindow as MainWindow;
            if (window != null)
            {
                window.myMainView.BIsReDraw = true;
            }
        }
        /// <summary>
        /// 设置双通道索引
        /// </summary>
        /// <param name="index"></param>
        /// <param name="chn"></param>
        public void SetDoubleAnalyseIndex(int index, int chn)
        {
            int curIndex = CDataOperate.CurIndex;
            if (chn == 1)
            {
                CDataOperate.datas[curIndex - 1].CDoubleData.Index1 = index;
            }
            else
            {
                CDataOperate.datas[curIndex - 1].CDoubleData.Index2 = index;
            }
            // Unlike the crack case, speed is recomputed from the new markers and the
            // double-channel message is refreshed directly.
            CDataOperate.CalculateSpeed();
            SwitchDoubleMessage();
            MainWindow window = Application.Current.MainWindow as MainWindow;
            if (window != null)
            {
                window.myMainView.BIsReDraw = true;
            }
        }

        /// <summary>
        /// 设置声速
        /// </summary>
        public void SetSpeed(int speed)
        {
            // Only stores the value. CrackTestMessage's speed setter calls this and then asks for
            // the depth recalculation itself.
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                CDataOperate.datas[curIndex - 1].Speed = speed;
            }
        }
        /// <summary>
        /// 设置截面系数
        /// </summary>
        /// <param name="value"></param>
        public void SetSection(float value)
        {
            // Any mode other than Double refreshes the single-channel message, with thickness
            // reloaded.
            CDataOperate.SetSection(value);
            if (EInfoType == InfoType.Double)
            {
                SwitchDoubleMessage();
            }
            else
            {
                SwitchSingleMessage();
            }
        }
        /// <summary>
        /// 设置distance
        /// </summary>
        /// <param name="deltaL"></param>
        public void SetdeltaL(int deltaL)
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // The distance difference feeds the computed speed, so CalculateSpeed runs before
                // the message is refreshed.
                CDataOperate.datas[curIndex - 1].CDoubleData.I32DeltaL = deltaL;
                CDataOperate.CalculateSpeed();
                SwitchDoubleMessage();
            }
        }
        /// <summary>
        /// 设置单通道厚度，重新计算当前锤击的波速
        /// </summary>
        /// <param name="thickness"></param>
        public void SetThickness(int thickness)
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // Follows the same store, recalculate, refresh order as SetdeltaL, but uses the
                // single-channel message.
                CDataOperate.datas[curIndex - 1].CSingleData.Thickness = thickness;
                CDataOperate.CalculateSpeed();
                SwitchSingleMessage(false);
            }
        }
        /// <summary>
        /// 设置裂缝L1
        /// </summary>
        /// <param name="L1"></param>
        public void SetCrackL1(int L1)
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // Stores L1 only. The CrackTestMessage L1 setter follows this call with
                // CalCrackDepth.
                CDataOperate.datas[curIndex - 1].CCrackData.L1 = L1;
            }
        }
        /// <summary>
        /// 设置裂缝L2
        /// </summary>
        /// <param name="L2"></param>
        public void SetCrackL2(int L2)
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // CrackTestMessage's L2 setter calls this without a following depth recalculation.
                CDataOperate.datas[curIndex - 1].CCrackData.L2 = L2;
            }
        }
        /// <summary>
        /// 设置裂缝L3
        /// </summary>
        /// <param name="L3"></param>
        public void SetCrackL3(int L3)
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                CDataOperate.datas[curIndex - 1].CCrackData.L3 = L3;
            }
        }
        /// <summary>
        /// 计算裂缝深度
        /// </summary>
        public void CalCrackDepth()
        {
            // Does nothing when no file is open. Otherwise CDataOperate computes the depth, and
            // SwitchCrackMessage copies it into the crack message.
            if (App.AppFile.IsOpen)
            {
                CDataOperate.CalCrackDepth();
                SwitchCrackMessage();
            }
        }

        /// <summary>
        /// 还原通道数据
        /// </summary>
        public void RecoverCurrentChn()
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // In single mode, the current hit's spectrum is also rebuilt from the restored
                // wave, using the 0-based index.
                CDataOperate.RecoverCurWave();
                if (EInfoType == InfoType.Single)
                {
                    CDataOperate.CalSpectrumData(curIndex - 1);
                }
            }
        }
        /// <summary>
        /// 还原所有通道
        /// </summary>
        public void RecoverAllChn(CAppFile cAppFile)
        {
            // Reloads every wave from the file, then re-derives the test and project messages; the
            // project message gets true here, where SetValue passes false. The modified flag is
            // cleared last for the same reason as in SetValue.
            CDataOperate.RecoverAllWave(cAppFile);
            SetTestMessage(cAppFile);
            CProjectMessage.SetValue(cAppFile, true);
            BIsModified = false;
        }

        /// <summary>
        /// 波形拷贝
        /// </summary>
        public void WaveCopy()
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // Int32SelectChn is 1-based, so channel 1 becomes index 0.
                CDataOperate.WaveCopy(CSelectChn.Int32SelectChn - 1);
            }
        }
        /// <summary>
        /// 波形粘贴
        /// </summary>
        public bool WavePaste()
        {
            bool draw = false;
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // Returns what CDataOperate.WavePaste reports. It stays false when no file is open
                // or CurIndex is past the record count.
                draw = CDataOperate.WavePaste(CSelectChn.Int32SelectChn - 1);
            }
            return draw;
        }

        /// <summary>
        /// 波形左移
        /// </summary>
        public void WaveMoveLeft()
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // -1 shifts left and +1 shifts right, by the configured MovePoints.
                CDataOperate.WaveMoveLeftOrRight(-1, App.GIETSystemSet.MovePoints, CSelectChn.Int32SelectChn - 1);
            }
        }
        /// <summary>
        /// 波形右移
        /// </summary>
        public void WaveMoveRight()
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                CDataOperate.WaveMoveLeftOrRight(1, App.GIETSystemSet.MovePoints, CSelectChn.Int32SelectChn - 1);
            }
        }

        /// <summary>
        /// 波形上移
        /// </summary>
        public void WaveMoveUp()
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // +1 moves up and -1 moves down, by the configured MoveProportion.
                CDataOperate.WaveMoveUpOrDown(1, App.GIETSystemSet.MoveProportion, CSelectChn.Int32SelectChn - 1);

            }
        }
        /// <summary>
        /// 波形下移
        /// </summary>
        public void WaveMoveDown()
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                CDataOperate.WaveMoveUpOrDown(-1, App.GIETSystemSet.MoveProportion, CSelectChn.Int32SelectChn - 1);

            }
        }
        /// <summary>
        /// 波形倒相
        /// </summary>
        public void WaveReverse()
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                CDataOperate.WaveReverse(CSelectChn.Int32SelectChn - 1);
            }
        }


        /// <summary>
        /// 时域细化
        /// </summary>
        public void SetTimeRefinementValue(float value)
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                CDataOperate.SetTimeExpend(value);
            }
        }
        #endregion

        #region 数字滤波
        /// <summary>
        /// 滤波消除
        /// </summary>
        public void WavePass()
        {
            int curIndex = CDataOperate.CurIndex;
            if (App.AppFile.IsOpen && curIndex <= CDataOperate.datas.Count)
            {
                // Crack and double modes filter channels 0 and 1. Single mode filters only channel
                // 0.
                if (EInfoType == InfoType.Crack || EInfoType == InfoType.Double)
                {
                    CDataOperate.DigitalFilter(0);
                    CDataOperate.DigitalFilter(1);
                }
                else
                {
                    CDataOperate.DigitalFilter(0);
                }
              

                // Marks the file changed only when filtering actually ran.
                BIsModified = true;
            }
        }

        /// <summary>
        /// 低通滤波
        /// </summary>
        public void LowPass()
        {}

        /// <summary>
        /// 高通滤波
        /// </summary>
        public void HighPass()
        {}

        /// <summary>
        /// 频域细化
        /// </summary>
        /// <param name="value"></param>
        public void SetSpectrumRefinementValue(float value)
        {}

        #endregion
    }
}
