/*
 * Holds the chapter collection of one ContentsDef; list stays null until a caller assigns it.
 */
namespace Bravenia
{
namespace Utility
{
	using System.Collections.ObjectModel; 

	public class ChapterList
	{
		public ChapterList()
		{
			m_list = null;
		}
		
		public Collection<Chapter> list
		{
			get { return m_list; }
			set { m_list = value; }
		}

		private Collection<Chapter> m_list ;  
	}
}
}
