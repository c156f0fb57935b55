/*
 * Extends the HDMV writer so that each playlist's video list is built from the exporter entries
 * kept in m_videoList. MakeVideoContentListNode keeps the entries whose playlist name matches.
 * MakeVideoContentNode turns each into a VideoContent element with metadata, source, an optional
 * in/out trim and chapters, and MakeBurnInformationNode writes the trim frames. As in the DVD
 * exporter, m_discModel must already be set, which WriteHDMVXml's WriteXMLFile does before
 * building nodes. Dispose passes straight to the base class.
 */
using System;
using Microsoft.VisualC;
using System.Xml;
using Temujin.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// File writing, the menu node, the slide-show node and the root all come from WriteHDMVXml;
    /// only the video-list building is replaced here.
    /// </summary>
    public class WriteExporterMVXml : WriteHDMVXml
    {
        public WriteExporterMVXml()
        {
        }
            /// <summary>
            /// Builds one VideoContentList for a playlist. playlistData must not be null, because
            /// its name and ID are read without a check. matchingId is the playlist ID as decimal
            /// text, and Description is always empty.
            /// </summary>
            public override XmlElement MakeVideoContentListNode(PlaylistData playlistData)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteExporterMVXML.cpp", "?MakeVideoContentListNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVPlaylistData@Model@4@@Z", 23, funName, "start", funName);
                XmlElement playlistElement = m_writerDocument.CreateElement("VideoContentList");
                //	List title information
                SetNodeAttribute(playlistElement, "Title", playlistData.Name);
                int nPlaylistID = playlistData.PlaylistID;
                SetNodeAttribute(playlistElement, "matchingId", nPlaylistID.ToString());
                SetNodeAttribute(playlistElement, "Description", "");

                //////////////////////////////////////////////////////////////////////////////////////
                //compare name here. if get the playlist name in exporter data, then made the list
                //////////////////////////////////////////////////////////////////////////////////////
                for (int i = 0; i < m_videoList.Count; i++)
                {
                    // Every m_videoList entry must be an ExporterVideoData, or the cast throws.
                    // Names are compared ordinally and case-sensitively, and matches are appended
                    // in list order. An entry whose name matches no playlist is left out of every
                    // list.
                    if (playlistData.Name == ((ExporterVideoData)(m_videoList[i])).playListName)
                    {
                        // The overload below is chosen because the argument is an
                        // ExporterVideoData. A null result drops that video, and an empty list is
                        // still returned.
                        XmlElement videoElement = MakeVideoContentNode((ExporterVideoData)m_videoList[i]);
                        if (videoElement != null)
                        {
                            playlistElement.AppendChild(videoElement);
                        }
                    }
                }
                funName = "";
                log.Log(@".\WriteExporterMVXML.cpp", "?MakeVideoContentListNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVPlaylistData@Model@4@@Z", 47, funName, "end", funName);
                return playlistElement;
            }
            /// <summary>
            /// Turns one exporter entry into a VideoContent element. Returns null only when the
            /// entry is null or the element cannot be created; otherwise it always returns the
            /// element, even when a child builder fails.
            /// </summary>
            public XmlElement MakeVideoContentNode(ExporterVideoData videoData)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteExporterMVXML.cpp", "?MakeVideoContentNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 53, funName, "start", funName);
                if (videoData == null)
                {
                    log.Log(@".\WriteExporterMVXML.cpp", "?MakeVideoContentNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 57, "nullptr", "end", "");
                    return null;
                }
                XmlElement videoElement = m_writerDocument.CreateElement("VideoContent");
                if (videoElement == null)
                {
                    log.Log(@".\WriteExporterMVXML.cpp", "?MakeVideoContentNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 63, "nullptr", "end", "");
                    return null;
                }
                //	title
                SetNodeAttribute(videoElement, "Title", videoData.title);
                SetNodeAttribute(videoElement, "RecordingDateTime", videoData.recordingDateTime);
                //	channel name
                SetNodeAttribute(videoElement, "ChannelName", videoData.channelName);
                //	comments
                SetNodeAttribute(videoElement, "ProgramInformation", videoData.programInformation);
                //	ant key frame, temporary in 0
                SetNodeAttribute(videoElement, "ThumbnailFrame", "0");
                // The disc-wide repaired-video flag sets ForceReEncodeIfMPEG, so all videos
                // written in one run share the same value.
                if (m_discModel.GetDetailSetting().GetHaveRepairedVideo())
                {
                    SetNodeAttribute(videoElement, "ForceReEncodeIfMPEG", "Yes");
                }
                else
                {
                    SetNodeAttribute(videoElement, "ForceReEncodeIfMPEG", "No");
                }
                // IsRegal is always No. The duration is written as decimal text, so 45000 becomes
                // "45000".
                SetNodeAttribute(videoElement, "IsRegal", "No");
                SetNodeAttribute(videoElement, "DurationMilliSec", System.Convert.ToString(videoData.durationMilliSec));
                // Unlike the DVD exporter, a null source node is skipped here, and the video
                // element is kept without a source child.
                XmlElement node = MakeSourceNode(videoData.sourceFilePath);
                if (node != null)
                {
                    videoElement.AppendChild(node);
                }
                // A trim is added only when the out point lies after the in point. For example, in
                // 30 and out 900 adds BurnInformation, while equal points such as 0 and 0 add
                // nothing.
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
                // chapterCollection must be non-null. Chapters carried by the entry are used
                // first; the default chapter is made only when there are none and the audio flag
                // is set.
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
                        // The fallback is a single chapter with an empty title, starting at frame
                        // 0, shown in the menu, with the Bilingual audio mode.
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
                log.Log(@".\WriteExporterMVXML.cpp", "?MakeVideoContentNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 145, funName, "end", funName);
                return videoElement;
            }
            /// <summary>
            /// Writes the in and out frames unchanged as decimal text. It checks neither their
            /// order nor their range; MakeVideoContentNode calls it only when out is greater than
            /// in.
            /// </summary>
            public XmlElement MakeBurnInformationNode(ExporterVideoData videoData)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteExporterMVXML.cpp", "?MakeBurnInformationNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 151, funName, "start", funName);
                if (videoData == null)
                {
                    log.Log(@".\WriteExporterMVXML.cpp", "?MakeBurnInformationNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 155, "nullptr", "end", "");
                    return null;
                }
                XmlElement burnElement = m_writerDocument.CreateElement("BurnInformation");
                if (burnElement == null)
                {
                    log.Log(@".\WriteExporterMVXML.cpp", "?MakeBurnInformationNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 161, "nullptr", "end", "");
                    return null;
                }
                SetNodeAttribute(burnElement, "InPointFrame", System.Convert.ToString(videoData.inPoint));
                SetNodeAttribute(burnElement, "OutPointFrame", System.Convert.ToString(videoData.outPoint));
                funName = "";
                log.Log(@".\WriteExporterMVXML.cpp", "?MakeBurnInformationNode@WriteExporterMVXml@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 167, funName, "end", funName);
                return burnElement;
            }
            /// <summary>
            /// Nothing of its own to free, so both branches hand the same flag on to WriteHDMVXml.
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
                        // Placing the base call in finally keeps the base release running even if
                        // a step added to the try block throws.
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
