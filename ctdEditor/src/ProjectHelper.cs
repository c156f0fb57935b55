/*
 * Decides whether a file is a BD-J project by loading it as XML and checking whether any
 * discInformation element, anywhere in the document, has a type attribute exactly equal to "BD-J".
 * A null or empty path, an unreadable or malformed file, or any other exception gives false.
 */
using System;
using System.Xml;

namespace Bravenia.UI.Base
{
    public class ProjectHelper
    {
        private const string DISCINFORMATION = "discInformation";
        private const string BDJ = "BD-J";
        private const string TYPE = "type";

        public static bool IsBDJProjectFile(string filePath)
        {
            bool bResult = false;

            if (string.IsNullOrEmpty(filePath))
            {
                bResult = false;
            }
            else
            {
                try
                {
                    XmlDocument doc = null;

                    doc = new XmlDocument();
                    // A null resolver keeps the loader from fetching external DTDs or entities
                    // that the file references.
                    doc.XmlResolver = null;
                    doc.Load(filePath);

                    XmlNodeList list = doc.GetElementsByTagName(DISCINFORMATION);

                    foreach (XmlNode node in list)
                    {
                        if (BDJ.Equals(node.Attributes[TYPE].Value))
                        {
                            bResult = true;
                            break;
                        }
                    }
                }
                catch
                {
                    bResult = false;
                }
            }
            return bResult;
        }
    }
}
