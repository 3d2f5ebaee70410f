/*
 * Moves a double-channel wave analysis between the live data manager and a fixed binary layout,
 * and routes the same operations for crack, single- and double-channel results through one
 * wrapper. GetValue snapshots the manager's waves, filter settings and project details into lists.
 * GetLength sizes the block, Write fills it at a given offset, and Read parses the same layout
 * back, checking each stored record count against the bytes left. Write and Read must keep the
 * same field order, and GetLength must match the bytes Write emits, because the caller allocates
 * the buffer from GetLength before Write runs.
 */
using OBDATEC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Data;
using System.Windows;

namespace OBDATEC
{
    /// <summary>
    /// 双面法分析结果保存类
    /// </summary>
    public class DoubleAnalyseSaveResult
    {
        /// <summary>
        /// 试件编号
        /// </summary>
        public string StructID { get; set; }= string.Empty;
        /// <summary>
        /// 测区编号
        /// </summary>
        public string StrTestID { get; set; } = string.Empty;
        /// <summary>
        /// 测点编号
        /// </summary>
        public string StrSpeedID { get; set; } = string.Empty;
        /// <summary>
        /// 备注信息
        /// </summary>
        public string StrMemo { get; set; } = string.Empty;
        /// <summary>
        /// 波形数量
        /// </summary>
        public int I32WaveNumber { get; set; } = 3;
        /// <summary>
        /// 波形长度
        /// </summary>
        public int I32SampleLen { get; set; } = 2048;
        
        /// <summary>
        /// 波形分析结果
        /// </summary>
        public List<DoubleData> LDoubleDatas = new List<DoubleData>();
        /// <summary>
        /// 波形数据
        /// </summary>
        public List<float[]> LFWaveData { get; set; } = new List<float[]>();
        /// <summary>
        /// 工程信息
        /// </summary>
        public ProjectMessage CProjectMessage { get; set; } = new ProjectMessage();
        /// <summary>
        /// 截止低频
        /// </summary>
        public List<int> I32LHighPass { get; set; } = new List<int>();
        /// <summary>
        /// 截止高频
        /// </summary>
        public List<int> I32LLowPass { get; set; } = new List<int>();
        /// <summary>
        /// 时间扣除
        /// </summary>
        public List<float> FLTimeExpend { get; set; } = new List<float>();
        /// <summary>
        /// 表面波速
        /// </summary>
        public List<int> I32LSurSpeed { get; set; } = new List<int>();
        /// <summary>
        /// 截面尺寸
        /// </summary>
        public float FSection { get; set; }
        /// <summary>
        /// 泊松比
        /// </summary>
        public float FPoissonRatio { get; set; }
        /// <summary>
        /// 混凝土强度
        /// </summary>
        public int I32ConcreteRank { get; set; }
        /// <summary>
        /// 选中波形
        /// </summary>
        public int I32SelectWave { get; set; }
        /// <summary>
        /// 获取数据长度
        /// </summary>
        /// <returns></returns>
        public int GetLength()
        {
            // Sums the parts of the layout: four 100-byte strings plus three ints (412), 20 bytes
            // per result record, I32SampleLen floats per wave array, 448 bytes of project data,
            // four int or float lists, and the final three 4-byte values, with each list adding a
            // 4-byte count. Example: after GetValue on 3 waves of 2048 samples there are 6 arrays,
            // so 412 + 64 + 49156 + 448 + 28 + 28 + 16 + 16 + 12 = 50180 bytes. Every array is
            // counted at I32SampleLen, so each must hold at least that many floats for Write to
            // succeed.
            return 0
                + 400 + 12//检测信息
                + LDoubleDatas.Count * 4 * 5 + 4//分析结果
                +LFWaveData.Count*I32SampleLen*4+4
                +448//工程信息
                + I32LHighPass.Count*4+4
                + I32LLowPass.Count*4+4
                + FLTimeExpend.Count*4+4
                + I32LSurSpeed.Count*4+4
                + 12;//截面尺寸，泊松比，混泥土等级
        }
        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // Empties all six lists but leaves the scalar fields and CProjectMessage alone;
            // GetValue and Read assign those themselves.
            LDoubleDatas.Clear();
            LFWaveData.Clear();
            I32LHighPass.Clear();
            I32LLowPass.Clear();
            FLTimeExpend.Clear();
            I32LSurSpeed.Clear();
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="iETDataManage"></param>
        public void GetValue(IETDataManage iETDataManage)
        {
            // Clearing first keeps a repeated call from appending a second copy of every wave and
            // setting to the lists.
            Clear();
            //检测信息
            StructID = iETDataManage.CDoubleTestMessage.StrStructID;
            StrTestID = iETDataManage.CDoubleTestMessage.StrTestAreaID;
            StrSpeedID = iETDataManage.CDoubleTestMessage.StrTestDotID;
            StrMemo = iETDataManage.CDoubleTestMessage.StrMeMo;

            //波形相关
            I32WaveNumber = iETDataManage.CDataOperate.datas.Count;
            // The sample length fixes how many points are copied from each channel, and Write
            // later emits exactly this many floats per array.
            I32SampleLen = iETDataManage.CDataOperate.SampleLen;
            I32SelectWave = iETDataManage.CDataOperate.CurIndex;
            //分析结果 ，所有波形数据,所有滤波器数据
            for (int i = 0; i < I32WaveNumber; i++)
            {
                // Each wave contributes two arrays, channel row 0 then row 1, so LFWaveData ends
                // with 2 × I32WaveNumber entries in that interleaved order; only the first
                // I32SampleLen points of each DataRet row are copied, into newly allocated arrays.
                float[] fd0 = new float[I32SampleLen];
                for (int j = 0; j < I32SampleLen; j++)
                {
                    fd0[j] = iETDataManage.CDataOperate.datas[i].DataRet[0][j];
                }
                this.LFWaveData.Add(fd0);
                float[] fd1 = new float[I32SampleLen];
                for (int j = 0; j < I32SampleLen; j++)
                {
                    fd1[j] = iETDataManage.CDataOperate.datas[i].DataRet[1][j];
                }
                this.LFWaveData.Add(fd1);

                // A fresh DoubleData is filled through CopyValue rather than storing the manager's
                // own object in the list.
                DoubleData dd = new DoubleData();
                dd.CopyValue(iETDataManage.CDataOperate.datas[i].CDoubleData);
                this.LDoubleDatas.Add(dd);

                // Two low-pass and two high-pass values are stored per wave, so these lists hold 2
                // × I32WaveNumber entries, while the time deduction and surface speed lists below
                // hold one entry per wave.
                this.I32LLowPass.Add(iETDataManage.CDataOperate.datas[i].LowPass[0]);
                this.I32LLowPass.Add(iETDataManage.CDataOperate.datas[i].LowPass[1]);
                this.I32LHighPass.Add(iETDataManage.CDataOperate.datas[i].HighPass[0]);
                this.I32LHighPass.Add(iETDataManage.CDataOperate.datas[i].HighPass[1]);

                this.FLTimeExpend.Add(iETDataManage.CDataOperate.datas[i].TimeExpend);
                this.I32LSurSpeed.Add(iETDataManage.CDataOperate.datas[i].Speed);
            }
            

            // Project details are copied into the existing CProjectMessage; section size, Poisson
            // ratio and concrete grade come from the manager's data operator.
            this.CProjectMessage.CopyValue(iETDataManage.CProjectMessage);

            FSection = iETDataManage.CDataOperate.Section;
            FPoissonRatio = iETDataManage.CDataOperate.FPoissonRatio;
            I32ConcreteRank = iETDataManage.CDataOperate.I32ConcreteRank;
        }
        /// <summary>
        /// 读取本类数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Read(byte[] buffer, int offset)
        {
            // Lists are emptied so parsed records replace earlier content; the layout must begin
            // exactly at offset.
            Clear();

            char strtrim=' ';
            //读取检测信息
            StructID = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(strtrim).TrimEnd('\0');
            offset += 100;
            StrTestID = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(strtrim).TrimEnd('\0');
            offset += 100;
            StrSpeedID = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(strtrim).TrimEnd('\0');
            offset += 100;
            StrMemo = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(strtrim).TrimEnd('\0');
            offset += 100;
            //波形数据信息
            I32WaveNumber = System.BitConverter.ToInt32(buffer, offset); offset += 4;
            // The three header ints are stored as wave count, selected wave, sample length, the
            // order Write uses; BitConverter reads them in the machine's byte order.
            I32SelectWave = System.BitConverter.ToInt32(buffer, offset); offset += 4;
            I32SampleLen = System.BitConverter.ToInt32(buffer, offset);offset+=4;

            // Each list section starts with its own 4-byte count, and that count, not
            // I32WaveNumber, decides how many items are read; wave arrays written by GetValue
            // number twice the wave count.
            int num=0;
            num= System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
            // Each result record is 20 bytes (three ints, two floats); CheckCount throws before
            // the loop if the count is negative or the records would run past the end of the
            // buffer.
            CheckCount(buffer, offset, num, 20);
            //读取分析结果
            //波形分析结果
            for (int i = 0; i < num; i++)
            {
                // Fields are read in the order Write emits them: Index1, Index2, I32DeltaL, A1,
                // A2.
                DoubleData dd = new DoubleData();
                dd.Index1 = System.BitConverter.ToInt32(buffer, offset);
                offset += 4;
                dd.Index2 = System.BitConverter.ToInt32(buffer, offset);
                offset += 4;
                dd.I32DeltaL = System.BitConverter.ToInt32(buffer, offset);
                offset += 4;
                dd.A1 = System.BitConverter.ToSingle(buffer, offset);
                offset += 4;
                dd.A2 = System.BitConverter.ToSingle(buffer, offset);
                offset += 4;
                LDoubleDatas.Add(dd);
            }
            //获取波形数据
            num = System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
            // One array takes I32SampleLen × 4 bytes, computed as long so the product cannot
            // overflow int. Example: 6 arrays of 2048 samples need 49152 bytes after the count.
            CheckCount(buffer, offset, num, (long)I32SampleLen * 4);
            //波形数据
            for (int i = 0; i < num; i++)
            {
                // Every array is rebuilt with the single stored I32SampleLen, so all arrays share
                // one length.
                float[] fd0 = new float[I32SampleLen];
                for (int j = 0; j < I32SampleLen; j++)
                {
                    fd0[j] = System.BitConverter.ToSingle(buffer, offset);
                    offset += 4;
                }
                this.LFWaveData.Add(fd0);
            }
            //获取滤波器信息
            num = System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
            CheckCount(buffer, offset, num, 4);
            for (int i = 0; i < num; i++)
            {
                int pi = System.BitConverter.ToInt32(buffer, offset);
                offset += 4;
                I32LLowPass.Add(pi);
            }
            num = System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
            CheckCount(buffer, offset, num, 4);
            for (int i = 0; i < num; i++)
            {
                int pi = System.BitConverter.ToInt32(buffer, offset);
                offset += 4;
                I32LHighPass.Add(pi);
            }

            // Time deductions are floats and surface speeds are ints, each list prefixed by its
            // own count.
            num = System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
            CheckCount(buffer, offset, num, 4);
            for (int i = 0; i < num; i++)
            {
                float pf = System.BitConverter.ToSingle(buffer, offset);
                offset += 4;
                FLTimeExpend.Add(pf);
            }
            num = System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
            CheckCount(buffer, offset, num, 4);
            for (int i = 0; i < num; i++)
            {
                int pi = System.BitConverter.ToInt32(buffer, offset);
                offset += 4;
                I32LSurSpeed.Add(pi);
            }

            //工程信息
            CProjectMessage.StrProName = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(strtrim).TrimEnd('\0');
            offset += 100;
            CProjectMessage.ItemName = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(strtrim).TrimEnd('\0');
            offset += 100;
            CProjectMessage.Builder = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(strtrim).TrimEnd('\0');
            offset += 100;
            CProjectMessage.CheckCompany = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 100).TrimEnd(strtrim).TrimEnd('\0');
            offset += 100;
            CProjectMessage.CheckBase = System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
            CProjectMessage.InstrumentType = System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
            CProjectMessage.BuildDay = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 20).TrimEnd(strtrim).TrimEnd('\0');
            offset += 20;
            CProjectMessage.CheckDay = Encoding.GetEncoding("GB2312").GetString(buffer, offset, 20).TrimEnd(strtrim).TrimEnd('\0');
            offset += 20;
           
            //截面尺寸，泊松比，混泥土强度
            FSection = System.BitConverter.ToSingle(buffer, offset);
            offset += 4;
            FPoissonRatio = System.BitConverter.ToSingle(buffer, offset);
            offset += 4;
            I32ConcreteRank = System.BitConverter.ToInt32(buffer, offset);
            offset += 4;
        }
        /// <summary>
        /// 检查记录数量是否超出剩余数据
        /// </summary>
        private static void CheckCount(byte[] buffer, int offset, int count, long itemSize)
        {
            // Compares the bytes the records need with the bytes left after offset, using long
            // arithmetic so count × itemSize cannot overflow; an itemSize of zero or less counts
            // as one byte, so a zero sample length still bounds the count. Example: offset 500 in
            // a 1000-byte buffer with count 30 and itemSize 20 needs 600 bytes and throws.
            if (count < 0 || offset < 0 || offset > buffer.Length
                || (long)count * Math.Max(itemSize, 1L) > buffer.Length - offset)
            {
                throw new ArgumentOutOfRangeException("count");
            }
        }
        /// <summary>
        /// 写入本类数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Write(ref byte[] buffer, int offset)
        {
            //检测信息
            MyBitConvert.StringInBytes(StructID, buffer, offset, 100);
            // The buffer must already span offset plus GetLength() bytes; the ref parameter is
            // never reassigned, so nothing is grown here.
            offset += 100;
            MyBitConvert.StringInBytes(StrTestID, buffer, offset, 100);
            // Offset advances by the full slot width whatever the text length, keeping every later
            // field at a fixed position.
            offset += 100;
            MyBitConvert.StringInBytes(StrSpeedID, buffer, offset, 100);
            offset += 100;
            MyBitConvert.StringInBytes(StrMemo, buffer, offset, 100);
            offset += 100;
            //波形数据信息
            MyBitConvert.Int32InBytes(this.I32WaveNumber, buffer, offset);
            offset += 4;
            MyBitConvert.Int32InBytes(this.I32SelectWave, buffer, offset);
            offset += 4;
            MyBitConvert.Int32InBytes(this.I32SampleLen, buffer, offset);
            offset += 4;
            //保存分析结果
            //波形分析结果
            MyBitConvert.Int32InBytes(LDoubleDatas.Count, buffer, offset);
            offset += 4;
            for (int i = 0; i < LDoubleDatas.Count; i++)
            {
                MyBitConvert.Int32InBytes(LDoubleDatas[i].Index1, buffer, offset);
                offset += 4;
                MyBitConvert.Int32InBytes(LDoubleDatas[i].Index2, buffer, offset);
                offset += 4;
                MyBitConvert.Int32InBytes(LDoubleDatas[i].I32DeltaL, buffer, offset);
                offset += 4;
                MyBitConvert.SingleInBytes(LDoubleDatas[i].A1, buffer, offset);
                offset += 4;
                MyBitConvert.SingleInBytes(LDoubleDatas[i].A2, buffer, offset);
                offset += 4;

            }
            //波形数据
            MyBitConvert.Int32InBytes(LFWaveData.Count, buffer, offset);
            offset += 4;
            for (int i = 0; i < LFWaveData.Count; i++)
            {
                // Only the first I32SampleLen values of each array are written, the same length
                // Read uses to rebuild it.
                for (int j = 0; j < I32SampleLen; j++)
                {
                    MyBitConvert.SingleInBytes(this.LFWaveData[i][j], buffer, offset);
                    offset += 4;
                }
            }
            //滤波器信息
            MyBitConvert.Int32InBytes(this.I32LLowPass.Count, buffer, offset);
            offset += 4;
            for (int i = 0; i < this.I32LLowPass.Count; i++)
            {
                MyBitConvert.Int32InBytes(I32LLowPass[i], buffer, offset);
                offset += 4;
            }
            MyBitConvert.Int32InBytes(this.I32LHighPass.Count, buffer, offset);
            offset += 4;
            for (int i = 0; i < this.I32LHighPass.Count; i++)
            {
                MyBitConvert.Int32InBytes(I32LHighPass[i], buffer, offset);
                offset += 4;
            }

            MyBitConvert.Int32InBytes(this.FLTimeExpend.Count, buffer, offset);
            offset += 4;
            for (int i = 0; i < this.FLTimeExpend.Count; i++)
            {
                MyBitConvert.SingleInBytes(FLTimeExpend[i], buffer, offset);
                offset += 4;
            }
            MyBitConvert.Int32InBytes(this.I32LSurSpeed.Count, buffer, offset);
            offset += 4;
            for (int i = 0; i < this.I32LSurSpeed.Count; i++)
            {
                MyBitConvert.Int32InBytes(I32LSurSpeed[i], buffer, offset);
                offset += 4;
            }
            //保存工程信息
            MyBitConvert.StringInBytes(CProjectMessage.StrProName, buffer, offset, 100);
            offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.ItemName, buffer, offset, 100);
            offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.Builder, buffer, offset, 100);
            offset += 100;
            MyBitConvert.StringInBytes(CProjectMessage.CheckCompany, buffer, offset, 100);
            offset += 100;
            MyBitConvert.Int32InBytes(CProjectMessage.CheckBase, buffer, offset);
            offset += 4;
            MyBitConvert.Int32InBytes(CProjectMessage.InstrumentType, buffer, offset);
            offset += 4;
            MyBitConvert.StringInBytes(CProjectMessage.BuildDay, buffer, offset, 20);
            offset += 20;
            MyBitConvert.StringInBytes(CProjectMessage.CheckDay, buffer, offset, 20);
            offset += 20;
            //截面尺寸等
            MyBitConvert.SingleInBytes(FSection, buffer, offset);
            offset += 4;
            MyBitConvert.SingleInBytes(FPoissonRatio, buffer, offset);
            offset += 4;
            MyBitConvert.Int32InBytes(I32ConcreteRank, buffer, offset);
            offset += 4;

        }
    }
    /// <summary>
    /// 分析结果保存类
    /// </summary>
    public class AnalyseSaveResult
    {
        public CrackAnalyseSaveResult CCrackAnalyseSaveResult { get; set; }
        public SingleAnalyseSaveResult CSingleAnalyseSaveResult { get; set; }
        public DoubleAnalyseSaveResult CDoubleAnalyseSaveResult { get; set; }
        /// <summary>
        /// All three result objects are created here, so GetLength, Read and Write can dispatch
        /// without null checks unless a caller replaces one.
        /// </summary>
        public AnalyseSaveResult()
        {
            CCrackAnalyseSaveResult = new CrackAnalyseSaveResult();
            CSingleAnalyseSaveResult = new SingleAnalyseSaveResult();
            CDoubleAnalyseSaveResult = new DoubleAnalyseSaveResult();
        }
        /// <summary>
        /// 获取数据长度
        /// </summary>
        /// <param name="type">测试类型，0.金属扶裂，1.单通道，2.双通道</param>
        /// <returns></returns>
        public int GetLength(int type)
        {
            // Type codes 0, 1 and 2 select crack, single and double results; any other code yields
            // a length of 0.
            int length = 0;
            if (type == 0)
            {
                length = this.CCrackAnalyseSaveResult.GetLength();
            }else if(type==1)
            {
                length = this.CSingleAnalyseSaveResult.GetLength();
            }else if(type == 2)
            {
                length = this.CDoubleAnalyseSaveResult.GetLength();
            }
            return length;
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="iETDataManage">数据管理对象</param>
        public void GetValue(IETDataManage iETDataManage)
        {
            // Chooses by the manager's info type rather than a numeric code; an info type outside
            // these three leaves every result unchanged.
            if (iETDataManage.EInfoType == InfoType.Crack)
            {
                CCrackAnalyseSaveResult.GetValue(iETDataManage);
            }else if (iETDataManage.EInfoType == InfoType.Double)
            {
                CDoubleAnalyseSaveResult.GetValue(iETDataManage);
            }else if(iETDataManage.EInfoType == InfoType.Single)
            {
                CSingleAnalyseSaveResult.GetValue(iETDataManage);
            }
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="type">测试类型，0，金属扶裂，1，单通道，2.双通道</param>
        public void Read(byte[] buffer, long offset, int type)
        {
            // The long offset is narrowed to int for the per-type readers; an unknown type reads
            // nothing.
            if (type == 0) {
                CCrackAnalyseSaveResult.Read(buffer, (int)offset); 
            }else if (type == 1)
            {
                CSingleAnalyseSaveResult.Read(buffer, (int)offset);
            }else if (type == 2)
            {
                CDoubleAnalyseSaveResult.Read(buffer, (int)offset);
            }
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="type">测试类型，0，金属扶裂，1，单通道，2.双通道</param>
        public void Write(ref byte[] buffer,long offset, int type)
        {
            // Same dispatch as Read; an unknown type writes nothing and leaves the buffer as it
            // was.
            if (type == 0) { 
                CCrackAnalyseSaveResult.Write(ref buffer, (int)offset); 
            }else if (type == 1)
            {
                CSingleAnalyseSaveResult.Write(ref buffer, (int)offset);
            }else if (type == 2)
            {
                CDoubleAnalyseSaveResult.Write(ref buffer, (int)offset);
            }
        }
    }
}
