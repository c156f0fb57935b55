using System.Collections.ObjectModel;

namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// A play command of the menu: its caption, its type ("PlaybackAll", "PlaybackSlideShow",
    /// "PlaybackDigest"...), what it plays and, for slideshows, the slideshow settings.
    /// </summary>
    public class DiscPreviewCommand
    {
        private string m_commandCaption = string.Empty;
        private string m_commandType = string.Empty;
        private ObservableCollection<PlayContents> m_playContentsList;
        private DiscPreviewSliderShow m_sliderShowInfo;
        private object m_bitSource;

        public string CommandCaption
        {
            get { return m_commandCaption; }
            set { m_commandCaption = value; }
        }

        public string CommandType
        {
            get { return m_commandType; }
            set { m_commandType = value; }
        }

        public ObservableCollection<PlayContents> PlayContentsList
        {
            get { return m_playContentsList; }
            set { m_playContentsList = value; }
        }

        public DiscPreviewSliderShow SliderShowInfo
        {
            get { return m_sliderShowInfo; }
            set { m_sliderShowInfo = value; }
        }

        /// <summary>
        /// The command's help icon in the play menu (an image source of the UI).
        /// </summary>
        public object BitSource
        {
            get { return m_bitSource; }
            set { m_bitSource = value; }
        }
    }
}
