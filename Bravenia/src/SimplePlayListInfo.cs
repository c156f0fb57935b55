/*
 * Describes a playlist by type, name and contents. A new instance is a video playlist with an
 * empty name, and its ContentList is an empty ArrayList ready for adding, not null. The list is
 * untyped, so item types are not checked.
 */
namespace Bravenia
{
namespace Logic
{
namespace ProjectManagement
{
	using Temujin.Model;

	public class SimplePlayListInfo
	{
		public FileType PlayListType
		{
			get
			{
				return this.m_playListType;
			}
			set
			{
				this.m_playListType = value;
			}
		}
		public string Name
		{
			get
			{
				return this.m_name;
			}
			set
			{
				this.m_name = value;
			}
		}
		public System.Collections.ArrayList ContentList
		{
			get
			{
				return this.m_contentList;
			}
			set
			{
				this.m_contentList = value;
			}
		}
		public SimplePlayListInfo()
		{
			this.m_playListType = FileType.FILETYPE_VIDEO_PLAYLIST;
			this.m_name = string.Empty;
			this.m_contentList = new System.Collections.ArrayList();
		}
		private FileType m_playListType;
		private string m_name;
		private System.Collections.ArrayList m_contentList;
	}
}
}
}
