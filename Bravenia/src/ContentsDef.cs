/*
 * Defines one content item: its id, type string, frame range, source file, chapters and rotation.
 * The constructor zeroes the numbers and nulls the references. outPointFrame is not set there, so
 * a new item's range runs from frame 0 to frame 0 until a caller sets both ends.
 */
namespace Bravenia
{
namespace Utility
{
	
	public class ContentsDef
	{
		public ContentsDef()
		{
			m_contentID = 0;
			m_type = null;
			m_inPointFrame = 0L;
			m_source = null;
			m_chapterList = null;
			m_rotate = 0;
		}

		public int contentID
		{
			get { return m_contentID; }
			set { m_contentID = value; }
		}

		public int rotate
		{
			get { return m_rotate; }
			set { m_rotate = value; }
		}

		public string type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public long inPointFrame
		{
			get { return m_inPointFrame; }
			set { m_inPointFrame = value; }
		}

		public long outPointFrame
		{
			get { return m_outPointFrame; }
			set { m_outPointFrame = value; }
		}

		public Source source
		{
			get { return m_source; }
			set { m_source = value; }
		}

		public ChapterList chapterList
		{
			get { return m_chapterList; }
			set { m_chapterList = value; }
		}

		private int m_contentID ;
		private string m_type ;  
		private long m_inPointFrame ;  
		private long m_outPointFrame ;  
		private Source m_source ;   
		private ChapterList m_chapterList ;
		private int m_rotate;
	}
}
}
