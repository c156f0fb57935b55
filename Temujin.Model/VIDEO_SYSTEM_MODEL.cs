namespace Temujin.Model
{
	/// <summary>Video standard of the disc.</summary>
	public enum VIDEO_SYSTEM_MODEL
	{
		NTSC = 0,
		PAL = 1,
		VIDEO_NTSC = NTSC,
		VIDEO_PAL = PAL,
		VIDEO_NTSC_MODE = NTSC,
		VIDEO_PAL_MODE = PAL,
		PAL60 = 2,
		/// <summary>No video system chosen yet (the main window's start value)</summary>
		NONE = -1
	}
}
