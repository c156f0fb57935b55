/*
 * Holds the transition list, the chosen transition index, the music files and the picture options
 * for the settings window. The setters store what they are given without checking the index
 * against the list.
 */
using System.Collections;
using System.Collections.ObjectModel;

namespace Bravenia.Model
{
    /// <summary>
    /// The slideshow settings as the settings window edits them: the transitions offered, the one
    /// chosen, the music and the picture options.
    /// </summary>
    public class SlideShowCollection
    {
        private ObservableCollection<SlideShowData> m_transitionList = new ObservableCollection<SlideShowData>();
        private uint m_currentTransitionIndex;
        private ArrayList m_audioFile = new ArrayList();

        public uint PictureSpan { get; set; }
        public bool AutoAdjust { get; set; }
        public bool UseCaption { get; set; }
        public bool RandomTransition { get; set; }
        public bool ShufValue { get; set; }

        /// <summary>
        /// Replaces the list instead of appending to it, and keeps the same collection object, so
        /// the caller's later edits show here.
        /// </summary>
        public void AddItem(ObservableCollection<SlideShowData> transitionList)
        {
            m_transitionList = transitionList;
        }

        public ObservableCollection<SlideShowData> GetSlideShowCollection()
        {
            return m_transitionList;
        }

        public void SetCurrentTransitionIndex(uint index)
        {
            m_currentTransitionIndex = index;
        }

        public uint GetCurrentTransitionIndex()
        {
            return m_currentTransitionIndex;
        }

        /// <summary>
        /// Stores the caller's ArrayList itself, so a null passed in here comes back as null from
        /// GetAudioFile.
        /// </summary>
        public void SetAudioFile(ArrayList audioFile)
        {
            m_audioFile = audioFile;
        }

        public ArrayList GetAudioFile()
        {
            return m_audioFile;
        }
    }
}
