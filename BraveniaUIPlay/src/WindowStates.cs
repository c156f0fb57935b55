using System.Windows;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Size and state of the player window, as kept in PlayParam and saved in the registry.
    /// </summary>
    public class WindowStates
    {
        private double m_width = 640;
        private double m_height = 520;
        private WindowState m_windowState = WindowState.Normal;

        public double Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public double Height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public WindowState WindowState
        {
            get { return m_windowState; }
            set { m_windowState = value; }
        }
    }
}
