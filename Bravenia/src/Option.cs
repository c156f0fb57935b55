/*
 * Holds a folder's option settings: the commands it lists and its nested SubOption entries, both
 * null until a caller sets them.
 */
namespace Bravenia
{
namespace Utility
{
	using System.Collections.ObjectModel; 

	public class Option
	{
		public Option()
		{
			m_comList = null;
			m_subOption = null;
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

		private Collection<Command> m_comList ;  
		private Collection<SubOption> m_subOption ;  
	}

}
}
