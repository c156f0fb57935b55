namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// A file named by a project that needs attention after reading: it must be converted, or it
	/// (a content, the menu music or a slideshow music) is missing.
	/// </summary>
	public class tagFileInfo
	{
		public string filePath;
		public enumFileType fileType;
	}
}
