namespace Bravenia.Model
{
	/// <summary>The disc format chosen for the project.</summary>
	public class DiscFormatSelect
	{
		private DISC_FORMAT m_discFormat = DISC_FORMAT.OTHERS;

		public DISC_FORMAT GetDiscFormat()
		{
			return m_discFormat;
		}

		public void SetDiscFormat(DISC_FORMAT format)
		{
			m_discFormat = format;
		}
	}
}
