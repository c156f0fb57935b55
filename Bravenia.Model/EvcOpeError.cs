namespace Bravenia.Model
{
	/// <summary>Result of making playlists by event clustering.</summary>
	public enum EvcOpeError
	{
		NoError = 0,
		/// <summary>Clustering made the playlists (the name the BD windows use)</summary>
		PlaylistCreated = NoError,
		/// <summary>No playlist of the kind holds files to cluster</summary>
		NoTgtEvent,
		/// <summary>The material tray's files make one event only: nothing was split</summary>
		EVE_SPLIT,
		/// <summary>Results the windows start from or test for, which the model does not give</summary>
		Unknown,
		EVE_FAILED,
		ChangedDefaultPlaylist,
		SplitError
	}
}
