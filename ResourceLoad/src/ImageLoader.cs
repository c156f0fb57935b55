/*
 * Loads an image file from an "Icon" folder under the application base directory and converts it
 * into a WPF BitmapImage. Any exception along the way makes GetImage return null.
 * ImageLoaderConverter calls GetImage with its converter parameter.
 */
using System;
namespace Bravenia.UI.ResourceLoad
{
    class ImageLoader
    {
        private const string MARK_ICON = "Icon";
        private string m_BasePath = "";
        System.Drawing.Bitmap m_BmpSource;

        public ImageLoader()
        {
            // No separator is added after "Icon", so the name passed to GetImage must begin with
            // one; for example "\ok.png" gives <base>Icon\ok.png.
            m_BasePath = AppDomain.CurrentDomain.BaseDirectory + MARK_ICON;
        }

        public System.Windows.Media.Imaging.BitmapImage GetImage(string param)
        {
            try
            {
                m_BmpSource = new System.Drawing.Bitmap(m_BasePath + param);
                if (m_BmpSource == null)
                {
                    return null;
                }
                System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                System.IO.MemoryStream mem = new System.IO.MemoryStream(); 
                // The image is re-encoded as PNG in memory and copied into a second stream.
                m_BmpSource.Save(memStream, System.Drawing.Imaging.ImageFormat.Png);
                memStream.WriteTo(mem);
                // Rewinding the copy lets BitmapImage decode from its first byte.
                mem.Position = 0;
                System.Windows.Media.Imaging.BitmapImage bitmp = new System.Windows.Media.Imaging.BitmapImage();
                bitmp.BeginInit();
                bitmp.StreamSource = mem;
                bitmp.EndInit();
                return bitmp;
             }
            catch
            {
                return null;
            }
        }

        public ImageLoader GetImageLoader
        {
            get
            {
                return this;
            }
        }
    

    }
}
