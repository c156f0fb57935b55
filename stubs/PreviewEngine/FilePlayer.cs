// Stands in for the preview engine's player of one media file. There is no decoder here: the
// player shows a black area and plays nothing. Its length is read from the file (MediaLength).
// Set to play from a frame (SetCurrentPlay), it reports the start with that length; told to play
// (StartPreviewMovie) a file of some length, it reports at once, from its own thread, the last
// frame played and the end.
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;

namespace Poolbar.DataSource.PreviewData
{
    public class FilePlayer : IPreviewOperator
    {
        /// <summary>
        /// Frames per second, as the engine's timeline counts them.
        /// </summary>
        private const ulong FRAME_RATE = 30;

        private readonly PreviewCommand m_Command = new PreviewCommand();
        private readonly PreviewHandler m_Handler = new PreviewHandler();
        private readonly string m_FilePath;
        private readonly ulong m_Timelength;
        private Border m_Window;

        public FilePlayer(string filePath)
        {
            m_FilePath = filePath;
            m_Timelength = MediaLength.Read(filePath);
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
            ulong frames = m_Timelength * FRAME_RATE / 1000;
            switch (command.Id)
            {
                case PreviewCommandID.SetCurrentPlay:
                    m_Handler.raise_OnPreviewStart(this, new PreviewEventArgs { PreviewFrames = frames, TotalTimelength = m_Timelength, CurrentFrameIndex = (ulong)command.wParam });
                    break;
                case PreviewCommandID.StartPreviewMovie:
                    if (frames > 0)
                    {
                        PreviewEventArgs end = new PreviewEventArgs { PreviewFrames = frames, TotalTimelength = m_Timelength, CurrentFrameIndex = frames };
                        ThreadPool.QueueUserWorkItem(delegate
                        {
                            m_Handler.raise_OnPreviewPlay(this, end);
                            m_Handler.raise_OnPreviewEnd(this, end);
                        });
                    }
                    break;
            }
        }
    }
}
