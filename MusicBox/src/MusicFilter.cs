/*
 * An immutable pair of a description and a filter pattern. Both default to empty, but the
 * constructor replaces both, even with null.
 */
namespace Bravenia.UI.MusicBox
{
	public class MusicFilter : IMusicFilter
	{
		private string m_descript = string.Empty;

		private string m_filter = string.Empty;

		public string Descript
		{
			get
			{
				return this.m_descript;
			}
		}

		public string Filter
		{
			get
			{
				return this.m_filter;
			}
		}

		public MusicFilter(string descript, string filter)
		{
			this.m_descript = descript;
			this.m_filter = filter;
		}
	}
}
