namespace Bravenia.Model
{
	/// <summary>A file of a web album, as the album's contents arrive one by one.</summary>
	public class OnlineFileProperty : MediaFileProperty
	{
		/// <summary>The file's place in its album</summary>
		public int CurrentIndex { get; set; }
		/// <summary>The file could not be fetched</summary>
		public bool IsFailedDownload { get; set; }
	}
}
