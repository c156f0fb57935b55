namespace Bravenia.Model
{
	/// <summary>The video system of a movie file.</summary>
	public enum VideoFormats
	{
		Unknown = 0,
		NTSC,
		PAL,
	}
}
