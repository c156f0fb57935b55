// Stands in for the engines' reading of a media file's length: the file's header is read with
// TagLibSharp.
using System;

namespace Poolbar.DataSource.PreviewData
{
    public static class MediaLength
    {
        /// <summary>
        /// The file's play length in milliseconds, as its header tells it; 0 when it tells none.
        /// </summary>
        public static ulong Read(string fileName)
        {
            try
            {
                using (TagLib.File file = TagLib.File.Create(fileName))
                {
                    return file.Properties == null ? 0 : (ulong)file.Properties.Duration.TotalMilliseconds;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
