/*
 * Holds one saved single-face test record and moves it between the live measurement state and a
 * fixed-layout byte buffer, using the same GetValue, GetLength, Write and Read scheme as the crack
 * record. Each test entry contributes one waveform, one low-pass value, one high-pass value and
 * one spectrum result. The three trailing values (section, Poisson ratio and concrete rank) come
 * after the project block, so Read, Write and GetLength must keep them last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace OBDATEC
{
    /// <summary>
    /// 单面记录对象
    /// </summary>
    public class SingleAnalyseSaveResult
    {

        /// <summary>
        /// 添加记录时，根据裂缝计算的结果，随机抽取的波形的ID
        /// </summary>
        public int I32SelectWave{ get; set; }
        /// <summary>
        /// Taken from CDataOperate.Section and stored as the first of the 12 trailing bytes.
        /// </summary>
        public float FSection { get; set; }
        /// <summary>
        /// 泊松比
        /// </summary>
        public float FPoissonRatio { get; set; }
        /// <summary>
        /// 混凝土等级
        /// </summary>
        public int I32ConcreteRank { get; set; }
        /// <summary>
        /// 构件编号
        /// </summary>
        public string StructID { get; set; }=string.Empty;
        /// <summary>
        /// 测区编号
        /// </summary>
        public string StrTestID { get; set; }=string.Empty;
        /// <summary>
        /// 测试点编号
        /// </summary>
        public string StrSpeedID { get; set; }=string.Empty;
        /// <summary>
        /// 说明
        /// </summary>
        public string StrMemo { get; set; }=string.Empty;
        /// <summary>
        /// 波形个数
        /// </summary>
        public int I32WaveNumber { get; set; }=3;
        /// <summary>
        /// 采样数量
        /// </summary>
        public int I32SampleLen { get; set; }=2048;
        /// <summary>
        /// 波形计算结果集合
        /// </summary>
        public List<SingleData> LSingleDatas=new List<SingleData>();
        /// <summary>
        /// 波形数据集合
        /// </summary>
        public List<float[]> LFWaveData=new List<float[]>();

        /// <summary>
        /// 工程信息
        /// </summary>
        public ProjectMessage CProjectMessage { get; set; }=new ProjectMessage();
        /// <summary>
        /// 高通设置
        /// </summary>
        public List<int> I32LHighPass { get; set; }=new List<int>();
        /// <summary>
        /// 低通设置
        /// </summary>
        public List<int> I32LLowPass { get; set; }=new List<int>();
        /// <summary>
        /// 首波时间
        /// </summary>
        public List<float> FLTimeExpend { get; set; }=new List<float>();
        /// <summary>
        /// 表观波速
        /// </summary>
        public List<int> I32LSurSpeed { get; set; }=new List<int>();
        /// <summary>
        /// 获取结构体集合对象的长度
        /// </summary>
        /// <returns></returns>
        public int GetLength()
        {
            // Adds up the bytes Write emits. Each result costs I32SampleLen floats plus four ints,
            // and the final 12 covers section, Poisson ratio and rank. Example with 3 entries of
            // 2048 samples: 400+12+3*8208+4+3*8192+4+400+8+40+16+16+16+16+12 = 50164 bytes.
            return 100 + 100 + 100 + 100 +         //结构物编号,测区编号,测试点编号,说明
            (3 * 4) +                                       //波形个数,选中波形,采样数量
            (LSingleDatas.Count * (I32SampleLen * 4 + 16)) + //波形计算结果集合，波形数量，[频谱数据，频谱长度，频谱扩展个数，主频下标，厚度值]
             (4) +                                         //波形数量
            LFWaveData.Count *I32SampleLen* 4+
            4 + 100 + 100 + 100 + 100 +
            4 * 2 +
                            20 + 20 + 
            I32LHighPass.Count*4+4+
            I32LLowPass.Count * 4 + 4+
            FLTimeExpend.Count * 4 + 4+
            I32LSurSpeed.Count * 4 + 4+
                        12;
        }

        /// <summary>
        /// Empties only the lists so that GetValue and Read rebuild them instead of appending;
        /// scalars and the project message are overwritten by those callers.
        /// </summary>
        private void Clear()
        {
            LSingleDatas.Clear();
            LFWaveData.Clear();
            I32LHighPass.Clear();
            I32LLowPass.Clear();
            FLTimeExpend.Clear();
            I32LSurSpeed.Clear();
        }
        /// <summary>
        /// Rebuilds the record from the single-face test message and the acquired data. Only
        /// channel 0 and the first LowPass and HighPass values of each entry are taken, so
        /// LFWaveData and every list end up with one item per entry.
        /// </summary>
        public void GetValue(IETDataManage iETDataManage)
        {
            Clear();
            StructID = iETDataManage.CSingleTestMessage.StrStructID;
            StrTestID = iETDataManage.CSingleTestMessage.StrTestAreaID;
            StrSpeedID = iETDataManage.CSingleTestMessage.StrTestDotID;
            StrMemo = iETDataManage.CSingleTestMessage.StrMeMo;
            I32SampleLen = iETDataManage.CDataOperate.SampleLen;
            I32WaveNumber = iETDataManage.CDataOperate.datas.Count;
            I32SelectWave = iETDataManage.CDataOperate.CurIndex;
            for ( int i = 0;i < I32WaveNumber;i++)
            {
                // The channel-0 samples are copied into a new array of SampleLen floats; the
                // source must hold at least that many.
                float[] data = new float[I32SampleLen];
                for(int j = 0;j < I32SampleLen;j++)
                {
                    data[j] = iETDataManage.CDataOperate.datas[i].DataRet[0][j];
                }
                this.LFWaveData.Add(data);
                SingleData cData = new SingleData();
                // Each result is copied through CopyValue into a new SingleData, so the record
                // owns its results.
                cData.CopyValue(iETDataManage.CDataOperate.datas[i].CSingleData);
                LSingleDatas.Add(cData);
                I32LLowPass.Add(iETDataManage.CDataOperate.datas[i].LowPass[0]);
                I32LHighPass.Add(iETDataManage.CDataOperate.datas[i].HighPass[0]);
                FLTimeExpend.Add(iETDataManage.CDataOperate.datas[i].TimeExpend);
                I32LSurSpeed.Add(iETDataManage.CDataOperate.datas[i].Speed);
            }
            // The three analysis values are read after the project copy and sit at the end of the
            // serialized layout as well.
            CProjectMessage.CopyValue(iETDataManage.CProjectMessage);
			this.FSection = iETDataManage.CDataOperate.Section ;
			this.FPoissonRatio = iETDataManage.CDataOperate.FPoissonRatio;
			this.I32ConcreteRank = iETDataManage.CDataOperate.I32ConcreteRank;
        }
        /// <summary>
        /// Checks, before a list is read, that count items of itemSize bytes fit in what is left of
        /// the buffer. For example, 500 bytes left and 4-byte items allow at most 125 items. A zero
        /// count passes, a negative count throws, and a negative itemSize throws for any nonzero
        /// count.
        /// </summary>
        private static void CheckCount(byte[] buffer, int offset, int count, long itemSize)
        {
            long remain = (long)buffer.Length - offset;
            if (count < 0 || (count > 0 && (itemSize < 0 || count > remain / Math.Max(itemSize, 1))))
                throw new ArgumentOutOfRangeException("buffer");
        }

        /// <summary>
        /// Parses a buffer laid out by Write, starting at offset, after clearing the lists. The
        /// spectrum arrays and wave arrays are sized from the stored I32SampleLen, and the
        /// fixed-size tail fields are read without a size check.
        /// </summary>
        public void Read(byte[] buffer, int offset)
        {
            Clear();
            char ch = ' ';
            // Each text field is a 100-byte GB2312 block; trailing spaces are trimmed first and
            // then trailing NULs.
            StructID = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            StrTestID = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            StrSpeedID = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            StrMemo = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            I32WaveNumber = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32SelectWave = BitConverter.ToInt32(buffer, offset); offset += 4;
            I32SampleLen = BitConverter.ToInt32(buffer, offset); offset += 4;
            int data = 0;
            //波形计算结果
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            // One result is I32SampleLen spectrum floats plus four ints. A negative sample length
            // is passed as -1, so any nonzero count throws instead of the multiply producing a
            // misleading size; for 2048 samples each item is 8208 bytes.
            CheckCount(buffer, offset, data, I32SampleLen < 0 ? -1 : (long)I32SampleLen * 4 + 16);
            for (int i = 0; i < data; i++)
            {
                SingleData cData = new SingleData();
                // The spectrum array is allocated at I32SampleLen, whatever SpectrumLen says;
                // SpectrumLen is only read back as a value.
                cData.SpectrumData = new float[I32SampleLen];
                for (int j = 0; j < I32SampleLen; j++)
                {
                    cData.SpectrumData[j] = BitConverter.ToSingle(buffer, offset); offset += 4;
                }
                cData.SpectrumLen = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.SpectrumExpend = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.IndexSpectrum = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.Thickness = BitConverter.ToInt32(buffer, offset); offset += 4;
                LSingleDatas.Add(cData);
            }
            //波形数据
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            // Wave arrays hold I32SampleLen floats each, so the count must fit the bytes that
            // remain.
            CheckCount(buffer, offset, data, (long)I32SampleLen * 4);
            for (int i = 0; i < data; i++)
            {
                float[] wave=new float[I32SampleLen];
                for(int j=0;j<I32SampleLen;j++)
				{
					wave[j] = BitConverter.ToSingle(buffer, offset); offset+=4;
				}
                LFWaveData.Add(wave);
            }
            //低通
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            // Each of the four setting lists is a 4-byte count followed by 4-byte values, in the
            // order low-pass, high-pass, time, speed.
            CheckCount(buffer, offset, data, 4);
            for (int i = 0; i < data; i++)
            {
                int wave = BitConverter.ToInt32(buffer, offset); offset += 4;
                I32LLowPass.Add(wave);
            }
            //高通
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            CheckCount(buffer, offset, data, 4);
            for (int i = 0; i < data; i++)
            {
                int wave = BitConverter.ToInt32(buffer, offset); offset += 4;
                I32LHighPass.Add(wave);
            }
            //首波时间
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            CheckCount(buffer, offset, data, 4);
            for (int i = 0; i < data; i++)
            {
                float wave = BitConverter.ToSingle(buffer, offset); offset += 4;
                FLTimeExpend.Add(wave);
            }
            //表观波速
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            CheckCount(buffer, offset, data, 4);
            for (int i = 0; i < data; i++)
            {
                int wave = BitConverter.ToInt32(buffer, offset); offset += 4;
                I32LSurSpeed.Add(wave);
            }
            // The project block is 448 bytes: four 100-byte strings, two ints and two 20-byte
            // strings.
            CProjectMessage.StrProName = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            CProjectMessage.ItemName = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            CProjectMessage.Builder = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            CProjectMessage.CheckCompany = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            CProjectMessage.CheckBase = BitConverter.ToInt32(buffer, offset); offset += 4;
            CProjectMessage.InstrumentType = BitConverter.ToInt32(buffer, offset); offset += 4;
            CProjectMessage.BuildDay = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 20).TrimEnd(ch).TrimEnd('\0'); offset += 20;
            CProjectMessage.CheckDay = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 20).TrimEnd(ch).TrimEnd('\0'); offset += 20;
			// The last 12 bytes hold section and Poisson ratio as floats and concrete rank as an
			// int, matching the end of Write.
			this.FSection=BitConverter.ToSingle(buffer, offset); offset+=4; 
			this.FPoissonRatio =BitConverter.ToSingle(buffer, offset); offset+=4; 
			this.I32ConcreteRank =BitConverter.ToInt32(buffer, offset); offset+=4; 
        }
        /// <summary>
        /// Writes the record in Read's order starting at offset. The buffer must already hold
        /// GetLength bytes from there, and every list is prefixed with its current Count.
        /// </summary>
        public void Write(ref byte[] buffer, int offset)
        {
            MyBitConvert.StringInBytes(StructID, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(StrTestID, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(StrSpeedID, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(StrMemo, buffer, offset, 100); offset += 100;
            // I32WaveNumber is written as a value; it is independent of the list counts that
            // follow.
            MyBitConvert.Int32InBytes(I32WaveNumber, buffer, offset); offset += 4;
            MyBitConvert.Int32InBytes(I32SelectWave, buffer, offset); offset += 4;
            MyBitConvert.Int32InBytes(I32SampleLen, buffer, offset); offset += 4;
            //波形计算结果
            MyBitConvert.Int32InBytes(LSingleDatas.Count, buffer, offset); offset += 4;
            // Each result writes exactly I32SampleLen spectrum floats and then its four ints. A
            // shorter SpectrumData throws, and a longer one is cut short.
            for (int i = 0;i < LSingleDatas.Count;i++)
            {
                for(int j = 0;j < I32SampleLen;j++)
                {
                    MyBitConvert.SingleInBytes(LSingleDatas[i].SpectrumData[j], buffer, offset);offset += 4;
                }
                MyBitConvert.Int32InBytes(LSingleDatas[i].SpectrumLen,buffer,offset);offset += 4;
                MyBitConvert.Int32InBytes(LSingleDatas[i].SpectrumExpend, buffer, offset); offset += 4;
                MyBitConvert.Int32InBytes(LSingleDatas[i].IndexSpectrum, buffer, offset); offset += 4;
                MyBitConvert.Int32InBytes(LSingleDatas[i].Thickness, buffer, offset); offset += 4;
            }
            //波形数据
            MyBitConvert.Int32InBytes(LFWaveData.Count, buffer, offset); offset += 4;
            // Every wave array is written as exactly I32SampleLen floats so that Read can rebuild
            // it at that length.
            for (int i = 0;i < LFWaveData.Count;i++)
            {
                for(int j = 0;j < I32SampleLen;j++)
                {
                    MyBitConvert.SingleInBytes(LFWaveData[i][j], buffer, offset);offset += 4;
                }
            }
            //低通数据
            MyBitConvert.Int32InBytes(I32LLowPass.Count, buffer, offset); offset += 4;
            for (int i = 0; i < I32LLowPass.Count; i++)
            {
                MyBitConvert.Int32InBytes(I32LLowPass[i], buffer, offset); offset += 4;
            }
            //高通数据
            MyBitConvert.Int32InBytes(I32LHighPass.Count, buffer, offset); offset += 4;
            for (int i = 0; i < I32LHighPass.Count; i++)
            {
                MyBitConvert.Int32InBytes(I32LHighPass[i], buffer, offset); offset += 4;
            }
            //首波时间
            MyBitConvert.Int32InBytes(FLTimeExpend.Count, buffer, offset); offset += 4;
            for (int i = 0; i < FLTimeExpend.Count; i++)
            {
                MyBitConvert.SingleInBytes(FLTimeExpend[i], buffer, offset); offset += 4;
            }
            //表观波速
            MyBitConvert.Int32InBytes(I32LSurSpeed.Count, buffer, offset); offset += 4;
            for (int i = 0; i < I32LSurSpeed.Count; i++)
            {
                MyBitConvert.Int32InBytes(I32LSurSpeed[i], buffer, offset); offset += 4;
            }

            // The project block comes before the three trailing values; moving either one changes
            // where Read finds the other.
            MyBitConvert.StringInBytes(CProjectMessage.StrProName, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.ItemName, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.Builder, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.CheckCompany, buffer, offset, 100); offset += 100;
            MyBitConvert.Int32InBytes(CProjectMessage.CheckBase, buffer, offset); offset += 4;
            MyBitConvert.Int32InBytes(CProjectMessage.InstrumentType, buffer, offset); offset += 4;
            MyBitConvert.StringInBytes(CProjectMessage.BuildDay, buffer, offset, 20); offset += 20;
            MyBitConvert.StringInBytes(CProjectMessage.CheckDay, buffer, offset, 20); offset += 20;
			// These 12 bytes are the final entry in GetLength; adding a field after them needs the
			// same change in Read and GetLength.
			MyBitConvert.SingleInBytes(this.FSection,buffer, offset);offset+=4;
			MyBitConvert.SingleInBytes(this.FPoissonRatio,buffer, offset);offset+=4;
			MyBitConvert.Int32InBytes(this.I32ConcreteRank,buffer, offset);offset+=4;
        }

    }
}
