namespace Bravenia.Model
{
	public enum SortDirection
	{
		Ascending = 0,
		Descending,
		// the names the content edit windows give the directions above
		ascending = Ascending,
		SD_Ascending = Ascending,
		SORT_FORWARD = Ascending,
		SORT_FROM_EARLY = Ascending,
		SD_Descending = Descending,
		SORT_REVERSE = Descending
	}
}
