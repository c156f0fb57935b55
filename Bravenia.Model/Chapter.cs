namespace Bravenia.Model
{
	/// <summary>
	/// One scene of a movie: in and out points in frames (or in msec as read from a file
	/// written in msec), and whether the scene is kept (CutState true) or cut away.
	/// </summary>
	public class Chapter
	{
		public long StartPosition { get; set; }
		public long EndPosition { get; set; }
		public long StartSec { get; set; }
		public long EndSec { get; set; }
		public bool CutState { get; set; }
		public int ID { get; set; }
		public string Name { get; set; }
		/// <summary>Frame of the file shown as the scene's thumbnail</summary>
		public long ThumbnailFrameNum { get; set; }
		/// <summary>True once the thumbnail was chosen by hand</summary>
		public bool IsEdited { get; set; }
	}
}
