namespace Bravenia.Model
{
	/// <summary>Result of making playlists by event clustering.</summary>
	public enum EvcOpeError
	{
		NoError = 0,
		/// <summary>No playlist of the kind holds files to cluster</summary>
		NoTgtEvent
	}
}
