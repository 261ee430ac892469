// Stand-in for the maker's application server: the folder where the stand-in's server proxies
// keep the server's data, and the plain XML row files they read and write (see the README).
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Xml;

namespace NG.Windows.Runtime
{
    public static class RuntimeData
    {
        private static string folder;

        /// <summary>
        /// The data folder. Unless set, it is the "runtimeDataFolder" app setting (relative to the
        /// program's folder, or absolute), or "RuntimeData" beside the program.
        /// </summary>
        public static string Folder
        {
            get
            {
                if (folder == null)
                {
                    string setting = ConfigurationManager.AppSettings["runtimeDataFolder"];
                    folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                        string.IsNullOrEmpty(setting) ? "RuntimeData" : setting);
                }
                return folder;
            }
            set { folder = value; }
        }

        /// <summary>
        /// Reads a row file: each child element of the root is a row, its attributes the columns.
        /// A missing file gives a table with the columns and no rows.
        /// </summary>
        internal static DataTable ReadTable(string fileName, params string[] columns)
        {
            DataTable table = new DataTable(Path.GetFileNameWithoutExtension(fileName));
            foreach (string column in columns) table.Columns.Add(column, typeof(string));

            string file = Path.Combine(Folder, fileName);
            if (!File.Exists(file)) return table;

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(file);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element) continue;
                DataRow row = table.NewRow();
                foreach (string column in columns)
                {
                    XmlAttribute attribute = node.Attributes[column];
                    if (attribute != null) row[column] = attribute.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Writes a table back in the same row format, one element named rowName per row.
        /// </summary>
        internal static void WriteTable(string fileName, string rowName, DataTable table)
        {
            Directory.CreateDirectory(Folder);
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement(table.TableName);
            document.AppendChild(root);
            foreach (DataRow row in table.Rows)
            {
                XmlElement element = document.CreateElement(rowName);
                foreach (DataColumn column in table.Columns)
                {
                    if (row[column] != DBNull.Value) element.SetAttribute(column.ColumnName, row[column].ToString());
                }
                root.AppendChild(element);
            }
            document.Save(Path.Combine(Folder, fileName));
        }
    }
}
