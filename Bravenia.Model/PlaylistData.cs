using System.Collections.ObjectModel;

namespace Bravenia.Model
{
	/// <summary>A playlist: its name, kind and the media files it plays, in order.</summary>
	public class PlaylistData
	{
		public PlaylistData()
		{
			ContentsData = new ObservableCollection<MediaFileProperty>();
		}

		public int PlaylistID { get; set; }
		public string Name { get; set; }
		public FileType Type { get; set; }
		public ObservableCollection<MediaFileProperty> ContentsData { get; set; }
	}
}
