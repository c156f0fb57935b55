/*
 * Turns the contentsgrouplist part of a parsed playlist into media entries and builds project
 * playlists from them. The constructor finds the contents groups. PrepareData then reads paths,
 * capture times and location fields through FilePath and its sibling readers, checks that their
 * counts and Ids line up, and fills the tray, ID and problem-file lists. CreatePlayList must run
 * off the dispatcher thread: it posts each project change to the dispatcher and blocks on one
 * auto-reset event, which each callback sets once it has run on that thread. SetProjectManager and
 * SetDispatcher must be called before these stages, and SetIsCancel can stop either stage between
 * items or steps.
 */
using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Windows.Threading;

using Bravenia.Logic.ProjectManagement;
using Temujin.Model;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// ContentsGroupListノードを解析する
    /// </summary>
    internal class ContentsGroupList : IPlayList
    {
        /// <summary>
        /// 経緯度がない時使っている値
        /// </summary>
        private const double INVALIDATION = 32767d;

        /// <summary>
        /// These delegate types match the callback signatures below, so each callback can be passed
        /// to Dispatcher.BeginInvoke or Invoke together with its arguments.
        /// </summary>
        private delegate void UpdateCreatPlayList(ContentsModel contentsModel, FileType playlistType, string name, PlaylistData pPlaylistData);

        private delegate void UpdateAddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList mediaId, PlaylistData pPlaylistData);

        private delegate void UpdateGetDiscType(DiscModel discModel);

        private delegate void UpdateSetDiscType(ContentsModel contentsModel,DiscType discType);

        private delegate void UpdateClearProjectData(TemujinProjectData projectData);

        private delegate void UpdateAddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray, PlaylistData pPlaylistData);

        /// <summary>
        /// プレイリストの作成処理を中止するか
        /// </summary>
        bool m_isCancel = false;

        /// <summary>
        /// プレイリストのルートのDict
        /// </summary>
        private Dict m_rootDict = null;

        /// <summary>
        /// ContentsGroupList配下のDictArray
        /// </summary>
        private DictArray m_DictArray = null;

        /// <summary>
        /// プロジェクトマネージャー
        /// </summary>
        private IProjectManager m_pProjectManager;

        /// <summary>
        /// Target playlist for AddMediaSourceToPlayList. It is set by CreatPlayList on the
        /// dispatcher thread or copied from the caller's playlist in CreateDiscContent, and the
        /// worker reads it only after WaitOne returns.
        /// </summary>
        private PlaylistData m_pPlaylistData;

        /// <summary>
        /// UI更新用ディスパッチャ
        /// </summary>
        private Dispatcher m_UIDispatcher = null;



        /// <summary>
        /// セマフォ
        /// </summary>
        private EventWaitHandle m_addTrayContentEvent = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="rootDict">ServerRootのDict(一番上の)</param>
        internal ContentsGroupList(Dict rootDict)
        {
            m_rootDict = rootDict;
            // Parsing runs at construction. If the first root entry cannot be read, the exception
            // is swallowed and m_DictArray stays null, so GetDataList and PrepareData then fail
            // early.
            AnalyzePlayList();
        }

        /// <summary>
        /// ProjectManagerをセットする。
        /// </summary>
        /// <param name="pProjectManager">プロジェクトマネージャー</param>
        public void SetProjectManager(IProjectManager pProjectManager)
        {
            // A null argument is ignored and any earlier manager is kept; SetDispatcher below
            // follows the same rule.
            if (null != pProjectManager)
            {
                m_pProjectManager = pProjectManager;
            }
        }

        /// <summary>
        /// UI更新用ディスパッチャをセットする。
        /// </summary>
        /// <param name="dispatcher">UI更新用ディスパッチャ</param>
        public void SetDispatcher(Dispatcher dispatcher)
        {
            if (null != dispatcher)
            {
                m_UIDispatcher = dispatcher;
            }
        }

        /// <summary>
        /// プレイリストの作成処理を中止するかを設定する
        /// </summary>
        /// <param name="isCancel">中止する場合true</param>
        public void SetIsCancel(bool isCancel)
        {
            // PrepareData reads this flag before each item and CreateDiscContent reads it before
            // each step. Nothing here resets it, so a true value stays in effect for later calls
            // until it is set back to false.
            this.m_isCancel = isCancel;
        }

        /// <summary>
        /// プレイリスト上のメディアファイルのパスを取得する
        /// </summary>
        /// <param name="dataList">メディアファイルのパスの一覧</param>
        /// <returns>パスを取得できた場合true</returns>
        public bool GetDataList(out ArrayList dataList)
        {
            // dataList is never left null: on failure the caller gets an empty list together with
            // false.
            dataList = new ArrayList();
            if (null == m_DictArray)
            {
                return false;
            }
            // FilePath returns null when no contents group has any entry dict, so false here means
            // the playlist holds no file entries.
            ArrayList paths = new FilePath(m_DictArray).GetContent();
            if (null == paths)
            {
                return false;
            }
            dataList = paths;
            return true;
        }

        /// <summary>
        /// Structure of PlaylistDataを解析する
        /// </summary>
        private void AnalyzePlayList()
        {
            try
            {
                // ValueList[0] is the root's first accepted entry, which PlayListBuilder only
                // passes on when its key is contentsgrouplist. The dict children of its node
                // become m_DictArray, each keeping only its contentslist entry.
                DictValueEntry statusEntry = (DictValueEntry)m_rootDict.ValueList[0];
                string[] validArray = { KeyFormater.CONTENTS };
                this.m_DictArray = new DictArray(statusEntry.NODE, validArray);
                this.m_DictArray.Analyze();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// PMBのプレイリストを追加用のデータに整える
        /// </summary>
        /// <param name="contentsTray">PMBの全てのメディアファイル</param>
        /// <param name="mediaId">PMBのプレイリスト上にあるメディアファイルのID</param>
        /// <param name="needConvertFileList">変換が必要なファイル、または見つからないファイルの一覧</param>
        /// <returns>処理結果</returns>
        public PROJECT_ERROR PrepareData(ref ArrayList contentsTray, ref ArrayList mediaId, ref ArrayList needConvertFileList)
        {
            // Without parsed groups the playlist is reported as corrupted rather than as a general
            // error.
            if (null == m_DictArray)
            {
                return PROJECT_ERROR.PTE_ERR_CORRUPTED_FILES;
            }

            // Each reader walks the same groups in the same order and appends to its own Id list
            // as it collects values. The Id lists are compared position by position in the loop
            // below.
            IContents conPath = new FilePath(m_DictArray);
            ArrayList paths = conPath.GetContent();

            IContents conDateTime = new DateTimeOriginal(m_DictArray);
            ArrayList dateTimes = conDateTime.GetContent();

            IContents conLatitude = new Latitude(m_DictArray);
            ArrayList latitudes = conLatitude.GetContent();

            IContents conLongitude = new Longitude(m_DictArray);
            ArrayList longitudes = conLongitude.GetContent();

            IContents conMapDatum = new MapDatum(m_DictArray);
            ArrayList mapDatum = conMapDatum.GetContent();

            // A null list means that reader found no group with any entry dict.
            if (null == paths || null == dateTimes || null == latitudes || null == longitudes || null == mapDatum)
            {
                return PROJECT_ERROR.PTE_ERR_GENERALERROR;
            }


            // All five lists must have the same length because index i is used to read one item
            // from each of them.
            if (paths.Count != dateTimes.Count || dateTimes.Count != latitudes.Count
               || longitudes.Count != latitudes.Count || latitudes.Count != mapDatum.Count)
            {
                return PROJECT_ERROR.PTE_ERR_CORRUPTED_FILES;
            }

            bool isVideo = false;
            bool isMissingFile = false;
            bool savedConverted = false;
            String strPath = "";
            String convertedPath = "";

            FileInfo fInfo = null;
            MediaFileProperty contentProp = null;
            ArrayList convertedFileInfo = new ArrayList();

            MidFileXmlReader CXML_Reader = new MidFileXmlReader();
            // When a saved list of converted files can be read, each file that needs conversion is
            // looked up in it. Otherwise every such file is queued for conversion.
            if(true == CXML_Reader.GetConvertedFileList())
            {
                 savedConverted = true;
            }

            int i = 0;
            for (i = 0; i < paths.Count; i++)
            {
                // Cancelling returns at once. Items already added to contentsTray and mediaId stay
                // there, and needConvertFileList receives none of the entries queued so far.
                if (m_isCancel)
                {
                    return PROJECT_ERROR.PTE_ERR_GENERALERROR;
                }

                // At each position all five readers must have produced the same Id. For example,
                // the third entry (index 2) of the second group (cntContents 1) gets 2*2 = 4 in
                // every reader that read it; any mismatch returns CORRUPTED_FILES.
                if (Convert.ToInt32(conPath.Id[i]) != Convert.ToInt32(conDateTime.Id[i])
                    || Convert.ToInt32(conDateTime.Id[i]) != Convert.ToInt32(conLatitude.Id[i])
                    || Convert.ToInt32(conLatitude.Id[i]) != Convert.ToInt32(conLongitude.Id[i])
                    || Convert.ToInt32(conLongitude.Id[i]) != Convert.ToInt32(conMapDatum.Id[i]))
                {
                    return PROJECT_ERROR.PTE_ERR_CORRUPTED_FILES;
                }

                isMissingFile = false;
                contentProp = new MediaFileProperty();
                strPath = paths[i].ToString();

                fInfo = new FileInfo(strPath);

                if (fInfo.Exists)
                {
                    // isVideo is used only by the converted-file lookup below.
                    isVideo = MediaFileManager.GetInstance().IsVideo(strPath);

                    // .dvr-ms and .gif files go through conversion handling. A .dvr-ms file stays
                    // typed PHOTO, a .gif becomes ANIMATED_PHOTO, and PreConvertedPath keeps the
                    // source path in both cases.
                    if (fInfo.Extension.ToLower().Equals(".dvr-ms")
                     || fInfo.Extension.ToLower().Equals(".gif") )
                    {
                        contentProp.Type = FileType.PHOTO;
                        tagFileInfo wk_tag = new tagFileInfo();

                        if (fInfo.Extension.ToLower().Equals(".gif"))
                        {
                            contentProp.Type = FileType.ANIMATED_PHOTO; ; 
                        }

                        if(false == savedConverted)
                        {
                            wk_tag.filePath = strPath;
                            wk_tag.fileType = enumFileType.FT_Convert;
                            convertedFileInfo.Add(wk_tag);
                        }
                        else
                        {
                            // If the saved list has a converted file, that file becomes
                            // FileFullPath. If not, the source path is queued as FT_Convert and
                            // FileFullPath is not assigned here.
                            if(false == CXML_Reader.SearchConvertedFile(strPath,ref convertedPath,isVideo))
                            {
                                wk_tag.filePath = strPath;
                                wk_tag.fileType = enumFileType.FT_Convert;
                                convertedFileInfo.Add(wk_tag);
                            }
                            else
                            {
                                contentProp.FileFullPath = convertedPath;
                            }
                        }

                        contentProp.PreConvertedPath = strPath;
                    }
                    else
                    {
                        // Any other existing file is used in place. This branch needs
                        // SetProjectManager to have been called, otherwise m_pProjectManager is
                        // null.
                        contentProp.FileFullPath = strPath;
                        m_pProjectManager.GetProjectData().GetContentsModel().GetFileProp(strPath);
                    }
                }
                else
                {
                    /// tray上の不明なメディアファイル情報として登録する
                    tagFileInfo wk_tag = new tagFileInfo();
                    // A file that does not exist is listed as FT_Lost and is left out of
                    // contentsTray and mediaId.
                    wk_tag.filePath = strPath;
                    wk_tag.fileType = enumFileType.FT_Lost;
                    contentProp.FileFullPath = "";
                    convertedFileInfo.Add(wk_tag);
                    isMissingFile = true;
                }

                if (!isMissingFile)
                {
                    // FromOADate throws ArgumentException for dates out of range. The catch then
                    // leaves the remaining fields unset, and the item is still added below.
                    try
                    {
                        // dateTimes is read as OLE Automation dates. For example, 2.5 becomes
                        // 1900/01/01 12:00:00 in the zero-padded TakenTime format.
                        double fileDateTime = Convert.ToDouble(dateTimes[i]);
                        DateTime datetime = DateTime.FromOADate(fileDateTime);
                        contentProp.TakenTime = String.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}"
                                                                , datetime.Year, datetime.Month, datetime.Day
                                                                , datetime.Hour, datetime.Minute, datetime.Second);
                        // The empty-string placeholder that Latitude adds for an entry with no
                        // value becomes INVALIDATION, 32767, which marks a missing position.
                        if ("" == latitudes[i])
                        {
                            contentProp.Latitude = INVALIDATION;
                        }
                        else
                        {
                            double latitude = Convert.ToDouble(latitudes[i]);
                            contentProp.Latitude = latitude;
                        }
                        // Longitude follows the same placeholder rule as latitude.
                        if ("" == longitudes[i])
                        {
                            contentProp.Longitude = INVALIDATION;
                        }
                        else
                        {
                        double longitude = Convert.ToDouble(longitudes[i]);
                        contentProp.Longitude = longitude;
                        }
                        contentProp.MapDatum = Convert.ToString(mapDatum[i]);
                    }
                    catch (ArgumentException)
                    {
                    }
                    // IDs continue from the tray's current size. For example, a tray that already
                    // holds 3 entries gives IDs 3, 4 and so on, and mediaId lists them in playlist
                    // order.
                    contentProp.ID = contentsTray.Count;
                    mediaId.Add(contentProp.ID);
                    contentsTray.Add(contentProp);
                }
            }

            int j = 0;
            // Problem files are passed out only after the whole loop has finished without
            // returning early.
            for (j = 0; j < convertedFileInfo.Count; j++)
            {
                needConvertFileList.Add(convertedFileInfo[j]);
            }

            return PROJECT_ERROR.PTE_ERR_NONE;
        }

        /// <summary>
        /// Temujinのプレイリストを作成する
        /// </summary>
        /// <param name="contentsTray">PMBの全てのメディアファイル/param>
        /// <param name="mediaId">PMBのプレイリスト上にあるメディアファイルのID</param>
        /// <param name="pPlaylistData">プレイリストを追加する対象のPlayListData</param>
        public PROJECT_ERROR CreatePlayList(ArrayList contentsTray, ArrayList mediaId, PlaylistData pPlaylistData)
        {
            PROJECT_ERROR ret = PROJECT_ERROR.PTE_ERR_NONE;
            try
            {
                /// セマフォを生成する
                m_addTrayContentEvent = new EventWaitHandle(false, EventResetMode.AutoReset);

                DISC_FORMAT discFormat = DISC_FORMAT.DVDVIDEORW;
                // A null project manager throws here, and the catch reports it as GENERALERROR.
                TemujinProjectData projectData = m_pProjectManager.GetProjectData();

                // Without a dispatcher nothing is done and PTE_ERR_NONE is returned.
                if (m_UIDispatcher != null)
                {
                    // A null pPlaylistData means a fresh project: the current project data is
                    // cleared, and the disc type is set before anything is added. This only works
                    // off the dispatcher thread, because WaitOne blocks until the posted callback
                    // has run there.
                    if (pPlaylistData == null)
                    {
                        m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateClearProjectData(ClearProjectData), projectData);
                        m_addTrayContentEvent.WaitOne();
                    }

                    // The format is read directly on this thread, after the clear has finished.
                    discFormat = projectData.GetDiscModel().GetDiscFormat().GetDiscFormat();

                    if (pPlaylistData == null)
                    {
                        m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(this.SetDiscType), projectData.GetContentsModel(), GetDiscType(discFormat));
                        m_addTrayContentEvent.WaitOne();
                    }

                    // Invoke already waits for the callback, but the callback still sets the
                    // event. WaitOne consumes that signal so it cannot release a later wait early.
                    m_UIDispatcher.Invoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(this.AddMediaSourceToTray), projectData.GetContentsModel(), contentsTray, pPlaylistData);
                    m_addTrayContentEvent.WaitOne();

                    // DVDVIDEORW gets one MIXED playlist. Every other format gets a VIDEO and a
                    // PHOTO playlist, and both are given the same mediaId list.
                    if (discFormat == DISC_FORMAT.DVDVIDEORW)
                    {
                        this.CreateDiscContent(FileType.MIXED, pPlaylistData, projectData, mediaId);
                    }
                    else
                    {
                        this.CreateDiscContent(FileType.VIDEO, pPlaylistData, projectData, mediaId);
                        this.CreateDiscContent(FileType.PHOTO, pPlaylistData, projectData, mediaId);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the steps above, including one from the dispatcher calls, is
                // reported as GENERALERROR.
                ret = PROJECT_ERROR.PTE_ERR_GENERALERROR;
            }

            return ret;
        }

        /// <summary>
        /// プロジェクトデータをクリアする
        /// </summary>
        /// <param name="projectData">プロジェクトマネージャーのプロジェクトデータ</param>
        private void ClearProjectData(TemujinProjectData projectData)
        {
            // Each callback below first checks that it is on the dispatcher thread; if it is not,
            // it re-posts itself. The event is set only by the run on that thread, which keeps one
            // Set per WaitOne.
            if (m_UIDispatcher.CheckAccess())
            {
                projectData.ClearCurrentProjectData();
                m_addTrayContentEvent.Set();
            }
            else
            {
                m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateClearProjectData(this.ClearProjectData), projectData);
            }
        }

        /// <summary>
        /// ディスクタイプを取得する
        /// </summary>
        private void GetDiscType(DiscModel discModel)
        {
            if (m_UIDispatcher.CheckAccess())
            {
                // Reads the disc format on the dispatcher thread and then releases the waiting
                // worker.
                discModel.GetDiscFormat().GetDiscFormat();
                m_addTrayContentEvent.Set();
            }
            else
            {
                m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateGetDiscType(this.GetDiscType), discModel);
            }
        }

        /// <summary>
        /// ディスクタイプをセットする
        /// </summary>
        private void SetDiscType(ContentsModel contentsModel, DiscType discType)
        {
            if (m_UIDispatcher.CheckAccess())
            {
                // Sets the disc type that CreatePlayList derived from the project's disc format.
                contentsModel.SetDiscType(discType);
                m_addTrayContentEvent.Set();
            }
            else
            {
                m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateSetDiscType(this.SetDiscType), contentsModel, discType);
            }
        }

        /// <summary>
        /// 再生リスト以外のメディアファイルをトレイにセットする
        /// </summary>
        /// <param name="contentsModel">PMBB内のContentsModel</param>
        /// <param name="contentsTray">PMBの全てのメディアファイル</param>
        private void AddMediaSourceToTray(ContentsModel contentsModel, ArrayList contentsTray, PlaylistData pPlaylistData)
        {
            if (m_UIDispatcher.CheckAccess())
            {
                SourceAddError addError = SourceAddError.SAE_ERROR_NONE;
                // Adds the entries built by PrepareData to the contents model for the target
                // playlist, then releases the waiting worker.
                contentsModel.AddMediaSource(contentsTray, pPlaylistData, false, true, ref addError);
                m_addTrayContentEvent.Set();
            }
            else
            {
                m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToTray(this.AddMediaSourceToTray), contentsModel, contentsTray, pPlaylistData);
            }
        }

        /// <summary>
        /// ディスクのフォーマットにあったプレイリストを作成する
        /// </summary>
        /// <param name="fileType">プレイリストのコンテンツ区分</param>
        /// <param name="mediaId">PMBのプレイリスト上にあるメディアファイルのID</param>
        /// <param name="pPlaylistData">プレイリストを追加する対象のPlayListData</param>
        /// <param name="projectData">プロジェクトマネージャのプロジェクトデータ</param>
        private void CreateDiscContent(FileType fileType, PlaylistData pPlaylistData, TemujinProjectData projectData, ArrayList mediaId)
        {

            // Cancellation is checked before the playlist is created and again before it is
            // filled, so a cancel that arrives during creation skips the add step.
            if (!m_isCancel)
            {
                /// プレイリストの作成
                if (pPlaylistData == null)
                {
                    // With no target playlist, CreatPlayList makes an unnamed playlist of fileType
                    // and stores it in m_pPlaylistData. The worker waits so that the add step
                    // below sees it.
                    m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                               new UpdateCreatPlayList(this.CreatPlayList),
                                               projectData.GetContentsModel(),
                                               fileType,
                                               null,
                                               pPlaylistData);
                    m_addTrayContentEvent.WaitOne();
                }
                else
                {
                    // With a playlist supplied by the caller, the VIDEO and PHOTO calls both add
                    // to that same playlist.
                    m_pPlaylistData = pPlaylistData;
                }
            }

            if (!m_isCancel)
            {
                /// プレイリスト内に格納されるメディアファイルを設定する
                m_UIDispatcher.Invoke(DispatcherPriority.SystemIdle,
                                      new UpdateAddMediaSourceToPlayList(this.AddMediaSourceToPlayList),
                                      projectData.GetContentsModel(),
                                      mediaId,
                                      m_pPlaylistData);
                // Waits for AddMediaSourceToPlayList to set the event, consuming its signal in the
                // same way as the tray step.
                m_addTrayContentEvent.WaitOne();
            }
        }

        private void CreatPlayList(ContentsModel contentsModel, FileType playlistType, string name, PlaylistData pPlaylistData)
        {
            // When pPlaylistData is non-null the event is never set, so this must be posted only
            // with null, as CreateDiscContent does.
            if (pPlaylistData == null)
            {
                if (m_UIDispatcher.CheckAccess())
                {
                    m_pPlaylistData = contentsModel.CreatePlaylist(playlistType, name, false);
                    m_addTrayContentEvent.Set();
                }
                else
                {
                    m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateCreatPlayList(this.CreatPlayList), contentsModel, playlistType, name, pPlaylistData);
                }
            }
        }

        /// <summary>
        /// プレイリスト内に格納されるメディアファイルを設定する
        /// </summary>
        /// <param name="contentsModel">PMBB内のContentsModel</param>
        /// <param name="mediaId">PMBのプレイリスト上にあるメディアファイルのID</param>
        /// <param name="pPlaylistData">プレイリストを追加する対象のPlayListData</param>
        private void AddMediaSourceToPlayList(ContentsModel contentsModel, ArrayList mediaId, PlaylistData pPlaylistData)
        {
            if (m_UIDispatcher.CheckAccess())
            {
                // AddMediaFile receives the IDs that PrepareData gave to the tray entries.
                contentsModel.AddMediaFile(mediaId, pPlaylistData, false);
                m_addTrayContentEvent.Set();
            }
            else
            {
                m_UIDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateAddMediaSourceToPlayList(this.AddMediaSourceToPlayList), contentsModel, mediaId, pPlaylistData);
            }
        }

        /// <summary>
        /// Temujinのフォーマットに左右されるディスクタイプを返す
        /// </summary>
        /// <param name="format">ディスクのフォーマット</param>
        /// <returns>ディスクタイプ</returns>
        private DiscType GetDiscType(DISC_FORMAT format)
        {
            // Maps the project's disc format to the contents model's disc type. Any format not
            // listed here becomes HardDrive.
            switch (format)
            {
                case DISC_FORMAT.DVDVIDEORW:
                    return DiscType.DVD;

                case DISC_FORMAT.DVDVIDEOR:
                    return DiscType.DVDR;

                case DISC_FORMAT.BDMVR:
                    return DiscType.BDR;

                default:
                    return DiscType.HardDrive;
            }
        }

     }
}
