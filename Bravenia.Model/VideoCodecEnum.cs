namespace Bravenia.Model
{
	/// <summary>
	/// How a movie is coded, as far as the editor cares: a 3D movie is either MVC (two views) or
	/// side by side (SBS) in one picture; the burn checks ask about each.
	/// </summary>
	public enum VideoCodecEnum
	{
		Unknown = 0,
		MPEG2 = 1,
		AVC = 2,
		MVC = 3,
		SBS = 4
	}
}
