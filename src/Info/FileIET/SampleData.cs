/*
 * Parses the sampled-waveform block of a test file from a byte buffer into one ChannelData per
 * hammer and channel, in the order they appear in the buffer.
 */
using System;
using System.Collections.Generic;

namespace OBDATEC.Info.FileIET
{
    /// <summary>
    /// 采样数据（布局见 FileIET.cs）
    /// </summary>
    public class SampleData
    {
        /// <summary>
        /// 锤击次数
        /// </summary>
        public int Hammers { get; set; }
        /// <summary>
        /// 通道数据，每次锤击每个通道一条
        /// </summary>
        public List<ChannelData> ChannelDatas { get; set; } = new List<ChannelData>();

        /// <summary>
        /// 读取采样数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="channels">每次锤击的通道数</param>
        /// <param name="sampleLen">采样长度</param>
        public void Read(byte[] buffer, int offset, int channels, int sampleLen)
        {
            // Clears earlier results so that a repeated Read replaces them instead of appending.
            ChannelDatas.Clear();
            // Skips a 4-byte field that sits ahead of the hammer count.
            offset += 4;
            Hammers = BitConverter.ToInt32(buffer, offset); offset += 4;
            // Hammers × channels records follow. Each is an 8-byte label and then sampleLen 4-byte
            // floats, so a record takes 8 + 4 × sampleLen bytes. For example, 2 hammers, 2
            // channels and 1024 samples give 4 records of 4104 bytes each.
            for (int i = 0; i < Hammers * channels; i++)
            {
                ChannelData channelData = new ChannelData();
                channelData.HammerStr = ProjectInfo.ReadText(buffer, offset, 8);
                offset += 8;
                channelData.Data = new float[sampleLen];
                for (int j = 0; j < sampleLen; j++)
                {
                    channelData.Data[j] = BitConverter.ToSingle(buffer, offset);
                    offset += 4;
                }
                ChannelDatas.Add(channelData);
            }
        }
    }

    /// <summary>
    /// 一次锤击一个通道的波形
    /// </summary>
    public class ChannelData
    {
        /// <summary>
        /// 通道字母+"0000"+锤击序号，如"A00000"
        /// </summary>
        public string HammerStr { get; set; } = string.Empty;
        /// <summary>
        /// 波形数据
        /// </summary>
        public float[] Data { get; set; }
    }
}
