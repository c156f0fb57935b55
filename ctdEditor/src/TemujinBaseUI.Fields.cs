/*
 * Holds the state shared by the pieces of the main window's partial class: the logic objects it
 * calls, the windows, timers and worker threads it keeps, the project and drive data, counters and
 * flags. The disc-space fields link those pieces. Drive reads and ejects set the capacity and the
 * used space, GetContentsSize sets the required space, and UpdateUIAfterAddOrRemoveFile compares
 * the three before RushSpaceShow hands them to the space display. References such as
 * m_ContentsEditor, m_DiscExport and the content edit dialogs are checked for null where they are
 * used, so a missing one skips that step.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Bravenia.Logic;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.DiscExportor;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Bravenia.UI.Base.PreviewInlineEdit;
using Bravenia.UI.ctdeControls;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Bravenia.Utility.StateManagerLogic;
using Temujin.Model;
using Forms = System.Windows.Forms;
using TemujinApplication = Bravenia.Logic.TemujinApp.TemujinApp;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The state of the main window that its pieces (TemujinBaseUI*.cs) read and write.
    /// </summary>
    public partial class TemujinBaseUI
    {
        /// <summary>The disc size shown while no disc is in the drive (a single-layer BD, a DVD-R).</summary>
        private const ulong BDSIZE_OF_NOMEDIA_A = 25025314816;
        /// <summary>
        /// RefreshSpaceDisplayOnDVDDiscEject picks this size only for a DVD_VIDEO export; every
        /// other format falls back to the BD size.
        /// </summary>
        private const ulong DVDSIZE_OF_NOMEDIA_A = 4700372992;

        // The logic of the other parts, handed out by TemujinApp.
        private TemujinApplication m_TemujinApp;
        /// <summary>
        /// When null, GetProjectContents returns an empty list, HaveLocalContentsToExportForBDJ
        /// returns false and CheckContents removes nothing, though it still warns about missing
        /// files.
        /// </summary>
        private IContentsEditor m_ContentsEditor;
        /// <summary>
        /// InitialAuthoringServerAgain destroys and recreates the server through this same object.
        /// While it is null, both disc exports return at once and that method returns Failed.
        /// </summary>
        private IDiscExport m_DiscExport;
        private IProjectManager m_ProjectManager;
        /// <summary>
        /// SetBurnMode writes the disc state here, and CheckVideoFormatAsAdd lets any format pass
        /// while it is null.
        /// </summary>
        private IDiscEditorManager m_DiscEditorManager;
        private Bravenia.Logic.DiscPreview.IDiscPreview m_DiscPreviewManager;
        private DiscModel m_discModel;
        /// <summary>
        /// Gets SetPreviewChange after every file update and SetProjectChange after missing files
        /// are taken out.
        /// </summary>
        private StateManager m_StateManager;
        private MediaFileManager m_MediaFileManager;
        private FileAddControler m_FileAddControler;
        private XmlFileWriter m_XmlFileWriter;
        private StringLoader m_StringLoader;
        /// <summary>
        /// SetCurrentDriverItem stores only the chosen drive's letter here.
        /// </summary>
        private RegistryEditor m_registerEditor;
        private QueryCancelAutoPlayWrapper m_QueryCancelAutoPlayWrapper;
        private ProjectNameManager m_ProjectNameManager;
        private ListViewDisplayer m_ListViewDisplayer;

        // Windows and pages this window works with.
        private Window m_MainWindow;
        private AboutBoxUI m_AboutAppUI;
        private ProgressDialog m_AddFileProgressDialog;
        /// <summary>
        /// Both content edit dialogs are refreshed by RefreshContentEditUI when present. The menu
        /// handlers send a command only to the one that m_IsEditorWin selects.
        /// </summary>
        private ContentEditDialog m_ContentEditUI;
        private BDJContentEditDialog m_BDJContentEditUI;
        private ITemujinDiscPreview m_DiscPreviewUI;
        private ITemujinDiscPreview m_BDJDiscPreviewUI;
        private MidFileConvertProgressUI m_MidFileConvertProgressUI;
        private DiscTitleEditCommandProcesser m_discTitleEditCommandProcesser;
        private TitleEditCommandProcesser m_titleEditCommandProcesser;
        /// <summary>
        /// RushSpaceShow skips the update while this is null.
        /// </summary>
        private DiscSpaceDisplayer dsdDiscSpace;
        private UIElement m_CurrentlyFocuseControl;
        private UIElement m_focusedOgj;
        private HwndSource m_HwndSource;
        private HwndSourceHook m_Hook;
        private Forms.Timer m_checkAuthorSeverTimer;
        private Forms.Timer m_StartDeviceWatcherTimer;
        private Process m_ImportProcess;
        private Thread m_sourceErrorMsgShowThrd;
        private EventWaitHandle m_addContentsFromPMBEvent;
        private DiscPreviewAddcontent waittingDailog;
        /// <summary>
        /// Each "append to the disc" click starts a new thread, and only once
        /// m_DiscWrapperInitialCompleted is set.
        /// </summary>
        private Thread GetMediaInfoThead;
        private Thread UpdateDVDEjectThrd;
        private Thread CheckHDDSpaceThread;
        private Thread AddContentsFromPMBThrd;

        /// <summary>Raised when Undo becomes possible or impossible (the content edit windows follow it).</summary>
        internal event IsUndoEnableChanged IsUndoEnableChangedEvent;

        // Project and tray data.
        private PlaylistData _materialTrayData;
        private ObservableCollection<MediaFileProperty> m_TrayList;
        private ArrayList m_nextPMBContentsTray;
        private ArrayList m_CurrentFileList;
        private ArrayList m_MidFileList;
        /// <summary>
        /// Holds ASProxy.DriverInfo items indexed by m_IndexOfSelectedDriver. SetCurrentDriverItem
        /// checks that index against the count before reading.
        /// </summary>
        private ArrayList driverList = new ArrayList();
        private ArrayList m_FilelistIsNotExistProj = new ArrayList();
        private ArrayList m_OpenProjectAlbumList = new ArrayList();
        private PROJECT_ERROR m_ProjectErrorCase;
        private ASProxy.LGuid _vecProjectTemplateGuid;
        private FromType m_CallMidFileConvertFrom;
        private string m_TraceFunctionIndent = string.Empty;

        /// <summary>The playlist icons res/001.png to res/052.png.</summary>
        private const string PlayListIcon = "/ctdEditor;component/res/{0:000}.png";

        // Counts.
        private int _mtrayPictureCount;
        private int _mtrayVideoCount;
        private int _vmpfileCount;
        private int _vmpPictureCount;
        private int _vmpVideoCount;
        private int _splitContentPlaylist;
        private int _splitPicturePlaylist;
        private int _splitVideoPlaylist;
        private int m_hasDestroyedFileCount;
        private int m_CountOfChildShowing;
        private int m_CountOfMessageShowing;

        // The disc in the drive.
        private uint m_IndexOfSelectedDriver;
        /// <summary>
        /// Writing fits when used plus required is no more than this. Example: with no disc
        /// (25025314816), used 0 and 20000000000 required, m_WritableIfAdjustBitrate becomes true.
        /// </summary>
        private ulong m_MediaMaxCapacity;
        /// <summary>
        /// StartDiscExport offers the append-or-format choice only when this is above zero and the
        /// drive does not report an empty disc. An eject resets it to 0.
        /// </summary>
        private ulong m_MediaUsedSpace;
        /// <summary>
        /// The byte sum of distinct playlist files. Paths are compared ignoring case, so the same
        /// file used twice counts once.
        /// </summary>
        private ulong m_MediaRequireSpace;
        /// <summary>
        /// Enables the format menu item and is required for appending and for remembering the
        /// drive.
        /// </summary>
        private bool m_HaveDiscDriver;
        /// <summary>
        /// Together with m_HaveDiscDriver and the drive's own answer, this enables appending in
        /// SelectDriverOnBDJ. An eject clears it.
        /// </summary>
        private bool m_MediaIsCorrect;
        private bool m_IsDriverSelectChanged;
        private bool m_DiscWrapperInitialCompleted;
        private bool m_IsInitiallingAuthorServer;

        // States and flags.
        private bool _ignoreDiscFormat;
        private bool _isBDAddModeFromMTray;
        private bool _isBDJPrjFile;
        private bool _isCanChangeMovie;
        private bool _isVMPContentsDataEmpty;
        private bool _m_BurningASAddMode;
        private bool _m_DataIsExist;
        private bool m_AddFileFromProject;
        private bool m_AddMovieSuccess;
        private bool m_AddPictureSuccess;
        private bool m_AppIsClosing;
        private bool m_DiscTitleChanged;
        private bool m_ExistPictureToExport;
        private bool m_HaveInstallOminushaEditor;
        private bool m_hasInstalledOnimushaImporter;
        private bool m_IsAddingFile;
        private bool m_IsAfterOpenProject;
        private bool m_IsCallAddErrorFromOnimusha;
        private bool m_IsCallAddErrorFromPaste;
        private bool m_IsCallToSetDisable;
        /// <summary>
        /// True sends the Edit movie and recording-date commands to m_ContentEditUI, false sends
        /// them to m_BDJContentEditUI. EndDiscExport rebuilds the preview only when this is false.
        /// </summary>
        private bool m_IsEditorWin;
        private bool m_IsSetMenuState;
        private bool m_MouseIsOnMenuButton;
        private bool m_ShowProgressIsCall;
        private bool m_ShowProgressIsExcute;
        private bool m_WaittingDailogIsShowing;
        private bool m_bIsOnlineAvaiable;
        private bool m_bIsOnlineChange;
        private bool m_btnmiAddFileIsOpen;
        private bool m_discTitleEdittedFlag;
        private bool m_hasSetPlayMenuItemStateFromPMBStart;
        private bool m_hasStartedAddContentsFromPMBThread;
        private bool m_isClickCloseBtnOnIni;
        private bool m_isDragInPictureAndVideoContent;
        private bool m_isStartNextProject;
        private bool m_isSystemDialogOpend;
        private bool m_orgWinEnableState = true;
        private bool m_DiscPreviewDialogIsShowing;
        private bool m_isStartFromPMB;
        private bool m_isReadFromProject;
        private bool m_isToTopMenu;
        private bool m_KeepTreeState;
        private bool isUpdateCancelled;
        internal bool isEditWndCloseing;
        private bool IsToUpdateDVDInfoOnEjected;
        private bool isPlaylistReachLimit;
        private bool isContentReachLimit;
    }
}
