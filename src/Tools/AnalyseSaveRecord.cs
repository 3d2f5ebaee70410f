/*
 * Appends one tab-separated line per saved analysis or generated report to a text file in the
 * program directory. Each line starts with the current date and time and ends with the kind code.
 */
using System;
using System.IO;

namespace OBDATEC
{
    /// <summary>
    /// 保存与报告记录：每次保存分析结果或生成报告都记入程序目录下的记录文件（能写时）
    /// </summary>
    public static class AnalyseSaveRecord
    {
        /// <summary>
        /// This is a public, writable field, so the log location can be changed before the first
        /// record is written.
        /// </summary>
        public static string RecordFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AnalyseSaveRecord.txt");

        /// <summary>
        /// 记录一次保存（kind：0 保存分析，1 生成报告）
        /// </summary>
        public static void SaveRecord(string senderApp, string projectName, string itemName, string sourceFile, string targetFile, int kind)
        {
            string line = string.Join("\t", ShareElement.DateTimeToStr(DateTime.Now, 2), senderApp, projectName, itemName,
                sourceFile, targetFile, kind.ToString());
            //程序目录不可写时不记录，不影响保存与报告
            try
            {
                // Every exception from the append is swallowed.
                File.AppendAllText(RecordFilePath, line + Environment.NewLine);
            }
            catch
            {
            }
        }
    }
}
