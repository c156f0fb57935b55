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
		Cut = 5,

		// the names the content edit windows and the add-file flow give the kinds above
		Video = VIDEO,
		VideoData = VIDEO,
		VIDEO_FILE = VIDEO,
		VideoFile = VIDEO,
		/// <summary>The movie playlists whose files the BD online notice looks through (TemujinBaseUI)</summary>
		Play = VIDEO,
		FileType_Video = VIDEO,
		FILE_TYPE_MOV = VIDEO,
		MOVIE = VIDEO,
		movie = VIDEO,
		MPEG = VIDEO,
		MPEGMovie = VIDEO,
		MovieMPEG2A = VIDEO,
		Picture = IMAGE,
		picture = IMAGE,
		PICTURE = IMAGE,
		StillMap = IMAGE,
		Still = IMAGE,
		PictureFile = IMAGE,
		IMAGE_FILE = IMAGE,
		SINGLEIMAGE_FILE = IMAGE,
		FileType_Image = IMAGE,
		FILE_TYPE_JPG = IMAGE,
		JPEG = IMAGE,
		File_Photo = IMAGE,
		SLIDESHOW = IMAGE,
		SLIDE_FILE = IMAGE,
		/// <summary>A BD-J playlist holds movies and pictures.</summary>
		BDJ = VIDEL_IMAGE,
		BDJINFO = VIDEL_IMAGE,
		BDJPlayList = VIDEL_IMAGE,
		BDJPlaylistType = VIDEL_IMAGE,
		VideoData_BDAV = VIDEL_IMAGE,
		/// <summary>BDJContentEditDialog (BDJContentEditDialog.EditCommands.xaml.cs) names its BD-J playlists so.</summary>
		MUSIC = VIDEL_IMAGE,
		None = Unknown,
		NONE = Unknown,
		FileType_Unknown = Unknown,
		FILE_TYPE_UNKNOWN = Unknown,
		UnDetermine = Unknown,
		Other = Unknown,
		/// <summary>A web album shown as a playlist (BD-J)</summary>
		OnlineAlbumPlaylist = 6,
		OnlineAlbum = OnlineAlbumPlaylist,
		ONLINE = OnlineAlbumPlaylist,
		ONLINEALBUM = OnlineAlbumPlaylist,
		ONLINEALBUMS = OnlineAlbumPlaylist,
		/// <summary>Counts over all kinds (error messages count files per kind)</summary>
		File_Root = 7,
		/// <summary>Contents of every kind</summary>
		ALL = 8,
		/// <summary>A chapter of a movie</summary>
		AVChapter = 9,
		/// <summary>Menus of a disc</summary>
		DvdMenu = 10,
		FollowPlayMenu = 11,
		PopupMenu = 12,
		/// <summary>Where added contents came from</summary>
		Folder = 13,
		Missing = 14,
		FILE_TYPE_TMP = 15,
		PICASA = 16,
		FLICKR = 17,
		XBLOG = 18,
		FILE_TYPE_VIDEO = VIDEO,
		FILE_TYPE_PICTURE = IMAGE,
		MoviePlaylist = VIDEO,
		StillPlaylist = IMAGE,
		MixedPlaylist = VIDEL_IMAGE,
		OnlinePlaylistType1 = OnlineAlbumPlaylist,
		OnlinePlaylistType2 = 19,
		// the kind of item whose title the disc menu preview edits (as the contents model tells
		// it): a BD-J playlist (the disc as a playlist), a picture playlist, a movie playlist or file
		ASPECT_UNDEF = Unknown,
		ASPECT_DISC = VIDEL_IMAGE,
		ASPECT_PLIST = IMAGE,
		ASPECT_VFILTER = VIDEO,

		// the names the main window and the material tray (010) give the kinds above
		FT_NULL = Unknown,
		UNKNOWN_TYPE = Unknown,
		UNKNOW = Unknown,
		FT_VIDEO = VIDEO,
		PlaylistTypeMovie = VIDEO,
		VIDEO_PLAYLIST = VIDEO,
		MpegPlaylist = VIDEO,
		FT_AUDIO = Audio,
		PlaylistTypeSlideshow = IMAGE,
		PhotoPlaylist = IMAGE,
		PicturePlayList = IMAGE,
		PICTURE_PLAYLIST = IMAGE,
		PlaylistTypeMixed = VIDEL_IMAGE,
		VIDEO_AND_PICTURE = VIDEL_IMAGE,
		VideoAndPicture = VIDEL_IMAGE,
		PC_PLAYLIST = VIDEL_IMAGE,
		OW = OnlineAlbumPlaylist,
		// and the kinds that only they name: title playlists (2D, 3D), the tray's Flash movies, 3D
		// pictures and thumbnails, and the sorting of added files into supported, basic-edit-only
		// and unsupported ones
		Title = 23,
		Title3D = 24,
		Flash = 25,
		Picture_3D = 26,
		Thumbnail = 27,
		basicEditItem = 28,
		cannotSupport = 29,
		/// <summary>No kind could be told (the files of a list are neither movies nor pictures)</summary>
		Invalid = Unknown,
		/// <summary>Files added into a playlist (the tray's add-to-playlist drop)</summary>
		ContentOfPlayList = 30
	}
}
