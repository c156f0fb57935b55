// Stands in for the preview engine's player events (start, each frame played, end, error).
namespace Poolbar.DataSource.PreviewData
{
    public class PreviewHandler
    {
        public event PreviewStartHandler OnPreviewStart;
        public event PreviewPlayHandler OnPreviewPlay;
        public event PreviewEndHandler OnPreviewEnd;
        public event PreviewErrorHandler OnPreviewError;

        public void raise_OnPreviewStart(object sender, IPreviewEventArgs param)
        {
            PreviewStartHandler handler = OnPreviewStart;
            if (handler != null) handler(sender, param);
        }

        public void raise_OnPreviewPlay(object sender, IPreviewEventArgs param)
        {
            PreviewPlayHandler handler = OnPreviewPlay;
            if (handler != null) handler(sender, param);
        }

        public void raise_OnPreviewEnd(object sender, IPreviewEventArgs param)
        {
            PreviewEndHandler handler = OnPreviewEnd;
            if (handler != null) handler(sender, param);
        }

        public void raise_OnPreviewError(object sender, IPreviewEventArgs param)
        {
            PreviewErrorHandler handler = OnPreviewError;
            if (handler != null) handler(sender, param);
        }
    }
}
