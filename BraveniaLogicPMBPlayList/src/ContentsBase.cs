/*
 * Base class for the metadata readers. Each subclass's GetContent returns one value per entry and
 * appends a matching number to Id, which starts as the empty list made in the constructor. The
 * base GetContent returns null, which callers treat as nothing found.
 */
using System.Collections;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// 基本的なメタデータを持たないContents用のベースクラス
    /// </summary>
    internal class ContentsBase : IContents
    {
        private ArrayList m_Id = null;

        public ArrayList Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// Id用のArrayList生成するコンストラクタ。
        /// </summary>
        internal ContentsBase()
        {
            this.Id = new ArrayList();
        }

        /// <summary>
        /// Contentsのメタデータを取得する
        /// </summary>
        /// <returns>メタデータの一覧</returns>
        public virtual ArrayList GetContent()
        {
            return null;
        }
    }

}
