/*
 * Gives every PlaylistData an Icon property that loads the playlist icon from the application's
 * resources once and hands the same bitmap to all playlists.
 */
using System;
using System.Windows.Media.Imaging;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// A playlist's icon in the disc menu preview (res/playlist_icon.png), kept beside the model's
    /// playlists, which know no WPF.
    /// </summary>
    public static class PlaylistDataIcon
    {
        private const string PLAYLIST_ICON = "pack://application:,,,/ctdEditor;component/res/playlist_icon.png";
        private static BitmapSource s_icon;

        extension(PlaylistData playlist)
        {
            public BitmapSource Icon
            {
                get
                {
                    // s_icon is set only after a successful load, so a failed load returns null
                    // and is tried again on the next read.
                    if (s_icon == null)
                    {
                        try
                        {
                            BitmapImage icon = new BitmapImage(new Uri(PLAYLIST_ICON));
                            // Freezing makes the bitmap read-only, so the one shared instance can
                            // be used from any thread.
                            icon.Freeze();
                            s_icon = icon;
                        }
                        catch
                        {
                            return null;
                        }
                    }
                    return s_icon;
                }
            }
        }
    }
}
