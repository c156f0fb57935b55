namespace Bravenia.Model
{
	/// <summary>
	/// The disc format of the project. Callers name the same format under several names
	/// (one name set per caller group); each name stands on its format's value.
	/// Callers of other parts add their names here as further aliases of the matching value.
	/// </summary>
	public enum DISC_FORMAT
	{
		/// <summary>No disc chosen yet, or a format the project file does not know</summary>
		OTHERS = 0,
		UNKNOWN = OTHERS,
		FORMAT_NONE = OTHERS,
		NONE = OTHERS,

		/// <summary>DVD-Video</summary>
		DVD = 1,
		DVDVIDEO = DVD,
		DVDVideo = DVD,
		DVDMovie = DVD,
		DISC_DVDVIDEO = DVD,
		FORMAT_DVDVIDEO = DVD,
		DISCCREATE_DVDVIDEO = DVD,
		DISC_FORMAT_DVD_R_AVCHDLIMIT = DVD,
		DVD_VIDEO = DVD,
		DF_DVD_Video = DVD,
		DT_DVDVIDEO = DVD,
		DVD_R = DVD,
		DISC_FORMAT_DVD = DVD,
		PMW_SDVD = DVD,
		/// <summary>Name of the playlist import (008), which gives this format one mixed playlist</summary>
		DVDVIDEORW = DVD,

		/// <summary>BD-ROM HDMV</summary>
		HDMVRECBD = 2,
		HDMV = HDMVRECBD,
		DISC_HDMV = HDMVRECBD,
		BDAV_HDMV = HDMVRECBD,
		DF_MV = HDMVRECBD,
		BDMV = HDMVRECBD,
		FORMAT_BDMV = HDMVRECBD,
		FORMAT_HDMVDVD = HDMVRECBD,
		DISC_FORMAT_BDMV = HDMVRECBD,
		DVDH26 = HDMVRECBD,
		BLURAY3D_JMF = HDMVRECBD,
		BD_HDMV = HDMVRECBD,
		DF_BD_ROM_HDMV = HDMVRECBD,
		DT_HDMV = HDMVRECBD,
		DVD_RW = HDMVRECBD,
		DISC_FORMAT_HDMV = HDMVRECBD,
		PMW_DVD_VR = HDMVRECBD,
		BD_MOVIE = HDMVRECBD,
		BDMVR = HDMVRECBD,

		/// <summary>BD-ROM BD-J (the menu disc)</summary>
		BD = 3,
		BDJ = BD,
		BLURAY_BDJ = BD,
		BD_BDJ = BD,
		DISC_BDJ = BD,
		DF_BDJ = BD,
		FORMAT_BDJ = BD,
		BDAV_BDJ = BD,
		BDJ_Ayano = BD,
		DISCFORMAT_BLURAY = BD,
		DISC_FORMAT_BD = BD,
		DISC_FORMAT_HD = BD,
		DISCCREATE_BD_FULL_HD_INTERLACED = BD,
		BD_MV = BD,
		DF_BD_ROM = BD,
		DT_BLURAY = BD,
		DVD_DL = BD,
		DISC_FORMAT_BDJ = BD,
		PMW_BD = BD,
		/// <summary>The playlist import's (008) third format: separate movie and picture playlists</summary>
		DVDVIDEOR = BD,

		/// <summary>AVCHD</summary>
		DT_AVCHD = 4,
		AVCHD = DT_AVCHD,
		DISC_FORMAT_AVCHD = DT_AVCHD,

		/// <summary>Movie with arranged music (the chapter picker then names the file, not the chapter)</summary>
		MOVIE_ARRAYMUSIC = 5,

		/// <summary>BDAV, the recordable BD format (names of 010)</summary>
		BDAV = 6,
		FORMAT_BDAV = BDAV,
		DISCTYPE_BDAV = BDAV,
		BLU_RAY_HIGH_DEFINITION_VIDEO = BDAV,

		/// <summary>DVD-VR (names of 010)</summary>
		DVD_VR = 7,
		FORMAT_DVDVR = DVD_VR,

		/// <summary>Any format: the contents editor accepts every file (names of 010)</summary>
		ALL = 8,

		/// <summary>The start screen's BD video and plain DVD-R choices, kept apart from the formats
		/// that open the main window (names of 010's entrance)</summary>
		DISC_FORMAT_BDV = 9,
		DISC_FORMAT_DVD_R_NORMAL = 10
	}
}
