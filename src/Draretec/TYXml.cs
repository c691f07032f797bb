using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Draretec.GameData;
namespace Draretec
{
    public class TYXml
    {
        private const string dataFolder = "/UserFile/";
        #region Xml <-> object
        /// <summary>
        /// 把object序列化成Xml存在目录里面
        /// </summary>
        public static bool ObjectToXml(string name, object pObject)
        {
            if (pObject == null)
            {
                MonoBehaviour.print("error:object is null, so return");
                return false;
            }
            try
            {
                string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
                DirectoryInfo directoryInfo = new DirectoryInfo(dataPath + dataFolder);
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                }
                XmlSerializer serializer = new XmlSerializer(typeof(garden_set));
                using TextWriter textWriter = new StreamWriter(dataPath + dataFolder + name);
                serializer.Serialize(textWriter, pObject);
                textWriter.Close();
                return true;
            }
            catch (Exception e)
            {
                MonoBehaviour.print("create xml error:" + e.Message);
            }
            return false;
        }
        /// <summary>
        /// 把Xml反序列化成object
        /// </summary>
        public static garden_set XmlToObject(string name)
        {
            try
            {
                string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
                FileInfo info = new FileInfo(dataPath + dataFolder + name);
                if (info.Exists)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(garden_set));
                    using FileStream fileStream = new FileStream(dataPath + dataFolder + name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    garden_set garden = serializer.Deserialize(fileStream) as garden_set;
                    fileStream.Close();
                    return garden;
                }
                MonoBehaviour.print("xml is not exist, so return null");
            }
            catch (Exception e)
            {
                MonoBehaviour.print("load xml data error:" + e.Message);
            }
            return null;
        }
        #endregion

        #region delete/rename Xml
        /// <summary>
        /// 删除xml 文件
        /// </summary>
        public static bool DeleteXml(string name)
        {
            try
            {
                string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
                FileInfo info = new FileInfo(dataPath + dataFolder + name);
                if (!info.Exists)
                {
                    MonoBehaviour.print("xml is not exist");
                    return false;
                }
                info.Delete();
                return true;
            }
            catch (Exception e)
            {
                MonoBehaviour.print("delete error:" + e.Message);
            }
            return false;
        }
        #endregion
#if true

        ///------xml file to string
        public static string XmlToString(string name)
        {
            try
            {
                string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
                FileInfo info = new FileInfo(dataPath + dataFolder + name);
                if (info.Exists)
                {
                    FileStream fileStream = new FileStream(dataPath + dataFolder + name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    int fileSize = (int)fileStream.Length;  //得到文件流的长度
                    byte[] tempByteArray = new byte[fileSize];//声明一个byte数组
                    fileStream.Read(tempByteArray, 0, fileSize);//----读取文件流中的内容填充到byte数组中
                    fileStream.Close();//----关闭文件流
                    return Convert.ToBase64String(tempByteArray);
                }
                MonoBehaviour.print("xml is not exist, so return empty");
            }
            catch (Exception e)
            {
                MonoBehaviour.print("load xml data error:" + e.Message);
            }
            return string.Empty;
        }
        public static bool StringToXml(string name, string pStr)
        {
            try
            {
                string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
                byte[] bytes = Convert.FromBase64String(pStr);
                FileStream fs = new FileStream(dataPath + dataFolder + name, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                BinaryWriter bw = new BinaryWriter(fs, Encoding.UTF8);
                bw.Write(bytes);
                bw.Close();
                fs.Close();
                return true;
            }
            catch (Exception e)
            {
                MonoBehaviour.print("load xml data error:" + e.Message);
            }
            return false;
        }
#endif
        #region object to string
        public static string ObjectToString(object pObject)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(garden_set));
                StringWriter textWriter = new StringWriter();
                serializer.Serialize(textWriter, pObject);
                textWriter.Close();
                return textWriter.ToString();
            }
            catch (Exception e)
            {
                MonoBehaviour.print("xml error:" + e.Message);
            }
            return string.Empty;
        }
        public static garden_set StringToObject(string pStr)
        {
            try
            {
                MonoBehaviour.print(pStr);
                XmlSerializer serializer = new XmlSerializer(typeof(garden_set));
                MemoryStream stream = new MemoryStream(StringToUTF8ByteArray(pStr));
                garden_set garden = serializer.Deserialize(stream) as garden_set;
                stream.Close();
                return garden;
            }
            catch (Exception e)
            {
                MonoBehaviour.print("load xml data error:" + e.Message);
            }
            return null;
        }
        #endregion
        #region xml manager
        /// <summary>
        /// xml file exist
        /// </summary>
        public static bool XmlExist(string name)
        {
            string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            FileInfo info = new FileInfo(dataPath + dataFolder + name);
            if (info.Exists)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// rename xml file
        /// </summary>
        public static bool XmlRename(string oldName, string newName)
        {
            try
            {
                string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
                FileInfo info = new FileInfo(dataPath + dataFolder + oldName);
                if (info.Exists)
                {
                    Debug.Log(" dfdsdssdds   " + dataPath);
                    info.MoveTo(dataPath + dataFolder + newName);
                    return true;
                }
                MonoBehaviour.print("xml file does not exist");
            }
            catch (Exception e)
            {
                MonoBehaviour.print("some error occurred:" + e.Message);
            }
            return false;
        }
        /// <summary>
        /// 读取Xml文件
        /// </summary>
        public static string XmlGetNode(string name, string node, string childnode)
        {
            string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            dataPath = dataPath + dataFolder + name;
            if (!File.Exists(dataPath))
            {
                return string.Empty;
            }
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(dataPath);
                string path = "/garden_set/" + node;
                if (childnode != null)
                {
                    path = path + "/" + childnode;
                }
                XmlNode xn = xml.SelectSingleNode(path);
                if (xn != null)
                {
                    return xn.InnerText;
                }
            }
            catch (Exception e)
            {
                MonoBehaviour.print("some error occurred:" + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// 更新Xml Node
        /// </summary>
        public static bool XmlUpdateNode(string name, string node, string text)
        {
            string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            dataPath = dataPath + dataFolder + name;
            if (!File.Exists(dataPath))
            {
                return false;
            }
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(dataPath);
                XmlNode xmlnode = xml.SelectSingleNode("/garden_set/" + node);
                if (xmlnode != null)
                {
                    xmlnode.InnerText = text;
                    xml.Save(dataPath);
                    return true;
                }
            }
            catch (Exception e)
            {
                MonoBehaviour.print("some error occurred:" + e.Message);
            }
            return false;
        }

        /// <summary>
        /// 删掉一个节点
        /// </summary>
        public static bool XmlDeleteNode(string name, string node, string childnode, int index, string text)
        {
            string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            dataPath = dataPath + dataFolder + name;
            if (!File.Exists(dataPath))
            {
                return false;
            }
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(dataPath);

                XmlNode isPushedNode = xml.SelectSingleNode("/garden_set/isPushed");
                if (isPushedNode != null)
                {
                    isPushedNode.InnerText = "0";
                }
                XmlNode xmlnode = xml.SelectSingleNode("/garden_set");
                XmlNodeList xmlnodelist = xml.SelectNodes("/garden_set/" + node);
                if (xmlnode == null || xmlnodelist == null)
                {
                    return false;
                }
                foreach (XmlNode x in xmlnodelist)
                {
                    if (x.ChildNodes[index].InnerText == text)
                    {
                        xmlnode.RemoveChild(x);
                        xml.Save(dataPath);
                        break;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                MonoBehaviour.print("some error occurred:" + e.Message);
            }
            return false;
        }
        /// <summary>
        /// add practice node
        /// </summary>
        public static bool XmlAddNode(string name, string node)
        {
            string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            dataPath = dataPath + dataFolder + name;
            if (!File.Exists(dataPath))
            {
                return false;
            }
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(dataPath);
                XmlNode isPushNode = xml.CreateNode(XmlNodeType.Element, "practice_isPush", null);
                if (isPushNode != null)
                {
                    isPushNode.InnerText = "0";
                }

                XmlNode xmlnode = xml.SelectSingleNode("/garden_set/" + node);
                if (xmlnode != null)
                {
                    xmlnode.AppendChild(isPushNode);
                    xml.Save(dataPath);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                MonoBehaviour.print("some error occurred:" + e.Message);
            }
            return false;
        }
        /// <summary>
        /// node is exist
        /// </summary>
        public static bool NodeIsExist(string name, string node, string childnode)
        {
            string dataPath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            dataPath = dataPath + dataFolder + name;
            if (!File.Exists(dataPath))
            {
                return false;
            }
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.Load(dataPath);
            XmlNode xn;
            if (!String.IsNullOrEmpty(childnode))
            {
                xn = xml.SelectSingleNode("/garden_set/" + node + "/" + childnode);

            }
            else
            {
                xn = xml.SelectSingleNode("/garden_set/" + node);
            }
            if (xn == null)
            {
                return false;
            }
            return true;

        }
        #endregion
        #region comvert xml string to byte array
        public static string UTF8ByteArrayToString(byte[] characters)
        {
            return Encoding.UTF8.GetString(characters);
        }
        public static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            return Encoding.UTF8.GetBytes(pXmlString);
        }
        #endregion

        #region  stream
        /// <summary>
        ///stream to file
        /// stream:在.NET是指流对象，它可以将硬盘上的数据读取到内存中，也可以把内存中的数据写入到硬盘上一个指定扩展名的文件中
        /// </summary>
        public void StreamToFile(Stream stream, string fileName)
        {
            // 把 Stream 转换成 byte[] 
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);
            // 设置当前流的位置为流的开始 
            stream.Seek(0, SeekOrigin.Begin);
            // 把 byte[] 写入文件 
            FileStream fs = new FileStream(fileName, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(bytes);
            bw.Close();
            fs.Close();
        }
        /// <summary>
        /// file to stream
        /// </summary>
        public Stream FileToStream(string fileName)
        {
            // 打开文件 
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            // 读取文件的 byte[] 
            byte[] bytes = new byte[fileStream.Length];
            fileStream.Read(bytes, 0, bytes.Length);
            fileStream.Close();
            // 把 byte[] 转换成 Stream 
            return new MemoryStream(bytes);
        }
        #endregion
    }
    public class StringWriterUTF8 : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
