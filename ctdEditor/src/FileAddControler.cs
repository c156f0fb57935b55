/*
 * Adds media files and folders to the disc editor's playlists. Each add ends in one of three
 * places: a new playlist named after a folder, a playlist the user picks or creates in a selection
 * dialog, or playlists built from PMB labels. AddFileToLogic is the single entry point. It routes
 * folder, multi-folder, drag, online-album and plain-list requests to separate paths, and these
 * end in the contents editor's add calls and, when files were accepted, in a conversion step and a
 * progress dialog. Before files reach the editor, duplicate checks against existing playlists may
 * ask the user and then shrink or rewrite the file list in place, so later steps check its count
 * again. The class is a shared singleton: Initialize must supply the main UI, the wait handle, the
 * editor and the string loader before any add, and a few instance flags carry per-batch state from
 * one call to the next.
 */
#region using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

using Bravenia.Logic;
using Temujin.Model;
using Bravenia.Utility;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;
#endregion

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Besides the dependencies set by Initialize, the only mutable state is the four media and
    /// cancel flags. AddFileByContentList clears them at the start of each plain-list add, and
    /// AddFileByMediaType reads them when the user cancels the playlist dialog. Because the object
    /// is a singleton, these flags persist between batches unless that clearing step runs.
    /// </summary>
    public class FileAddControler
    {
        #region 成员字段
        #region 静态字段

        #region 显示互动对话框时用到的字符

        /// <summary>
        /// Registry value names under which ShowOverPicture remembers a Yes or a No answer to the
        /// duplicate-picture dialog. ReadRegeditShowMessage returns false for a name once
        /// WriteRegeditShowMessage has stored false under it, and the dialog is then skipped with
        /// that answer.
        /// </summary>
        private const string regeditorKeyYes = "SAME_PICTURE_SHOW_YES";
        private const string regeditorKeyNo = "SAME_PICTURE_SHOW_NO";

        /// <summary>
        /// Resource string ID whose loaded text ConvertDictionary uses as the playlist name for
        /// every PMB file that no label mentions, so that every file in the batch maps to at least
        /// one playlist name.
        /// </summary>
        private const string ID_UNLABEL_CONTENT_PLAYLIST_NAME = "D_PLIST_STR_4_3_1";
        /// <summary>
        /// Resource string IDs that the string loader resolves for the duplicate-picture and
        /// duplicate-movie dialogs built in ShowOverPicture and ShowOverMoive. The single-file or
        /// several-file variant is chosen by the number of duplicates found.
        /// </summary>
        private const string ID_DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN = "DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN";
        private const string ID_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST";
        private const string ID_CAUTION_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST = "DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST";
        private const string ID_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST";
        private const string ID_CAUTION_SOME_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST";

        private const string ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE = "D_OVLP_STR_1";
        private const string ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SAME_VIDEO_FILE_IN_SAME_PLAYLIST";
        private const string ID_CAUTION_SAME_MOVIE_FILE_IN_OTHER_PLAYLIST = "DISC_MSG_CAUTION_SAME_VIDEO_FILE_IN_OTHER_PLAYLIST";
        private const string ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK = "D_OVLP_STR_5";
        private const string ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECKNOTE = "D_OVLP_STR_6";
        /// <summary>
        /// The Yes and No button IDs here hold the same keys as the several-file button IDs below,
        /// so both dialog modes show the same two captions. ShowOverPicture also uses these movie
        /// button IDs for its picture dialogs.
        /// </summary>
        private const string ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_YES = "D_OVLP_STR_7";
        private const string ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_NO = "D_OVLP_STR_8";

        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE = "DLG-Movie-Overlap-Conf_STR_M-1";
        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_VIDEO_FILE_IN_SAME_PLAYLIST";
        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_OTHER_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_VIDEO_FILE_IN_OTHER_PLAYLIST";
        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_TEXT = "DLG-Movie-Overlap-Conf_STR_M-5";
        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK = "D_OVLP_MULTI_STR_5";
        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_CHECKNOTE = "D_OVLP_STR_6";
        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_YES = "D_OVLP_STR_7";
        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_NO = "D_OVLP_STR_8";
        /// <summary>
        /// Caption of the third button, which only the several-file dialogs show. Any answer other
        /// than Yes or No, including this one, makes the dialog methods drop every remaining file
        /// of that media type from the batch.
        /// </summary>
        private const string ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE = "DLG-Movie-Overlap-Conf_STR_M-10";


        #endregion

        /// <summary>
        /// Maximum playlist counts for each disc format and playlist type. GetPlayListCountCanAdd
        /// subtracts the existing count from these to get the remaining room, and
        /// GetMaxCountOfPlaylist returns them for the limit message. For example, with 50 BDJ
        /// playlists, 52 - 50 = 2 more playlists can be created.
        /// </summary>
        private const int MAX_COUNT_BDJ = 52;
        private const int MAX_COUNT_DVDVIDEO_PICTURE = 5;
        private const int MAX_COUNT_DVDVIDEO_VIDEO = 15;
        private const int MAX_COUNT_HDMV_PICTURE = 5;
        private const int MAX_COUNT_HDMV_VIDEO = 30;
        /// <summary>
        /// Resource IDs for the folder-structure notice, the single unsupported-file box, the
        /// per-file reason shown in the unsupported-file error list and that list's heading.
        /// </summary>
        private const string ID_CANNOT_ADD_2ND_FOLDER_AND_MORE = "DISC_MSG_CANNOT_ADD_2ND_FOLDER_AND_MORE";
        private const string ID_UNSUPPORTED_FILE = "DISC_MSG_UNSUPPORTED_FILE";
        private const string ID_ADD_MULTI_FILE_FAILED = "DISC_COMMON_UNSUPPORTED_FILE";
        private const string ID_D_ADERR_CONTENT = "D_ADERR_STR_4_1";
        /// <summary>
        /// Selects which fixed message box ShowMessageBoxByID shows. Only PlaylistOver takes a
        /// parameter, the maximum playlist count as a boxed int.
        /// </summary>
        private enum MessageBoxEnum
        {
            PlaylistOver,
            UnsupportFile,
            FileAndFolder,
            ChildFolder
        }

        /// <summary>
        /// The question GetFoldersStatus answers about a set of analysed folders. Each value tests
        /// one property, and the method stops at the first folder that has it.
        /// </summary>
        private enum FolderInfoStatusEnum
        {
            HasChildFolder,
            HasPictureFile,
            HasVedioFile,
            Unknown
        }

        #region 保存指定资源字符串ID的字段

        /// <summary>
        /// 当Playlist中没有容量可以添加时弹出的窗口信息
        /// </summary>
        private const string MSG_ERROR_CANT_CREATE_NEW_PLAYLIST_OVER = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";

        /// <summary>
        /// 添加失败时给出的提示信息
        /// </summary>
        private const string MSG_ERROR_UNSUPPORTED_FILE = "DISC_MSG_UNSUPPORTED_FILE";

        /// <summary>
        /// 不能添加文件和文件夹时弹出的窗口提示信息
        /// </summary>
        private const string MSG_NONE_CANNOT_ADD_2ND_FOLDER_AND_MORE = "DISC_MSG_CANNOT_ADD_2ND_FOLDER_AND_MORE";

        /// <summary>
        /// 弹出窗口标题信息
        /// </summary>
        private const string MSG_TITLE = "DISC_COMMON_TITLEBAR_NAME";

        /// <summary>
        /// Text for the FileAndFolder case of ShowMessageBoxByID, shown without an icon.
        /// </summary>
        private const string MSG_NONE_CANNOT_CONTENT_AND_FOLDER = "DISC_MSG_CANNOT_CONTENT_AND_FOLDER";
        #endregion
        /// <summary>
        /// These keys hold the same strings as the matching ID_CAUTION constants above.
        /// </summary>
        private const string MSG_NONE_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST";
        private const string MSG_NONE_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST";
        private const string MSG_NONE_CAUTION_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST = "DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST";
        private const string MSG_NONE_CAUTION_SOME_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST";

        private const string MSG_NONE_CAUTION_SAME_VIDEO_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SAME_VIDEO_FILE_IN_SAME_PLAYLIST";
        private const string MSG_NONE_CAUTION_SOME_SAME_VIDEO_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_VIDEO_FILE_IN_SAME_PLAYLIST";

        /// <summary>
        /// The single instance, created on the first GetFileAddControler call. No code in this
        /// class clears it afterwards.
        /// </summary>
        private static FileAddControler m_ManagerObject = null;

        /// <summary>
        /// Set by AddFileByContentList when the batch holds at least one video or one picture.
        /// AddFileByMediaType uses them to tell a mixed batch, which needs both media calls
        /// cancelled before the PMB event is signalled, from a single-type batch.
        /// </summary>
        private bool m_hasPicture = false;
        private bool m_hasVideo = false;
        /// <summary>
        /// Record which media-type calls of a mixed batch the user cancelled in the playlist
        /// dialog. The picture flag is set only after the video flag, because the video call runs
        /// first.
        /// </summary>
        private bool m_cancelAddPicture = false;
        private bool m_cancelAddVideo = false;
        /// <summary>
        /// Becomes true on the first Initialize call that receives every required dependency. No
        /// code here sets it back to false, so a later call with a null argument still reports
        /// success.
        /// </summary>
        private bool m_IsInitializeSuccess = false;

        public bool IsInitializeSuccess
        {
            get { return m_IsInitializeSuccess; }
        }
        /// <summary>
        /// Signature that matches ShowStructFolderMessage, so the method can be queued on the UI
        /// dispatcher together with its message ID.
        /// </summary>
        delegate void UpdateShowStructFolderMessage(string messageID);
        /// <summary>
        /// Title for the folder-structure message box and for the unsupported-file error list.
        /// Initialize stores whatever it receives, including null.
        /// </summary>
        private string m_ApplicationTitle = string.Empty;
        #endregion

        #region 运行时字段

        /// <summary>
        /// Main window. It supplies the export format, the file source, dialogs, the progress
        /// display and the shared lists DataWaittingForAdd and CurrentFileList, and its Dispatcher
        /// is used to show folder messages on the UI thread.
        /// </summary>
        private TemujinBaseUI m_MainUI = null;
        /// <summary>
        /// Reset while files are being handed to the editor. It is set on failure, on exception and
        /// around each modal dialog, so a thread waiting on it is released whenever the user is
        /// being asked something.
        /// </summary>
        private EventWaitHandle m_AddFileProcessEvent = null;

        /// <summary>
        /// Editor that owns the playlists. The bound collections, playlist creation, and the add
        /// and convert calls all go through it.
        /// </summary>
        private IContentsEditor m_ContentsEditor = null;
        /// <summary>
        /// Classifies paths as video or picture. Several methods fetch it again from
        /// MediaFileManager.GetInstance when it is still null.
        /// </summary>
        private MediaFileManager m_MediaFileManager = null;
        /// <summary>
        /// Turns resource IDs into display text for every dialog and message this class shows.
        /// </summary>
        private StringLoader m_StringLoader = null;

        #endregion
        #endregion

        #region 成员方法

        #region 公共静态方法

        /// <summary>
        /// Private, so instances come only from GetFileAddControler.
        /// </summary>
        private FileAddControler() { }
        /// <summary>
        /// This lazy singleton has no locking. Initialize must succeed before any add method runs,
        /// because those methods use the UI, the editor and the wait handle without checking them
        /// for null.
        /// </summary>
        public static FileAddControler GetFileAddControler()
        {
            // The first call creates the instance, and every later call returns that same object,
            // so all callers share its dependencies and flags.
            if (m_ManagerObject == null)
            {
                m_ManagerObject = new FileAddControler();
            }

            return m_ManagerObject;
        }

        /// <summary>
        /// Stores the dependencies that every add path uses and marks the object ready. It can be
        /// called again to replace them. The media file manager is always fetched fresh from its
        /// own singleton.
        /// </summary>
        public bool Initialize(TemujinBaseUI mainUI, EventWaitHandle addProcessEvent, IContentsEditor contentEditor, StringLoader strloader, string appTitle)
        {
            // A null dependency leaves the object uninitialised and returns the previous state.
            // The application title alone may be null.
            if (mainUI == null || addProcessEvent == null || contentEditor == null || strloader == null) { return m_IsInitializeSuccess; }

            this.m_MainUI = mainUI;
            this.m_AddFileProcessEvent = addProcessEvent;
            this.m_ContentsEditor = contentEditor;
            this.m_StringLoader = strloader;
            this.m_ApplicationTitle = appTitle;
            this.m_IsInitializeSuccess = true;
            this.m_MediaFileManager = MediaFileManager.GetInstance();

            return m_IsInitializeSuccess;
        }

        #endregion

        #region 添加文件允许操作
        /// <summary>
        /// Returns true only when the chosen path reports success. On success the wait handle is
        /// left as that path left it, because this method sets it only on failure or exception.
        /// playListName carries a folder path for the Folder and PMBDrag types, and filelist
        /// carries folder paths for ManyFolders.
        /// </summary>
        public bool AddFileToLogic(ArrayList filelist, string playListName, bool isFromImporter, AddFileFromType fromtype)
        {
            try
            {
                // Brings the main window forward before any dialog or message box below can open
                // over it.
                m_MainUI.SetWindowForeground();
                bool isSucceed = false;
                // The wait handle is reset while an add is in progress. Any failure or exception
                // sets it again, so a waiting thread is not left blocked.
                m_AddFileProcessEvent.Reset();

                if (AddFileFromType.Folder == fromtype)
                {
                    isSucceed = AddFileByForder(playListName);
                }
                else if (AddFileFromType.ManyFolders == fromtype)
                {
                    isSucceed = AddFileByManyFolders(filelist);
                }
                else if (AddFileFromType.PMBDrag == fromtype)
                {
                    isSucceed = AddFileFromPMBDrag(filelist, playListName);
                }
                else if (AddFileFromType.ONAPic == fromtype)
                {
                    isSucceed = AddFileFromOnlinAlbum(filelist, playListName, FileType.PictureFile);
                }
                else if (AddFileFromType.ONAMov == fromtype)
                {
                    isSucceed = AddFileFromOnlinAlbum(filelist, playListName, FileType.VideoFile);
                }
                else
                {
                    // Any type not tested above, including a plain file list, goes through the
                    // content-list path.
                    isSucceed = AddFileByContentList(filelist, playListName, isFromImporter);
                }

                if (isSucceed == false)
                {
                    m_AddFileProcessEvent.Set();
                    return false;
                }
                return true;
            }
            catch
            {
                m_AddFileProcessEvent.Set();
                return false;
            }
        }
        #region PMB Drag
        /// <summary>
        /// Treats forderName as the dragged folder and filelist as the items dropped from it, so
        /// only folder files that also appear in filelist are considered. It returns false for an
        /// empty folder name, a null list or an empty list, without showing anything.
        /// </summary>
        private bool AddFileFromPMBDrag(ArrayList filelist, string forderName)
        {
            bool isSucceed = false;
            if (string.IsNullOrEmpty(forderName) || filelist == null || filelist.Count < 1)
            {
                return isSucceed;
            }
            FolderInFormation folderInfo = new FolderInFormation();
            // The call returns true whenever the folder exists and could be scanned, even if it
            // holds no media. The folder state then decides below what happens.
            bool isExistPMBFile = AnalyzeFolderInFo(filelist, forderName, ref folderInfo);
            if (isExistPMBFile)
            {
                // BDJ discs use one mixed playlist type and have their own capacity rule. Every
                // other format checks room for picture and video playlists separately.
                if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
                {
                    isSucceed = addFolderOnBDJ(folderInfo);
                }
                else
                {
                    isSucceed = addFolderOnHDMVAndDVDVideo(folderInfo);
                }
            }
            return isSucceed;
        }
        #endregion
        /// <summary>
        /// 根据指定的文件夹名，添加文件夹下的中文件到指定的播放列表
        /// </summary>
        /// <param name="forderName">添加的文件夹路径</param>
        /// <returns></returns>
        private bool AddFileByForder(string forderName)
        {

            {
                // Any exception in the analysis or the add is caught here and reported as false,
                // which makes AddFileToLogic set the wait handle.
                try
                {
                    bool isSucceed = false;
                    if (string.IsNullOrEmpty(forderName))
                    {
                        return isSucceed;
                    }
                    DirectoryInfo dirInfo = new DirectoryInfo(forderName);
                    if (!dirInfo.Exists)
                    {
                        return isSucceed;
                    }
                    FolderInFormation folderInfo = new FolderInFormation();
                    // A null file list makes the analysis take every media file in the folder and
                    // also inspect its subfolders.
                    bool isExistMediaFile = AnalyzeFolderInFo(null, forderName, ref folderInfo);
                    if (isExistMediaFile)
                    {
                        if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
                        {
                            isSucceed = addFolderOnBDJ(folderInfo);
                        }
                        else
                        {
                            isSucceed = addFolderOnHDMVAndDVDVideo(folderInfo);
                        }
                    }
                    return isSucceed;
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Decides, for a BDJ disc, whether the folder's loose media files become a new playlist
        /// named after the folder or go through the playlist dialog. When the folder also has
        /// subfolders, the folder-structure notice is shown before either add.
        /// </summary>
        private bool addFolderOnBDJ(FolderInFormation folderInFo)
        {
            bool isSucceed = false;
            try
            {
                if (string.IsNullOrEmpty(folderInFo.FolderName))
                {
                    return isSucceed;
                }
                // A result below 1 means no new playlist can be created. The files are then added
                // file by file through the playlist-selection path instead of as a new folder
                // playlist.
                int canAddPlayListCount = GetPlayListCountCanAdd(FileType.VideoData_BDAV);

                // HiddenFolder and UnKnown fall to the default case and return false without any
                // message.
                switch (folderInFo.StateOfFolder)
                {
                    case FolderState.ExistMediaFileAndOneFolder:
                    case FolderState.ExistMediaFileAndMultiFolder:
                        // This message reports that nested folders are not added. The loose files
                        // of the folder are still added afterwards.
                        ShowAddStructFolderMessage(ID_CANNOT_ADD_2ND_FOLDER_AND_MORE);//不能添加文件夹包含文件夹(1级以上)以上，错误提示信息
                        // When the BDJ limit is already reached, the loose files go to the
                        // selection dialog, where an existing playlist can be chosen.
                        if (canAddPlayListCount < 1)
                        {
                            // A null playlist name makes AddFileByMediaType show the
                            // playlist-selection dialog.
                            isSucceed = AddFileByContentList(folderInFo.ParentFileList, null, false);
                        }
                        else
                        {
                            isSucceed = AddFullFolderByName(folderInFo);
                        }
                        break;
                    case FolderState.JustExistMediaFile:
                        if (canAddPlayListCount < 1)
                        {
                            isSucceed = AddFileByContentList(folderInFo.ParentFileList, null, false);
                        }
                        else
                        {
                            isSucceed = AddFullFolderByName(folderInFo);
                        }
                        break;
                    // These states have no loose media to add, so only the notice is shown and the
                    // result stays false.
                    case FolderState.NoMediaFile:
                    case FolderState.JustExistMultiFolder:
                    case FolderState.JustExistOneFolder:
                        ShowAddStructFolderMessage(ID_CANNOT_ADD_2ND_FOLDER_AND_MORE);//不能添加文件夹包含文件夹(1级以上)以上，错误提示信息
                        break;
                    default:
                        break;
                }
                return isSucceed;
            }
            catch
            {
                return isSucceed;
            }
        }
        /// <summary>
        /// Makes the same decision as addFolderOnBDJ, but with separate room for picture and video
        /// playlists. For example, with no room for picture playlists but 3 free video playlists, a
        /// folder holding 2 videos still gets a new folder playlist. A folder holding only pictures
        /// goes to the selection dialog instead.
        /// </summary>
        private bool addFolderOnHDMVAndDVDVideo(FolderInFormation folderInFo)
        {
            bool isSucceed = false;
            try
            {
                if (string.IsNullOrEmpty(folderInFo.FolderName))
                {
                    return isSucceed;
                }
                int canAddPlayListVideoCount = GetPlayListCountCanAdd(FileType.VideoData);
                int canAddPlayListPictureCount = GetPlayListCountCanAdd(FileType.StillMap);

                switch (folderInFo.StateOfFolder)
                {
                    case FolderState.ExistMediaFileAndOneFolder:
                    case FolderState.ExistMediaFileAndMultiFolder:
                        ShowAddStructFolderMessage(ID_CANNOT_ADD_2ND_FOLDER_AND_MORE);//不能添加文件夹包含文件夹(1级以上)以上，错误提示信息
                        // A folder playlist is created if at least one media type has both files
                        // and room for a new playlist. Otherwise the files go through the
                        // playlist-selection path.
                        if ((canAddPlayListPictureCount > 0
                            && folderInFo.ParentPictureFileList.Count > 0)
                            || (canAddPlayListVideoCount > 0
                            && folderInFo.ParentVideoFileList.Count > 0))
                        {
                            isSucceed = AddFullFolderByName(folderInFo);
                        }
                        else
                        {
                            // With a null name, the dialog path lets the user choose an existing
                            // playlist, so the files can still be added when no new playlist fits.
                            isSucceed = AddFileByContentList(folderInFo.ParentFileList, null, false);
                        }
                        break;
                    case FolderState.JustExistMediaFile:
                        if ((canAddPlayListPictureCount > 0
                             && folderInFo.ParentPictureFileList.Count > 0)
                            || (canAddPlayListVideoCount > 0
                            && folderInFo.ParentVideoFileList.Count > 0))
                        {
                            isSucceed = AddFullFolderByName(folderInFo);
                        }
                        else
                        {
                            isSucceed = AddFileByContentList(folderInFo.ParentFileList, null, false);
                        }
                        break;
                    case FolderState.NoMediaFile:
                    case FolderState.JustExistMultiFolder:
                    case FolderState.JustExistOneFolder:
                        ShowAddStructFolderMessage(ID_CANNOT_ADD_2ND_FOLDER_AND_MORE);//不能添加文件夹包含文件夹(1级以上)以上，错误提示信息
                        break;
                    default:
                        break;
                }
                return isSucceed;
            }
            catch
            {
                return isSucceed;
            }
        }
        /// <summary>
        /// 新建List，添加在线相册文件
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="playListName"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        private bool AddFileFromOnlinAlbum(ArrayList fileList, string playListName, FileType fileType)
        {
            try
            {
                // Creates a new playlist of the given type named playListName, then adds the whole
                // list to it in one call. No selection dialog and no duplicate check run on this
                // path.
                PlaylistData newPlaylist = null;
                newPlaylist = m_ContentsEditor.CreatePlaylist(fileType, playListName, false);

                SourceAddError newDiscLib = SourceAddError.None;
                // The playlist is created before the empty-list check, so an empty online-album
                // list still leaves a new empty playlist.
                if (fileList.Count < 1) { return false; }
                FileType addFileType = TemujinBaseUI.GetFileTypeOfFileList(fileList);
                // The file count and the adding flag are set before the add call. The progress
                // dialog opens only if the flag is still set when the call returns.
                m_MainUI.SetFileCount(fileList.Count, addFileType);
                m_MainUI.IsAddingFile = true;
                // The returned list of files needing conversion is not used here, so no conversion
                // step runs for online-album files.
                m_ContentsEditor.AddMediaSource(fileList, newPlaylist, false, false, ref newDiscLib);
                if (m_MainUI.IsAddingFile)
                {
                    m_MainUI.DelegateShowProgressDialog(fileList.Count, TemujinBaseUI.GetFileTypeOfFileList(fileList), ProgressType.AddFile);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Adds a folder's loose files as a new playlist named after the folder, through
        /// DragDropAdd. The duplicate warnings compare against every existing playlist, because no
        /// target playlist exists yet. It returns false for an empty name, a list emptied by the
        /// warnings, a cancelled conversion or an exception.
        /// </summary>
        private bool AddFullFolderByName(FolderInFormation forderInFo)
        {
            try
            {
                string forderName = forderInFo.FolderName;
                if (string.IsNullOrEmpty(forderName)) { return false; }
                ArrayList parentVideoList = forderInFo.ParentVideoFileList;
                ArrayList parentPictureList = forderInFo.ParentPictureFileList;
                ArrayList parentFileList = forderInFo.ParentFileList;

                SourceAddError discLibNodeResult = SourceAddError.None;

                ObservableCollection<PlaylistData> bdjData = null;
                ObservableCollection<PlaylistData> playlistData1 = null;
                ObservableCollection<PlaylistData> playlistData2 = null;

                if (m_ContentsEditor != null)
                {
                    if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
                    {
                        bdjData = m_ContentsEditor.GetUIBindingData(FileType.VideoData_BDAV);
                        // Under BDJ both warnings search the mixed playlists. Other formats check
                        // videos against video playlists and pictures against picture playlists.
                        // In this method movies are warned about before pictures.
                        m_MainUI.ShowMessageForAddMovieToOtherPlaylist(parentFileList, parentVideoList, FileType.VideoData_BDAV, bdjData, null);
                        m_MainUI.ShowMessageForAddPictureToOtherPlaylist(parentFileList, parentPictureList, FileType.VideoData_BDAV, bdjData, null);
                    }
                    else
                    {
                        playlistData1 = m_ContentsEditor.GetUIBindingData(FileType.StillMap);
                        playlistData2 = m_ContentsEditor.GetUIBindingData(FileType.VideoData);
                        m_MainUI.ShowMessageForAddMovieToOtherPlaylist(parentFileList, parentVideoList, FileType.VideoData, playlistData2, null);
                        m_MainUI.ShowMessageForAddPictureToOtherPlaylist(parentFileList, parentPictureList, FileType.StillMap, playlistData1, null);
                    }
                }

                ArrayList preConvertedList = null;
                // The duplicate warnings shown above may empty the list. In that case nothing is
                // added.
                if (parentFileList.Count < 1) { return false; }

                // The UI keeps a copy of the list, because the add and convert calls that follow
                // can change the original.
                m_MainUI.CurrentFileList = (ArrayList)parentFileList.Clone();

                FileType addFileType = TemujinBaseUI.GetFileTypeOfFileList(parentFileList);
                m_MainUI.SetFileCount(parentFileList.Count, addFileType);
                m_MainUI.IsAddingFile = true;
                // The folder name is passed as the new playlist name. The editor reports through
                // discLibNodeResult whether some files must be converted, and returns those files.
                preConvertedList = m_ContentsEditor.DragDropAdd(parentFileList, forderName, ref discLibNodeResult);

                bool userCancelConvert = false;
                int notConvertedForProperty = 0;
                // Conversion needs both the NeedConvertMid result and a non-empty list. If either
                // is absent, the step is skipped.
                if (discLibNodeResult == SourceAddError.NeedConvertMid && (preConvertedList != null && preConvertedList.Count > 0))
                {
                    m_MainUI.StartMidFileConvert(preConvertedList, FromType.FromAddFile);
                    // The converted files are added with a new, empty PlaylistData, unlike the
                    // single-playlist path, which passes the selected playlist.
                    m_ContentsEditor.AddConvertedMediaSource(preConvertedList, new PlaylistData());
                    userCancelConvert = m_MainUI.IsCancelConvert(parentFileList, preConvertedList, ref notConvertedForProperty);
                }

                if (!userCancelConvert)
                {
                    if (m_MainUI.IsAddingFile)
                    {
                        // For example, 10 files of which 2 were skipped for their properties give
                        // a progress count of 8.
                        m_MainUI.DelegateShowProgressDialog((parentFileList.Count - notConvertedForProperty), TemujinBaseUI.GetFileTypeOfFileList(parentFileList), ProgressType.AddFile);
                    }
                }
                else
                {
                    // Clearing the flag keeps any progress display for this batch from opening.
                    m_MainUI.IsAddingFile = false;
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 添加文件内容,如果存在重名的播放列表，则添加文件到该播放列表
        /// </summary>
        /// <param name="filelist"></param>
        /// <param name="playListName"></param>
        /// <param name="isFromImporter"></param>
        /// <returns></returns>

        private bool AddFileByContentList(ArrayList filelist, string playListName, bool isFromImporter)
        {
            try
            {
                // Splits a plain list into videos, pictures and unsupported files, and sends each
                // part through AddFileByMediaType with the matching playlist type. The four
                // instance flags are cleared first because the singleton keeps them from the
                // previous batch.
                if (filelist == null)
                {
                    return false;
                }
                if (filelist.Count < 1)
                {
                    return false;
                }

                // The main UI keeps a copy of the list as received, before any later step removes
                // or adds entries.
                m_MainUI.CurrentFileList = (ArrayList)filelist.Clone();

                bool isSucceed = false;
                m_hasPicture = false;
                m_hasVideo = false;
                m_cancelAddPicture = false;
                m_cancelAddVideo = false;


                bool hasVideo = false;
                bool hasPicture = false;
                bool hasUnsupport = false;

                ArrayList fileListHasVideo = new ArrayList();
                ArrayList fileListHasPicture = new ArrayList();
                ArrayList unsupportedFileList = new ArrayList();

                if (m_MediaFileManager == null)
                {
                    m_MediaFileManager = MediaFileManager.GetInstance();
                }
                string filePath = string.Empty;
                // With isFromImporter every item must be an ImportedFileInfo, and otherwise every
                // item must be a string. Any other item makes the cast throw, and the catch below
                // returns false.
                for (int i = 0; i < filelist.Count; i++)
                {
                    if (isFromImporter)
                    {
                        filePath = ((ImportedFileInfo)filelist[i]).FilePath;
                    }
                    else
                    {
                        filePath = (string)filelist[i];
                    }
                    // A path is tested as a video first, so a path that both checks accept counts
                    // only as a video.
                    if (m_MediaFileManager.IsVideo(filePath))
                    {
                        hasVideo = true;
                        m_hasVideo = true;
                        fileListHasVideo.Add(filelist[i]);
                    }
                    else if (m_MediaFileManager.IsPicture(filePath))
                    {
                        hasPicture = true;
                        m_hasPicture = true;
                        fileListHasPicture.Add(filelist[i]);
                    }
                    else
                    {
                        hasUnsupport = true;
                        unsupportedFileList.Add(filelist[i]);
                    }
                }
                if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
                {
                    // BDJ uses one mixed playlist type, so the whole list, including unsupported
                    // files, goes to a single add call.
                    if (hasVideo || hasPicture || hasUnsupport)
                    {
                        // The list is passed unchanged, in the order received, with the mixed BDJ
                        // playlist type.
                        isSucceed = AddFileByMediaType(filelist, playListName, FileType.VideoData_BDAV, isFromImporter);
                    }
                }
                else
                {
                    // isHdmvData holds the result of the video call and isDvdVideo the result of
                    // the picture or fallback call. The method succeeds if either one does.
                    bool isHdmvData = false;
                    bool isDvdVideo = false;
                    if (hasVideo)
                    {
                        if (hasPicture)
                        {
                            DataOfAddFileByType imgWaitingData = new DataOfAddFileByType();
                            imgWaitingData.FileList = fileListHasPicture;
                            imgWaitingData.PlayListName = playListName;
                            imgWaitingData.FileType = FileType.StillMap;
                            imgWaitingData.IsFromImporter = isFromImporter;

                            m_MainUI.DataWaittingForAdd.Add(imgWaitingData);
                        }
                        // Null entries and entries whose text is empty are dropped here and never
                        // reported.
                        foreach (object unsFilePath in unsupportedFileList)
                        {
                            if (unsFilePath != null && !string.IsNullOrEmpty(unsFilePath.ToString()))
                            {
                                fileListHasVideo.Add(unsFilePath);
                            }
                        }
                        // Unsupported files are sent along with the videos so that they are
                        // reported through the video path. Pictures are queued on the main UI to
                        // be added after the videos. If the video add does not succeed, that queue
                        // is cleared and the pictures are added directly.
                        isHdmvData = AddFileByMediaType(fileListHasVideo, playListName, FileType.VideoData, isFromImporter);
                        if (!isHdmvData)
                        {
                            m_MainUI.DataWaittingForAdd.Clear();
                            isDvdVideo = AddFileByMediaType(fileListHasPicture, playListName, FileType.StillMap, isFromImporter);
                        }
                    }
                    else if (hasPicture || hasUnsupport)
                    {
                        // When there are no pictures and no videos, the list holds only
                        // unsupported files. It goes through the video path so that those files
                        // can be reported as unsupported.
                        if (!hasPicture)
                        {
                            isDvdVideo = AddFileByMediaType(filelist, playListName, FileType.VideoData, isFromImporter);
                        }
                        else
                        {
                            // When pictures are present without videos, the whole list,
                            // unsupported files included, is sent as a picture add.
                            // AddFileByMediaType then sorts the unsupported entries out on its
                            // own.
                            isDvdVideo = AddFileByMediaType(filelist, playListName, FileType.StillMap, isFromImporter);
                        }
                    }
                    isSucceed = isHdmvData || isDvdVideo;
                }
                return isSucceed;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 根据不同的媒体资源类型（BDJ,HDMV,DVDVideo）添加文件（图片，视频)到指定播放列表
        /// </summary>
        /// <param name="filelist">添加的媒体文件列表</param>
        /// <param name="playListName">如果为空，则增加新的playlist添加媒体文件，否则添加到指定的播放列表</param>
        /// <param name="fileType">Playlist的类型，BDJ,HDMV,DVDVideo</param>
        /// <param name="isFromImporter">是否来自导入媒体文件窗口（来源于PMB)</param>
        /// <returns></returns>
        public bool AddFileByMediaType(ArrayList fileList, string playListName, FileType fileType, bool isFromImporter)
        {
            try
            {
                // Adds a list to a playlist of the given type in one of three ways: to the
                // playlist named by playListName, to a playlist the user picks or creates in the
                // selection dialog, or to playlists built from PMB labels. It returns false on
                // empty input, missing bound data, a cancelled dialog, a list emptied by duplicate
                // warnings, an unmatched name, a cancelled conversion or an exception.
                if (fileList == null)
                {
                    return false;
                }
                if (fileList.Count < 1)
                {
                    return false;
                }

                bool isAdd2MutiPlaylist = false;
                string curDirPath = string.Empty;
                // The directory name of the first file is suggested as the new playlist name in
                // the selection dialog.
                FileInfo tagFileInfo = new FileInfo(fileList[0].ToString());
                if (tagFileInfo != null)
                {
                    DirectoryInfo tagDirInfo = tagFileInfo.Directory;
                    if (tagDirInfo != null)
                    {
                        // Only the last directory name is kept, not the full path. For example, a
                        // first file inside a folder named Trip makes the dialog suggest Trip.
                        curDirPath = tagDirInfo.Name;
                    }
                }

                bool isSucceed = false;
                SourceAddError newDiscLib = SourceAddError.None;
                PlayListType playlisttype = PlayListType.UnKnownPlayList;
                ArrayList preConvertedList = null;
                PlaylistData selectedPlayList = null;
                List<string> listPlayListName = new List<string>();
                ObservableCollection<PlaylistData> uiBindingData = null;
                // This is the live collection the UI is bound to. Dialogs below may add playlists
                // to it while this method runs.
                uiBindingData = m_ContentsEditor.GetUIBindingData(fileType);
                if (uiBindingData == null)
                {
                    return false;
                }
                // A snapshot of the bound collection is taken so that indexes stay stable while
                // the dialogs below add playlists to the live collection.
                ObservableCollection<PlaylistData> uiBindingData_Clone = new ObservableCollection<PlaylistData>();
                foreach (PlaylistData item in uiBindingData)
                {
                    uiBindingData_Clone.Add(item);
                }

                // The playlist type tells the selection dialog which kind of playlist it offers.
                // An unexpected file type gives UnKnownPlayList.
                switch (fileType)
                {
                    case FileType.VideoData_BDAV:
                        playlisttype = PlayListType.MixPlayList;
                        break;
                    case FileType.VideoData:
                        playlisttype = PlayListType.VideoPlayList;
                        break;
                    case FileType.StillMap:
                        playlisttype = PlayListType.StillMapPlayList;
                        break;
                    default:
                        playlisttype = PlayListType.UnKnownPlayList;
                        break;
                }
                if (string.IsNullOrEmpty(playListName))
                {
                    listPlayListName.Clear();
                    // The preselected row defaults to the first playlist. If several playlists are
                    // marked selected, the last one wins.
                    int selectedIndex = 0;
                    for (int i = 0; i < uiBindingData_Clone.Count; i++)
                    {
                        listPlayListName.Add(uiBindingData_Clone[i].Name);
                        if (uiBindingData_Clone[i].IsSelected)
                        {
                            selectedIndex = i;
                        }
                    }
                    ArrayList videoArrayList = new ArrayList();
                    ArrayList pictureArrayList = new ArrayList();
                    ArrayList unSupportArrayList = new ArrayList();
                    // Classification depends on the playlist type. BDJ accepts both videos and
                    // pictures, video playlists accept only videos, and picture playlists accept
                    // only pictures, so anything else counts as unsupported here.
                    if (fileType == FileType.VideoData_BDAV)
                    {
                        if (m_MediaFileManager != null)
                        {
                            for (int i = 0; i < fileList.Count; i++)
                            {
                                if (m_MediaFileManager.IsVideo(fileList[i].ToString()))
                                {
                                    videoArrayList.Add(fileList[i]);
                                }
                                else if (m_MediaFileManager.IsPicture(fileList[i].ToString()))
                                {
                                    pictureArrayList.Add(fileList[i]);
                                }
                                else
                                {
                                    unSupportArrayList.Add(fileList[i]);
                                }

                            }
                        }
                    }
                    else if (fileType == FileType.VideoData)
                    {
                        // For example, a video add of three videos and one unknown file gives
                        // three videos and one unsupported entry. The unknown file still stays in
                        // fileList and is passed to the editor with the rest, because it is
                        // reported only when nothing supported remains.
                        for (int i = 0; i < fileList.Count; i++)
                        {
                            if (m_MediaFileManager.IsVideo(fileList[i].ToString()))
                            {
                                videoArrayList.Add(fileList[i]);
                            }
                            else
                            {
                                unSupportArrayList.Add(fileList[i]);
                            }
                        }
                    }
                    else if (fileType == FileType.StillMap)
                    {
                        for (int i = 0; i < fileList.Count; i++)
                        {
                            if (m_MediaFileManager.IsPicture(fileList[i].ToString()))
                            {
                                pictureArrayList.Add(fileList[i]);
                            }
                            else
                            {
                                unSupportArrayList.Add(fileList[i]);
                            }
                        }
                    }
                    // If nothing in the list is a video or a picture for this playlist type, the
                    // unsupported files are reported and no dialog is shown.
                    if ((videoArrayList == null || videoArrayList.Count == 0) && (pictureArrayList == null || pictureArrayList.Count == 0))
                    {
                        ShowUnsupportedMessage(unSupportArrayList);
                        return false;
                    }

                    // The dialog receives the playlist names in snapshot order, the playlist type,
                    // the disc format, the preselected row and the file source.
                    SelectPlayListUI selectPlayListUI = new SelectPlayListUI(listPlayListName, playlisttype, m_MainUI.ExportFormat, selectedIndex, m_MainUI.FileSource);
                    if (m_MainUI.FileSource == AddedFileSource.PMB)
                    {
                        selectPlayListUI.IsHasLable = true;
                        // Called only for PMB sources. Its return value is not used here.
                        m_ContentsEditor.IsPMBLabelInfo(fileList);
                    }
                    selectPlayListUI.FolderName = curDirPath;

                    // The wait handle is set before the modal playlist dialog opens so that any
                    // code waiting on the add process is released while the user chooses. It is
                    // reset again only when the user clicks OK.
                    m_AddFileProcessEvent.Set();
                    m_MainUI.ShowChildDialog(selectPlayListUI);
                    // An OK click leads to one of three outcomes: an existing playlist was chosen,
                    // the PMB option was chosen, or a new playlist name was entered.
                    if (selectPlayListUI.IsClickOk)
                    {
                        m_AddFileProcessEvent.Reset();
                        // The handle is reset again as the add continues, so waiting threads stay
                        // blocked until this add ends or fails.
                        if (selectPlayListUI.ExistPlaylistIsSelected)
                        {
                            if (selectPlayListUI.SelectedIndex >= 0)
                            {
                                // The clone is indexed with the index returned by the dialog. This
                                // assumes the dialog lists the names in the same order as the
                                // clone.
                                selectedPlayList = uiBindingData_Clone[selectPlayListUI.SelectedIndex];
                                if (selectedPlayList != null)
                                {
                                    // The warnings run only if the chosen playlist has a contents
                                    // collection. Without one, the files are added without any
                                    // duplicate check.
                                    ObservableCollection<MediaFileProperty> playListContent = selectedPlayList.ContentsData;
                                    if (playListContent != null)
                                    {
                                        // The handle is set for the duration of the
                                        // duplicate-warning dialogs and reset after them, the same
                                        // pattern used around every modal dialog in this method.
                                        m_AddFileProcessEvent.Set();
                                        m_MainUI.ShowMessageForAddMovieToPlaylist(fileList, videoArrayList, fileType, uiBindingData_Clone, selectedPlayList, playListContent);
                                        m_MainUI.ShowMessageForAddPictureToPlaylist(fileList, pictureArrayList, fileType, uiBindingData_Clone, selectedPlayList, playListContent);
                                        m_AddFileProcessEvent.Reset();
                                    }
                                }
                                // The duplicate-warning dialogs may remove entries from the file
                                // list, so the list can be empty by this point.
                                if (fileList.Count < 1)
                                {
                                    return false;
                                }
                                FileType addFileType = TemujinBaseUI.GetFileTypeOfFileList(fileList);
                                m_MainUI.SetFileCount(fileList.Count, addFileType);
                                m_MainUI.IsAddingFile = true;
                                // The chosen playlist is kept in selectedPlayList because the
                                // conversion step below adds the converted files to it.
                                preConvertedList = m_ContentsEditor.AddMediaSource(fileList, selectedPlayList, isFromImporter, false, ref newDiscLib);
                            }
                            else
                            {
                                // A negative index from the dialog ends the add with false.
                                return false;
                            }
                        }
                        else if (selectPlayListUI.IsSelectPMB)
                        {
                            #region 添加文件到PMB下,在该类型下创建新的播放列表
                            SourceAddError isCreatePlaylist = SourceAddError.None;
                            // For example, on a DVD-Video disc that already has 15 video
                            // playlists, a PMB video add skips creation and shows the limit
                            // message with 15.
                            int maxPlaylistCount = GetMaxCountOfPlaylist(fileType, m_MainUI.ExportFormat);
                            int curPlaylistCount = m_ContentsEditor.GetPlaylistCount(fileType);
                            // Playlists are created from PMB labels only while the current count
                            // is below the format's maximum. Otherwise the playlist-limit message
                            // is shown.
                            if (curPlaylistCount < maxPlaylistCount)
                            {
                                Dictionary<string, ArrayList> dicLabelName = m_ContentsEditor.GetresultMap();
                                // The map is inverted from label to files into file to labels. A
                                // file with no label is mapped to the default unlabelled playlist
                                // name, so every file in the list has an entry. SearchSameFile and
                                // NeedAddFilePath depend on this, because they index the map
                                // directly.
                                Dictionary<string, ArrayList> needCreatePlaylist = ConvertDictionary(fileList, dicLabelName);
                                // Marks the batch so that the progress count below is deduplicated
                                // by path.
                                isAdd2MutiPlaylist = true;
                                //处理video已存在，picture不存在的情况
                                ShowOverMaterial(fileList, needCreatePlaylist);
                                // Files already in some labelled playlist but missing from another
                                // labelled playlist are added back. For example, a file present in
                                // one label's playlist but absent from another label's playlist is
                                // restored once, and the playlist that lacks it receives it.
                                SupplementFileList(fileList, needCreatePlaylist);
                                // The warnings and the supplement step both rewrite fileList, so
                                // its size is checked again before the editor runs.
                                if (fileList.Count > 0)
                                {
                                    // The editor is told the format's maximum before it creates
                                    // the label playlists and then adds the files to them.
                                    m_ContentsEditor.SetPlaylistNumRule(fileType, maxPlaylistCount);
                                    m_ContentsEditor.CreatePlaylistByLabelFromPMB(fileType, fileList, false, ref isCreatePlaylist);
                                    m_ContentsEditor.AddMediaSourceFromPMB(fileType, fileList, false, false, ref isCreatePlaylist);
                                    // Unlike the other paths, this one sets the adding flag after
                                    // the editor calls. When the warnings and the supplement step
                                    // leave no files, the flag is cleared, so no progress display
                                    // opens.
                                    m_MainUI.IsAddingFile = true;
                                }
                                else
                                {
                                    m_MainUI.IsAddingFile = false;
                                }
                            }
                            else
                            {
                                isCreatePlaylist = SourceAddError.PlaylistOverMIDMAXCount;
                            }

                            if (isCreatePlaylist == SourceAddError.PlaylistOverMIDMAXCount)
                            {
                                int maxPlaylistCount1 = GetMaxCountOfPlaylist(fileType, m_MainUI.ExportFormat);
                                object objMaxCount = maxPlaylistCount1;
                                ShowMessageBoxByID(MessageBoxEnum.PlaylistOver, objMaxCount);
                            }
                            #endregion
                        }
                        else
                        {
                            // The new playlist, named from the dialog, is created before the
                            // duplicate warnings. It is therefore passed to them as the target,
                            // while the snapshot holds the playlists that existed before.
                            selectedPlayList = m_ContentsEditor.CreatePlaylist(fileType, selectPlayListUI.SelectedPlayListName, false);

                            m_AddFileProcessEvent.Set();
                            m_MainUI.ShowMessageForAddMovieToOtherPlaylist(fileList, videoArrayList, fileType, uiBindingData_Clone, selectedPlayList);
                            m_MainUI.ShowMessageForAddPictureToOtherPlaylist(fileList, pictureArrayList, fileType, uiBindingData_Clone, selectedPlayList);
                            m_AddFileProcessEvent.Reset();

                            if (fileList.Count < 1)
                            {
                                return false;
                            }
                            FileType addFileType = TemujinBaseUI.GetFileTypeOfFileList(fileList);
                            m_MainUI.SetFileCount(fileList.Count, addFileType);
                            m_MainUI.IsAddingFile = true;
                            preConvertedList = m_ContentsEditor.AddMediaSource(fileList, selectedPlayList, isFromImporter, false, ref newDiscLib);
                        }
                        // Reached for every OK outcome that did not return early. This includes
                        // the PMB path when nothing was added or the limit was hit.
                        isSucceed = true;
                    }
                    else
                    {
                        // When the user cancels the playlist dialog for a batch that mixes
                        // pictures and videos, the video call marks video as cancelled first. The
                        // picture call marks pictures as cancelled only if video was already
                        // cancelled. The PMB add event is signalled once both are cancelled, or
                        // for BDJ, where a single call covers everything.
                        if (m_hasPicture && m_hasVideo)
                        {
                            if (fileType == FileType.VideoData)
                            {
                                m_cancelAddVideo = true;
                            }
                            else if (m_cancelAddVideo && fileType == FileType.StillMap)
                            {
                                m_cancelAddPicture = true;
                            }
                        }
                        else
                        {
                            m_cancelAddVideo = true;
                            m_cancelAddPicture = true;
                        }
                        // The cancel flags are instance fields of the singleton and are cleared
                        // at the start of each content-list add.
                        if (((m_cancelAddPicture && m_cancelAddVideo) || fileType == FileType.VideoData_BDAV) && m_MainUI.IsStartFromPMB)
                        {
                            // The main UI's PMB add event is signalled only when the add was
                            // started from PMB.
                            m_MainUI.SetAddContentsFromPMBEvent();
                        }
                    }
                }
                else
                {
                    // With a given name, the snapshot is searched for an exact match, and no
                    // dialog, duplicate warning or unsupported check runs. If several playlists
                    // share the name, the last one is used. If none matches, the method returns
                    // false.
                    for (int i = 0; i < uiBindingData_Clone.Count; i++)
                    {
                        if (playListName == uiBindingData_Clone[i].Name)
                        {
                            selectedPlayList = uiBindingData_Clone[i];
                        }
                    }
                    if (selectedPlayList != null)
                    {
                        FileType addFileType = TemujinBaseUI.GetFileTypeOfFileList(fileList);
                        m_MainUI.SetFileCount(fileList.Count, addFileType);
                        m_MainUI.IsAddingFile = true;
                        preConvertedList = m_ContentsEditor.AddMediaSource(fileList, selectedPlayList, isFromImporter, false, ref newDiscLib);
                        isSucceed = true;
                    }
                }
                if (isSucceed == true)
                {
                    bool userCancelConvert = false;
                    int notConvertedForProperty = 0;
                    // Conversion runs only when the editor reports that conversion is needed and
                    // there is something to convert. Files skipped for their properties are
                    // subtracted from the progress count.
                    if (newDiscLib == SourceAddError.NeedConvertMid && (preConvertedList != null && preConvertedList.Count > 0))
                    {
                        m_MainUI.StartMidFileConvert(preConvertedList, FromType.FromAddFile);
                        // Converted files go to the same playlist as the add. On the PMB path
                        // newDiscLib stays None, so this branch is never reached with a null
                        // playlist from there.
                        m_ContentsEditor.AddConvertedMediaSource(preConvertedList, selectedPlayList);
                        userCancelConvert = m_MainUI.IsCancelConvert(fileList, preConvertedList, ref notConvertedForProperty);
                    }
                    if (!userCancelConvert)
                    {
                        if (m_MainUI.IsAddingFile)
                        {
                            FileType addFileType = TemujinBaseUI.GetFileTypeOfFileList(fileList);
                            if (isAdd2MutiPlaylist)
                            {
                                // For a multi-playlist add, the list can hold both paths and
                                // MediaFileProperty entries for the same file, so the count is
                                // deduplicated by full path before the progress is shown.
                                int fileListCount = GetFileListCount(fileList);
                                // The deduplicated count replaces the count set before the add.
                                m_MainUI.SetFileCount(fileListCount, addFileType);
                                m_MainUI.DelegateShowProgressDialog((fileListCount - notConvertedForProperty), addFileType, ProgressType.AddFile);
                                isAdd2MutiPlaylist = false;
                            }
                            else
                            {
                                m_MainUI.DelegateShowProgressDialog((fileList.Count - notConvertedForProperty), addFileType, ProgressType.AddFile);
                            }
                        }
                    }
                    else
                    {
                        m_MainUI.IsAddingFile = false;
                        return false;
                    }
                }
                return isSucceed;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Inverts the label map from label to files into file to labels. For example, labels A:
        /// [f1, f2] and B: [f1] with fileList [f1, f2, f3] give f1: [A, B], f2: [A] and f3: [the
        /// unlabelled name]. Both the label entries and the fileList items are read as strings.
        /// </summary>
        private Dictionary<string, ArrayList> ConvertDictionary(ArrayList fileList, Dictionary<string, ArrayList> srcDictionary)
        {
            Dictionary<string, ArrayList> newDictionary = new Dictionary<string, ArrayList>();
            int i;
            foreach (string key in srcDictionary.Keys)
            {
                for (i = 0; i < srcDictionary[key].Count; i++)
                {
                    string value = srcDictionary[key][i] as string;
                    // A label name is appended once for each time the file appears under it, so a
                    // file listed twice under one label gets that label twice.
                    if (newDictionary.ContainsKey(value))
                    {
                        newDictionary[value].Add(key);
                    }
                    else
                    {
                        newDictionary.Add(value, new ArrayList());
                        newDictionary[value].Add(key);
                    }
                }
            }

            string unLabelPlaylistDefaultName = m_StringLoader.GetString(ID_UNLABEL_CONTENT_PLAYLIST_NAME);
            for (i = 0; i < fileList.Count; i++)
            {
                string key = fileList[i] as string;
                // A file that appears under some label keeps only its labels. The unlabelled name
                // goes only to files that no label mentions.
                if (!newDictionary.ContainsKey(key))
                {
                    newDictionary.Add(key, new ArrayList());
                    newDictionary[key].Add(unLabelPlaylistDefaultName);
                }
            }

            return newDictionary;
        }

        /// <summary>
        /// Runs the duplicate checks for a PMB label add and lets the user decide for each media
        /// type, changing fileList in place. It returns without any check if the UI or the editor
        /// is not set.
        /// </summary>
        private void ShowOverMaterial(ArrayList fileList, Dictionary<string, ArrayList> dictionary)
        {
            if (m_MainUI == null || m_ContentsEditor == null)
            {
                return;
            }
            ArrayList pictureList = new ArrayList();
            ArrayList movieList = new ArrayList();
            // Files that are neither video nor picture go into neither list and are never checked
            // for duplicates.
            DivisionMovieAndPicture(fileList, pictureList, movieList);
            ArrayList samePicture = null;
            ArrayList samePictureProperty = null;
            ArrayList sameMovie = null;
            ArrayList sameMoviewProperty = null;

            ObservableCollection<PlaylistData> playlistData1;
            ObservableCollection<PlaylistData> playlistData2;
            if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
            {
                playlistData1 = m_ContentsEditor.GetUIBindingData(FileType.VideoData_BDAV);
                // The first pass searches each file's own label playlists. The path lists choose
                // the dialog text and count, and the property lists are what a Yes answer puts
                // back.
                samePicture = SearchSameFile(pictureList, dictionary, playlistData1, true, false);
                sameMovie = SearchSameFile(movieList, dictionary, playlistData1, true, false);
                samePictureProperty = SearchSameFile(pictureList, dictionary, playlistData1, true, true);
                sameMoviewProperty = SearchSameFile(movieList, dictionary, playlistData1, true, true);
                // For each type, duplicates are checked first within the file's own labelled
                // playlists, then within all other playlists. Each check can shrink the file list.
                ShowOverPicture(fileList, pictureList, samePicture, samePictureProperty, true);
                ShowOverMoive(fileList, movieList, sameMovie, sameMoviewProperty, true);
                // The second pass uses the picture and movie lists as the first pass left them, so
                // a file handled there is not asked about again.
                samePicture = SearchSameFile(pictureList, dictionary, playlistData1, false, false);
                sameMovie = SearchSameFile(movieList, dictionary, playlistData1, false, false);
                samePictureProperty = SearchSameFile(pictureList, dictionary, playlistData1, false, true);
                sameMoviewProperty = SearchSameFile(movieList, dictionary, playlistData1, false, true);
                ShowOverPicture(fileList, pictureList, samePicture, samePictureProperty, false);
                ShowOverMoive(fileList, movieList, sameMovie, sameMoviewProperty, false);
            }
            else
            {
                playlistData1 = m_ContentsEditor.GetUIBindingData(FileType.StillMap);
                playlistData2 = m_ContentsEditor.GetUIBindingData(FileType.VideoData);
                samePicture = SearchSameFile(pictureList, dictionary, playlistData1, true, false);
                sameMovie = SearchSameFile(movieList, dictionary, playlistData2, true, false);
                samePictureProperty = SearchSameFile(pictureList, dictionary, playlistData1, true, true);
                sameMoviewProperty = SearchSameFile(movieList, dictionary, playlistData2, true, true);
                ShowOverPicture(fileList, pictureList, samePicture, samePictureProperty, true);
                ShowOverMoive(fileList, movieList, sameMovie, sameMoviewProperty, true);
                samePicture = SearchSameFile(pictureList, dictionary, playlistData1, false, false);
                sameMovie = SearchSameFile(movieList, dictionary, playlistData2, false, false);
                samePictureProperty = SearchSameFile(pictureList, dictionary, playlistData1, false, true);
                sameMoviewProperty = SearchSameFile(movieList, dictionary, playlistData2, false, true);
                ShowOverPicture(fileList, pictureList, samePicture, samePictureProperty, false);
                ShowOverMoive(fileList, movieList, sameMovie, sameMoviewProperty, false);
            }
        }

        /// <summary>
        /// 获取添加的文件列表中同名的文件
        /// </summary>
        /// <param name="fileList">原文件列表</param>
        /// <param name="dictionary">当前所有字典描述表</param>
        /// <param name="uiBindingData">UI绑定的播放列表数据</param>
        /// <param name="isInPlaylist">若为true,检查PlayList中是否已有相同文件；若为false,检查其他Playist中是否有相同文件</param>
        /// <param name="isProperty">若为true,返回播放列表中的相同文件的MediaFileProperty属性列表；若为false,返回原文件同名列表</param>
        /// <returns>返回同名文件列表</returns>
        private ArrayList SearchSameFile(ArrayList fileList, Dictionary<string, ArrayList> dictionary, ObservableCollection<PlaylistData> uiBindingData, bool isInPlaylist, bool isProperty)
        {
            // In the own-playlist check one file can yield several property entries, one for each
            // of its label playlists that holds it, while the path list holds the file once. For
            // example, f1 found in label playlists A and B gives paths [f1] and properties [A's
            // entry, B's entry]. The other-playlist check yields at most one entry per file, and
            // any null input gives null.
            if (fileList == null || dictionary == null || uiBindingData == null)
            {
                return null;
            }

            ArrayList sameFile = new ArrayList();
            for (int i = 0; i < fileList.Count; i++)
            {
                bool isExist = false;
                object propertyOfplaylistContent = null;
                ArrayList propertyOfplaylistContentArray = null;
                string filePath = fileList[i] as string;

                // The map must contain every path passed in, otherwise the indexer throws.
                // ConvertDictionary ensures this for the PMB path.
                ArrayList fileDictionary = dictionary[filePath];
                if (isInPlaylist)
                {
                    propertyOfplaylistContentArray = IsExistInPlaylistCollection(filePath, fileDictionary, uiBindingData);
                    isExist = propertyOfplaylistContentArray != null && propertyOfplaylistContentArray.Count > 0 ? true : false;
                    if (isExist)
                    {
                        if (isProperty)
                        {
                            sameFile.AddRange(propertyOfplaylistContentArray);
                        }
                        else
                        {
                            sameFile.Add(filePath);
                        }
                    }
                }
                else
                {
                    propertyOfplaylistContent = IsExistInOtherPlaylistCollection(filePath, fileDictionary, uiBindingData);
                    isExist = propertyOfplaylistContent != null ? true : false;
                    if (isExist)
                    {
                        if (isProperty)
                        {
                            sameFile.Add(propertyOfplaylistContent);
                        }
                        else
                        {
                            sameFile.Add(filePath);
                        }
                    }

                }
            }
            return sameFile;
        }

        /// <summary>
        /// 判断一个文件是否在指定的PlayLsit中存在
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="playlistArrayList">PlayList名称的集合</param>
        /// <param name="uiBindingData">UI绑定的播放列表</param>
        /// <returns>返回存在的MediaFileProperty集合</returns>
        private ArrayList IsExistInPlaylistCollection(string filePath, ArrayList playlistArrayList, ObservableCollection<PlaylistData> uiBindingData)
        {
            // Returns an empty list, not null, when the inputs are valid and nothing matches. If
            // several playlists share a label name, the last of them in the collection decides,
            // because each name match overwrites the previous result.
            ArrayList propertyCollection = null;
            if (!string.IsNullOrEmpty(filePath) && playlistArrayList != null && uiBindingData != null)
            {
                propertyCollection = new ArrayList();
                for (int i = 0; i < playlistArrayList.Count; i++)
                {
                    object propertyOfplaylistContent = null;
                    string playlistName = playlistArrayList[i] as string;
                    for (int j = 0; j < uiBindingData.Count; j++)
                    {
                        if (uiBindingData[j] != null && playlistName == uiBindingData[j].Name)
                        {
                            propertyOfplaylistContent = IsExistInPlaylist(filePath, uiBindingData[j].ContentsData);
                        }
                    }
                    if (propertyOfplaylistContent != null)
                    {
                        propertyCollection.Add(propertyOfplaylistContent);
                    }
                }
            }
            return propertyCollection;
        }

        /// <summary>
        /// 判断一个文件是否在其他PlayList中存在
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="playlistArrayList">PlayList名称的集合</param>
        /// <param name="uiBindingData">UI绑定的播放列表</param>
        /// <returns>返回存在的MediaFileProperty</returns>
        private object IsExistInOtherPlaylistCollection(string filePath, ArrayList playlistArrayList, ObservableCollection<PlaylistData> uiBindingData)
        {
            object propertyOfplaylistContent = null;
            if (!string.IsNullOrEmpty(filePath) && playlistArrayList != null && uiBindingData != null)
            {
                // The search stops at the first playlist not named for this file that contains it,
                // so only one match is returned for each file.
                for (int i = 0; i < uiBindingData.Count; i++)
                {
                    // A playlist counts as other when its name is not among the file's label
                    // names. Null entries are skipped.
                    bool IsOtherPlaylist = true;
                    if (uiBindingData[i] != null)
                    {
                        for (int j = 0; j < playlistArrayList.Count; j++)
                        {
                            string playlistName = playlistArrayList[j] as string;
                            if (playlistName == uiBindingData[i].Name)
                            {
                                IsOtherPlaylist = false;
                            }
                        }

                        if (IsOtherPlaylist)
                        {
                            propertyOfplaylistContent = IsExistInPlaylist(filePath, uiBindingData[i].ContentsData);
                        }
                        if (propertyOfplaylistContent != null)
                        {
                            break;
                        }
                    }
                }
            }
            return propertyOfplaylistContent;
        }

        /// <summary>
        /// 判断文件在播放列表中是否存在
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="playlistContent">文件属性集合</param>
        /// <returns>属性存在的集合头</returns>
        private object IsExistInPlaylist(string filePath, ObservableCollection<MediaFileProperty> playlistContent)
        {
            // Returns the first entry whose path equals filePath, compared case-sensitively. It
            // returns null when nothing matches or when either input is empty.
            object propertyOfplaylistContent = null;
            if (!string.IsNullOrEmpty(filePath) && playlistContent != null)
            {
                for (int i = 0; i < playlistContent.Count; i++)
                {
                    if (playlistContent[i] != null)
                    {
                        // A converted item is matched by its path before conversion, because its
                        // full path then points to the converted output.
                        if (!string.IsNullOrEmpty(playlistContent[i].PreConvertedPath))
                        {
                            if (filePath == playlistContent[i].PreConvertedPath)
                            {
                                propertyOfplaylistContent = playlistContent[i];
                                break;
                            }
                        }
                        else
                        {
                            if (filePath == playlistContent[i].FileFullPath)
                            {
                                propertyOfplaylistContent = playlistContent[i];
                                break;
                            }
                        }
                    }
                }
            }
            return propertyOfplaylistContent;
        }

        /// <summary>
        /// Appends to lists supplied by the caller and leaves them untouched when no media file
        /// manager is available. Items are read as strings, so a non-string item is passed to the
        /// checks as null.
        /// </summary>
        private void DivisionMovieAndPicture(ArrayList fileList, ArrayList pictureList, ArrayList movieList)
        {
            if (m_MediaFileManager == null)
            {
                return;
            }
            for (int i = 0; i < fileList.Count; i++)
            {
                string filePath = fileList[i] as string;
                if (m_MediaFileManager.IsVideo(filePath))
                {
                    movieList.Add(fileList[i]);
                }
                else if (m_MediaFileManager.IsPicture(filePath))
                {
                    pictureList.Add(fileList[i]);
                }
            }
        }

        /// <summary>
        /// 提示图片重复窗体
        /// </summary>
        /// <param name="fileList">原文件列表</param>
        /// <param name="pictureList">图片文件列表</param>
        /// <param name="samePicture">重复的文件列表</param>
        /// <param name="samePictureProperty">重复的文件的属性列表</param>
        /// <param name="isInPlaylist">是否是在播放列表中的图片,true为播放列表中,false非播放列表中</param>
        private void ShowOverPicture(ArrayList fileList, ArrayList pictureList, ArrayList samePicture, ArrayList samePictureProperty, bool isInPlaylist)
        {
            // Shows at most one duplicate-picture dialog for the whole set, then rewrites fileList
            // and pictureList according to the answer. samePictureProperty must be non-null
            // whenever the answer is Yes, because it is then read without a check.
            if (fileList == null || pictureList == null || samePicture == null)
            {
                return;
            }
            if (samePicture.Count == 0)
            {
                return;
            }
            string message = null;
            MessageBoxResult dialogResult = MessageBoxResult.None;
            bool isShow = true;
            // A stored "do not show again" answer skips the dialog. The No key is read second, so
            // if both keys are stored, No wins.
            if (!ReadRegeditShowMessage(regeditorKeyYes))
            {
                dialogResult = MessageBoxResult.Yes;
                isShow = false;
            }
            if (!ReadRegeditShowMessage(regeditorKeyNo))
            {
                dialogResult = MessageBoxResult.No;
                isShow = false;
            }

            if (isShow)
            {
                ContentEditMesBox dialogBox = new ContentEditMesBox();
                // One duplicate gets the single-picture text with Yes and No buttons. Several
                // duplicates get a message listing up to ten names, a third button and a window
                // the user can close.
                if (samePicture.Count == 1)
                {
                    dialogBox.Mode = ContentEditMesBox.DialogMode.Picture;
                    if (isInPlaylist)
                    {
                        message = m_StringLoader.GetString(ID_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST);
                    }
                    else
                    {
                        message = m_StringLoader.GetString(ID_CAUTION_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST);
                    }
                    dialogBox.SetButtonContent(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_YES), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_NO), string.Empty);
                }
                else
                {
                    dialogBox.Mode = ContentEditMesBox.DialogMode.Pictures;
                    if (isInPlaylist)
                    {
                        message = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST), ConvertFileListToString(samePicture));
                    }
                    else
                    {
                        message = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST), ConvertFileListToString(samePicture));
                    }
                    dialogBox.SetButtonContent(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_YES), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_NO), m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE));
                    dialogBox.IsCanClose = true;
                }
                dialogBox.SetDialogTitle(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE));
                dialogBox.SetDialogContent(message, string.Empty, m_StringLoader.GetString(ID_DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN), string.Empty);

                m_MainUI.ShowChildDialog(dialogBox);
                dialogResult = dialogBox.EditMesBoxResult;
                // The checkbox is remembered only for Yes or No, so a cancel or a close is never
                // stored.
                if (dialogResult == MessageBoxResult.Yes)
                {
                    if (dialogBox.EditMesBoxIsCheck)
                    {
                        WriteRegeditShowMessage(false, regeditorKeyYes);
                    }
                }
                else if (dialogResult == MessageBoxResult.No)
                {
                    if (dialogBox.EditMesBoxIsCheck)
                    {
                        WriteRegeditShowMessage(false, regeditorKeyNo);
                    }
                }
            }
            // Every duplicate is removed from both lists first, whatever the answer. Yes then
            // appends the existing playlist entries (MediaFileProperty objects) in place of the
            // raw paths, and No keeps the list without the duplicates.
            for (int i = 0; i < samePicture.Count; i++)
            {
                fileList.Remove(samePicture[i]);
                pictureList.Remove(samePicture[i]);
            }
            if (dialogResult == MessageBoxResult.Yes)
            {
                for (int i = 0; i < samePictureProperty.Count; i++)
                {
                    // The appended entries are MediaFileProperty objects, not paths. They can
                    // outnumber the removed paths when one picture sits in several label
                    // playlists.
                    fileList.Add(samePictureProperty[i]);
                }
            }
            else if (dialogResult == MessageBoxResult.No)
            {
                return;
            }
            else
            {
                // For example, with three pictures in the batch, one duplicate and a cancel
                // answer, the duplicate is removed first and then the other two, so no picture
                // from the batch is added.
                for (int i = 0; i < pictureList.Count; i++)
                {
                    fileList.Remove(pictureList[i]);
                }
                pictureList.Clear();
            }
        }

        /// <summary>
        /// 提示视频重复窗体
        /// </summary>
        /// <param name="fileList">原文件列表</param>
        /// <param name="movieList">视频文件列表</param>
        /// <param name="sameMovie">重复的文件列表</param>
        /// <param name="sameMovieProperty">重复的文件的属性列表</param>
        /// <param name="isInPlaylist">是否是在播放列表中的视频,true为播放列表中,false非播放列表中</param>
        private void ShowOverMoive(ArrayList fileList, ArrayList movieList, ArrayList sameMovie, ArrayList sameMovieProperty, bool isInPlaylist)
        {
            // Unlike the picture dialog, no remembered answer is read, so this dialog opens
            // whenever duplicates are found. Both the path list and the property list must be
            // non-empty for it to open.
            if (fileList == null || movieList == null || sameMovie == null || sameMovieProperty == null)
            {
                return;
            }
            if (sameMovie.Count == 0 || sameMovieProperty.Count == 0)
            {
                return;
            }
            ContentEditMesBox dialogBox = new ContentEditMesBox();
            string message = null;
            MessageBoxResult dialogResult = MessageBoxResult.None;
            if (sameMovie.Count == 1)
            {
                dialogBox.Mode = ContentEditMesBox.DialogMode.Video;
                if (isInPlaylist)
                {
                    // The single-movie dialog takes the title, the message, the checkbox text and
                    // the checkbox note, and gets only Yes and No buttons.
                    dialogBox.SetTitleAndMessage(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECKNOTE));
                }
                else
                {
                    dialogBox.SetTitleAndMessage(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_OTHER_PLAYLIST), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECKNOTE));
                }
                dialogBox.SetBtnContent(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_YES), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_NO));
            }
            else
            {
                dialogBox.Mode = ContentEditMesBox.DialogMode.Videos;
                if (isInPlaylist)
                {
                    // Both several-movie variants use the same formatted file list. Only the
                    // second message argument differs between the own-playlist and other-playlist
                    // cases.
                    message = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_TEXT), ConvertFileListToString(sameMovie));
                    dialogBox.SetTitleAndMessage(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE), m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_SAME_PLAYLIST), message, m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECKNOTE));
                }
                else
                {
                    message = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_TEXT), ConvertFileListToString(sameMovie));
                    dialogBox.SetTitleAndMessage(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE), m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_OTHER_PLAYLIST), message, m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECKNOTE));
                }
                dialogBox.SetButtonContent(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_YES), m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_NO), m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE));
                dialogBox.IsCanClose = true;
            }

            m_MainUI.ShowChildDialog(dialogBox);
            dialogResult = dialogBox.EditMesBoxResult;

            // Yes with the checkbox unticked appends the existing MediaFileProperty entries. Yes
            // with the checkbox ticked appends the original paths again, so the file is added as a
            // new item. No keeps the list without the duplicates. Any other result drops all
            // remaining movies from the batch.
            for (int i = 0; i < sameMovie.Count; i++)
            {
                fileList.Remove(sameMovie[i]);
                movieList.Remove(sameMovie[i]);
            }
            if (dialogResult == MessageBoxResult.Yes)
            {
                if (!dialogBox.EditMesBoxIsCheck)
                {
                    for (int i = 0; i < sameMovieProperty.Count; i++)
                    {
                        fileList.Add(sameMovieProperty[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < sameMovie.Count; i++)
                    {
                        fileList.Add(sameMovie[i]);
                    }
                }
            }
            else if (dialogResult == MessageBoxResult.No)
            {
                return;
            }
            else
            {
                for (int i = 0; i < movieList.Count; i++)
                {
                    fileList.Remove(movieList[i]);
                }
                movieList.Clear();
            }
        }
        /// <summary>
        /// 将ArrayList中的文件转化为显示字符串
        /// </summary>
        /// <param name="fileList">存储文件名的ArrayList</param>
        /// <returns>转化为的字符串</returns>
        private string ConvertFileListToString(ArrayList fileList)
        {
            // Builds a newline-separated list of names for a dialog message. For example, 12 names
            // give the first 10 lines followed by one "..." line. A null list gives an empty
            // string, and so does an exception while building, such as a null item.
            try
            {
                string result = string.Empty;
                if (fileList != null)
                {
                    StringBuilder tempResultSb = new StringBuilder();
                    for (int i = 0; i < fileList.Count; i++)
                    {
                        // At most 10 names are listed. An eleventh or later name becomes a single
                        // "..." line.
                        if (i < 10)
                        {
                            tempResultSb.Append(fileList[i].ToString());
                            tempResultSb.Append("\n");
                        }
                        else
                        {
                            tempResultSb.Append("...");
                            tempResultSb.Append("\n");
                            break;
                        }
                    }
                    result = tempResultSb.ToString();
                }
                return result;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 从注册表读取指定变量值
        /// </summary>
        /// <param name="key">要读取的变量名</param>
        /// <returns>读取到的变量值</returns>
        private bool ReadRegeditShowMessage(string key)
        {
            // True means the dialog should still be shown. A missing or empty value keeps that
            // default, so a dialog is skipped only after false has been stored.
            bool result = true;
            RegistryEditor regedit = new RegistryEditor();
            string value = regedit.ReadValue(PelvovanProject.ctde, TemujinModule.UI, key);
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    // The stored value is parsed as a 16-bit integer and any nonzero value means
                    // true. If the value cannot be parsed, the default of true (show the message)
                    // is kept.
                    result = Convert.ToBoolean(Convert.ToInt16(value));
                }
                catch
                {
                }
            }
            return result;
        }
        /// <summary>
        /// 向指定变量名写入变量值
        /// </summary>
        /// <param name="isNotShowMessage">来自窗口的变量值</param>
        /// <param name="key">变量名</param>
        private void WriteRegeditShowMessage(bool isNotShowMessage, string key)
        {
            RegistryEditor regedit = new RegistryEditor();
            // The flag is stored as 0 or 1. Callers pass false, so the value read back later is
            // false and the dialog is skipped from then on.
            regedit.WriteValue(PelvovanProject.ctde, TemujinModule.UI, key, (int)Convert.ToInt16(isNotShowMessage));
        }

        /// <summary>
        /// 补充fileList没有创建新的播放列表的文件（比如video已存在，而picture不存在）
        /// </summary>
        /// <param name="fileList">原文件列表</param>
        /// <param name="dictionary">当前所有字典描述表</param>
        private void SupplementFileList(ArrayList fileList, Dictionary<string, ArrayList> dictionary)
        {
            // Restores files that the duplicate dialogs replaced with existing playlist entries
            // but that some label playlist still lacks. Only MediaFileProperty entries are
            // examined, and their paths are appended as plain strings. Under BDJ all of them are
            // checked against the mixed playlists; otherwise pictures and movies are each checked
            // against their own playlist type.
            if (fileList == null || fileList.Count == 0)
            {
                return;
            }
            if (dictionary == null)
            {
                return;
            }
            ArrayList fileListPath = NeedCheckFilePath(fileList);

            ObservableCollection<PlaylistData> playlistData1;
            ArrayList needAdd;
            int i;
            string filePath;
            if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
            {
                playlistData1 = m_ContentsEditor.GetUIBindingData(FileType.VideoData_BDAV);
                needAdd = NeedAddFilePath(fileListPath, dictionary, playlistData1);
                for (i = 0; i < needAdd.Count; i++)
                {
                    filePath = needAdd[i] as string;
                    AddUnRepeatFile(filePath, fileList);
                }
            }
            else
            {
                ArrayList pictureList = new ArrayList();
                ArrayList movieList = new ArrayList();
                DivisionMovieAndPicture(fileListPath, pictureList, movieList);
                ObservableCollection<PlaylistData> playlistData2;
                ObservableCollection<PlaylistData> playlistData3;
                playlistData2 = m_ContentsEditor.GetUIBindingData(FileType.StillMap);
                playlistData3 = m_ContentsEditor.GetUIBindingData(FileType.VideoData);
                needAdd = NeedAddFilePath(pictureList, dictionary, playlistData2);
                for (i = 0; i < needAdd.Count; i++)
                {
                    filePath = needAdd[i] as string;
                    AddUnRepeatFile(filePath, fileList);
                }

                ArrayList needAdd2 = NeedAddFilePath(movieList, dictionary, playlistData3);
                for (int j = 0; j < needAdd2.Count; j++)
                {
                    string filePath2 = needAdd2[j] as string;
                    AddUnRepeatFile(filePath2, fileList);
                }
            }
        }

        /// <summary>
        /// 添加没有包含的文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileList"></param>
        private void AddUnRepeatFile(string filePath, ArrayList fileList)
        {
            // Only string entries are compared, so a path present only as a MediaFileProperty is
            // still appended. For example, a list holding the property for a.mp4 and the path
            // b.mp4 gets a.mp4 added as a string. This is how one file can appear in the list in
            // both forms.
            bool isInFileList = false;
            for (int i = 0; i < fileList.Count; i++)
            {
                string aFilePath = fileList[i] as string;
                if (aFilePath == filePath)
                {
                    isInFileList = true;
                    break;
                }
            }
            if (!isInFileList)
            {
                fileList.Add(filePath);
            }
        }

        /// <summary>
        /// 和NeedAddFilePath方法配合使用，过滤掉重复的文件，获取不重复的文件路径列表
        /// </summary>
        /// <param name="fileList">文件列表</param>
        /// <returns></returns>
        private ArrayList NeedCheckFilePath(ArrayList fileList)
        {
            ArrayList needCheckFilePath = new ArrayList();
            for (int i = 0; i < fileList.Count; i++)
            {
                // Only MediaFileProperty entries are collected, deduplicated by full path. Plain
                // path strings in the list are ignored here.
                MediaFileProperty fileProperty = fileList[i] as MediaFileProperty;
                if (fileProperty != null)
                {
                    string filePath = fileProperty.FileFullPath;
                    AddUnRepeatFile(filePath, needCheckFilePath);
                }
            }
            return needCheckFilePath;
        }

        /// <summary>
        /// 获取需要添加到其他播放列表的文件的路径
        /// </summary>
        /// <param name="fileList">原文件列表</param>
        /// <param name="dictionary">文件字典表</param>
        /// <param name="uiBindingData">条件播放列表</param>
        /// <returns>返回需要添加的文件路径列表</returns>
        private ArrayList NeedAddFilePath(ArrayList fileList, Dictionary<string, ArrayList> dictionary, ObservableCollection<PlaylistData> uiBindingData)
        {
            // Returns each qualifying path once. Each path is looked up in the map with its
            // indexer, so it has to be a key there.
            ArrayList needAddFile = new ArrayList();
            for (int i = 0; i < fileList.Count; i++)
            {
                // For each file, its labelled playlists are checked in order. The file is marked
                // for adding as soon as one of them does not exist yet or does not contain it.
                string filePath = fileList[i] as string;
                ArrayList fileDictionary = dictionary[filePath];
                for (int j = 0; j < fileDictionary.Count; j++)
                {
                    string playlistName = fileDictionary[j] as string;
                    PlaylistData curPlaylistData = PlaylistIsExist(playlistName, uiBindingData);

                    if (curPlaylistData == null)
                    {
                        AddUnRepeatFile(filePath, needAddFile);
                        break;
                    }
                    else
                    {
                        object isInPlaylist = IsExistInPlaylist(filePath, curPlaylistData.ContentsData);
                        if (isInPlaylist == null)
                        {
                            AddUnRepeatFile(filePath, needAddFile);
                            break;
                        }
                    }

                }
            }
            return needAddFile;
        }

        /// <summary>
        /// 根据播放列表名称判断在UI绑定的媒体文件中是否存在该playlist
        /// </summary>
        /// <param name="playlistName">播放列表名称</param>
        /// <param name="uiBindingData">UI绑定的播放列表</param>
        /// <returns>若存在返回该播放列表，反之则返回Null</returns>
        private PlaylistData PlaylistIsExist(string playlistName, ObservableCollection<PlaylistData> uiBindingData)
        {
            // Returns the first playlist whose name matches exactly, or null when no playlist has
            // that name.
            PlaylistData reVal = null;
            foreach (PlaylistData aPlaylist in uiBindingData)
            {
                if (aPlaylist.Name == playlistName)
                {
                    reVal = aPlaylist;
                    break;
                }
            }
            return reVal;
        }

        /// <summary>
        /// 获取添加文件的总数（除去相同的文件）
        /// </summary>
        /// <param name="fileList">原文件列表</param>
        /// <returns>添加文件的总数（除去相同的文件）</returns>
        private int GetFileListCount(ArrayList fileList)
        {
            // Counts distinct paths. A string counts by its own value and a MediaFileProperty by
            // its full path. For example, ["a", the property of a, "b"] gives 2. Items of any
            // other type all count as one shared empty path.
            List<string> removeSamefilepath = new List<string>();
            for (int i = 0; i < fileList.Count; i++)
            {
                string curFilePath = string.Empty;
                if (fileList[i] is string)
                {
                    curFilePath = fileList[i] as string;
                }
                else if (fileList[i] is MediaFileProperty)
                {
                    curFilePath = (fileList[i] as MediaFileProperty).FileFullPath;
                }
                bool isDifferent = false;
                for (int j = 0; j < removeSamefilepath.Count; j++)
                {
                    if (removeSamefilepath[j] == curFilePath)
                    {
                        isDifferent = true;
                        break;
                    }
                }
                if (!isDifferent)
                {
                    removeSamefilepath.Add(curFilePath);
                }
            }
            return removeSamefilepath.Count;
        }
        /// <summary>
        /// Fills folderInFo with the trimmed folder name and the folder's loose media files split
        /// by type. When the whole folder is scanned, it also adds the media files of a single
        /// subfolder. It then sets the state, and returns false only for an empty name, a folder
        /// that does not exist, or an exception.
        /// </summary>
        private bool AnalyzeFolderInFo(ArrayList filelist, string forderName, ref FolderInFormation folderInFo)
        {
            try
            {
                int mediaFileNumInFolder = 0;
                if (string.IsNullOrEmpty(forderName))
                {
                    return false;
                }
                DirectoryInfo dirInfo = new DirectoryInfo(forderName);
                if (!dirInfo.Exists)
                {
                    return false;
                }
                // Only the last segment of the path is kept, and this becomes the name of any new
                // folder playlist.
                forderName = dirInfo.Name;
                // Trims the folder name one character at a time until its byte count in the system
                // default encoding is at most 40, so a multi-byte name is cut by bytes and not by
                // characters. For example, a 30-character name whose characters take 2 bytes each
                // (60 bytes) is cut to 20 characters.
                while (Encoding.Default.GetByteCount(forderName.Substring(0, forderName.Length)) > 40)
                {
                    // Each step removes one trailing character and measures again. For example, a
                    // name of 41 single-byte characters loses exactly one.
                    forderName = forderName.Substring(0, forderName.Length - 1);
                }

                folderInFo.FolderName = forderName;
                folderInFo.StateOfFolder = FolderState.UnKnown;
                folderInFo.ParentFileList = new ArrayList();
                folderInFo.ParentVideoFileList = new ArrayList();
                folderInFo.ParentPictureFileList = new ArrayList();
                folderInFo.ChildFileList = new ArrayList();
                folderInFo.ChildVideoFileList = new ArrayList();
                folderInFo.ChildPictureFileList = new ArrayList();
                string eachFile = string.Empty;
                // Counts the folder files that appear in the dropped list and are media files.
                int j = 0;
                if (m_MediaFileManager == null)
                {
                    m_MediaFileManager = MediaFileManager.GetInstance();
                }
                // Only the folder's own files are listed here. Subfolder contents are read later,
                // and only when no file list is given.
                FileInfo[] dirFiles = dirInfo.GetFiles();
                if (dirFiles != null)
                {
                    if (filelist != null)
                    {
                        // When a file list is given, only the folder's files that appear in that
                        // list, by exact ordinal path comparison, are counted. If some listed item
                        // is not a direct media file of the folder, the state becomes
                        // ExistMediaFileAndOneFolder.
                        for (int i = 0; i < dirFiles.Length; i++)
                        {
                            eachFile = dirFiles[i].FullName;
                            for (int k = 0; k < filelist.Count; k++)
                            {
                                if (string.Compare(eachFile, filelist[k].ToString()) == 0)
                                {
                                    if (m_MediaFileManager.IsVideo(eachFile))
                                    {
                                        folderInFo.ParentVideoFileList.Add(eachFile);
                                        folderInFo.ParentFileList.Add(eachFile);
                                        j++;
                                        break;
                                    }
                                    else if (m_MediaFileManager.IsPicture(eachFile))
                                    {
                                        folderInFo.ParentPictureFileList.Add(eachFile);
                                        folderInFo.ParentFileList.Add(eachFile);
                                        j++;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < dirFiles.Length; i++)
                        {
                            eachFile = dirFiles[i].FullName;
                            if (m_MediaFileManager.IsVideo(eachFile))
                            {
                                folderInFo.ParentVideoFileList.Add(eachFile);
                                folderInFo.ParentFileList.Add(eachFile);
                            }
                            else if (m_MediaFileManager.IsPicture(eachFile))
                            {
                                folderInFo.ParentPictureFileList.Add(eachFile);
                                folderInFo.ParentFileList.Add(eachFile);
                            }
                        }
                    }
                }

                if (filelist != null)
                {
                    // For example, a list of 3 dropped items of which 2 are media files in this
                    // folder gives a count of 2, not 3, so the state is
                    // ExistMediaFileAndOneFolder. A path listed twice is matched only once, which
                    // also leaves the count below the list size.
                    if (j == filelist.Count)
                    {
                        folderInFo.StateOfFolder = FolderState.JustExistMediaFile;
                    }
                    else
                    {
                        folderInFo.StateOfFolder = FolderState.ExistMediaFileAndOneFolder;
                    }
                }
                else
                {
                    // Only when exactly one subfolder exists are its files scanned. With several
                    // subfolders none of their files are read.
                    DirectoryInfo[] childDirs = dirInfo.GetDirectories();
                    if (childDirs.Length == 1)
                    {
                        // Only the direct files of that single subfolder are read. Deeper folders
                        // are not searched.
                        FileInfo[] childFiles = childDirs[0].GetFiles();
                        if (childFiles.Length > 0)
                        {
                            for (int i = 0; i < childFiles.Length; i++)
                            {
                                eachFile = childFiles[i].FullName;
                                if (m_MediaFileManager.IsVideo(eachFile))
                                {
                                    folderInFo.ChildVideoFileList.Add(eachFile);
                                    folderInFo.ChildFileList.Add(eachFile);
                                }
                                else if (m_MediaFileManager.IsPicture(eachFile))
                                {
                                    folderInFo.ChildPictureFileList.Add(eachFile);
                                    folderInFo.ChildFileList.Add(eachFile);
                                }
                            }
                        }
                    }
                    // With no loose media files, the subfolders decide between NoMediaFile,
                    // HiddenFolder and the folder-only states.
                    if (folderInFo.ParentFileList.Count < 1)
                    {
                        if (childDirs.Length < 1)
                        {
                            folderInFo.StateOfFolder = FolderState.NoMediaFile;
                        }
                        else if (childDirs.Length == 1)
                        {
                            // A subfolder is treated as hidden only when its attributes are
                            // exactly Hidden plus Directory. Any extra attribute, such as System,
                            // makes it count as a visible subfolder.
                            if (childDirs[0].Attributes == (FileAttributes.Hidden | FileAttributes.Directory))
                            {
                                // With a HiddenFolder state, the single-folder add paths do
                                // nothing and return false.
                                folderInFo.StateOfFolder = FolderState.HiddenFolder;
                            }
                            else if (folderInFo.ChildFileList.Count < 1)
                            {
                                folderInFo.StateOfFolder = FolderState.NoMediaFile;
                            }
                            else
                            {
                                folderInFo.StateOfFolder = FolderState.JustExistOneFolder;
                            }
                        }
                        else
                        {
                            // This counter holds visible subfolders, not media files. With none
                            // visible the state is HiddenFolder, with one it is
                            // JustExistOneFolder, and with more it is JustExistMultiFolder.
                            for (int k = 0; k < childDirs.Length; k++)
                            {
                                if (childDirs[k].Attributes != (FileAttributes.Hidden | FileAttributes.Directory))
                                {
                                    mediaFileNumInFolder++;
                                }
                            }
                            if (mediaFileNumInFolder == 0)
                            {
                                folderInFo.StateOfFolder = FolderState.HiddenFolder;
                            }
                            if (mediaFileNumInFolder == 1)
                            {
                                folderInFo.StateOfFolder = FolderState.JustExistOneFolder;
                            }
                            else if (mediaFileNumInFolder > 1)
                            {
                                folderInFo.StateOfFolder = FolderState.JustExistMultiFolder;
                            }
                        }
                    }
                    else
                    {
                        // With loose media files present, hidden subfolders are ignored and the
                        // state is JustExistMediaFile. One visible subfolder gives
                        // ExistMediaFileAndOneFolder whether or not it holds media.
                        if (childDirs.Length < 1)
                        {
                            folderInFo.StateOfFolder = FolderState.JustExistMediaFile;
                        }
                        else if (childDirs.Length == 1)
                        {
                            if (childDirs[0].Attributes == (FileAttributes.Hidden | FileAttributes.Directory))
                            {
                                folderInFo.StateOfFolder = FolderState.JustExistMediaFile;
                            }
                            else if (folderInFo.ChildFileList.Count < 1)
                            {
                                folderInFo.StateOfFolder = FolderState.ExistMediaFileAndOneFolder;
                            }
                            else
                            {
                                folderInFo.StateOfFolder = FolderState.ExistMediaFileAndOneFolder;
                            }
                        }
                        else
                        {
                            for (int k = 0; k < childDirs.Length; k++)
                            {
                                if (childDirs[k].Attributes != (FileAttributes.Hidden | FileAttributes.Directory))
                                {
                                    mediaFileNumInFolder++;
                                }
                            }
                            if (mediaFileNumInFolder == 0)
                            {
                                folderInFo.StateOfFolder = FolderState.JustExistMediaFile;
                            }
                            else if (mediaFileNumInFolder == 1)
                            {
                                folderInFo.StateOfFolder = FolderState.ExistMediaFileAndOneFolder;
                            }
                            else if (mediaFileNumInFolder > 1)
                            {
                                folderInFo.StateOfFolder = FolderState.ExistMediaFileAndMultiFolder;
                            }
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns how many more playlists of the type can be created. A null bound collection
        /// counts as zero playlists, and an unknown type, or an exception before the switch, gives
        /// 0. For example, a DVD-Video disc with 3 picture playlists gives 5 - 3 = 2. Every
        /// non-DVD-Video format uses the HDMV limits for video and picture playlists.
        /// </summary>
        private int GetPlayListCountCanAdd(FileType playListType)
        {
            int canAddCount = 0;
            int count = 0;
            ObservableCollection<PlaylistData> playLists = null;
            try
            {
                playLists = null;
                playLists = m_ContentsEditor.GetUIBindingData(playListType);
                if (playLists != null)
                {
                    count = playLists.Count;
                }
                switch (playListType)
                {
                    case FileType.VideoData_BDAV:
                        // This is the limit minus the number of existing playlists. It can be zero
                        // or negative when the format is already full.
                        canAddCount = MAX_COUNT_BDJ - count;
                        break;
                    case FileType.VideoData:
                        if (m_MainUI.ExportFormat == DISC_FORMAT.DVDVIDEO)
                        {
                            canAddCount = MAX_COUNT_DVDVIDEO_VIDEO - count;
                        }
                        else
                        {
                            canAddCount = MAX_COUNT_HDMV_VIDEO - count;
                        }
                        break;
                    case FileType.StillMap:
                        if (m_MainUI.ExportFormat == DISC_FORMAT.DVDVIDEO)
                        {
                            canAddCount = MAX_COUNT_DVDVIDEO_PICTURE - count;
                        }
                        else
                        {
                            canAddCount = MAX_COUNT_HDMV_PICTURE - count;
                        }
                        break;
                    default:
                        break;
                }
                return canAddCount;
            }
            catch
            {
                return canAddCount;
            }
        }


        /// <summary>
        /// Shows an OK-only box without an icon, titled with the application title, and returns
        /// once the user closes it.
        /// </summary>
        private void ShowStructFolderMessage(string messageID)
        {
            // The message box must be shown on the UI thread. A call from another thread is
            // marshalled there with Send priority and waits until it completes.
            if (m_MainUI.Dispatcher.CheckAccess())
            {
                m_MainUI.ShowMessageBox(m_StringLoader.GetString(messageID), m_ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.None);
            }
            else
            {
                m_MainUI.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateShowStructFolderMessage(ShowStructFolderMessage), messageID);
            }
        }

        /// <summary>
        /// Dispatcher.Invoke is used even on the UI thread. With Send priority on the dispatcher's
        /// own thread the delegate runs at once, so the message is always closed before the caller
        /// continues.
        /// </summary>
        private void ShowAddStructFolderMessage(string messageID)
        {
            m_MainUI.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateShowStructFolderMessage(ShowStructFolderMessage), messageID);   
         
        }
        #endregion

        /// <summary>
        /// 添加一个文件夹群
        /// </summary>
        /// <param name="folders">文件夹群</param>
        private bool AddFileByManyFolders(ArrayList folders)
        {
            // Analyses each entry that is a non-empty string naming an existing folder, and skips
            // every other entry without a message. The analysed folders are then added together,
            // with at most one playlist per folder and media type.
            try
            {
                bool isSucceed = false;
                if (folders == null)
                {
                    return isSucceed;
                }
                ArrayList folderInfoList = new ArrayList();
                foreach (object item in folders)
                {
                    string path = item as string;
                    if (!string.IsNullOrEmpty(path))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(path);
                        if (dirInfo.Exists)
                        {
                            FolderInFormation folderInfo = new FolderInFormation();
                            bool isExistMediaFile = AnalyzeFolderInFo(null, path, ref folderInfo);
                            if (isExistMediaFile)
                            {
                                folderInfoList.Add(folderInfo);
                            }
                        }
                    }
                }

                if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
                {
                    isSucceed = AddManyFolderOnBDJ(folderInfoList);
                }
                else
                {
                    isSucceed = AddManyFolderOnHDMVAndDVDVideo(folderInfoList);
                }

                return isSucceed;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 添加文件夹群到BDJ中
        /// </summary>
        /// <param name="folderInfoList">文件夹集体</param>
        private bool AddManyFolderOnBDJ(ArrayList folderInfoList)
        {
            // The child-folder notice is shown at most once for the whole set. A folder whose
            // state is NoMediaFile or HiddenFolder also triggers it.
            try
            {
                bool isSucceed = false;

                // The child-folder warning is informative only. Every analysed folder is still
                // passed on to AddFolders.
                if (GetFoldersStatus(folderInfoList, FolderInfoStatusEnum.HasChildFolder))
                {
                    ShowMessageBoxByID(MessageBoxEnum.ChildFolder, null);
                }

                int playlistCount = GetPlayListCountCanAdd(FileType.VideoData_BDAV);


                isSucceed = AddFolders(folderInfoList);

                return isSucceed;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 添加文件夹群到HDMV和DVDVideo中
        /// </summary>
        /// <param name="folderInfoList">文件夹集体</param>
        private bool AddManyFolderOnHDMVAndDVDVideo(ArrayList folderInfoList)
        {

            // Returns false for a null list. Otherwise it shows the child-folder notice at most
            // once and passes every analysed folder to AddFolders, as the BDJ variant does.
            try
            {
                bool isSucceed = false;
                if (folderInfoList == null)
                {
                    return isSucceed;
                }
                int canAddPlayListPictureCount = GetPlayListCountCanAdd(FileType.StillMap);
                int canAddPlayListVideoCount = GetPlayListCountCanAdd(FileType.VideoData);

                if (GetFoldersStatus(folderInfoList, FolderInfoStatusEnum.HasChildFolder))
                {
                    ShowMessageBoxByID(MessageBoxEnum.ChildFolder, null);
                }
                isSucceed = AddFolders(folderInfoList);

                return isSucceed;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 添加文件夹到播放列表
        /// </summary>
        /// <param name="folderInfoList"></param>
        private bool AddFolders(ArrayList folderInfoList)
        {
            // Combines the loose files of all folders and runs the duplicate warnings once on the
            // combined list. It then filters each folder down to what survived, creates a playlist
            // for each folder and adds everything in one editor call. It returns true once files
            // survive the warnings, even when the playlist limit left no playlist to create.
            try
            {
                if (folderInfoList == null)
                {
                    return false;
                }

                ArrayList parentFileList = new ArrayList();
                ArrayList parentPictureFileList = new ArrayList();
                ArrayList parentVideoFileList = new ArrayList();
                foreach (object item in folderInfoList)
                {
                    FolderInFormation folderInfo = (FolderInFormation)item;
                    // Folders are merged in list order, so the combined list holds the first
                    // folder's files first.
                    parentFileList.AddRange(folderInfo.ParentFileList);
                    parentPictureFileList.AddRange(folderInfo.ParentPictureFileList);
                    parentVideoFileList.AddRange(folderInfo.ParentVideoFileList);
                }

                ObservableCollection<PlaylistData> bdjData = null;
                ObservableCollection<PlaylistData> playlistData1 = null;
                ObservableCollection<PlaylistData> playlistData2 = null;
                if (m_ContentsEditor != null)
                {
                    if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
                    {
                        bdjData = m_ContentsEditor.GetUIBindingData(FileType.VideoData_BDAV);
                        // Here pictures are warned about before movies, the reverse of the order
                        // in AddFullFolderByName.
                        m_MainUI.ShowMessageForAddPictureToOtherPlaylist(parentFileList, parentPictureFileList, FileType.VideoData_BDAV, bdjData, null);
                        m_MainUI.ShowMessageForAddMovieToOtherPlaylist(parentFileList, parentVideoFileList, FileType.VideoData_BDAV, bdjData, null);
                    }
                    else
                    {
                        playlistData1 = m_ContentsEditor.GetUIBindingData(FileType.StillMap);
                        playlistData2 = m_ContentsEditor.GetUIBindingData(FileType.VideoData);
                        m_MainUI.ShowMessageForAddPictureToOtherPlaylist(parentFileList, parentPictureFileList, FileType.StillMap, playlistData1, null);
                        m_MainUI.ShowMessageForAddMovieToOtherPlaylist(parentFileList, parentVideoFileList, FileType.VideoData, playlistData2, null);
                    }
                }

                if (parentFileList.Count < 1) { return false; }
                m_MainUI.CurrentFileList = (ArrayList)parentFileList.Clone();

                // The duplicate warnings may have removed files from the combined list. Each
                // folder's lists are filtered to what remains before the playlists are built.
                for (int i = 0; i < folderInfoList.Count; i++)
                {
                    UpdateFolderInfo((FolderInFormation)folderInfoList[i], parentFileList);
                }

                // The map pairs each new playlist with the list of files it receives.
                Dictionary<PlaylistData, ArrayList> valuePair = CreatePlaylistDictionary(folderInfoList);

                if (valuePair != null && valuePair.Count > 0)
                {
                    // All playlists are filled in one editor call. The adding flag is set right
                    // before it is tested below.
                    m_ContentsEditor.AddMediaSource2MutiPlaylist(valuePair, false, false);
                    m_MainUI.IsAddingFile = true;

                    if (m_MainUI.IsAddingFile)
                    {
                        // The progress count is the size of the combined list after the warnings.
                        m_MainUI.DelegateShowProgressDialog(parentFileList.Count, TemujinBaseUI.GetFileTypeOfFileList(parentFileList), ProgressType.AddFile);
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 根据每个播放列表的的名称和规定的最大个数创建播放列表
        /// </summary>
        /// <param name="folderInfoList"></param>
        /// <returns></returns>
        private Dictionary<PlaylistData, ArrayList> CreatePlaylistDictionary(ArrayList folderInfoList)
        {
            // Creates one playlist per folder under BDJ, or otherwise up to one picture playlist
            // and one video playlist per folder, each named after the folder. For example, on a
            // DVD-Video disc with 4 picture playlists, the first of two picture folders takes the
            // last free slot and the second is skipped. One limit message showing 5 follows the
            // loop.
            if (folderInfoList == null)
            {
                return null;
            }
            Dictionary<PlaylistData, ArrayList> valuePairs = new Dictionary<PlaylistData, ArrayList>();

            bool playlistOver1 = false;
            bool playlistOver2 = false;
            bool playlistOver3 = false;

            if (m_ContentsEditor != null)
            {
                if (m_MainUI.ExportFormat == DISC_FORMAT.BDAV_BDJ)
                {
                    foreach (object item in folderInfoList)
                    {
                        FolderInFormation folderInfo = (FolderInFormation)item;
                        // Folders that lost all their files to the warnings get no playlist.
                        if (folderInfo.ParentFileList.Count > 0)
                        {
                            // The remaining room is recalculated for each folder because each
                            // CreatePlaylist call uses up a slot. Folders beyond the limit are
                            // skipped, and one limit message is shown for each type after the
                            // loop.
                            int playlistCount = GetPlayListCountCanAdd(FileType.VideoData_BDAV);
                            if (playlistCount > 0)
                            {
                                PlaylistData newPlaylist = m_ContentsEditor.CreatePlaylist(FileType.VideoData_BDAV, folderInfo.FolderName, false);
                                valuePairs.Add(newPlaylist, folderInfo.ParentFileList);
                            }
                            else
                            {
                                playlistOver1 = true;
                            }
                        }
                    }
                }
                else
                {
                    foreach (object item in folderInfoList)
                    {
                        FolderInFormation folderInfo = (FolderInFormation)item;
                        if (folderInfo.ParentPictureFileList.Count > 0)
                        {
                            int playlistCount = GetPlayListCountCanAdd(FileType.StillMap);
                            if (playlistCount > 0)
                            {
                                PlaylistData newPlaylist1 = m_ContentsEditor.CreatePlaylist(FileType.StillMap, folderInfo.FolderName, false);
                                // The picture and video playlists both receive the folder's full
                                // file list, not only their own media type.
                                valuePairs.Add(newPlaylist1, folderInfo.ParentFileList);
                            }
                            else
                            {
                                playlistOver2 = true;
                            }
                        }
                        if (folderInfo.ParentVideoFileList.Count > 0)
                        {
                            int playlistCount = GetPlayListCountCanAdd(FileType.VideoData);
                            if (playlistCount > 0)
                            {
                                PlaylistData newPlaylist2 = m_ContentsEditor.CreatePlaylist(FileType.VideoData, folderInfo.FolderName, false);
                                valuePairs.Add(newPlaylist2, folderInfo.ParentFileList);
                            }
                            else
                            {
                                playlistOver3 = true;
                            }
                        }
                    }
                }
            }

            // At most one limit message is shown for each playlist type, however many folders were
            // skipped.
            if (playlistOver1)
            {
                int maxPlaylistCount = GetMaxCountOfPlaylist(FileType.VideoData_BDAV, m_MainUI.ExportFormat);
                object objMaxCount = maxPlaylistCount;
                ShowMessageBoxByID(MessageBoxEnum.PlaylistOver, objMaxCount);
            }

            if (playlistOver2)
            {
                int maxPlaylistCount = GetMaxCountOfPlaylist(FileType.StillMap, m_MainUI.ExportFormat);
                object objMaxCount = maxPlaylistCount;
                ShowMessageBoxByID(MessageBoxEnum.PlaylistOver, objMaxCount);
            }

            if (playlistOver3)
            {
                int maxPlaylistCount = GetMaxCountOfPlaylist(FileType.VideoData, m_MainUI.ExportFormat);
                object objMaxCount = maxPlaylistCount;
                ShowMessageBoxByID(MessageBoxEnum.PlaylistOver, objMaxCount);
            }

            return valuePairs;
        }


        /// <summary>
        /// Keeps, in each of the folder's three lists, only the paths still present in the combined
        /// list after the duplicate warnings.
        /// </summary>
        private void UpdateFolderInfo(FolderInFormation folderInfo, ArrayList fileList)
        {
            UpdateFileList(folderInfo.ParentFileList, fileList);
            UpdateFileList(folderInfo.ParentPictureFileList, fileList);
            UpdateFileList(folderInfo.ParentVideoFileList, fileList);
        }

        /// <summary>
        /// 更新各个文件列表的内容，主要是过滤重复的文件
        /// </summary>
        /// <param name="targetList"></param>
        /// <param name="fileList"></param>
        private void UpdateFileList(ArrayList targetList, ArrayList fileList)
        {
            // A target path survives if any entry equals it, either a string or a
            // MediaFileProperty's full path. For example, target [a, b, c] with fileList ["a", the
            // property of c] leaves [a, c]. Target entries must be strings.
            if (targetList == null || fileList == null)
            {
                return;
            }
            for (int i = 0; i < targetList.Count; i++)
            {
                bool needDelete = true;
                string filePath = (string)targetList[i];

                for (int j = 0; j < fileList.Count; j++)
                {
                    string curFilePath = string.Empty;
                    if (fileList[j] is MediaFileProperty)
                    {
                        MediaFileProperty curFileProperty = fileList[j] as MediaFileProperty;
                        curFilePath = curFileProperty.FileFullPath;
                    }
                    else if (fileList[j] is string)
                    {
                        curFilePath = (string)fileList[j];
                    }   
                    if (string.IsNullOrEmpty(curFilePath)) { continue; }
                    if (filePath.Equals(curFilePath))
                    {
                        needDelete = false;
                        break;
                    }
                }

                if (needDelete)
                {
                    // The index is stepped back after RemoveAt so that the item shifted into this
                    // position is not skipped.
                    targetList.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one folder matches. For HasChildFolder every state listed below
        /// matches, including NoMediaFile and HiddenFolder, while JustExistMediaFile and UnKnown do
        /// not.
        /// </summary>
        private bool GetFoldersStatus(ArrayList folderInfoList, FolderInfoStatusEnum status)
        {
            bool result = false;
            foreach (object item in folderInfoList)
            {
                FolderInFormation folderInfo = (FolderInFormation)item;
                switch (status)
                {
                    case FolderInfoStatusEnum.HasChildFolder:
                        {
                            switch (folderInfo.StateOfFolder)
                            {
                                case FolderState.NoMediaFile:
                                case FolderState.JustExistMultiFolder:
                                case FolderState.JustExistOneFolder:
                                case FolderState.ExistMediaFileAndOneFolder:
                                case FolderState.ExistMediaFileAndMultiFolder:
                                case FolderState.HiddenFolder:
                                    result = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case FolderInfoStatusEnum.HasPictureFile:
                        {
                            if (folderInfo.ParentPictureFileList.Count > 0)
                            {
                                result = true;
                            }
                        }
                        break;
                    case FolderInfoStatusEnum.HasVedioFile:
                        {
                            if (folderInfo.ParentVideoFileList.Count > 0)
                            {
                                result = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
                if (result)
                {
                    break;
                }
            }
            return result;

        }

        /// <summary>
        /// For example, on an AVCHD disc StillMap gives 5 and VideoData gives 30, and on a BDJ disc
        /// every type gives 52.
        /// </summary>
        private int GetMaxCountOfPlaylist(FileType fileType, DISC_FORMAT discFormat)
        {
            int result = 0;
            // The limit depends on the export format the UI currently uses, not on the format
            // passed in. Under BDJ the file type is ignored, and a type that does not match gives
            // 0.
            switch (m_MainUI.ExportFormat)
            {
                case DISC_FORMAT.BDAV_BDJ:
                    result = MAX_COUNT_BDJ;
                    break;
                case DISC_FORMAT.BDAV_HDMV:
                case DISC_FORMAT.AVCHD:
                    if (fileType == FileType.VideoData)
                    {
                        result = MAX_COUNT_HDMV_VIDEO;
                    }
                    else if (FileType.StillMap == fileType)
                    {
                        result = MAX_COUNT_HDMV_PICTURE;
                    }
                    break;
                case DISC_FORMAT.DVDVIDEO:
                case DISC_FORMAT.BLU_RAY_HIGH_DEFINITION_VIDEO:
                    if (fileType == FileType.VideoData)
                    {
                        result = MAX_COUNT_DVDVIDEO_VIDEO;
                    }
                    else if (FileType.StillMap == fileType)
                    {
                        result = MAX_COUNT_DVDVIDEO_PICTURE;
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Shows one of the fixed message boxes and returns the button the user pressed. Only the
        /// playlist-limit and unsupported-file boxes use the error icon.
        /// </summary>
        private MessageBoxResult ShowMessageBoxByID(MessageBoxEnum messageBoxID, object parameter)
        {
            MessageBoxResult result = MessageBoxResult.None;
            int maxPlaylistCount;
            switch (messageBoxID)
            {
                case MessageBoxEnum.PlaylistOver:
                    // The parameter must be a boxed int holding the maximum count. Any other value
                    // makes this cast throw.
                    maxPlaylistCount = (int)parameter;
                    result = m_MainUI.ShowMessageBox(string.Format(m_StringLoader.GetString(MSG_ERROR_CANT_CREATE_NEW_PLAYLIST_OVER), maxPlaylistCount.ToString()), m_StringLoader.GetString(MSG_TITLE), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case MessageBoxEnum.UnsupportFile:
                    result = m_MainUI.ShowMessageBox(m_StringLoader.GetString(ID_UNSUPPORTED_FILE), m_StringLoader.GetString(MSG_TITLE), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case MessageBoxEnum.FileAndFolder:
                    result = m_MainUI.ShowMessageBox(m_StringLoader.GetString(MSG_NONE_CANNOT_CONTENT_AND_FOLDER), m_StringLoader.GetString(MSG_TITLE), MessageBoxButton.OK, MessageBoxImage.None);
                    break;
                case MessageBoxEnum.ChildFolder:
                    result = m_MainUI.ShowMessageBox(m_StringLoader.GetString(ID_CANNOT_ADD_2ND_FOLDER_AND_MORE), m_StringLoader.GetString(MSG_TITLE), MessageBoxButton.OK, MessageBoxImage.None);
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// 显示不支持文件提示信息
        /// </summary>
        /// <param name="unsuportFileList">不支持文件列表</param>
        public void ShowUnsupportedMessage(ArrayList unsuportFileList)
        {
            // This public method is also called by AddFileByMediaType. Each item is cast to
            // string, and every listed file gets the same reason text.
            if (unsuportFileList == null)
            {
                return;
            }
            string reason = "";
            // Two or more files are shown as a per-file error list. A single file, or an empty
            // list, gets the generic unsupported-file message.
            if (unsuportFileList.Count > 1)
            {
                // Every file row gets this one reason text. The list heading comes from a separate
                // resource ID.
                reason = m_StringLoader.GetString(ID_ADD_MULTI_FILE_FAILED);
                List<FileErrorMessage> messageList = new List<FileErrorMessage>();
                FileErrorMessage aMessage = null;
                foreach (string file in unsuportFileList)
                {
                    aMessage = new FileErrorMessage();
                    aMessage.Title = file;
                    aMessage.Reason = reason;
                    messageList.Add(aMessage);
                }
                m_MainUI.ShowErrorList(
                    m_StringLoader.GetString(ID_D_ADERR_CONTENT),
                    m_ApplicationTitle, messageList);
            }
            else
            {
                ShowMessageBoxByID(MessageBoxEnum.UnsupportFile, null);
            }
        }

        #endregion
    }
}
