using System.Collections;

namespace Bravenia.Model
{
	/// <summary>
	/// One entry of an imported file list: a file (its path and import group), or a playlist
	/// (its kind, name and file paths).
	/// </summary>
	public class ImportedFileInfo
	{
		public string FilePath { get; set; }
		public string GroupGuid { get; set; }
		public FileType Type { get; set; }
		public string PlaylistName { get; set; }
		public ArrayList Files { get; set; }
	}
}
