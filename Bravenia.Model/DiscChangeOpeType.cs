namespace Bravenia.Model
{
	/// <summary>
	/// What the contents model does with its playlists when the disc type changes. The model keeps
	/// the value it is given; no caller names a value yet.
	/// </summary>
	public enum DiscChangeOpeType
	{
	}
}
