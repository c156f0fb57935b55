/*
 * Pairs a source file path with a mid file path and a source date string through plain get/set
 * properties, all null until assigned.
 */
namespace Bravenia.Logic.ProjectManagement
{
	public class MidFileInfo
	{
		private string m_source;
		public string sourceFile {
			get {
				return m_source;
			}

			set {
				m_source = value;
			}
		}

		private string m_midFile;
		public string midFile {
			get {
				return m_midFile;
			}

			set {
				m_midFile = value;
			}
		}

		private string m_date;
		public string SourceDate {
			get {
				return m_date;
			}

			set {
				m_date = value;
			}
		}

		// Constructor
		public MidFileInfo(){
			m_source = null;
			m_midFile = null;
			m_date = null;
		}
	}
}
