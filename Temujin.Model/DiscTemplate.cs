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
	}
}
