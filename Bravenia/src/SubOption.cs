/*
 * A nested option level: like Option it has commands and child SubOption entries, plus a caption.
 * Nothing limits the nesting depth, and all three start null until a caller assigns them.
 */
namespace Bravenia
{
namespace Utility
{
	using System.Collections.ObjectModel; 

	public class SubOption
	{
		public SubOption()
		{
			m_comList = null;
			m_subOption = null;
			m_caption = null;
		}

		public Collection<Command> comList
		{
			get { return m_comList; }
			set { m_comList = value; }
		}
		
		public Collection<SubOption> subOption
		{
			get { return m_subOption; }
			set { m_subOption = value; }
		}

		public string caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		private Collection<Command> m_comList ;  
		private Collection<SubOption> m_subOption ;  
		private string m_caption ;
	}
}
}
