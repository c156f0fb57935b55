namespace Temujin.Model
{
	/// <summary>One music file of the slideshow.</summary>
	public class MusicInfo
	{
		public string MusicPath { get; set; }
		public string MusicTitle { get; set; }
	}
}
