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

		private string m_startFrame ;  
	}
}
}
