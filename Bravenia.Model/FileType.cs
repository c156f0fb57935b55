namespace Bravenia.Model
{
	/// <summary>
	/// The kind of a media file or of a playlist. Callers name the same kind under several names;
	/// each name stands on its kind's value. Callers of other parts add their names as aliases.
	/// </summary>
	public enum FileType
	{
		Unknown = 0,

		/// <summary>Movie file / movie playlist</summary>
		VIDEO = 1,
		MP4 = VIDEO,
		Movie = VIDEO,
		FILE_TYPE_MOVIE = VIDEO,
		VIDEO_TYPE = VIDEO,
		FILETYPE_VIDEO_PLAYLIST = VIDEO,

		/// <summary>Picture file / picture (slideshow) playlist</summary>
		IMAGE = 2,
		Image = IMAGE,
		Photo = IMAGE,
		FILE_TYPE_PHOTO = IMAGE,
		PHOTO_TYPE = IMAGE,
		STILL = IMAGE,
		PHOTO = IMAGE,
		/// <summary>A GIF picture (the playlist import routes it through conversion)</summary>
		ANIMATED_PHOTO = IMAGE,

		/// <summary>Playlist holding movies and pictures</summary>
		VIDEL_IMAGE = 3,
		MixedMedia = VIDEL_IMAGE,
		MovieAndImage = VIDEL_IMAGE,
		FILE_TYPE_PHOTO_VIDEO_MIX = VIDEL_IMAGE,
		MIXED = VIDEL_IMAGE,

		/// <summary>Music file</summary>
		Audio = 4,

		/// <summary>Playlist of cuts (older project files)</summary>
		Cut = 5
	}
}
