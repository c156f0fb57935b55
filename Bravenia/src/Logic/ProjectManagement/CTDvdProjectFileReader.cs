/*
 * Reads the disc-level part of a ClickToDvd project XML into a DiscModel, accepting either a
 * ClickToDvdProject or a ClickToDvdHdvProject root, and posts contents-model updates to the UI
 * thread. ParseDiscModelPart picks the project type from whichever ThemeInfomation node exists,
 * then reads the Dvd node under that same root. Each helper makes its model change on the
 * dispatcher thread and then sets addTrayContentEvent, so a worker thread is expected to wait on
 * that event after each call before making the next. CreatPlayList hands its new non-cut playlist
 * to the following AddMediaSourceToPlayList through playListData, so those two must run in that
 * order.
 */
using System;
using System.Xml;
using System.Collections;

using System.Windows.Threading;

using Temujin.Model;
using Bravenia.Utility;


namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// ClickToDvdPrjectù¢Ê²ä@¶Õ[00è±é¡×Ü±̾æÞÃâÉøÏÊ¾ù¼ü
	/// </summary>
	/// <remarks>
	/// 1)>xmlÈçÜ¶ð¢¹ðúû NOXRM*Ç³×îÕâuÝìÙÌ§ífÏðµ¾çíP>
	/// </remarks>
	public partial class CTDvdProjectFileReader : ProjectFileReader
	{
		/// <summary>æß½ëßîùÕÕâuÝì·¾¶ çàßîùÕ</summary>
		private const string XML_NODE_THEMEINFOMATION = "/ClickToDvdProject/ThemeInfomation";
		/// <summary>æß½ëßîùÕÕâuÝì·¾¶ ÞäßîùÕ</summary>
		private const string XML_NODE_DVDINFOMATION = "/ClickToDvdProject/Dvd";
		/// <summary>æß½ëßîùÕÕâuÝì·¾¶ ¹ßîùÕ</summary>
		private const string XML_NODES_CUTLIST = "/ClickToDvdProject/CutList/Cut";

		/// <summary>æß½ëßîùÕÕâuÝì·¾¶ çàßîùÕ</summary>
		private const string XML_HDV_NODE_THEMEINFOMATION = "/ClickToDvdHdvProject/ThemeInfomation";
		/// <summary>æß½ëßîùÕÕâuÝì·¾¶ ¹ßîùÕ</summary>
		private const string XML_HDV_NODES_CUTLIST = "/ClickToDvdHdvProject/CutList/Cut";
		/// <summary>æß½ëßîùÕÕâuÝì·¾¶ ÞäßîùÕ</summary>
		private const string XML_HDV_NODE_DVDINFOMATION = "/ClickToDvdHdvProject/Dvd";


		/// <summary>È¡Ó¦ÛÃØÆÐïÏðµÀ¶ì ¶ÔñÈÏðË¸ÑïÞÉ¼á</summary>
		private const string XML_VIDEO_PATH = "/Video[@source=\"";
		/// <summary>È¡Ó¦ÛÃØÆÐïÏðµÀ¶ì  ÝÊÈÏËäËÔ</summary>
		private const string XML_VIDEO_END = "\"]";

		/// <summary>YEAR</summary>
		private const int YEAR = 1900;

		#region Member Region

		/// <summary> Temujin´úÙÐÞùýÌ </summary>
		private ProjectType m_projectType;

		/// <summary> DISC í¾Õâë³ </summary>
		private string m_discTitle;

		#endregion

		/// <summary>
		/// Holds the playlist made by the last non-cut CreatPlayList call until
		/// AddMediaSourceToPlayList uses it and resets it to null.
		/// </summary>
		private PlaylistData playListData;

		/// <summary>
		/// ¹ñïÄ
		/// </summary>
		public CTDvdProjectFileReader()
		{
			playListData = null;
			// Stays false if a line below throws, so the finally block releases the base reader's
			// resources before the exception leaves the constructor.
			bool isConstructed = false;
			try
			{
				m_projectType = ProjectType.ClickToDvdProject;
				// These defaults hold until ParseDiscModelPart reads the real root and title.
				m_discTitle = "";
				isConstructed = true;
			}
			finally
			{
				if (!isConstructed)
				{
					this.Dispose(true);
				}
			}
		}

		/// <summary>
		/// ±Ì¸ßæß½ëßîùÕÕâuÝì
		/// </summary>
		/// <param name="discModel"></param>
		/// <returns></returns>
		protected override int ParseDiscModelPart(DiscModel discModel)
		{
			//NOXRM*544Øô·¾¶Ù¿Ìåí¡Ä³ÞÁ±·ÞäßîùÕáêÜÙ
			//190º½07³óÄÖ¼¸¸Ã®ÈÌéÕÆî»ÐàäáÜâ°
			XmlNode themeNode = m_xmlDocument.SelectSingleNode(XML_NODE_THEMEINFOMATION);
			// The plain root is tried first. The HDV root is tried only when the plain
			// ThemeInfomation node is absent, and a document with neither is rejected with
			// PROJECT_ERROR_UNKNOWN before the model is touched.
			if (themeNode != null)
			{
				//<ClickToDvdProject>
				m_projectType = ProjectType.ClickToDvdProject;
				//ëïÞäÇå¢áê°
				m_discTitle = GetAttributeValue(themeNode, "content_title");
			}
			else
			{
				themeNode = m_xmlDocument.SelectSingleNode(XML_HDV_NODE_THEMEINFOMATION);
				if (null == themeNode)
				{
					return PROJECT_ERROR_UNKNOWN;
				}
				//<ClickToDvdHdvProject>
				m_projectType = ProjectType.ClickToDvdHdvProject;
				//ëïÞäÇå¢áê°
				m_discTitle = GetAttributeValue(themeNode, "content_title");
			}
			// The title comes from the content_title attribute. When that attribute is absent,
			// GetAttributeValue gives an empty string, which is set as is.
			discModel.SetDiscTitle(m_discTitle);

			// Copies the format the disc model already holds into the shared m_discType field; the
			// file itself does not supply it.
			m_discType = discModel.GetDiscFormat().GetDiscFormat();

			//×Ü±ÌùðÙÎ£ÈÌÇïÖô
			VIDEO_SYSTEM_MODEL system_information = VIDEO_SYSTEM_MODEL.NTSC;

			// The Dvd node is read from the same root as the theme node, so an HDV file never
			// picks up a plain-root Dvd node.
			XmlNode dvdNode;
			//×Ü±Ì·¾³þÚ¢
			//NOXRM*545					çàùÂ ÞäùÂ ä²Ûê´Ó»
			if (ProjectType.ClickToDvdProject == m_projectType)
			{
				dvdNode = m_xmlDocument.SelectSingleNode(XML_NODE_DVDINFOMATION);
			}
			else
			{
				dvdNode = m_xmlDocument.SelectSingleNode(XML_HDV_NODE_DVDINFOMATION);
			}

			// Without a Dvd node the model's video system is left unchanged and the method still
			// succeeds.
			if (null != dvdNode)
			{
				string systemInformation = GetAttributeValue(dvdNode, "system_information");

				// Matching is exact and case-sensitive. "ntsc" gives NTSC and "pal" gives PAL,
				// while anything else, such as "NTSC", "pal60" or a missing attribute, falls to
				// PAL60.
				if (systemInformation == "ntsc")
				{
					system_information = VIDEO_SYSTEM_MODEL.NTSC;
				}
				else if (systemInformation == "pal")
				{
					system_information = VIDEO_SYSTEM_MODEL.PAL;
				}
				else
				{
					system_information = VIDEO_SYSTEM_MODEL.PAL60;
				}

				//Ê½ÊÎ×Ý³ÖÒï½ãÛÍÍó×Ü±ÌÚ¢¹ðòÉ·¾ÝÑÂÝÏËä¸
				if (discModel.GetDetailSetting().GetVideoSystemModel() != system_information)
				{
					// The file's system is checked against the one already set in the model. For
					// example, a file saying "pal" opened while the model is NTSC returns this
					// code and leaves the model as it was; the base reader still goes on to parse
					// contents for this code.
					return DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN;
				}
				else
				{
					// Reached only when the two values already match, so this set does not change
					// the system.
					discModel.GetDetailSetting().SetVideoSystemModel(system_information);
				}
			}

			return SUCCESS;
		}

		/// <summary>
		/// JudgeProjectType
		/// </summary>
		/// <returns></returns>
		protected override bool JudgeProjectType()
		{
			// Every document is accepted here; the root check is done later by ParseDiscModelPart.
			return true;
		}

		#region Thread Helper

		/// <summary>
		/// SetDiscType
		/// </summary>
		/// <param name="contentsModel"></param>
		/// <param name="discType"></param>
		private void SetDiscType(ContentsModel contentsModel, DiscType discType)
		{
			// On the dispatcher thread, the change is made at once and the waiting worker is
			// released. From any other thread, this same method is queued to the dispatcher at
			// SystemIdle priority and returns without setting the event; the queued call sets it
			// later.
			if (m_uiDispatcher.CheckAccess())
			{
				contentsModel.SetDiscType(discType);
				addTrayContentEvent.Set();
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(this.SetDiscType), contentsModel, discType);
			}
		}

		/// <summary>
		/// AddMediaSourceToTray
		/// </summary>
		/// <param name="contentsModel"></param>
		/// <param name="contentsTray"></param>
		private void AddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray)
		{
			// The error reported by AddMediaSource is not looked at after the call.
			SourceAddError error = default(SourceAddError);
			if (m_uiDispatcher.CheckAccess())
			{
				contentsModel.AddMediaSource(contentsTray, null, false, true, ref error);
				addTrayContentEvent.Set();
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(this.AddMediaSourceToTray), contentsModel, contentsTray);
			}
		}

		/// <summary>
		/// CreatPlayList
		/// </summary>
		/// <param name="contentsModel"></param>
		/// <param name="playlistType"></param>
		/// <param name="name"></param>
		private void CreatPlayList(ContentsModel contentsModel, FileType playlistType, string name)
		{
			if (m_uiDispatcher.CheckAccess())
			{
				// Cut playlists are created without keeping the result, so playListData keeps
				// whatever it already held.
				if (FileType.Cut == playlistType)
				{
					contentsModel.CreatePlaylist(FileType.Cut, name, false);
				}
				else
				{
					playListData = contentsModel.CreatePlaylist(playlistType, name, false);
				}
				addTrayContentEvent.Set();
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateCreatPlayList(CreatPlayList), contentsModel, playlistType, name);
			}
		}


		/// <summary>
		/// AddMediaSourceToPlayList
		/// </summary>
		/// <param name="contentsModel"></param>
		/// <param name="playList"></param>
		private void AddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList playList)
		{
			if (m_uiDispatcher.CheckAccess())
			{
				contentsModel.AddMediaFile(playList, playListData, false);
				// Cleared so that a later call with no new CreatPlayList in between passes null
				// instead of the previous playlist.
				playListData = null;
				addTrayContentEvent.Set();
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToPlayList(AddMediaSourceToPlayList), contentsModel, playList);
			}
		}

		#endregion

		#region Delegate Helper

		/// <summary>
		/// UpdateSetDiscType
		/// </summary>
		/// <param name="contentsModel"></param>
		/// <param name="discType"></param>
		private delegate void UpdateSetDiscType(ContentsModel contentsModel, DiscType discType);

		/// <summary>
		/// UpdateAddMediaSourceToTray
		/// </summary>
		/// <param name="contentsModel"></param>
		/// <param name="contentsTray"></param>
		private delegate void UpdateAddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray);

		/// <summary>
		/// UpdateCreatPlayList
		/// </summary>
		/// <param name="contentsModel"></param>
		/// <param name="playlistType"></param>
		/// <param name="name"></param>
		private delegate void UpdateCreatPlayList(ContentsModel contentsModel, FileType playlistType, string name);

		/// <summary>
		/// UpdateAddMediaSourceToPlayList
		/// </summary>
		/// <param name="contentsModel"></param>
		/// <param name="playList"></param>
		private delegate void UpdateAddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList playList);

		#endregion


	}
}
