/*
 * Decodes an instrument record's project-information block from a byte buffer into text properties
 * and a Poisson ratio. Read walks a local offset through fixed-width fields in a set order. Every
 * text field goes through ReadText, which decodes GB2312 and drops everything from the first NUL
 * onward.
 */
using System;
using System.Text;

namespace OBDATEC.Info.FileIET
{
    /// <summary>
    /// 工程信息（布局见 FileIET.cs）
    /// </summary>
    public class ProjectInfo
    {
        /// <summary>
        /// 工程名称
        /// </summary>
        public string StrProName { get; set; } = string.Empty;
        /// <summary>
        /// 构件编号
        /// </summary>
        public string StructureNo { get; set; } = string.Empty;
        /// <summary>
        /// 测区编号
        /// </summary>
        public string CheckRangeNo { get; set; } = string.Empty;
        /// <summary>
        /// 裂缝编号
        /// </summary>
        public string CrackNo { get; set; } = string.Empty;
        /// <summary>
        /// 波速编号
        /// </summary>
        public string SpeedNo { get; set; } = string.Empty;
        /// <summary>
        /// 施工单位
        /// </summary>
        public string Builder { get; set; } = string.Empty;
        /// <summary>
        /// 检测单位
        /// </summary>
        public string CheckCompany { get; set; } = string.Empty;
        /// <summary>
        /// 检测人员
        /// </summary>
        public string Checker { get; set; } = string.Empty;
        /// <summary>
        /// 检测日期
        /// </summary>
        public string CheckDay { get; set; } = string.Empty;
        /// <summary>
        /// 检测时间
        /// </summary>
        public string CheckTime { get; set; } = string.Empty;
        /// <summary>
        /// 施工日期
        /// </summary>
        public string BuildDay { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string Note { get; set; } = string.Empty;
        /// <summary>
        /// 泊松比
        /// </summary>
        public float PoissonRatio { get; set; }

        /// <summary>
        /// 读取工程信息
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        public void Read(byte[] buffer, int offset)
        {
            // Skips four leading bytes before the first text field. The offset is a by-value copy,
            // so the caller's variable is left unchanged.
            offset += 4;
            StrProName = ReadText(buffer, offset, 100); offset += 100;
            StructureNo = ReadText(buffer, offset, 100); offset += 100;
            CheckRangeNo = ReadText(buffer, offset, 100); offset += 100;
            CrackNo = ReadText(buffer, offset, 100); offset += 100;
            SpeedNo = ReadText(buffer, offset, 100); offset += 100;
            Builder = ReadText(buffer, offset, 100); offset += 100;
            CheckCompany = ReadText(buffer, offset, 100); offset += 100;
            Checker = ReadText(buffer, offset, 100); offset += 100;
            // Dates and time use 20-byte fields rather than 100. This order fixes every later
            // offset, so resizing or inserting a field shifts Note and PoissonRatio.
            CheckDay = ReadText(buffer, offset, 20); offset += 20;
            CheckTime = ReadText(buffer, offset, 20); offset += 20;
            BuildDay = ReadText(buffer, offset, 20); offset += 20;
            Note = ReadText(buffer, offset, 100); offset += 100;
            // Worked total: 4 + 8×100 + 3×20 + 100 = 964, so the ratio is read from offset+964 in
            // host byte order. The buffer needs at least offset+968 bytes or BitConverter throws.
            PoissonRatio = BitConverter.ToSingle(buffer, offset);
        }

        /// <summary>
        /// 读取定长GB2312文本，到第一个'\0'为止
        /// </summary>
        internal static string ReadText(byte[] buffer, int offset, int length)
        {
            // Decodes the full width first, then keeps the text before the first NUL. A field
            // starting with NUL yields an empty string, and one with no NUL keeps all its text;
            // offset+length past the buffer throws.
            return Encoding.GetEncoding("GB2312").GetString(buffer, offset, length).Split('\0')[0];
        }
    }
}
