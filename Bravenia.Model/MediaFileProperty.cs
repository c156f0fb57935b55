using System.Collections.ObjectModel;

namespace Bravenia.Model
{
	/// <summary>
	/// One media file of the project (a tray entry or a playlist entry): its path, kind, the
	/// original path of a converted file, its scenes and the facts read from the file.
	/// </summary>
	public class MediaFileProperty
	{
		public MediaFileProperty()
		{
		}

		/// <summary>A copy of the file's properties (the lists are shared with the source).</summary>
		public MediaFileProperty(MediaFileProperty source)
		{
			foreach (System.Reflection.PropertyInfo property in typeof(MediaFileProperty).GetProperties())
			{
				if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
				{
					property.SetValue(this, property.GetValue(source, null), null);
				}
			}
		}

		public int ID { get; set; }
		public string FileFullPath { get; set; }
		/// <summary>Path of the source file when FileFullPath is its converted output</summary>
		public string PreConvertedPath { get; set; }
		public FileType Type { get; set; }
		public FileState State { get; set; }
		public Collection<Chapter> ChapterList { get; set; } = new Collection<Chapter>();
		/// <summary>Duration in msec</summary>
		public long Duration { get; set; }
		/// <summary>Duration of the whole file before cuts, in msec</summary>
		public long OriDuration { get; set; }
		public long OutPointFrame { get; set; }
		public int Framerate { get; set; }
		public int FramerateBase { get; set; }
		/// <summary>The video system of a movie (Unknown while it has not been read)</summary>
		public VideoFormats VideoFormat { get; set; }
		public string TakenTime { get; set; }
		/// <summary>TakenTime as read from the file, to tell whether it was edited</summary>
		public string OldTakenTime { get; set; }
		/// <summary>Rotation of a picture (0 = as taken)</summary>
		public int Direction { get; set; }
		public string GroupGuid { get; set; }
		/// <summary>Camera model that recorded the file</summary>
		public string Model { get; set; }
		public string ChannelName { get; set; }
		public string ProgramInfomation { get; set; }
		public long ThumbnailFrame { get; set; }
		public long InPointFrame { get; set; }
		/// <summary>The playlists the tray file is used in</summary>
		public Collection<PlaylistIcon> PlayListIcons { get; set; } = new Collection<PlaylistIcon>();
		/// <summary>Name of the file, from FileFullPath</summary>
		public string FileName
		{
			get { return System.IO.Path.GetFileName(FileFullPath); }
		}
		/// <summary>True for a picture of an online album</summary>
		public bool IsOnlineContent { get; set; }
		/// <summary>Where the file was taken (32767 = not known), and the geodetic datum of the position</summary>
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public string MapDatum { get; set; }
		/// <summary>The file is a 3D (side by side) movie or picture</summary>
		public bool Is3D { get; set; }
		/// <summary>The user has set the file to be shown as 3D</summary>
		public bool IsSetTo3D { get; set; }
		/// <summary>How the user set the file to be shown as 3D</summary>
		public string ManualSet3DType { get; set; }
		/// <summary>A .jps picture, shown as 3D whatever the user set</summary>
		public bool IsSetJPS3D { get; set; }
		/// <summary>The file's title in the disc menu</summary>
		public string Title { get; set; }
		/// <summary>How the contents views show the file</summary>
		public DisplayModel PlayModel { get; set; }
		/// <summary>Added since the contents view was last shown</summary>
		public bool IsNew { get; set; }
		public bool IsThumbnailVisible { get; set; }
		/// <summary>The file's thumbnail picture (an ImageSource of the windows)</summary>
		public object ThumbNail { get; set; }
		public bool IsSelected { get; set; }
		/// <summary>The file's format</summary>
		public MediaFileType FType { get; set; }
		/// <summary>How the movie is coded (MVC / side by side tell its 3D kind)</summary>
		public VideoCodecEnum VideoCodec { get; set; }
		/// <summary>The file came from a movie story (VMP) project</summary>
		public bool IsVMPContents { get; set; }
		/// <summary>The file came from the photo library (PMB)</summary>
		public bool IsPMB { get; set; }
		/// <summary>The tray shows the file under the mouse</summary>
		public bool IsMouseOver { get; set; }
		/// <summary>The file's scenes were taken from the editor's cache, not read again</summary>
		public bool IsAddChapterFromCache { get; set; }
		/// <summary>Cuts made in the movie, and their count before the edit under way</summary>
		public int CutCount { get; set; }
		public int PreCutCount { get; set; }



		/// <summary>Marks the file as used by one more playlist.</summary>
		public void AddPlaylistIcon(PlaylistIcon icon)
		{
			if (PlayListIcons == null)
			{
				PlayListIcons = new Collection<PlaylistIcon>();
			}
			if (icon != null)
			{
				PlayListIcons.Add(icon);
			}
		}

		/// <summary>Appends the scenes to the file's chapter list.</summary>
		public void AddChapter(Collection<Chapter> chapters)
		{
			if (ChapterList == null)
			{
				ChapterList = new Collection<Chapter>();
			}
			foreach (Chapter chapter in chapters)
			{
				ChapterList.Add(chapter);
			}
		}
	}
}
