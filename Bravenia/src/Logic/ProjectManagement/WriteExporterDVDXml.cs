/*
 * Extends the DVD writer so that each playlist's video list is filled from the exporter entries
 * kept in m_videoList. MakeVideoContentListNode picks the entries whose playlist name matches the
 * playlist. MakeVideoContentNode turns each entry into a VideoContent element holding metadata,
 * the source, an optional in/out trim and chapters, and MakeBurnInformationNode writes the trim
 * frames. The video and chapter logic reads m_discModel, so that field must be assigned before
 * these methods run; WriteXMLFile assigns it before building any nodes. Dispose passes straight to
 * the base class.
 */
using System;
using Microsoft.VisualC;
using System.Xml;
using Temujin.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// Everything except the video-list building comes from WriteDVDXml: the file writing, the menu
    /// node and the DVD root.
    /// </summary>
    public class WriteExporterDVDXml : WriteDVDXml
    {
        public WriteExporterDVDXml()
        {
        }
            /// <summary>
            /// Builds one VideoContentList for a playlist. playlistData must not be null, since its
            /// ID and name are read without a check. The list gets an empty Description, and its
            /// matchingId is the playlist ID as decimal text; for example, ID 3 becomes "3".
            /// </summary>
            public override XmlElement MakeVideoContentListNode(PlaylistData playlistData)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteExporterDVDXML.cpp", "?MakeVideoContentListNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVPlaylistData@Model@4@@Z", 25, funName, "start", funName);
                XmlElement playlistElement = m_writerDocument.CreateElement("VideoContentList");
                int nPlaylistID = playlistData.PlaylistID;
                SetNodeAttribute(playlistElement, "matchingId", nPlaylistID.ToString());
                SetNodeAttribute(playlistElement, "Title", (String)(playlistData.Name));
                SetNodeAttribute(playlistElement, "Description", "");

                // Every entry of m_videoList must be an ExporterVideoData, or the cast throws. The
                // entries are scanned in list order, so videos appear in the order the exporter
                // stored them.
                for (int i = 0; i < m_videoList.Count; i++)
                {
                    // The match uses ordinal, case-sensitive string equality. A video whose
                    // playlist name matches no playlist appears in no list, and two playlists with
                    // the same name would each receive the same videos.
                    if (playlistData.Name == ((ExporterVideoData)(m_videoList[i])).playListName)
                    {
                        // This calls the ExporterVideoData overload below. If it returns null,
                        // that video is dropped, and the list is returned even when it ends up
                        // empty.
                        XmlElement videoElement = MakeVideoContentNode((ExporterVideoData)m_videoList[i]);
                        if (videoElement != null)
                        {
                            playlistElement.AppendChild(videoElement);
                        }
                    }
                }
                funName = "";
                log.Log(@".\WriteExporterDVDXML.cpp", "?MakeVideoContentListNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVPlaylistData@Model@4@@Z", 50, funName, "end", funName);
                return playlistElement;
            }
            /// <summary>
            /// Turns one exporter entry into a VideoContent element: metadata attributes, then a
            /// source child, then an optional BurnInformation child and chapters. Returns null only
            /// for a null entry or a failed element creation.
            /// </summary>
            public XmlElement MakeVideoContentNode(ExporterVideoData videoData)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteExporterDVDXML.cpp", "?MakeVideoContentNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 56, funName, "start", funName);
                if (videoData == null)
                {
                    log.Log(@".\WriteExporterDVDXML.cpp", "?MakeVideoContentNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 60, "nullptr", "end", "");
                    return null;
                }
                XmlElement videoElement = m_writerDocument.CreateElement("VideoContent");
                if (videoElement == null)
                {
                    log.Log(@".\WriteExporterDVDXML.cpp", "?MakeVideoContentNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 66, "nullptr", "end", "");
                    return null;
                }
                SetNodeAttribute(videoElement, "Title", videoData.title);
                SetNodeAttribute(videoElement, "RecordingDateTime", videoData.recordingDateTime);
                SetNodeAttribute(videoElement, "ChannelName", videoData.channelName);
                SetNodeAttribute(videoElement, "ProgramInformation", videoData.programInformation);
                // The thumbnail frame is always written as 0, and IsRegal is always No.
                SetNodeAttribute(videoElement, "ThumbnailFrame", "0");
                // One disc-wide flag decides re-encoding, so every video in the document gets the
                // same ForceReEncodeIfMPEG value.
                if (m_discModel.GetDetailSetting().GetHaveRepairedVideo())
                {
                    SetNodeAttribute(videoElement, "ForceReEncodeIfMPEG", "Yes");
                }
                else
                {
                    SetNodeAttribute(videoElement, "ForceReEncodeIfMPEG", "No");
                }
                SetNodeAttribute(videoElement, "IsRegal", "No");
                // The duration is written as plain decimal text; for example, 90000 stays "90000".
                SetNodeAttribute(videoElement, "DurationMilliSec", System.Convert.ToString(videoData.durationMilliSec));
                // The source node is appended without a null check, so MakeSourceNode is expected
                // to return an element here.
                XmlElement node = MakeSourceNode(videoData.sourceFilePath);
                videoElement.AppendChild(node);
                // A trim is written only when the out point lies after the in point. For example,
                // in 100 and out 250 adds BurnInformation, but in 0 and out 0 adds nothing.
                if (videoData.outPoint > videoData.inPoint)
                {
                    node = MakeBurnInformationNode(videoData);
                    if (node != null)
                    {
                        videoElement.AppendChild(node);
                    }
                }

                ////////////////////////////////////////////////////////////
                //here must add chapter information, because export cares about this
                ///////////////////////////////////////////////////////////
                DetailSettingInfo detailInfo = m_discModel.GetDetailSetting();
                // chapterCollection must not be null, because its Count is read directly. Chapters
                // from the entry take precedence, and the default chapter below is made only when
                // the entry has none.
                if (videoData.chapterCollection.Count != 0)
                {
                    node = MakeChapterListNode(videoData.chapterCollection);
                    if (node != null)
                    {
                        videoElement.AppendChild(node);
                    }
                }
                else
                {
                    //if include audio, yes. We need to make one default chpter
                    if (detailInfo.GetHaveRepairedAudio())
                    {
                        // With no chapters but the audio flag set, one chapter is made. It has an
                        // empty title, starts at frame 0, is shown in the menu and uses the
                        // Bilingual audio mode.
                        XmlElement xmlChapterListElem = m_writerDocument.CreateElement("ChapterList");
                        XmlElement xmlChapterElem = m_writerDocument.CreateElement("Chapter");
                        string chapterInfo = "";
                        //	title
                        SetNodeAttribute(xmlChapterElem, "Title", chapterInfo);
                        //	StartPoint
                        SetNodeAttribute(xmlChapterElem, "StartFrame", "0");
                        //	メニュー表示	???		
                        SetNodeAttribute(xmlChapterElem, "ShowLinkInMenu", "Yes");
                        //	音声モード		???
                        SetNodeAttribute(xmlChapterElem, "AudioMode", "Bilingual");
                        xmlChapterListElem.AppendChild(xmlChapterElem);
                        videoElement.AppendChild(xmlChapterListElem);
                    }
                }

                funName = "";
                log.Log(@".\WriteExporterDVDXML.cpp", "?MakeVideoContentNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 146, funName, "end", funName);
                return videoElement;
            }
            /// <summary>
            /// Writes the in and out frames as decimal text. It does not compare them itself; the
            /// caller only comes here when out is greater than in.
            /// </summary>
            public XmlElement MakeBurnInformationNode(ExporterVideoData videoData)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteExporterDVDXML.cpp", "?MakeBurnInformationNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 152, funName, "start", funName);
                if (videoData == null)
                {
                    log.Log(@".\WriteExporterDVDXML.cpp", "?MakeBurnInformationNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 156, "nullptr", "end", "");
                    return null;
                }
                XmlElement burnElement = m_writerDocument.CreateElement("BurnInformation");
                if (burnElement == null)
                {
                    log.Log(@".\WriteExporterDVDXML.cpp", "?MakeBurnInformationNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 162, "nullptr", "end", "");
                    return null;
                }
                SetNodeAttribute(burnElement, "InPointFrame", System.Convert.ToString(videoData.inPoint));
                SetNodeAttribute(burnElement, "OutPointFrame", System.Convert.ToString(videoData.outPoint));
                funName = "";
                log.Log(@".\WriteExporterDVDXML.cpp", "?MakeBurnInformationNode@WriteExporterDVDXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 168, funName, "end", funName);
                return burnElement;
            }
            /// <summary>
            /// Nothing extra to release, so both branches just forward the flag to WriteDVDXml.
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
                        // The base release runs from the finally block, so it still happens even
                        // if a step added to the try block throws.
                        base.Dispose(true);
                    }
                }
                else
                {
                    //Do resource release for unmanaged resources 
                    base.Dispose(false);
                }
            }
    }
}
