/*
 * Static helpers that write an object of any type to an XML file and read it back with
 * XmlSerializer. T must be a type XmlSerializer can handle, and the same T should be used for
 * saving and loading.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace OBDATEC
{
    public class XMLHelper
    {
        /// <summary>
        /// 保存为XML
        /// </summary>
        public static Boolean SaveObjAsXml<T>(T obj, string fileName)
        {
            try
            {
                // FileMode.Create makes a new file or truncates an existing one before writing.
                using (FileStream fs = new FileStream(fileName, FileMode.Create))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    ///序列化对象
                    xs.Serialize(fs, obj);
                    fs.Close();
                }
                // Errors are printed and rethrown, so the method either returns true or throws; it
                // never returns false.
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

        }

        /// <summary>
        /// 解析XML
        /// </summary>
        public static T DecodeXML<T>(string fileName)
        {
            try
            {
                // A missing file is not treated as an error: the caller gets default(T), which is
                // null for reference types.
                if(File.Exists(fileName))
                { 
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        XmlSerializer xs = new XmlSerializer(typeof(T));
                 
                        T newT = (T)xs.Deserialize(fs);
                        fs.Close();
                        return newT;
                    }
                }
                else
                {
                    return default(T);
                }
                
             
            }
            catch (Exception e)
            {
                // Only the message is printed before the exception is passed on to the caller.
                Console.WriteLine(e.Message);
                throw;
            }

        }

    }
}
