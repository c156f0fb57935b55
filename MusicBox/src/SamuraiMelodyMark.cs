/*
 * An immutable holder of one unsigned start point, set once through the constructor.
 */
namespace Bravenia.UI.MusicBox
{
	public class SamuraiMelodyMark : ISamuraiMelodyMark
	{
		private ulong m_startPoint;

		public ulong StartPoint
		{
			get
			{
				return this.m_startPoint;
			}
		}

		public SamuraiMelodyMark(ulong startPoint)
		{
			this.m_startPoint = startPoint;
		}
	}
}
