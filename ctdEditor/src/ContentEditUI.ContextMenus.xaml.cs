/*
 * Handles drops onto playlist entries, the selection, sort, rotate and rename commands, and the
 * right-click menus of the content list view `lstImageView`. Most handlers first work out which
 * area is active from the flags `m_TrayIsSelected`, `m_VideoPlaylistIsSelected` and
 * `m_PicturePlayListIsSelected`, plus the selected index of `VideolstGroup` or `PicturelstGroup`.
 * They then pass the work to `m_ContentEditBase` or `m_editor` and redraw with
 * `RefreshContentEditUI` and `SetOpacityEffect`. Context menus are built fresh on every
 * right-button release, and their enabled states are copied from the main menu items of
 * `m_TemujinBaseUI`. The rename path sets `m_IsTextBoxEditing`, and the menu handlers check that
 * flag so no context menu appears while a playlist name is being edited.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;
using Path = System.IO.Path;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// ContentEditUI.xaml
    /// </summary>
    public partial class ContentEditUI : Page, MediaFileAddInfo, IListViewControl, Bravenia.UI.Base.IContentEditUI
    {
        #region
        /// <summary>
        /// Handles a drop onto one playlist entry. `m_ContentEditBase` does the drop itself and
        /// reports through the ref flag `isRefresh` whether the content view must be redrawn.
        /// </summary>
        private void OnDropOnListBoxItem(object sender, DragEventArgs de)
        {
            PLListBoxItem pLListBoxItem = sender as PLListBoxItem;
            bool isRefresh = false;
            // This runs before any check, so the drag highlight on the list view is cleared on
            // every drop, even when the sender is not a playlist entry.
            m_ContentEditBase.SetDragContentStateOff(lstImageView);
            if (pLListBoxItem != null)
            {
                PlaylistData tag = pLListBoxItem.Content as PlaylistData;
                if (tag != null)
                {
                    // If no list group matches the dropped-on entry, the drop is not forwarded and
                    // `isRefresh` stays false, so nothing is redrawn. The duration update below
                    // can still run, because it depends only on the base's move and shift flags.
                    PLListBox pLListBox = CurrentSelectListGroup(tag);
                    if (pLListBox != null)
                    {
                        // `m_isDraggedFromTray` is set to true whenever a target list box is
                        // found, whatever the drag started from.
                        m_ContentEditBase.OnDropOnListBoxItem(pLListBoxItem, m_SelectedPlayList, lstImageView, pLListBox, ref isRefresh);
                        m_isDraggedFromTray = true;
                    }

                    // Titles and durations are recomputed when the drop moved content or was made
                    // with Shift held down.
                    if (m_ContentEditBase.IsMoveContent || m_ContentEditBase.IsShiftDown)
                    {
                        TitleDuration();
                    }
                    if (isRefresh)
                    {
                        // After a cut, the flag is cleared here so it covers one drop only, and
                        // `m_NeedKeepSelection` is set to false. Any other drop that needs a
                        // redraw sets `m_NeedKeepSelection` to true.
                        if (m_ContentEditBase.IsCutContents)
                        {
                            m_ContentEditBase.IsCutContents = false;
                            m_NeedKeepSelection = false;
                        }
                        else
                        {
                            m_NeedKeepSelection = true;
                        }

                        RefreshContentEditUI();
                        SetOpacityEffect();
                        isRefresh = false;
                    }
                }
            }
        }
        /// <summary>
        /// These three drag-area handlers pass the event args straight to `m_ContentEditBase`,
        /// which owns all drag-over, enter and leave feedback.
        /// </summary>
        private void OnFileDragOverToDragArea(object sener, DragEventArgs e)
        {
            m_ContentEditBase.OnDragOverDragArea(e);
        }

        private void OnDragEnterDragArea(object sender, DragEventArgs e)
        {
            m_ContentEditBase.OnDragEnterDragArea(e);
        }

        private void OnDragLeaveDragArea(object sender, DragEventArgs e)
        {
            m_ContentEditBase.OnDragLeaveDragArea(e);
        }

        /// <summary>
        /// Refreshes the default collection view over the list view's items source, so the list is
        /// rebuilt from the current data without replacing the source.
        /// </summary>
        public void RefreshContentEditUI()
        {
            // `GetDefaultView` returns null when `ItemsSource` is null, so the refresh is skipped
            // while the list has no source.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(lstImageView.ItemsSource);
            if (dataView != null)
            {
                dataView.Refresh();
            }
        }

        private void RefreshDataSource(object source)
        {
        }

        /// <summary>
        /// Collects the list view's current selection for the change-date feature. Items that are
        /// not `MediaFileProperty` are added as null.
        /// </summary>
        public ArrayList ContentToChangeRecordDate()
        {
            ArrayList dateList = new ArrayList();
            try
            {
                // The selection is appended once for each of the three area flags that is true, so
                // the result is empty when none is set. Any exception is swallowed, and whatever
                // was collected so far is returned.
                if (m_TrayIsSelected)
                {
                    for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                    {
                        dateList.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }
                if (m_PicturePlayListIsSelected)
                {
                    for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                    {
                        dateList.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }
                if (m_VideoPlaylistIsSelected)
                {
                    for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                    {
                        dateList.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }
            }
            catch { }
            return dateList;
        }

        /// <summary>
        /// Rotates the selected pictures 90 degrees to the left (-90). The playlist argument stays
        /// null unless one of the two playlist groups has a selected entry.
        /// </summary>
        public void OnPictureLeftRotate()
        {
            PlaylistData playList = null;
            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                // When the selected playlist type is Unknown or Video, the entry is read from the
                // video group at `VideolstGroup.SelectedIndex`. Any other type reads the picture
                // group at `PicturelstGroup.SelectedIndex`.
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType ||
                    m_playListSelect.PlayListType == ContentEditPlayListType.VideoType)
                {
                    playList = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                }
                else
                {
                    playList = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                }
            }
            m_ContentEditBase.PictureRotate(-90, lstImageView, playList);
        }

        /// <summary>
        /// Same as `OnPictureLeftRotate`, but passes +90 to turn the selection to the right.
        /// </summary>
        public void OnPictureRightRotate()
        {
            PlaylistData playList = null;
            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType ||
                    m_playListSelect.PlayListType == ContentEditPlayListType.VideoType)
                {
                    playList = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                }
                else
                {
                    playList = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                }
            }
            m_ContentEditBase.PictureRotate(90, lstImageView, playList);
        }

        /// <summary>
        /// Sorts the tray and/or the current playlist by the given key, but only after the user
        /// confirms the warning message.
        /// </summary>
        private void ContentSort(TraySortType traySortType, SortType sortType)
        {
            try
            {
                // If the confirmation returns false, nothing is sorted or redrawn. Any exception
                // in the whole method is swallowed.
                bool setTimeOk = ShowMessageInformation("MessageID1", m_stringLoader.GetString(M_MESID_SEQUENCE_CONF), MesWithHint.WarningType.Warning);

                if (setTimeOk)
                {
                    // The tray is always sorted in ascending order. After sorting, Paste is
                    // enabled and Sort is disabled in the main menu.
                    if (m_TrayIsSelected)
                    {
                        // Datasort
                        m_editor.ResourceTraySort(traySortType, SortDirection.ascending);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.miPaste, true);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.miSort, false);
                    }

                    PlaylistData playList = CurrentPlaylistData();
                    if (playList != null)
                    {
                        // Only the four known sort types are copied into the playlist's `SType`.
                        // Any other value leaves `SType` unchanged, but it is still passed to
                        // `PlaylistContentsAutoSort`.
                        switch (sortType)
                        {
                            case SortType.Add:
                                playList.SType = SortType.Add;
                                break;
                            case SortType.Sort:
                                playList.SType = SortType.Sort;
                                break;
                            case SortType.TakenTime:
                                playList.SType = SortType.TakenTime;
                                break;
                            case SortType.UpdateTime:
                                playList.SType = SortType.UpdateTime;
                                break;
                            default:
                                break;
                        }
                        m_editor.PlaylistContentsAutoSort(playList, sortType);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.miPaste, true);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.miSort, false);
                    }
                    // The redraw goes through `m_TemujinBaseUI` here, not this page's own
                    // `RefreshContentEditUI`.
                    m_TemujinBaseUI.RefreshContentEditUI();
                    SetOpacityEffect();
                    // Assigning `CurrentPlayList` to itself runs its setter again with the same
                    // playlist, before the displayer's timer is started.
                    m_ListViewDisplayer.CurrentPlayList = m_ListViewDisplayer.CurrentPlayList;
                    m_ListViewDisplayer.startTimer();
                }
            }
            catch { }
        }

        /// <summary>
        /// Records the taken-time combo box entry as current, then sorts with
        /// `TraySortType.TakenTime` for the tray and `SortType.TakenTime` for the playlist.
        /// </summary>
        public void OnSortByTakenTime(object sender, EventArgs e)
        {
            try
            {
                m_CurrentComboBoxItem = SortByTakenTime;
                ContentSort(TraySortType.TakenTime, SortType.TakenTime);
            }
            catch { }
        }

        /// <summary>
        /// Records the update-time combo box entry as current, then sorts both the tray and the
        /// playlist by update time.
        /// </summary>
        public void OnSortByUpdateTime(object sender, EventArgs e)
        {
            try
            {
                m_CurrentComboBoxItem = SortByUpdateTime;
                ContentSort(TraySortType.UpdateTime, SortType.UpdateTime);
            }
            catch { }
        }

        /// <summary>
        /// Selects every item in the list view when the tray is active or either playlist group has
        /// a selected entry. Otherwise it does nothing. More than one condition can be true, but
        /// repeating `SelectAll` gives the same result.
        /// </summary>
        public void OnSelecteAll()
        {
            if (m_TrayIsSelected)
            {
                lstImageView.SelectAll();

            }
            if (VideolstGroup.SelectedItem != null)
            {
                lstImageView.SelectAll();
            }
            if (PicturelstGroup.SelectedItem != null)
            {
                lstImageView.SelectAll();
            }
        }

        /// <summary>
        /// Starts renaming the selected picture or video playlist. The picture flag is checked
        /// first.
        /// </summary>
        public void OnPlayListItemRename(bool isF2)
        {
            if (m_PicturePlayListIsSelected)
            {
                if (!isF2)
                {
                    SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
                }
                else
                {
                    // From the menu (`isF2` false), renaming starts at once. From F2, it starts
                    // only when the playlist box reports its selection as active, meaning the box
                    // has focus.
                    if (Selector.GetIsSelectionActive(PicturelstGroup))
                    {
                        SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
                    }
                }
            }
            else if (m_VideoPlaylistIsSelected)
            {
                if (!isF2)
                {
                    SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
                }
                else
                {
                    if (Selector.GetIsSelectionActive(VideolstGroup))
                    {
                        SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
                    }
                }
            }
        }


        /// <summary>
        /// Switches the selected playlist entry into name-editing mode. It returns without change
        /// if either argument is null, if nothing is selected, or if the selected entry is the
        /// add-new entry (`IsAddModel`).
        /// </summary>
        private void SetPlayListToRenameState(PLListBox currentListBox, ObservableCollection<PlaylistData> currentDataList)
        {
            if (currentListBox == null || currentDataList == null)
            {
                return;
            }
            if (currentListBox.SelectedItem != null)
            {
                PlaylistData playListItem = currentListBox.SelectedItem as PlaylistData;
                if (playListItem != null && playListItem.IsAddModel)
                {
                    return;
                }
            }

            // `SelectedIndex` is used as an index into `currentDataList`, so the list box items
            // must be in the same order as that collection.
            if (currentListBox.SelectedIndex >= 0)
            {
                // Once this flag is true, both right-click handlers below return without building
                // a menu.
                m_IsTextBoxEditing = true;
                // Every entry in the active group is set back to display mode first, so only one
                // name box is open at a time.
                RefreshPlayList();//再生リスト名全部表示サイズに戻す       
                m_RenamePlaylistData = currentDataList[currentListBox.SelectedIndex];
                //自動的に一番左にスライドさせていく
                ScrollViewer scrollViewer = null;
                // The scroll viewer is chosen by the entry's file type, not by the list box passed
                // in. It is scrolled to the left end so the edited entry is visible.
                if (m_RenamePlaylistData.Type == FileType.PictureFile)
                    scrollViewer = m_ContentEditBase.FindScrollViewerInListBox(PicturelstGroup);
                else if (m_RenamePlaylistData.Type == FileType.VideoFile)
                    scrollViewer = m_ContentEditBase.FindScrollViewerInListBox(VideolstGroup);
                if (scrollViewer != null)
                    scrollViewer.ScrollToLeftEnd();
                // Keeps the name as it was before editing begins.
                m_SavePlaylistName = m_RenamePlaylistData.Name;
                m_RenamePlaylistData.BoxIsVisible = Visibility.Visible;
                // Showing the edit box and then calling `UpdateLayout` lays the box out at once,
                // before undo/redo is reset.
                currentListBox.UpdateLayout();//controllに情報をかけ
                RefreshDataSource(currentListBox.ItemsSource);

                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
            }
        }

        /// <summary>
        /// Puts every entry of the active playlist group back into display mode: the text block is
        /// shown and the edit box hidden. The video group takes priority when both groups have a
        /// selection.
        /// </summary>
        private void RefreshPlayList()
        {
            if (VideolstGroup.SelectedItem != null)
            {
                // The loop runs over `Items.Count` but indexes the backing collection, so both
                // must have the same length.
                for (int i = 0; i < VideolstGroup.Items.Count; i++)
                {
                    if (m_VideoPlayListGroup[i] != null)
                    {
                        m_VideoPlayListGroup[i].BlockIsVisible = Visibility.Visible;
                        m_VideoPlayListGroup[i].BoxIsVisible = Visibility.Hidden;
                    }
                }
                RefreshDataSource(VideolstGroup.ItemsSource);
            }
            else if (PicturelstGroup.SelectedItem != null)
            {
                for (int i = 0; i < PicturelstGroup.Items.Count; i++)
                {
                    if (m_PicturePlayListGroup[i] != null)
                    {
                        m_PicturePlayListGroup[i].BlockIsVisible = Visibility.Visible;
                        m_PicturePlayListGroup[i].BoxIsVisible = Visibility.Hidden;
                    }
                }
                RefreshDataSource(PicturelstGroup.ItemsSource);
            }
        }

        /// <summary>
        /// Stores the list view's current selection against the active list, so each playlist and
        /// the tray keep their own remembered selection. It does nothing while `m_selectFreeze` is
        /// true.
        /// </summary>
        private void ContentAddIntoSelectedList(ArrayList currentViewSelectedList)
        {
            if (m_selectFreeze == true)
                return;

            ContentEditPlayListType contentEditPLaylistType;
            // The tray has no index of its own, so it is recorded with index 0. Playlists use the
            // group's `SelectedIndex`.
            int selectedIndex = 0;
            bool exist = false;
            if (m_VideoPlaylistIsSelected)
            {
                contentEditPLaylistType = ContentEditPlayListType.VideoType;
                selectedIndex = VideolstGroup.SelectedIndex;
            }
            else if (m_PicturePlayListIsSelected)
            {
                contentEditPLaylistType = ContentEditPlayListType.PictureType;
                selectedIndex = PicturelstGroup.SelectedIndex;
            }
            else
            {
                contentEditPLaylistType = ContentEditPlayListType.TrayType;
            }

            // Searches linearly for a record with the same type and index. For example, a
            // selection in the second video playlist matches `VideoType` with index 1, and that
            // record's items are overwritten.
            for (int index = 0; index < m_playListSelectArray.Count; index++)
            {
                PlayListSelect playListSelect = (PlayListSelect)m_playListSelectArray[index];
                if (playListSelect.PlayListType == contentEditPLaylistType && playListSelect.SelectPlayListNo == selectedIndex)
                {
                    AddIntoArray(playListSelect, currentViewSelectedList);
                    exist = true;
                    break;
                }

            }
            // If no record matched, a new one is created, filled, and appended, so each (type,
            // index) pair gets at most one record from this method.
            if (!exist)
            {
                PlayListSelect newPlayListSelect = new PlayListSelect();
                newPlayListSelect.PlayListType = contentEditPLaylistType;
                newPlayListSelect.SelectPlayListNo = selectedIndex;
                AddIntoArray(newPlayListSelect, currentViewSelectedList);
                m_playListSelectArray.Add(newPlayListSelect);

            }
        }

        /// <summary>
        /// Replaces the items stored in a selection record with those of the given list.
        /// </summary>
        public void AddIntoArray(PlayListSelect playListSelect, ArrayList currentViewSelectedList)
        {

            // A null list clears both the record and the shared `ListViewSelectedItems` of
            // `m_ContentEditBase`. An empty list clears only the record.
            if (currentViewSelectedList == null)
            {
                m_ContentEditBase.ListViewSelectedItems.Clear();
                playListSelect.PlayListSelectArray.Clear();
                return;
            }
            // The record gets its own list, but the item objects in it are shared with the
            // caller's list.
            playListSelect.PlayListSelectArray.Clear();
            for (int viewIndex = 0; viewIndex < currentViewSelectedList.Count; viewIndex++)
            {
                playListSelect.PlayListSelectArray.Add(currentViewSelectedList[viewIndex]);
            }

        }
        /// <summary>
        /// Builds the menu shown when the empty area of the list view is right-clicked while the
        /// tray is active. It has an Add Content submenu (file, device, online album), Paste, the
        /// thumbnail and detail view choices, and Select All.
        /// </summary>
        private void CreatMenuOnListViewWithTray(ContextMenu RightMenu)
        {
            MenuItem pasteFromMenu = new MenuItem();
            MenuItem fileFromMenu = new MenuItem();
            MenuItem deviceFromMenu = new MenuItem();
            MenuItem albumFromMenu = new MenuItem();
            MenuItem pasteMenu = new MenuItem();
            MenuItem thumbnailMenu = new MenuItem();
            MenuItem detailShowMenu = new MenuItem();
            //パスタメニュ追加
            Separator separator1 = new Separator();
            Separator separator2 = new Separator();
            Separator separator3 = new Separator();
            Separator separator4 = new Separator();

            MenuItem menuItemSelectAll = new MenuItem();


            //コンテキストメニューの設定

            pasteFromMenu.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT);
            fileFromMenu.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT_FILE);
            deviceFromMenu.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT_FROM_DEVICE);
            albumFromMenu.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_Album);
            pasteMenu.Header = m_stringLoader.GetString(M_POPUP_PASTE_CONTENT);
            thumbnailMenu.Header = m_stringLoader.GetString(M_POPUP_THUMBNAIL);
            detailShowMenu.Header = m_stringLoader.GetString(M_POPUP_DETAIL);
            menuItemSelectAll.Header = m_stringLoader.GetString(M_POPUP_SELECTALL_CONTENT);

            // Both view-mode items get the icon style from `m_TemujinBaseUI`, so they can show the
            // check mark for the current mode.
            thumbnailMenu.Style = m_TemujinBaseUI.FindResource("MenuItemIconStyle") as Style;
            detailShowMenu.Style = m_TemujinBaseUI.FindResource("MenuItemIconStyle") as Style;

            //サムネイルのときの表示モードの情報を取得
            if (m_ContentEditBase.ImageMode == DisplayModel.Thumbnail)
            {
                // Only the item matching the current `ImageMode` is checked. If the mode is
                // neither Thumbnail nor Text, neither item is checked.
                thumbnailMenu.IsChecked = true;

            }
            else if (m_ContentEditBase.ImageMode == DisplayModel.Text)
            {
                detailShowMenu.IsChecked = true;
            }

            // The device and online album entries copy the enabled state of `miImport` and
            // `miOnlineAlbum` at build time, so they match the main menu when the menu opens.
            deviceFromMenu.IsEnabled = m_TemujinBaseUI.miImport.IsEnabled;

            // In the tray menu, Paste is always disabled. The playlist menu instead copies
            // `miPaste`.
            pasteMenu.IsEnabled = false;
            albumFromMenu.IsEnabled = m_TemujinBaseUI.miOnlineAlbum.IsEnabled;

            //コンテキストメニューの成形
            RightMenu.Items.Add(pasteFromMenu);
            // Add Content is a submenu: the file and device entries come first, then a separator,
            // then the album entry.
            pasteFromMenu.Items.Add(fileFromMenu);
            pasteFromMenu.Items.Add(deviceFromMenu);
            pasteFromMenu.Items.Add(separator3);
            pasteFromMenu.Items.Add(albumFromMenu);
            RightMenu.Items.Add(separator1);
            RightMenu.Items.Add(pasteMenu);
            RightMenu.Items.Add(separator2);
            RightMenu.Items.Add(thumbnailMenu);
            RightMenu.Items.Add(detailShowMenu);
            RightMenu.Items.Add(separator4);
            RightMenu.Items.Add(menuItemSelectAll);


            //イベント
            fileFromMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentAddFile_Click);
            // The click handlers are attached after the menu is built. The tray and playlist menus
            // share the same handlers for the entries they have in common.
            deviceFromMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentAddFromDevice_Click);
            albumFromMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentAddFromAlbum_Click);

            pasteMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentPaste_Click);

            thumbnailMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuThumbnailShow_Click);
            detailShowMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuDetailShow_Click);

            menuItemSelectAll.Click += new RoutedEventHandler(ContextMenuContentSelectAll_Click);

        }

        /// <summary>
        /// Builds the empty-area menu for an active picture or video playlist. Compared with the
        /// tray menu, it adds a Play Playlist entry and a Sort submenu with date taken and date
        /// modified.
        /// </summary>
        private void CreatMenuOnListViewWithPlaylist(ContextMenu RightMenu)
        {
            MenuItem pasteFromMenu = new MenuItem();
            MenuItem fileFromMenu = new MenuItem();
            MenuItem deviceFromMenu = new MenuItem();
            MenuItem albumFromMenu = new MenuItem();
            MenuItem playMenu = new MenuItem();
            MenuItem pasteMenu = new MenuItem();
            MenuItem orderMenu = new MenuItem();
            MenuItem dateTakenMenu = new MenuItem();
            MenuItem dateModifiedMenu = new MenuItem();
            MenuItem thumbnailMenu = new MenuItem();
            MenuItem detailShowMenu = new MenuItem();
            MenuItem SelectAllMenu = new MenuItem();
            Separator separator1 = new Separator();
            Separator separator2 = new Separator();
            Separator separator3 = new Separator();
            Separator separator4 = new Separator();
            Separator separator5 = new Separator();
            Separator separator6 = new Separator();


            //コンテキストメニューの設定
            pasteFromMenu.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT);
            fileFromMenu.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FILE);
            deviceFromMenu.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_DEVICE);
            albumFromMenu.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_Album);
            playMenu.Header = m_stringLoader.GetString(M_POPUP_PL_PLAY_PLAYLIST);
            pasteMenu.Header = m_stringLoader.GetString(M_POPUP_PL_PASTE_CONTENT);
            orderMenu.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_CONTENT);
            dateTakenMenu.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_BY_DATETAKEN);
            dateModifiedMenu.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_BY_DATEMODIFY);
            thumbnailMenu.Header = m_stringLoader.GetString(M_POPUP_PL_THUMBNAIL);
            detailShowMenu.Header = m_stringLoader.GetString(M_POPUP_PL_DETAIL);
            SelectAllMenu.Header = m_stringLoader.GetString(M_POPUP_PL_SELECTALL_CONTENT);

            thumbnailMenu.Style = m_TemujinBaseUI.FindResource("MenuItemIconStyle") as Style;
            detailShowMenu.Style = m_TemujinBaseUI.FindResource("MenuItemIconStyle") as Style;

            //サムネイルのときの表示モードの情報を取得
            if (m_ContentEditBase.ImageMode == DisplayModel.Thumbnail)
            {
                // As in the tray menu, the check mark follows `ImageMode`, and neither item is
                // checked for any other mode.
                thumbnailMenu.IsChecked = true;
            }
            else if (m_ContentEditBase.ImageMode == DisplayModel.Text)
            {
                detailShowMenu.IsChecked = true;
            }

            // Each enabled state is copied from a main menu item, or for Play from the
            // `PlayListPlay` control, when the menu is built. Later changes to those items are not
            // reflected while this menu is open.
            deviceFromMenu.IsEnabled = m_TemujinBaseUI.miImport.IsEnabled;
            playMenu.IsEnabled = PlayListPlay.IsEnabled;
            pasteMenu.IsEnabled = m_TemujinBaseUI.miPaste.IsEnabled;
            dateTakenMenu.IsEnabled = m_TemujinBaseUI.miOrderByRecordDate.IsEnabled;
            dateModifiedMenu.IsEnabled = m_TemujinBaseUI.miOrderByChangeDate.IsEnabled;

            albumFromMenu.IsEnabled = m_TemujinBaseUI.miOnlineAlbum.IsEnabled;

            //コンテキストメニューの成形
            RightMenu.Items.Add(pasteFromMenu);
            // The submenu order matches the tray menu: file, device, separator, album.
            pasteFromMenu.Items.Add(fileFromMenu);
            pasteFromMenu.Items.Add(deviceFromMenu);
            pasteFromMenu.Items.Add(separator6);
            pasteFromMenu.Items.Add(albumFromMenu);

            RightMenu.Items.Add(separator1);
            RightMenu.Items.Add(playMenu);
            RightMenu.Items.Add(separator2);
            RightMenu.Items.Add(pasteMenu);
            RightMenu.Items.Add(separator3);
            RightMenu.Items.Add(orderMenu);

            // The Sort submenu holds the two date keys, which lead to the handlers that call
            // `ContentSort`.
            orderMenu.Items.Add(dateTakenMenu);
            orderMenu.Items.Add(dateModifiedMenu);

            RightMenu.Items.Add(separator4);
            RightMenu.Items.Add(thumbnailMenu);
            RightMenu.Items.Add(detailShowMenu);
            RightMenu.Items.Add(separator5);
            RightMenu.Items.Add(SelectAllMenu);


            //イベント
            fileFromMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentAddFile_Click);
            deviceFromMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentAddFromDevice_Click);
            albumFromMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentAddFromAlbum_Click);

            playMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentPlayList_Click);
            pasteMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentPaste_Click);
            dateTakenMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentDateTaken_Click);
            dateModifiedMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuContentDateModified_Click);
            thumbnailMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuThumbnailShow_Click);
            detailShowMenu.Click += new System.Windows.RoutedEventHandler(ContextMenuDetailShow_Click);

            SelectAllMenu.Click += new RoutedEventHandler(ContextMenuContentSelectAll_Click);
        }

        /// <summary>
        /// Builds the context menu for right-clicks on the list view itself. No menu is built while
        /// a name is being edited, when the sender is not a `MaterialListView`, or when any item is
        /// selected.
        /// </summary>
        private void OnMouseRightButtonUpOnListView(object sender, EventArgs e)
        {

            MaterialListView materialListView = sender as MaterialListView;
            if (m_IsTextBoxEditing || materialListView == null || materialListView.SelectedItems.Count > 0) return;

            // Both menu objects are created, but only the one matching the active area is filled,
            // attached and given to `m_ContentEditBase`. If no area flag is set, the list view
            // keeps its previous menu.
            ContextMenu RightMenuTray = new ContextMenu();
            ContextMenu RightMenuPlaylist = new ContextMenu();

            if (m_TrayIsSelected)
            {
                CreatMenuOnListViewWithTray(RightMenuTray);
                lstImageView.ContextMenu = RightMenuTray;
                m_ContentEditBase.SetContextMenu(RightMenuTray);
            }
            else if (m_VideoPlaylistIsSelected || m_PicturePlayListIsSelected)
            {
                CreatMenuOnListViewWithPlaylist(RightMenuPlaylist);
                lstImageView.ContextMenu = RightMenuPlaylist;
                m_ContentEditBase.SetContextMenu(RightMenuPlaylist);
            }
        }

        /// <summary>
        /// While a content menu is shown (`IsDisPlaySign`), marking the preview event handled stops
        /// the item's bubbling right-button-up handlers, except those registered for handled
        /// events.
        /// </summary>
        private void OnPreviewMouseRightButtonUpOnListViewItem(object sender, MouseButtonEventArgs e)
        {
            if(ListviewContentMenu.IsDisPlaySign)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Builds the context menu for a right-clicked content item. Entry headers and the Cut
        /// state depend on whether the tray or a playlist is active, and Rotate and Edit Video are
        /// enabled from the types in the current selection.
        /// </summary>
        private void MouseRightButtonUpOnListViewItem(object sender, EventArgs e)
        {
            try
            {
                // This check comes before the flag reset below, so while a menu is shown the
                // item's right-button-down flag is left as it is.
                if(ListviewContentMenu.IsDisPlaySign)
                    return;
                lstImageView.IsRightButtonDownItem = false;
                if (sender == null) return;
                if (m_IsTextBoxEditing) return;

                MaterialListViewItem materialListViewItem = sender as MaterialListViewItem;
                if (materialListViewItem != null)
                {
                    // Items that are neither selected nor focused get no menu.
                    if (!materialListViewItem.IsSelected && !materialListViewItem.IsFocused)
                        return;

                    MediaFileProperty itemData = materialListViewItem.Content as MediaFileProperty;
                    if (itemData != null)
                    {
                        // As with the empty-area menus, both menus are created, but only the one
                        // for the active area is filled and attached.
                        ListviewContentMenu MenuTray = new ListviewContentMenu();
                        ListviewContentMenu MenuPlaylist = new ListviewContentMenu();

                        string playContextMeunHead = string.Empty;
                        string cutContextMeunHead = string.Empty;
                        string copyContextMeunHead = string.Empty;
                        string leftContextMeunHead = string.Empty;
                        string rightContextMeunHead = string.Empty;
                        string editVideoContextMeunHead = string.Empty;
                        string changeDateContextMeunHead = string.Empty;
                        string deleteContextMeunHead = string.Empty;

                        MenuItem playContextMeun = new MenuItem();
                        MenuItem cutContextMeun = new MenuItem();
                        MenuItem copyContextMeun = new MenuItem();
                        MenuItem turnLeftContextMeun = new MenuItem();
                        MenuItem turnRightContextMeun = new MenuItem();
                        MenuItem VideoEditContextMeun = new MenuItem();
                        MenuItem changeDateContextMeun = new MenuItem();
                        MenuItem deleteContextMeun = new MenuItem();
                        Separator separator1 = new Separator();
                        Separator separator2 = new Separator();
                        Separator separator3 = new Separator();



                        if (m_TrayIsSelected)
                        {
                            // In the tray, Cut is disabled and Delete removes the content from the
                            // project. In a playlist, Cut is enabled and Delete removes the
                            // content from that playlist only.
                            cutContextMeun.IsEnabled = false;

                            // メニューヘッダを取得
                            playContextMeunHead = m_stringLoader.GetString(M_POPUP_PLAY_CONTENT);        // 再生
                            cutContextMeunHead = m_stringLoader.GetString(M_POPUP_CUT_CONTENT);        // カット
                            copyContextMeunHead = m_stringLoader.GetString(M_POPUP_COPY_CONTENT);      // コピー
                            leftContextMeunHead = m_stringLoader.GetString(M_POPUP_ROTATE_LEFT);        // 左に回転
                            rightContextMeunHead = m_stringLoader.GetString(M_POPUP_ROTATE_RIGHT);      // 右に回転
                            editVideoContextMeunHead = m_stringLoader.GetString(M_POPUP_EDIT_VIDEO);   // 動画編集
                            changeDateContextMeunHead = m_stringLoader.GetString(M_POPUP_CHANGE_DATE);     // 撮影日変更(日付の変更)
                            deleteContextMeunHead = m_stringLoader.GetString(M_POPUP_DELETE_FROM_PROJECT);   // プロジェクトから削除(削除）

                            // ヘッダを設定
                            playContextMeun.Header = playContextMeunHead;           // Play
                            cutContextMeun.Header = cutContextMeunHead;             // Cut
                            copyContextMeun.Header = copyContextMeunHead;           // Copy
                            turnLeftContextMeun.Header = leftContextMeunHead;       // Turn left
                            turnRightContextMeun.Header = rightContextMeunHead;     // Turn right
                            VideoEditContextMeun.Header = editVideoContextMeunHead; // Edit video
                            changeDateContextMeun.Header = changeDateContextMeunHead;  // Change date
                            deleteContextMeun.Header = deleteContextMeunHead;       // Delete

                            MenuTray.Items.Add(playContextMeun);
                            MenuTray.Items.Add(separator1);
                            MenuTray.Items.Add(cutContextMeun);
                            MenuTray.Items.Add(copyContextMeun);
                            MenuTray.Items.Add(separator2);
                            MenuTray.Items.Add(turnLeftContextMeun);
                            MenuTray.Items.Add(turnRightContextMeun);
                            MenuTray.Items.Add(VideoEditContextMeun);
                            MenuTray.Items.Add(changeDateContextMeun);
                            MenuTray.Items.Add(separator3);
                            MenuTray.Items.Add(deleteContextMeun);
                        }

                        if (m_VideoPlaylistIsSelected || m_PicturePlayListIsSelected)
                        {
                            cutContextMeun.IsEnabled = true;

                            // メニューヘッダを取得
                            playContextMeunHead = m_stringLoader.GetString(M_POPUP_PL_PLAY_CONTENT);
                            cutContextMeunHead = m_stringLoader.GetString(M_POPUP_PL_CUT_CONTENT);
                            copyContextMeunHead = m_stringLoader.GetString(M_POPUP_PL_COPY_CONTENT);
                            leftContextMeunHead = m_stringLoader.GetString(M_POPUP_PL_ROTATE_LEFT);
                            rightContextMeunHead = m_stringLoader.GetString(M_POPUP_PL_ROTATE_RIGHT);
                            editVideoContextMeunHead = m_stringLoader.GetString(M_POPUP_PL_EDIT_VIDEO);
                            changeDateContextMeunHead = m_stringLoader.GetString(M_POPUP_PL_CHANGE_DATE);
                            // The playlist menu uses the same entry order as the tray menu, with
                            // separators after Play, after Copy, and before Delete.
                            deleteContextMeunHead = m_stringLoader.GetString(M_POPUP_PL_DELETE_FROM_PLAYLIST);

                            // ヘッダを設定
                            playContextMeun.Header = playContextMeunHead;
                            cutContextMeun.Header = cutContextMeunHead;
                            copyContextMeun.Header = copyContextMeunHead;
                            turnLeftContextMeun.Header = leftContextMeunHead;
                            turnRightContextMeun.Header = rightContextMeunHead;
                            VideoEditContextMeun.Header = editVideoContextMeunHead;
                            changeDateContextMeun.Header = changeDateContextMeunHead;
                            deleteContextMeun.Header = deleteContextMeunHead;

                            MenuPlaylist.Items.Add(playContextMeun);
                            MenuPlaylist.Items.Add(separator1);
                            MenuPlaylist.Items.Add(cutContextMeun);
                            MenuPlaylist.Items.Add(copyContextMeun);
                            MenuPlaylist.Items.Add(separator2);
                            MenuPlaylist.Items.Add(turnLeftContextMeun);
                            MenuPlaylist.Items.Add(turnRightContextMeun);
                            MenuPlaylist.Items.Add(VideoEditContextMeun);
                            MenuPlaylist.Items.Add(changeDateContextMeun);
                            MenuPlaylist.Items.Add(separator3);
                            MenuPlaylist.Items.Add(deleteContextMeun);
                        }

                        if (m_TrayIsSelected)
                        {
                            // The Play entry is wired twice: through the menu's own
                            // `PlayContextMeunClickEvent`, which leads to `OnContentsPlay`, and
                            // through the Click handler attached below.
                            MenuTray.PlayContextMeunClickEvent += new PlayContextMeunClickEventHandle(OnPlayContextMeunClickEvent);
                            materialListViewItem.ContextMenu = MenuTray;
                            m_ContentEditBase.SetContextMenu(MenuTray);
                        }
                        else if (m_VideoPlaylistIsSelected || m_PicturePlayListIsSelected)
                        {
                            MenuPlaylist.PlayContextMeunClickEvent += new PlayContextMeunClickEventHandle(OnPlayContextMeunClickEvent);
                            materialListViewItem.ContextMenu = MenuPlaylist;
                            m_ContentEditBase.SetContextMenu(MenuPlaylist);
                        }

                        // コンテキストメニューのイベントを設定
                        playContextMeun.Click += new RoutedEventHandler(ContextMenuContentPlay_Click);
                        // The same handlers are attached whichever menu the entries belong to.
                        cutContextMeun.Click += new RoutedEventHandler(ContextMenuContentCut_Click);
                        copyContextMeun.Click += new RoutedEventHandler(ContextMenuContentCopy_Click);
                        turnLeftContextMeun.Click += new RoutedEventHandler(ContextMenuContentTurnLeft_Click);
                        turnRightContextMeun.Click += new RoutedEventHandler(ContextMenuContentTurnRight_Click);
                        VideoEditContextMeun.Click += new RoutedEventHandler(ContextMenuTrayVideoEdit_Click);
                        changeDateContextMeun.Click += new RoutedEventHandler(ContextMenuDateChange_Click);
                        deleteContextMeun.Click += new RoutedEventHandler(ContextMenuContentDelete_Click);
                        // Scans the selection for video and picture files and stops as soon as
                        // both kinds have been found.
                        bool isExistdVideo = false;
                        bool isExistedImage = false;
                        foreach (MediaFileProperty mediaFileProperty in lstImageView.SelectedItems)
                        {
                            if (isExistdVideo && isExistedImage)
                                break;
                            if (mediaFileProperty.Type == FileType.VideoFile)
                                isExistdVideo = true;
                            else if (mediaFileProperty.Type == FileType.PictureFile)
                                isExistedImage = true;

                        }

                        // Rotate is enabled when the selection has at least one picture. For
                        // example, two videos and one picture enable it, and videos alone disable
                        // it.
                        if (isExistedImage)
                        {
                            turnLeftContextMeun.IsEnabled = true;
                            turnRightContextMeun.IsEnabled = true;
                        }
                        else
                        {
                            turnLeftContextMeun.IsEnabled = false;
                            turnRightContextMeun.IsEnabled = false;
                        }
                        // Edit Video needs `m_HaveInstallOminushaEditor` to be true and exactly
                        // one selected item that is a video. One video enables it; two videos, or
                        // one picture, disable it.
                        if (m_HaveInstallOminushaEditor)
                        {
                            if (lstImageView.SelectedItems.Count == 1 && isExistdVideo != false)
                            {
                                VideoEditContextMeun.IsEnabled = true;
                            }
                            else
                            {
                                VideoEditContextMeun.IsEnabled = false;
                            }
                        }
                        else
                        {
                            VideoEditContextMeun.IsEnabled = false;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // This runs on every path, including the early returns and swallowed exceptions
                // above, and processes pending window messages before the handler returns.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Passes the Play event from the item's content menu on to `OnContentsPlay`; the sender
        /// and args are not used.
        /// </summary>
        private void OnPlayContextMeunClickEvent(object sender, EventArgs e)
        {
            OnContentsPlay();
        }
        #endregion
    }
}
