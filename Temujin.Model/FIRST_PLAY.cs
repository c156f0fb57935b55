namespace Temujin.Model
{
	/// <summary>What the disc plays first: its menu, or the movie straight away.</summary>
	public enum FIRST_PLAY
	{
		MENU = 0,
		MOVIE = 1
	}
}
