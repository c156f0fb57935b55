using System.Windows.Controls;
using System.Windows.Input;

namespace PbCore
{
    /// <summary>
    /// The place the preview is drawn in: the border a player is bound to, with the shape of the
    /// project's movie.
    /// </summary>
    public class MoviePreviewWindow
    {
        private Border m_Host;

        public MoviePreviewWindow(Border host, double previewAspect)
        {
            m_Host = host;
            PreviewAspect = previewAspect;
            m_Host.MouseRightButtonUp += OnHostMouseRightButtonUp;
        }

        public event MouseButtonEventHandler OnMouseRightClick;

        /// <summary>
        /// Width divided by height of the movie.
        /// </summary>
        public double PreviewAspect { get; private set; }

        /// <summary>
        /// The preview follows the size of its host.
        /// </summary>
        public bool EnableWindowChange
        {
            get { return true; }
        }

        public double WindowWidth
        {
            get { return m_Host.ActualWidth; }
        }

        public double WindowHeight
        {
            get { return m_Host.ActualHeight; }
        }

        public void ReleaseWindow()
        {
            m_Host.MouseRightButtonUp -= OnHostMouseRightButtonUp;
        }

        private void OnHostMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseButtonEventHandler handler = OnMouseRightClick;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
