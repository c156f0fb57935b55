namespace Bravenia.Model
{
	/// <summary>How the contents views show their files.</summary>
	public enum DisplayModel
	{
		ThumbModel = 0,
		ListModel,
		// the names the content edit windows give the two modes
		ThumbnailMode = ThumbModel,
		Thumbnail = ThumbModel,
		THUMBNAIL = ThumbModel,
		ALBUM_VIEW = ThumbModel,
		LARGE_ICON = ThumbModel,
		Window = ThumbModel,
		DetailsMode = ListModel,
		Detail = ListModel,
		Datail = ListModel,
		List = ListModel,
		LIST_VIEW = ListModel,
		Text = ListModel,
		MINITURE_ICON = ListModel,
		DiskView = ListModel
	}
}
