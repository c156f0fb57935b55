namespace Temujin.Model
{
	/// <summary>
	/// Where the menu's background music comes from. Values match enumBGMType, which the
	/// project file reader casts to this type. Callers name each value under several names.
	/// </summary>
	public enum TEMPLATE_BACKGROUND_MUSIC
	{
		/// <summary>The template's own music</summary>
		BGM_TEMPLATE = 0,

		/// <summary>No music</summary>
		BGM_NONE = 1,
		MUSIC_NONE = BGM_NONE,
		TEMPLATE_BACKGROUND_MUSIC_NONE = BGM_NONE,

		/// <summary>A music file the user chose (its path is written as bgmPath)</summary>
		BGM_ORIGINAL = 2,
		MUSIC_DEFAULT = BGM_ORIGINAL,
		TEMPLATE_ADD_MUSIC = BGM_ORIGINAL
	}
}
