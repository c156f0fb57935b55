/*
 * Drives the online-album side of the content edit dialog, along with a set of its window and
 * input handlers. An album refresh asks the online service proxy for an album's contents. The
 * m_OnlineAlbumManage events then go to one of two handler sets: album-info handlers, which fill
 * the selected playlist with placeholder items and its web URL, and album-contents handlers, which
 * mark failed downloads with a failure image. Begin and end handlers swap the sets and move
 * m_LoginAlbumStat between LoginAlbums, SkipAlbum and RefreshAlbum. Several handlers raised off
 * the UI thread re-invoke themselves through the Dispatcher.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Bravenia.UI.ctdeControl;
using Bravenia.UI.ctdeDefinition;
using System.ComponentModel.Design;
using System.Windows.Ink;
using Bravenia.Utility;
using System.Windows.Interop;
using System.Windows.Input.StylusPlugIns;
using Bravenia.Model;
namespace Bravenia.UI.Base
{
	/// <summary>
	/// Interaction logic for BDJContentEditDialog.xaml
	/// </summary>
	public partial class BDJContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
	{
        #region Public Functions
        #region Butun event

        private void OnWrapPanelSizeChanged(object sender, EventArgs e)
        {
            // Passes the image list view along, so the shared ContentEditBase handles the wrap
            // panel's size change for it.
            m_ContentEditBase.OnWrapPanelSizeChanged(sender, lstImageView);
        }

        public void SetComboBoxDefault()
        {
            // Resets the sort combo box to the SortMenu item. The playlist and editor switch to
            // manual sorting only when a BDJ playlist is selected; with no selection, only the
            // combo box changes.
            SortComboBox.SelectedItem = SortMenu;            
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData selectPlayList = null;
                // The as-cast gives null for a selected item that is not PlaylistData, and then
                // only the editor's sort type is set.
                selectPlayList = BDJPlaylistGroup.SelectedItem as PlaylistData;
                if (selectPlayList != null)
                {
                    selectPlayList.SType = SortType.MANUAL;
                }
                m_editor.SetAutoSortType(SortType.MANUAL);
            }
        }

        private void OnOnlineAlbumAdd(object sender, EventArgs e)
        {
            // Checks the online album toggle before asking the base UI to switch to its online
            // album view.
            OnlineAlbumlstToggleBtn.IsChecked = true;
            m_TemujinBaseUI.ChangeUI(TemujinChildrenUIType.OnlineAlbum, null);
        }

        private void OnClickToLivePage(object sender, EventArgs e)
        {
            // The executable path is rebuilt on every click from the Program Files folder plus
            // ONLINE_IE_PATH.
            m_IEPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + ONLINE_IE_PATH;            
            if (m_SelectedPlayList != null)
            {
                if (!string.IsNullOrEmpty(m_SelectedPlayList.AlbumUrl))
                {
                    // The URL is passed as one quoted argument. Any double quote inside it becomes
                    // %22 so it cannot end the quoting early; for example, a"b is passed as
                    // "a%22b".
                    Process.Start(m_IEPath, "\"" + m_SelectedPlayList.AlbumUrl.Replace("\"", "%22") + "\"");
                }
                else
                {
                    // An album with no URL yet gets an error message box instead of a started
                    // process. With no selected playlist, nothing happens at all.
                    string back = m_stringLoader.GetString(BDJContentEditDialog.OA_ERROR_Album_UnTaken_P);
                    ShowMessageBox(back, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private void SetMenuEnableStateforOnlineAblum(bool enableState)
        {
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.MovieCoverTitleSetting, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SlideShowCoverTitleSetting, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BGM, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SetRecordedDate, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ChangeRecordedDate, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Set3D, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ChangeSbSappearanceMethodTo3D, enableState);
            // Order menu items are disabled whatever enableState is, and the Refresh item below is
            // always enabled. A refresh therefore stays available while the other album actions
            // are locked.
            SetMenuOrderEnableState(false);
            btnDeleteContent.IsEnabled = enableState;
            PlayListPlay.IsEnabled = enableState;
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OnlineAlbum_XBLOG, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OnlineAlbum_PICASA, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OnlineAlbum_FLICKR,enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OnlineAlbum_WINLIVE, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OnlineAlbum_Delete, enableState);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OnlineAlbum_Refresh, true);
        }

        // Will be called by base ui.
        public void ShowPlaylistAfterFileAddFinish(string playlistName, FileType addedContentType)
		{
            // m_NeedKeepSelection is a one-shot flag: when it is set, this call only clears it and
            // leaves the current playlist selection untouched.
            if (m_NeedKeepSelection)
            {
                m_NeedKeepSelection = false;
                return;
            }
            if (addedContentType == FileType.BDJ)
            {
                // BDJ content is shown in the BDJ playlist group.
                m_ContentEditBase.ShowCurrentPlayList(BDJPlaylistGroup, playlistName, lstImageView);
            }
            else if (addedContentType == FileType.PICASA || addedContentType == FileType.FLICKR || addedContentType == FileType.XBLOG)
            {
                // Only PICASA, FLICKR and XBLOG are handled here; other types do nothing. When
                // ShowCurrentPlayList returns false, the add-mode menu is updated for the selected
                // playlist and the album list is refreshed.
                if (!m_ContentEditBase.ShowCurrentPlayList(OnlineAlbumlstGroup, playlistName, lstImageView))
                {
                    SetAddModelMenuStata(m_SelectedPlayList);
                    RefreshAlbumList();
                }
            }
		}

        /// <summary>
        /// Lets ErrorAlbumInfo queue the no-content check once; that handler clears the flag after
        /// its first SkipAlbum error.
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
        /// State read by the album event handlers. StartAlbumInfo acts only in LoginAlbums,
        /// EnumerateAlbumInfo and ErrorAlbumInfo branch on SkipAlbum, and EndAlbumInfo sets
        /// RefreshAlbum.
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

        /// <summary>
        /// Reads and writes go straight to the base UI, so the link is shared with it.
        /// StartAlbumInfo uses it as the fallback URL for Windows Live albums.
        /// </summary>
        public string WinLiveLink
        {
            get
            {
                return m_TemujinBaseUI.WinLiveLink;
            }
            set
            {
                m_TemujinBaseUI.WinLiveLink = value;
            }
        }

        #region IOnlineAlbumBDJContentEditUI Members
        public void DownLoadCurrentAlbumContent(PlaylistData playlist)
        {
            // Starts a content refresh for the given playlist's album without setting
            // m_isRefreshAlbum, so CancelDownLoadCurrentAlbum does not cancel a download started
            // here.
            m_OnlineServiceProxy.RefreshAlbumContent(playlist.AlbumID, playlist.ServiceType);
        }

        public void CancelDownLoadCurrentAlbum()
        {
            // Cancelling only happens for a refresh started by RefreshAlbumList; otherwise the
            // call does nothing.
            if (m_isRefreshAlbum)
            {
                m_OnlineServiceProxy.RequestCancel(OnlineServiceCancel.SERVICECANCEL_SERVICE);
                m_isRefreshAlbum = false;
                // Both handler sets are detached, so events arriving after the cancel cannot add
                // items to the list.
                UnInitialAlbumInfoEvent();
                UnInitialAlbumContentsEvent();
            }
        }

        public void RefreshAlbumList()
        {
            // With no online album selected (index -1), nothing is refreshed.
            if (OnlineAlbumlstGroup.SelectedIndex != -1)
            {
                ReBindingListViewWithRefreshAlbumList();
                // Outside the LoginAlbums state, the running download is cancelled and the old
                // items are dropped first, so the new enumeration starts from an empty list.
                // Hidden hides the no-content border but keeps its layout space.
                if (m_LoginAlbumStat != LoginAlbumStatus.LoginAlbums)
                {
                    CancelDownLoadCurrentAlbum();
                    m_SelectedPlayList.ContentsData.Clear();

                    borderNoContent.Visibility = Visibility.Hidden;
                    ListViewChangeWithOnlineAlbum();
                }
                
                // Album menus stay disabled during the refresh; UpdateCompeletedAlbumInfo
                // re-enables Play once the list has items.
                SetMenuEnableStateforOnlineAblum(false);
                // When the proxy cannot provide the album's service, no refresh starts and the
                // no-content border is shown instead.
                if (OnlineServiceProxy.GetInstance().GetService(m_SelectedPlayList.ServiceType))
                {
                    m_OnlineServiceProxy.RefreshAlbumContent(m_SelectedPlayList.AlbumID, m_SelectedPlayList.ServiceType);
                    m_isRefreshAlbum = true;
                }
                else
                {
                    borderNoContent.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region ICategoryBDJEditUI Members
        /// <summary>
        /// Attaches the album-info handler set. UnInitialAlbumInfoEvent must mirror it exactly:
        /// removing a new delegate instance works only because delegates to the same method on the
        /// same target compare equal.
        /// </summary>
        private void InitialAlbumInfoEvent()
        {
            m_OnlineAlbumManage.EnumerateWorking += new EnumerateWorkingEventHandler(EnumerateAlbumInfo);
            m_OnlineAlbumManage.StartedWorking += new StartedWorkingEventHandler(StartAlbumInfo);
            m_OnlineAlbumManage.CompletedWorking += new CompletedWorkingEventHandler(CompeletedAlbumInfo);
            m_OnlineAlbumManage.CancelWorking += new CancelWorkingEventHandler(CancelAlbumInfo);
            m_OnlineAlbumManage.ErrorWorking += new ErrorWorkingEventHandler(ErrorAlbumInfo);
            m_OnlineAlbumManage.EndWorking += new EndWorkingEventHandler(EndAlbumInfo);
        }

        private void UnInitialAlbumInfoEvent()
        {
            m_OnlineAlbumManage.EnumerateWorking -= new EnumerateWorkingEventHandler(EnumerateAlbumInfo);
            m_OnlineAlbumManage.StartedWorking -= new StartedWorkingEventHandler(StartAlbumInfo);
            m_OnlineAlbumManage.CompletedWorking -= new CompletedWorkingEventHandler(CompeletedAlbumInfo);
            m_OnlineAlbumManage.CancelWorking -= new CancelWorkingEventHandler(CancelAlbumInfo);
            m_OnlineAlbumManage.ErrorWorking -= new ErrorWorkingEventHandler(ErrorAlbumInfo);
            m_OnlineAlbumManage.EndWorking -= new EndWorkingEventHandler(EndAlbumInfo);
        }
        /// <summary>
        /// Starts the album-info phase. A LoginAlbums state becomes SkipAlbum, the info handlers
        /// are attached and the contents handlers detached, so one set reacts to the manager's
        /// events.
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

        private void StartAlbumInfo(object sender, DataEventArgs<object> e)
        {
            // Outside LoginAlbums, the album's properties are ignored.
            if (m_LoginAlbumStat != LoginAlbumStatus.LoginAlbums)
            {
                return;
            }

            OnlineAlbumProperty albumProperty = e.Data as OnlineAlbumProperty;
            if (albumProperty != null)
            {
                if (m_SelectedPlayList == null)
                {
                    return;
                }

                // The incoming album is matched to the selected playlist by comparing its URL with
                // the playlist's AlbumID; other albums are ignored.
                if (albumProperty.URL == m_SelectedPlayList.AlbumID)
                {
                    m_SelectedPlayList.AlbumUrl = albumProperty.HtmlURL;
                    // A Windows Live album with no HTML URL falls back to the base UI's
                    // WinLiveLink, so OnClickToLivePage still has a URL to open.
                    if (albumProperty.Type == ServiceType.WINDOWSLIVE && string.IsNullOrEmpty(albumProperty.HtmlURL))
                    {
                        m_SelectedPlayList.AlbumUrl = m_TemujinBaseUI.WinLiveLink;
                    }
                }
            }            
        }

        private void CompeletedAlbumInfo(object sender, DataEventArgs<object> e)
        {
            // Completion work is done in UpdateCompeletedAlbumInfo, which handles the move to the
            // UI thread.
            UpdateCompeletedAlbumInfo();
        }

        private void CancelAlbumInfo(object sender, DataEventArgs<object> e)
        {
        }

        private void ErrorAlbumInfo(object sender, DataErrorEventArgs e)
        {
            // In SkipAlbum the error is not shown as a message. Instead, the no-content check is
            // queued asynchronously at most once, since the flag is cleared after the first such
            // error.
            if (m_LoginAlbumStat == LoginAlbumStatus.SkipAlbum)
            {
                if (m_isNeedShowNoContentInfo)
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowNoGetAlbumInfoError(ShowNoGetAlbumInfoError));
                }
                m_isNeedShowNoContentInfo = false;
                return;
            }

            if (this.Dispatcher.CheckAccess())
            {
                // This handler detaches itself before reporting, so later errors do not raise more
                // messages. The event args are marked as one album and as a reload before they go
                // to the base UI.
                m_OnlineAlbumManage.ErrorWorking -= new ErrorWorkingEventHandler(ErrorAlbumInfo);
                e.AlbumCount = 1;
                e.IsReload = true;
                m_TemujinBaseUI.ShowMessageWithOnlineAlbume(e);
            }
            else
            {
                // Off the UI thread, the handler re-invokes itself synchronously with the same
                // arguments, so the branch above runs on the UI thread.
                this.Dispatcher.Invoke(DispatcherPriority.Send, new ErrorWorkingEventHandler(ErrorAlbumInfo), sender, e);
            }
        }

        /// <summary>
        /// Ends the album-info phase by swapping in the contents handler set and moving the state
        /// to RefreshAlbum.
        /// </summary>
        private void EndAlbumInfo(object sender, EventArgs e)
        {
            UnInitialAlbumInfoEvent();
            InitialAlbumContentsEvent();
            m_LoginAlbumStat = LoginAlbumStatus.RefreshAlbum;
        }

        private void UpdateCompeletedAlbumInfo()
        {
            if (this.Dispatcher.CheckAccess())
            {
                // GetListViewData fills the list from the selected playlist's contents, then
                // TitleDuration runs. Play is enabled only when the list has at least one item.
                if (m_SelectedPlayList != null)
                {
                    GetListViewData(m_SelectedPlayList.ContentsData);

                    TitleDuration();

                    if (lstImageView.Items.Count > 0)
                    {
                        PlayListPlay.IsEnabled = true;
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, true);
                    }
                    else
                    {
                        PlayListPlay.IsEnabled = false;
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, false);
                    }
                }
            }
            else
            {
                // Re-invoked synchronously on the UI thread, since the list view and buttons are
                // UI objects.
                this.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateCompeletedAlbumInfoDelegate(UpdateCompeletedAlbumInfo));
            }
        }

        private void EnumerateAlbumInfo(object sender, DataEventArgs<object> e)
        {
            // In SkipAlbum, enumerated items are dropped.
            if (m_LoginAlbumStat == LoginAlbumStatus.SkipAlbum)
            {
                return;
            }

            if (this.Dispatcher.CheckAccess())
            {
                if (OnlineAlbumlstGroup.SelectedIndex != -1)
                {
                    // Each enumerated file gets the dummy image and is added to the selected
                    // playlist one at a time, so the list shows placeholders until real thumbnails
                    // arrive. Data that is not an OnlineFileProperty is ignored.
                    OnlineFileProperty onlineInfo = e.Data as OnlineFileProperty;
                    if (onlineInfo != null)
                    {
                        onlineInfo.Dummy = ImageSourceManage.GetSource(IMAGE_DUMMY_ID);                        
                        m_editor.AddOnlineContentsOneByOne(m_SelectedPlayList, onlineInfo);
                    }
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EnumerateWorkingEventHandler(EnumerateAlbumInfo), sender, e);
            }
        }

        /// <summary>
        /// Attaches the contents handlers. UnInitialAlbumContentsEvent removes the same four, and
        /// CompeletedAlbumContents calls it when the contents run ends.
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
            // Detaching on completion stops further contents events from changing the playlist.
            UnInitialAlbumContentsEvent();
        }

        private void EnumerateAlbumContents(object sender, DataEventArgs<object> e)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (OnlineAlbumlstGroup.SelectedIndex != -1)
                {
                    OnlineFileProperty onlineInfo = e.Data as OnlineFileProperty;
                    if (onlineInfo != null)
                    {
                        // A file whose download failed gets the failure image before it is added.
                        if (onlineInfo.IsFailedDownload)
                        {
                            onlineInfo.Dummy = ImageSourceManage.GetSource(IMAGE_FAILED_ID);
                        }
                        
                        // When the editor does not accept the item, the existing entry at the
                        // item's CurrentIndex gets the failure image instead. Any exception from
                        // that lookup, such as an index outside ContentsData, is discarded and the
                        // item is skipped.
                        if (!m_editor.AddOnlineContentsOneByOne(m_SelectedPlayList, onlineInfo))
                        {
                            try
                            {
                                MediaFileProperty property = m_SelectedPlayList.ContentsData[onlineInfo.CurrentIndex];
                                if (property != null)
                                {
                                    property.ThumbNail = ImageSourceManage.GetSource(IMAGE_FAILED_ID);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            else
            {
                // Uses the same synchronous re-invoke as the other handlers, so ContentsData is
                // changed only on the UI thread.
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EnumerateWorkingEventHandler(EnumerateAlbumContents), sender, e);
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
        #endregion

        private void OnAlbumDelete_Click(object sender, EventArgs e)
        {
            // The album delete button uses the common playlist delete path.
            OnPlayListDelete();
        }

        /// <summary>
        /// サムネイル取得
        /// </summary>
        public void RefreshThumbnail()
        {
            // Thumbnails are requested for the range 0 to Count - 1. With 5 items that is 0 to 4;
            // with an empty list, 0 to -1 is passed to GetImageThumbnail.
            if (BDJPlaylistGroup.SelectedIndex != -1)
            {
                m_editor.GetImageThumbnail(m_SelectedPlayList, 0, m_SelectedPlayList.ContentsData.Count - 1);
            }
            // The tray is refreshed separately, with null as the playlist and the tray's own
            // count.
            if (m_TrayIsSelected)
            {
                m_editor.GetImageThumbnail(null, 0, m_TrayDataCollection.Count - 1);
            }
        }

        #region private functions

        public void ListViewChangeWithOnlineAlbum()
        {
        }
        
        public void ShowNoGetAlbumInfoError()
        {
            // BDJ playlists never change this border. For online albums it is shown only when no
            // contents arrived; Collapsed, unlike Hidden, gives its layout space back.
            if (m_SelectedPlayList != null && m_SelectedPlayList.Type != FileType.BDJ)
            {
                if (m_SelectedPlayList.ContentsData.Count == 0)
                {
                    borderNoContent.Visibility = Visibility.Visible;
                }
                else
                {
                    borderNoContent.Visibility = Visibility.Collapsed;
                }
            }
        }

        public void HideNoGetAlbumInfoError()
        {
            borderNoContent.Visibility = Visibility.Collapsed;
        }

        internal void SetWindowTitle(string projectName, bool isAddMode)
        {
            // The incoming isAddMode value is replaced: add mode depends only on the base UI's
            // startup type being VCDE.
            isAddMode = false;

            if (m_TemujinBaseUI.BaseUIStartupType == StartAppType.VCDE)
                isAddMode = true;

            string title = string.Empty;
            // A non-empty project name always gives the normal title. Add mode is considered only
            // without a name, and an empty ADD_MODEL string leaves the title empty.
            if (!string.IsNullOrEmpty(projectName))
            {
                title = m_stringLoader.GetString(BDJContentEditDialog.TITLE_NORMAL);
            }
            else if (isAddMode)
            {
                string modelStr = m_stringLoader.GetString(BDJContentEditDialog.ADD_MODEL);
                if (!string.IsNullOrEmpty(modelStr))
                {
                    title = string.Format(m_stringLoader.GetString(BDJContentEditDialog.TITLE_ADD_MODEL), modelStr);
                }
            }

            // An empty title leaves the current Title unchanged.
            if (!string.IsNullOrEmpty(title))
            {
                Title = title;
            }
        }

        /// <summary>
        /// Form closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClosedMainWindow(object sender, EventArgs e)
        {
            // Before the window goes, the selection is reset to the first BDJ playlist, or else to
            // the first online album.
            if (BDJPlaylistGroup != null && BDJPlaylistGroup.Items.Count > 0)
            {
                BDJPlaylistGroup.SelectedIndex = 0;
            }
            else if (OnlineAlbumlstGroup != null && OnlineAlbumlstGroup.Items.Count > 0)
            {
                OnlineAlbumlstGroup.SelectedIndex = 0;
            }

            if (m_TemujinBaseUI != null)
            {
                // Handlers on the base UI and on the disc space border are detached so the closed
                // dialog is not called back. The dialog is also handed to the editor's
                // DelFileAddInfoIf.
                m_TemujinBaseUI.IsUndoEnableChangedEvent -= OnIsUndoEnableChanged;
            }

            m_editor.DelFileAddInfoIf(this);

            if (DiscSpaceBorder != null)
            {
                DiscSpaceBorder.SizeChanged -= DiscSpaceBorder_SizeChanged;
            }
        }

		/// <summary>
		/// Mouse left clicked at UI
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseLeftButtonDownMainUI(object sender, MouseEventArgs e)
		{
                // While a playlist name is being edited, a click on the selected item but outside
                // its text box is swallowed so editing continues. Any other click commits the edit
                // through UpdateEditPlayListName.
                if (IsMouseOverCurSelectedPlaylistItem() && m_IsTextBoxEditing)
                {
                    TextBox cur = this.FindSpecElementInSpecControl<TextBox>(GetCurSelectedPlaylistItem());
                    if (cur == null || !m_ContentEditBase.IsMouseOverItem(cur))
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    UpdateEditPlayListName();
                }

            // Where the press happened decides what Delete removes: a press in the list box marks
            // playlists, a press in the list view marks contents.
            if (m_MouseIsInListBox)
            {
                m_playlistDelete = true;
            }
            else
            {
                m_playlistDelete = false;
            }

            if (m_MouseIsInListview)
            {
                m_contentDelete = true;
            }
            else
            {
                m_contentDelete = false;
            }
		}

		/// <summary>
		/// Checked at PlaylistTogBtn
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCheckedPlaylistTogBtn(object sender, RoutedEventArgs e)
        {
            // When the toggle is checked with playlists present but none selected, the first one
            // is selected.
            if (BDJPlaylistGroup != null && BDJPlaylistGroup.Items.Count > 0
                 && BDJPlaylistGroup.SelectedIndex == -1)
            {
                BDJPlaylistGroup.SelectedIndex = 0;
            }
		}

		/// <summary>
		/// Click Undo button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickUndo(object sender, RoutedEventArgs e)
		{
			Undo();
		}
        /// <summary>
        /// Click Redo button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickRedo(object sender, RoutedEventArgs e)
        {
            Redo();
        }

		/// <summary>
		/// Press cut key button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickCut(object sender, RoutedEventArgs e)
		{
            // Cut acts only when no name is being edited, so cutting while a name is being
            // edited does not remove contents.
            if (!m_IsTextBoxEditing && !m_EditBoxOfListAreaIsEditing)
            {
                OnContentsCut();
            }
		}
		
		/// <summary>
		/// Click copy
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickCopy(object sender, RoutedEventArgs e)
		{
            OnContentsCopy();
		}

		/// <summary>
		/// Click the paste
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickPaste(object sender, RoutedEventArgs e)
		{
            OnContentsPaste();
		}

		/// <summary>
		/// Select all
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickSelectAll(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Press button delete
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPressDeleteAccessKey(object sender, RoutedEventArgs e)
		{
            OnDeletePlayListOrContent();
		}

        /// <summary>
        /// Rename
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenamePlaylistItem(object sender, RoutedEventArgs e)
        {
            OnPlayListItemRename(true);
        }
		/// <summary>
		/// Press key down
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreviewKeyDownPlaylistTogBtn(object sender, KeyEventArgs e)
		{
            // Arrow keys act only without modifiers, on the first press rather than auto-repeat,
            // and with at least one playlist. Right checks the toggle and Left unchecks it.
            if (PlaylistToggleBtn != null && BDJPlaylistGroup != null
                && BDJPlaylistGroup.Items.Count > 0 && !e.IsRepeat && e.IsDown
                && e.KeyboardDevice.Modifiers == ModifierKeys.None)
			{
				switch (e.Key)
				{
					case Key.Right:
						e.Handled = true;
                        PlaylistToggleBtn.IsChecked = true;
						break;
					case Key.Left:
						e.Handled = true;
                        PlaylistToggleBtn.IsChecked = false;
						break;
				}
			}
		}

        /// <summary>
        /// Preview key down at online btn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewKeyDownOnLineTogBtn(object sender, KeyEventArgs e)
        {
            if (OnlineAlbumlstToggleBtn != null && OnlineAlbumlstGroup != null
                && OnlineAlbumlstGroup.Items.Count > 0 && !e.IsRepeat && e.IsDown
                && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                // Up and Down are marked handled with no action, so they do not move focus off the
                // toggle.
                switch (e.Key)
                {
                    case Key.Right:
                        e.Handled = true;
                        OnlineAlbumlstToggleBtn.IsChecked = true;
                        break;
                    case Key.Left:
                        e.Handled = true;
                        OnlineAlbumlstToggleBtn.IsChecked = false;
                        break;
                    case Key.Up:
                        e.Handled = true;                        
                        break;
                    case Key.Down:
                        e.Handled = true;                        
                        break;
                }
            }
        }
        
        /// <summary>
        /// Key override at texbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTextEditPreviewKeyDown(object sender, KeyEventArgs e)
        {
            
        }
		/// <summary>
		/// Clicked ok button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickOKButton(object sender, RoutedEventArgs e)
		{
            // Close is called either way; OnClosingMainWindow checks the name again and cancels
            // the close if it is invalid.
            if (!IsPlaylistNameVaid())
            {
                e.Handled = true;
            }
            Close();
		}

		/// <summary>
		/// Manage Undo key
		/// </summary>
		/// <param name="isUndoEnable"></param>
		private void OnIsUndoEnableChanged(bool isUndoEnable)
		{
			// Kept in step with the base UI through IsUndoEnableChangedEvent, which
			// OnClosedMainWindow detaches.
			UndoButton.IsEnabled = isUndoEnable;
		}


		/// <summary>
		/// Left button clicked at playlist
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseLeftButtonDownListView(object sender, RoutedEventArgs e)
		{
            if (lstImageView != null)
			{
				lstImageView.Focus();
				// The list view takes focus on every click, but the shared base handles the press
				// only on empty area. It is also told whether a name edit is active.
				if (ContentEditBase.IsMouseOverNoItemArea(lstImageView, e))
				{
					m_ContentEditBase.OnMouseLeftButtonDown(lstImageView, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
				}
			}
		}

		/// <summary>
		/// Mouse down at preview.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreviewMouseDownListView(object sender, RoutedEventArgs e)
		{
			// The editing flag is passed so the shared base can treat presses differently while a
			// name is being edited.
			m_ContentEditBase.OnPreviewMouseDown(lstImageView, e as MouseButtonEventArgs, lstImageView, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
		}

		/// <summary>
		/// After loaded listview item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLoadedListView(object sender, RoutedEventArgs e)
		{
			m_ContentEditBase.OnItemContainerLoaded(lstImageView, e);
		}

        private void OnPanenCleanUpChild(System.Windows.Controls.Control changeControl, int childIndex)
        {

        }
   		/// <summary>
		/// Image loaded.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLoadedThumbnailImage(object sender, RoutedEventArgs e)
		{
            // A thumbnail is requested only when the item has none yet, and the item is marked
            // visible first.
            Control content = sender as Control;
            if (content != null)
            {
                MediaFileProperty contentInfo = content.DataContext as MediaFileProperty;
                if (contentInfo != null && contentInfo.ThumbNail == null)
                {
                    contentInfo.IsThumbnailVisible = true;
                    ThumbnailMgr.Instance.GetThumbnail(contentInfo);
                }
            }
		}
		#region close

        /// <summary>
        /// Form closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClosingMainWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The close is cancelled for an invalid playlist name, but the window position is
                // saved either way. Any exception from these steps is discarded, so closing goes
                // on.
                if (!IsPlaylistNameVaid())
                {
                    e.Cancel = true;
                }
				WindowPositionManager.Save(this, PelvovanProject.Blurayv2, TemujinModule.BDJContentEditDialog);
             }
             
            catch (Exception)
            {
            }
        }
        #endregion

		/// <summary>
		/// Click 3D button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickSet3D(object sender, RoutedEventArgs e)
		{
			if (m_ContentEditBase != null)
			{
				// The 3D state is flipped only when the shared base allows it for the list view's
				// current selection: checked becomes unchecked, and the reverse.
				bool enable = m_ContentEditBase.CheckToSbSMenuEnable(lstImageView);
				if (enable)
				{
					bool isChecked = m_ContentEditBase.CheckSbSMenuIsChecked(lstImageView);
					m_ContentEditBase.SetContent2D3D(ThumbnailMgr.Instance, lstImageView, !isChecked);
				}
			}
		}

		/// <summary>
		/// Manage right question
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRotateClockwise(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			ContextMenuContentTurnRight_Click(sender, e);
		}

		/// <summary>
		/// Manage left question
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRotateCounterClockwise(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			ContextMenuContentTurnLeft_Click(sender, e);
		}

		/// <summary>
		/// Mouse key preview.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreMouseWheelNaviListBox(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			// Subtracts the wheel delta from the current offset. At offset 300, a delta of +120
			// (wheel rolled away) gives 180, which moves the list up.
			double val = PlaylistScrollViewer.VerticalOffset;

            if (PlaylistScrollViewer != null && e != null)
			{
				val -= e.Delta;
                PlaylistScrollViewer.ScrollToVerticalOffset(val);
			}
		}

		private void LostKeyboardFocusPLTextBox(object sender, KeyboardFocusChangedEventArgs e)
		{
		}


        /// <summary>
		/// Activated
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnActivatedMainWindow(object sender, EventArgs e)
		{
            // File dropping is turned on whenever the window is activated while the dialog is
            // enabled; deactivation does not turn it off.
            if (IsDialogEnable)
            {
                this.AllowDrop = true;
            }
		}

		/// <summary>
		/// Not call up
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDeactivedMainWindow(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Manage "S" Key
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnAccessKeyPressedSortLable(object sender, AccessKeyPressedEventArgs e)
		{
            if (SortComboBox != null && IsActive && !SortComboBox.IsDropDownOpen)
			{
                // The combo box becomes focusable only for this access key, and
                // OnDropDownClosedSortComboBox makes it non-focusable again.
                SortComboBox.Focusable = true;
                SortComboBox.Focus();
                SortComboBox.IsDropDownOpen = true;
			}
		}

		/// <summary>
		/// Open when drop donw closed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDropDownClosedSortComboBox(object sender, EventArgs e)
		{
            if (SortComboBox != null)
            {
                // After closing, focus goes to the selected list item, selecting the first one if
                // none is selected; with an empty list, focus goes to the OK button.
                // ContainerFromItem returns null for an item without a generated container, and
                // then nothing is focused.
                SortComboBox.Focusable = false;

                if (lstImageView != null && lstImageView.Items.Count > 0)
                {
                    if (lstImageView.SelectedItems.Count == 0)
                        lstImageView.SelectedIndex = 0;

                    ListViewItem item = lstImageView.ItemContainerGenerator.ContainerFromItem(lstImageView.SelectedItem) as ListViewItem;

                    if (item != null)
                        item.Focus();
                }
                else
                    this.OKButton.Focus();
            }
		}

		/// <summary>
		/// Before drop down open.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDropDownOpenedSortComboBox(object sender, EventArgs e)
		{
            // With the first entry selected, focus starts on the SortByTakenTime item.
            if (SortComboBox != null && SortComboBox.SelectedIndex == 0 && SortByTakenTime != null)
			{
                SortByTakenTime.Focus();
			}
		}


		/// <summary>
		/// Does not use it
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreMouseRightDownNaviListBox(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// Draw : Mouse button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreMouseRightButtonUpMainUI(object sender, MouseButtonEventArgs e)
		{
			// Same rule as the left button: while a name is edited, right-button releases on the
			// selected item outside its text box are swallowed. This handler does not commit the
			// edit.
			if (IsMouseOverCurSelectedPlaylistItem() && m_IsTextBoxEditing)
			{
				TextBox cur = this.FindSpecElementInSpecControl<TextBox>(GetCurSelectedPlaylistItem());
				if (cur != null && m_ContentEditBase.IsMouseOverItem(cur))
				{
					return;
				}
				else
				{
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Draw : Mouse down
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreMouseRightButtonDownMainUI(object sender, MouseButtonEventArgs e)
		{
			// Same check as the release handler, but a press anywhere else commits the playlist
			// name edit.
			if (IsMouseOverCurSelectedPlaylistItem() && m_IsTextBoxEditing)
			{
				TextBox cur = this.FindSpecElementInSpecControl<TextBox>(GetCurSelectedPlaylistItem());
				if (cur != null && m_ContentEditBase.IsMouseOverItem(cur))
				{
					return;
				}
				else
				{
					e.Handled = true;
				}
			}
			else
			{
				UpdateEditPlayListName();
			}
		}

        /// <summary>
        /// Change window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiscSpaceBorder_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DiscSpaceDisplayerBorder != null && DiscSpaceBorder != null)
            {
                // The displayer border copies the actual size of DiscSpaceBorder, so both borders
                // stay the same size.
                this.DiscSpaceDisplayerBorder.Height = DiscSpaceBorder.ActualHeight;
                this.DiscSpaceDisplayerBorder.Width = DiscSpaceBorder.ActualWidth;
            }
        }
		#endregion
	}


}
