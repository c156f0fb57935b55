/*
 * Holds the file path of one ContentsDef's source; null until assigned.
 */
namespace Bravenia
{
namespace Utility
{

	public class Source
	{
		public Source()
		{
			m_filePath = null;
		}

		public string filePath
		{
			get { return m_filePath; }
			set { m_filePath = value; }
		}

		private string m_filePath ;
	}
}
}
