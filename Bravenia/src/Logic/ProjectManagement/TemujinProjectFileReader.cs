/*
 * Loads a project file into the disc model and contents model of a TemujinProjectData, by two
 * routes. ParseDiscModelPart and ParseContentsModelPart walk an already loaded XmlDocument with
 * XPath, while ReadTemujinProjectFile streams the file once with an XmlTextReader and uses section
 * flags to know where each element sits. Both routes check media paths on disk and swap .dvr-ms
 * and .gif sources for converted copies when a converted-file list is available. Missing or
 * unconverted files are collected in m_fileList for the caller. Model updates are posted to
 * m_uiDispatcher, and the worker blocks on addTrayContentEvent until the UI-thread method sets it,
 * so each update finishes before the next is posted.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Collections;
using System.Xml;
using System.Windows.Threading;

using Temujin.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
	public class TemujinProjectFileReader : ProjectFileReader
	{
		/// <summary>
		/// These XPath expressions use the temujin prefix, which resolves only through m_nsmgr;
		/// this one picks the tray sceneList out of all sceneList nodes by its type attribute.
		/// </summary>
		private const string XML_NODE_CONTENTSOURCE = "/temujin:vcmxml/temujin:sceneList[@type=\"contentTray\"]";
		/// <summary>
		/// Matches every sceneList, the tray included; ParsePlayListPart skips the tray because its
		/// type is none of the three playlist types it maps.
		/// </summary>
		private const string XML_NODES_PLAYLISTDATA = "/temujin:vcmxml/temujin:sceneList";
		private const string XML_NODE_CONTENTINFO = "/temujin:vcmxml/temujin:contents/temujin:content[@sourcePath=\"";
		/// <summary>
		/// Selects the disc application definition; ParseDiscModelPart takes the first child of its
		/// first child as the disc information node.
		/// </summary>
		private const string XML_NODE_DISC_INFO = "/temujin:vcmxml/temujin:applicationDefinition[@type=\"clicktoDiscEditorProjectFile\"]";

		/// <summary>
		/// Together these cut a playlist entry's sourcePath down to its ID: Substring(83, Length -
		/// 85) drops the first 83 and the last 2 characters, so a 90-character path yields the 5
		/// characters at indices 83 to 87. A path shorter than 85 characters makes Substring throw.
		/// </summary>
		private const int ID_START = 83;
		private const int ID_EXTRA_LENGTH = 85;

		/// <summary>
		/// Result codes returned by the parse and read methods; a null projectData or filePath is
		/// reported with the same code as a missing project file.
		/// </summary>
		private const int RESULT_OK = 0;
		private const int RESULT_PROJECT_FILE_NOT_EXIST = 4;
		private const int RESULT_NULL_OBJECT = 7;

		/// <summary>
		/// Source and function labels handed to the logger with each start, end and error entry
		/// written by the methods below.
		/// </summary>
		private const string LOG_SOURCE_FILE = ".\\TemujinProjectFileReader.cpp";
		private const string LOG_FUNC_PARSE_OPENNING_MOVIE = "?ParseOpenningMoviePart@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVDiscModel@Model@4@P$AAVXmlNode@Xml@System@@@Z";
		private const string LOG_FUNC_PARSE_SLIDE_SHOW = "?ParseSlideShowPart@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVDiscModel@Model@4@P$AAVXmlNode@Xml@System@@@Z";
		private const string LOG_FUNC_PARSE_CONTENTS_TRAY = "?ParseContentsTrayPart@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVContentsModel@Model@4@@Z";
		private const string LOG_FUNC_PARSE_PLAYLIST = "?ParsePlayListPart@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVContentsModel@Model@4@@Z";
		private const string LOG_FUNC_GET_DISC_TYPE = "?GetDiscType@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FA$AAM?AW4DISC_FORMAT@Model@4@P$AAVXmlNode@Xml@System@@@Z";
		private const string LOG_FUNC_PARSE_DISC_MODEL = "?ParseDiscModelPart@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FM$AAMHP$AAVDiscModel@Model@4@@Z";
		private const string LOG_FUNC_PARSE_CONTENTS_MODEL = "?ParseContentsModelPart@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FM$AAMHP$AAVContentsModel@Model@4@@Z";
		private const string LOG_FUNC_JUDGE_PROJECT_TYPE = "?JudgeProjectType@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FM$AAM_NXZ";
		private const string LOG_FUNC_READ_PROJECT_FILE = "?ReadTemujinProjectFile@TemujinProjectFileReader@ProjectManagement@Logic@Temujin@@$$FQ$AAMHP$AAVTemujinProjectData@Model@4@P$AAVString@System@@A$CAP$AAVArrayList@Collections@8@@Z";

		/// <summary>
		/// Playlist just created on the UI thread by CreatPlayList; the next
		/// AddMediaSourceToPlayList fills it and clears it. The worker's wait between the two posts
		/// keeps them in that order.
		/// </summary>
		private PlaylistData playListData = null;

		#region 特化部分

		/// <summary>
		/// 从xml文档解析出开场动画
		/// </summary>
		/// <param name="discModel"></param>
		/// <param name="openningMovieinfo">openningMovieInformation</param>
		private void ParseOpenningMoviePart(DiscModel discModel, XmlNode openningMovieinfo)
		{
			string sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_OPENNING_MOVIE, 1451, sLog, "start", sLog);
			// A null node leaves the opening movie settings untouched. Convert.ToBoolean accepts
			// only true or false text, in any letter case, and throws a FormatException for other
			// text.
			if (openningMovieinfo != null)
			{
				//自动生成开场动画标志
				string strCreateMode = GetAttributeValue(openningMovieinfo, "useAutoCreation");
				// Auto creation and the template's changeable flag are set as opposites:
				// useAutoCreation="true" makes the template unchangeable, and "false" makes it
				// changeable.
				discModel.GetOpenningMovie().SetAutoCreationFlag(Convert.ToBoolean(strCreateMode));
				discModel.GetDiscTemplate().SetCanChangeFlag(! Convert.ToBoolean(strCreateMode));

				
				if (openningMovieinfo.HasChildNodes)
				{
					// The movie entries sit two levels below the node: the first child's first
					// child holds one element per movie. Each element gives a sourcePath, and the
					// paths are kept in document order without being checked on disk.
					XmlNodeList OpenningMovieNodes = openningMovieinfo.ChildNodes[0].ChildNodes[0].ChildNodes;
					ArrayList openingList = new ArrayList();
					for (int i = 0; i < OpenningMovieNodes.Count; ++i)
					{
						XmlNode itemNode = OpenningMovieNodes[i];
						string strContentPath = GetAttributeValue(itemNode, "sourcePath");
						openingList.Add(strContentPath);
					}

					// Replaces the opening movie list with the collected paths in one call.
					discModel.GetOpenningMovie().SetOpenningMovie(openingList);
					sLog = "";
					LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_OPENNING_MOVIE, 1474, sLog, "end", sLog);
				}
			}
		}

		// UIスレッド
		private delegate void UpdateSetDiscType(ContentsModel contentsModel, DiscType discType);
		/// <summary>
		/// Runs the update only on the dispatcher thread and then signals addTrayContentEvent so
		/// the waiting worker can go on. Called from another thread, it reposts itself at
		/// SystemIdle and returns without signalling; the reposted run sends the signal. The three
		/// UI methods below use the same pattern. Callers that post and then wait must run off the
		/// dispatcher thread, because a wait on that thread would keep the queued call from ever
		/// running.
		/// </summary>
		private void SetDiscType(ContentsModel contentsModel, DiscType discType)
		{
			if (m_uiDispatcher.CheckAccess())
			{
				contentsModel.SetDiscType(discType);
				addTrayContentEvent.Set();
 			}
			else
			{
               this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(SetDiscType), contentsModel, discType);
			}
		}

		// UIスレッド
		private delegate void UpdateAddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray);
		private void AddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray)
		{
			if (m_uiDispatcher.CheckAccess())
			{
				SourceAddError sourceAddError = SourceAddError.None;
				// The whole tray list goes to the model in one call; the error reported through
				// sourceAddError is not examined here.
				contentsModel.AddMediaSource(contentsTray, null, false, true, ref sourceAddError);
				addTrayContentEvent.Set();
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(AddMediaSourceToTray), contentsModel, contentsTray);
			}
		}

		// UIスレッド
		private delegate void UpdateCreatPlayList(ContentsModel contentsModel, FileType playlistType, string name);
		private void CreatPlayList(ContentsModel contentsModel, FileType playlistType, string name)
		{
			if (m_uiDispatcher.CheckAccess())
			{
				// The new playlist is kept in playListData so the following
				// AddMediaSourceToPlayList call knows which playlist to fill.
				playListData = contentsModel.CreatePlaylist(playlistType, name, false);
				addTrayContentEvent.Set();
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateCreatPlayList(CreatPlayList), contentsModel, playlistType, name);
			}
		}

		// UIスレッド
		private delegate void UpdateAddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList playList);
		private void AddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList playList)
		{
			if (m_uiDispatcher.CheckAccess())
			{
				// Fills the playlist stored by the last CreatPlayList with the given int IDs.
				contentsModel.AddMediaFile(playList, playListData, false);
				// Cleared after use, so each created playlist is filled by at most one call.
				playListData = null;
				addTrayContentEvent.Set();
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToPlayList(AddMediaSourceToPlayList), contentsModel, playList);
			}
		}

		/// <summary>
		/// 从xml文档解析出片头动画后，从xml文档解析出片头幻灯
		/// </summary>
		/// <param name="discModel"></param>
		/// <param name="slideshowSettingNode"></param>
		private void ParseSlideShowPart(DiscModel discModel, XmlNode slideshowSettingNode)
		{
			string sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_SLIDE_SHOW, 1484, sLog, "start", sLog);

			// A null node leaves the slide show settings untouched. Each attribute below is
			// applied only when present and non-empty, so absent attributes keep the model's
			// current values.
			if (slideshowSettingNode != null)
			{

				//幻灯画面时间设定
				string strShowTime = GetAttributeValue(slideshowSettingNode, "playTime");
				
				//背景音相关设定
				string strUseAudioFlag = GetAttributeValue(slideshowSettingNode, "useBgm");

				string strRandomFlag = GetAttributeValue(slideshowSettingNode, "transitionModeRandom");

				//幻灯标题方式设定
				string strShowingFlag = GetAttributeValue(slideshowSettingNode, "dateTimeIntoSubtitle");

				if (!String.IsNullOrEmpty(strUseAudioFlag))
				{
					discModel.GetSlideShow().SetAutoAdjustFlag(Convert.ToBoolean(strUseAudioFlag));
				}
				if (!String.IsNullOrEmpty(strShowingFlag))
				{
					discModel.GetSlideShow().SetShowingCaptionCase(Convert.ToBoolean(strShowingFlag));
				}
				if (!String.IsNullOrEmpty(strRandomFlag))
				{
					discModel.GetSlideShow().SetRandomtransitionUseCase(Convert.ToBoolean(strRandomFlag));
				}
				if (!String.IsNullOrEmpty(strShowTime))
				{
					// playTime is parsed as a signed int and then cast to uint, so "5" becomes 5
					// while "-1" would become 4294967295.
					discModel.GetSlideShow().SetShowPictureSpan((uint)Convert.ToInt32(strShowTime));
				}

				//幻灯画面转场设定
				XmlNodeList ids = slideshowSettingNode.ChildNodes;
				if (ids.Count > 0)
				{
					int musicStartCount;
	
					// The child count fixes the layout. One child means it is the music container;
					// two mean a transition unit followed by the music container. With more than
					// two, the method returns at once, without reading transitions or music and
					// without writing the end log entry.
					if (ids.Count == 1)
					{
						musicStartCount = 0;
					}
					else if (ids.Count == 2)
					{
						musicStartCount = 1;
					}
					else
					{
						return;
					}

					XmlNode unit;

					// Only in the two-child layout is child 0 read as the transition unit, which
					// supplies the transition and plugin GUIDs.
					if (slideshowSettingNode.ChildNodes.Count == 2)
					{
						unit = slideshowSettingNode.ChildNodes[0];
						string transitionGuid = GetAttributeValue(unit, "transitionGuid");
						discModel.GetSlideShow().SetTransitionID(transitionGuid);
						string plugGuid = GetAttributeValue(unit, "plugGuid");
						discModel.GetSlideShow().SetPluginID(plugGuid);
					}

					// Music entries are the children of the container's first child. Each existing
					// file becomes a MusicInfo with its title; each missing file is recorded as
					// MUSIC_NOT_EXIST for the caller and left out.
					XmlNodeList music = slideshowSettingNode.ChildNodes[musicStartCount].ChildNodes[0].ChildNodes;
					ArrayList musicList = new ArrayList();
					for (int i = 0; i < music.Count; ++i)
					{
						XmlNode mus = music[i];
						string strMusicPath = GetAttributeValue(mus, "sourcePath");
						if (new FileInfo(strMusicPath).Exists)
						{
							string strTitle = GetAttributeValue(mus, "title");
							MusicInfo musicResource = new MusicInfo();
							musicResource.MusicPath = strMusicPath;
							musicResource.MusicTitle = strTitle;
							musicList.Add(musicResource);
						}
						else
						{
							tagFileInfo fileinfo = new tagFileInfo();
							fileinfo.filePath = strMusicPath;
							fileinfo.fileType = enumFileType.MUSIC_NOT_EXIST;
							this.m_fileList.Add(fileinfo);
						}

					}
					// Replaces the slide show audio even with an empty list, for example when
					// every listed file is missing.
					discModel.GetSlideShow().SetAudioFile(musicList);
				}
			}
			sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_SLIDE_SHOW, 1571, sLog, "end", sLog);
		}

		#endregion

		#region 公共部分

		/// <summary>
		/// 解析并查找素材Tray部分
		/// </summary>
		/// <param name="contentsModel"></param>
		private void ParseContentsTrayPart(ContentsModel contentsModel)
		{
			string sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_CONTENTS_TRAY, 797, sLog, "start", sLog);
			// With a null model, the method logs an error and returns without touching anything.
			if (contentsModel == null)
			{
				LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_CONTENTS_TRAY, 800, "error", "end", "");
				return;
			}

			// First the disc type is set on the UI thread: m_discType, stored by
			// ParseDiscModelPart, is mapped to the tray's disc type. The worker waits for this
			// before reading the tray.
			this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(SetDiscType), contentsModel, GetDiscType(m_discType));
			addTrayContentEvent.WaitOne();

			// Without a tray sceneList nothing more happens, and no end entry is logged.
			XmlNode xmlNode = m_xmlDocument.SelectSingleNode(TemujinProjectFileReader.XML_NODE_CONTENTSOURCE, m_nsmgr);
			if (xmlNode != null)
			{
				string unit = GetAttributeValue(xmlNode, "unit");
				ArrayList contentsTray = new ArrayList();

				// isNeedConvert is true only when the converted-file list could be loaded. Without
				// that list, every .dvr-ms or .gif source is reported as needing conversion.
				bool isNeedConvert = false;
				MidFileXmlReader midFileReader = new MidFileXmlReader();
				if (midFileReader.GetConvertedFileList() == true)
				{
					isNeedConvert = true;
				}

				for (int i = 0; i < xmlNode.ChildNodes.Count; ++i)
				{
					XmlNode itemNode = xmlNode.ChildNodes.Item(i);
					// Children with text content are skipped; only attribute-only items count as
					// media entries.
					if (itemNode.InnerText != "")
					{
						continue;
					}

       				MediaFileProperty mediaFileProperty = new MediaFileProperty();
					mediaFileProperty.State = FileState.Normal;

					// 素材ファイルのIDを取得する。
					string strGuid = GetAttributeValue(itemNode, "guid");
					// The ID is the guid text after its first 23 characters, parsed as an int, so
					// that tail must be decimal digits or Convert.ToInt32 throws.
					string id = strGuid.Substring(23);
					mediaFileProperty.ID = Convert.ToInt32(id);

					// 素材ファイルのパスを取得する。
					string strPath = GetAttributeValue(itemNode, "sourcePath");

					// bIsCheck marks a source that still needs converting and so has no usable
					// FileFullPath; it keeps the model lookup for cut info below from running.
					bool bIsCheck = false;
					FileInfo videoinfo = new FileInfo(strPath);
					if (videoinfo.Exists)
					{
						// 動画ファイル：true / 静止画ファイル：false
						bool isVideo = MediaFileManager.GetInstance().IsVideo(strPath);
						// .dvr-ms and .gif sources are not used directly. When a converted copy is
						// found, its path becomes FileFullPath, and the original path is kept in
						// PreConvertedPath in every case; .gif also forces the Image type.
						if (videoinfo.Extension.ToLower().Equals(".dvr-ms") || videoinfo.Extension.ToLower().Equals(".gif"))
						{
							if (videoinfo.Extension.ToLower().Equals(".gif"))
							{
								mediaFileProperty.Type = FileType.Image;
							}
							if (isNeedConvert == false)
							{
								tagFileInfo convertInfo = new tagFileInfo();
								convertInfo.filePath = strPath;
								convertInfo.fileType = enumFileType.NEED_CONVERTED;
								this.m_fileList.Add(convertInfo);
							}
							else
							{
								string value = "";
								if (midFileReader.SearchConvertedFile(strPath, ref value, isVideo) == false)
								{
									tagFileInfo convertInfo = new tagFileInfo();
									convertInfo.filePath = strPath;
									convertInfo.fileType = enumFileType.NEED_CONVERTED;
									this.m_fileList.Add(convertInfo);

									bIsCheck = true;
								}
								else
								{
									mediaFileProperty.FileFullPath = value;
								}
							}
							mediaFileProperty.PreConvertedPath = strPath;
						}
						else
						{
							// Any other existing source is used at its own path.
							mediaFileProperty.FileFullPath = strPath;
						}

						//解析代表MPEG4文件多个chapter的部分代码
						XmlNodeList chapterNodes = itemNode.ChildNodes;
						Collection<Chapter> chapterList = new Collection<Chapter>();
						for (int j = 0; j < chapterNodes.Count; ++j)
						{
							Chapter chapter = new Chapter();
							XmlNode tempNode = chapterNodes[j];
							if (tempNode.InnerText != "")
							{
								continue;
							}
							string cutState = GetAttributeValue(tempNode, "state");
							if (cutState == "0")
							{
								chapter.CutState = false;
							}
							else if (cutState == "1")
							{
								chapter.CutState = true;
							}
							long startPosition = Convert.ToInt64(GetAttributeValue(tempNode, "inPoint"));

							long endTime = Convert.ToInt64(GetAttributeValue(tempNode, "outPoint"));
							if (unit != "msec")
							{
								chapter.StartPosition = startPosition;
								chapter.EndPosition = endTime;
							}
							else
							{
								chapter.StartSec = startPosition;
								chapter.EndSec = endTime;
							}
							chapterList.Add(chapter);
						}
						// When the model already knows this file, its out point frame and duration
						// are copied over, and the duration starts equal to the original duration.
						// Cut info is refreshed only when that out point frame is above zero.
						if (chapterList.Count > 0)
						{
							mediaFileProperty.AddChapter(chapterList);

							if (!bIsCheck)
							{
								MediaFileProperty mediaProperty = contentsModel.GetFileProp(mediaFileProperty.FileFullPath);
								if (null != mediaProperty)
								{
									mediaFileProperty.OutPointFrame = mediaProperty.OutPointFrame;
									mediaFileProperty.OriDuration = mediaProperty.Duration;
									mediaFileProperty.Duration = mediaFileProperty.OriDuration;
									if (mediaProperty.OutPointFrame > 0)
									{
										contentsModel.UpdateVideoCutInfo(mediaFileProperty);
									}
								}
							}
						}
						// The property joins the tray before its metadata is read. The continue
						// statements further down only skip the remaining metadata; the item stays
						// in the tray.
						contentsTray.Add(mediaFileProperty);

						XmlNode infoNode;
						// Content entries are keyed by the path written in the file, so a
						// converted source is looked up by its PreConvertedPath rather than by its
						// converted path.
						if(String.IsNullOrEmpty(mediaFileProperty.PreConvertedPath))
						{
							infoNode = m_xmlDocument.SelectSingleNode(TemujinProjectFileReader.XML_NODE_CONTENTINFO + mediaFileProperty.FileFullPath + "\"]", m_nsmgr);
						}
						else
						{
							infoNode = m_xmlDocument.SelectSingleNode(TemujinProjectFileReader.XML_NODE_CONTENTINFO + mediaFileProperty.PreConvertedPath + "\"]", m_nsmgr);
						}
						if (infoNode != null)
						{
							// The first child of the content entry holds typed nodes: index 0 is
							// read as the original date and time, and the node at typeFlag
							// supplies the group GUID.
							XmlNode node = infoNode.ChildNodes[0];

							XmlNodeList typeNode = null;
							if (node != null)
							{
								typeNode = node.ChildNodes;
							}

							XmlNode originalDateTime = null;
							if (typeNode.Count > 0)
							{
								originalDateTime = typeNode[0];
							}
							int typeFlag = 0;
							// For video, the group is read only when there are exactly three typed
							// nodes, and it comes from index 2; any other count stops here with
							// only the taken time set.
							if (isVideo)
							{
								if (originalDateTime != null)
								{
									// Convert.ToDateTime parses with the current culture; the
									// result then goes through the base class's
									// GetUSCultureDateTime before being stored.
									DateTime dateTime = Convert.ToDateTime(GetAttributeValue(originalDateTime, "dateTime"));
									mediaFileProperty.TakenTime = base.GetUSCultureDateTime(dateTime);
								}
								

								// 静止画素材タイプは存在しない。
								if (typeNode.Count == 3)
								{
									typeFlag = 2;
								}
								else
								{
									// 無選択状態
									continue;
								}

							}
							else
							{
								// For still images, exactly two typed nodes means the group node
								// is at index 1. The orientation is read from the entry's second
								// child when that child is named fileInfo, whatever the typed node
								// count.
								if (originalDateTime != null)
								{
									DateTime dateTime = Convert.ToDateTime(GetAttributeValue(originalDateTime, "dateTime"));
									mediaFileProperty.TakenTime = base.GetUSCultureDateTime(dateTime);
								}
								if (typeNode.Count == 2)
								{
									typeFlag = 1;
								}

								XmlNode imageNode = infoNode.ChildNodes[1];
								if (imageNode != null)
								{
									if (imageNode.Name.Equals("fileInfo"))
									{
										XmlNode tempNode = imageNode.ChildNodes[0];
										string strDirection = GetAttributeValue(tempNode, "orientation");
										mediaFileProperty.Direction = Convert.ToInt32(strDirection);
									}
								}

								// This image has no group node, so the group lookup is skipped.
								if( 0 == typeFlag)
								{
									continue;
								}
							}


							// グループ化ノード情報
							XmlNode importNode = typeNode[typeFlag];
							if (importNode != null)
							{
								string groupId = GetAttributeValue(importNode, "groupGuid");
								if (!String.IsNullOrEmpty(groupId))
								{
									mediaFileProperty.GroupGuid = groupId;
								}
							}
						}
					}
					else
					{
						// 素材File不存在
						tagFileInfo tagFileInfo = new tagFileInfo();
						// A missing source is reported as CONTENT_NOT_EXIST and is not added to
						// the tray. Its ID goes into m_damagedFileList so that playlist parsing
						// drops entries pointing at it.
						tagFileInfo.filePath = strPath;
						tagFileInfo.fileType = enumFileType.CONTENT_NOT_EXIST;
						this.m_fileList.Add(tagFileInfo);

						m_damagedFileList.Add(mediaFileProperty.ID);
					}
				}

                if (null != midFileReader)
                {
                    // The converted-file reader is released once the loop is done, since nothing
                    // after this point uses it.
                    midFileReader.Dispose();
                }
				// UIスレッド
				this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(AddMediaSourceToTray), contentsModel, contentsTray);
				addTrayContentEvent.WaitOne();
				sLog = "";
				LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_CONTENTS_TRAY, 1160, sLog, "end", sLog);
			}
		}

		/// <summary>
		/// 解析并查找PlayList部分
		/// </summary>
		/// <param name="contentsModel"></param>
		private void ParsePlayListPart(ContentsModel contentsModel)
		{
			string sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_PLAYLIST, 1183, sLog, "start", sLog);
			// Walks every sceneList in document order. movie maps to MP4, image to Image and
			// movieAndImage to MixedMedia; any other type, the tray included, is skipped.
			XmlNodeList xmlNodeList = m_xmlDocument.SelectNodes(XML_NODES_PLAYLISTDATA, m_nsmgr);

			for (int m = 0; m < xmlNodeList.Count; ++m)
			{
				XmlNode playListNode = xmlNodeList[m];
				FileType playlistType;

                string playlistStr = GetAttributeValue(playListNode, "type");
                if (playlistStr == "movie")
                {
                    playlistType = FileType.MP4;
                }
                else if (playlistStr == "image")
                {
                    playlistType = FileType.Image;
                }
                else if (playlistStr == "movieAndImage")
                {
                    playlistType = FileType.MixedMedia;
                }
                else
                {
                    continue;
                }

				// UIスレッド
				string name = GetAttributeValue(playListNode, "name");

				// The playlist must exist before its items are added, because
				// AddMediaSourceToPlayList fills whatever CreatPlayList stored in playListData;
				// the wait here enforces that order.
				this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateCreatPlayList(CreatPlayList), contentsModel, playlistType, name);
				addTrayContentEvent.WaitOne();

				ArrayList playList = new ArrayList();
				for (int i = 0; i < playListNode.ChildNodes.Count; ++i)
				{
					XmlNode sourceNode = playListNode.ChildNodes[i];

					if (sourceNode.InnerText != "")
					{
						continue;
					}

					string strPath = GetAttributeValue(sourceNode, "sourcePath");
					// IDs are compared as text with the damaged IDs: a damaged 12 matches "12" but
					// not "012". A match drops the entry. Entries are then stored as ints in
					// document order, and duplicates are kept.
					string strId = strPath.Substring(ID_START, strPath.Length - ID_EXTRA_LENGTH);

					// 素材が既に存在しない場合は読み込まない。
					bool isFileAlreadyNotExist = false;
					for (int j = 0; j < m_damagedFileList.Count; ++j)
					{
						if (m_damagedFileList[j].ToString().Equals(strId))
						{
							isFileAlreadyNotExist = true;
						}
					}
					if (isFileAlreadyNotExist)
					{
						continue;
					}
					// 添加到playlist

					playList.Add(Convert.ToInt32(strId));
				}

				// UIスレッド
				try
				{
					// An exception from posting or waiting is logged, and the loop carries on with
					// the next playlist.
					this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToPlayList(AddMediaSourceToPlayList), contentsModel, playList); 
					addTrayContentEvent.WaitOne();
				}
				catch (Exception ex)
				{
					LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_PLAYLIST, 1257, "error", ex.Message, "");
				}
			}
			sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_PLAYLIST, 1261, sLog, "end", sLog);
		}
		/// <summary>
		/// 解析记录在TemujinProject文件里的光盘类型
		/// </summary>
		/// <param name="discInfo"></param>
		/// <returns></returns>
		private DISC_FORMAT GetDiscType(XmlNode discInfo)
		{
			string sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_GET_DISC_TYPE, 1297, sLog, "start", sLog);
			DISC_FORMAT type;
			// DVDVideo, HDMV and BD-J, compared in exact case, map to their formats; a null node
			// or any other type gives OTHERS.
			if (discInfo != null)
			{
                string discType = GetAttributeValue(discInfo, "type");
                if (discType == "DVDVideo")
                {
                    type = DISC_FORMAT.DVD_VIDEO;
                }
                else if (discType == "HDMV")
                {
                    type = DISC_FORMAT.BD_HDMV;
                }
                else if (discType == "BD-J")
                {
                    type = DISC_FORMAT.BD_MV;
                }
                else
                {
                    type = DISC_FORMAT.OTHERS;
                }

			}
			else
			{
				type = DISC_FORMAT.OTHERS;
			}
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_GET_DISC_TYPE, 1328, type.ToString(), "end", "");
			return type;
		}

		/// <summary>
		/// 解析DiscModel部分
		/// </summary>
		/// <param name="discModel"></param>
		protected override int ParseDiscModelPart(DiscModel discModel)
		{
			string sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_DISC_MODEL, 1338, sLog, "start", sLog);
			// A null model returns RESULT_NULL_OBJECT, and the start log entry gets no matching
			// end entry.
			if (discModel == null)
			{
				return RESULT_NULL_OBJECT;
			}

			// The disc information node is the first child of the application definition's first
			// child, and both levels must be present for the reads below.
			XmlNode discInfo = m_xmlDocument.SelectSingleNode(XML_NODE_DISC_INFO, m_nsmgr).ChildNodes[0].ChildNodes[0];
			XmlNode menuInfo;
			XmlNode backgroundInfo;
			XmlNode slideInfo;
			DISC_FORMAT discType = GetDiscType(discInfo);
			// Stored in m_discType for ParseContentsTrayPart, which maps it to the tray's disc
			// type; this part therefore has to run first for the tray to get this value.
			m_discType = discType;
			discModel.GetDiscFormat().SetDiscFormat(discType);

			string discTitle = GetAttributeValue(discInfo, "title");
			discModel.SetDiscTitle(discTitle);

			string categoryId = String.Empty;
			string themeId = String.Empty;
			string strBackgroundMusicPath = String.Empty;
			menuInfo = discInfo.ChildNodes[0];
            if (menuInfo != null)
            {
                themeId = GetAttributeValue(menuInfo, "themeId");
                categoryId = GetAttributeValue(menuInfo, "categoryId");

                // The bgmPath attribute decides the music type. No attribute selects the template
                // music with an empty path, and an empty value selects no music. A path to a
                // missing file is reported as TEMPLATE_BGM_NOT_EXIST and falls back to the
                // template music with an empty path. An existing file is user selected.
                if (menuInfo.Attributes["bgmPath"] == null)
                {
                    strBackgroundMusicPath = "";
                    discModel.GetTemplateDetailSetting().SetMusicType((TEMPLATE_BACKGROUND_MUSIC)enumBGMType.EBT_Template);
                }
                else
                {
                    strBackgroundMusicPath = menuInfo.Attributes["bgmPath"].Value;


                    if (String.IsNullOrEmpty(strBackgroundMusicPath))
                    {
                        discModel.GetTemplateDetailSetting().SetMusicType((TEMPLATE_BACKGROUND_MUSIC)(enumBGMType.EBT_None));
                    }
                    else if (File.Exists(strBackgroundMusicPath) == false)
                    {
                        tagFileInfo fileInfo = new tagFileInfo();
                        fileInfo.filePath = strBackgroundMusicPath;
                        fileInfo.fileType = enumFileType.TEMPLATE_BGM_NOT_EXIST;
                        this.m_fileList.Add(fileInfo);
                        strBackgroundMusicPath = "";
                        discModel.GetTemplateDetailSetting().SetMusicType((TEMPLATE_BACKGROUND_MUSIC)enumBGMType.EBT_Template);
                    }
                    else
                    {
                        discModel.GetTemplateDetailSetting().SetMusicType((TEMPLATE_BACKGROUND_MUSIC)enumBGMType.EBT_UserSelected);
                    }
                }

                discModel.GetTemplateDetailSetting().SetMusicPath(strBackgroundMusicPath);
                discModel.GetDiscTemplate().SetCategoryID(categoryId);
                discModel.GetDiscTemplate().SetTemplateID(themeId);
                
            }
		

			//自動作成か否かの情報が入っているXMLノードバーラメータの取得
			XmlNodeList autoUserDefinitionList;
			// The menu node's children tell what follows. Two children mean an opening movie node
			// and then a slide show node, one child means a slide show node only, and any other
			// count reads neither.
			autoUserDefinitionList = menuInfo.ChildNodes;

			if (autoUserDefinitionList.Count == 2)
			{
				backgroundInfo = autoUserDefinitionList[0];
				if (backgroundInfo != null)
				{
					ParseOpenningMoviePart(  discModel, backgroundInfo);
				}
				

				slideInfo = autoUserDefinitionList[1];
				if (slideInfo != null)
				{
					ParseSlideShowPart(discModel, slideInfo );
				}
			}
			else if (autoUserDefinitionList.Count == 1)
			{
				XmlNode node = autoUserDefinitionList[0];
				if (node != null)
				{
					//ここに来る場合幻灯片は全部に存在しないといけない
					ParseSlideShowPart(discModel, node);
				}
			}
			sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_DISC_MODEL, 1442, sLog, "end", sLog);
			return RESULT_OK;
		}
		/// <summary>
		/// 解析ContentsModel部分，请参考ReadTemujinProjectFile
		/// </summary>
		/// <param name="contentsModel"></param>
		protected override int ParseContentsModelPart(ContentsModel contentsModel)
		{
			string sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_CONTENTS_MODEL, 763, sLog, "start", sLog);
			if (contentsModel == null)
			{
				LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_CONTENTS_MODEL, 766, "error", "end", "");
				return RESULT_NULL_OBJECT;
			}

			// The tray goes first: it sets the disc type and fills m_damagedFileList, which
			// ParsePlayListPart then uses to leave out entries for missing sources.
			ParseContentsTrayPart(contentsModel);
			ParsePlayListPart(contentsModel);
			sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_PARSE_CONTENTS_MODEL, 777, sLog, "end", sLog);
			return RESULT_OK;
		}

		/// <summary>
		/// 判断需要读取的Project文件为TW5还是TemujinProject
		/// </summary>
		protected override bool JudgeProjectType()
		{
			// Returns true only when the root node is found. An exception from the lookup, such as
			// an XPath error, is logged and treated as false.
			try
			{
				// Temujin节点
				if (m_xmlDocument.SelectSingleNode(XML_NODE_ROOT, m_nsmgr) == null)
				{
					return false;
				}
				return true;
			}
			catch (Exception e)
			{
				LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_JUDGE_PROJECT_TYPE, 1584, e.Message, "error", "");
				return false;
			}
		}

		/// <summary>
		/// 读取Project文件的入口
		/// </summary>
		/// <param name="projectData">需要写入的工程数据</param>
		/// <param name="filePath">需要读取的工程文件路径</param>
		/// <param name="needConvertedFileList">需要转换或不存在的文件列表</param>
		public int ReadTemujinProjectFile(TemujinProjectData projectData, string filePath, ref ArrayList needConvertedFileList)
		{
			// Null arguments get the same code as a missing file; in neither case is an end log
			// entry written.
			if (projectData == null || filePath == null)
			{
				return RESULT_PROJECT_FILE_NOT_EXIST;
			}

			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_READ_PROJECT_FILE, 33, filePath, "start", "");

			FileInfo fileInfo = new FileInfo(filePath);
			if (!fileInfo.Exists)
			{
				return RESULT_PROJECT_FILE_NOT_EXIST;
			}

			// UIスレッド
			this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateClearProjectData(ClearProjectData), projectData);
			addTrayContentEvent.WaitOne();

			XmlTextReader xmlReader = new XmlTextReader(filePath);
			// With no resolver, external resources named in the file, such as a DTD, are not
			// fetched.
			xmlReader.XmlResolver = null;

			try
			{
				MediaFileProperty tempFile = null;
				Chapter chapter = null;

				DiscModel discModel = projectData.GetDiscModel();
				ContentsModel contentsModel = projectData.GetContentsModel();


				// The read is one forward pass run as a state machine. These flags tell which
				// section the current element belongs to, because a content element means a movie
				// path, a music file or a contents entry depending on where it appears.
				bool isOpenningMovieStart = false;
				bool ismusicAreaStart = false;
				bool isContentsStart = false;
				bool isTrayStart = false;
				Collection<Chapter> chapters = null;
				ArrayList contentsTray = null;
				ArrayList openningMovieArray = null;
				ArrayList musicList = null;
				MusicInfo musicInfo = null;
				bool isNeedConvert = false;
				System.Collections.ObjectModel.Collection<SimpleContentInfo> simpleContentList = null;
				SimpleContentInfo simpleContentInfo = null;
			
				// Playlists are collected during the pass and pushed to the model only afterwards,
				// once the tray has been added.
				Collection<SimplePlayListInfo> simplePlaylists = new Collection<SimplePlayListInfo>();
				SimplePlayListInfo simplePlaylist = null;

				string unitType = null;

				MidFileXmlReader midFileReader = new MidFileXmlReader();
				if (midFileReader.GetConvertedFileList() == true)
				{
					isNeedConvert = true;
				}

				bool isGroupTag = false;
				bool bIsCheck = false;

				while (xmlReader.Read())
				{
					switch (xmlReader.NodeType)
					{
						case XmlNodeType.Element:
							if (xmlReader.Name == "contents")   
							{
								// The contents list opens only outside the movie and music
								// sections and only for a non-empty element, because an empty
								// element produces no end tag that would clear the flag.
								if (!isOpenningMovieStart && !ismusicAreaStart)
								{
									if (!xmlReader.IsEmptyElement)
									{
										isContentsStart = true;

										simpleContentList = new Collection<SimpleContentInfo>();
									}
								}
							}
							else if (xmlReader.Name == "content")
							{
								// Inside the opening movie section, the path is added to the movie
								// list. Inside the music section, an existing file becomes a
								// MusicInfo and a missing one is reported as MUSIC_NOT_EXIST.
								// Inside contents, a new SimpleContentInfo is started, and the
								// following originalDateTime, import and image elements fill it
								// in.
								if (isOpenningMovieStart)
								{
									string path = xmlReader.GetAttribute("sourcePath");
									if (openningMovieArray != null)
									{
										openningMovieArray.Add(path);
									}
								}
								else if (ismusicAreaStart)
								{
									string path = xmlReader.GetAttribute("sourcePath");
									if (!String.IsNullOrEmpty(path))
									{
										FileInfo file = new FileInfo(path);
										if (file.Exists)
										{
											string title = xmlReader.GetAttribute("title");
											musicInfo = new MusicInfo();
											musicInfo.MusicPath = path;
											musicInfo.MusicTitle = title;
											if (musicList != null)
											{
												musicList.Add(musicInfo);
											}
										}
										else
										{
											tagFileInfo fileinfo = new tagFileInfo();
											fileinfo.filePath = path;
											fileinfo.fileType = enumFileType.MUSIC_NOT_EXIST;
											this.m_fileList.Add(fileinfo);
										}
									}
								}
								else
								{
									if (isContentsStart)
									{
										simpleContentInfo = new SimpleContentInfo();
										simpleContentInfo.SourcePath = xmlReader.GetAttribute("sourcePath");
										simpleContentList.Add(simpleContentInfo);
									}
								}
							}
							else if (xmlReader.Name == "originalDateTime")
							{
								// These three attach to the content entry that is currently open;
								// while simpleContentInfo is null they are ignored.
								if (simpleContentInfo != null)
								{
									simpleContentInfo.OriginalDateTime = xmlReader.GetAttribute("dateTime");
								}
							}
							else if (xmlReader.Name == "import")
							{
								if (simpleContentInfo != null)
								{
									simpleContentInfo.GroupGuid = xmlReader.GetAttribute("groupGuid");
								}
							}
							else if (xmlReader.Name == "image")
							{
								if (simpleContentInfo != null)
								{
									simpleContentInfo.Image = xmlReader.GetAttribute("orientation");
								}
							}
							else if (xmlReader.Name == "sceneList")
							{
								// A tray sceneList records the chapter unit and opens the tray
								// section. A playlist sceneList of a known type adds a
								// SimplePlayListInfo at once, so even an empty playlist gets
								// created later; item collection opens only for a non-empty one.
								string type = xmlReader.GetAttribute("type");
								if (type == "contentTray")
								{
									unitType = xmlReader.GetAttribute("unit");
									if (!xmlReader.IsEmptyElement)
									{
										isTrayStart = true;
										contentsTray = new ArrayList();
									}
								}
                                else if (type == "movie")
								{
									simplePlaylist = new SimplePlayListInfo();
									simplePlaylist.PlayListType = FileType.MP4;
									simplePlaylist.Name = xmlReader.GetAttribute("name");
									simplePlaylists.Add(simplePlaylist);
									if (xmlReader.IsEmptyElement)
									{
										simplePlaylist = null;
									}
									else
									{
										isGroupTag = true;
									}
								}
                                else if (type == "image")
								{
									simplePlaylist = new SimplePlayListInfo();
									simplePlaylist.PlayListType = FileType.Image;
                                    simplePlaylist.Name = xmlReader.GetAttribute("name");
									simplePlaylists.Add(simplePlaylist);
									if (xmlReader.IsEmptyElement)
									{
										simplePlaylist = null;
									}
									else
									{
										isGroupTag = true;
									}
								}
								else if (type == "movieAndImage")
								{
									simplePlaylist = new SimplePlayListInfo();
									simplePlaylist.PlayListType = FileType.MixedMedia;
									simplePlaylist.Name = xmlReader.GetAttribute("name");
									simplePlaylists.Add(simplePlaylist);
									if (xmlReader.IsEmptyElement)
									{
										simplePlaylist = null;
									}
									else
									{
										isGroupTag = true;
									}
								}
							}
							else if (xmlReader.Name == "item")
							{
								// Contents Tray部分
								if (isTrayStart)
								{
									// A tray item is handled as in ParseContentsTrayPart. The ID
									// is the guid text after 23 characters, an existing source
									// joins the tray and may be swapped for its converted copy,
									// and a missing source is reported with its ID stored in
									// m_damagedFileList.
									tempFile = new MediaFileProperty();
									tempFile.State = FileState.Normal;

									// 素材ファイルのIDを取得する。
									string strGuid = xmlReader.GetAttribute("guid");	
									string id = strGuid.Substring(23);
									tempFile.ID = Convert.ToInt32(id);

									// 素材ファイルのパスを取得する。
									string strPath = xmlReader.GetAttribute("sourcePath");
									
									bool isVideo = false;
									// bIsCheck is reset for each item and read when that item's
									// end tag arrives.
									bIsCheck = false;
									// 素材Fileが存在するか判定する。
									FileInfo contentFileInfo = new FileInfo(strPath);
									if (contentFileInfo.Exists)
									{
										contentsTray.Add(tempFile);
										// 動画：true - 静止画：false
										isVideo = MediaFileManager.GetInstance().IsVideo(strPath);

										// 素材ファイルが動画や*.dvr-ms(HD-High-Definition-Recorded-Television)じゃない場合のProcess
										if (contentFileInfo.Extension.ToLower().Equals(".dvr-ms") || contentFileInfo.Extension.ToLower().Equals(".gif"))
										{
											if (contentFileInfo.Extension.ToLower().Equals(".gif"))
											{
												tempFile.Type = FileType.Image;
											}
											if (!isNeedConvert)
											{
												tagFileInfo fileinfo = new tagFileInfo();
												fileinfo.filePath = strPath;
												fileinfo.fileType = enumFileType.NEED_CONVERTED;
												this.m_fileList.Add(fileinfo);
											}
											else
											{
												// 変更後の保存先
												string sFileFullPath_new = "";
												if (!midFileReader.SearchConvertedFile(strPath, ref sFileFullPath_new, isVideo))
												{
													tagFileInfo fileinfo = new tagFileInfo();
													fileinfo.filePath = strPath;
													fileinfo.fileType = enumFileType.NEED_CONVERTED;
													this.m_fileList.Add(fileinfo);

													bIsCheck = true;
												}
												else
												{
													tempFile.FileFullPath = sFileFullPath_new;
												}
											}

											tempFile.PreConvertedPath = strPath;
										}
										else
										{
											tempFile.FileFullPath = strPath;
										}
									}
									else
									{
										tagFileInfo tagFileInfo = new tagFileInfo();
										tagFileInfo.filePath = strPath;
										tagFileInfo.fileType = enumFileType.CONTENT_NOT_EXIST;
										tempFile.FileFullPath = "";
										this.m_fileList.Add(tagFileInfo);

										m_damagedFileList.Add(tempFile.ID);
									}

									// Chapters are collected only for items with children, and
									// only those items get an end tag where the chapters are
									// attached.
									if (!xmlReader.IsEmptyElement)
									{
										chapters = new Collection<Chapter>();
									}

									// Metadata comes from the contents list read earlier: a
									// converted source is matched by its original path, any other
									// by FileFullPath, and the first match wins. The contents
									// element must come before the tray in the file, or no
									// metadata is applied.
									if (simpleContentList != null && simpleContentList.Count > 0)
									{
										for (int i = 0; i < simpleContentList.Count; ++i)
										{
											bool bCheck = false;
											if (String.IsNullOrEmpty(tempFile.PreConvertedPath))
											{
												if (tempFile.FileFullPath == simpleContentList[i].SourcePath)
												{
													bCheck = true;
												}
											}
											else
											{
												if (tempFile.PreConvertedPath == simpleContentList[i].SourcePath)
												{
													bCheck = true;
												}
											}

											if (bCheck == true)
											{
												if (simpleContentList[i].OriginalDateTime != null)
												{
													DateTime dateTime = Convert.ToDateTime(simpleContentList[i].OriginalDateTime);
													tempFile.TakenTime = base.GetUSCultureDateTime(dateTime);
												}
												// Orientation is applied only to still images.
												if (!isVideo && simpleContentList[i].Image != null)
												{
													tempFile.Direction = Convert.ToInt32(simpleContentList[i].Image);
												}
												if(!String.IsNullOrEmpty(simpleContentList[i].GroupGuid))
												{
													tempFile.GroupGuid = simpleContentList[i].GroupGuid;
												}
												break;
											}
										}
									}
								}
								else if (isGroupTag)
								{
									// Playlist items are read only as empty elements. The ID is
									// cut from sourcePath as in ParsePlayListPart and dropped when
									// it matches a damaged ID, so the tray must appear earlier in
									// the file for that check to see missing sources.
									if (xmlReader.IsEmptyElement)
									{
										string strPath = xmlReader.GetAttribute("sourcePath");
										string strId = strPath.Substring(ID_START, strPath.Length - ID_EXTRA_LENGTH);

										// 素材が既に存在しない場合は読み込まない。
										bool isFileAlreadyNotExist = false;
										for (int j = 0; j < m_damagedFileList.Count; ++j)
										{
											if (m_damagedFileList[j].ToString().Equals(strId))
											{
												isFileAlreadyNotExist = true;
											}
										}
										if (isFileAlreadyNotExist)
										{
											continue;
										}
										simplePlaylist.ContentList.Add(Convert.ToInt32(strId));
									}
								}
							}
							else if (xmlReader.Name == "scene")
							{
								// Only empty scene elements become chapters, with the same state
								// and unit rules as ParseContentsTrayPart.
								chapter = new Chapter();
								if (xmlReader.IsEmptyElement)
								{
                                    string cutState = xmlReader.GetAttribute("state");
                                    if (cutState == "0")
                                    {
                                        chapter.CutState = false;
                                    }
                                    else if (cutState == "1")
                                    {
                                        chapter.CutState = true;
                                    }

									long startPosition = Convert.ToInt64(xmlReader.GetAttribute("inPoint"));
									long endTime = Convert.ToInt64(xmlReader.GetAttribute("outPoint"));
									if (unitType != "msec")
									{
										chapter.StartPosition = startPosition;
										chapter.EndPosition = endTime;
									}
									else
									{
										chapter.StartSec = startPosition;
										chapter.EndSec = endTime;
									}

									chapters.Add(chapter);
								}
							}
							else if (xmlReader.Name == "discInformation")
							{
								// Uses the same type mapping as GetDiscType. The result is kept in
								// m_discType so the tray's disc type can be set from it after the
								// pass.
								string type = xmlReader.GetAttribute("type");
                                if (type == "DVDVideo")
                                {
                                    m_discType = DISC_FORMAT.DVD_VIDEO;
                                }
                                else if (type == "HDMV")
                                {
                                    m_discType = DISC_FORMAT.BD_HDMV;
                                }
                                else if (type == "BD-J")
                                {
                                    m_discType = DISC_FORMAT.BD_MV;
                                }
                                else
                                {
                                    m_discType = DISC_FORMAT.OTHERS;
                                }
                                

								discModel.GetDiscFormat().SetDiscFormat(m_discType);
								string title = xmlReader.GetAttribute("title");
								discModel.SetDiscTitle(title);
							}
							else if (xmlReader.Name == "menuInformation")
							{
								string themeId = xmlReader.GetAttribute("themeId");
								string categoryId = xmlReader.GetAttribute("categoryId");
								string bgmPath = xmlReader.GetAttribute("bgmPath");
								string sFontFaceName = xmlReader.GetAttribute("fontFaceName");
								// Follows the same background music rules as ParseDiscModelPart,
								// and also applies the font face name.
								if (bgmPath == null)
								{
									bgmPath = "";
									discModel.GetTemplateDetailSetting().SetMusicType((TEMPLATE_BACKGROUND_MUSIC)enumBGMType.EBT_Template);
								}
								else if (String.IsNullOrEmpty(bgmPath))
								{
									discModel.GetTemplateDetailSetting().SetMusicType((TEMPLATE_BACKGROUND_MUSIC)enumBGMType.EBT_None);
								}
								else if (File.Exists(bgmPath) == false)
								{
									tagFileInfo bgmFileInfo = new tagFileInfo();
									bgmFileInfo.filePath = bgmPath;
									bgmFileInfo.fileType = enumFileType.TEMPLATE_BGM_NOT_EXIST;
									this.m_fileList.Add(bgmFileInfo);
									bgmPath = "";
									discModel.GetTemplateDetailSetting().SetMusicType((TEMPLATE_BACKGROUND_MUSIC)enumBGMType.EBT_Template);
								}
								else
								{
									discModel.GetTemplateDetailSetting().SetMusicType((TEMPLATE_BACKGROUND_MUSIC)enumBGMType.EBT_UserSelected);
								}

								discModel.GetTemplateDetailSetting().SetMusicPath(bgmPath);
								discModel.GetTemplateDetailSetting().SetCurrentFont(sFontFaceName);
								discModel.GetDiscTemplate().SetCategoryID(categoryId);								
	
								discModel.GetDiscTemplate().SetTemplateID(themeId);

							}
							else if (xmlReader.Name == "backGroundMovieInformation")
							{
								string useAutoCreation = xmlReader.GetAttribute("useAutoCreation");
								discModel.GetOpenningMovie().SetAutoCreationFlag(Convert.ToBoolean(useAutoCreation));
                                // byCanChange is 1 exactly when auto creation is off, so the
                                // template is changeable only without auto creation.
                                byte byCanChange = Convert.ToBoolean(useAutoCreation)?(byte)0:(byte)1;
								discModel.GetDiscTemplate().SetCanChangeFlag(byCanChange == 1);
								// The movie section opens only for a non-empty element. It closes
								// at the end of backGroundMovie, which hands the collected paths
								// to the model.
								if (!xmlReader.IsEmptyElement)
								{
									isOpenningMovieStart = true;
									openningMovieArray = new ArrayList();
								}
							}
							else if (xmlReader.Name == "slideShowInformation")
							{
								string time = xmlReader.GetAttribute("playTime");
								string isAuto = xmlReader.GetAttribute("useBgm");
								string isRand = xmlReader.GetAttribute("transitionModeRandom");
								string showCaptionFlag = xmlReader.GetAttribute("dateTimeIntoSubtitle");

								if (! String.IsNullOrEmpty(isAuto))
								{
									discModel.GetSlideShow().SetAutoAdjustFlag(Convert.ToBoolean(isAuto));
								}
								if (!String.IsNullOrEmpty(showCaptionFlag))
								{
									discModel.GetSlideShow().SetShowingCaptionCase(Convert.ToBoolean(showCaptionFlag));
								} 
								if (!String.IsNullOrEmpty(isRand))
								{
									discModel.GetSlideShow().SetRandomtransitionUseCase(Convert.ToBoolean(isRand));
								}
								
								if (!String.IsNullOrEmpty(time))
								{
									discModel.GetSlideShow().SetShowPictureSpan((uint)Convert.ToInt32(time));
								}

							}
							else if (xmlReader.Name == "transitionUnit")
							{
								string transitionID = xmlReader.GetAttribute("transitionGuid");
								discModel.GetSlideShow().SetTransitionID(transitionID);

								string pluginID = xmlReader.GetAttribute("plugGuid");
								discModel.GetSlideShow().SetPluginID(pluginID);
							}
							else if (xmlReader.Name == "backGroundMusic")
							{
								// The music section likewise opens only for a non-empty element,
								// and its end tag hands the collected MusicInfo list to the slide
								// show.
								if (!xmlReader.IsEmptyElement)
								{
									ismusicAreaStart = true;
									musicList = new ArrayList();
								}
							}

							break;

						// Only non-empty elements reach this case, since an empty element produces
						// no EndElement.
						case XmlNodeType.EndElement:
							if (xmlReader.Name == "contents")
							{
								if (isContentsStart)
								{
									isContentsStart = false;
								}
							}
							if (xmlReader.Name == "content")
							{
								if (isContentsStart)
								{
									simpleContentInfo = null;
								}
							}
							else if (xmlReader.Name == "backGroundMovie")
							{
								// Passes openningMovieArray as it stands, which is null when no
								// non-empty backGroundMovieInformation came before it.
								isOpenningMovieStart = false;
								discModel.GetOpenningMovie().SetOpenningMovie(openningMovieArray);
							}
							else if (xmlReader.Name == "backGroundMusic")
							{
								ismusicAreaStart = false;
								discModel.GetSlideShow().SetAudioFile(musicList);
							}

							if (xmlReader.Name == "item")
							{
								if (isTrayStart)
								{
									// At the end of a tray item its chapters are attached. A fully
									// resolved file with a non-empty path then takes its out point
									// and duration from the model's known properties, as in
									// ParseContentsTrayPart.
									if (chapters.Count > 0)
									{
										tempFile.AddChapter(chapters);
										//编辑视频的情形
										if (!bIsCheck)
										{
											if (tempFile.FileFullPath != null
                                                && tempFile.FileFullPath != "")
											{
												MediaFileProperty mediaProperty = contentsModel.GetFileProp(tempFile.FileFullPath);

                                                if (null != mediaProperty)
												{
													tempFile.OutPointFrame = mediaProperty.OutPointFrame;
													tempFile.OriDuration = mediaProperty.Duration;
													tempFile.Duration = tempFile.OriDuration;
													if (mediaProperty.OutPointFrame > 0)
													{
														contentsModel.UpdateVideoCutInfo(tempFile);
													}
												}
											}
										}
									}
								}
							}
							else if (xmlReader.Name == "sceneList")
							{
								// Closing a sceneList ends whichever section it opened, the tray
								// or a playlist.
								if (isTrayStart)
								{
									isTrayStart = false;
									tempFile = null;
								}
								else if (isGroupTag)
								{
									isGroupTag = false;
									simplePlaylist = null;
								}
							}
							break;
					}
				}

				// After the pass, the disc type, the tray and then each playlist are applied on
				// the UI thread, with a wait after every post. Each playlist is created, but
				// filled only when it holds IDs.
				DiscType sceneType = GetDiscType(m_discType);
				
				// 将完善后的DiscModle比那里向给视图
                this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(SetDiscType), contentsModel, sceneType);
				addTrayContentEvent.WaitOne();
				
				// 解析在TemujinProject文件里的Tray部分并通知视图层
				this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(AddMediaSourceToTray), contentsModel, contentsTray);
				addTrayContentEvent.WaitOne();
				
				// 解析在TemujinProject文件里的Playlist部分并通知视图层
				for (int i = 0; i < simplePlaylists.Count; ++i)
				{
					this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateCreatPlayList(CreatPlayList), contentsModel, simplePlaylists[i].PlayListType, simplePlaylists[i].Name);
					addTrayContentEvent.WaitOne();

					if (simplePlaylists[i].ContentList.Count > 0)
					{
						this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToPlayList(AddMediaSourceToPlayList), contentsModel, simplePlaylists[i].ContentList);
						addTrayContentEvent.WaitOne();
					}
				}
			}
			finally
			{
				// Closing in finally releases the file even when parsing throws, for example on a
				// non-numeric ID or point value.
				if (xmlReader != null)
				{
					xmlReader.Close();
				}
			}

			// The namespace manager is disposed only when it implements IDisposable.
			IDisposable disposable = m_nsmgr as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			// Reported files are appended to the caller's list after anything it already held.
			for (int i = 0; i < m_fileList.Count; ++i)
			{
				needConvertedFileList.Add(m_fileList[i]);
			}

			string sLog = "";
			LogWrite.GetLogWrite().Log(LOG_SOURCE_FILE, LOG_FUNC_READ_PROJECT_FILE, 757, sLog, "end", sLog);
			return RESULT_OK;
		}

		/// <summary>
		/// Passes the disposing flag through to the base class in both branches; the try/finally
		/// makes the base call run even if anything placed in the try throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
		#endregion
	}
}
