/*
 * Creates and opens a per-user registry key under HKCU\Software, named by the company and then the
 * assembly name. CreateAppRegistryKey must run first, because it creates both levels and stores
 * the company name that the other methods use to build the path.
 */
using System;
using Microsoft.Win32;

namespace OBDATEC
{
    public class CRegeditOpt
    {
        #region 变量&属性
        
        /// <summary>
        /// 是否已经在 HKCU\Software 创建子项
        /// </summary>
        public static bool HasRegistered = false;
        /// <summary>
        /// 公司名
        /// </summary>
        public static string CompanyName { get; set; } = "";
        #endregion

        #region 创建子项

        /// <summary>
        /// 创建本程序的主键（名字为程序集的名字）
        /// </summary>
        public static bool CreateAppRegistryKey(string strCompanyName)
        {
            // 保存公司名
            if (string.IsNullOrEmpty(strCompanyName))
                return false;
            // 打开 Software 根项，获得写权限
            RegistryKey hkcuSoftware = Registry.CurrentUser.OpenSubKey("Software", true); // 读写
            // Each failure path closes the keys opened so far before returning false.
            if (hkcuSoftware == null)
                return false;
            // 创建公司项
            RegistryKey RegSelf = hkcuSoftware.CreateSubKey(strCompanyName);
            if (RegSelf == null)
            {
                hkcuSoftware.Close();
                return false;
            }
            // 获取应用程序的名字
            string softName = App.CurrentAssemblyName;
            if (string.IsNullOrEmpty(softName))
            {
                RegSelf.Close();
                hkcuSoftware.Close();
                return false;
            }
            // 创建本应用程序的注册表项
            RegistryKey RegsoftName = RegSelf.CreateSubKey(softName);
            // 创建完成
            HasRegistered = (RegsoftName != null);
            // 创建完成
            if (RegsoftName != null)
                RegsoftName.Close(); // 此语句很重要
            RegSelf.Close();
            hkcuSoftware.Close();

            // 保存
            CompanyName = strCompanyName;

            // CompanyName is stored whenever the company key opened and the assembly name was
            // present, even if the application key could not be created.
            return HasRegistered;
        }

        /// <summary>
        /// 获取当前应用程序的注册表项
        /// </summary>
        /// <returns>如果失败，返回 null </returns>
        public static RegistryKey GetCurrentAppRegistryKey()
        {
            // 打开 
            string keyStr = "Software\\" + CompanyName + "\\" + App.CurrentAssemblyName;
            // Opens the key for writing and returns null if it does not exist; the caller owns the
            // returned key and must close it.
            return Registry.CurrentUser.OpenSubKey(keyStr, true);
        }
        /// <summary>
        /// 在本应用程序的主键下创建二级子项
        /// </summary>
        /// <param name="strRegistryKey"></param>
        /// <returns></returns>
        public static bool CreateRegistrySubKey(string strRegistryKey)
        {
            // 获取主键
            RegistryKey mainkey = GetCurrentAppRegistryKey();
            if (mainkey == null)
                return false;
            // 在主键下添加二级子项
            RegistryKey sonkey = mainkey.CreateSubKey(strRegistryKey);
            if (sonkey == null)
            {
                mainkey.Close();
                return false;
            }
            // Both keys are closed once the subkey exists.
            sonkey.Close();
            mainkey.Close();
            return true;
        }
        /// <summary>
        /// 获取产品注册信息
        /// </summary>
        /// <param name="strMode"></param>
        /// <param name="strDate"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public static bool GetProductRegistryInfo(out string strMode, out string strDate, out string strId)
        {
            // Nothing is read from the registry: the outputs are fixed defaults plus the current
            // date, and the result only says whether the application key can be opened.
            strMode = "a"; strDate = ShareElement.DateTimeToStr(DateTime.Now, 0); strId = "";
            return GetCurrentAppRegistryKey()!=null;
        }
        #endregion
    }

}
