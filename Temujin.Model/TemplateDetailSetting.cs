/*
 * Holds the menu template's font and the kind and path of its background music as plain fields.
 * Unlike the other setting classes, its setters keep a null font or path as null instead of
 * turning it into an empty string.
 */
namespace Temujin.Model
{
	/// <summary>Font and background music of the menu template.</summary>
	public class TemplateDetailSetting
	{
		private string m_currentFont = string.Empty;
		private TEMPLATE_BACKGROUND_MUSIC m_musicType = TEMPLATE_BACKGROUND_MUSIC.BGM_TEMPLATE;
		private string m_musicPath = string.Empty;

		public string GetCurrentFont() { return m_currentFont; }
		public void SetCurrentFont(string font) { m_currentFont = font; }

		public TEMPLATE_BACKGROUND_MUSIC GetMusicType() { return m_musicType; }
		public void SetMusicType(TEMPLATE_BACKGROUND_MUSIC type) { m_musicType = type; }

		public string GetMusicPath() { return m_musicPath; }
		public void SetMusicPath(string path) { m_musicPath = path; }
	}
}
