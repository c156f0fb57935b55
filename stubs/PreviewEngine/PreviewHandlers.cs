// Stands in for the callback types of the preview engine's player.
namespace Poolbar.DataSource.PreviewData
{
    public delegate void PreviewStartHandler(object Sender, IPreviewEventArgs Param);
    public delegate void PreviewPlayHandler(object Sender, IPreviewEventArgs Param);
    public delegate void PreviewEndHandler(object Sender, IPreviewEventArgs Param);
    public delegate void PreviewErrorHandler(object Sender, IPreviewEventArgs Param);
}
