/*
 * Parses one dict element into an ordered list of DictValueEntry pairs, each pairing a key's text
 * with the node that follows it. Subclasses choose which keys are kept by overriding
 * IsUseaebleItem; the default accepts the keys in KeyFormater.
 */
using System.Collections;
using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// XML解析の基底クラス
    /// </summary>
    internal class XmlAnalyzerBase : IXmlAnalyzer
    {

        /// <summary>
        /// XmlNodeのリスト
        /// </summary>
        private ArrayList m_ValueList = null;

        /// <summary>
        /// 解析対象のXmlNode
        /// </summary>
        private XmlNode m_AnalyzeNode = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="analyzeNode">解析対象のXmlNode</param>
        protected XmlAnalyzerBase(XmlNode analyzeNode)
        {
            m_AnalyzeNode = analyzeNode;
            m_ValueList = new ArrayList();
        }


        /// <summary>
        /// XmlNodeのリスト
        /// </summary>
        public ArrayList ValueList
        {
            get { return this.m_ValueList; }
        }

        /// <summary>
        /// 解析対象のXmlNode
        /// </summary>
        public XmlNode AnalyzeNode
        {
            get { return this.m_AnalyzeNode; }
        }


        /// <summary>
        /// XmlNodeのリストを生成する
        /// </summary>
        public void Analyze()
        {
            /// 解析対象のXmlNodeがnull以外であるか確認する
            if (null == m_AnalyzeNode)
            {
                return;
            }

            /// dictノードであるか確認する
            if (!NodeFormater.IsDictNode(m_AnalyzeNode))
            {
                // Anything other than a dict element yields an empty list.
                return;
            }

            for (int index = 0; index < m_AnalyzeNode.ChildNodes.Count; index++)
            {
                XmlNode keyNode = m_AnalyzeNode.ChildNodes[index];

                /// keyノードであるか確認する
                if (!NodeFormater.IsKeyNode(keyNode))
                {
                    continue;
                }
                else
                {
                    // The value is the very next child node, and stepping past it here keeps it
                    // from being read as a key. A key that is the last child pairs with null.
                    index++;
                }
                /// XmlNodeのリストに追加する
                DictValueEntry retData = PrepareItem(keyNode, m_AnalyzeNode.ChildNodes[index]);
                // Rejected keys come back as Empty and are dropped, so ValueList[0] is the first
                // accepted key, which the readers rely on. Calling Analyze again appends
                // duplicates.
                if (!(retData.IsEmpty))
                {
                    m_ValueList.Add(retData);
                }
            }
        }

        /// <summary>
        /// リストに登録を行うキーノードであるか確認する
        /// </summary>
        /// <param name="keyNode">キーノード</param>
        /// <returns>登録できる場合true</returns>
        protected virtual bool IsUseaebleItem(XmlNode keyNode)
        {
            return KeyFormater.IsUseable(keyNode.InnerText);
        }

        /// <summary>
        /// リストに登録する情報を整える
        /// </summary>
        /// <param name="keyNode">キーノード</param>
        /// <param name="valueNode">バリューノード</param>
        /// <returns>キーノードの文字列とバリューノードのXmlNode</returns>
        protected virtual DictValueEntry PrepareItem(XmlNode keyNode, XmlNode valueNode)
        {
            if (IsUseaebleItem(keyNode))
            {
                // KEY keeps the key text as written, not lowered.
                return new DictValueEntry(keyNode.InnerText, valueNode);
            }
            return DictValueEntry.Empty;
        }
    }

}
