using System;
using System.Collections.Generic;
using System.Xml;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Reads the materials of a movie story project (.vmp, the vcm project XML that the movie story
    /// maker hands over with "/input"): each contents/material element names its file, and may
    /// carry the picture's orientation and a hand-set 3D type.
    /// </summary>
    public class VMPFileAnalyzer : IDisposable
    {
        private const string ELEMENT_CONTENTS = "contents";
        private const string ELEMENT_MATERIAL = "material";
        private const string ATTRIBUTE_FILE = "file";
        private const string ATTRIBUTE_ORIENTATION = "orientation";
        private const string ATTRIBUTE_MANUAL_3D_TYPE = "manualSet3DType";

        /// <summary>
        /// Fills vmpInfoList with the project's materials by file path; false when the file cannot
        /// be read or names no material.
        /// </summary>
        public bool VMPFileParser(string path, Dictionary<string, VMPContentInfo> vmpInfoList)
        {
            if (string.IsNullOrEmpty(path) || vmpInfoList == null)
            {
                return false;
            }
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            try
            {
                document.Load(path);
            }
            catch (Exception)
            {
                return false;
            }
            if (document.DocumentElement == null)
            {
                return false;
            }
            foreach (XmlNode contents in document.DocumentElement.ChildNodes)
            {
                if (contents.LocalName != ELEMENT_CONTENTS)
                {
                    continue;
                }
                foreach (XmlNode node in contents.ChildNodes)
                {
                    XmlElement material = node as XmlElement;
                    if (material == null || material.LocalName != ELEMENT_MATERIAL)
                    {
                        continue;
                    }
                    string file = material.GetAttribute(ATTRIBUTE_FILE);
                    if (string.IsNullOrEmpty(file))
                    {
                        continue;
                    }
                    VMPContentInfo info = new VMPContentInfo();
                    int orientation;
                    if (int.TryParse(material.GetAttribute(ATTRIBUTE_ORIENTATION), out orientation))
                    {
                        info.m_Orientation = orientation;
                    }
                    string manual3DType = material.GetAttribute(ATTRIBUTE_MANUAL_3D_TYPE);
                    info.m_ManualSet3DType = string.IsNullOrEmpty(manual3DType) ? null : manual3DType;
                    vmpInfoList[file] = info;
                }
            }
            return vmpInfoList.Count > 0;
        }

        /// <summary>
        /// The analyzer keeps nothing open between calls.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
