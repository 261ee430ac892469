/*
 * Reads and rewrites the kernelwebserviceurl entry among the add elements of an XML configuration
 * file located by appending its name to the application's base folder. GetServerName finds that
 * entry and extracts the host part of its URL with GetName, while SaveConfig replaces the entry's
 * value with a new address and saves the file over itself. Both stop at the first add element
 * whose key matches, ignoring case.
 */
using System;
using System.Xml;

namespace SCM.Common
{
    /// <summary>
    /// Web.Config文件操作类
    /// </summary>
    public class ConfigOperate
    {
        /// <summary>
        /// 获得Config中的服务器名称
        /// </summary>
        /// <returns></returns>
       public string  GetServerName(string  ConfigName)
        {
            // Stays empty when no add element has the matching key.
            string serverName = string.Empty; 

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            //xml文件路径
            string file = AppDomain.CurrentDomain.BaseDirectory.ToString() + ConfigName;

            xDoc.Load(file);
            //得到WebConfig的APPSETTING中的节点
            XmlNodeList nodes = xDoc.GetElementsByTagName("add");

            //查找Server地址节点
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlAttribute key = nodes[i].Attributes["key"];
                // Every add element in the document is searched, not only those under appSettings.
                if (key != null && key.Value.ToLower() == "kernelwebserviceurl")
                {
                    key = nodes[i].Attributes["value"];
                    serverName = GetName(key.Value);
                    break;
                }
            }
            return serverName;  
        
        }
        /// <summary>
        /// 服务器地址保存到config配置文件
        /// </summary>
        /// <param name="ConnenctionString"></param>
       public  void SaveConfig(string ConnenctionString, string ConfigName)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            //xml文件路径
            string file = AppDomain.CurrentDomain.BaseDirectory.ToString() + ConfigName;

            xDoc.Load(file);
            //得到WebConfig的APPSETTING中的节点
            XmlNodeList nodes = xDoc.GetElementsByTagName("add");

            //通过追加的字段对Server地址重新赋值
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlAttribute key = nodes[i].Attributes["key"];
                if (key != null && key.Value.ToLower() == "kernelwebserviceurl")
                {
                    key = nodes[i].Attributes["value"];
                    key.Value = ConnenctionString;
                    break;
                }
            }
     
            // Written back even when no entry matched, in which case the content is unchanged.
            xDoc.Save(file);   
        }

        /// <summary>
        /// 解析出Server服务器名称
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
      public string    GetName(string url)
        { 
            string serverName =string.Empty;
            //得到第一个斜杠的位置
            int firstIndex = url.IndexOf("//") + 1;
            //找到第二个斜杠的位置
            int secondIndex = url.IndexOf("/", firstIndex + 1);
            // Without a slash after the host the host runs to the end.
            if (secondIndex < 0) secondIndex = url.Length;
            serverName = url.Substring(firstIndex + 1, secondIndex - firstIndex - 1);
    
            return serverName;
        }
    }
}
