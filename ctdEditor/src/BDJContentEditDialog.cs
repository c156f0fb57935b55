/*
 * Pastes cut or copied media into the selected BDJ playlist, opens content and playlist previews,
 * and creates, renames and deletes playlists in this partial dialog class. It also keeps menu
 * items and buttons enabled or disabled to match the current selection. Paste reads cut state
 * (m_CutPasteContents, m_PlayListCutedFrom, m_ContentsIsCutedFromPlayList) and copy state
 * (m_CopyPasteContentsArrayList, m_ContentsTypeSource, m_ContentsIsCopied) that are set elsewhere.
 * It filters that input through m_ContentEditBase and then hands the result to m_editor. Previews
 * pass either an ArrayList of a start index followed by every list item, or an OnlineSource, to
 * m_TemujinBaseUI.ChangeUI, usually queued through the Dispatcher at Send priority. The paste,
 * create, rename and delete paths each call ResetUndoRedoState after they change data.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Data;
using System.Windows.Threading;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.ctdeControl;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Microsoft.VisualBasic;
using System.Windows.Media.Animation;
using System.Linq;
using Bravenia.Model;

namespace Bravenia.UI.Base  
{
    public partial class BDJContentEditDialog
    {
        /// <summary>
        /// Runs the cut branch and then the copy branch as two independent checks, so both run in
        /// one call when both flags are set. Afterwards it enables or disables the sort and play
        /// controls according to whether lstImageView still has items. Every early return also
        /// skips that final menu refresh, and any exception is caught and discarded.
        /// </summary>
        public void OnContentsPaste()
        {
            try
            {
                bool isOver = false;

                // A BDJ playlist must be selected, because both branches paste into the playlist
                // at BDJPlaylistGroup.SelectedIndex.
                if (BDJPlaylistGroup.SelectedItem == null)
                {
                    return;
                }

                PlaylistData playListData = BDJPlaylistGroup.SelectedItem as PlaylistData;
                // When this returns true for the target playlist, nothing is pasted and the cut
                // and copy state are left untouched.
                isOver = m_ContentEditBase.ShowErrorContentReachLimit(playListData);
                if (isOver == true)
                {
                    return;
                }
                this.lstImageView.IsAllItemOpacity = true;
                //剪切Listbox中的项到播放列表
                if (m_ContentsIsCutedFromPlayList == true)
                {
                    //只有Bdj播放列表有批量剪切，添加到相册的功能.
                    //only contents in BDJ Playlist can be cut, no matter be added to online album or BDJ Playlist
                    if (false == m_ContentEditBase.IsExistInCurrentListBox(this.m_PlayListCutedFrom, this.BDJPlaylistGroup))
                    {
                        // Returning here leaves the cut state set, so the cut contents stay
                        // pending and the Cut menu stays as it was.
                        return;
                    }

                    if (null != m_CutPasteContents && m_CutPasteContents.Count > 0)
                    {
                        // Each cut file takes the current ImageMode before it is moved, so the
                        // moved items match the mode in use for this dialog.
                        foreach (MediaFileProperty file in m_CutPasteContents)
                        {
                            if (null != file)
                            {
                                file.PlayModel = m_ContentEditBase.ImageMode;
                            }
                        }
                    }

                    // Indexes the data collection with the list box's SelectedIndex, which relies
                    // on BDJPlaylistGroup showing m_BDJDataPlayListGroup in the same order.
                    m_PlayListCutedTo = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
                    // Duplicate filtering is skipped when source and target are the same playlist,
                    // since nothing will move. The ref argument lets the helper replace or shrink
                    // the list.
                    if (m_PlayListCutedTo.Name != m_PlayListCutedFrom.Name)
                    {
                        m_ContentEditBase.ExistSameFileInPlaylist(ref m_CutPasteContents, m_PlayListCutedTo, m_ContentEditBase.ImageMode);
                    }

                    // Playlists are told apart by Name here. Pasting back into the source playlist
                    // moves nothing, but the cut state below is still cleared.
                    if (m_CutPasteContents != null && m_CutPasteContents.Count > 0 && m_PlayListCutedTo.Name != m_PlayListCutedFrom.Name)
                    {
                        m_editor.CutPasteContents(m_CutPasteContents, m_PlayListCutedFrom, m_PlayListCutedTo);
                    }

                    //设置剪切项的属性值
                    this.TitleDuration();
                    // ClearCutState must run before Clear, because it needs the items that are
                    // still in the list.
                    ClearCutState(this.m_CutPasteContents);
                    this.m_CutPasteContents.Clear();
                    this.m_PlayListCutedFrom = null;
                    this.m_PlayListCutedTo = null;
                    this.m_ContentsIsCutedFromPlayList = false;

                    // After the cut is consumed, the cut source and target are null and the Cut
                    // menu item is disabled until a new cut is made.
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.Cut, false);
                }
                //大量复制IsSelectedModel = true的项到播放列表
                //复制粘贴-只有当媒体源类型和当前播放列表内容类型相同时进行粘贴.
                //与相册相关的粘贴项为另外成一条大的播放列表,所以排除.
                if (true == m_ContentsIsCopied)
                {
                    // Copied contents paste only into a playlist of the same type as their source.
                    // A mismatch returns before any change is made.
                    if (this.m_ContentsTypeSource != this.m_SelectedPlayList.Type)
                    {
                        return;
                    }

                    // The list is built fresh, so the duplicate check below can remove entries
                    // without touching m_CopyPasteContentsArrayList.
                    ArrayList arryListNew = new ArrayList();

                    if (this.BDJPlaylistGroup.SelectedItem != null)
                    {
                        if (null != this.m_CopyPasteContentsArrayList && this.m_CopyPasteContentsArrayList.Count > 0)
                        {
                            MediaFileProperty file = null;
                            foreach (object content in this.m_CopyPasteContentsArrayList)
                            {
                                file = content as MediaFileProperty;
                                // Non-MediaFileProperty entries and SlideShowMusic files are
                                // dropped. For example, three copied items, one of which is
                                // SlideShowMusic, give a two-item list.
                                if (null != file && file.FType != MediaFileType.SlideShowMusic)
                                {
                                    arryListNew.Add(content);
                                    // The assignment reaches the copied objects themselves,
                                    // because the cast yields the same reference that is held in
                                    // m_CopyPasteContentsArrayList.
                                    file.PlayModel = m_ContentEditBase.ImageMode;
                                }
                            }
                        }

                        //媒体文件夹下不允许拖拽替换，所以不弹确认框
                        m_ContentEditBase.ExistSameFileInPlaylist(
                            ref arryListNew,
                            this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex],
                            m_ContentEditBase.ImageMode);

                        //仅当存在不同文件时在broken树添加节点并添加到broken文件夹
                        if ((null != arryListNew && arryListNew.Count > 0))
                        {
                            // Existing contents of the target lose their IsNew flag just before
                            // AddMediaFile is called, and this happens only when something is
                            // actually added.
                            ClearCurrentNewItem(this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex]);
                            m_editor.AddMediaFile(arryListNew, this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex], true);
                        }

                        // The copy flag and copy list are not cleared here, so the same copy can
                        // be pasted again into another playlist.
                        TitleDuration();
                        m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                    }
                }// Copy and Paste


                // Sorting and playing depend only on whether the content view shows any items
                // after the paste.
                if (this.lstImageView.Items.Count > 0)
                {
                    SetMenuOrderEnableState(true);
                    this.PlayListPlay.IsEnabled = true;
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.PlayPlayList, true);
                }
                else
                {
                    SetMenuOrderEnableState(false);
                    this.PlayListPlay.IsEnabled = false;
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.PlayPlayList, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets IsNew to false on every file of the playlist. A null playlist or a null
        /// ContentsData does nothing.
        /// </summary>
        private void ClearCurrentNewItem(PlaylistData playListData)
        {
            if (null != playListData && null != playListData.ContentsData)
            {
                foreach (MediaFileProperty file in playListData.ContentsData)
                {
                    file.IsNew = false;
                }
            }
        }

        /// <summary>
        /// Marks the event handled when the right button is down and the left button is up, so a
        /// right-button double click goes no further.
        /// </summary>
        private void OnPreviewMouseDoubleClickListviewItem(object sender, MouseButtonEventArgs e)
        {
            if ((e.RightButton == MouseButtonState.Pressed) && (e.LeftButton == MouseButtonState.Released))
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Opens a preview only when exactly one item is selected. Online content is queued as an
        /// OnlineSource for the gallery preview. Local content is passed synchronously as a list of
        /// the selected index followed by every item; for example, items A, B, C with B selected
        /// give [1, A, B, C].
        /// </summary>
        private void lstImageView_ContainerItemPreviewMouseDoubleClicked(object sender, ContainerItemPreviewMouseDoubleClickEventArgs e)
        {
            if (null != sender)
            {
                MaterialListViewItem item = sender as MaterialListViewItem;
                if (null != item)
                {
                    MediaFileProperty file = item.Content as MediaFileProperty;
                    if (null != file && null != item)
                    {
                        ArrayList arryListNew = new ArrayList();

                        if (this.lstImageView.SelectedItems.Count == 1 && null != lstImageView.SelectedItem)
                        {
                            if (file.IsOnlineContent)
                            {
                                OnlineSource source = new OnlineSource();
                                // The online preview gets the item position plus the album and
                                // service IDs of m_SelectedPlayList rather than the file itself.
                                source.index = this.lstImageView.SelectedIndex;
                                source.playListId = m_SelectedPlayList.AlbumID;
                                source.serviceId = m_SelectedPlayList.ServiceID;
                                base.Dispatcher.BeginInvoke(
                                    DispatcherPriority.Send, 
                                    new delegateChangeUI(m_TemujinBaseUI.ChangeUI),
                                    TemujinChildrenUIType.OnlineAndSNSGalleryContentPreview, 
                                    new object[] { source });
                            }
                            else
                            {
                                arryListNew.Add((int)lstImageView.SelectedIndex);
                                for (int i = 0; i < this.lstImageView.Items.Count; i++)
                                {
                                    arryListNew.Add((MediaFileProperty)(this.lstImageView.Items[i] as MediaFileProperty));
                                }

                                this.m_TemujinBaseUI.ChangeUI(TemujinChildrenUIType.ContentPreview, arryListNew);
                            }
                        }
                    }
                }
            }

            // The drag state is reset on every double click, even when no preview opens, so the
            // press that started the click is not treated as a pending drag.
            this.lstImageView.DragFromIndex = -1;
            this.lstImageView.IsDraggingItem = false;
            this.lstImageView.IsLeftButtonDownItem = false;
        }

        /// <summary>
        /// Starts a preview at the first item, in Items order, that is selected. When nothing is
        /// selected the index stays 0, so playback starts from the beginning.
        /// </summary>
        public void OnContentsPlay()
        {
            try
            {
                ArrayList arryListNew = new ArrayList();
                int index = 0;
                for (int i = 0; i < this.lstImageView.Items.Count; i++)
                {
                    if (this.lstImageView.SelectedItems.Contains(this.lstImageView.Items[i]))
                    {
                        index = i;
                        break;
                    }
                }

                // The tray and BDJ playlists use the local ContentPreview with [index, items...].
                // An online album is handled only when neither of these is active.
                if (true == m_TrayIsSelected || null != this.BDJPlaylistGroup.SelectedItem)
                {
                    arryListNew.Add((int)index);
                    for (int i = 0; i < this.lstImageView.Items.Count; i++)
                    {
                        arryListNew.Add((MediaFileProperty)(this.lstImageView.Items[i] as MediaFileProperty));
                    }

                    base.Dispatcher.BeginInvoke(
                        DispatcherPriority.Send, 
                        new delegateChangeUI(m_TemujinBaseUI.ChangeUI),
                        TemujinChildrenUIType.ContentPreview, 
                        new object[] { arryListNew });

                }
                else if (null != this.OnlineAlbumlstGroup.SelectedItem)
                {
                    OnlineSource source = new OnlineSource();
                    // For online albums only the start position and the album and service IDs are
                    // sent, and the previewer works from those IDs.
                    source.index = index;
                    source.playListId = m_SelectedPlayList.AlbumID;
                    source.serviceId = m_SelectedPlayList.ServiceID;
                    base.Dispatcher.BeginInvoke(
                        DispatcherPriority.Send, 
                        new delegateChangeUI(m_TemujinBaseUI.ChangeUI),
                        TemujinChildrenUIType.OnlineAndSNSGalleryContentPreview, 
                        new object[] { source });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the playlist area, returns every playlist to its label display and clears the
        /// editing flag before the new playlist enters rename mode.
        /// </summary>
        public void OnBDJPlayListAdd(object sender, System.Windows.RoutedEventArgs e)
        {
            this.PlaylistToggleBtn.IsChecked = true;
            this.RefreshPlaylist();
            m_IsTextBoxEditing = false;
            CreateBDJPlayList();
        }

        public void CreateBDJPlayList()
        {
            // At the limit no playlist is created, and the currently selected playlist is put into
            // rename mode instead.
            if (m_BDJDataPlayListGroup.Count >= MAX_NUM_BDJ_PLAYLIST)
            {
                ShowMessageBox(
                string.Format( this.m_stringLoader.GetString(DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER), MAX_NUM_BDJ_PLAYLIST),
                    m_messageBoxTitle, 
                    MessageBoxButton.OK, 
                    MessageBoxImage.Error);

                SetPlayListToRenameState();

                return;
            }

            PlaylistData newPlaylistData = null;
            // The new playlist's name is saved as m_SavePlaylistName, which is the name rename
            // mode starts from.
            newPlaylistData = m_editor.CreatePlaylist(FileType.BDJPlaylistType, null, false);
            this.m_SavePlaylistName = newPlaylistData.Name;
            m_ContentEditBase.ResetUndoRedoState(UndoRedo);

            if (newPlaylistData != null)
            {
                // Selects the last list entry, which relies on the new playlist being appended to
                // the end of the bound collection, and then opens its name box.
                this.BDJPlaylistGroup.SelectedIndex = this.BDJPlaylistGroup.Items.Count - 1;
                SetPlayListToRenameState();
            }
        }

        private void OnmiModify_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (null == mi)
                return;

            // Only the RenameVideoPlaylist menu item is acted on; any other MenuItem sender is
            // ignored.
            if (mi == this.RenameVideoPlaylist)
            {
                SetPlayListToRenameState();
            }
        }

        //Playlist的重命名
        public void OnPlayListItemRename(bool isF2)
        {
            // A menu or button request renames at once. An F2 press renames only when the BDJ
            // playlist list box currently has active selection, so F2 pressed elsewhere leaves the
            // playlists alone.
            if (isF2 == false)
            {
                SetPlayListToRenameState();
                return;
            }

            if (Selector.GetIsSelectionActive(this.BDJPlaylistGroup))
            {
                SetPlayListToRenameState();
            }
        }

        /// <summary>
        /// Switches the selected BDJ playlist to its editable name box. Playlists in add mode
        /// (IsAddModel) cannot be renamed.
        /// </summary>
        private void SetPlayListToRenameState()
        {
            if (null == this.BDJPlaylistGroup || null == this.m_BDJDataPlayListGroup)
                return;
            //新建时不允许重命名
            if (null != this.BDJPlaylistGroup.SelectedItem)
            {
                PlaylistData tempPlaylist = this.BDJPlaylistGroup.SelectedItem as PlaylistData;
                if (null != tempPlaylist && tempPlaylist.IsAddModel)
                {
                    return;
                }
            }
            if (this.BDJPlaylistGroup.SelectedIndex >= 0)
            {
                // The editing flag, the playlist being renamed and its original name are recorded
                // together; the rest of the rename flow reads these three.
                m_IsTextBoxEditing = true;

                if (null != this.PlaylistScrollViewer)
                {
                    // Scrolls to the left end so the edit box is in view.
                    this.PlaylistScrollViewer.ScrollToLeftEnd();
                }

                m_RenamePlaylistData = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
                this.m_SavePlaylistName = m_RenamePlaylistData.Name;
                m_RenamePlaylistData.BoxIsVisible = Visibility.Visible;
                // UpdateLayout and the data-source refresh make the newly visible box appear
                // before focus or size work in UpdatePlaylistBoxUI.
                this.BDJPlaylistGroup.UpdateLayout();
                RefreshDataSource(this.BDJPlaylistGroup.ItemsSource);
                //重设前进.后退菜单的可用类型
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);

                // The scroll chrome is looked up only once and cached, so the IsVisibleChanged
                // handler is attached a single time even across many renames.
                if (null == _playlistAreaScrollChrome)
                {
                    _playlistAreaScrollChrome = FindPlaylistScrollChrome(this.PlaylistScrollViewer);
                    if (null != _playlistAreaScrollChrome)
                    {
                        _playlistAreaScrollChrome.IsVisibleChanged += OnIsVisiableChangedPlaylistScrollChrome;
                    }
                }

                this.UpdatePlaylistBoxUI();
            }
        }

        /// <summary>
        /// Ends any visible name editing: every named playlist shows its text block and hides its
        /// edit box. This happens only when a BDJ playlist is selected, and playlists with a null
        /// or empty name are left as they are.
        /// </summary>
        private void RefreshPlaylist()
        {
            if (null != this.BDJPlaylistGroup.SelectedItem)
            {
                foreach (PlaylistData listData in this.m_BDJDataPlayListGroup)
                {
                    if (null != listData && false == String.IsNullOrEmpty(listData.Name))
                    {
                        listData.BlockIsVisible = Visibility.Visible;
                        listData.BoxIsVisible = Visibility.Hidden;
                    }
                }
            }
        }

        //播放工具栏的播放按钮响应方法
        public void OnPlayListPlay(object sender, EventArgs e)
        {
            PlayPlayList();
        }

        /// <summary>
        /// Plays the whole selected playlist. A BDJ playlist sends a copy of all its contents to
        /// the playlist preview, and an empty one does nothing. An online album sends
        /// [OnlineSource, null] with the start index 0 to the gallery preview.
        /// </summary>
        public void PlayPlayList()
        {
            try
            {
                ArrayList arryListNew = new ArrayList();
                PlaylistData playListData = null;

                if (null != this.BDJPlaylistGroup.SelectedItem)
                {
                    // The BDJ branch takes priority, so the online album is played only when no
                    // BDJ playlist is selected.
                    playListData = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
                    if (null != playListData && playListData.ContentsData.Count > 0)
                    {
                        for (int i = 0; i < playListData.ContentsData.Count; i++)
                        {
                            arryListNew.Add(playListData.ContentsData[i]);
                        }
                        //预览播放
                        base.Dispatcher.BeginInvoke(
                            DispatcherPriority.Send, 
                            new delegateChangeUI(m_TemujinBaseUI.ChangeUI),
                            TemujinChildrenUIType.PlayListContentPreview, 
                            new object[] { arryListNew });


                    }
                }
                else if (null != this.OnlineAlbumlstGroup.SelectedItem)
                {
                    playListData = m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex];
                    if (null != playListData)
                    {
                        ArrayList temp = new ArrayList();
                        OnlineSource source = new OnlineSource();
                        source.index = 0;
                        source.playListId = playListData.AlbumID;
                        source.serviceId = playListData.ServiceID;
                        temp.Add(source);
                        temp.Add(null);

                        base.Dispatcher.BeginInvoke(
                          DispatcherPriority.Send, 
                          new delegateChangeUI(m_TemujinBaseUI.ChangeUI),
                          TemujinChildrenUIType.OnlineAndSNSGalleryPreview, 
                           new object[] { temp });                    
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses the selected playlist from whichever list is flagged active. Deletion stops for
        /// add-mode playlists and whenever the tray is selected.
        /// </summary>
        public void OnPlayListDelete()
        {
            try
            {
                PlaylistData tempPlaylist = null;
                if (this.m_BDJPlaylistIsSelected)
                {
                    tempPlaylist = this.BDJPlaylistGroup.SelectedItem as PlaylistData;
                }
                else if (this.m_OnlineAlbumIsSelected)
                {
                    tempPlaylist = this.OnlineAlbumlstGroup.SelectedItem as PlaylistData;
                }

                if (null != tempPlaylist && tempPlaylist.IsAddModel)
                {
                    return;
                }

                if (this.m_TrayIsSelected == true)
                {
                    return;
                }

                if (this.m_BDJPlaylistIsSelected)
                {
                    DeletePlayList(this.BDJPlaylistGroup, this.m_BDJDataPlayListGroup, this.OnlineAlbumlstGroup);
                }
                else if (this.m_OnlineAlbumIsSelected)
                {
                    DeletePlayList(this.OnlineAlbumlstGroup, this.m_OnlineAlbumDataPlayListGroup, this.BDJPlaylistGroup);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works like OnPlayListDelete. When the delete was triggered by the Delete key
        /// (m_IsEnterDeleteKey), the chosen list box must hold active selection, so the key pressed
        /// in the content area does not remove a playlist.
        /// </summary>
        private void DeletePlaylistAll()
        {
            if (this.m_TrayIsSelected == true)
            {
                return;
            }

            if (this.m_BDJPlaylistIsSelected)
            {
                if (m_IsEnterDeleteKey)
                {
                    if (false == Selector.GetIsSelectionActive(this.BDJPlaylistGroup))
                    {
                        return;
                    }
                }

                DeletePlayList(this.BDJPlaylistGroup, this.m_BDJDataPlayListGroup, this.OnlineAlbumlstGroup);
            }
            else if (this.m_OnlineAlbumIsSelected)
            {
                if (m_IsEnterDeleteKey)
                {
                    if (false == Selector.GetIsSelectionActive(this.OnlineAlbumlstGroup))
                    {
                        return;
                    }
                }

                DeletePlayList(this.OnlineAlbumlstGroup, this.m_OnlineAlbumDataPlayListGroup, this.BDJPlaylistGroup);
            }
        }

        /// <summary>
        /// 根据当前AlbumID判断Ilst内是否有重复的Playlist并进行删除操作
        /// </summary>
        /// <param name="repeatAlbumlstData">要删除的Playlist</param>
        public void DelRepeatedAlbumlstAsAddMode(ArrayList repeatAlbumlstData)
        {
            try
            {
                // Each entry is cast to PlaylistData by the foreach. Null and add-mode entries are
                // skipped, and because the catch is outside the loop, an exception on one entry
                // stops the deletes for all later ones.
                foreach (PlaylistData temp in repeatAlbumlstData)
                {
                    ArrayList repeatAlbumIdList = new ArrayList();
                    if ((null != temp) && (false == temp.IsAddModel))
                    {
                        string albumID = temp.AlbumID;
                        repeatAlbumIdList.Add(albumID);

                        m_editor.DeletePlaylist(temp);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Deletes the selected playlist of currentListBox together with its contents. It returns
        /// false when nothing was selected, when the playlist is in add mode, or when a step
        /// failed. It returns true both after a deletion and when the user answers No to a
        /// confirmation.
        /// </summary>
        private bool DeletePlayList(
            PLListBox currentListBox, 
            ObservableCollection<PlaylistData> currentPlayListGroup, 
            PLListBox otherListBox)
        {
            try
            {
                bool isContent = false;

                if (null == currentListBox || null == currentPlayListGroup)
                {
                    return false;
                }
                if (currentListBox.SelectedItem == null || currentPlayListGroup.Count < 1)
                {
                    return false;
                }

                PlaylistData tempPlaylist = currentListBox.SelectedItem as PlaylistData;
                if (null != tempPlaylist && tempPlaylist.IsAddModel)
                {
                    return false;
                }

                // Using the same index in the list box and the collection assumes the list box
                // shows currentPlayListGroup in order.
                int index = currentListBox.SelectedIndex;

                //删除含内容的播放列表
                if (currentPlayListGroup[index].ContentsData.Count > 0)
                {
                    // Only BDJ playlists that hold contents are confirmed here. Online albums
                    // always get the prompt below, so a non-empty album is asked about only once.
                    if (this.m_BDJPlaylistIsSelected)
                    {
                        System.Windows.MessageBoxResult result = ShowMessageBox(
                            m_stringLoader.GetString(M_MESID_DELETE_PLAYLIST_HAS_CONTENT),
                            m_messageBoxTitle,
                            System.Windows.MessageBoxButton.YesNo,
                            System.Windows.MessageBoxImage.Warning);

                        if (result != MessageBoxResult.Yes)
                        {
                            return true;
                        }
                    }

                    // isContent later triggers UpdateUIAfterAddOrRemoveFile, which is skipped when
                    // an empty playlist is deleted.
                    isContent = true;
                }

                //删除在线专辑时，确认
                if (this.m_OnlineAlbumIsSelected)
                {
                    System.Windows.MessageBoxResult result = ShowMessageBox(
                        m_stringLoader.GetString(M_MESID_DELETE_AlBUMLIST),
                        m_messageBoxTitle,
                        System.Windows.MessageBoxButton.YesNo,
                        System.Windows.MessageBoxImage.Warning);

                    if (result != MessageBoxResult.Yes)
                    {
                        return true;
                    }
                }

                // The album ID is read before deletion, because the entry at index is gone once
                // DeletePlaylist succeeds.
                string albumID = currentPlayListGroup[index].AlbumID;
                ArrayList repeatAlbumIdList = new ArrayList();
                repeatAlbumIdList.Add(albumID);
                ArrayList deleteContentArray = new ArrayList();
                ArrayList deleteMediaFileContents = new ArrayList();

                //添加在线相册时要删除的broken文件
                foreach (MediaFileProperty property in currentPlayListGroup[index].ContentsData)
                {
                    // Contents are split into two groups: those
                    // IsDeletecontentForDeleteMediasource accepts are removed as media sources,
                    // and the rest are removed as files of this playlist only.
                    if (IsDeletecontentForDeleteMediasource(property))
                    {
                        deleteContentArray.Add(property);
                    }
                    else
                    {
                        deleteMediaFileContents.Add(property);
                    }
                }

                m_editor.DeleteMediaFile(deleteMediaFileContents, currentPlayListGroup[index]);
                m_editor.DeleteMediaSource(deleteContentArray);

                //删除播放列表
                bool flagDeletePlayList = m_editor.DeletePlaylist(currentPlayListGroup[index]);
                // If the playlist deletion fails, the method returns before the selection, undo
                // state and UI are updated, even though the contents have already been removed.
                if (false == flagDeletePlayList)
                {
                    return false;
                }

                if (this.m_OnlineAlbumIsSelected)
                {
                    // Only online album deletions pass the removed album ID on to the online
                    // service proxy.
                    m_OnlineServiceProxy.UpdateAlbumlistInProejct(repeatAlbumIdList);
                }

                if (currentListBox.Items.Count > 0)
                {
                    //删除第一项时，默认指向下一项。
                    //删除中或至项时，默认指向上一项。
                    if (0 == index)
                    {
                        // After deletion the next item slides into the removed index. For example,
                        // deleting index 0 of three selects the former second entry at index 0,
                        // and deleting index 3 of five selects index 2.
                        currentListBox.SelectedIndex = index;
                    }
                    else
                    {
                        currentListBox.SelectedIndex = index - 1;
                    }

                    PlaylistData tobSelectItem = currentListBox.Items[currentListBox.SelectedIndex] as PlaylistData;
                    if (null != tobSelectItem)
                    {
                        PLListBoxItem newSelectedItem = currentListBox.ItemContainerGenerator.ContainerFromItem(tobSelectItem) as PLListBoxItem;
                        if (null != newSelectedItem)
                        {
                            // Focus moves to the new selection's container when it has been
                            // generated, so keyboard actions continue on the list.
                            newSelectedItem.Focus();
                        }
                    }
                }
                else
                {
                    // With the list now empty, the content view is cleared when the helper reports
                    // no selection in the other list box.
                    if (false == m_ContentEditBase.GetSelectListboxItem(otherListBox) && null != this.lstImageView)
                    {
                        lstImageView.ItemsSource = null;
                    }
                }
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                if (isContent)
                {
                    this.m_IsDeletePlaylist = true;

                    UpdateUIAfterAddOrRemoveFile();
                }
                this.TitleDuration();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void OnmiDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.OnPlayListDelete();
            }
            catch
            {
            }
        }






        /// <summary>
        /// Recomputes menu and button states for the current view. Undo and Redo are disabled. The
        /// tray disables copy, cut, paste, play and sorting. Other views enable play and sorting by
        /// content count, and SelectAll follows the tray item count.
        /// </summary>
        public void GetContentEditUIMenuStatus()
        {
            try
            {
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.ReDo, false);
                this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.UnDo, false);
                if (this.m_TrayIsSelected)
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.Copy, false);
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.Cut, false);
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.PasteContent, false);
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.PlayPlayList, false);
                    this.PlayListPlay.IsEnabled = false;
                    SetMenuOrderEnableState(false);
                }
                else
                {
                    if (this.lstImageView.Items.Count > 0)
                    {
                        // Sorting is enabled only for a selected BDJ playlist. With no BDJ
                        // selection it keeps its previous state rather than being disabled.
                        if (BDJPlaylistGroup.SelectedIndex != -1)
                        {
                            SetMenuOrderEnableState(true);
                        }
                        this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.PlayPlayList, true);
                        this.PlayListPlay.IsEnabled = true;
                    }
                    else
                    {
                        SetMenuOrderEnableState(false);
                        this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.PlayPlayList, false);
                        this.PlayListPlay.IsEnabled = false;
                    }

                    //播放功能一直开放，不与播放按钮联动
                    if (this.OnlineAlbumlstGroup.SelectedIndex != -1)
                    {
                        // PlayOenlineAlbum is only ever enabled here, whenever an online album is
                        // selected; no path in this method disables it.
                        this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.PlayOenlineAlbum, true);
                    }
                }

                if (this.m_TrayDataCollection.Count > 0)
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.SelectAll, true);
                }
                else
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.SelectAll, false);
                }
                // Called last so that selection-based button states are applied after the general
                // menu states set above.
                ListViewSelectionChangedButensState();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The sort combo box, both name-sort menu items, the taken-date menu item and the two
        /// time-sort controls always change together.
        /// </summary>
        private void SetMenuOrderEnableState(bool enableState)
        {
            this.SortComboBox.IsEnabled = enableState;

            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SortByName, enableState);
            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SortByNameZ, enableState);
            this.SortByTakenTime.IsEnabled = enableState;

            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TakenDateSortMenuItem, enableState);
            this.SortByUpdateTime.IsEnabled = enableState;

        }

        public void OnTrayClick(object sender, EventArgs e)
        {
        }

        public void ResreshUI()
        {

        }

        /// <summary>
        /// Restores the saved tray selection after binding. Only the first TrayType entry in
        /// m_playListSelectArray is used, and each saved ContentValue index is reselected if it is
        /// below the item count. The method then unfreezes selection handling and sets the tray
        /// tooltip, background and total duration.
        /// </summary>
        public void BindDataCompleted()
        {
            lstImageView.SelectedItems.Clear();
            for (int i = 0; i < m_playListSelectArray.Count; i++)
            {
                PlayListSelect playListSelect = (PlayListSelect)m_playListSelectArray[i];

                if (null != (PlayListSelect)m_playListSelectArray[i] && ((PlayListSelect)m_playListSelectArray[i]).PlayListType == ContentEditPlayListType.TrayType)
                {
                    for (int j = 0; j < playListSelect.PlayListSelectArray.Count; j++)
                    {
                        ContentValue value = (ContentValue)playListSelect.PlayListSelectArray[j];
                        // Indices at or beyond Items.Count are skipped, so a saved selection from
                        // a longer list simply loses its extra entries.
                        if (lstImageView.Items.Count > value.Index)
                        {
                            if (null != lstImageView.Items[value.Index])
                            {
                                lstImageView.SelectedItems.Add(lstImageView.Items[value.Index] as MediaFileProperty);
                            }
                        }
                    }
                    // Stops after the first tray entry; any later TrayType entries are ignored.
                    break;
                }
            }

            // Selection handling is unfrozen only after the restored selections have been added.
            m_selectFreeze = false;
            toolTip_btnDelete.Content = m_stringLoader.GetString(M_MESID_TOOLTIP_DELETE_BUTTON_TRAY);
            BrushConverter brushConverter = new BrushConverter();
            // The background brush is converted from a hex color string through BrushConverter.
            lstImageView.Background = (Brush)brushConverter.ConvertFromString("#FFF0F0F0");
            TitleDuration();//计播放列表的时间总和
            // Processes pending messages in the Windows Forms queue before returning.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Disables renaming and deleting for a playlist in add mode and enables them otherwise, in
        /// both the context menu and the main menu. A null playlist leaves every state as it was.
        /// </summary>
        private void SetAddModelMenuStata(PlaylistData playList)
        {
            if (null != playList)
            {
                if (playList.IsAddModel)
                {
                    this.RenameVideoPlaylist.IsEnabled = false;
                    this.DeleteVideoPlaylist.IsEnabled = false;
                    this.DeleteOnlineAlbum.IsEnabled = false;
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RenamePlayList, false);
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeletePlayList, false);
                }
                else
                {
                    this.RenameVideoPlaylist.IsEnabled = true;
                    this.DeleteVideoPlaylist.IsEnabled = true;
                    this.DeleteOnlineAlbum.IsEnabled = true;
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RenamePlayList, true);
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeletePlayList, true);
                }
            }
        }
    }
}
