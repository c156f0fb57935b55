/*
 * Builds an HDMV project description as indented XML and saves it to a temporary file named for
 * the estimate, preview or burning mode. WriteXMLFile stores the disc and contents models in the
 * shared fields, then appends the disc, menu and content-list nodes, all made from
 * m_writerDocument, under the MV root. MakeMenuInformationNode and MakeSlideShowInformationNode
 * read the disc template, the detail settings and the slide-show settings. The slide-show builder
 * takes no argument and reads m_discModel, so it depends on WriteXMLFile or another caller having
 * set that field first. Dispose forwards to the base class.
 */
using System;
using Microsoft.VisualC;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.ObjectModel;
using Temujin.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// HDMV flavour of the shared writer: the MV root name, its own menu and slide-show nodes, with
    /// the other builders and the state fields inherited from MVAndDVDCommon.
    /// </summary>
    public class WriteHDMVXml : MVAndDVDCommon
    {
        public WriteHDMVXml()
        {
        }
            /// <summary>
            /// Returns the full path of the saved file, or null when projectData is null, when the
            /// root cannot be made, or when saving throws. Each exit is logged.
            /// </summary>
            public override String WriteXMLFile(TemujinProjectData projectData)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteHDMVXML.cpp", "?WriteXMLFile@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 30, funName, "start", funName);
                // The null check comes before the fields are touched, so a null project leaves the
                // previous models in place.
                if (projectData == null)
                {
                    log.Log(@".\WriteHDMVXML.cpp", "?WriteXMLFile@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 34, "nullptr", "end", "");
                    return null;
                }
                // All nodes go under this root, while only m_writerDocument is saved, so the root
                // has to belong to that document for anything to be written.
                XmlElement xmlRootElement = CreateRoot(MV_XML);
                if (xmlRootElement == null)
                {
                    log.Log(@".\WriteHDMVXML.cpp", "?WriteXMLFile@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 41, "nullptr", "end", "");
                    return null;
                }
                SetNodeAttribute(xmlRootElement, "Version", "2.0");
                String outPutPath = Path.GetTempPath();
                // Checked in this order, so estimate beats preview and preview beats burning when
                // several flags are set. Each mode reuses one fixed name in the temp folder, and a
                // new run overwrites the last file.
                if (m_isEstimate == true)
                {
                    outPutPath += "estimate-temp.xml";
                }
                else if (m_isPreview == true)
                {
                    outPutPath += "discpreview-temp.xml";
                }
                else if (m_isBurning == true)
                {
                    outPutPath += "burning-temp.xml";
                }

                // Set before the builders run, because builders without a model parameter, such as
                // the slide-show one, read these fields.
                m_discModel = projectData.GetDiscModel();
                m_contentsModel = projectData.GetContentsModel();
                Collection<PlaylistData> playLists = new Collection<PlaylistData>();
                m_contentsModel.GetPlaylistData(playLists);
                // Children are appended as disc information, menu information, then content list.
                // A null from any builder just omits that part.
                XmlElement node = MakeDiscInformationNode(m_discModel);
                if (node != null)
                {
                    xmlRootElement.AppendChild(node);
                }
                node = MakeMenuInformationNode(m_discModel);
                if (node != null)
                {
                    xmlRootElement.AppendChild(node);
                }
                node = MakeContentListNode(playLists);
                if (node != null)
                {
                    xmlRootElement.AppendChild(node);
                }
                // A null encoding gives UTF-8 output. Creating the writer happens before the try,
                // so an error opening the file goes to the caller instead of producing null.
                XmlTextWriter xmlDocumentWriter = new XmlTextWriter(outPutPath, null);
                xmlDocumentWriter.Formatting = System.Xml.Formatting.Indented;
                // Only errors from saving or closing are caught. They are logged with the
                // exception message, and the method returns null.
                try
                {
                    m_writerDocument.Save(xmlDocumentWriter);
                    xmlDocumentWriter.Close();
                }
                catch (Exception e)
                {
                    String error = e.Message;
                    log.Log(@".\WriteHDMVXML.cpp", "?WriteXMLFile@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 97, "false", error, "");
                    return null;
                }
                log.Log(@".\WriteHDMVXML.cpp", "?WriteXMLFile@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 101, outPutPath, "end", "");
                return outPutPath;	//outPutPath is the fullname of the generated file 
            }
            /// <summary>
            /// Builds MenuInformation from the template and the detail settings. Returns null only
            /// when discModel is null or no element can be created.
            /// </summary>
            public override XmlElement MakeMenuInformationNode(DiscModel discModel)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteHDMVXML.cpp", "?MakeMenuInformationNode@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 107, funName, "start", funName);
                if (discModel == null)
                {
                    log.Log(@".\WriteHDMVXML.cpp", "?MakeMenuInformationNode@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 111, "nullptr", "end", "");
                    return null;
                }
                XmlElement element = m_writerDocument.CreateElement("MenuInformation");
                if (element == null)
                {
                    log.Log(@".\WriteHDMVXML.cpp", "?MakeMenuInformationNode@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 117, "nullptr", "end", "");
                    return null;
                }
                DiscTemplate discTemplate = discModel.GetDiscTemplate();
                if (discTemplate != null)
                {
                    // The IDs are written inside braces; for example, ID abc becomes {abc}.
                    SetNodeAttribute(element, "ThemeID", "{" + discTemplate.GetTemplateID() + "}");
                    SetNodeAttribute(element, "CategoryID", "{" + discTemplate.GetCategoryID() + "}");
                    // Gives BGM an On value when a template exists. If detail settings exist,
                    // another BGM value is set after this one.
                    SetNodeAttribute(element, "BGM", "On");
                }
                TemplateDetailSetting detailInfo = discModel.GetTemplateDetailSetting();
                if (detailInfo != null)
                {
                    // Only default music adds a bgmPath. The none type sets BGM Off, and every
                    // other type sets On without a path.
                    if (detailInfo.GetMusicType() == TEMPLATE_BACKGROUND_MUSIC.MUSIC_DEFAULT)
                    {
                        SetNodeAttribute(element, "bgmPath", detailInfo.GetMusicPath());
                        SetNodeAttribute(element, "BGM", "On");
                    }
                    else if (detailInfo.GetMusicType() == TEMPLATE_BACKGROUND_MUSIC.MUSIC_NONE)
                    {
                        SetNodeAttribute(element, "BGM", "Off");
                    }
                    else
                    {
                        SetNodeAttribute(element, "BGM", "On");
                    }
                }
                //add font substitution
                String title_font = detailInfo != null ? detailInfo.GetCurrentFont() : "";
                // An empty font name means no fontFaceName attribute is written.
                if (title_font != "")
                {
                    SetNodeAttribute(element, "fontFaceName", title_font);
                }
                funName = "";
                log.Log(@".\WriteHDMVXML.cpp", "?MakeMenuInformationNode@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 172, funName, "end", funName);
                return element;
            }
            /// <summary>
            /// Builds SlideShowInformation from m_discModel, so that field must be set before this
            /// is called. Without slide-show settings, an empty element is returned.
            /// </summary>
            public override XmlElement MakeSlideShowInformationNode()
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteHDMVXML.cpp", "?MakeSlideShowInformationNode@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@XZ", 253, funName, "start", funName);
                int i;
                XmlElement slideShowElement = m_writerDocument.CreateElement("SlideShowInformation");
                if (slideShowElement == null)
                {
                    log.Log(@".\WriteHDMVXML.cpp", "?MakeSlideShowInformationNode@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@XZ", 258, "nullptr", "end", "");
                    return null;
                }
                SlideShowInfo slideShowInfo = m_discModel.GetSlideShow();
                if (slideShowInfo != null)
                {
                    // The picture span is multiplied by 1000 before being written; for example, a
                    // span of 5 is written as "5000".
                    SetNodeAttribute(slideShowElement, "play_time", System.Convert.ToString(slideShowInfo.GetShowPictureSpan() * 1000u));
                    {
                        ArrayList audioFiles = slideShowInfo.GetAudioFile();
                        // Every MusicInfo entry adds one audio child, in list order. Null entries,
                        // and entries whose audio node comes back null, are skipped.
                        for (i = 0; i < audioFiles.Count; ++i)
                        {
                            MusicInfo musicInfo = (MusicInfo)audioFiles[i];
                            if (musicInfo != null)
                            {
                                XmlElement audioElement = MakeAudioNode(musicInfo.MusicPath);
                                if (audioElement != null)
                                {
                                    slideShowElement.AppendChild(audioElement);
                                }
                            }
                        }
                    }
                }
                funName = "";
                log.Log(@".\WriteHDMVXML.cpp", "?MakeSlideShowInformationNode@WriteHDMVXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@XZ", 284, funName, "end", funName);
                return slideShowElement;
            }
            /// <summary>
            /// Holds no resources of its own; both branches forward the same flag to
            /// MVAndDVDCommon.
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
                        // The finally block makes the base release run even if a step added to the
                        // try block throws.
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
