/*
 * Plain settings holder: each property stores or returns its field with no checks and no change
 * notification.
 */
using System.Collections.ObjectModel;

namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// Slideshow settings of a play command: time per picture (ms), background music, shuffle.
    /// </summary>
    public class DiscPreviewSliderShow
    {
        /// <summary>
        /// No range is enforced, so a zero or negative time is stored as given.
        /// </summary>
        private long m_playTime;
        /// <summary>
        /// Starts as an empty collection, so readers need no null check unless the setter assigns
        /// null.
        /// </summary>
        private ObservableCollection<DiscPreviewAudio> m_audioList = new ObservableCollection<DiscPreviewAudio>();
        private bool m_isUseShuffle;

        public long PlayTime
        {
            get { return m_playTime; }
            set { m_playTime = value; }
        }

        public ObservableCollection<DiscPreviewAudio> AudioList
        {
            get { return m_audioList; }
            set { m_audioList = value; }
        }

        public bool isUseShuffle
        {
            get { return m_isUseShuffle; }
            set { m_isUseShuffle = value; }
        }
    }
}
