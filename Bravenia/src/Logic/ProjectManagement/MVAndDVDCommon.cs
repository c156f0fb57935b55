/*
 * Builds the XML elements that describe a disc project's menu and content, reading from the model
 * objects passed in and from state held by the XmlFileWriter base. MakeContentListNode walks the
 * playlists and sends each non-empty video or photo playlist to a list builder. That builder makes
 * one content node per file, and each content node adds its own children: source, estimate, burn
 * and chapter data for video, or source and metadata for stills. Every element is created through
 * the shared m_writerDocument and returned detached, so the caller must append it. Settings come
 * from m_discModel, and m_isEstimate decides whether burn ranges are written.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using Temujin.Model;
using Bravenia.Utility;
namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// MV And DVD Common Class
    /// </summary>
    public class MVAndDVDCommon : XmlFileWriter
    {
        /// <summary>
        /// constructor
        /// </summary>
        public MVAndDVDCommon()
        {
        }

        private void ReadCopyNodeList()
        {
        }
        /// <summary>
        /// XMLFile 생성
        /// </summary>
        /// <param name="projectData">Project Data</param>
        /// <returns>성공하면 파일경로. 실패하면 null</returns>
        public override String WriteXMLFile(TemujinProjectData projectData)
        {
            return null;
        }
        /// <summary>
        /// MenuInformation 노드만들기
        /// </summary>
        /// <param name="discModel"></param>
        /// <returns></returns>
        public virtual XmlElement MakeMenuInformationNode(DiscModel discModel)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeMenuInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 114, "", "start", "");

            // A null model ends the method before any element is created, so the caller gets null
            // instead of an empty MenuInformation element.
            if (discModel == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeMenuInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 118, "nullptr", "end", "");
                return null;
            }
            //MenuInformation 노드만들기
            XmlElement menuInfoElement = m_writerDocument.CreateElement("MenuInformation");
            if (menuInfoElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeMenuInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 124, "nullptr", "end", "");
                return null;
            }

            // 템플릿 정보 받기
            DiscTemplate template = discModel.GetDiscTemplate();
            // Theme and category attributes are written only when a template is set; without one,
            // MenuInformation carries no theme data.
            if (template != null)
            {
                // The IDs are wrapped in braces by string concatenation, so an ID returned as
                // "ABC" is written as "{ABC}".
                SetNodeAttribute(menuInfoElement, "ThemeID", "{" + template.GetTemplateID() + "}");
                SetNodeAttribute(menuInfoElement, "CategoryID", "{" + template.GetCategoryID() + "}");
            }

            // Detail Setting 정보 받기
            TemplateDetailSetting templateSetting = discModel.GetTemplateDetailSetting();
            // Without detail settings no BGM attribute is written at all. With them, exactly one
            // of the three branches below runs.
            if (templateSetting != null)
            {
                // 배경음악
                if (templateSetting.GetMusicType() == TEMPLATE_BACKGROUND_MUSIC.TEMPLATE_ADD_MUSIC)
                {
                    // Only the add-music type writes a bgmPath; the other types leave the path
                    // off.
                    SetNodeAttribute(menuInfoElement, "bgmPath", templateSetting.GetMusicPath());
                    SetNodeAttribute(menuInfoElement, "BGM", "On");
                }
                else if (templateSetting.GetMusicType() == TEMPLATE_BACKGROUND_MUSIC.TEMPLATE_BACKGROUND_MUSIC_NONE)
                {
                    // The "none" music type is the only case that writes BGM="Off".
                    SetNodeAttribute(menuInfoElement, "BGM", "Off");
                }
                else
                {
                    // Any music type other than add-music and none still turns BGM on, but no
                    // bgmPath is written.
                    SetNodeAttribute(menuInfoElement, "BGM", "On");
                }
            }

            // 폰트명 따로저장
            String font_name = templateSetting != null ? templateSetting.GetCurrentFont() : null;
            // The font attribute is omitted both when there are no detail settings and when the
            // font name is null or empty.
            if (!String.IsNullOrEmpty(font_name))
            {
                SetNodeAttribute(menuInfoElement, "fontFaceName", font_name);
            }
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeMenuInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 178, "", "end", "");
            return menuInfoElement;
        }
        /// <summary>
        /// ContentList노드만들기
        /// </summary>
        /// <param name="playListData">PlayListData</param>
        /// <returns></returns>
        public virtual XmlElement MakeContentListNode(Collection<PlaylistData> playListData)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeContentListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVPlaylistData@Model@Temujin@@@ObjectModel@Collections@7@@Z", 184, "", "start", "");

            // A null collection returns null. An empty collection returns an empty ContentList
            // element.
            if (playListData == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeContentListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVPlaylistData@Model@Temujin@@@ObjectModel@Collections@7@@Z", 188, "nullptr", "end", "");
                return null;
            }
            // All elements come from m_writerDocument, so they can only be appended into that same
            // document.
            XmlElement contentListElement = m_writerDocument.CreateElement("ContentList");
            if (contentListElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeContentListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVPlaylistData@Model@Temujin@@@ObjectModel@Collections@7@@Z", 195, "nullptr", "end", "");
                return null;
            }

            //리스트 All 돌면서 확인
            for (int index = 0; index < playListData.Count; index++)
            {
                // Each playlist entry and its ContentsData are used without a null check, so both
                // must be non-null here.
                ObservableCollection<MediaFileProperty> mediaFiles = playListData[index].ContentsData;
                // Only video and photo playlists produce output; playlists of any other FileType
                // are skipped without a trace.
                if (playListData[index].Type == FileType.VIDEO_TYPE)
                {
                    // Empty video playlists are skipped, so no VideoContentList element is ever
                    // written without content. This goes through the virtual list builder, so a
                    // subclass override changes the output here.
                    if (mediaFiles.Count != 0)
                    {
                        XmlElement videoContentListElement = MakeVideoContentListNode(playListData[index]);
                        if (videoContentListElement != null)
                        {
                            contentListElement.AppendChild(videoContentListElement);
                        }
                    }
                }
                else if (playListData[index].Type == FileType.PHOTO_TYPE)
                {
                    // The same empty-list rule applies to photo playlists. Each photo playlist
                    // that is kept also gets its own slide show block from
                    // MakeStillContentListNode.
                    if (mediaFiles.Count != 0)
                    {
                        XmlElement stillContentListElement = MakeStillContentListNode(playListData[index]);
                        if (stillContentListElement != null)
                        {
                            contentListElement.AppendChild(stillContentListElement);
                        }
                    }
                }
            }

            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeContentListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVPlaylistData@Model@Temujin@@@ObjectModel@Collections@7@@Z", 244, "", "end", "");

            return contentListElement;
        }
        /// <summary>
        /// VideoContent노드만들기
        /// </summary>
        /// <param name="mediaFileProperty">동영상데이터</param>
        /// <returns>XmlElement</returns>
        public XmlElement MakeVideoContentNode(MediaFileProperty mediaFileProperty)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeVideoContentNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 250, "", "start", "");

            // A null file returns null, and the list builder then simply leaves that file out.
            if (mediaFileProperty == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeVideoContentNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 254, "nullptr", "end", "");
                return null;
            }
            XmlElement videoContentElement = m_writerDocument.CreateElement("VideoContent");
            if (videoContentElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeVideoContentNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 261, "nullptr", "end", "");
                return null;
            }

            // m_discModel is dereferenced without a check, so it must be set before any video
            // content is built.
            DetailSettingInfo detailSettingInfo = m_discModel.GetDetailSetting();

            //속성 값 넣어주기
            SetNodeAttribute(videoContentElement, "Title", mediaFileProperty.FileName);
            // RecordingDateTime, ChannelName and ProgramInformation are copied from the file
            // property as they are, with no formatting applied here.
            SetNodeAttribute(videoContentElement, "RecordingDateTime", mediaFileProperty.TakenTime);
            SetNodeAttribute(videoContentElement, "ChannelName", mediaFileProperty.ChannelName);
            SetNodeAttribute(videoContentElement, "ProgramInformation", mediaFileProperty.ProgramInfomation);
            // Frame and duration numbers are turned into text with Convert.ToString before they
            // are stored as attributes.
            SetNodeAttribute(videoContentElement, "ThumbnailFrame", Convert.ToString(mediaFileProperty.ThumbnailFrame));
            // ForceReEncodeIfMPEG is "Yes" only when detail settings exist and report repaired
            // video. A missing settings object counts the same as false.
            if (detailSettingInfo == null)
            {
                SetNodeAttribute(videoContentElement, "ForceReEncodeIfMPEG", "No");
            }
            else
            {
                if (detailSettingInfo.GetHaveRepairedVideo() == true)
                {
                    SetNodeAttribute(videoContentElement, "ForceReEncodeIfMPEG", "Yes");
                }
                else
                {
                    SetNodeAttribute(videoContentElement, "ForceReEncodeIfMPEG", "No");
                }
            }
            // IsRegal is always written as "No", whatever the input.
            SetNodeAttribute(videoContentElement, "IsRegal", "No");
            // DurationMilliSec uses the file's OriDuration. The EstimateInformation child below
            // repeats that same value.
            SetNodeAttribute(videoContentElement, "DurationMilliSec", Convert.ToString(mediaFileProperty.OriDuration));

            // The order of the children is fixed: Source, EstimateInformation, then
            // BurnInformation if written, then ChapterList if written.
            XmlElement sourceChild = MakeSourceNode(mediaFileProperty.FileFullPath);
            if (sourceChild != null)
            {
                videoContentElement.AppendChild(sourceChild);
            }
            // EstimateInformation is added in both modes. Only the burn range depends on the
            // estimate flag.
            XmlElement estimateInfoChild = MakeEstimateInformationNode(mediaFileProperty);
            if (estimateInfoChild != null)
            {
                videoContentElement.AppendChild(estimateInfoChild);
            }
            // When the writer is in estimate mode the in/out frame range is left out, so only real
            // output carries BurnInformation.
            if (!m_isEstimate)
            {
                XmlElement burnInfoChild = MakeBurnInformationNode(mediaFileProperty);
                if (burnInfoChild != null)
                {
                    videoContentElement.AppendChild(burnInfoChild);
                }
            }
            // ChapterList must be non-null because Count is read directly. An empty list adds no
            // ChapterList element.
            if (mediaFileProperty.ChapterList.Count != 0)
            {
                // If chapters exist but none has CutState set, the returned ChapterList is empty
                // and is still appended.
                XmlElement chapterListChild = MakeChapterListNode(mediaFileProperty.ChapterList);
                if (chapterListChild != null)
                {
                    videoContentElement.AppendChild(chapterListChild);
                }
            }
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeVideoContentNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 330, "", "end", "");

            return videoContentElement;
        }
        /// <summary>
        /// EstimateInformation element of a video: its whole length in msec and the bitrate the
        /// estimate is made for (as the BD-J writer's MakeEstimationInfoNode writes it).
        /// </summary>
        public XmlElement MakeEstimateInformationNode(MediaFileProperty mediaFileProperty)
        {
            // There is no null check on the argument; the only caller shown passes a file it has
            // already checked for null.
            XmlElement estimateElement = m_writerDocument.CreateElement("EstimateInformation");
            // This duration is the same OriDuration that MakeVideoContentNode writes as
            // DurationMilliSec.
            SetNodeAttribute(estimateElement, "durationMilliSec", Convert.ToString(mediaFileProperty.OriDuration));
            // The bitrate is the fixed text "12" for every file, not a value read from the media.
            SetNodeAttribute(estimateElement, "bitrate", "12");
            return estimateElement;
        }

        /// <summary>
        /// BurnInfomation 노드 만들기
        /// </summary>
        /// <param name="mediaFileProperty">비디오 정보</param>
        /// <returns>XmlElement</returns>
        public XmlElement MakeBurnInformationNode(MediaFileProperty mediaFileProperty)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeBurnInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 408, "", "start", "");
            // The argument is dereferenced without a null check, so callers must pass a non-null
            // file.
            XmlElement burnInformationElement = m_writerDocument.CreateElement("BurnInformation");
            if (burnInformationElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeBurnInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 412, "nullptr", "end", "");
                return null;
            }
            // The in and out points are written as frame numbers, with the same text conversion
            // used for the other numeric attributes.
            SetNodeAttribute(burnInformationElement, "InPointFrame", Convert.ToString(mediaFileProperty.InPointFrame));
            SetNodeAttribute(burnInformationElement, "OutPointFrame", Convert.ToString(mediaFileProperty.OutPointFrame));
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeBurnInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 419, "", "end", "");
            return burnInformationElement;
        }
        /// <summary>
        /// StillContent노드 만들기
        /// </summary>
        /// <param name="mediaFileProperty">사진정보</param>
        /// <returns></returns>
        public XmlElement MakeStillContentNode(MediaFileProperty mediaFileProperty)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeStillContentNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 425, "", "start", "");

            // A null photo returns null and is left out of the StillContentList.
            if (mediaFileProperty == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeStillContentNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 429, "nullptr", "end", "");
                return null;
            }
            XmlElement stillContentElement = m_writerDocument.CreateElement("StillContent");
            if (stillContentElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeStillContentNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 436, "nullptr", "end", "");
                return null;
            }

            // Source comes before Metadata inside each StillContent element.
            XmlElement fileSourceElement = MakeSourceNode(mediaFileProperty.FileFullPath);
            if (fileSourceElement != null)
            {
                stillContentElement.AppendChild(fileSourceElement);
            }

            // The metadata child records the taken time and the rotation for the photo.
            XmlElement metaDataElement = MakeMetaDataNode(mediaFileProperty);
            if (metaDataElement != null)
                stillContentElement.AppendChild(metaDataElement);

            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeStillContentNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 454, "", "end", "");

            return stillContentElement;
        }
        /// <summary>
        /// FileSource노드 만들기
        /// </summary>
        /// <param name="filePath">파일 경로</param>
        /// <returns></returns>
        public XmlElement MakeSourceNode(String filePath)
        {
            // The empty string only fills the extra log fields, so the file path itself is never
            // logged.
            String str = "";
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeSourceNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVString@7@@Z", 460, str, "start", str);
            // The element name comes from the SOURCE constant and not from a literal, unlike the
            // other element names in this class.
            XmlElement fileSourceElement = m_writerDocument.CreateElement(SOURCE);
            if (fileSourceElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeSourceNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVString@7@@Z", 464, "nullptr", "end", "");
                return null;
            }

            // 속성값 넣어주기
            SetNodeAttribute(fileSourceElement, "FilePath", filePath);
            
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeSourceNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVString@7@@Z", 468, str, "end", str);
            return fileSourceElement;
        }
        /// <summary>
        /// ChapterList 노드 만들기
        /// </summary>
        /// <param name="chapterList">챕터정보</param>
        /// <returns>XmlElement</returns>
        public XmlElement MakeChapterListNode(Collection<Chapter> chapterList)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeChapterListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVChapter@Model@Temujin@@@ObjectModel@Collections@7@@Z", 474, "", "start", "");

            // A null collection returns null. The video builder never passes null because it reads
            // Count before calling.
            if (chapterList == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeChapterListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVChapter@Model@Temujin@@@ObjectModel@Collections@7@@Z", 478, "nullptr", "end", "");
                return null;
            }
            XmlElement chapterListElement = m_writerDocument.CreateElement("ChapterList");
            if (chapterListElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeChapterListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVChapter@Model@Temujin@@@ObjectModel@Collections@7@@Z", 485, "nullptr", "end", "");
                return null;
            }
            // CutState가 true인 Chapter만 xml로 만든다
            for (int index = 0; index < chapterList.Count; index++)
            {
                // Chapters with CutState false are dropped. The original order of the kept
                // chapters is preserved.
                if (chapterList[index].CutState)
                {
                    XmlElement chapterElement = MakeChapterNode(chapterList[index]);
                    if (chapterElement != null)
                    {
                        chapterListElement.AppendChild(chapterElement);
                    }
                }
            }

            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeChapterListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVChapter@Model@Temujin@@@ObjectModel@Collections@7@@Z", 500, "", "end", "");

            return chapterListElement;
        }
        /// <summary>
        /// ChapterNode 노드 만들기
        /// </summary>
        /// <param name="chapter">챕터정보</param>
        /// <returns>XmlElement</returns>
        public XmlElement MakeChapterNode(Chapter chapter)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeChapterNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVChapter@Model@4@@Z", 506, "", "start", "");

            // The chapter argument is used without a null check, so callers must pass a non-null
            // chapter.
            XmlElement chapterElement = m_writerDocument.CreateElement("Chapter");
            if (chapterElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeChapterNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVChapter@Model@4@@Z", 510, "nullptr", "end", "");
                return null;
            }            

            // Like the video node, this reads m_discModel without a check, so the model must be
            // set first.
            DetailSettingInfo detailSettingInfo = m_discModel.GetDetailSetting();

            // 속성값 넣어주기
            SetNodeAttribute(chapterElement, "Title", "");
            // StartPosition is written as StartFrame, so it is taken to be a frame count, as in
            // the other frame attributes.
            SetNodeAttribute(chapterElement, "StartFrame", Convert.ToString(chapter.StartPosition));
            SetNodeAttribute(chapterElement, "ShowLinkInMenu", "Yes");

            // AudioMode is "Bilingual" only when detail settings exist and report repaired audio.
            // In every other case it is "Original".
            if (detailSettingInfo != null)
            {
                if (detailSettingInfo.GetHaveRepairedAudio() == true)
                {
                    SetNodeAttribute(chapterElement, "AudioMode", "Bilingual");
                }
                else
                {
                    SetNodeAttribute(chapterElement, "AudioMode", "Original");
                }
            }
            else
            {
                SetNodeAttribute(chapterElement, "AudioMode", "Original");   
            }

            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeChapterNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVChapter@Model@4@@Z", 534, "", "end", "");
            return chapterElement;
        }
        /// <summary>
        /// SlideShowInformation 노드 만들기
        /// </summary>
        /// <returns></returns>
        public virtual XmlElement MakeSlideShowInformationNode()
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeSlideShowInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@XZ", 540, "", "start", "");

            // This method takes no argument because every value comes from the slide show settings
            // of m_discModel.
            XmlElement slideShowInfoElement = m_writerDocument.CreateElement("SlideShowInformation");
            if (slideShowInfoElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeSlideShowInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@XZ", 545, "nullptr", "end", "");
                return null;
            }

            // Without slide show settings the element has no attributes and no Audio children. It
            // still gets a TransitionUnit, which then has no GUIDs.
            SlideShowInfo slideShowInfo = m_discModel.GetSlideShow();
            if (slideShowInfo != null)
            {
                // The auto-adjust flag picks the timing mode: "by_bgm" when set, "by_time"
                // otherwise.
                if (slideShowInfo.GetAutoAdjustFlag() == true)
                {
                    SetNodeAttribute(slideShowInfoElement, "calculate_mode", "by_bgm");
                }
                else
                {
                    SetNodeAttribute(slideShowInfoElement, "calculate_mode", "by_time");
                }

                // The picture span is multiplied by 1000, so a span of 5 is written as
                // play_time="5000".
                SetNodeAttribute(slideShowInfoElement, "play_time", Convert.ToString(slideShowInfo.GetShowPictureSpan() * 1000u));
                // use_bgm and use_transition are always "on" whenever slide show settings exist.
                SetNodeAttribute(slideShowInfoElement, "use_bgm", "on");
                SetNodeAttribute(slideShowInfoElement, "use_transition", "on");

                // The two flags below each map true to "on" and false to "off".
                if (slideShowInfo.GetRandomtransitionUseCase() == true)
                {
                    SetNodeAttribute(slideShowInfoElement, "transition_mode_random", "on");
                }
                else
                {
                    SetNodeAttribute(slideShowInfoElement, "transition_mode_random", "off");
                }
                if (slideShowInfo.GetShowingCaptionCase() == true)
                {
                    SetNodeAttribute(slideShowInfoElement, "date_time_into_subtitle", "on");
                }
                else
                {
                    SetNodeAttribute(slideShowInfoElement, "date_time_into_subtitle", "off");
                }

                // GetAudioFile() is read again on each pass, and each entry is cast to MusicInfo.
                // Null entries are skipped.
                for (int index = 0; index < slideShowInfo.GetAudioFile().Count; index++)
                {
                    MusicInfo musicInfo = (MusicInfo)(slideShowInfo.GetAudioFile()[index]);
                    if (musicInfo != null)
                    {
                        // Each music file becomes its own Audio child, in list order, ahead of the
                        // TransitionUnit.
                        XmlElement audioElement = MakeAudioNode(musicInfo.MusicPath);
                        if (audioElement != null)
                        {
                            slideShowInfoElement.AppendChild(audioElement);
                        }
                    }
                }
            }

            // The TransitionUnit is appended last and outside the settings check, so it is present
            // even when there are no slide show settings.
            slideShowInfoElement.AppendChild(MakeTransitionUnitNode());
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeSlideShowInformationNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@XZ", 607, "", "end", "");

            return slideShowInfoElement;
        }
        /// <summary>
        /// Audio Node 만들기
        /// </summary>
        /// <param name="filePath">파일 경로</param>
        /// <returns></returns>
        public XmlElement MakeAudioNode(String filePath)
        {
            // As in MakeSourceNode, the empty string fills the log fields, so the audio path is
            // not logged.
            String str = "";
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeAudioNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVString@7@@Z", 613, str, "start", str);
          
            XmlElement audioElement = m_writerDocument.CreateElement("Audio");
            if (audioElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeAudioNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVString@7@@Z", 617, "nullptr", "end", "");
                return null;
            }

            // 속성값 넣어주기
            SetNodeAttribute(audioElement, "source", filePath);
            // in_point is always "0", so every track is referenced from its start.
            SetNodeAttribute(audioElement, "in_point", "0");

            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeAudioNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVString@7@@Z", 623, str, "end", str);
            return audioElement;
        }
        /// <summary>
        /// Transition Unit 노드 만들기
        /// </summary>
        /// <returns></returns>
        public XmlElement MakeTransitionUnitNode()
        {
            String str = "";
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeTransitionUnitNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@XZ", 629, str, "start", str);
            XmlElement transitionUnitElement = m_writerDocument.CreateElement("TransitionUnit");
            if (transitionUnitElement == null)
            {
                // 실패시 로그
                LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeTransitionUnitNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@XZ", 634, "nullptr", "end", "");
                return null;
            }

            // This reads the slide show settings a second time, separately from
            // MakeSlideShowInformationNode. m_discModel must therefore be non-null here too.
            SlideShowInfo slideInfo = m_discModel.GetSlideShow();
            if (slideInfo != null)
            {
                // Both IDs are wrapped in braces by concatenation, the same as the theme and
                // category IDs in MenuInformation.
                SetNodeAttribute(transitionUnitElement, "plugin_guid", "{" + slideInfo.GetPluginID() + "}");
                SetNodeAttribute(transitionUnitElement, "transition_guid", "{" + slideInfo.GetTransitionID() + "}");
            }

            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeTransitionUnitNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@XZ", 645, str, "end", str);
            return transitionUnitElement;
        }
        /// <summary>
        /// VideoContentList 노드 만들기
        /// </summary>
        /// <param name="playlistData">PlaylistData</param>
        /// <returns></returns>
        public virtual XmlElement MakeVideoContentListNode(PlaylistData playlistData)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeVideoContentListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVPlaylistData@Model@4@@Z", 651, "", "start", "");

            // There is no null check on playlistData or on this element. The only caller shown
            // passes a playlist whose ContentsData it has already read.
            XmlElement videoContentListElement = m_writerDocument.CreateElement("VideoContentList");

            // 속성값 넣어주기
            SetNodeAttribute(videoContentListElement, "Title", playlistData.Name);
            // matchingId is the PlaylistID in its default ToString form. It links the list back to
            // its playlist.
            SetNodeAttribute(videoContentListElement, "matchingId", playlistData.PlaylistID.ToString());
            SetNodeAttribute(videoContentListElement, "Description", "");

            // Files that make no node are skipped, so the list can end up with fewer children than
            // the playlist has files.
            ObservableCollection<MediaFileProperty> videoFiles = playlistData.ContentsData;
            for (int index = 0; index < videoFiles.Count; index++)
            {
                XmlElement videoContentElement = MakeVideoContentNode(videoFiles[index]);
                if (videoContentElement != null)
                {
                    videoContentListElement.AppendChild(videoContentElement);
                }
            }
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeVideoContentListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVPlaylistData@Model@4@@Z", 671, "", "end", "");

            return videoContentListElement;
        }
        /// <summary>
        /// StillContentList Node 만들기
        /// </summary>
        /// <param name="playlistData">PlaylistData</param>
        /// <returns></returns>
        public virtual XmlElement MakeStillContentListNode(PlaylistData playlistData)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeStillContentListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVPlaylistData@Model@4@@Z", 677, "", "start", "");

            // The attributes match those of VideoContentList. Only the order of Description and
            // matchingId differs.
            XmlElement stillContentListElement = m_writerDocument.CreateElement("StillContentList");
            // 속성값 넣어주기
            SetNodeAttribute(stillContentListElement, "Title", playlistData.Name);
            SetNodeAttribute(stillContentListElement, "Description", "");
            SetNodeAttribute(stillContentListElement, "matchingId", playlistData.PlaylistID.ToString());

            // Each photo becomes a StillContent child in playlist order. Null entries are skipped.
            ObservableCollection<MediaFileProperty> stillFiles = playlistData.ContentsData;
            for (int index = 0; index < stillFiles.Count; index++)
            {
                XmlElement stillContentElement = MakeStillContentNode(stillFiles[index]);
                if (stillContentElement != null)
                {
                    stillContentListElement.AppendChild(stillContentElement);
                }
            }
            // The slide show block comes from the single disc-level setting, so every
            // StillContentList repeats the same slide show values after its photos.
            XmlElement slideShowInfoElment = MakeSlideShowInformationNode();
            if (slideShowInfoElment != null)
            {
                stillContentListElement.AppendChild(slideShowInfoElment);
            }
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeStillContentListNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVPlaylistData@Model@4@@Z", 703, "", "end", "");

            return stillContentListElement;
        }
        /// <summary>
        /// MetaData 노드 만들기
        /// </summary>
        /// <param name="mediaFileProperty">파일정보</param>
        /// <returns></returns>
        public XmlElement MakeMetaDataNode(MediaFileProperty mediaFileProperty)
        {
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeMetaDataNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 709, "", "start", "");
            // The argument is used without a null check. The one caller shown has already rejected
            // null.
            XmlElement metaDataElement = m_writerDocument.CreateElement("Metadata");

            // 속성값 넣어주기
            SetNodeAttribute(metaDataElement, "recordedDateTime", mediaFileProperty.TakenTime);
            // Direction is written as "rotate" using Convert.ToString, the same conversion used
            // for the frame values.
            SetNodeAttribute(metaDataElement, "rotate", Convert.ToString(mediaFileProperty.Direction));
            //로그남기기
            LogWrite.GetLogWrite().Log(".\\MVAndDVDCommon.cpp", "?MakeMetaDataNode@MVAndDVDCommon@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVMediaFileProperty@Model@4@@Z", 714, "", "end", "");

            return metaDataElement;
        }
        #region Dispose
        /// <summary>
        /// Disposal is passed straight to the XmlFileWriter base. This class adds no resources of
        /// its own to release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The disposing flag reaches the base unchanged in either branch: true when called
            // through Dispose, false otherwise.
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    // Release unmanaged resources.
                    base.Dispose(true);
                }
            }
            else
            {
                // On the non-disposing path the base is told not to touch managed objects.
                base.Dispose(false);
            }
        }
        #endregion        
    }
}
