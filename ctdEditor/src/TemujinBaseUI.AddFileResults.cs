/*
 * Finishes file-add operations on the main editor window, reports add errors, and reads a newly
 * selected disc drive. When adding ends, FinishedAddingFile queues FinishedAddingFileFunc on the
 * dispatcher. That method closes the progress dialog, records which new playlist to show, and then
 * either starts the next waiting add or runs FinishedAddFile to refresh the editors. Drive
 * selection runs on worker threads that block on m_AddFileProcessEvent and m_DiscPreviewEvent
 * before touching the drive, so disc reads wait for adds and previews. Results come back through
 * MediaInfoCompleted or MediaInfoFailed, and UI work is sent back to the dispatcher at Send
 * priority.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;

using Bravenia.Logic.DiscExportor;
using Temujin.Model;
using Bravenia.UI.MessageDialog;
using Bravenia.UI.Play;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.TemplateNavigator;

using Keys = System.Windows.Input.Key;
using System.Windows.Shell;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI : Window, ITemujinBaseUI,
                                            ASProxy.IInitializeCallbackRef, IDeviceDetectCallbackRef,
                                            MediaFileAddInfo, ASProxy.IMediaInfoCallbackRef, IOnlineAlbumBDJContentEditUI
    {

        #region 写盘过程
        /// <summary>
        /// 获取当前正在编辑的列表
        /// </summary>
        /// <param name="ListType">列表Type</param>
        /// <param name="playListName">当前播放列表名</param>
        /// <param name="playListType">当前播放列表的类型</param>
        private void GetCurrentPlayListByType(FileType ListType, ref string playListName, ref FileType playListType)
        {
            // Walks the bound list for ListType and copies the name and type of the first entry
            // marked IsNew into the ref arguments. If the editor is null, the list is empty, or no
            // entry is new, the arguments keep whatever value the caller passed in. For example,
            // with [A (not new), B (new), C (new)] the result is B.
            ObservableCollection<PlaylistData> videoList = null;
            if (null != m_ContentsEditor)
            {
                videoList =  m_ContentsEditor.GetUIBindingData(ListType);
            }
            if (videoList != null && videoList.Count > 0)
            {
                PlaylistData item = null;
                // The break makes the first new playlist win, so order in the bound collection
                // decides which playlist is reported.
                for (int i = 0; i < videoList.Count; i++)
                {
                    item = videoList[i];
                    if ((null != item) && item.IsNew)
                    {
                        playListName = item.Name;
                        playListType = item.Type;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the raw list of files that were just added; entries may be MediaFileProperty
        /// objects or plain path strings. CheckMVCAndSBS reads it and clears it once it is done.
        /// </summary>
        public ArrayList CurrentFileList
        {
            get
            {
                return m_CurrentFileList;
            }
            set
            {
                m_CurrentFileList = value;
            }
        }

        /// <summary>
        /// Copies PMB information from matching source entries onto each target entry by calling
        /// UpdatePMBInformationToApp. The loop is nested, so it costs targets × sources
        /// comparisons. Each matching source entry is applied in source order, so duplicate paths
        /// in sourceList are all applied to the same target.
        /// </summary>
        private void UpdatePMBInfoToPlaylist(ObservableCollection<MediaFileProperty> targetList, ArrayList sourceList)
        {
            if (targetList == null || sourceList == null)
            {
                return;
            }


            // An empty target or source list leaves every entry untouched.
            if (targetList.Count > 0 && sourceList.Count > 0)
            {
                MediaFileProperty curSource = null;
                for (int i = 0; i < targetList.Count; i++)
                {
                    for (int j = 0; j < sourceList.Count; j++)
                    {                      
                        curSource = sourceList[j] as MediaFileProperty;
                        // The match key depends on the target. A target with a PreConvertedPath is
                        // matched by that path, and FileFullPath is never compared. A target
                        // without one is matched on FileFullPath. For example, a converted file
                        // whose PreConvertedPath is "a.m2ts" matches only a source whose
                        // PreConvertedPath is also "a.m2ts".
                        if (targetList[i].PreConvertedPath != null)
                        {
                            if (targetList[i].PreConvertedPath == (sourceList[j] as MediaFileProperty).PreConvertedPath)
                            {
                                UpdatePMBInformationToApp(targetList[i], sourceList[j] as MediaFileProperty);
                            }
                        }
                        else
                        {
                            if (targetList[i].FileFullPath == (sourceList[j] as MediaFileProperty).FileFullPath)
                            {
                                UpdatePMBInformationToApp(targetList[i], sourceList[j] as MediaFileProperty);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up each just-added path in the tray data to see whether any added video uses the
        /// MVC or SBS codec, then shows at most one combined warning or up to two separate
        /// warnings. The pending file list is cleared at the end, so each warning is raised only
        /// for the batch that was just added.
        /// </summary>
        private void CheckMVCAndSBS()
        {
            ObservableCollection<MediaFileProperty> currentPlayItemContent = m_ContentsEditor.GetTrayBindingData();
            bool checkedMVC = false;
            bool checkedSBS = false;
            String filePath = string.Empty;
            if ((m_CurrentFileList != null) && (m_CurrentFileList.Count > 0))
            {
                for (int i = 0; i < m_CurrentFileList.Count; i++)
                {
                    if (m_CurrentFileList[i] is MediaFileProperty)
                    {
                        MediaFileProperty curData = m_CurrentFileList[i] as MediaFileProperty;
                        if(null != curData)
                        {
                            filePath = curData.FileFullPath;
                        }                        
                    }
                    else if (m_CurrentFileList[i] is string)
                    {
                         filePath = m_CurrentFileList[i] as string;
                    }
                    // Only the first tray item with the same FileFullPath is examined, because of
                    // the break below. Any later tray entry with the same path does not affect the
                    // flags.
                    foreach (MediaFileProperty video in currentPlayItemContent)
                    {
                        if (filePath == video.FileFullPath)                                             
                        {
                            if ((VideoCodecEnum.MVC == video.VideoCodec) && (false == checkedMVC))
                            {
                                checkedMVC = true;
                            }

                            if ((VideoCodecEnum.SBS == video.VideoCodec) && (false == checkedSBS))
                            {
                                checkedSBS = true;
                            }
                            break;
                        }
                    }
                    // Once both codecs have been seen, later files cannot change the outcome, so
                    // the scan stops early.
                    if (checkedMVC)
                    {
                        if (checkedSBS)
                        {
                            break;
                        }
                    }
                }
            }

            // When both kinds are present, a single combined message replaces the two separate
            // warnings. For example, one MVC file plus one SBS file gives only
            // WARING_MVC_SBS_MATERIAL.
            if (checkedMVC && (checkedSBS != false))
            {
                ShowMessageInformation("WARING_MVC_SBS_MATERIAL", MesWithHint.MessageModeEnum.OKMode, 
                    m_StringLoader.GetString(ID_DISC_MSG_WARING_MVC_SBS_MATERIAL), MesWithHint.WarningType.Warning);
            }
            else
            {
                if (checkedMVC)
                {
                    ShowMessageInformation("WARING_MVC_MATERIAL", MesWithHint.MessageModeEnum.OKMode,
                        m_StringLoader.GetString(ID_DISC_MSG_WARING_MVC_MATERIAL), MesWithHint.WarningType.Warning);
                }

                if (checkedSBS)
                {
                    ShowMessageInformation("WARING_SBS_MATERIAL", MesWithHint.MessageModeEnum.OKMode,
                        m_StringLoader.GetString(ID_DISC_MSG_WARING_SBS_MATERIAL), MesWithHint.WarningType.Warning);
                }
            }

            m_CurrentFileList.Clear();
        }

        /// <summary>
        /// 添加动作完成后，更新Playlist内容
        /// </summary>
        private void FinishedAddFile()
        {
            // Must run on the UI thread, because it touches bound collections and editor windows.
            // From any other thread it re-posts itself at Send priority and returns.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    // The success flags are reset so the next add starts from a clean state.
                    m_AddMovieSuccess = false;
                    m_AddPictureSuccess = false;

                    // Promotes the playlist recorded by FinishedAddingFileFunc through
                    // GetCurrentPlayList into the current playlist. The temporary values are
                    // cleared just below, so a later add cannot reuse them.
                    m_CurPlayListName = m_TempCurPlayListName;
                    m_CurPlayListType = m_TempCurPlayListType;

                    // Content checks and 3D unification run before the waiting event is set. Drive
                    // threads therefore see the final contents.
                    this.CheckAllContents();
                    this.UnifySameVideoFor3D();

                    if (!m_IsEditorWin)
                    {
                        ShowWaittingDialog();
                    }
                    else
                    {
                        EnableDialog(false);
                    }

                    // SelectDriverTheadPro and GetMediaInfoPro block on this event before touching
                    // the drive. Setting it here releases them once the added content has been
                    // processed.
                    m_AddFileProcessEvent.Set();

                    m_TempCurPlayListName = string.Empty;
                    m_TempCurPlayListType = FileType.None;

                    // The PMB sync runs only for a start that came from PMB. m_CallSource is reset
                    // first, so later adds in the same session skip this block.
                    if (m_CallSource == StartSource.PMB)
                    {
                        m_CallSource = StartSource.UnKnown;
                        //更新app中conetntsTray的内容，并同步到UI界面处更新所对应文件的时间和本地日期。
                        m_TrayList = this.m_ContentsEditor.GetTrayBindingData();
                        this.UpdatePMBInfoToPlaylist(m_TrayList, m_nextPMBContentsTray);

                        // Which playlists hold copies of the tray items depends on the export
                        // format. BDAV uses movie playlists, while HDMV and AVCHD use titles and
                        // 3D titles. For any other format, only the tray is updated.
                        if (m_ExportFormat == DISC_FORMAT.BDAV)
                        {
                            ObservableCollection<PlaylistData> moviePlaylist = m_ContentsEditor.GetUIBindingData(FileType.MoviePlaylist);
                            if (moviePlaylist != null)
                            {
                                foreach (PlaylistData td in moviePlaylist)
                                {
                                    if (null != td)
                                    {
                                        UpdatePMBInfoToPlaylist(td.ContentsData, m_nextPMBContentsTray);
                                    }
                                }
                            }
                        }
                        else if (m_ExportFormat == DISC_FORMAT.HDMV || m_ExportFormat == DISC_FORMAT.AVCHD)
                        {
                            ObservableCollection<PlaylistData> title3DList = this.m_ContentsEditor.GetUIBindingData(FileType.Title3D);
                            if (title3DList != null)
                            {
                                foreach (PlaylistData td in title3DList)
                                {
                                    if (null != td)
                                    {
                                        UpdatePMBInfoToPlaylist(td.ContentsData, m_nextPMBContentsTray);
                                    }
                                }
                            }
                            ObservableCollection<PlaylistData> titleList = this.m_ContentsEditor.GetUIBindingData(FileType.Title);
                            if (titleList != null)
                            {
                                foreach (PlaylistData td in titleList)
                                {
                                    if (null != td)
                                    {
                                        UpdatePMBInfoToPlaylist(td.ContentsData, m_nextPMBContentsTray);
                                    }
                                }
                            }
                        }
                        // The PMB source list is dropped once it has been applied to the tray and
                        // the playlists.
                        m_nextPMBContentsTray = null;
                    }
                    if (m_IsEditorWin)
                    {
                        // Marks the list view for a display refresh before the editor decides
                        // whether to show a specific playlist.
                        m_ListViewDisplayer.DisplayModeChanged = true;
                        if (m_ExportFormat == DISC_FORMAT.BDAV)
                        {
                            if (null != m_BDJContentEditUI)
                            {
                                m_BDJContentEditUI.GetContentEditUIMenuStatus();
                                //某些导入动作中要求在AddAction结束后立即显示指定的Playlist。
                                if (!string.IsNullOrEmpty(m_CurPlayListName))
                                {
                                    // The name is cleared right after the playlist is shown. This
                                    // way the same playlist is not forced into view again after a
                                    // later, unrelated add.
                                    m_BDJContentEditUI.ShowPlaylistAfterFileAddFinish(m_CurPlayListName, m_CurPlayListType);
                                    m_CurPlayListName = string.Empty;
                                    m_CurPlayListType = FileType.None;
                                }
                                else
                                {
                                    // When no playlist is named, the list view is simply told the
                                    // data changed.
                                    m_ListViewDisplayer.ResponseDataChanged();
                                }
                                m_BDJContentEditUI.SetNewAddedFileSelected();
                            }
                        }
                        else
                        {
                            if (null != m_ContentEditUI)
                            {
                                m_ContentEditUI.GetContentEditUIMenuStatus();
                                //某些导入动作中要求在AddAction结束后立即显示指定的Playlist。
                                if (!string.IsNullOrEmpty(m_CurPlayListName))
                                {
                                    // Same handling as the BDAV branch, but sent to the non-BDAV
                                    // content editor.
                                    m_ContentEditUI.ShowPlaylistAfterFileAddFinish(m_CurPlayListName, m_CurPlayListType);
                                    m_CurPlayListName = string.Empty;
                                    m_CurPlayListType = FileType.None;
                                }
                                else
                                {
                                    m_ListViewDisplayer.ResponseDataChanged();
                                }
                                m_ContentEditUI.SetNewAddedFileSelected();
                            }
                        }
                    }

                    // The combo box reset runs whether or not the editor window is active. It
                    // depends only on the export format and on which editor object exists.
                    if (m_ExportFormat == DISC_FORMAT.BDAV)
                    {
                        if (null != m_BDJContentEditUI)
                        {
                            m_BDJContentEditUI.SetComboBoxDefault();
                        }
                    }
                    else
                    {
                        if (null != m_ContentEditUI)
                        {
                            m_ContentEditUI.SetComboBoxDefault();
                        }
                    }

                    // Final UI refresh after the add. The first argument is false here, while
                    // OnDriverSelectedChanged passes true when no drive is present.
                    UpdateUIAfterAddOrRemoveFile(false, true);
                }
                catch
                {
                    // On any failure, the dialog is re-enabled, the preview is closed outside the
                    // editor window, and the PMB add event is signalled. m_AddFileProcessEvent is
                    // not set on this path.
                    EnableDialog(true);
                    if (!m_IsEditorWin)
                    {
                        CloseDiscPreviewDialog();
                    }
                    SetAddContentsFromPMBEvent();
                }
            }
            else
            {
                // Send is the highest dispatcher priority, so the finish runs ahead of other
                // queued UI work.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateFinishedAddFile(this.FinishedAddFile));
            }
        }

        /// <summary>
        /// AddFile执行中，需要等待的View
        /// </summary>
        public void FinishedAddingFile()
        {
            // Called when the model reports that an add has ended. The actual work is deferred to
            // FinishedAddingFileFunc on the dispatcher.
            try
            {
                // Adds coming from a project load do not trigger the finish sequence here. The model
                // tells the end before the caller opens the progress dialog, which closes only once
                // loaded: the finish is queued below the Loaded priority.
                if (!m_AddFileFromProject)     
                {
                    // Background priority puts the finish after pending input, layout and render
                    // work on the dispatcher queue.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new UpdateFinishedAddingFileFunc(this.FinishedAddingFileFunc));
                }
            }
            catch
            {
                // If queuing fails, SetAddContentsFromPMBEvent is still called, as on every
                // failure path in this group of methods.
                SetAddContentsFromPMBEvent();
            }
        }

        /// <summary>
        /// Runs after each add batch on the dispatcher. It closes the progress dialog at most once,
        /// records the current new playlist, clears the new-playlist flags for the export format,
        /// and then either starts one waiting add and returns, or runs FinishedAddFile.
        /// </summary>
        private void FinishedAddingFileFunc()
        {
            try
            {
                // m_IsAddingFile guards the close, so a second call does not try to close an
                // already closed progress dialog.
                if (m_IsAddingFile)
                {
                    CloseProgressDialog();
                    m_IsAddingFile = false;
                }

                //获取当前列表
                if (string.IsNullOrEmpty(m_TempCurPlayListName))
                {
                    GetCurrentPlayList();
                }
                else if (FileType.Title != m_TempCurPlayListType)
                {
                    GetCurrentPlayList();
                }

                if (m_ExportFormat == DISC_FORMAT.BDAV)
                {
                    // ClearNewPlayList runs after GetCurrentPlayList, so the new playlist has
                    // already been captured. This order matters: clearing first would leave
                    // GetCurrentPlayListByType with no IsNew entry to find.
                    this.ClearNewPlayList(FileType.MoviePlaylist);
                    this.ClearNewPlayList(FileType.PhotoPlaylist);
                    this.ClearNewPlayList(FileType.MpegPlaylist);
                }
                else
                {
                    this.ClearNewPlayList(FileType.Title);
                    this.ClearNewPlayList(FileType.Title3D);
                }
                

                //检查在等待中的文件
                if (m_DataWaittingForAdd.Count > 0)
                {
                    // Only the first waiting request is taken, and the whole queue is cleared.
                    // With three requests waiting, request 0 is started and requests 1 and 2 are
                    // dropped.
                    DataOfAddFileByType dataOfFileAdd = m_DataWaittingForAdd[0];
                    m_DataWaittingForAdd.Clear();

                    bool isStartAddingFile = false;
                    try
                    {
                        // The controller is fetched once and kept. Initialize is called only while
                        // IsInitializeSuccess is false, and it receives the same
                        // m_AddFileProcessEvent that FinishedAddFile sets.
                        if (null == m_FileAddControler)
                        {
                            m_FileAddControler = FileAddControler.GetFileAddControler();
                        }

                        bool isAddControlerInitialized = m_FileAddControler.IsInitializeSuccess;
                        if (!isAddControlerInitialized)
                        {
                            isAddControlerInitialized = m_FileAddControler.Initialize(this, m_AddFileProcessEvent,
                                m_ContentsEditor, m_StringLoader, m_ApplicationTitle);
                        }

                        if (isAddControlerInitialized)
                        {
                            isStartAddingFile = m_FileAddControler.AddFileByMediaType(dataOfFileAdd.FileList,
                                dataOfFileAdd.PlayListName, dataOfFileAdd.FileType, dataOfFileAdd.IsFromImporter);
                        }
                    }
                    catch
                    {
                        isStartAddingFile = false;
                        SetAddContentsFromPMBEvent();
                    }

                    // When a new add starts, FinishedAddFile is skipped for this round and the PMB
                    // event is signalled right away.
                    if (isStartAddingFile)
                    {
                        SetAddContentsFromPMBEvent();
                        return;
                    }
                }

                FinishedAddFile();
            }
            catch
            {
                SetAddContentsFromPMBEvent();
            }
        }

        /// <summary>
        /// 初始化完成-获取当前Playlist
        /// </summary>
        private void GetCurrentPlayList()
        {
            // Searches the playlist types in a fixed order and stops at the first type that has a
            // new playlist. BDAV searches movie, then photo, then MPEG playlists; other formats
            // search Title, then Title3D. When entered with a name already set (the non-Title case
            // in FinishedAddingFileFunc), only the first type is searched, because the later
            // checks see a non-empty name. A match there replaces the name; otherwise the old
            // value stays.
            if (m_ExportFormat == DISC_FORMAT.BDAV)
            {
                GetCurrentPlayListByType(FileType.MoviePlaylist, ref m_TempCurPlayListName, ref m_TempCurPlayListType);
                if (string.IsNullOrEmpty(m_TempCurPlayListName))
                {
                    GetCurrentPlayListByType(FileType.PhotoPlaylist, ref m_TempCurPlayListName, ref m_TempCurPlayListType);
                }
                if (string.IsNullOrEmpty(m_TempCurPlayListName))
                {
                    GetCurrentPlayListByType(FileType.MpegPlaylist, ref m_TempCurPlayListName, ref m_TempCurPlayListType);
                }
            }
            else
            {
                GetCurrentPlayListByType(FileType.Title, ref m_TempCurPlayListName, ref m_TempCurPlayListType);
                if (string.IsNullOrEmpty(m_TempCurPlayListName))
                {
                    GetCurrentPlayListByType(FileType.Title3D, ref m_TempCurPlayListName, ref m_TempCurPlayListType);
                }
            }
        }

        /// <summary>
        /// 盘转换时-弹出提示框
        /// </summary>
        /// <param name="error">提示的消息ID</param>
        public void DiscTypeChangeOpeInfo(DiscChangeError error)
        {
            // May be called off the UI thread, so the message box is shown through the dispatcher
            // at Send priority.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowDiscChangeErrorMessage(this.ShowDiscChangeErrorMessage), error);
        }

        private void ShowDiscChangeErrorMessage(DiscChangeError error)
        {
            // Only MoveContent and DeleteContent show a box, and only DeleteContent uses the error
            // icon. Any other value shows nothing.
            switch (error)
            {
                case DiscChangeError.MoveContent:
                    ShowMessageBox(m_DiscContentMove, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                    break;
                case DiscChangeError.DeleteContent:
                    ShowMessageBox(m_DiscContentDeleteFromPlaylist, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
            }
        }

        /// <summary>
        /// 媒体添加错误-弹出提示框
        /// </summary>
        /// <param name="info">提示的消息ID</param>
        public void SourceAddErrorInfo(Collection<ErrorInfo> info)
        {
            // If a child window is open on the main window (and neither editor exists) or on the
            // active editor, showing the errors is handed to a new thread. That thread waits on
            // m_sourceErrorInfoProEvent first. Otherwise the errors are posted directly to the
            // dispatcher. Each deferred call starts its own thread, and the field keeps only the
            // latest one.
            if ((MainWindow.OwnedWindows.Count > 0) && (null == m_BDJContentEditUI) && (null == m_ContentEditUI))
            {
                m_sourceErrorMsgShowThrd = new Thread(new ParameterizedThreadStart(this.SourceAddErrorInfoPro));
                m_sourceErrorMsgShowThrd.Start(info);
            }
            else if ((null != m_BDJContentEditUI) && (m_BDJContentEditUI.OwnedWindows.Count > 0))
            {
                m_sourceErrorMsgShowThrd = new Thread(new ParameterizedThreadStart(this.SourceAddErrorInfoPro));
                m_sourceErrorMsgShowThrd.Start(info);
            }
            else if ((null != m_ContentEditUI) && (m_ContentEditUI.OwnedWindows.Count > 0))
            {
                m_sourceErrorMsgShowThrd = new Thread(new ParameterizedThreadStart(this.SourceAddErrorInfoPro));
                m_sourceErrorMsgShowThrd.Start(info);
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowAddErrorInfo(this.ShowAddErrorInfo), info);
            }
        }

        /// <summary>
        /// Blocks this worker thread until m_sourceErrorInfoProEvent is signalled, then posts
        /// ShowAddErrorInfo to the UI thread. Any exception, such as a failed cast, is swallowed.
        /// </summary>
        private void SourceAddErrorInfoPro(object erroInfo)
        {
            m_sourceErrorInfoProEvent.WaitOne();
            try
            {
                Collection<ErrorInfo> errorInfoList = (Collection<ErrorInfo>)erroInfo;
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowAddErrorInfo(this.ShowAddErrorInfo), errorInfoList);
            }
            catch
            { }
        }

        /// <summary>
        /// Turns one batch of add errors into messages. The limit flags are reset and then set from
        /// this batch only. File-level errors are collected into a list with one row per related
        /// file, while every other error code is shown at once on its own.
        /// </summary>
        public void ShowAddErrorInfo(Collection<ErrorInfo> info)
        {
            isContentReachLimit = false;
            isPlaylistReachLimit = false;
            bool hasDuplicatePath = false;
            if (null != info)
            {
                if (info.Count > 0)
                {
                    foreach (ErrorInfo errorInfo in info)
                    {
                        if (errorInfo.Error == SourceAddError.ContentReachesLimit)
                        {
                            isContentReachLimit = true;
                        }
                        if (errorInfo.Error == SourceAddError.PlaylistReachesLimit)
                        {
                            isPlaylistReachLimit = true; 
                        }
                    }

                    ErrorInfo local_errorInfo = null;
                    Collection<ErrorInfo> result = new Collection<ErrorInfo>();
                    for (int i = 0; i < info.Count; i++)
                    {
                        local_errorInfo = info[i];
                        // These five codes are file-level and are grouped into the error list.
                        // FILE_NOTEXIST_DISPLAY is compared after a cast to SourceAddError.
                        if (local_errorInfo.Error == SourceAddError.DuplicatePath ||
                            local_errorInfo.Error == SourceAddError.FileNotExist ||
                            local_errorInfo.Error == (SourceAddError)FILE_NOTEXIST_DISPLAY ||
                            local_errorInfo.Error == SourceAddError.FileReadonly ||
                            local_errorInfo.Error == SourceAddError.FileOpenFailed)
                        {
                            if (local_errorInfo.Error == SourceAddError.DuplicatePath)
                            {
                                hasDuplicatePath = true;
                            }
                            result.Add(local_errorInfo);
                        }
                        else
                        {
                            this.ShowErrorMessageByErrorCode(local_errorInfo.Error, local_errorInfo.RelateFiles);
                        }
                    }

                    List<FileErrorMessage> showList = new List<FileErrorMessage>();
                    FileErrorMessage errorListMsg = null;
                    // Both branches build the same list: one FileErrorMessage per related file,
                    // titled with the file and carrying the text for its error code.
                    if (result.Count == 1)
                    {
                        local_errorInfo = result[0];
                        if (local_errorInfo.RelateFiles.Count > 0)
                        {
                            string errorMessage = GetErrorMessageByErrorCode(local_errorInfo.Error);
                            for (int j = 0; j < local_errorInfo.RelateFiles.Count; j++)
                            {
                                errorListMsg = new FileErrorMessage();
                                errorListMsg.Title = local_errorInfo.RelateFiles[j].ToString();
                                errorListMsg.Reason = errorMessage;
                                showList.Add(errorListMsg);
                            }
                        }
                    }
                    else if (result.Count > 1)
                    {
                        for (int k = 0; k < result.Count; k++)
                        {
                            local_errorInfo = result[k];
                            if (local_errorInfo.RelateFiles.Count > 0)
                            {
                                string errMgs = GetErrorMessageByErrorCode(local_errorInfo.Error);
                                for (int l = 0; l < local_errorInfo.RelateFiles.Count; l++)
                                {
                                    errorListMsg = new FileErrorMessage();
                                    errorListMsg.Title = local_errorInfo.RelateFiles[l].ToString();
                                    errorListMsg.Reason = errMgs;
                                    showList.Add(errorListMsg);
                                }
                            }
                        }
                    }

                    // The file count for this batch comes from the head of m_FileCountAddedList,
                    // which SetFileCount fills. A duplicate path adds m_hasDestroyedFileCount to
                    // it, and that counter is then reset. For example, a head count of 1 plus a
                    // duplicate path with 2 destroyed files gives 3, so the list dialog is used.
                    if (showList.Count > 0)
                    {
                        int addedFileCount = 0;
                        if (m_FileCountAddedList.Count > 0)
                        {
                            addedFileCount = m_FileCountAddedList[0].FileCount;
                        }
                        if (hasDuplicatePath)
                        {
                            hasDuplicatePath = false;
                            addedFileCount += m_hasDestroyedFileCount;
                            m_hasDestroyedFileCount = 0;
                        }
                        if (addedFileCount > 1)
                        {
                            this.ShowErrorList(m_StringLoader.GetString(ID_ADD_MULTI_FILE_FAILED), m_ApplicationTitle, showList);
                        }
                        else
                        {
                            // With one file or fewer, a single message is shown instead of the
                            // list. local_errorInfo here is the last file-level error collected,
                            // and all of its related files are passed along.
                            this.ShowErrorMessageByErrorCode(local_errorInfo.Error, local_errorInfo.RelateFiles);
                        }
                    }
                }

            }
            // The head entry is removed even when info is null. Each SetFileCount call is
            // therefore paired, in order, with one ShowAddErrorInfo call.
            if (m_FileCountAddedList.Count > 0)
            {
                m_FileCountAddedList.RemoveAt(0);
            }
        }

        public void SetFileCount(int fileCount, FileType typeOfFile)
        {
            // Appends the count to the FIFO queue that ShowAddErrorInfo reads from and removes
            // from the front.
            DataOfFileAdded dataOfFileAdded = new DataOfFileAdded();
            dataOfFileAdded.FileCount = fileCount;
            dataOfFileAdded.TypeOfFile = typeOfFile;
            m_FileCountAddedList.Add(dataOfFileAdded);
        }

        /// <summary>
        /// 媒体添加错误-弹出Error列表
        /// </summary>
        /// <param name="MessageTitle">提示语句</param>
        /// <param name="windowTitle">弹出Error列表的标题</param>
        /// <param name="errorFileList">错误文件列表</param>
        public void ShowErrorList(string MessageTitle, string windowTitle, List<FileErrorMessage> errorFileList)
        {
            // While the main window or the active editor owns a child window, this pumps pending
            // messages and re-posts itself at Send priority. The retry repeats until no child
            // window is open, and only then is the ErrorListDialog shown. Exceptions are
            // swallowed.
            try
            {
                if ((MainWindow.OwnedWindows.Count > 0) && (null == m_BDJContentEditUI) && (null == m_ContentEditUI))
                {
                    System.Windows.Forms.Application.DoEvents();
                    // This BeginInvoke overload takes the first argument separately and the rest
                    // as an array. The delegate therefore receives MessageTitle, windowTitle and
                    // errorFileList in that order.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowErrorList(this.ShowErrorList), MessageTitle,
                                new object[] { windowTitle, errorFileList });
                }
                else if ((null != m_BDJContentEditUI) && (m_BDJContentEditUI.OwnedWindows.Count > 0))
                {
                    System.Windows.Forms.Application.DoEvents();
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowErrorList(this.ShowErrorList), MessageTitle,
                                new object[] { windowTitle, errorFileList });
                }
                else if ((null != m_ContentEditUI) && (m_ContentEditUI.OwnedWindows.Count > 0))
                {
                    System.Windows.Forms.Application.DoEvents();
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowErrorList(this.ShowErrorList), MessageTitle,
                                new object[] { windowTitle, errorFileList });
                }
                else
                {
                    ErrorListDialog errorListDialog = new ErrorListDialog();

                    errorListDialog.WindowTitle = windowTitle;
                    errorListDialog.MessageTitle = MessageTitle;
                    errorListDialog.ErrorList = errorFileList;

                    ShowChildDialog(errorListDialog);
                }
            }
            catch
            { }
        }

        public void FinishedUpdateCutInfo()
        {
        }

        /// <summary>
        /// RightShift - 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickDeleteContent(object sender, RoutedEventArgs e)
        {
            try
            {
                // Acts only when the delete menu item is enabled and the editor window is active.
                // The request goes to the BDJ editor for BDAV, or to the content editor otherwise.
                if (this.miDeleteContent.IsEnabled
                    && m_IsEditorWin)
                {
                    if (m_ExportFormat == DISC_FORMAT.BDAV)
                    {
                        if (null != m_BDJContentEditUI)
                        {
                            m_BDJContentEditUI.OnContentsDelete();
                        }
                    }
                    else
                    {
                        if (null != m_ContentEditUI)
                        {
                            m_ContentEditUI.OnContentsDelete();
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Delete - 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPressDeleteAccessKey(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike OnClickDeleteContent, this does not check miDeleteContent.IsEnabled. It
                // also calls OnDeletePlayListOrContent, which may remove a playlist as well as
                // content.
                if (m_IsEditorWin)
                {
                    if (m_ExportFormat == DISC_FORMAT.BDAV)
                    {
                        if (null != m_BDJContentEditUI)
                        {
                            m_BDJContentEditUI.OnDeletePlayListOrContent();
                        }
                    }
                    else
                    {
                        if (null != m_ContentEditUI)
                        {
                            m_ContentEditUI.OnDeletePlayListOrContent();
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 切换显示模式
        /// </summary>
        /// <param name="isEnable">True表示显示缩略图，False表示显示信息</param>
        public void SetThumbnailShowEnable(bool isEnable)
        {
            // The two menu items are always set to opposite states, so exactly one display mode is
            // checked.
            this.miThumbnailShow.IsChecked = isEnable;
            this.miDetailShow.IsChecked = !isEnable;
        }

        /// <summary>
        /// Driver List Change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDriverSelectedChanged(object sender, EventArgs e)
        {            
            try
            {
                // Changes are ignored until the disc wrapper has finished initializing, and also
                // when the combo box has no selection (index -1).
                if (m_DiscWrapperInitialCompleted == false)
                {
                    return ;
                }

                if (this.cmbDriverNameList.SelectedIndex < 0)
                {
                    return ;
                }

                if (m_HaveDiscDriver == false)
                {
                    // With no drive present, capacity falls back to the no-media default (the BD
                    // value for BDAV and HDMV, the DVD value otherwise). Burning is forced into
                    // format mode, with add mode disabled and unchecked.
                    if ((m_ExportFormat == DISC_FORMAT.BDAV) || (DISC_FORMAT.HDMV == m_ExportFormat))
                    {
                        m_MediaMaxCapacity = BDSIZE_OF_NOMEDIA_A;
                    }
                    else
                    {
                        m_MediaMaxCapacity = DVDSIZE_OF_NOMEDIA_A;
                    }
                    this.miBurningAsAdd.IsEnabled = false;
                    this.miBuiningAsFormat.IsEnabled = false;
                    this.miBurningAsAdd.IsChecked = false;
                    this.miBuiningAsFormat.IsChecked = true;
                    this.m_BurningASAddMode = false;
                    if (null != m_DiscEditorManager)
                    {
                        this.m_DiscEditorManager.SetDiscState(DISC_STATE.FORMATE);
                    }
                    UpdateUIAfterAddOrRemoveFile(true, true);
                    return ;
                }

                // The index and the change flag are written under the lock before the drive work
                // is queued. SelectDriverTheadPro reads the index later on a worker thread.
                lock (this)
                {
                    m_IndexOfSelectedDriver = (uint)this.cmbDriverNameList.SelectedIndex;
                    this.m_IsDriverSelectChanged = true;
                    m_SelectDriverControler.AddNewWork(new ThreadStart(this.SelectDriverTheadPro));                    
                }
            }
            catch
            {
                m_CanOpenProject = true;
                EnableDialog(true);
                if (!m_IsEditorWin)
                {
                    CloseDiscPreviewDialog();
                }
            }
        }

        public void SetPreviewState(bool currentState)
        {
            // Works as an acquire and release pair on m_DiscPreviewEvent. true blocks the calling
            // thread until the event is set; false sets it.
            if (currentState == true)
            {
                m_DiscPreviewEvent.WaitOne();
            }
            else
            {
                m_DiscPreviewEvent.Set();
            }
        }

        /// <summary>
        /// Worker for a drive change. It waits for the preview tree event (when present), disables
        /// the dialog, stops the device-watcher timer, and waits for both the add event and the
        /// preview event before selecting the drive. On success the preview event stays held until
        /// MediaInfoCompleted or MediaInfoFailed sets it.
        /// </summary>
        private void SelectDriverTheadPro()
        {
            if (null != m_createDiscpreviewTreeEvent)
            {
                m_createDiscpreviewTreeEvent.WaitOne();
            }

            EnableDialog(false);
            if (null != m_StartDeviceWatcherTimer)
            {
                m_StartDeviceWatcherTimer.Stop();
            }
            m_AddFileProcessEvent.WaitOne();
            m_DiscPreviewEvent.WaitOne();
            if (null != m_DiscExport)
            {
                m_DiscExport.StopDiscWatcher();
            }
            // The drive is taken from driverList at the index stored under the lock in
            // OnDriverSelectedChanged.
            ASProxy.AuthoringServerResult result = m_DiscExport.SelectDrive(((ASProxy.DriverInfo)driverList[(int)this.m_IndexOfSelectedDriver]).drive);
            if (result == ASProxy.AuthoringServerResult.SUCCESS)
            {
                UpdateMediaInfoTheadPro();
            }
            else
            {
                // On failure the preview event is released here, because no media-info callback
                // will follow.
                m_DiscPreviewEvent.Set();
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateSelectDriverError(this.SelectDriverError), result);
            }
        }

        private void UpdateMediaInfoTheadPro()
        {
            // Shows the read-disc waiting dialog through the dispatcher, stops the disc watcher,
            // and starts an asynchronous media-info read with this window as the callback object.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowWaitingDailog(this.ShowWaitingDailog), WaitingDialogType.ReadDisc);
                       
            if (null != m_DiscExport)
            {
                m_DiscExport.StopDiscWatcher();
            }
            m_DiscExport.UpdateMediaInformationAsync(this);
        }

        public void MediaInfoFailed(ASProxy.AuthoringServerResult result)
        {
            // Releases the preview event first, then reports the error code and restores the
            // dialog so the user can choose again.
            m_DiscPreviewEvent.Set();
            ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)result);
            m_CanOpenProject = true;
            EnableDialog(true);
            if (!m_IsEditorWin)
            {
                CloseDiscPreviewDialog();
            }
        }

        public void MediaInfoCompleted()
        {
            // Releases the preview event, then starts one of two worker threads. If
            // IsToUpdateDVDInfoOnEjected is set, it is cleared and the eject refresh runs.
            // Otherwise GetMediaInfoPro reads the new media.
            m_DiscPreviewEvent.Set();
            if (IsToUpdateDVDInfoOnEjected)
            {
                IsToUpdateDVDInfoOnEjected = false;
                UpdateDVDEjectThrd = new Thread(new ThreadStart(RefreshSpaceDisplayOnDVDDiscEject));
                UpdateDVDEjectThrd.Start();
            }
            else
            {
                GetMediaInfoThead = new Thread(this.GetMediaInfoPro);
                GetMediaInfoThead.Start();
            }
        }

        /// <summary>
        /// Reads the type, status, capacity and used space of the media on a worker thread. It
        /// waits for both the add event and the preview event first. Each failed query shows its
        /// error but does not stop the method, and the results reach the UI through the dispatcher.
        /// </summary>
        private void GetMediaInfoPro()
        {
            try
            {
                m_AddFileProcessEvent.WaitOne();
                m_DiscPreviewEvent.WaitOne();
                m_MediaIsCorrect = false;
                ASProxy.AuthoringServerResult asResult = m_DiscExport.GetMediaType(out m_newMediaType);
                if (asResult != ASProxy.AuthoringServerResult.SUCCESS)
                {
                    this.ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)asResult);
                }
                // Used space starts at zero and is only read for correct, non-blank media. Blank
                // or unsupported discs therefore report nothing used.
                m_MediaUsedSpace = (ulong)0;
                // For BDAV and HDMV, only BD25 BD-R and BD-RE count as correct. Every other
                // format, AVCHD included, uses the DVD check with the four DVD±R and DVD±RW types.
                // Wrong media keeps the no-media default capacity.
                if (m_ExportFormat == DISC_FORMAT.BDAV || DISC_FORMAT.HDMV == m_ExportFormat)
                {
                    m_MediaMaxCapacity = BDSIZE_OF_NOMEDIA_A;
                    if (m_newMediaType == ASProxy.MediaType.BD25_BD_R
                        || m_newMediaType == ASProxy.MediaType.BD25_BD_RE)
                    {
                        m_MediaIsCorrect = true;
                    }
                }
                else
                {
                    m_MediaMaxCapacity = DVDSIZE_OF_NOMEDIA_A;
                    if (m_newMediaType == ASProxy.MediaType.DVD9_DVDP_R
                        || m_newMediaType == ASProxy.MediaType.DVD5_DVDM_R
                        || m_newMediaType == ASProxy.MediaType.DVD9_DVDP_RW
                        || m_newMediaType == ASProxy.MediaType.DVD5_DVDM_RW)
                    {
                        m_MediaIsCorrect = true;
                    }
                }
                uint mediaId = 0;
                asResult = m_DiscExport.GetMediaStatus(out m_newMediaStatus, out mediaId);
                if (asResult != ASProxy.AuthoringServerResult.SUCCESS)
                {
                    this.ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)asResult);
                }
                if (m_MediaIsCorrect)
                {
                    // The real capacity replaces the default only for correct media and only when
                    // the query succeeds.
                    asResult = m_DiscExport.GetMediaMaxCapacity(out m_MediaMaxCapacity);
                    if (asResult == ASProxy.AuthoringServerResult.SUCCESS)
                    {
                        if (m_newMediaStatus != ASProxy.MediaStatus.BLANK)
                        {
                            asResult = m_DiscExport.GetMediaUsedSpace(out m_MediaUsedSpace);
                            if (asResult != ASProxy.AuthoringServerResult.SUCCESS)
                            {
                                this.ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)asResult);
                            }
                        }
                    }
                    else
                    {
                        this.ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)asResult);
                    }
                }

                // The read-disc dialog is closed before the format-specific selection handler
                // runs.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateCloseReadDiscDialog(CloseReadDiscDialog));

                if (m_ExportFormat == DISC_FORMAT.BDAV)
                {
                    Boolean formattedFlag = false;
                    // For BDAV, the disc counts as formatted when its status is FORMATTED or
                    // BLANKFORMAT. The flag is passed to SelectDriverOnBDJ.
                    if (m_newMediaStatus == ASProxy.MediaStatus.FORMATTED || m_newMediaStatus == ASProxy.MediaStatus.BLANKFORMAT)
                    {
                        formattedFlag = true;
                    }
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateSelectDriverOnBDJ(this.SelectDriverOnBDJ), formattedFlag);
                }
                else
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateSelectDriverOnHDMV(this.SelectDriverOnHDMV));
                }
                // The preview event is set on every path out of this method, including the catch
                // below, so later drive threads are not left blocked.
                m_DiscPreviewEvent.Set();
            }
            catch
            {
                // On failure, project opening and the dialog are restored, the preview is closed
                // outside the editor window, and the read-disc dialog is closed.
                m_CanOpenProject = true;
                m_DiscPreviewEvent.Set();
                EnableDialog(true);
                if (!m_IsEditorWin)
                {
                    CloseDiscPreviewDialog();
                }
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateCloseReadDiscDialog(CloseReadDiscDialog));                
            }                   
        }
        #endregion
    }
}
