/*
 * Shows preview pictures inside a WPF Border. It places a single Image element in the Border once,
 * then swaps that Image's Source for each picture. CreatePreviewWindow has to run before
 * DrawingImage, because DrawingImage uses m_imageHost directly. Both methods move themselves onto
 * the dispatcher thread when called from another thread.
 */
using System;
using System.Windows.Controls;

namespace Bravenia.UI.Play
{
    #region Delegate
    /// <summary>
    /// デリゲートCreatePreviewWindowDelegate
    /// </summary>
    /// <param name="border">Border</param>
    delegate void CreatePreviewWindowDelegate(Border border);
    /// <summary>
    /// デリゲートDrawingImageDelegate
    /// </summary>
    /// <param name="item">IImageSourceItem</param>
    delegate void DrawingImageDelegate(IImageSourceItem item);
    #endregion

    /// <summary>
    /// Preview Track。
    /// </summary>
    public partial class PreviewTrack : PreviewTrackBase
    {
        /// <summary>
        /// Image domain Preview 窓作成
        /// </summary>
        /// <param name="border">Border</param>
        private void CreatePreviewWindow(Border border)
        {
            if (border.Dispatcher.CheckAccess())
            {
                // The Image is created only once; later calls leave the host and the Border as
                // they are.
                if (m_imageHost == null)
                {
                    m_imageHost = new Image();

                    if (border.Child != null)
                    {
                        border.Child = null;
                    }
                    border.Child = m_imageHost;
                }
            }
            else
            {
                // This is queued asynchronously, so the Image may not exist yet when this call
                // returns.
                border.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new CreatePreviewWindowDelegate(CreatePreviewWindow),
                    border);
            }
        }

        /// <summary>
        /// 図の表示
        /// </summary>
        /// <param name="item">IImageSourceItem</param>
        private void DrawingImage(IImageSourceItem item)
        {
            if (m_imageHost.Dispatcher.CheckAccess())
            {
                // A null item clears the picture, as PreviewTrack does while an image is pending
                // or has failed.
                if (item == null)
                {
                    m_imageHost.Source = null;
                    return;
                }
                m_imageHost.Source = item.ImageSource;
            }
            else
            {
                // Invoke blocks until the UI thread has set the Source.
                m_imageHost.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new DrawingImageDelegate(DrawingImage), item);
            }
        }
    }
}
