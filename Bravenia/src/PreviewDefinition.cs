/*
 * Top of a preview description: a version string, the content tray of ContentsDef items, the
 * PlayListData playlists and the root menu folders. Every part starts null, so callers set or
 * check each part before use.
 */
namespace Bravenia
{
namespace Utility
{
	using System.Collections.ObjectModel; 

	public class PreviewDefinition
	{
		public PreviewDefinition()
		{
			m_version = null;
			m_contentTray = null;
			m_playListData = null;
			m_menuFolderList = null;
		}

		public string version
		{
			get { return m_version; }
			set { m_version = value; }
		}

		public ContentTray contentTray
		{
			get { return m_contentTray; }
			set { m_contentTray = value; }
		}

		public PlayListData playListData
		{
			get { return m_playListData; }
			set { m_playListData = value; }
		}

		public Collection<MenuFolder> menuFolderList
		{
			get { return m_menuFolderList; }
			set { m_menuFolderList = value; }
		}

		private string m_version ;
		private ContentTray m_contentTray ;  
		private PlayListData m_playListData ;   
		private Collection<MenuFolder> m_menuFolderList ;  
	}
}
}
