/*
 * Builds exporter-specific nodes for the XML document written by the base WriteBDJXml class.
 * MakeContentTrayNode assembles a ContentTray element by appending, in order, opening-movie
 * entries, every entry in m_videoList and then slideshow audio entries. MakeEstimationInfoNode
 * produces an EstimateInformation element from one video's duration. Both methods read state the
 * base class holds (m_writerDocument, m_discModel, m_discState, m_videoList), so that state must
 * be filled before either is called. Each method logs a start line and an end line through the
 * shared LogWrite logger, including on its early-return paths.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections;
using System.Collections.ObjectModel;
using Bravenia.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// Overrides the content-tray construction of WriteBDJXml and adds estimation-node support, and
    /// otherwise defers to the base class.
    /// </summary>
    public class WriteExporterBDJXml : WriteBDJXml
    {
        #region Public Method
        public WriteExporterBDJXml()
        {

        }
        #endregion

        #region Unit test

        private void dt()
        {
        }
        #endregion
        #region Protected Method
        /// <summary>
        /// コンテンツトレイに含まれるビデオデータ,スライドショー(オーディオデータ)のノードを作成する。
        /// </summary>
        /// <param name="trayData">コンテンツトレイ</param>
        /// <returns>
        /// <para>失敗： Null.</para>
        /// <para>作成したコンテンツトレイXMLノード。</para>
        /// </returns>
        public override XmlElement MakeContentTrayNode(Collection<MediaFileProperty> trayData)
        {
            // Each return path logs an end line; returns that give back no node pass "nullptr" as
            // the result text.
            LogWrite.GetLogWrite().Log(".\\WriteExporterBDJXML.cpp", "?MakeContentTrayNode@WriteExporterBDJXml@ProjectManagement@Logic@Bravenia@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVMediaFileProperty@Model@Bravenia@@@ObjectModel@Collections@7@@Z", 23, "", "start", "");
            //引数チェック
            if (trayData == null)
            {
                LogWrite.GetLogWrite().Log(".\\WriteExporterBDJXML.cpp", "?MakeContentTrayNode@WriteExporterBDJXml@ProjectManagement@Logic@Bravenia@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVMediaFileProperty@Model@Bravenia@@@ObjectModel@Collections@7@@Z", 27, "nullptr", "end", "");
                return null;
            }
            // An empty tray is treated like a missing one and yields no node, even when opening
            // movies or videos exist.
            if (trayData.Count == 0)
            {
                LogWrite.GetLogWrite().Log(".\\WriteExporterBDJXML.cpp", "?MakeContentTrayNode@WriteExporterBDJXml@ProjectManagement@Logic@Bravenia@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVMediaFileProperty@Model@Bravenia@@@ObjectModel@Collections@7@@Z", 32, "nullptr", "end", "");
                return null;
            }

            //ノードを作成
            XmlElement newElement = m_writerDocument.CreateElement("ContentTray");
            if (newElement == null)
            {
                LogWrite.GetLogWrite().Log(".\\WriteExporterBDJXML.cpp", "?MakeContentTrayNode@WriteExporterBDJXml@ProjectManagement@Logic@Bravenia@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVMediaFileProperty@Model@Bravenia@@@ObjectModel@Collections@7@@Z", 38, "nullptr", "end", "");
                return null;
            }

            // Both model lookups may return null, and each null skips its section below instead of
            // failing.
            SlideShowInfo ssi = m_discModel.GetSlideShow();

            OpenningMovieInfo omi = m_discModel.GetOpenningMovie();

            // Opening-movie entries are left out while the disc state is DS_OPENNING_MOVIE.
            if ((m_discState != DISC_STATE.DS_OPENNING_MOVIE) && (omi != null))
            {
                ArrayList newMovieAndPropertyList = omi.GetOpenningMovieAndProperty();
                // With an empty list the bound is -1, so the loop body never runs.
                for (int fileCount = 0; fileCount <= newMovieAndPropertyList.Count - 1; ++fileCount)
                {
                    // Opening movies are numbered from zero by their list position, so the third
                    // movie gets index 2.
                    XmlElement omiElement = MakeMovieContentDefNode((MediaFileProperty)(newMovieAndPropertyList[fileCount]), (uint)(fileCount));
                    if (omiElement != null)
                    {
                        newElement.AppendChild(omiElement);
                    }
                }
            } 

            //コンテンツを追記
            //ビデオデータ
            for (int fileCount = 0; fileCount < m_videoList.Count; ++fileCount)
            {
                // Video entries come from m_videoList, not from trayData; a child whose node comes
                // back null is skipped rather than ending the build.
                XmlElement newEle = MakeContentDefNode((ExporterVideoData)m_videoList[fileCount]);
                if (newEle != null)
                {
                    newElement.AppendChild(newEle);
                }
            }

            //オーディオファイル保持チェック
            bool audioExists = false;
            // Only the presence of at least one Audio entry in trayData matters here; the loop
            // stops at the first match.
            for (int i = 0; i < trayData.Count; i++)
            {
                if (trayData[i].Type == Bravenia.Model.FileType.Audio) 
                {
                    audioExists = true;
                    break;
                }
            }

            // スライドショー用オーディオ
            if ((m_discState != DISC_STATE.DS_OPENNING_MOVIE) && (ssi != null) && audioExists)  // WAVEがなければスライドショーも廃棄
            {
                // Slideshow audio is added only when the disc state is not DS_OPENNING_MOVIE, a
                // slideshow exists and the tray holds audio.
                ArrayList audiofileList = ssi.GetAudioFileAndProperty();
                for (int fileCount = 0; fileCount < audiofileList.Count; ++fileCount)
                {
                    // Audio indices are offset by 11 from the list position, so the first file
                    // gets 11 and the third gets 13.
                    XmlElement newEle = MakeAudioContentDefNode((MediaFileProperty)audiofileList[fileCount],
                            (uint)(fileCount + 11));
                    if (newEle != null)
                    {
                        newElement.AppendChild(newEle);
                    }
                }
            }

            // The returned element may have no children when every section was skipped or every
            // child node came back null.
            LogWrite.GetLogWrite().Log(".\\WriteExporterBDJXML.cpp", "?MakeContentTrayNode@WriteExporterBDJXml@ProjectManagement@Logic@Bravenia@@$$FU$AAMP$AAVXmlElement@Xml@System@@P$AAV?$Collection@P$AAVMediaFileProperty@Model@Bravenia@@@ObjectModel@Collections@7@@Z", 104, "", "end", "");
            return newElement;
        }

        /// <summary>
        /// XMLファイルのEstimationInfoノード生成し各属性に値を設定する。
        /// </summary>
        /// <param name="videoData">ビデオデータ構成体</param>
        /// <returns>作成したEstimationInfoノード</returns>
        public XmlElement MakeEstimationInfoNode(ExporterVideoData videoData)
        {
            // videoData has no null check here and is dereferenced below, so callers must pass a
            // non-null value.
            LogWrite.GetLogWrite().Log(".\\WriteExporterBDJXML.cpp", "?MakeEstimationInfoNode@WriteExporterBDJXml@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 268, "", "start", "");

            XmlElement newEstimationElement;
            newEstimationElement = m_writerDocument.CreateElement("EstimateInformation");
            if (newEstimationElement == null)
            {
                LogWrite.GetLogWrite().Log(".\\WriteExporterBDJXML.cpp", "?MakeEstimationInfoNode@WriteExporterBDJXml@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 272, "nullptr", "end", "");
                return null;
            }
            // The duration is written with Convert.ToString using the current culture's
            // formatting.
            SetNodeAttribute(newEstimationElement, "durationMilliSec", Convert.ToString(videoData.durationMilliSec));
            // The bitrate attribute is always the fixed text "12", whatever the video's own data
            // holds.
            SetNodeAttribute(newEstimationElement, "bitrate", "12");

            LogWrite.GetLogWrite().Log(".\\WriteExporterBDJXML.cpp", "?MakeEstimationInfoNode@WriteExporterBDJXml@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAUExporterVideoData@234@@Z", 278, "", "end", "");
            return newEstimationElement;
        }
        #endregion


        #region IDisposable member
        /// <summary>
        /// リソースを解放する。
        /// </summary>
        /// <param name="disposing">マネージリソースとネイティブリソースを解放するときはtrue。ネイティブリソースのみ解放する場合はfalse。</param>
        protected override void Dispose(bool disposing)
        {
            // No resources of its own are held, so disposal is passed straight to the base class.
            base.Dispose(disposing);
        }
        #endregion
    }
}
