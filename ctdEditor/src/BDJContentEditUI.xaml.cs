/*
 * Defines the BDJ content edit page, which shows content in lstImageView, lists BDJ playlists and
 * online albums on the left, and turns user actions into calls on shared objects. The constructor
 * wires the list, menu and online album events. The host must then call SetTemujinInterface,
 * SetLogicInterface and SetUndoRedoInterface, because drops, undo, redo and VCE startup use the
 * main window, editor and undo stack that those calls store. Drag and drop is forwarded to
 * ContentEditBase with the tray flag and the selected playlist, and a drop that adds content
 * resets sorting to Title. Undo and Redo use the remaining stack depth to enable menu items, and
 * FinishedAddingFile refreshes totals, menus and the play button once files arrive.
 */
using Bravenia.Model;
namespace Bravenia.UI.Base {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Bravenia.Logic;
    using Bravenia.Logic.ProjectManagement;
    using Temujin.Model;
    using Bravenia.UI.ResourceLoad;

    public partial class BDJContentEditUI : Page, Bravenia.Model.MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI {
        /// <summary>
        /// This is a message ID, not display text. The text shown for the program name comes from
        /// whatever the ID is resolved against.
        /// </summary>
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";    

        /// <summary>
        /// ID of the sequence confirmation message. It is kept with the other message IDs as a
        /// string key.
        /// </summary>
        private const string M_MESID_SEQUENCE_CONF         = "DISC_MSG_SEQUENCE_CONF";

        // PlayList名の最大長
        private const int    M_PLAYLIST_NAME_MAX_LENGTH    = 40;
        /// <summary>
        /// A second, much larger length bound kept beside the 40-character playlist name maximum.
        /// The two values are not interchangeable, so check which one a caller compares against
        /// before changing either.
        /// </summary>
        private const int    M_PLAYLIST_NAME_OUTMAX_LENGTH = 500;

        // 一覧表示列ヘッダ
        private const String M_LISTHEADER_COLUMN_TITLE      = "Title";
        /// <summary>
        /// Column identifiers for the detail list, kept as string literals. Any code that matches
        /// columns by name must use these exact values, because a typo is not caught by the
        /// compiler.
        /// </summary>
        private const String M_LISTHEADER_COLUMN_FILENAME   = "FileName";
        private const String M_LISTHEADER_COLUMN_MOVIEDURATION = "MovieDuration";
        private const String M_LISTHEADER_COLUMN_STATE      = "State";
        private const String M_LISTHEADER_COLUMN_TAKENTIME  = "ShootDate";
        private const String M_LISTHEADER_COLUMN_FILETYPE   = "FileType";
        private const String M_LISTHEADER_COLUMN_MAKERNAME  = "MakerName";
        private const String M_LISTHEADER_COLUMN_MODELNAME  = "ModelName";
        private const String M_LISTHEADER_COLUMN_PLAYLISTNAME   = "PlayListName";
        /// <summary>
        /// Header template names, one for each arrow state: both arrows, no arrow, up only and down
        /// only. They sit next to the header template key itself.
        /// </summary>
        private const String M_LISTHEADER_HEADER_TEMPLATE   = "ColumnHeaderTemplate";
        private const String M_LISTHEADER_TEMPLATE_ARROWUPDOWN   = "HeaderTemplateArrowUpDown";
        private const String M_LISTHEADER_TEMPLATE_WITHOUTARROW  = "HeaderTemplateWithoutArrow";
        private const String M_LISTHEADER_TEMPLATE_ARROWUP  = "HeaderTemplateArrowUp";
        private const String M_LISTHEADER_TEMPLATE_ARROWDOWN = "HeaderTemplateArrowDown";
        private const String M_LISTHEADER_TEMPLATE_CONTENTSIZE   = "ContentSize";

        /// <summary>
        /// Style keys for the two list display modes, thumbnail and detail. They are resource
        /// names, not style objects.
        /// </summary>
        private const String M_THUMBNAILSTYLE               = "thumbnailStyle";
        private const String M_DETAILSTYLE                  = "detailStyle";

        /// <summary>
        /// Two header style keys used in detail mode. They are separate from the column keys above.
        /// </summary>
        private const String M_DETAILMODEL_HEADERSTYLE1     = "DetailModeHeaderStyle1";
        private const String M_DETAILMODEL_HEADERSTYLE2     = "DetailModeHeaderStyle2";

        // PlayListデフォルト名称
        private const string M_PLAYLIST_DEFAULT_NAME            = "DISC_COMMON_PLAYLIST_NAME";
        /// <summary>
        /// Default playlist names are stored as IDs: one for a movie playlist and one for a picture
        /// slideshow playlist.
        /// </summary>
        private const string M_PICTURE_PLAYLIST_DEFAULT_NAME    = "DISC_COMMON_SLIDESHOW_NAME";


        // ポップアップメニュー
        //すべての画像
        private const string M_POPUP_PLAY_CONTENT                     = "DISC_POPUP_STR_Scr-2_5-ALL-1";
        /// <summary>
        /// Popup item IDs for the all-content tray. The -ALL- segment separates them from the -PL-
        /// playlist set below. The numeric suffix does not follow this declaration order: cut is 7,
        /// copy is 8 and delete is 6.
        /// </summary>
        private const string M_POPUP_CUT_CONTENT                      = "DISC_POPUP_STR_Scr-2_5-ALL-7";
        private const string M_POPUP_COPY_CONTENT                     = "DISC_POPUP_STR_Scr-2_5-ALL-8";
        private const string M_POPUP_GOTO_CONTENT_STORAGE             = "DISC_POPUP_STR_Scr-2_5-ALL-2";
        private const string M_POPUP_ROTATE_LEFT                      = "DISC_POPUP_STR_Scr-2_5-ALL-3";
        private const string M_POPUP_ROTATE_RIGHT                     = "DISC_POPUP_STR_Scr-2_5-ALL-4";
        private const string M_POPUP_EDIT_VIDEO                       = "DISC_POPUP_STR_Scr-2_5-ALL-5";
        private const string M_POPUP_CHANGE_DATE                      = "DISC_POPUP_STR_Scr-2_5-ALL-9";
        private const string M_POPUP_DELETE_FROM_PROJECT              = "DISC_POPUP_STR_Scr-2_5-ALL-6";
        //プレイリスト
        private const string M_POPUP_PL_PLAY_CONTENT                  = "DISC_POPUP_STR_Scr-2_5-PL-1";
        /// <summary>
        /// Playlist counterparts of the tray items. Delete-from-playlist (-PL-6) takes the place of
        /// delete-from-project.
        /// </summary>
        private const string M_POPUP_PL_GOTO_CONTENT_STORAGE          = "DISC_POPUP_STR_Scr-2_5-PL-2";
        private const string M_POPUP_PL_ROTATE_LEFT                   = "DISC_POPUP_STR_Scr-2_5-PL-3";
        private const string M_POPUP_PL_ROTATE_RIGHT                  = "DISC_POPUP_STR_Scr-2_5-PL-4";
        private const string M_POPUP_PL_EDIT_VIDEO                    = "DISC_POPUP_STR_Scr-2_5-PL-5";
        private const string M_POPUP_PL_DELETE_FROM_PLAYLIST          = "DISC_POPUP_STR_Scr-2_5-PL-6";
        private const string M_POPUP_PL_CUT_CONTENT                   = "DISC_POPUP_STR_Scr-2_5-PL-7";
        private const string M_POPUP_PL_COPY_CONTENT                  = "DISC_POPUP_STR_Scr-2_5-PL-8";
        private const string M_POPUP_PL_CHANGE_DATE                   = "DISC_POPUP_STR_Scr-2_5-PL-9";
        //すべての画像（コンテンツがない場合）
        private const string M_POPUP_ADD_CONTENT                      = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1";
        /// <summary>
        /// IDs for the empty-tray menu. The -1-1 and -1-2 IDs extend the add-content ID -1, which
        /// marks them as the file and device entries under it.
        /// </summary>
        private const string M_POPUP_ADD_CONTENT_FILE                 = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1-1";
        private const string M_POPUP_ADD_CONTENT_FROM_DEVICE          = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1-2";
        private const string M_POPUP_PASTE_CONTENT                    = "DISC_POPUP_STR_Scr-2_5-ALLEMP-2";
        private const string M_POPUP_THUMBNAIL                        = "DISC_POPUP_STR_Scr-2_5-ALLEMP-3";
        private const string M_POPUP_DETAIL                           = "DISC_POPUP_STR_Scr-2_5-ALLEMP-4";
        private const string M_POPUP_SELECTALL_CONTENT                = "DISC_POPUP_STR_Scr-2_5-ALLEMP-5";
        //プレイリスト（コンテンツがない場合）
        private const string M_POPUP_PL_ADD_CONTENT                   = "DISC_POPUP_STR_Scr-2_5-PLEMP-1";
        /// <summary>
        /// The empty-playlist menu has a third add source (-1-3) and a sort pair (-4-1, -4-2) that
        /// the empty-tray set lacks. Its remaining items are shifted by two numbers as a result.
        /// </summary>
        private const string M_POPUP_PL_ADD_CONTENT_FILE              = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-1";
        private const string M_POPUP_PL_ADD_CONTENT_FROM_DEVICE       = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-2";
        private const string M_POPUP_PL_ADD_CONTENT_FROM_Album        = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-3";
        private const string M_POPUP_PL_PLAY_PLAYLIST                 = "DISC_POPUP_STR_Scr-2_5-PLEMP-2";
        private const string M_POPUP_PL_PASTE_CONTENT                 = "DISC_POPUP_STR_Scr-2_5-PLEMP-3";
        private const string M_POPUP_PL_SORT_CONTENT                  = "DISC_POPUP_STR_Scr-2_5-PLEMP-4";
        private const string M_POPUP_PL_SORT_BY_DATETAKEN             = "DISC_POPUP_STR_Scr-2_5-PLEMP-4-1";
        private const string M_POPUP_PL_SORT_BY_DATEMODIFY            = "DISC_POPUP_STR_Scr-2_5-PLEMP-4-2";
        private const string M_POPUP_PL_THUMBNAIL                     = "DISC_POPUP_STR_Scr-2_5-PLEMP-5";
        private const string M_POPUP_PL_DETAIL                        = "DISC_POPUP_STR_Scr-2_5-PLEMP-6";
        private const string M_POPUP_PL_SELECTALL_CONTENT             = "DISC_POPUP_STR_Scr-2_5-PLEMP-7";

        // 総時間
        private const string M_DURATION_PICTURE_NUM                       = "Scr-2_STR_6-a-6"    ;
        /// <summary>
        /// Label IDs for the tray totals: picture count, video count, and a title followed by hour,
        /// minute and second parts.
        /// </summary>
        private const string M_DURATION_VIDEO_NUM                         = "Scr-2_STR_6-a-3"    ;
        private const string M_DURATION_VIDEO_TITLE                       = "Scr-2_STR_6-a-4-1"  ;
        private const string M_DURATION_VIDEO_TOTAL_HOUR                  = "Scr-2_STR_6-a-4-2"  ;
        private const string M_DURATION_VIDEO_TOTAL_MINUTE                = "Scr-2_STR_6-a-4-3"  ;
        private const string M_DURATION_VIDEO_TOTAL_SECOND                = "Scr-2_STR_6-a-4-4"  ;

        // 総時間
        private const string M_DURATION_PLAYLIST_TOTAL              = "Scr-2_STR_6-p-6"    ;
        /// <summary>
        /// Label IDs for the playlist totals, which are split the same way into hour, minute and
        /// second parts, plus separate video and picture counts.
        /// </summary>
        private const string M_DURATION_PLAYLIST_TOTAL_HOUR         = "Scr-2_STR_6-p-6-1"  ;
        private const string M_DURATION_PLAYLIST_TOTAL_MINUTE       = "Scr-2_STR_6-p-6-2"  ;
        private const string M_DURATION_PLAYLIST_TOTAL_SECOND       = "Scr-2_STR_6-p-6-3"  ;
        private const string M_DURATION_PLAYLIST_VIDEO_TOTAL_NUM    = "Scr-2_STR_6-p-3"    ;
        private const string M_DURATION_PLAYLIST_PICTURE_TOTAL_NUM  = "Scr-2_STR_6-p-5"    ;
        
        // エラーメッセージ
        private const string M_MESID_PLAYLIST_SAME_NAME          = "DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ";
        /// <summary>
        /// IDs of the error and confirmation messages shown when renaming, deleting or filling
        /// playlists.
        /// </summary>
        private const string M_MESID_PLAYLIST_EMPTY_NAME         = "DISC_MSG_NON_PLAYLIST_NAME";
        private const string M_MESID_DELETE_CONF_MES             = "DISC_MSG_DELETE_CONF";
        private const string M_MESID_DELETE_FROM_PLAYLIST_CONF   = "DISC_MSG_DELETE_FROM_PLAYLIST_CONF";

        /// <summary>
        /// Limits on playlist count and on content per playlist. The SOME variant has its own ID,
        /// distinct from the single-content one.
        /// </summary>
        private const string M_MESID_OVER_PLAYLIST_BDJ           = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";
        private const string M_MESID_DELETE_LAST_PLAYLIST        = "DISC_MSG_CANT_DELETE_LAST_PLAYLIST";
        private const string M_MESID_DELETE_PLAYLIST_HAS_CONTENT = "DISC_MSG_DELETE_PLAYLIST_INCLUDED_CONTENT";
        /// <summary>
        /// This ID uses the OA__ prefix of the online album messages instead of the DISC_ prefix
        /// used around it.
        /// </summary>
        private const string M_MESID_DELETE_AlBUMLIST            = "OA__ALERT_Album-Delete";
        private const string M_MESID_OVER_CONTENT_PER_PLAYLIST_BDJ = "DISC_MSG_OVER_CONTENT_PER_PLAYLIST_BDJ";
        private const string M_MESID_OVER_SOME_CONTENT_PER_PLAYLIST_BDJ = "DISC_MSG_OVER_SOME_CONTENT_PER_PLAYLIST_BDJ";                
        private const string M_MESID_CANNOT_MANY_FOLDERS          = "DISC_MSG_CANNOT_MANY_FOLDERS";
        private const string M_MESID_CANNOT_CONTENT_AND_FOLDER    = "DISC_MSG_CANNOT_CONTENT_AND_FOLDER";
        private const string M_MESID_CANT_EVENT_CLUSTERING_FOR_PLAYLIST_ON_BDJ_DISC   = "DISC_MSG_CANT_EVENT_CLUSTERING_FOR_PLAYLIST_ON_BDJ_DISC";
        private const string M_MESID_DONT_NEED_CLUSTERING         = "DISC_MSG_DONT_NEED_CLUSTERING";
        private const string M_MESID_LIMIT_CLUSTERING             = "DISC_MSG_LIMIT_CLUSTERING";
        private const string M_MESID_ERROR_CLUSTERING_UPPER_LIMIT = "DISC_MSG_ERROR_CLUSTERING_UPPER_LIMIT";
        /// <summary>
        /// This has the same ID value as M_MESID_LIMIT_CLUSTERING, so both constants name one
        /// message.
        /// </summary>
        private const string M_MESID_EVC_LIMIT_CLUSTERING         = "DISC_MSG_LIMIT_CLUSTERING";
        private const string M_MESID_CANT_ROTATE_MOVIE            = "DISC_MSG_CANT_ROTATE_MOVIE";

        // ツールチップ
        private const string M_MESID_TOOLTIP_DELETE_BUTTON_TRAY    = "Scr-1and2_TIP_6-2-1";
        /// <summary>
        /// The tray and the playlist view each have their own delete-button tooltip ID.
        /// </summary>
        private const string M_MESID_TOOLTIP_DELETE_BUTTON_PLAYLIST = "Scr-1and2_TIP_6-2-2";

        // ONLINE_ALBUM_ERROR_メッセージ文字列ID
        private const string OA_ERROR_Album_UnTaken_P            = "ONLINE_ALBUM_ERROR-UnTaken-2";
        // Button
        private const string M_MESID_BUTTON_ALL_YES = "DISC_COMMON_BUTTON_ALL_YES";
        /// <summary>
        /// Button caption IDs for the yes, no and cancel choices that apply to all items.
        /// </summary>
        private const string M_MESID_BUTTON_ALL_NO = "DISC_COMMON_BUTTON_ALL_NO";
        private const string M_MESID_BUTTON_ALL_CANCEL = "DISC_COMMON_BUTTON_ALL_CANCEL";

        // オンラインアルバムIEブラウザでのホームパス設定
        private const string ONLINE_IE_PICASA      = "picasaweb.google.com";
        /// <summary>
        /// Host values for the two online album services and a relative browser executable path.
        /// m_IEPath below starts empty.
        /// </summary>
        private const string ONLINE_IE_FRAMEIT     = "home.live.com";
        private const string ONLINE_IE_PATH        = @"/Internet Explorer/IExplore.exe";

        // 成功/失敗画像User ID
        private const string IMAGE_DUMMY_ID        = "read_in.png";
        /// <summary>
        /// Image file names for content that is still being read in and for content that is not
        /// compliant.
        /// </summary>
        private const string IMAGE_FAILED_ID       = "non_compliant.png";

        // グリッドビューのスタイル
        private const string DISK_GRIDVIEW_SOURCE  = "DiskGridViewStyle";
        /// <summary>
        /// Style keys for the grid view, one for the disc view and one for the album view. They
        /// pair with m_diskView and m_albumView.
        /// </summary>
        private const string ALBUM_GRIDVIEW_SOURCE = "AlbumGridViewStyle";

        // BDJプレイリストの最大数
        private const string M_BDJ_PLAYLIST_MAX_NUMBER = "52";

        // 画面項目
        private System.Windows.Controls.ViewBase m_diskView;
        /// <summary>
        /// View objects for the disc and album layouts. They are declared here with no initializer.
        /// </summary>
        private System.Windows.Controls.ViewBase m_albumView;

        // Bussinesslogic
        private Bravenia.Logic.IContentsEditor m_editor;
        /// <summary>
        /// Main window interface, stored only by SetTemujinInterface. Redo, Undo,
        /// UpdateUIAfterAddOrRemoveFile and StartOnimushaEditor all call through it.
        /// </summary>
        private TemujinBaseUI m_TemujinBaseUI;
        // BDJContentEdit.xaml.cs and BDJContentEditUI.OnlineAlbum.xaml.cs name the main window so.
        private TemujinBaseUI m_BraveniaBaseUI { get { return m_TemujinBaseUI; } }

        // Resource
        private Bravenia.UI.ResourceLoad.StringLoader m_stringLoader = new Bravenia.UI.ResourceLoad.StringLoader();

        /// <summary>
        /// Trace log writer, created together with the page.
        /// </summary>
        private Bravenia.UI.ResourceLoad.FileTraceLog m_LogWritor = new Bravenia.UI.ResourceLoad.FileTraceLog();

        /// <summary>
        /// These flags record which left-pane group is active: the tray, a BDJ playlist or an
        /// online album. The tray flag goes into every ContentEditBase drag and drop call. It also
        /// decides whether FinishedAddingFile touches the play button.
        /// </summary>
        private bool m_TrayIsSelected = false;
        private bool m_BDJPlaylistIsSelected = false;
        private Boolean m_OnlineAlbumIsSelected = false;
        bool m_IsTextBoxEditing = false;

        // 初回表示かどうか
        private bool m_ContentEditUILoadFirst = true;

        /// <summary>
        /// Path of the VCE save file that ReadXmlAfterVideoEdit reads. It starts null, and the
        /// FileInfo constructor throws on a null path, so the path must be set before that method
        /// runs.
        /// </summary>
        private string m_vceFilePath = null;

        // XMLファイルリード用
        private Bravenia.Logic.ProjectManagement.XmlFileReader m_XmlFileReader = new Bravenia.Logic.ProjectManagement.XmlFileReader();

        /*************プレイリストウィンドウ内で使用する変数・データ定義*************/
        // プレイリスト（ムービー）グループ内のプレイリスト
        private ObservableCollection<PlaylistData> m_BDJDataPlayListGroup = new ObservableCollection<PlaylistData>();
        //　プレイリスト名を変更のため、退避
        private PlaylistData m_RenamePlaylistData = null;
        //　プレイリスト名を変更のため、退避
        private string m_SavePlaylistName = null;
        // プレイリスト（Online Album）グループ内のプレイリスト
        private ObservableCollection<PlaylistData> m_OnlineAlbumDataPlayListGroup = new ObservableCollection<PlaylistData>();

        // BUG_ID=694 iF
        private bool m_selectFreeze = false;
        //RedoCommand数
        private int redoCommandStackCount = 0;
        //UndoCommand数
        private int undoCommandStackCount = 0;
        // マウスカーソルビジー判定
        private bool m_MouseLeftButtonIsdown = false; 

        // トレイ内コンテンツリスト
        private ObservableCollection<Bravenia.Model.MediaFileProperty> m_TrayDataCollection = new ObservableCollection<Bravenia.Model.MediaFileProperty>();

        // 編集操作用の適切なImage のメディアファイルプロパティ
        private Bravenia.Model.MediaFileProperty m_ContentEditMediaFileProperty = new Bravenia.Model.MediaFileProperty();

        /***プレイリスト選択ウィンドウに渡す変数***/
        // カレントプレイリスト
        private Bravenia.Model.PlaylistData currentPlaylistData;

        /// <summary>
        /// Public delete flags that code outside the page can read and write directly.
        /// </summary>
        public bool m_contentDelete = false;
        public bool m_playlistDelete = false;

        // しおり
        private ArrayList m_playListSelectArray = new ArrayList();

        /// <summary>
        /// Public flag showing whether the mouse is over the list box.
        /// </summary>
        public bool m_MouseIsInListBox = false;
        private bool m_secondClickOnListBoxItem = false;

        // 元に戻す
        private IUndoRedo UndoRedo;

        // プレイリストウィンドウ内で選択中のプレイリスト
        private Bravenia.Model.PlaylistData m_SelectedPlayList = null;

        /// <summary>
        /// The playlist selection window object, created once with the page and reused.
        /// </summary>
        private PlayListSelect m_playListSelect = new PlayListSelect();

        //　オニモシャエディターがインストールされているかどうか
        private bool m_HaveInstallOminushaEditor = false;

        // リストビューにマウスがあるかどうか
        public bool m_MouseIsInListview = false;

        /***すべての画像ウィンドウ内で使用する変数定義***/
        // vceファイルをダブルクリック場合、VCEを起動
        ContentEditBase m_ContentEditBase = ContentEditBase.GetEditBase();

        //　選択したPlayListからコンテンツが切りされた場合、”Ture”
        private bool m_ContentsIsCutedFromPlayList = false;

        // コンテンツを選択しているかどうか
        private bool m_ContentsIsCopied = false;

        // 選択したプレイリストから削除したコンテンツを格納する
        private PlaylistData m_PlayListCopyedFrom = new Bravenia.Model.PlaylistData();

        // コピーされたコンテンツを格納する
        private ArrayList m_CopyPasteContentsArrayList = new ArrayList();

        /// <summary>
        /// Starts as MovieMPEG2A, so before anything sets it the copied content type reads as a
        /// movie type rather than as none.
        /// </summary>
        private Bravenia.Model.FileType m_ContentsTypeSource = Bravenia.Model.FileType.MovieMPEG2A;

        // 選択したプレイリストから切りされたコンテンツを格納する
        private PlaylistData m_PlayListCutedFrom = new Bravenia.Model.PlaylistData();

        /// <summary>
        /// The cut source and cut destination both start as new, empty PlaylistData objects, not as
        /// null.
        /// </summary>
        private PlaylistData m_PlayListCutedTo = new Bravenia.Model.PlaylistData();

        /// <summary>
        /// Items held by the current cut, kept apart from m_CopyPasteContentsArrayList, which holds
        /// copies.
        /// </summary>
        private ArrayList m_CutPasteContents = new ArrayList();

        // 追加による再ソートがあったかどうか
        private bool m_isDraggedFromTray = false;

        // チャプター情報
        private Collection<Chapter> m_ChapterList = new Collection<Chapter>();

        private ComboBoxItem m_CurrentComboBoxItem;

        private bool m_CantResponseChange = false;

        /// <summary>
        /// Flag for an undo or redo that is still in progress.
        /// </summary>
        private bool m_IsReUnDoing = false;

        // ListView管理用
        private ListViewDisplayer m_ListViewDisplayer;
        /// <summary>
        /// This property is write-only and has no getter, so the displayer can be read only through
        /// the field.
        /// </summary>
        public ListViewDisplayer ListDisplayer {
            set { m_ListViewDisplayer = value; }
        }

        // オニモシャエディターがインストールされているかどうか
        public bool HaveInstallOminushaEditor {
            get { return m_HaveInstallOminushaEditor; }
            set { m_HaveInstallOminushaEditor = value; }
        }

        // 表示モード
        public Bravenia.Model.DisplayModel ImageMode {
            // The display mode is not stored on the page. The getter reads m_ContentEditBase, so
            // it follows every change made to the edit base's mode.
            get { return m_ContentEditBase.ImageMode; }
        }

        private bool m_isDragingPlayList = false;
        
        private bool m_IsEnterDeleteKey = false;

        private PListTextBox m_TempPListTextBox = null;

        private bool m_IsStartOnimushaEditor = false;
        private bool m_IsDeletePlaylist = false;
        private GridViewColumnHeader _lastHeaderClicked = null;
        /// <summary>
        /// Sort header state starts with no header clicked and Ascending as the direction.
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        private Point m_position;
        private bool m_NeedKeepSelection = false;
        private bool m_isMouseInListbox = false;
        private bool m_IsKeyDownTabInPLNameText = false;
        private bool m_IsNeedMoveFocusToPLNameText = false;
        private bool m_IsKeyDownTabInListAreaEditBox = false;
        private bool m_IsNeedMoveFocusToListAreaEditBox = false;
        private bool m_EditBoxOfListAreaIsEditing = false;
        /// <summary>
        /// The browser path starts empty and is not set anywhere in the code above.
        /// </summary>
        private string m_IEPath = string.Empty;
        private bool m_isRefreshAlbum = false;
        private bool m_IsContentMenuClosed = true;
        // Service offline
        private bool m_isShowedErrorMessage = false;

        // OAへの接続情報
        private Bravenia.Model.OnlineServiceProxy m_OnlineServiceProxy = Bravenia.Model.OnlineServiceProxy.GetInstance();
        // OA画像のアップロード確認画面のNotify
        private Bravenia.Model.IOnlineServiceNotify m_OnlineAlbumAddContent = new OnlineAlbumAddContent();
        // OAのアップロード画面のNotify
        private IOnlineAlbumAddProgressCallback m_OnlineAlbumManage = new OnlineAlbumAddProgress();
        // Album login notify information
        private LoginAlbumStatus m_LoginAlbumStat;

        public bool IsContentMenuClosed {
            // Starts true. listBoxContentmenuOpened and listBoxContentmenuClosed flip it as the
            // playlist context menu opens and closes.
            get { return m_IsContentMenuClosed; }
            set { m_IsContentMenuClosed = value; }
        }

        // ブラウズした場合、 Flickブラウズ認証画面
        private string m_WinLiveLink = string.Empty;

        // Album情報無いとき、エラーメッセ-ジ表示
        private bool m_isNeedShowNoContentInfo = true;

        /// <summary>
        /// 概  要 ：コンストラクタ
        /// </summary>
        /// <param name="isFromDiscTypeSelect">ディスク選択からのナビゲート</param>
        public BDJContentEditUI(bool isFromDiscTypeSelect) {
            // This must run first: lstImageView and BDJPlaylistGroup are built by the markup, and
            // subscribing to their events before they exist would throw a NullReferenceException.
            InitializeComponent();

            // ListView
            this.lstImageView.MouseEnter += new MouseEventHandler(this.OnListViewMouseEnter);
            // The ContainerItem events are custom events of this list view type. The plain mouse,
            // key, drag and selection events are standard WPF.
            this.lstImageView.MouseLeave += new MouseEventHandler(this.OnListViewMouseLeave);
            this.lstImageView.PreviewMouseMove += new MouseEventHandler(this.OnListViewPreviewMouseMove);
            this.lstImageView.DragOver += new System.Windows.DragEventHandler(this.DragOverListView);
            this.lstImageView.Drop += new System.Windows.DragEventHandler(this.DropOnListView);
            this.lstImageView.ContainerItemMouseLeftButtonUpped += new ContainerItemMouseLeftButtonUpEventHandler(OnMouseLeftButtonUpOnListViewItem);
            this.lstImageView.ContainerItemMouseRightButtonUpped += new ContainerItemMouseRightButtonUpEventHandler(MouseRightButtonUpOnListViewItem);
            this.lstImageView.ContainerItemMouseDoubleClicked += new ContainerItemMouseDoubleClickEventHandler(OnMouseDoubleClickListviewItem);
            this.lstImageView.PreviewMouseRightButtonUp += new MouseButtonEventHandler(OnPreviewMouseRightButtonUpOnListViewItem);
            this.lstImageView.PreviewMouseDoubleClick += new MouseButtonEventHandler(OnPreviewMouseDoubleClickListviewItem);
            this.lstImageView.SelectionChanged += new SelectionChangedEventHandler(this.OnListViewSelectionChanged);
            this.lstImageView.KeyDown += new KeyEventHandler(this.lstImageView_KeyDown);
            this.lstImageView.MouseRightButtonUp += new MouseButtonEventHandler(OnMouseRightButtonUpOnListView);

            // Listboxメニューイベント追加
            this.BDJPlaylistGroup.ContextMenu.Opened += new RoutedEventHandler(this.listBoxContentmenuOpened);
            // These two lines assume the markup gave BDJPlaylistGroup a ContextMenu. The handlers
            // keep IsContentMenuClosed in step with that menu.
            this.BDJPlaylistGroup.ContextMenu.Closed += new RoutedEventHandler(this.listBoxContentmenuClosed);

            // Online Album
            // OAのアップロード確認画面のコールバックをセットする
            if(m_OnlineAlbumAddContent != null && null != this.m_OnlineAlbumManage) {
                ((IOnlineAlbumAddContent)m_OnlineAlbumAddContent).OnlineAlbumAddProgress = (IOnlineAlbumAddProgress)this.m_OnlineAlbumManage;

                // The add-content notifier gets the progress object as its callback, and the page
                // handles BeginWorking through BeginAlbumInfo. Only after that is the notifier
                // attached to the online service proxy, so both links exist before the proxy can
                // reach it.
                this.m_OnlineAlbumManage.BeginWorking += new BeginWorkingEventHandler(this.BeginAlbumInfo);

                // OAのアップロード確認画面のコールバックを登録する
                m_OnlineServiceProxy.AttachNotify(this.m_OnlineAlbumAddContent);
            }
        }

        /// <summary>
        /// 概  要 ：削除ボタンの有効・無効を設定する
        /// </summary>
        /// <param name="state">有効にするかどうか</param>
        /// <returns>常にtrue</returns>
        public bool SetSourceEditFuncState(bool state)
        {
            // Only btnDeleteContent changes. The other edit buttons keep whatever state they had.
            btnDeleteContent.IsEnabled = state;
            return true;
        }

        /// <summary>
        /// 概  要 ：ディスク動画プレイリスト内のメニューOpenイベント
        /// </summary>
        /// <returns>なし</returns>
        private void listBoxContentmenuOpened(object sender, RoutedEventArgs e)
        {
            IsContentMenuClosed = false;
        }

        /// <summary>
        /// 概  要 ：ディスク動画プレイリスト内のメニューClosedイベント
        /// </summary>
        /// <returns>なし</returns>
        private void listBoxContentmenuClosed(object sender, RoutedEventArgs e)
        {
            IsContentMenuClosed = true;
        }

        /// <summary>
        /// 概  要 ：ナビゲータからDrag&Dropしてきた場合、コンテンツエディットではマウスイベントが無効になる。
        ///          コンテンツ投入可能の範囲内、Dragイベントを無効し、ドロップ先をエディットで、エラー判定を行う。
        /// </summary>
        /// <param name="sender">不要</param>
        /// <param name="e">マウスイベント</param>
        /// <returns>なし</returns>
        private void OnBDJMenuControlArea(object sender, DragEventArgs e) {
            // The drag is forwarded with the list view, the tray flag and the selected playlist.
            // e.Handled is set even when the edit base is null, so the event never routes beyond
            // this area.
            if (null != m_ContentEditBase)
            {
                m_ContentEditBase.OnMenuControlArea(e, this.lstImageView, m_TrayIsSelected, true, m_SelectedPlayList);
            }
            // アウトリストを無効する為、例外制御を追加する必要あり
            e.Handled = true;
        }


        /// <summary>
        /// 概  要 ：ナビゲータからDrag&Dropしてきた場合、コンテンツエディットではマウスイベントが無効になる。
        ///          コンテンツ投入可能の範囲内、Dragイベントを無効し、ドロップ先をエディットで、エラー判定を行う。
        /// </summary>
        /// <param name="sender">不要</param>
        /// <param name="e">マウスイベント</param>
        /// <returns>なし</returns>
        private void OnBDJLeftMenuControlArea(object sender, DragEventArgs e) {
            if (null != m_ContentEditBase)
            {
                // The first two targets are passed as null. Only the BDJ playlist group and the
                // online album group are handed to the edit base.
                m_ContentEditBase.OnLeftMenuControlArea(e, null, null, this.BDJPlaylistGroup, this.OnlineAlbumlstGroup);
            }
            // アウトリストを無効する為、例外制御を追加する必要あり
            e.Handled = true;
        }

        /// <summary>
        /// 概  要 ：ナビゲータからDrag&Dropしてきた場合、コンテンツエディットではマウスイベントが無効になる。
        ///          グリッドスプリッター領域内、Dragイベントを無効し、ドロップ先をエディットで、エラー判定を行う。
        /// </summary>
        /// <param name="sender">不要</param>
        /// <param name="e">マウスイベント</param>
        /// <returns>なし</returns>
        private void OnBDJContenEditBase(object sender, DragEventArgs e) {
            if (null != m_ContentEditBase) {
                // The grid splitter area follows the same rule: forward to the edit base if it
                // exists, then always mark the event handled.
                m_ContentEditBase.OnGridSplitterMenuControlArea(e);
            }
            // アウトリストを無効する為、例外制御を追加する必要あり
            e.Handled = true;
        }
	#region ドラックドロップ
        /// <summary>
        /// 概  要 ：Viewエリアを外部アプリケーションからドロップできるようにする
        /// </summary>
        /// <param name="sender">不要</param>
        /// <param name="e">マウスイベント</param>
        /// <returns>なし</returns>
        private void DragOverListView(object sender, DragEventArgs e)
        {
            // The edit base receives the current target state, which is the tray flag and the
            // playlist selected in the window, along with the event.
            m_ContentEditBase.DragOverListView(sender, e, m_TrayIsSelected, m_SelectedPlayList);
        }

        /// <summary>
        /// 概  要 ：コンテンツ追加(エクスプローラからのドロップ対応)
        /// </summary>
        /// <param name="sender">不要</param>
        /// <param name="e">マウスイベント</param>
        /// <returns>なし</returns>
        private void DropOnListView(object sender, DragEventArgs e) {
            bool isAdd = false;

            // プレイリストの選択を取得する
            Bravenia.Model.PlaylistData selectPlaylistData = null;
            // The selection is read from BDJPlaylistGroup directly rather than from
            // m_SelectedPlayList. The as-cast leaves it null when the selected item is not a
            // PlaylistData.
            if (BDJPlaylistGroup.SelectedItem != null) {
                selectPlaylistData = BDJPlaylistGroup.SelectedItem as Bravenia.Model.PlaylistData;
            }

            // The base reports whether anything was actually added. Only then is sorting reset to
            // Title, in three places at once: the sort combo box, the shown playlist and the
            // editor. This keeps the displayed order, the playlist's own sort type and the logic's
            // auto-sort in agreement.
            isAdd = m_ContentEditBase.DropOnListView(sender, e, m_TrayIsSelected, selectPlaylistData, m_BDJDataPlayListGroup);
            if (isAdd) {
                SortComboBox.SelectedItem = SortMenu;
                // When the tray is selected, or no playlist is chosen, only the combo box and the
                // editor change.
                if (!m_TrayIsSelected && selectPlaylistData != null) {
                    selectPlaylistData.SType = SortType.Title;
                }
                // SetLogicInterface must already have stored m_editor before a drop that adds
                // content.
                m_editor.SetAutoSortType(SortType.Title);
            }
        }

	#endregion
	#region Edit

        private void lstImageView_KeyDown(object sender, KeyEventArgs e) {
            // lv is the sender cast to a ListView. Pressing Return with nothing selected does
            // nothing.
            System.Windows.Controls.ListView lv = sender as System.Windows.Controls.ListView;

            if ((e.Key == Key.Return) && (0 < lv.SelectedItems.Count))
            {
                // 選択しているコンテンツをプレビューする
                OnContentsPlay();
            }
        }

        /// <summary>
        /// 概  要 ：親ウィンドウのインターフェース取得
        /// </summary>
        /// <param name="mainUI">親ウィンドウのインターフェース</param>
        /// <returns>なし</returns>
        public void SetTemujinInterface(TemujinBaseUI mainUI)
        {
            try
            {
                // Any exception is swallowed. If the second assignment fails, m_TemujinBaseUI is
                // already set but the edit base keeps its old main window.
                m_TemujinBaseUI = mainUI;
                m_ContentEditBase.MainUI = mainUI;
            }
            catch 
            {
            }
        }

        /// <summary>
        /// 概  要 ：ビジネスロジックのインターフェース取得
        /// </summary>
        /// <param name="ContentsEditor">ビジネスロジックのインターフェース</param>
        /// <returns>なし</returns>
        public void SetLogicInterface(IContentsEditor ContentsEditor)
        {
            try
            {
                // A null editor is ignored and the previous one is kept. Otherwise the page and
                // the edit base always receive the same editor.
                if (null != ContentsEditor)
                {
                    m_editor = ContentsEditor;
                    m_ContentEditBase.Editor = ContentsEditor;
                }
            }
            catch
            {
            }
        }
    #endregion

	#region 追加

        /// <summary>
        /// 概  要 ：コンテンツ追加完了通知
        /// </summary>
        /// <returns>なし</returns> 
		public void FinishedAddingFile()
        {
            // After files are added, the steps run in order: totals, then menu state, then the
            // play button. Any exception is swallowed, so a failing step skips the steps after it.
            try
            {
                // 時間総計更新
                TitleDuration();

                // 不正ファイル情報を更新する
                if (IsVisible)
                {
                    // Menu status is refreshed only while the page is visible. The totals above
                    // are updated either way.
                    GetContentEditUIMenuStatus();
                }
                        // プレイリストプレイボタンの有効化
                        if (!m_TrayIsSelected)
                        {
                            // With a playlist selected, play is enabled exactly when the list has
                            // items. For example, adding 3 files to an empty playlist takes
                            // Items.Count from 0 to 3 and enables it. With the tray selected, the
                            // button is left as it was.
                            if (this.lstImageView.Items.Count > 0)
                            {
                                PlayListPlay.IsEnabled = true;
                            }
                            else
                            {
                                PlayListPlay.IsEnabled = false;
                            }
                        }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 概  要 ：差し替え処理後の情報配置
        /// </summary>
        /// <param name="error">差し替え処理後の情報</param>
        /// <returns>なし</returns> 
        public void DiscTypeChangeOpeInfo(Bravenia.Model.DiscChangeError error)
        {
            // 何もしない
        }

        /// <summary>
        /// 概  要 ：取込用コンテンツ追加時のエラー情報取得
        /// </summary>
        /// <param name="info">エラー情報</param>
        /// <returns>なし</returns> 
        public void SourceAddErrorInfo(Collection<ErrorInfo> info)
        {
            // 何もしない
        }
        
        #endregion

	#region 再ソート
        /// <summary>
        /// 概  要 ：再ソート終了後通知
        /// </summary>
        /// <returns>なし</returns>
        public void FinishedUpdateCutInfo()
        {
            // 何もしない
        }
	#endregion

	#region 戻る・進む
      ///<summary>
      /// 概  要　： UNDOのインターフェースを取得
      ///</summary> 
      ///<param name="iUndoRedo">UNDOインターフェース</param>
        public void SetUndoRedoInterface(IUndoRedo iUndoRedo)
        {
            // A null interface is ignored, so an earlier undo stack stays in place.
            if (null != iUndoRedo)
            {
                UndoRedo = iUndoRedo;
            }
        }

        /// <summary> 
        /// 概  要 ：やり直す
        /// </summary>
        /// <returns>なし</returns>  
        public void Redo()
        {
            try
            {
                // Do returns the remaining redo depth. A redo always leaves at least one step to
                // undo, so Undo is enabled without a check. For example, a return of 0 disables
                // Redo and a return of 2 keeps it enabled.
                redoCommandStackCount = UndoRedo.Do();
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Undo, true);

                UndoRedoSelectPageItems(true);

                // 一覧の再描画の前にはm_BDJDataPlayListGroup == BDJPlaylistGroup.ItemsSourceでなければならない。
                RefreshContentEditUI();
                // Undo/Redo操作ボタン
                if (0 < redoCommandStackCount)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Redo, true);
                }
                else
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Redo, false);
                }
            }
            catch
            {
            }
        }

        ///<summary>
        /// 概  要　：元に戻す
        ///</summary>  
        public void Undo()
        {
            try
            {
                // This mirrors Redo: Undo returns the remaining undo depth, and Redo is enabled
                // without a check. Undoing twice from a depth of 2 returns 1 and then 0, and the
                // second call disables Undo.
                undoCommandStackCount = UndoRedo.Undo();
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Redo, true);

                UndoRedoSelectPageItems(false);
                
                // 一覧の再描画の前にはm_BDJDataPlayListGroup == BDJPlaylistGroup.ItemsSourceでなければならない。
                RefreshContentEditUI();
                // Undo/Redo操作ボタン
                if (0 < undoCommandStackCount)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Undo, true);
                }
                else
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Undo, false);

                }
            }
            catch
            {
            }
        }

	#endregion
        #region Onimushaeditor
        /// <summary>
        /// 概  要 ：VCE起動
        /// </summary>
        /// <returns>なし</returns> 
        internal void StartOnimushaEditor()
        {
            // VCE情報取得中、オニマシャエディターが起動しないようにする
            m_IsStartOnimushaEditor = true;

            // VCEと連携する
            MovieEdit VCE = new MovieEdit(m_TemujinBaseUI, m_editor, this, this.lstImageView, m_applicationTitle);
            // The busy flag is raised before the editor object is built. MovieEdit receives the
            // main window, the editor, this page, the list view and the application title, then
            // StartUp launches it.
            VCE.StartUp();
        }
        #endregion

        #region 各画面レイアウトに合わせた表示を設定する。
        private void EnableTemujinUiForDiscRequirSpec()
        {
            if (m_TemujinBaseUI != null)
            {
                // Passes false to EnableDialog on the main window when there is one. Without a
                // main window, nothing happens.
                m_TemujinBaseUI.EnableDialog(false);
            }


        }
        #endregion

        #region 何かの操作が行われた場合、其々の操作方法に即して、UIを更新する。
        // -----------------------------何かの操作が行われた場合、其々の操作方法に即して、UIを更新する(コンテンツ追加削除の場合)。
        private void UpdateUIAfterAddOrRemoveFile()
        {
            // The dialog state is set first. Then the main window's UpdateUIAfterAddOrRemoveFile
            // runs with both flags true, but only when a main window is set.
            EnableTemujinUiForDiscRequirSpec();
            //BusinessLogicへ処理後通知
        if (m_TemujinBaseUI != null)
        {
            m_TemujinBaseUI.UpdateUIAfterAddOrRemoveFile(true, true);
        }
        }
        #endregion

        #region Vceファイルの情報を読み込む。
        /// <summary>
        /// 概  要 ：Vceファイルの情報を読み込む
        /// </summary>
        /// <returns>なし</returns> 
        public void ReadXmlAfterVideoEdit()
        {
            // The VCE result is read into m_ContentEditMediaFileProperty only when the file
            // exists. If the file is missing, the property keeps its earlier values.
            System.IO.FileInfo VceSave = new System.IO.FileInfo(m_vceFilePath);
            if(VceSave.Exists)
            {
                m_XmlFileReader.GetMediaFileInfo(m_ContentEditMediaFileProperty, m_vceFilePath);
            }
        }
        #endregion
    }
}
