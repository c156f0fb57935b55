/*
 * Carries a few string facts about one content item: source path, group GUID, image and original
 * date-time. The path and GUID start empty, while the image and date-time start null, so null in
 * those two means they were never set.
 */
namespace Bravenia
{
namespace Logic
{
namespace ProjectManagement
{
	public class SimpleContentInfo
	{
		public string GroupGuid
		{
			get
			{
				return this.m_groupGuid;
			}
			set
			{
				this.m_groupGuid = value;
			}
		}
		public string OriginalDateTime
		{
			get
			{
				return this.m_originalDateTime;
			}
			set
			{
				this.m_originalDateTime = value;
			}
		}
		public string Image
		{
			get
			{
				return this.m_image;
			}
			set
			{
				this.m_image = value;
			}
		}
		public string SourcePath
		{
			get
			{
				return this.m_sourcePath;
			}
			set
			{
				this.m_sourcePath = value;
			}
		}
		public SimpleContentInfo()
		{
			this.m_originalDateTime = null;
			this.m_image = null;
			this.m_sourcePath = string.Empty;
			this.m_groupGuid = string.Empty;
		}
		private string m_originalDateTime;
		private string m_image;
		private string m_sourcePath;
		private string m_groupGuid;
	}
}
}
}
