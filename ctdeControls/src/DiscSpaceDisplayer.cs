using System.Windows.Controls;

namespace Bravenia.UI.ctdeControls
{
    /// <summary>
    /// The disc space line at the foot of the main window; DiscSpaceDisplay is the text shown
    /// (the disc space format of the string table).
    /// </summary>
    public class DiscSpaceDisplayer : UserControl
    {
        private readonly TextBlock m_text = new TextBlock();

        public DiscSpaceDisplayer()
        {
            Content = m_text;
        }

        public string DiscSpaceDisplay
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }
    }
}
