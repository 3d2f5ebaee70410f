/*
 * Writes primitive values and GB2312 strings into a caller-supplied byte buffer at a given offset,
 * returning the number of bytes written so callers can advance their offset. The fixed-size
 * writers return 0 and leave the buffer unchanged when the value would not fit. Byte order follows
 * BitConverter, which uses the machine's endianness.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace OBDATEC
{
    public static class MyBitConvert
    {
        public static int Int32InBytes(int value, byte[] bytes, int startIndex)
        {
            // The size check returns 0 instead of letting CopyTo throw on overflow.
            if (Buffer.ByteLength(bytes) < startIndex + 4)
            {
                return 0;
            }

            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return 4;
        }

        public static int SingleInBytes(float value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 4)
            {
                return 0;
            }

            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return 4;
        }

        public static int DoubleInBytes(double value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 8)
            {
                return 0;
            }

            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return 8;
        }

        public static int LongInBytes(long value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 8)
            {
                return 0;
            }

            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return 8;
        }

        public static int BooleanInBytes(bool value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 1)
            {
                return 0;
            }

            // A bool takes one byte, 1 for true and 0 for false.
            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return 1;
        }

        /// <summary>
        /// 按GB2312写入定长字段，放不下的字符不写入，以免占用其后的字段
        /// </summary>
        /// <param name="value">字符串</param>
        /// <param name="bytes">缓冲区</param>
        /// <param name="startIndex">字段起始位置</param>
        /// <param name="fieldLen">字段字节数</param>
        /// <returns>写入的字节数</returns>
        public static int StringInBytes(string value, byte[] bytes, int startIndex, int fieldLen)
        {
            // Unlike the other writers, an oversized string is truncated to fit the field instead
            // of being rejected.
            Encoding encoding = Encoding.GetEncoding("GB2312");
            int charCount = value.Length;
            // Characters are dropped from the end until the encoded bytes fit. GB2312 uses two
            // bytes per Chinese character, so "ab中" (4 bytes) in a 3-byte field becomes "ab".
            // Unused field bytes keep their old contents.
            while (encoding.GetByteCount(value.Substring(0, charCount)) > fieldLen)
            {
                charCount--;
            }
            return encoding.GetBytes(value, 0, charCount, bytes, startIndex);
        }
    }
}
