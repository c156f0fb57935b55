// Stands in for the preview engine's player of one media file. There is no decoder here: the
// player shows a black area and answers Play with a start and an end of a clip of no frames;
// the other commands change nothing.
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
            m_Command.OnCommandChange += OnCommandChange;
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

        private void OnCommandChange(object sender, PreviewCommand command)
        {
            switch (command.Id)
            {
                case PreviewCommandID.PreviewCommandID_Play:
                case PreviewCommandID.StartPreviewMovie:
                case PreviewCommandID.PLAY_CMD:
                    PreviewEventArgs args = new PreviewEventArgs();
                    m_Handler.raise_OnPreviewStart(this, args);
                    m_Handler.raise_OnPreviewEnd(this, args);
                    break;
                default:
                    break;
            }
        }
    }
}
