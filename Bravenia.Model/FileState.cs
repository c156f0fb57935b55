namespace Bravenia.Model
{
	/// <summary>State of a media file in the project: as added, or edited (cut, rotated).</summary>
	public enum FileState
	{
		Normal = 0,
		changed = 1
	}
}
