using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace PbCore
{
    /// <summary>
    /// The scenes of the made timeline, with the ones playing at the frame last looked for.
    /// </summary>
    public class SourceAdvanceCollection : ObservableCollection<SourceAdvance>
    {
        private List<SourceAdvance> m_PlayingList = new List<SourceAdvance>();

        public List<SourceAdvance> PlayingList
        {
            get { return m_PlayingList; }
        }

        /// <summary>
        /// Marks the scenes that cover the frame as playing (in timeline order) and the others not.
        /// </summary>
        public void FindPlayItem(ulong frame)
        {
            m_PlayingList.Clear();
            foreach (SourceAdvance source in this)
            {
                ulong begin = source.TimelineRange.FrameBegin;
                bool playing = frame >= begin && frame < begin + source.TimelineRange.FrameDuration;
                source.IsPlaying = playing ? Visibility.Visible : Visibility.Hidden;
                if (playing)
                {
                    m_PlayingList.Add(source);
                }
            }
        }

        public void ClearPlayList()
        {
            foreach (SourceAdvance source in m_PlayingList)
            {
                source.IsPlaying = Visibility.Hidden;
            }
            m_PlayingList.Clear();
        }
    }
}
