/*
 * Builds a DVD project description as indented XML and writes it to a temporary file named for the
 * current mode: estimate, preview or burning. WriteXMLFile first stores the project's disc and
 * contents models in the shared m_discModel and m_contentsModel fields. It then asks the builder
 * methods for the disc, menu and content-list nodes, which are all created from the shared
 * m_writerDocument, and hangs them under the root returned by CreateRoot. MakeMenuInformationNode
 * fills the menu node from the disc template and the template detail settings. Dispose holds
 * nothing of its own and passes straight to the base class.
 */
using System;
using Microsoft.VisualC;
using System.Xml;
using System.IO;
using System.Collections.ObjectModel;
using Temujin.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// DVD flavour of the shared writer: it supplies the DVD root name and its own menu node, and
    /// inherits the other node builders and the state fields from MVAndDVDCommon.
    /// </summary>
    public class WriteDVDXml : MVAndDVDCommon
    {
        public WriteDVDXml()
        {
        }
            /// <summary>
            /// Returns the full path of the written XML file, or null when projectData is null,
            /// when no root element can be made, or when saving fails. Each exit writes an entry to
            /// the log.
            /// </summary>
            public override String WriteXMLFile(TemujinProjectData projectData)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteDVDXML.cpp", "?WriteXMLFile@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 31, funName, "start", funName);
                // Check the input before any document or field is touched, so a null project
                // leaves m_discModel and m_contentsModel as they were.
                if (projectData == null)
                {
                    log.Log(@".\WriteDVDXML.cpp", "?WriteXMLFile@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 35, "nullptr", "end", "");
                    return null;
                }
                // Every child below is appended to this root, but only m_writerDocument is saved.
                // The root must therefore be part of that document for the nodes to reach the
                // file.
                XmlElement xmlRootElement = CreateRoot(DVD_XML);
                if (xmlRootElement == null)
                {
                    log.Log(@".\WriteDVDXML.cpp", "?WriteXMLFile@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 41, "nullptr", "end", "");
                    return null;
                }
                SetNodeAttribute(xmlRootElement, "Version", "2.0");
                String outPutPath = Path.GetTempPath();
                // The flags are tested in this order, so if several are set the estimate name wins
                // over preview, and preview wins over burning. Each mode always reuses the same
                // file name in the temp folder, so a later call in that mode overwrites the
                // earlier file.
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

                // These fields must be set before the node builders run, because builders that
                // take no model argument read them directly.
                m_discModel = projectData.GetDiscModel();
                m_contentsModel = projectData.GetContentsModel();
                // The contents model fills the empty collection passed in; the resulting playlists
                // feed the content-list node.
                Collection<PlaylistData> playLists = new Collection<PlaylistData>();
                m_contentsModel.GetPlaylistData(playLists);
                // The root children come out in this order: disc information, menu information,
                // content list. A builder that returns null is skipped, and the file is still
                // written without that part.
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
                // A null encoding makes XmlTextWriter write UTF-8. The writer is opened here,
                // outside the try, so an error while creating the file reaches the caller instead
                // of returning null.
                XmlTextWriter xmlDocumentWriter = new XmlTextWriter(outPutPath, null);
                xmlDocumentWriter.Formatting = System.Xml.Formatting.Indented;
                // Only a failure while saving or closing is caught. It is logged with the
                // exception message, and the method returns null.
                try
                {
                    m_writerDocument.Save(xmlDocumentWriter);
                    xmlDocumentWriter.Close();
                }
                catch (Exception e)
                {
                    String error = e.Message;
                    log.Log(@".\WriteDVDXML.cpp", "?WriteXMLFile@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 96, "nullptr", error, "");
                    return null;
                }
                log.Log(@".\WriteDVDXML.cpp", "?WriteXMLFile@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVString@System@@P$AAVTemujinProjectData@Model@4@@Z", 100, outPutPath, "end", "");
                return outPutPath;	//outPutPath is the fullname of the generated file 
            }
            /// <summary>
            /// Builds the MenuInformation element from the disc template and the template detail
            /// settings. It returns null only when discModel is null or no element can be created.
            /// If both the template and the settings are missing, the element has no attributes.
            /// </summary>
            public override XmlElement MakeMenuInformationNode(DiscModel discModel)
            {
                String funName = "";
                LogWrite log = LogWrite.GetLogWrite();			//	;時間計測準備
                log.Log(@".\WriteDVDXML.cpp", "?MakeMenuInformationNode@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 106, funName, "start", funName);
                if (discModel == null)
                {
                    log.Log(@".\WriteDVDXML.cpp", "?MakeMenuInformationNode@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 110, "nullptr", "end", "");
                    return null;
                }
                XmlElement element = m_writerDocument.CreateElement("MenuInformation");
                if (element == null)
                {
                    log.Log(@".\WriteDVDXML.cpp", "?MakeMenuInformationNode@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 116, "nullptr", "end", "");
                    return null;
                }
                DiscTemplate discTemplate = discModel.GetDiscTemplate();
                if (discTemplate != null)
                {
                    // The IDs are wrapped in braces; for example, a template ID of abc is written
                    // as {abc}.
                    SetNodeAttribute(element, "ThemeID", "{" + discTemplate.GetTemplateID() + "}");
                    SetNodeAttribute(element, "CategoryID", "{" + discTemplate.GetCategoryID() + "}");
                }
                // BGM is written only when detail settings exist, so without them the element
                // carries no BGM attribute at all.
                TemplateDetailSetting detailInfo = discModel.GetTemplateDetailSetting();
                if (detailInfo != null)
                {
                    // Default music is the only case that also writes a bgmPath. None turns BGM
                    // off, and any other music type still writes On, without a path.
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
                // An empty font name leaves fontFaceName out of the element.
                if (title_font != "")
                {
                    SetNodeAttribute(element, "fontFaceName", title_font);
                }
                funName = "";
                log.Log(@".\WriteDVDXML.cpp", "?MakeMenuInformationNode@WriteDVDXml@ProjectManagement@Logic@Temujin@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAVDiscModel@Model@4@@Z", 170, funName, "end", funName);
                return element;
            }
            /// <summary>
            /// The writer has no resources of its own to release, so both branches simply pass the
            /// same flag on to the base class.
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
                        // Because the call sits in the finally block, the base release still runs
                        // if any step added to the try block throws.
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
