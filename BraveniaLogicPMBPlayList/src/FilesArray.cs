/*
 * Collects file paths from one files node into this list of strings: a string node gives one path,
 * an array node gives one per string child and one per dict child carrying the PATH key, and any
 * other node gives none. The constructor only stores the node, so GetMainItem returns an empty
 * string until Analyze has run.
 */
using System.Collections.Generic;
using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// filesノードを解析し、ファイルのパスを取得する
    /// </summary>
    internal class FilesArray : List<string>, IXmlAnalyzer
    {
        private XmlNode m_AnalyzeNode = null;

        public XmlNode AnalyzeNode
        {
            get { return this.m_AnalyzeNode; }
        }

        internal FilesArray(XmlNode filesNode)
        {
            this.m_AnalyzeNode = filesNode;
        }

        /// <summary>
        /// files の値（パスの string、または string / path を持つ dict の array）からパスを集める
        /// </summary>
        public void Analyze()
        {
            if (null == m_AnalyzeNode)
            {
                return;
            }
            if (NodeFormater.IsStringNode(m_AnalyzeNode))
            {
                // A single string node yields exactly one path and stops.
                base.Add(m_AnalyzeNode.InnerText);
                return;
            }
            if (!NodeFormater.IsArrayNode(m_AnalyzeNode))
            {
                return;
            }
            // Built once and shared by every dict child below.
            string[] pathKey = { KeyFormater.PATH };
            for (int i = 0; i < m_AnalyzeNode.ChildNodes.Count; i++)
            {
                XmlNode itemNode = m_AnalyzeNode.ChildNodes[i];
                if (NodeFormater.IsStringNode(itemNode))
                {
                    base.Add(itemNode.InnerText);
                }
                else if (NodeFormater.IsDictNode(itemNode))
                {
                    Dict pathDict = new Dict(itemNode, pathKey);
                    pathDict.Analyze();
                    // A dict child without a value, or whose entry has no node, adds nothing; it
                    // is skipped, not treated as an error.
                    if (0 < pathDict.ValueList.Count)
                    {
                        DictValueEntry pathEntry = (DictValueEntry)pathDict.ValueList[0];
                        if (null != pathEntry.NODE)
                        {
                            base.Add(pathEntry.NODE.InnerText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 主ファイル（最初のファイル）のパスを取得する
        /// </summary>
        internal string GetMainItem()
        {
            if (0 < base.Count)
            {
                return base[0];
            }
            return string.Empty;
        }
    }
}
