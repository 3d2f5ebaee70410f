/*
 * Holds one row of a file list for data binding: its number, position in a data list, file name
 * and path, ID, test and report dates, result text and a check flag. Every setter except
 * FilePath's raises PropertyChanged, and only when the value really differs.
 */
using System;
using System.ComponentModel;

namespace OBDATEC
{
   public class DataNode : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts checked, so a new row is selected until it is cleared.
        /// </summary>
        private bool m_IsCheckOrNot = true;
        public bool IsCheckOrNot
        {

            get { return m_IsCheckOrNot; }
            set 
            {
                if (m_IsCheckOrNot != value)
                {
                    m_IsCheckOrNot = value; OnPropertyChanged("IsCheckOrNot");
                }
            }

        }

        /// <summary>
        /// Position shown to users; the export code numbers rows from 1.
        /// </summary>
        private int m_Number;

        public int Number
        {
            get { return m_Number; }
            set
            {
                if (m_Number != value)
                {
                    m_Number = value;
                    // Call OnPropertyChanged whenever the property is updated
                    OnPropertyChanged("Number");
                }
            }
        }

        /// <summary>
        /// Index into the list of loaded data that this row came from, counted from 0.
        /// </summary>
        private int m_DataIndex;

        public int DataIndex
        {
            get { return m_DataIndex; }
            set
            {
                if (m_DataIndex != value)
                {
                    m_DataIndex = value;
                    // Call OnPropertyChanged whenever the property is updated
                    OnPropertyChanged("DataIndex");
                }
            }
        }
        //string FilePath
        private string m_FilePath = string.Empty;

        /// <summary>
        /// Unlike the other properties, setting this raises no PropertyChanged, so a bound view
        /// only sees the value it reads when it binds.
        /// </summary>
        public string FilePath
        {
            get { return m_FilePath; }
            set { m_FilePath = value; }
        }
        //string FileName
        private string m_FileName = string.Empty;

        public string FileName
        {
            get { return m_FileName; }
            set
            {
                if (m_FileName != value)
                {
                    m_FileName = value;
                    // Call OnPropertyChanged whenever the property is updated
                    OnPropertyChanged("FileName");
                }
            }
        }

        // string ID
        private string m_ID = string.Empty;
        public string ID
        {
            get { return m_ID; }
            set
            {
                if (m_ID != value)
                {
                    m_ID = value;
                    // Call OnPropertyChanged whenever the property is updated
                    OnPropertyChanged("ID");
                }
            }
        }

        //检测日期
        private DateTime m_TestDate = DateTime.Now;
        /// <summary>
        /// Both dates default to the time the node is created until they are set.
        /// </summary>
        public DateTime TestDate
        {
            get { return m_TestDate; }
            set
            {
                if (m_TestDate != value)
                {
                    m_TestDate = value;
                    // Call OnPropertyChanged whenever the property is updated
                    OnPropertyChanged("TestDate");
                }
            }
        }

        //报告日期
        private DateTime m_ReportDate = DateTime.Now;
        public DateTime ReportDate
        {
            get { return m_ReportDate; }
            set
            {
                if (m_ReportDate != value)
                {
                    m_ReportDate = value;
                    // Call OnPropertyChanged whenever the property is updated
                    OnPropertyChanged("ReportDate");
                }
            }
        }

        //检测结果
        private string m_TestResult = string.Empty;

        public string TestResult
        {
            get { return m_TestResult; }
            set
            {
                if (m_TestResult != value)
                {
                    m_TestResult = value;
                    // Call OnPropertyChanged whenever the property is updated
                    OnPropertyChanged("TestResult");
                }
            }
        }

        /// <summary>
        /// 属性变化事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 回调函数
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a handler removed on another thread between the
            // null check and the call from turning into a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
