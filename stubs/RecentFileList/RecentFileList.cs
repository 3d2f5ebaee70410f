// 替代品：外部控件 Common.RecentFileList（最近文件菜单）的简易替换实现（仅 MainWindow.xaml.cs 用到的成员），
// 用普通 WPF 菜单项显示列表，列表存在 HKEY_CURRENT_USER 下给定的注册表项里。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// 最近文件列表：放在“最近文件”菜单项里的分隔线，列表中的文件作为菜单项排在它后面（最新的在前），
    /// 点击其中一项发出 MenuClick。
    /// </summary>
    public class RecentFileList : Separator
    {
        /// <summary>
        /// 列表中最多保留的文件数
        /// </summary>
        private const int MaxNumberOfFiles = 9;

        /// <summary>
        /// 菜单上显示的路径最长字符数（更长的路径中间用省略号）
        /// </summary>
        private const int MaxPathLength = 60;

        private readonly List<string> _files = new List<string>();
        private readonly List<MenuItem> _menuItems = new List<MenuItem>();
        private string _registryKey;
        private MenuItem _fileMenu;

        /// <summary>
        /// 点击列表中的文件时发生
        /// </summary>
        public event EventHandler<MenuClickEventArgs> MenuClick;

        /// <summary>
        /// 构造函数
        /// </summary>
        public RecentFileList()
        {
            // 菜单项要等分隔线放进父菜单项后才能插入；子菜单第一次打开时它才 Loaded
            Loaded += (sender, e) =>
            {
                if (Parent != _fileMenu)
                {
                    UpdateMenu();
                }
            };
            UpdateMenu();
        }

        /// <summary>
        /// 最近文件（最新的在前）；返回副本
        /// </summary>
        public List<string> RecentFiles
        {
            get { return new List<string>(_files); }
        }

        /// <summary>
        /// 把列表保存在 HKEY_CURRENT_USER 下的 key 项里，并读出其中已有的列表
        /// </summary>
        /// <param name="key">注册表项路径（相对 HKEY_CURRENT_USER）</param>
        public void UseRegistryPersister(string key)
        {
            _registryKey = key;
            _files.Clear();
            _files.AddRange(LoadFromRegistry());
            UpdateMenu();
        }

        /// <summary>
        /// 把文件放到列表最前面（已有则移到最前）
        /// </summary>
        public void InsertFile(string filepath)
        {
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }
            RemoveFromList(filepath);
            _files.Insert(0, filepath);
            if (_files.Count > MaxNumberOfFiles)
            {
                _files.RemoveRange(MaxNumberOfFiles, _files.Count - MaxNumberOfFiles);
            }
            SaveToRegistry();
            UpdateMenu();
        }

        /// <summary>
        /// 从列表中移除文件
        /// </summary>
        public void RemoveFile(string filepath)
        {
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }
            RemoveFromList(filepath);
            SaveToRegistry();
            UpdateMenu();
        }

        /// <summary>
        /// 移除列表中与给定路径相同的项（不分大小写）
        /// </summary>
        private void RemoveFromList(string filepath)
        {
            _files.RemoveAll(f => string.Equals(f, filepath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 重建父菜单项里排在分隔线后面的文件菜单项；没有文件时分隔线不显示
        /// </summary>
        private void UpdateMenu()
        {
            MenuItem parent = Parent as MenuItem;
            if (parent != _fileMenu)
            {
                if (_fileMenu != null)
                {
                    _fileMenu.SubmenuOpened -= OnSubmenuOpened;
                }
                _fileMenu = parent;
                if (_fileMenu != null)
                {
                    _fileMenu.SubmenuOpened += OnSubmenuOpened;
                }
            }

            foreach (MenuItem item in _menuItems)
            {
                ItemsControl owner = item.Parent as ItemsControl;
                if (owner != null)
                {
                    owner.Items.Remove(item);
                }
            }
            _menuItems.Clear();

            Visibility = _files.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            if (_fileMenu == null)
            {
                return;
            }

            int index = _fileMenu.Items.IndexOf(this);
            for (int i = 0; i < _files.Count; i++)
            {
                string filepath = _files[i];
                MenuItem item = new MenuItem();
                // 1~9 前加下划线作为访问键
                item.Header = string.Format(CultureInfo.CurrentCulture, "_{0}  {1}", i + 1, ShortenPath(filepath).Replace("_", "__"));
                item.ToolTip = filepath;
                item.Click += (sender, e) => OnMenuClick(filepath);
                _fileMenu.Items.Insert(index + 1 + i, item);
                _menuItems.Add(item);
            }
        }

        private void OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == _fileMenu)
            {
                UpdateMenu();
            }
        }

        private void OnMenuClick(string filepath)
        {
            EventHandler<MenuClickEventArgs> handler = MenuClick;
            if (handler != null)
            {
                handler(this, new MenuClickEventArgs(filepath));
            }
        }

        /// <summary>
        /// 过长的路径保留开头的盘符和结尾部分，中间用省略号
        /// </summary>
        private static string ShortenPath(string filepath)
        {
            if (filepath.Length <= MaxPathLength)
            {
                return filepath;
            }
            string root = Path.GetPathRoot(filepath) ?? "";
            int tail = Math.Max(MaxPathLength - root.Length - 3, 10);
            return root + "..." + filepath.Substring(filepath.Length - tail);
        }

        /// <summary>
        /// 注册表中第 i 个文件的值名（"00"、"01"……）
        /// </summary>
        private static string ValueName(int i)
        {
            return i.ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 从注册表读出列表；没有设置注册表项或读取失败时返回空列表
        /// </summary>
        private List<string> LoadFromRegistry()
        {
            List<string> files = new List<string>();
            if (string.IsNullOrEmpty(_registryKey))
            {
                return files;
            }
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_registryKey))
                {
                    if (key == null)
                    {
                        return files;
                    }
                    for (int i = 0; i < MaxNumberOfFiles; i++)
                    {
                        string filepath = key.GetValue(ValueName(i)) as string;
                        if (string.IsNullOrEmpty(filepath))
                        {
                            break;
                        }
                        files.Add(filepath);
                    }
                }
            }
            catch (Exception ex) when (ex is System.Security.SecurityException || ex is UnauthorizedAccessException
                || ex is IOException || ex is PlatformNotSupportedException)
            {
                // 读不到注册表时从空列表开始
            }
            return files;
        }

        /// <summary>
        /// 把列表写进注册表（先删去旧值）；没有设置注册表项时只保存在内存里
        /// </summary>
        private void SaveToRegistry()
        {
            if (string.IsNullOrEmpty(_registryKey))
            {
                return;
            }
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_registryKey))
                {
                    if (key == null)
                    {
                        return;
                    }
                    for (int i = 0; i < MaxNumberOfFiles; i++)
                    {
                        key.DeleteValue(ValueName(i), false);
                    }
                    for (int i = 0; i < _files.Count; i++)
                    {
                        key.SetValue(ValueName(i), _files[i]);
                    }
                }
            }
            catch (Exception ex) when (ex is System.Security.SecurityException || ex is UnauthorizedAccessException
                || ex is IOException || ex is PlatformNotSupportedException)
            {
                // 写不进注册表时列表仍保存在内存里
            }
        }
    }

    /// <summary>
    /// MenuClick 事件的参数：被点击的文件路径。
    /// </summary>
    public class MenuClickEventArgs : EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MenuClickEventArgs(string filepath)
        {
            Filepath = filepath;
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string Filepath { get; private set; }
    }
}
