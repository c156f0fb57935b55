namespace Bravenia.Model
{
	/// <summary>
	/// Result of adding media files to the project or to a playlist (None = added).
	/// </summary>
	public enum SourceAddError
	{
		None,
		SAE_ERROR_NONE = None,
		FileNotExist,
		FileOpenFailed,
		FileReadonly,
		DuplicatePath,
		NeedConvert,
		NeedConvertMid,
		AVCONV,
		CONTENT_REACH_LIMIT,
		ContentReachesLimit = CONTENT_REACH_LIMIT,
		CHAPTER_FILE_IS_SAME,
		CHAPTER_FILE_ORDER_SAME,
		CHAPTER_REACH_LIMIT,
		ERROR_LESS_1MINUTE,
		ERROR_MOVE_FILETYPE_DIFFERENT,
		ERROR_PASTE_FILE_TYPE_MISMATCHED,
		ERROR_PASTE_FILE_TYPE_MISMATCHED_FOR_PHOTOMOVIE_PLAYLIST,
		ERROR_PASTE_THUMBNAIL_MAX_FOR_PLAYLIST,
		ERROR_PASTE_THUMBNAIL_MAX_IN_ONLY_ALBUM,
		ERROR_PASTE_THUMBNAIL_MAX_IN_PLAYLIST,
		FILE_PERMISSION_DENY,
		MAX_FILECOUNT_MAIN_ALBUM_LIMITED,
		MAX_FILESIZE_LIMITED,
		MAX_FIX_ERROR,
		M_CHAPTER_ORGANIZE,
		M_CLUSTERING_CLUSTERING_UPPER_LIMIT,
		M_CLUSTERING_DONT_NEED_CLUSTERING,
		M_CLUSTERING_LIMIT_CLUSTERING,
		M_CLUSTERING_UPPER_LIMIT,
		M_DELETE_MEDAFILE_INFO,
		/// <summary>A file of a kind the editor does not take</summary>
		UNSUPPORTED_FILE,
		/// <summary>A damaged file</summary>
		UNSUPPORTED_FILE1,
		/// <summary>A movie coded in a way the editor does not take</summary>
		UNSUPPORTED_CODEC_LIST,
		/// <summary>No playlist of the kind may be made any more</summary>
		PLAYLIST_REACH_LIMIT,
		/// <summary>More playlists of converted files than the disc may hold</summary>
		PlaylistOverMIDMAXCount,

		// the names the add-file flow gives the results above
		OK = None,
		Success = None,
		OF_FILE_NOT_EXISTS = FileNotExist
	}

}
