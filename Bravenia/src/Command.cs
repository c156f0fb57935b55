/*
 * Describes one menu command: a caption, a type string, optional slide show settings and the
 * PlayContents entries it plays. The constructor leaves every reference null, while m_enable
 * starts true, so a new command counts as enabled until a caller turns it off.
 */
namespace Bravenia
{
namespace Utility
{
	using System.Collections.ObjectModel; 

	public class Command
	{
		public Command()
		{
			m_caption = null;
			m_type = null;
			m_slideShow = null;
			m_playContents = null;
		}

		public string caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		public string type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public SlideShowInformation slideShow
		{
			get { return m_slideShow; }
			set { m_slideShow = value; }
		}

		public Collection<PlayContents> playContents
		{
			get { return m_playContents; }
			set { m_playContents = value; }
		}

		/// <summary>The command's button can be used (as PlayCommand.enable)</summary>
		public bool enable
		{
			get { return m_enable; }
			set { m_enable = value; }
		}

		private bool m_enable = true ;
		private string m_caption ;  
		private string m_type ;  
		private SlideShowInformation m_slideShow ;  
		private Collection<PlayContents> m_playContents ;  

	}
}
}
