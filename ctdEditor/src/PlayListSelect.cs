using System.Collections;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// Recode selected play list
    /// </summary>
    public class PlayListSelect
    {
        /// <summary>
        /// A new instance has an empty list, UnknownType as the type and 0 as the number.
        /// </summary>
        public PlayListSelect()
        {
            m_playListSelectArray = new ArrayList();
        }

        /// <summary>
        /// current select playlist type
        /// </summary>
        public ContentEditPlayListType PlayListType
        {
            get { return m_playListType; }
            set { m_playListType = value; }
        }
        /// <summary>
        /// current select playlist number
        /// </summary>
        public int SelectPlayListNo
        {
            get { return m_selectPlayListNo; }
            set { m_selectPlayListNo = value; }
        }
        /// <summary>
        /// all of selected playlist
        /// </summary>
        public ArrayList PlayListSelectArray
        {
            get { return m_playListSelectArray; }
            // The setter accepts null, so readers cannot assume the list exists after an
            // assignment.
            set { m_playListSelectArray = value; }
        }

        /// <summary>
        /// current select playlist type
        /// </summary>
        private ContentEditPlayListType m_playListType = ContentEditPlayListType.UnknownType;
        /// <summary>
        /// current select playlist number
        /// </summary>
        private int m_selectPlayListNo = 0;
        /// <summary>
        /// all of selected playlist
        /// </summary>
        private ArrayList m_playListSelectArray;
    }
}
