/*
 * Holds one saved crack test record and moves it between the live measurement state and a
 * fixed-layout byte buffer. GetValue fills the record from an IETDataManage, GetLength gives the
 * byte size Write will need, Write lays the fields out in order, and Read parses them back in the
 * same order. The layout runs: four 100-byte text fields, three header ints, count-prefixed crack
 * results, count-prefixed waveforms, four count-prefixed setting lists, then the project message
 * block. Read, Write and GetLength must change together, because one field out of step shifts
 * every field after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace OBDATEC
{
    /// <summary>
    /// 裂缝测试保存记录
    /// </summary>
    public class CrackAnalyseSaveResult
    {
        /// <summary>
        /// 添加记录时，根据裂缝计算的结果，随机抽取的波形的ID
        /// </summary>
        public int I32SelectWave{ get; set; }
        /// <summary>
        /// 构件编号
        /// </summary>
        public string StructID { get; set; }=string.Empty;
        /// <summary>
        /// 测区ID
        /// </summary>
        public string StrTestID { get; set; }=string.Empty;
        /// <summary>
        /// 裂缝ID
        /// </summary>
        public string StrCrackID { get; set; }=string.Empty;
        /// <summary>
        /// 记录说明
        /// </summary>
        public string StrMemo { get; set; }=string.Empty;
        /// <summary>
        /// 波形个数
        /// </summary>
        public int I32WaveNumber { get; set; }=3;
        /// <summary>
        /// 采样点数
        /// </summary>
        public int I32SampleLen { get; set; }=2048;
        /// <summary>
        /// 裂缝数据集合
        /// </summary>
        public List<CrackData> LCrackDatas=new List<CrackData>();
        /// <summary>
        /// 波形对应的数组
        /// </summary>
        public List<float[]> LFWaveData { get; set; }=new List<float[]>();
        /// <summary>
        /// Empties only the lists so that GetValue and Read start from nothing instead of appending
        /// to an earlier record; scalar fields and CProjectMessage are left as they are and get
        /// overwritten by those callers.
        /// </summary>
        public void Clear()
        {
            LCrackDatas.Clear();
            LFWaveData.Clear();
            I32LHighPass.Clear();
            I32LLowPass.Clear();
            FLTimeExpend.Clear();
            I32LSurSpeed.Clear();
        }
        //工程信息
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
            // Adds up the bytes Write emits, in Write's order except that the crack count's 4
            // bytes sit in the "4 + 100…" group. Example with 3 source waves of 2048 samples after
            // GetValue (6 arrays, 3 cracks, 6 low-pass, 6 high-pass, 3 times, 3 speeds):
            // 400+12+96+4+49152+4+400+8+40+28+28+16+16 = 50204 bytes.
            return 100 + 100 + 100 + 100 +         //结构物编号,测区编号,裂缝编号,说明
			                (3 * 4) +                   //波形个数,选中波形,采样点数
			                (LCrackDatas.Count * 4* 8) + //裂缝集合，每个裂缝6个int2个float
			                 (4) +							//波形数据个数
			                LFWaveData.Count*I32SampleLen * 4+
			                              4 + 100 + 100 + 100 + 100 +
			                              8+
			                              20+20+
			                      I32LHighPass.Count*4+4+
			                      I32LLowPass.Count*4 + 4+
			                      FLTimeExpend.Count*4+4+
			                      I32LSurSpeed.Count*4+4;

        }
        /// <summary>
        /// Rebuilds the record from the current test message, acquired waves and project message.
        /// Each source entry must have two channels in DataRet and two values each in LowPass and
        /// HighPass, and each channel must hold at least SampleLen samples.
        /// </summary>
        public void GetValue(IETDataManage iETDataManage)
        {
            // Without this, calling GetValue twice would double every list.
            Clear();
            StructID = iETDataManage.CCrackTestMessage.StrStructID;
            StrTestID = iETDataManage.CCrackTestMessage.StrTestAreaID;
            StrCrackID = iETDataManage.CCrackTestMessage.StrCrackID;
            StrMemo = iETDataManage.CCrackTestMessage.StrMeMo;
            I32SampleLen = iETDataManage.CDataOperate.SampleLen;
            // This counts source entries, not stored arrays: LFWaveData ends up with twice this
            // many arrays.
            I32WaveNumber = iETDataManage.CDataOperate.datas.Count;
            I32SelectWave = iETDataManage.CDataOperate.CurIndex;
            for (int i = 0; i < I32WaveNumber; i++)
            {
                // The samples are copied into a new array, so later changes to the source buffers
                // do not reach the saved record.
                float[] data = new float[I32SampleLen];
                for (int j = 0; j < I32SampleLen; j++)
                {
                    data[j] = iETDataManage.CDataOperate.datas[i].DataRet[0][j];
                }
                // Channel 0 of entry i goes in at index 2*i and channel 1 at 2*i+1; readers of
                // LFWaveData depend on this pairing.
                this.LFWaveData.Add(data);
                data = new float[I32SampleLen];
                for (int j = 0; j < I32SampleLen; j++)
                {
                    data[j] = iETDataManage.CDataOperate.datas[i].DataRet[1][j];
                }
                this.LFWaveData.Add(data);
                CrackData cData = new CrackData();
                // A fresh CrackData takes the values through CopyValue, so each stored result is
                // its own object.
                cData.CopyValue(iETDataManage.CDataOperate.datas[i].CCrackData);
                LCrackDatas.Add(cData);
                // Low-pass and high-pass are stored two per entry in channel order, so for entry i
                // the values are at 2*i and 2*i+1, the same as the waves.
                I32LLowPass.Add(iETDataManage.CDataOperate.datas[i].LowPass[0]);
                I32LLowPass.Add(iETDataManage.CDataOperate.datas[i].LowPass[1]);
                I32LHighPass.Add(iETDataManage.CDataOperate.datas[i].HighPass[0]);
                I32LHighPass.Add(iETDataManage.CDataOperate.datas[i].HighPass[1]);
                FLTimeExpend.Add(iETDataManage.CDataOperate.datas[i].TimeExpend);
                I32LSurSpeed.Add(iETDataManage.CDataOperate.datas[i].Speed);

            }
            // The project message is copied into the existing CProjectMessage object; that object
            // is not replaced.
            CProjectMessage.CopyValue(iETDataManage.CProjectMessage);
        }

        /// <summary>
        /// Checks, before a list is read, that count items of itemSize bytes fit in what is left of
        /// the buffer after offset, so a corrupt count fails early instead of allocating a huge
        /// list or reading partway through.
        /// </summary>
        private static void CheckCount(byte[] buffer, int offset, int count, long itemSize)
        {
            long remain = (long)buffer.Length - offset;
            // Example: 1000 bytes left and 32-byte items allow at most 1000/32 = 31 items, so a
            // count of 32 throws. A zero count always passes, a negative count always throws, a
            // negative itemSize throws once count is above zero, and an itemSize of 0 is treated
            // as 1.
            if (count < 0 || (count > 0 && (itemSize < 0 || count > remain / Math.Max(itemSize, 1))))
                throw new ArgumentOutOfRangeException("buffer");
        }

        /// <summary>
        /// Parses a buffer in the order Write produced it, starting at offset. The lists are
        /// cleared first and refilled from their stored counts. The fixed-size fields are read
        /// without a size check, so a buffer that is too short makes GetString or BitConverter
        /// throw.
        /// </summary>
        public void Read(byte[] buffer, int offset)
        {
            Clear();
            char ch=' ';
            // Each text field is a fixed 100-byte GB2312 block. Trailing spaces are trimmed first
            // and then trailing NULs, so a space that comes before NUL padding is kept.
            StructID = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0');offset += 100;
            StrTestID =  Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            StrCrackID = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            StrMemo =  Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0');offset += 100;
			// BitConverter reads in the machine's byte order. I32WaveNumber is kept only as a
			// value; the wave loop below uses its own count prefix.
			I32WaveNumber = BitConverter.ToInt32 (buffer, offset);offset = offset+ 4;
			I32SelectWave = BitConverter.ToInt32 (buffer, offset);offset = offset+ 4;
			I32SampleLen = BitConverter.ToInt32 (buffer, offset);offset = offset+ 4;
            int data = 0;
            //裂缝数据
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            // Each crack result takes 32 bytes: six ints followed by two floats, in the order of
            // the fields below.
            CheckCount(buffer, offset, data, 32);
            for(int i = 0;i < data ;i++)
            {
                CrackData cData = new CrackData();
                cData.I32CrackDepth = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.L1 = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.L2 = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.L3 = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.Index1 = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.Index2 = BitConverter.ToInt32(buffer, offset); offset += 4;
                cData.A1 = BitConverter.ToSingle(buffer, offset); offset += 4;
                cData.A2 = BitConverter.ToSingle(buffer, offset); offset += 4;
                LCrackDatas.Add(cData);
            }
            //波形数据
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            // The stored I32SampleLen fixes the length of every wave array. A negative length
            // makes itemSize negative, so any nonzero wave count throws here.
            CheckCount(buffer, offset, data, (long)I32SampleLen * 4);
            for (int i = 0; i < data; i++)
            {
                float[] wave = new float[I32SampleLen];
                for (int j = 0; j < I32SampleLen; j++)
                {
                    wave[j] = BitConverter.ToSingle(buffer, offset); offset += 4;
                }
                LFWaveData.Add(wave);
            }
            //低通
            data = BitConverter.ToInt32(buffer, offset); offset += 4;
            // Each of the four setting lists is a 4-byte count followed by that many 4-byte
            // values, in the order low-pass, high-pass, first-wave time, speed.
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
            // The project block is four 100-byte strings, two ints and two 20-byte strings, 448
            // bytes in total, written after the lists.
            CProjectMessage.StrProName = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            CProjectMessage.ItemName= Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            CProjectMessage.Builder= Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            CProjectMessage.CheckCompany= Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(ch).TrimEnd('\0'); offset += 100;
            CProjectMessage.CheckBase = BitConverter.ToInt32(buffer, offset); offset += 4;
            CProjectMessage.InstrumentType= BitConverter.ToInt32(buffer, offset); offset += 4;
            CProjectMessage.BuildDay= Encoding.GetEncoding("GB2312").GetString(buffer, offset, 20).TrimEnd(ch).TrimEnd('\0'); offset += 20;
            CProjectMessage.CheckDay = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 20).TrimEnd(ch).TrimEnd('\0'); offset += 20;
        }
        /// <summary>
        /// Writes the record starting at offset, in the order that Read expects. The buffer must
        /// already be sized from GetLength. Lists are written with their current Count as prefix,
        /// so they need not match I32WaveNumber.
        /// </summary>
        public void Write(ref byte[] buffer, int offset)
        {
            // Text fields take exactly the widths that Read slices: 100 bytes here and 20 for the
            // two day strings.
            MyBitConvert.StringInBytes(StructID, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(StrTestID, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(StrCrackID, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(StrMemo, buffer, offset, 100); offset += 100;
			MyBitConvert.Int32InBytes (I32WaveNumber, buffer, offset); offset += 4;
			MyBitConvert.Int32InBytes (I32SelectWave, buffer, offset); offset += 4;
			MyBitConvert.Int32InBytes (I32SampleLen, buffer, offset); offset += 4;
            //裂缝数据
            MyBitConvert.Int32InBytes(LCrackDatas.Count, buffer, offset); offset += 4;
            for (int i = 0; i < LCrackDatas.Count; i++)
            {
                MyBitConvert.Int32InBytes(LCrackDatas[i].I32CrackDepth, buffer, offset); offset += 4;
                MyBitConvert.Int32InBytes(LCrackDatas[i].L1, buffer, offset); offset += 4;
                MyBitConvert.Int32InBytes(LCrackDatas[i].L2, buffer, offset); offset += 4;
                MyBitConvert.Int32InBytes(LCrackDatas[i].L3, buffer, offset); offset += 4;
                MyBitConvert.Int32InBytes(LCrackDatas[i].Index1, buffer, offset); offset += 4;
                MyBitConvert.Int32InBytes(LCrackDatas[i].Index2, buffer, offset); offset += 4;
                MyBitConvert.SingleInBytes(LCrackDatas[i].A1, buffer, offset); offset += 4;
                MyBitConvert.SingleInBytes(LCrackDatas[i].A2, buffer, offset); offset += 4;

            }
            //波形数据
            MyBitConvert.Int32InBytes(LFWaveData.Count, buffer, offset); offset += 4;
            // Every array is written as exactly I32SampleLen floats: a longer array is cut short
            // and a shorter one throws, because Read rebuilds every array at that length.
            for (int i = 0; i < LFWaveData.Count; i++)
            {
                for (int j = 0; j < I32SampleLen; j++)
                {
                    MyBitConvert.SingleInBytes(LFWaveData[i][j], buffer, offset); offset += 4;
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

            // The project block goes last and uses the same widths that Read consumes.
            MyBitConvert.StringInBytes(CProjectMessage.StrProName, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.ItemName, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.Builder, buffer, offset, 100); offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.CheckCompany, buffer, offset, 100); offset += 100;
            MyBitConvert.Int32InBytes(CProjectMessage.CheckBase, buffer, offset); offset += 4;
            MyBitConvert.Int32InBytes(CProjectMessage.InstrumentType, buffer, offset); offset += 4;
            MyBitConvert.StringInBytes(CProjectMessage.BuildDay, buffer, offset, 20); offset += 20;
            MyBitConvert.StringInBytes(CProjectMessage.CheckDay, buffer, offset, 20); offset += 20;
        }
    }

}
