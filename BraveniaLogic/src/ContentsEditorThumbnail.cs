using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Bravenia.Logic
{
    /// <summary>
    /// The thumbnail a window asks the contents editor for on its own thread. It is kept out of
    /// ContentsEditor's virtual members, so that the editor's logic loads where WPF does not.
    /// </summary>
    public static class ContentsEditorThumbnail
    {
        /// <summary>
        /// The frame frameIndex of the picture at filePath, decoded now and frozen so that any
        /// thread may use it; null for a file that is missing or no picture (a movie's frames come
        /// from the player).
        /// </summary>
        public static BitmapSource GetImageThumbnailNoThread(this IContentsEditor editor, string filePath, int frameIndex)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }
            try
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    if (frameIndex < 0 || frameIndex >= decoder.Frames.Count)
                    {
                        return null;
                    }
                    BitmapFrame frame = decoder.Frames[frameIndex];
                    frame.Freeze();
                    return frame;
                }
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }
    }
}
