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
		NONE = OTHERS,

		/// <summary>DVD-Video</summary>
		DVD = 1,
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

		/// <summary>Movie with arranged music (the chapter picker then names the file, not the chapter)</summary>
		MOVIE_ARRAYMUSIC = 5
	}
}
