/*
 * Wraps the ContentsDef entries that a PreviewDefinition carries; contensDef stays null until
 * assigned.
 */
namespace Bravenia
{
namespace Utility
{
	using System.Collections.ObjectModel; 

	public class ContentTray
	{
		public ContentTray()
		{
			m_contensDef = null;
		}

		public Collection<ContentsDef> contensDef
		{
			get { return m_contensDef; }
			set { m_contensDef = value; }
		}

		private Collection<ContentsDef> m_contensDef ;
	}
}
}
