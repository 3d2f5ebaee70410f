/*
 * Holds the drawing settings for wave plots: one color and one thickness per wave, kept as two
 * parallel lists matched by index, plus the mid-line color, the mid-line thickness and a Decimal
 * value. The three scalar settings raise PropertyChanged when set through their properties. The
 * list setters, Copy and Read write the backing fields directly and raise nothing. Save writes
 * everything under a new DisplaySetting element using indexed names such as WaveClr0 and
 * WaveThin0, and Read rebuilds the lists from the same names, so the naming in the two methods
 * must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Media;
using System.Xml;


namespace OBDATEC
{
    /// <summary>
    /// 声波数据的显示属性，包括横纵坐标点之间的分割值、起始点以及最终显示的起始值.
    /// </summary>
    public class DisplaySet : INotifyPropertyChanged
    {

        /// <summary>
        /// Wave colors by wave index; entry i pairs with entry i of _waveThin.
        /// </summary>
        private List<System.Windows.Media.Color> _waveClr = new List<System.Windows.Media.Color>();

        public List<System.Windows.Media.Color> WaveClr
        {
            get { return _waveClr; }
            set
            {
                // Compares by reference, so assigning the same list instance does nothing, and no
                // change notification is raised in either case.
                if (_waveClr != value)
                {
                    _waveClr = value;
                }
            }
        }

        /// <summary>
        /// Line thickness per wave; both default waves start at 0.
        /// </summary>
        private List<int> _waveThin = new List<int>();

        public List<int> WaveThin
        {
            get { return _waveThin; }
            set
            {
                if (_waveThin != value)
                {
                    _waveThin = value;
                }
            }
        }

        private System.Windows.Media.Color _midLineClr = Colors.Black;


        public System.Windows.Media.Color MidLineClr
        {
            get { return _midLineClr; }
            set
            {
                if (_midLineClr != value)
                {
                    _midLineClr = value;
                    // The name string must match the property name for bindings to pick up the
                    // change.
                    OnPropertyChanged("MidLineClr");
                }
            }
        }

        private int _midLineThin = 0;

        public int MidLineThin
        {
            get { return _midLineThin; }
            set
            {
                if (_midLineThin != value)
                {
                    _midLineThin = value;
                    OnPropertyChanged("MidLineThin");
                }
            }
        }

        private int _decimal = 2;

        public int Decimal
        {
            get { return _decimal; }
            set
            {
                if (_decimal != value)
                {
                    _decimal = value;
                    OnPropertyChanged("Decimal");
                }
            }
        }

        /// <summary>
        /// Starts with two waves: index 0 is blue and index 1 is red, both with thickness 0.
        /// </summary>
        public DisplaySet()
        {
            _waveClr.Add(System.Windows.Media.Colors.Blue);
            _waveClr.Add(System.Windows.Media.Colors.Red);

            _waveThin.Add(0);
            _waveThin.Add(0);
        }

        public DisplaySet(DisplaySet other)
        {
            Copy(other);
        }

        /// <summary>
        /// Builds new lists from the source's lists, so later edits to either instance's lists do
        /// not reach the other. Fields are set directly, so no PropertyChanged is raised.
        /// </summary>
        public void Copy(DisplaySet other)
        {
            _waveClr = new List<System.Windows.Media.Color>(other.WaveClr);
            _waveThin = new List<int>(other.WaveThin);
            _midLineClr = other.MidLineClr;
            _midLineThin = other.MidLineThin;
            _decimal = other.Decimal;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="xmlRoot"></param>
        public void Save(XmlDocument xml, XmlElement xmlRoot)
        {

            XmlElement xn = xml.CreateElement("DisplaySetting");
            xmlRoot.AppendChild(xn);

            // The count is written first so Read knows how many indexed entries to fetch. For
            // example, two waves give WaveClr0, WaveThin0, WaveClr1 and WaveThin1.
            Tools.XmlHelper.CreateElement(xml, xn, "WaveSetCount", _waveClr.Count);
            for (int i = 0; i < _waveClr.Count; i++)
            {
                Tools.XmlHelper.CreateElement(xml, xn, "WaveClr" + i, _waveClr[i]);
                Tools.XmlHelper.CreateElement(xml, xn, "WaveThin" + i, _waveThin[i]);
            }
            Tools.XmlHelper.CreateElement(xml, xn, "MidLineClr", _midLineClr);
            Tools.XmlHelper.CreateElement(xml, xn, "MidLineThin", _midLineThin);
            Tools.XmlHelper.CreateElement(xml, xn, "Decimal", _decimal);

        }

        public void Read(XmlNodeList nodes)
        {
            // This fallback node is only read if a match is found below. If nothing matches, every
            // setting keeps its current value.
            XmlElement xmlnode = nodes[0] as XmlElement;
            bool IsFind = false;
            for (int i = 0; i < nodes.Count; i++)
            {
                // Picks the first node whose last child is named DisplaySetting, the element name
                // Save appends, and reads the values from that node.
                if ((nodes[i] as XmlElement).LastChild.Name == "DisplaySetting")
                {
                    xmlnode = nodes[i] as XmlElement;
                    IsFind = true;
                    break;
                }
            }
            if (IsFind)
            {

                int count = 0;
                Tools.XmlHelper.GetElementValue(xmlnode, "WaveSetCount", out count);

                // Both lists are replaced rather than appended to, so the result holds exactly
                // count waves. With a count of 0, both lists end up empty.
                _waveClr = new List<System.Windows.Media.Color>();
                _waveThin = new List<int>();
                for (int i = 0; i < count; i++)
                {
                    System.Windows.Media.Color clr;
                    Tools.XmlHelper.GetElementValue(xmlnode, "WaveClr" + i, out clr);

                    int thickness = 0;
                    Tools.XmlHelper.GetElementValue(xmlnode, "WaveThin" + i, out thickness);

                    _waveClr.Add(clr);
                    _waveThin.Add(thickness);
                }
                Tools.XmlHelper.GetElementValue(xmlnode, "MidLineClr", out _midLineClr);
                Tools.XmlHelper.GetElementValue(xmlnode, "MidLineThin", out _midLineThin);
                Tools.XmlHelper.GetElementValue(xmlnode, "Decimal", out _decimal);
                
            }
            
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
