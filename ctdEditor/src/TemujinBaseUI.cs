/*
 * Drives the startup of the main editor window. GetMainUI is the only way to reach the private
 * constructor, which sets up timers and a registry-driven album limit. BaseMainUIOnLoaded starts
 * the worker controllers, gets the logic interfaces from the application object and pushes icons,
 * default names and tray data into the contents editor. It then posts SetMainUIByStartCondition,
 * which replays queued messages and tray errors. That method either runs SetAppOnStartStepThree or
 * opens the given project; OpenProjectThreadPro reads the project on a worker thread and hands the
 * result back through the dispatcher. SetAppOnStartStepThree fills the title and capacity display
 * and starts disc watching and the authoring server. OnUnloaded releases the four controllers that
 * the load step started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Text;
using System.Windows.Media.Imaging;
using Forms = System.Windows.Forms;

using Bravenia.UI.Base;
using Bravenia.Utility;

namespace Bravenia.UI.Base
{
   public  partial class TemujinBaseUI : Window, Bravenia.UI.ResourceLoad.ITemujinBaseUI, ASProxy.IInitializeCallbackRef, Bravenia.Logic.DiscExportor.IDeviceDetectCallbackRef, Bravenia.Model.MediaFileAddInfo, ASProxy.IMediaInfoCallbackRef, IOnlineAlbumBDJContentEditUI
    {
        
        #region 一。数据定义

        /// <summary>
        /// Stays true until SetAppOnStartStepThree hides the window for a missing runtime. While it
        /// is true, OnVisibleChanged does not rerun startup, and SetMainUIByStartCondition may load
        /// template info for tray add mode.
        /// </summary>
        private bool m_IsFirstTimeLoad = true;
        private Bravenia.UI.ctdeDefinition.StartAppType m_BaseUIStartupType = Bravenia.UI.ctdeDefinition.StartAppType.Normal;
        /// <summary>
        /// Gathers the errors raised while tray data is added during load.
        /// SetMainUIByStartCondition shows them, detaches this object from the contents editor and
        /// sets it to null, so it serves a single startup.
        /// </summary>
        private MaterialTrayDataErrorInfo _mtrayErrorInfo = new MaterialTrayDataErrorInfo();
        /// <summary>
        /// Lets the InitializeFailed message appear only on the first authoring server start.
        /// InitializeAuthoringServer clears it after every attempt that does not throw.
        /// </summary>
        private bool m_IsInitialOnStart = true;
        private bool _ismainui = true;
        /// <summary>
        /// One of four controllers that BaseMainUIOnLoaded starts and OnUnloaded releases.
        /// </summary>
        private SingleWorkThreadControler m_DiscPreviewControler = new SingleWorkThreadControler();
        /// <summary>
        /// Manual-reset and created signaled, so the WaitOne in OpenProjectThreadPro passes at once
        /// unless other code has reset it. That wait holds the project reader back before it
        /// attaches the progress dialog.
        /// </summary>
        private System.Threading.EventWaitHandle m_ShowProcessEvent = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.ManualReset);
        private bool m_CanOpenProject = true;
        private string m_SaveProjectNotAccessFolder = string.Empty;
        private string m_SaveProjectNotEnoughSpace = string.Empty;
        private string m_CannotOpenProject = string.Empty;
        private string m_CannotFindFile = string.Empty;
        private string m_OpenDifferentFormatProject = string.Empty;
        /// <summary>
        /// Upper bound for the album list, replaced in the constructor by a registry value. The
        /// same 12 is used whenever that value is missing or cannot be parsed.
        /// </summary>
        private int m_albumMaxLstCnt = 12;
        private Hashtable m_localAlbumAsAddMode = new Hashtable();
        private ArrayList m_localRepeatAlbumListDataAsAddMode = new ArrayList();
        private System.Threading.EventWaitHandle m_AddFileEvent = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.ManualReset);
        private System.Threading.EventWaitHandle m_AddFileProcessEvent = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.ManualReset);
        private List<DataOfAddFileByType> m_DataWaittingForAdd = new List<DataOfAddFileByType>();
        private string m_dragPMBFolder = "";
        private string m_TempCurPlayListName = string.Empty;
        private Bravenia.Model.FileType m_TempCurPlayListType = Bravenia.Model.FileType.UNKNOWN_TYPE;
        /// <summary>
        /// Auto-reset and created signaled: the first WaitOne passes and resets it, so a second
        /// waiter blocks until Set is called again. The disc preview event below behaves the same
        /// way.
        /// </summary>
        private System.Threading.EventWaitHandle m_sourceErrorInfoProEvent = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.AutoReset);
        private List<DataOfFileAdded> m_FileCountAddedList = new List<DataOfFileAdded>();
        private SingleWorkThreadControler m_SelectDriverControler = new SingleWorkThreadControler();
        private System.Threading.EventWaitHandle m_DiscPreviewEvent = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.AutoReset);
        private bool TemplateRegeditClosedMode = true;
        /// <summary>
        /// Two account slots; both entries are null until something fills them.
        /// </summary>
        private OnlineAlbumSetting.AccountInfo[] m_AccountInfo = new OnlineAlbumSetting.AccountInfo[2];
        private Bravenia.Model.OnlineServiceProxy m_OnlineServiceProxy = Bravenia.Model.OnlineServiceProxy.GetInstance();
        private OnlineAlbumSetting.NetworkErrorManager m_NetworkErrorManager = OnlineAlbumSetting.NetworkErrorManager.Instance;
        private SingleWorkThreadControler m_InitailEndControler = new SingleWorkThreadControler();
        private System.Threading.EventWaitHandle m_createDiscpreviewTreeEvent = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.ManualReset);
        private Hashtable m_msgBxTitle = new Hashtable();
        private SingleWorkThreadControler m_AddOrRemoveFileControler = new SingleWorkThreadControler(true);
        private ArrayList m_FileUsingList = new ArrayList();
        private bool m_IsEnabeDialog = true;
        /// <summary>
        /// Template index for a VEC-started project. After a CTD read, OpenProjectThreadPro saves
        /// the template once and sets this back to null, so the template is not applied twice.
        /// </summary>
        private uint? _vecTemplateIndex = null;
        private Bravenia.Model.DisplayModel m_ImageMode = Bravenia.Model.DisplayModel.Thumbnail;
        private string m_VciFileForImporter = string.Empty;
        private string m_ProjectFileName = string.Empty;
        private string m_ReturnProjectFileName = string.Empty;
        private string m_ReturnApplicationName = string.Empty;
        private StartMode m_RunMode = StartMode.UnKnown;
        private StartSource m_CallSource = StartSource.UnKnown;
        private string m_DVDVideoApplicationTitle = "ctdEditor_DVDVideo";
        private string m_HDMVApplicationTitle = "ctdEditor_HDMV";
        private string m_BDJApplicationTitle = "ctdEditor_BDJ";
        private Bravenia.Model.DISC_FORMAT m_ExportFormat = Bravenia.Model.DISC_FORMAT.UNKNOWN;
        private string m_OldDiscTitle = string.Empty;
        private string m_originalDiscTitle = string.Empty;
        private string m_ImporterOutPutFile = string.Empty;
        private string m_XmlFilePath = string.Empty;
        private string m_StillXmlFilePath = string.Empty;
        private string m_CurPlayListName = string.Empty;
        private Bravenia.Model.FileType m_CurPlayListType = Bravenia.Model.FileType.UNKNOWN_TYPE;
        private ASProxy.MediaStatus m_newMediaStatus = ASProxy.MediaStatus.Unknown;
        private ASProxy.MediaType m_newMediaType = ASProxy.MediaType.Unknown;
        private Bravenia.UI.DiscExporterProgress.DiscExporterBDJDiscSuperaddWin.BDJSupperAddMode m_BDJAddFormatMode = Bravenia.UI.DiscExporterProgress.DiscExporterBDJDiscSuperaddWin.BDJSupperAddMode.None;
        private bool m_isFirstGotData = true;
        private bool m_IsNewProject = true;
        private string m_FilePathToSave = string.Empty;
        private Temujin.Model.VIDEO_SYSTEM_MODEL m_VideoFormat = Temujin.Model.VIDEO_SYSTEM_MODEL.NONE;
        private string m_Request_To_Save_Project = string.Empty;
        private string m_Request_To_Save_Project_New = string.Empty;
        private string m_Content_Not_Login = string.Empty;
        private string m_MarkOfNoDiscDriver = string.Empty;
        private string m_DiscChangeFromBDJ = string.Empty;
        private string m_DiscContentMove = string.Empty;
        private string m_DiscContentDeleteFromPlaylist = string.Empty;
        private string m_UnexpectedError = string.Empty;
        private string m_UnexpectedErrorWithID = string.Empty;
        private string m_AdjustBitrate = string.Empty;
        private string m_CancelAppendDriveChanged = string.Empty;
        private string m_ExportOverDiscSpace = string.Empty;
        private string m_DriverIsUsing = string.Empty;
        private string m_DriverNotFind = string.Empty;
        private string m_LocalNoSpace = string.Empty;
        private string m_CannotSaveProject = string.Empty;
        private string m_InvalidOpenProject = string.Empty;
        private string m_CommonPlaylistDefaultName = string.Empty;
        private string m_PicturePlaylistDefaultName = string.Empty;
        private string m_AutoCreatePlayListFromOnimusha = string.Empty;
        private string m_ContentOverFromProject = string.Empty;
        private string m_AdjustBitrateConvert = string.Empty;
        private string m_discIsNotCorrect = string.Empty;
        private string m_noMovieStoryMsg = string.Empty;
        private string m_noBGMovieErrorMsg = string.Empty;
        private string m_SaveProjectConfDiscChange = string.Empty;
        private string m_CantAddUpperPlayListNum = string.Empty;
        private string m_CantAddUpperChaptersNum = string.Empty;
        private string m_CantAddUpperStillNum = string.Empty;
        private string m_BurnCheckModeToPAL = string.Empty;
        private string m_BurnCheckModeToNTSC = string.Empty;
        private string m_BurnCheckAmend = string.Empty;
        private string m_defaultTitle = string.Empty;
        private bool m_WritableIfAdjustBitrate = true;
        /// <summary>
        /// Handlers waiting for the UI. SetMainUIByStartCondition invokes each one in list order on
        /// the dispatcher thread and then empties the list.
        /// </summary>
        private List<MessageEventHander> _messageList = new List<MessageEventHander>();
        private bool? _isNeedRush = false;
        private Bravenia.Model.CreatePlaylistType _createPlaylistType = Bravenia.Model.CreatePlaylistType.None;
        private string _unLabeledPlaylistName = string.Empty;
        /// <summary>
        /// A string resource ID, not display text.
        /// </summary>
        private string ID_UNLABEL_CONTENT_PLAYLIST_NAME = "D_PLIST_STR_4_3_1";
        private AddedFileSource _fileSource = AddedFileSource.Unknown;
        private string _winLiveLink = string.Empty;
        private object syncObj = new object();
        /// <summary>
        /// Three states. Null means startup was not from a VEC project, so BaseMainUIOnLoaded
        /// writes the default disc title. Any value skips that write. True, together with a project
        /// name that FileTypeIsCorrect accepts as CTDE_FILE, makes SetAppOnStartStepThree keep the
        /// project path as the save target and then reset this to null.
        /// </summary>
        private bool? _isStartByVECProject = null;

        #endregion

        #region 二。构造及实例

        /// <summary>
        /// Private, so GetMainUI is the only way to create the window. It builds helpers and
        /// timers, registers the clipboard format, sets the default focus target to the export
        /// button and reads the album limit.
        /// </summary>
        private TemujinBaseUI()
        {
            InitializeComponent();
            m_StringLoader = new Bravenia.UI.ResourceLoad.StringLoader();
            m_registerEditor = new Bravenia.Utility.RegistryEditor();
            // Forms timers raise Tick on the thread that created them, so both handlers run on the
            // UI thread. This timer is started by InitializeAuthoringServer; the device watcher
            // timer below fires OnGetDriverListEnd every 3000 ms once started.
            m_checkAuthorSeverTimer = new Forms.Timer();
            m_checkAuthorSeverTimer.Tick += new EventHandler(OnCheckAuthorSeverTimer);
            m_checkAuthorSeverTimer.Interval = CHECK_AUTHORINGSEVER_TIMER_INTERVAL;
            m_StartDeviceWatcherTimer = new Forms.Timer();
            m_StartDeviceWatcherTimer.Tick += new EventHandler(OnGetDriverListEnd);
            m_StartDeviceWatcherTimer.Interval = 3000;
            m_ProjectNameManager = new ProjectNameManager();
            RegisterClipboardFormat(CFSTR_CONTENTINFOXML);
            m_focusedOgj = btnStartExport;
            // ReadValue failures and parse failures both land in the catch. A value of "20" gives
            // 20, an empty value gives 12, and "abc" or a number too large for int makes int.Parse
            // throw, which also gives 12.
            try
            {
                string maxCount = m_registerEditor.ReadValue(Bravenia.Utility.PelvovanProject.Temujin, Bravenia.Utility.TemujinModule.Editor, ALBUM_MAX_COUNT_REGVAL);
                if (!string.IsNullOrEmpty(maxCount))
                {
                    m_albumMaxLstCnt = int.Parse(maxCount);
                }
                else
                {
                    m_albumMaxLstCnt = 12;
                }
            }
            catch
            {
                m_albumMaxLstCnt = 12;
            }
            // Online features count as available when the service proxy reports at least one
            // service.
            m_bIsOnlineAvaiable = m_OnlineServiceProxy.GetServiceCount() > 0;
        }

        /// <summary>
        /// Lazily creates the single window and calls Close on it before first returning it; later
        /// calls return the same instance. If the constructor throws, the static field is never
        /// assigned and null is returned, so the next call tries again.
        /// </summary>
        public static TemujinBaseUI GetMainUI()
        {
            try
            {
                if (m_TemujinBaseUI == null)
                {
                    m_TemujinBaseUI = new TemujinBaseUI();
                    m_TemujinBaseUI.Close();
                }
                return m_TemujinBaseUI;
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region 三。列表视图

        /// <summary>
        /// Returns the image list view of the editor matching the current export format, or null.
        /// </summary>
        public System.Windows.Controls.ListView GetContentEditorListview()
        {
            return SelectCurModeListview(m_ExportFormat);
        }

        public void SetCurrentListViewSelectItem(int index)
        {
            MaterialListView.PreviousCheckedItemIndex = index;
        }

        /// <summary>
        /// HDMV and DVD-Video share m_ContentEditUI, while BDJ uses m_BDJContentEditUI. The result
        /// is null when the matching editor has not been created, and for UNKNOWN or any other
        /// format.
        /// </summary>
        private System.Windows.Controls.ListView SelectCurModeListview(Bravenia.Model.DISC_FORMAT CurMode)
        {
            switch (CurMode)
            {
                case Bravenia.Model.DISC_FORMAT.BD_HDMV:
                case Bravenia.Model.DISC_FORMAT.DVD_VIDEO:
                    if (m_ContentEditUI != null)
                    {
                        return m_ContentEditUI.lstImageView;
                    }
                    break;
                case Bravenia.Model.DISC_FORMAT.BD_BDJ:
                    if (m_BDJContentEditUI != null)
                    {
                        return m_BDJContentEditUI.lstImageView;
                    }
                    break;
                default:
                    return null;
            }
            return null;
        }

        #endregion

        #region 四。加载及卸载

        /// <summary>
        /// Undoes the load step: removes the window message hook and releases the four controllers
        /// that BaseMainUIOnLoaded started.
        /// </summary>
        public void OnUnloaded(object sender, RoutedEventArgs e)
        {
            m_HwndSource.RemoveHook(m_Hook);
            m_AddOrRemoveFileControler.Release();
            m_SelectDriverControler.Release();
            m_InitailEndControler.Release();
            m_DiscPreviewControler.Release();
        }

        public Bravenia.UI.ctdeDefinition.StartAppType BaseUIStartupType
        {
            get
            {
                return m_BaseUIStartupType;
            }
            set
            {
                m_BaseUIStartupType = value;
            }
        }

        /// <summary>
        /// Runs the load sequence. Controllers and resources come first, then the application
        /// object and its interfaces, then editor setup, and last the posted startup step.
        /// </summary>
        public void BaseMainUIOnLoaded()
        {
            // All steps share one try with an empty catch, so a failure silently skips every
            // remaining step.
            try
            {
                m_AddOrRemoveFileControler.Start();
                m_SelectDriverControler.Start();
                m_InitailEndControler.Start();
                m_DiscPreviewControler.Start();
                GetResources();
                m_HaveDiscDriver = false;

                Bravenia.Utility.PowerManager powerManager = Bravenia.Utility.PowerManager.GetPowermanager();
                if (powerManager != null)
                {
                    powerManager.PreventScreen();
                    powerManager.PreventTimerPower(false);
                }

                m_StateManager = Bravenia.Utility.StateManagerLogic.StateManager.GetStateManagerInstance();
                // The application object is fetched only once and initialized only if it reports
                // it is not yet initialized. Repeated loads reuse it.
                if (m_TemujinApp == null)
                {
                    m_TemujinApp = TemujinEntrance.GetTJApp();
                }
                if (!m_TemujinApp.IsInitialize())
                {
                    m_TemujinApp.Initialize();
                }

                // The interfaces are fetched after initialization, which they depend on, and the
                // disc model comes from the project manager.
                m_ContentsEditor = m_TemujinApp.GetContentsEditorInterface();
                m_DiscExport = m_TemujinApp.GetDiscExporterInterface();
                m_ProjectManager = m_TemujinApp.GetProjectManagerInterface();
                m_DiscEditorManager = m_TemujinApp.GetDiscEditorInterface();
                m_discModel = m_TemujinApp.GetProjectManagerInterface().GetDiscModel();
                m_DiscPreviewManager = m_TemujinApp.GetDiscPreviewInterface();

                if (m_ContentsEditor != null)
                {
                    m_ContentsEditor.SetNoLableStringResource(_unLabeledPlaylistName);
                }

                m_ListViewDisplayer = new ListViewDisplayer(this);
                m_ListViewDisplayer.setContentEditor(m_ContentsEditor);
                ContentEditBase editBase = ContentEditBase.GetEditBase();
                editBase.SetLogicInterface(m_DiscEditorManager);
                editBase.SetListViewDisplayer(m_ListViewDisplayer);

                if (m_QueryCancelAutoPlayWrapper == null)
                {
                    m_QueryCancelAutoPlayWrapper = new Bravenia.Utility.QueryCancelAutoPlayWrapper();
                }
                m_QueryCancelAutoPlayWrapper.Register();

                // Only the application's disc type is set to DVD-Video here; m_ExportFormat itself
                // stays UNKNOWN.
                if (m_ExportFormat == Bravenia.Model.DISC_FORMAT.UNKNOWN)
                {
                    m_TemujinApp.SetDiscType(Bravenia.Model.DISC_FORMAT.DVD_VIDEO);
                }

                // The order matters. The error collector is attached first, so errors from adding
                // tray data land in _mtrayErrorInfo and can be shown later in
                // SetMainUIByStartCondition. After that, this window becomes the receiver for
                // later file-add reports.
                if (m_ContentsEditor != null)
                {
                    m_ContentsEditor.SetFileAddInfoIf(_mtrayErrorInfo);
                }
                SetMaterialTrayDataToLogic();
                if (m_ContentsEditor != null)
                {
                    m_ContentsEditor.SetFileAddInfoIf(this);
                }

                #region 设置播放列表图标
                if (m_ContentsEditor != null)
                {
                    ArrayList playlistIcons = new ArrayList();
                    // Formats PlayListIcon with 1 through 52 and then appends the two logo icons.
                    // That gives 54 entries, with numbered icon n at index n-1 and the logos at
                    // indexes 52 and 53.
                    for (int iconIndex = 1; iconIndex <= 52; iconIndex++)
                    {
                        playlistIcons.Add(string.Format(PlayListIcon, iconIndex));
                    }
                    playlistIcons.Add(PICASA_LOGO_ICON);
                    playlistIcons.Add(FRAMEIT_LOGO_ICON);
                    m_ContentsEditor.SetPlaylistIcons(playlistIcons);

                    BitmapImage videoIcon = new BitmapImage();
                    videoIcon.BeginInit();
                    videoIcon.UriSource = new Uri(M_CONTENT_VIDEO_ICON, UriKind.Relative);
                    videoIcon.EndInit();
                    m_ContentsEditor.SetVideoIcon(videoIcon);

                    ArrayList specialIcons = new ArrayList();
                    BitmapImage dummyThumbnail = new BitmapImage();
                    dummyThumbnail.BeginInit();
                    dummyThumbnail.UriSource = new Uri(M_DUMMY_THUMBNAIL_ICON, UriKind.Relative);
                    dummyThumbnail.EndInit();
                    specialIcons.Add(dummyThumbnail);
                    m_ContentsEditor.SetSpecialIcons(specialIcons);

                    // PC and video playlists share the common default name, and picture playlists
                    // get their own.
                    m_ContentsEditor.SetDefaultPlaylistName(m_CommonPlaylistDefaultName, Bravenia.Model.FileType.PC_PLAYLIST);
                    m_ContentsEditor.SetDefaultPlaylistName(m_CommonPlaylistDefaultName, Bravenia.Model.FileType.VIDEO_PLAYLIST);
                    m_ContentsEditor.SetDefaultPlaylistName(m_PicturePlaylistDefaultName, Bravenia.Model.FileType.PICTURE_PLAYLIST);
                }
                #endregion

                if (m_DiscEditorManager != null)
                {
                    m_discTitleEdittedFlag = false;
                    // The default title is written only when _isStartByVECProject is null; a VEC
                    // project start supplies its own title.
                    if (!_isStartByVECProject.HasValue)
                    {
                        m_DiscEditorManager.SetDiscTitle(m_defaultTitle);
                    }
                    m_DiscEditorManager.LoadDefaultSlideShowInfo();
                }

                SetDiscPreviewUI();
                // Posted at Send priority instead of called directly, so SetMainUIByStartCondition
                // runs after this method returns and the dispatcher processes its queue.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateSetMainUIByStartCondition(SetMainUIByStartCondition));

                TemujinAppMgr appMgr = TemujinAppMgr.GetTemujinAppMgr();
                appMgr.MainUIInterface = this;

                // Because && binds tighter than ||, the project is marked changed in two cases:
                // the tray data holds at least one contents entry and a state manager exists, or
                // _isVMPContentsDataEmpty is true by itself.
                if (_materialTrayData != null && _materialTrayData.ContentsData != null && _materialTrayData.ContentsData.Count > 0 && m_StateManager != null || _isVMPContentsDataEmpty)
                {
                    m_StateManager.SetProjectChange(true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reruns the startup step each time the window becomes visible again after the first-load
        /// flag has been cleared, for example after the hide in SetAppOnStartStepThree.
        /// </summary>
        private void OnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!m_IsFirstTimeLoad && this.IsVisible)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateSetMainUIByStartCondition(SetMainUIByStartCondition));
            }
        }

        public bool IsStartFromPMB
        {
            get
            {
                return m_isStartFromPMB;
            }
        }

        #endregion

        #region 五。启动处理

        /// <summary>
        /// Must run on the dispatcher thread and re-posts itself when it is not. It shows pending
        /// messages and tray errors, disables the dialog, and then picks the start path from
        /// m_CallSource.
        /// </summary>
        private void SetMainUIByStartCondition()
        {
            try
            {
                if (this.Dispatcher.CheckAccess())
                {
                    foreach (MessageEventHander message in _messageList)
                    {
                        message.Invoke();
                    }
                    _messageList.Clear();

                    if (_mtrayErrorInfo != null)
                    {
                        // Each entry in InfoList is one error collection and is shown separately.
                        foreach (System.Collections.ObjectModel.Collection<Bravenia.Model.ErrorInfo> errorInfos in _mtrayErrorInfo.InfoList)
                        {
                            ShowAddErrorInfo(errorInfos);
                        }
                        if (m_ContentsEditor != null)
                        {
                            m_ContentsEditor.DelFileAddInfoIf(_mtrayErrorInfo);
                            _mtrayErrorInfo = null;
                        }
                    }

                    // Disabled here; the catch below re-enables it if anything throws.
                    EnableDialog(false);
                    // Template info is loaded and saved only on the first load in tray BD add
                    // mode, and never when the window was started from a project.
                    if (_isBDAddModeFromMTray && m_IsFirstTimeLoad && m_DiscEditorManager != null && BaseUIStartupType != Bravenia.UI.ctdeDefinition.StartAppType.FromProject)
                    {
                        m_DiscEditorManager.LoadAndSaveTemplateInfo();
                    }

                    // UnKnown and PMB sources take the direct start path. Any other source posts
                    // OpenProject for m_ProjectFileName instead.
                    if (m_CallSource == StartSource.UnKnown || m_CallSource == StartSource.PMB)
                    {
                        if (m_CallSource == StartSource.PMB)
                        {
                            m_isStartFromPMB = true;
                            // A PMB start with a project name of the wrong file type shows the
                            // invalid-project message and clears the PMB flag, but startup
                            // continues.
                            if (!FileTypeIsCorrect(m_ProjectFileName, PMB_FILE))
                            {
                                ShowMessageBox(m_InvalidOpenProject, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                                m_isStartFromPMB = false;
                            }
                        }
                        SetDiscPreviewUI();
                        SetAppOnStartStepThree();
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateOpenProject(OpenProject), m_ProjectFileName, true);
                    }
                }
                else
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateSetMainUIByStartCondition(SetMainUIByStartCondition));
                }
            }
            catch
            {
                EnableDialog(true);
            }
        }

        /// <summary>
        /// 读取工程文件的线程处理
        /// </summary>
        /// <param name="threadParam"></param>
        private void OpenProjectThreadPro(object threadParam)
        {
            // Expects a DataOfReadProject. Any other argument, including null, restores the
            // open-project flag, re-enables the dialog and asks the UI thread to close the read
            // dialog.
            try
            {
                if (threadParam == null || !(threadParam is DataOfReadProject))
                {
                    m_CanOpenProject = true;
                    EnableDialog(true);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateCloseReadProjectDialog(CloseReadProjectDialog));
                    return;
                }

                DataOfReadProject readData = (DataOfReadProject)threadParam;
                // Starts as UNKNOWN_ERROR, so a project type that no switch case matches ends as a
                // failure.
                m_ProjectErrorCase = Bravenia.Logic.ProjectManagement.PROJECT_ERROR.UNKNOWN_ERROR;
                bool isSuccess = false;
                ArrayList fileList = new ArrayList();
                // The flag is true only while one of the read calls below runs.
                m_AddFileFromProject = true;
                m_ProjectManager.SetDispatcher(readData.MainDispatcher);
                // Blocks this worker until m_ShowProcessEvent is signaled. Only then is the
                // progress dialog attached to the project manager.
                m_ShowProcessEvent.WaitOne();
                if (m_AddFileProgressDialog != null)
                {
                    m_AddFileProgressDialog.SetReadProjectThread(OpenProjectThread);
                    m_ProjectManager.AttachProgressObj(m_AddFileProgressDialog);
                }

                switch (readData.TypeOfProjectReaded)
                {
                    case ProjectType.CTD:
                        m_ProjectErrorCase = m_ProjectManager.ReadCtdProject(readData.ProjectFilePath, ref fileList);
                        break;
                    case ProjectType.CTDE:
                        m_ProjectErrorCase = m_ProjectManager.ReadCtdeProject(readData.ProjectFilePath, ref fileList);
                        // CTDE reads also collect online playlists into a fresh list, replacing
                        // any list from an earlier open.
                        m_OpenProjectAlbumList = new ArrayList();
                        m_ProjectManager.GetOnlinePlaylist(m_OpenProjectAlbumList);
                        break;
                    case ProjectType.Onimusha:
                        m_ProjectErrorCase = m_ProjectManager.ReadOnimushaProject(readData.ProjectFilePath, ref fileList);
                        break;
                    case ProjectType.UnknownType:
                        m_ProjectErrorCase = Bravenia.Logic.ProjectManagement.PROJECT_ERROR.INVALID_PROJECT;
                        break;
                }
                m_AddFileFromProject = false;

                bool isCtdProject = false;
                // For CTD projects, a pending VEC template is saved whether or not the read
                // succeeded.
                if (readData.TypeOfProjectReaded == ProjectType.CTD)
                {
                    isCtdProject = true;
                    if (_vecTemplateIndex.HasValue && m_DiscEditorManager != null)
                    {
                        m_DiscEditorManager.SaveTemplate(_vecProjectTemplateGuid, _vecTemplateIndex.Value);
                        _vecTemplateIndex = null;
                    }
                }

                Bravenia.Model.DISC_FORMAT discFormat = Bravenia.Model.DISC_FORMAT.UNKNOWN;
                // NO_ERROR and PARTIAL_SUCCESS both count as success. discFormat stays UNKNOWN on
                // failure, or when the editor manager or its format selection is missing.
                if (m_ProjectErrorCase == Bravenia.Logic.ProjectManagement.PROJECT_ERROR.NO_ERROR || m_ProjectErrorCase == Bravenia.Logic.ProjectManagement.PROJECT_ERROR.PARTIAL_SUCCESS)
                {
                    isSuccess = true;
                    if (m_DiscEditorManager != null)
                    {
                        Bravenia.Model.DiscFormatSelect formatSelect = m_DiscEditorManager.GetDiscFormat();
                        if (formatSelect != null)
                        {
                            discFormat = formatSelect.GetDiscFormat();
                            m_DiscEditorManager.SetASDiscType(formatSelect);
                        }
                    }
                    // Onimusha projects without their own template get the default template info
                    // saved.
                    if (readData.TypeOfProjectReaded == ProjectType.Onimusha && !readData.OnimushaExistTemplate && m_DiscEditorManager != null)
                    {
                        m_DiscEditorManager.SaveDefaultTemplateInfo();
                    }
                }

                // Results go back to the UI thread, where SetByProjectInfo applies the file list
                // and format.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateSetByProjectInfo(SetByProjectInfo), readData.IsFromStart, isSuccess, fileList, isCtdProject, readData.ProjectFilePath, discFormat);
            }
            catch
            {
                // Same cleanup as the bad-argument case: reopening is allowed, the dialog is
                // re-enabled and the read dialog is closed.
                m_CanOpenProject = true;
                EnableDialog(true);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateCloseReadProjectDialog(CloseReadProjectDialog));
            }
        }

        /// <summary>
        /// Finishes startup. It fills the title and capacity display, sets the tab and
        /// project-changed state, and starts disc watching and the authoring server. If the server
        /// fails, it closes or hides the window.
        /// </summary>
        private void SetAppOnStartStepThree()
        {
            try
            {
                m_DataIsExist = HaveDataToExport();
                // The stored title wins. When it is empty, the text box gets the default title
                // unless the title was marked edited; in that case the box stays empty. For
                // example, stored "" with the flag false shows m_defaultTitle.
                string discTitle = m_DiscEditorManager.GetDiscTitle();
                if (string.IsNullOrEmpty(discTitle))
                {
                    if (!m_discTitleEdittedFlag)
                    {
                        txtDiscTitle.Text = m_defaultTitle;
                    }
                    else
                    {
                        txtDiscTitle.Text = discTitle;
                    }
                }
                else
                {
                    txtDiscTitle.Text = discTitle;
                }
                m_originalDiscTitle = txtDiscTitle.Text;

                if (m_ExportFormat == Bravenia.Model.DISC_FORMAT.BD_HDMV || m_ExportFormat == Bravenia.Model.DISC_FORMAT.DVD_VIDEO)
                {
                    if (m_ContentEditUI != null)
                    {
                        m_ContentEditUI.GetContentEditUIMenuStatus();
                    }
                }

                // DVD-Video uses the DVD capacity constant, and every other format, UNKNOWN
                // included, uses the BD one. Used and required space restart at 0 before the
                // display is refreshed.
                if (m_ExportFormat == Bravenia.Model.DISC_FORMAT.DVD_VIDEO)
                {
                    m_MediaMaxCapacity = DVDSIZE_OF_NOMEDIA_A;
                }
                else
                {
                    m_MediaMaxCapacity = BDSIZE_OF_NOMEDIA_A;
                }
                m_MediaUsedSpace = 0;
                m_MediaRequireSpace = 0;
                RushSpaceShow();

                // If the disc wrapper has already finished initializing, the end-of-init update
                // runs now; otherwise only the space display is refreshed.
                if (m_DiscWrapperInitialCompleted)
                {
                    UpdateInitailEnd();
                }
                else
                {
                    RushSpaceShow();
                }

                // A VEC start with a CTDE project makes that project the save target and marks it
                // as not new. Resetting the flag makes this happen once.
                if (_isStartByVECProject.HasValue && _isStartByVECProject.Value && FileTypeIsCorrect(m_ProjectFileName, CTDE_FILE))
                {
                    m_FilePathToSave = m_ProjectFileName;
                    m_IsNewProject = false;
                    _isStartByVECProject = null;
                }

                ChangeApplicationTitle();
                UpdateDiscTypeSelectBtnContent();
                SetExportEnableState();
                m_ExistPictureToExport = JudgeExistPictureToExport();
                if (m_StateManager != null)
                {
                    m_StateManager.SetPreviewChange(HaveDataToExport());
                }

                // Content editor start mode opens the content edit page on tab 1; every other mode
                // shows tab 0.
                if (m_RunMode == StartMode.ContentEditor)
                {
                    ShowContentEditPage();
                    tabMainUI.SelectedIndex = 1;
                }
                else
                {
                    tabMainUI.SelectedIndex = 0;
                }

                // Only FromProject and Normal starts clear the changed mark. Other start types
                // keep the mark BaseMainUIOnLoaded may have set.
                if (BaseUIStartupType == Bravenia.UI.ctdeDefinition.StartAppType.FromProject || BaseUIStartupType == Bravenia.UI.ctdeDefinition.StartAppType.Normal)
                {
                    if (m_StateManager != null)
                    {
                        m_StateManager.SetProjectChange(false);
                    }
                }
                ChangeApplicationTitle();

                // The detector is created and this window attached as its callback before watching
                // starts, so device events have a receiver.
                if (m_DiscExport != null)
                {
                    m_DiscExport.CreateDetector();
                    m_DiscExport.AttachDeviceDetectCallback(this);
                    m_DiscExport.StartDiscWatcher();
                    bool isNoJavaRunTime = false;
                    // On failure, the exporter and detector are destroyed and the project is
                    // marked unchanged before the window goes away.
                    if (!InitializeAuthoringServer(m_ExportFormat, m_DiscExport, ref isNoJavaRunTime))
                    {
                        m_DiscExport.Destroy();
                        m_DiscExport.DestroyDetector();
                        m_IsInitiallingAuthorServer = false;
                        m_StateManager.SetProjectChange(false);
                        // A missing runtime on an unknown-source start hides the window and clears
                        // the first-load flag, so showing the window again reruns startup. Every
                        // other failure closes the window.
                        if (isNoJavaRunTime && m_CallSource == StartSource.UnKnown)
                        {
                            m_IsFirstTimeLoad = false;
                            Hide();
                        }
                        else
                        {
                            Close();
                        }
                        return;
                    }
                }
            }
            catch
            {
                // Re-enables the dialog and, unless this is the editor window, closes the disc
                // preview dialog.
                EnableDialog(true);
                if (!m_IsEditorWin)
                {
                    CloseDiscPreviewDialog();
                }
            }
        }

        /// <summary>
        /// 初始化Authoring Server
        /// </summary>
        /// <param name="currentFormat"></param>
        /// <param name="discExportLogic"></param>
        /// <param name="isNoJavaRunTime"></param>
        /// <returns></returns>
        private bool InitializeAuthoringServer(Bravenia.Model.DISC_FORMAT currentFormat, Bravenia.Logic.DiscExportor.IDiscExport discExportLogic, ref bool isNoJavaRunTime)
        {
            // Marks initialization as in progress, starts the check timer and disables the dialog
            // before calling the server. Every failure path that does not throw undoes the
            // disabled state before showing its message.
            try
            {
                isNoJavaRunTime = false;
                m_IsInitiallingAuthorServer = true;
                m_DiscWrapperInitialCompleted = false;
                m_checkAuthorSeverTimer.Start();
                SetDiscTypeSelectBtnState();
                EnableDialog(false);

                bool bResult = false;
                string errStr = string.Empty;
                // With no export logic, nothing is initialized, no message is shown and the method
                // returns false.
                if (discExportLogic != null)
                {
                    ASProxy.AuthoringServerResult serverResult = ASProxy.AuthoringServerResult.Success;
                    // Each disc format maps to its server disc type. Any other format, UNKNOWN
                    // included, skips Initialize and keeps Success, so the method returns true.
                    if (currentFormat == Bravenia.Model.DISC_FORMAT.BD_BDJ)
                    {
                        serverResult = discExportLogic.Initialize(ASProxy.DiscType.BDJ, ref errStr, 0u, this);
                    }
                    else if (currentFormat == Bravenia.Model.DISC_FORMAT.DVD_VIDEO)
                    {
                        serverResult = discExportLogic.Initialize(ASProxy.DiscType.DVD_VIDEO, ref errStr, 0u, this);
                    }
                    else if (currentFormat == Bravenia.Model.DISC_FORMAT.BD_HDMV)
                    {
                        serverResult = discExportLogic.Initialize(ASProxy.DiscType.BDMV, ref errStr, 0u, this);
                    }

                    if (serverResult == ASProxy.AuthoringServerResult.Success)
                    {
                        bResult = true;
                    }
                    else
                    {
                        m_IsInitiallingAuthorServer = false;
                        SetDiscTypeSelectBtnState();
                        EnableDialog(true);

                        if (serverResult == ASProxy.AuthoringServerResult.InitializeFailed)
                        {
                            // The generic failure message appears only on the first attempt; later
                            // InitializeFailed results pass silently.
                            if (m_IsInitialOnStart)
                            {
                                string message = m_StringLoader.GetString(ID_AUTHORSERVER_INITIAL_FAILED);
                                string title = m_StringLoader.GetString("DISC_COMMON_TITLEBAR_NAME");
                                CloseDiscPreviewDialog();
                                // When owned windows exist, the message box is parented to the
                                // first one; otherwise the default owner is used.
                                if (MainWindow.OwnedWindows.Count > 0)
                                {
                                    ShowMessageBox(OwnedWindows[0], message, title, MessageBoxButton.OK, MessageBoxImage.Hand);
                                }
                                else
                                {
                                    ShowMessageBox(message, title, MessageBoxButton.OK, MessageBoxImage.Hand);
                                }
                            }
                        }
                        else if (serverResult == ASProxy.AuthoringServerResult.JavaRuntimeNotInstalled)
                        {
                            string message = m_StringLoader.GetString(ID_NOT_INSTALL_JAVA_RUNTIME);
                            string title = m_StringLoader.GetString("DISC_COMMON_TITLEBAR_NAME");
                            CloseDiscPreviewDialog();
                            if (MainWindow.OwnedWindows.Count > 0)
                            {
                                ShowMessageBox(OwnedWindows[0], message, title, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            else
                            {
                                ShowMessageBox(message, title, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            // Reported back by ref, so SetAppOnStartStepThree can hide the window
                            // instead of closing it.
                            isNoJavaRunTime = true;
                        }
                        else
                        {
                            CloseDiscPreviewDialog();
                            // Any other result is shown as a numeric error code under the
                            // authoring-server ID.
                            ShowMessageWithErrorID(Bravenia.UI.ResourceLoad.StringLoader.AUTHORING_SERVER_ID, (int)serverResult);
                        }
                    }
                }
                // Cleared on every path that does not throw, whether initialization succeeded or
                // not.
                m_IsInitialOnStart = false;
                return bResult;
            }
            catch
            {
                // An exception returns false and leaves m_IsInitialOnStart unchanged.
                return false;
            }
        }

        #endregion
    }
}
