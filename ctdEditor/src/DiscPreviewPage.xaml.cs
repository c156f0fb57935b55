/*
 * Runs the disc preview page. It loads a tree of menu folders on a background thread and flattens
 * the visible folders into a collection that it hands to PreviewUpdated subscribers. It then shows
 * the selected folder's preview image with an inline-edit layout drawn over it. Calls that arrive
 * off the UI thread are sent back through the Dispatcher, so most public methods test CheckAccess
 * and re-post themselves. Clicks on tree items go through a TimerEx: each click restarts the timer
 * with the new sender, and only when it elapses is the item made current and a worker thread
 * started to bind its data. Initialize must run before any update, since it wires the base UI and
 * the preview, contents-editor and disc-editor interfaces that later calls read.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Timers;
using System.Xml;
using System.Windows.Threading;

using Bravenia;
using Temujin.Model;
using Bravenia.Logic;
using Bravenia.UI.Base;
using Bravenia.UI.ResourceLoad;
using Bravenia.Logic.TemujinApp;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.DiscPreview;
using PlayContents = Bravenia.Logic.DiscPreview.PlayContents;
using Bravenia.Utility;
using Bravenia.UI.Base.PreviewInlineEdit;
using ASProxy;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class DiscPreviewPage : Page, ITemujinDiscPreview, IDiscPreviewNavigate
    {
        /// <summary>
        /// Tree item type strings compared with a folder's MenuFolderType. TopMenu, PartOfPlayLists
        /// and Chapters make HDMVIsUpdataSubMenu return true. CalenderMonth makes
        /// HDMVIsUpdataDiscArea return true. PlayList marks the nodes whose icon and open state are
        /// set from the contents editor's playlists.
        /// </summary>
        private const string TREEITEMTPYE_TOPMENU = "TopMenu";
        private const string TREEITEMTPYE_MENUFOLDERLIST = "PartOfPlayLists";
        private const string TREEITEMTPYE_MENUFOLDERLIST_CHAPTER = "Chapters";
        private const string TREEITEMTPYE_PLAYLIST = "PlayList";
        private const string TREEITEMTPYE_PLAYLISTS = "PlayLists";
        private const string TREEITEMTPYE_CALENDERLIST_MONTH = "CalenderMonth";
        private const string TREEITEMTPYE_CALENDERLIST_DAY = "CalenderDay";
        /// <summary>
        /// Left margin that RaiseUpdateTreeEvent gives each menu tree entry, except the first entry
        /// when the top menu is not selectable, which gets 0.
        /// </summary>
        private const int SPECIAL_MARGIN_VALUE = 14;

        /// <summary>
        /// Help topic IDs in the form HDMVHelp passes to HelpNavigator.TopicId.
        /// </summary>
        private const string HELP_MAIN_ID_PLAY_MIX = "052";
        private const string HELP_MAIN_ID_PLAY_RADOM = "055";
        /// <summary>
        /// HDMVHelp appends these file names to the application base directory. The ja-JP culture
        /// picks the Japanese file and any other culture picks the English one.
        /// </summary>
        private const string HELPFILE_NAME_E = "ctd_en.chm";
        private const string HELPFILE_NAME_J = "ctd_ja.chm";
        private const string CULTURE_NAME_J = "ja-JP";

        private const string HDMVCONTENT_TPYE_IMAGE = "Still";
        private const string HDMVCONTENT_TPYE_MOVIE = "Movie";
        /// <summary>
        /// String written to IsImageEnable by HDMVSettingTreeviewItemplaylistIcon for items that
        /// are not selectable, hiding their image.
        /// </summary>
        private const string VISIBILITY_COLLPASED = "Collapsed";

        /// <summary>
        /// Set only by the one-argument constructor. When true, the five-argument
        /// UpdataForDiscPreView skips opening the add-content dialog; the six-argument overload
        /// ignores it.
        /// </summary>
        private bool m_isStartByEditUI = false;
        /// <summary>
        /// Multicast backing delegate for the Navigated event. Add and remove swap it with
        /// compare-exchange loops instead of a lock.
        /// </summary>
        private NavigateEventHandler navigatedHandler;
        /// <summary>
        /// Folder currently shown. The CurMenuFolder setter keeps m_currentMenuFolderID in step
        /// with it, while ProcessMenuItemMenuFolderList writes both fields directly.
        /// </summary>
        private DiscPreviewMenuFolder curMenuFolder = new DiscPreviewMenuFolder();
        /// <summary>
        /// Binding package handed to PreviewUpdated: header folder, flattened visible folders,
        /// top-menu selectability and current folder ID. It is filled by HDMVBindXmlData_FolderList
        /// and adjusted by RaiseUpdateTreeEvent.
        /// </summary>
        private DiscPreviewBindingCollection menuTreeColls = new DiscPreviewBindingCollection();
        /// <summary>
        /// Copied into LayoutStrategy.Editable each time a layout is built, so a change takes
        /// effect on the next folder shown.
        /// </summary>
        private bool isEditable;//Is this page editable.
        private IDiscEditorManager discEditorManager;
        /// <summary>
        /// Result of HDMVIsPlaylistStatus. HDMVsettingPlaylistId uses it to decide whether the top
        /// menu's children are split between video and picture icon lookups.
        /// </summary>
        private enum PlaylistStatus
        {
            Movie = 1,
            picture =2,
            MovieAndpicture = 3,
            NoContents = 4
        }
        /// <summary>
        /// Tree filled by the manager through HDMVSetDiscPreviewTreeData. Binding and
        /// playlist-status code treat RootMenu.MenuFolderList[0] as the top menu.
        /// HMDVClearTreeViewResource drops the tree.
        /// </summary>
        DiscPreviewTreeData m_DiscPreviewTreeData = null;
        /// <summary>
        /// Second tree, filled by HDMVSetDiscPreviewTreeDataForNoneChange. It is flattened without
        /// touching playlist icons, selection or open state.
        /// </summary>
        DiscPreviewTreeData m_DiscPreviewTreeDataForNoneChange = null;
        /// <summary>
        /// Set by UpdateDiscPreviewArea. Cleared by both UpdataForDiscPreView overloads and by
        /// DiscPreviewTransitPage. While true, RaiseUpdateTreeEvent raises nothing, so a selection
        /// made from the menu tree is not pushed back to the tree's subscribers.
        /// </summary>
        private bool isInvokeByMenuTree = false;
        /// <summary>
        /// int.MinValue means no folder. Both IDs are reset to it when an update is not a startup
        /// update. ResponseClickItem and HDMVSettingPlaylistStatus set them from tree items.
        /// </summary>
        private int m_selectableMenuFolderID = int.MinValue;
        private int m_currentMenuFolderID = int.MinValue;
        /// <summary>
        /// Opaque light gray used behind the prompt message. The empty and image modes use the
        /// transparent defaultBrush instead.
        /// </summary>
        private SolidColorBrush bkColor = new SolidColorBrush(Color.FromArgb((byte)255, (byte)240, (byte)240, (byte)240));
        private SolidColorBrush defaultBrush = new SolidColorBrush(Colors.Transparent);
        //Discpreview UI Insatance
        DiscPreviewData.DiscPreviewManger discPreviewManager = new DiscPreviewData.DiscPreviewManger();
        /// <summary>
        /// Handed to every HDMVLoadDiscPreviewThread, so all loader threads started by
        /// UpdataForDiscPreView receive the same mutex.
        /// </summary>
        private System.Threading.Mutex m_MutexDiscPreviewUI = new Mutex();
        private enum TreeviewItemStatus
        {
            TreeviewItem_Status_SelectAndMouseOver_Focus = 1,
            TreeviewItem_Status_SelectAndMouseOver_NoFocus = 2,
            TreeviewItem_Status_SelectAndMouseLeave_Focus = 3,
            TreeviewItem_Status_SelectAndMouseLeave_NoFocus = 4
        }
        /// <summary>
        /// GetPreviewDatalist returns this collection, and HDMVClearTreeviewRes empties it on the
        /// UI thread.
        /// </summary>
        ObservableCollection<DiscPreviewMenuFolder> HDMV_DiscPreviewDataList = new ObservableCollection<DiscPreviewMenuFolder>();//Binding treeview UI Instance
        /// <summary>
        /// Offsets copied into DiscPreviewListPlayInfo when a movie playlist is handed to the base
        /// UI. m_contentStartIndex is set while building the play source list. HDMVCallPlaylist
        /// resets both to -1 after handing them over, so they apply to one playback only.
        /// </summary>
        int m_contentStartIndex = -1;//Content start indexint
        int m_chapterStartIndex = -1;

        /// <summary>
        /// Add-content dialog and its pending flag. ShowDiscDialog raises the flag before posting
        /// DiscDialogShow, so repeated requests are ignored until CloseDiscDialog clears it. The
        /// dialog is created only if the flag is still set when the post runs.
        /// </summary>
        DiscPreviewAddcontent discdialog = null;
        bool m_discdialogIsbool = false;
        private delegate void UpdateShowDiscDialog();
        private delegate void UpdateCloseDiscDialog();

        /// <summary>
        /// Handed to each HDMVThreadBindDataForClickTreeviewItem started for a clicked item, so all
        /// binding threads share it.
        /// </summary>
        Mutex m_ClickTreeviewitem = new Mutex();//Exclusion library operation thread.
        /// <summary>
        /// Contents-editor playlists left after DeleteNullPlayList; this can be null when none
        /// remain. HDMVSettingFileTypePlaylistData splits them by file type into the two lists
        /// below.
        /// </summary>
        ObservableCollection<PlaylistData> m_ContentEditorPlayListData = new ObservableCollection<PlaylistData>(); //Content editor classification of a list of data.

        ObservableCollection<PlaylistData> m_MoiveContentEditorPlayListData = new ObservableCollection<PlaylistData>();//Editor movie encoding list of data
        ObservableCollection<PlaylistData> m_StillContentEditorPlayListData = new ObservableCollection<PlaylistData>();//Editor map format list of data

        /// <summary>
        /// A new strategy is built for each folder in HDMVSettingSubMenuCollection. The factory is
        /// created only when none exists yet. DestroyLayout and the no-data branch of
        /// UpdataForDiscPreView tear its layout down but keep the factory.
        /// </summary>
        private ILayoutStrategy m_layoutStrategy = null;
        private ILayoutFactory m_layoutFactory = null;
        /// <summary>
        /// Overwritten with the current thread culture each time HDMVHelp runs.
        /// </summary>
        private CultureInfo m_CultureInfo = null;

        /// <summary>
        /// Delegate types used to re-post methods onto the Dispatcher when they are called from
        /// another thread. Each matches the parameter list of the method it wraps.
        /// </summary>
        public delegate void HDMVClearTreeviewResdelegate();
        private delegate void HDMVSettingSubMenuCollectiondelegate(ObservableCollection<DiscPreviewSubOption> tempOptionlist, ObservableCollection<DiscPreviewCommand> tempcommandTemp, Parts parts, uint menuFolderID, bool isUpdate);
        public delegate void HDMVBindXmlData_TopMenuLabeldelegate();
        public delegate void HDMVSettingUIWorkdelegate(bool sign);
        
        private delegate void HDMVClearDiscAreaResourcedelegate(PreviewAreaBkType bkType);
        private delegate void HDMVDisPlayDiscAreaImagedelegate(string ASImagePath);
        private delegate void HDMVDisPlayImageVisibilitydelegate();
        private delegate void HDMVCallPlaylistdelegate(TemujinChildrenUIType playdisc, ArrayList tempPlaylist);
        private delegate void HMDVClearTreeViewResourcedelegate();

        /// <summary>
        /// Signatures of the two UpdataForDiscPreView overloads, used for re-posting. The second
        /// adds the destination ID.
        /// </summary>
        public delegate void RushUpdataForDiscPreView(bool existDataTodDiscPreview, string CurPlayName, FileType CurPlayType, bool StartupDiscPreview, bool isAddContent);
        public delegate void RushUpdataForDiscPreView1(bool existDataTodDiscPreview, string CurPlayName, FileType CurPlayType, bool StartupDiscPreview, bool isAddContent, int destId);
        private delegate void UpdateTreeDelegate(bool isUpdate);

        /// <summary>
        /// Static, so it is shared by every page instance. HDMVSettingCurData sets it, together
        /// with the type string below, from a selectable item. Zero means nothing has been
        /// recorded, as HDMVGetCurPlaylistNameID tests.
        /// </summary>
        static int m_CurClickTreeItemPlaylistContentID = 0;
        string m_CurClickTreeItemPlaylistContentType = String.Empty;
        
        /// <summary>
        /// Created by the first StartClickTimer and reused after that. Its Sender is the item that
        /// ResponseClickItem handles when the timer elapses.
        /// </summary>
        TimerEx m_clicTimer;//The timer is used to treat double-click.
        /// <summary>
        /// Last selectable item recorded by HDMVSettingCurData; GetCurMenuFolder returns it.
        /// </summary>
        DiscPreviewMenuFolder m_DiscPreviewMenuFolder = null;

        #region -----Initialize-----

        public DiscPreviewPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Records whether the page was opened from the edit UI. The parameterless constructor
        /// leaves this false.
        /// </summary>
        public DiscPreviewPage(bool isStartByEditUI)
        {
            InitializeComponent();
            m_isStartByEditUI = isStartByEditUI;
        }
        /// <summary>
        /// Main UI set by Initialize. Most uses are guarded by null checks, so those steps are
        /// skipped until Initialize has assigned it.
        /// </summary>
        TemujinBaseUI baseUI;
        /// <summary>
        /// Initializes the <see cref="DiscPreviewPage"/> class.
        /// </summary>
        /// <param name="temujinApp">The application.</param>
        /// <param name="temujinBaseUI">The base UI.</param>
        /// <returns></returns>
        public bool Initialize(TemujinApp temujinApp, TemujinBaseUI temujinBaseUI)
        {
            // Returns false without changes if an argument or the manager is null. Any exception
            // during wiring also returns false, possibly after some fields have already been
            // assigned.
            try
            {
                if (temujinApp == null || temujinBaseUI == null || this.discPreviewManager == null)
                {
                    return false;
                }        
                //Init data instance
                discPreviewManager.InitDiscPreviewData(temujinBaseUI);

                baseUI = temujinBaseUI;
                this.AllowDropGrid.SetMainUIobject(baseUI);
                // The manager receives the preview interface and then the contents editor through
                // separate InitDiscPreviewData overloads. discPreview is also queried directly by
                // FromDiscPreViewData.
                discPreview = temujinApp.GetDiscPreviewInterface();
                discPreviewManager.InitDiscPreviewData(discPreview);

                contentEditor = temujinApp.GetContentsEditorInterface();
                discPreviewManager.InitDiscPreviewData(contentEditor);

                // Only IsAppendMode reads the disc editor; it treats a null value as not
                // appending.
                discEditorManager = temujinApp.GetDiscEditorInterface();
                
                return true;
            }
            catch
            {
                return false;
            }

        }
        #endregion

        private IDiscPreview discPreview;
        private IContentsEditor contentEditor;
        private ImageEditor imageEditor;

        public DiscPreviewMenuFolder CurMenuFolder
        {
            // The value must not be null, because its MenuFolderID is read at once into
            // m_currentMenuFolderID.
            set { curMenuFolder = value; m_currentMenuFolderID = curMenuFolder.MenuFolderID; }
            get { return curMenuFolder; }
        }

        #region ITemujinDiscPreview Members

        /// <summary>
        /// Updates the page according to current status of template system.
        /// </summary>
        /// <param name="bKeepState">true if keep the state of current page.</param>
        /// <returns></returns>
        public bool Update(bool bKeepState)
        {
            // Goes to the six-argument overload with isAddContent true, so no add-content dialog
            // opens, and with StartupDiscPreview false, so the folder IDs are reset before
            // reloading. bKeepState is passed as existDataTodDiscPreview: false clears the tree
            // and shows the prompt instead of loading. The current folder's ID is read before the
            // reset and goes along as destId.
            UpdataForDiscPreView(bKeepState, baseUI.CurPlaylistName, baseUI.CurPlaylistType, false, true, curMenuFolder.MenuFolderID);
            return true;
        }

        #endregion

        #region ----IDiscPreviewNavigate members----

        /// <summary>
        /// Occurs when [navigated].
        /// </summary>
        public event NavigateEventHandler Navigated
        {
            // Lock-free add: combine the new handler with the value read, then publish only if the
            // field still holds that value. If another thread changed it, CompareExchange returns
            // the newer delegate and the loop retries with that one.
            add
            {
                NavigateEventHandler handler = this.navigatedHandler;
                NavigateEventHandler preValue;
                do
                {
                    preValue = handler;
                    NavigateEventHandler newValue = (NavigateEventHandler) Delegate.Combine(preValue, value);
                    handler = Interlocked.CompareExchange<NavigateEventHandler>(ref this.navigatedHandler, newValue, preValue);
                }
                while (handler != preValue);                    
            }
            // Same retry loop as add, using Delegate.Remove. Removing a handler that is not
            // subscribed leaves the field unchanged.
            remove
            {
                NavigateEventHandler handler = this.navigatedHandler;
                NavigateEventHandler preValue;
                do
                {
                    preValue = handler;
                    NavigateEventHandler newValue = (NavigateEventHandler) Delegate.Remove(preValue, value);
                    handler = Interlocked.CompareExchange<NavigateEventHandler>(ref this.navigatedHandler, newValue, preValue);
                }
                while (handler != preValue);  
            } 
        }

        /// <summary>
        /// Raises the navigate event.
        /// </summary>
        /// <param name="e">The <see cref="Temujin.UI.Base.NavigateEventArgs"/> instance containing the event data.</param>
        public void RaiseNavigateEvent(NavigateEventArgs e)
        {
            // Subscribers run on the calling thread. With none attached, the call returns without
            // doing anything.
            if (this.navigatedHandler == null)
            {
                return;
            }
            this.navigatedHandler(e);
        }

        /// <summary>
        /// Sets the state of the edit.
        /// </summary>
        /// <param name="bEditable">if set to <c>true</c> [B editable].</param>
        public void SetEditState(bool bEditable)
        {
            // Takes effect the next time HDMVSettingSubMenuCollection copies the flag into
            // LayoutStrategy.Editable.
            isEditable = bEditable;
        }

        /// <summary>
        /// Shows the disc dialog.
        /// </summary>
        public void ShowDiscDialog()
        {
            // The flag is raised on the calling thread before the post, so a second call made
            // before DiscDialogShow runs returns here. The dialog is created on the Dispatcher
            // thread at Send priority.
            if (m_discdialogIsbool != false)
            {
                return;
            }
            m_discdialogIsbool = true;

            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowDiscDialog(DiscDialogShow));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Closes the disc dialog.
        /// </summary>
        public void CloseDiscDialog()
        {
            // Three outcomes. If a dialog exists, it is closed on its own thread and the flag and
            // the base UI's preview state are cleared. If there is no dialog but the flag is set,
            // only the flag is cleared, which cancels a queued DiscDialogShow. If there is
            // neither, the base UI is told the preview is closed. An exception also resets the
            // base UI state.
            try
            {
                if (discdialog!=null)
                {
                    // Closing must happen on the dialog's thread. Otherwise the whole method is
                    // re-posted through the page's Dispatcher and runs again there.
                    if (discdialog.Dispatcher.CheckAccess())
                    {
                        this.discdialog.SettingDigClose(true);//Sets a state first closing.
                        this.discdialog.Close();//close window
                        m_discdialogIsbool = false;
                        discdialog = null;
                        if (baseUI!=null)
                        {
                            baseUI.SetCreatePreviewTreeEvent(false);    //=> A closed Disc Preview view.
                            baseUI.SetPreviewState(false);
                        }
                        
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateCloseDiscDialog(CloseDiscDialog));
                    }
                }
                else
                {
                    // The flag is set but no dialog exists, so a DiscDialogShow is queued or did
                    // not create one. Clearing the flag makes a queued one do nothing.
                    if (m_discdialogIsbool == true)
                    {
                        m_discdialogIsbool = false;
                    }
                    else
                    {
                        if (baseUI!=null)
                        {
                            baseUI.SetCreatePreviewTreeEvent(false);    //=> A closed Disc Preview view.
                            baseUI.SetPreviewState(false);
                        }
                        return;
                    }
                }
            }
            catch
            {
                if (baseUI!=null)
                {
                    baseUI.SetCreatePreviewTreeEvent(false);    //=> A closed Disc Preview view.
                    baseUI.SetPreviewState(false);
                }
            }
        }

        /// <summary>
        /// Sets the state of the drag drop.
        /// </summary>
        /// <param name="bEnable">if set to <c>true</c> [B enable].</param>
        public void SetDragDropState(bool bEnable)
        {
            this.AllowDrop = bEnable;
        }

        /// <summary>
        /// Destroys the layout.
        /// </summary>
        /// <param name="bkType">Type of the bk.</param>
        public void DestroyLayout(PreviewAreaBkType bkType)
        {
            // Tears down the inline-edit layout if one was ever built, then switches the display
            // area to the given background mode. The factory object is kept for reuse.
            if (m_layoutFactory != null)
            {
                m_layoutFactory.DestoryLayout();
            }

            HDMVClearDiscAreaResource(bkType);
        }

        public bool Editable
        {
            set { isEditable = value; }
            get { return isEditable; }
        }

        /// <summary>
        /// Navigates to top menu, editor input by default using the First Play to focus upon the state.
        /// </summary>
        public void NavigateToTopMenu()
        {
            // Prefers the header, which is set only when the top menu is selectable, and falls
            // back to the first flattened folder. The selection then goes through the click timer
            // like a user click, so the page changes only after the timer elapses.
            if (menuTreeColls != null)
            {
                DiscPreviewMenuFolder topMenu = menuTreeColls.MenuTreeHeader;
                if (topMenu == null)
                {
                    topMenu = menuTreeColls.MenuTreeDataCollection[0];
                }

                if (topMenu != null)
                {
                    CurMenuFolder = topMenu;
                    StartClickTimer(topMenu);
                }
            }
        }

        #endregion

        #region IDispose Members

        public void Dispose()
        {
            // Detaches the bitmap from the image control. The file stream it was loaded from is
            // already closed by DisplayPreviewImage.
            if (this.discPreviewImg.Source != null)
            {
                this.discPreviewImg.Source = null;
            }
        }

        #endregion

        /// <summary>
        /// Raised by RaiseUpdateTreeEvent with menuTreeColls, on the UI thread.
        /// </summary>
        public event DiscPreviewUpdateEventHandler PreviewUpdated;
        /// <summary>
        /// Update the no zero element in the array with a delegate callback method.
        /// </summary>
        /// <param name="isUpdate">true if update.</param>
        private void RaiseUpdateTreeEvent(bool isUpdate)
        {
            // Runs on the UI thread and is skipped while isInvokeByMenuTree is set. With isUpdate,
            // only the current folder ID is refreshed before raising. Otherwise the margins are
            // recomputed first. Example: a non-selectable top menu with three folders gives
            // margins 0, 14, 14 and clears the header; a selectable one gives 14 to every folder.
            if (this.Dispatcher.CheckAccess())
            {
                if (isInvokeByMenuTree || this.menuTreeColls == null)
                {
                    return;
                }
                //Revert mode selection
                if (isUpdate && this.PreviewUpdated != null)
                {
                    this.menuTreeColls.CurMenuFolderID = this.m_currentMenuFolderID;
                    this.PreviewUpdated(this.menuTreeColls);
                }
                else
                {
                    // A non-selectable top menu has no header entry in the bound tree.
                    if (this.menuTreeColls.TopMenuSelectable == false)
                    {
                        this.menuTreeColls.MenuTreeHeader = null;
                    }

                    int count = 0;
                    foreach (DiscPreviewMenuFolder item in this.menuTreeColls.MenuTreeDataCollection)
                    {
                        if (count == 0 && this.menuTreeColls.TopMenuSelectable == false)
                        {
                            item.Margin = 0;
                        }
                        else
                        {
                            item.Margin = SPECIAL_MARGIN_VALUE;
                        }
                        count++;
                    }
                    this.menuTreeColls.CurMenuFolderID = this.m_currentMenuFolderID;
                    if (this.PreviewUpdated != null)
                    {
                        this.PreviewUpdated(this.menuTreeColls);
                    }
                }
            }
            else
            {
                // Invoke is used here rather than BeginInvoke, so a worker caller waits until
                // subscribers have been notified.
                this.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateTreeDelegate(RaiseUpdateTreeEvent), isUpdate);
            }
        }

        public void UpdateDiscPreviewArea(object sender)
        {
            // Marks the update as coming from the menu tree, so RaiseUpdateTreeEvent does not echo
            // the tree back. The flag stays set until UpdataForDiscPreView or
            // DiscPreviewTransitPage clears it.
            isInvokeByMenuTree = true;
            this.StartClickTimer(sender);
        }

        /// <summary>
        /// Gets the menu tree data collection.
        /// </summary>
        /// <returns> menu tree data collection </returns>
        public ObservableCollection<DiscPreviewMenuFolder> GetMenuFolderCollection()
        {
            return menuTreeColls.MenuTreeDataCollection;
        }

        #region LayOut_Office
        /// <summary>
        /// Determines whether [is append mode].
        /// </summary>
        private bool IsAppendMode()
        {
            // False when no disc editor interface was wired. Otherwise true only when the disc
            // state is DVD-video append.
            if (null == discEditorManager)
            {
                return false;
            }
            if (DISC_STATE.DISC_STATE_APPEND_DVD_VIDEO == discEditorManager.GetDiscState())
            {
                return true;
            }                
            return false;
        }       
        #endregion

        /// <summary>
        /// Displays the preview image.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public bool DisplayPreviewImage(string path)
        {
            // Returns false for an empty path, a missing file, a file ImageEditor cannot open, or
            // any exception. On success the control shows the bitmap decoded at the size
            // ImageEditor reports.
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            try
            {
                //Determine the existence of the presence of preview images file
                FileInfo finfo = new FileInfo(path);
                if (false == finfo.Exists)
                {
                    return false;
                }
                // ImageEditor is used here only to read the pixel size, which becomes the decode
                // size below.
                imageEditor = new ImageEditor();
                //Called interface to get the width and height of the elements to zoom
                bool bOpenFlg = imageEditor.OpenFile(path);
                if (!bOpenFlg)
                {
                    return false;
                }
                

                int pixelWidth = 0;
                int pixelHeight = 0;

                imageEditor.GetDimension(ref pixelWidth, ref pixelHeight);

                //Get image map format
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();

                // OnLoad caching makes EndInit read the whole stream, so the FileStream can be
                // closed right after it. FileShare.Read lets other readers keep the file open
                // meanwhile.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                //Setting the aspect ratio of an image
                bitmapImage.DecodePixelHeight = pixelHeight;
                //Setting the aspect ratio of an image
                bitmapImage.DecodePixelWidth = pixelWidth;

                // Setting both decode dimensions makes WPF decode to exactly that size. If
                // GetDimension leaves them 0, WPF uses the image's own size.
                FileStream fs = System.IO.File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                bitmapImage.StreamSource = fs;
                bitmapImage.EndInit();
                fs.Close();
                //preview image source
                discPreviewImg.Source = bitmapImage;

                // Processes pending window messages before returning, so the new image can be
                // drawn before further work on this thread.
                System.Windows.Forms.Application.DoEvents();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region ITemujinDiscPreview Members

        /// <summary>
        /// Updates the page according to current status of template system with specific DiscPreviewUpdateInfo initialization parameters.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns></returns>
        public bool Update(DiscPreviewUpdateInfo info)
        {
            // Null info is rejected. Otherwise the five-argument overload runs with no destination
            // ID. Unlike Update(bool), this opens the add-content dialog when IsDiscPreviewShowing
            // is false and the page was not started from the edit UI.
            if (null == info)
            {
                return false;
            }

            UpdataForDiscPreView(info.HasDataToExport, info.PlaylistName, info.PlaylistType, info.IsKeepTreeState, info.IsDiscPreviewShowing);
            return true;
        }

        #endregion

        #region updata DiscPreview
        
         /// <summary>
         /// Determines whether the sub menu is updated for the current clicked item type.
         /// </summary>
         /// <returns></returns>
        private bool HDMVIsUpdataSubMenu()
        {

            // An empty type means HDMVSettingCurData has not recorded an item. Top menu,
            // folder-list and chapter types need a sub menu refresh; any other type, such as
            // PlayList or a calendar type, does not.
            if (m_CurClickTreeItemPlaylistContentType == String.Empty)
            {
                return false;
            }

            if (m_CurClickTreeItemPlaylistContentType == TREEITEMTPYE_TOPMENU)
            {
                return true;
            }

            if (m_CurClickTreeItemPlaylistContentType == TREEITEMTPYE_MENUFOLDERLIST)
            {
                return true;
            }

            if (m_CurClickTreeItemPlaylistContentType == TREEITEMTPYE_MENUFOLDERLIST_CHAPTER)
            {
                return true;
            }


            return false;
        }

        private bool HDMVIsUpdataDiscArea()
        {
            // Only the calendar month type triggers a disc area update; calendar day does not.
            if (m_CurClickTreeItemPlaylistContentType == TREEITEMTPYE_CALENDERLIST_MONTH)
            {
                return true;
            }
            
            return false;
        }

        public void HMDVClearTreeViewResource()
        {
            // Drops the loaded tree on the UI thread. From another thread the drop is queued, so
            // it may not have happened yet when the call returns.
            if (this.Dispatcher.CheckAccess())
            {
                if (m_DiscPreviewTreeData != null)
                {
                    m_DiscPreviewTreeData = null;
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new HMDVClearTreeViewResourcedelegate(HMDVClearTreeViewResource));
            }
        }
        /// <summary>
        /// Clears the disc area resource with the type of background.
        /// </summary>
        /// <param name="bkType">The preview area background type.</param>
        public void HDMVClearDiscAreaResource(PreviewAreaBkType bkType)
        {
            // Each mode sets the background and both elements together. Empty shows nothing on
            // transparent, PromptMes shows the prompt on gray, and PreviewImage shows the image on
            // transparent. Off the UI thread the change is queued and the caller does not wait.
            if (this.Dispatcher.CheckAccess())
            {
                switch (bkType)
                {
                    case PreviewAreaBkType.PreviewArea_Empty:
                        this.displayArea.Background = this.defaultBrush;
                        this.promptMessage.Visibility = Visibility.Collapsed;
                        this.discPreviewImg.Visibility = Visibility.Collapsed;
                        break;
                    case PreviewAreaBkType.PreviewArea_PromptMes:
                        this.displayArea.Background = this.bkColor;
                        this.promptMessage.Visibility = Visibility.Visible;
                        this.discPreviewImg.Visibility = Visibility.Collapsed;
                        break;
                    case PreviewAreaBkType.PreviewArea_PreviewImage:
                        this.displayArea.Background = this.defaultBrush;
                        this.promptMessage.Visibility = Visibility.Collapsed;
                        this.discPreviewImg.Visibility = Visibility.Visible;
                        break;
                }
            }
            else
            {
                //CheckAccess()==false need worker thread invoke this method.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new HDMVClearDiscAreaResourcedelegate(HDMVClearDiscAreaResource), bkType);
            }
        }

        /// <summary>
        /// Same visual state as PreviewArea_PreviewImage in HDMVClearDiscAreaResource, but without
        /// going through the switch.
        /// </summary>
        private void HDMVDisPlayImageVisibility()
        {
            if (this.Dispatcher.CheckAccess())
            {
                displayArea.Background = defaultBrush;
                promptMessage.Visibility = Visibility.Collapsed;
                discPreviewImg.Visibility = Visibility.Visible;
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new HDMVDisPlayImageVisibilitydelegate(HDMVDisPlayImageVisibility));
            }
        }

        /// <summary>
        /// Switches the display area to image mode. The image source itself is left as it is.
        /// </summary>
        public void HDMVClearAllResource()
        {
           HDMVClearDiscAreaResource(PreviewAreaBkType.PreviewArea_PreviewImage);

        }

        /// <summary>
        /// Loads the image and shows it. If loading fails, the area still switches to image mode,
        /// keeping the control's current source. Callers on other threads block through Invoke
        /// until this finishes.
        /// </summary>
        private void HDMVDisPlayDiscAreaImage(string ASImagePath)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (DisplayPreviewImage(ASImagePath))
                {
                    HDMVDisPlayImageVisibility();
                }
                else
                {
                    HDMVClearDiscAreaResource(PreviewAreaBkType.PreviewArea_PreviewImage);
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new HDMVDisPlayDiscAreaImagedelegate(HDMVDisPlayDiscAreaImage), ASImagePath);
            }
        }
        #endregion

        #region ----对DiscPreview更新设置的函数（转PMB的操作前和DiscPreView被触发打开的时候）

        /// <summary>
        /// Updatas for disc pre view.
        /// </summary>
        /// <param name="existDataTodDiscPreview">Determine whether there is data for DiscPreview.</param>
        /// <param name="CurPlayName">Type of the cur play.The playlist of playlist name.</param>
        /// <param name="CurPlayType">Type of the cur play.PlayList type</param>
        /// <param name="StartupDiscPreview">if set to <c>true</c> true DiscPreview activation.</param>
        /// <param name="isAddContent">A selected content.</param>
        public void UpdataForDiscPreView(bool existDataTodDiscPreview, String CurPlayName, FileType CurPlayType, bool StartupDiscPreview, bool isAddContent)
        {
            // Cleared first so the tree update caused by this reload reaches PreviewUpdated
            // subscribers, even if an earlier menu-tree selection had set the flag.
            isInvokeByMenuTree = false;

            if (this.Dispatcher.CheckAccess())
            {
                // No data: tear down the layout, drop the tree, show the prompt message and close
                // the add-content dialog. Nothing is loaded.
                if (existDataTodDiscPreview == false)
                {
                    if (m_layoutFactory != null)
                    {
                        m_layoutFactory.DestoryLayout();
                    }                    
                    HMDVClearTreeViewResource();
                    HDMVClearDiscAreaResource(PreviewAreaBkType.PreviewArea_PromptMes);
                    CloseDiscDialog();//Close the view popup.
                    return;
                }

                // A non-startup refresh forgets the current and selectable folder IDs before the
                // loader starts, so the loaded tree decides the selection again.
                if (StartupDiscPreview == false)
                {
                    m_selectableMenuFolderID = int.MinValue;
                    m_currentMenuFolderID = int.MinValue;
                }

                //Create a work thread for binding data to DiscPreview area.
                HDMVLoadDiscPreviewThread loadDiscPreview = new HDMVLoadDiscPreviewThread(this);
                // The loader gets the playlist name, type, startup flag and the shared mutex. It
                // runs on a background thread, so it does not keep the process alive at exit, and
                // this method returns without waiting for it.
                loadDiscPreview.SetParamer(CurPlayName,CurPlayType,StartupDiscPreview, m_MutexDiscPreviewUI);
                Thread bindingDataThread = new Thread(loadDiscPreview.LoadAndSetData);
                bindingDataThread.IsBackground = true;
                bindingDataThread.Start();
                bindingDataThread.Name = "BInd data ";
                // When content is not being added, the add-content dialog opens unless the page
                // came from the edit UI. The cursor is set back to the arrow at the end in every
                // case.
                if (isAddContent == false)
                {
                    //Open the add content dialog unless the page was started from the edit UI.
                    if (!m_isStartByEditUI)
                    {
                        ShowDiscDialog();
                    }
                    else
                    {
                        this.Cursor = Cursors.Wait;
                    }
                }
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                // Off the UI thread the whole call is queued at Send priority, and the caller does
                // not wait.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,new RushUpdataForDiscPreView(UpdataForDiscPreView),existDataTodDiscPreview,CurPlayName,CurPlayType,StartupDiscPreview,isAddContent);
            }
        }

        /// <summary>
        /// Same flow as the five-argument overload, with two differences. destId is passed to the
        /// loader. The add-content dialog opens whenever isAddContent is false, whatever
        /// m_isStartByEditUI holds. The cursor is not touched.
        /// </summary>
        public void UpdataForDiscPreView(bool existDataTodDiscPreview, String CurPlayName, FileType CurPlayType, bool StartupDiscPreview, bool isAddContent, int destId)
        {
            isInvokeByMenuTree = false;

            if (this.Dispatcher.CheckAccess())
            {
                if (existDataTodDiscPreview == false)
                {
                    if (m_layoutFactory != null)
                    {
                        m_layoutFactory.DestoryLayout();
                    }
                    HMDVClearTreeViewResource();
                    HDMVClearDiscAreaResource(PreviewAreaBkType.PreviewArea_PromptMes);
                    CloseDiscDialog();//Close the view popup.
                    return;
                }

                if (StartupDiscPreview == false)
                {
                    m_selectableMenuFolderID = int.MinValue;
                    m_currentMenuFolderID = int.MinValue;
                }

                //Create a work thread for binding data to DiscPreview area.
                HDMVLoadDiscPreviewThread loadDiscPreview = new HDMVLoadDiscPreviewThread(this);
                loadDiscPreview.SetParamer(CurPlayName, CurPlayType, StartupDiscPreview, m_MutexDiscPreviewUI, destId);
                Thread bindingDataThread = new Thread(loadDiscPreview.LoadAndSetData);
                bindingDataThread.IsBackground = true;
                bindingDataThread.Start();
                bindingDataThread.Name = "BInd data ";
                if (isAddContent == false)
                {
                    //Open the add content dialog.
                    ShowDiscDialog();
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new RushUpdataForDiscPreView1(UpdataForDiscPreView), existDataTodDiscPreview, CurPlayName, CurPlayType, StartupDiscPreview, isAddContent , destId);
            }
        }

        /// <summary>
        /// Runs on the Dispatcher after ShowDiscDialog. If CloseDiscDialog cleared the flag in the
        /// meantime, nothing is created. The base UI is told a preview tree is being created before
        /// the dialog is shown, and is told otherwise if showing it throws.
        /// </summary>
        private void DiscDialogShow()
        {
                if (m_discdialogIsbool)
                {
                    discdialog = new DiscPreviewAddcontent(null);
                    try
                    {
                        if (baseUI!=null)
                        {
                            baseUI.SetCreatePreviewTreeEvent(true);    //=> A create Disc Preview view.

                            baseUI.ShowChildDialog(this.discdialog);                    
                        }
                    }
                    catch
                    {
                        if (baseUI != null)
                        {
                            baseUI.SetCreatePreviewTreeEvent(false);    //=> A create Disc Preview view dialog is failed.
                        }
                    }
                }
        }
        #endregion
        #region LayOut interface

        /// <summary>
        /// Give other types in the assembly the current strategy and factory. Both are null until
        /// the first layout is built.
        /// </summary>
        internal ILayoutStrategy DVDLayoutStrategy
        {
            get
            {
                return m_layoutStrategy;
            }
        }
        internal ILayoutFactory DVDLayoutFactory
        {
            get
            {
                return m_layoutFactory;
            }
        }
        #endregion
        #region ----For topmenu Label----
        /// <summary>
        /// Clears the bound folder list on the UI thread. A caller on another thread is blocked
        /// through Invoke until the list is cleared.
        /// </summary>
        public void HDMVClearTreeviewRes()
        {
            if (this.Dispatcher.CheckAccess())
            {
                if ((this.HDMV_DiscPreviewDataList != null) || (this.HDMV_DiscPreviewDataList.Count > 0))
                {
                    this.HDMV_DiscPreviewDataList.Clear();
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new HDMVClearTreeviewResdelegate(HDMVClearTreeviewRes));
            }
        }

        #endregion

        #region  --------对DiscPreviewPage的TreeView数据的绑定的函数-------
        /// <summary>
        /// Determines whether exits top menu data.
        /// </summary>
        /// <returns></returns>
        private bool IsTopMenuDataContents()
        {
            // True only when the tree, its root and the root's first child all exist. That first
            // child is the node the binding code treats as the top menu.
            if (this.m_DiscPreviewTreeData == null)
            {
                return false;
            }
            if (this.m_DiscPreviewTreeData.RootMenu == null)
            {
                return false;
            }
            if (this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0] == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the help topic with the given id.
        /// </summary>
        /// <param name="helpID">help file id</param>
        private void HDMVHelp(String helpID)
        {
            // Picks the help file by the current thread's culture and looks for it in the
            // application base directory. It then opens the topic with the given ID. A missing
            // file or any exception does nothing.
            try
            {
                String executablePath = AppDomain.CurrentDomain.BaseDirectory;
                String fileName = String.Empty;
                m_CultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
                if (m_CultureInfo.Name == CULTURE_NAME_J)
                {
                    fileName = HELPFILE_NAME_J;
                }
                else
                {
                    fileName = HELPFILE_NAME_E;
                }

                // BaseDirectory normally ends with a directory separator, so plain concatenation
                // forms the full path.
                String helpFileAbsolutePath = executablePath + fileName;

                if (File.Exists(helpFileAbsolutePath))
                {
                    System.Windows.Forms.HelpNavigator helpNavigator = System.Windows.Forms.HelpNavigator.TopicId;

                    System.Windows.Forms.Help.ShowHelp(null, helpFileAbsolutePath, helpNavigator, (Object)helpID);
                }
                else
                {
                    return;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// HDMV management call Play List UI method.
        /// </summary>
        /// <param name="playdisc">The display UI.</param>
        /// <param name="tempPlaylist">Parameters which used to create movie or picture renderings（ArrayList）.</param>
        private void HDMVCallPlaylist(TemujinChildrenUIType playdisc, ArrayList tempPlaylist)
        {
            //Only proceed when there is a playlist and a base UI.
            if (tempPlaylist != null && tempPlaylist.Count > 0 && this.baseUI!=null)
            {
                // A null or empty playlist, or a missing base UI, makes the call do nothing. For
                // HDMVMOVIE the list is wrapped with the start content and chapter indexes, then
                // both indexes are reset to -1. Other UI types receive the raw list.
                if (this.Dispatcher.CheckAccess())
                {
                    //Call Play Disc UI.
                    if (playdisc == TemujinChildrenUIType.HDMVMOVIE)
                    {
                        DiscPreviewListPlayInfo discPreview;
                        discPreview = new DiscPreviewListPlayInfo();
                        discPreview.mediaProList = tempPlaylist;
                        discPreview.startContentIndex = m_contentStartIndex;
                        discPreview.startChapterIndex = m_chapterStartIndex;
                        baseUI.ChangeUI(playdisc, discPreview);
                        m_contentStartIndex = -1;
                        m_chapterStartIndex = -1;
                    }
                    else
                    {
                        baseUI.ChangeUI(playdisc, tempPlaylist);
                    }
                }
                else
                {
                    // playdisc fills BeginInvoke's single argument slot and the array supplies the
                    // rest. Together they form the delegate's two parameters.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new HDMVCallPlaylistdelegate(HDMVCallPlaylist), playdisc, new object[] { tempPlaylist });
                }
            }
        }

        #region -----Setting The Source Play List-----
        /// <summary>
        /// Settings the play list.
        /// </summary>
        /// <param name="suboptionlist">The suboptionlist.</param>
        /// <returns></returns>
        private ArrayList HDMVSettingPlayList(ObservableCollection<PlayContents> suboptionlist)
        {

            // Builds one list per PlayContents entry by taking Count items, starting at index
            // From, from the media list returned for its ContentDef. Indexes past the end are
            // skipped. Example: From 2 and Count 3 on a five-item list give items 2, 3 and 4; From
            // 3 and Count 4 give only 3 and 4. An empty input returns null.
            ArrayList sourcelist = new ArrayList();
            int sublisttempCount = 0;

            if (suboptionlist.Count == 0)
            {
                return null;
            }
            sublisttempCount = suboptionlist.Count;

            for (int subcount = 0; subcount < sublisttempCount; subcount++)
            {
                // The first entry with no content definitions ends the scan, so any entries after
                // it are not added.
                if (suboptionlist[subcount].ContentDef == null || suboptionlist[subcount].ContentDef.Count==0)
                {
                    break;
                }
                else
                {
                    int nodefine = suboptionlist[subcount].StartPoint;
                    int dimensionality = suboptionlist[subcount].Count;
                    ArrayList plist = new ArrayList();
                    plist = HDMVSettingDiscPreviewContenDef(suboptionlist[subcount].ContentDef);

                    if (plist != null)
                    {
                        ArrayList curplaylist = new ArrayList();
                        // Overwritten for each entry, so the last entry processed sets the value.
                        // Example: StartPoint 5 and From 3 give start index 2 within that entry's
                        // slice.
                        m_contentStartIndex = suboptionlist[subcount].StartPoint - suboptionlist[subcount].From;

                        for (int subelementcount = suboptionlist[subcount].From, nodefuncount = suboptionlist[subcount].From; subelementcount < suboptionlist[subcount].From + suboptionlist[subcount].Count; subelementcount++)
                        {
                            if (subelementcount < plist.Count)
                            {
                                curplaylist.Add(plist[subelementcount]);
                            }

                        }
                        sourcelist.Add(curplaylist);
                    }

                    // An entry with Count 0 discards every list built so far, including those from
                    // earlier entries.
                    if (dimensionality == 0)
                    {
                        sourcelist.Clear();
                    }
                }

            }
            return sourcelist;

        }
        /// <summary>
        /// Settings the movie list.
        /// </summary>
        /// <param name="arraylist">The arraylist.</param>
        /// <returns></returns>
        private ArrayList settingMovieList(ArrayList arraylist)
        {

            // Items with at least one chapter count as movies. Every element must be a
            // MediaFileProperty, or the foreach cast throws.
            ArrayList movielist = new ArrayList();
            foreach (MediaFileProperty element in arraylist)
            {
                //有章的movie文件
                if (element.ChapterList.Count > 0)
                {
                    movielist.Add(element);
                }
            }
            return movielist;

        }
        /// <summary>
        /// Settings the image list.
        /// </summary>
        /// <param name="arraylist">The arraylist.</param>
        /// <returns></returns>
        private ArrayList settingImageList(ArrayList arraylist)
        {

            // Complement of settingMovieList: items with no chapters are treated as still images.
            // Together the two methods split the input with no overlap.
            ArrayList imagelist = new ArrayList();
            foreach (MediaFileProperty element in arraylist)
            {
                if (element.ChapterList.Count == 0)
                {
                    imagelist.Add(element);
                }
            }
            return imagelist;

        }
        #endregion

        /// <summary>
        /// Determines whether contains valid cur playlist name ( id ) information.
        /// </summary>
        /// <returns></returns>
        private bool HDMVGetCurPlaylistNameID()
        {
            // Zero means no item has been recorded. HDMVSettingCurData replaces it with the
            // selected folder's ID.
            if (m_CurClickTreeItemPlaylistContentID == 0)
            {
             return false;
            }
            return true;
        }
        /// <summary>
        /// Determines whether contains valid cur playlist type information.
        /// </summary>
        /// <returns></returns>
        private bool HDMVGetCurPlaylistType()
        {
            if (m_CurClickTreeItemPlaylistContentType == String.Empty)
            {
                return false;
            }
            return true;
        }


        public DiscPreviewMenuFolder GetCurMenuFolder()
        {
            return m_DiscPreviewMenuFolder;
        }

        /// <summary>
        /// Records only selectable items: the folder itself, its ID and its trimmed type string,
        /// which HDMVIsUpdataSubMenu and HDMVIsUpdataDiscArea compare later. A null or
        /// non-selectable item leaves the previous record in place.
        /// </summary>
        public void HDMVSettingCurData(DiscPreviewMenuFolder tempItem)
        {
            if (null == tempItem)
            {
                return;
            }
            if (tempItem.SelectTable)
            {
                m_DiscPreviewMenuFolder = tempItem;
                m_CurClickTreeItemPlaylistContentID = tempItem.MenuFolderID;
                m_CurClickTreeItemPlaylistContentType = tempItem.MenuFolderType.ToString().Trim();
            }
            
        }
        /// <summary>
        /// Binds the data of the clicked tree view item on a worker thread.
        /// </summary>
        /// <param name="tempItem"></param>
        private void HDMVSettingThreadBinddata(DiscPreviewMenuFolder tempItem)
        {
            //Run the thread now.
            HDMVThreadBindDataForClickTreeviewItem threadBinddata = new HDMVThreadBindDataForClickTreeviewItem(tempItem, this, m_ClickTreeviewitem);
            // Each click gets its own background thread, and this method returns at once. Every
            // thread receives the same m_ClickTreeviewitem mutex.
            Thread bindingDataThread = new Thread(threadBinddata.ThreadRun);
            bindingDataThread.IsBackground = true;
            bindingDataThread.Start();


        }
        #region -----ItemTree Click Envent Hander Methoded(adapt double/signal click.)-----

        /// <summary>
        /// Discs the preview transit page.
        /// </summary>
        /// <param name="discPreviewMenuFolder">The disc preview menu folder.</param>
        public void DiscPreviewTransitPage(Object discPreviewMenuFolder)
        {
            // Clears the menu-tree flag so the resulting tree update is raised, then handles the
            // folder as if it were clicked.
            isInvokeByMenuTree = false;
            StartClickTimer(discPreviewMenuFolder);
        }

        /// <summary>
        /// Starts the click timer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void StartClickTimer(Object sender)
        {
            // Debounces clicks. The first call creates the timer. Later calls replace its sender
            // and stop it before restarting, so a quick run of clicks leaves only the last sender
            // to be handled once the interval passes.
            if (m_clicTimer == null)
            {
                m_clicTimer = new TimerEx(sender);
                m_clicTimer.Elapsed += new ElapsedEventHandler(m_clicTimer_Elapsed);
            }
            else
            {
                m_clicTimer.Sender = sender;
                m_clicTimer.Stop();
            }
            m_clicTimer.Start();
        }

        /// <summary>
        /// Called through m_clicTimer_Elapsed on the UI thread. A sender that is not a folder is
        /// ignored. Otherwise the folder becomes current, and also becomes the selectable folder if
        /// its SelectFlag is set. Only selectable folders start a binding thread. Exceptions are
        /// swallowed, so the timer callback never throws.
        /// </summary>
        private void ResponseClickItem(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                DiscPreviewMenuFolder tempItem = sender as DiscPreviewMenuFolder;
                Grid objControl = new Grid();
                if (null == tempItem)
                {
                    return;
                }

                m_currentMenuFolderID = tempItem.MenuFolderID;

                if (tempItem.SelectFlag)
                {
                    m_selectableMenuFolderID = tempItem.MenuFolderID;
                }

                if (tempItem.SelectTable)
                {
                    this.HDMVSettingThreadBinddata(tempItem);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Sets the UI work.
        /// </summary>
        /// <param name="sign">if set to <c>true</c> [sign].</param>
        public void HDMVSettingUIWork(bool sign)
        {
            // Wait cursor while true, arrow otherwise. A caller on another thread blocks through
            // Invoke until the cursor has changed.
            if (this.Dispatcher.CheckAccess())
            {
                if (sign == true)
                {
                    this.Cursor = Cursors.Wait;
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new HDMVSettingUIWorkdelegate(HDMVSettingUIWork), sign);
            }
        }

        /// <summary>
        /// Gets the disc preview data.
        /// </summary>
        /// <returns></returns>
        public DiscPreviewTreeData HDMVGetDiscPreviewData()
        {
            return this.m_DiscPreviewTreeData;
        }
        /// <summary>
        /// Froms the disc pre view data.
        /// </summary>
        /// <param name="MenuFolderID">The menu folder ID.</param>
        /// <param name="str">The STR.</param>
        /// <param name="parts">The parts.</param>
        /// <returns></returns>
        private ObservableCollection<DiscPreviewSubOption> FromDiscPreViewData(uint MenuFolderID,ref string str,ref Bravenia.Utility.Parts parts)
        {
            // ID 0 returns null at once. Otherwise the base UI's dialogs are disabled during the
            // query and re-enabled afterwards only if they were enabled before, so a caller that
            // had them disabled keeps that state. GetCurrentNodeInfo fills str and parts.
            if (MenuFolderID == 0)
            {
                return null;
            }

            bool isEnabled = true;
            if (null != baseUI)
            {
                isEnabled = baseUI.IsEnabeDialog;
                this.baseUI.EnableDialog(false);
            }
            ObservableCollection<DiscPreviewSubOption> subOptions = new ObservableCollection<DiscPreviewSubOption>();
            uint errorCode = 0;
            DiscPreviewErrorType errorType = 0;
            subOptions = discPreview.GetCurrentNodeInfo(MenuFolderID, ref str, ref errorCode, ref errorType, ref parts, DISCTYPE.DISC_TYPE_NONE);
            // A null result means failure. An authoring server error is reported through the
            // shared error-info object on this Dispatcher; other error types are not reported.
            if (null == subOptions)
            {
                if (errorType == DiscPreviewErrorType.DiscPreviewErrType_AuthoringServerError)
                {
                    //display error msg
                    AuthoringServerErrorInfo asErrorInfo = AuthoringServerErrorInfo.GetAuthoringServerErrorInfoObject();
                    asErrorInfo.ApplicationAuthoringServerErrorInfo((AuthoringServerResult)errorCode,this.Dispatcher);
                }

                if (null != baseUI)
                {
                    if (isEnabled)
                    {
                        this.baseUI.EnableDialog(true);
                    }
                }
                return null;
            }
            else
            {
                if (null != baseUI)
                {
                    if (isEnabled)
                    {
                        this.baseUI.EnableDialog(true);
                    }
                }
                return subOptions;
            }
        }


        /// <summary>
        /// Processes the menu item source option list.
        /// </summary>
        /// <param name="tempItem">The temp item.</param>
        /// <param name="tempstr">The tempstr.</param>
        /// <param name="parts">The parts.</param>
        /// <returns></returns>
        private ObservableCollection<DiscPreviewSubOption> ProcessMenuItemSourceOptionList(DiscPreviewMenuFolder tempItem, ref string tempstr, ref Parts parts)
        {
            // Returns an empty collection for a non-selectable folder. For a selectable one it
            // returns the query result, which can be null. The folder ID is converted to uint, so
            // a negative ID throws OverflowException.
            ObservableCollection<DiscPreviewSubOption> subOptionsTemp = new ObservableCollection<DiscPreviewSubOption>();


            if (tempItem.SelectTable)
            {
                subOptionsTemp = this.FromDiscPreViewData(System.Convert.ToUInt32(tempItem.MenuFolderID), ref tempstr, ref parts);
                return subOptionsTemp;
            }

            return subOptionsTemp;

        }

        #endregion

        /// <summary>
        /// Gets the currently selected or open folder id of the menu item.
        /// </summary>
        /// <value>The current menu folder ID.</value>
        public int CurrentMenuFolderID
        {
            get { return m_currentMenuFolderID; }
            set { m_currentMenuFolderID = value; }
        }

        /// <summary>
        /// Gets the menu item can be selected by the user folder id.
        /// </summary>
        /// <value>The selcetable menu folder ID.</value>
        public int SelectableMenuFolderID
        {
            get { return m_selectableMenuFolderID; }
            set { m_selectableMenuFolderID = value; }
        }

        /// <summary>
        /// Processes the Click menu.
        /// </summary>
        /// <param name="tempItem">The temp item.</param>
        /// <param name="isUpdate">True: not clear reso.</param>
        public void ProcessMenuItemMenuFolderList(DiscPreviewMenuFolder tempItem, bool isUpdate)
        {
            // Order matters. The folder becomes current. Its node info is fetched, filling the
            // image path and parts. The display area shows the image, or switches to image mode
            // when the path is empty. Subscribers are notified, and then the layout is built from
            // parts. Any exception is swallowed and leaves the steps already done in place.
            try
            {               
                if (!tempItem.SelectTable)
                {
                    return;
                }
                
                String tempstr = String.Empty;
                ObservableCollection<DiscPreviewSubOption> subOptionsTemp = new ObservableCollection<DiscPreviewSubOption>();
                Bravenia.Utility.Parts parts = new Parts();               
                m_currentMenuFolderID = tempItem.MenuFolderID;
                // Assigned to the field rather than the CurMenuFolder property; the ID was already
                // set on the line above.
                curMenuFolder = tempItem;

                // Converted before the query so the layout receives the same uint ID. A negative
                // ID throws here, and the catch skips the whole step.
                uint tempMenuFolderID = System.Convert.ToUInt32(m_currentMenuFolderID);
                subOptionsTemp = ProcessMenuItemSourceOptionList(tempItem, ref tempstr, ref parts);
                if (tempstr == String.Empty)
                {
                    HDMVClearDiscAreaResource(PreviewAreaBkType.PreviewArea_PreviewImage);
                }
                else
                {
                    HDMVDisPlayDiscAreaImage(tempstr);
                }

                RaiseUpdateTreeEvent(isUpdate);
                // The layout is built only when parts is not null.
                HDMVSettingSubMenuCollection(subOptionsTemp, null, parts, tempMenuFolderID, isUpdate);

            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Popup subitem menu list.
        /// </summary>
        public void HDMVBindXmlData_TopMenuLabel()
        { 
        	
        }        

        /// <summary>
        /// Settings the playlist status.
        /// </summary>
        /// <param name="tempSub">The temp sub.</param>
        /// <param name="CurPlayName">Name of the cur play.</param>
        /// <param name="isUpdate">true if update.</param>
        private void HDMVSettingPlaylistStatus(DiscPreviewMenuFolder tempSub,String CurPlayName,bool isUpdate)
        {
            // Acts only on PlayList nodes that have children. On a fresh bind (isUpdate false) of
            // the playlist named CurPlayName, the node is opened and its last child is selected
            // and made both current and selectable. That child is recorded through
            // HDMVSettingCurData if it is selectable. Example: children A, B and C make C
            // selected.
            if (tempSub.MenuFolderType == TREEITEMTPYE_PLAYLIST)
            {
                if (tempSub.MenuFolderList == null || tempSub.MenuFolderList.Count == 0)
                {
                    return;
                }
                if (!isUpdate && tempSub.MenuFolderCaption == CurPlayName)
                {
                    tempSub.OpenFlag = true;
                    if (tempSub.MenuFolderList != null && tempSub.MenuFolderList.Count > 0)
                    {
                        tempSub.MenuFolderList[tempSub.MenuFolderList.Count - 1].SelectFlag = true;
                        this.m_currentMenuFolderID = tempSub.MenuFolderList[tempSub.MenuFolderList.Count - 1].MenuFolderID;
                        this.m_selectableMenuFolderID = this.m_currentMenuFolderID;
                        if (tempSub.MenuFolderList[tempSub.MenuFolderList.Count - 1].SelectTable)
                        {
                            HDMVSettingCurData(tempSub.MenuFolderList[tempSub.MenuFolderList.Count - 1]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks four fixed levels below and including temp instead of recursing. Each PlayList
        /// node found gets its icon from the list for the given file type. The node whose trimmed
        /// caption equals CurPlayName is selected through HDMVSettingPlaylistStatus and, on a fresh
        /// bind, opened together with every ancestor up to temp. Non-selectable nodes get their
        /// image hidden. Nodes without children are skipped on the first three levels.
        /// </summary>
        private void HDMVSettingAllPlaylistStatus(DiscPreviewMenuFolder temp, String CurPlayName, FileType filetype,bool isUpdate)
        {
            if (temp.MenuFolderList == null || temp.MenuFolderList.Count == 0)
            {
                return;
            }
            if (temp.SelectTable != true)
            {
                HDMVSettingTreeviewItemplaylistIcon(temp);
            }
            if (temp.MenuFolderType == TREEITEMTPYE_PLAYLIST)
            {
                // At the top level the caption is trimmed before the icon lookup. Deeper levels
                // look up the raw caption but compare the trimmed caption with CurPlayName.
                temp.BitSource = HDMVFindPlaylistIcon(temp.MenuFolderCaption.ToString().Trim(), filetype);
                if (temp.MenuFolderCaption.ToString().Trim() == CurPlayName)
                {
                    HDMVSettingPlaylistStatus(temp, CurPlayName,isUpdate);
                    if (!isUpdate)
                    {
                        temp.OpenFlag = true;
                    }
                }
            }
            else
            {
                // PlayList nodes are not descended into; only folders that are not playlists are
                // searched one level deeper.
                foreach (DiscPreviewMenuFolder tmp in temp.MenuFolderList)
                {
                    if (tmp.MenuFolderList == null || tmp.MenuFolderList.Count == 0)
                    {
                        continue;
                    }
                    if (tmp.SelectTable != true)
                    {
                        HDMVSettingTreeviewItemplaylistIcon(tmp);
                    }
                    if (tmp.MenuFolderType == TREEITEMTPYE_PLAYLIST)
                    {
                        tmp.BitSource = HDMVFindPlaylistIcon(tmp.MenuFolderCaption, filetype);
                        if (tmp.MenuFolderCaption.ToString().Trim() == CurPlayName)
                        {
                            HDMVSettingPlaylistStatus(tmp, CurPlayName, isUpdate);
                            if (!isUpdate)
                            {
                                tmp.OpenFlag = true;
                                temp.OpenFlag = true;
                            }
                        }
                    }
                    else
                    {
                        foreach (DiscPreviewMenuFolder tmp1 in tmp.MenuFolderList)
                        {
                            if (tmp1.MenuFolderList == null || tmp1.MenuFolderList.Count == 0)
                            {
                                continue;
                            }
                            if (tmp1.SelectTable != true)
                            {
                                HDMVSettingTreeviewItemplaylistIcon(tmp1);
                            }
                            if (tmp1.MenuFolderType == TREEITEMTPYE_PLAYLIST)
                            {
                                tmp1.BitSource = HDMVFindPlaylistIcon(tmp1.MenuFolderCaption, filetype);
                                if (tmp1.MenuFolderCaption.ToString().Trim() == CurPlayName)
                                {
                                    HDMVSettingPlaylistStatus(tmp1, CurPlayName, isUpdate);
                                    if (!isUpdate)
                                    {
                                        tmp1.OpenFlag = true;
                                        tmp.OpenFlag = true;
                                        temp.OpenFlag = true;
                                    }
                                }

                            }
                            else
                            {
                                foreach (DiscPreviewMenuFolder tmp2 in tmp1.MenuFolderList)
                                {
                                    if (tmp2.SelectTable != true)
                                    {
                                        HDMVSettingTreeviewItemplaylistIcon(tmp2);
                                    }
                                    if (tmp2.MenuFolderType == TREEITEMTPYE_PLAYLIST)
                                    {
                                        tmp2.BitSource = HDMVFindPlaylistIcon(tmp2.MenuFolderCaption, filetype);
                                        if (tmp2.MenuFolderCaption.ToString().Trim() == CurPlayName)
                                        {
                                            HDMVSettingPlaylistStatus(tmp2, CurPlayName, isUpdate);
                                            if (!isUpdate)
                                            {
                                                tmp2.OpenFlag = true;
                                                tmp1.OpenFlag = true;
                                                tmp.OpenFlag = true;
                                                temp.OpenFlag = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Same four-level walk as HDMVSettingAllPlaylistStatus, but it only assigns icons and
        /// hides the images of non-selectable nodes. Nothing is opened or selected.
        /// </summary>
        private void HDMVSettingAllPlaylistIconStatus(DiscPreviewMenuFolder temp, FileType filetype)
        {
            if (temp.MenuFolderList == null || temp.MenuFolderList.Count == 0)
            {
                return;
            }
            if (temp.SelectTable != true)
            {
                HDMVSettingTreeviewItemplaylistIcon(temp);
            }
            if (temp.MenuFolderType == TREEITEMTPYE_PLAYLIST)
            {
                if (temp.SelectTable != true)
                {
                    HDMVSettingTreeviewItemplaylistIcon(temp);
                }
                temp.BitSource = HDMVFindPlaylistIcon(temp.MenuFolderCaption, filetype);
            }
            else
            {
                foreach (DiscPreviewMenuFolder tmp in temp.MenuFolderList)
                {
                    if (tmp.MenuFolderList == null || tmp.MenuFolderList.Count == 0)
                    {
                        continue;
                    }
                    if (tmp.SelectTable != true)
                    {
                        HDMVSettingTreeviewItemplaylistIcon(tmp);
                    }
                    if (tmp.MenuFolderType == TREEITEMTPYE_PLAYLIST)
                    {
                        tmp.BitSource = HDMVFindPlaylistIcon(tmp.MenuFolderCaption, filetype);
                    }
                    else
                    {
                        foreach (DiscPreviewMenuFolder tmp1 in tmp.MenuFolderList)
                        {
                            if (tmp1.MenuFolderList == null || tmp1.MenuFolderList.Count == 0)
                            {
                                continue;
                            }
                            if (tmp1.SelectTable != true)
                            {
                                HDMVSettingTreeviewItemplaylistIcon(tmp1);
                            }
                            if (tmp1.MenuFolderType == TREEITEMTPYE_PLAYLIST)
                            {
                                tmp1.BitSource = HDMVFindPlaylistIcon(tmp1.MenuFolderCaption, filetype);
                            }
                            else
                            {
                                foreach (DiscPreviewMenuFolder tmp2 in tmp1.MenuFolderList)
                                {
                                    if (tmp2.SelectTable != true)
                                    {
                                        HDMVSettingTreeviewItemplaylistIcon(tmp2);
                                    }
                                    if (tmp2.MenuFolderType == TREEITEMTPYE_PLAYLIST)
                                    {
                                        tmp2.BitSource = HDMVFindPlaylistIcon(tmp2.MenuFolderCaption, filetype);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the image of non-selectable items; null and selectable items are left alone.
        /// </summary>
        private void HDMVSettingTreeviewItemplaylistIcon(DiscPreviewMenuFolder temp)
        {
            if (temp == null)
            {
                return;
            }
            if (temp.SelectTable != true)
            {
                temp.IsImageEnable = VISIBILITY_COLLPASED;
            }
        }

        /// <summary>
        /// Gets the kind of playlists held by the content editor.
        /// </summary>
        /// <returns></returns>
        private PlaylistStatus HDMVIsPlaylistStatus()
        {
            // Classifies the contents editor's playlists. No data at all gives NoContents. Both
            // movie and still lists non-empty gives MovieAndpicture, and movies only gives Movie.
            // Every other case, including stills only, gives picture.
            if (m_ContentEditorPlayListData == null || m_ContentEditorPlayListData.Count == 0)
            {
                return PlaylistStatus.NoContents;
            }

            bool a = false;
            bool b = false;
            bool c = false;

            //Judge the existence of a list data at present Encoded.
            if (m_MoiveContentEditorPlayListData == null || m_MoiveContentEditorPlayListData.Count == 0)
            {
                a = false;
            }
            else
            {
                a = true;
            }

            //Judge the existence of the current map format list data.
            if (m_StillContentEditorPlayListData == null || m_StillContentEditorPlayListData.Count == 0)
            {
                b = false;
            }
            else
            {
                b = true;
            }

            //Determine both the existence of is there.
            if ((true == a) && (false != b))
            {
                c = true;
            }
            else
            {
                c = false;
            }

            if (c == true)
            {
                return PlaylistStatus.MovieAndpicture;
            }
            else
            {
                if ((true == a) && (false == b))
                {
                    return PlaylistStatus.Movie;
                }
                else
                {
                    return PlaylistStatus.picture;
                }
            }
        }

        /// <summary>
        /// Sets the icons and the open/select state of the playlists in the tree.
        /// </summary>
        /// <param name="CurPlayName">Name of the cur play.</param>
        /// <param name="CurPlayType">Type of the cur play.</param>
        /// <param name="isUpdate">true if update.</param>
        private void HDMVsettingPlaylistId(String CurPlayName, FileType CurPlayType, bool isUpdate)
        {
            // Requires the tree and its top menu to exist. If the top menu has no children,
            // nothing changes.
            DiscPreviewMenuFolder topMenu = this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0];
            if (topMenu.MenuFolderList == null || topMenu.MenuFolderList.Count == 0)
            {
                return;
            }

            PlaylistStatus status = HDMVIsPlaylistStatus();

            // With no current playlist, only icons are set. With MovieAndpicture, the top menu's
            // first child holds video playlists and its second holds picture playlists, so each
            // half takes icons from its own list. The TopMenu node is then selected, or its first
            // child when the top node is some other type.
            if (CurPlayName == String.Empty)
            {
                if (topMenu.MenuFolderType == TREEITEMTPYE_TOPMENU)
                {
                    if (status == PlaylistStatus.MovieAndpicture)
                    {
                        HDMVSettingAllPlaylistIconStatus(topMenu.MenuFolderList[0], FileType.FILE_TYPE_VIDEO);
                        HDMVSettingAllPlaylistIconStatus(topMenu.MenuFolderList[1], FileType.FILE_TYPE_PICTURE);
                    }
                    else if (status == PlaylistStatus.Movie)
                    {
                        HDMVSettingAllPlaylistIconStatus(topMenu, FileType.FILE_TYPE_VIDEO);
                    }
                    else
                    {
                        HDMVSettingAllPlaylistIconStatus(topMenu, FileType.FILE_TYPE_PICTURE);
                    }
                    topMenu.SelectFlag = true;
                }
                else
                {
                    HDMVSettingAllPlaylistIconStatus(topMenu, FileType.FILE_TYPE_PICTURE);
                    topMenu.MenuFolderList[0].SelectFlag = true;
                    topMenu.SelectFlag = false;
                }
                return;
            }

            // With a current playlist, the half matching CurPlayType is searched and the current
            // playlist opened and selected there, while the other half only gets icons. A top node
            // that is not a TopMenu is searched as pictures.
            if (topMenu.MenuFolderType == TREEITEMTPYE_TOPMENU)
            {
                if (status == PlaylistStatus.MovieAndpicture)
                {
                    if (CurPlayType == FileType.FILE_TYPE_VIDEO)
                    {
                        HDMVSettingAllPlaylistStatus(topMenu.MenuFolderList[0], CurPlayName, FileType.FILE_TYPE_VIDEO, isUpdate);
                        HDMVSettingAllPlaylistIconStatus(topMenu.MenuFolderList[1], FileType.FILE_TYPE_PICTURE);
                    }
                    else
                    {
                        HDMVSettingAllPlaylistStatus(topMenu.MenuFolderList[1], CurPlayName, FileType.FILE_TYPE_PICTURE, isUpdate);
                        HDMVSettingAllPlaylistIconStatus(topMenu.MenuFolderList[0], FileType.FILE_TYPE_VIDEO);
                    }
                }
                else if (status == PlaylistStatus.Movie)
                {
                    HDMVSettingAllPlaylistStatus(topMenu, CurPlayName, FileType.FILE_TYPE_VIDEO, isUpdate);
                }
                else
                {
                    HDMVSettingAllPlaylistStatus(topMenu, CurPlayName, FileType.FILE_TYPE_PICTURE, isUpdate);
                }
            }
            else
            {
                HDMVSettingAllPlaylistStatus(topMenu, CurPlayName, FileType.FILE_TYPE_PICTURE, isUpdate);
            }
        }

        #region -----Public Method-----
        
        #region -----Init DiscPreView Data.-----


        /// <summary>
        /// Froms the disc pre view data.
        /// </summary>
        /// <param name="CurPlayName">Name of the cur play.</param>
        /// <param name="StartupDiscPreview">if set to <c>true</c> true DiscPreview activation.</param>
        /// <returns></returns>
        public bool HDMVSetDiscPreviewTreeData(string CurPlayName, bool StartupDiscPreview)
        {
            // The manager fills m_DiscPreviewTreeData through ref and returns whether data is
            // available. Neither parameter is passed on.
            return discPreviewManager.IsDiscPreviewDataAvailability(ref this.m_DiscPreviewTreeData, this);
        }

        /// <summary>
        /// Froms the disc pre view data for none change.
        /// </summary>
        /// <returns></returns>
        public bool HDMVSetDiscPreviewTreeDataForNoneChange()
        {
            // Fills the second tree the same way, for HDMVBindXmlData_FolderListForNoneChange.
            return discPreviewManager.IsDiscPreviewDataAvailability(ref this.m_DiscPreviewTreeDataForNoneChange, this);
        }

        /// <summary>
        /// Deletes the null play list.
        /// </summary>
        /// <param name="playlistdata">The playlistdata.</param>
        /// <returns></returns>
        private ObservableCollection<PlaylistData> DeleteNullPlayList(ObservableCollection<PlaylistData> playlistdata)
        {
            // Null or empty input returns null. Otherwise the result is a new collection keeping,
            // in order, only playlists that have contents and an icon. Example: A (2 items, icon),
            // B (0 items), C (1 item, no icon) gives A only.
            if (playlistdata == null)
            {
                return null;
            }
            if (playlistdata.Count == 0)
            {
                return null;
            }

            ObservableCollection<PlaylistData> play_templist = new ObservableCollection<PlaylistData>();
            int temp_count = playlistdata.Count;
            for (int temp_index = 0; temp_index < temp_count; temp_index++)
            {
                if (playlistdata[temp_index].ContentsData.Count == 0 || playlistdata[temp_index].Icon == null)
                {
                    continue;
                }
                else
                {
                    play_templist.Add(playlistdata[temp_index]);
                }
            }

            return play_templist;
        }
        /// <summary>
        /// Stores the playlist data of the content editor in this page.
        /// </summary>
        /// <returns></returns>
        public bool HDMVSettingContentEditor()
        {
            // Returns false only when no contents editor was wired. The three lists are cleared,
            // fresh data is fetched, filtered into m_ContentEditorPlayListData and then split by
            // type. The split must come after the filter, because it reads the filtered list.
            if (this.contentEditor == null)
            {
                return false;
            }
            if (this.m_ContentEditorPlayListData != null && this.m_ContentEditorPlayListData.Count > 0)
            {
                this.m_ContentEditorPlayListData.Clear();
            }
            if (this.m_MoiveContentEditorPlayListData != null && this.m_MoiveContentEditorPlayListData.Count > 0)
            {
                this.m_MoiveContentEditorPlayListData.Clear();
            }
            if (this.m_StillContentEditorPlayListData != null && this.m_StillContentEditorPlayListData.Count > 0)
            {
                this.m_StillContentEditorPlayListData.Clear();
            }
            ObservableCollection<PlaylistData> m_temp_ContentEditorPlayListData = new ObservableCollection<PlaylistData>();

            this.contentEditor.GetPlaylistData(m_temp_ContentEditorPlayListData);
            // When nothing survives the filter, the main list becomes null. The clear guards above
            // and HDMVIsPlaylistStatus both accept null.
            this.m_ContentEditorPlayListData = DeleteNullPlayList(m_temp_ContentEditorPlayListData);
            HDMVSettingFileTypePlaylistData();
            return true;
        }
        /// <summary>
        /// Splits the playlists by type into the movie list and the picture list.
        /// </summary>
        private void HDMVSettingFileTypePlaylistData()
        {
            // Playlists of any type other than picture and video go into neither list.
            if (m_ContentEditorPlayListData != null && m_ContentEditorPlayListData.Count > 0)
            {
                foreach (PlaylistData tempItem in m_ContentEditorPlayListData)
                {
                    if (tempItem.Type == FileType.FILE_TYPE_PICTURE)
                    {
                        m_StillContentEditorPlayListData.Add(tempItem);
                    }
                    if (tempItem.Type == FileType.FILE_TYPE_VIDEO)
                    {
                        m_MoiveContentEditorPlayListData.Add(tempItem);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the icon by exact, case-sensitive name in the list for the file type; the first
        /// match wins when names repeat. Returns null for an empty list, an unmatched name or any
        /// other file type.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource HDMVFindPlaylistIcon(String Playlistname, FileType filetype)
        {
            if (filetype == FileType.FILE_TYPE_VIDEO)
            {
                if (m_MoiveContentEditorPlayListData != null && m_MoiveContentEditorPlayListData.Count > 0)
                {
                    foreach (PlaylistData temp1 in m_MoiveContentEditorPlayListData)
                    {
                        if (Playlistname == temp1.Name)
                        {
                            return temp1.Icon;
                        }
                    }
                }
                else
                {
                    return null;
                }

            }
            if (filetype == FileType.FILE_TYPE_PICTURE)
            {
                if (m_StillContentEditorPlayListData != null && m_StillContentEditorPlayListData.Count > 0)
                {
                    foreach (PlaylistData temp1 in m_StillContentEditorPlayListData)
                    {
                        if (Playlistname == temp1.Name)
                        {
                            return temp1.Icon;
                        }
                    }
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Settings the index of the cur menu folderlist of content.
        /// </summary>
        /// <param name="CurMenuFolderList">Current CurMenuFolderList.</param>
        /// <returns></returns>
        public DiscPreviewMenuFolder HDMVSetingCurMenuFolderlistOfContent(DiscPreviewMenuFolder CurMenuFolderList)
        {
            // Returns the folder itself when it is null, has no children, or has an empty type.
            // Otherwise it returns the last child. Example: a folder with children X and Y returns
            // Y.
            if (CurMenuFolderList == null || CurMenuFolderList.MenuFolderList == null || CurMenuFolderList.MenuFolderList.Count == 0 || CurMenuFolderList.MenuFolderType == "")
            {
                return CurMenuFolderList;
            }

            return CurMenuFolderList.MenuFolderList[CurMenuFolderList.MenuFolderList.Count - 1];
        }
        #endregion

        #region -----Bind Xml data-----
        /// <summary>
        /// Fills the caller's list with the visible folders below the top menu and publishes it
        /// through menuTreeColls. Icons, selection and open state are set first, so the bound items
        /// already carry them. A visible child is added as it is; an invisible one is replaced by
        /// its visible descendants. Any exception returns false.
        /// </summary>
        public bool HDMVBindXmlData_FolderList(String CurPlayName, FileType CurPlayType, ref ObservableCollection<DiscPreviewMenuFolder> DiscPreviewDataList, bool isUpdate)
        {
            if (this.m_DiscPreviewTreeData == null || this.m_DiscPreviewTreeData.RootMenu == null)
            {
                return false;
            }
            if (this.m_DiscPreviewTreeData.RootMenu.MenuFolderList.Count == 0)
            {
                return false;
            }
            try
            {
                DiscPreviewMenuFolder subRootMenuNameTemp = this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0];

                //Determine the existence of play list id
                this.HDMVsettingPlaylistId(CurPlayName, CurPlayType, isUpdate);

                // A selectable top menu becomes the header and the list is published even when it
                // has no children.
                if (subRootMenuNameTemp.SelectTable == true)
                {
                    this.menuTreeColls.TopMenuSelectable = true;
                    if (subRootMenuNameTemp.MenuFolderList != null && subRootMenuNameTemp.MenuFolderList.Count != 0)
                    {
                        foreach (DiscPreviewMenuFolder tempSub in subRootMenuNameTemp.MenuFolderList)
                        {
                            if (tempSub.MenuFolderVisible)
                            {
                                DiscPreviewDataList.Add(tempSub);
                            }
                            else
                            {
                                AddVisibleDataToCollections(DiscPreviewDataList, tempSub.MenuFolderList);
                            }
                        }
                    }
                    this.menuTreeColls.MenuTreeHeader = subRootMenuNameTemp;
                    this.menuTreeColls.MenuTreeDataCollection = DiscPreviewDataList;
                }
                else
                {
                    // Here menuTreeColls is updated only when the top menu has children. A
                    // childless, non-selectable top menu leaves the previous header and collection
                    // in place.
                    this.menuTreeColls.TopMenuSelectable = false;
                    if (subRootMenuNameTemp.MenuFolderList != null && subRootMenuNameTemp.MenuFolderList.Count != 0)
                    {
                        foreach (DiscPreviewMenuFolder tempSub in subRootMenuNameTemp.MenuFolderList)
                        {
                            if (tempSub.MenuFolderVisible)
                            {
                                DiscPreviewDataList.Add(tempSub);
                            }
                            else
                            {
                                AddVisibleDataToCollections(DiscPreviewDataList, tempSub.MenuFolderList);
                            }
                        }
                        this.menuTreeColls.MenuTreeHeader = null;
                        this.menuTreeColls.MenuTreeDataCollection = DiscPreviewDataList;
                    }

                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }


        }

        /// <summary>
        /// Determinant is not updated bind xml data list.
        /// </summary>
        /// <param name="DiscPreviewDataList">The disc preview data list.</param>
        /// <returns></returns>
        public bool HDMVBindXmlData_FolderListForNoneChange(ref ObservableCollection<DiscPreviewMenuFolder> DiscPreviewDataList)
        {
            // Same visibility flattening on the second tree, but no icons or status are set.
            // menuTreeColls only gets its TopMenuSelectable flag; the flattened list stays with
            // the caller.
            if (this.m_DiscPreviewTreeDataForNoneChange == null || this.m_DiscPreviewTreeDataForNoneChange.RootMenu == null)
            {
                return false;
            }
            if (this.m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList.Count == 0)
            {
                return false;
            }
            try
            {
                DiscPreviewMenuFolder subRootMenuNameTemp = this.m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0];

                if (subRootMenuNameTemp.SelectTable == true)
                {
                    this.menuTreeColls.TopMenuSelectable = true;
                    if (subRootMenuNameTemp.MenuFolderList != null && subRootMenuNameTemp.MenuFolderList.Count != 0)
                    {
                        foreach (DiscPreviewMenuFolder tempSub in subRootMenuNameTemp.MenuFolderList)
                        {
                            if (tempSub.MenuFolderVisible)
                            {
                                DiscPreviewDataList.Add(tempSub);
                            }
                            else
                            {
                                AddVisibleDataToCollections(DiscPreviewDataList, tempSub.MenuFolderList);
                            }
                        }
                    }
                }
                else
                {
                    this.menuTreeColls.TopMenuSelectable = false;
                    if (subRootMenuNameTemp.MenuFolderList != null && subRootMenuNameTemp.MenuFolderList.Count != 0)
                    {
                        foreach (DiscPreviewMenuFolder tempSub in subRootMenuNameTemp.MenuFolderList)
                        {
                            if (tempSub.MenuFolderVisible)
                            {
                                DiscPreviewDataList.Add(tempSub);
                            }
                            else
                            {
                                AddVisibleDataToCollections(DiscPreviewDataList, tempSub.MenuFolderList);
                            }
                        }
                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the visible data to collections.
        /// </summary>
        /// <param name="discPreviewDataList">The disc preview data list.</param>
        /// <param name="srcDataList">The src data list.</param>
        private void AddVisibleDataToCollections(ObservableCollection<DiscPreviewMenuFolder> discPreviewDataList, ObservableCollection<DiscPreviewMenuFolder> srcDataList)
        {
            // Depth-first walk. Visible folders are added and not descended into; invisible ones
            // are replaced by their visible descendants, in order. Example: a hidden H with
            // children V1 (visible) and H2 (hidden, holding visible V2) adds V1 and then V2. An
            // exception ends the walk and keeps what was already added.
            if (srcDataList == null || srcDataList.Count == 0)
            {
                return;
            }

            try
            {
                foreach (DiscPreviewMenuFolder tmp in srcDataList)
                {
                    if (tmp.MenuFolderVisible)
                    {
                        discPreviewDataList.Add(tmp);
                    }
                    else
                    {
                        AddVisibleDataToCollections(discPreviewDataList, tmp.MenuFolderList);
                    }
                }
            }
            catch
            {
            }
        }
        #endregion






        /// <summary>
        /// On the UI thread, builds a layout strategy over the preview image and binding grid from
        /// parts and the folder ID, then lays it out. The factory is created only once, with the
        /// strategy current at that time, and reused after that. Null parts skip the layout
        /// entirely.
        /// </summary>
        private void HDMVSettingSubMenuCollection(ObservableCollection<DiscPreviewSubOption> tempOptionlist, ObservableCollection<DiscPreviewCommand> tempcommandTemp, Parts parts, uint menuFolderID, bool isUpdate)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (parts != null)
                {
                    // Set before GetLayoutStrategy so the new strategy sees the page's current
                    // editable state.
                    PreviewInlineEdit.LayoutStrategy.Editable = this.isEditable;
                    m_layoutStrategy = PreviewInlineEdit.LayoutStrategy.GetLayoutStrategy(this.discPreviewImg, this.BindingGrid, parts, PreviewType.DVD, menuFolderID, this);
                    if (m_layoutFactory == null)
                    {
                        m_layoutFactory = new LayoutFactory(m_layoutStrategy, this.BindingGrid);
                    }
                    if (m_layoutFactory != null)
                    {
                        m_layoutFactory.CreateLayout();
                    }



                }
            }
            else
            {
                // tempOptionlist fills BeginInvoke's single argument slot and the array supplies
                // the remaining four parameters, in the delegate's order.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new HDMVSettingSubMenuCollectiondelegate(HDMVSettingSubMenuCollection), tempOptionlist, new object[] { tempcommandTemp, parts, menuFolderID, isUpdate });
            }
        }
        #endregion

        #endregion

#region For Bindind-Data UI
        public ObservableCollection<DiscPreviewMenuFolder> GetPreviewDatalist()
        {
            return this.HDMV_DiscPreviewDataList;
        }
        #endregion

        /// <summary>
        /// Timer callback. It stops the timer so it fires once per burst of clicks, then runs
        /// ResponseClickItem on the UI thread, blocking until it returns. The item handled is the
        /// timer's Sender, not the event's sender argument.
        /// </summary>
        private void m_clicTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.m_clicTimer != null)
            {
                this.m_clicTimer.Stop();
            }

            if (this.Dispatcher.CheckAccess())
            {
                ResponseClickItem(this.m_clicTimer.Sender, e);
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new ElapsedEventHandler(ResponseClickItem), this.m_clicTimer.Sender, new object[] { e });
            }
        }
       
    }
}
