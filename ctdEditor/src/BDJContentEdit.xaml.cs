/*
 * Handles the playlist side of a content edit page: deleting the selected BDJ playlist or online
 * album, enabling menu items and buttons to match the current selection, and switching
 * lstImageView to the contents of the chosen playlist. Which list is active is kept in three flags
 * (m_TrayIsSelected, m_BDJPlaylistIsSelected, m_OnlineAlbumIsSelected). OnSelectionChanged sets
 * these flags, and the delete, menu-state and selection-saving code reads them. Item selections
 * are saved per playlist in m_playListSelectArray as PlayListSelect records keyed by playlist type
 * and list index. ContentAddIntoSelectedList writes these records, and SetListViewItemSelected and
 * BindDataCompleted replay them onto lstImageView. While m_selectFreeze is set, that saving step
 * is skipped so a restore does not overwrite the saved records.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.VisualBasic;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.Base;
using Bravenia.Model;
using Bravenia.Logic;
using System.Collections;
using System.Text;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;

namespace Bravenia.UI.Base
{
    public partial class BDJContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {
        /// <summary>
        /// Delect choose play list
        /// </summary>
        private void DeletePlaylistAll()
        {
            // When the tray is the active list, deleting does nothing; only a BDJ playlist or an
            // online album can be removed here.
            if (m_TrayIsSelected)
            {
                //Do nothing;
                return;
            }

            if (m_BDJPlaylistIsSelected)
            {
                // A delete started by the Delete key only proceeds if this list box is the active
                // selector (Selector.GetIsSelectionActive). A menu or button delete skips this
                // check.
                if (m_IsEnterDeleteKey)
                {
                    if (!Selector.GetIsSelectionActive(BDJPlaylistGroup))
                    {
                        return;
                    }
                }
                // The other list box is passed so that, if this list becomes empty, DeletePlayList
                // can try that list before falling back to the contents tray.
                DeletePlayList(BDJPlaylistGroup, m_BDJDataPlayListGroup, OnlineAlbumlstGroup);
            }
            else if (m_OnlineAlbumIsSelected)
            {
                // Online albums follow the same rule: a Delete-key press needs this list box to be
                // the active selector.
                if (m_IsEnterDeleteKey)
                {
                    if (!Selector.GetIsSelectionActive(OnlineAlbumlstGroup))
                    {
                        return;
                    }
                }
                DeletePlayList(OnlineAlbumlstGroup, m_OnlineAlbumDataPlayListGroup, BDJPlaylistGroup);
            }
        }

        /// <summary>
        /// Delect choose play list
        /// </summary>
        public void DelRepeatedAlbumlstAsAddMode(ArrayList repeatAlbumlstData)
        {
            // Deletes through m_editor every entry that is a non-null PlaylistData not flagged
            // IsAddModel; nulls and add-model entries are skipped. The foreach casts each element
            // to PlaylistData. Any exception, including an invalid cast, ends the loop and is
            // ignored, so entries after the failing one are left undeleted.
            try
            {
                ArrayList repeatingAlbumIdList;
                string albumID;
                foreach (PlaylistData delPlayListData in repeatAlbumlstData)
                {
                    repeatingAlbumIdList = new ArrayList();
                    // Entries flagged IsAddModel are never deleted, the same rule DeletePlayList
                    // applies.
                    if (delPlayListData != null && (!delPlayListData.IsAddModel))
                    {
                        albumID = delPlayListData.AlbumID;
                        repeatingAlbumIdList.Add(albumID);
                        m_editor.DeletePlaylist(delPlayListData);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Delect choose play list
        /// </summary>
        private bool DeletePlayList(PLListBox currentListBox, ObservableCollection<PlaylistData> currentPlayListGroup, PLListBox otherListBox)
        {
            // Deletes the selected playlist of currentListBox, then moves selection and focus
            // within that list. Returns false when nothing happened: missing inputs, no selection,
            // an empty collection, an add-model entry, an editor failure or an exception. Returns
            // true both after a deletion and when the user declines a prompt, so true does not by
            // itself mean something was removed. SelectedIndex is used to index
            // currentPlayListGroup, so the list box items must be in the same order as that
            // collection.
            try
            {
                bool currentPlaylistHasContent = false;
                if (currentListBox == null || currentPlayListGroup == null)
                {
                    return false;
                }
                if (currentListBox.SelectedItem == null)
                {
                    return false;
                }
                if (currentPlayListGroup.Count < 1)
                {
                    return false;
                }

                PlaylistData selPlayList = currentListBox.SelectedItem as PlaylistData;
                if (selPlayList != null && selPlayList.IsAddModel)
                {
                    return false;
                }

                int index = currentListBox.SelectedIndex;
                // A BDJ playlist that holds content asks for a warning confirmation first. An
                // online album with content skips this prompt but still gets its own prompt below.
                // In both cases currentPlaylistHasContent is recorded so the media views are
                // refreshed after the delete.
                if (currentPlayListGroup[index].ContentsData.Count > 0)
                {
                    if (m_BDJPlaylistIsSelected)
                    {
                        MessageBoxResult result = m_BraveniaBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_PLAYLIST_HAS_CONTENT), m_applicationTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        if (result != MessageBoxResult.Yes)
                        {
                            // Declining returns true rather than false, so callers see a declined
                            // prompt as handled, not as a failure.
                            return true;
                        }
                    }
                    
                    currentPlaylistHasContent = true;
                }
                // Every online album deletion is confirmed, whether the album is empty or not.
                if (m_OnlineAlbumIsSelected)
                {
                    MessageBoxResult result = m_BraveniaBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_AlBUMLIST), m_applicationTitle, MessageBoxButton.YesNo, MessageBoxImage.Information);
                    if (result != MessageBoxResult.Yes)
                    {
                        return true;
                    }
                }
                
                string albumID = currentPlayListGroup[index].AlbumID;
                // The album ID goes into a one-element list because UpdateAlbumlistInProejct takes
                // a list of IDs.
                ArrayList repeatingAlbumIdList = new ArrayList();

                repeatingAlbumIdList.Add(albumID);

                // If the editor reports failure, the method returns before changing the selection,
                // the undo/redo state or the online album list.
                bool retValue = m_editor.DeletePlaylist(currentPlayListGroup[index]);
                if (retValue == false)
                {
                    return false;
                }

                if (m_OnlineAlbumIsSelected)
                {
                    m_OnlineServiceProxy.UpdateAlbumlistInProejct(repeatingAlbumIdList);
                }

                // Selection moves to the previous item, or stays at index 0 when the first item
                // was deleted. For example, deleting index 3 of 5 selects index 2, and deleting
                // index 0 of 3 selects the new item at index 0. The container of the newly
                // selected item then receives keyboard focus.
                if (currentListBox.Items.Count > 0)
                {
                    if (index == 0)
                    {
                        currentListBox.SelectedIndex = index;
                    }
                    else
                    {
                        currentListBox.SelectedIndex = index - 1;
                    }
                    PlaylistData data2 = currentListBox.Items[currentListBox.SelectedIndex] as PlaylistData;
                    PLListBoxItem item2 = currentListBox.ItemContainerGenerator.ContainerFromItem(data2) as PLListBoxItem;
                    item2.Focus();
                }
                else 
                {
                    // When this list is now empty, GetSelectListboxItem is tried on the other list
                    // box. If it returns false, the view falls back to the contents tray.
                    if (!m_ContentEditBase.GetSelectListboxItem(otherListBox))
                    {
                        FromPlaylistToContentsTray();
                    }
                }
                // The undo/redo state is refreshed after every successful delete, whether or not
                // the playlist held content.
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                  
                // The add/remove refresh runs only when the deleted playlist held media files.
                // m_IsDeletePlaylist is set before UpdateUIAfterAddOrRemoveFile is called.
                if (currentPlaylistHasContent)
                {
                    m_IsDeletePlaylist = true;
                    UpdateUIAfterAddOrRemoveFile();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region publicMethod
        /// <summary>
        /// Menu handler that forwards to OnPlayListDelete. Any exception from the delete is
        /// swallowed here, so it does not propagate out of the click handler.
        /// </summary>
        public void OnmiDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OnPlayListDelete();
            }
            catch { }
        }


        /// <summary>
        /// after edit menu opening, Enable or deable  the menu items         
        /// </summary>
        public void GetContentEditUIMenuStatus()
        {
            // Recomputes menu and button states when the edit menu opens. The mark items are
            // turned off in every case. With the tray selected, the order, delete, rename and
            // load-image-info items and the play button are disabled. Otherwise, play and
            // load-image-info follow whether lstImageView has items, and sorting additionally
            // needs a BDJ playlist to be selected. Register-playlist and auto-add follow whether
            // the tray holds data, and ListViewSelectionChangedButensState runs last.
            try
            {
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                this.m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.ReverseMark, false);
                this.m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.CancelMark, false);
                if (m_TrayIsSelected)
                {
                    m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemOrder, false);
                    m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemDelete, false);
                    m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemRename, false);
                    m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemLoadImageInfo, false);
                    PlayListPlay.IsEnabled = false;

                    SetMenuOrderEnableState(false);
                }
                else
                {
                    if (lstImageView.Items.Count > 0)
                    {
                        // Sorting is only enabled for a BDJ playlist with items. For an online
                        // album with items, the sort controls keep their earlier state.
                        if (BDJPlaylistGroup.SelectedIndex != -1)
                        {
                            SetMenuOrderEnableState(true);
                        }
                        m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemLoadImageInfo, true);
                        PlayListPlay.IsEnabled = true;
                    }
                    else
                    {
                        SetMenuOrderEnableState(false);
                        m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemLoadImageInfo, false);
                        PlayListPlay.IsEnabled = false;
                    }
                    // The online-album delete item is only switched on here, never off. When no
                    // album is selected, it keeps whatever state was last set elsewhere.
                    if (OnlineAlbumlstGroup.SelectedIndex != -1)
                    {
                        this.m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuDeleteOnlineAlbum, true);
                    }

                }

                if (m_TrayDataCollection.Count > 0)
                {
                    m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemRegisterPlaylist, true);
                    VideoAutoAdd.IsEnabled = true;
                }
                else
                {
                    m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemRegisterPlaylist, false);
                    VideoAutoAdd.IsEnabled = false;
                }
                this.ListViewSelectionChangedButensState();
            }
            catch{ }
        }

        /// <summary>
        /// Keeps the sort combo box, its taken-time and update-time entries and the matching menu
        /// items in one shared enabled state, so the combo and the menu never disagree.
        /// </summary>
        private void SetMenuOrderEnableState(bool enableState)
        {
            this.SortComboBox.IsEnabled = enableState;
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.Sort, enableState);
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemSortBySequence, enableState);
            SortByTakenTime.IsEnabled = enableState;
            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemSortByTakenTime, enableState);
            SortByUpdateTime.IsEnabled = enableState;
        }
        

        /// <summary>
        /// Process on listview Tray selection changed
        /// </summary>
        public void OnTrayClick(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Biding succeed,and scroll to where it was before binding
        /// </summary>
        public void BindDataCompleted() 
        {
            // Runs after the tray data binding completes. It first re-enables scroll handling,
            // then reselects the tray items saved in m_playListSelectArray by index, and notifies
            // the displayer of the data change. Finally it switches the tooltip and background to
            // the tray look, updates the title duration and re-enables the dialog.
            m_ListViewDisplayer.CantResponseScroll = false;

            lstImageView.SelectedItems.Clear();
            for (int i = 0; i < m_playListSelectArray.Count; i++)
            {
                PlayListSelect playListSelect = (PlayListSelect)m_playListSelectArray[i];
                if (playListSelect != null)
                {
                    if (playListSelect.PlayListType == ContentEditPlayListType.TrayType)
                    {
                        // Only the first tray record found is replayed, because the outer loop
                        // breaks after it.
                        for (int k = 0; k < playListSelect.PlayListSelectArray.Count; k++)
                        {
                            ContentValue value = (ContentValue)playListSelect.PlayListSelectArray[k];

                            // A saved index past the end of the rebound list is skipped rather
                            // than causing an error. For example, a saved index of 7 with only 5
                            // items is ignored.
                            if (lstImageView.Items.Count > value.Index)
                            {
                                if (lstImageView.Items[value.Index] != null)
                                {
                                    this.lstImageView.SelectedItems.Add(lstImageView.Items[value.Index] as MediaFileProperty);
                                }
                            }
                        }
                        break;
                    }
                }
            }
            // Clearing m_selectFreeze after the restore lets ContentAddIntoSelectedList record the
            // user's next selections again.
            m_selectFreeze = false;
            m_ListViewDisplayer.ResponseDataChanged();

            // The tray shows the tray delete tooltip and a light grey background;
            // OnSelectionChanged switches these to the playlist tooltip and white when a BDJ
            // playlist is chosen.
            this.toolTip_btnDelete.Content = m_stringLoader.GetString(M_MESID_TOOLTIP_DELETE_BUTTON_TRAY);

            BrushConverter brushConvert5 = new BrushConverter();
            lstImageView.Background = (Brush)brushConvert5.ConvertFromString("#FFF0F0F0");

            TitleDuration();
            // DoEvents pumps the pending Windows Forms messages so queued UI work is processed
            // before the dialog is re-enabled.
            System.Windows.Forms.Application.DoEvents();
            m_BraveniaBaseUI.EnableDialog(true);
        }


        /// <summary>
        /// Process on playlist listbox selection changed
        /// </summary>
        private void SetAddModelMenuStata(PlaylistData playList)
        {
            // For an add-model entry, the rename and delete buttons and menu items are disabled;
            // for any other playlist they are enabled. A null playlist leaves every control as it
            // was.
            if (playList != null)
            {
                if (playList.IsAddModel)
                {
                    RenameVideoPlaylist.IsEnabled = false;
                    DeleteVideoPlaylist.IsEnabled = false;
                    DeleteOnlineAlbum.IsEnabled = false;
                    m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemRenameVideoPlaylist, false);
                    m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemDeleteVideoPlaylist, false);
                }
                else
                {
                    RenameVideoPlaylist.IsEnabled = true;
                    DeleteVideoPlaylist.IsEnabled = true;
                    DeleteOnlineAlbum.IsEnabled = true;
                    this.m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemRenameVideoPlaylist, true);
                    this.m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemDeleteVideoPlaylist, true);
                }
            }
        }
        /// <summary>
        ///  Process on playlist listbox selection changed
        /// </summary>
        public void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Shared selection handler for the BDJ playlist and online album list boxes. It
            // returns early during export, while a name text box is being edited, or while
            // m_CantResponseChange is set. For a valid selection it sets the three selection
            // flags, clears the other list box, records the index in m_playListSelect and, if the
            // playlist changed, rebinds lstImageView. A BDJ playlist is bound to its ContentsData,
            // while an online album goes through RefreshAlbumList. Any exception is shown in a
            // message box.
            try
            {
                if (m_BraveniaBaseUI.ExportFormat != DISC_FORMAT.NONE)
                {
                    return;
                }
                if (m_IsTextBoxEditing == true)
                {
                    return;
                }
                if (m_CantResponseChange == true)
                {
                    return;
                }

                // A column header sort left from the previous view is reset to none before the new
                // playlist is shown.
                if (_lastHeaderClicked != null)
                {
                    GridViewColumnHeaderSortHelper.SetSortMode(_lastHeaderClicked, GridViewSortMode.None);
                    lstImageView.UpdateLayout();
                }

                if (sender != null)
                {
                    PLListBox currentListBox = sender as PLListBox;
                    if (currentListBox == null)
                    {
                        return;
                    }
                    if (currentListBox.SelectedIndex >= 0)
                    {
                        // In thumbnail mode the disk view is set first; an online album then
                        // replaces it with the album view further down.
                        if (m_ContentEditBase.ImageMode == DisplayModel.Thumbnail)
                        {
                            lstImageView.View = this.m_diskView;
                        }
                        if (currentListBox == BDJPlaylistGroup)
                        {
                            borderNoContent.Visibility = Visibility.Collapsed;
                            m_SelectedPlayList = m_BDJDataPlayListGroup[currentListBox.SelectedIndex];
                            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemRenameVideoPlaylist, true);
                            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemDeleteVideoPlaylist, true);
                            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuDeleteOnlineAlbum, false);
                        }
                        else if (currentListBox == OnlineAlbumlstGroup)
                        {
                            // For an online album, the no-content border is hidden only when an
                            // album different from the last selected one is chosen. Re-selecting
                            // the same album leaves the border as it is.
                            if (m_SelectedPlayList != null)
                            {
                                if (m_SelectedPlayList.AlbumID != m_OnlineAlbumDataPlayListGroup[currentListBox.SelectedIndex].AlbumID)
                                {
                                    borderNoContent.Visibility = Visibility.Collapsed;
                                }
                            }
                            m_SelectedPlayList = m_OnlineAlbumDataPlayListGroup[currentListBox.SelectedIndex];
                            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemDeleteVideoPlaylist, true);
                            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuDeleteOnlineAlbum, true);

                            if (m_ContentEditBase.ImageMode == DisplayModel.Thumbnail)
                            {
                                lstImageView.View = this.m_albumView;
                            }
                        }
                        else
                        {
                            m_SelectedPlayList = null;
                        }
                        SetListViewStyle(m_ContentEditBase.ImageMode);
                        CancelDownLoadCurrentAlbum();
                    }
                    else
                    {
                        // When the sender lost its selection, m_SelectedPlayList is cleared only
                        // if neither list box has a selected item.
                        if (BDJPlaylistGroup.SelectedItems.Count == 0 && OnlineAlbumlstGroup.SelectedItems.Count == 0)
                        {
                            m_SelectedPlayList = null;
                        }
                    }

                    // While m_selectFreeze is set, ContentAddIntoSelectedList ignores selection
                    // changes. This lets SetListViewItemSelected rebuild lstImageView's selection
                    // without overwriting the saved record.
                    m_selectFreeze = true;
                    if (currentListBox.SelectedIndex >= 0)
                    {
                        currentPlaylistData = currentListBox.SelectedItem as PlaylistData;
                        // Add Model, ItemMenu, its status modify
                        this.SetAddModelMenuStata(currentPlaylistData);

                        // devide for 2 menu items
                        if (currentListBox == this.BDJPlaylistGroup)
                        {
                            // Only one playlist list box holds a selection at a time. The flags
                            // set below are what DeletePlaylistAll and ContentAddIntoSelectedList
                            // read.
                            OnlineAlbumlstGroup.SelectedItem = null;
                            m_BDJPlaylistIsSelected = true;
                            m_OnlineAlbumIsSelected = false;
                            m_TrayIsSelected = false;
                            m_playListSelect.SelectPlayListNo = this.BDJPlaylistGroup.SelectedIndex;
                            m_playListSelect.PlayListType = ContentEditPlayListType.BDJType;
                            // The view is rebound only when a different playlist is chosen, so
                            // clicking the current playlist again keeps the existing binding.
                            if (m_ListViewDisplayer.CurrentPlayList != m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex])
                            {
                                m_ListViewDisplayer.CurrentPlayList = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                                // The old binding is removed, then each item's PlayModel is set to
                                // the current image mode before the collection is bound again.
                                // After that, the displayer is notified of the change.
                                BindingOperations.ClearBinding(this.lstImageView, ItemsControl.ItemsSourceProperty);
                                GC.Collect();
                                ObservableCollection<MediaFileProperty> items = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData;
                                if (items != null)
                                {
                                    foreach (MediaFileProperty p in items)
                                    {
                                        p.PlayModel = m_ContentEditBase.ImageMode;
                                    }
                                }
                                Binding binding = new Binding();
                                binding.Source = items;
                                BindingOperations.SetBinding(lstImageView, ItemsControl.ItemsSourceProperty, binding);
                                m_ListViewDisplayer.ResponseDataChanged();
                            }
                            // Saved selections are replayed after the rebind, so their indexes
                            // refer to the newly bound items.
                            SetListViewItemSelected(BDJPlaylistGroup, ContentEditPlayListType.BDJType);
                            // Sorting, play and load-image-info need the playlist to have at least
                            // one item.
                            if (m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData.Count > 0)
                            {
                                SetMenuOrderEnableState(true);
                                PlayListPlay.IsEnabled = true;
                                m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemLoadImageInfo, true);
                            }
                            else
                            {
                                SetMenuOrderEnableState(false);
                                PlayListPlay.IsEnabled = false;
                                m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemLoadImageInfo, false);
                            }
                            this.toolTip_btnDelete.Content = m_stringLoader.GetString(M_MESID_TOOLTIP_DELETE_BUTTON_PLAYLIST);

                            BrushConverter brushConvert = new BrushConverter();
                            lstImageView.Background = (Brush)brushConvert.ConvertFromString("White");

                            object selectitem = this.BDJPlaylistGroup.SelectedItem;
                            if (selectitem != null)
                            {
                                PlaylistData playlistData = selectitem as PlaylistData;
                                if (playlistData != null)
                                {
                                    // Outside undo/redo, the sort combo box and the editor's
                                    // auto-sort type are set from the playlist's SType. A SortType
                                    // other than the three listed leaves an empty ComboBoxItem to
                                    // pass to ShowSortItem.
                                    if (m_IsReUnDoing == false)
                                    {
                                        ComboBoxItem playlistSortType = new ComboBoxItem();
                                        SortType type = playlistData.SType;
                                        switch (type)
                                        {
                                            case SortType.Manual:
                                                playlistSortType = SortMenu;
                                                break;
                                            case SortType.TakenDate:
                                                playlistSortType = SortByTakenTime;
                                                break;
                                            case SortType.UpdatedTime:
                                                playlistSortType = SortByUpdateTime;
                                                break;
                                        }
                                        m_ContentEditBase.ShowSortItem(this.BDJPlaylistGroup, this.SortComboBox, playlistSortType);
                                        m_editor.SetAutoSortType(playlistData.SType);    
                                    }

                                    // The name edit box is disabled for the add-model entry and
                                    // enabled for every other playlist.
                                    if (playlistData.IsAddModel)
                                    {
                                        this.EditBoxOfBDJPlayList.IsEnabled = false;
                                    }
                                    else
                                    {
                                        this.EditBoxOfBDJPlayList.IsEnabled = true;
                                    }
                                }
                            }
                            // After the rebind, the cut markers, paste availability and title
                            // duration are refreshed for the newly shown playlist.
                            SetOpacityEffect();
                            SetPasteMenuItemState();
                            this.TitleDuration();
                        }
                        else if (currentListBox == this.OnlineAlbumlstGroup)
                        {
                            this.BDJPlaylistGroup.SelectedItem = null;
                            m_OnlineAlbumIsSelected = true;
                            m_BDJPlaylistIsSelected = false;
                            m_TrayIsSelected = false;
                            m_BraveniaBaseUI.SetMenuItemEnable(TemujinMenuItemType.MenuItemRenameVideoPlaylist,false);
                            m_playListSelect.SelectPlayListNo = this.OnlineAlbumlstGroup.SelectedIndex;
                            m_playListSelect.PlayListType = ContentEditPlayListType.OnlineAlbumType;
                            // For an online album, rebinding is left to RefreshAlbumList; no
                            // selection replay, sort or tooltip change happens on this path.
                            if (m_ListViewDisplayer.CurrentPlayList != m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex])
                            {
                                m_ListViewDisplayer.CurrentPlayList = m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex];
                                RefreshAlbumList();
                            }
                        }
                    }
                    m_selectFreeze = false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Refresh DataGridView And Get Saved Current  SelectedUnit’ image information
        /// </summary>
        public void ReBindingListViewWithRefreshAlbumList()
        {
            // Rebinds lstImageView to the ContentsData of the selected online album and then
            // forces a garbage collection. OnlineAlbumlstGroup must have a selection; an index of
            // -1 would make the collection indexer throw ArgumentOutOfRangeException.
            BindingOperations.ClearBinding(lstImageView, ItemsControl.ItemsSourceProperty);

            ObservableCollection<MediaFileProperty> items = m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex].ContentsData;
            Binding binding = new Binding();
            binding.Source = items;
            BindingOperations.SetBinding(lstImageView, ItemsControl.ItemsSourceProperty, binding);
            GC.Collect();
        }

        /// <summary>
        /// Sets each item's PlayModel to the current image mode, then notifies the displayer. A
        /// null collection only sends the notification.
        /// </summary>
        private void GetListViewData(ObservableCollection<MediaFileProperty> aitems)
        {
            if (aitems != null)
            {
                foreach (MediaFileProperty p in aitems)
                {
                    p.PlayModel = m_ContentEditBase.ImageMode;
                }
            }

            m_ListViewDisplayer.ResponseDataChanged();

        }

        /// <summary>
        /// Clears both lstImageView's selection and m_ContentEditBase.ListViewSelectedItems, then
        /// restores the saved record whose type and number match this list box. A saved entry is
        /// reselected only if its index is in range and the item there still has the same
        /// FileFullPath. For example, if index 2 was saved with path A and now holds path B, it is
        /// skipped. A null record ends the scan with nothing restored after it.
        /// </summary>
        private void SetListViewItemSelected(PLListBox currentListbox, ContentEditPlayListType playlistType)
        {
            lstImageView.SelectedItems.Clear();
            m_ContentEditBase.ListViewSelectedItems.Clear();
            for (int i = 0; i < m_playListSelectArray.Count; i++)
            {
                PlayListSelect playListSelect = (PlayListSelect)m_playListSelectArray[i];
                if (playListSelect == null)
                {
                    return;
                }
                if (playListSelect.PlayListType == playlistType)
                {
                    if (playListSelect.SelectPlayListNo == currentListbox.SelectedIndex)
                    {
                        for (int k = 0; k < playListSelect.PlayListSelectArray.Count; k++)
                        {
                            ContentValue value = (ContentValue)playListSelect.PlayListSelectArray[k];
                            if (lstImageView.Items.Count > value.Index)
                            {
                                if (lstImageView.Items[value.Index] != null && ((MediaFileProperty)lstImageView.Items[value.Index]).FileFullPath == value.Content.FileFullPath)
                                {
                                    MediaFileProperty mediaFile = lstImageView.Items[value.Index] as MediaFileProperty;
                                    if (mediaFile != null)
                                    {
                                        this.lstImageView.SelectedItems.Add(mediaFile);
                                        // While the left mouse button is down, LstViewMissFocus is
                                        // also called for each restored index.
                                        if (m_MouseLeftButtonIsdown)
                                        {
                                            m_ContentEditBase.LstViewMissFocus(lstImageView, value.Index);
                                        }
                                        m_ContentEditBase.ListViewSelectedItems.Add(mediaFile);
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// When contents have been cut from the currently selected BDJ playlist, each cut item is
        /// found in lstImageView by reference and its container's IsOpacity is set to false. This
        /// requires a BDJ playlist to be selected. Any exception, including one from an index of
        /// -1, is ignored.
        /// </summary>
        private void SetOpacityEffect()
        {
            try
            {
                if (m_CutPasteContents == null)
                {
                    return;
                }
                for (int j = 0; j < m_CutPasteContents.Count; j++)
                {
                    if (m_PlayListCutedFrom.PlaylistID == m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].PlaylistID)
                    {
                        for (int i = 0; i < this.lstImageView.Items.Count; i++)
                        {
                            MediaFileProperty property = lstImageView.Items[i] as MediaFileProperty;
                            if (property != null)
                            {
                                if (m_CutPasteContents[j] == property)
                                {
                                    MaterialListViewItem item = this.lstImageView.ItemContainerGenerator.ContainerFromIndex(i) as MaterialListViewItem;
                                    item.IsOpacity = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Saves lstImageView's current selection under the active playlist, and does nothing while
        /// m_selectFreeze is set. The tray always uses number 0. An existing record with the same
        /// number and type has its entries replaced; otherwise a new record is appended. For
        /// example, the first selection in BDJ playlist 2 appends a (BDJType, 2) record, and later
        /// selections there overwrite that record.
        /// </summary>
        private void ContentAddIntoSelectedList(ArrayList currentViewSelectedList)
        {
            if (m_selectFreeze == true)
            {
                return;
            }

            ContentEditPlayListType playlistType;
            int selectPlaylistNo = 0;

            // Online album is the fallback whenever neither the tray flag nor the BDJ flag is set.
            if (this.m_TrayIsSelected == true)
            {
                playlistType = ContentEditPlayListType.TrayType;
            }
            else if (this.m_BDJPlaylistIsSelected == true)
            {
                playlistType = ContentEditPlayListType.BDJType;
                selectPlaylistNo = this.BDJPlaylistGroup.SelectedIndex;
            }
            else
            {
                playlistType = ContentEditPlayListType.OnlineAlbumType;
                selectPlaylistNo = this.OnlineAlbumlstGroup.SelectedIndex;
            }
            bool hasPlaylist = false;
            for (int i = 0; i < m_playListSelectArray.Count; i++)
            {
                PlayListSelect playListSelect = (PlayListSelect)m_playListSelectArray[i];
                // Records are matched on both number and type, because BDJ playlist 0, online
                // album 0 and the tray all use number 0.
                if (playListSelect.SelectPlayListNo == selectPlaylistNo)
                {
                    if (playListSelect.PlayListType == playlistType)
                    {
                        AddIntoArray(playListSelect, currentViewSelectedList);
                        hasPlaylist = true;
                        break;
                    }
                }
            }
            if (!hasPlaylist)
            {
                PlayListSelect playListSelect = new PlayListSelect();
                playListSelect.PlayListType = playlistType;
                playListSelect.SelectPlayListNo = selectPlaylistNo;
                AddIntoArray(playListSelect, currentViewSelectedList);
                m_playListSelectArray.Add(playListSelect);
            }
        }
        /// <summary>
        /// Replaces the record's entries with the elements of currentViewSelectedList; the same
        /// element objects are stored, not copies. A null list empties the record and also clears
        /// m_ContentEditBase.ListViewSelectedItems. A non-null list leaves ListViewSelectedItems
        /// unchanged.
        /// </summary>
        public void AddIntoArray(PlayListSelect playListSelect, ArrayList currentViewSelectedList)
        {
            if (currentViewSelectedList == null)
            {
                playListSelect.PlayListSelectArray.Clear();
                this.m_ContentEditBase.ListViewSelectedItems.Clear();
                return;
            }
            playListSelect.PlayListSelectArray.Clear();
            for (int i = 0; i < currentViewSelectedList.Count; i++)
            {
                playListSelect.PlayListSelectArray.Add(currentViewSelectedList[i]);
            }
        }
        #endregion
    }
}
