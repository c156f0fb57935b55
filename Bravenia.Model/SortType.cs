namespace Bravenia.Model
{
	/// <summary>How the contents of a playlist are sorted automatically.</summary>
	public enum SortType
	{
		/// <summary>No automatic order: the contents stay as the user put them</summary>
		OneRotate = 0,
		/// <summary>By the time each file was taken</summary>
		TakenTime,
		/// <summary>By the time each file was last written</summary>
		UpdateTime
	}
}
