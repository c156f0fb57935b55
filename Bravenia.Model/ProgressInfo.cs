namespace Bravenia.Model
{
	/// <summary>A progress view attached to the contents model while it adds files.</summary>
	public interface ProgressInfo
	{
		/// <summary>Tells the number of files handled so far.</summary>
		void HandledFileNum(int number);
	}
}
