/*
 * Implements the Blu-ray (BDJ) content edit window, with a tray of media files, a list of BDJ
 * playlists and an online-album area around one shared list view, lstImageView. The constructor
 * connects list-view, keyboard and context-menu events and links the online-album add-content and
 * progress objects to the online service proxy. The host should call SetTemujinInterface and
 * SetLogicInterface before use, because each stores its argument both here and on the shared
 * ContentEditBase from ContentEditBase.GetEditBase(). Drag-over and drop work is passed to that
 * base along with the current tray/playlist selection. FinishedAddingFile is the callback after
 * files are added, and it refreshes durations, menu state, the play button and the playlist
 * selection.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Input;



using System.IO;

using System.Collections;

using Temujin.Model;
using Bravenia.Logic;
using Bravenia.Logic.ProjectManagement;
using Bravenia.UI.ResourceLoad;

using Microsoft.VisualBasic.FileIO;
using Bravenia.UI.TemplateNavigator;
using Bravenia.Utility;

using Bravenia.UI.ctdeControl;
using Bravenia.UI.ThumbnailCache;
using Bravenia.UI.ctdeDefinition;

using Bravenia.Logic.TemujinApp;

using Point = System.Windows.Point;
using ListBox = System.Windows.Controls.ListBox;
using System.Windows.Automation.Provider;
using System.Windows.Threading;
using Microsoft.Win32;

using IWin32Window = System.Windows.Forms.IWin32Window;
using System.Windows.Automation.Peers;
using System.Windows.Shell;
using Bravenia.Model;
using Chapter = Bravenia.Model.Chapter;

#endregion

namespace Bravenia.UI.Base
{
    /// <summary>
    /// the content edit UI for Blu-Ray disc
    /// </summary>
    public partial class BDJContentEditDialog : System.Windows.Window, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {

        #region const
        /// <summary>
        /// These values are identifiers in key form rather than the text shown to the user, and the
        /// same applies to the other string constants in this region.
        /// </summary>
        private const string ID_COMMON_MESSAGE_TITLE_NAME = "DISC_COMMON_TITLEBAR_NAME";
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        private const string M_MESID_SEQUENCE_CONF = "DISC_MSG_SEQUENCE_CONF";

        /// <summary>
        /// Two window-title keys, one for normal editing and one for the add (append) mode whose
        /// key follows below.
        /// </summary>
        private const string TITLE_NORMAL = "D_EDPL_STR_1";
        private const string TITLE_ADD_MODEL = "D_EDPL_STR_1_2";

        private const string ADD_MODEL = "DISC_COMMON_APPEND_MODE";

        // Playlist
        private const int M_PLAYLIST_NAME_MAX_LENGTH = 40;
        /// <summary>
        /// A second, much larger bound of 500 next to the 40-character playlist name limit above;
        /// the two must not be confused when a name length is checked.
        /// </summary>
        private const int M_PLAYLIST_NAME_OUTMAX_LENGTH = 500;

        // File Common Infomation
        private const string M_LISTHEADER_COLUMN_TITLE = "Title";
        /// <summary>
        /// Column identifiers for the detail list; each string is a column name, not localized
        /// header text.
        /// </summary>
        private const string M_LISTHEADER_COLUMN_FILENAME = "FileName";
        private const string M_LISTHEADER_COLUMN_MOVIEDURATION = "MovieDuration";
        private const string M_LISTHEADER_COLUMN_STATE = "State";
        private const string M_LISTHEADER_COLUMN_TAKENTIME = "ShootDate";
        private const string M_LISTHEADER_COLUMN_FILETYPE = "FileType";
        private const string M_LISTHEADER_COLUMN_MAKERNAME = "MakerName";
        private const string M_LISTHEADER_COLUMN_MODELNAME = "ModelName";
        private const string M_LISTHEADER_COLUMN_PLAYLISTNAME = "PlayListName";

        /// <summary>
        /// Names of header templates and styles, given in resource-key form; the arrow variants
        /// match the up, down and no-arrow header states.
        /// </summary>
        private const string M_LISTHEADER_HEADER_TEMPLATE = "ColumnHeaderTemplate";
        private const string M_LISTHEADER_TEMPLATE_ARROWUPDOWN = "HeaderTemplateArrowUpDown";
        private const string M_LISTHEADER_TEMPLATE_WITHOUTARROW = "HeaderTemplateWithoutArrow";
        private const string M_LISTHEADER_TEMPLATE_ARROWUP = "HeaderTemplateArrowUp";
        private const string M_LISTHEADER_TEMPLATE_ARROWDOWN = "HeaderTemplateArrowDown";
        private const string M_LISTHEADER_TEMPLATE_CONTENTSIZE = "ContentSize";
        private const string M_THUMBNAILSTYLE = "thumbnailStyle";
        private const string M_DETAILSTYLE = "detailStyle";
        private const string M_DETAILMODEL_HEADERSTYLE1 = "DetailModeHeaderStyle1";
        private const string M_DETAILMODEL_HEADERSTYLE2 = "DetailModeHeaderStyle2";

        // PlayList
        private const string M_PLAYLIST_DEFAULT_NAME = "DISC_COMMON_PLAYLIST_NAME";
        /// <summary>
        /// Default-name keys are separate for ordinary playlists and for picture (slideshow)
        /// playlists.
        /// </summary>
        private const string M_PICTURE_PLAYLIST_DEFAULT_NAME = "DISC_COMMON_SLIDESHOW_NAME";

        // Thumbnail Popup
        private const string M_POPUP_PLAY_CONTENT = "CTX_MENU_STR_101";
        /// <summary>
        /// Tray context-menu keys. Several playlist entries further down reuse these exact keys
        /// (for example CTX_MENU_STR_104 for rotate left), so both menus show the same text for
        /// those actions.
        /// </summary>
        private const string M_POPUP_CUT_CONTENT = "CTX_MENU_STR_102";
        private const string M_POPUP_COPY_CONTENT = "CTX_MENU_STR_103";
        /// <summary>
        /// Unlike the shared CTX_MENU keys, "go to storage" and "change date" have separate -ALL-
        /// and -PL- keys for the tray and playlist menus.
        /// </summary>
        private const string M_POPUP_GOTO_CONTENT_STORAGE = "DISC_POPUP_STR_Scr-2_5-ALL-2";
        private const string M_POPUP_ROTATE_LEFT = "CTX_MENU_STR_104";
        private const string M_POPUP_ROTATE_RIGHT = "CTX_MENU_STR_105";

        /// <summary>
        /// Edit video and delete use the same keys as the playlist menu's edit video and
        /// delete-from-playlist entries, so one shared text covers both.
        /// </summary>
        private const string M_POPUP_EDIT_VIDEO = "CTX_MENU_STR_106";
        private const string M_POPUP_CHANGE_DATE = "DISC_POPUP_STR_Scr-2_5-ALL-9";
        private const string M_POPUP_DELETE_FROM_PROJECT = "CTX_MENU_STR_107";
        private const string M_POPUP_SET_3D_CONTENT = "CTX_MENU_STR_108";
        /// <summary>
        /// Playlist-menu keys, most of them equal in value to the tray-menu keys above; a change to
        /// one shared key changes both menus.
        /// </summary>
        private const string M_POPUP_PL_PLAY_CONTENT = "CTX_MENU_STR_101";
        private const string M_POPUP_PL_GOTO_CONTENT_STORAGE = "DISC_POPUP_STR_Scr-2_5-PL-2";
        private const string M_POPUP_PL_ROTATE_LEFT = "CTX_MENU_STR_104";

        private const string M_POPUP_PL_ROTATE_RIGHT = "CTX_MENU_STR_105";

        private const string M_POPUP_PL_EDIT_VIDEO = "CTX_MENU_STR_106";
        /// <summary>
        /// Holds the same key as the tray's delete-from-project entry, even though the action is
        /// removal from a playlist.
        /// </summary>
        private const string M_POPUP_PL_DELETE_FROM_PLAYLIST = "CTX_MENU_STR_107";
        private const string M_POPUP_PL_CUT_CONTENT = "CTX_MENU_STR_102";
        private const string M_POPUP_PL_COPY_CONTENT = "CTX_MENU_STR_103";
        private const string M_POPUP_PL_CHANGE_DATE = "DISC_POPUP_STR_Scr-2_5-PL-9";
        private const string M_POPUP_PL_SET_3D_CONTENT = "CTX_MENU_STR_108";

        // Menu Popup
        private const string M_POPUP_ADD_CONTENT = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1";
        /// <summary>
        /// Menu shown on empty space; the -1-1 and -1-2 keys are sub-items under the add-content
        /// key just above.
        /// </summary>
        private const string M_POPUP_ADD_CONTENT_FILE = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1-1";
        private const string M_POPUP_ADD_CONTENT_FROM_DEVICE = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1-2";
        /// <summary>
        /// Same key value as M_POPUP_PL_PASTE_CONTENT, and select-all below also matches its
        /// playlist counterpart.
        /// </summary>
        private const string M_POPUP_PASTE_CONTENT = "CTX_MENU_STR_202";
        private const string M_POPUP_THUMBNAIL = "DISC_POPUP_STR_Scr-2_5-ALLEMP-3";
        private const string M_POPUP_DETAIL = "DISC_POPUP_STR_Scr-2_5-ALLEMP-4";
        private const string M_POPUP_SELECTALL_CONTENT = "CTX_MENU_STR_204";

        //Playlist Menu Popup
        private const string M_POPUP_PL_ADD_CONTENT = "DISC_POPUP_STR_Scr-2_5-PLEMP-1";
        /// <summary>
        /// Playlist add has a third source (-1-3, album) that the tray menu has no key for.
        /// </summary>
        private const string M_POPUP_PL_ADD_CONTENT_FILE = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-1";
        private const string M_POPUP_PL_ADD_CONTENT_FROM_DEVICE = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-2";
        private const string M_POPUP_PL_ADD_CONTENT_FROM_Album = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-3";
        private const string M_POPUP_PL_PLAY_PLAYLIST = "DISC_POPUP_STR_Scr-2_5-PLEMP-2";
        private const string M_POPUP_PL_PASTE_CONTENT = "CTX_MENU_STR_202";
        /// <summary>
        /// Sort entry with two sub-items: by date taken and by date modified.
        /// </summary>
        private const string M_POPUP_PL_SORT_CONTENT = "CTX_MENU_STR_203";
        private const string M_POPUP_PL_SORT_BY_DATETAKEN = "CTX_MENU_STR_203_1";
        private const string M_POPUP_PL_SORT_BY_DATEMODIFY = "CTX_MENU_STR_203_2";
        private const string M_POPUP_PL_THUMBNAIL = "DISC_POPUP_STR_Scr-2_5-PLEMP-5";
        private const string M_POPUP_PL_DETAIL = "DISC_POPUP_STR_Scr-2_5-PLEMP-6";
        private const string M_POPUP_PL_SELECTALL_CONTENT = "CTX_MENU_STR_204";

        // Duration info
        private const string M_DURATION_PICTURE_NUM = "D_EDPL_TRAY_STR_6";
        /// <summary>
        /// Duration labels use one key per time unit (hour, minute, second), so a total is built
        /// from separate pieces, not from one formatted string.
        /// </summary>
        private const string M_DURATION_VIDEO_NUM = "D_EDPL_TRAY_STR_4_1";
        private const string M_DURATION_VIDEO_TITLE = "D_EDPL_TRAY_STR_4_2";
        private const string M_DURATION_VIDEO_TOTAL_HOUR = "D_EDPL_TRAY_STR_4_3";
        private const string M_DURATION_VIDEO_TOTAL_MINUTE = "D_EDPL_TRAY_STR_4_4";
        private const string M_DURATION_VIDEO_TOTAL_SECOND = "D_EDPL_TRAY_STR_4_5";
        /// <summary>
        /// Playlist totals have their own key set, apart from the tray video keys above.
        /// </summary>
        private const string M_DURATION_PLAYLIST_TOTAL = "Scr-2_STR_6-p-6";
        private const string M_DURATION_PLAYLIST_TOTAL_HOUR = "Scr-2_STR_6-p-6-1";
        private const string M_DURATION_PLAYLIST_TOTAL_MINUTE = "Scr-2_STR_6-p-6-2";
        private const string M_DURATION_PLAYLIST_TOTAL_SECOND = "Scr-2_STR_6-p-6-3";
        private const string M_DURATION_PLAYLIST_VIDEO_TOTAL_NUM = "Scr-2_STR_6-p-3";
        private const string M_DURATION_PLAYLIST_PICTURE_TOTAL_NUM = "Scr-2_STR_6-p-5";


        // Message
        //添加BDJPlayList到上限
        private const string DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";
        /// <summary>
        /// Numeric playlist limit; M_BDJ_PLAYLIST_MAX_NUMBER further down holds the same 52 as
        /// text, so both have to be changed together.
        /// </summary>
        private const int MAX_NUM_BDJ_PLAYLIST = 52;//黒BD用の最大プレイリストの数       
        //添加了已有的BDJPlayList名称
        private const string DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ = "DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ";
        //非法BDJPlayList名称
        private const string DISC_MSG_NON_PLAYLIST_NAME = "DISC_MSG_NON_PLAYLIST_NAME";

        /// <summary>
        /// Delete confirmations differ between the tray and a playlist.
        /// </summary>
        private const string M_MESID_DELETE_CONF_MES = "DISC_MSG_DELETE_CONF";
        private const string M_MESID_DELETE_FROM_PLAYLIST_CONF = "DISC_MSG_DELETE_FROM_PLAYLIST_CONF";
        //在BDJPlaylist删除到最后一个时
        private const string M_MESID_DELETE_LAST_PLAYLIST = "DISC_MSG_CANT_DELETE_LAST_PLAYLIST";
        //删除含有Content的Playlist时
        private const string M_MESID_DELETE_PLAYLIST_HAS_CONTENT = "DISC_MSG_DELETE_PLAYLIST_INCLUDED_CONTENT";
        //删除的确认弹出框(from AlbumView)
        private const string M_MESID_DELETE_AlBUMLIST = "DISC_MSG_OA_REMOVE_CONF";
        //1个BDJPlayLiset中出现了错误
        private const string M_MESID_OVER_CONTENT_PER_PLAYLIST_BDJ = "DISC_MSG_OVER_CONTENT_PER_PLAYLIST_BDJ";
        //几个BDJPlayLiset中出现了错误
        private const string M_MESID_OVER_SOME_CONTENT_PER_PLAYLIST_BDJ = "DISC_MSG_OVER_SOME_CONTENT_PER_PLAYLIST_BDJ";

        //读取BDJPlaylist中的folder超出200时的message
        private const string M_MESID_CANNOT_MANY_FOLDERS = "DISC_MSG_CANNOT_MANY_FOLDERS";
        //在BDJPlaylist排列了Content和Folder时
        private const string M_MESID_CANNOT_CONTENT_AND_FOLDER = "DISC_MSG_CANNOT_CONTENT_AND_FOLDER";

        /// <summary>
        /// Clustering message keys; the EVC variant below points to the same key as
        /// M_MESID_LIMIT_CLUSTERING.
        /// </summary>
        private const string M_MESID_CANT_EVENT_CLUSTERING_FOR_PLAYLIST_ON_BDJ_DISC = "DISC_MSG_CANT_EVENT_CLUSTERING_FOR_PLAYLIST_ON_BDJ_DISC";
        private const string M_MESID_DONT_NEED_CLUSTERING = "DISC_MSG_DONT_NEED_CLUSTERING";

        private const string M_MESID_LIMIT_CLUSTERING = "DISC_MSG_LIMIT_CLUSTERING";

        private const string M_MESID_ERROR_CLUSTERING_UPPER_LIMIT = "DISC_MSG_ERROR_CLUSTERING_UPPER_LIMIT";
        /// <summary>
        /// Identical value to M_MESID_LIMIT_CLUSTERING, so both names produce the same message.
        /// </summary>
        private const string M_MESID_EVC_LIMIT_CLUSTERING = "DISC_MSG_LIMIT_CLUSTERING";

        /// <summary>
        /// Message key for a rotate request on a movie item.
        /// </summary>
        private const string M_MESID_CANT_ROTATE_MOVIE = "DISC_MSG_CANT_ROTATE_MOVIE";

        /// <summary>
        /// The delete button has separate tooltip keys for tray mode and playlist mode.
        /// </summary>
        private const string M_MESID_TOOLTIP_DELETE_BUTTON_TRAY = "Scr-1and2_TIP_6-2-1";
        private const string M_MESID_TOOLTIP_DELETE_BUTTON_PLAYLIST = "Scr-1and2_TIP_6-2-2";

        // Album
        private const string OA_ERROR_Album_UnTaken_P = "DISC_MSG_OA_GET_INFO_IN_PROGRESS";

        //ボタン
        private const string M_MESID_BUTTON_ALL_YES = "DISC_COMMON_BUTTON_ALL_YES";
        /// <summary>
        /// Keys for the "all" variants of the yes, no and cancel buttons, used for multi-item
        /// confirmations.
        /// </summary>
        private const string M_MESID_BUTTON_ALL_NO = "DISC_COMMON_BUTTON_ALL_NO";
        private const string M_MESID_BUTTON_ALL_CANCEL = "DISC_COMMON_BUTTON_ALL_CANCEL";

        // OnlineAlbum
        private const string ONLINE_IE_PICASA = "picasaweb.google.com";
        /// <summary>
        /// Host names and an executable path fragment in plain text, not keys; the path starts with
        /// a slash and must be appended to a folder.
        /// </summary>
        private const string ONLINE_IE_FRAMEIT = "home.live.com";
        private const string ONLINE_IE_PATH = "/Internet Explorer/IExplore.exe";
        /// <summary>
        /// Image file names for a placeholder and a failure image, also plain text, not keys.
        /// </summary>
        private const string IMAGE_DUMMY_ID = "read_in.png";
        private const string IMAGE_FAILED_ID = "non_compliant.png";
        #endregion

        // const
        private const string DISK_GRIDVIEW_SOURCE = "DiskGridViewStyle";
        /// <summary>
        /// Resource keys for the two list-view layouts, one for disc content and one for album
        /// content.
        /// </summary>
        private const string ALBUM_GRIDVIEW_SOURCE = "AlbumGridViewStyle";

        /// <summary>
        /// Text form of MAX_NUM_BDJ_PLAYLIST (52); the two must stay equal.
        /// </summary>
        private const string M_BDJ_PLAYLIST_MAX_NUMBER = "52";

        ///<summary>
        ///分割時にサムネイルが20枚を超えた場合でのメッセージ定義
        ///</summary>
        private const string DISC_MSG_CHAP_THUMB_RESET_BY_DIVISION = "DISC_MSG_CHAP_THUMB_RESET_BY_DIVISION";

        // The ID of the message to display when content don't style match the current playlist
        private const string ID_CANT_ADD_CONTENT_TO_PLAYLIST = "DISC_MSG_CANT_ADD_CONTENT_TO_PLAYLIST";

        // Setting for the Wrapped grid view
        private const double ITEM_WIDTH = 120; //120
        /// <summary>
        /// Wrap-panel layout values in WPF units; the item is square at 120 by 120, with a margin
        /// of 4 each way, no offset and 18 allowed for the scroll bar.
        /// </summary>
        private const double ITEM_Height = 120;//120
        private const double MARGIN_HOR = 4;
        private const double MARGIN_VER = 4;
        private const double OFFSET_HOR = 0;
        private const double OFFSET_VER = 0;
        private const double SCROLL_WIDTH = 18;

        /// <summary>
        /// Upper bound named for divisions, kept separate from the 500 in
        /// M_PLAYLIST_NAME_OUTMAX_LENGTH even though the value is the same.
        /// </summary>
        private const int MAX_DIVISION = 500;

        /// <summary>
        /// Each dialog instance creates its own string loader and trace log.
        /// </summary>
        private Bravenia.UI.ResourceLoad.StringLoader m_stringLoader = new Bravenia.UI.ResourceLoad.StringLoader();
        private ViewBase m_diskView;
        private ViewBase m_albumView;

        private Bravenia.UI.ResourceLoad.FileTraceLog m_LogWritor = new Bravenia.UI.ResourceLoad.FileTraceLog();

        /// <summary>
        /// Set only through SetLogicInterface, and a null argument leaves it as it was;
        /// DropOnListView uses it to apply the Menu sort type.
        /// </summary>
        private Bravenia.Logic.IContentsEditor m_editor;

        /// <summary>
        /// Set only through SetTemujinInterface, which also passes the same object to
        /// m_ContentEditBase.MainUI.
        /// </summary>
        private TemujinBaseUI m_TemujinBaseUI;

        /// <summary>
        /// Flags for which area is active. m_TrayIsSelected is passed to every drag handler and
        /// decides whether FinishedAddingFile updates the playlist play button.
        /// </summary>
        private bool m_TrayIsSelected;
        private bool m_BDJPlaylistIsSelected;
        private bool m_OnlineAlbumIsSelected;

        private bool m_IsTextBoxEditing;
        /// <summary>
        /// Begins as true, marking that the dialog has not yet been loaded.
        /// </summary>
        private bool m_ContentEditUILoadFirst = true;
        private string m_vceFilePath;
        private XmlFileReader m_XmlFileReader = new XmlFileReader();
        /// <summary>
        /// Data backing the BDJ playlist list, the album list and the tray; the BDJ group is passed
        /// to ContentEditBase.DropOnListView.
        /// </summary>
        private ObservableCollection<PlaylistData> m_BDJDataPlayListGroup = new ObservableCollection<PlaylistData>();
        private ObservableCollection<PlaylistData> m_OnlineAlbumDataPlayListGroup = new ObservableCollection<PlaylistData>();
        private ObservableCollection<MediaFileProperty> m_TrayDataCollection = new ObservableCollection<MediaFileProperty>();
        private MediaFileProperty m_ContentEditMediaFileProperty = new MediaFileProperty();
        private MaterialListViewItem m_ListViewItemForSetToolTip = new MaterialListViewItem();
        private PlaylistData m_RenamePlaylistData;
        /// <summary>
        /// Selection-tracking objects for the playlists; the ArrayList holds untyped items.
        /// </summary>
        private ArrayList m_playListSelectArray = new ArrayList();
        private PlayListSelect m_playListSelect = new PlayListSelect();
        private PlaylistData m_PlayListCopyedFrom = new PlaylistData(); // Store the playlist that has been making the copy
        private string m_SavePlaylistName;


        // 全選択ボタンを押下した時にListBoxの前回の選択状態を取得するのに使用してます
        private bool m_selectFreeze;

        private FileType m_ContentsTypeSource = FileType.Other;
        /// <summary>
        /// Undo and redo stack counters, both starting at zero.
        /// </summary>
        private int redoCommandStackCount = 0;
        private int undoCommandStackCount = 0;
        private bool m_MouseLeftButtonIsdown = false;

        // 播放列表变量
        private PlaylistData m_PlayListCutedFrom = new PlaylistData();
        /// <summary>
        /// Source and target playlists of a cut, paired with m_PlayListCutedFrom above; both start
        /// as fresh PlaylistData objects, not null.
        /// </summary>
        private PlaylistData m_PlayListCutedTo = new PlaylistData();
        private PlaylistData currentPlaylistData;

        /// <summary>
        /// Public mutable flags that other code can set directly without going through a property.
        /// </summary>
        public bool m_contentDelete = false;
        public bool m_playlistDelete = false;

        public bool m_MouseIsInListBox;
        private bool m_secondClickOnListBoxItem;

        /// <summary>
        /// Untyped lists for contents waiting on paste after a copy or a cut.
        /// </summary>
        ArrayList m_CopyPasteContentsArrayList = new ArrayList();  // Store contents that readded 
        ArrayList m_CutPasteContents = new ArrayList();
        /// <summary>
        /// Begins as null and is not assigned here, so any caller must check for null before using
        /// it.
        /// </summary>
        private IUndoRedo UndoRedo = null;

        private bool m_HaveInstallOminushaEditor;
        public bool m_MouseIsInListview = false;
        private bool m_ContentsIsCutedFromPlayList = false;
        private bool m_ContentsIsCopied;
        private bool m_isDraggedFromTray;
        private bool m_IsReUnDoing;

        private ComboBoxItem m_CurrentComboBoxItem;

        private Collection<Chapter> m_ChapterList = new Collection<Chapter>();
        /// <summary>
        /// Passed to the drag-over and menu-area handlers; DropOnListView does not use it and reads
        /// BDJPlaylistGroup.SelectedItem instead, so the two can differ.
        /// </summary>
        private PlaylistData m_SelectedPlayList;

        private bool m_CantResponseChange = false;

        private bool m_isDragingPlayList = false;

        private bool m_IsEnterDeleteKey;

        private PListTextBox m_TempPListTextBox = null;

        private int _failedSplitCnt = 0;
        private bool m_IsStartOnimushaEditor;
        private bool m_IsDeletePlaylist = false;

        private GridViewColumnHeader _lastHeaderClicked = null;
        /// <summary>
        /// Sort state of the detail header: the last header clicked and its direction, starting
        /// with no header and Ascending.
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        private Point m_position;

        //need keep select after changed
        private bool m_NeedKeepSelection = false;

        private bool m_isMouseInListbox;


        private string m_IEPath = string.Empty;

        private bool m_IsNeedMoveFocusToPLNameText = false;

        private bool m_IsKeyDownTabInListAreaEditBox = false;
        private bool m_IsNeedMoveFocusToListAreaEditBox = false;

        //edit box of list area is editing
        private bool m_EditBoxOfListAreaIsEditing = false;


        private bool m_IsContentMenuClosed = true;

        // Online Service instance of saving connect status
        private OnlineServiceProxy m_OnlineServiceProxy = OnlineServiceProxy.GetInstance();

        /// <summary>
        /// Album refresh and error-shown flags, both starting false.
        /// </summary>
        private bool m_isRefreshAlbum = false;

        private bool m_isShowedErrorMessage = false;

        private LoginAlbumStatus m_LoginAlbumStat;

        /// <summary>
        /// The two online-album objects are wired together in the constructor: the progress object
        /// is set on the add-content object, BeginWorking goes to BeginAlbumInfo, and the
        /// add-content object is attached to the proxy singleton.
        /// </summary>
        private IOnlineServiceNotify m_OnlineAlbumAddContent = new OnlineAlbumAddContent();
        private IOnlineAlbumAddProgressCallback m_OnlineAlbumManage = new OnlineAlbumAddProgress();

        private bool m_isNeedShowNoContentInfo = false;

        //为了比较早的结果而用
        private InvaidPlayNameType InvaidPlayNameResult;

        /// <summary>
        /// Both start as empty strings, not null.
        /// </summary>
        private string m_WinLiveLink = string.Empty;

        private Microsoft.Windows.Themes.ScrollChrome _playlistAreaScrollChrome;
        private Bravenia.Logic.TemujinApp.TemujinApp m_TemujinApp;
        private Border m_DiscSpaceBorder;
        private VirtualizingWrapPanel _wrapPanel;

        /// <summary>
        /// Shared edit base from a static factory. The dialog pushes its editor and main UI into it
        /// and passes drag/drop and menu-area work to it.
        /// </summary>
        private ContentEditBase m_ContentEditBase = ContentEditBase.GetEditBase();
        /// <summary>
        /// Collection of selected list-view items, kept apart from lstImageView.SelectedItems.
        /// </summary>
        private ObservableCollection<MaterialListViewItem> SelectedListViewItems = new ObservableCollection<MaterialListViewItem>();
        private bool _isDialogEnable = true;

        #region contructer
        /// <summary>
        /// The constructor connects events only; editor and UI interfaces come later through the
        /// Set...Interface methods.
        /// </summary>
        public BDJContentEditDialog()
        {
            // Must run first, because every handler below is attached to lstImageView and
            // BDJPlaylistGroup.ContextMenu, which the XAML creates.
            InitializeComponent();
            // Redo beside the XAML's Undo binding (a binding added there would renumber the
            // connections of the hand-written Connect in BDJContentEditDialog.g.cs).
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, new ExecutedRoutedEventHandler(OnClickRedo)));

            // Window-level Escape handling closes the dialog (see BDJContentEditDialog_KeyDown).
            this.KeyDown += new KeyEventHandler(BDJContentEditDialog_KeyDown);

            // Register the eventHandler of MaterialListview
            lstImageView.MouseEnter += new MouseEventHandler(OnListViewMouseEnter);
            // Mouse enter and leave are tracked so list-view hover state is known.
            lstImageView.MouseLeave += new MouseEventHandler(OnListViewMouseLeave);
            lstImageView.PreviewMouseMove += new MouseEventHandler(OnListViewPreviewMouseMove);

            // Drag-over and drop on the list go to the shared ContentEditBase.
            lstImageView.DragOver += new DragEventHandler(DragOverListView);
            lstImageView.Drop += new DragEventHandler(DropOnListView);

            // Item-level mouse events come from MaterialListView's own container events, not from
            // standard WPF routed events.
            lstImageView.ContainerItemMouseLeftButtonUpped += new ContainerItemMouseLeftButtonUpEventHandler(OnMouseLeftButtonUpOnListViewItem);
            lstImageView.ContainerItemMouseRightButtonUpped += new ContainerItemMouseRightButtonUpEventHandler(MouseRightButtonUpOnListViewItem);
            lstImageView.ContainerItemPreviewMouseDoubleClicked += new ContainerItemPreviewMouseDoubleClickEventHandler(lstImageView_ContainerItemPreviewMouseDoubleClicked);
            lstImageView.PreviewMouseRightButtonUp += new MouseButtonEventHandler(OnPreviewMouseRightButtonUpOnListViewItem);

            // Double clicks are seen twice: here at list level and through the container-item
            // preview event above.
            lstImageView.PreviewMouseDoubleClick += new MouseButtonEventHandler(OnPreviewMouseDoubleClickListviewItem);
            lstImageView.SelectionChanged += new SelectionChangedEventHandler(OnListViewSelectionChanged);
            lstImageView.KeyDown += new KeyEventHandler(lstImageView_KeyDown);
            lstImageView.MouseRightButtonUp += new MouseButtonEventHandler(OnMouseRightButtonUpOnListView);
            // Context-menu open and close toggle IsContentMenuClosed; BDJPlaylistGroup must have a
            // ContextMenu set in XAML, or this line throws.
            BDJPlaylistGroup.ContextMenu.Opened += new RoutedEventHandler(listBoxContentmenuOpened);
            BDJPlaylistGroup.ContextMenu.Closed += new RoutedEventHandler(listBoxContentmenuClosed);

            // Register the notify for listen the online album result
            if ((null != m_OnlineAlbumAddContent) && (null != m_OnlineAlbumManage))
            {
                ((IOnlineAlbumAddContent)m_OnlineAlbumAddContent).OnlineAlbumAddProgress = (IOnlineAlbumAddProgress)m_OnlineAlbumManage;
                // BeginWorking from the progress object is routed to BeginAlbumInfo.
                m_OnlineAlbumManage.BeginWorking += new BeginWorkingEventHandler(BeginAlbumInfo);
                // Registering with the proxy singleton is what lets the add-content object receive
                // online-album results.
                m_OnlineServiceProxy.AttachNotify(m_OnlineAlbumAddContent);
            }

        }
        #endregion

        /// <summary>
        /// Plain flag set by a caller; this class does not detect it.
        /// </summary>
        public bool HaveInstallOminushaEditor
        {
            get { return m_HaveInstallOminushaEditor; }
            set { m_HaveInstallOminushaEditor = value; }
        }

        /// <summary>
        /// Read-only; the display mode comes from the shared ContentEditBase, not from a field of
        /// this window.
        /// </summary>
        public DisplayModel ImageMode
        {
            get { return m_ContentEditBase.ImageMode; }
        }

        /// <summary>
        /// Window placement is applied before the base handler runs, with CenterOwner as the
        /// startup location.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            WindowPositionManager.SourceInitialized(this
                , global::Bravenia.Utility.PelvovanProject.ctde
                , Utility.TemujinModule.BDJEdit
                , WindowStartupLocation.CenterOwner);
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Marking Escape as handled stops further routing before the window closes.
        /// </summary>
        private void BDJContentEditDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// Set the enable state of the delete button
        /// </summary>
        /// 
        /// <returns> always true </returns>
        public bool SetSourceEditFuncState(bool state)
        {
            // Only the delete button is affected; the caller always gets true back.
            btnDeleteContent.IsEnabled = state;

            return true;
        }

        /// <summary>
        /// Starts as true; the playlist context menu's Opened and Closed events set it.
        /// </summary>
        public bool IsContentMenuClosed
        {
            get { return m_IsContentMenuClosed; }
            set { m_IsContentMenuClosed = value; }
        }



        /// <summary>
        /// Paired with listBoxContentmenuClosed so other code can tell whether the playlist menu is
        /// open.
        /// </summary>
        private void listBoxContentmenuOpened(Object sender, RoutedEventArgs e)
        {
            IsContentMenuClosed = false;

        }

        private void listBoxContentmenuClosed(Object sender, RoutedEventArgs e)
        {
            IsContentMenuClosed = true;

        }

        /// <summary>
        /// Drag over the menu area: the base gets the list view, the tray flag, the constant true
        /// and the selected playlist, and then every playlist's drag background is hidden.
        /// </summary>
        private void OnBDJMenuControlArea(object sender, DragEventArgs e)
        {
            if (null != m_ContentEditBase)
            {
                m_ContentEditBase.OnMenuControlArea(e
                                                , this.lstImageView
                                                , this.m_TrayIsSelected
                                                , true
                                                , m_SelectedPlayList);
            }

            // avoid the playlist dragging background show!
            if (!(BDJPlaylistGroup == null))
            {
                // Only non-null items are changed; every remaining playlist gets
                // PlaylistBackground set to Hidden.
                foreach (PlaylistData playlist in BDJPlaylistGroup.Items)
                {
                    if (!(null == playlist))
                        playlist.PlaylistBackground = Visibility.Hidden;//for allowed drop   
                }
            }

            // Marked handled so the drag event does not reach parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// Left-menu drag passes null for the first two list arguments and supplies only the BDJ
        /// playlist list and the album list.
        /// </summary>
        private void OnBDJLeftMenuControlArea(object sender, DragEventArgs e)
        {
            if (null != m_ContentEditBase)
            {
                m_ContentEditBase.OnLeftMenuControlArea(e
                                                , null
                                                , null
                                                , BDJPlaylistGroup
                                                , OnlineAlbumlstGroup
                                                );
            }

            e.Handled = true;
        }

        /// <summary>
        /// Drag over the grid-splitter area goes to the base; the event is always marked handled.
        /// </summary>
        private void OnBDJContenEditBase(object sender, DragEventArgs e)
        {
            if (null != m_ContentEditBase)
            {
                m_ContentEditBase.OnGridSplitterMenuControlArea(e);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Unlike the area handlers, this passes m_SelectedPlayList and does not set e.Handled
        /// here.
        /// </summary>
        private void DragOverListView(object sender, DragEventArgs e)
        {
            m_ContentEditBase.DragOverListView(sender, e
                                                , m_TrayIsSelected
                                                , m_SelectedPlayList
                                                    );
        }

        /// <summary>
        /// Passes the drop to the base with the selected playlist; a true result means the order
        /// changed, and the sort UI, playlist and editor all switch to Menu.
        /// </summary>
        private void DropOnListView(object sender, DragEventArgs e)
        {
            // Stays false unless ContentEditBase.DropOnListView reports an order change.
            bool IsNeedChangedOrderStateChanged = false;

            PlaylistData SelectedPlayList = null;
            // With no playlist selected, null is passed to the base.
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                SelectedPlayList = this.BDJPlaylistGroup.SelectedItem as PlaylistData;
            }

            IsNeedChangedOrderStateChanged = m_ContentEditBase.DropOnListView(sender, e
                                                , m_TrayIsSelected
                                                , SelectedPlayList
                , m_BDJDataPlayListGroup
                    );

            // Three steps keep the sort state consistent: the combo box shows SortMenu, the
            // playlist's SType becomes Menu, and the editor's auto sort becomes Menu.
            if (IsNeedChangedOrderStateChanged)
            {
                ((Selector)SortComboBox).SelectedItem = SortMenu;
                SelectedPlayList.SType = SortType.Menu; // Refresh the order state
                m_editor.SetAutoSortType(SortType.Menu);
            }
        }


        /// <summary>
        /// Enter plays the selection only when at least one item is selected; otherwise the key is
        /// not handled.
        /// </summary>
        private void lstImageView_KeyDown(object sender, KeyEventArgs e)
        {
            MaterialListView thisListView = sender as MaterialListView;
            if (thisListView == null)
            {
                return;
            }

            if (e.Key == Key.Return && thisListView.SelectedItems.Count > 0)
            {
                e.Handled = true;
                OnContentsPlay();
            }
        }

        /// <summary>
        /// Set Temujin Framework Work Space Interface
        /// </summary>
        /// <param name="mainUI">the Temujin Workspace interface</param>
        public void SetTemujinInterface(TemujinBaseUI mainUI)
        {
            // Any exception while storing the interface is swallowed, so a failure goes
            // unreported.
            try
            {
                m_TemujinBaseUI = mainUI;
                m_ContentEditBase.MainUI = mainUI;
            }
            catch
            {
                // Ignore the error
            }
        }

        /// <summary>
        /// Set Temujin Project Contents Logic Operate Interface
        /// </summary>
        /// <param name="ContentsEditor">the ContentEdit logic interface</param>
        public void SetLogicInterface(Bravenia.Logic.IContentsEditor ContentsEditor)
        {
            try
            {
                // A null editor is ignored, so an earlier one stays in both this field and the
                // base.
                if (ContentsEditor != null)
                {
                    m_editor = ContentsEditor;
                    m_ContentEditBase.Editor = ContentsEditor;
                }
            }
            catch
            {
                // Ignore the error
            }
        }

        /// <summary>
        /// Interface callback that does nothing in this dialog.
        /// </summary>
        public void DiscTypeChangeOpeInfo(DiscChangeError error)
        {
            //empty here
        }

        /// <summary>
        /// Error info from adding sources is ignored here.
        /// </summary>
        public void SourceAddErrorInfo(Collection<ErrorInfo> info)
        {
        }

        /// <summary>
        /// Interface callback with no body.
        /// </summary>
        public void FinishedUpdateCutInfo()
        {

        }


        /// <summary>
        /// Finished add file ( called by ContentsEditor.AddFile() )
        /// </summary>
        public void FinishedAddingFile()
        {
            // Refreshes totals first, then menus, the play button and the playlist selection; any
            // exception is swallowed.
            try
            {
                TitleDuration();

                // Menu state is only recalculated while the window is showing.
                if (this.IsVisible)
                {
                    GetContentEditUIMenuStatus();
                }

                // The play button is updated only in playlist mode; for example, 3 items enable it
                // and 0 items disable it.
                if (!m_TrayIsSelected)
                {
                    if (!(null == lstImageView))
                    {
                        if (!(null == lstImageView.Items))
                        {
                            if (lstImageView.Items.Count > 0)
                            {
                                PlayListPlay.IsEnabled = true;
                            }
                            else
                            {
                                PlayListPlay.IsEnabled = false;
                            }
                        }
                    }
                }

                // With no playlist list the method stops before the selection step.
                if (BDJPlaylistGroup == null)
                {
                    return;
                }
                // When nothing is selected (index -1), the first playlist is selected.
                if (BDJPlaylistGroup.SelectedIndex < 0)
                {
                    BDJPlaylistGroup.SelectedIndex = 0;
                }
            }
            catch
            {
                // unknown handler
            }
        }
    }
}
