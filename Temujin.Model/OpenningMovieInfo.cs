using System.Collections;
using Bravenia.Model;

namespace Temujin.Model
{
	/// <summary>The opening (background) movie of a BD-J menu: made automatically, or from the listed files.</summary>
	public class OpenningMovieInfo
	{
		private bool m_autoCreation = false;
		private ArrayList m_openningMovie = new ArrayList();

		public bool GetAutoCreationFlag() { return m_autoCreation; }
		public void SetAutoCreationFlag(bool flag) { m_autoCreation = flag; }

		/// <summary>Paths (strings) of the movie files</summary>
		public ArrayList GetOpenningMovie() { return m_openningMovie; }
		public void SetOpenningMovie(ArrayList movies) { m_openningMovie = movies ?? new ArrayList(); }

		/// <summary>The movie files with their properties (MediaFileProperty), files that are gone left out.</summary>
		public ArrayList GetOpenningMovieAndProperty()
		{
			ArrayList list = new ArrayList();
			foreach (string path in m_openningMovie)
			{
				MediaFileProperty prop = new MediaFileProperty();
				if (MediaFileManager.GetInstance().GetMediaFileProperty(path, prop, false))
				{
					list.Add(prop);
				}
			}
			return list;
		}
	}
}
