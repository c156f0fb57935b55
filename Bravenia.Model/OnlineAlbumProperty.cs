namespace Bravenia.Model
{
	/// <summary>A web album as its service describes it.</summary>
	public class OnlineAlbumProperty
	{
		/// <summary>The album's address at its service (the playlist's AlbumID)</summary>
		public string URL { get; set; }
		/// <summary>The album's page for a browser</summary>
		public string HtmlURL { get; set; }
		public ServiceType Type { get; set; }
	}
}
