/*
 * Holds the page's shared state and wiring: the logic interfaces handed in by the setters, string
 * constants that the event code compares against folder and command types, folder-ID sentinels,
 * wait handles and the delegates used to re-post calls onto the dispatcher. Each setter stores its
 * dependency and also passes it to the DiscPreviewManger singleton, which the tree and preview
 * calls later query. The setters therefore have to run before any tree loading. Methods called
 * from worker threads use the delegates at the end to re-enter themselves on the UI thread.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using ASProxy;
using Bravenia.Logic;
using Bravenia.Logic.DiscPreview;
using Temujin.Model;
using Bravenia.UI.Base.DiscPreviewData;
using Bravenia.UI.Base.PreviewInlineEdit;
using Bravenia.UI.Play;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Bravenia.Utility.StateManagerLogic;
using Bravenia.Model;
using Grid = System.Windows.Controls.Grid;

namespace Bravenia.UI.Base
{
    public partial class BDJDiscPreviewPage : Page, IPreviewCallbackRef
    {
        #region variables_definitions
        #region private_variable
        /// <summary>
        /// Stays null until SetLogicInterface(IDiscPreview) is called.
        /// </summary>
        private IDiscPreview m_DiscPreview;
        /// <summary>
        /// While null, IsDiscPreViewDATAPlayListofNull reports the tree data as unusable, so no
        /// playlist icons are copied.
        /// </summary>
        private IContentsEditor m_ContentsEditor;
        /// <summary>
        /// Read only by BDJSettingIsAddMode; with no manager the page never counts as being in add
        /// mode.
        /// </summary>
        private Bravenia.Logic.DiscEditor.IDiscEditorManager m_DiscEditorManager;

        /// <summary>
        /// Resource key of the DataTemplate that BDJSettingMenuItemHeader assigns to each play-menu
        /// header.
        /// </summary>
        private const string BDJ_MENUITEM_MAINSTYLE = "BDJMenuItemMainStyle";
        private const string TreeviewitemStatusGrid_TreeviewItemSelectStyle = "TreeviewItemSelectStyle";
        private const string TreeviewitemStatusGrid_MouseEnterStyle = "MouseEnterStyle";
        private const string TreeviewitemStatusGrid_TreeviewLostFocus = "TreeviewLostFocus";
        private const string DISCPREVIEW_BINDING_OPEN = "OpenFlag";

        private TemujinBaseUI m_TemujinUI;

        /// <summary>
        /// Rebuilt by BDJBindXmlData_FolderList, which clears it and appends the top-level folders
        /// in a fixed order before copying them into the caller's collection.
        /// BDJSettingTreeViewitemIcon has a parameter with the same name that hides this field
        /// inside that method.
        /// </summary>
        private ObservableCollection<DiscPreviewMenuFolder> DiscPreviewDataList = new ObservableCollection<DiscPreviewMenuFolder>();
        private const string DISCPREVIEWUITHREAD = "DiscPreViewUI Thread";
        /// <summary>
        /// This is the ItemsSource of the top tree item. OnBDJLoaded and BDJTreeviewItemSource
        /// replace it with a new collection, and BDJClearTreeviewRes empties it in place.
        /// </summary>
        ObservableCollection<DiscPreviewMenuFolder> BDJ_DiscPreviewDataList;

        /// <summary>
        /// Created unsignalled and manual-reset, so BDJSettingWaitWindowSatatus(false) blocks until
        /// some call passes true, and it stops blocking from then on.
        /// </summary>
        private EventWaitHandle m_CloseWaitWindows = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// One mutex instance is handed to every BDJLoadDiscPreviewThread started by
        /// UpdataForDiscPreView, so each loader receives the same lock.
        /// </summary>
        private Mutex m_BDJDiscPreviewDutex = new Mutex();

        /// <summary>
        /// Replaced each time BDJPreViewAreaShowIamge finds the file, and used only to read the
        /// image dimensions.
        /// </summary>
        private ImageEditor edit;
        /// <summary>
        /// Set by ResponseClickItem to the TreeViewItem behind the clicked row, whose expansion it
        /// then toggles.
        /// </summary>
        private TreeViewItem m_CurrentItem;

        /// <summary>
        /// The manager fills this through a ref argument in BDJSetDiscPreviewTreeData. It is the
        /// tree that the selection, icon and expansion code changes.
        /// </summary>
        private DiscPreviewTreeData m_DiscPreviewTreeData;
        /// <summary>
        /// A second tree filled by BDJSetDiscPreviewTreeDataForNoneChange.
        /// BDJBindXmlData_FolderListForNoneChange reads it without applying icon changes.
        /// </summary>
        private DiscPreviewTreeData m_DiscPreviewTreeDataForNoneChange;

        /// <summary>
        /// True from ShowDiscDialog until CloseDiscDialog clears it, and also blocks a second show
        /// request during that time.
        /// </summary>
        private bool m_discdialogIsbool;
        private DiscPreviewAddcontent discdialog;

        /// <summary>
        /// Created by LoadStringForResource on the first Loaded. Before that it is null, so BDJHelp
        /// and OnlineUntakenOnlineAlbum show nothing.
        /// </summary>
        private StringLoader m_ResourceStringLoader;
        private string m_Temujin_name;
        private string m_MangFolder_Error;
        private string m_FolderAndContent;
        /// <summary>
        /// These four captions are filled from resource strings in LoadStringForResource.
        /// </summary>
        private string m_Tree_TopmenuLabel;
        private string m_Tree_FolderListLabel;
        private string m_DiscPreView_PullDownCaption_m1;
        private string m_DiscPreView_PullDownCaption_m2;

        private const string BDJCONTENT_TPYE_IMAGE = "Still";
        private const string BDJCONTENT_TPYE_MOVIE = "Movie";

        private const string BJDTREE_PULLMENU_ITEMNAME = "CommandCaption";
        private const string BJDTREE_PULLMENU_NAME = "Captions";

        private const string BDJTREE_TOPMEUN_LABEL = "MenuFolderCaption";
        private const string BDJTREE_FOLDERLIST_ITEMRESOURCE = "MenuFolderList";
        private const string BDJTREE_CALENDERLIST_ITEMRESOURCE = "CalenderList";
        private const string BDJTRRR_ISEXPANDED = "OpenFlag";
        private const string BDJTREE_FOLDERLIST_LABEL = "MenuFolderCaption";
        private const string BDJTREE_CALENDERLIST_LABEL = "MenuFolderCaption";

        /// <summary>
        /// Tree item types are compared with a folder's trimmed MenuFolderType.
        /// BDJSettingTreeviewItemplaylistIcon and ResponseClickItem use the playlist, online
        /// playlist and map view values.
        /// </summary>
        private const string TREEITEMTPYE_TOPMENU = "TopMenu";
        private const string TREEITEMTPYE_MENUFOLDERLIST = "PartOfPlayLists";
        private const string TREEITEMTPYE_MENUFOLDERLIST_CHAPTER = "Chapters";
        private const string TREEITEMTPYE_PLAYLIST = "PlayList";
        private const string TREEITEMTPYE_PLAYLISTS = "PlayLists";
        private const string TREEITEMTPYE_ONLINEPLAYLIST = "OnlinePlayList";
        private const string TREEITEMTPYE_CALENDERLIST = "PartOfYearLists";
        private const string TREEITEMTPYE_CALENDERLIST_YEAR = "CalenderYear";
        private const string TREEITEMTPYE_CALENDERLIST_MONTH = "CalenderMonth";
        private const string TREEITEMTPYE_CALENDERLIST_DAY = "CalenderDay";
        private const string TREEITEMTPYE_CALENDERLIST_CONTENTS = "Contents";
        private const string TREEITEMTPYE_MAPVIEW = "MapView";

        /// <summary>
        /// ItemContainerStyle for the command entries under each play-menu item.
        /// </summary>
        private const string PLAYLISTITEMSTYLE = "PlayListItemStyle";

        /// <summary>
        /// The visibility values are strings because they are assigned to the string-typed
        /// IsImageEnable on folder data.
        /// </summary>
        private const string m_Visibility_Visible = "Visible";
        private const string m_Visibility_Hidden = "Hidden";
        private const string m_Visibility_Collapsed = "Collapsed";

        /// <summary>
        /// Both icon paths are relative URIs, resolved against the application's base location.
        /// </summary>
        private const string m_BDJ_Scr4Icon_url = "./res/import.png";
        private const string m_BDJ_PlaylistIconSourcePath_url = "./res/playlist_icon.png";

        /// <summary>
        /// The slideshow command type sends OnBDJSubMenuPlayList to the slideshow editor. Every
        /// other leaf type that is not intercepted goes to the movie player.
        /// </summary>
        private const string DISCPREVIEW_COMMANDTPYE_IMAGE = "PlaybackSlideShow";
        private const string DISCPREVIEW_COMMANDTPYE_ALL = "PlaybackAll";
        private const string DISCPREVIEW_COMMANDTPYE_SYS = "PlaybackSynchronizedPlay";
        private const string DISCPREVIEW_COMMANDTPYE_DIS = "PlaybackDigest";

        private const string DISCPREVIEW_COMMANDTPYE_UNTAKENONLINEALBUM = "UntakenOnlineAlbum";
        private const string DISCPREVIEW_COMMANDTPYE_ORDERBYNORMAL = "PlaybackOnlineOrderByNormal";
        private const string DISCPREVIEW_COMMANDTPYE_ORDERBYNEWCOMMENT = "PlaybackOnlineOrderByNewComment";
        private const string DISCPREVIEW_COMMANDTPYE_ORDERBYUPLOAD = "PlaybackOnlineOrderByUpload";

        /// <summary>
        /// -1 means no start index has been set. BDJCallPlaylist resets both values to -1 after
        /// each use.
        /// </summary>
        private int m_contentStartIndex = -1;
        private int m_chapterStartIndex = -1;

        /// <summary>
        /// Resource-string keys. ID_COMMON_PROGRAM_NAME is used as the caption of every message box
        /// on this page.
        /// </summary>
        const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        const string ONLINE_ALBUM_ERROR_UnTaken_2 = "ONLINE_ALBUM_ERROR-UnTaken-2";
        
        /// <summary>
        /// Help page IDs passed to BDJHelp, which forwards them to the string loader's
        /// ShowHelpDocument.
        /// </summary>
        const string HELP_MAIN_ID_PLAY_MIX = "052";
        const string HELP_MAIN_ID_PLAY_RADOM = "055";
        const string HELP_MAIN_ID_PLAY_ONLINEALBUM_NEWCOMMENT = "015";
        /// <summary>
        /// Both online ordering commands open the same help page.
        /// </summary>
        const string HELP_MAIN_ID_PLAY_ONLINEALBUM_UPLOAD = "015";

        const string HELP_MAIN_ID_MAPVIEW = "016";
        #endregion

        #region public_variable

        #endregion
        #endregion

        #region Method_definitions
        #region private_method

        #region Caption when the remote to be displayed

        /// <summary>
        /// Loaded by SettingHelpIcon for play-menu items that have synchronized or digest commands.
        /// </summary>
        const string DISCPREVIEW_HELP_ICON_URL = "./res/help_s_normal.PNG";
        #endregion

        #region public_method

        #endregion
        #endregion
        #endregion

        /// <summary>
        /// int.MinValue is the sentinel for no folder, and OnBDJLoaded resets both IDs to it.
        /// </summary>
        private int m_currentMenuFolderID = int.MinValue;

        private int m_selectableMenuFolderID = int.MinValue;

        /// <summary>
        /// An empty string means no selectable folder type has been recorded. UpdataForDiscPreView
        /// resets it outside the startup preview.
        /// </summary>
        private string m_CurClickTreeItemPlaylistContentType = String.Empty;

        /// <summary>
        /// Handed to each click-loading thread in BDJSettingThreadBinddata, so every such thread
        /// receives the same mutex.
        /// </summary>
        private Mutex m_ClickTreeviewitem = new Mutex();

        /// <summary>
        /// Message keys that PreviewFailed chooses from, depending on the authoring-server result.
        /// </summary>
        private const string ONLINE_ERR_BAD_RESPONSE = "ONLINE_ERR_BAD-RESPONSE";

        const string OA_ERROR_ALBUMREFLESH_02 = "ONLINE_ALBUM_ERROR-22";
        const string OA_ERROR_HTTP_1 = "ONLINE_ERR_NOT-CONNECT";
        const string OA_ERROR_HTTP_2 = "ONLINE_ERR_CONNECT-ERROR";
        const string OA_ERROR_HTTP_3 = "ONLINE_ERR_HTTP-ERROR_400";
        const string ONLINE_ERR_HTTP_ERROR_401 = "ONLINE_ERR_HTTP-ERROR_401";
        const string OA_ERROR_HTTP_4 = "ONLINE_ERR_HTTP-ERROR_404";

        const string OA_CONNETCT_ERROR = "ONLINE_ALBUM_ERROR-00";
        const string ONLINE_DISCPREVIEW_CANCEL = "online_discpreview_cancel";
        const string EXP_DI_EXP21_STR_R_Error_1 = "EXP_DI-EXP21_STR_R-Error-1";

        /// <summary>
        /// Prefixed to the numeric result in the generic online error. For example, an enum value
        /// of 7 is reported as "1001-7".
        /// </summary>
        const string ASERROR_ID = "1001-";

        /// <summary>
        /// Named system-wide event, so it is shared by every instance in every process that opens
        /// the same name. It starts signalled, and auto-reset lets one waiter through per Set.
        /// </summary>
        private EventWaitHandle m_cancelEvent = new EventWaitHandle(true, EventResetMode.AutoReset, "ONLINE_DISCPREVIEW_CANCEL");

        private static readonly string TOPMENUGRID = "topMenuGrid";

        public BDJDiscPreviewPage()
        {
            // Loads the XAML-defined elements such as trvMovieMenu, menuPlaylist and currentImage,
            // which every other method here uses.
            InitializeComponent();
        }

        public void SetTemujinInterface(TemujinBaseUI temujinUI)
        {
            m_TemujinUI = temujinUI;
            // Hands the main UI to the shared preview manager and to AllowDropGrid as well, so
            // each of them has its own reference to it.
            DiscPreviewManger.SingLetonDiscPreviewManger.InitDiscPreviewData(m_TemujinUI);
            AllowDropGrid.SetMainUIobject(m_TemujinUI);
        }

        public void SetLogicInterface(IDiscPreview discPreview)
        {
            m_DiscPreview = discPreview;
            DiscPreviewManger.SingLetonDiscPreviewManger.InitDiscPreviewData(m_DiscPreview);
        }

        public bool SetLogicInterface(IContentsEditor contentsEditor)
        {
            // A null editor is rejected, and the previously set editor stays in place.
            if (contentsEditor == null)
            {
                return false;
            }
            m_ContentsEditor = contentsEditor;
            DiscPreviewManger.SingLetonDiscPreviewManger.InitDiscPreviewData(m_ContentsEditor);
            return true;
        }

        /// <summary>
        /// These signatures match the methods they re-post, such as BDJCallPlaylist, so BeginInvoke
        /// or Invoke can forward the same arguments.
        /// </summary>
        private delegate void BDJCallPlaylistdelegate(TemujinChildrenUIType playdisc, ArrayList tempPlaylist);
        private delegate void BDJClearDiscAreaResourcedelegate();
        private delegate void BDJClearMenuItemResourcedelegate();
        private delegate void BDJClearTreeViewResourcedelegate();
        public delegate void BDJClearTreeviewResdelegate();
        private delegate void BDJDisPlayImageVisibilitydelegate();
        public delegate void BDJDisplayTreeviewdelegate();
        private delegate void BDJSettingSubMenuCollectiondelegate(ObservableCollection<DiscPreviewSubOption> tempOptionlist, Parts parts, uint menuFolderID, bool isUpdate);
        public delegate void BDJSettingTreeviewFoucsdelegate();
        public delegate TreeViewItem BDJTreeviewItemSourcedelegate();
        /// <summary>
        /// Matches UpdataForDiscPreView's seven parameters in order, for its asynchronous re-post.
        /// </summary>
        public delegate void RushUpdataForDiscPreView(bool existDataTodDiscPreview, string CurPlayName, FileType CurPlayType, bool StartupDiscPreview, bool isAddContent, bool isReadFromProject, bool isToTopMenu);
    }
}
