/*
 * Parses a dict element and keeps only key/value pairs whose key passes a filter. The filter is
 * the given key array, compared without regard to case, or KeyFormater's fixed key list when no
 * array is given.
 */
using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// Dictノードを解析する
    /// </summary>
    internal class Dict : XmlAnalyzerBase
    {
        /// <summary>
        /// XmlNodeリストに登録できるKeyの配列
        /// </summary>
        private string[] m_validArray = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="analyzeNode">解析するXmlNode</param>
        internal Dict(XmlNode analyzeNode)
            : this(analyzeNode, null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="analyzeNode">解析するXmlNode</param>
        /// <param name="validArray">XmlNodeのリストに登録できるKeyの配列</param>
        internal Dict(XmlNode analyzeNode, string[] validArray)
            : base(analyzeNode)
        {
            m_validArray = validArray;
        }

        #region override XmlAnalyzerBase

        /// <summary>
        /// リストに登録を行うキーノードの評価を行う
        /// </summary>
        /// <param name="keyNode">キーノード</param>
        /// <returns>登録できる場合true</returns>
        protected override bool IsUseaebleItem(XmlNode keyNode)
        {
            // A non-null but empty array accepts no key at all, because IsValid finds nothing to
            // match.
            if (null != m_validArray)
            {
                return KeyFormater.IsValid(m_validArray, keyNode.InnerText);
            }
            return base.IsUseaebleItem(keyNode);
        }

        #endregion override XmlAnalyzerBase

    }

}
