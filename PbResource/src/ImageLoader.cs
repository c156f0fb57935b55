using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PbResource
{
    /// <summary>
    /// Loads the pictures kept in this library's Images folder by their file name.
    /// </summary>
    public class ImageLoader
    {
        private const string IMAGE_URI_FORMAT = "pack://application:,,,/PbResource;component/Images/{0}";

        public ImageSource GetSource(string name)
        {
            return new BitmapImage(new Uri(string.Format(IMAGE_URI_FORMAT, name), UriKind.Absolute));
        }
    }
}
