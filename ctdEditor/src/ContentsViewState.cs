using System.Runtime.CompilerServices;
using System.Windows;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// What the content edit windows show of a playlist (the marks of a playlist item). It is
    /// kept beside the model's objects, which know no WPF.
    /// </summary>
    public static class ContentsViewState
    {
        private sealed class PlaylistView
        {
            public Visibility BoxIsVisible = Visibility.Hidden;
            public Visibility BlockIsVisible = Visibility.Hidden;
            public Visibility PlaylistBackground = Visibility.Visible;
        }

        private static readonly ConditionalWeakTable<PlaylistData, PlaylistView> s_playlists = new ConditionalWeakTable<PlaylistData, PlaylistView>();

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
    }
}
