namespace Bravenia.Model
{
	/// <summary>
	/// The steps of cancelling a running file add: Start holds the add back, Commit ends it and
	/// takes the files added so far out again, Decommit lets it go on.
	/// </summary>
	public enum CancleOperation
	{
		CancelAddingFileStart = 0,
		CancelAddingFileCommit,
		CancelAddingFileDecommit
	}
}
