using System;
using System.Collections.Generic;
using System.Text;

namespace OBDATEC
{
    public static class MyBitConvert
    {
        public static int Int32InBytes(int value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 4)
            {
                return 0;
            }

            Int32 len = 4;
            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return len;
        }

        public static int SingleInBytes(float value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 4)
            {
                return 0;
            }

            Int32 len = 4;
            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return len;
        }

        public static int DoubleInBytes(double value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 8)
            {
                return 0;
            }

            Int32 len = 8;
            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return len;
        }

        public static int LongInBytes(long value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 8)
            {
                return 0;
            }

            Int32 len = 8;
            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return len;
        }

        public static int BooleanInBytes(bool value, byte[] bytes, int startIndex)
        {
            if (Buffer.ByteLength(bytes) < startIndex + 8)
            {
                return 0;
            }

            Int32 len = 1;
            BitConverter.GetBytes(value).CopyTo(bytes, startIndex);
            return len;
        }
    }
}
