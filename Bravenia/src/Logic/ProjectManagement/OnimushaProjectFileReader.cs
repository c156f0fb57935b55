/*
 * Reads a project XML document into the disc and contents models. Disc format, title, disc state,
 * menu template IDs and drive letter go to the DiscModel. Each sceneList element becomes tray
 * entries and playlists in the ContentsModel. Every ContentsModel change is posted to
 * m_uiDispatcher, and the reader then blocks on addTrayContentEvent until the UI-thread callback
 * signals it, so parsing must run off the UI thread and each step finishes before the next starts.
 * Files are numbered into m_contentsTray, and playlist membership is kept as lists of those
 * numbers; the tray and then the playlists are filled only after every scene list has been read.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Windows.Threading;

using Bravenia.Utility;
using Temujin.Model;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// Reader for the project format whose elements live under the temujin namespace; the base
    /// class supplies the loaded document, namespace manager, dispatcher, wait event and the
    /// m_fileList problem list.
    /// </summary>
    public class OnimushaProjectFileReader : ProjectFileReader
    {
        /// <summary>
        /// Set by CreatPlayList on the UI thread and read by the parsing thread right after the
        /// matching WaitOne returns; AddMediaSourceToPlayList clears it again.
        /// </summary>
        private PlaylistData playListData;
        /// <summary>
        /// Every file accepted from any scene list, in reading order, so a file's ID equals its
        /// index here.
        /// </summary>
        private ArrayList m_contentsTray;
        /// <summary>
        /// Maps each created PlaylistData to an ArrayList of tray IDs that belong in it.
        /// </summary>
        private Hashtable m_playlistTable;
        /// <summary>
        /// Looks up already converted copies of files that need conversion.
        /// </summary>
        private MidFileXmlReader m_reader;

        /// <summary>
        /// True once m_reader reports a converted-file list; until then every file needing
        /// conversion is queued as NEED_CONVERTED without a lookup.
        /// </summary>
        private bool m_isThereConvertedFile;

        
        public OnimushaProjectFileReader()
        {
            playListData = null;
            bool constructed = false;

            try
            {
                m_isThereConvertedFile = false;
                m_reader = new MidFileXmlReader();
                m_contentsTray = new ArrayList();
                m_playlistTable = new Hashtable();
                constructed = true;
            }
            finally
            {
                // If any allocation above throws, the base resources are released here before the
                // exception leaves the constructor.
                if (!constructed)
                    base.Dispose(true);
            }
        }

        private const string XML_NODES_PLAYLISTDATA = "/temujin:vcmxml/temujin:sceneList";
        /// <summary>
        /// Left open on purpose: AddDataToFile appends the file path and the closing quote and
        /// bracket to select the content element with that sourcePath.
        /// </summary>
        private const string XML_NODE_CONTENTINFO = "/temujin:vcmxml/temujin:contents/temujin:content[@sourcePath=\"";
        private const string XML_NODE_DISC_INFO = "/temujin:vcmxml/temujin:operationList/temujin:operation/temujin:parameters/temujin:discInformation";
        /// <summary>
        /// Fallback path naming the element discInfomation, tried only when the discInformation
        /// path finds nothing; the drive pair below works the same way.
        /// </summary>
        private const string XML_NODE_DISC_INFO_R = "/temujin:vcmxml/temujin:operationList/temujin:operation/temujin:parameters/temujin:discInfomation";
        private const string XML_NODE_DRIVE_INFO = "/temujin:vcmxml/temujin:operationList/temujin:operation/temujin:parameters/temujin:driveInformation";
		private const string XML_NODE_DRIVE_INFO_R = "/temujin:vcmxml/temujin:operationList/temujin:operation/temujin:parameters/temujin:driveInfomation";
        private const string XML_NODE_MENUINFORMATION = "/temujin:vcmxml/temujin:operationList/temujin:operation/temujin:parameters/temujin:discInformation/temujin::menuInformation";

        /// <summary>
        /// Fills the DiscModel from the disc and drive information elements and stores the disc
        /// format in m_discType for ParseContentsModelPart. It returns 0 on every path, including
        /// when neither element is present.
        /// </summary>
        protected override int ParseDiscModelPart(DiscModel discModel)
        {

            LogWrite.GetLogWrite().Log(".\\OnimushaProjectFileReader.cpp", "?ParseDiscModelPart@OnimushaProjectFileReader@ProjectManagement@Logic@Temujin@@$$FM$AAMHP$AAVDiscModel@Model@4@@Z", 521, "", "start", "");

            XmlNode discInfo = m_xmlDocument.SelectSingleNode(XML_NODE_DISC_INFO, m_nsmgr);
            if (discInfo == null)
            {
                discInfo = m_xmlDocument.SelectSingleNode(XML_NODE_DISC_INFO_R, m_nsmgr);
            }
            if (discInfo != null)
            {
                string title = GetAttributeValue(discInfo, "title");
                string type = GetAttributeValue(discInfo, "type");
                string format = GetAttributeValue(discInfo, "mediaFormat");
                string bitrateAdjust = GetAttributeValue(discInfo, "adjustBitrate");
                bool adjustFlag;
                // An empty attribute means false; otherwise Convert.ToBoolean accepts only "true"
                // or "false" in any case and throws FormatException for anything else.
                if (bitrateAdjust != "")
                    adjustFlag = Convert.ToBoolean(bitrateAdjust);
                else
                    adjustFlag = false;
                // Any type other than the three named ones, including an empty one, is treated as
                // AVCHD.
                if (type == "DVD-VIDEO")
                    this.m_discType = DISC_FORMAT.DT_DVDVIDEO;
                else if (type == "HDMV")
                    this.m_discType = DISC_FORMAT.DT_HDMV;
                else if (type == "BD-J")
                    this.m_discType = DISC_FORMAT.DT_BLURAY;
                else
                    this.m_discType = DISC_FORMAT.DT_AVCHD;
                discModel.GetDiscFormat().SetDiscFormat(m_discType);

                if (title != null)
                {
                    // A 45-character title keeps only its first 40 characters.
                    if (title.Length > 40)
                        title = title.Substring(0,40);
                    discModel.SetDiscTitle(title);
                }

                discModel.SetAdjustBitrate(adjustFlag);
                // An unknown or empty mediaFormat falls back to the same state as BlankOnly.
                if (format == "Format")
                    discModel.SetDiscState(DISC_STATE.DT_Format);
                else if (format == "BlankOnly")
                    discModel.SetDiscState(DISC_STATE.DT_MEDIA_ONLY);
                else if (format == "Add")
                    discModel.SetDiscState(DISC_STATE.DT_Add);
                else
                    discModel.SetDiscState(DISC_STATE.DT_MEDIA_ONLY);

                XmlNodeList childs = discInfo.ChildNodes;
                if (childs.Count > 0)
                {
                    // The first child is used as the menu information whatever its element name
                    // is, so the menu data must come first inside the disc information element.
                    XmlNode menuInformation = childs[0];
                    if (menuInformation != null)
                    {
                        string categoryId = GetAttributeValue(menuInformation, "categoryId");
                        string themeId = GetAttributeValue(menuInformation, "themeId");

                        // Template IDs are set only when both IDs are present; if either is
                        // missing, neither is set.
                        if (!string.IsNullOrEmpty(categoryId) && !string.IsNullOrEmpty(themeId) )
                        {
                            // Surrounding braces are stripped, so "{ABC}" becomes "ABC"; "{}"
                            // becomes an empty string, and a value with only one brace is kept as
                            // it is.
                            if (categoryId[0].Equals('{') && categoryId[categoryId.Length-1].Equals('}'))
                                discModel.GetDiscTemplate().SetCategoryID(categoryId.Substring(1,categoryId.Length-2));
                            else
                                discModel.GetDiscTemplate().SetCategoryID(categoryId);

                            if (themeId[0].Equals('{') && themeId[themeId.Length-1].Equals('}'))
                                discModel.GetDiscTemplate().SetTemplateID(themeId.Substring(1, themeId.Length - 2));
                            else
                                discModel.GetDiscTemplate().SetTemplateID(themeId);
                        }
                    }
                }
            }

           
            XmlNode driveInformation = m_xmlDocument.SelectSingleNode(XML_NODE_DRIVE_INFO, m_nsmgr);
            // If neither drive element exists, DiscLetter is left unchanged.
            if (driveInformation==null)
            {
                driveInformation=m_xmlDocument.SelectSingleNode(XML_NODE_DRIVE_INFO_R, m_nsmgr);
                if (driveInformation == null)
                    return 0;
            }
            string driverLetter = GetAttributeValue(driveInformation, "letter");
            discModel.DiscLetter = driverLetter;

            return 0;
        }

        /// <summary>
        /// Turns every sceneList into tray entries and playlists, then pushes them to the
        /// ContentsModel on the UI thread. It returns 0 on success and 7 when the final tray or
        /// playlist step throws. It reads m_discType, which ParseDiscModelPart sets.
        /// </summary>
        protected override int ParseContentsModelPart(ContentsModel contentsModel)
        {
            XmlNode fileNode;

            int i = 0;
            DiscType discType;

            switch (this.m_discType)
            {
                case DISC_FORMAT.DT_DVDVIDEO:
                    discType = DiscType.DT_DVDVIDEO;
                    break;
                case DISC_FORMAT.DT_HDMV:
                    discType = DiscType.DT_HDMV;
                    break;
                case DISC_FORMAT.DT_BLURAY:
                    discType = DiscType.DT_BLURAY;
                    break;
                default:
                    discType = DiscType.DT_AVCHD;
                    break;
            }

            object[] obj = new object[1];
            obj[0] = discType;

            // Each BeginInvoke is followed by WaitOne, which blocks this thread until the callback
            // has run on the UI thread and called Set, keeping the model updates in order.
            this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                        new UpdateSetDiscType(this.SetDiscType), contentsModel, obj);

            addTrayContentEvent.WaitOne();

            bool ifVideo = false;
            // Decides whether AddDataToFile may search for converted copies of .dvr-ms and .gif
            // files.
            if (m_reader.GetConvertedFileList())
            {
                m_isThereConvertedFile = true;
            }

            XmlNodeList listNode = m_xmlDocument.SelectNodes(XML_NODES_PLAYLISTDATA, m_nsmgr);

            for (int numList = 0; numList < listNode.Count; numList++)
            {
                fileNode = listNode[numList];


                //プレイリストの名前を取得 
                String playlistName = GetAttributeValue(fileNode, "name");
                // An empty name is passed on as null when the playlist is created.
                if (playlistName.Equals(""))
                    playlistName = null;



                String type = GetAttributeValue(fileNode, "type");
                String unit = GetAttributeValue(fileNode, "unit");

                // For BD-J discs every scene list except the content tray becomes one VIDEL_IMAGE
                // playlist, whatever its type, and its files are collected by the shared loop at
                // the end of the iteration.
                if (this.m_discType == DISC_FORMAT.DT_BLURAY)
                {
                    if (type == "contentTray")
                    {
                        for (int numFile = 0; numFile < fileNode.ChildNodes.Count; numFile++)
                        {
                            XmlNode node = fileNode.ChildNodes[numFile];
                            // Only elements without text content are read as file entries; a file
                            // that fails AddDataToFile gets no ID and does not advance the
                            // counter.
                            if (node.InnerText == "")
                            {
                                MediaFileProperty file = new MediaFileProperty();
                                if (AddDataToFile(node, file, unit, ref ifVideo, contentsModel))
                                {
                                    file.ID = i;
                                    m_contentsTray.Add(file);
                                    i++;
                                }
                            }
                        }
                        // Content tray files go only into the tray, never into a playlist.
                        continue;
                    }

                    // プレイリストの作成 
                    object[] playlistArgs = new object[2];
                    playlistArgs[0] = FileType.VIDEL_IMAGE;
                    playlistArgs[1] = playlistName;
                    // playListData is valid only after WaitOne returns, because CreatPlayList
                    // assigns it on the UI thread.
                    m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                            new UpdateCreatPlayList(CreatPlayList), contentsModel, playlistArgs);
                    addTrayContentEvent.WaitOne();
                }
                else if (type == "movie")
                {
                    // プレイリストの作成 
                    object[] playlistArgs = new object[2];
                    playlistArgs[0] = FileType.VIDEO;
                    playlistArgs[1] = playlistName;
                    m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                            new UpdateCreatPlayList(CreatPlayList), contentsModel, playlistArgs);
                    addTrayContentEvent.WaitOne();
                }
                else if (type == "image")
                {
                    // プレイリストの作成 
                    object[] playlistArgs = new object[2];
                    playlistArgs[0] = FileType.IMAGE;
                    playlistArgs[1] = playlistName;
                    m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                            new UpdateCreatPlayList(CreatPlayList), contentsModel, playlistArgs);
                    addTrayContentEvent.WaitOne();
                }
                else
                {//コンテンツトレイ
                    // Content tray files go only into the tray. Any other type on a non-BD-J disc
                    // has its files split by kind into up to two playlists, video first, both
                    // using the same name.
                    if (type == "contentTray")
                    {
                        for (int numFile = 0; numFile < fileNode.ChildNodes.Count; numFile++)
                        {
                            XmlNode node = fileNode.ChildNodes[numFile];
                            if (node.InnerText == "")
                            {
                                MediaFileProperty file = new MediaFileProperty();
                                if (AddDataToFile(node, file, unit, ref ifVideo, contentsModel))
                                {
                                    file.ID = i;
                                    m_contentsTray.Add(file);
                                    i++;
                                }
                            }
                        }
                    }
                    else
                    {
                        ArrayList videoList = new ArrayList();
                        ArrayList imageList = new ArrayList();

                        for (int numFile = 0; numFile < fileNode.ChildNodes.Count; numFile++)
                        {
                            XmlNode node = fileNode.ChildNodes[numFile];
                            if (node.InnerText == "")
                            {
                                MediaFileProperty file = new MediaFileProperty();
                                if (AddDataToFile(node, file, unit, ref ifVideo, contentsModel))
                                {
                                    file.ID = i;
                                    m_contentsTray.Add(file);
                                    // ifVideo holds the result for this file, because
                                    // AddDataToFile sets it from IsVideo whenever the file exists.
                                    if (ifVideo)
                                        videoList.Add(i);
                                    else
                                        imageList.Add(i);
                                    i++;
                                }
                            }
                        }

                        // Files video, image, video with IDs 4, 5 and 6 give videoList [4, 6] and
                        // imageList [5].
                        if (videoList.Count > 0)
                        {
                            // プレイリストの作成 
                            object[] playlistArgs = new object[2];
                            playlistArgs[0] = FileType.VIDEO;
                            playlistArgs[1] = playlistName;
                            m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                    new UpdateCreatPlayList(CreatPlayList), contentsModel, playlistArgs);
                            addTrayContentEvent.WaitOne();
                            // Hashtable.Add rejects a null key and a key already present, so each
                            // playlist must have been created and returned by CreatPlayList before
                            // this runs.
                            m_playlistTable.Add(playListData, videoList);
                        }

                        if (imageList.Count > 0)
                        {
                            // プレイリストの作成 
                            object[] playlistArgs = new object[2];
                            playlistArgs[0] = FileType.IMAGE;
                            playlistArgs[1] = playlistName;
                            m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                    new UpdateCreatPlayList(CreatPlayList), contentsModel, playlistArgs);
                            addTrayContentEvent.WaitOne();
                            m_playlistTable.Add(playListData, imageList);
                        }
                    }
                    continue;
                }

                // Movie, image and BD-J playlists take every accepted file in order. For example,
                // after a tray with IDs 0 and 1, a three-file movie list gets IDs 2, 3 and 4 and
                // the playlist [2, 3, 4].
                ArrayList playList = new ArrayList();

                for (int numFile = 0; numFile < fileNode.ChildNodes.Count; numFile++)
                {
                    XmlNode node = fileNode.ChildNodes[numFile];
                    if (string.IsNullOrEmpty(node.InnerText))
                    {
                        MediaFileProperty file = new MediaFileProperty();
                        if (AddDataToFile(node, file, unit, ref ifVideo, contentsModel))
                        {
                            file.ID = i;
                            m_contentsTray.Add(file);
                            playList.Add(i);
                            i++;
                        }
                    }
                }

                m_playlistTable.Add(playListData, playList);
            }
            // The tray is filled first, because the playlist lists refer to tray IDs; only
            // exceptions thrown in this block lead to the return value 7.
            try
            {
                //トレイにデータを作成
                object[] obj2 = new object[1];
                obj2[0] = m_contentsTray;
                m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                new UpdateAddMediaSourceToTray(AddMediaSourceToTray), contentsModel, obj2);
                addTrayContentEvent.WaitOne();

                //プレイリストにデータを登録
                foreach (PlaylistData pl in m_playlistTable.Keys)
                {
                    // Hashtable enumeration does not follow insertion order, so playlists may be
                    // filled in a different order from the one they were created in.
                    ArrayList playList = (ArrayList)m_playlistTable[pl];
                    object[] obj1 = new object[2];
                    obj1[0] = playList;
                    obj1[1] = pl;
                    m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                            new UpdateAddMediaSourceToPlayList(AddMediaSourceToPlayList), contentsModel, obj1);
                    addTrayContentEvent.WaitOne();
                }
            }
            catch (Exception)
            {
                return 7;
            }
            return 0;
        }

        /// <summary>
        /// Accepts every document as this project type.
        /// </summary>
        protected override bool JudgeProjectType()
        {
            return true;
        }
        /// <summary>
        /// Fills one MediaFileProperty from a file element: its path, whether conversion is needed,
        /// its chapter cuts and its recording time. It returns false only when the source file does
        /// not exist, after logging it as CONTENT_NOT_EXIST; it sets ifVideo only when the file
        /// exists.
        /// </summary>
        private Boolean AddDataToFile(XmlNode fileNode, MediaFileProperty file, String unit, ref bool ifVideo, ContentsModel contentsModel)
        {
            String filePath = GetAttributeValue(fileNode, "sourcePath");
            FileInfo f = new FileInfo(filePath);
            using (new Bravenia.Model.VideoInfo())
            {
                bool conversionPending = false;
                if (f.Exists)
                {
                    // The caller uses this result to put the file in the video or the image
                    // playlist.
                    ifVideo = Bravenia.Model.MediaFileManager.GetInstance().IsVideo(filePath);

                    // .dvr-ms and .gif files need conversion. FileFullPath is set only when a
                    // converted copy is found; otherwise the file is queued in m_fileList and
                    // conversionPending is set.
                    if (f.Extension.ToLower().Equals(".dvr-ms") || f.Extension.ToLower().Equals(".gif"))
                    {//要変換のファイル
                        if (f.Extension.ToLower().Equals(".gif"))
                            file.Type = Bravenia.Model.FileType.IMAGE;

                        if (!m_isThereConvertedFile)
                        {
                            tagFileInfo fileInfo = new tagFileInfo();
                            fileInfo.filePath = filePath;
                            fileInfo.fileType = enumFileType.NEED_CONVERTED;

                            m_fileList.Add(fileInfo);

                            conversionPending = true;
                        }
                        else
                        {//MidFileをチェックする
                            string path = "";
                            // On success, path receives the location of the converted copy found
                            // for this source.
                            if (!m_reader.SearchConvertedFile(filePath, ref path, ifVideo))
                            {
                                tagFileInfo fileInfo = new tagFileInfo();
                                fileInfo.filePath = filePath;
                                fileInfo.fileType = enumFileType.NEED_CONVERTED;

                                m_fileList.Add(fileInfo);

                                conversionPending = true;
                            }
                            else
                                file.FileFullPath = path;
                        }
                        // The original location is kept for every file that needs conversion,
                        // whether or not a converted copy was found.
                        file.PreConvertedPath = filePath;
                    }
                    else
                        file.FileFullPath = filePath;


                    Collection<Bravenia.Model.Chapter> cuts = new Collection<Bravenia.Model.Chapter>();
                    XmlNodeList chapters = fileNode.ChildNodes;
                    int startPoint;
                    int endPoint;
                    Bravenia.Model.Chapter cut;
                    // The tray entry with the same path supplies the frame rate and duration; this
                    // runs before any child is read.
                    MediaFileProperty fileInTray = contentsModel.GetFileProp(filePath);

                    for (int del = 0; del < chapters.Count; del++)
                    {
                        cut = new Bravenia.Model.Chapter();
                        XmlNode point = chapters[del];
                        // Chapter cuts are the element's children that have no text; the rest are
                        // skipped.
                        if (point.InnerText != "")
                            continue;

                        endPoint = Convert.ToInt32(GetAttributeValue(point, "outPoint"));
                        startPoint = Convert.ToInt32(GetAttributeValue(point, "inPoint"));
                        // Only "0" marks a cut as off; any other value, including an empty one,
                        // counts as on.
                        bool state = GetAttributeValue(point, "state") == "0" ? false : true;
                        double frame = (float)fileInTray.Framerate;
                        // Frame rate as a ratio, for example 30000 / 1001 ≈ 29.97 frames per
                        // second.
                        float framePerSec = (float)(frame / (float)fileInTray.FramerateBase);

                        // With unit "msec" the raw values are kept as StartSec and EndSec and
                        // converted to frame positions; with any other unit they are taken as
                        // frame positions directly.
                        if (unit == "msec")
                        {
                            Int64 a = startPoint;
                            cut.StartSec = a;
                            Int64 b = endPoint;
                            cut.EndSec = b;


                            cut.StartPosition = (long)Bravenia.Model.MediaFileManager.GetInstance().ConvertMsecToFrame(a, framePerSec);
                            cut.EndPosition = (long)Bravenia.Model.MediaFileManager.GetInstance().ConvertMsecToFrame(b, framePerSec);

                        }
                        else
                        {
                            cut.StartPosition = startPoint;
                            cut.EndPosition = endPoint;
                        }
                        cut.CutState = state;

                        cuts.Add(cut);
                    }

                    if (cuts.Count > 0)
                    {
                        file.AddChapter(cuts);

                        // Files still waiting for conversion skip this step. For the others, the
                        // end frame and duration are copied from the tray entry before the cut
                        // information is written back to the ContentsModel.
                        if (!conversionPending)
                        {
                            file.OutPointFrame = fileInTray.OutPointFrame;
                            file.OriDuration= fileInTray.Duration;
                            file.Duration = file.OriDuration;

                            contentsModel.UpdateVideoCutInfo(file);
                        }
                    }


                    
                    // 収録日を設定
                    XmlNode dateXmlNode = m_xmlDocument.SelectSingleNode(XML_NODE_CONTENTINFO + filePath + "\"]", m_nsmgr);
                    // A file with no matching content element is accepted without a recording
                    // time.
                    if (dateXmlNode == null)
                        return true;
                    // The date element is expected as the first child of the first child of the
                    // content element.
                    XmlNode dateNode = dateXmlNode.ChildNodes[0].ChildNodes[0];

                    // The "T" between date and time is replaced with a space before
                    // Convert.ToDateTime parses the value under the current culture.
                    DateTime dt = Convert.ToDateTime(GetAttributeValue(dateNode, "dateTime").Replace('T', ' '));

                    file.TakenTime = GetUSCultureDateTime(dt);


                    return true;
                }
                // A missing file is logged in m_fileList, so the caller neither numbers it nor
                // adds it to the tray.
                tagFileInfo info = new tagFileInfo();
                info.filePath = filePath;
                info.fileType = enumFileType.CONTENT_NOT_EXIST;

                m_fileList.Add(info);

                return false;
            }
        }

        
        /// <summary>
        /// The four UI callbacks share one pattern: on the dispatcher thread they change the model
        /// and call Set to release the waiting parser; on any other thread they post themselves
        /// again, so Set is called only after the model change has really run.
        /// </summary>
        private void SetDiscType(ContentsModel contentsModel,DiscType discType)
        {
            if (this.m_uiDispatcher.CheckAccess())
            {
                contentsModel.SetDiscType(discType);
                addTrayContentEvent.Set();
            }
            else
            {
                object[] obj = new object[1];
                obj[0] = discType;

                this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                        new UpdateSetDiscType(this.SetDiscType), contentsModel, obj);
            }
        }


        private void AddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray)
        {
            if (this.m_uiDispatcher.CheckAccess())
            {
                SourceAddError err = default(SourceAddError);
                contentsModel.AddMediaSource(contentsTray, null, false,true,ref err);
                addTrayContentEvent.Set();
            }
            else
            {
                object[] obj = new object[1];
                obj[0] = contentsTray;

                this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                        new UpdateAddMediaSourceToTray(this.AddMediaSourceToTray), contentsModel, obj);
            }
        }

        /// <summary>
        /// Stores the new playlist in playListData for the parsing thread, which reads it after
        /// WaitOne.
        /// </summary>
        private void CreatPlayList(ContentsModel contentsModel, FileType playlistType, String name)
        {
            if (this.m_uiDispatcher.CheckAccess())
            {
                playListData = contentsModel.CreatePlaylist(playlistType, name,false);
                addTrayContentEvent.Set();
            }
            else
            {
                object[] obj = new object[2];
                obj[0] = playlistType;
                obj[1] = name;

                this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                        new UpdateCreatPlayList(this.CreatPlayList), contentsModel, obj);
            }
        }

        private void AddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList playList, PlaylistData pl)
        {
            if (this.m_uiDispatcher.CheckAccess())
            {
                contentsModel.AddMediaFile(playList, (PlaylistData)pl,false);
                // Clearing the shared field means a stale playlist is never seen by a later
                // creation step.
                playListData = null;
                addTrayContentEvent.Set();
            }
            else
            {
                object[] obj = new object[2];
                obj[0] = playList;
                obj[1] = pl;

                this.m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                        new UpdateAddMediaSourceToPlayList(this.AddMediaSourceToPlayList), contentsModel, obj);
            }
        }

        /// <summary>
        /// On explicit disposal the reader is disposed first; the finally block makes sure the base
        /// class is disposed even if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (m_reader != null)
                        m_reader.Dispose();

                    IDisposable tray = m_contentsTray as IDisposable;
                    if (tray != null)
                        tray.Dispose();

                    IDisposable table = m_playlistTable as IDisposable;
                    if (table != null)
                        table.Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            
                base.Dispose(false);
                    
        }

        /// <summary>
        /// These signatures match the callbacks, so BeginInvoke can pass the ContentsModel and then
        /// the items of the object array as the remaining arguments, in order.
        /// </summary>
        private delegate void UpdateSetDiscType(ContentsModel contentsModel, DiscType discType);
        private delegate void UpdateAddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray);
        private delegate void UpdateCreatPlayList(ContentsModel contentsModel, FileType playlistType, String name);
        private delegate void UpdateAddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList playList, PlaylistData pl);
    }
}
