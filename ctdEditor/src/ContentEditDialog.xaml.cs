/*
 * Code-behind for a window that edits disc content: a list view (lstImageView) of media items
 * beside separate video and picture playlist lists (VideolstGroup, PicturelstGroup). The
 * constructor wires the list and context-menu events, and the host then injects the logic, main-UI
 * and undo/redo interfaces, each of which is also passed on to the shared ContentEditBase. Undo
 * and Redo run the IUndoRedo stack, then reselect items, refresh the UI and set the main menu's
 * undo/redo enable state. StartOnimushaEditor opens a child editor for one selected MPEG item and,
 * if it saved changes, pushes the new cut info back through the contents editor. Undo, Redo and
 * StartOnimushaEditor use the injected fields, so the matching Set*Interface calls must come
 * first.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.Base;
using Bravenia.UI.ctdeControl;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeDefinition;
using Bravenia.Utility;
using System.Security;
using TemujinBaseUI = Bravenia.UI.Base.TemujinBaseUI;
using System.Linq;
using System.Windows.Interop;
using Microsoft.Windows.Themes;
using Bravenia.Model;
using Chapter = Bravenia.Model.Chapter;
#endregion

namespace Bravenia.UI.Base
{
    /// <summary>
    /// ContentEditDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI
    {
        #region Const
        /// <summary>
        /// Text identifiers rather than display text; the one message key used in this code is
        /// turned into text by m_stringLoader.GetString.
        /// </summary>
        const string TITLE_NORMAL = "D_EDPL_STR_1";
        const string TITLE_ADD_MODEL = "D_EDPL_STR_1_2";
        const string ADD_MODEL = "DISC_COMMON_APPEND_MODE";
        const string ID_COMMON_MESSAGE_TITLE_NAME = "DISC_COMMON_TITLEBAR_NAME";
        const string M_VIDEO_PLAYLIST_DEFAULT_NAME = "DISC_COMMON_PLAYLIST_NAME";
        const string M_PICTURE_PLAYLIST_DEFAULT_NAME = "DISC_COMMON_SLIDESHOW_NAME";
        const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        const string M_MESID_SEQUENCE_CONF = "DISC_MSG_SEQUENCE_CONF";
        const int M_PLAYLIST_NAME_MAX_LENGTH = 40;
        const int M_PLAYLIST_NAME_OUTMAX_LENGTH = 500;

        const string M_DURATION_PICTURE_NUM = "D_EDPL_TRAY_STR_6";
        const string M_DURATION_VIDEO_NUM = "D_EDPL_TRAY_STR_4_1";
        const string M_DURATION_VIDEO_TITLE = "D_EDPL_TRAY_STR_4_2";
        const string M_DURATION_VIDEO_TOTAL_HOUR = "D_EDPL_TRAY_STR_4_3";
        const string M_DURATION_VIDEO_TOTAL_MINUTE = "D_EDPL_TRAY_STR_4_4";
        const string M_DURATION_VIDEO_TOTAL_SECOND = "D_EDPL_TRAY_STR_4_5";
        /// <summary>
        /// These playlist duration keys hold the same values as the tray keys above, so both sets
        /// resolve to identical strings.
        /// </summary>
        const string M_DURATION_VIDEO_PLAYLIST_TOTAL_NUM = "D_EDPL_TRAY_STR_4_1";
        const string M_DURATION_VIDEO_PLAYLIST_TITLE = "D_EDPL_TRAY_STR_4_2";
        const string M_DURATION_VIDEO_PLAYLIST_TOTAL_HOUR = "D_EDPL_TRAY_STR_4_3";
        const string M_DURATION_VIDEO_PLAYLIST_TOTAL_MINUTE = "D_EDPL_TRAY_STR_4_4";
        const string M_DURATION_VIDEO_PLAYLIST_TOTAL_SECOND = "D_EDPL_TRAY_STR_4_5";
        const string M_DURATION_PICTURE_PLAYLIST_TOTAL_NUM = "D_EDPL_TRAY_STR_6";

        /// <summary>
        /// All three same-name error constants share one key, so video, picture and general
        /// playlists show the same message.
        /// </summary>
        const string M_MESID_PLAYLIST_SAME_NAME = "DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ";
        const string M_MESID_VIDEO_PLAYLIST_SAME_NAME = "DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ";
        const string M_MESID_PICTURE_PLAYLIST_SAME_NAME = "DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ";
        const string M_MESID_PLAYLIST_EMPTY_NAME = "DISC_MSG_NON_PLAYLIST_NAME";
        const string M_THUMBNAILSTYLE = "thumbnailStyle";
        const string M_DETAILSTYLE = "detailStyle";
        const string M_DETAILMODEL_HEADERSTYLE1 = "DetailModeHeaderStyle1";
        const string M_DETAILMODEL_HEADERSTYLE2 = "DetailModeHeaderStyle2";

        //PopupMenu content resource
        // Content Menu
        const string M_POPUP_PLAY_CONTENT = "CTX_MENU_STR_101";
        const string M_POPUP_CUT_CONTENT = "CTX_MENU_STR_102";
        const string M_POPUP_COPY_CONTENT = "CTX_MENU_STR_103";
        const string M_POPUP_GOTO_CONTENT_STORAGE = "DISC_POPUP_STR_Scr-2_5-ALL-2";
        const string M_POPUP_ROTATE_LEFT = "CTX_MENU_STR_104";
        const string M_POPUP_ROTATE_RIGHT = "CTX_MENU_STR_105";
        const string M_POPUP_EDIT_VIDEO = "CTX_MENU_STR_106";
        const string M_POPUP_CHANGE_DATE = "DISC_POPUP_STR_Scr-2_5-ALL-9";
        const string M_POPUP_DELETE_FROM_PROJECT = "CTX_MENU_STR_107";
        const string M_POPUP_SET_3D_CONTENT = "CTX_MENU_STR_108";
        // playlist Content Menu
        const string M_POPUP_PL_PLAY_CONTENT = "CTX_MENU_STR_101";
        const string M_POPUP_PL_GOTO_CONTENT_STORAGE = "DISC_POPUP_STR_Scr-2_5-PL-2";
        const string M_POPUP_PL_ROTATE_LEFT = "CTX_MENU_STR_104";
        const string M_POPUP_PL_ROTATE_RIGHT = "CTX_MENU_STR_105";
        const string M_POPUP_PL_EDIT_VIDEO = "CTX_MENU_STR_106";
        const string M_POPUP_PL_DELETE_FROM_PLAYLIST = "CTX_MENU_STR_107";
        const string M_POPUP_PL_CUT_CONTENT = "CTX_MENU_STR_102";
        const string M_POPUP_PL_COPY_CONTENT = "CTX_MENU_STR_103";
        const string M_POPUP_PL_CHANGE_DATE = "DISC_POPUP_STR_Scr-2_5-PL-9";
        const string M_POPUP_PL_SET_3D_CONTENT = "CTX_MENU_STR_108";

        // LIST AREA Menu
        const string M_POPUP_ADD_CONTENT = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1";
        const string M_POPUP_ADD_CONTENT_FILE = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1-1";
        const string M_POPUP_ADD_CONTENT_FROM_DEVICE = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1-2";
        const string M_POPUP_PASTE_CONTENT = "CTX_MENU_STR_202";
        const string M_POPUP_THUMBNAIL = "DISC_POPUP_STR_Scr-2_5-ALLEMP-3";
        const string M_POPUP_DETAIL = "DISC_POPUP_STR_Scr-2_5-ALLEMP-4";
        const string M_POPUP_SELECTALL_CONTENT = "CTX_MENU_STR_204";

        // LIST PLAYLIST AREA Menu
        const string M_POPUP_PL_ADD_CONTENT = "DISC_POPUP_STR_Scr-2_5-PLEMP-1";
        const string M_POPUP_PL_ADD_CONTENT_FILE = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-1";
        const string M_POPUP_PL_ADD_CONTENT_FROM_DEVICE = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-2";
        const string M_POPUP_PL_ADD_CONTENT_FROM_Album = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-3";
        const string M_POPUP_PL_PLAY_PLAYLIST = "DISC_POPUP_STR_Scr-2_5-PLEMP-2";
        const string M_POPUP_PL_PASTE_CONTENT = "CTX_MENU_STR_202";
        const string M_POPUP_PL_SORT_CONTENT = "CTX_MENU_STR_203";
        const string M_POPUP_PL_SORT_BY_DATETAKEN = "CTX_MENU_STR_203_1";
        const string M_POPUP_PL_SORT_BY_DATEMODIFY = "CTX_MENU_STR_203_2";

        const string M_POPUP_PL_THUMBNAIL = "DISC_POPUP_STR_Scr-2_5-PLEMP-5";
        const string M_POPUP_PL_DETAIL = "DISC_POPUP_STR_Scr-2_5-PLEMP-6";
        const string M_POPUP_PL_SELECTALL_CONTENT = "CTX_MENU_STR_204";

        //ListView header resource
        const string M_LISTHEADER_COLUMN_TITLE = "Title";
        const string M_LISTHEADER_COLUMN_FILENAME = "FileName";
        const string M_LISTHEADER_COLUMN_MOVIEDURATION = "MovieDuration";
        const string M_LISTHEADER_COLUMN_STATE = "State";
        const string M_LISTHEADER_COLUMN_TAKENTIME = "ShootDate";
        const string M_LISTHEADER_COLUMN_FILETYPE = "FileType";
        const string M_LISTHEADER_COLUMN_MAKERNAME = "MakerName";
        const string M_LISTHEADER_COLUMN_MODELNAME = "ModelName";
        const string M_LISTHEADER_COLUMN_PLAYLISTNAME = "PlayListName";
        const string M_LISTHEADER_TEMPLATE_WITHOUTARROW = "HeaderTemplateWithoutArrow";
        const string M_LISTHEADER_TEMPLATE_ARROWUP = "HeaderTemplateArrowUp";
        const string M_LISTHEADER_TEMPLATE_ARROWDOWN = "HeaderTemplateArrowDown";
        const string M_LISTHEADER_TEMPLATE_CONTENTSIZE = "ContentSize";

        //Message ID
        const string M_MESID_OVER_MOVIE_PLAYLIST_DVDVIDEO = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";
        const string M_MESID_OVER_MOVIE_PLAYLIST_HDMV = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";
        const string M_MESID_DELETE_CONF_MES = "DISC_MSG_DELETE_CONF";
        const string M_MESID_DELETE_FROM_PLAYLIST_CONF = "DISC_MSG_DELETE_FROM_PLAYLIST_CONF";
        const string M_MESID_OVER_PHOTO_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";
        const string M_MESID_DELETE_LAST_PLAYLIST = "DISC_MSG_CANT_DELETE_LAST_PLAYLIST";
        const string M_MESID_DELETE_PLAYLIST_HAS_CONTENT = "DISC_MSG_DELETE_PLAYLIST_INCLUDED_CONTENT";
        const string M_MESID_OVER_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_OVER_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO";
        const string M_MESID_OVER_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_OVER_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO";
        const string M_MESID_CANNOT_MANY_FOLDERS = "DISC_MSG_CANNOT_MANY_FOLDERS";
        const string M_MESID_CANNOT_CONTENT_AND_FOLDER = "DISC_MSG_CANNOT_CONTENT_AND_FOLDER";
        const string M_MESID_DONT_NEED_CLUSTERING = "DISC_MSG_DONT_NEED_CLUSTERING";
        const string M_MESID_LIMIT_CLUSTERING = "DISC_MSG_LIMIT_CLUSTERING";
        const string M_MESID_ERROR_CLUSTERING_UPPER_LIMIT = "DISC_MSG_ERROR_CLUSTERING_UPPER_LIMIT";
        const string M_MESID_CANT_ROTATE_MOVIE = "DISC_MSG_CANT_ROTATE_MOVIE";
        /// <summary>
        /// String forms of the playlist limits, which the integer MAX_COUNT_* constants below
        /// repeat as numbers.
        /// </summary>
        const string M_DVDVIDEO_VIDEO_PLAYLIST_MAX_NUMBER = "15";
        const string M_HDMV_VIDEO_PLAYLIST_MAX_NUMBER = "30";
        const string M_DVDVIDEO_PICTURE_MAX_NUMBER = "5";
        const string M_HDMV_PICTURE_MAX_NUMBER = "5";

        //Tooltip message ID
        const string M_MESID_TOOLTIP_DELETE_BUTTON_TRAY = "Scr-1and2_TIP_6-2-1";
        const string M_MESID_TOOLTIP_DELETE_BUTTON_PLAYLIST = "Scr-1and2_TIP_6-2-2";

        const string DISC_MSG_CHAP_THUMB_RESET_BY_DIVISION = "DISC_MSG_CHAP_THUMB_RESET_BY_DIVISION";
        const string ID_CANT_ADD_CONTENT_TO_PLAYLIST = "DISC_MSG_CANT_ADD_CONTENT_TO_PLAYLIST";
        const int MAX_COUNT_DVDVIDEO_PICTURE = 5;
        const int MAX_COUNT_DVDVIDEO_VIDEO = 15;
        const int MAX_COUNT_HDMV_PICTURE = 5;
        const int MAX_COUNT_HDMV_VIDEO = 30;
        const double ITEM_WIDTH = 120d;
        const double ITEM_Height = 120d;
        const double MARGIN_HOR = 4d;
        const double MARGIN_VER = 4d;
        const double OFFSET_HOR = 0d;
        const double OFFSET_VER = 0d;
        const double SCROLL_WIDTH = 18d;
        /// <summary>
        /// Upper bound on divisions of one movie; StartOnimushaEditor subtracts the movie's
        /// existing chapters from it before passing the result to the editor.
        /// </summary>
        const int MAX_DIVISION = 500;
        #endregion

        /// <summary>
        /// Resolves message keys such as DISC_MSG_CHAP_THUMB_RESET_BY_DIVISION into display text.
        /// </summary>
        private StringLoader m_stringLoader = new StringLoader();
        FileTraceLog m_LogWritor = new FileTraceLog();
        /// <summary>
        /// Set only by SetLogicInterface with a non-null value; until then it is null, and
        /// StartOnimushaEditor checks for that before calling UpdateVideoCutInfo.
        /// </summary>
        private IContentsEditor m_editor;
        /// <summary>
        /// Set by SetTemujinInterface; Undo and Redo call it with no null check, so it must be
        /// assigned before either runs.
        /// </summary>
        private TemujinBaseUI m_TemujinBaseUI;

        private bool m_ContentEditUILoadFirst = true;
        private bool m_TrayIsSelected = false;
        private bool m_VideoPlaylistIsSelected = false;
        private bool m_PicturePlayListIsSelected = false;
        private bool m_MouseLeftButtonIsdown = false;
        private ObservableCollection<PlaylistData> m_VideoPlayListGroup = new ObservableCollection<PlaylistData>();
        private ObservableCollection<PlaylistData> m_PicturePlayListGroup = new ObservableCollection<PlaylistData>();
        private ObservableCollection<MediaFileProperty> m_TrayDataCollection = new ObservableCollection<MediaFileProperty>();
        private ComboBoxItem m_CurrentComboBoxItem;
        /// <summary>
        /// Remaining redo count returned by UndoRedo.Do; Redo enables the redo menu only while it
        /// is above zero.
        /// </summary>
        private int redoCommandStackCount;
        /// <summary>
        /// Last count returned by UndoRedo.Undo; Undo resets the undo/redo state on ContentEditBase
        /// only while it is above zero.
        /// </summary>
        private int undoCommandStackCount;
        private Collection<Chapter> m_ChapterList = new Collection<Chapter>();
        public bool m_MouseIsInListview = false;
        public bool m_MouseIsInVideoList = false;
        public bool m_MouseIsInPictureList = false;
        private bool m_IsTextBoxEditing = false;
        private MaterialListViewItem m_ListViewItemForSetToolTip = new MaterialListViewItem();
        private Bravenia.Model.PlaylistData m_RenamePlaylistData;
        private string m_SavePlaylistName;
        /// <summary>
        /// Replaced only by a non-null argument; Undo and Redo call it directly, so
        /// SetUndoRedoInterface must have run first.
        /// </summary>
        private IUndoRedo UndoRedo;
        ArrayList m_playListSelectArray = new ArrayList();
        PlayListSelect m_playListSelect = new PlayListSelect();
        bool m_selectFreeze = false;
        /// <summary>
        /// Shared edit base that receives the same editor, main UI and undo/redo objects that are
        /// stored on this dialog.
        /// </summary>
        ContentEditBase m_ContentEditBase = ContentEditBase.GetEditBase();
        public bool m_contentDelete = false;
        public bool m_playlistDelete = false;
        private bool m_IsContentMenuClosed = true;
        private bool m_secondClickOnListBoxItem = false;
        private bool m_EditBoxOfListAreaIsEditing = false;
        private bool m_HaveInstallOminushaEditor = false;
        private Bravenia.Model.PlaylistData m_SelectedPlayList = null;
        private bool m_CantResponseChange = false;
        private bool m_isDraggedFromTray = false;
        private bool m_IsReUnDoing = false;
        private bool m_isDragingPlayList = false;
        private bool m_IsEnterDeleteKey = false;
        private bool m_IsStartOnimushaEditor = false;
        private bool ContentsIsCutedFromPlayList = false;
        Bravenia.Model.PlaylistData PlayListCutedFrom = new Bravenia.Model.PlaylistData();
        private FileType ContentsTypeSource;
        private bool ContentsIsCopied = false;
        private bool m_IsDeletePlaylist = false;
        private ArrayList CopyPasteContentsArrayList = new ArrayList();
        private ArrayList CutPasteContents = new ArrayList();
        private ObservableCollection<MaterialListViewItem> SelectedListViewItems = new ObservableCollection<MaterialListViewItem>();
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        /// <summary>
        /// Controls how many stack entries one Undo call reverses: the loop undoes once more than
        /// this value, unless the stack empties first.
        /// </summary>
        private int _failedSplitCnt = 0;
        private Point m_position = new Point();
        private bool m_NeedKeepSelection = false;
        private bool m_isMouseInListbox = false;
        private PListTextBox m_TempPListTextBox = null;
        private bool m_IsNeedMoveFocusToPLNameText = false;
        private bool m_IsKeyDownTabInListAreaEditBox = false;
        private bool m_IsNeedMoveFocusToListAreaEditBox = false;
        private InvaidPlayNameType InvaidPlayNameResult;
        #region Const
        const int M_INT_MAX_CHAPTERNUMBER_BDJ_PER_PLAYLIST = 300;
        const int M_INT_MAX_CHAPTERNUMBER_ALL_PLAYLIST = 2000;
        const int M_INT_MAX_CHAPTERNUMBER_PER_MOVIE_PLAYLIST = 98;
        #endregion



        private ScrollChrome _playlistAreaScrollChrome;
        private Bravenia.Logic.TemujinApp.TemujinApp m_TemujinApp;
        private Border m_DiscSpaceBorder;
        private VirtualizingWrapPanel _wrapPanel;

        private bool _isDialogEnable = true;

        #region ContentEditDialog
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ContentEditDialog()
        {
            // Must run before the handlers below are attached, because it creates lstImageView and
            // the playlist lists from XAML.
            InitializeComponent();
            KeyDown += new KeyEventHandler(ContentEditDialog_KeyDown);
            lstImageView.MouseEnter += new MouseEventHandler(OnListViewMouseEnter);
            lstImageView.MouseLeave += new MouseEventHandler(OnListViewMouseLeave);
            lstImageView.PreviewMouseMove += new MouseEventHandler(OnListViewPreviewMouseMove);
            lstImageView.DragOver += new DragEventHandler(DragOverListView);
            lstImageView.Drop += new DragEventHandler(DropOnListView);
            // Item-level mouse events come from custom container events on the list view, not from
            // standard routed events.
            lstImageView.ContainerItemMouseLeftButtonUpped += new ContainerItemMouseLeftButtonUpEventHandler(OnMouseLeftButtonUpOnListViewItem);
            lstImageView.ContainerItemMouseRightButtonUpped += new ContainerItemMouseRightButtonUpEventHandler(MouseRightButtonUpOnListViewItem);
            lstImageView.ContainerItemPreviewMouseDoubleClicked += new ContainerItemPreviewMouseDoubleClickEventHandler(lstImageView_ContainerItemPreviewMouseDoubleClicked);
            lstImageView.SelectionChanged += new SelectionChangedEventHandler(OnListViewSelectionChanged);
            lstImageView.KeyDown += new KeyEventHandler(lstImageView_KeyDown);
            lstImageView.MouseRightButtonUp += new MouseButtonEventHandler(OnMouseRightButtonUpOnListView);
            lstImageView.PreviewMouseRightButtonUp += new MouseButtonEventHandler(OnPreviewMouseRightButtonUpOnListViewItem);
            lstImageView.PreviewMouseDoubleClick += new MouseButtonEventHandler(OnPreviewMouseDoubleClickListviewItem);
            // Both playlist lists share one Opened and one Closed handler. These lines require
            // each list to have a ContextMenu assigned in XAML, or the property is null here.
            this.PicturelstGroup.ContextMenu.Opened += new RoutedEventHandler(ListBoxContextMenu_Opened);
            this.PicturelstGroup.ContextMenu.Closed += new RoutedEventHandler(ListBoxContextMenu_Closed);
            this.VideolstGroup.ContextMenu.Opened += new RoutedEventHandler(ListBoxContextMenu_Opened);
            this.VideolstGroup.ContextMenu.Closed += new RoutedEventHandler(ListBoxContextMenu_Closed);
        }


        protected override void OnSourceInitialized(EventArgs e)
        {
            // Runs once the window handle exists and before the base class raises
            // SourceInitialized, passing the project and module identifiers with CenterOwner as
            // the startup location.
            WindowPositionManager.SourceInitialized(
                this,
                PelvovanProject.DiscApp2_5,
                TemujinModule.ContentEditDialog,
                WindowStartupLocation.CenterOwner);
            base.OnSourceInitialized(e);
        }

        private void ContentEditDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape is marked handled before closing so no other handler acts on the same key
            // press.
            if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                Close();
            }
        }
        #endregion

        public bool HaveInstallOminushaEditor
        {
            get { return m_HaveInstallOminushaEditor; }
            set { m_HaveInstallOminushaEditor = value; }
        }


        #region SetSourceEditFuncState
        /// <summary>
        /// Only the delete button follows the state; the method returns true whatever value is
        /// passed.
        /// </summary>
        public bool SetSourceEditFuncState(bool state)
        {
            this.btnDeleteContent.IsEnabled = state;
            return true;
        }
        #endregion
        /// <summary>
        /// Undo/Redo機能インターフェースを登録する。
        /// </summary>
        /// <param name="iUndoRedo">Undo/Redo機能インターフェース</param>
        #region SetUndoRedoInterface
        public void SetUndoRedoInterface(Bravenia.Logic.IUndoRedo iUndoRedo)
        {
            // A null argument is ignored and keeps the earlier interface; otherwise this dialog
            // and ContentEditBase get the same instance.
            if (iUndoRedo != null)
            {
                this.UndoRedo = iUndoRedo;
                m_ContentEditBase.SetUndoRedoInterface(iUndoRedo);
            }
        }
        #endregion

        #region FinishedAddingFile
        ///// <summary>
        ///// ファイル追加終了処理
        ///// </summary>
        public void FinishedAddingFile()
        {
            // The title duration is recomputed on every call; the menu status is fetched only
            // while the window is visible.
            this.TitleDuration();

            if (IsVisible)
            {
                this.GetContentEditUIMenuStatus();
            }

            // The play button is updated only when a playlist, not the tray, is shown. It is
            // enabled when the list view has at least one item; when the tray is selected it keeps
            // its previous state.
            if (!(m_TrayIsSelected))
            {
                if ((lstImageView.Items.Count) > 0)
                {
                    this.PlayListPlay.IsEnabled = true;
                }
                else
                {
                    this.PlayListPlay.IsEnabled = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Has no body, so reports of this kind leave the dialog unchanged.
        /// </summary>
        public void DiscTypeChangeOpeInfo(DiscChangeError error)
        {

        }
        /// <summary>
        /// Has no body; cut-info completion is handled in StartOnimushaEditor after the editor
        /// closes.
        /// </summary>
        public void FinishedUpdateCutInfo()
        {
        }
        /// <summary>
        /// Has no body, so the error collection is not shown by this dialog.
        /// </summary>
        public void SourceAddErrorInfo(System.Collections.ObjectModel.Collection<ErrorInfo> info)
        {
        }

        #region Redo
        /// <summary>
        /// Redo処理を行う。
        /// </summary>
        public void Redo()
        {
            // Any exception is caught and dropped, so a failure partway through leaves menus and
            // selection as they were at that point.
            try
            {
                // Do returns the number of redo entries still on the stack; items are reselected
                // and the UI refreshed before the menus are updated.
                redoCommandStackCount = UndoRedo.Do();
                UndoRedoSelectPageItems(true);
                RefreshContentEditUI();
                // Undo is always enabled after a redo. Redo stays enabled only if more entries
                // remain: for example, a returned count of 0 disables it.
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.undoMenuItem, true); 
                if (redoCommandStackCount  > 0)
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.redoMenuItem, true); 
                }
                else
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.redoMenuItem, false); 
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Undo
        /// <summary>
        /// Undo処理を行う。
        /// </summary>
        public void Undo()
        {
            try
            {
                // Example: with _failedSplitCnt at 2 the loop calls Undo up to three times and
                // leaves the counter at -1; if the stack reports 0 after the first call, it breaks
                // with the counter at 1.
                while (_failedSplitCnt >= 0)
                {
                    undoCommandStackCount = UndoRedo.Undo();
                    _failedSplitCnt--;
                    if (undoCommandStackCount == 0)
                        break;
                }
                // Passes false where Redo passes true, so UndoRedoSelectPageItems can tell which
                // direction just ran.
                UndoRedoSelectPageItems(false);
                if (undoCommandStackCount > 0)
                {
                    // The state on ContentEditBase is reset only while undo entries remain; an
                    // empty stack skips the reset.
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }
                // Undo is disabled after every undo, even if entries remain, and redo is always
                // enabled, because the undone step can now be redone.
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.undoMenuItem, false); 
                RefreshContentEditUI();
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.redoMenuItem, true); 
            }
            catch
            {
            }
        }
        #endregion

        internal void StartOnimushaEditor()
        {
            // The editor opens only when exactly one item is selected; with zero or several
            // selected, nothing happens.
            if (lstImageView != null && lstImageView.SelectedItems.Count == 1)
            {
                MediaFileProperty mediaFile = lstImageView.SelectedItem as MediaFileProperty;

                // Only MPEG items open the editor; a null or other-typed selection is ignored.
                if (mediaFile != null && mediaFile.Type == FileType.MPEG)
                {
                    Editor.EditorUI editor = new Editor.EditorUI(mediaFile);
                    editor.EditorTemujinApp = m_TemujinApp;
                    editor.Owner = this;
                    // Example: with 3 existing chapters the limit is 500 - 3 - 1 = 496; with no
                    // chapters it stays 500, because the extra 1 is subtracted only when chapters
                    // exist.
                    if (mediaFile.ChapterList.Count != 0)
                    {
                        editor.Max_Division_Count = MAX_DIVISION - mediaFile.ChapterList.Count - 1;
                    }
                    else
                    {
                        editor.Max_Division_Count = MAX_DIVISION - mediaFile.ChapterList.Count;
                    }
                    // Per-playlist and all-playlist chapter limits come from the helper methods
                    // and are passed to the editor with the division limit.
                    editor.OnePlaylistMaxDivisonNumber = GetMaxChapterNumberCurPlaylist();
                    editor.AllPlaylistMaxDivisonNumber = GetMaxChapterNumberAllPlaylist();
                    // Stays true while the editor is open and is cleared after it returns, whether
                    // or not changes were saved.
                    m_IsStartOnimushaEditor = true;
                    // SaveChange is read right after this call, so that value is meaningful only
                    // if the call returns once the editor has closed.
                    m_TemujinBaseUI.ShowChildDialog(editor);

                    //Jira 5.5 DiscCtrl-473 Editcenter - Divisioon dialog - no some message, video for last chapter don't change --start
                    if (editor.SaveChange && m_editor != null)
                    {
                        // Runs only when the editor saved changes and a contents editor is set:
                        // the user is told about the chapter thumbnail reset, then the cut info is
                        // updated before the disc space and title duration are refreshed.
                        ShowMessageBox(m_stringLoader.GetString(DISC_MSG_CHAP_THUMB_RESET_BY_DIVISION), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                        m_editor.UpdateVideoCutInfo(mediaFile);
                        TemujinBaseUI.GetMainUI().RushDiscSpaceForEditor();
                        this.TitleDuration();
                    }
                    //Jira 5.5 DiscCtrl-473 Editcenter - Divisioon dialog - no some message, video for last chapter don't change --end
                    m_IsStartOnimushaEditor = false;
                }
            }
        }

        private void EnableTemujinUiForDiscRequirSpec()
        {

        }

        /// <summary>
        /// Calls the empty hook first, then asks the main UI to update, skipping that step while no
        /// main UI is set.
        /// </summary>
        private void UpdateUIAfterAddOrRemoveFile()
        {
            EnableTemujinUiForDiscRequirSpec();

            if (m_TemujinBaseUI != null)
            {
                m_TemujinBaseUI.UpdateUIAfterAddOrRemoveFile(true, true);
            }
        }

        #region SetLogicInterface
        /// <summary>
        /// ロジック登録処理
        /// </summary>
        /// <param name="ContentsEditor">コンテンツエディタインターフェース</param>
        public void SetLogicInterface(IContentsEditor ContentsEditor)
        {
            // Same null rule as SetUndoRedoInterface: a null editor is ignored and the earlier one
            // kept.
            if (ContentsEditor != null)
            {
                this.m_editor = ContentsEditor;
                m_ContentEditBase.Editor = ContentsEditor;
            }
        }
        #endregion

        //Get Current ListView's Displaymode
        public DisplayModel ImageMode
        {
            // Reads the display mode from the shared ContentEditBase rather than from the list
            // view.
            get { return m_ContentEditBase.ImageMode; }
        }

        /// <summary>
        /// マスター画面インターフェースを登録する。
        /// </summary>
        /// <param name="mainUI">マスター画面インターフェース</param>
        #region SetTemujinInterface
        public void SetTemujinInterface(TemujinBaseUI mainUI)
        {
            // Unlike the other setters there is no null check, so passing null clears the main UI
            // here and on ContentEditBase.
            this.m_TemujinBaseUI = mainUI;
            m_ContentEditBase.MainUI = mainUI;
        }
        #endregion

        //Get Selected Contents
        public ArrayList GetSelectedContents()
        {
            // Returns a mixed list. The first element is always lstImageView.SelectedIndex as an
            // int (-1 when nothing is selected), followed by the full path of each content in the
            // selected playlist.
            ArrayList SelectedIndex = new ArrayList();
            
            int selectIndex = lstImageView.SelectedIndex;
            SelectedIndex.Add(selectIndex);

            // A selected video playlist takes precedence; the picture list is read only when no
            // video playlist is selected. If neither is selected, the list holds only the index.
            if (VideolstGroup.SelectedItem != null)
            {
                // A direct cast, so the selected item must be a PlaylistData; paths are added only
                // when the playlist has contents.
                PlaylistData selectData = (PlaylistData)VideolstGroup.SelectedItem;

                if (selectData != null && selectData.ContentsData.Count > 0)
                {
                    for (int i = 0; i < selectData.ContentsData.Count; i++)
                    {
                        SelectedIndex.Add(selectData.ContentsData[i].FileFullPath);
                    }
                }
            }
            else if (PicturelstGroup.SelectedItem != null)
            {
                // Picks the playlist by index into m_PicturePlayListGroup instead of SelectedItem,
                // which requires that collection to match the list's item order.
                PlaylistData selectPictureData = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                if (selectPictureData != null && selectPictureData.ContentsData.Count > 0)
                {
                    for (int i = 0; i < selectPictureData.ContentsData.Count; i++)
                    {
                        SelectedIndex.Add(selectPictureData.ContentsData[i].FileFullPath);
                    }
                }
            }
            return SelectedIndex;
        }
    }
}
