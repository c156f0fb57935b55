namespace Bravenia.Model
{
	/// <summary>Marks a tray file as used by a playlist (shown on the file's thumbnail).</summary>
	public class PlaylistIcon
	{
		public PlaylistIcon()
		{
		}

		public PlaylistIcon(string playlistName, object icon)
		{
			PlaylistName = playlistName;
			Icon = icon;
		}

		/// <summary>Name of the playlist the file is used in (the thumbnail's tooltip)</summary>
		public string PlaylistName { get; set; }
		/// <summary>The playlist's mark (a BitmapSource of the windows; the model knows no WPF)</summary>
		public object Icon { get; set; }
	}
}
