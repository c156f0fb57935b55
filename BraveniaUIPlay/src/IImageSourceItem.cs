using System;
using System.Windows.Media;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// One preview image, a local file or one fetched from its URL (ImageSourceItem).
    /// </summary>
    public interface IImageSourceItem : IDisposable
    {
        event DownloadCompletedCallBackEventHandler DownloadCompleted;
        event DownloadFailedCallBackEventHandler DownloadFailed;

        string ImageURL { get; }
        bool IsDownloadCompleted { get; }
        ImageSource ImageSource { get; }

        void LoadImage();
    }
}
