/*
 * Serializes a project's content tray, playlists and disc settings into one XML document, saves it
 * to a file and returns an integer status code. The constructor seeds the document with a vcmxml
 * root. SaveTemujinProjectFile then appends, in order, the per-file content facts and the
 * contentTray sceneList, one sceneList per playlist, and an applicationDefinition element filled
 * from the disc model, and writes the result as indented UTF-8. The Create*Part helpers all use
 * the single m_xmlDocument field to create elements, and each appends only beneath the element it
 * is given. Playlist items refer back to tray items through a guid built from the same prefix and
 * the media ID.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Xml;
using Temujin.Model;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
    #region Vaioパッケージファイルをライトするためのクラス
    /// <summary>
    /// Vaioパッケージファイルをライトするためのクラス
    /// </summary>
    public class TemujinProjectFileWriter : IDisposable
    {

        #region フィールド

        /// <summary>
        /// XMLドキュメント
        /// </summary>
        private XmlDocument m_xmlDocument;

        /// <summary>
        /// 属性
        /// </summary>
        const string USE_NAMESPACE = "http://xmlns.vendor.example/vcm";

        /// <summary>
        /// XMLヘッダ
        /// </summary>
        const string XML_HEADER = "<?xml version='1.0' encoding='utf-8'?>"
                                    + "<vcmxml xmlns=\"http://xmlns.vendor.example/vcm\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance"
                                    + "\" xsi:schemaLocation=\"http://xmlns.vendor.example/vcm VcmXmlIF.xsd\"></vcmxml>";
        const string ITEM_PREFIX = "vcmxml:///vcmxml/sceneList[@type=\"contentTray\"]/item[@guid=\"application:clicktoDvd:";
        /// <summary>
        /// The media ID is appended to this prefix to form each tray item's guid attribute. It must
        /// stay identical to the tail of ITEM_PREFIX, or playlist references no longer match any
        /// tray item.
        /// </summary>
        const string GUID_PREFIX = "application:clicktoDvd:";
        #endregion

        #region 定数

        /// <summary>
        /// These are the results of SaveTemujinProjectFile; every return statement in that method
        /// uses one of these four values.
        /// </summary>
        const int CANT_ACCESS_AND_WRITE_FOLDER = 1;        // フォルダの書込み/アクセスできない
        const int NOT_ENOUGH_SPACE_FOR_PROJECT_FILE = 2;    // パッケージファイルを保存するのに十分な空きがない
        const int SUCCESS = 0;                             // 処理成功   
        const int ERROR_UNKNOWN = 7;                               // その他不明なエラー
        #endregion
        /// <summary>
        /// コンストラクタ（内部のメンバーを初期化する）
        /// </summary>
        public TemujinProjectFileWriter()
        {
            // The document serves one save: SaveTemujinProjectFile appends to its root and then
            // calls ReleaseDocument in its finally block.
            m_xmlDocument = new XmlDocument();
            // Parsing the header gives a vcmxml root whose default namespace equals USE_NAMESPACE,
            // so elements created later in that namespace serialize without a prefix.
            m_xmlDocument.InnerXml = XML_HEADER;
        }

        #region メソッド

        #region SaveTemujinProjectFile
        /// <summary>
        /// Writes the project to filePath: the tray (its content facts and its sceneList), one
        /// sceneList per playlist, then the disc settings under applicationDefinition. Returns
        /// SUCCESS, CANT_ACCESS_AND_WRITE_FOLDER when the folder is missing or not writable,
        /// NOT_ENOUGH_SPACE_FOR_PROJECT_FILE when the disk is full, else ERROR_UNKNOWN.
        /// </summary>
        public int SaveTemujinProjectFile(TemujinProjectData projectData, string filePath)
        {
            // A null model or an empty path returns ERROR_UNKNOWN before anything is added to the
            // document.
            if (projectData == null || string.IsNullOrEmpty(filePath))
            {
                return ERROR_UNKNOWN;
            }
            // GetFullPath resolves a relative path against the current directory, so a bare file
            // name is checked against that directory. These calls sit outside the try block, so an
            // exception they raise reaches the caller instead of becoming a status code.
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(filePath));
            // For a root path, GetDirectoryName returns null and Directory.Exists(null) returns
            // false, so that case also returns CANT_ACCESS_AND_WRITE_FOLDER.
            if (!System.IO.Directory.Exists(folder))
            {
                return CANT_ACCESS_AND_WRITE_FOLDER;
            }

            // The order matters. The tray part comes first, so its contents element and
            // contentTray sceneList precede the playlist sceneLists, and applicationDefinition is
            // appended last. These build steps also run before the try block, so an exception from
            // them, such as an unparseable taken time, is not turned into a status code.
            XmlElement rootElement = m_xmlDocument.DocumentElement;
            CreateContentsTrayPart(projectData.GetContentsModel(), rootElement);
            CreatePlayListPart(projectData.GetContentsModel(), rootElement);
            // This element is created in USE_NAMESPACE, so it shares the root's default namespace.
            // CreateDiscModelPart only adds a type attribute and children to it.
            XmlElement discElement = m_xmlDocument.CreateElement("applicationDefinition", USE_NAMESPACE);
            rootElement.AppendChild(discElement);
            CreateDiscModelPart(projectData.GetDiscModel(), discElement);

            XmlTextWriter writer = null;
            try
            {
                // The XmlTextWriter constructor opens or creates the file, so permission and disk
                // errors can surface here as well as during Save.
                writer = new XmlTextWriter(filePath, System.Text.Encoding.UTF8);
                // Indented formatting changes only whitespace in the output, not the element
                // structure.
                writer.Formatting = Formatting.Indented;
                m_xmlDocument.Save(writer);
            }
            catch (UnauthorizedAccessException)
            {
                // This is raised when the target file or folder cannot be opened for writing, for
                // example a read-only file.
                return CANT_ACCESS_AND_WRITE_FOLDER;
            }
            catch (System.IO.IOException ex)
            {
                // ERROR_HANDLE_DISK_FULL (39) and ERROR_DISK_FULL (112)
                int win32Error = System.Runtime.InteropServices.Marshal.GetHRForException(ex) & 0xFFFF;
                // A Win32 I/O error is carried in the low 16 bits of its HRESULT: 0x80070070
                // masked with 0xFFFF gives 0x70, which is 112.
                if (win32Error == 39 || win32Error == 112)
                {
                    return NOT_ENOUGH_SPACE_FOR_PROJECT_FILE;
                }
                // Any other I/O failure, such as a file locked by another process or a missing
                // directory, is reported as a folder access problem.
                return CANT_ACCESS_AND_WRITE_FOLDER;
            }
            catch (Exception)
            {
                // Any remaining exception type maps to ERROR_UNKNOWN.
                return ERROR_UNKNOWN;
            }
            finally
            {
                // writer stays null when its constructor threw, so only an opened writer is
                // closed. The finally block runs before a catch's return value reaches the caller,
                // so the file handle is released on every path through the try.
                if (writer != null)
                {
                    writer.Close();
                }
                // ReleaseDocument runs on success and failure alike, after the writer is closed.
                ReleaseDocument();
            }
            // This line is reached only when Save completed without an exception.
            return SUCCESS;
        }
        #endregion

        #region ReleaseDocument
        /// <summary>
        /// XMLドキュメントの解放
        /// </summary>
        private void ReleaseDocument()
        {
            // The document is disposed only when it implements IDisposable; the field itself stays
            // assigned.
            if (m_xmlDocument != null)
            {
                IDisposable disposable = m_xmlDocument as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
        #endregion

        #region CreateDiscModelPart
        /// <summary>
        /// Discモデルパートの作成
        /// </summary>
        /// <param name="discModel">ディスクモデル</param>
        /// <param name="discElement">Discエレメント</param>
        private void CreateDiscModelPart(DiscModel discModel, XmlElement discElement)
        {
            // Trace entries written through the shared LogWrite instance bracket this method. The
            // text arguments are passed as they stand, and "start" or "end" marks which boundary
            // each entry records.
            string strTrace = "";   //処理を開始することを記録するトレースログ
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreateDiscModelPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVDiscModel@Model@4@P$AAVXmlElement@Xml@System@@@Z", 294, strTrace, @"start", strTrace);

            // Discエレメントのtypeﾌﾟﾛﾊﾟﾃｨの設定
            discElement.SetAttribute("type", "clicktoDiscEditorProjectFile");

            // clicktoDiscEditorProjectFileｴﾚﾒﾝﾄの作成
            XmlElement clicktoDiscEditorProjectFileElement = m_xmlDocument.CreateElement("clicktoDiscEditorProjectFile", "http://xmlns.vendor.example/ctde");
            // These are set as plain attributes; the element is created in the same namespace that
            // the xmlns attribute text names.
            clicktoDiscEditorProjectFileElement.SetAttribute("xmlns", "http://xmlns.vendor.example/ctde");
            clicktoDiscEditorProjectFileElement.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            clicktoDiscEditorProjectFileElement.SetAttribute("xsi:schemaLocation", "http://xmlns.vendor.example/ctde clicktoDiscEditor.xsd");
            clicktoDiscEditorProjectFileElement.SetAttribute("version", "1.0");

            // This element sits directly under applicationDefinition. The discInformation subtree
            // below it is created in USE_NAMESPACE, not in this element's own namespace.
            discElement.AppendChild(clicktoDiscEditorProjectFileElement);

            // discInformationｴﾚﾒﾝﾄの作成
            XmlElement discInformationElement = m_xmlDocument.CreateElement("discInformation", USE_NAMESPACE);
            clicktoDiscEditorProjectFileElement.AppendChild(discInformationElement);

            // DISC_FORMAT型から文字列への置き換え
            DISC_FORMAT discFormat = discModel.GetDiscFormat().GetDiscFormat();

            string discFormatString;
            // Any format other than the three listed falls to the default case. Its empty string
            // later keeps the type attribute off discInformation.
            switch( discFormat )
            {
            case DISC_FORMAT.DF_BD_ROM : 
                discFormatString = "BD-J";                                          // ＢＤ－Ｊのディスク
		        break;

            case DISC_FORMAT.DF_BD_ROM_HDMV :
                discFormatString = "HDMV";                                          // ＢＤ－ＲＯＭ（ＨＤＭＶ）
		        break;

	        case DISC_FORMAT.DF_DVD_Video :                             
                discFormatString = "DVDVideo";                                      // ＤＶＤ－Ｖｉｄｅｏ  
		        break;

	        default:                                                                // ディスク選択前か規格外
                discFormatString = "";
                break;
            }

            // typeﾌﾟﾛﾊﾟﾃｨの設定
            if( discFormatString != "" )
            {
                 // For an unknown format the attribute is left out entirely rather than written
                 // empty.
                 discInformationElement.SetAttribute("type", discFormatString);
            }

            // titleﾌﾟﾛﾊﾟﾃｨの設定
            string discTitle = discModel.GetDiscTitle();// ディスクタイトル
            // An empty title likewise leaves the title attribute out.
            if( discTitle != "" )
            {
                discInformationElement.SetAttribute("title", discTitle);
            }

            // menuInformationｴﾚﾒﾝﾄの作成
            XmlElement menuInformationElement = m_xmlDocument.CreateElement("menuInformation", USE_NAMESPACE);
            // menuInformation is the element CreateDiscTemplatePart decorates with bgmPath,
            // fontFaceName, themeId and categoryId. It also receives the background movie and
            // slide show children below.
            discInformationElement.AppendChild(menuInformationElement);

            // DiscTemplateﾊﾟｰﾄの作成
	        DiscTemplate discTemplate = discModel.GetDiscTemplate();
	        TemplateDetailSetting detailSetting = discModel.GetTemplateDetailSetting();
            // The already resolved discFormat is passed on, so the template part can decide
            // whether bgmPath applies without asking the model again.
            CreateDiscTemplatePart(discFormat,discTemplate, detailSetting, menuInformationElement);

            // オープニングムービーの作成
            // ＢＤ－Ｊでテンプレートが変更可能な場合のみオープニングムービー情報を保存する
            if (discFormat == DISC_FORMAT.DF_BD_ROM && discModel.GetDiscTemplate().GetCanChangeFlag())
	        {
                // backGroundMovieInformationｴﾚﾒﾝﾄの作成
                XmlElement backGroundMovieInformationElement = m_xmlDocument.CreateElement("backGroundMovieInformation", USE_NAMESPACE);

                // 挿入ムービー自動生成フラグのセット
                bool flg2 = discModel.GetOpenningMovie().GetAutoCreationFlag();
                // bool.ToString gives "True" or "False" here, capitalised, unlike the slide show
                // flags, which are lower-cased.
                backGroundMovieInformationElement.SetAttribute("useAutoCreation", flg2.ToString());

                // backGroundMovieInformation is appended even when the movie list is empty; in
                // that case it carries only useAutoCreation.
                menuInformationElement.AppendChild(backGroundMovieInformationElement);

                // オープニングムービー情報取得
                OpenningMovieInfo openningMovieInfo = discModel.GetOpenningMovie();

                // backGroundMovie and its contents wrapper are created only when at least one
                // movie path is listed.
                if( openningMovieInfo.GetOpenningMovie().Count != 0 )
                {
                    // backGroundMovieｴﾚﾒﾝﾄの作成
                    XmlElement backGroundMovieElement = m_xmlDocument.CreateElement("backGroundMovie", USE_NAMESPACE);
                    backGroundMovieInformationElement.AppendChild(backGroundMovieElement);

                    // contentsｴﾚﾒﾝﾄの作成
                    XmlElement contentsElement = m_xmlDocument.CreateElement("contents", USE_NAMESPACE);
                    // The contents element, not backGroundMovie, is handed to
                    // CreateOpenningMoviePart, which adds one content child per path.
                    backGroundMovieElement.AppendChild(contentsElement);

                    // オープニングムービーパートの作成
                    CreateOpenningMoviePart(openningMovieInfo, contentsElement);
                }
            }

            // slideShowInfomationｴﾚﾒﾝﾄの作成
            XmlElement slideShowInformationElement = m_xmlDocument.CreateElement("slideShowInformation", USE_NAMESPACE);
            // Unlike the movie block, slideShowInformation is written for every disc format;
            // CreateSlideShowPart decides which attributes and children apply.
            menuInformationElement.AppendChild(slideShowInformationElement);

            // スライドショー情報取得
            SlideShowInfo slideShowInfo = discModel.GetSlideShow();

            // スライドショー情報パートの作成
            CreateSlideShowPart(discFormat,slideShowInfo, slideShowInformationElement);

            // This end entry is written only when the method reaches its last statement without an
            // exception.
            string strTraceOut = "";   //処理を終了することを記録するトレースログ
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreateDiscModelPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVDiscModel@Model@4@P$AAVXmlElement@Xml@System@@@Z", 373, strTraceOut, @"end", strTraceOut);
        }
        #endregion

        #region CreateContentsTrayPart
        /// <summary>
        /// ContentsTrayパートの作成
        /// </summary>
        /// <param name="contentsModel">コンテンツモデル</param>
        /// <param name="contentsElement">contentsエレメント</param>
        private void CreateContentsTrayPart(ContentsModel contentsModel, XmlElement contentsElement)
        {
            // flagtmp serves only as the true value a chapter's CutState is compared against when
            // writing state 1.
            bool flagtmp = true;
            string strTrace = "";   //処理を開始することを記録するトレースログ
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreateContentsTrayPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVContentsModel@Model@4@P$AAVXmlElement@Xml@System@@@Z", 129, strTrace, @"start", strTrace);

            XmlElement itemElement;
            XmlElement fileInfoElement;
            XmlElement imageElement;
            Collection<Chapter> chapterList;

            // alCheck collects the FileFullPath values that have already had their content facts
            // handled. A file that appears more than once in the tray therefore gets at most one
            // content element.
            ArrayList alCheck = new ArrayList();

            // コンテンツトレーデータの取得
            Collection<MediaFileProperty> contentsData = new Collection<MediaFileProperty>();
            // The model fills the empty collection passed in, and tray order decides item order in
            // the sceneList.
            contentsModel.GetResourceTrayData(contentsData);

            XmlElement sceneListElement;

            // With an empty tray nothing is appended: no contents element, no contentTray
            // sceneList and no end trace entry.
            if (contentsData != null && contentsData.Count != 0)
            {
                // The contents element for per-file facts and the contentTray sceneList are both
                // appended directly under the root, contents first.
                XmlElement contentsElementTray = m_xmlDocument.CreateElement("contents", USE_NAMESPACE);
                contentsElement.AppendChild(contentsElementTray);

                // sceneListelement
                sceneListElement = m_xmlDocument.CreateElement("sceneList", USE_NAMESPACE);
                contentsElement.AppendChild(sceneListElement);
                sceneListElement.SetAttribute("type", "contentTray");
                // Both the type and the unit values are fixed for the tray sceneList.
                sceneListElement.SetAttribute("unit", "frame");

                // コンテンツトレーデータからエレメントの作成
                for (int i = 0; i < contentsData.Count; i++)
                {
                    // itemｴﾚﾒﾝﾄの作成
                    itemElement = m_xmlDocument.CreateElement("item", USE_NAMESPACE);
                    // Every tray entry gets an item, including duplicates and entries without a
                    // taken time; only the content facts below are filtered.
                    sceneListElement.AppendChild(itemElement);

                    // MediaFileProperty型のコンテンツトレーデータを作成
                    MediaFileProperty sceneData = contentsData[i];

                    string filepath;
                    // When PreConvertedPath is set, it is recorded instead of FileFullPath, both
                    // here and as the content sourcePath further down.
                    if (!string.IsNullOrEmpty(sceneData.PreConvertedPath))//変換向こう
                    {
                        filepath = sceneData.PreConvertedPath;
                    }
                    else
                    {
                        filepath = sceneData.FileFullPath;
                    }

                    // The guid is GUID_PREFIX plus the ID, so ID 12 gives
                    // application:clicktoDvd:12. Playlist items refer back to the tray by this
                    // value.
                    itemElement.SetAttribute("guid", GUID_PREFIX + sceneData.ID.ToString());
                    itemElement.SetAttribute("sourcePath", filepath);

                    // flgtm becomes true when this entry's FileFullPath is already in alCheck; it
                    // starts false for each tray entry.
                    bool flgtm = false;
                    chapterList = sceneData.ChapterList;
                    if (chapterList != null)
                    {
                        for (int j = 0; j < chapterList.Count; j++)
                        {
                            XmlElement sceneElement = m_xmlDocument.CreateElement("scene", USE_NAMESPACE);

                            // CutState false writes state 0 and true writes state 1. Each chapter
                            // produces one scene, in list order, with its start and end positions
                            // as inPoint and outPoint.
                            if (chapterList[j].CutState == false)
                            {
                                sceneElement.SetAttribute("state", "0");
                            }
                            else if (chapterList[j].CutState == flagtmp)
                            {
                                sceneElement.SetAttribute("state", "1");
                            }

                            sceneElement.SetAttribute("inPoint", chapterList[j].StartPosition.ToString());
                            sceneElement.SetAttribute("outPoint", chapterList[j].EndPosition.ToString());

                            itemElement.AppendChild(sceneElement);
                        }
                    }

                    
                    #region 検査
                    // Duplicates are matched on FileFullPath even when PreConvertedPath was the
                    // recorded source, using a linear scan over the files handled earlier.
                    for (int n = 0; n < alCheck.Count; n++)
                    {
                        if ((string)alCheck[n] == sceneData.FileFullPath)
                        {
                            flgtm = true;
                        }
                    }
                    if (flgtm == true)
                    {
                        // continue skips only the content facts; this entry's item and its scenes
                        // were already appended above.
                        continue;
                    }
                    #endregion
                    // An entry with a null or empty TakenTime produces no content element, is not
                    // added to alCheck, and writes an error trace entry instead.
                    if (sceneData.TakenTime != null && sceneData.TakenTime != "")
                    {
                        // 向き・撮影日時・グループのいずれも変更がない場合はcontentを作成しない
                        if (sceneData.Direction != 0 || !sceneData.TakenTime.Equals(sceneData.OldTakenTime) || !string.IsNullOrEmpty(sceneData.GroupGuid))
                        {
                            // For example, a photo with Direction 0, an unchanged TakenTime and no
                            // GroupGuid gets no content element. It is still added to alCheck
                            // below, so a later duplicate is skipped too.
                            XmlElement contentElement1 = m_xmlDocument.CreateElement("content", USE_NAMESPACE);
                            contentsElementTray.AppendChild(contentElement1);

                            if (string.IsNullOrEmpty(sceneData.PreConvertedPath))
                            {
                                contentElement1.SetAttribute("sourcePath", sceneData.FileFullPath);
                            }
                            else
                            {
                                contentElement1.SetAttribute("sourcePath", sceneData.PreConvertedPath);
                            }

                            // contentInfoｴﾚﾒﾝﾄの作成
                            XmlElement contentInfoElement1 = m_xmlDocument.CreateElement("contentInfo", USE_NAMESPACE);
                            contentElement1.AppendChild(contentInfoElement1);

                            XmlElement originalDateTimeElement = m_xmlDocument.CreateElement("originalDateTime", USE_NAMESPACE);
                            contentInfoElement1.AppendChild(originalDateTimeElement);

                            // takenTime stays empty for types other than photo and movie, so such
                            // files get dateTime="" on originalDateTime.
                            string takenTime = string.Empty;
                            if (sceneData.Type == FileType.FILE_TYPE_PHOTO)
                            {
                                // Convert.ToDateTime parses with the current culture and throws
                                // FormatException on text it cannot read. Nothing in this class
                                // catches that, so it reaches SaveTemujinProjectFile's caller.
                                DateTime takenTimeValue = Convert.ToDateTime(sceneData.TakenTime);
                                // The custom format drops fractions of a second and any time-zone
                                // offset.
                                takenTime = takenTimeValue.ToString("yyyy-MM-ddTHH:mm:ss");

                                // orientation is written only for photos with a nonzero Direction.
                                // It is wrapped in fileInfo and image under content, not under
                                // contentInfo.
                                if (sceneData.Direction != 0)
                                {
                                    fileInfoElement = m_xmlDocument.CreateElement("fileInfo", USE_NAMESPACE);
                                    contentElement1.AppendChild(fileInfoElement);

                                    imageElement = m_xmlDocument.CreateElement("image", USE_NAMESPACE);
                                    fileInfoElement.AppendChild(imageElement);

                                    
                                    int tmp = sceneData.Direction;
                                    imageElement.SetAttribute("orientation", tmp.ToString());
                                }
                                
                            }
                            else if (sceneData.Type == FileType.FILE_TYPE_MOVIE)
                            {
                                DateTime takenTimeValue = Convert.ToDateTime(sceneData.TakenTime);
                                takenTime = takenTimeValue.ToString("yyyy-MM-ddTHH:mm:ss");

                                // Movies also get recordDateTime, whose start equals the taken
                                // time and whose end is computed from Duration.
                                XmlElement recordDateTimeElement = m_xmlDocument.CreateElement("recordDateTime", USE_NAMESPACE);
                                contentInfoElement1.AppendChild(recordDateTimeElement);

                                DateTime takenTimeValue1 = Convert.ToDateTime(sceneData.TakenTime);
                                string startTime = takenTimeValue1.ToString("yyyy-MM-ddTHH:mm:ss");

                                DateTime datatimevalue = Convert.ToDateTime(sceneData.TakenTime);
                                // Duration is divided by 1000 as a double before being added as
                                // seconds. A taken time of 10:00:00 with Duration 90500 gives
                                // 10:01:30.5, which is written as 10:01:30 because the format has
                                // no fraction.
                                DateTime timevalue1 = datatimevalue.AddSeconds((double)sceneData.Duration / 1000);
                                string endTime = timevalue1.ToString("yyyy-MM-ddTHH:mm:ss");

                                recordDateTimeElement.SetAttribute("start", startTime);
                                recordDateTimeElement.SetAttribute("end", endTime);
                            }

                            // This is set after the type branch, so photos and movies carry the
                            // formatted time and other types an empty value.
                            originalDateTimeElement.SetAttribute("dateTime", takenTime);

                            #region movieの説明文を作る
                            // An import element with groupGuid is added under contentInfo only
                            // when GroupGuid is set.
                            if( !string.IsNullOrEmpty(sceneData.GroupGuid)){
                                XmlElement importElement1 = m_xmlDocument.CreateElement("import", USE_NAMESPACE);
                                contentInfoElement1.AppendChild(importElement1);

                                string guidTxt = sceneData.GroupGuid;
                                importElement1.SetAttribute("groupGuid", guidTxt);
                            }
                            #endregion
                        }

                        #region ファイルを纏め
                        // The path is recorded here, inside the TakenTime branch, whether or not a
                        // content element was created.
                        alCheck.Add(sceneData.FileFullPath);
                        #endregion
                    }
                    else
                    {
                        // An error entry is written for a tray file without a taken time, and the
                        // loop moves on to the next entry.
                        LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreateContentsTrayPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVContentsModel@Model@4@P$AAVXmlElement@Xml@System@@@Z", 209, "error", @"end", "");
                    }

                }

                string strTraceOut = "";   //処理を終了することを記録するトレースログ
                LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreateContentsTrayPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVContentsModel@Model@4@P$AAVXmlElement@Xml@System@@@Z", 288, strTraceOut, @"end", strTraceOut);
            }
        }
        #endregion

        #region CreatePlayListPart
        /// <summary>
        /// PlayListパートの作成
        /// </summary>
        /// <param name="contentsModel">コンテンツモデル</param>
        /// <param name="contentsElement">contentsエレメント</param>
        private void CreatePlayListPart(ContentsModel contentsModel, XmlElement contentsElement)
        {
            string strTrace = "";   //処理を開始することを記録するトレースログ
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreatePlayListPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVContentsModel@Model@4@P$AAVXmlElement@Xml@System@@@Z", 86, strTrace, @"start", strTrace);

            XmlElement sceneListElement;
            XmlElement itemElement;

            // プレイリストデータの取得
            Collection<PlaylistData> statusPlayList = new Collection<PlaylistData>();
            // The model fills this list; an empty list writes no sceneList, only the trace
            // entries.
            contentsModel.GetPlaylistData(statusPlayList);

            for (int i = 0; i < statusPlayList.Count; i++)
            {
                // sceneListｴﾚﾒﾝﾄの作成
                sceneListElement = m_xmlDocument.CreateElement("sceneList", USE_NAMESPACE);
                // Each playlist sceneList is a sibling of the contentTray sceneList under the
                // root, in playlist order.
                contentsElement.AppendChild(sceneListElement);

                // PlaylistData型のプレイリストデータを取得
                PlaylistData sceneData = statusPlayList[i];

                #region 属性
                // nameﾌﾟﾛﾊﾟﾃｨの設定
                sceneListElement.SetAttribute("name", sceneData.Name);

                // unitﾌﾟﾛﾊﾟﾃｨの設定
                sceneListElement.SetAttribute("unit", "frame");

                // typeﾌﾟﾛﾊﾟﾃｨの設定
                FileType playListType = sceneData.Type;
                // Types other than movie, photo and mixed leave the type attribute off.
                if (playListType == FileType.FILE_TYPE_MOVIE)                      // メディア性質
                {
                    sceneListElement.SetAttribute("type", "movie");             // 動画
                }
                else if (playListType == FileType.FILE_TYPE_PHOTO)
                {
                    sceneListElement.SetAttribute("type", "image");             // 画像
                }
                else if (playListType == FileType.FILE_TYPE_PHOTO_VIDEO_MIX)
                {
                    sceneListElement.SetAttribute("type", "movieAndImage");     // 動画と画像
                }

                #endregion

                // ファイルパス取得
                ObservableCollection<MediaFileProperty> pathList
                    = sceneData.ContentsData;

                // ファイルパスリストからエレメントの作成
                for (int j = 0; j < pathList.Count; j++)
                {
                    // Only each entry's ID is used; file paths live on the tray items that the
                    // reference points to.
                    MediaFileProperty itemdata = pathList[j];

                    // itemｴﾚﾒﾝﾄの作成
                    itemElement = m_xmlDocument.CreateElement("item", USE_NAMESPACE);
                    // sourcePath joins ITEM_PREFIX, the ID and a closing quote and bracket. An ID
                    // absent from the tray yields a reference with no matching item.
                    sceneListElement.AppendChild(itemElement);

                    // sourcePathﾌﾟﾛﾊﾟﾃｨの設定
                    itemElement.SetAttribute("sourcePath", ITEM_PREFIX + itemdata.ID.ToString() + "\"]");

                }
            }

            string strTraceOut = "";   //処理を終了することを記録するトレースログ
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreatePlayListPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVContentsModel@Model@4@P$AAVXmlElement@Xml@System@@@Z", 124, strTraceOut, @"end", strTraceOut);
        }
        #endregion

        #region CreateDiscTemplatePart
        /// <summary>
        /// DiscTemplateパートの作成
        /// </summary>
        /// <param name="disc_type">ディスクフォーマット</param>
        /// <param name="discTemplate">Discテンプレート</param>
        /// <param name="detailSetting">テンプレート詳細設定</param>
        /// <param name="discTemplateElement">DiscTemplateエレメント</param>
        private void CreateDiscTemplatePart(DISC_FORMAT disc_type, DiscTemplate discTemplate, TemplateDetailSetting detailSetting, XmlElement discTemplateElement)
        {
            // 処理を開始することを記録するトレースログ
            string strTrace = "";
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp",
                @"?CreateDiscTemplatePart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXW4DISC_FORMAT@Model@4@P$AAVDiscTemplate@64@P$AAVTemplateDetailSetting@64@P$AAVXmlElement@Xml@System@@@Z",
                 378, strTrace, @"start", strTrace);

            // テンプレート詳細情報取得
            string categoryId = discTemplate.GetCategoryID();                       // カテゴリID
            string themeId = discTemplate.GetTemplateID();                             // テーマID
            string fontName = detailSetting.GetCurrentFont();                           // フォント名
            TEMPLATE_BACKGROUND_MUSIC bgmType = detailSetting.GetMusicType();           // BGMの出所

            // bgmPathﾌﾟﾛﾊﾟﾃｨの設定
            if (disc_type == DISC_FORMAT.DF_DVD_Video || disc_type == DISC_FORMAT.DF_BD_ROM_HDMV) // ＤＶＤ・ＨＤＭＶの場合の指定
            {
                // bgmPath is considered only for DVD-Video and HDMV; BD-J discs never get it here.
                // Within those formats, BGM_ORIGINAL writes the user's music path, BGM_NONE writes
                // an empty value, and any other music type leaves the attribute off.
                if (bgmType == TEMPLATE_BACKGROUND_MUSIC.BGM_ORIGINAL)                          // ユーザ指定した場合
                {
                    // ユーザ指定のＢＧＭファイル
                    discTemplateElement.SetAttribute("bgmPath", detailSetting.GetMusicPath());
                }
                else if (bgmType == TEMPLATE_BACKGROUND_MUSIC.BGM_NONE)                         // ＢＧＭを指定しない場合
                {
                    // ＢＧＭファイルを指定しない
                    discTemplateElement.SetAttribute("bgmPath", "");
                }
            }

            // fontFaceNameﾌﾟﾛﾊﾟﾃｨの設定
            discTemplateElement.SetAttribute("fontFaceName", fontName);

            // themeId、categoryIdﾌﾟﾛﾊﾟﾃｨの設定
            if (themeId != string.Empty)
            {
                // themeId and categoryId are written together only when themeId is non-empty, and
                // categoryId is then written even if it is empty.
                discTemplateElement.SetAttribute("themeId", themeId);
                discTemplateElement.SetAttribute("categoryId", categoryId);
            }

            // トレースログ終了
            string strTraceOut = "";
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreateDiscTemplatePart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXW4DISC_FORMAT@Model@4@P$AAVDiscTemplate@64@P$AAVTemplateDetailSetting@64@P$AAVXmlElement@Xml@System@@@Z", 402, strTraceOut, @"end", strTraceOut);
        }
        #endregion

        #region CreateSlideShowPart
        /// <summary>
        /// SlideShowパートの作成
        /// </summary>
        /// <param name="disc_type">ディスクフォーマット</param>
        /// <param name="slideShow">スライドショー情報</param>
        /// <param name="slideShowElement">SlideShowエレメント</param>
        private void CreateSlideShowPart(DISC_FORMAT disc_type,SlideShowInfo slideShow, XmlElement slideShowElement)
        {
            // 処理を開始することを記録するトレースログ
            string strTrace = "";
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp",
                @"?CreateSlideShowPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXW4DISC_FORMAT@Model@4@P$AAVSlideShowInfo@64@P$AAVXmlElement@Xml@System@@@Z",
                 420, strTrace, @"start", strTrace);

            // 日時付加情報のセット
            bool dateTimeCase = slideShow.GetShowingCaptionCase();
            // Booleans in this method are lower-cased, giving "true" or "false".
            slideShowElement.SetAttribute("dateTimeIntoSubtitle", dateTimeCase.ToString().ToLower());
            bool flg1 = slideShow.GetAutoAdjustFlag();
            // useBgm takes its value from GetAutoAdjustFlag as returned.
            slideShowElement.SetAttribute("useBgm", flg1.ToString().ToLower());

            // 一枚当たりの再生時間のセット
            uint showPictureSpan = slideShow.GetShowPictureSpan();
            // playTime is the unsigned span written as a decimal number, with no unit conversion.
            slideShowElement.SetAttribute("playTime", showPictureSpan.ToString());

            // Random-transition settings are written only for DVD-Video discs.
            if (disc_type == DISC_FORMAT.DF_DVD_Video)
            {
                //ランダムフラグ情報のセット
                bool flg2 = slideShow.GetRandomtransitionUseCase();
                slideShowElement.SetAttribute("transitionModeRandom", flg2.ToString().ToLower());

                // With random transitions off, a single transitionUnit names the chosen transition
                // and plug-in GUIDs in upper case. With them on, no transitionUnit is written.
                if (slideShow.GetRandomtransitionUseCase() == false)
                {
                    // transisionUnit エレメントの作成
                    XmlElement transisionUnitElement = m_xmlDocument.CreateElement("transitionUnit", USE_NAMESPACE);
                    slideShowElement.AppendChild(transisionUnitElement);

                    transisionUnitElement.SetAttribute("transitionGuid", slideShow.GetTransitionID().ToUpper());

                    transisionUnitElement.SetAttribute("plugGuid", slideShow.GetPluginID().ToUpper());

                }
            }

            // スライドショー情報取得（音楽ファイル）
            ArrayList musicInfolist = slideShow.GetAudioFile();
            // backGroundMusic and its contents wrapper appear only when the music list has
            // entries. The end trace entry is also written only in that case.
            if (musicInfolist.Count != 0)
            {
                // backGroundMusicｴﾚﾒﾝﾄの作成
                XmlElement backGroundMusicElement = m_xmlDocument.CreateElement("backGroundMusic", USE_NAMESPACE);

                slideShowElement.AppendChild(backGroundMusicElement);

                // contentsｴﾚﾒﾝﾄの作成
                XmlElement contentsElement = m_xmlDocument.CreateElement("contents", USE_NAMESPACE);
                backGroundMusicElement.AppendChild(contentsElement);

                // 楽曲ファイル情報からエレメントの作成
                XmlElement contentElement;
                for (int i = 0; i < musicInfolist.Count; i++)
                {
                    contentElement = m_xmlDocument.CreateElement("content", USE_NAMESPACE);
                    // The cast throws InvalidCastException if the list holds anything other than
                    // MusicInfo or null. A null entry is skipped, and its created content element
                    // is never attached.
                    MusicInfo info = (MusicInfo)musicInfolist[i];
                    // Titles are written only for DF_BD_ROM discs, while every format gets
                    // sourcePath.
                    if (info != null)
                    {
                        // 一つの楽曲ファイルの音楽ファイルエレメントの作成

                        if (disc_type == DISC_FORMAT.DF_BD_ROM)
                        {
                            // titleﾌﾟﾛﾊﾟﾃｨの設定
                            contentElement.SetAttribute("title", info.MusicTitle);
                        }

                        // sourcePathﾌﾟﾛﾊﾟﾃｨの設定
                        contentElement.SetAttribute("sourcePath", info.MusicPath);
                        // The element is appended only after its attributes are set, so skipped
                        // entries leave no empty content element behind.
                        contentsElement.AppendChild(contentElement);
                    }
                }

                string strTraceOut = "";
                LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp",
                    @"?CreateSlideShowPart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXW4DISC_FORMAT@Model@4@P$AAVSlideShowInfo@64@P$AAVXmlElement@Xml@System@@@Z",
                     461, strTraceOut, @"end", strTraceOut);
            }
        }
        #endregion

        #region CreateOpenningMoviePart
        /// <summary>
        /// オープニングムービーパートの作成（図５７−２）
        /// </summary>
        /// <param name="openningMovieInfo">オープニングムービー情報</param>
        /// <param name="openningMovieElement">オープニングムービーエレメント</param>
        private void CreateOpenningMoviePart(OpenningMovieInfo openningMovieInfo, XmlElement openningMovieElement)
        {
            string strTrace = "";   //処理を開始することを記録するトレースログ
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreateOpenningMoviePart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVOpenningMovieInfo@Model@4@P$AAVXmlElement@Xml@System@@@Z", 407, strTrace, @"start", strTrace);

            // オープニングムービー情報取得
            ArrayList openningMovieData = openningMovieInfo.GetOpenningMovie();

            // 挿入ムービーエレメントの作成
            for (int i = 0; i < openningMovieData.Count; i++)
            {
                // 挿入ムービーｴﾚﾒﾝﾄの作成
                XmlElement contentElement = m_xmlDocument.CreateElement("content", USE_NAMESPACE);
                // Each entry must be a string or null, since any other type throws on this cast.
                // Paths are written in list order.
                contentElement.SetAttribute("sourcePath", (string)openningMovieData[i]);
                openningMovieElement.AppendChild(contentElement);
            }

            string strTraceOut = "";   //処理を終了することを記録するトレースログ
            LogWrite.GetLogWrite().Log(@".\TemujinProjectFileWriter.cpp", @"?CreateOpenningMoviePart@TemujinProjectFileWriter@ProjectManagement@Logic@Temujin@@$$FA$AAMXP$AAVOpenningMovieInfo@Model@4@P$AAVXmlElement@Xml@System@@@Z", 415, strTraceOut, @"end", strTraceOut);
        }
        #endregion

        /// <summary>
        /// このオブジェクトにより保有されている管理されていないリソースを解放し、オプションでマネージ リソースを解放します。
        /// </summary>
        /// <param name="disposing">マネージ リソースとアンマネージ リソースの両方を解放する場合は true。アンマネージ リソースのみを解放する場合は false。</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose call releases the document; with disposing false nothing is
            // done.
            if (disposing == true)
            {
                if (m_xmlDocument != null)
                {
                    IDisposable disposable = m_xmlDocument as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        #endregion
        #region IDisposable メンバ

        public void Dispose()
        {
            // GC.SuppressFinalize tells the runtime not to run a finalizer for this object once it
            // has been disposed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
    #endregion
}
