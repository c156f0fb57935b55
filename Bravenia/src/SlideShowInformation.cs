/*
 * Defines the playback structures: Content items with frame ranges form PlayList entries, which
 * are grouped in PlayListData. Audio items give a slide show its music, and SlideShowInformation
 * holds the picture time, the audio and shuffle. PlayContents picks a playlist by id, with from,
 * count and a start point. Collections start null, frames are longs and ids are ints.
 */
namespace Bravenia
{
namespace Utility
{
	using System.Collections.ObjectModel; 

	public class Content
	{
		public Content()
		{
			m_contentID = 0;
			m_inPointFrame = 0L;
		}

		public int contentID
		{
			get { return m_contentID; }
			set { m_contentID = value; }
		}

		public long inPointFrame
		{
			get { return m_inPointFrame; }
			set { m_inPointFrame = value; }
		}

		/// <summary>
		/// Not set in the constructor, so it starts at the field default 0, like inPointFrame.
		/// </summary>
		public long outPointFrame
		{
			get { return m_outPointFrame; }
			set { m_outPointFrame = value; }
		}

		private int m_contentID ;
		private long m_inPointFrame ;  
		private long m_outPointFrame ;  
	}

	public class PlayList
	{
		public PlayList()
		{
			m_id = 0;
			m_contentList = null;
		}

		public int id
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public Collection<Content> contentList
		{
			get { return m_contentList; }
			set { m_contentList = value; }
		}

		private int m_id ;
		private Collection<Content> m_contentList ;
	}

	public class PlayListData
	{
		public PlayListData()
		{
			m_playList = null;
		}

		public Collection<PlayList> playList
		{
			get { return m_playList; }
			set { m_playList = value; }
		}

		private Collection<PlayList> m_playList ;
	} 


	public class Audio
	{
		public Audio()
		{
			m_contentId = 0;
			m_inPointFrame = 0L;
			m_outPointFrame = 0L;
		}

		public int contentID
		{
			get { return m_contentId; }
			set { m_contentId = value; }
		}

		public long inPointFrame
		{
			get { return m_inPointFrame; }
			set { m_inPointFrame = value; }
		}

		public long outPointFrame
		{
			get { return m_outPointFrame; }
			set { m_outPointFrame = value; }
		}

		/// <summary>The music file's path</summary>
		public string ContentPath
		{
			get { return m_contentPath; }
			set { m_contentPath = value; }
		}

		/// <summary>
		/// Not set by the constructor, so a new Audio has a null path.
		/// </summary>
		private string m_contentPath ;
		private int m_contentId ;  
		private long m_inPointFrame ; 
		private long m_outPointFrame ; 
	}

	public class SlideShowInformation
	{
		public SlideShowInformation()
		{
			// A new slide show gets playTime 3000 until a caller sets another value; useShuffle
			// starts false.
			m_playTime = 3000L;
			m_audioList = null;
		}

		public long playTime
		{
			get { return m_playTime; }
			set { m_playTime = value; }
		}

		public Collection<Audio> audioList
		{
			get { return m_audioList; }
			set { m_audioList = value; }
		}

		/// <summary>Pictures are shown in random order</summary>
		public bool useShuffle
		{
			get { return m_useShuffle; }
			set { m_useShuffle = value; }
		}

		private bool m_useShuffle ;
		private long m_playTime ;  
		private Collection<Audio> m_audioList ;  
	}

	public class PlayContents
	{
		public PlayContents()
		{
			// Only these three are set here; partsContenDef stays null, and start and
			// startChapterIndex start at 0.
			m_playlistId = 0;
			m_from = 0;
			m_count = 0;
		}

		public int playlistId
		{
			get { return m_playlistId; }
			set { m_playlistId = value; }
		}

		public int from
		{
			get { return m_from; }
			set { m_from = value; }
		}

		public int count
		{
			get { return m_count; }
			set { m_count = value; }
		}

		/// <summary>The menu button's contents (of a preview's button layout)</summary>
		public Collection<PartsContenDef> partsContenDef
		{
			get { return m_partsContenDef; }
			set { m_partsContenDef = value; }
		}

		/// <summary>The index that playback starts at, and the chapter in it</summary>
		public int start
		{
			get { return m_start; }
			set { m_start = value; }
		}

		public int startChapterIndex
		{
			get { return m_startChapterIndex; }
			set { m_startChapterIndex = value; }
		}

		private Collection<PartsContenDef> m_partsContenDef ;
		private int m_start ;
		private int m_startChapterIndex ;
		private int m_playlistId ;  
		private int m_from ;  
		private int m_count ;  
	}
}
}
