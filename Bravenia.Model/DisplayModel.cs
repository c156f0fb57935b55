namespace Bravenia.Model
{
	/// <summary>How the contents views show their files.</summary>
	public enum DisplayModel
	{
		ThumbModel = 0,
		ListModel
	}
}
