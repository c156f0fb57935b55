using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// What the content edit windows show of a playlist or a file (the marks of a playlist item,
    /// a file's thumbnail). It is kept beside the model's objects, which know no WPF.
    /// </summary>
    public static class ContentsViewState
    {
        private sealed class PlaylistView
        {
            public Visibility BoxIsVisible = Visibility.Hidden;
            public Visibility BlockIsVisible = Visibility.Hidden;
            public Visibility PlaylistBackground = Visibility.Visible;
        }

        private sealed class FileView
        {
            public ImageSource ThumbNail;
            public ImageSource Dummy;
        }

        private static readonly ConditionalWeakTable<PlaylistData, PlaylistView> s_playlists = new ConditionalWeakTable<PlaylistData, PlaylistView>();
        private static readonly ConditionalWeakTable<MediaFileProperty, FileView> s_files = new ConditionalWeakTable<MediaFileProperty, FileView>();

        extension(PlaylistData playlist)
        {
            /// <summary>The edit box of the playlist's name</summary>
            public Visibility BoxIsVisible
            {
                get { return s_playlists.GetOrCreateValue(playlist).BoxIsVisible; }
                set { s_playlists.GetOrCreateValue(playlist).BoxIsVisible = value; }
            }

            /// <summary>The text block of the playlist's name</summary>
            public Visibility BlockIsVisible
            {
                get { return s_playlists.GetOrCreateValue(playlist).BlockIsVisible; }
                set { s_playlists.GetOrCreateValue(playlist).BlockIsVisible = value; }
            }

            public Visibility PlaylistBackground
            {
                get { return s_playlists.GetOrCreateValue(playlist).PlaylistBackground; }
                set { s_playlists.GetOrCreateValue(playlist).PlaylistBackground = value; }
            }
        }

        extension(OnlineFileProperty file)
        {
            /// <summary>The picture shown while the file is fetched, or when it failed</summary>
            public ImageSource Dummy
            {
                get { return s_files.GetOrCreateValue(file).Dummy; }
                set { s_files.GetOrCreateValue(file).Dummy = value; }
            }
        }

        extension(MediaFileProperty file)

        {
            public ImageSource ThumbNail
            {
                get { return s_files.GetOrCreateValue(file).ThumbNail; }
                set { s_files.GetOrCreateValue(file).ThumbNail = value; }
            }
        }
    }
}
