/*
 * Keeps the content-edit page's menus, buttons and icons in step with what is selected: the tray,
 * a video or picture playlist in the two group list boxes, and items in lstImageView.
 * OnSelectionChanged points the list at the chosen playlist, restores that playlist's saved item
 * selection from m_playListSelectArray, and then refreshes the sort, play, paste and cut-opacity
 * states. BindDataCompleted does the same selection restore for the tray.
 * OnListViewSelectionChanged copies the list's selection into the shared
 * m_ContentEditBase.ListViewSelectedItems and hands index/content pairs to
 * ContentAddIntoSelectedList. ListViewSelectionChangedButensState is the shared last step that
 * sets item-level commands, and GetContentEditUIMenuStatus rebuilds the whole menu state in one
 * pass.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Bravenia.UI.Base;
using Bravenia.UI.ResourceLoad;
using Temujin.Model;
using Bravenia.Logic;
using Size = System.Windows.Size;
using Image = System.Windows.Controls.Image;
using Timer = System.Windows.Threading.DispatcherTimer;
using TextBox = System.Windows.Controls.TextBox;
using Bravenia.UI;
using Bravenia.Model;
namespace Bravenia.UI.Base
{
    /// <summary>
    /// ContentEditUI.xaml 的交互逻辑
    /// </summary>
    public partial class ContentEditUI : Page, MediaFileAddInfo, ResourceLoad.IListViewControl, IContentEditUI
    {
        public void GetContentEditUIMenuStatus()
        {
            // Recomputes the menu and button states this page controls from the current selection
            // flags and collections. Nothing happens when m_TemujinBaseUI is null. Otherwise the
            // undo/redo state is reset first and mode change is disabled before any
            // selection-dependent item is set.
            if (m_TemujinBaseUI != null)
            {
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ModeChange, false);
                // With the tray selected, playlist-only actions (cut, paste, duration edit, play)
                // and the sort controls are turned off, whatever the list holds.
                if (m_TrayIsSelected)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListCut, false);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, false);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideoDuration, false);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAY, false);
                    PlayListPlay.IsEnabled = false;
                    SetMenuOrderEnableState(false);

                }
                else
                {
                    // Inside a playlist, play and sort need at least one item in lstImageView. An
                    // empty playlist disables both.
                    if (lstImageView.Items.Count > 0)
                    {
                        SetMenuOrderEnableState(true);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAY, true);
                        PlayListPlay.IsEnabled = true;
                    }
                    else
                    {
                        SetMenuOrderEnableState(false);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAY, false);
                        PlayListPlay.IsEnabled = false;
                    }
                    // The video group is checked first, and a picture playlist is consulted only
                    // when no video playlist is selected. If neither group has a selection, data
                    // stays null and the rename/delete items keep their previous state.
                    PlaylistData data = null;
                    if (VideolstGroup.SelectedIndex != -1)
                    {
                        data = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                    }
                    //picture
                    else if (PicturelstGroup.SelectedIndex != -1)
                    {
                        data = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                    }
                    if (data != null)
                    {
                        // A playlist with IsAddModel set cannot be renamed or deleted. Any other
                        // playlist can be.
                        if (data.IsAddModel)
                        {
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistRightMenuRename, false);
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistRightMenuDelete, false);
                        }
                        else
                        {
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistRightMenuRename, true);
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistRightMenuDelete, true);
                        }
                    }
                }

                // Scans the tray once to learn which file types it holds, and any type other than
                // Video counts as a picture. The loop stops early once both are found. For
                // example, a tray of [Video, Picture, Video] stops after the second item.
                bool haveVideo = false;
                bool havePicture = false;
                for (int i = 0; i < m_TrayDataCollection.Count; i++)
                {
                    if (m_TrayDataCollection[i].Type == FileType.Video)
                    {
                        haveVideo = true;
                    }
                    else
                    {
                        havePicture = true;
                    }
                    if (haveVideo && havePicture)
                    { break; }
                }
                // An empty tray leaves both flags false, so both add-all menu items and both
                // auto-add buttons end up disabled.
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAYLISTVIDEO_ADDALL, haveVideo);
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAYLISTPICTURE_ADDALL, havePicture);
                VideoAutoAdd.IsEnabled = haveVideo;
                PictureAutoAdd.IsEnabled = havePicture;
                if (!haveVideo)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAYLISTVIDEO_ADDALL, false);
                    VideoAutoAdd.IsEnabled = false;
                }
                if (!havePicture)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAYLISTPICTURE_ADDALL, false);
                    PictureAutoAdd.IsEnabled = false;
                }
                // Item-level commands are then set from lstImageView's own selection.
                ListViewSelectionChangedButensState();
            }
        }

        /// <summary>
        /// Set menu \ order enable state
        /// </summary>
        /// <param name="enableState"></param>
        private void SetMenuOrderEnableState(bool enableState){
            // The on-page sort controls and the two auto-align menu items switch together.
            // SortByUpdateTime has only a page control and no menu item set here.
            SortComboBox.IsEnabled = enableState;
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAYLIST_AUTOALIGN, enableState);
            SortByTakenTime.IsEnabled = enableState;
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAYLIST_AUTOALIGN_BYSHOOTINGTIME, enableState);
            SortByUpdateTime.IsEnabled = enableState;
        }
        /// <summary>
        ///  Tray点击
        /// </summary>
        public void OnTrayClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// レイアウト画面表示用
        /// </summary>
        public void BindDataCompleted()
        {

            // Finishes showing the tray contents. Scroll response is turned back on, and the list
            // selection is cleared before the saved tray selection is reapplied.
            m_ListViewDisplayer.CantResponseScroll = false;
            lstImageView.SelectedItems.Clear();
            // Only the first TrayType entry in m_playListSelectArray is used. Stored indices at or
            // beyond the current item count are skipped. For example, index 5 is dropped when the
            // list holds 3 items.
            for (int index = 0; index < m_playListSelectArray.Count; index++)
            {
                PlayListSelect selectPlayList = (PlayListSelect)m_playListSelectArray[index];
                if (selectPlayList.PlayListType == ContentEditPlayListType.TrayType)
                {
                    for (int i = 0; i < selectPlayList.PlayListSelectArray.Count; i++)
                    {
                        ContentValue contentValue = (ContentValue)selectPlayList.PlayListSelectArray[i];
                        if (lstImageView.Items.Count > contentValue.Index && lstImageView.Items[contentValue.Index] != null)
                        {

                            lstImageView.SelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                        }
                    }
                    break;
                }
            }
            // m_selectFreeze is cleared only after the restored selection is in place. The
            // displayer is told about the data change after that.
            m_selectFreeze = false;
            m_ListViewDisplayer.ResponseDataChanged();
            //show tip text to list view
            toolTip_btnDelete.Content = m_stringLoader.GetString(M_MESID_TOOLTIP_DELETE_BUTTON_TRAY);
            System.Windows.Media.BrushConverter converter = new System.Windows.Media.BrushConverter();
            // The tray view gets a light grey background, while OnSelectionChanged sets the
            // background to white when a playlist is shown.
            lstImageView.Background = (System.Windows.Media.Brush)converter.ConvertFromString("#FFF0F0F0");
            TitleDuration();
            // DoEvents lets pending window messages run before m_TemujinBaseUI re-enables its
            // dialog.
            System.Windows.Forms.Application.DoEvents();
            m_TemujinBaseUI.EnableDialog(true);
        }
        #region VideoListBox and PictureListBox Event for callback
        /// <summary>
        /// Video or Picture ListBox  SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // The whole handler runs inside a try whose catch ignores any exception. A failure
            // part-way through therefore leaves the UI in whatever state it had reached.
            try
            {
                // Only the BDJ and BDJ_Ayano export formats respond to playlist selection. Any
                // other format returns before any state changes.
                if (m_TemujinBaseUI.ExportFormat != DISC_FORMAT.BDJ && m_TemujinBaseUI.ExportFormat != DISC_FORMAT.BDJ_Ayano)
                {
                    return;
                }
                bool isEnable = false;
                // Selection changes are ignored while a text box is being edited or while
                // m_CantResponseChange is set.
                if (m_IsTextBoxEditing)
                {
                    return;
                }
                if (m_CantResponseChange)
                {
                    return;
                }

                // Any column-header sort mode on the list is reset to None, and the layout is
                // updated at once, before the item source may change.
                if (_lastHeaderClicked != null)
                {
                    GridViewColumnHeaderSortHelper.SetSortMode(_lastHeaderClicked, GridViewSortMode.None);
                    lstImageView.UpdateLayout();
                }
                if (sender != null)
                {
                    // Only PLListBox senders are handled. A null sender, or a sender of any other
                    // type, does nothing.
                    PLListBox tempPl = sender as PLListBox;
                    if (tempPl == null)
                        return;
                    // m_SelectedPlayList follows whichever group box raised the event. Rename and
                    // delete are enabled when it is null or is not an add-model playlist.
                    if (tempPl.SelectedIndex >= 0)
                    {
                        if (tempPl == VideolstGroup)
                        {
                            m_SelectedPlayList = m_VideoPlayListGroup[tempPl.SelectedIndex];
                        }
                        else if (tempPl == PicturelstGroup)
                        {
                            m_SelectedPlayList = m_PicturePlayListGroup[tempPl.SelectedIndex];
                        }
                        else
                        { m_SelectedPlayList = null; }
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistRightMenuRename, m_SelectedPlayList == null || !m_SelectedPlayList.IsAddModel);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistRightMenuDelete, m_SelectedPlayList == null || !m_SelectedPlayList.IsAddModel);
                    }
                    else if (VideolstGroup.SelectedItems.Count == 0 && PicturelstGroup.SelectedItems.Count == 0)
                    {
                        m_SelectedPlayList = null;
                    }

                    // A playlist is actually chosen, so the list is switched to it and that
                    // playlist's saved item selection is restored.
                    if (tempPl.SelectedItem != null)
                    {
                        bool isOrderEnable = false;
                        var playlistDate = tempPl.SelectedItem as PlaylistData;
                        if (playlistDate != null)
                        {
                            // The HDMV playlist edit box is disabled for add-model playlists and
                            // enabled for all others.
                            if (playlistDate.IsAddModel == true)
                            {
                                EditBoxOfHDMVPlayList.IsEnabled = false;
                            }
                            else
                            {
                                EditBoxOfHDMVPlayList.IsEnabled = true;
                            }
                        }
                        // m_selectFreeze stays true while the list's source and selection are
                        // rebuilt. It is cleared once both branches below have finished.
                        m_selectFreeze = true;
                        if (tempPl == VideolstGroup)
                        {
                            // ItemsSource is replaced only when the displayer's current playlist
                            // differs from the chosen one. Re-selecting the same playlist
                            // therefore keeps the existing items and containers. The source is set
                            // to null before the new collection is bound.
                            if (m_ListViewDisplayer.CurrentPlayList != m_VideoPlayListGroup[VideolstGroup.SelectedIndex])
                            {
                                m_ListViewDisplayer.CurrentPlayList = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                                lstImageView.ItemsSource = null;
                                GC.Collect();
                                lstImageView.ItemsSource = m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData;
                            }
                            // Choosing a video playlist deselects the picture group, sets the
                            // three selection flags to video-only, hides the tray styling, and
                            // records the type and number of the active playlist in
                            // m_playListSelect.
                            PicturelstGroup.SelectedItem = null;
                            m_PicturePlayListIsSelected = false;
                            m_VideoPlaylistIsSelected = true;
                            m_TrayIsSelected = false;
                            TrayStyle.Visibility = Visibility.Hidden;
                            m_playListSelect.PlayListType = ContentEditPlayListType.VideoType;
                            m_playListSelect.SelectPlayListNo = VideolstGroup.SelectedIndex;
                            // Both the shared ListViewSelectedItems and the list's own selection
                            // are cleared before this playlist's stored selection is reapplied, so
                            // no items from the previous playlist remain.
                            m_ContentEditBase.ListViewSelectedItems.Clear();
                            lstImageView.SelectedItems.Clear();
                            // Finds the first saved entry whose type is video and whose number
                            // matches the selected index, then reselects each stored index that
                            // still exists. Indices at or past Items.Count are skipped. While the
                            // left mouse button is down, LstViewMissFocus is also called for each
                            // restored index.
                            for (int index = 0; index < m_playListSelectArray.Count; index++)
                            {
                                PlayListSelect selectPlayList = (PlayListSelect)m_playListSelectArray[index];
                                if (selectPlayList.PlayListType == ContentEditPlayListType.VideoType && selectPlayList.SelectPlayListNo == VideolstGroup.SelectedIndex)
                                {
                                    for (int i = 0; i < selectPlayList.PlayListSelectArray.Count; i++)
                                    {
                                        ContentValue contentValue = (ContentValue)selectPlayList.PlayListSelectArray[i];
                                        if (lstImageView.Items.Count > contentValue.Index && lstImageView.Items[contentValue.Index] != null)
                                        {
                                            lstImageView.SelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                                            if (m_MouseLeftButtonIsdown)
                                            {
                                                m_ContentEditBase.LstViewMissFocus(lstImageView, contentValue.Index);
                                            }
                                            m_ContentEditBase.ListViewSelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                                        }
                                    }
                                    break;
                                }
                            }
                            // Sorting is allowed only when the chosen playlist has contents.
                            if (m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData.Count > 0)
                            {
                                isOrderEnable = true;
                            }
                        }
                        else if (tempPl == PicturelstGroup)
                        {
                            if (m_ListViewDisplayer.CurrentPlayList != m_PicturePlayListGroup[PicturelstGroup.SelectedIndex])
                            {
                                m_ListViewDisplayer.CurrentPlayList = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                                lstImageView.ItemsSource = null;
                                GC.Collect();
                                lstImageView.ItemsSource = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].ContentsData;
                            }
                            // Follows the video branch in reverse: the video group is deselected
                            // and the flags are set for a picture playlist.
                            VideolstGroup.SelectedItem = null;
                            m_PicturePlayListIsSelected = true;
                            m_VideoPlaylistIsSelected = false;
                            m_TrayIsSelected = false;
                            TrayStyle.Visibility = Visibility.Hidden;
                            m_playListSelect.PlayListType = ContentEditPlayListType.PictureType;
                            m_playListSelect.SelectPlayListNo = PicturelstGroup.SelectedIndex;

                            lstImageView.SelectedItems.Clear();
                            m_ContentEditBase.ListViewSelectedItems.Clear();
                            for (int index = 0; index < m_playListSelectArray.Count; index++)
                            {
                                PlayListSelect selectPlayList = (PlayListSelect)m_playListSelectArray[index];
                                if ((selectPlayList.PlayListType == ContentEditPlayListType.PictureType && selectPlayList.SelectPlayListNo == PicturelstGroup.SelectedIndex))
                                {
                                    for (int i = 0; i < selectPlayList.PlayListSelectArray.Count; i++)
                                    {
                                        ContentValue contentValue = (ContentValue)selectPlayList.PlayListSelectArray[i];
                                        // Picture playlists add one more check when restoring. The
                                        // item at the stored index must have the same FileFullPath
                                        // as the saved content, so an index that now holds a
                                        // different file is not reselected.
                                        if (lstImageView.Items.Count > contentValue.Index && lstImageView.Items[contentValue.Index] != null
                                            && ((MediaFileProperty)lstImageView.Items[contentValue.Index]).FileFullPath == contentValue.Content.FileFullPath)
                                        {
                                            lstImageView.SelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                                            if (m_MouseLeftButtonIsdown)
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
                                isOrderEnable = true;
                            }
                        }
                        m_selectFreeze = false;
                        SetMenuOrderEnableState(isOrderEnable);
                        //show tip text to list view
                        toolTip_btnDelete.Content = m_stringLoader.GetString(M_MESID_TOOLTIP_DELETE_BUTTON_PLAYLIST);
                        System.Windows.Media.BrushConverter converter = new System.Windows.Media.BrushConverter();
                        lstImageView.Background = (System.Windows.Media.Brush)converter.ConvertFromString("White");
                    }

                    // Play and sort are set again from whichever group now holds a selection,
                    // checking video first. They are enabled only when that playlist has contents,
                    // and KeepSortItem restores that playlist's sort choice. With neither group
                    // selected, isEnable stays false, so play and sort are disabled.
                    if (VideolstGroup.SelectedItem != null)
                    {
                        if (m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData.Count > 0)
                        {
                            isEnable = true;
                        }
                        else
                        { isEnable = false; }
                        KeepSortItem(this.VideolstGroup);
                    }
                    else if (PicturelstGroup.SelectedItem != null)
                    {
                        if (m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].ContentsData.Count > 0)
                        {
                            isEnable = true;
                        }
                        else
                        { isEnable = false; }
                        KeepSortItem(this.PicturelstGroup);
                    }
                    SetMenuOrderEnableState(isEnable);
                    PlayListPlay.IsEnabled = isEnable;
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PLAY, isEnable);
                    // ResponseAddFile runs with the current image mode only when the sender still
                    // has a selected playlist.
                    if (tempPl.SelectedItem != null)
                    {
                        ResponseAddFile(m_ContentEditBase.ImageMode);
                    }
                    // Last come the title duration, the opacity of cut items, and the paste menu
                    // state, all based on the playlist now shown.
                    TitleDuration();
                    SetOpacityEffect();
                    SetPasteMenuItemState();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Set paste menu item state
        /// </summary>
        private void SetPasteMenuItemState()
        {
            // Paste is disabled first and then re-enabled when either the cut list or the copy
            // list holds at least one entry.
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, false);
            if (CutPasteContents != null && CutPasteContents.Count > 0)
            {
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, true);
            }
            else if (CopyPasteContentsArrayList != null && CopyPasteContentsArrayList.Count > 0)
            {
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, true);
            }
        }

        /// <summary>
        /// Set opacity effect
        /// </summary>
        private void SetOpacityEffect()
        {
            try
            {
                // Returns at once when there is no cut list. For each cut item, when the playlist
                // it was cut from is the one now shown, the matching list item's container has
                // IsOpacity set to false.
                if (CutPasteContents == null)
                {
                    return;
                }
                for (int i = 0; i < CutPasteContents.Count; i++)
                {
                    if (PlayListCutedFrom.PlaylistID == CurrentPlaylistData().PlaylistID)
                    {
                        for (int j = 0; j < lstImageView.Items.Count; j++)
                        {
                            // Items are matched by reference, so a separate MediaFileProperty
                            // object for the same file does not count. The first match ends the
                            // inner search for that cut item.
                            MediaFileProperty mediaFileProperty = lstImageView.Items[j] as MediaFileProperty; ;
                            if (mediaFileProperty != null && CutPasteContents[i] == mediaFileProperty)
                            {
                                
                                MaterialListViewItem lviSelected = lstImageView.ItemContainerGenerator.ContainerFromIndex(j) as MaterialListViewItem;
                                lviSelected.IsOpacity = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            { }
        }
        #region handle Right MenuControlArea
        private void OnMenuControlArea(object sender, System.Windows.DragEventArgs e)
        {
            // Drag events over the right-hand area are passed to m_ContentEditBase together with
            // the list, the tray flag and the selected playlist. The event is marked handled even
            // when m_ContentEditBase is null, so it does not route further.
            if (m_ContentEditBase != null)
                m_ContentEditBase.OnMenuControlArea(e, lstImageView, m_TrayIsSelected, false, m_SelectedPlayList);
            e.Handled = true;
        }
        #endregion

        #region handle Left MenuControlArea
        private void OnLeftMenuControlArea(object sender, System.Windows.DragEventArgs e)
        {
            // The left area passes both group list boxes and null for the two trailing arguments.
            // It is also marked handled in every case.
            if (m_ContentEditBase != null)
                m_ContentEditBase.OnLeftMenuControlArea(e, VideolstGroup, PicturelstGroup, null, null);
            e.Handled = true;
        }
        #endregion
        #region handle MenuControlArea
        //防止拖拽到右上角扩大，防止ContentEditBase上方产生区域空洞
        private void OnContenEditBase(object sender, System.Windows.DragEventArgs e)
        {
            // Drags over the splitter area are passed on in the same way and always marked
            // handled.
            if (m_ContentEditBase != null)
                m_ContentEditBase.OnGridSplitterMenuControlArea(e);
            e.Handled = true;
        }

        #endregion
        /// <summary>
        /// 恢复列表排序按钮状态
        /// </summary>
        /// <param name="tempListBox"></param>
        private void KeepSortItem(PLListBox tempListBox)
        {
            // Puts the sort combo box back to the selected playlist's stored SType and sets
            // m_editor's auto-sort type to match. This is skipped when no playlist is selected or
            // while m_IsReUnDoing is set.
            PlaylistData playlistDate = tempListBox.SelectedItem as PlaylistData;
            if (playlistDate != null && !m_IsReUnDoing)
            {
                ComboBoxItem tem = new ComboBoxItem();

                // Each known sort type maps to its combo item. An SType outside the three cases
                // leaves tem as the newly created ComboBoxItem that is not on the page.
                switch (playlistDate.SType)
                {
                    case SortType.DefaultSorting:
                        tem = SortMenu;
                        break;
                    case SortType.ShootingTimeSorting:
                        tem = SortByTakenTime;
                        break;
                    case SortType.UpdateTimeSorting:
                        tem = SortByUpdateTime;
                        break;
                    default:
                        break;
                }
                m_ContentEditBase.ShowSortItem(tempListBox, SortComboBox, tem);
                m_editor.SetAutoSortType(playlistDate.SType);
            }
        }

        /// <summary>
        /// Listviewの選択は変更されたっとき
        /// </summary>
        public void ListViewSelectionChangedButensState()
        {
            // With at least one item selected, item-level commands and buttons are enabled and
            // switched to their normal icons. Otherwise every one of them is disabled and switched
            // to its disabled icon.
            if (lstImageView.SelectedItem != null)
            {
                // Cut and duration edit are set only inside a playlist, and in the tray this
                // method leaves them unchanged. Duration edit also needs exactly one selected
                // item, so selecting two items disables it.
                if (!m_TrayIsSelected)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListCut, true);
                    if (lstImageView.SelectedItems.Count > 1)
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideoDuration, false);
                    }
                    else
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideoDuration, true);
                    }
                }

                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Copy, true);
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeleteFromDisc, true);
                btnDeleteContent.IsEnabled = true;
                delete_icon.Visibility = Visibility.Visible;
                delete_disable_icon.Visibility = Visibility.Collapsed;
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, true);
                btnPlayContent.IsEnabled = true;
                preview_icon.Visibility = Visibility.Visible;
                preview_disable_icon.Visibility = Visibility.Collapsed;

                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SettingThemeInfo, true);

                /* D-C：回転は最低1つ選択された場合のみ可能 */
                bool isRotateEnable = false;
                // Rotation is enabled when any selected item is a picture. For example, a
                // selection of [Video, Picture] enables both rotate commands, while an all-video
                // selection disables them.
                for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                {
                    if ((lstImageView.SelectedItems[i] as MediaFileProperty).Type == FileType.Picture)
                    {
                        isRotateEnable = true;
                        break;
                    }
                }
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateRight, isRotateEnable);
                btnRotateRight.IsEnabled = isRotateEnable;
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateLeft, isRotateEnable);
                btnRotateLeft.IsEnabled = isRotateEnable;
                if (isRotateEnable)
                {
                    rotateleft_icon.Visibility = Visibility.Visible;
                    rotateleft_disable_icon.Visibility = Visibility.Collapsed;
                    rotateright_icon.Visibility = Visibility.Visible;
                    rotateright_disable_icon.Visibility = Visibility.Collapsed;
                }
                else
                {
                    rotateleft_icon.Visibility = Visibility.Collapsed;
                    rotateleft_disable_icon.Visibility = Visibility.Visible;
                    rotateright_icon.Visibility = Visibility.Collapsed;
                    rotateright_disable_icon.Visibility = Visibility.Visible;
                }
                // Video edit needs m_HaveInstallOminushaEditor to be set and exactly one selected
                // item, and that item must be a video.
                if (m_HaveInstallOminushaEditor)
                {
                    if (lstImageView.SelectedItems.Count == 1 && (lstImageView.SelectedItems[0] as MediaFileProperty).Type == FileType.Video)
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoEdit, true);
                        btnVideoEdit.IsEnabled = true;
                        editvideo_icon.Visibility = Visibility.Visible;
                        editvideo_disable_icon.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoEdit, false);
                        btnVideoEdit.IsEnabled = false;
                        editvideo_icon.Visibility = Visibility.Collapsed;
                        editvideo_disable_icon.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoEdit, false);
                    btnVideoEdit.IsEnabled = false;
                    editvideo_icon.Visibility = Visibility.Collapsed;
                    editvideo_disable_icon.Visibility = Visibility.Visible;
                }
            }
            else
            {
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListCut, false);
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideoDuration, false);
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Copy, false);
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeleteFromDisc, false);
                btnDeleteContent.IsEnabled = false;
                delete_icon.Visibility = Visibility.Collapsed;
                delete_disable_icon.Visibility = Visibility.Visible;
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, false);
                btnPlayContent.IsEnabled = false;
                preview_icon.Visibility = Visibility.Collapsed;
                preview_disable_icon.Visibility = Visibility.Visible;
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateRight, false);
                btnRotateRight.IsEnabled = false;
                rotateright_icon.Visibility = Visibility.Collapsed;
                rotateright_disable_icon.Visibility = Visibility.Visible;
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateLeft, false);
                btnRotateLeft.IsEnabled = false;
                rotateleft_icon.Visibility = Visibility.Collapsed;
                rotateleft_disable_icon.Visibility = Visibility.Visible;

                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoEdit, false);
                btnVideoEdit.IsEnabled = false;
                editvideo_icon.Visibility = Visibility.Collapsed;
                editvideo_disable_icon.Visibility = Visibility.Visible;

                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SettingThemeInfo, false);

            }
            // Playlist play depends only on whether the list has items. It is changed here only
            // when a video or picture playlist is selected.
            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (lstImageView.Items.Count > 0)
                {
                    PlayListPlay.IsEnabled = true;
                }
                else
                {
                    PlayListPlay.IsEnabled = false;
                }
            }
        }

        private void OnListViewSelectionChanged(object sender, System.EventArgs e)
        {
            //詳細（編集）領域へ必要な情報を与える
            if (lstImageView.SelectedItem != null)
            {
                // Each selected item becomes a ContentValue that holds a new MediaFileProperty
                // built from the item, together with the item's position in the list. The shared
                // ListViewSelectedItems receives the original objects.
                ArrayList contentArray = new ArrayList();
                contentArray.Clear();
                m_ContentEditBase.ListViewSelectedItems.Clear();
                for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                {
                    ContentValue addContent = new ContentValue();
                    addContent.Content = new MediaFileProperty((MediaFileProperty)lstImageView.SelectedItems[i]);
                    m_ContentEditBase.ListViewSelectedItems.Add((MediaFileProperty)lstImageView.SelectedItems[i]);
                    // IndexOf returns the position in Items, not the order of selection. For
                    // example, if the items at positions 4 and 1 are selected in that order, the
                    // pairs hold 4 and then 1.
                    addContent.Index = lstImageView.Items.IndexOf(lstImageView.SelectedItems[i]);
                    contentArray.Add(addContent);
                }
                ContentAddIntoSelectedList(contentArray);
            }
            else
            {
                // With nothing selected, null is passed on so the selected-content list can be
                // cleared on that side.
                ContentAddIntoSelectedList(null);
            }
            // Button states are refreshed last, after both selection lists have been updated.
            ListViewSelectionChangedButensState();
        }

        #endregion
    }
}
