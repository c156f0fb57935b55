/*
 * Builds a bitmap from an image file in the res folder of the ctdEditor assembly, and returns null
 * instead of throwing when the URI or the image cannot be created.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using Microsoft.Win32;

namespace Bravenia.UI.Base
{
    class ImageSourceManage
    {
        private const String IMAGEDIR = "pack://Application:,,,/ctdEditor;component/res/";
        public static BitmapSource GetSource(String fileName)
        {
            try
            {
                // fileName is appended as it stands, so "a.png" resolves directly under res/.
                Uri uri = new Uri(IMAGEDIR + fileName, UriKind.RelativeOrAbsolute);
                BitmapImage source = new BitmapImage(uri);
                return source;
            }
            catch
            {
                return null;
            }
        }
    }
}
