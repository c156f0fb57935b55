/*
 * Takes files dropped on the material tray, or passed in by other callers, and adds them to a
 * playlist through the contents editor. AddMaterial resets the per-add counters and routes by
 * material type. A VEC project file is read on a worker thread. Other types are sorted into
 * pictures, videos, folders and unsupported entries, checked against the per-type limits, and
 * handed to the editor on the UI dispatcher while an optional modal progress dialog is open. The
 * constructor registers this object with the editor; FinishedAddingFile, SourceAddErrorInfo and
 * CheckMVCAndSBS then read the counters, the material type and _currentFileList left by the latest
 * add, so an add must run before them. Messages come from string resources and appear as message
 * boxes, an error-list dialog or a hint window whose suppression is kept in the registry.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections;
using System.Threading;

using Temujin.Model;
using Bravenia.Utility;
using Bravenia.UI.MessageDialog;
using Bravenia.UI.ResourceLoad;

using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;


using Bravenia.Logic;
using Bravenia.Logic.ProjectManagement;



using Bravenia.UI.Base;

using System.Text;
using Bravenia.Model;
#endregion

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Handles material dropped or passed into the material tray.
    /// </summary>
    public class MaterialTrayDropManager : MediaFileAddInfo, IDisposable
    {
        /// <summary>
        /// Hard caps on pictures and videos per playlist. AddOtherMaterial compares the counts
        /// already in the playlist against them, and the per-type limit messages format these
        /// values into their text.
        /// </summary>
        private const int Max_Photo_Number = 10000;
        private const int Max_Video_Number = 3000;

        /// <summary>
        /// Obtained from MediaFileManager.GetInstance and used to classify paths as picture or
        /// video, both for items already in the playlist and for incoming files.
        /// </summary>
        private MediaFileManager _mediaFileManager;
        private IContentsEditor _contentsEditor;
        private IProjectManager _projectManager;
        private PlaylistData _playlistData;
        private Window _owner;
        /// <summary>
        /// Set only when ShowProgressDialog decides to show a dialog. CloseProgressDialog clears it
        /// once the dialog reports it may be closed, so a non-null value means a dialog is still
        /// attached to the contents editor.
        /// </summary>
        private ProgressDialog _addFileProgressDialog;
        /// <summary>
        /// Taken from the owner window. UI work coming from worker threads or other callers is
        /// posted through it, and the progress helpers compare the current thread against it.
        /// </summary>
        private System.Windows.Threading.Dispatcher _currDispatcher;
        private PMBXmlAnalysis _pmbXmlAnalysis;
        private VECXmlAnalysis _vecXmlAnalysis;
        /// <summary>
        /// Set by AddMaterial on each add and read later by AnalyzeFile, AddFileByMediaType and
        /// FinishedAddingFileFunc, so these always act on the type of the most recent add.
        /// </summary>
        private MaterialTypeEnum _materialType = MaterialTypeEnum.Unknown;
        private StringLoader _stringLoader;

        /// <summary>
        /// Pictures and videos found in the current add, including files directly inside a dropped
        /// folder; reset to zero at the start of each AddMaterial.
        /// </summary>
        private int _pictureCount;
        private int _videoCount;
        /// <summary>
        /// Number of calls FinishedAddingFile lets pass without running its finishing work;
        /// AddVMSFile raises it for each VMP file added together with pictures or videos.
        /// </summary>
        private int _vmpCount;
        /// <summary>
        /// Counts every entry examined: each top-level entry (including folders and non-string
        /// entries) and each file listed inside a dropped folder. SourceAddErrorInfo passes it on
        /// as the added-file count.
        /// </summary>
        private int _theAddCount;
        /// <summary>
        /// Pictures and videos already in the playlist before this add, counted by
        /// GetPlaylistContentNumber and compared with Max_Photo_Number and Max_Video_Number.
        /// </summary>
        private int _hasPictureCount;
        private int _hasVideoCount;
        private int _cantAddedPictureCount;
        private int _cantAddedVideoCount;
        /// <summary>
        /// Paths of the latest add, shared with CheckMVCAndSBS. AddFileToLogic stores the same list
        /// object it passes on, so removals by AddVMSFile and the Clear in CheckMVCAndSBS act on
        /// that same list. AddVECMaterial fills it from its worker thread.
        /// </summary>
        private ArrayList _currentFileList;

        /// <summary>
        /// Lower-case extension, without the dot, that JudgeVMPFile accepts as a VMP file.
        /// </summary>
        private const string VPM_File_Extension_Name = "xml";
        #region information constant
        /// <summary>
        /// Resource keys looked up through StringLoader.GetString; the titlebar key supplies the
        /// caption of every message box here.
        /// </summary>
        private const string ID_DISC_MSG_CANNOT_CONTENT_AND_FOLDER = "DISC_MSG_CANNOT_CONTENT_AND_FOLDER";
        private const string ID_DISC_MSG_CANNOT_ADD_2ND_FOLDER_AND_MORE = "DISC_MSG_CANNOT_ADD_2ND_FOLDER_AND_MORE";
        private const string ID_DISC_MSG_UNSUPPORTED_FILE = "DISC_MSG_UNSUPPORTED_FILE"; // 1
        private const string ID_DISC_COMMON_UNSUPPORTED_FILE = "DISC_COMMON_UNSUPPORTED_FILE"; // Over 1
        private const string ID_DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST";
        private const string ID_DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST";
        private const string ID_DISC_MSG_CAUTION_SAME_VIDEO_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SAME_VIDEO_FILE_IN_SAME_PLAYLIST";
        private const string ID_DISC_MSG_CAUTION_SOME_SAME_VIDEO_FILE_IN_SAME_PLAYLIST = "DISC_MSG_CAUTION_SOME_SAME_VIDEO_FILE_IN_SAME_PLAYLIST";
        private const string ID_DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM = "DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM";
        private const string ID_DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM = "DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM";
        private const string ID_DISC_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";
        private const string ID_D_ADERR_CONTENT = "D_ADERR_STR_4_1";
        private const string ID_PROJECT_CANT_FIND_FILES = "DISC_MSG_CANT_FIND_FILES";
        private const string ID_PROJECT_SLIDESHOW_MUSICS_NOT_FOUND = "DISC_MSG_SLIDESHOW_MUSICS_NOT_FOUND";
        private const string ID_PROJECT_CANT_RUN_MENU_MUSIC_NOT_FOUND = "DISC_MSG_CANT_RUN_MENU_MUSIC_NOT_FOUND";
        private const string ID_DISC_MSG_DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN = "DISC_MSG_DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN";
        private const string ID_DISC_MSG_INVALID_PROJECT_FILE = "DISC_MSG_INVALID_PROJECT_FILE";

        /// <summary>
        /// Keys for the MVC and SBS warnings. These are shown through the hint window, which the
        /// user can turn off separately for each message.
        /// </summary>
        private const string ID_DISC_MSG_WARING_MVC_MATERIAL = "DISC_MSG_INPUT_MVC";
        private const string ID_DISC_MSG_WARING_SBS_MATERIAL = "DISC_MSG_INPUTSBS";
        private const string ID_DISC_MSG_WARING_MVC_SBS_MATERIAL = "DISC_MSG_INPUT_MVC_SBS";

        #endregion

        /// <summary>
        /// Enumerator of message box
        /// </summary>
        private enum MessageBoxID
        {
            /// <summary>
            /// Each value selects one case in ShowMessageBox. The _PICTURE and _MOVIE variants
            /// reuse the general limit strings, formatted with Max_Photo_Number or Max_Video_Number
            /// instead of the combined number.
            /// </summary>
            DISC_MSG_CANNOT_CONTENT_AND_FOLDER = 0,
            DISC_MSG_CANNOT_ADD_2ND_FOLDER_AND_MORE,
            DISC_MSG_UNSUPPORTED_FILE, // 1
            DISC_COMMON_UNSUPPORTED_FILE, // Over 1
            DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST,
            DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST,
            DISC_MSG_CAUTION_SAME_VIDEO_FILE_IN_SAME_PLAYLIST,
            DISC_MSG_CAUTION_SOME_SAME_VIDEO_FILE_IN_SAME_PLAYLIST,
            DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM_PICTURE,
            DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM_PICTURE,
            DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM_MOVIE,
            DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM_MOVIE,
            DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM,
            DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM,
            DISC_MSG_CANT_FIND_FILES,
            DISC_MSG_SLIDESHOW_MUSICS_NOT_FOUND,
            DISC_MSG_CANT_RUN_MENU_MUSIC_NOT_FOUND,
            DISC_MSG_DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN,
            DISC_MSG_INVALID_PROJECT_FILE,

            DISC_MSG_WARING_MVC_MATERIAL,
            DISC_MSG_WARING_SBS_MATERIAL,
            DISC_MSG_WARING_MVC_SBS_MATERIAL,
        }

        /// <summary>
        /// Registers this object with the contents editor through SetFileAddInfoIf, which Dispose
        /// undoes. It also builds the PMB and VEC analyzers over the same playlist that adds go
        /// into.
        /// </summary>
        public MaterialTrayDropManager(IContentsEditor contentsEditor, IProjectManager projectManager, PlaylistData playListData, Window owner)
        {
            try
            {
                _stringLoader = new StringLoader();
                _mediaFileManager = MediaFileManager.GetInstance();
                _contentsEditor = contentsEditor; // contents editor engine
                _projectManager = projectManager; // project manager
                _currDispatcher = owner.Dispatcher; // dispatcher description
                _playlistData = playListData; // content data of play list
                this._owner = owner;
                _contentsEditor.SetFileAddInfoIf(this);

                _pmbXmlAnalysis = new PMBXmlAnalysis(_projectManager, _contentsEditor, _playlistData);
                _vecXmlAnalysis = new VECXmlAnalysis(_playlistData);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Exposes the PMB analyzer built in the constructor, which is the same instance
        /// FinishedAddingFileFunc uses after a PMB add.
        /// </summary>
        public PMBXmlAnalysis PmbXmlAnalysis
        {
            get { return _pmbXmlAnalysis; }
        }

        #region Loading completion event handler

        /// <summary>
        /// The data reading end event
        /// </summary>
        public event AddingFinishedEventHandler AddingFinished;

        #endregion

        #region Event processing file drag process.

        /// <summary>
        /// Always marks the drop event handled. It takes the FileDrop data as a string array,
        /// copies it into an ArrayList and adds it as Explorer material. Returns false when the
        /// drop carries no file list or an empty one; otherwise returns the result of AddMaterial.
        /// </summary>
        public bool DropOnDragArea(object sender, DragEventArgs e)
        {
            e.Handled = true;

            // The true argument lets the data object convert stored data to the FileDrop format if
            // it holds a compatible one.
            if (e.Data.GetData(System.Windows.DataFormats.FileDrop, true) != null)
            {
                ArrayList materialFileList = new ArrayList();
                String[] materialPathList = e.Data.GetData(System.Windows.DataFormats.FileDrop, true) as String[];

                if (materialPathList != null && materialPathList.Length >= 1)
                {
                    for (int i = 0; i < materialPathList.Length; i++)
                    {
                        materialFileList.Add(materialPathList[i]);
                    }

                    return AddMaterial(materialFileList, MaterialTypeEnum.Explorer);
                }
            }
            return false;
        }

        #endregion

        #region Material add processing
        /// <summary>
        /// Material add processing
        /// The method which can be used externally.
        /// </summary>
        /// <param name="filePathList">File list</param>
        /// <param name="materialType">Material type</param>
        public bool AddMaterial(ArrayList filePathList, MaterialTypeEnum materialType)
        {
            // Entry point for every add. The counters are reset before the list is checked, so
            // even a rejected call clears the counts left by the previous add, and later callbacks
            // see this call's values.
            bool addResult = false;
            _pictureCount = 0;
            _videoCount = 0;
            _vmpCount = 0;
            _theAddCount = 0;
            _hasPictureCount = 0;
            _hasVideoCount = 0;
            _cantAddedPictureCount = 0;
            _cantAddedVideoCount = 0;

            // A null or empty list ends here with _materialType left as it was.
            if (filePathList == null || filePathList.Count < 1)
            {
                return false;
            }

            _materialType = materialType;

            // VEC goes to the project reader. PMB, VMP, Explorer and Galactico share the
            // file-sorting path. Unknown, or any value not listed, returns false.
            switch (_materialType)
            {
                case MaterialTypeEnum.VEC:
                    addResult = AddVECMaterial(filePathList);
                    break;

                case MaterialTypeEnum.PMB:
                case MaterialTypeEnum.VMP:
                case MaterialTypeEnum.Explorer:
                case MaterialTypeEnum.Galactico:
                    addResult = AddOtherMaterial(filePathList);
                    break;

                case MaterialTypeEnum.Unknown:
                    addResult = false;
                    break;
            }

            return addResult;
        }

        /// <summary>
        /// Material add process for VEC
        /// VEC file
        /// </summary>
        private bool AddVECMaterial(ArrayList filePathList)
        {
            // The result is not set to true on any path. The outcome is shown through the messages
            // posted from the worker thread.
            bool addResult = false;

            try
            {
                // The project manager gets the UI dispatcher before the worker starts, because the
                // read runs off the UI thread.
                _projectManager.SetDispatcher(_currDispatcher);

                // Only the first path in the list is read as the project file; any further entries
                // are not used.
                string filePath = filePathList[0] as string;
                // Loading from project file processing is done in another thread.
                Thread threadTest = new Thread(() =>
                {
                    // On the worker thread, the project is read into the playlist, and records of
                    // files with problems are collected in filesList. The VEC data then goes to
                    // the VEC analyzer, and each entry's full path is recorded in _currentFileList
                    // for the later MVC and SBS check.
                    ArrayList filesList = new ArrayList();
                    PROJECT_ERROR resError = _projectManager.ReadCtdProjectVEC(filePath, _playlistData, ref filesList);
                    ArrayList VECFileList = _projectManager.GetVECData();
                    _vecXmlAnalysis.SetVECContents(VECFileList);
                    if (VECFileList != null && VECFileList.Count > 0)
                    {
                        MediaFileProperty vecMedia = null;
                        _currentFileList = new ArrayList();
                        foreach (object o in VECFileList)
                        {
                            vecMedia = o as MediaFileProperty;
                            // Entries that are not MediaFileProperty are skipped and add no path.
                            if (vecMedia != null)
                            {
                                _currentFileList.Add(vecMedia.FileFullPath);
                            }
                        }
                    }
                    // Message boxes must be shown on the UI thread, so the result code and file
                    // records are posted at ApplicationIdle instead of being shown from the
                    // worker.
                    _currDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (ThreadStart)delegate
                    {
                        ShowVECProjectErrorMessage(resError, filesList);
                    });
                });
                threadTest.Start();
            }
            catch (Exception)
            {
                addResult = false;
            }

            return addResult;
        }

        /// <summary>
        /// Shows at most one message for the error code: either the NTSC/PAL mismatch or the
        /// invalid format, and none for other codes. It then groups the file records by type and
        /// shows one message per non-empty group, in the order missing content, slideshow music,
        /// menu music.
        /// </summary>
        private void ShowVECProjectErrorMessage(PROJECT_ERROR errInfo, ArrayList filelist)
        {
            switch (errInfo)
            {
                case PROJECT_ERROR.PROJECT_DIFFERENT_NTSC_PAL:
                    ShowMessageBox(MessageBoxID.DISC_MSG_DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN, null);
                    break;
                case PROJECT_ERROR.PROJECT_INCORRECT_FORMAT:
                    ShowMessageBox(MessageBoxID.DISC_MSG_INVALID_PROJECT_FILE, null);
                    break;
            }

            // Only the missing-content message lists its paths; the two music groups only decide
            // whether their message appears. Null entries, entries that are not tagFileInfo, and
            // NotSupported records are skipped.
            if (filelist.Count > 0)
            {
                ArrayList filepathList = new ArrayList();
                ArrayList slideshowMusicNotFoundList = new ArrayList();
                ArrayList menuMusicNotFoundList = new ArrayList();
                tagFileInfo fileInfo = null;

                foreach (object o in filelist)
                {
                    fileInfo = o as tagFileInfo;

                    if (fileInfo == null)
                    {
                        continue;
                    }

                    switch (fileInfo.fileType)
                    {
                        case enumFileType.NotSupported:
                            continue;

                        case enumFileType.Content:
                            filepathList.Add(fileInfo.filePath);
                            continue;

                        case enumFileType.SlideMusic:
                            slideshowMusicNotFoundList.Add(fileInfo.filePath);
                            continue;

                        case enumFileType.MenuMusic:
                            menuMusicNotFoundList.Add(fileInfo.filePath);
                            break;
                    }
                }

                if (filepathList.Count > 0)
                {
                    ShowMessageBox(MessageBoxID.DISC_MSG_CANT_FIND_FILES, filepathList);
                }

                if (slideshowMusicNotFoundList.Count > 0)
                {
                    ShowMessageBox(MessageBoxID.DISC_MSG_SLIDESHOW_MUSICS_NOT_FOUND, null);
                }

                if (menuMusicNotFoundList.Count > 0)
                {
                    ShowMessageBox(MessageBoxID.DISC_MSG_CANT_RUN_MENU_MUSIC_NOT_FOUND, null);
                }
            }
        }

        /// <summary>
        /// Material add process for VMP/PMB/Explorer
        /// </summary>        
        private bool AddOtherMaterial(ArrayList filePathList)
        {
            try
            {
                // The picture and video lists are filled during sorting, but only the support,
                // unsupport and folder lists decide what happens next.
                ArrayList pictureFileList = new ArrayList();  // list of picture file
                ArrayList videoFileList = new ArrayList(); // list of video file
                ArrayList supportFileList = new ArrayList(); // list of support file
                ArrayList folderFileList = new ArrayList(); // list of folder file
                ArrayList unsupportFileList = new ArrayList(); // list of unsupport file

                // Counts what the playlist already holds into _hasPictureCount and _hasVideoCount
                // before the new entries are classified.
                GetPlaylistContentNumber(_playlistData);
                AnalyzeFile(filePathList, ref pictureFileList, ref videoFileList, ref folderFileList, ref supportFileList, ref unsupportFileList);

                // A folder can only be added on its own. A folder mixed with any other entry,
                // supported or not, shows a message and adds nothing; for example, one folder plus
                // one JPEG ends here.
                if (folderFileList.Count > 0)
                {
                    if (supportFileList.Count > 0 || unsupportFileList.Count > 0)
                    {
                        ShowMessageBox(MessageBoxID.DISC_MSG_CANNOT_CONTENT_AND_FOLDER, null);
                        return false;
                    }
                    else
                    {
                        // Takes only the files directly inside each dropped folder. Non-hidden
                        // subfolders are returned but not added, and if there are any, a message
                        // says that second-level folders cannot be added, while the files found
                        // still go on.
                        ArrayList newFolderFileList = GetFileFromFolders(folderFileList, ref pictureFileList, ref videoFileList, ref supportFileList, ref unsupportFileList);
                        if (newFolderFileList.Count > 0)
                        {
                            ShowMessageBox(MessageBoxID.DISC_MSG_CANNOT_ADD_2ND_FOLDER_AND_MORE, null);
                        }
                    }
                }
                // When nothing is addable, the unsupported entries are reported. The exception is
                // a playlist sitting exactly at either limit: then the method returns false with
                // no message.
                if (supportFileList.Count == 0 && _hasPictureCount != Max_Photo_Number && _hasVideoCount != Max_Video_Number)
                {
                    ShowUnsupportFile(unsupportFileList);
                }
                else if (supportFileList.Count > 0)
                {
                    // Stops the add when the playlist is full for every type being added: both
                    // types are full, pictures are full and no videos were added, or videos are
                    // full and no pictures were added. Example: with 10000 pictures in the
                    // playlist, adding 5 pictures leaves _videoCount at 0, so the picture-limit
                    // message appears and nothing is added. The same add with one video included
                    // goes on.
                    if ((_hasPictureCount > (Max_Photo_Number - 1) && _hasVideoCount > (Max_Video_Number - 1))
                        || (_hasPictureCount > (Max_Photo_Number - 1) && _videoCount == 0)
                        || (_hasVideoCount > (Max_Video_Number - 1) && _pictureCount == 0))
                    {
                        ShowOverFile();
                        return false;
                    }
                    // Without a folder, unsupported entries go to the contents editor together
                    // with the supported ones. After a folder add, unsupported files found inside
                    // the folder are left out and not reported here.
                    if (folderFileList.Count == 0)
                    {
                        supportFileList.AddRange(unsupportFileList);
                    }

                    // True here means the files were passed to AddFileToLogic.
                    AddFileToLogic(supportFileList, null, false, AddFileFromType.DragDrop);
                    return true;
                }
            }
            catch (Exception e)
            {
            }

            return false;
        }

        /// <summary>
        /// Get the contents number of playlist.
        /// </summary>
        private void GetPlaylistContentNumber(PlaylistData playlistData)
        {
            // Uses PreConvertedPath when set, otherwise FileFullPath, so a converted item is
            // counted by the type of its source file. Null entries, and items that are neither
            // picture nor video, are not counted. Counts add onto the fields, which AddMaterial
            // has zeroed.
            ObservableCollection<MediaFileProperty> contentData = playlistData.ContentsData;
            string fileName = string.Empty;
            for (int i = 0; i < contentData.Count; i++)
            {
                if (contentData[i] != null)
                {
                    if (string.IsNullOrEmpty(contentData[i].PreConvertedPath))
                    {
                        fileName = contentData[i].FileFullPath;
                    }
                    else
                    {
                        fileName = contentData[i].PreConvertedPath;
                    }

                    if (_mediaFileManager.IsPicture(fileName))
                    {
                        _hasPictureCount++;
                    }
                    else if (_mediaFileManager.IsVideo(fileName))
                    {
                        _hasVideoCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the message by which limit the playlist sits at exactly: both, pictures only, or
        /// videos only. If neither count equals its limit, nothing is shown.
        /// </summary>
        private void ShowOverFile()
        {
            if (_hasPictureCount == Max_Photo_Number && _hasVideoCount == Max_Video_Number)
            {
                ShowMessageBox(MessageBoxID.DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM, null);
            }
            else if (_hasPictureCount == Max_Photo_Number)
            {
                ShowMessageBox(MessageBoxID.DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM_PICTURE, null);
            }
            else if (_hasVideoCount == Max_Video_Number)
            {
                ShowMessageBox(MessageBoxID.DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM_MOVIE, null);
            }
        }

        /// <summary>
        /// Analyze file.
        /// </summary>
        /// <param name="fileList">file list</param>
        /// <param name="pictureFileList">picture file list</param>
        /// <param name="videoFileList">video file list</param>
        /// <param name="folderFileList">folder file list</param>
        /// <param name="supportFileList">support file list</param>
        /// <param name="unsupportFileList">unsupport file list</param>
        private void AnalyzeFile(ArrayList fileList, ref ArrayList pictureFileList, ref ArrayList videoFileList, ref ArrayList folderFileList, ref ArrayList supportFileList, ref ArrayList unsupportFileList)
        {
            // If any list is null the method returns at once, leaving the counters and lists
            // untouched.
            if (fileList == null || pictureFileList == null || videoFileList == null ||
                folderFileList == null || supportFileList == null || unsupportFileList == null)
            {
                return;
            }

            String filefullname = string.Empty;

            // Tests run in order: picture, video, existing directory, then the xml check for VMP
            // adds only; anything else is unsupported. A null or non-string entry is still counted
            // in _theAddCount but goes into no list.
            for (int i = 0; i < fileList.Count; i++)
            {
                _theAddCount++;
                filefullname = fileList[i] as string;

                if (filefullname == null)
                {
                    continue;
                }

                if (_mediaFileManager.IsPicture(filefullname))
                {
                    pictureFileList.Add(filefullname);
                    supportFileList.Add(filefullname);
                    _pictureCount++;
                }
                else if (_mediaFileManager.IsVideo(filefullname))
                {
                    videoFileList.Add(filefullname);
                    supportFileList.Add(filefullname);
                    _videoCount++;
                }
                else if (Directory.Exists(filefullname))
                {
                    folderFileList.Add(filefullname);
                }
                else
                {
                    // Example: "list.xml" counts as supported only in a VMP add; in an Explorer
                    // add it is unsupported. VMP files go into the support list but raise neither
                    // media count.
                    switch (_materialType)
                    {
                        case MaterialTypeEnum.VMP:
                            if (JudgeVMPFile(filefullname))
                            {
                                supportFileList.Add(filefullname);
                            }
                            else
                            {
                                unsupportFileList.Add(filefullname);
                            }
                            break;
                        default:
                            unsupportFileList.Add(filefullname);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Judge VMP file
        /// </summary>
        /// <param name="filefullname"></param>
        /// <returns></returns>
        private bool JudgeVMPFile(string filefullname)
        {
            // Takes the text after the last dot, lower-cased, and compares it with "xml". Example:
            // "C:\a\Movie.XML" gives "xml" and true, while "clip.mp4" gives "mp4" and false. A
            // path with no dot is compared as a whole, because LastIndexOf returns -1 and
            // Substring(0) keeps the full string.
            if (string.IsNullOrEmpty(filefullname))
            {
                return false;
            }

            string filenameExtensionName = filefullname.Substring(filefullname.LastIndexOf(".") + 1);
            filenameExtensionName = filenameExtensionName.ToLower();

            if (filenameExtensionName.Equals(VPM_File_Extension_Name))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get file list from folder list.
        /// </summary>
        /// <param name="folderFileList">folder file list</param>
        /// <param name="pictureFileList">picture file list</param>
        /// <param name="videoFileList">video file list</param>
        /// <param name="supportFileList">support file list</param>
        /// <param name="unsupportFileList">unsupport file list</param>
        private ArrayList GetFileFromFolders(ArrayList folderFileList, ref ArrayList pictureFileList, ref ArrayList videoFileList, ref ArrayList supportFileList, ref ArrayList unsupportFileList)
        {
            // Scans one level only. Files directly inside each existing folder are sorted into the
            // picture, video or unsupported lists and counted in _theAddCount, and the folder's
            // non-hidden subfolders are collected and returned. Unlike AnalyzeFile, it makes no
            // xml check, so VMP files inside a folder count as unsupported. A folder that no
            // longer exists is skipped, and a null required list returns null.
            if (folderFileList == null || pictureFileList == null || videoFileList == null)
            {
                return null;
            }

            ArrayList newFolderList = new ArrayList();

            for (int i = 0; i < folderFileList.Count; i++)
            {
                string folderName = folderFileList[i] as string;

                if (Directory.Exists(folderName))
                {
                    // Directory.GetFiles without a pattern returns files only; subfolders are read
                    // separately below.
                    string[] fileNameList = Directory.GetFiles(folderName);
                    if (fileNameList != null)
                    {
                        for (int j = 0; j < fileNameList.Length; j++)
                        {
                            _theAddCount++;
                            string filename = fileNameList[j];

                            if (_mediaFileManager.IsPicture(filename))
                            {
                                pictureFileList.Add(filename);
                                supportFileList.Add(filename);
                                _pictureCount++;
                            }
                            else if (_mediaFileManager.IsVideo(filename))
                            {
                                videoFileList.Add(filename);
                                supportFileList.Add(filename);
                                _videoCount++;
                            }
                            else
                            {
                                unsupportFileList.Add(filename);
                            }
                        }
                    }

                    string[] newfolderList = Directory.GetDirectories(folderName);
                    if (newfolderList != null)
                    {
                        foreach (string subfoldername in newfolderList)
                        {
                            if (!JudgeHideFolder(subfoldername))
                            {
                                newFolderList.Add(subfoldername);
                            }
                        }
                    }
                }
            }

            return newFolderList;
        }




        /// <summary>
        /// Hide folder
        /// </summary>
        /// <param name="foldername"></param>
        /// <returns>True: hide folder. False: not hide folder.</returns>
        private bool JudgeHideFolder(string foldername)
        {
            // True only for an existing directory whose attributes include Hidden; empty names and
            // missing folders count as not hidden. Hidden subfolders are therefore left out of the
            // list that triggers the second-level-folder message.
            if (string.IsNullOrEmpty(foldername))
            {
                return false;
            }

            DirectoryInfo info = new DirectoryInfo(foldername);
            if (!info.Exists)
            {
                return false;
            }

            FileAttributes fileAttribute = info.Attributes;
            if ((FileAttributes.Hidden == (FileAttributes.Hidden & fileAttribute)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Add the file to logic.
        /// </summary>
        /// <param name="filelist">file list</param>
        /// <param name="playListName">play list name</param>
        /// <param name="isFromImporter"></param>
        /// <param name="fromtype"></param>
        private bool AddFileToLogic(ArrayList filelist, string playListName, bool isFromImporter, AddFileFromType fromtype)
        {
            // Stores the list for CheckMVCAndSBS, queues the actual add on the UI dispatcher at
            // ApplicationIdle, then shows the progress dialog. When the dialog appears it is
            // modal, and the queued add can run while it is open. op.Wait blocks until the add
            // delegate has finished, so addDataSuccess is read only after it is set. Any exception
            // returns false.
            try
            {
                bool addDataSuccess = false;
                _currentFileList = filelist;
                DispatcherOperation op = _currDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (ThreadStart)
                    delegate
                    {
                        addDataSuccess = AddFileByMediaType(filelist, playListName, FileType.ContentOfPlayList, isFromImporter);
                    });

                ShowProgressDialog(filelist.Count, FileType.ContentOfPlayList, ProgressType.AddFile);

                op.Wait();

                return addDataSuccess;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Compares each path of the latest add with the playlist items by FileFullPath, noting
        /// whether any matched item has the MVC or SBS codec, and stops early once both have been
        /// seen. It posts one warning to the dispatcher (combined, MVC only or SBS only) and clears
        /// the shared list, so a second call for the same add finds it empty and returns.
        /// </summary>
        internal void CheckMVCAndSBS(ObservableCollection<MediaFileProperty> uiIBindingContentsData)
        {
            if (_currentFileList == null || _currentFileList.Count <= 0)
            {
                return;
            }
            bool hasMVC = false;
            bool hasSBS = false;
            foreach (string filefullname in _currentFileList)
            {
                foreach (MediaFileProperty contentdata in uiIBindingContentsData)
                {
                    if (filefullname == contentdata.FileFullPath)
                    {
                        if (!hasMVC)
                        {
                            if (VideoCodecEnum.MVC == contentdata.VideoCodec)
                            {
                                hasMVC = true;
                            }
                        }
                        if (!hasSBS)
                        {
                            if (VideoCodecEnum.SBS == contentdata.VideoCodec)
                            {
                                hasSBS = true;
                            }
                        }
                        // Only the first playlist item with a matching path is checked for each
                        // file.
                        break;
                    }
                }
                if (hasMVC)
                {
                    if (hasSBS)
                    {
                        break;
                    }
                }
            }

            _currDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (ThreadStart)
                delegate
                {
                    if (hasMVC)
                    {
                        if (hasSBS)
                        {
                            ShowMessageBox(MessageBoxID.DISC_MSG_WARING_MVC_SBS_MATERIAL, null);
                        }
                        else
                        {
                            ShowMessageBox(MessageBoxID.DISC_MSG_WARING_MVC_MATERIAL, null);
                        }
                    }
                    else if (hasSBS)
                    {
                        ShowMessageBox(MessageBoxID.DISC_MSG_WARING_SBS_MATERIAL, null);
                    }
                });

            // The list is cleared before the posted warning runs; the flags were already captured,
            // so the message does not depend on the list.
            _currentFileList.Clear();
        }

        /// <summary>
        /// Add file through media type.
        /// </summary>
        /// <param name="fileList">file list</param>
        /// <param name="playListName">play list name</param>
        /// <param name="fileType">file type</param>
        /// <param name="isFromImporter"></param>
        private bool AddFileByMediaType(ArrayList fileList, string playListName, FileType fileType, bool isFromImporter)
        {
            // For VMP adds, the xml files are first added one by one and removed from the list.
            // The rest then go to the editor in one call that shares the error value. Returns true
            // unless the list is null or empty, or an exception is thrown.
            try
            {
                if (fileList == null || fileList.Count < 1)
                {
                    return false;
                }

                bool addSuccess = true;

                SourceAddError error = SourceAddError.None;
                switch (_materialType)
                {
                    case MaterialTypeEnum.VMP:
                        AddVMSFile(ref fileList, ref error);
                        break;
                }

                // The list may be empty here if AddVMSFile took out every entry; it is still
                // passed on.
                _contentsEditor.AddMTreeMediaSource(fileList, _playlistData, false, ref error);

                return addSuccess;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Walks by index and steps back after each removal, so the entry that moves into the freed
        /// slot is not skipped. Example: for ["a.xml", "b.jpg"] in a VMP add with one picture,
        /// a.xml is added and removed, _vmpCount becomes 1, i returns to 0, and b.jpg is checked
        /// next and kept.
        /// </summary>
        private void AddVMSFile(ref ArrayList fileList, ref SourceAddError error)
        {
            for (int i = 0; i < fileList.Count; i++)
            {
                string fileName = fileList[i] as string;
                if (JudgeVMPFile(fileName))
                {
                    // _vmpCount grows only when pictures or videos were added too, so
                    // FinishedAddingFile skips its finishing work that many times. For an xml-only
                    // add the count stays zero.
                    if ((_pictureCount + _videoCount) > 0)
                    {
                        _vmpCount++;
                    }
                    _contentsEditor.AddVMSMediaSoure(fileName, _playlistData, ref error);
                    fileList.Remove(fileList[i]);
                    i--;
                }
            }
        }

        /// <summary>
        /// Show progress dialog message.
        /// </summary>
        /// <param name="maxValue">float value</param>
        /// <param name="typeOfAddedFile">Added file type</param>
        /// <param name="typeOfDialog">Dialog type</param>
        private void ShowProgressDialog(int maxValue, FileType typeOfAddedFile, ProgressType typeOfDialog)
        {
            // On the dispatcher thread, a dialog is shown only when the add includes any video or
            // more than 100 pictures. Example: 150 pictures and no video shows it, while exactly
            // 100 pictures does not. The dialog is attached to the contents editor and shown
            // modally, so this call returns only when it closes.
            if (_currDispatcher.CheckAccess())
            {
                bool isNeedToShowDialog = false;

                if (_videoCount != 0 || _pictureCount > 100)
                {
                    isNeedToShowDialog = true;
                }

                if (isNeedToShowDialog)
                {
                    _addFileProgressDialog = new ProgressDialog();
                    _addFileProgressDialog.TypeOfDialog = typeOfDialog;
                    _addFileProgressDialog.SetMaxValueForPrb(maxValue);
                    _addFileProgressDialog.SetLogicInterface(_contentsEditor);
                    _addFileProgressDialog.ShowInTaskbar = false;
                    _contentsEditor.AttachProgressObj(_addFileProgressDialog);
                    ShowChildDialog(_addFileProgressDialog);
                }
            }
            else
            {
                // From another thread, it pumps pending Windows Forms messages, then re-posts
                // itself at Send priority with the same arguments.
                System.Windows.Forms.Application.DoEvents();
                _currDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateShowProgressDialog(ShowProgressDialog), maxValue, typeOfAddedFile, typeOfDialog);
            }
        }

        /// <summary>
        /// Show child .
        /// </summary>
        private void ShowChildDialog(Window targetDialog)
        {
            // The dialog is owned by _owner, kept out of the taskbar and centered on screen;
            // ShowDialog blocks until the window closes.
            targetDialog.Owner = _owner;
            targetDialog.ShowInTaskbar = false;
            targetDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            targetDialog.ShowDialog();
        }

        /// <summary>
        /// Show unsupport file.
        /// </summary>
        /// <param name="unsupportFileList">unsupport file list</param>
        private void ShowUnsupportFile(ArrayList unsupportFileList)
        {
            // A null or empty list shows nothing. One entry gets the single-file message without
            // its path; more than one gets the error-list dialog listing each path.
            if (unsupportFileList == null)
            {
                return;
            }

            if (unsupportFileList.Count != 0)
            {
                if (unsupportFileList.Count == 1)
                {
                    ShowMessageBox(MessageBoxID.DISC_MSG_UNSUPPORTED_FILE, null);
                }
                else
                {
                    ShowMessageBox(MessageBoxID.DISC_COMMON_UNSUPPORTED_FILE, unsupportFileList);
                }
            }
        }

        /// <summary>
        /// Convert file list to string.
        /// </summary>
        /// <returns>string</returns>
        private string ConvertFileListToString(ArrayList fileList)
        {
            // Lists up to 10 entries, each followed by a newline; an eleventh entry adds one "..."
            // line and stops. Example: 12 paths give 10 path lines followed by "...". A null list,
            // or any exception such as a null entry, gives an empty string.
            try
            {
                String fileNameList = string.Empty;

                if (fileList != null)
                {
                    StringBuilder tempBuffer = new StringBuilder();
                    for (int i = 0; i < fileList.Count; i++)
                    {
                        if (i < 10)
                        {
                            tempBuffer.Append(fileList[i].ToString());
                            tempBuffer.Append("\n");
                        }
                        else
                        {
                            tempBuffer.Append("...");
                            tempBuffer.Append("\n");
                            break;
                        }
                    }

                    fileNameList = tempBuffer.ToString();
                }

                return fileNameList;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Show the message box.
        /// </summary>
        /// <param name="messageBoxID">The enum of message box</param>
        /// <param name="fileList">File list</param>
        private MessageBoxResult ShowMessageBox(MessageBoxID messageBoxID, ArrayList fileList)
        {
            // Loads the text and caption through StringLoader and shows the box for the given ID.
            // The result stays None for the error-list and hint-window cases, and for the
            // list-based cases when fileList is null, because those show nothing then.
            MessageBoxResult showResult = MessageBoxResult.None;

            switch (messageBoxID)
            {
                case MessageBoxID.DISC_MSG_CANNOT_CONTENT_AND_FOLDER:
                    showResult = MessageBox.Show(this._owner, _stringLoader.GetString(ID_DISC_MSG_CANNOT_CONTENT_AND_FOLDER), _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK);
                    break;

                case MessageBoxID.DISC_MSG_CANNOT_ADD_2ND_FOLDER_AND_MORE:
                    showResult = MessageBox.Show(this._owner, _stringLoader.GetString(ID_DISC_MSG_CANNOT_ADD_2ND_FOLDER_AND_MORE), _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK);
                    break;

                case MessageBoxID.DISC_MSG_UNSUPPORTED_FILE:    // 1
                    showResult = MessageBox.Show(this._owner, _stringLoader.GetString(ID_DISC_MSG_UNSUPPORTED_FILE), _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                // One row per path, each with the same reason text. fileList must be non-null
                // here, because it is enumerated without a check.
                case MessageBoxID.DISC_COMMON_UNSUPPORTED_FILE: // Over 1
                    {
                        string errorReason = _stringLoader.GetString(ID_DISC_COMMON_UNSUPPORTED_FILE);
                        List<FileErrorMessage> fileErrorList = new List<FileErrorMessage>();
                        FileErrorMessage fileError = null;
                        foreach (string filefullname in fileList)
                        {
                            fileError = new FileErrorMessage();
                            fileError.Title = filefullname;
                            fileError.Reason = errorReason;
                            fileErrorList.Add(fileError);
                        }
                        ShowErrorListDialog(_stringLoader.GetString(ID_D_ADERR_CONTENT), _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), fileErrorList);
                        break;
                    }
                case MessageBoxID.DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST:
                    showResult = MessageBox.Show(this._owner, _stringLoader.GetString(ID_DISC_MSG_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST), _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.YesNo);
                    break;

                case MessageBoxID.DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST:
                    if (fileList != null)
                    {
                        string spMessage = _stringLoader.GetString(ID_DISC_MSG_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST);
                        // The resource text is used as a format string, and the path list from
                        // ConvertFileListToString fills its first placeholder.
                        string outPutString = string.Format(spMessage, ConvertFileListToString(fileList));
                        showResult = MessageBox.Show(this._owner, outPutString, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.YesNo);
                    }
                    break;

                case MessageBoxID.DISC_MSG_CAUTION_SAME_VIDEO_FILE_IN_SAME_PLAYLIST:
                    showResult = MessageBox.Show(this._owner, _stringLoader.GetString(ID_DISC_MSG_CAUTION_SAME_VIDEO_FILE_IN_SAME_PLAYLIST), _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.YesNo);
                    break;

                case MessageBoxID.DISC_MSG_CAUTION_SOME_SAME_VIDEO_FILE_IN_SAME_PLAYLIST:
                    if (fileList != null)
                    {
                        string spMessage = _stringLoader.GetString(ID_DISC_MSG_CAUTION_SOME_SAME_VIDEO_FILE_IN_SAME_PLAYLIST);
                        string outPutString = string.Format(spMessage, ConvertFileListToString(fileList));
                        showResult = MessageBox.Show(this._owner, outPutString, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.YesNo);
                    }
                    break;

                case MessageBoxID.DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM:
                    string str1 = _stringLoader.GetString(ID_DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM);
                    string str2 = string.Format(str1, 13000);
                    showResult = MessageBox.Show(this._owner, str2, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                case MessageBoxID.DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM:
                    string str3 = _stringLoader.GetString(ID_DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM);
                    string str4 = string.Format(str3, 13000);
                    showResult = MessageBox.Show(this._owner, str4, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                // The picture and movie variants share the general resource text and differ only
                // in the number formatted into it.
                case MessageBoxID.DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM_PICTURE:
                    string str11 = _stringLoader.GetString(ID_DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM);
                    string str21 = string.Format(str11, Max_Photo_Number);
                    showResult = MessageBox.Show(this._owner, str21, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                case MessageBoxID.DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM_PICTURE:
                    string str31 = _stringLoader.GetString(ID_DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM);
                    string str41 = string.Format(str31, Max_Photo_Number);
                    showResult = MessageBox.Show(this._owner, str41, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                case MessageBoxID.DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM_MOVIE:
                    string str12 = _stringLoader.GetString(ID_DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM);
                    string str22 = string.Format(str12, Max_Video_Number);
                    showResult = MessageBox.Show(this._owner, str22, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                case MessageBoxID.DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM_MOVIE:
                    string str32 = _stringLoader.GetString(ID_DISC_MSG_MATERIAL_S_CANNOT_ADD_ALREADY_MAX_NUM);
                    string str42 = string.Format(str32, Max_Video_Number);
                    showResult = MessageBox.Show(this._owner, str42, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                // Lists up to ten missing paths through ConvertFileListToString; a null list shows
                // nothing.
                case MessageBoxID.DISC_MSG_CANT_FIND_FILES:
                    if (fileList != null)
                    {
                        //There are many files which can not be found.
                        string notFindMessage = _stringLoader.GetString(ID_PROJECT_CANT_FIND_FILES);
                        string outPutString = string.Format(notFindMessage, ConvertFileListToString(fileList));
                        showResult = MessageBox.Show(this._owner, outPutString, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    break;

                case MessageBoxID.DISC_MSG_SLIDESHOW_MUSICS_NOT_FOUND:
                    string slideMusicNotFoundMessage = _stringLoader.GetString(ID_PROJECT_SLIDESHOW_MUSICS_NOT_FOUND);
                    showResult = MessageBox.Show(this._owner, slideMusicNotFoundMessage, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                case MessageBoxID.DISC_MSG_CANT_RUN_MENU_MUSIC_NOT_FOUND:
                    string menuMusicNotFoundMessage = _stringLoader.GetString(ID_PROJECT_CANT_RUN_MENU_MUSIC_NOT_FOUND);
                    showResult = MessageBox.Show(this._owner, menuMusicNotFoundMessage, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;

                case MessageBoxID.DISC_MSG_DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN:
                    string differentNtscPalMessage = _stringLoader.GetString(ID_DISC_MSG_DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN);
                    showResult = MessageBox.Show(this._owner, differentNtscPalMessage, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;

                case MessageBoxID.DISC_MSG_INVALID_PROJECT_FILE:
                    string invalidProStr = _stringLoader.GetString(ID_DISC_MSG_INVALID_PROJECT_FILE);
                    showResult = MessageBox.Show(this._owner, invalidProStr, _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;
                case MessageBoxID.DISC_MSG_WARING_MVC_MATERIAL:
                    // The first argument is the registry key under which the user's choice to hide
                    // this warning is stored.
                    ShowMessageInformation("WARING_MVC_MATERIAL", _stringLoader.GetString(ID_DISC_MSG_WARING_MVC_MATERIAL), MesWithHint.WarningType.Warning, MesWithHint.MessageModeEnum.OKMode);
                    break;
                case MessageBoxID.DISC_MSG_WARING_SBS_MATERIAL:
                    ShowMessageInformation("WARING_SBS_MATERIAL", _stringLoader.GetString(ID_DISC_MSG_WARING_SBS_MATERIAL), MesWithHint.WarningType.Warning, MesWithHint.MessageModeEnum.OKMode);
                    break;
                case MessageBoxID.DISC_MSG_WARING_MVC_SBS_MATERIAL:
                    ShowMessageInformation("WARING_MVC_SBS_MATERIAL", _stringLoader.GetString(ID_DISC_MSG_WARING_MVC_SBS_MATERIAL), MesWithHint.WarningType.Warning, MesWithHint.MessageModeEnum.OKMode);
                    break;
            }

            return showResult;
        }

        /// <summary>
        /// Returns true, meaning show, unless the stored value parses as a 16-bit integer equal to
        /// zero. Example: "0" gives false; "1" or "5" gives true; a missing, unparsable or
        /// out-of-range value keeps the default true.
        /// </summary>
        private bool ReadRegeditShowMessage(String key)
        {
            bool showDefault = true;
            RegistryEditor regEditor = new RegistryEditor();
            string resultVal = regEditor.ReadValue(PelvovanProject.Disc, TemujinModule.Disc, key);
            if (!string.IsNullOrEmpty(resultVal))
            {
                try
                {
                    showDefault = Convert.ToBoolean(Convert.ToInt16(resultVal));
                }
                catch
                {
                }
            }
            return showDefault;
        }

        /// <summary>
        /// Writes 1 for true and 0 for false under the given key. ShowMessageInformation passes
        /// false, storing 0, which ReadRegeditShowMessage then reads as do-not-show.
        /// </summary>
        private void WriteRegeditShowMessage(bool isNotShowMessage, String key)
        {
            RegistryEditor regEditor = new RegistryEditor();
            bool bSucceed = regEditor.WriteValue(PelvovanProject.Disc, TemujinModule.Disc, key, Convert.ToInt16(isNotShowMessage));
        }

        /// <summary>
        /// Skips the window when the registry says this key is turned off. Otherwise it shows a
        /// modal hint window with the given type and text, and a warning type not listed falls back
        /// to Warning. If the window reports both StateOfMes and IsNotShowMessage after closing,
        /// the key is stored so later calls skip it.
        /// </summary>
        private void ShowMessageInformation(string key, string Message, MesWithHint.WarningType warningType, MesWithHint.MessageModeEnum messageMode)
        {
            if (ReadRegeditShowMessage(key))
            {
                MesWithHint MesWithHintWindow = new MesWithHint();
                MesWithHintWindow.Title = _stringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME);
                switch (warningType)
                {
                    case MesWithHint.WarningType.Warning:
                        MesWithHintWindow.SetWaringType(MesWithHint.WarningType.Warning);
                        break;
                    case MesWithHint.WarningType.Information:
                        MesWithHintWindow.SetWaringType(MesWithHint.WarningType.Information);
                        break;
                    case MesWithHint.WarningType.None:
                        MesWithHintWindow.SetWaringType(MesWithHint.WarningType.None);
                        break;
                    case MesWithHint.WarningType.NoneOK:
                        MesWithHintWindow.SetWaringType(MesWithHint.WarningType.NoneOK);
                        break;
                    default:
                        MesWithHintWindow.SetWaringType(MesWithHint.WarningType.Warning);
                        break;
                }
                if (!string.IsNullOrEmpty(Message))
                {
                    MesWithHintWindow.SetShowMessage(Message);
                }
                MesWithHintWindow.MessageMode = messageMode;

                ShowChildDialog(MesWithHintWindow);

                if (MesWithHintWindow.StateOfMes && MesWithHintWindow.IsNotShowMessage)
                {
                    WriteRegeditShowMessage(false, key);
                }
            }
        }

        /// <summary>
        /// Unlike ShowChildDialog, this dialog is centered on its owner; the call blocks until the
        /// dialog closes.
        /// </summary>
        private void ShowErrorListDialog(string MessageTitle, string windowTitle, List<FileErrorMessage> errorFileList)
        {
            ErrorListDialog err = new ErrorListDialog();
            err.Owner = _owner;
            err.WindowTitle = windowTitle;
            err.MessageTitle = MessageTitle;
            err.ErrorList = errorFileList;
            err.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            err.ShowDialog();
        }

        #endregion

        #region Disc Type Chang

        public void DiscTypeChangeOpeInfo(DiscChangeError error)
        {
        }

        #endregion

        #region Asynchronous processing.

        /// <summary>
        /// The action after adding is finished.
        /// </summary>
        public void FinishedAddingFile()
        {
            try
            {
                // A zero _vmpCount runs the finishing work on the dispatcher at Send priority;
                // otherwise the call only lowers the count. Example: with two VMP files added
                // together with pictures, the first two calls lower the count from 2 to 0, and the
                // third posts FinishedAddingFileFunc.
                if (_vmpCount == 0)
                {
                    _currDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateFinishedAddingFileFunc(FinishedAddingFileFunc));
                }
                else
                {
                    _vmpCount--;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The action after adding is finished.
        /// </summary>
        private void FinishedAddingFileFunc()
        {
            // Runs the PMB or VEC material fix-ups for those adds. Then the playlist is sorted by
            // added order, and the index of the first IFile item is passed with 0 to
            // SortMediaFile. If no such item exists, index stays -1 and nothing is moved.
            switch (_materialType)
            {
                case MaterialTypeEnum.PMB:
                    if (_pmbXmlAnalysis != null)
                    {
                        _pmbXmlAnalysis.ModifyPMBMaterials();
                    }
                    break;

                case MaterialTypeEnum.VEC:
                    if (_vecXmlAnalysis != null)
                    {
                        _vecXmlAnalysis.ModifyVECMaterials();
                    }
                    break;
            }

            if (_contentsEditor != null)
            {
                _contentsEditor.PlaylistContentsAutoSort(_playlistData, SortType.byAddedOrder);

                int index = -1;
                for (int i = 0; i < _playlistData.ContentsData.Count; i++)
                {
                    if (_playlistData.ContentsData[i].FType == MediaFileType.IFile)
                    {
                        index = i;
                        break;
                    }
                }

                if (index >= 0)
                {
                    _contentsEditor.SortMediaFile(_playlistData, index, 0);
                }
            }

            // Closing is requested before AddingFinished is raised, and handlers run only when at
            // least one is attached.
            this.CloseProgressDialog();

            if (AddingFinished != null)
            {
                AddingFinished();
            }
        }

        /// <summary>
        /// Close the progress dialog.
        /// </summary>
        private void CloseProgressDialog()
        {
            // On the dialog's thread, a showing dialog is marked closable, hidden, detached from
            // its owner and closed. The field is cleared and the dialog detached from the editor
            // only when IsAllowClose is true; otherwise the reference is kept. From another
            // thread, it pumps pending messages and re-posts itself at Send priority.
            if (_addFileProgressDialog != null)
            {
                if (_addFileProgressDialog.Dispatcher.CheckAccess())
                {
                    if (_addFileProgressDialog.IsShowing)
                    {
                        _addFileProgressDialog.SettingDigClose(true);
                        _addFileProgressDialog.Hide();                        
                        _addFileProgressDialog.Owner = null;
                        _addFileProgressDialog.Close();
                    }
                    if (_addFileProgressDialog.IsAllowClose)
                    {
                        if (_contentsEditor != null)
                        {
                            _contentsEditor.DetachProgressObj(_addFileProgressDialog);
                        }

                        _addFileProgressDialog = null;
                    }
                }
                else
                {
                    System.Windows.Forms.Application.DoEvents();
                    _currDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateCloseProgressDialog(CloseProgressDialog));
                }
            }            
        }        

        public void FinishedUpdateCutInfo()
        {
        }

        /// <summary>
        /// ContentsEditor does not interfere display process of error if called.
        /// </summary>
        /// <param name="info"></param>
        public void SourceAddErrorInfo(System.Collections.ObjectModel.Collection<ErrorInfo> info)
        {
            // Hands the owner window and _theAddCount, the number of entries examined in the
            // latest add, to the shared error-message instance before passing on the error list.
            SourceAddErrorMessage.Instance.ParentWindow = this._owner;
            SourceAddErrorMessage.Instance.AddedFileCount = _theAddCount;
            SourceAddErrorMessage.Instance.SourceAddErrorInfo(info);
        }

        #endregion

        #region IDisposable interface

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Removes the registration the constructor made with the contents editor.
            _contentsEditor.DelFileAddInfoIf(this);
        }

        #endregion

        #region Delegate statement

        /// <summary>
        /// Adding finished notification
        /// </summary>
        public delegate void AddingFinishedEventHandler();

        /// <summary>
        /// Show add progress dialogue
        /// </summary>
        /// <param name="maxValue"></param>
        /// <param name="typeOfAddedFile"></param>
        private delegate void UpdateShowProgressDialog(int maxValue, FileType typeOfAddedFile, ProgressType typeOfDialog);

        /// <summary>
        /// Update complete additional process
        /// </summary>
        private delegate void UpdateFinishedAddingFileFunc();

        /// <summary>
        /// Close add progress dialogue
        /// </summary>
        private delegate void UpdateCloseProgressDialog();

        #endregion
    }
}
