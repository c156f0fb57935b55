/*
 * Loads music-list icons as pack-URI bitmaps from the MusicBox assembly's res folder. Each one is
 * kept in a static dictionary, so every later request for the same name returns the same
 * ImageSource.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Icons of the music list, each loaded once from the assembly's res folder.
    /// </summary>
    public static class ImageCacheManager
    {
        private const string IMAGE_URI = "pack://application:,,,/MusicBox;component/res/{0}.png";

        private static Dictionary<string, ImageSource> s_images = new Dictionary<string, ImageSource>();

        public static ImageSource GetImage(IMusicBoxDataItem item)
        {
            // Music files get the musicfile icon, and every other row type, which here is Channel,
            // gets the channel icon.
            return GetCachedImage(item.DataType == MusicBoxDataTypeEnum.MusicFile ? "musicfile" : "channel");
        }

        public static ImageSource GetFolderImage()
        {
            return GetCachedImage("folder");
        }

        private static ImageSource GetCachedImage(string name)
        {
            ImageSource image;
            if (!s_images.TryGetValue(name, out image))
            {
                // For "folder" the URI ends in component/res/folder.png.
                image = new BitmapImage(new Uri(string.Format(IMAGE_URI, name), UriKind.Absolute));
                s_images[name] = image;
            }
            return image;
        }
    }
}
