namespace Bravenia.Model
{
	public enum SortDirection
	{
		Ascending = 0,
		Descending
	}
}
