using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using Temujin.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// Writes the BD-J (menu disc) authoring definition of a project into the temp folder:
    /// DiscInformation, MenuInformation and the ContentTray, whose ContentDef elements carry the
    /// same names the preview definition reader reads (contentId, type, inPointFrame,
    /// outPointFrame, Source filePath, Metadata rotate, ChapterList / Chapter startFrame).
    /// </summary>
    public class WriteBDJXml : XmlFileWriter
    {
        /// <summary>Disc state of the project being written</summary>
        protected DISC_STATE m_discState;

        public WriteBDJXml()
        {
            m_discState = DISC_STATE.DT_MEDIA_ONLY;
        }

        /// <summary>
        /// Returns the full path of the written file (estimate-temp.xml, discpreview-temp.xml or
        /// burning-temp.xml in the temp folder, by the flags), or null when the project is null or
        /// saving fails.
        /// </summary>
        public override String WriteXMLFile(TemujinProjectData projectData)
        {
            if (projectData == null)
            {
                return null;
            }
            XmlElement xmlRootElement = CreateRoot(BDJ_XML);
            SetNodeAttribute(xmlRootElement, "Version", "2.0");
            m_discModel = projectData.GetDiscModel();
            m_contentsModel = projectData.GetContentsModel();
            m_discState = m_discModel.GetDiscState();
            if (m_videoList == null)
            {
                m_videoList = new ArrayList();
            }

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
            Collection<MediaFileProperty> trayData = new Collection<MediaFileProperty>();
            m_contentsModel.GetResourceTrayData(trayData);
            node = MakeContentTrayNode(trayData);
            if (node != null)
            {
                xmlRootElement.AppendChild(node);
            }
            return Save(GetOutputPath());
        }

        /// <summary>
        /// Writes an authoring definition with no contents (update-temp.xml in the temp folder),
        /// which asks the authoring server to update the disc's player program only.
        /// </summary>
        public String WriteXMLFile()
        {
            XmlElement xmlRootElement = CreateRoot(BDJ_XML);
            SetNodeAttribute(xmlRootElement, "Version", "2.0");
            SetNodeAttribute(xmlRootElement, "Update", "Yes");
            return Save(Path.GetTempPath() + "update-temp.xml");
        }

        /// <summary>MenuInformation element: the template's theme and category IDs in braces.</summary>
        public virtual XmlElement MakeMenuInformationNode(DiscModel discModel)
        {
            XmlElement menuInfoElement = m_writerDocument.CreateElement("MenuInformation");
            DiscTemplate template = discModel.GetDiscTemplate();
            if (template != null)
            {
                SetNodeAttribute(menuInfoElement, "ThemeID", "{" + template.GetTemplateID() + "}");
                SetNodeAttribute(menuInfoElement, "CategoryID", "{" + template.GetCategoryID() + "}");
            }
            return menuInfoElement;
        }

        /// <summary>
        /// ContentTray element with one ContentDef for each tray file, numbered by the file's ID;
        /// null for no files.
        /// </summary>
        public virtual XmlElement MakeContentTrayNode(Collection<MediaFileProperty> trayData)
        {
            if (trayData == null || trayData.Count == 0)
            {
                return null;
            }
            XmlElement trayElement = m_writerDocument.CreateElement("ContentTray");
            for (int i = 0; i < trayData.Count; i++)
            {
                XmlElement element = (trayData[i].Type == FileType.Audio)
                    ? MakeAudioContentDefNode(trayData[i], (uint)trayData[i].ID)
                    : MakeMovieContentDefNode(trayData[i], (uint)trayData[i].ID);
                if (element != null)
                {
                    trayElement.AppendChild(element);
                }
            }
            return trayElement;
        }

        /// <summary>ContentDef of a whole movie file (the opening movie) with the given ID.</summary>
        public XmlElement MakeMovieContentDefNode(MediaFileProperty file, uint contentId)
        {
            if (file == null)
            {
                return null;
            }
            XmlElement element = MakeContentDefElement(contentId, file.Type == FileType.IMAGE ? "still" : "movie", 0, (ulong)file.OutPointFrame);
            element.AppendChild(MakeBDJSourceNode(file.FileFullPath));
            return element;
        }

        /// <summary>ContentDef of a music file of the slideshow with the given ID.</summary>
        public XmlElement MakeAudioContentDefNode(MediaFileProperty file, uint contentId)
        {
            if (file == null)
            {
                return null;
            }
            XmlElement element = MakeContentDefElement(contentId, "audio", 0, 0);
            element.AppendChild(MakeBDJSourceNode(file.FileFullPath));
            return element;
        }

        /// <summary>
        /// ContentDef of one exported piece: its ID, kind, in and out frames, source file, the
        /// picture's rotation and shooting date, and the start frames of its kept scenes.
        /// </summary>
        public XmlElement MakeContentDefNode(ExporterVideoData videoData)
        {
            if (videoData == null)
            {
                return null;
            }
            XmlElement element = MakeContentDefElement((uint)videoData.contentID, videoData.type == FileType.IMAGE ? "still" : "movie",
                videoData.inPoint, videoData.outPoint);
            element.AppendChild(MakeBDJSourceNode(videoData.sourceFilePath));
            XmlElement metadata = m_writerDocument.CreateElement("Metadata");
            SetNodeAttribute(metadata, "recordedDateTime", videoData.recordingDateTime ?? string.Empty);
            SetNodeAttribute(metadata, "rotate", Convert.ToString(videoData.direction));
            element.AppendChild(metadata);
            if (videoData.chapterCollection.Count != 0)
            {
                XmlElement chapterList = m_writerDocument.CreateElement("ChapterList");
                foreach (Chapter chapter in videoData.chapterCollection)
                {
                    if (chapter.CutState)
                    {
                        XmlElement chapterElement = m_writerDocument.CreateElement("Chapter");
                        SetNodeAttribute(chapterElement, "startFrame", Convert.ToString(chapter.StartPosition));
                        chapterList.AppendChild(chapterElement);
                    }
                }
                element.AppendChild(chapterList);
            }
            return element;
        }

        private XmlElement MakeContentDefElement(uint contentId, string type, ulong inPoint, ulong outPoint)
        {
            XmlElement element = m_writerDocument.CreateElement("ContentDef");
            SetNodeAttribute(element, "contentId", Convert.ToString(contentId));
            SetNodeAttribute(element, "type", type);
            SetNodeAttribute(element, "inPointFrame", Convert.ToString(inPoint));
            SetNodeAttribute(element, "outPointFrame", Convert.ToString(outPoint));
            return element;
        }

        private XmlElement MakeBDJSourceNode(string filePath)
        {
            XmlElement source = m_writerDocument.CreateElement(SOURCE);
            SetNodeAttribute(source, "filePath", filePath ?? string.Empty);
            return source;
        }

        private String GetOutputPath()
        {
            String outPutPath = Path.GetTempPath();
            if (m_isEstimate)
            {
                outPutPath += "estimate-temp.xml";
            }
            else if (m_isPreview)
            {
                outPutPath += "discpreview-temp.xml";
            }
            else if (m_isBurning)
            {
                outPutPath += "burning-temp.xml";
            }
            return outPutPath;
        }

        private String Save(String outPutPath)
        {
            XmlTextWriter xmlDocumentWriter = null;
            try
            {
                xmlDocumentWriter = new XmlTextWriter(outPutPath, null);
                xmlDocumentWriter.Formatting = System.Xml.Formatting.Indented;
                m_writerDocument.Save(xmlDocumentWriter);
            }
            catch (Exception e)
            {
                LogWrite.GetLogWrite().Log(@".\WriteBDJXml.cpp", "WriteXMLFile", 0, "error", e.Message, "");
                return null;
            }
            finally
            {
                if (xmlDocumentWriter != null)
                {
                    xmlDocumentWriter.Close();
                }
            }
            return outPutPath;
        }
    }
}
