// Stand-in for the media engine's video information session (opened around media probing and
// released with Dispose). Nothing is held open here.
using System;

namespace Bravenia.Model
{
	public class VideoInfo : IDisposable
	{
		public void Dispose()
		{
		}
	}
}
