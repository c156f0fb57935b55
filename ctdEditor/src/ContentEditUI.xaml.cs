using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Data;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI;
using Bravenia.UI.Base;
using Bravenia.UI.ResourceLoad;
using Microsoft.VisualBasic;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Bravenia.Model;


namespace Bravenia.UI.Base
{
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public partial class ContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI
    {
        #region Private Field

        private StringLoader m_stringLoader = new StringLoader();
        private FileTraceLog m_LogWritor = new FileTraceLog();
        private bool m_ContentEditUILoadFirst = true;

        private const string M_VIDEO_PLAYLIST_DEFAULT_NAME = "DISC_COMMON_PLAYLIST_NAME";
        private const string M_PICTURE_PLAYLIST_DEFAULT_NAME = "DISC_COMMON_SLIDESHOW_NAME";
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        private const string M_MESID_SEQUENCE_CONF = "DISC_MSG_SEQUENCE_CONF";

        /// <summary>
        /// Playlist name max length is 40
        /// </summary>
        private const int M_PLAYLIST_NAME_MAX_LENGTH = 40;
        private const int M_PLAYLIST_NAME_OUTMAX_LENGTH = 500;

        private const string M_DURATION_PICTURE_NUM = "Scr-2_STR_6-a-6";
        private const string M_DURATION_VIDEO_NUM = "Scr-2_STR_6-a-3";
        private const string M_DURATION_VIDEO_TITLE = "Scr-2_STR_6-a-4-1";
        private const string M_DURATION_VIDEO_TOTAL_HOUR = "Scr-2_STR_6-a-4-2";
        private const string M_DURATION_VIDEO_TOTAL_MINUTE = "Scr-2_STR_6-a-4-3";
        private const string M_DURATION_VIDEO_TOTAL_SECOND = "Scr-2_STR_6-a-4-4";
        private const string M_DURATION_VIDEO_PLAYLIST_TOTAL_NUM = "Scr-2_STR_6-p-3";
        private const string M_DURATION_VIDEO_PLAYLIST_TITLE = "Scr-2_STR_6-p-6";
        private const string M_DURATION_VIDEO_PLAYLIST_TOTAL_HOUR = "Scr-2_STR_6-p-6-1";
        private const string M_DURATION_VIDEO_PLAYLIST_TOTAL_MINUTE = "Scr-2_STR_6-p-6-2";
        private const string M_DURATION_VIDEO_PLAYLIST_TOTAL_SECOND = "Scr-2_STR_6-p-6-3";
        private const string M_DURATION_PICTURE_PLAYLIST_TOTAL_NUM = "Scr-2_STR_6-p-5";

        private const string M_MESID_PLAYLIST_SAME_NAME = "DISC_COMMON_UNEXPECTED_ERROR_S";
        private const string M_MESID_VIDEO_PLAYLIST_SAME_NAME = "DISC_MSG_ERROR_SAME_MOVIE_PLAYLIST_NAME_HDMV_DVDVIDEO";
        private const string M_MESID_PICTURE_PLAYLIST_SAME_NAME = "DISC_MSG_ERROR_SAME_PHOTO_PLAYLIST_NAME_HDMV_DVDVIDEO";
        private const string M_MESID_PLAYLIST_EMPTY_NAME = "DISC_MSG_NON_PLAYLIST_NAME";

        private const string M_THUMBNAILSTYLE = "thumbnailStyle";
        private const string M_DETAILSTYLE = "detailStyle";
        private const string M_DETAILMODEL_HEADERSTYLE1 = "DetailModeHeaderStyle1";
        private const string M_DETAILMODEL_HEADERSTYLE2 = "DetailModeHeaderStyle2";


        /// Context Menu ID in the xaml resource in DefaultWorkSpace mode and DesignWorkSpace mode
        /// [DefaultThumbnailContentMenu] in the ListView of the content edit
        private const string M_POPUP_PLAY_CONTENT = "DISC_POPUP_STR_Scr-2_5-ALL-1";
        private const string M_POPUP_CUT_CONTENT = "DISC_POPUP_STR_Scr-2_5-ALL-7";
        private const string M_POPUP_COPY_CONTENT = "DISC_POPUP_STR_Scr-2_5-ALL-8";
        private const string M_POPUP_GOTO_CONTENT_STORAGE = "DISC_POPUP_STR_Scr-2_5-ALL-2";
        private const string M_POPUP_ROTATE_LEFT = "DISC_POPUP_STR_Scr-2_5-ALL-3";
        private const string M_POPUP_ROTATE_RIGHT = "DISC_POPUP_STR_Scr-2_5-ALL-4";
        private const string M_POPUP_EDIT_VIDEO = "DISC_POPUP_STR_Scr-2_5-ALL-5";
        private const string M_POPUP_CHANGE_DATE = "DISC_POPUP_STR_Scr-2_5-ALL-9";
        private const string M_POPUP_DELETE_FROM_PROJECT = "DISC_POPUP_STR_Scr-2_5-ALL-6";

        /// [PlaylistThumbnailContentMenu] in the ListView of the playlist
        private const string M_POPUP_PL_PLAY_CONTENT = "DISC_POPUP_STR_Scr-2_5-PL-1";
        private const string M_POPUP_PL_GOTO_CONTENT_STORAGE = "DISC_POPUP_STR_Scr-2_5-PL-2";
        private const string M_POPUP_PL_ROTATE_LEFT = "DISC_POPUP_STR_Scr-2_5-PL-3";
        private const string M_POPUP_PL_ROTATE_RIGHT = "DISC_POPUP_STR_Scr-2_5-PL-4";
        private const string M_POPUP_PL_EDIT_VIDEO = "DISC_POPUP_STR_Scr-2_5-PL-5";
        private const string M_POPUP_PL_DELETE_FROM_PLAYLIST = "DISC_POPUP_STR_Scr-2_5-PL-6";
        private const string M_POPUP_PL_CUT_CONTENT = "DISC_POPUP_STR_Scr-2_5-PL-7";
        private const string M_POPUP_PL_COPY_CONTENT = "DISC_POPUP_STR_Scr-2_5-PL-8";
        private const string M_POPUP_PL_CHANGE_DATE = "DISC_POPUP_STR_Scr-2_5-PL-9";

        /// [TrayThumbnailContentMenu] in the listView of tray area
        private const string M_POPUP_ADD_CONTENT = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1";
        private const string M_POPUP_ADD_CONTENT_FILE = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1-1";
        private const string M_POPUP_ADD_CONTENT_FROM_DEVICE = "DISC_POPUP_STR_Scr-2_5-ALLEMP-1-2";
        private const string M_POPUP_PASTE_CONTENT = "DISC_POPUP_STR_Scr-2_5-ALLEMP-2";
        private const string M_POPUP_THUMBNAIL = "DISC_POPUP_STR_Scr-2_5-ALLEMP-3";
        private const string M_POPUP_DETAIL = "DISC_POPUP_STR_Scr-2_5-ALLEMP-4";
        private const string M_POPUP_SELECTALL_CONTENT = "DISC_POPUP_STR_Scr-2_5-ALLEMP-5";

        /// [PlaylistThumbnailEmptyContentMenu] in the listView of the playlist
        private const string M_POPUP_PL_ADD_CONTENT = "DISC_POPUP_STR_Scr-2_5-PLEMP-1";
        private const string M_POPUP_PL_ADD_CONTENT_FILE = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-1";
        private const string M_POPUP_PL_ADD_CONTENT_FROM_DEVICE = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-2";
        private const string M_POPUP_PL_ADD_CONTENT_FROM_Album = "DISC_POPUP_STR_Scr-2_5-PLEMP-1-3";
        private const string M_POPUP_PL_PLAY_PLAYLIST = "DISC_POPUP_STR_Scr-2_5-PLEMP-2";
        private const string M_POPUP_PL_PASTE_CONTENT = "DISC_POPUP_STR_Scr-2_5-PLEMP-3";
        private const string M_POPUP_PL_SORT_CONTENT = "DISC_POPUP_STR_Scr-2_5-PLEMP-4";
        private const string M_POPUP_PL_SORT_BY_DATETAKEN = "DISC_POPUP_STR_Scr-2_5-PLEMP-4-1";
        private const string M_POPUP_PL_SORT_BY_DATEMODIFY = "DISC_POPUP_STR_Scr-2_5-PLEMP-4-2";
        private const string M_POPUP_PL_THUMBNAIL = "DISC_POPUP_STR_Scr-2_5-PLEMP-5";
        private const string M_POPUP_PL_DETAIL = "DISC_POPUP_STR_Scr-2_5-PLEMP-6";
        private const string M_POPUP_PL_SELECTALL_CONTENT = "DISC_POPUP_STR_Scr-2_5-PLEMP-7";

        private const string M_LISTHEADER_COLUMN_TITLE = "Title";
        private const string M_LISTHEADER_COLUMN_FILENAME = "FileName";
        private const string M_LISTHEADER_COLUMN_MOVIEDURATION = "MovieDuration";
        private const string M_LISTHEADER_COLUMN_STATE = "State";
        private const string M_LISTHEADER_COLUMN_TAKENTIME = "ShootDate";
        private const string M_LISTHEADER_COLUMN_FILETYPE = "FileType";
        private const string M_LISTHEADER_COLUMN_MAKERNAME = "MakerName";
        private const string M_LISTHEADER_COLUMN_MODELNAME = "ModelName";
        private const string M_LISTHEADER_COLUMN_PLAYLISTNAME = "PlayListName";

        private const string M_LISTHEADER_TEMPLATE_WITHOUTARROW = "HeaderTemplateWithoutArrow";
        private const string M_LISTHEADER_TEMPLATE_ARROWUP = "HeaderTemplateArrowUp";
        private const string M_LISTHEADER_TEMPLATE_ARROWDOWN = "HeaderTemplateArrowDown";
        private const string M_LISTHEADER_TEMPLATE_CONTENTSIZE = "ContentSize";

        private const string M_MESID_OVER_MOVIE_PLAYLIST_DVDVIDEO = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";
        private const string M_MESID_OVER_MOVIE_PLAYLIST_HDMV = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";
        private const string M_MESID_DELETE_CONF_MES = "DISC_MSG_DELETE_CONF";
        private const string M_MESID_DELETE_FROM_PLAYLIST_CONF = "DISC_MSG_DELETE_FROM_PLAYLIST_CONF";
        private const string M_MESID_OVER_PHOTO_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER";
        private const string M_MESID_DELETE_LAST_PLAYLIST = "DISC_MSG_CANT_DELETE_LAST_PLAYLIST";
        private const string M_MESID_DELETE_PLAYLIST_HAS_CONTENT = "DISC_MSG_DELETE_PLAYLIST_INCLUDED_CONTENT";
        private const string M_MESID_OVER_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_OVER_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO";
        private const string M_MESID_OVER_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_OVER_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO";
        private const string M_MESID_CANNOT_MANY_FOLDERS = "DISC_MSG_CANNOT_MANY_FOLDERS";
        private const string M_MESID_CANNOT_CONTENT_AND_FOLDER = "DISC_MSG_CANNOT_CONTENT_AND_FOLDER";
        private const string M_MESID_DONT_NEED_CLUSTERING = "DISC_MSG_DONT_NEED_CLUSTERING";
        private const string M_MESID_LIMIT_CLUSTERING = "DISC_MSG_LIMIT_CLUSTERING";
        private const string M_MESID_ERROR_CLUSTERING_UPPER_LIMIT = "DISC_MSG_ERROR_CLUSTERING_UPPER_LIMIT";
        private const string M_MESID_CANT_ROTATE_MOVIE = "DISC_MSG_CANT_ROTATE_MOVIE";
        private const string M_DVDVIDEO_VIDEO_PLAYLIST_MAX_NUMBER = "15";
        private const string M_HDMV_VIDEO_PLAYLIST_MAX_NUMBER = "30";
        private const string M_DVDVIDEO_PICTURE_MAX_NUMBER = "5";
        private const string M_HDMV_PICTURE_MAX_NUMBER = "5";

        private const string M_MESID_TOOLTIP_DELETE_BUTTON_TRAY = "Scr-1and2_TIP_6-2-1";
        private const string M_MESID_TOOLTIP_DELETE_BUTTON_PLAYLIST = "Scr-1and2_TIP_6-2-2";


        ///Setting for the video playlist operation
        bool m_VideoPlaylistIsSelected = false;
        ///Setting for the picture playlist operation
        bool m_PicturePlayListIsSelected = false;

        bool m_MouseLeftButtonIsdown = false;
        private IContentsEditor m_editor;
        private ObservableCollection<PlaylistData> m_VideoPlayListGroup = new ObservableCollection<PlaylistData>();
        private ObservableCollection<PlaylistData> m_PicturePlayListGroup = new ObservableCollection<PlaylistData>();
        private ObservableCollection<MediaFileProperty> m_TrayDataCollection = new ObservableCollection<MediaFileProperty>();
        private Collection<Chapter> m_ChapterList = new Collection<Chapter>();
        private TemujinBaseUI m_TemujinBaseUI;

        ///Choose the custom menu list item whether or not.
        private ComboBoxItem m_CurrentComboBoxItem;

        ///Record the tray whether or not selected
        bool m_TrayIsSelected = false;

        ArrayList m_playListSelectArray = new ArrayList();
        private PlayListSelect m_playListSelect = new PlayListSelect();

        private int redoCommandStackCount = 0;
        private int undoCommandStackCount = 0;

        ///Record mouse is in the ListView?
        public bool m_MouseIsInListview = false;
        public bool m_MouseIsInVideoList = false;
        public bool m_MouseIsInPictureList = false;

        private bool m_IsTextBoxEditing = false;

        private PlaylistData m_RenamePlaylistData;
        private string m_SavePlaylistName;

        ///The interface of do and undo
        IUndoRedo UndoRedo = null;

        /// <summary>
        /// for ContentSelectionChanged not working when items are freezed
        /// </summary>
        bool m_selectFreeze = false;

        /// <summary>
        /// To sign contentdelete, it is for ContentSelectionChanged to get selected index
        /// </summary>
        public bool m_contentDelete = false;

        /// <summary>
        /// To sign playlistdelete, it is for adjust playlist selection
        /// </summary>
        public bool m_playlistDelete = false;

        private bool m_secondClickOnListBoxItem;


        //check if playlist name is rename from edit box 
        private bool m_EditBoxOfListAreaIsEditing = false;

        private bool m_HaveInstallOminushaEditor;

        //【ContentsEditor store current right selected playlist data】
        private PlaylistData m_SelectedPlayList = null;

        private bool m_CantResponseChange = false;

        private bool m_isDraggedFromTray = false;

        private ListViewDisplayer m_ListViewDisplayer;
        private bool m_IsReUnDoing = false;
        private bool m_isDragingPlayList = false;

        //==============To resolve KeyDown move GridView cursor move,but does not responese ContainerMouseClick.
        private bool m_IsEnterDeleteKey = false;
        private bool m_IsStartOnimushaEditor = false;
        private bool ContentsIsCutedFromPlayList = false;
        private FileType ContentsTypeSource;
        private bool ContentsIsCopied = false;
        private bool m_IsDeletePlaylist = false;

        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection;
        private Point m_position;
        private bool m_NeedKeepSelection = false;
        private bool m_isMouseInListbox = false;
        private PListTextBox m_TempPListTextBox;
        private bool m_IsKeyDownTabInPLNameText = false;
        private bool m_IsNeedMoveFocusToPLNameText = false;
        private bool m_IsKeyDownTabInListAreaEditBox = false;
        private bool m_IsNeedMoveFocusToListAreaEditBox = false;

        private ContentEditBase m_ContentEditBase = ContentEditBase.GetEditBase();
        private bool m_IsContentMenuClosed = true;

        PlaylistData PlayListCutedFrom = new PlaylistData();

        private ArrayList CopyPasteContentsArrayList = new ArrayList();
        private ArrayList CutPasteContents = new ArrayList();

        #endregion


        #region ++++Public Method and Property+++++

        public ListViewDisplayer ListDisplayer
        {
            set
            {
                m_ListViewDisplayer = value;
            }
        }


        public bool HaveInstallOminushaEditor
        {
            get { return m_HaveInstallOminushaEditor; }
            set { m_HaveInstallOminushaEditor = value; }
        }


        /// <summary>
        /// disable or enable edit button 
        /// </summary>
        public bool SetSourceEditFuncState(bool state)
        {
            btnDeleteContent.IsEnabled = state;
            return true;
        }

        /// <summary>
        /// Set Interface of UndoRedo
        /// </summary>
        /// <param name="iUndoRedo">Interface of do and undo</param>
        public void SetUndoRedoInterface(IUndoRedo iUndoRedo)
        {
            if (iUndoRedo != null)
            {
                UndoRedo = iUndoRedo;
            }

        }


        /// <summary>
        ///  Content Edit receive message front logic :FinishedAddingFile
        /// </summary>
        public void FinishedAddingFile()
        {
            TitleDuration();
            if (this.IsVisible)
            {
                GetContentEditUIMenuStatus();
            }

            if (m_TrayIsSelected == false)
            {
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


        public void DiscTypeChangeOpeInfo(DiscChangeError error)
        {

        }


        public void FinishedUpdateCutInfo()
        {
        }

        /// <summary>
        ///  Content Edit receive message front logic :SourceAddErrorInfo
        /// </summary>
        /// <param name="info"> error information collection</param>
        public void SourceAddErrorInfo(Collection<ErrorInfo> info)
        {
            //nothing to do
        }


        public void Redo()
        {
            try
            {
                redoCommandStackCount = UndoRedo.Do();
                UndoRedoSelectPageItems(true);
                RefreshContentEditUI();
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Edit_Undo, true);
                if ( redoCommandStackCount > 0 )
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Edit_Redo, true);
                }
                else
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Edit_Redo, false);
                }
            }
            catch
            {
            }
        }


        public void Undo()
        {
            try
            {
                undoCommandStackCount = UndoRedo.Undo();
                UndoRedoSelectPageItems(false);
                RefreshContentEditUI();
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Edit_Redo, true);
                if ( undoCommandStackCount > 0 )
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Edit_Undo, true);
                }
                else
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Edit_Undo, false);
                }
            }
            catch
            {
            }

        }

        internal void StartOnimushaEditor()
        {
            //record look up onimusha editor
            m_IsStartOnimushaEditor = true;

            MovieEdit movieEdit = new MovieEdit(m_TemujinBaseUI, m_editor,this, lstImageView, m_applicationTitle);
            movieEdit.StartUp();
        }

        private void EnableTemujinUiForDiscRequirSpec()
        {
            if (m_TemujinBaseUI != null)
            {
                m_TemujinBaseUI.EnableDialog(false);
            }
        }


        private void UpdateUIAfterAddOrRemoveFile()
        {
            EnableTemujinUiForDiscRequirSpec();
            if (m_TemujinBaseUI != null)
            {
                m_TemujinBaseUI.UpdateUIAfterAddOrRemoveFile(true, true);
            }

        }


        //Set Interface of ContentEditor
        /// <summary>
        /// Set Interface of ContentEditor
        /// </summary> 
        /// <param name="ContentsEditor">interface of content editor</param>
        public void SetLogicInterface(IContentsEditor ContentsEditor)
        {
            if (ContentsEditor != null)
            {
                m_editor = ContentsEditor;
                m_ContentEditBase.Editor = ContentsEditor;
            }

        }

        public DisplayModel ImageMode
        {
            get
            {
                return m_ContentEditBase.ImageMode;
            }
        }


        //Set MainUI Interface
        /// <summary>
        /// Set MainUI Interface
        /// </summary> 
        /// <param name="mainUI">main ui</param>
        public void SetTemujinInterface(TemujinBaseUI mainUI)
        {
            m_TemujinBaseUI = mainUI;
            m_ContentEditBase.MainUI = mainUI;
        }


        public ArrayList GetSelectedContents()
        {
            ArrayList selectedArray = new ArrayList();

            int Index = lstImageView.SelectedIndex;
            selectedArray.Add(Index);

            if (VideolstGroup.SelectedItem != null)
            {
                PlaylistData playlist = (PlaylistData)VideolstGroup.SelectedItem;
                if (playlist != null && playlist.ContentsData.Count > 0)
                {
                    for (int i = 0; i < playlist.ContentsData.Count; i++)
                    {
                        selectedArray.Add(playlist.ContentsData[i].FileFullPath);
                    }
                }
            }
            else if (PicturelstGroup.SelectedItem != null)
            {
                PlaylistData playlist = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                if (playlist != null && playlist.ContentsData.Count > 0)
                {
                    for (int i = 0; i < playlist.ContentsData.Count; i++)
                    {
                        selectedArray.Add(playlist.ContentsData[i].FileFullPath);
                    }
                }
            }

            return selectedArray;
        }

        #endregion

        public ContentEditUI(bool isFromDiscTypeSelect)
        {
            this.InitializeComponent();

            this.lstImageView.MouseEnter += new System.Windows.Input.MouseEventHandler(OnListViewMouseEnter);
            this.lstImageView.MouseLeave += new System.Windows.Input.MouseEventHandler(OnListViewMouseLeave);
            this.lstImageView.PreviewMouseMove += new MouseEventHandler(OnListViewPreviewMouseMove);

            this.lstImageView.DragOver += new System.Windows.DragEventHandler(DragOverListView);
            this.lstImageView.Drop += new System.Windows.DragEventHandler(DropOnListView);
            this.lstImageView.ContainerItemMouseLeftButtonUpped += new ContainerItemMouseLeftButtonUpEventHandler(OnMouseLeftButtonUpOnListViewItem);
            this.lstImageView.ContainerItemMouseRightButtonUpped += new ContainerItemMouseRightButtonUpEventHandler(MouseRightButtonUpOnListViewItem);
            this.lstImageView.ContainerItemMouseDoubleClicked += new ContainerItemMouseDoubleClickEventHandler(OnMouseDoubleClickListviewItem);
            this.lstImageView.SelectionChanged += new SelectionChangedEventHandler(OnListViewSelectionChanged);
            this.lstImageView.KeyDown += new KeyEventHandler(lstImageView_KeyDown);

            this.lstImageView.MouseRightButtonUp += new MouseButtonEventHandler(OnMouseRightButtonUpOnListView);
            this.lstImageView.PreviewMouseRightButtonUp += new MouseButtonEventHandler(OnPreviewMouseRightButtonUpOnListViewItem);
            this.lstImageView.PreviewMouseDoubleClick += new MouseButtonEventHandler(OnPreviewMouseDoubleClickListviewItem);
            this.PicturelstGroup.ContextMenu.Opened += new RoutedEventHandler(ListBoxContextMenu_Opened);
            this.PicturelstGroup.ContextMenu.Closed += new RoutedEventHandler(ListBoxContextMenu_Closed);

            this.VideolstGroup.ContextMenu.Opened += new RoutedEventHandler(ListBoxContextMenu_Opened);
            this.VideolstGroup.ContextMenu.Closed += new RoutedEventHandler(ListBoxContextMenu_Closed);

        }

        public bool IsContentMenuClosed
        {
            get { return m_IsContentMenuClosed; }
            set { m_IsContentMenuClosed = value; }
        }

        private void ListBoxContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            this.IsContentMenuClosed = false;

        }

        private void ListBoxContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            this.IsContentMenuClosed = true;
        }


        #region =========Drag and Drop Method on ListView=========

        private void DragOverListView(object sender, System.Windows.DragEventArgs e)
        {
            m_ContentEditBase.DragOverListView(sender, e, m_TrayIsSelected, m_SelectedPlayList);
        }


        private void DropOnListView(object sender, System.Windows.DragEventArgs e)
        {
            bool isContentsDrop = false;
            PlaylistData sp = null;

            if (this.VideolstGroup.SelectedItem != null)
            {
                sp = this.VideolstGroup.SelectedItem as PlaylistData;
                isContentsDrop = m_ContentEditBase.DropOnListView(sender, e, m_TrayIsSelected, sp, m_VideoPlayListGroup);
            }
            else if (this.PicturelstGroup.SelectedItem != null)
            {
                sp = this.PicturelstGroup.SelectedItem as PlaylistData;
                isContentsDrop = m_ContentEditBase.DropOnListView(sender, e, m_TrayIsSelected, sp, m_PicturePlayListGroup);
            }

            if (isContentsDrop)
            {
                this.SortComboBox.SelectedItem = this.SortMenu;
                this.CurrentPlaylistData().SType = SortType.NoSort;
                this.m_editor.SetAutoSortType(SortType.NoSort);
            }
        }


        #endregion


        private void lstImageView_KeyDown(object sender, KeyEventArgs e)
        {
            System.Windows.Controls.ListView sview = sender as System.Windows.Controls.ListView;
            if (e.Key == Key.Return && 0 < sview.SelectedItems.Count)
            {
                OnContentsPlay();
            }

        }

        public void ResponseDiscTypeChange()
        {
            this.RebindContentData();
        }

        /// <summary>
        /// Get the ui contrl data of the ContentEdit page when second load it
        /// </summary>
        public void GetContentEditUIDataSecondTime()
        {
            this.RebindContentData();
        }

        /// <summary> 
        /// ReBind the Data of Content Edit UI
        /// </summary>
        public void RebindContentData()
        {
            try
            {
                string strPictureListName = string.Empty;
                string strVideoListName = string.Empty;

                strVideoListName = string.Format(this.m_stringLoader.GetString(M_VIDEO_PLAYLIST_DEFAULT_NAME), string.Empty);
                strPictureListName = string.Format(m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME), string.Empty);

                this.m_TrayDataCollection = this.m_editor.GetTrayBindingData();
                this.m_VideoPlayListGroup = this.m_editor.GetUIBindingData(FileType.MOVIE);
                this.m_PicturePlayListGroup = this.m_editor.GetUIBindingData(FileType.PICTURE);

                this.m_editor.SetDefaultPlaylistName(strVideoListName, FileType.MOVIE);
                this.m_editor.SetDefaultPlaylistName(strPictureListName, FileType.PICTURE);

                this.VideolstGroup.ItemsSource = this.m_VideoPlayListGroup;
                this.PicturelstGroup.ItemsSource = this.m_PicturePlayListGroup;
                this.VideolstGroup.SelectedIndex = 0;

                this.EditBoxOfHDMVPlayList.Text = CurrentPlaylistData().Name;
            }
            catch
            {

            }
        }
    }
}
