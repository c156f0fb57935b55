namespace Bravenia.Model
{
	/// <summary>
	/// A view that registers with the contents model (SetFileAddInfoIf) while files are added to
	/// the project; it is dropped again with DelFileAddInfoIf.
	/// </summary>
	public interface MediaFileAddInfo
	{
	}
}
