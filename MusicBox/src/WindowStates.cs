namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The music box window's size and state, kept between openings (0 means the default size).
    /// </summary>
    public class WindowStates
    {
        private int m_width;
        private int m_height;
        private MaximizedStatus m_maximized = MaximizedStatus.Normal;

        public int Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public int Height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public MaximizedStatus Maximized
        {
            get { return m_maximized; }
            set { m_maximized = value; }
        }
    }
}
