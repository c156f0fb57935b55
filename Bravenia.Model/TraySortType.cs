namespace Bravenia.Model
{
	/// <summary>The column the resource tray is sorted by.</summary>
	public enum TraySortType
	{
		FileName = 0,
		MovieDuration,
		State,
		TakenTimetag,
		FileType,
		MakerName,
		ModelName
	}
}
