namespace Temujin.Model
{
	/// <summary>How the disc is written: onto blank media only, formatting it first, or
	/// appended to; DS_OPENNING_MOVIE while the opening movie is being made.</summary>
	public enum DISC_STATE
	{
		DT_MEDIA_ONLY = 0,
		DISC_STATE_NEW_DISC = DT_MEDIA_ONLY,
		DT_Format = 1,
		/// <summary>010's names: the disc is formatted before writing / a new project writes onto blank media</summary>
		FORMATE = DT_Format,
		READY = DT_MEDIA_ONLY,
		DT_Add = 2,
		ADD_STATE = DT_Add,
		DISC_STATE_APPEND_DVD_VIDEO = DT_Add,
		DS_OPENNING_MOVIE = 3
	}
}
