/*
 * A list of Dict objects built from the dict children of one XML node, each parsed with the same
 * key filter. The readers step through it by index to reach groups and entries.
 */
using System.Collections.Generic;
using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// DictデータをReferenceTypeの配列にまとめ、解析する
    /// </summary>
    internal class DictArray : List<Dict>, IXmlAnalyzer
    {

        /// <summary>
        /// 解析対象のXmlNode
        /// </summary>
        private XmlNode m_AnalyzeNode = null;

        /// <summary>
        /// XmlNodeのリストに登録するkey文字
        /// </summary>
        private string[] m_validArray = null;

        /// <summary>
        /// 解析対象のXmlNodeを返す
        /// </summary>
        public XmlNode AnalyzeNode
        {
            get { return this.m_AnalyzeNode; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="arrayNode">解析対象のXmlNode</param>
        public DictArray(XmlNode arrayNode)
            : this(arrayNode, null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="arrayNode">解析対象のXmlNode</param>
        /// <param name="validArray">XmlNodeのリストに登録するkey文字</param>
        public DictArray(XmlNode arrayNode, string[] validArray)
        {
            this.m_AnalyzeNode = arrayNode;
            this.m_validArray = validArray;
        }

        /// <summary>
        /// 文字を取得する
        /// </summary>
        public void Analyze()
        {
            // A null node, such as the missing value after a trailing key, leaves the list empty.
            if (null == m_AnalyzeNode)
            {
                return;
            }

            // Only direct children named dict, in any case, are taken, and other nodes are
            // skipped. Each call appends again, so Analyze should run only once per instance.
            for (int i = 0; i < m_AnalyzeNode.ChildNodes.Count; i++)
            {
                XmlNode dictNode = m_AnalyzeNode.ChildNodes[i];
                if (NodeFormater.IsDictNode(dictNode))
                {
                    // The filter array is shared by reference; once this Dict is analyzed, later
                    // changes to the array do not affect it.
                    Dict dict = new Dict(dictNode, m_validArray);
                    dict.Analyze();
                    base.Add(dict);
                }
            }
        }

     }

}
