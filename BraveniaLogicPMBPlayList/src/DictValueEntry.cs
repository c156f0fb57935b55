using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// Key文字列、仮Xmlのセットデータ。
    /// Xmlで登録しているパラメータを管理する。
    /// </summary>
    internal struct DictValueEntry
    {
        /// <summary>
        /// Key文字
        /// </summary>
        public string KEY;
        /// <summary>
        /// Xmlの値
        /// </summary>
        public XmlNode NODE;

        /// <summary>
        /// データ設定
        /// </summary>
        /// <param name="key">Key文字</param>
        /// <param name="node">Xml</param>
        internal DictValueEntry(string key, XmlNode node)
        {
            KEY = key;
            NODE = node;
        }

        /// <summary>
        /// キー文字、仮Xmlのセットデータがからであるか調べる
        /// </summary>
        public bool IsEmpty
        {
            // Empty only when the key is null or empty and the node is null; a kept key with a
            // null node is not empty.
            get { return string.IsNullOrEmpty(this.KEY) && null == this.NODE; }
        }
        /// <summary>
        /// 空のセットデータ
        /// </summary>
        internal static DictValueEntry Empty
        {
            // A new value each time; the struct has no shared state.
            get { return new DictValueEntry(string.Empty, null); }
        }

    }

}
