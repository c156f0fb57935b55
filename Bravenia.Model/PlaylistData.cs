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
		/// <summary>The order the contents were last sorted in automatically</summary>
		public SortType SType { get; set; }
		/// <summary>The automatic order before the last automatic sort</summary>
		public SortType PreSortType { get; set; }
		/// <summary>The "add a playlist" entry of a playlist list, not a playlist yet</summary>
		public bool IsAddModel { get; set; }
		public ObservableCollection<MediaFileProperty> ContentsData { get; set; }
		/// <summary>The chapters of the playlist: those of its contents together</summary>
		public int CurChapterCount
		{
			get
			{
				int chapters = 0;
				foreach (MediaFileProperty content in ContentsData)
				{
					chapters += content.ChapterList == null ? 0 : content.ChapterList.Count;
				}
				return chapters;
			}
		}
		/// <summary>The name before the rename under way</summary>
		public string OldName { get; set; }
		/// <summary>The playlist chosen in its list</summary>
		public bool IsSelected { get; set; }
		/// <summary>Made since the contents view was last shown (the view opens on it)</summary>
		public bool IsNew { get; set; }
		// a web album shown as a playlist (FileType.OnlineAlbumPlaylist)
		public string AlbumID { get; set; }
		public string AlbumUrl { get; set; }
		public int ServiceID { get; set; }
		public ServiceType ServiceType { get; set; }
	}
}
