using System;
using System.Collections;
using System.IO;
using System.Xml;

using System.Windows.Threading;

using Temujin.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// The contents part of a ClickToDvd project: its cut list. Each Cut holds Video elements
	/// (source path, in_point / out_point in frames, recording date as year since 1900, month
	/// since January, day, hour, minute, second); every source file becomes one tray file whose
	/// scenes are its cuts, and the files make one movie playlist named after the disc title.
	/// </summary>
	public partial class CTDvdProjectFileReader
	{
		/// <summary>The files read from the cut list, in order (the VEC data)</summary>
		private ArrayList m_contentsTray = new ArrayList();

		/// <summary>When set, the files are added to this playlist instead of a new one</summary>
		private PlaylistData m_targetPlaylist = null;

		/// <summary>Set while the user has asked to stop reading</summary>
		private bool m_isCanceled = false;

		/// <summary>The files read from the cut list (MediaFileProperty), with their scenes.</summary>
		public ArrayList GetVECData()
		{
			return m_contentsTray;
		}

		/// <summary>Adds the files of the project to playlist (a project added as material) instead of making a playlist.</summary>
		public void SetTargetPlaylist(PlaylistData playlist)
		{
			m_targetPlaylist = playlist;
		}

		/// <summary>true stops reading further cuts (the user cancelled); false goes on.</summary>
		public void SetReadState(bool isCancel)
		{
			m_isCanceled = isCancel;
		}

		/// <summary>
		/// Adds the files of the project at filePath to the open project, into playlist, without
		/// clearing the project or changing its disc settings (a project dropped in as material).
		/// The files that are missing are added to needConvertedFileList.
		/// </summary>
		public int ReadVECFile(ContentsModel contentsModel, PlaylistData playlist, string filePath, ref ArrayList needConvertedFileList)
		{
			if (contentsModel == null || filePath == null || !File.Exists(filePath))
			{
				return CANT_FIND_FILES;
			}
			try
			{
				m_xmlDocument.Load(filePath);
				m_projectFilePath = filePath;
			}
			catch (Exception)
			{
				return CANT_OPEN_FILES;
			}
			if (m_xmlDocument.SelectSingleNode(XML_HDV_NODE_THEMEINFOMATION) != null)
			{
				m_projectType = ProjectType.ClickToDvdHdvProject;
			}
			else if (m_xmlDocument.SelectSingleNode(XML_NODE_THEMEINFOMATION) != null)
			{
				m_projectType = ProjectType.ClickToDvdProject;
			}
			else
			{
				return PROJECT_ERROR_UNKNOWN;
			}
			SetTargetPlaylist(playlist);
			int result = ParseContentsModelPart(contentsModel);
			for (int i = 0; i < m_fileList.Count; i++)
			{
				needConvertedFileList.Add(m_fileList[i]);
			}
			return result;
		}

		/// <summary>
		/// Reads the project's files into the tray and into one playlist.
		/// </summary>
		protected override int ParseContentsModelPart(ContentsModel contentsModel)
		{
			if (m_targetPlaylist == null)
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(this.SetDiscType), contentsModel, GetDiscType(m_discType));
				addTrayContentEvent.WaitOne();
			}

			string cutListPath = (ProjectType.ClickToDvdProject == m_projectType) ? XML_NODES_CUTLIST : XML_HDV_NODES_CUTLIST;
			XmlNodeList videoNodes = m_xmlDocument.SelectNodes(cutListPath + "/Video");
			Hashtable fileTable = new Hashtable();
			ArrayList missingFiles = new ArrayList();
			ArrayList playList = new ArrayList();
			int id = contentsModel.GetCurID() + 1;

			for (int i = 0; i < videoNodes.Count; i++)
			{
				if (m_isCanceled)
				{
					break;
				}
				XmlNode videoNode = videoNodes[i];
				string path = GetAttributeValue(videoNode, "source");
				if (!File.Exists(path))
				{
					if (!missingFiles.Contains(path))
					{
						missingFiles.Add(path);
						tagFileInfo fileInfo = new tagFileInfo();
						fileInfo.filePath = path;
						fileInfo.fileType = enumFileType.CONTENT_NOT_EXIST;
						m_fileList.Add(fileInfo);
					}
					continue;
				}

				MediaFileProperty file = (MediaFileProperty)fileTable[path];
				if (file == null)
				{
					file = new MediaFileProperty();
					file.FileFullPath = path;
					file.ID = id++;
					XmlNode dateNode = m_xmlDocument.SelectSingleNode(cutListPath + XML_VIDEO_PATH + path + XML_VIDEO_END);
					string year = GetAttributeValue(dateNode, "year");
					if (year != string.Empty)
					{
						DateTime date = new DateTime(Convert.ToInt32(year) + YEAR,
							Convert.ToInt32(GetAttributeValue(dateNode, "month")) + 1,
							Convert.ToInt32(GetAttributeValue(dateNode, "day")),
							ToInt(GetAttributeValue(dateNode, "hour")),
							ToInt(GetAttributeValue(dateNode, "minute")),
							ToInt(GetAttributeValue(dateNode, "second")));
						file.TakenTime = GetUSCultureDateTime(date);
						file.OldTakenTime = file.TakenTime;
					}
					fileTable[path] = file;
					m_contentsTray.Add(file);
					playList.Add(file);
				}

				Chapter cut = new Chapter();
				cut.StartPosition = Convert.ToInt64(GetAttributeValue(videoNode, "in_point"));
				cut.EndPosition = Convert.ToInt64(GetAttributeValue(videoNode, "out_point"));
				cut.CutState = true;
				file.ChapterList.Add(cut);
			}

			m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(this.AddMediaSourceToTray), contentsModel, m_contentsTray);
			addTrayContentEvent.WaitOne();

			if (m_targetPlaylist != null)
			{
				playListData = m_targetPlaylist;
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateCreatPlayList(CreatPlayList), contentsModel, FileType.VIDEO, m_discTitle);
				addTrayContentEvent.WaitOne();
			}
			m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToPlayList(AddMediaSourceToPlayList), contentsModel, playList);
			addTrayContentEvent.WaitOne();
			return SUCCESS;
		}

		private static int ToInt(string value)
		{
			return value == string.Empty ? 0 : Convert.ToInt32(value);
		}
	}
}
