namespace Bravenia
{
namespace Utility
{
	
	/// <summary>
	/// A chapter mark; the start frame is held as a string and is null until set.
	/// </summary>
	public class Chapter
	{
		public Chapter()
		{
			m_startFrame = null;
		}

		public string startFrame
		{
			get { return m_startFrame; }
			set { m_startFrame = value; }
		}

		/// <summary>ID that ties the chapter to its menu button</summary>
		public int matchingId
		{
			get { return m_matchingId; }
			set { m_matchingId = value; }
		}

		/// <summary>Frame shown as the chapter's thumbnail</summary>
		public long thumbnailFrame
		{
			get { return m_thumbnailFrame; }
			set { m_thumbnailFrame = value; }
		}

		private string m_startFrame ;  
		private int m_matchingId;
		private long m_thumbnailFrame;
	}
}
}
