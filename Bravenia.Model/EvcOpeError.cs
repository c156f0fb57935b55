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
		SplitError,
		// the names the content edit windows give the results above
		ERROR_SUCCESS = NoError,
		NO_ERROR = NoError,
		/// <summary>Nothing was split: the files make one event only</summary>
		ERROR_DID_NOT_OPERATION = EVE_SPLIT,
		/// <summary>More playlists would be made than may be</summary>
		ERROR_TOO_MUCH_LIST = ChangedDefaultPlaylist,
		ERROR_CTRL_UNINIT = Unknown,
		PARAM_ERROR = Unknown
	}
}
