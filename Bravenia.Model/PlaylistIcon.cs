namespace Bravenia.Model
{
	/// <summary>Marks a tray file as used by a playlist (shown on the file's thumbnail).</summary>
	public class PlaylistIcon
	{
	}
}
