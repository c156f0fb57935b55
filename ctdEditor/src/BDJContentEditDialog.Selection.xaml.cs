/*
 * Handles selection in the BD-J content editing dialog and the deletions and view switches that
 * depend on it. When a disc playlist in BDJPlaylistGroup or an online album in OnlineAlbumlstGroup
 * is picked, OnSelectionChanged clears the other list, sets the exclusive selection flags, rebinds
 * lstImageView to that entry's ContentsData and updates menu and button states. Item selections in
 * lstImageView are captured by OnListViewSelectionChanged as ContentValue records (a copy of each
 * item plus its index). ContentAddIntoSelectedList keeps those records in m_playListSelectArray,
 * one per list type and index, so SetListViewItemSelected can reapply them; while m_selectFreeze
 * is true, no selection is recorded. OnContentsDelete asks for confirmation, then splits the
 * selected items between removal from the playlist and deletion of the source, comparing how often
 * each file path occurs in all playlists and in the tray.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;

using Bravenia;
using Bravenia.UI;
using Bravenia.UI.Base;
using Temujin.Model;
using System.Resources;
using Bravenia.UI.ResourceLoad;
using ASProxy;
using Microsoft.VisualBasic;
using Bravenia.UI.SliderShowSetting;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// BDJContentEditDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class BDJContentEditDialog : IListViewControl, IOnlineAlbumBDJContentEditUI
    {

        #region Events
        /// <summary>
        /// called when user change tab
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        public void OnSelectionChanged( object sender, RoutedEventArgs e )
        {
            // Any exception thrown while handling the change is shown to the user in a message box
            // instead of propagating to the caller.
            try
            {
                // The handler only acts when the export format is BDJ; for any other format,
                // selection changes leave the view and all flags as they are.
                if (m_TemujinBaseUI.ExportFormat != DISC_FORMAT.BDJ)
                {
                    return;
                }

                // While a text box edit is in progress, a selection change does not rebind the
                // view or touch any flags.
                if (m_IsTextBoxEditing)
                {
                    return;
                }

                // m_CantResponseChange lets other code suppress this handler entirely while it is
                // set.
                if (m_CantResponseChange)
                {
                    return;
                }

                // Any sort arrow on the last clicked column header is removed before new content
                // is shown; UpdateLayout makes the header change take effect at once.
                if (_lastHeaderClicked != null)
                {
                    GridViewColumnHeaderSortHelper.SetSortMode(_lastHeaderClicked, GridViewSortMode.None); 
                    lstImageView.UpdateLayout();
                }

                // A null sender skips all work, and a sender that is not a PLListBox returns at
                // once.
                if( sender != null )
                {
                    PLListBox aList = sender as PLListBox;
                    if( null == aList )
                    {
                        return;
                    }

                    // SelectedIndex is -1 when the list's selection was cleared, for example when
                    // the other list's SelectedItem is set to null further down; that case goes to
                    // the else branch.
                    if (aList.SelectedIndex >= 0)
                    {
                        // In list view mode the disc column layout is chosen first; the album
                        // branch swaps in m_albumView below.
                        if (m_ContentEditBase.ImageMode == DisplayModel.LIST_VIEW)
                        {
                            lstImageView.View = m_diskView;
                        }

                        if (aList == BDJPlaylistGroup)
                        {
                            borderNoContent.Visibility = Visibility.Collapsed;

                            // The list box index is used directly into m_BDJDataPlayListGroup, so
                            // both must hold the playlists in the same order.
                            m_SelectedPlayList = m_BDJDataPlayListGroup[aList.SelectedIndex];

                            // Disc playlists can be sorted by date or by name, but the image
                            // update command is disabled for them.
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BTN_SORT_DATE_TIME, true);
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BTN_SORT_PLAYLIST_NAME, true);
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.IMAGE_UPDATE, false);
                        }
                        else if (aList == OnlineAlbumlstGroup)
                        {
                            // The "no content" border is collapsed only when moving to a different
                            // album ID; on the first selection (m_SelectedPlayList null) or on
                            // reselecting the same album, its visibility is left as it is.
                            if (m_SelectedPlayList != null
                                && m_SelectedPlayList.AlbumID != m_OnlineAlbumDataPlayListGroup[aList.SelectedIndex].AlbumID)
                            {
                                borderNoContent.Visibility = Visibility.Collapsed;
                            }
                            m_SelectedPlayList = m_OnlineAlbumDataPlayListGroup[aList.SelectedIndex];

                            // Albums can be sorted by name and image update is enabled; date
                            // sorting is disabled later, in the album branch.
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BTN_SORT_PLAYLIST_NAME, true);
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.IMAGE_UPDATE, true);
                            if (m_ContentEditBase.ImageMode == DisplayModel.LIST_VIEW)
                            {
                                lstImageView.View = m_albumView;
                            }
                        }
                        else
                        {
                            // A list box other than the two known groups leaves no current
                            // playlist.
                            m_SelectedPlayList = null;
                        }

                        // The item style is applied after the view has been chosen, so it matches
                        // the current image mode.
                        SetListViewStyle( m_ContentEditBase.ImageMode );

                        //在C选择播放列表的时候取消正在下载的专辑
                        CancelDownLoadCurrentAlbum();
                    }
                    else
                    {
                        // The playlist is cleared only when neither list has a selection; clearing
                        // one list while the other holds the new selection keeps
                        // m_SelectedPlayList.
                        if (BDJPlaylistGroup.SelectedItems.Count == 0
                            && OnlineAlbumlstGroup.SelectedItems.Count == 0)
                        {
                            m_SelectedPlayList = null;
                        }
                    }
                    // From here to the reset below, ContentAddIntoSelectedList ignores calls, so
                    // selection changes raised by rebinding and by the default selection of index
                    // 0 are not stored as the user's selection.
                    m_selectFreeze = true;
                    if (  aList.SelectedItem != null && aList.SelectedIndex >= 0)
                    {
                        // currentPlaylistData becomes null if the selected item is not a
                        // PlaylistData.
                        currentPlaylistData = aList.SelectedItem as PlaylistData;
                        SetAddModelMenuStata(currentPlaylistData);
                        //将图片设置为隐藏
                        ObservableCollection<MediaFileProperty> collectionViewTemp;
                        // Items still bound to the view have their thumbnails hidden and the image
                        // references dropped before the view is rebound.
                        if (lstImageView != null && lstImageView.ItemsSource != null)
                        {
                            collectionViewTemp = lstImageView.ItemsSource as ObservableCollection<MediaFileProperty>;

                            if (collectionViewTemp != null)
                            {
                                foreach (MediaFileProperty mediaFileObj in collectionViewTemp)
                                {
                                    mediaFileObj.IsThumbnailVisible = false;
                                    mediaFileObj.ThumbNail = null;
                                }
                            }
                        }


                        // Disc playlist branch: the album list is cleared and the three selection
                        // flags are set so that only the playlist flag is true.
                        if ( aList == BDJPlaylistGroup )
                        {
                            //表示当前选择播放列表
                            OnlineAlbumlstGroup.SelectedItem = null;
                            m_BDJPlaylistIsSelected = true;
                            m_OnlineAlbumIsSelected = false;
                            m_TrayIsSelected = false;

                            // m_playListSelect records which list type and index is current.
                            m_playListSelect.SelectPlayListNo = BDJPlaylistGroup.SelectedIndex;
                            m_playListSelect.PlayListType = ContentEditPlayListType.BDJType;

                            //把数据绑到当前的listview上
                            {
                                // Removing the binding and forcing a full collection lets the
                                // thumbnail images nulled above be reclaimed before the new
                                // collection is bound.
                                BindingOperations.ClearBinding(lstImageView, ItemsControl.ItemsSourceProperty);
                                GC.Collect();

                                // A null ContentsData is tolerated by the display-mode loop and by
                                // the binding, which then shows nothing.
                                var list = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData;

                                if (list != null)
                                {
                                    foreach (MediaFileProperty mediaFileObj in list)
                                    {
                                        // Every item is given the current ImageMode, so items
                                        // carry the display mode that is active when the playlist
                                        // is selected.
                                        mediaFileObj.PlayModel = m_ContentEditBase.ImageMode;//添加显示模式
                                    }
                                }

                                // A Binding with only Source set and no Path binds ItemsSource to
                                // the collection object itself.
                                Binding listBinding = new Binding();
                                listBinding.Source = list;

                                BindingOperations.SetBinding(lstImageView, ItemsControl.ItemsSourceProperty, listBinding);

                                //切换播放列表时默认选择第一项
                                if (lstImageView.Items.Count > 0)
                                {
                                    // Any old selection is cleared so that only the first item
                                    // ends up selected when a playlist is opened.
                                    ContentEditBase.ClearSelection(lstImageView);
                                    lstImageView.SelectedIndex = 0;
                                }

                                //得到菜单项操作按钮的相关状态

                                if (m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData.Count > 0)
                                {
                                    // Ordering commands and playlist playback need at least one
                                    // item; an empty playlist disables all three.
                                    SetMenuOrderEnableState(true);
                                    PlayListPlay.IsEnabled = true;//播放列表播放菜单项的状态
                                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_PLAY_LIST, true);//播放列表播放菜单项的状态
                                }
                                else
                                {
                                    SetMenuOrderEnableState(false);
                                    PlayListPlay.IsEnabled = false;//播放列表播放菜单项的状态
                                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_PLAY_LIST, false);//播放列表播放菜单项的状态
                                }

                                // The delete button tooltip switches to the playlist-deletion text
                                // while a disc playlist is shown.
                                toolTip_btnDelete.Content = m_stringLoader.GetString(M_MESID_TOOLTIP_DELETE_BUTTON_PLAYLIST);


                                BrushConverter bc = new BrushConverter();
                                // BrushConverter turns the named color into a brush for the list
                                // background.
                                lstImageView.Background = (Brush)bc.ConvertFromString("White");

                                if (BDJPlaylistGroup.SelectedItem != null)
                                {
                                    PlaylistData list_selected = BDJPlaylistGroup.SelectedItem as PlaylistData;
                                    if (list_selected != null)
                                    {
                                        // During undo or redo the sort combo box and the editor's
                                        // auto-sort type are not updated.
                                        if (!m_IsReUnDoing)
                                        {
                                            // If SType matches none of the three cases, the fresh
                                            // ComboBoxItem created here is what gets passed to
                                            // ShowSortItem.
                                            ComboBoxItem item2 = new ComboBoxItem();
                                            switch (list_selected.SType)
                                            {
                                                case SortType.SORT_NAME:
                                                    item2 = SortMenu;
                                                    break;
                                                case SortType.SORT_TAKEN_DATE:
                                                    item2 = SortByTakenTime;
                                                    break;
                                                case SortType.SORT_UPDATE_TIME:
                                                    item2 = SortByUpdateTime;
                                                    break;
                                            }
                                            // The combo box shows the playlist's sort type first,
                                            // then the editor is told to use the same type for
                                            // automatic sorting.
                                            m_ContentEditBase.ShowSortItem(BDJPlaylistGroup, SortComboBox, item2);
                                            m_editor.SetAutoSortType(list_selected.SType);
                                        }
                                        // Playlists flagged IsAddModel cannot be edited through
                                        // EditBoxOfBDJPlayList.
                                        if (list_selected.IsAddModel)
                                        {
                                            EditBoxOfBDJPlayList.IsEnabled = false;
                                        }
                                        else
                                        {
                                            EditBoxOfBDJPlayList.IsEnabled = true;
                                        }
                                    }
                                }
                                // Once rebound, the cut marking, paste state and title duration
                                // are recomputed for the newly shown playlist.
                                SetOpacityEffect();
                                SetPasteMenuItemState();

                                TitleDuration();
                            }
                        }
                        else if ( aList == OnlineAlbumlstGroup )
                        {
                            //表示当前选择专辑
                            BDJPlaylistGroup.SelectedItem = null;

                            // Album branch: only the album flag is true, and date sorting is
                            // disabled for albums.
                            m_OnlineAlbumIsSelected = true;
                            m_BDJPlaylistIsSelected = false;
                            m_TrayIsSelected = false;

                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BTN_SORT_DATE_TIME, false);
                            m_playListSelect.SelectPlayListNo = OnlineAlbumlstGroup.SelectedIndex;
                            m_playListSelect.PlayListType = ContentEditPlayListType.OnlineAlbumType;

                            // Album content is loaded through RefreshAlbumList instead of being
                            // bound directly here.
                            RefreshAlbumList();
                        }
                    }
                    // Selection recording resumes after all rebinding and default selection above
                    // have run.
                    m_selectFreeze = false;
                }
            }
            catch( System.Exception exc )
            {
                // Only the message text is shown; the handler then returns normally.
                MessageBox.Show( exc.Message );
            }
        }

        /// <summary>
        /// Update list view context information after added some new files into current content list.
        /// </summary>
        public void ReBindingListViewWithRefreshAlbumList()
        {
            // The album is taken from OnlineAlbumlstGroup.SelectedIndex, so an album must be
            // selected when this is called; unlike OnSelectionChanged, no PlayModel is set and no
            // default item is selected.
            BindingOperations.ClearBinding(lstImageView, ItemsControl.ItemsSourceProperty);

            var list = m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex].ContentsData;

            Binding listBinding = new Binding();
            listBinding.Source = list;

            // The collection is rebound even if it is the same object, so newly added files appear
            // in the view.
            BindingOperations.SetBinding(lstImageView, ItemsControl.ItemsSourceProperty, listBinding);
            GC.Collect();
        }

        /// <summary>
        /// Stamps the current ImageMode onto each item of the given collection; a null collection
        /// does nothing and nothing is returned.
        /// </summary>
        private void GetListViewData(ObservableCollection<MediaFileProperty> aitems)
        {
            if (aitems != null)
            {
                foreach (MediaFileProperty mediaFileObj in aitems)
                {
                    mediaFileObj.PlayModel = m_ContentEditBase.ImageMode;
                }
            }
        }

        /// <summary>
        /// Reapplies the stored selection for the list box's selected index and the given list
        /// type. Both the view selection and ListViewSelectedItems are cleared first. A stored
        /// entry is reselected only if the item now at its stored index has the same FileFullPath;
        /// for example, a saved {Index 2, path A} is skipped when the list now holds a different
        /// file at index 2.
        /// </summary>
        private void SetListViewItemSelected(PLListBox currentListbox, ContentEditPlayListType playlistType)
        {
            lstImageView.SelectedItems.Clear();
            m_ContentEditBase.ListViewSelectedItems.Clear();
            for (int j = 0; j < m_playListSelectArray.Count; j++)
            {
                PlayListSelect aplaylistSelect = (PlayListSelect)m_playListSelectArray[j];
                // A null record ends the whole search, so records after it are never checked.
                if (aplaylistSelect == null)
                {
                    return;
                }
                if (aplaylistSelect.PlayListType == playlistType
                    && aplaylistSelect.SelectPlayListNo == currentListbox.SelectedIndex)
                {
                    for (int i = 0; i < aplaylistSelect.PlayListSelectArray.Count; i++)
                    {
                        ContentValue conV = (ContentValue)aplaylistSelect.PlayListSelectArray[i];
                                                    
                        // The index is range-checked before it is used, so a list that has shrunk
                        // since the selection was saved does not throw.
                        if (lstImageView.Items.Count > conV.Index 
                        && lstImageView.Items[conV.Index] != null
                        && ((MediaFileProperty)lstImageView.Items[conV.Index]).FileFullPath == conV.Content.FileFullPath)
                        {
                            MediaFileProperty mediaFileObj = lstImageView.Items[conV.Index] as MediaFileProperty;
                            if (mediaFileObj != null)
                            {
                                lstImageView.SelectedItems.Add((object)mediaFileObj);
                                // With the left mouse button down, LstViewMissFocus is called for
                                // each reselected index.
                                if (m_MouseLeftButtonIsdown)
                                {
                                    m_ContentEditBase.LstViewMissFocus(lstImageView, conV.Index);
                                }
                                m_ContentEditBase.ListViewSelectedItems.Add(mediaFileObj);
                            }
                        }
                    }
                    // Only the first matching record is applied; ContentAddIntoSelectedList keeps
                    // at most one record per type and index.
                    break;
                }
            }

        }

        /// <summary>
        /// Marks items that were cut from the currently shown disc playlist by setting IsOpacity
        /// false on their containers. Each cut entry is matched with == against the items in
        /// lstImageView. Only items whose container has been generated are affected, since
        /// ContainerFromIndex returns null for the rest. Nothing happens when there is no cut
        /// buffer.
        /// </summary>
        private void SetOpacityEffect()
        {
            try
            {
                if (m_CutPasteContents == null)
                {
                    return;
                }
                for (int i = 0; i < m_CutPasteContents.Count; i++)
                {
                    // The cut items are marked only when the playlist they were cut from has the
                    // same PlaylistID as the playlist selected in BDJPlaylistGroup.
                    if (m_PlayListCutedFrom.PlaylistID == m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].PlaylistID)
                    {
                        for (int j = 0; j < lstImageView.Items.Count; j++)
                        {
                            MediaFileProperty mc = lstImageView.Items[j] as MediaFileProperty;
                            if (mc != null && m_CutPasteContents[i] == mc)
                            {
                                MaterialListViewItem container = lstImageView.ItemContainerGenerator.ContainerFromIndex(j) as MaterialListViewItem;

                                if (container != null)
                                {

                                    container.IsOpacity = false;

                                    // The inner scan stops at the first container found, so only
                                    // one view position is marked for each cut entry.
                                    break;//跳出for循环 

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
        /// add or set currentViewSelectedItem value in m_playListSelectArray
        /// </summary>
        private void ContentAddIntoSelectedList(ArrayList currentViewSelectedList)
        {
            // Stores the view's current selection in the m_playListSelectArray record for the
            // active list type and index, creating that record if needed. For example, selecting
            // three items in disc playlist 1 replaces the (BDJType, 1) record's contents with
            // those three ContentValues. A null argument clears the record.
            try
            {
                // While OnSelectionChanged is rebinding, nothing is recorded.
                if (m_selectFreeze)
                {
                    return;
                }
                ContentEditPlayListType contentEditPlayListType;
                int playListNo = 0;
                // The tray flag wins over the others and always uses playlist number 0; if neither
                // the tray nor the disc flag is set, the online album type is assumed.
                if (m_TrayIsSelected)
                {
                    contentEditPlayListType = ContentEditPlayListType.TrayType;
                }
                else if (m_BDJPlaylistIsSelected)
                {
                    contentEditPlayListType = ContentEditPlayListType.BDJType;
                    playListNo = this.BDJPlaylistGroup.SelectedIndex;
                }
                else
                {
                    contentEditPlayListType = ContentEditPlayListType.OnlineAlbumType;
                    playListNo = this.OnlineAlbumlstGroup.SelectedIndex;
                }
                bool isget = false;
                // Linear search for the one record matching both the index and the type; a match
                // is overwritten in place.
                for (int i = 0; i < m_playListSelectArray.Count; i++)
                {
                    PlayListSelect plSelect = (PlayListSelect)m_playListSelectArray[i];
                    if (plSelect.SelectPlayListNo == playListNo 
                        && plSelect.PlayListType == contentEditPlayListType)
                    {
                        AddIntoArray(plSelect, currentViewSelectedList);
                        isget = true;
                        break;
                    }
                }
                //已经添加到现有列表中了  如果没添加到现有列表中，则新建，并把选择的文件这加到新建播放列表中。
                if (!isget)
                {
                    // No record exists yet for this type and index, so one is created, filled and
                    // appended.
                    PlayListSelect apl = new PlayListSelect();
                    apl.PlayListType = contentEditPlayListType;
                    apl.SelectPlayListNo = playListNo;
                    AddIntoArray(apl, currentViewSelectedList);

                    m_playListSelectArray.Add(apl);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// add currentviewselecteditem in playlistselect 
        /// </summary>
        public void AddIntoArray(PlayListSelect playListSelect,ArrayList currentViewSelectedList)
        {
            // With a null list, the record and the shared ListViewSelectedItems are both emptied;
            // otherwise the record's old contents are replaced by the list's elements in the same
            // order.
            if (currentViewSelectedList == null)
            {
                playListSelect.PlayListSelectArray.Clear();
                m_ContentEditBase.ListViewSelectedItems.Clear();
                return;
            }

            playListSelect.PlayListSelectArray.Clear();
            for (int i = 0; i < currentViewSelectedList.Count; i++)
            {
                playListSelect.PlayListSelectArray.Add(currentViewSelectedList[i]);
            }
        }

        /// <summary>
        /// Sets menu items, buttons and their enabled or disabled icons from the current
        /// lstImageView selection and the selected list type. Icon pairs are always switched in
        /// opposite directions, so exactly one of each pair is visible.
        /// </summary>
        private void ListViewSelectionChangedButensState()
        {
            try
            {
                if (lstImageView.SelectedItem != null)
                {
                    // Cut and insert-at-front are only changed for disc playlists; insert-at-front
                    // needs exactly one selected item.
                    if (m_BDJPlaylistIsSelected)
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_CUT, true);
                        if (lstImageView.SelectedItems.Count > 1)
                        {
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ADD_CONTENT_INTO_CURRENT_PLAYLIST_FRONT, false);
                        }
                        else
                        {
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ADD_CONTENT_INTO_CURRENT_PLAYLIST_FRONT, true);
                        }                       
                    }
                    //播放预览按钮状态
                    this.btnPlayContent.IsEnabled = true;
                    preview_icon.Visibility = Visibility.Visible;
                    preview_disable_icon.Visibility = Visibility.Collapsed;

                    // For an online album, delete, property, play, upload, rotate and video edit
                    // keep whatever state they had before.
                    if (m_OnlineAlbumIsSelected == false)
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_DELETE, true);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.CONTEXT_MENU_DATA_PROPERTY, true);

                        //删除、属性按钮状态
                        this.btnDeleteContent.IsEnabled = true;

                        delete_icon.Visibility = Visibility.Visible;
                        delete_disable_icon.Visibility = Visibility.Collapsed;

                        //选中多个内容选择操作菜单与相应按钮控制                      
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_PLAY, true); //播放菜单项的状态
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_ONLINE_UPLOAD, true);

                        // Rotation is enabled if any selected item is a JPEG; the scan stops at
                        // the first one found.
                        bool pictureSelected = false;
                        for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                        {
                            //循环选中的列表中是否有图片文件
                            MediaFileProperty mediaFileObj = lstImageView.SelectedItems[i] as MediaFileProperty;
                            if (mediaFileObj != null && mediaFileObj.Type == FileType.JPEG)
                            {
                                pictureSelected = true;
                                break;
                            }
                        }
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ROTATE_PIC_RIGHT, pictureSelected);
                        this.btnRotateRight.IsEnabled = pictureSelected;

                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ROTATE_PIC_LEFT, pictureSelected);
                        this.btnRotateLeft.IsEnabled = pictureSelected;

                        if(pictureSelected)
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

                        // Video editing depends on m_HaveInstallOminushaEditor; without it the
                        // command stays disabled whatever is selected.
                        if (m_HaveInstallOminushaEditor)
                        {
                            MediaFileProperty mf = null;
                            // SelectedItems has at least one entry here, because SelectedItem is
                            // non-null.
                            if (lstImageView.SelectedItems[0] != null)
                            {
                                mf = lstImageView.SelectedItems[0] as MediaFileProperty;
                            }

                            // Only a single selected MPEG enables video editing; for example, two
                            // selected MPEG files leave it disabled.
                            if (lstImageView.SelectedItems.Count == 1 
                                && mf != null
                                && mf.Type == FileType.MPEG)
                            {
                                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_VIDEO_EDIT, true);

                                this.btnVideoEdit.IsEnabled = true;

                                editvideo_icon.Visibility = Visibility.Visible;
                                editvideo_disable_icon.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_VIDEO_EDIT, false);
                                this.btnVideoEdit.IsEnabled = false;

                                editvideo_icon.Visibility = Visibility.Collapsed;
                                editvideo_disable_icon.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_VIDEO_EDIT, false);                            
                            this.btnVideoEdit.IsEnabled = false;
                            editvideo_icon.Visibility = Visibility.Collapsed;
                            editvideo_disable_icon.Visibility = Visibility.Visible;
                        }
                    }
                }
                else
                {
                    // No selection: every item-level command, including upload, is disabled and
                    // the disabled icons are shown.
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_CUT, false);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ADD_CONTENT_INTO_CURRENT_PLAYLIST_FRONT, false);

                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_DELETE, false);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.CONTEXT_MENU_DATA_PROPERTY, false);
                    this.btnDeleteContent.IsEnabled = false;
                    delete_icon.Visibility = Visibility.Collapsed;
                    delete_disable_icon.Visibility = Visibility.Visible;

                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_PLAY, false);
                    //播放预览按钮状态
                    this.btnPlayContent.IsEnabled = false;
                    preview_icon.Visibility = Visibility.Collapsed;
                    preview_disable_icon.Visibility = Visibility.Visible;

                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ROTATE_PIC_RIGHT, false);
                    this.btnRotateRight.IsEnabled = false;
                    rotateright_icon.Visibility = Visibility.Collapsed;
                    rotateright_disable_icon.Visibility = Visibility.Visible;

                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ROTATE_PIC_LEFT, false);
                    this.btnRotateLeft.IsEnabled = false;
                    rotateleft_icon.Visibility = Visibility.Collapsed;
                    rotateleft_disable_icon.Visibility = Visibility.Visible;


                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_VIDEO_EDIT, false);
                    this.btnVideoEdit.IsEnabled = false;
                    editvideo_icon.Visibility = Visibility.Collapsed;
                    editvideo_disable_icon.Visibility = Visibility.Visible;

                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_ONLINE_UPLOAD, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes a snapshot of the view selection: each ContentValue holds a new MediaFileProperty
        /// built from the selected item plus that item's position, while ListViewSelectedItems
        /// receives the live items. The snapshot is stored through ContentAddIntoSelectedList, and
        /// then the button states are refreshed.
        /// </summary>
        private void OnListViewSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (lstImageView.SelectedItem != null)
                {
                    ArrayList currentSelectedItemList = new ArrayList();
                    currentSelectedItemList.Clear();
                    m_ContentEditBase.ListViewSelectedItems.Clear();
                    for (int i = 0; i < lstImageView.SelectedItems.Count;i++ )
                    {
                        ContentValue conV = new ContentValue();
                        // SetListViewItemSelected later compares this copy's FileFullPath with the
                        // item at Index, so both must describe the same item.
                        conV.Content = new MediaFileProperty((MediaFileProperty)lstImageView.SelectedItems[i]);
                        m_ContentEditBase.ListViewSelectedItems.Add((MediaFileProperty)lstImageView.SelectedItems[i]);
                        // IndexOf returns the first position of the item, so an object that
                        // appears twice is recorded at its earlier index.
                        conV.Index = lstImageView.Items.IndexOf(lstImageView.SelectedItems[i]);
                        currentSelectedItemList.Add( conV );
                    }
                    ContentAddIntoSelectedList(currentSelectedItemList);
                }
                else
                {
                    // An empty selection clears the stored record for the active list.
                    ContentAddIntoSelectedList(null);
                }

                ListViewSelectionChangedButensState();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the lowest view index that holds any selected item, scanning Items in order and
        /// checking each one against every selected item. For example, with Items [A, B, C] and C
        /// and B selected, it returns 1. It returns 0 both when nothing is selected and on an
        /// exception, the same value as a selected first item.
        /// </summary>
        public int GetSelectContentPosition()
        {
            try
            {
                for (int i = 0; i < lstImageView.Items.Count;i++ )
                {
                    for (int j = 0; j < lstImageView.SelectedItems.Count;j++)
                    {
                        if((MediaFileProperty)lstImageView.Items[i] == (MediaFileProperty)lstImageView.SelectedItems[j])
                        {
                            return i;
                        }
                    }
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取在tray区内内容的个数
        /// </summary>
        /// <param name="contentInDeleteList"></param>
        /// <returns></returns>
        private int CountInTrayData(MediaFileProperty contentInDeleteList)
        {
            // Counts the tray entries whose FileFullPath equals the given item's path, using
            // case-sensitive string comparison.
            int currentContentUsedCount = 0;

            foreach (MediaFileProperty mf in m_TrayDataCollection)
            {
                if (mf.FileFullPath.Equals(contentInDeleteList.FileFullPath))
                {
                    currentContentUsedCount++;
                }
            }

            return currentContentUsedCount;
        }

        /// <summary>
        /// 获取当前内容在播放列表中总共的个数
        /// </summary>
        /// <param name="contentInDeleteList"></param>
        /// <returns></returns>
        private int CountInPLData(MediaFileProperty contentInDeleteList)
        {
            // Counts occurrences of the path across all disc playlists; the same file listed twice
            // in one playlist counts twice.
            int currentContentUsedCount = 0;

            foreach (PlaylistData plData in m_BDJDataPlayListGroup)
            {
                foreach (MediaFileProperty mf in plData.ContentsData)
                {
                    if (mf.FileFullPath.Equals(contentInDeleteList.FileFullPath))
                    {
                        currentContentUsedCount ++;
                    }
                }
            }

            return currentContentUsedCount;
        }
        /// <summary>
        /// 检查是否需要删除实体文件
        /// </summary>
        /// <param name="contentInDeleteList"></param>
        /// <returns></returns>
        private bool IsDeletecontentForDeleteMediasource(MediaFileProperty contentInDeleteList)
        {
            // Returns true when the path occurs no more often in all playlists than in the tray.
            // For example, once in the tray and once in a playlist gives 1 <= 1, true; once in the
            // tray and in two playlists gives 2 <= 1, false. A file in no playlist always gives
            // true.
            bool delete_tray_only = false;          

            if (CountInPLData(contentInDeleteList) <= CountInTrayData(contentInDeleteList))
            {
                delete_tray_only = true;
            }

            return delete_tray_only;
        }


        /// <summary>
        /// delete Content
        /// </summary>
        public void OnContentsDelete()
        {
            try
            {
                // Content in online albums cannot be deleted from this dialog.
                if (m_OnlineAlbumIsSelected)
                {
                    return;                 
                }

                if (lstImageView.SelectedItems.Count < 1)
                {
                    return;
                }
                ArrayList deleteArrayListContents = new ArrayList();
                for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                {
                    // Entries that are not MediaFileProperty are added as null by the as cast.
                    deleteArrayListContents.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                }
                if (deleteArrayListContents.Count < 1)
                {
                    return;
                }
                //按delete键时，切换tab，不弹对话框
                if (m_IsEnterDeleteKey && !Selector.GetIsSelectionActive(lstImageView))
                {
                    // When reached through the Delete key while lstImageView does not hold
                    // keyboard focus, the dialog is skipped and DeletePlaylistAll in
                    // OnDeletePlayListOrContent handles the key instead.
                    return;
                }
                MessageBoxResult result = MessageBoxResult.None;
                // The tray uses a plain Yes/No message box; playlists use ShowMessageInformation,
                // whose bool result is mapped to Yes or No.
                if (m_TrayIsSelected)
                {
                    result = ShowMessageBox(
                        m_stringLoader.GetString(M_MESID_DELETE_CONF_MES), 
                        m_messageBoxTitle, 
                        MessageBoxButton.YesNo, 
                        MessageBoxImage.Warning);
                }
                else
                {
                    bool noFilter = ShowMessageInformation("MessageID3"
                    , m_stringLoader.GetString(M_MESID_DELETE_FROM_PLAYLIST_CONF)
                    , MesWithHint.WarningType.None
                    , MesWithHint.MessageModeEnum.YesNoMode);
                    if (noFilter)
                    {
                        result = MessageBoxResult.Yes;
                    }
                    else
                    {
                        result = MessageBoxResult.No;
                    }
                }
                if (result == MessageBoxResult.Yes)
                {
                    //final delete media file
                    //1.delete mark
                    //2.delete selected medias from every palylist data
                    //3.save database
                    //4.clear history data of undo and redo
                    ArrayList deleteContentTrayDataList = new ArrayList();
                    ArrayList deleteContentPLDataList = new ArrayList();
                    GetSelectContentPosition();
                    // Items that pass IsDeletecontentForDeleteMediasource go to the
                    // source-deletion list; the rest are only removed from playlists.
                    foreach (MediaFileProperty needDeleteFile in deleteArrayListContents)
                    {
                        if (IsDeletecontentForDeleteMediasource(needDeleteFile))
                        {
                            deleteContentTrayDataList.Add(needDeleteFile);
                        }
                        else
                        {
                            deleteContentPLDataList.Add(needDeleteFile);
                        }
                    }

                    if (m_ContentEditBase != null)
                    {
                        // CheckDeleteFileMethodData may change both lists by reference before the
                        // editor acts on them.
                        m_ContentEditBase.CheckDeleteFileMethodData(ref deleteContentPLDataList, ref deleteContentTrayDataList, m_BDJDataPlayListGroup);
                    }
                    // Playlist removals are applied with the playlist selected in
                    // BDJPlaylistGroup; source deletions go to DeleteMediaSource.
                    m_editor.DeleteMediaFile(deleteContentPLDataList, m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex]);

                    m_editor.DeleteMediaSource(deleteContentTrayDataList);

                    //delete content in copy-paste list
                    if (m_CopyPasteContentsArrayList != null && m_CopyPasteContentsArrayList.Count > 0)
                    {
                        // Deleted items are also removed from the copy buffer, so a later paste
                        // cannot bring them back.
                        m_ContentEditBase.RemoveContentFromArrayList(ref m_CopyPasteContentsArrayList, deleteArrayListContents);
                    }
                    if (m_CutPasteContents != null && m_CutPasteContents.Count > 0)
                    {
                        // The cut buffer is pruned the same way.
                        m_ContentEditBase.RemoveContentFromArrayList(ref m_CutPasteContents, deleteArrayListContents);
                    }
                    // Delete-all is enabled only while the tray still holds content.
                    if (m_TrayDataCollection.Count > 0)
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BTN_DELETE_ALL_CONTENT, true);
                    }
                    else
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BTN_DELETE_ALL_CONTENT, false);
                    }
                    TitleDuration();
                    // Undo and redo state is reset after the delete, as the steps listed above
                    // require.
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);

                    // When the view is empty, focus moves to the add-file button.
                    if (lstImageView.Items.Count == 0)
                    {
                        m_TemujinBaseUI.btnAddFile.Focus();
                    }
                }
                else
                {
                    // Declining the confirmation leaves the data and the UI unchanged.
                    return;
                }

                // For a disc playlist, ordering and playback states are recomputed from the
                // remaining item count, and paste stays enabled while either buffer still has
                // items.
                if (m_BDJPlaylistIsSelected)
                {
                    if (m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData.Count < 1)
                    {
                        SetMenuOrderEnableState(false);
                        PlayListPlay.IsEnabled = false; //播放列表播放菜单项的状态
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_PLAY_LIST, false);
                    }
                    else
                    {
                        SetMenuOrderEnableState(true);
                        PlayListPlay.IsEnabled = true;//播放列表播放菜单项的状态
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_PLAY_LIST, true);
                    }
                    if (m_CopyPasteContentsArrayList.Count > 0 || m_CutPasteContents.Count > 0)
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_PASTE, true);
                    }
                    else
                    {
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.OP_PASTE, false);
                    }
                }
                // The shared refresh runs last, and then the focus outline is removed from the
                // list view.
                UpdateUIAfterAddOrRemoveFile();

                lstImageView.FocusVisualStyle = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// delete content or delete playlist
        /// </summary>
        public void OnDeletePlayListOrContent()
        {
            try
            {
                // The flag tells OnContentsDelete that the Delete key started the deletion;
                // content deletion runs first, then playlist deletion, and the flag is cleared
                // afterwards.
                m_IsEnterDeleteKey = true;

                //1.delete list's result
                OnContentsDelete();

                //2.delete play list's result
                DeletePlaylistAll();
                m_IsEnterDeleteKey = false;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Add [thumbnail view] to mpListView.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        public void btnThumbnailView_Click(object sender, RoutedEventArgs e)
        {
            // The button click only calls ThumbnailViewShow.
            ThumbnailViewShow();
        }

        public void ThumbnailViewShow()
        {
            // When the thumbnail view is already active, only IsChecked is set back to true so the
            // button stays pressed.
            if (m_ContentEditBase.ImageMode == DisplayModel.ALBUM_VIEW)
            {
                this.btnThumbnailView.IsChecked = true;
            }
            else
            {
                // Switching modes updates the base UI, m_ContentEditBase, the main UI and the
                // editor, and then sets the two toggle buttons so that only the thumbnail one is
                // checked.
                m_TemujinBaseUI.SetThumbnailShowEnable(true);
                m_ContentEditBase.ImageMode = DisplayModel.ALBUM_VIEW;
                m_TemujinBaseUI.ImageMode = DisplayModel.ALBUM_VIEW;
                m_editor.SetDisplayModel(DisplayModel.ALBUM_VIEW);
                this.btnThumbnailView.IsChecked = true;
                this.btnListView.IsChecked = false;
            #region 为切换视图模式按钮添加焦点

                // Tab order is changed to match which view toggle is now active.
                this.m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);

            #endregion

                // When ThumbnailMode returns false, pending window messages are processed with
                // DoEvents before keyboard focus is put on the thumbnail button.
                if (ThumbnailMode() == false)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Keyboard.Focus(btnThumbnailView);
                }
            }
        }
        #endregion

    }

}
