using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PbCore
{
    /// <summary>
    /// Reads a photo manager playlist: a property-list XML whose top dict starts with the
    /// contentsgrouplist key, each file entry carrying its path under a "path" key.
    /// </summary>
    public sealed class PlayListBuilder
    {
        private const string CONTENTS_GROUP_LIST_KEY = "contentsgrouplist";
        private const string PATH_KEY = "path";

        private string m_xmlFile;

        public PlayListBuilder(string xmlFile)
        {
            m_xmlFile = xmlFile;
        }

        public void Reset(string xmlFile)
        {
            m_xmlFile = xmlFile;
        }

        /// <summary>
        /// The playlist, or null when the file is missing or is no playlist.
        /// </summary>
        public IPlayList Build()
        {
            if (!File.Exists(m_xmlFile))
            {
                return null;
            }
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(m_xmlFile);

            XmlNode rootDict = document.DocumentElement.SelectSingleNode("dict");
            XmlNode firstKey = (rootDict == null) ? null : rootDict.SelectSingleNode("key");
            if (firstKey == null || CONTENTS_GROUP_LIST_KEY != firstKey.InnerText.Trim().ToLower())
            {
                return null;
            }

            List<string> files = new List<string>();
            foreach (XmlNode key in rootDict.SelectNodes(".//key"))
            {
                XmlNode value = key.NextSibling;
                while (value != null && value.NodeType != XmlNodeType.Element)
                {
                    value = value.NextSibling;
                }
                if (PATH_KEY == key.InnerText.Trim().ToLower() && value != null && "string" == value.Name)
                {
                    files.Add(value.InnerText.Trim());
                }
            }
            return new PlayList(files.ToArray());
        }

        private sealed class PlayList : IPlayList
        {
            private string[] m_Files;

            public PlayList(string[] files)
            {
                m_Files = files;
            }

            public string[] ReadFiles()
            {
                return m_Files;
            }
        }
    }
}
