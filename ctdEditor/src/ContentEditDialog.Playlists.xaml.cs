/*
 * Manages the playlist side of the content edit dialog: it creates video and picture playlists
 * within per-format count limits, renames, plays and deletes them, and keeps menus and the content
 * list view in step with whichever playlist or the tray is selected. The add and delete handlers
 * call m_editor to change the stored playlists, then reselect an item and either put it into
 * rename state or give it focus. Deleting a playlist first removes its media files and media
 * sources. OnSelectionChanged rebinds lstImageView to the chosen playlist's ContentsData and
 * restores earlier selections from m_playListSelectArray. The flags it sets
 * (m_VideoPlaylistIsSelected, m_PicturePlayListIsSelected, m_TrayIsSelected) are what
 * OnPlayListDelete and GetContentEditUIMenuStatus rely on later.
 */
#region

using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Bravenia.UI.ResourceLoad;
using Temujin.Model;
using Bravenia.Model;

#endregion

namespace Bravenia.UI.Base
{
    /// <summary>
    /// ContentEditDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI
    {
        #region OnVideoPlayListAdd ビデオプレイリストを追加する
        /// <summary>
        /// ビデオプレイリストを追加する
        /// </summary>
        public void OnVideoPlayListAdd(object sender, RoutedEventArgs e)
        {
            // Moves the UI to the video list before the limit check, because both the over-limit
            // path and the success path end by putting a video playlist into rename state.
            VideoListToggleBtn.IsChecked = true;
            RefreshPlayList();
            // OnSelectionChanged returns early while m_IsTextBoxEditing is true, so clearing it
            // here lets the selection change made below be handled normally.
            m_IsTextBoxEditing = false;
            // Stays null when the export format is neither DVDMovie nor BDAV; then nothing is
            // created and the method ends without changing the selection.
            PlaylistData VideoPlaylistData = null;
            if (m_TemujinBaseUI.ExportFormat == DISC_FORMAT.DVDMovie) 
            {
                // The comparison uses MAX_COUNT_DVDVIDEO_VIDEO, but the message shows
                // M_DVDVIDEO_VIDEO_PLAYLIST_MAX_NUMBER, so keep the two values in step when
                // changing the limit.
                if (m_VideoPlayListGroup.Count >= ContentEditDialog.MAX_COUNT_DVDVIDEO_VIDEO)
                {

                    // The localized format string gets the maximum count as its only argument; the
                    // message is shown with a Hand icon and the playlist is not created.
                    ShowMessageBox(string.Format(m_stringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), M_DVDVIDEO_VIDEO_PLAYLIST_MAX_NUMBER),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                    // When creation is refused, the currently selected video playlist is put into
                    // rename state instead.
                    SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
                    return;
                }
                else
                {
                    // A null name lets the editor choose the name; that assigned name is recorded
                    // in m_SavePlaylistName.
                    VideoPlaylistData = m_editor.CreatePlaylist(FileType.Video, null, false);
                    m_SavePlaylistName = VideoPlaylistData.Name;

                    // Undo and redo are reset after every successful creation, so earlier edits
                    // cannot be undone across the new playlist.
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }

            }
            else if (m_TemujinBaseUI.ExportFormat == DISC_FORMAT.BDAV) 
            {
                // The BDAV branch mirrors the DVD branch, but compares against
                // MAX_COUNT_HDMV_VIDEO and shows M_HDMV_VIDEO_PLAYLIST_MAX_NUMBER in the message.
                if (m_VideoPlayListGroup.Count >= ContentEditDialog.MAX_COUNT_HDMV_VIDEO)
                {

                    ShowMessageBox(string.Format(m_stringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), M_HDMV_VIDEO_PLAYLIST_MAX_NUMBER),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                    SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
                    return;
                }
                else
                {
                    VideoPlaylistData = m_editor.CreatePlaylist(FileType.Video, null, false);
                    m_SavePlaylistName = VideoPlaylistData.Name;

                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }
            }

            if (VideoPlaylistData != null)
            {
                // Relies on the new playlist appearing last in VideolstGroup; with 3 existing
                // playlists it gets index 3. Selecting it runs the selection handling before the
                // rename state is set.
                VideolstGroup.SelectedIndex = VideolstGroup.Items.Count - 1;
                SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
            }
        }
        #endregion

        #region OnPicturePlayListAdd フォトプレイリストを追加する
        /// <summary>
        /// フォトプレイリストを追加する
        /// </summary>
        public void OnPicturePlayListAdd(object sender, RoutedEventArgs e)
        {
            // Same flow as the video handler, but applied to the picture list and the picture
            // playlist group.
            PictureListToggleBtn.IsChecked = true;
            RefreshPlayList();
            m_IsTextBoxEditing = false;
            PlaylistData PicturePlaylistData = null;
            if (m_TemujinBaseUI.ExportFormat == DISC_FORMAT.DVDMovie) 
            {
                // Picture playlists are capped at 5 for both DVDMovie and BDAV; the limit is
                // written as a literal both here and in the message argument.
                if (m_PicturePlayListGroup.Count >= 5)
                {
                    ShowMessageBox(string.Format(m_stringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), "5"),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                    SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
                    return;
                }
                else
                {
                    PicturePlaylistData = m_editor.CreatePlaylist(FileType.Picture, null, false);
                    m_SavePlaylistName = PicturePlaylistData.Name;

                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }
            }
            else if (m_TemujinBaseUI.ExportFormat == DISC_FORMAT.BDAV) 
            {
                // Same limit and the same message as the DVD branch, so the two formats behave
                // identically for picture playlists.
                if (m_PicturePlayListGroup.Count >= 5)
                {
                    ShowMessageBox(string.Format(m_stringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), "5"),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                    SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
                    return;
                }
                else
                {
                    PicturePlaylistData = m_editor.CreatePlaylist(FileType.Picture, null, false);
                    m_SavePlaylistName = PicturePlaylistData.Name;

                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }
            }
            if (PicturePlaylistData != null)
            {
                // The new picture playlist is assumed to be last in PicturelstGroup, so the last
                // index is selected before renaming.
                PicturelstGroup.SelectedIndex = PicturelstGroup.Items.Count - 1;
                SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
            }

        }
        #endregion

        #region OnmiModify_Click ビデオ/フォトプレイリストをリネームする
        /// <summary>
        /// ビデオ/フォトプレイリストをリネームする
        /// </summary>
        private void OnmiModify_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves both rename menu items, told apart by reference comparison; if
            // the sender is not one of them, or not a MenuItem at all, nothing happens.
            MenuItem mi = sender as MenuItem;
            if (mi == RenameVideoPlaylist)
            {
                SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
            }
            if (mi == RenamePicturePlaylist)
            {
                SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
            }
        }
        #endregion

        #region OnPlayListPlay プレイリストを実行する
        /// <summary>
        /// プレイリストを実行する
        /// </summary>
        public void OnPlayListPlay(object sender, EventArgs e)
        {
            PlayPlayList();
        }

        public void PlayPlayList()
        {
            try
            {
                // The playlist's contents are copied into a fresh ArrayList, which becomes the
                // argument handed to the player view.
                ArrayList selectItemArray = new ArrayList();

                PlaylistData currentplaylist = CurrentPlaylistData();
                // Nothing is played when there is no current playlist or when it is empty.
                if (currentplaylist != null && currentplaylist.ContentsData.Count > 0) // play right
                {
                    for (int i = 0; i < currentplaylist.ContentsData.Count; i++)
                    {
                        selectItemArray.Add(currentplaylist.ContentsData[i]);
                    }
                    // BeginInvoke at Send priority queues the switch to the Player view on the
                    // dispatcher rather than calling ChangeUI inline; any exception raised while
                    // building the list is swallowed by the empty catch.
                    Dispatcher.BeginInvoke(DispatcherPriority.Send, new delegateChangeUI(m_TemujinBaseUI.ChangeUI),
                        TemujinChildrenUIType.Player,
                        selectItemArray);
                }

            }
            catch { }
        }
        #endregion

        #region DeleteVideoPlaylist ビデオ/フォトプレイリストを削除する
        /// <summary>
        /// ビデオ/フォトプレイリストを削除する
        /// </summary>
        private void DeleteVideoAndHPicturePlaylist()
        {
            // The video list is checked first, and the picture list only when no video playlist is
            // selected.
            if (VideolstGroup.SelectedItem != null)
            {
                // On the Delete-key path (m_IsEnterDeleteKey set by OnDeletePlayListOrContent),
                // the playlist is removed only when its list box has active selection, so a Delete
                // meant for the contents does not also delete the playlist.
                if (m_IsEnterDeleteKey && !Selector.GetIsSelectionActive(VideolstGroup))
                    return;

                // Any false result from DeletePlayList shows the last-playlist warning. That
                // includes missing input, a refused editor deletion and an exception; a declined
                // confirmation returns true and shows nothing.
                if (!DeletePlayList(VideolstGroup, m_VideoPlayListGroup, PicturelstGroup))
                {
                    ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_LAST_PLAYLIST),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);

                    return;
                }
            }
            else if (PicturelstGroup.SelectedItem != null)
            {
                // Same active-selection guard for the picture list on the Delete-key path.
                if (m_IsEnterDeleteKey && !Selector.GetIsSelectionActive(PicturelstGroup))
                    return;

                if (!DeletePlayList(PicturelstGroup, m_PicturePlayListGroup, VideolstGroup))
                {
                    ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_LAST_PLAYLIST),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }

            }
        }

        /// <summary>
        /// トレイ/プレイリスト/プレイリスト内ビデオ/フォトが削除制御
        /// </summary>
        public void OnDeletePlayListOrContent()
        {
            try
            {
                // The flag is raised around both calls so DeleteVideoAndHPicturePlaylist applies
                // its focus guard. Contents are deleted before the playlist.
                m_IsEnterDeleteKey = true;
                OnContentsDelete();
                DeleteVideoAndHPicturePlaylist();
                m_IsEnterDeleteKey = false;
            }
            catch
            {
            }
        }

        public void OnmiDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // bResult stays false when the sender is neither delete menu item, and in that
                // case the warning below is shown.
                bool bResult = false;
                MenuItem mi = sender as MenuItem;

                PlaylistData Playlistdata = null;
                // The selected playlist is looked up only to check IsAddModel; which list is
                // deleted from is decided by the menu item that raised the event.
                if (VideolstGroup.SelectedItem != null)
                {
                    Playlistdata = VideolstGroup.SelectedItem as PlaylistData;
                }
                else if (PicturelstGroup.SelectedItem != null)
                {
                    Playlistdata = PicturelstGroup.SelectedItem as PlaylistData;
                }
                // A playlist flagged IsAddModel is never deleted here; the handler returns without
                // a message.
                if (Playlistdata != null && Playlistdata.IsAddModel)
                {
                    // Result nothing
                    return;
                }
                if (mi == DeleteVideoPlaylist)
                {
                    bResult = DeletePlayList(VideolstGroup, m_VideoPlayListGroup, PicturelstGroup);
                }
                if (mi == DeletePicturePlaylist)
                {
                    bResult = DeletePlayList(PicturelstGroup, m_PicturePlayListGroup, VideolstGroup);
                }

                if (!bResult)
                {
                    ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_LAST_PLAYLIST),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    return;
                }
            }
            catch
            {
            }
        }

        public void OnPlayListDelete()
        {
            try
            {
                bool bResult = false;

                PlaylistData Playlistdata = null;
                // Unlike the menu handler, this path decides the list from the selection flags set
                // by OnSelectionChanged, not from the list boxes' SelectedItem.
                if (m_VideoPlaylistIsSelected)
                {
                    Playlistdata = VideolstGroup.SelectedItem as PlaylistData;
                }
                else if (m_PicturePlayListIsSelected)
                {
                    Playlistdata = PicturelstGroup.SelectedItem as PlaylistData;
                }
                if (Playlistdata != null && Playlistdata.IsAddModel)
                {
                    // Result nothing
                    return;
                }

                // With the tray selected there is no playlist to delete, so the method returns
                // silently.
                if (m_TrayIsSelected)
                {
                    // Result nothing
                    return;
                }

                if (m_VideoPlaylistIsSelected)
                {
                    bResult = DeletePlayList(VideolstGroup, m_VideoPlayListGroup, PicturelstGroup);
                }
                else if (m_PicturePlayListIsSelected)
                {
                    bResult = DeletePlayList(PicturelstGroup, m_PicturePlayListGroup, VideolstGroup);
                }

                if (!bResult)
                {
                    ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_LAST_PLAYLIST),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    return;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns false for null or empty input, for an editor refusal or for an exception.
        /// Returns true after a deletion, and also when the user declines the confirmation, so
        /// callers warn only on real failures.
        /// </summary>
        private bool DeletePlayList(PLListBox currentListBox, ObservableCollection<PlaylistData> currentPlayListGroup, PLListBox otherListBox)
        {
            try
            {
                bool hasContents = false;
                if (currentListBox == null || currentPlayListGroup == null)
                {
                    return false;
                }
                if (currentListBox.SelectedItem == null || currentPlayListGroup.Count < 1)
                {
                    return false;
                }

                // The list box's SelectedIndex is used directly as an index into
                // currentPlayListGroup, so the list box items must keep the same order as the
                // group.
                int select = currentListBox.SelectedIndex;

                // has content on current playlist
                if (currentPlayListGroup[select].ContentsData.Count > 0)
                {
                    // Confirmation is asked only when the playlist has contents; an empty playlist
                    // is deleted without asking.
                    MessageBoxResult result = ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_PLAYLIST_HAS_CONTENT),
                        m_messageBoxTitle,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Warning);

                    // Declining returns true, so callers show no warning and nothing is removed.
                    if (result != MessageBoxResult.Yes)
                    {
                        return true;
                    }
                    hasContents = true;
                }

                // delete mediafileproperty files and thumnails
                ArrayList MediaSourceData = new ArrayList();
                // The contents are copied into a separate list; CheckDeleteFileMethodData receives
                // both lists by ref, together with the picture playlist group, and whatever it
                // leaves in them is what gets deleted next.
                ArrayList MediaFilepropertyData = new ArrayList();
                foreach (var curContent in currentPlayListGroup[select].ContentsData)
                {
                    MediaFilepropertyData.Add(curContent);
                }
                if (m_ContentEditBase != null)
                {
                    m_ContentEditBase.CheckDeleteFileMethodData(ref MediaFilepropertyData, ref MediaSourceData, m_PicturePlayListGroup);
                }
                // Media files and media sources are removed before the playlist entry itself.
                m_editor.DeleteMediaFile(MediaFilepropertyData, currentPlayListGroup[select]);
                m_editor.DeleteMediaSource(MediaSourceData);

                // delete playlist file
                if (!m_editor.DeletePlaylist(currentPlayListGroup[select]))
                {
                    // If the editor refuses to delete the playlist, false is returned even though
                    // its media files were already removed above.
                    return false;
                }
                // update listview
                if (currentListBox.Items.Count > 0)
                {
                    // update selection
                    if (select == 0)
                    {
                        // The selection moves to the previous item, or stays at 0 when the first
                        // one was removed. Deleting index 2 of 4 selects index 1; deleting index 0
                        // selects the new index 0. Items.Count here already reflects the removal.
                        currentListBox.SelectedIndex = select;
                    }
                    else
                    {
                        currentListBox.SelectedIndex = select - 1;
                    }
                    PlaylistData playlist = currentListBox.Items[currentListBox.SelectedIndex] as PlaylistData;
                    // The container is fetched so keyboard focus lands on the newly selected item;
                    // a null container would throw and be caught below, returning false.
                    PLListBoxItem item = currentListBox.ItemContainerGenerator.ContainerFromItem(playlist) as PLListBoxItem;
                    item.Focus();  // to focus the new added item or the first item
                }
                else
                {
                    // When the list is now empty, the selection is handed to the other list box
                    // through GetSelectListboxItem.
                    m_ContentEditBase.GetSelectListboxItem(otherListBox);
                }

                m_ContentEditBase.ResetUndoRedoState(UndoRedo);

                // update UI
                if (hasContents)
                {
                    // m_IsDeletePlaylist is set before refreshing, and only when the deleted
                    // playlist had contents, because only then did the file set change.
                    m_IsDeletePlaylist = true;
                    UpdateUIAfterAddOrRemoveFile();
                }

                // The title duration is recalculated after every successful deletion, including
                // deletions of empty playlists.
                TitleDuration();

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region GetMenuItemEnable メニューの表示状態を設定する
        /// <summary>
        /// メニューの表示状態を設定する
        /// </summary>
        public void GetContentEditUIMenuStatus()
        {
            // Without the base UI, none of the menu states are touched.
            if (m_TemujinBaseUI != null)
            {
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                // remove selectAll
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SelectAll, false);

                // With the tray selected, Delete, Paste, Edit, Play and all sort controls are
                // disabled regardless of the tray's contents.
                if (m_TrayIsSelected)  // トレイ
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Delete, false);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, false);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Edit, false);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, false);

                    PlayListPlay.IsEnabled = false;
                    SetMenuOrderEnableState(false);
                }
                else  // プレイリスト
                {
                    // ソート状態の設定
                    if (lstImageView.Items.Count > 0)
                    {
                        SetMenuOrderEnableState(true);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, true);
                        PlayListPlay.IsEnabled = true;

                    }
                    else
                    {
                        SetMenuOrderEnableState(false);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, false);
                        PlayListPlay.IsEnabled = false;
                    }

                    // Add the playlist
                    PlaylistData playlist = null;
                    // The video list takes priority; its SelectedIndex is used directly as an
                    // index into m_VideoPlayListGroup.
                    if (VideolstGroup.SelectedIndex != -1)
                    {
                        playlist = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                    }
                    else if (PicturelstGroup.SelectedIndex != -1)
                    {
                        playlist = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                    }
                    if (playlist != null)
                    {
                        // Playlists flagged IsAddModel get no playlist info and cannot be renamed.
                        if (playlist.IsAddModel)
                        {
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListInfo, false);
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RenamePlayList, false);
                        }
                        else
                        {
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListInfo, true);
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RenamePlayList, true);
                        }
                    }

                }

                // tray auto add
                bool bVideo = false;
                bool bImage = false;
                // Any tray item whose type is not Video counts as an image. The loop stops once
                // both kinds are seen; for a tray of [Video, Picture] it breaks at the second
                // item.
                for (int i = 0; i < m_TrayDataCollection.Count; i++)
                {
                    if (m_TrayDataCollection[i].Type == FileType.Video)
                    {
                        bVideo = true;
                    }
                    else
                    {
                        bImage = true;
                    }

                    if (bVideo && bImage)
                    {
                        break;
                    }
                }
                // Auto-add for each kind is enabled only when the tray holds at least one item of
                // that kind; an empty tray disables both.
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoAutoAdd, bVideo);
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PictureAutoAdd, bImage);
                PictureAutoAdd.IsEnabled = bImage;

                if (!bVideo)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoAutoAdd, false);
                }

                if (!bImage)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PictureAutoAdd, false);
                    PictureAutoAdd.IsEnabled = false;
                }

                // List View
                ListViewSelectionChangedButensState();
            }
        }

        /// <summary>
        /// ソートメニューを動作可能にする
        /// </summary>
        private void SetMenuOrderEnableState(bool enableState)
        {
            // One flag drives the sort combo box, both sort buttons and the file-name and
            // taken-time sort menu items.
            SortComboBox.IsEnabled = enableState;
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SortByFileName, enableState);
            SortByTakenTime.IsEnabled = enableState;
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SortByTakenTime, enableState);
            SortByUpdateTime.IsEnabled = enableState;
        }
        #endregion

        #region OnTrayClick トレイをクリックした時の処理
        /// <summary>
        /// トレイをクリックした時の処理
        /// </summary>
        public void OnTrayClick(object sender, EventArgs e)
        {
        }
        #endregion

        #region BindDataCompletd Listviewのデータバンドが完了した時

        /// <summary>
        /// Restores the tray's saved selection once its list view has been bound. Only the first
        /// TrayType entry in m_playListSelectArray is used.
        /// </summary>
        public void BindDataCompleted()
        {
            lstImageView.SelectedItems.Clear();
            for (int i = 0; i < m_playListSelectArray.Count; i++)
            {
                // Select Tray
                PlayListSelect playListSel = (PlayListSelect)m_playListSelectArray[i];
                if (playListSel.PlayListType == ContentEditPlayListType.TrayType)
                {
                    for (int j = 0; j < playListSel.PlayListSelectArray.Count; j++)
                    {
                        ContentValue contentValue = (ContentValue)playListSel.PlayListSelectArray[j];
                        // Saved indexes can be stale; an index at or beyond Items.Count is skipped
                        // rather than selected.
                        if (lstImageView.Items.Count > contentValue.Index && lstImageView.Items[contentValue.Index] != null)
                        {
                            lstImageView.SelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                        }
                    }
                    break;
                }

            }
            // Clears the freeze set during the rebind, then switches the delete tooltip to its
            // tray wording.
            m_selectFreeze = false;
            toolTip_btnDelete.Content = m_stringLoader.GetString(M_MESID_TOOLTIP_DELETE_BUTTON_TRAY);

            BrushConverter bc = new BrushConverter();
            // The tray view uses this fixed background, while a selected playlist switches the
            // view to White in OnSelectionChanged.
            lstImageView.Background = (Brush)bc.ConvertFromString("#FFF0F0F0");
            TitleDuration();
            // DoEvents pumps pending Windows Forms messages so the restored selection and layout
            // are processed before returning.
            System.Windows.Forms.Application.DoEvents();
        }
        #endregion

        #region OnSelectionChanged プレイリスト、Trayを選択した時の処理
        /// <summary>
        /// プレイリストを選択した時の処理
        /// </summary>
        public void OnSelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Playlist selection is handled only for the BDAV and DVDMovie formats.
                if (m_TemujinBaseUI.ExportFormat != DISC_FORMAT.BDAV && m_TemujinBaseUI.ExportFormat != DISC_FORMAT.DVDMovie)
                {
                    return;
                }
                bool hasContents = false;
                if (m_IsTextBoxEditing)
                {
                    return;
                }
                // Selection changes are ignored while a name is being edited in a text box or
                // while m_CantResponseChange is set.
                if (m_CantResponseChange)
                {
                    return;
                }
                if (_lastHeaderClicked != null)
                {
                    // The sort arrow on the last clicked column header is reset, because a newly
                    // selected playlist shows its contents unsorted.
                    GridViewColumnHeaderSortHelper.SetSortMode(_lastHeaderClicked, GridViewSortMode.None);
                    lstImageView.UpdateLayout();
                }

                if (sender != null)
                {
                    PLListBox pllBox = sender as PLListBox;
                    if (pllBox == null)
                    {
                        return;
                    }

                    // m_SelectedPlayList is taken from whichever list raised the event;
                    // SetPasteMenuItemState later reads its Type.
                    if (pllBox.SelectedIndex >= 0)
                    {

                        // Get selected playlist
                        if (pllBox == VideolstGroup)
                        {
                            m_SelectedPlayList = m_VideoPlayListGroup[pllBox.SelectedIndex];
                        }
                        else if (pllBox == PicturelstGroup)
                        {
                            m_SelectedPlayList = m_PicturePlayListGroup[pllBox.SelectedIndex];
                        }
                        else
                        {
                            m_SelectedPlayList = null;
                        }

                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListInfo, true);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RenamePlayList, true);
                    }
                    else if (VideolstGroup.SelectedItems.Count == 0 &&
                            PicturelstGroup.SelectedItems.Count == 0)
                    {
                        m_SelectedPlayList = null;
                    }

                    if (pllBox.SelectedItem != null)
                    {
                        bool playListHasContents = false;

                        PlaylistData Playlistdata = pllBox.SelectedItem as PlaylistData;
                        if (Playlistdata != null)
                        {
                            // The edit box is disabled for IsAddModel playlists and enabled for
                            // all others.
                            if (Playlistdata.IsAddModel)
                            {
                                EditBoxOfHDMVPlayList.IsEnabled = false;
                            }
                            else
                            {
                                EditBoxOfHDMVPlayList.IsEnabled = true;
                            }
                        }
                        // m_selectFreeze is raised for the whole rebind and cleared once the saved
                        // selections have been restored.
                        m_selectFreeze = true;
                        // hide the thumbnail
                        if (lstImageView != null && lstImageView.ItemsSource != null)
                        {
                            // Thumbnails of the outgoing items are hidden and released before the
                            // view is switched to another collection.
                            ObservableCollection<MediaFileProperty> mediaDatas = lstImageView.ItemsSource as ObservableCollection<MediaFileProperty>;
                            if (mediaDatas != null)
                            {
                                foreach (var mda in mediaDatas)
                                {
                                    mda.IsThumbnailVisible = false;
                                    mda.ThumbNail = null;
                                }
                            }
                        }

                        if (pllBox == VideolstGroup)
                        {

                            // ItemsSource is cleared and a garbage collection forced before
                            // binding, so the released thumbnails are collected before the new
                            // ones load.
                            lstImageView.ItemsSource = null;
                            System.GC.Collect();

                            lstImageView.ItemsSource = m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData;

                            // Clearing the other list keeps at most one playlist selected across
                            // both lists, and the three flags are updated to match.
                            PicturelstGroup.SelectedItem = null;
                            m_PicturePlayListIsSelected = false;
                            m_VideoPlaylistIsSelected = true;
                            m_TrayIsSelected = false;

                            TrayStyle.Visibility = Visibility.Hidden;

                            // m_playListSelect records which playlist is now shown, by type and
                            // index.
                            m_playListSelect.PlayListType = ContentEditPlayListType.VideoType;
                            m_playListSelect.SelectPlayListNo = VideolstGroup.SelectedIndex;
                            m_ContentEditBase.ListViewSelectedItems.Clear();
                            lstImageView.SelectedItems.Clear();
                            for (int i = 0; i < m_playListSelectArray.Count; i++)
                            {
                                PlayListSelect playListSel = (PlayListSelect)m_playListSelectArray[i];
                                // A saved entry is matched by playlist type and index, and only
                                // the first match is applied. Each saved content index is checked
                                // against the current item count.
                                if (playListSel.PlayListType == ContentEditPlayListType.VideoType && playListSel.SelectPlayListNo == VideolstGroup.SelectedIndex)
                                {
                                    for (int j = 0; j < playListSel.PlayListSelectArray.Count; j++)
                                    {
                                        ContentValue contentValue = (ContentValue)playListSel.PlayListSelectArray[j];
                                        if (lstImageView.Items.Count > contentValue.Index && lstImageView.Items[contentValue.Index] != null)
                                        {
                                            lstImageView.SelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                                            // While the left mouse button is held,
                                            // LstViewMissFocus is called for each restored index
                                            // during multi-selection.
                                            if (m_MouseLeftButtonIsdown)  // setfocus item when muti select. 
                                            {
                                                m_ContentEditBase.LstViewMissFocus(lstImageView, contentValue.Index);
                                            }
                                            // ListViewSelectedItems mirrors the list view
                                            // selection so the base class sees the same items.
                                            m_ContentEditBase.ListViewSelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                                        }
                                    }
                                    break;
                                }
                            }

                            if (m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData.Count > 0)
                            {
                                playListHasContents = true;
                            }
                        }
                        else if (pllBox == PicturelstGroup)
                        {
                            lstImageView.ItemsSource = null;
                            System.GC.Collect();

                            lstImageView.ItemsSource = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].ContentsData;

                            VideolstGroup.SelectedItem = null;
                            m_PicturePlayListIsSelected = true;
                            m_VideoPlaylistIsSelected = false;
                            m_TrayIsSelected = false;

                            TrayStyle.Visibility = Visibility.Hidden;

                            m_playListSelect.PlayListType = ContentEditPlayListType.PictureType;
                            m_playListSelect.SelectPlayListNo = PicturelstGroup.SelectedIndex;
                            lstImageView.SelectedItems.Clear();
                            m_ContentEditBase.ListViewSelectedItems.Clear();

                            for (int i = 0; i < m_playListSelectArray.Count; i++)
                            {
                                PlayListSelect playListSel = (PlayListSelect)m_playListSelectArray[i];
                                if (playListSel.PlayListType == ContentEditPlayListType.PictureType && playListSel.SelectPlayListNo == PicturelstGroup.SelectedIndex)
                                {
                                    for (int j = 0; j < playListSel.PlayListSelectArray.Count; j++)
                                    {
                                        ContentValue contentValue = (ContentValue)playListSel.PlayListSelectArray[j];
                                        // For pictures, a saved index is reused only if the item
                                        // at that index still has the same FileFullPath, so a
                                        // reordered list does not reselect the wrong file.
                                        if (lstImageView.Items.Count > contentValue.Index && lstImageView.Items[contentValue.Index] != null
                                            && ((MediaFileProperty)lstImageView.Items[contentValue.Index]).FileFullPath == contentValue.Content.FileFullPath)
                                        {
                                            lstImageView.SelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                                            if (m_MouseLeftButtonIsdown)  // setfocus item when muti select. 
                                            {
                                                m_ContentEditBase.LstViewMissFocus(lstImageView, contentValue.Index);
                                            }
                                            m_ContentEditBase.ListViewSelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                                        }
                                    }
                                    break;
                                }
                            }

                            if (m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].ContentsData.Count > 0)
                            {
                                playListHasContents = true;
                            }
                        }

                        m_selectFreeze = false;
                        // Sorting is enabled only when the chosen playlist has contents.
                        SetMenuOrderEnableState(playListHasContents);
                        toolTip_btnDelete.Content = m_stringLoader.GetString(M_MESID_TOOLTIP_DELETE_BUTTON_PLAYLIST);

                        BrushConverter bc = new BrushConverter();
                        // White marks a playlist view, as opposed to the tray background set in
                        // BindDataCompleted.
                        lstImageView.Background = (Brush)bc.ConvertFromString("White");
                    }

                    // hasContents is recomputed from whichever list now holds the selection, and
                    // KeepSortItem is applied to that list.
                    if (VideolstGroup.SelectedItem != null)
                    {
                        if (m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData.Count > 0)
                        {
                            hasContents = true;
                        }
                        else
                        {
                            hasContents = false;
                        }
                        KeepSortItem(VideolstGroup);
                    }
                    else if (PicturelstGroup.SelectedItem != null)
                    {
                        if (m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].ContentsData.Count > 0)
                        {
                            hasContents = true;
                        }
                        else
                        {
                            hasContents = false;
                        }
                        KeepSortItem(PicturelstGroup);
                    }

                    ContentEditBase.ClearSelection(lstImageView);

                    // After clearing, the first content item is selected.
                    lstImageView.SelectedIndex = 0;

                    // Sort status setting
                    SetMenuOrderEnableState(hasContents);

                    //Play status setting
                    PlayListPlay.IsEnabled = hasContents;
                    // Play, in both the button and the menu, follows the same has-contents rule as
                    // sorting.
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, hasContents);

                    if (pllBox.SelectedItem != null)
                    {
                        // ResponseAddFile runs with the current image mode only when the sender
                        // list still has a selection.
                        ResponseAddFile(m_ContentEditBase.ImageMode);
                    }

                    TitleDuration();
                    SetOpacityEffect();
                    // Paste availability depends on m_SelectedPlayList, so it is updated after the
                    // selection has been resolved.
                    SetPasteMenuItemState();
                }

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Paste is disabled first and enabled only when a non-empty clipboard list contains only
        /// items matching the selected playlist's type. With a cut list of [Video, Video] and a
        /// video playlist selected, it enables Paste and returns.
        /// </summary>
        private void SetPasteMenuItemState()
        {
            bool bPasteState = true;
            FileType filetype = FileType.Video;
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, false);
            if (CutPasteContents != null)
            {
                foreach (MediaFileProperty mda in CutPasteContents)
                {
                    // Null entries are skipped and do not affect the type check.
                    if (mda != null)
                    {
                        filetype = mda.Type;
                        if (filetype != m_SelectedPlayList.Type)
                        {
                            bPasteState = false;
                            break;
                        }
                    }
                }

                if (CutPasteContents.Count > 0)
                {
                    if (bPasteState)
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, true);
                        return;
                    }
                }
            }

            // bPasteState carries over from the cut-list check, so a type mismatch found there
            // keeps Paste disabled for the copy list too.
            if (CopyPasteContentsArrayList != null)
            {
                foreach (MediaFileProperty mda in CopyPasteContentsArrayList)
                {
                    if (mda != null)
                    {
                        filetype = mda.Type;
                        if (filetype != m_SelectedPlayList.Type)
                        {
                            bPasteState = false;
                            break;
                        }
                    }
                }

                // An empty copy list never enables Paste, even when every type check passed.
                if (CopyPasteContentsArrayList.Count > 0)
                {
                    if (bPasteState)
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, true);
                    }
                }
            }
        }
        #endregion
    }
}
