/*
 * Handles the content-edit page's list-view mouse interactions, its per-item context menus, the
 * switch back to the tray view, and the refresh of online album contents. m_TrayIsSelected,
 * m_BDJPlaylistIsSelected and m_OnlineAlbumIsSelected record which area the list view shows, and
 * they pick the menu text and enable states. An album refresh runs in two phases on
 * m_OnlineAlbumManage: the album-info handlers are subscribed first, and EndAlbumInfo swaps them
 * for the album-contents handlers. m_LoginAlbumStat tells the info handlers whether to act or
 * skip. Events that arrive off the UI thread are re-dispatched with Dispatcher.Invoke before they
 * touch controls or m_SelectedPlayList.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Diagnostics;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Microsoft.VisualBasic;
using System.Windows.Controls.Primitives;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for BDJContentEditUI.xaml
    /// </summary>
    public partial class BDJContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {
        #region Variable

        double m_ListViewWidth;
        #endregion
        #region Event

        # region List 编辑控件之间的交互事件
        /// <summary>
        /// Builds a fresh context menu for the clicked item on every right-button release. The
        /// early returns leave the item's current menu unchanged while an owned window is open,
        /// while a title text box is being edited, or while a list menu is already on screen.
        /// </summary>
        private void MouseRightButtonUpOnListViewItem(object sender, ContainerItemMouseRightButtonUpEventArgs e)
        {
            // Any exception while building the menu is swallowed, so a failed build leaves the
            // item without a new menu instead of reaching the caller.
            try
            {
                // 获得光盘标题是否获得焦点
                if (m_BraveniaBaseUI.OwnedWindows.Count > 0)
                    return;

                if (m_IsTextBoxEditing)
                    return;

                // 如果在编辑状态则不弹出右键菜单

                if (ListviewContentMenu.IsDisPlaySign)
                {
                    return;
                }

                if (sender != null)
                {
                    // Collapses the list-level context menu so that only the item's own menu can
                    // appear for this click.
                    if (this.lstImageView.ContextMenu != null)
                    {
                        this.lstImageView.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                    if (sender is MaterialListViewItem)
                    {
                        MaterialListViewItem itemContainer = sender as MaterialListViewItem;
                        if (itemContainer != null)
                        {
                            // A right-click on an item that is neither selected nor focused builds
                            // no menu, so the menu always matches the current selection.
                            if (!itemContainer.IsSelected && !itemContainer.IsFocused)
                            {
                                return;
                            }

                            MediaFileProperty mediaFile = itemContainer.Content as MediaFileProperty;
                            if (mediaFile != null)
                            {

                                // Two menus are created, one for the tray and one for a BDJ
                                // playlist. Both are filled from the same MenuItem and Separator
                                // instances, so the headers set by the later branch are the ones
                                // shown. Only one of the two menus is attached below.
                                ListviewContentMenu contextMenu = new ListviewContentMenu();
                                ListviewContentMenu contextMenuC = new ListviewContentMenu();

                                string strPlayItem = string.Empty;
                                string strCutItem = string.Empty;
                                string strCopyItem = string.Empty;
                                string strRotateLeftItem = string.Empty;
                                string strRotateRightItem = string.Empty;
                                string strEditVideoItem = string.Empty;
                                string strChangeDateItem = string.Empty;
                                string strDeleteItem = string.Empty;

                                MenuItem menuPlayItem = new MenuItem();
                                MenuItem menuCutItem = new MenuItem();
                                MenuItem menuCopyItem = new MenuItem();
                                MenuItem menuRotateLeftItem = new MenuItem();
                                MenuItem menuRotateRightItem = new MenuItem();
                                MenuItem menuEditVideoItem = new MenuItem();
                                MenuItem menuChangeDateItem = new MenuItem();
                                MenuItem menuDeleteItem = new MenuItem();

                                // 增加菜单条的分割线
                                Separator menuSeparatorItemFirst = new Separator();
                                Separator menuSeparatorItemSecond = new Separator();
                                Separator menuSeparatorItemthird = new Separator();
                                // In the tray the labels come from the disc-level string ids, and
                                // Cut is disabled.
                                if (m_TrayIsSelected)
                                {
                                    //光盘右键处理菜单
                                    menuCutItem.IsEnabled = false;

                                    strPlayItem = m_stringLoader.GetString(M_POPUP_PLAY_CONTENT);
                                    strCutItem = m_stringLoader.GetString(M_POPUP_CUT_CONTENT);
                                    strCopyItem = m_stringLoader.GetString(M_POPUP_COPY_CONTENT);
                                    strRotateLeftItem = m_stringLoader.GetString(M_POPUP_ROTATE_LEFT);
                                    strRotateRightItem = m_stringLoader.GetString(M_POPUP_ROTATE_RIGHT);
                                    strEditVideoItem = m_stringLoader.GetString(M_POPUP_EDIT_VIDEO);
                                    strChangeDateItem = m_stringLoader.GetString(M_POPUP_CHANGE_DATE);
                                    strDeleteItem = m_stringLoader.GetString(M_POPUP_DELETE_FROM_PROJECT);

                                    //创建右键菜单内容
                                    menuPlayItem.Header = strPlayItem;
                                    menuCutItem.Header = strCutItem;
                                    menuCopyItem.Header = strCopyItem;
                                    menuRotateLeftItem.Header = strRotateLeftItem;
                                    menuRotateRightItem.Header = strRotateRightItem;
                                    menuEditVideoItem.Header = strEditVideoItem;
                                    menuChangeDateItem.Header = strChangeDateItem;
                                    menuDeleteItem.Header = strDeleteItem;

                                    contextMenu.Items.Add(menuPlayItem);
                                    contextMenu.Items.Add(menuSeparatorItemFirst);

                                    contextMenu.Items.Add(menuCutItem);
                                    contextMenu.Items.Add(menuCopyItem);
                                    contextMenu.Items.Add(menuSeparatorItemSecond);

                                    contextMenu.Items.Add(menuRotateLeftItem);
                                    contextMenu.Items.Add(menuRotateRightItem);

                                    contextMenu.Items.Add(menuEditVideoItem);
                                    contextMenu.Items.Add(menuChangeDateItem);
                                    contextMenu.Items.Add(menuSeparatorItemthird);

                                    contextMenu.Items.Add(menuDeleteItem);
                                    //end
                                }

                                // In a playlist the labels come from the playlist string ids, Cut
                                // is enabled, and Delete removes the item from the playlist
                                // instead of from the project.
                                if (m_BDJPlaylistIsSelected)
                                {
                                    //BDJPlaylist处理菜单
                                    menuCutItem.IsEnabled = true;

                                    strPlayItem = m_stringLoader.GetString(M_POPUP_PL_PLAY_CONTENT);
                                    strCutItem = m_stringLoader.GetString(M_POPUP_PL_CUT_CONTENT);
                                    strCopyItem = m_stringLoader.GetString(M_POPUP_PL_COPY_CONTENT);
                                    strRotateLeftItem = m_stringLoader.GetString(M_POPUP_PL_ROTATE_LEFT);
                                    strRotateRightItem = m_stringLoader.GetString(M_POPUP_PL_ROTATE_RIGHT);
                                    strEditVideoItem = m_stringLoader.GetString(M_POPUP_PL_EDIT_VIDEO);
                                    strChangeDateItem = m_stringLoader.GetString(M_POPUP_PL_CHANGE_DATE);
                                    strDeleteItem = m_stringLoader.GetString(M_POPUP_PL_DELETE_FROM_PLAYLIST);

                                    //创建右键菜单内容
                                    menuPlayItem.Header = strPlayItem;
                                    menuCutItem.Header = strCutItem;
                                    menuCopyItem.Header = strCopyItem;
                                    menuRotateLeftItem.Header = strRotateLeftItem;
                                    menuRotateRightItem.Header = strRotateRightItem;
                                    menuEditVideoItem.Header = strEditVideoItem;
                                    menuChangeDateItem.Header = strChangeDateItem;
                                    menuDeleteItem.Header = strDeleteItem;

                                    contextMenuC.Items.Add(menuPlayItem);
                                    contextMenuC.Items.Add(menuSeparatorItemFirst);

                                    contextMenuC.Items.Add(menuCutItem);
                                    contextMenuC.Items.Add(menuCopyItem);
                                    contextMenuC.Items.Add(menuSeparatorItemSecond);

                                    contextMenuC.Items.Add(menuRotateLeftItem);
                                    contextMenuC.Items.Add(menuRotateRightItem);

                                    contextMenuC.Items.Add(menuEditVideoItem);
                                    contextMenuC.Items.Add(menuChangeDateItem);
                                    contextMenuC.Items.Add(menuSeparatorItemthird);

                                    contextMenuC.Items.Add(menuDeleteItem);
                                    //end

                                }

                                //右键菜单事件
                                if (m_TrayIsSelected)
                                {
                                    // The tray takes precedence when both flags are set. When
                                    // neither is set, no menu is attached, but the Click handlers
                                    // below are still hooked to the unattached items.
                                    contextMenu.PlayContextMeunClickEvent += new PlayContextMeunClickEventHandle(OnPlayContextMeunClickEvent);
                                    itemContainer.ContextMenu = contextMenu;
                                    // 设置指定元素的上下文菜单，用于控制菜单进入禁止状态
                                    m_ContentEditBase.SetContextMenu(contextMenu);
                                }
                                else if (m_BDJPlaylistIsSelected)
                                {
                                    contextMenuC.PlayContextMeunClickEvent += new PlayContextMeunClickEventHandle(OnPlayContextMeunClickEvent);
                                    itemContainer.ContextMenu = contextMenuC;
                                    // 设置指定元素的上下文菜单，用于控制菜单进入禁止状态
                                    m_ContentEditBase.SetContextMenu(contextMenuC);
                                }

                                // Every menu item is wired to the same handlers whichever area is
                                // shown. The tray/playlist difference lies only in the labels and
                                // in Cut's enabled state.
                                menuPlayItem.Click += new RoutedEventHandler(ContextMenuContentPlay_Click);
                                menuCutItem.Click += new RoutedEventHandler(ContextMenuContentCut_Click);
                                menuCopyItem.Click += new RoutedEventHandler(ContextMenuContentCopy_Click);
                                menuRotateLeftItem.Click += new RoutedEventHandler(ContextMenuContentTurnLeft_Click);
                                menuRotateRightItem.Click += new RoutedEventHandler(ContextMenuContentTurnRight_Click);
                                menuEditVideoItem.Click += new RoutedEventHandler(ContextMenuTrayVideoEdit_Click);
                                menuChangeDateItem.Click += new RoutedEventHandler(ContextMenuDateChange_Click);
                                menuDeleteItem.Click += new RoutedEventHandler(ContextMenuContentDelete_Click);

                                //判断当前是否是静态媒体文件
                                bool isStaticFile = false; //判断是否包含静态媒体文件
                                bool isMovieFile = false;    //判断是否包含动态媒体文件

                                // Scans the selected items only until both kinds have been seen.
                                // For example, with [Still, MPEGMovie, Still] the scan stops at
                                // the third item with both flags true: rotation is enabled, but
                                // Edit stays disabled because the count is 3.
                                foreach (MediaFileProperty file in lstImageView.SelectedItems)
                                {
                                    if (isStaticFile && isMovieFile)
                                        break;

                                    if (file.Type == FileType.Still)
                                    {
                                        isStaticFile = true;
                                        continue;
                                    }

                                    if (file.Type == FileType.MPEGMovie)
                                    {
                                        isMovieFile = true;
                                    }
                                }

                                // Rotation is enabled when the selection holds at least one Still
                                // file, as with the toolbar; a selection of movies only gets it
                                // disabled.
                                if (isStaticFile)
                                {
                                    menuRotateLeftItem.IsEnabled = true;
                                    menuRotateRightItem.IsEnabled = true;
                                }
                                else
                                {
                                    menuRotateLeftItem.IsEnabled = false;
                                    menuRotateRightItem.IsEnabled = false;
                                }

                                // Edit is enabled only when the external editor is installed and
                                // exactly one item is selected and that item is an MPEGMovie file. Any
                                // other case disables it.
                                if (m_HaveInstallOminushaEditor)
                                {
                                    if (lstImageView.SelectedItems.Count == 1 && isMovieFile != false)
                                    {
                                        menuEditVideoItem.IsEnabled = true;
                                    }
                                    else
                                    {
                                        menuEditVideoItem.IsEnabled = false;
                                    }
                                }
                                else
                                {
                                    menuEditVideoItem.IsEnabled = false;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Pumps pending Windows Forms messages after every exit path, including the early
                // returns inside the try block.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        private void OnPlayContextMeunClickEvent(object sender, EventArgs e)
        {
            OnContentsPlay();
        }

        #region Drag and Drop
        /// <summary>
        /// Ends any drag that started on a list item. It hides the item's drop-target lines and
        /// resets the list's drag state.
        /// </summary>
        private void OnMouseLeftButtonUpOnListViewItem(object sender, ContainerItemMouseLeftButtonUpEventArgs e)
        {
            if (sender != null)
            {
                MaterialListViewItem itemContainer = sender as MaterialListViewItem;
                if (itemContainer != null)
                {
                    itemContainer.TargetBackLineVisibility = Visibility.Collapsed;
                    itemContainer.TargetFrontLineVisibility = Visibility.Collapsed;
                }
            }

            // -1 marks "no drag source", so the next mouse move does not continue a drag from a
            // stale index.
            lstImageView.DragFromIndex = -1;
            lstImageView.IsDraggingItem = false;
            lstImageView.IsLeftButtonDownItem = false;
        }

        #endregion

        #endregion

        # region MouseEnter and MouseLeave Event

        private void OnListViewMouseEnter(object sender, RoutedEventArgs e)
        {
            m_MouseIsInListview = true;
        }

        private void OnMouseEnterTray(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void OnMouseLeaveTray(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        private void OnMouseLeftUpTray(object sender, EventArgs e)
        {
            // Clicking the tray while it is already selected does nothing, which avoids clearing
            // and rebinding the same data.
            if (m_TrayIsSelected)
                return;
            FromPlaylistToContentsTray();
        }

        /// <summary>
        /// Switches the list view from a playlist or online album to the tray's data collection. It
        /// clears the other selections, disables the playlist- and album-specific menus, and
        /// rebinds lstImageView to m_TrayDataCollection.
        /// </summary>
        public void FromPlaylistToContentsTray()
        {
            m_BraveniaBaseUI.EnableDialog(false);

            // 选定光盘区域时，把无内容提示页面删掉
            borderNoContent.Visibility = Visibility.Collapsed;
            // Exactly one of the three selection flags is left true, and both list groups lose
            // their selection, so later handlers treat the list as tray content.
            m_TrayIsSelected = true;
            m_BDJPlaylistIsSelected = false;
            this.BDJPlaylistGroup.SelectedItem = null;

            m_OnlineAlbumIsSelected = false;
            OnlineAlbumlstGroup.SelectedItem = null;

            // With no selected playlist, OnClickToLivePage does nothing and the album handlers
            // that check for null skip their work.
            m_SelectedPlayList = null;
            SortComboBox.SelectedItem = SortMenu;

            // Only disk view swaps the View object. Other modes keep the current view and rely on
            // SetListViewStyle alone.
            if (m_ContentEditBase.ImageMode == DisplayModel.DiskView)
            {
                lstImageView.View = m_diskView;
            }

            this.SetListViewStyle(m_ContentEditBase.ImageMode);

            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.RefreshOnlineAlbumMenu, false);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeletePlaylistMenu, false);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.CopyMenu, false);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.PasteMenu, false);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPlayMenu, false);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.DecideMenu, false);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.DowloadOnlineAlbumContentsMenu, false);

            PlayListPlay.IsEnabled = false;
            SetMenuOrderEnableState(false);

            // m_selectFreeze is set before the binding is cleared and rebound.
            m_selectFreeze = true;

            m_ListViewDisplayer.CurrentPlayList = null;
            // The old ItemsSource binding is removed before the tray data is attached, so the list
            // shows no items from the previous playlist during the switch.
            BindingOperations.ClearBinding(this.lstImageView, ItemsControl.ItemsSourceProperty);

            //Clear the datas ,show normal listview for BDJPlaylist;
            GC.Collect();

            // Scroll responses are turned off while the new data is bound.
            m_ListViewDisplayer.CantResponseScroll = true;
            // Collections larger than M_PLAYLIST_NAME_OUTMAX_LENGTH are handed to
            // ListViewControler.BindlargeData, with that same constant passed as its last
            // argument. Smaller ones are bound directly in the else branch. If
            // GetListViewControler returns null, nothing is bound in the large case.
            if (m_TrayDataCollection.Count > M_PLAYLIST_NAME_OUTMAX_LENGTH)
            {
                ListViewControler controler = ListViewControler.GetListViewControler();
                if (controler != null)
                    controler.BindlargeData(this.lstImageView, m_TrayDataCollection, this, m_ContentEditBase.ImageMode, M_PLAYLIST_NAME_OUTMAX_LENGTH);
            }
            else
            {
                // Each tray item takes the current display mode and has its thumbnail cleared, so
                // thumbnails are produced again for the new view.
                foreach (MediaFileProperty file in m_TrayDataCollection)
                {
                    file.PlayModel = m_ContentEditBase.ImageMode;
                    file.ThumbNail = null;
                }

                // A direct Binding on the collection lets changes to m_TrayDataCollection appear
                // in the list. BindDataCompleted runs only on this small-collection path.
                Binding binding = new System.Windows.Data.Binding();
                binding.Source = m_TrayDataCollection;
                this.lstImageView.SetBinding(ItemsControl.ItemsSourceProperty, binding);
                this.BindDataCompleted();
            }

            this.Cursor = Cursors.Arrow;
        }


        private void OnListViewMouseLeave(object sender, MouseEventArgs e)
        {
            m_MouseIsInListview = false;
        }

        private void OnListViewPreviewMouseMove(object sender, MouseEventArgs e)
        {
            m_ContentEditBase.OnListViewPreviewMouseMove(this.lstImageView, e);
        }

        private void ShowContentDragingIcon(int state)
        {
            m_ContentEditBase.ShowContentDragingIcon(lstImageView);
        }

        private void OnItemContainerLoaded(object sender, EventArgs e)
        {
            m_ContentEditBase.OnItemContainerLoaded(sender, e);
        }

        private void OnPreviewMouseDown(object sender, MouseEventArgs e)
        {
            // The two editing flags are combined with a non-short-circuit OR. The result is true
            // if either the list-area edit box or the title text box is being edited.
            m_ContentEditBase.OnPreviewMouseDown(sender, e, lstImageView, m_EditBoxOfListAreaIsEditing | m_IsTextBoxEditing);
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_ContentEditBase.OnMouseLeftButtonDown(sender, m_EditBoxOfListAreaIsEditing | m_IsTextBoxEditing);
        }

        private void OnListviewMouseWheelRoll(object sender, MouseWheelEventArgs e)
        {
            m_ContentEditBase.contentSizeChange(e, ZoomSlider);
        }

        private void MouseWheelRollOnSliderbar(object sender, MouseWheelEventArgs e)
        {
            m_ContentEditBase.contentSizeChange(e, ZoomSlider);
        }

        #endregion
        #endregion

        #region Method
        /// <summary>
        /// Limits the left column to the page width minus 745, never below 0 and never above a
        /// quarter of the page width. At 1200 the result is min(455, 300) = 300. At 900 it is
        /// min(155, 225) = 155. At 600 it is 0.
        /// </summary>
        private void OnPageSizeChanged(object sender, EventArgs e)
        {
            colLeft.MaxWidth = Math.Max(0, this.ActualWidth - 745);
            if (colLeft.MaxWidth > this.ActualWidth * 0.25)
            {
                colLeft.MaxWidth = this.ActualWidth * 0.25;
            }
        }
        private void PreLeftDownOnListBox(object sender, EventArgs e)
        {
            m_ContentEditBase.PreviewMouseLeftDownOnListBox(BDJPlaylistGroup);
        }

        private void MouseEnterListItem(object sender, EventArgs e)
        {
            m_ContentEditBase.SetItemMouseOverColor(sender, "MouseEnterStyle", true);
        }

        private void MouseLeaveListItem(object sender, EventArgs e)
        {
            m_ContentEditBase.SetItemMouseOverColor(sender, "MouseEnterStyle", false);
        }
        /// <summary>
        /// Resets the sort combo to its default item. If a BDJ playlist is selected, that
        /// playlist's sort type and the editor's auto-sort type are both set to SortType.Auto.
        /// </summary>
        public void SetComboBoxDefault()
        {
            SortComboBox.SelectedItem = SortMenu;
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData data = null;
                data = BDJPlaylistGroup.SelectedItem as PlaylistData;
                data.SType = SortType.Auto;
                m_editor.SetAutoSortType(SortType.Auto);
            }
        }
        private void OnWrapPanelSizeChanged(object sender, EventArgs e)
        {
            m_ContentEditBase.OnWrapPanelSizeChanged(sender, lstImageView);
        }

        #region Online album Method

        private void OnOnlineAlbumAdd(object sender, EventArgs e)
        {
            m_BraveniaBaseUI.ChangeUI(TemujinChildrenUIType.OnlineAlbumAddUIType, null);
        }

        /// <summary>
        /// Open the url using internet explorer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickToLivePage(object sender, EventArgs e)
        {
            // The program path is the Program Files folder followed by ONLINE_IE_PATH. The album
            // URL is passed to it as the argument.
            m_IEPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + ONLINE_IE_PATH;
            // Nothing happens without a selected playlist. A playlist with no AlbumUrl gets the
            // OA_ERROR_Album_UnTaken_P message instead of a launch.
            if (m_SelectedPlayList != null)
            {
                if (!string.IsNullOrEmpty(m_SelectedPlayList.AlbumUrl))
                {
                    Process.Start(m_IEPath, m_SelectedPlayList.AlbumUrl);
                    return;
                }
                string str = m_stringLoader.GetString(OA_ERROR_Album_UnTaken_P);
                m_BraveniaBaseUI.ShowMessageBox(str, m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

        }

        /// <summary>
        /// Sets the playlist, edit and content menus and buttons to enableState while an online
        /// album is in use.
        /// </summary>
        private void SetMenuEnableStateforOnlineAblum(bool enableState)
        {
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.NewDiscMenu, enableState);

            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.NewPlaylistMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeletePlaylistMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.CutMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.CopyMenu, enableState);

            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.AddContentsMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.AddFolderMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.PropertyMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeleteMenu, enableState);

            // The order menus are disabled whatever enableState is.
            SetMenuOrderEnableState(false);
            
            btnDeleteContent.IsEnabled = enableState;
            PlayListPlay.IsEnabled = enableState;
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPlayMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPropertyMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentTurnLeft, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentTurnRight, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeleteContentMenu, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.DecideMenu, enableState);

            // The refresh-album menu is always left enabled, even when everything else is disabled
            // for a refresh.
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.RefreshOnlineAlbumMenu, true);
        }

        /// <summary>
        /// Set combox index and selection region when editor close.
        /// </summary>
        public void ShowPlaylistAfterFileAddFinish(string playlistName, FileType addedContentType)
        {
            // m_NeedKeepSelection is a one-shot flag. The first call after it is set only clears
            // it and keeps the current selection.
            if (m_NeedKeepSelection)
            {
                m_NeedKeepSelection = false;
                return;
            }

            // A BDJ playlist is shown through BDJPlaylistGroup. Folder, OnlineAlbum and Missing
            // entries are shown through OnlineAlbumlstGroup. Other types change nothing.
            if (addedContentType == FileType.BDJPlayList)
            {
                m_ContentEditBase.ShowCurrentPlayList(BDJPlaylistGroup, playlistName, lstImageView);
            }
            else if (addedContentType == FileType.Folder || addedContentType == FileType.OnlineAlbum || addedContentType == FileType.Missing)
            {
                // When ShowCurrentPlayList returns false, the add-mode menu state is updated for
                // m_SelectedPlayList and the album list is refreshed.
                if (m_ContentEditBase.ShowCurrentPlayList(OnlineAlbumlstGroup, playlistName, lstImageView) == false)
                {
                    SetAddModelMenuStata(m_SelectedPlayList);
                    RefreshAlbumList();
                }
            }
        }

        #endregion
        #endregion

        #region IContentEditUI Member
        /// <summary>
        /// ErrorAlbumInfo shows the no-album-info message only while this is true, then sets it to
        /// false, so the message appears once per arming.
        /// </summary>
        public bool IsNeedShowNoContentInfo
        {
            get
            {
                return m_isNeedShowNoContentInfo;
            }
            set
            {
                m_isNeedShowNoContentInfo = value;
            }
        }
        public bool IsShowedErrorMessage
        {
            get
            {
                return m_isShowedErrorMessage;
            }
            set
            {
                m_isShowedErrorMessage = value;
            }
        }
        /// <summary>
        /// Read by the album-info handlers to decide whether to act. BeginAlbumInfo changes
        /// LoginAlbums to SkipAlbum, and EndAlbumInfo sets RefreshAlbum.
        /// </summary>
        public LoginAlbumStatus LoginAlbumStat
        {
            get
            {
                return m_LoginAlbumStat;
            }

            set
            {
                m_LoginAlbumStat = value;
            }
        }
        public string WinLiveLink
        {
            get { return m_WinLiveLink; }
            set { m_WinLiveLink = value; }
        }
        #endregion

        #region IOnlineAlbumBDJContentEditUI Member
        /// <summary>
        /// Requests a content refresh for the given playlist. Unlike RefreshAlbumList, it does not
        /// set m_isRefreshAlbum, so CancelDownLoadCurrentAlbum will not cancel a request started
        /// here.
        /// </summary>
        public void DownLoadCurrentAlbumContent(Bravenia.Model.PlaylistData playlist)
        {
            m_OnlineServiceProxy.RefreshAlbumContent(playlist.AlbumID, playlist.ServiceType);
        }

        /// <summary>
        /// Acts only while a refresh started by RefreshAlbumList is running. It cancels the album
        /// request and detaches both handler sets, so late events from the cancelled request are
        /// not applied to the list.
        /// </summary>
        public void CancelDownLoadCurrentAlbum()
        {
            if (m_isRefreshAlbum)
            {
                m_OnlineServiceProxy.RequestCancel(OnlineServiceCancel.Album);
                m_isRefreshAlbum = false;
                UnInitialAlbumInfoEvent();
                UnInitialAlbumContentsEvent();
            }
        }

        /// <summary>
        /// Does nothing unless an online album is selected. Outside the LoginAlbums state, any
        /// running refresh is cancelled and the album's contents are cleared before the new
        /// request, so enumerated files start from an empty list.
        /// </summary>
        public void RefreshAlbumList()
        {
            if (OnlineAlbumlstGroup.SelectedIndex != -1)
            {
                // Refresh BDJPlaylistGroup for display.
                ReBindingListViewWithRefreshAlbumList();

                if (m_LoginAlbumStat != LoginAlbumStatus.LoginAlbums)
                {
                    CancelDownLoadCurrentAlbum();

                    m_SelectedPlayList.ContentsData.Clear();
                    borderNoContent.Visibility = Visibility.Collapsed;
                    // 刷新前无内容时,响应数据变为实际内容时,显示为实际内容.
                    ListViewChangeWithOnlineAlbum();
                }

                // disable menu before refresh album.
                this.SetMenuEnableStateforOnlineAblum(false);

                // The request runs with menus disabled. m_isRefreshAlbum marks it as cancellable
                // by CancelDownLoadCurrentAlbum.
                m_OnlineServiceProxy.RefreshAlbumContent(m_SelectedPlayList.AlbumID, m_SelectedPlayList.ServiceType);
                m_isRefreshAlbum = true;
            }
        }
        #region Album info --

        /// <summary>
        /// Subscribes the album-info phase handlers. EndAlbumInfo later removes them and subscribes
        /// the contents handlers instead.
        /// </summary>
        private void InitialAlbumInfoEvent()
        {
            //Messenger
            m_OnlineAlbumManage.EnumerateWorking += new EnumerateWorkingEventHandler(EnumerateAlbumInfo);
            m_OnlineAlbumManage.StartedWorking += new StartedWorkingEventHandler(StartAlbumInfo);
            m_OnlineAlbumManage.CompletedWorking += new CompletedWorkingEventHandler(CompeletedAlbumInfo);
            m_OnlineAlbumManage.CancelWorking += new CancelWorkingEventHandler(CancelAlbumInfo);
            m_OnlineAlbumManage.ErrorWorking += new ErrorWorkingEventHandler(ErrorAlbumInfo);
            m_OnlineAlbumManage.EndWorking += new EndWorkingEventHandler(EndAlbumInfo);
        }

        /// <summary>
        /// Each removal uses a new delegate for the same target and method, which C# delegate
        /// equality matches to the earlier subscription.
        /// </summary>
        private void UnInitialAlbumInfoEvent()
        {
            //Messenger
            m_OnlineAlbumManage.EnumerateWorking -= new EnumerateWorkingEventHandler(EnumerateAlbumInfo);
            m_OnlineAlbumManage.StartedWorking -= new StartedWorkingEventHandler(StartAlbumInfo);
            m_OnlineAlbumManage.CompletedWorking -= new CompletedWorkingEventHandler(CompeletedAlbumInfo);
            m_OnlineAlbumManage.CancelWorking -= new CancelWorkingEventHandler(CancelAlbumInfo);
            m_OnlineAlbumManage.ErrorWorking -= new ErrorWorkingEventHandler(ErrorAlbumInfo);
            m_OnlineAlbumManage.EndWorking -= new EndWorkingEventHandler(EndAlbumInfo);
        }

        /// <summary>
        /// Starting in the LoginAlbums state switches to SkipAlbum, so the enumerate and start
        /// handlers ignore this run. The contents handlers are detached so that only the info
        /// handlers receive events.
        /// </summary>
        private void BeginAlbumInfo(object sender, EventArgs e)
        {
            if (m_LoginAlbumStat == LoginAlbumStatus.LoginAlbums)
            {
                m_LoginAlbumStat = LoginAlbumStatus.SkipAlbum;
            }
            InitialAlbumInfoEvent();
            UnInitialAlbumContentsEvent();
        }

        /// <summary>
        /// Runs only in the Unkonwn state. When the reported album's URL equals the selected
        /// playlist's AlbumID, the playlist takes its HTML page address. For the WindowsLive
        /// service an empty address is replaced by m_WinLiveLink.
        /// </summary>
        private void StartAlbumInfo(object sender, DataEventArgs<object> e)
        {
            if (m_LoginAlbumStat != LoginAlbumStatus.Unkonwn)
                return;

            OnlineAlbumProperty album = e.Data as OnlineAlbumProperty;
            if (album != null)
            {
                if (m_SelectedPlayList == null)
                    return;

                if (album.URL == m_SelectedPlayList.AlbumID)
                {
                    m_SelectedPlayList.AlbumUrl = album.HtmlURL;
                    if ((album.Type == ServiceType.WindowsLive) && string.IsNullOrEmpty(album.HtmlURL))
                    {
                        m_SelectedPlayList.AlbumUrl = m_WinLiveLink;
                    }
                }
            }
        }

        private void CompeletedAlbumInfo(object sender, DataEventArgs<object> e)
        {
            UpdateCompeletedAlbumInfo();
        }

        private void CancelAlbumInfo(object sender, DataEventArgs<object> e)
        {
        }

        /// <summary>
        /// In SkipAlbum, the no-info message is queued asynchronously at most once and the error is
        /// otherwise dropped. In other states the error is shown once as a reloadable single-album
        /// error, on the UI thread.
        /// </summary>
        private void ErrorAlbumInfo(object sender, DataErrorEventArgs e)
        {
            if (m_LoginAlbumStat == LoginAlbumStatus.SkipAlbum)
            {
                if (m_isNeedShowNoContentInfo)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowNoGetAlbumInfoError(ShowNoGetAlbumInfoError));
                }
                m_isNeedShowNoContentInfo = false;
                return;
            }
            if (Dispatcher.CheckAccess())
            {
                // The handler unsubscribes itself before showing the message, so later errors from
                // the same run do not open further messages.
                m_OnlineAlbumManage.ErrorWorking -= new ErrorWorkingEventHandler(this.ErrorAlbumInfo);

                e.AlbumCount = 1;
                e.IsReload = true;
                m_BraveniaBaseUI.ShowMessageWithOnlineAlbume(e);
            }
            else
            {
                // Invoke blocks the calling thread until the UI thread has handled the error. The
                // sender and e are passed through as the handler's two arguments.
                this.Dispatcher.Invoke(DispatcherPriority.Send, new ErrorWorkingEventHandler(ErrorAlbumInfo), sender, new object[] { e });
            }
        }

        /// <summary>
        /// Ends the info phase: the info handlers are swapped for the contents handlers, and the
        /// state becomes RefreshAlbum, so the info handlers' state checks no longer match Unkonwn
        /// or SkipAlbum.
        /// </summary>
        private void EndAlbumInfo(object sender, EventArgs e)
        {
            UnInitialAlbumInfoEvent();
            InitialAlbumContentsEvent();

            m_LoginAlbumStat = LoginAlbumStatus.RefreshAlbum;
        }

        /// <summary>
        /// Loads the selected playlist's contents into the list and updates the title duration.
        /// Play is enabled only if the list has at least one item.
        /// </summary>
        private void UpdateCompeletedAlbumInfo()
        {
            if (Dispatcher.CheckAccess())
            {
                if (m_SelectedPlayList != null)
                {
                    GetListViewData(m_SelectedPlayList.ContentsData);
                    TitleDuration();

                    if (lstImageView.Items.Count > 0)
                    {
                        PlayListPlay.IsEnabled = true;
                        m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPlayMenu, true);
                    }
                    else
                    {
                        PlayListPlay.IsEnabled = false;
                        m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPlayMenu, false);
                    }
                }
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new UpdateCompeletedAlbumInfoDelegate(UpdateCompeletedAlbumInfo));
            }
        }

        private void EnumerateAlbumInfo(object sender, DataEventArgs<object> e)
        {
            // Skipped albums add nothing to the list.
            if (m_LoginAlbumStat == LoginAlbumStatus.SkipAlbum)
                return;

            if (Dispatcher.CheckAccess())
            {
                if (OnlineAlbumlstGroup.SelectedIndex != -1)
                {
                    OnlineFileProperty file = e.Data as OnlineFileProperty;
                    if (file != null)
                    {
                        // Each enumerated file gets the dummy image as its placeholder before
                        // being appended to the selected album.
                        file.Dummy = ImageSourceManage.GetSource(IMAGE_DUMMY_ID);
                        m_editor.AddOnlineContentsOneByOne(m_SelectedPlayList, file);
                    }
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EnumerateWorkingEventHandler(EnumerateAlbumInfo), sender, new object[] { e });
            }
        }

        #endregion

        #region Album contents --
        /// <summary>
        /// Subscribes the contents-phase handlers. CompeletedAlbumContents removes them when the
        /// contents download finishes.
        /// </summary>
        private void InitialAlbumContentsEvent()
        {
            m_OnlineAlbumManage.EnumerateWorking += new EnumerateWorkingEventHandler(EnumerateAlbumContents);
            m_OnlineAlbumManage.StartedWorking += new StartedWorkingEventHandler(StartAlbumContents);
            m_OnlineAlbumManage.CompletedWorking += new CompletedWorkingEventHandler(CompeletedAlbumContents);
            m_OnlineAlbumManage.CancelWorking += new CancelWorkingEventHandler(CancelAlbumContents);
        }

        private void UnInitialAlbumContentsEvent()
        {
            m_OnlineAlbumManage.EnumerateWorking -= new EnumerateWorkingEventHandler(EnumerateAlbumContents);
            m_OnlineAlbumManage.StartedWorking -= new StartedWorkingEventHandler(StartAlbumContents);
            m_OnlineAlbumManage.CompletedWorking -= new CompletedWorkingEventHandler(CompeletedAlbumContents);
            m_OnlineAlbumManage.CancelWorking -= new CancelWorkingEventHandler(CancelAlbumContents);
        }

        private void StartAlbumContents(object sender, DataEventArgs<object> e)
        {
        }

        private void CompeletedAlbumContents(object sender, DataEventArgs<object> e)
        {
            UnInitialAlbumContentsEvent();
        }

        /// <summary>
        /// Appends each downloaded file to the selected album on the UI thread. Files from a failed
        /// download get the failed image first.
        /// </summary>
        private void EnumerateAlbumContents(object sender, DataEventArgs<object> e)
        {
            if (Dispatcher.CheckAccess())
            {
                if (OnlineAlbumlstGroup.SelectedIndex != -1)
                {
                    OnlineFileProperty file = e.Data as OnlineFileProperty;
                    if (file != null)
                    {
                        if (file.IsFailedDownload == true)
                        {
                            file.Dummy = ImageSourceManage.GetSource(IMAGE_FAILED_ID);
                        }

                        // When AddOnlineContentsOneByOne returns false, the entry already at
                        // file.CurrentIndex in the album gets the failed image as its thumbnail.
                        // An index outside ContentsData is swallowed by the empty catch.
                        if (!m_editor.AddOnlineContentsOneByOne(m_SelectedPlayList, file))
                        {
                            try
                            {
                                MediaFileProperty _file = m_SelectedPlayList.ContentsData[file.CurrentIndex];
                                if (_file != null)
                                    _file.ThumbNail = ImageSourceManage.GetSource(IMAGE_FAILED_ID);
                            }
                            catch { }
                        }
                    }
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EnumerateWorkingEventHandler(EnumerateAlbumContents), sender, new object[] { e });
            }
        }

        private void ErrorAlbumContents(object sender, DataErrorEventArgs e)
        {
        }

        private void CancelAlbumContents(object sender, DataEventArgs<object> e)
        {
        }
        #endregion

        #endregion

        private void OnAlbumDelete_Click(object sender, EventArgs e)
        {
            OnPlayListDelete();
        }

        /// <summary>
        /// Requests thumbnails for the full index range of the selected BDJ playlist and, if the
        /// tray is shown, for the tray collection. For an empty collection the end index passed is
        /// -1.
        /// </summary>
        public void RefreshThumbnail()
        {
            if (BDJPlaylistGroup.SelectedIndex != -1)
            {
                m_editor.GetImageThumbnail(m_SelectedPlayList, 0, m_SelectedPlayList.ContentsData.Count - 1);
            }

            if (m_TrayIsSelected)
                m_editor.GetImageThumbnail(null, 0, m_TrayDataCollection.Count - 1);
        }

        /// <summary>
        /// 刷新前无内容时,响应数据变为实际内容时,显示为实际内容.
        /// </summary>
        public void ListViewChangeWithOnlineAlbum()
        {
            // Setting DisplayModeChanged before ResponseDataChanged makes the displayer treat the
            // new data as a display change.
            m_ListViewDisplayer.DisplayModeChanged = true;
            m_ListViewDisplayer.ResponseDataChanged();
        }
    }
}
