// Stands in for the preview engine's player of one media file. There is no decoder here: the
// player shows a black area, takes its commands and plays nothing, so it reports no events.
using System.Windows.Controls;
using System.Windows.Media;

namespace Poolbar.DataSource.PreviewData
{
    public class FilePlayer : IPreviewOperator
    {
        private readonly PreviewCommand m_Command = new PreviewCommand();
        private readonly PreviewHandler m_Handler = new PreviewHandler();
        private readonly string m_FilePath;
        private Border m_Window;

        public FilePlayer(string filePath)
        {
            m_FilePath = filePath;
        }

        public string FilePath
        {
            get { return m_FilePath; }
        }

        public PreviewCommand Operate
        {
            get { return m_Command; }
        }

        public PreviewHandler PlayHandler
        {
            get { return m_Handler; }
        }

        public object Window
        {
            get
            {
                if (m_Window == null)
                {
                    m_Window = new Border();
                    m_Window.Background = Brushes.Black;
                }
                return m_Window;
            }
        }
    }
}
