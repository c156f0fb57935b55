namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Whether a row matched the search key; the receiver sets IsCancel to stop the search.
    /// </summary>
    public class FileSearchMatchingParam
    {
        private bool m_isMatched;
        private bool m_isCancel;

        public FileSearchMatchingParam(bool isMatched)
        {
            m_isMatched = isMatched;
        }

        public bool IsMatched
        {
            get { return m_isMatched; }
        }

        public bool IsCancel
        {
            get { return m_isCancel; }
            set { m_isCancel = value; }
        }
    }
}
