/*
 * Writes and reads settings as XML elements that hold text. The int and color overloads convert to
 * text and defer to the string versions, and the readers report whether a usable value was found.
 */
using System.Xml;

namespace OBDATEC.Tools
{
    /// <summary>
    /// 配置文件的读写
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// 在父节点下写入一个值
        /// </summary>
        public static XmlElement CreateElement(XmlDocument doc, XmlElement parent, string name, string value)
        {
            XmlElement element = doc.CreateElement(name);
            // Null is written as empty text, which the color reader treats as missing.
            element.InnerText = value ?? "";
            parent.AppendChild(element);
            return element;
        }

        public static XmlElement CreateElement(XmlDocument doc, XmlElement parent, string name, int value)
        {
            return CreateElement(doc, parent, name, value.ToString());
        }

        public static XmlElement CreateElement(XmlDocument doc, XmlElement parent, string name, System.Windows.Media.Color value)
        {
            return CreateElement(doc, parent, name, value.ToString());
        }

        /// <summary>
        /// 在节点的子孙中查找并读出一个值
        /// </summary>
        public static bool GetElementValue(XmlElement node, string name, out string value)
        {
            // Searches all descendants, not just direct children, and takes the first match in
            // document order. A missing name gives an empty string and false.
            XmlNodeList list = node.GetElementsByTagName(name);
            value = list.Count > 0 ? list[0].InnerText : "";
            return list.Count > 0;
        }

        public static bool GetElementValue(XmlElement node, string name, out int value)
        {
            string str;
            value = 0;
            // Returns false for a missing element or unparsable text such as "12a"; value is 0 in
            // both cases.
            return GetElementValue(node, name, out str) && int.TryParse(str, out value);
        }

        public static bool GetElementValue(XmlElement node, string name, out System.Windows.Media.Color value)
        {
            string str;
            value = System.Windows.Media.Colors.Black;
            if (!GetElementValue(node, name, out str) || str == "")
            {
                return false;
            }
            // Accepts any text that the WPF ColorConverter parses, including the #AARRGGBB form
            // that Color.ToString writes.
            value = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(str);
            return true;
        }
    }
}
