namespace Bravenia.Model
{
	/// <summary>A file of a web album, as the album's contents arrive one by one.</summary>
	public class OnlineFileProperty : MediaFileProperty
	{
		/// <summary>The file's place in its album</summary>
		public int CurrentIndex { get; set; }
		/// <summary>The file could not be fetched</summary>
		public bool IsFailedDownload { get; set; }
		/// <summary>The picture shown while the file is fetched, or when it failed (an ImageSource of the windows)</summary>
		public object Dummy { get; set; }
	}
}
