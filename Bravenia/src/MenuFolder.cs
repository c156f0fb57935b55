/*
 * A node of a menu tree. Each folder carries an id and a match id, a type, a caption, an image and
 * an option, and it nests child folders through menuFolderList, so the tree goes as deep as
 * callers build it. The constructor zeroes the ids and nulls the references. selectable and
 * visible are not set there, so a new folder starts neither selectable nor visible.
 */
namespace Bravenia
{
namespace Utility
{
	using System.Collections.ObjectModel; 

	public class MenuFolder
	{
		public MenuFolder()
		{
			m_id = 0;
			match_id = 0;
			m_type = null;
			m_caption = null;
			m_image = null;
			m_option = null;
			m_menuFolderList = null;
		}

		public int id
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public int matchid
		{
			get { return match_id; }
			set { match_id = value; }
		}

		public string type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public bool selectable
		{
			get { return m_selectable; }
			set { m_selectable = value; }
		}

		public bool visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		public string caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		public Image image
		{
			get { return m_image; }
			set { m_image = value; }
		}

		public Option option
		{
			get { return m_option; }
			set { m_option = value; }
		}
	
		public Collection<MenuFolder> menuFolderList
		{
			get { return m_menuFolderList; }
			set { m_menuFolderList = value; }
		}

		private int m_id ;  
		private int match_id ; 
		private string m_type ;
		private bool m_selectable ;
		private bool m_visible ;
		private string m_caption ; 
		private Image m_image ;  
		private Option m_option ;  
		/// <summary>
		/// Null means the folder has no children.
		/// </summary>
		private Collection<MenuFolder> m_menuFolderList ;
	}
}
}
