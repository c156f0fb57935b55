/*
 * Loads the files in the material tray into the contents editor as playlists, and holds several
 * supporting members of the main window. SetMaterialTrayDataToLogic resets its counters and
 * filters the tray list. It then moves VMP files out of that list into their own playlists before
 * placing the remaining pictures and videos. The mode for those files comes from the registry:
 * new-playlist mode uses event clustering, while the other modes split the files through
 * SplitPlayList with a per-format limit. Over-limit errors are not shown at once; they are queued
 * as delegates in _messageList. The file also computes remaining chapter capacity, tracks
 * disc-title edits, maps the template query result, and guards two flags with a shared lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Temujin.Model;
using Bravenia.Utility;
using Bravenia.UI;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Threading;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Windows.Documents;
using Bravenia.Logic.DiscEditor;
using System.Windows.Media.Animation;
using Bravenia.UI.ResourceLoad;
using ComboBox = System.Windows.Controls.ComboBox;
using Bravenia.Logic;
using Bravenia.Logic.DiscExportor;
using ASProxy;
using Bravenia.Model;
using Control = System.Windows.Controls.Control;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// TemujinBaseUI.xaml
    /// </summary>
    public partial class TemujinBaseUI : Window, ITemujinBaseUI, IInitializeCallbackRef, IDeviceDetectCallbackRef, MediaFileAddInfo, IMediaInfoCallbackRef, IOnlineAlbumBDJContentEditUI
    {
        /// <summary>
        /// 设置素材箱数据到逻辑
        /// </summary>
        private void SetMaterialTrayDataToLogic()
        {
            // Resets the per-run counters and the chosen playlist mode on every call, so values
            // from a previous tray load never carry over, even when the tray turns out to be
            // empty.
            _mtrayPictureCount = 0;
            _mtrayVideoCount = 0;
            _vmpfileCount = 0;
            _vmpPictureCount = 0;
            _vmpVideoCount = 0;
            _splitContentPlaylist = 0;
            _splitPicturePlaylist = 0;
            _splitVideoPlaylist = 0;
            // Default mode when the registry holds no setting; the switch below may override it.
            _createPlaylistType = CreatePlaylistType.AddToCurrentPlaylist;

            // Filtering runs first so that the count tests below see only the files that survived
            // RemoveIllegalFile.
            if (_materialTrayData != null && _materialTrayData.ContentsData != null && m_ContentsEditor != null)
            {
                //素材箱过滤非法文件
                RemoveIllegalFile(_materialTrayData.ContentsData);

                if (_materialTrayData.ContentsData.Count == 0)
                {
                    // _isNeedRush is set to true only when it already holds a value, so an unset
                    // flag stays null after the tray empties.
                    if (_isNeedRush != null)
                    {
                        _isNeedRush = true;
                    }
                }
            }

            // The count is tested again because filtering above may have emptied the list; with no
            // files left, nothing below runs.
            if (_materialTrayData != null && _materialTrayData.ContentsData != null && _materialTrayData.ContentsData.Count > 0 && m_ContentsEditor != null)
            {
                // AnalysisMaterialTrayData sees the filtered list before the VMP entries are
                // removed. The editor's chapter numbering is cleared before any playlist is
                // created.
                AnalysisMaterialTrayData(_materialTrayData);
                m_ContentsEditor.ClearChapterNum();

                string keyName = "IndexofPlaylistMethodCombo";
                CreatePlaylistType playlistCreateType = CreatePlaylistType.AddToCurrentPlaylist;
                SourceAddError sae = SourceAddError.SUCCESS;
                SourceAddError saemp = SourceAddError.SUCCESS;
                EvcOpeError eoe = EvcOpeError.EVE_FAILED;
                EvcOpeError eoem = EvcOpeError.EVE_FAILED;

                RegistryEditor re = new RegistryEditor();

                // Reads the persisted playlist-method combo index as text; it is parsed into an
                // int just below.
                string methodComboIndex = re.ReadValue(PelvovanProject.PelvovanCommon, TemujinModule.SrcEditor, keyName);

                if (!string.IsNullOrEmpty(methodComboIndex))
                {
                    int comboIndex = int.Parse(methodComboIndex);

                    // Maps the stored index to a mode: 0 means new playlist, 1 means add to
                    // current, 2 means split, and any other number falls back to new playlist.
                    // With no stored value, both the local and the field keep
                    // AddToCurrentPlaylist.
                    switch (comboIndex)
                    {
                        case 0:
                            playlistCreateType = CreatePlaylistType.NewPlaylist;
                            _createPlaylistType = CreatePlaylistType.NewPlaylist;
                            break;
                        case 1:
                            playlistCreateType = CreatePlaylistType.AddToCurrentPlaylist;
                            _createPlaylistType = CreatePlaylistType.AddToCurrentPlaylist;
                            break;
                        case 2:
                            playlistCreateType = CreatePlaylistType.SplitPlaylist;
                            _createPlaylistType = CreatePlaylistType.SplitPlaylist;
                            break;
                        default:
                            playlistCreateType = CreatePlaylistType.NewPlaylist;
                            _createPlaylistType = CreatePlaylistType.NewPlaylist;
                            break;
                    }
                }

                // VMP items are gathered into four lists. Link entries go to movieVMPArray. Every
                // other VMP item goes to contentVMPArray and also to the picture or video list,
                // chosen by IsPicture on its path.
                ArrayList pictureVMPArray = new ArrayList();
                ArrayList vIdeoVMPArray = new ArrayList();
                ArrayList movieVMPArray = new ArrayList();
                ArrayList contentVMPArray = new ArrayList();
                string strlinkPath = string.Empty;
                bool isContainVMP = false;

                int length = _materialTrayData.ContentsData.Count;
                #region 将VMP文件的处理
                //获取文件总数

                m_MediaFileManager = MediaFileManager.GetInstance();
                //循环判断将VMP文件找出来
                for (int i = length - 1; i >= 0; i--)
                {
                    // The loop walks backwards because matching items are removed from
                    // ContentsData inside it; starting at the end keeps the indices of unvisited
                    // items valid. Because of the reverse walk, strlinkPath ends up holding the
                    // path of the link entry nearest the start of the list.
                    MediaFileProperty mediaFile = _materialTrayData.ContentsData[i];
                    if (mediaFile.IsVMPContents)
                    {
                        if (mediaFile.FType == MediaFileType.VMP_LINK)
                        {
                            strlinkPath = mediaFile.FileFullPath;
                            movieVMPArray.Add(mediaFile);
                        }
                        else
                        {
                            if (m_MediaFileManager.IsPicture(mediaFile.FileFullPath))
                            {
                                pictureVMPArray.Add(mediaFile);
                            }
                            else
                            {
                                vIdeoVMPArray.Add(mediaFile);
                            }
                            contentVMPArray.Add(mediaFile);
                        }
                        isContainVMP = true;
                        // Removing VMP items here means the ordinary-file handling below sees only
                        // non-VMP files.
                        _materialTrayData.ContentsData.Remove(mediaFile);
                        if (_materialTrayData.ContentsData.Count == 0)
                        {

                            // Set when VMP removal leaves no ordinary files; ContentsData is then
                            // empty, and the later branches work on empty arrays.
                            _isVMPContentsDataEmpty = true;
                        }
                    }
                }

                // Each VMP group gets its own playlist, and these are created before the ordinary
                // files are placed.
                if (isContainVMP)
                {
                    string movieListName = this.m_StringLoader.GetString(DISC_COMMON_VMS_MOVIE_PLAYLIST_NAME);
                    string contentListName = this.m_StringLoader.GetString(DISC_COMMON_VMS_CONTENT_PLAYLIST_NAME);

                    PlaylistData movieList = null;
                    PlaylistData contenttList = null;
                    // DVD-Video puts every non-link VMP file, pictures included, into one VIDEO
                    // playlist. Other formats separate them by kind.
                    if (m_ExportFormat == DISC_FORMAT.DVDVIDEO)
                    {
                        if (!string.IsNullOrEmpty(strlinkPath))
                        {
                            // A movie playlist is created only when a link entry was found.
                            // strlinkPath serves only as that marker, and every link entry
                            // collected in movieVMPArray is added to the playlist.
                            movieList = m_ContentsEditor.CreatePlaylist(FileType.VIDEO, movieListName, false);

                            if (movieList != null)
                            {
                                m_ContentsEditor.AddMediaFile(movieVMPArray, movieList, false);
                            }
                        }

                        if (contentVMPArray.Count > 0)
                        {
                            contenttList = m_ContentsEditor.CreatePlaylist(FileType.VIDEO, contentListName, false);

                            if (contenttList != null)
                            {
                                m_ContentsEditor.AddMediaFile(contentVMPArray, contenttList, false);
                            }
                        }
                    }
                    else
                    {
                        // For non-DVD formats, the video group and the picture group each get a
                        // separate playlist, of MOVIE and STILL type respectively, both named with
                        // contentListName; the contenttList variable is reused for both.
                        if (!string.IsNullOrEmpty(strlinkPath))
                        {
                            movieList = m_ContentsEditor.CreatePlaylist(FileType.MOVIE, movieListName, false);

                            if (movieList != null)
                            {
                                m_ContentsEditor.AddMediaFile(movieVMPArray, movieList, false);
                            }
                        }

                        if (vIdeoVMPArray.Count > 0)
                        {
                            contenttList = m_ContentsEditor.CreatePlaylist(FileType.MOVIE, contentListName, false);

                            if (contenttList != null)
                            {
                                m_ContentsEditor.AddMediaFile(vIdeoVMPArray, contenttList, false);
                            }
                        }

                        if (pictureVMPArray.Count > 0)
                        {
                            contenttList = m_ContentsEditor.CreatePlaylist(FileType.STILL, contentListName, false);

                            if (contenttList != null)
                            {
                                m_ContentsEditor.AddMediaFile(pictureVMPArray, contenttList, false);
                            }
                        }
                    }
                }
                #endregion
                // These limits are set only in the add or split branch and are reported by the
                // deferred messages there; in the new-playlist branch they stay 0.
                int maxPictureCount = 0;
                int maxVideoCount = 0;
                if (playlistCreateType == CreatePlaylistType.NewPlaylist)
                {
                    // The event-clustering flag is raised around the whole block. Because the
                    // catch below is empty, an exception still reaches the reset that follows it.
                    m_ContentsEditor.SetMTrayEventClusteringFlag(true);
                    try
                    {
                        m_MediaFileManager = MediaFileManager.GetInstance();
                        ArrayList pictureArray = new ArrayList();
                        ArrayList movieArray = new ArrayList();
                        ArrayList modeStatusArray = new ArrayList();

                        // Files that are neither pictures nor videos by IsPicture and IsVideo are
                        // dropped. modeStatusArray keeps the pictures and videos in their tray
                        // order.
                        foreach (MediaFileProperty property in _materialTrayData.ContentsData)
                        {
                            if (m_MediaFileManager.IsPicture(property.FileFullPath))
                            {
                                pictureArray.Add(property);
                                modeStatusArray.Add(property);
                            }
                            else if (m_MediaFileManager.IsVideo(property.FileFullPath))
                            {
                                movieArray.Add(property);
                                modeStatusArray.Add(property);
                            }
                        }

                        if (modeStatusArray.Count != 0)
                        {
                            if (m_ExportFormat == DISC_FORMAT.DVDVIDEO)
                            {
                                //所有素材箱文件添加到一个标题中
                                eoe = m_ContentsEditor.EventClustering(_materialTrayData, FileType.VIDEO);
                                // EventClustering receives the whole tray data, and a playlist is
                                // built here only when it reports EVE_SPLIT. That playlist gets
                                // every picture and video file and is named after the first file's
                                // TakenTime, or an empty name when that item is not a
                                // MediaFileProperty.
                                if (eoe == EvcOpeError.EVE_SPLIT)
                                {
                                    string strTakenTime = string.Empty;
                                    if (modeStatusArray.Count > 0)
                                    {
                                        MediaFileProperty mf = modeStatusArray[0] as MediaFileProperty;
                                        if (mf != null)
                                        {
                                            strTakenTime = mf.TakenTime;
                                        }
                                    }
                                    PlaylistData diskContentPlaylist = m_ContentsEditor.CreatePlaylist(FileType.VIDEO, strTakenTime, false);
                                    if (diskContentPlaylist != null)
                                    {
                                        m_ContentsEditor.AddMediaFile(modeStatusArray, diskContentPlaylist, false);
                                    }
                                }
                            }
                            else
                            {
                                // These two PlaylistData objects are only scratch containers for
                                // testing whether the tray holds movies and non-movies; they are
                                // never handed to the editor. The split here uses each item's
                                // Type, whereas movieArray and pictureArray were filled by IsVideo
                                // and IsPicture on the path.
                                PlaylistData movieList = new PlaylistData();
                                PlaylistData normalList = new PlaylistData();

                                foreach (MediaFileProperty item in modeStatusArray)
                                {
                                    if (item.Type == FileType.MOVIE)
                                    {
                                        movieList.ContentsData.Add(item);
                                    }
                                    else
                                    {
                                        normalList.ContentsData.Add(item);
                                    }
                                }

                                //将视频文件插入一个标题列表中
                                if (movieList.ContentsData != null && movieList.ContentsData.Count > 0)
                                {
                                    // Movies are clustered as MOVIE. On EVE_SPLIT, a single MOVIE
                                    // playlist named after the first movie's TakenTime receives
                                    // all of movieArray.
                                    eoe = m_ContentsEditor.EventClustering(_materialTrayData, FileType.MOVIE);
                                    if (eoe == EvcOpeError.EVE_SPLIT)
                                    {
                                        string strTakenTime = string.Empty;
                                        if (movieArray.Count > 0)
                                        {
                                            MediaFileProperty mf = movieArray[0] as MediaFileProperty;
                                            if (mf != null)
                                            {
                                                strTakenTime = mf.TakenTime;
                                            }
                                        }
                                        PlaylistData diskContentPlaylist = m_ContentsEditor.CreatePlaylist(FileType.MOVIE, strTakenTime, false);
                                        if (diskContentPlaylist != null)
                                        {
                                            m_ContentsEditor.AddMediaFile(movieArray, diskContentPlaylist, false);
                                        }
                                    }
                                }

                                //将照片添加到一个播放列表中
                                if (normalList.ContentsData != null && normalList.ContentsData.Count > 0)
                                {
                                    // Stills keep their own result in eoem, so the movie outcome
                                    // does not affect this test. On EVE_SPLIT, pictureArray goes
                                    // into one STILL playlist.
                                    eoem = m_ContentsEditor.EventClustering(_materialTrayData, FileType.STILL);
                                    if (eoem == EvcOpeError.EVE_SPLIT)
                                    {
                                        string strTakenTime = string.Empty;
                                        if (pictureArray.Count > 0)
                                        {
                                            MediaFileProperty mf = pictureArray[0] as MediaFileProperty;
                                            if (mf != null)
                                            {
                                                strTakenTime = mf.TakenTime;
                                            }
                                        }
                                        PlaylistData diskContentPlaylist = m_ContentsEditor.CreatePlaylist(FileType.STILL, strTakenTime, false);
                                        if (diskContentPlaylist != null)
                                        {
                                            m_ContentsEditor.AddMediaFile(pictureArray, diskContentPlaylist, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // Clears the clustering flag whether or not the block above threw.
                    m_ContentsEditor.SetMTrayEventClusteringFlag(false);
                }
                else
                {
                    // For add-to-current and split modes, the arrays hold path strings rather than
                    // MediaFileProperty objects, and those paths are what SplitPlayList receives.
                    m_MediaFileManager = MediaFileManager.GetInstance();
                    ArrayList pictureArray = new ArrayList();
                    ArrayList movieArray = new ArrayList();
                    ArrayList allFileArray = new ArrayList();

                    foreach (MediaFileProperty property in _materialTrayData.ContentsData)
                    {
                        if (m_MediaFileManager.IsPicture(property.FileFullPath))
                        {
                            pictureArray.Add(property.FileFullPath);
                            allFileArray.Add(property.FileFullPath);
                        }
                        else if (m_MediaFileManager.IsVideo(property.FileFullPath))
                        {
                            movieArray.Add(property.FileFullPath);
                            allFileArray.Add(property.FileFullPath);
                        }
                    }
                    // For DVD-Video, all files go through one VIDEO split. The limit of 52 is set
                    // through SetPlaylistNumRule before splitting. The number of resulting
                    // playlists is stored, or 0 when null comes back.
                    if (m_ExportFormat == DISC_FORMAT.DVDVIDEO)
                    {
                        maxPictureCount = 52;
                        m_ContentsEditor.SetPlaylistNumRule(FileType.VIDEO, maxPictureCount);

                        ObservableCollection<PlaylistData> playlistBeenSplited = m_ContentsEditor.SplitPlayList(_materialTrayData, playlistCreateType, FileType.VIDEO, allFileArray, ref sae);
                        _splitContentPlaylist = (playlistBeenSplited == null) ? 0 : playlistBeenSplited.Count;
                    }
                    else if (m_ExportFormat == DISC_FORMAT.BDMV)
                    {
                        // BDMV splits pictures and movies separately. Pictures are split as STILL
                        // with a limit of 5 and report into sae; movies are split as MOVIE with
                        // MAX_COUNT_HDMV_VIDEO and report into saemp.
                        if (pictureArray.Count > 0)
                        {
                            maxPictureCount = 5;
                            m_ContentsEditor.SetPlaylistNumRule(FileType.STILL, maxPictureCount);
                            ObservableCollection<PlaylistData> playlistBeenSplited = m_ContentsEditor.SplitPlayList(_materialTrayData, playlistCreateType, FileType.STILL, pictureArray, ref sae);
                            _splitPicturePlaylist = (playlistBeenSplited == null) ? 0 : playlistBeenSplited.Count;
                        }

                        if (movieArray.Count > 0)
                        {
                            maxVideoCount = MAX_COUNT_HDMV_VIDEO;
                            m_ContentsEditor.SetPlaylistNumRule(FileType.MOVIE, maxVideoCount);

                            ObservableCollection<PlaylistData> playlistBeenSplited = m_ContentsEditor.SplitPlayList(_materialTrayData, playlistCreateType, FileType.MOVIE, movieArray, ref saemp);
                            _splitVideoPlaylist = (playlistBeenSplited == null) ? 0 : playlistBeenSplited.Count;
                        }
                    }
                    else if (m_ExportFormat == DISC_FORMAT.BDAV)
                    {
                        // BDAV follows the same pattern as BDMV, except that the movie limit is
                        // MAX_COUNT_DVDVIDEO_VIDEO.
                        if (pictureArray.Count > 0)
                        {
                            maxPictureCount = 5;
                            m_ContentsEditor.SetPlaylistNumRule(FileType.STILL, maxPictureCount);
                            ObservableCollection<PlaylistData> playlistBeenSplited = m_ContentsEditor.SplitPlayList(_materialTrayData, playlistCreateType, FileType.STILL, pictureArray, ref sae);
                            _splitPicturePlaylist = (playlistBeenSplited == null) ? 0 : playlistBeenSplited.Count;
                        }

                        if (movieArray.Count > 0)
                        {
                            maxVideoCount = MAX_COUNT_DVDVIDEO_VIDEO;
                            m_ContentsEditor.SetPlaylistNumRule(FileType.MOVIE, maxVideoCount);
                            ObservableCollection<PlaylistData> playlistBeenSplited = m_ContentsEditor.SplitPlayList(_materialTrayData, playlistCreateType, FileType.MOVIE, movieArray, ref saemp);
                            _splitVideoPlaylist = (playlistBeenSplited == null) ? 0 : playlistBeenSplited.Count;
                        }

                    }

                    //根据各个文件错误信息弹Message
                    //主菜单播放列表超过最大条目数
                    switch (sae)
                    {
                        // Only PLAYLIST_OVER produces a message, and it is queued in _messageList
                        // as a delegate rather than shown now. The lambda captures
                        // maxPictureCount, which is not reassigned afterwards, so the message
                        // reports 52 for DVD-Video or 5 for Blu-ray pictures.
                        case SourceAddError.PLAYLIST_OVER:
                            _messageList.Add(new MessageEventHander(() =>
                            {
                                ShowMessageBox(string.Format(m_StringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), maxPictureCount.ToString()), TemujinBaseUI.m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }));
                            break;
                    }
                    //Main视频播放列表超过最大条目数
                    if (m_ExportFormat == DISC_FORMAT.BDMV
                        || m_ExportFormat == DISC_FORMAT.BDAV)
                    {
                        // saemp is written only by the Blu-ray movie splits, so it is checked only
                        // for BDMV and BDAV, and its message shows maxVideoCount.
                        switch (saemp)
                        {
                            case SourceAddError.PLAYLIST_OVER:
                                _messageList.Add(new MessageEventHander(() =>
                                {
                                    ShowMessageBox(string.Format(m_StringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), maxVideoCount.ToString()), TemujinBaseUI.m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                                }));
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the main window returns to Normal, the last entry in its OwnedWindows collection is
        /// also set to Normal. Every other state change is ignored.
        /// </summary>
        void m_MainWindow_StateChanged(object sender, EventArgs e)
        {
            switch (m_MainWindow.WindowState)
            {
                case WindowState.Normal:
                    m_MainWindow.OwnedWindows[m_MainWindow.OwnedWindows.Count - 1].WindowState = WindowState.Normal;

                    break;
            }

        }

        #region 属性

        /// <summary>
        /// 是否是以BD刻录模式从素材箱启动
        /// </summary>
        public bool IsBDAddModeFromMTray
        {
            get { return _isBDAddModeFromMTray; }
            set { _isBDAddModeFromMTray = value; }
        }

        /// <summary>
        /// 工程名
        /// </summary>
        public string CurrentProjectName
        {
            get
            {
                // Returns an empty string rather than null when there is no project-name manager.
                if (m_ProjectNameManager != null)
                {
                    return m_ProjectNameManager.CurrentProjectName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }


        /// <summary>
        /// 追加文件源（用于在发送Like相关请求时，外部Controller可以知道是被哪个窗口调起的）
        /// </summary>
        public AddedFileSource FileSource
        {
            get { return _fileSource; }
            set { _fileSource = value; }
        }

        /// <summary>
        /// 判断消息是否已经在TemujinOneNavigator显示，如果已经显示，则不重复显示，从而不会影响到正常显示相关窗口
        /// </summary>
        public bool IsShowedErrorMessage
        {
            // Always reports false and discards assignments, so this window never marks a message
            // as already shown.
            get { return false; }
            set { }
        }

        /// <summary>
        /// 是否已经登录sns账户
        /// </summary>
        public LoginAlbumStatus LoginAlbumStat
        {
            // Always reports LoginAlbums; assigned values are discarded.
            get { return LoginAlbumStatus.LoginAlbums; }
            set { }
        }

        /// <summary>
        /// WinLive链接
        /// </summary>
        public string WinLiveLink
        {
            get { return _winLiveLink; }
            set { _winLiveLink = value; }
        }
        #endregion

        /// <summary>
        /// 实现IOnlineAlbumContentEditUI接口
        /// </summary>
        /// <param name="playlistName"></param>
        /// <param name="addedContentType"></param>
        public void ShowPlaylistAfterFileAddFinish(string playlistName, FileType addedContentType)
        {
        }

        /// <summary>
        /// 实现IOnlineAlbumContentEditUI接口
        /// </summary>
        /// <param name="playlist">PlaylistData</param>
        public void DownLoadCurrentAlbumContent(PlaylistData playlist)
        {
        }

        /// <summary>
        /// 实现IOnlineAlbumContentEditUI接口
        /// </summary>
        public void CancelDownLoadCurrentAlbum()
        {
        }

        /// <summary>
        /// 实现IOnlineAlbumContentEditUI接口
        /// </summary>
        public void ListViewChangeWithOnlineAlbum()
        {
        }

        /// <summary>
        /// 用于在使用过程中隐藏后台没有取回Album信息的错误提示
        /// </summary>
        public void HideNoGetAlbumInfoError()
        {
        }
        /// <summary>
        /// 获取最后弹出窗口
        /// </summary>
        /// <param name="baseWindow"></param>
        /// <returns></returns>
        public Window GetLastPopupWindow(Window baseWindow)
        {
            // A null base window falls back to MainWindow before the last popup is looked up.
            if (baseWindow == null)
            {
                baseWindow = this.MainWindow;
            }

            return PopupWindowUtility.GetLastPopupWindowWPF(baseWindow);
        }

        /// <summary>
        /// 依此playlist计算最大可导入的素材数
        /// </summary>
        /// <param name="playlistContents">文件列表</param>
        /// <param name="format">DISC格式</param>
        /// <returns>剩余章节数</returns>
        public static int GetCurChapterNumberSinglePlaylist(ObservableCollection<MediaFileProperty> playlistContents, DISC_FORMAT format)
        {
            // Returns the remaining chapter capacity: the per-playlist maximum minus the chapters
            // used. Each MOVIE adds its ChapterList count, each STILL adds one, and null entries
            // or other types add nothing. Example for DVD-Video: movies with 4 and 6 chapters plus
            // 3 stills give 300 - 13 = 287. The result goes negative when usage exceeds the
            // maximum.
            int curUsedChapter = 0;
            int maxChapter;

            //单个playlist最大chapter数
            if (format == DISC_FORMAT.DVDVIDEO)
            {
                // DVD-Video caps a playlist at 300 chapters; every other format uses
                // M_INT_MAX_CHAPTERNUMBER_PER_MOVIE_PLAYLIST.
                maxChapter = 300;
            }
            else
            {
                maxChapter = M_INT_MAX_CHAPTERNUMBER_PER_MOVIE_PLAYLIST;
            }

            //计算利用的章节数,单个playlist中不会有播放列表
            if (playlistContents != null && playlistContents.Count > 0)
            {
                foreach (MediaFileProperty media in playlistContents)
                {
                    if (media != null && media.Type == FileType.MOVIE)
                    {
                        curUsedChapter += media.ChapterList.Count;
                    }
                    else if (media != null && media.Type == FileType.STILL)
                    {
                        curUsedChapter++;//照片作为新的Chapter
                    }
                }
            }

            // A null or empty list uses nothing, so the full maximum is returned.
            return maxChapter - curUsedChapter;
        }

        /// <summary>
        /// 依此多个playlist计算最大可导入的素材数
        /// </summary>
        /// <param name="playlists">多个playlist</param>
        /// <param name="format">DISC格式</param>
        /// <returns>剩余章节数</returns>
        public static int GetCurChapterNumberMultiPlaylist(List<PlaylistData> playlists, DISC_FORMAT format)
        {
            // The combined total is always measured against 300, whatever the format; the format
            // only affects how each playlist's usage is derived.
            int curUsedChapter = 0;
            int maxChapter = 300;

            //计算利用的章节数
            if (playlists != null && playlists.Count > 0)
            {
                foreach (PlaylistData data in playlists)
                {
                    // Calling the single-playlist method with null yields its maximum, so
                    // subtracting the playlist's remaining capacity leaves the chapters that
                    // playlist uses. Example: playlists using 10 and 20 chapters give 300 - 30 =
                    // 270.
                    curUsedChapter += GetCurChapterNumberSinglePlaylist(null, format) - GetCurChapterNumberSinglePlaylist(data.ContentsData, format);
                }
            }

            return maxChapter - curUsedChapter;
        }

        /// <summary>
        /// 盘名TEXTBOX内容发送改变侯格式化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTitleChanged(object sender, EventArgs e)
        {
            // Any exception raised while comparing or updating the title is swallowed by the empty
            // catch.
            try
            {
                if (m_DiscEditorManager != null)
                {
                    // The stored title is re-read on every change, so the comparison is made
                    // against the manager and not against the previous box text. An empty stored
                    // title is replaced by m_defaultTitle only while the title has not yet been
                    // edited. With no manager, the earlier m_OldDiscTitle is kept.
                    m_OldDiscTitle = m_DiscEditorManager.GetDiscTitle();

                    if (string.IsNullOrEmpty(m_OldDiscTitle) && !m_discTitleEdittedFlag)//only do it the first time
                    {
                        m_OldDiscTitle = m_defaultTitle;
                    }

                }

                // m_DiscTitleChanged ends true only when the box holds non-empty text that differs
                // from the reference title; matching or empty text sets it false.
                if (!m_OldDiscTitle.Equals(txtDiscTitle.Text))
                {
                    if (!string.IsNullOrEmpty(txtDiscTitle.Text))
                    {
                        // Text equal to the default title is written straight to the manager.
                        // Other text is only recorded in m_OldDiscTitle here.
                        if (txtDiscTitle.Text == m_defaultTitle)
                        {
                            m_DiscEditorManager.SetDiscTitle(m_defaultTitle);
                        }

                        m_DiscTitleChanged = true;
                        m_OldDiscTitle = txtDiscTitle.Text;
                    }
                    else
                    {
                        m_DiscTitleChanged = false;
                    }
                }
                else
                {
                    m_DiscTitleChanged = false;
                }

                // CheckAndUpdateDiscTitle runs only while the text box lacks focus, so changes
                // made while typing in the box skip it.
                if (!txtDiscTitle.IsFocused)
                {
                    CheckAndUpdateDiscTitle();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 检查模板是否可用
        /// </summary>
        /// <returns></returns>
        private UseableTemplates CheckUsableTemplates()
        {
            uint nParam = 0;
            UseableTemplates resultCode = UseableTemplates.UNKNOWN;
            // The manager fills nParam; when the call reports failure, the result stays UNKNOWN.
            bool resultFlag = m_DiscEditorManager.GetUsableTemplates(ref nParam);

            if (resultFlag)
            {
                // Only the values 0, 1, 6 and 7 map to a named template set; any other value gives
                // UNKNOWN.
                switch (nParam)
                {
                    case 0:
                        resultCode = UseableTemplates.NoMenu;
                        break;
                    case 1:
                        resultCode = UseableTemplates.DVDONLY;
                        break;
                    case 6:

                        resultCode = UseableTemplates.BDONLY;
                        break;
                    case 7:
                        resultCode = UseableTemplates.FULLMENU;
                        break;
                    default:
                        resultCode = UseableTemplates.UNKNOWN;
                        break;
                }
            }

            return resultCode;
        }

        /// <summary>
        /// 该窗体正在关闭标志
        /// </summary>
        public bool IsEditWndClosing
        {
            get
            {
                // Monitor.Enter with a ref flag sets isLock only once the lock is actually taken,
                // so the finally block releases syncObj only when it is held.
                bool isLock = false;
                bool isEdit;
                try
                {
                    //先获得锁，然后在判断
                    System.Threading.Monitor.Enter(syncObj, ref isLock);
                    isEdit = isEditWndCloseing;
                }
                finally
                {
                    if (isLock)
                    {
                        System.Threading.Monitor.Exit(syncObj);
                    }
                }
                return isEdit;
            }
            set 
            {
                bool isLock = false;
                try
                {
                    //先获得锁，然后在判断
                    System.Threading.Monitor.Enter(syncObj, ref isLock);

                    // Returning inside the try still runs the finally block, so the lock is also
                    // released on the no-change path.
                    if (isEditWndCloseing == value)
                    {
                        return;
                    }
                    isEditWndCloseing = value;
                }
                finally
                {
                    if (isLock)
                    {
                        System.Threading.Monitor.Exit(syncObj);
                    }
                }
                
            }

        }

        /// <summary>
        /// 更新PSS是否取消
        /// </summary>
        public bool IsUpdateCancelled
        {
            get
            {
                // Uses the same syncObj as IsEditWndClosing, so access to either flag waits while
                // the other is being read or written.
                bool isLock = false;
                bool isCancelled;
                try
                {
                    //先获得锁，然后在判断
                    System.Threading.Monitor.Enter(syncObj, ref isLock);
                    isCancelled = isUpdateCancelled;
                }
                finally
                {
                    if (isLock)
                    {
                        System.Threading.Monitor.Exit(syncObj);
                    }
                }
                return isCancelled;
            }
            set
            {
                bool isLock = false;
                try
                {
                    //先获得锁，然后在判断
                    System.Threading.Monitor.Enter(syncObj, ref isLock);

                    // An unchanged value returns early, and the finally block still releases the
                    // lock.
                    if (isUpdateCancelled == value)
                    {
                        return;
                    }
                    isUpdateCancelled = value;
                }
                finally
                {
                    if (isLock)
                    {
                        System.Threading.Monitor.Exit(syncObj);
                    }
                }
            }

        }

        /// <summary>
        /// 是否通过连接VECP启动，而不是直接启动TMEJ
        /// </summary>
        public bool? IsStartByVECProject
        {
            get
            {
                // Stored and returned as given, null included, so callers can tell an unset value
                // from true or false.
                return _isStartByVECProject;
            }
            set
            {
                _isStartByVECProject = value;
            }
        }
    }
}
