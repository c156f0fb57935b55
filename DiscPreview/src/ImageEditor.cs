using System.Drawing;
using System.IO;

namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// Opens a preview image file and tells its size in pixels, so that the preview area decodes
    /// the image at its own size.
    /// </summary>
    public class ImageEditor
    {
        private int m_width;
        private int m_height;

        /// <summary>
        /// False when the file can't be read as an image.
        /// </summary>
        public bool OpenFile(string path)
        {
            try
            {
                using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (Image image = Image.FromStream(stream, false, false))
                {
                    m_width = image.Width;
                    m_height = image.Height;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void GetDimension(ref int width, ref int height)
        {
            width = m_width;
            height = m_height;
        }
    }
}
