/*
 * Loads the hammer-strike waveforms of one test file into per-strike Data records and provides the
 * editing and analysis steps a user applies to them. SetValue clears the list, copies sampling
 * parameters from a CAppFile, and builds one Data per hammer for crack, double-channel or
 * single-channel mode. For each record it applies sample defaults or the file's stored analysis
 * settings, then any saved PC analysis results on top. CurIndex is a 1-based pointer into datas
 * that most other methods act on, and edits change the working arrays in DataRet while WaveData
 * keeps the loaded samples for restoring. In single-channel mode each edit recomputes the spectrum
 * from which CalculateSpeed derives a speed, and mode checks after loading read
 * App.GIETDataManage.EInfoType rather than the type given to SetValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OBDATEC
{
    /// <summary>
    /// Instances keep state between calls: the loaded list, the selection in CurIndex and the
    /// shared sampling parameters. SetValue must therefore run before any edit or calculation,
    /// since those methods index datas directly and do not load anything themselves.
    /// </summary>
    public class DataOperate
    {
        /// <summary>
        /// Sample spacing for every channel of every hammer. It multiplies sample indices into time
        /// spans, as in TimeExpend = Interval * SampleLen and the index differences used in
        /// CalCrackDepth and CalculateSpeed.
        /// </summary>
        public float Interval { get; set; }
        /// <summary>
        /// Number of samples copied from each channel. Every copy and edit loop in this class runs
        /// to this count, so each channel's Data array in the file must hold at least this many
        /// values.
        /// </summary>
        public int SampleLen { get; set; }
        /// <summary>
        /// 1-based number of the selected hammer, so the selected record is datas[CurIndex - 1].
        /// Guards in this class compare it only against datas.Count.
        /// </summary>
        public int CurIndex { get; set; } = 1;
        /// <summary>
        /// Multiplier applied to the double-channel speed in CalculateSpeed. It is loaded from
        /// samplePara and may be replaced by a saved PC result or by SetSection.
        /// </summary>
        public float Section { get; set; }
        /// <summary>
        /// Set from the project info and possibly replaced by saved PC results. Within this class
        /// it is only assigned and never read, as is I32ConcreteRank.
        /// </summary>
        public float FPoissonRatio { get; set; }
        public int I32ConcreteRank { get; set; }

        /// <summary>
        /// One Data record per hammer strike, in hammer order. Entry i belongs to hammer number i +
        /// 1, which is the numbering CurIndex uses.
        /// </summary>
        public List<Data> datas { get; set; } = new List<Data>();

        /// <summary>
        /// Releases every record's contents before emptying the list. SetValue calls it first so no
        /// records from a previous file remain.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].Clear();
            }
            datas.Clear();
            // Forces a garbage collection right away so the waveform arrays of the dropped records
            // can be reclaimed without waiting for the runtime to decide.
            GC.Collect();
        }

        /// <summary>
        /// 设置传入的相关参数值（参数来自当前读入文件）
        /// </summary>
        /// <param name="cAppFile">读入文件对应的APPFIle</param>
        /// <param name="infoType">当前类型</param>
        public void SetValue(CAppFile cAppFile, InfoType infoType)
        {
            // Clear runs before the loop because records are appended with datas.Add. Without it,
            // a second call would put the new file's hammers after the old ones and shift every
            // CurIndex lookup.
            Clear();
            CurIndex = 1;
            Interval = cAppFile.samplePara.Interval;
            SampleLen = cAppFile.samplePara.SampleLen;
            Section = cAppFile.samplePara.Section;
            FPoissonRatio = cAppFile.projectInfo.PoissonRatio;
            // Becomes true when a single-channel file has no stored analysis. It is written on
            // every hammer, so the value left by the last hammer decides whether the peak search
            // after the loop runs.
            bool isSingle = false;
            // One record is built per hammer, and the branches below assume the file holds a
            // matching number of channels for each hammer.
            for (int hammerIndex = 0; hammerIndex < cAppFile.sampleData.Hammers; hammerIndex++)
            {
                // Marks a single-channel record with no saved PC result. Its spectrum must then be
                // computed from the raw samples right after the record is added.
                bool notAnalysed = false;
                //得到每个锤击对应的数据以及相关参数
                Data tempData = new Data();
                tempData.Speed = 0;
                if (infoType == InfoType.Crack)//裂缝
                {
                    // Channels are matched by tag: the first sensor's channel for hammer n is
                    // "A0000" plus n and the second's is "B0000" plus n. For example, hammer index
                    // 2 looks for "A00002" and "B00002".
                    string str1 = "A0000" + hammerIndex.ToString();
                    string str2 = "B0000" + hammerIndex.ToString();
                    tempData.IsCopy.Add(false);
                    tempData.IsCopy.Add(false);
                    // Any channel whose tag matches is appended, so DataRet[0] is whichever
                    // matching channel comes first in ChannelDatas, not necessarily the A channel.
                    for (int ch = 0; ch < cAppFile.sampleData.ChannelDatas.Count; ch++)
                    {
                        // Two separate arrays are filled with the same samples. DataRet receives
                        // the one that edits change, and WaveData receives the untouched one that
                        // RecoverCurWave copies back. Sharing a single array would make restoring
                        // impossible.
                        float[] wave = new float[SampleLen];
                        float[] wave2 = new float[SampleLen];
                        // Each channel is compared with both tags, so one pass over ChannelDatas
                        // collects both sensors for this hammer.
                        if (cAppFile.sampleData.ChannelDatas[ch].HammerStr == str1)
                        {
                            //检查遍历到的波形数据是否需要第一个波形
                            for (int i = 0; i < SampleLen; i++)
                            {
                                wave[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                                wave2[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                            }
                            //得到当前波形的最大值
                            tempData.FMaxValue.Add(myAlgorithm.GetAbsMaxValue(wave, SampleLen));
                            // FMaxValue, DataRet and WaveData are appended together here, so their
                            // index j always refers to the same channel.
                            tempData.DataRet.Add(wave);
                            tempData.WaveData.Add(wave2);
                        }
                        // This matches the second sensor's channel, which is appended after the
                        // first only if it appears later in ChannelDatas.
                        if (cAppFile.sampleData.ChannelDatas[ch].HammerStr == str2)
                        {
                            //检查遍历到的波形数据是否需要第二个波形
                            for (int i = 0; i < SampleLen; i++)
                            {
                                wave[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                                wave2[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                            }
                            //得到当前波形的最大值
                            tempData.FMaxValue.Add(myAlgorithm.GetAbsMaxValue(wave, SampleLen));
                            tempData.DataRet.Add(wave);
                            tempData.WaveData.Add(wave2);
                        }
                    }
                    //是否分析过
                    if (cAppFile.crackAnaly.BIsAnalyse)
                    {
                        tempData.CCrackData.I32CrackDepth = cAppFile.crackAnaly.I32CrackDepth;
                        tempData.CCrackData.L1 = cAppFile.crackAnaly.I32L1;
                        tempData.CCrackData.L2 = cAppFile.crackAnaly.I32L2;
                        tempData.CCrackData.L3 = cAppFile.crackAnaly.I32L3;
                        tempData.CCrackData.Index1 = cAppFile.crackAnaly.I32IndexOne;
                        tempData.CCrackData.Index2 = cAppFile.crackAnaly.I32IndexTwo;
                        tempData.CCrackData.A1 = cAppFile.crackAnaly.FA1Extend;
                        tempData.CCrackData.A2 = cAppFile.crackAnaly.FA2Extend;
                        // Crack and double records carry two entries in HighPass, LowPass, MoveH,
                        // MoveV and IsCopy, one per channel. The chn arguments of the edit methods
                        // index these lists, so their counts must match the number of channels.
                        tempData.HighPass.Add(cAppFile.crackAnaly.I32HighPass);
                        tempData.HighPass.Add(cAppFile.crackAnaly.I32HighPass);
                        tempData.LowPass.Add(cAppFile.crackAnaly.I32LowPass);
                        tempData.LowPass.Add(cAppFile.crackAnaly.I32LowPass);
                        tempData.MoveH.Add(0);
                        tempData.MoveH.Add(0);
                        tempData.MoveV.Add(0);
                        tempData.MoveV.Add(0);
                        // Stored analysis values replace the defaults, including the selected
                        // hammer. CurIndex is written on every iteration but always receives the
                        // same stored hammer number.
                        tempData.TimeExpend = cAppFile.crackAnaly.FTimeExpendP;
                        tempData.Speed = cAppFile.crackAnaly.I32SurSpeed;
                        CurIndex = cAppFile.crackAnaly.I32HammerNo;
                    }
                    else
                    {
                        tempData.CCrackData.I32CrackDepth = 0;
                        tempData.CCrackData.L1 = cAppFile.samplePara.Sensor1Dis;
                        tempData.CCrackData.L2 = cAppFile.samplePara.Sensor2Dis;
                        tempData.CCrackData.L3 = cAppFile.samplePara.HammerDis;
                        tempData.CCrackData.Index1 = 0;
                        tempData.CCrackData.Index2 = 0;
                        // Without stored analysis, the amplitude fields A1 and A2 come from the
                        // record's own GetAMax for channels 0 and 1. Both channels must therefore
                        // already be added, which the channel loop above has done.
                        tempData.CCrackData.A1 = tempData.GetAMax(0);
                        tempData.CCrackData.A2 = tempData.GetAMax(1);
                        tempData.HighPass.Add(cAppFile.samplePara.HighPass);
                        tempData.HighPass.Add(cAppFile.samplePara.HighPass);
                        tempData.LowPass.Add(cAppFile.samplePara.LowPass);
                        tempData.LowPass.Add(cAppFile.samplePara.LowPass);
                        tempData.MoveH.Add(0);
                        tempData.MoveH.Add(0);
                        tempData.MoveV.Add(0);
                        tempData.MoveV.Add(0);
                        // The default time span is the whole record. For example, an Interval of 2
                        // with 1024 samples gives 2048.
                        tempData.TimeExpend = Interval * SampleLen;
                        tempData.Speed = cAppFile.samplePara.Speed;
                    }
                    //是否经过PC分析过
                    if (cAppFile.fileHeader.IsFileAnalyseByPc)
                    {
                        int analysePCIndex = 0;
                        // Saved waves are stored two per hammer, so the first three hammers map to
                        // slots 0, 2 and 4, and slot + 1 holds the second channel. Any other
                        // hammer index keeps slot 0.
                        switch (hammerIndex)
                        {
                            case 0:
                                analysePCIndex = 0;
                                break;
                            case 1:
                                analysePCIndex = 2;
                                break;
                            case 2:
                                analysePCIndex = 4;
                                break;
                        }
                        // Only DataRet is overwritten with the saved processed waves. WaveData
                        // keeps the raw samples, so restoring a wave returns to the file's
                        // measurement rather than the saved result.
                        for (int i = 0; i < SampleLen; i++)
                        {
                            tempData.DataRet[0][i] = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.LFWaveData[analysePCIndex][i];
                            tempData.DataRet[1][i] = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.LFWaveData[analysePCIndex + 1][i];
                        }
                        // The per-hammer analysis values are copied from the saved result for this
                        // hammer. That list must hold an entry for every hammer index.
                        tempData.CCrackData.CopyValue(cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.LCrackDatas[hammerIndex]);
                        tempData.HighPass[0] = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.I32LHighPass[analysePCIndex];
                        tempData.HighPass[1] = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.I32LHighPass[analysePCIndex + 1];
                        tempData.LowPass[0] = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.I32LLowPass[analysePCIndex];
                        tempData.LowPass[1] = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.I32LLowPass[analysePCIndex + 1];
                        tempData.TimeExpend = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.FLTimeExpend[hammerIndex];
                        tempData.Speed = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.I32LSurSpeed[hammerIndex];
                        // The wave selected when the PC result was saved becomes the current
                        // hammer.
                        CurIndex = cAppFile.analyseSaveResult.CCrackAnalyseSaveResult.I32SelectWave;
                    }
                }
                else if (infoType == InfoType.Double)//双通道
                {
                    string str1 = "A0000" + hammerIndex.ToString();
                    string str2 = "B0000" + hammerIndex.ToString();
                    tempData.IsCopy.Add(false);
                    tempData.IsCopy.Add(false);
                    for (int ch = 0; ch < cAppFile.sampleData.ChannelDatas.Count; ch++)
                    {
                        float[] wave = new float[SampleLen];
                        float[] wave2 = new float[SampleLen];
                        if (cAppFile.sampleData.ChannelDatas[ch].HammerStr == str1)
                        {
                            //检查遍历到的波形数据是否需要第一个波形
                            for (int i = 0; i < SampleLen; i++)
                            {
                                wave[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                                wave2[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                            }
                            //得到当前波形的最大值
                            tempData.FMaxValue.Add(myAlgorithm.GetAbsMaxValue(wave, SampleLen));
                            tempData.DataRet.Add(wave);
                            tempData.WaveData.Add(wave2);
                        }
                        if (cAppFile.sampleData.ChannelDatas[ch].HammerStr == str2)
                        {
                            //检查遍历到的波形数据是否需要第二个波形
                            for (int i = 0; i < SampleLen; i++)
                            {
                                wave[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                                wave2[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                            }
                            //得到当前波形的最大值
                            tempData.FMaxValue.Add(myAlgorithm.GetAbsMaxValue(wave, SampleLen));
                            tempData.DataRet.Add(wave);
                            tempData.WaveData.Add(wave2);
                        }
                    }
                    //是否分析过
                    if (cAppFile.doubleChannelAnaly.BIsAnalyse)
                    {
                        tempData.CDoubleData.I32DeltaL = cAppFile.doubleChannelAnaly.I32DeltaDistance;
                        tempData.CDoubleData.Index1 = cAppFile.doubleChannelAnaly.I32IndexOne;
                        tempData.CDoubleData.Index2 = cAppFile.doubleChannelAnaly.I32IndexTwo;
                        tempData.CDoubleData.A1 = cAppFile.doubleChannelAnaly.FA1Extend;
                        tempData.CDoubleData.A2 = cAppFile.doubleChannelAnaly.FA2Extend;
                        tempData.HighPass.Add(cAppFile.doubleChannelAnaly.I32HighPass);
                        tempData.HighPass.Add(cAppFile.doubleChannelAnaly.I32HighPass);
                        tempData.LowPass.Add(cAppFile.doubleChannelAnaly.I32LowPass);
                        tempData.LowPass.Add(cAppFile.doubleChannelAnaly.I32LowPass);
                        tempData.MoveH.Add(0);
                        tempData.MoveH.Add(0);
                        tempData.MoveV.Add(0);
                        tempData.MoveV.Add(0);
                        tempData.TimeExpend = cAppFile.doubleChannelAnaly.FTimeExpendP;
                        tempData.Speed = cAppFile.doubleChannelAnaly.I32SurSpeed;
                        CurIndex = cAppFile.doubleChannelAnaly.I32HammerNo;
                    }
                    else
                    {
                        tempData.CDoubleData.I32DeltaL = cAppFile.samplePara.DeltaDistance;
                        tempData.CDoubleData.Index1 = 0;
                        tempData.CDoubleData.Index2 = 0;
                        tempData.CDoubleData.A1 = tempData.GetAMax(0);
                        tempData.CDoubleData.A2 = tempData.GetAMax(1);
                        tempData.HighPass.Add(cAppFile.samplePara.HighPass);
                        tempData.HighPass.Add(cAppFile.samplePara.HighPass);
                        tempData.LowPass.Add(cAppFile.samplePara.LowPass);
                        tempData.LowPass.Add(cAppFile.samplePara.LowPass);
                        tempData.MoveH.Add(0);
                        tempData.MoveH.Add(0);
                        tempData.MoveV.Add(0);
                        tempData.MoveV.Add(0);
                        tempData.TimeExpend = Interval * SampleLen;
                        tempData.Speed = cAppFile.samplePara.Speed;
                    }
                    //是否经过PC分析过
                    if (cAppFile.fileHeader.IsFileAnalyseByPc)
                    {
                        int analysePCIndex = 0;
                        switch (hammerIndex)
                        {
                            case 0:
                                analysePCIndex = 0;
                                break;
                            case 1:
                                analysePCIndex = 2;
                                break;
                            case 2:
                                analysePCIndex = 4;
                                break;
                        }
                        for (int i = 0; i < SampleLen; i++)
                        {
                            tempData.DataRet[0][i] = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.LFWaveData[analysePCIndex][i];
                            tempData.DataRet[1][i] = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.LFWaveData[analysePCIndex + 1][i];
                        }
                        tempData.CDoubleData.CopyValue(cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.LDoubleDatas[hammerIndex]);
                        tempData.HighPass[0] = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.I32LHighPass[analysePCIndex];
                        tempData.HighPass[1] = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.I32LHighPass[analysePCIndex + 1];
                        tempData.LowPass[0] = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.I32LLowPass[analysePCIndex];
                        tempData.LowPass[1] = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.I32LLowPass[analysePCIndex + 1];
                        tempData.TimeExpend = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.FLTimeExpend[hammerIndex];
                        tempData.Speed = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.I32LSurSpeed[hammerIndex];
                        CurIndex = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.I32SelectWave;
                        // Double-channel saved results also bring back the section, Poisson ratio
                        // and concrete rank. The crack branch does not.
                        Section = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.FSection;
                        FPoissonRatio = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.FPoissonRatio;
                        I32ConcreteRank = cAppFile.analyseSaveResult.CDoubleAnalyseSaveResult.I32ConcreteRank;
                    }
                }
                else if (infoType == InfoType.Single)//单通道
                {
                    // Single records have one channel, so only one IsCopy, HighPass, LowPass,
                    // MoveH and MoveV entry is created.
                    tempData.IsCopy.Add(false);
                    string str1 = "A0000" + hammerIndex.ToString();
                    string str2 = "B0000" + hammerIndex.ToString();
                    for (int ch = 0; ch < cAppFile.sampleData.ChannelDatas.Count; ch++)
                    {
                        //根据传感器序列号检测相应通道数据
                        float[] wave = new float[SampleLen];
                        float[] wave2 = new float[SampleLen];
                        // Only the channel of the configured sensor is taken: SensorNo 1 selects
                        // the "A" tag and SensorNo 2 selects the "B" tag. Any other SensorNo
                        // leaves DataRet empty for this hammer.
                        if (cAppFile.sampleData.ChannelDatas[ch].HammerStr == str1 && cAppFile.samplePara.SensorNo == 1)
                        {
                            for (int i = 0; i < SampleLen; i++)
                            {
                                wave[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                                wave2[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                            }
                            tempData.FMaxValue.Add(myAlgorithm.GetAbsMaxValue(wave, SampleLen));
                            tempData.DataRet.Add(wave);
                            tempData.WaveData.Add(wave2);
                        }
                        if (cAppFile.sampleData.ChannelDatas[ch].HammerStr == str2 && cAppFile.samplePara.SensorNo == 2)
                        {
                            for (int i = 0; i < SampleLen; i++)
                            {
                                wave[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                                wave2[i] = cAppFile.sampleData.ChannelDatas[ch].Data[i];
                            }
                            tempData.FMaxValue.Add(myAlgorithm.GetAbsMaxValue(wave, SampleLen));
                            tempData.DataRet.Add(wave);
                            tempData.WaveData.Add(wave2);
                        }
                    }
                    //是否分析过
                    if (cAppFile.singleChannelAnaly.BIsAnalyse)
                    {
                        // CurIndex ends this block as the stored hammer number, because the
                        // assignment after the stored settings sets it unconditionally.
                        if (hammerIndex + 1 == cAppFile.singleChannelAnaly.I32HammerNo)
                            CurIndex = hammerIndex + 1;
                        tempData.CSingleData.SpectrumLen = SampleLen;
                        // The spectrum span starts at 80000. RecoverCurWave and RecoverAllWave
                        // reset it to the same value, and SetSpectrumExpend changes it for all
                        // records.
                        tempData.CSingleData.SpectrumExpend = 80000;
                        tempData.CSingleData.IndexSpectrum = cAppFile.singleChannelAnaly.I32SpectrumIndex;
                        tempData.CSingleData.Thickness = cAppFile.singleChannelAnaly.I32Thickness;
                        tempData.HighPass.Add(cAppFile.singleChannelAnaly.I32HighPass);
                        tempData.LowPass.Add(cAppFile.singleChannelAnaly.I32LowPass);
                        tempData.MoveH.Add(0);
                        tempData.MoveV.Add(0);
                        tempData.TimeExpend = Interval * SampleLen;
                        tempData.Speed = cAppFile.singleChannelAnaly.I32SurSpeed;
                        // The stored speed is kept as is. The peak search after the loop runs only
                        // when isSingle is true, and that stays false when stored analysis exists.
                        CurIndex = cAppFile.singleChannelAnaly.I32HammerNo;

                    }
                    else
                    {
                        tempData.CSingleData.SpectrumLen = SampleLen;
                        tempData.CSingleData.SpectrumExpend = 80000;
                        tempData.CSingleData.IndexSpectrum = 0;
                        tempData.CSingleData.Thickness = cAppFile.samplePara.Thickness;
                        tempData.HighPass.Add(cAppFile.samplePara.HighPass);
                        tempData.LowPass.Add(cAppFile.samplePara.LowPass);
                        tempData.MoveH.Add(0);
                        tempData.MoveV.Add(0);
                        tempData.TimeExpend = Interval * SampleLen;
                        tempData.Speed = cAppFile.samplePara.Speed;
                        // This flags that the spectrum peak index must be searched and the speed
                        // computed after all hammers are loaded.
                        isSingle = true;
                    }
                    //是否经过PC分析过
                    if (cAppFile.fileHeader.IsFileAnalyseByPc)
                    {
                        // The saved single-channel wave for a hammer sits at the same index as the
                        // hammer, unlike the two-per-hammer layout of the crack and double
                        // results.
                        for (int i = 0; i < SampleLen; i++)
                        {
                            tempData.DataRet[0][i] = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.LFWaveData[hammerIndex][i];
                        }
                        tempData.CSingleData.CopyValue(cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.LSingleDatas[hammerIndex]);
                        tempData.HighPass[0] = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.I32LHighPass[hammerIndex];
                        tempData.LowPass[0] = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.I32LLowPass[hammerIndex];
                        tempData.TimeExpend = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.FLTimeExpend[hammerIndex];
                        tempData.Speed = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.I32LSurSpeed[hammerIndex];
                        //自动选择波形为之前保存波形
                        CurIndex = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.I32SelectWave;
                        Section = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.FSection;
                        FPoissonRatio = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.FPoissonRatio;
                        I32ConcreteRank = cAppFile.analyseSaveResult.CSingleAnalyseSaveResult.I32ConcreteRank;
                        // A saved PC result supplies IndexSpectrum and speed, so the later peak
                        // search is cancelled for this hammer. Because isSingle is overwritten
                        // each iteration, the last hammer's case decides for all of them.
                        isSingle = false;
                    }
                    else
                    {
                        // With no saved PC result the spectrum is not stored anywhere, so it is
                        // computed below from DataRet.
                        notAnalysed = true;
                    }
                }
                // The record must be in datas before CalSpectrumData runs, because that method
                // reads and writes datas[index] rather than taking the record as an argument.
                datas.Add(tempData);
                // Computes this hammer's SpectrumData from its channel 0 samples, vertical offset
                // and horizontal shift, all still at their defaults here.
                if (notAnalysed)
                {
                    CalSpectrumData(hammerIndex);
                }
            }
            //如果为单通道且未分析过，需计算每个锤击频谱的最大峰值，重新赋值IndexSpectrum并计算波速
            if (isSingle)
            {
                // CalculateSpeed works on CurIndex, so the loop moves CurIndex through every
                // hammer and the original selection is restored afterwards.
                int lastIndex = CurIndex;
                // Declared outside the loop, so each hammer's scan starts with the previous
                // hammer's peak index as its first candidate. The scan still covers every bin from
                // 0.
                int tempMaxIndex = 0;
                for (int hammerIndex = 0; hammerIndex < datas.Count; hammerIndex++)
                {
                    CurIndex = hammerIndex + 1;
                    // Only the first half of the spectrum is scanned. The FFT magnitude of a real
                    // signal mirrors around its midpoint, so the upper half repeats the lower.
                    for (int i = 0; i < datas[CurIndex - 1].CSingleData.SpectrumData.Length / 2; i++)
                    {
                        if (datas[CurIndex - 1].CSingleData.SpectrumData[tempMaxIndex] < datas[CurIndex - 1].CSingleData.SpectrumData[i])
                        {
                            tempMaxIndex = i;
                        }
                    }
                    // The strongest bin is stored as IndexSpectrum. CalculateSpeed converts it to
                    // a frequency and then to a speed using the record's Thickness.
                    datas[CurIndex - 1].CSingleData.IndexSpectrum = tempMaxIndex;
                    CalculateSpeed();
                }
                CurIndex = lastIndex;
            }
        }

        /// <summary>
        /// 将数据某一个锤击波形对应时间跨度改为参数
        /// </summary>
        /// <param name="fTime"></param>
        public void SetTimeExpend(float fTime)
        {
            // Only the selected hammer's time span changes.
            if (CurIndex <= datas.Count)
                datas[CurIndex - 1].TimeExpend = fTime;
        }

        /// <summary>
        /// 将所有频谱跨度改为参数
        /// </summary>
        /// <param name="specturm"></param>
        public void SetSpectrumExpend(int specturm)
        {
            // Unlike SetTimeExpend, the spectrum span is changed for every hammer at once.
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].CSingleData.SpectrumExpend = specturm;
            }
        }
        /// <summary>
        /// 将当前选取波形向左或向右平移
        /// </summary>
        /// <param name="type">-1为左移</param>
        /// <param name="points">平移点数</param> 
        public void WaveMoveLeftOrRight(int type, int points, int chn = 0)
        {
            if (CurIndex <= datas.Count)
            {
                // The shift is stored as an offset and not applied to DataRet. For example, type
                // -1 with 5 points subtracts 5 from MoveH. CalSpectrumData applies it to channel 0
                // when the spectrum is built.
                datas[CurIndex - 1].MoveH[chn] += type * points;
                // Only single-channel mode has a spectrum that depends on the shift, so only then
                // is it recomputed for the selected hammer.
                if (App.GIETDataManage.EInfoType == InfoType.Single)
                {
                    CalSpectrumData(CurIndex - 1);
                }
            }
        }

        /// <summary>
        /// 将当前选取的波形向上或向下平移
        /// </summary>
        /// <param name="type">-1为上移</param>
        /// <param name="fMove">平移距离</param>
        public void WaveMoveUpOrDown(int type, int fMove, int chn = 0)
        {
            if (CurIndex <= datas.Count)
            {
                // The vertical offset is also stored rather than applied. CalSpectrumData turns it
                // into a level shift as a percentage of the channel's absolute peak.
                datas[CurIndex - 1].MoveV[chn] += type * fMove;
                if (App.GIETDataManage.EInfoType == InfoType.Single)
                {
                    CalSpectrumData(CurIndex - 1);
                }
            }
        }
        /// <summary>
        /// 反相操作
        /// </summary>
        public void WaveReverse(int chn = 0)
        {
            if (CurIndex <= datas.Count)
            {
                for (int i = 0; i < SampleLen; i++)
                {
                    // Inversion changes DataRet in place. Calling it twice restores the samples,
                    // and RecoverCurWave restores them from WaveData.
                    datas[CurIndex - 1].DataRet[chn][i] = -datas[CurIndex - 1].DataRet[chn][i];
                }
                if (App.GIETDataManage.EInfoType == InfoType.Single)
                {
                    CalSpectrumData(CurIndex - 1);
                }
            }
        }

        /// <summary>
        /// 波形拷贝
        /// </summary>
        public void WaveCopy(int chn = 0)
        {
            if (CurIndex <= datas.Count)
            {
                if (App.GIETDataManage.EInfoType == InfoType.Crack || App.GIETDataManage.EInfoType == InfoType.Double)
                {
                    // Exactly one copy flag is left set across all hammers: the chosen channel of
                    // the selected hammer. Every other channel of every hammer is cleared, so
                    // WavePaste has a single source.
                    for (int j = 0; j < datas.Count; j++)
                    {
                        if (CurIndex - 1 == j)
                        {
                            for (int i = 0; i < datas[j].IsCopy.Count; i++)
                            {
                                if (i == chn)
                                    datas[j].IsCopy[i] = true;
                                else
                                    datas[j].IsCopy[i] = false;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < datas[j].IsCopy.Count; i++)
                            {
                                datas[j].IsCopy[i] = false;
                            }
                        }
                    }
                }
                else
                {
                    // Single records have one channel, so the flag lives at IsCopy[0] for every
                    // hammer.
                    for (int j = 0; j < datas.Count; j++)
                    {
                        if (CurIndex - 1 == j)
                            datas[j].IsCopy[0] = true;
                        else
                            datas[j].IsCopy[0] = false;
                    }
                }
            }
        }

        /// <summary>
        /// 波形粘贴
        /// </summary>
        public bool WavePaste(int chn = 0)
        {
            bool isPaste = false;
            if (CurIndex <= datas.Count)
            {
                if (App.GIETDataManage.EInfoType == InfoType.Crack || App.GIETDataManage.EInfoType == InfoType.Double)
                {
                    int IndexCopy = 0, IndexChn = 0;
                    bool hasChoose = false;
                    // Searches every hammer and channel for the set copy flag. The break leaves
                    // only the channel loop, so if several flags were set the last flagged hammer
                    // would win. WaveCopy leaves just one.
                    for (int i = 0; i < datas.Count; i++)
                    {
                        for (int j = 0; j < datas[i].IsCopy.Count; j++)
                        {
                            if (datas[i].IsCopy[j])
                            {
                                IndexCopy = i;
                                IndexChn = j;
                                hasChoose = true;
                                break;
                            }
                        }
                    }
                    // Pasting needs a copied wave and a target channel number different from the
                    // source channel number. This applies even when the target is another hammer,
                    // so the same channel number on a different hammer is refused.
                    if (hasChoose && chn != IndexChn)
                    {
                        for (int i = 0; i < SampleLen; i++)
                        {
                            // The copied samples and their horizontal and vertical offsets are
                            // carried over. Filters, time span and analysis values of the target
                            // stay as they were.
                            datas[CurIndex - 1].DataRet[chn][i] = datas[IndexCopy].DataRet[IndexChn][i];
                        }
                        // The copy flag is not cleared, so the same source can be pasted again
                        // until WaveCopy or RecoverCurWave changes the flags.
                        datas[CurIndex - 1].MoveH[chn] = datas[IndexCopy].MoveH[IndexChn];
                        datas[CurIndex - 1].MoveV[chn] = datas[IndexCopy].MoveV[IndexChn];
                        isPaste = true;
                    }
                }
                else
                {
                    bool hasChoose = false;
                    int IndexCopy = 0;
                    for (int j = 0; j < datas.Count; j++)
                    {
                        // Any hammer flagged at IsCopy[0] is a source, including the selected one
                        // itself. Pasting onto the copied hammer is therefore allowed here, unlike
                        // the two-channel branch.
                        if (datas[j].IsCopy[0])
                        {
                            hasChoose = true;
                            IndexCopy = j;
                        }
                    }
                    if (hasChoose)
                    {
                        for (int i = 0; i < SampleLen; i++)
                        {
                            datas[CurIndex - 1].DataRet[0][i] = datas[IndexCopy].DataRet[0][i];
                        }
                        datas[CurIndex - 1].MoveH[0] = datas[IndexCopy].MoveH[0];
                        datas[CurIndex - 1].MoveV[0] = datas[IndexCopy].MoveV[0];
                        isPaste = true;
                        // The pasted wave changes the single-channel spectrum, so it is recomputed
                        // for the target hammer.
                        if (App.GIETDataManage.EInfoType == InfoType.Single)
                        {
                            CalSpectrumData(CurIndex - 1);
                        }
                    }
                }

            }
            // Returns true only when samples were actually written. It returns false when nothing
            // was copied, the channel rule refused the paste, or CurIndex is past the last hammer.
            return isPaste;
        }

        /// <summary>
        /// 恢复当前波形
        /// </summary>
        public void RecoverCurWave()
        {
            if (CurIndex <= datas.Count)
            {
                // Each channel goes back to its loaded samples with zero offsets and a cleared
                // copy flag. Filter settings and analysis values are left alone, and
                // RecoverAllWave resets those.
                for (int j = 0; j < datas[CurIndex - 1].DataRet.Count; j++)
                {
                    for (int i = 0; i < SampleLen; i++)
                    {
                        datas[CurIndex - 1].DataRet[j][i] = datas[CurIndex - 1].WaveData[j][i];
                    }
                    datas[CurIndex - 1].MoveH[j] = 0;
                    datas[CurIndex - 1].MoveV[j] = 0;
                    datas[CurIndex - 1].IsCopy[j] = false;
                    //时域跨度及频谱跨度恢复成默认值
                    datas[CurIndex - 1].TimeExpend = Interval * SampleLen;
                    datas[CurIndex - 1].CSingleData.SpectrumExpend = 80000;
                }
            }
        }

        public void RecoverAllWave(CAppFile cAppFile)
        {

            // RecoverCurWave and CalculateSpeed act on CurIndex, so the loops move it hammer by
            // hammer. The saved value is put back at the end, replacing any selection set inside
            // the loops.
            int lastIndex = CurIndex;

            // Each mode reapplies either the stored analysis settings or the sample defaults,
            // matching the first stage of SetValue. Saved PC results are not read here.
            if (App.GIETDataManage.EInfoType == InfoType.Crack)
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    CurIndex = i + 1;
                    // Restoring the samples first means GetAMax below measures the loaded waves
                    // rather than edited ones.
                    RecoverCurWave();
                    //是否分析过
                    if (cAppFile.crackAnaly.BIsAnalyse)
                    {
                        datas[i].CCrackData.I32CrackDepth = cAppFile.crackAnaly.I32CrackDepth;
                        datas[i].CCrackData.L1 = cAppFile.crackAnaly.I32L1;
                        datas[i].CCrackData.L2 = cAppFile.crackAnaly.I32L2;
                        datas[i].CCrackData.L3 = cAppFile.crackAnaly.I32L3;
                        datas[i].CCrackData.Index1 = cAppFile.crackAnaly.I32IndexOne;
                        datas[i].CCrackData.Index2 = cAppFile.crackAnaly.I32IndexTwo;
                        datas[i].CCrackData.A1 = cAppFile.crackAnaly.FA1Extend;
                        datas[i].CCrackData.A2 = cAppFile.crackAnaly.FA2Extend;
                        datas[i].HighPass[0] = cAppFile.crackAnaly.I32HighPass;
                        datas[i].HighPass[1] = cAppFile.crackAnaly.I32HighPass;
                        datas[i].LowPass[0] = cAppFile.crackAnaly.I32LowPass;
                        datas[i].LowPass[1] = cAppFile.crackAnaly.I32LowPass;
                        datas[i].TimeExpend = cAppFile.crackAnaly.FTimeExpendP;
                        datas[i].Speed = cAppFile.crackAnaly.I32SurSpeed;
                    }
                    else
                    {
                        datas[i].CCrackData.I32CrackDepth = 0;
                        datas[i].CCrackData.L1 = cAppFile.samplePara.Sensor1Dis;
                        datas[i].CCrackData.L2 = cAppFile.samplePara.Sensor2Dis;
                        datas[i].CCrackData.L3 = cAppFile.samplePara.HammerDis;
                        datas[i].CCrackData.Index1 = 0;
                        datas[i].CCrackData.Index2 = 0;
                        datas[i].CCrackData.A1 = datas[i].GetAMax(0);
                        datas[i].CCrackData.A2 = datas[i].GetAMax(1);
                        datas[i].HighPass[0] = cAppFile.samplePara.HighPass;
                        datas[i].HighPass[1] = cAppFile.samplePara.HighPass;
                        datas[i].LowPass[0] = cAppFile.samplePara.LowPass;
                        datas[i].LowPass[1] = cAppFile.samplePara.LowPass;
                        datas[i].TimeExpend = Interval * SampleLen;
                        datas[i].Speed = cAppFile.samplePara.Speed;
                    }
                }
            }
            else if (App.GIETDataManage.EInfoType == InfoType.Single)
            {
                // Single records are rebuilt the same way and their spectra recomputed. Without
                // stored analysis, the peak index and speed are also derived.
                for (int i = 0; i < datas.Count; i++)
                {
                    CurIndex = i + 1;
                    RecoverCurWave();
                    //是否分析过

                    bool notAnalysed = false;
                    // If stored analysis exists, CurIndex becomes the stored hammer number before
                    // CalSpectrumData, which takes i explicitly and so still works on this hammer.
                    if (cAppFile.singleChannelAnaly.BIsAnalyse)
                    {
                        if (i + 1 == cAppFile.singleChannelAnaly.I32HammerNo)
                            CurIndex = i + 1;
                        datas[i].CSingleData.SpectrumLen = SampleLen;
                        datas[i].CSingleData.SpectrumExpend = 80000;
                        datas[i].CSingleData.IndexSpectrum = cAppFile.singleChannelAnaly.I32SpectrumIndex;
                        datas[i].CSingleData.Thickness = cAppFile.singleChannelAnaly.I32Thickness;
                        datas[i].HighPass[0] = cAppFile.singleChannelAnaly.I32HighPass;
                        datas[i].LowPass[0] = cAppFile.singleChannelAnaly.I32LowPass;
                        datas[i].MoveH[0] = 0;
                        datas[i].MoveV[0] = 0;
                        datas[i].TimeExpend = Interval * SampleLen;
                        datas[i].Speed = cAppFile.singleChannelAnaly.I32SurSpeed;
                        CurIndex = cAppFile.singleChannelAnaly.I32HammerNo;

                    }
                    else
                    {
                        datas[i].CSingleData.SpectrumLen = SampleLen;
                        datas[i].CSingleData.SpectrumExpend = 80000;
                        datas[i].CSingleData.IndexSpectrum = 0;
                        datas[i].CSingleData.Thickness = cAppFile.samplePara.Thickness;
                        datas[i].HighPass[0] = cAppFile.samplePara.HighPass;
                        datas[i].LowPass[0] = cAppFile.samplePara.LowPass;
                        datas[i].MoveH[0] = 0;
                        datas[i].MoveV[0] = 0;
                        datas[i].TimeExpend = Interval * SampleLen;
                        datas[i].Speed = cAppFile.samplePara.Speed;
                        notAnalysed = true;
                    }

                    // The spectrum is recomputed for every hammer, because RecoverCurWave restored
                    // DataRet and zeroed the offsets the old spectrum was built with.
                    CalSpectrumData(i);
                    if (notAnalysed)
                    {
                        int maxIndex = 0;
                        // This scan starts at bin 1 with bin 0 as the first candidate and covers
                        // the first half of the spectrum. CurIndex is i + 1 on this path, so
                        // CalculateSpeed updates this hammer.
                        for (int j = 1; j < datas[i].CSingleData.SpectrumData.Length / 2; j++)
                        {
                            if (datas[i].CSingleData.SpectrumData[maxIndex] < datas[i].CSingleData.SpectrumData[j])
                                maxIndex = j;
                        }
                        datas[i].CSingleData.IndexSpectrum = maxIndex;
                        CalculateSpeed();

                    }
                }
            }
            else if (App.GIETDataManage.EInfoType == InfoType.Double)
            {
                // Double records restore both channels' filters and offsets along with the
                // distance, indices and amplitudes. Speed comes from stored analysis or samplePara
                // rather than from CalculateSpeed.
                for (int i = 0; i < datas.Count; i++)
                {
                    CurIndex = i + 1;
                    RecoverCurWave();
                    //是否分析过
                    if (cAppFile.doubleChannelAnaly.BIsAnalyse)
                    {
                        datas[i].CDoubleData.I32DeltaL = cAppFile.doubleChannelAnaly.I32DeltaDistance;
                        datas[i].CDoubleData.Index1 = cAppFile.doubleChannelAnaly.I32IndexOne;
                        datas[i].CDoubleData.Index2 = cAppFile.doubleChannelAnaly.I32IndexTwo;
                        datas[i].CDoubleData.A1 = cAppFile.doubleChannelAnaly.FA1Extend;
                        datas[i].CDoubleData.A2 = cAppFile.doubleChannelAnaly.FA2Extend;
                        datas[i].HighPass[0] = cAppFile.doubleChannelAnaly.I32HighPass;
                        datas[i].HighPass[1] = cAppFile.doubleChannelAnaly.I32HighPass;
                        datas[i].LowPass[0] = cAppFile.doubleChannelAnaly.I32LowPass;
                        datas[i].LowPass[1] = cAppFile.doubleChannelAnaly.I32LowPass;
                        datas[i].MoveH[0] = 0;
                        datas[i].MoveH[1] = 0;
                        datas[i].MoveV[0] = 0;
                        datas[i].MoveV[1] = 0;
                        datas[i].TimeExpend = cAppFile.doubleChannelAnaly.FTimeExpendP;
                        datas[i].Speed = cAppFile.doubleChannelAnaly.I32SurSpeed;
                        CurIndex = cAppFile.doubleChannelAnaly.I32HammerNo;
                    }
                    else
                    {
                        datas[i].CDoubleData.I32DeltaL = cAppFile.samplePara.DeltaDistance;
                        datas[i].CDoubleData.Index1 = 0;
                        datas[i].CDoubleData.Index2 = 0;
                        datas[i].CDoubleData.A1 = datas[i].GetAMax(0);
                        datas[i].CDoubleData.A2 = datas[i].GetAMax(1);
                        datas[i].HighPass[0] = cAppFile.samplePara.HighPass;
                        datas[i].HighPass[1] = cAppFile.samplePara.HighPass;
                        datas[i].LowPass[0] = cAppFile.samplePara.LowPass;
                        datas[i].LowPass[1] = cAppFile.samplePara.LowPass;
                        datas[i].MoveH[0] = 0;
                        datas[i].MoveH[1] = 0;
                        datas[i].MoveV[0] = 0;
                        datas[i].MoveV[1] = 0;
                        datas[i].TimeExpend = Interval * SampleLen;
                        datas[i].Speed = cAppFile.samplePara.Speed;
                    }
                }
            }
            // The caller's selection is restored whatever the loops assigned to CurIndex.
            CurIndex = lastIndex;
        }
        /// <summary>
        /// 数字滤波
        /// </summary>
        public void DigitalFilter(int chn = 0)
        {
            // The selected hammer's channel is copied to a scratch array. FilterAmend can then
            // pad, filter and realign it before the result replaces DataRet.
            float[] tempSourceData = new float[SampleLen];
            for (int i = 0; i < SampleLen; i++)
            {
                tempSourceData[i] = datas[CurIndex - 1].DataRet[chn][i];
            }
            // Low-pass filtering runs before high-pass filtering. Either stage is skipped inside
            // FilterAmend when its setting is out of range.
            FilterAmend(true, ref tempSourceData, chn);//先低通滤波
            FilterAmend(false, ref tempSourceData, chn);//再高通滤波
            for (int i = 0; i < SampleLen; i++)
            {
                datas[CurIndex - 1].DataRet[chn][i] = tempSourceData[i];
            }
            // Filtering changes the samples, so the single-channel spectrum is recomputed.
            if (App.GIETDataManage.EInfoType == InfoType.Single)
            {
                CalSpectrumData(CurIndex - 1);
            }
        }

        /// <summary>
        /// Applies one filter stage to the data in place and shifts the result so its main peak
        /// stays where the unfiltered peak was. The filter's cutoff comes from the selected
        /// hammer's LowPass or HighPass entry for chn.
        /// </summary>
        private void FilterAmend(bool bLowFilter, ref float[] tempSourceData, int chn)
        {
            int startPoint = 0;
            int dataLen = SampleLen;

            // The peak search window is about a quarter of the record. For example, 1024 samples
            // give 255 * 1024 / 1024 = 255, so indices 0 to 254 are searched.
            int offSet = (255 * dataLen) / 1024;
            int nCutOffFrequency = datas[CurIndex - 1].LowPass[chn];
            int nHighPass = datas[CurIndex - 1].HighPass[chn];
            // The low-pass stage is skipped when its cutoff is 0 or less, or 100000 or more.
            if (bLowFilter && ((nCutOffFrequency <= 0) || (nCutOffFrequency >= 100000)))
                return;
            // The high-pass stage is skipped when its setting is 0 or less, or 50000 or more.
            if (!bLowFilter && ((nHighPass <= 0) || (nHighPass >= 50000)))
                return;

            float[] Source1Data = new float[dataLen * 2];
            float[] ReceiveData = new float[dataLen * 2];

            int MaxPoint1 = 0;
            int MaxPoint2 = 0;
            // MaxPoint1 becomes the index of the largest absolute value in the window, and stays 0
            // when sample 0 is already the largest.
            float max = Math.Abs(tempSourceData[0]);

            for (int i = startPoint; i < startPoint + offSet; i++)
            {
                if (Math.Abs(tempSourceData[i]) > max)
                {
                    max = Math.Abs(tempSourceData[i]);
                    MaxPoint1 = i;
                }
            }
            if (bLowFilter && (nCutOffFrequency < 1))
                nCutOffFrequency = 1;
            // The filter input is twice the record length. With 1024 samples, indices 0 to 511
            // repeat the first sample, 512 to 1535 hold the record, and 1536 to 2047 are zero. The
            // lead-in starts the filter at the signal's own level rather than at zero.
            for (int i = 0; i < dataLen / 2; i++)
                Source1Data[i] = tempSourceData[0];
            for (int i = dataLen / 2; i < dataLen * 3 / 2; i++)
                Source1Data[i] = tempSourceData[i - dataLen / 2];
            for (int i = dataLen * 3 / 2; i < dataLen * 2; i++)
                Source1Data[i] = 0.0f;
            for (int i = 0; i < dataLen * 2; i++)
                ReceiveData[i] = 0.0f;
            if (bLowFilter)
            {
                myAlgorithm.LowpassFilter(Source1Data, ReceiveData, dataLen * 2, Interval, nCutOffFrequency);
            }
            else
            {
                myAlgorithm.HighpassFilter(Source1Data, ReceiveData, dataLen * 2, Interval, nHighPass);
            }
            // Only the middle part, which lines up with the original samples, is copied back. The
            // padding on both sides is discarded.
            for (int i = dataLen / 2; i < dataLen * 3 / 2; i++)
            {
                tempSourceData[i - dataLen / 2] = ReceiveData[i];
            }
            // The filtered peak is searched within 200 samples of the original peak, clamped to
            // the record. For example, MaxPoint1 = 100 gives the range 0 to 299.
            int bothPointMin = (MaxPoint1 - 200);
            int bothPointMax = (MaxPoint1 + 200);
            if (bothPointMin < 0)
                bothPointMin = 0;
            if (bothPointMax >= SampleLen)
                bothPointMax = SampleLen - 1;
            // The search follows the sign of the filtered sample at the original peak position. It
            // looks for the highest value when that sample is non-negative and the lowest
            // otherwise, starting from sample 0 with MaxPoint2 = 0.
            if (tempSourceData[MaxPoint1] >= 0)
            {
                max = tempSourceData[0];
                for (int i = bothPointMin; i < bothPointMax; i++)
                {
                    if (tempSourceData[i] > max)
                    {
                        max = tempSourceData[i];
                        MaxPoint2 = i;
                    }
                }
            }
            else
            {
                max = tempSourceData[0];
                for (int i = bothPointMin; i < bothPointMax; i++)
                {
                    if (tempSourceData[i] < max)
                    {
                        max = tempSourceData[i];
                        MaxPoint2 = i;
                    }
                }
            }
            // Moves the filtered wave so the peak found at MaxPoint2 returns to MaxPoint1.
            FilterRevise(ref tempSourceData, dataLen, MaxPoint1, MaxPoint2);
        }


        /// <summary>
        /// Shifts the samples in place by the distance between the two peaks, padding the vacated
        /// end with the nearest edge sample.
        /// </summary>
        private void FilterRevise(ref float[] data, int dataLen, int MaxPoint1, int MaxPoint2)
        {
            // Shifts of more than 200 samples are not applied, and the filtered data is left as it
            // is.
            if (Math.Abs(MaxPoint1 - MaxPoint2) > 200)
                return;
            int move = MaxPoint2 - MaxPoint1;
            if (move > 0)
            {
                // A positive move shifts left. For example, MaxPoint1 = 100 and MaxPoint2 = 110
                // give move = 10, so data[i] takes data[i + 10].
                for (int i = 0; i < dataLen - move; i++)
                {
                    data[i] = data[i + move];
                }
                // The last move samples take the last sample's value, which the left shift has not
                // overwritten.
                for (int i = dataLen - move; i < dataLen; i++)
                {
                    data[i] = data[dataLen - 1];
                }
            }
            else if (move < 0)
            {
                move = 0 - move;
                // A negative move shifts right. Copying from the end downwards reads each source
                // before it is overwritten. For example, move = -10 makes data[i] = data[i - 10]
                // for i from the end down to 11.
                for (int i = dataLen - 1; i > move; i--)
                {
                    data[i] = data[i - move];
                }
                // Indices 0 to move inclusive take the first sample's value, which the right shift
                // has not overwritten.
                for (int i = move; i >= 0; i--)
                {
                    data[i] = data[0];
                }
            }
        }

        /// <summary>
        /// 计算单通道的频谱图数据
        /// </summary>
        public void CalSpectrumData(int index)
        {

            //先考虑将波形数据从时域域转换频域： 
            float[] tPower = new float[SampleLen];
            float[] tIm = new float[SampleLen];
            // The vertical offset is MoveV read as a percentage of the channel's absolute peak.
            // For example, FMaxValue 2.0 with MoveV 10 raises every sample by 0.2.
            float offsetV = (float)(datas[index].FMaxValue[0] * datas[index].MoveV[0] / 100.0); //计算偏移量 波形沿中轴 上下 平移 


            // Only channel 0 is used, so the spectrum belongs to single-channel records. The
            // imaginary part starts at zero because the input is real.
            for (int i = 0; i < datas[index].DataRet[0].Length; i++)
            {
                tIm[i] = 0;
                tPower[i] = datas[index].DataRet[0][i] + offsetV; //抬升一定的偏移量    波形沿中轴 上下 平移  
            }
            // A right shift by MoveH copies from lower indices, running from the end so sources
            // are read before being overwritten. Indices up to MoveH take the first sample.
            if (datas[index].MoveH[0] > 0) //波形向右平移
            {
                for (int i = SampleLen - 1; i >= 0; i--)
                {
                    if (i > datas[index].MoveH[0])
                        tPower[i] = tPower[i - datas[index].MoveH[0]];
                    else
                        tPower[i] = tPower[0];
                }
            }
            else if (datas[index].MoveH[0] < 0) //波形向左平移
            {
                // A left shift copies from higher indices, running from the start. The last
                // samples take the final value. For example, MoveH = -3 fills the last 3 positions
                // with the last sample.
                int tem = 0 - datas[index].MoveH[0];
                for (int i = 0; i < SampleLen; i++)
                {
                    if (SampleLen - i > tem)
                        tPower[i] = tPower[i + tem];
                    else
                        tPower[i] = tPower[SampleLen - 1];
                }
            }

            // FFTS works in place on the real and imaginary arrays, after which tPower and tIm
            // hold the transform.
            myAlgorithm.FFTS(ref tPower, ref tIm, SampleLen);


            for (int i = 0; i < SampleLen; i++)
            {
                // Each bin becomes its magnitude, the square root of real² + imaginary², divided
                // by 314.
                tPower[i] = (float)Math.Sqrt(tPower[i] * tPower[i] + tIm[i] * tIm[i]) / 314;//归一化
            }

            // The spectrum array is created on first use and overwritten in place afterwards.
            if (datas[index].CSingleData.SpectrumData == null)
                datas[index].CSingleData.SpectrumData = new float[SampleLen];
            for (int i = 0; i < SampleLen; i++)
            {
                datas[index].CSingleData.SpectrumData[i] = tPower[i];
            }
        }

        private int GetMaxSpectrumPoint()
        {
            return -1;
        }

        /// <summary>
        /// 计算裂缝深度
        /// </summary>
        public void CalCrackDepth()
        {
            // The selected record's indices, speed and distances produce a depth, which is stored
            // as a rounded integer in I32CrackDepth.
            if (datas.Count > 0 && CurIndex <= datas.Count)
            {
                // The two marked sample indices become times by multiplying with Interval, and
                // their difference drives the calculation.
                float Tmin = datas[CurIndex - 1].CCrackData.Index1 * Interval;//最上面波的时间
                float Tmax = datas[CurIndex - 1].CCrackData.Index2 * Interval;//最下面波的时间
                float Timedifference = Tmax - Tmin;
                // middle is ((Speed * Δt * 0.000001) + L1 * 0.001)² / 4. For example, Speed 4000,
                // indices 100 and 150 with Interval 2 (Δt = 100) and L1 = 200 give (0.4 + 0.2)² /
                // 4 = 0.09.
                float middle = (float)(Math.Pow((datas[CurIndex - 1].Speed * Timedifference * 0.000001) + (datas[CurIndex - 1].CCrackData.L1 * 1) * 0.001, 2));
                middle /= 4;

                // middle2 is (L3 * 0.001)². For example, L3 = 150 gives 0.0225.
                float middle2 = (float)(Math.Pow((datas[CurIndex - 1].CCrackData.L3 * 1) * 0.001, 2));

                // When middle is below middle2 the square root would be of a negative number, so
                // the depth is set to 0 instead.
                if (middle < middle2)
                {
                    datas[CurIndex - 1].CCrackData.I32CrackDepth = 0;
                }
                else
                {
                    // The depth is √(middle − middle2) × 1000, rounded. Continuing the example,
                    // √(0.09 − 0.0225) ≈ 0.2598, which gives 260.
                    datas[CurIndex - 1].CCrackData.I32CrackDepth = (int)Math.Round(Math.Sqrt(middle - middle2) * 1000);
                }
            }
        }

        /// <summary>
        /// 设置截面直径
        /// </summary>
        /// <param name="value"></param>
        public void SetSection(float value)
        {
            // Only double-channel speed uses Section, so only that mode recomputes the selected
            // hammer's speed when the section changes.
            if (App.GIETDataManage.EInfoType == InfoType.Double)
            {
                Section = value;
                CalculateSpeed();
            }
            else
            {
                Section = value;
            }
        }

        /// <summary>
        /// 计算双通道或单通道的波速
        /// </summary>
        public int CalculateSpeed()
        {
            // The mode is read from App.GIETDataManage.EInfoType. Only the selected record's Speed
            // changes, and crack mode leaves all speeds untouched.
            if (App.GIETDataManage.EInfoType == InfoType.Double)
            {
                int curIndex = CurIndex;
                // The time between the two marked indices is |Index1 − Index2| × Interval. For
                // example, indices 100 and 150 with Interval 2 give 100.
                float fTimeExpend = Math.Abs(datas[curIndex - 1].CDoubleData.Index1 - datas[curIndex - 1].CDoubleData.Index2) * Interval;
                // Speed is I32DeltaL / time × 1000 × Section. For example, I32DeltaL 500, time 100
                // and Section 1 give 500 / 100 × 1000 = 5000.
                int speed = (int)(datas[curIndex - 1].CDoubleData.I32DeltaL / fTimeExpend * 1000 * Section); //换算单位
                // When the two indices are equal the time is zero, and the quotient is replaced by
                // a speed of 0.
                if (datas[curIndex - 1].CDoubleData.Index1 == datas[curIndex - 1].CDoubleData.Index2)
                    speed = 0;
                datas[curIndex - 1].Speed = speed;
            }
            else if (App.GIETDataManage.EInfoType == InfoType.Single)
            {
                int curIndex = CurIndex;
                // Single-channel speed comes from the record's Thickness and the spectrum peak
                // index chosen by the peak search or loaded from stored analysis.
                int thickness = datas[curIndex - 1].CSingleData.Thickness;
                int index = datas[curIndex - 1].CSingleData.IndexSpectrum;
                // Bin index becomes frequency by index × 1000000 / (Interval × SampleLen). Speed
                // is then Thickness × 2 × frequency / 1000. For example, index 10, Interval 2,
                // 1024 samples and Thickness 400 give about 4882.8, so speed is 3906.
                float frequency = (float)(1000000.0 * index / (Interval * SampleLen));
                datas[curIndex - 1].Speed = (int)((thickness * 2 * frequency) / 1000);
            }
            // The return value is always 0. The computed speed is available only through the
            // record's Speed.
            return 0;
        }
        public void GetFirstMaxIndex()
        {

        }
    }
}
