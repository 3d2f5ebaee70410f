using Microsoft.Win32;

namespace OBDATEC
{
    /// <summary>
    /// 本机 Office 安装信息
    /// </summary>
    public static class LocalMachineOfficeInfo
    {
        /// <summary>
        /// 本机是否安装了 Word
        /// </summary>
        public static bool IsInstallOffice()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("Word.Application"))
            {
                return key != null;
            }
        }
    }
}
