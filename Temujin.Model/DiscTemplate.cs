namespace Temujin.Model
{
	/// <summary>The menu template chosen for the disc.</summary>
	public class DiscTemplate
	{
		private string m_categoryID = string.Empty;
		private string m_templateID = string.Empty;
		private bool m_canChange = true;

		public string GetCategoryID() { return m_categoryID; }
		public void SetCategoryID(string id) { m_categoryID = id; }

		public string GetTemplateID() { return m_templateID; }
		public void SetTemplateID(string id) { m_templateID = id; }

		/// <summary>Whether the template may still be changed (false once an opening movie is made automatically)</summary>
		public bool GetCanChangeFlag() { return m_canChange; }
		public void SetCanChangeFlag(bool flag) { m_canChange = flag; }

		private int m_templateIndex;
		private string m_thumbnailPath = string.Empty;

		/// <summary>
		/// The template's place in its category, for projects that name it by number (ClickToDvd
		/// projects) rather than by ID; 0, the category's first, when the project named none.
		/// </summary>
		public int GetTemplateIndex() { return m_templateIndex; }
		public void SetTemplateIndex(int index) { m_templateIndex = index; }

		/// <summary>The folder of the template's pictures (the story maker names it its template folder)</summary>
		public string GetThumbnailPath() { return m_thumbnailPath; }
		public void SetThumbnailPath(string path) { m_thumbnailPath = path ?? string.Empty; }
	}
}
