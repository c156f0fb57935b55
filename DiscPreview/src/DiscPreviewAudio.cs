namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// A background music file of a slideshow.
    /// </summary>
    public class DiscPreviewAudio
    {
        private string m_contentPath = string.Empty;

        public string ContentPath
        {
            get { return m_contentPath; }
            set { m_contentPath = value; }
        }
    }
}
