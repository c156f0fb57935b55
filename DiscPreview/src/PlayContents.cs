using System.Collections.ObjectModel;
using Bravenia.Utility;

namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// What a play command plays: Count items of a playlist's contents (ContentDef) from index
    /// From, starting playback at StartPoint.
    /// </summary>
    public class PlayContents
    {
        private ObservableCollection<PartsContenDef> m_contentDef;
        private int m_from;
        private int m_count;
        private int m_startPoint;

        public ObservableCollection<PartsContenDef> ContentDef
        {
            get { return m_contentDef; }
            set { m_contentDef = value; }
        }

        public int From
        {
            get { return m_from; }
            set { m_from = value; }
        }

        public int Count
        {
            get { return m_count; }
            set { m_count = value; }
        }

        public int StartPoint
        {
            get { return m_startPoint; }
            set { m_startPoint = value; }
        }
    }
}
