/*
 * Holds one image path for a MenuFolder; null until assigned.
 */
namespace Bravenia
{
namespace Utility
{
	
	public class Image
	{
		public Image()
		{
			m_path = null;
		}

		public string path
		{
			get { return m_path; }
			set { m_path = value; }
		}

		private string m_path ;  
	}
}
}
