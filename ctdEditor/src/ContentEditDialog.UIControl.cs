/*
 * Keeps the content pane in step with the user. It sets the menu items, toolbar buttons and
 * enabled/disabled icon pairs from the current selection, shows item counts and total video time,
 * and deletes selected contents. It also starts playback on double click, forwards drops and
 * switches between thumbnail and detail display. Most state lives in shared fields of the partial
 * class: m_TrayIsSelected and the video and picture playlist groups decide which mode a method
 * works in. m_ContentEditBase, m_editor and m_TemujinBaseUI carry out the drop handling, model
 * changes and menu updates. A selection change flows through OnListViewSelectionChanged into the
 * selected-content list and then ListViewSelectionChangedButensState, while a delete confirms,
 * removes files, prunes the copy and cut buffers and then recomputes TitleDuration and the menu
 * states.
 */
using System;
using System.Collections;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class ContentEditDialog
    {

        #region 上下箭头
        /// <summary>
        /// 设置动态效果
        /// </summary>
        private void SetOpacityEffect()
        {
             // Any exception raised during the pass is swallowed by the empty catch, so the rows
             // not yet reached are left as they were.
             try
	        {
                // Without a cut buffer there is nothing to change.
                if (CutPasteContents == null)
                {
                    return;
                }
                // For each cut item, the matching row in the list view is found and IsOpacity is
                // set to false on that row's container; the first match ends the inner search, so
                // a duplicate further down is not touched.
                for (int i = 0; i < CutPasteContents.Count; i++)
                {
                    // This comparison does not depend on i: when the cut came from a playlist
                    // other than the current one, every iteration is skipped and no row changes.
                    if (PlayListCutedFrom.PlaylistID != CurrentPlaylistData().PlaylistID) { continue; }
                    for (int j = 0; j < this.lstImageView.Items.Count; j++)
                    {
                        if (this.lstImageView.Items[j] is MediaFileProperty && CutPasteContents[i] == (MediaFileProperty)this.lstImageView.Items[j])
                        {
                            MaterialListViewItem mlvi = (MaterialListViewItem)this.lstImageView.ItemContainerGenerator.ContainerFromIndex(j);
                            mlvi.IsOpacity = false;
                            break;
                        }
                    }
                }
	        }
	        catch
	        {
	        }
        }
        #endregion

        #region Drag And Drop

        /// <summary>
        /// 把选中的内容列表拖动至右侧区域上
        /// </summary>
        private void OnMenuControlArea(object sender, DragEventArgs e)
        {
            // The drop itself is delegated to m_ContentEditBase together with the list view, the
            // tray flag and m_SelectedPlayList.
            if (m_ContentEditBase != null)
            {
                m_ContentEditBase.OnMenuControlArea(e,lstImageView, m_TrayIsSelected, false, m_SelectedPlayList);
            }
            
            // After the drop, PlaylistBackground is set to Hidden on every non-null playlist entry
            // of both the video and the picture group.
            if (this.VideolstGroup != null)
            {
                foreach (PlaylistData tmp in this.VideolstGroup.Items)
                {
                    if (tmp != null)
                    {
                        tmp.PlaylistBackground = System.Windows.Visibility.Hidden;
                    }
                }
            }
            if (this.PicturelstGroup != null)
            {
                foreach (PlaylistData tmp in this.PicturelstGroup.Items)
                {
                    if (tmp != null)
                    {
                        tmp.PlaylistBackground = System.Windows.Visibility.Hidden;
                    }
                }
            }
            // Marking the event handled stops it from routing on to handlers of parent elements
            // that skip handled events.
            e.Handled = true;
        }

        /// <summary>
        /// 把左侧列表拖动至右侧区域上
        /// </summary>
        private void OnLeftMenuControlArea(object sender, DragEventArgs e)
        {
            if (m_ContentEditBase != null)
            {
                // Only the two group controls are passed here; the last two arguments are null.
                m_ContentEditBase.OnLeftMenuControlArea(e, this.VideolstGroup, this.PicturelstGroup, null, null);
            }
            e.Handled = true;

        }
        #endregion

        /// <summary>
        /// Drop handler that only forwards to OnGridSplitterMenuControlArea and marks the event
        /// handled; when m_ContentEditBase is null it only marks it handled.
        /// </summary>
        private void OnContenEditBase(object sender, DragEventArgs e)
        {
            if (m_ContentEditBase != null)
            {
                m_ContentEditBase.OnGridSplitterMenuControlArea(e);
            }
            e.Handled = true;
        }

        /// <summary>
        /// 保持不同Group数据自动提交模式的变量值
        /// </summary>
        /// <param name="tempListBox">当前被选中的播放列表容器</param>
        private void KeepSortItem(PLListBox tempListBox)
        {
            PlaylistData plData = tempListBox.SelectedItem as PlaylistData;
            // Nothing happens when the selected item is not a PlaylistData or while m_IsReUnDoing
            // is set.
            if (plData != null && !m_IsReUnDoing)
            {
                // The fresh ComboBoxItem is what remains for any SType other than the three
                // listed, so ShowSortItem then receives an item that is not one of the sort
                // combo's own entries.
                ComboBoxItem cmi = new ComboBoxItem();
                switch (plData.SType)
                {
                    case SortType.Menu:
                        cmi = SortMenu;
                        break;
                    case SortType.TakenTime:
                        cmi = SortByTakenTime;
                        break;
                    case SortType.UpdateTime:
                        cmi = SortByUpdateTime;
                        break;
                    default:
                        break;
                }
                // The combo is updated first and the editor's auto-sort type second, both from the
                // same plData.SType.
                m_ContentEditBase.ShowSortItem(tempListBox, SortComboBox, cmi);
                m_editor.SetAutoSortType(plData.SType);
            }
        }

        /// <summary>
        /// 在ListView选中发生变化时，更改状态
        /// </summary>
        public void ListViewSelectionChangedButensState()
        {
            // Two branches: with a selection, most commands are enabled and rotation and video
            // edit depend on the selected types; without one, every command this method controls
            // is disabled.
            if (lstImageView.SelectedItem != null)       //点击ListView的某项时，启用相关按钮
            {
                // Cut and select-all are enabled here only while a playlist, not the tray, is
                // shown; in tray mode with a selection they keep their previous state.
                if(m_TrayIsSelected == false)
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListCut, true);

                    // SelectedItem is not null, so the count is at least 1: exactly one selected
                    // item enables select-all, two or more disable it.
                    if (this.lstImageView.SelectedItems.Count > 1)
                        this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SelectAllContent, false);
                    else
                        this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SelectAllContent, true);
                  
                }
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentsDelete, true);
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Delete, true);

                // Each toolbar button has a pair of icons, and this method always gives the
                // enabled icon and the disabled icon opposite visibilities.
                this.btnDeleteContent.IsEnabled = true;
                delete_icon.Visibility = Visibility.Visible;
                delete_disable_icon.Visibility = Visibility.Collapsed;  

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentsPlay, true);

                this.btnPlayContent.IsEnabled = true;
                preview_icon.Visibility = Visibility.Visible;
                preview_disable_icon.Visibility = Visibility.Collapsed;
              
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentCopy, true);

                // Rotation is enabled when at least one selected item is a picture; a selection of
                // one video and one picture still enables both rotate commands.
                bool isImage = false;
                for (int i = 0; i < this.lstImageView.SelectedItems.Count; i++)
                {
                    if ((this.lstImageView.SelectedItems[i] as MediaFileProperty).Type == FileType.Picture)
                    {
                        isImage = true;
                        break;
                    }
                }

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateRight, isImage);
                this.btnRotateRight.IsEnabled = isImage;
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateLeft, isImage);
                this.btnRotateLeft.IsEnabled = isImage;
                if (isImage)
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

                // Video editing needs m_HaveInstallOminushaEditor, exactly one selected item and
                // that item being a video; two selected videos leave it disabled.
                bool canEditVideo = m_HaveInstallOminushaEditor
                    && this.lstImageView.SelectedItems.Count == 1
                    && (this.lstImageView.SelectedItems[0] as MediaFileProperty).Type == FileType.Video;
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoEdit, canEditVideo);
                this.btnVideoEdit.IsEnabled = canEditVideo;
                editvideo_icon.Visibility = canEditVideo ? Visibility.Visible : Visibility.Collapsed;
                editvideo_disable_icon.Visibility = canEditVideo ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListCut, false);
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SelectAllContent, false);
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentsDelete, false);
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Delete, false);

                this.btnDeleteContent.IsEnabled = false;
                delete_icon.Visibility = Visibility.Collapsed;
                delete_disable_icon.Visibility = Visibility.Visible;

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentsPlay, false);

                this.btnPlayContent.IsEnabled = false;
                preview_icon.Visibility = Visibility.Collapsed;
                preview_disable_icon.Visibility = Visibility.Visible;

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateRight, false);
                this.btnRotateRight.IsEnabled = false;
                rotateright_icon.Visibility = Visibility.Collapsed;
                rotateright_disable_icon.Visibility = Visibility.Visible;

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateLeft, false);
                this.btnRotateLeft.IsEnabled = false;
                rotateleft_icon.Visibility = Visibility.Collapsed;
                rotateleft_disable_icon.Visibility = Visibility.Visible;

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoEdit, false);
                this.btnVideoEdit.IsEnabled = false;
                editvideo_icon.Visibility = Visibility.Collapsed;
                editvideo_disable_icon.Visibility = Visibility.Visible;

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentCopy, false);
            }

            // PlayListPlay is only touched when a playlist in either group is selected, and is
            // then enabled when the list view holds any row; otherwise it keeps its state.
            if (this.VideolstGroup.SelectedItem != null || this.PicturelstGroup.SelectedItem != null)
            {
                this.PlayListPlay.IsEnabled = this.lstImageView.Items.Count > 0;
            }
        }

        /// <summary>
        /// ListView选中项发生变化
        /// </summary>
        private void OnListViewSelectionChanged(object sender, EventArgs e)
        {
            // The selection is rebuilt on each change: ListViewSelectedItems is cleared and
            // refilled with the selected objects themselves, while the list passed on holds
            // ContentValue entries whose Content is a new MediaFileProperty built from the
            // selected one.
            if (lstImageView.SelectedItem != null)
            {
                ArrayList selectedContents = new ArrayList();
                m_ContentEditBase.ListViewSelectedItems.Clear();
                for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                {
                    MediaFileProperty selectedFile = (MediaFileProperty)lstImageView.SelectedItems[i];
                    ContentValue contentValue = new ContentValue();
                    contentValue.Content = new MediaFileProperty(selectedFile);
                    m_ContentEditBase.ListViewSelectedItems.Add(selectedFile);
                    // Index is the row's position in the whole list, not in the selection;
                    // selecting the third and fifth rows gives Index values 2 and 4.
                    contentValue.Index = lstImageView.Items.IndexOf(selectedFile);
                    selectedContents.Add(contentValue);
                }
                ContentAddIntoSelectedList(selectedContents);
            }
            else
            {
                // With no selection, null is passed rather than an empty list.
                ContentAddIntoSelectedList(null);
            }
            // Button and menu states are updated after the selected list, on every selection
            // change.
            ListViewSelectionChangedButensState();
        }

        /// <summary>
        /// 显示内容数及总时间
        /// </summary>
        public void TitleDuration()
        {
            // The counts stay 0 unless a branch fills them; the block at the end of the method
            // reads them to decide which summary panel is visible.
            int imageCount = 0;
            int videoCount = 0;
            sortStackPanel.Visibility = Visibility.Visible;

            // Modes are checked in order: tray, a selected video playlist, a selected picture
            // playlist; with none of them all summary panels are collapsed and the name box is
            // cleared.
            if (m_TrayIsSelected)
            {
                int totalSeconds = 0;
                int hours = 0;
                int minutes = 0;
                int seconds = 0;

                TitleOfTray.Visibility = Visibility.Visible;
                DurationOfTray.Visibility = Visibility.Visible;
                TitleOfHDMVPlayList.Visibility = Visibility.Hidden;
                DurationOfHDMV_Picture.Visibility = Visibility.Hidden;
                DurationOfHDMV_Video.Visibility = Visibility.Hidden;

                // The count strings are used as format strings with the count as their single
                // argument; the time strings are a label and unit words joined with spaces.
                string imageNumText = m_stringLoader.GetString("D_EDPL_TRAY_STR_6");
                string videoNumText = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_1");
                string totalTimeText = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_2");
                string hourUnit = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_3");
                string minuteUnit = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_4");
                string secondUnit = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_5");

                // Counts come from m_TrayDataCollection, but only when the list view has rows;
                // with an empty list view the counts and the total time stay 0.
                if (lstImageView.Items.Count != 0)
                {
                    for (int i = 0; i < m_TrayDataCollection.Count; i++)
                    {
                        if (m_TrayDataCollection[i].Type == FileType.Picture)
                        {
                            imageCount++;
                        }
                        if (m_TrayDataCollection[i].Type == FileType.Video)
                        {
                            videoCount++;
                            // Only videos add to the total; each Duration goes through
                            // SetDurationNum and is converted to int before being summed.
                            totalSeconds += Convert.ToInt32(m_ContentEditBase.SetDurationNum(m_TrayDataCollection[i].Duration));
                        }
                    }
                    // The sum is divided by 1000 and split with integer division. Example: a sum
                    // of 3,725,400 gives 3725, so hours = 1, minutes = (3725 - 3600) / 60 = 2 and
                    // seconds = 3725 - 3600 - 120 = 5; any remainder below 1000 is dropped.
                    totalSeconds /= 1000;
                    hours = totalSeconds / 3600;
                    minutes = (totalSeconds - hours * 3600) / 60;
                    seconds = totalSeconds - hours * 3600 - minutes * 60;
                }

                ImageNumOfTray.Content = string.Format(imageNumText, imageCount);
                VideoNumOfTray.Content = string.Format(videoNumText, videoCount);
                // Exactly one of the three conditions holds: hours appear only when nonzero,
                // minutes when hours or minutes are nonzero, and seconds always; a total of 125
                // seconds reads as the label, then 2 with the minute unit and 5 with the second
                // unit.
                if (hours > 0)
                {
                    totalTimeText = totalTimeText + " " + hours.ToString() + " " + hourUnit + " " + minutes.ToString() + " " + minuteUnit + " " + seconds.ToString() + " " + secondUnit;
                }
                if (hours == 0 && minutes > 0)
                {
                    totalTimeText = totalTimeText + " " + minutes.ToString() + " " + minuteUnit + " " + seconds.ToString() + " " + secondUnit;
                }
                if (hours == 0 && minutes == 0)
                {
                    totalTimeText = totalTimeText + " " + seconds.ToString() + " " + secondUnit;
                }
                VideoTotaltimeOfTray.Content = totalTimeText;
            }
            else if (VideolstGroup.SelectedItem != null)
            {
                int totalSeconds = 0;
                int hours = 0;
                int minutes = 0;
                int seconds = 0;

                TitleOfTray.Visibility = Visibility.Hidden;
                DurationOfTray.Visibility = Visibility.Hidden;
                TitleOfHDMVPlayList.Visibility = Visibility.Visible;
                DurationOfHDMV_Video.Visibility = Visibility.Visible;
                DurationOfHDMV_Picture.Visibility = Visibility.Hidden;

                // The name box shows the selected video playlist's name, or is cleared when no
                // index is selected.
                if (VideolstGroup.SelectedIndex != -1)
                {
                    EditBoxOfHDMVPlayList.Text = m_VideoPlayListGroup[VideolstGroup.SelectedIndex].Name;
                }
                else
                {
                    EditBoxOfHDMVPlayList.Text = string.Empty;
                }

                string videoNumText = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_1");
                string totalTimeText = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_2");
                string hourUnit = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_3");
                string minuteUnit = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_4");
                string secondUnit = m_stringLoader.GetString("D_EDPL_TRAY_STR_4_5");

                if (lstImageView.Items.Count != 0)
                {
                    // Here the video count is the number of rows in the list view, with no type
                    // check, while the time is summed over the selected playlist's ContentsData
                    // and split the same divide-by-1000 way as in tray mode.
                    videoCount = lstImageView.Items.Count;
                    ObservableCollection<MediaFileProperty> contents = m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData;
                    for (int i = 0; i < contents.Count; i++)
                    {
                        totalSeconds += Convert.ToInt32(m_ContentEditBase.SetDurationNum(contents[i].Duration));
                    }
                    totalSeconds /= 1000;
                    hours = totalSeconds / 3600;
                    minutes = (totalSeconds - hours * 3600) / 60;
                    seconds = totalSeconds - hours * 3600 - minutes * 60;
                }

                if (hours > 0)
                {
                    totalTimeText = totalTimeText + " " + hours.ToString() + " " + hourUnit + " " + minutes.ToString() + " " + minuteUnit + " " + seconds.ToString() + " " + secondUnit;
                }
                if (hours == 0 && minutes > 0)
                {
                    totalTimeText = totalTimeText + " " + minutes.ToString() + " " + minuteUnit + " " + seconds.ToString() + " " + secondUnit;
                }
                if (hours == 0 && minutes == 0)
                {
                    totalTimeText = totalTimeText + " " + seconds.ToString() + " " + secondUnit;
                }
                VideoNumOfHDMV_Video.Content = string.Format(videoNumText, videoCount);
                TotaltimeOfHDMV_Video.Content = totalTimeText;
            }
            else if (PicturelstGroup.SelectedItem != null)
            {
                TitleOfTray.Visibility = Visibility.Hidden;
                DurationOfTray.Visibility = Visibility.Hidden;
                TitleOfHDMVPlayList.Visibility = Visibility.Visible;
                DurationOfHDMV_Video.Visibility = Visibility.Hidden;
                DurationOfHDMV_Picture.Visibility = Visibility.Visible;

                // Picture playlists get a name and an image count only; no duration is computed.
                if (PicturelstGroup.SelectedIndex != -1)
                {
                    EditBoxOfHDMVPlayList.Text = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].Name;
                }
                else
                {
                    EditBoxOfHDMVPlayList.Text = string.Empty;
                }

                string imageNumText = m_stringLoader.GetString("D_EDPL_TRAY_STR_6");
                if (lstImageView.Items.Count != 0)
                {
                    // The image count is simply the number of rows in the list view.
                    imageCount = lstImageView.Items.Count;
                }
                ImageNumOfHDMV_Picture.Content = string.Format(imageNumText, imageCount);
            }
            else
            {
                // Neither the tray nor any playlist is selected.
                TitleOfTray.Visibility = Visibility.Collapsed;
                DurationOfTray.Visibility = Visibility.Collapsed;
                TitleOfHDMVPlayList.Visibility = Visibility.Collapsed;
                DurationOfHDMV_Video.Visibility = Visibility.Collapsed;
                DurationOfHDMV_Picture.Visibility = Visibility.Collapsed;
                EditBoxOfHDMVPlayList.Text = string.Empty;
            }

            // Unless the tray is selected, these two lines run last and override the visibility
            // set above, so a playlist panel with zero items stays collapsed even when that
            // playlist is selected.
            if (!m_TrayIsSelected)
            {
                DurationOfHDMV_Video.Visibility = videoCount > 0 ? Visibility.Visible : Visibility.Collapsed;
                DurationOfHDMV_Picture.Visibility = imageCount > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 取得第一个被选中内容的位置
        /// </summary>
        public int GetSelectContentPosition()
        {
            // Rows are scanned in display order and the first one found in the selection is
            // returned, so the result is the lowest selected index, not the one selected first:
            // rows A, B, C with C then B selected return 1. With nothing selected it returns 0,
            // the same as when the first row is selected.
            for (int i = 0; i < lstImageView.Items.Count; i++)
            {
                for (int j = 0; j < lstImageView.SelectedItems.Count; j++)
                {
                    if ((MediaFileProperty)lstImageView.Items[i] == (MediaFileProperty)lstImageView.SelectedItems[j])
                    {
                        return i;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 删除选中的内容
        /// </summary>
        public void OnContentsDelete()
        {
            // Every exception in the delete path is caught and discarded, so a failure part way
            // leaves the steps that already ran in place.
            try
            {
                if (lstImageView.SelectedItems.Count < 1)
                {
                    return;
                }
                // The selection is copied before the prompt, and the later steps work on this
                // snapshot.
                ArrayList deleteContents = new ArrayList();
                for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                {
                    deleteContents.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                }
                if (deleteContents.Count < 1)
                {
                    return;
                }
                // A delete coming from the Delete key (m_IsEnterDeleteKey) is ignored unless the
                // list view has selection activity, that is, keyboard focus is within it.
                if (m_IsEnterDeleteKey && !Selector.GetIsSelectionActive(lstImageView))
                {
                    return;
                }

                MessageBoxResult result;
                // The tray asks with a standard Yes/No message box; a playlist asks through
                // ShowMessageInformation, whose bool is mapped to Yes or No so both paths share
                // the check below.
                if (m_TrayIsSelected)
                {
                    result = ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_CONF_MES), m_messageBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                }
                else
                {
                    bool isYes = ShowMessageInformation("MessageID3", m_stringLoader.GetString(M_MESID_DELETE_FROM_PLAYLIST_CONF), MesWithHint.WarningType.None, MesWithHint.MessageModeEnum.YesNoMode);
                    result = isYes ? MessageBoxResult.Yes : MessageBoxResult.No;
                }
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                GetSelectContentPosition();
                PlaylistData currentPlaylist = CurrentPlaylistData();
                ArrayList deleteSources = new ArrayList();
                ArrayList deleteFiles = new ArrayList();
                // deleteFiles starts as a copy of the selection and deleteSources empty;
                // CheckDeleteFileMethodData gets both by ref with the picture playlists and may
                // change what each holds before the editor deletes the files from the current
                // playlist and then the sources.
                foreach (MediaFileProperty content in deleteContents)
                {
                    deleteFiles.Add(content);
                }
                if (m_ContentEditBase != null)
                {
                    m_ContentEditBase.CheckDeleteFileMethodData(ref deleteFiles, ref deleteSources, m_PicturePlayListGroup);
                }
                m_editor.DeleteMediaFile(deleteFiles, currentPlaylist);
                m_editor.DeleteMediaSource(deleteSources);

                // The deleted contents are also removed from the copy and cut buffers, so a later
                // paste does not bring back removed items; null or empty buffers are skipped.
                if (CopyPasteContentsArrayList != null && CopyPasteContentsArrayList.Count > 0)
                {
                    m_ContentEditBase.RemoveContentFromArrayList(ref CopyPasteContentsArrayList, deleteContents);
                }
                if (CutPasteContents != null && CutPasteContents.Count > 0)
                {
                    m_ContentEditBase.RemoveContentFromArrayList(ref CutPasteContents, deleteContents);
                }
                // Counts and total time are recomputed from the state after deletion.
                TitleDuration();

                // Auto-add states follow the tray collection in every mode: video auto-add needs
                // at least one video, picture auto-add at least one item of any other type, and an
                // empty tray disables both. A tray holding only videos enables video auto-add and
                // disables picture auto-add and its button.
                if (m_TrayDataCollection.Count > 0)
                {
                    bool hasVideo = false;
                    bool hasPicture = false;
                    for (int i = 0; i < m_TrayDataCollection.Count; i++)
                    {
                        if (m_TrayDataCollection[i].Type == FileType.Video)
                        {
                            hasVideo = true;
                        }
                        else
                        {
                            hasPicture = true;
                        }
                    }
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoAutoAdd, hasVideo);
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PictureAutoAdd, hasPicture);
                    PictureAutoAdd.IsEnabled = hasPicture;
                }
                else
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoAutoAdd, false);
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PictureAutoAdd, false);
                    PictureAutoAdd.IsEnabled = false;
                }
                // Undo/redo state is reset through m_ContentEditBase after the model change.
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                // Once the last row is gone, focus moves to the add-file button.
                if (lstImageView.Items.Count == 0)
                {
                    m_TemujinBaseUI.btnAddFile.Focus();
                }

                // In playlist mode the order, play and paste commands follow whether the selected
                // playlist still has contents; the video flag is checked before the picture flag.
                if (!m_TrayIsSelected)
                {
                    bool hasContents = false;
                    if (m_VideoPlaylistIsSelected)
                    {
                        // A selection index of -1 is treated as a playlist without contents.
                        if (VideolstGroup.SelectedIndex != -1 && m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData.Count > 0)
                        {
                            hasContents = true;
                        }
                    }
                    else if (m_PicturePlayListIsSelected && PicturelstGroup.SelectedIndex != -1 && m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].ContentsData.Count > 0)
                    {
                        hasContents = true;
                    }
                    SetMenuOrderEnableState(hasContents);
                    PlayListPlay.IsEnabled = hasContents;
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListPlay, hasContents);
                    // A null paste buffer counts as empty.
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListPaste, (CopyPasteContentsArrayList != null && CopyPasteContentsArrayList.Count > 0) || (CutPasteContents != null && CutPasteContents.Count > 0));
                }
                UpdateUIAfterAddOrRemoveFile();
                // The list view's focus visual style is cleared as the last step.
                lstImageView.FocusVisualStyle = null;
            }
            catch
            {
            }
        }

        private void OnPreviewMouseDoubleClickListviewItem(object sender, MouseButtonEventArgs e)
        {
            // A double click with the right button down and the left up is marked handled, so
            // handlers later in the route that skip handled events do not act on it.
            if (e.RightButton == MouseButtonState.Pressed && e.LeftButton == MouseButtonState.Released)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 双击内容时播放
        /// </summary>
        private void lstImageView_ContainerItemPreviewMouseDoubleClicked(object sender, ContainerItemPreviewMouseDoubleClickEventArgs e)
        {
            // Playback starts only when the clicked container holds a MediaFileProperty and
            // exactly one row is selected.
            MaterialListViewItem item = sender as MaterialListViewItem;
            if (item != null && item.Content is MediaFileProperty)
            {
                if (lstImageView.SelectedItems.Count == 1 && lstImageView.SelectedItem != null)
                {
                    // Parameters for the play view: element 0 is the selected index, followed by
                    // every row in display order; rows A, B, C with B selected give [1, A, B, C].
                    ArrayList playParams = new ArrayList();
                    playParams.Add(lstImageView.SelectedIndex);
                    for (int i = 0; i < lstImageView.Items.Count; i++)
                    {
                        playParams.Add(lstImageView.Items[i] as MediaFileProperty);
                    }
                    m_TemujinBaseUI.ChangeUI(TemujinChildrenUIType.Play, playParams);
                }
            }
            // Drag-tracking state is reset after every double click, whether or not playback
            // started.
            lstImageView.DragFromIndex = -1;
            lstImageView.IsDraggingItem = false;
            lstImageView.IsLeftButtonDownItem = false;
        }

        /// <summary>
        /// Both click handlers only call the matching Show method.
        /// </summary>
        public void btnThumbnailView_Click(object sender, RoutedEventArgs e)
        {
            ThumbnailViewShow();
        }

        /// <summary>
        /// 切换至缩略图显示
        /// </summary>
        public void ThumbnailViewShow()
        {
            // Already in thumbnail mode: the button is kept checked and nothing is rebuilt.
            if (m_ContentEditBase.ImageMode == DisplayModel.Thumbnail)
            {
                btnThumbnailView.IsChecked = true;
                return;
            }
            // The mode is written to m_TemujinBaseUI, m_ContentEditBase and the editor before
            // ThumbnailMode restyles the view.
            m_TemujinBaseUI.SetThumbnailShowEnable(true);
            m_ContentEditBase.ImageMode = DisplayModel.Thumbnail;
            m_TemujinBaseUI.ImageMode = DisplayModel.Thumbnail;
            m_editor.SetDisplayModel(DisplayModel.Thumbnail);
            btnThumbnailView.IsChecked = true;
            btnListView.IsChecked = false;
            m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);
            // When ThumbnailMode did not hand the switch to the ListViewControler, pending window
            // messages are processed with DoEvents before keyboard focus goes to the thumbnail
            // button; after a hand-off focus is not set here.
            if (!ThumbnailMode())
            {
                System.Windows.Forms.Application.DoEvents();
                Keyboard.Focus(btnThumbnailView);
            }
        }

        /// <summary>
        /// Restyles the list view for thumbnails and resets the contents; returns true only when
        /// the switch was handed to the ListViewControler, and on an exception returns the value
        /// set so far.
        /// </summary>
        private bool ThumbnailMode()
        {
            bool isChangedByControler = false;
            try
            {
                ZoomSlider.IsEnabled = true;
                m_editor.SetDisplayModel(DisplayModel.Thumbnail);
                m_GridViewStyle = lstImageView.View as GridView;
                lstImageView.SetValue(FrameworkElement.StyleProperty, this.Resources[M_THUMBNAILSTYLE] as Style);
                // Contents come from the current playlist or, without one, from the tray
                // collection.
                ObservableCollection<MediaFileProperty> contents = GetCurrentPlayListContentsData();
                m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE1) as Style);
                if (contents != null)
                {
                    // 501 or more contents go to the shared ListViewControler, with m_selectFreeze
                    // set first; 500 or fewer are reset in place. If GetListViewControler returns
                    // null, a large list is left as is and false is returned.
                    if (contents.Count > 500)
                    {
                        ListViewControler controler = ListViewControler.GetListViewControler();
                        if (controler != null)
                        {
                            isChangedByControler = true;
                            m_selectFreeze = true;
                            controler.ChangeDisplayMode(lstImageView, contents, this, m_ContentEditBase.ImageMode, 500);
                        }
                    }
                    else
                    {
                        foreach (MediaFileProperty content in contents)
                        {
                            // Each content gets the thumbnail play model and a cleared ThumbNail
                            // before the UI is refreshed.
                            content.PlayModel = DisplayModel.Thumbnail;
                            content.ThumbNail = null;
                        }
                        RefreshContentEditUI();
                    }
                    // IsOpacity of the cut items is set again after the view change, in both
                    // branches.
                    SetOpacityEffect();
                }
            }
            catch
            {
            }
            return isChangedByControler;
        }

        public void btnDetailsView_Click(object sender, RoutedEventArgs e)
        {
            DetailsViewShow();
        }

        /// <summary>
        /// Falls back to m_TrayDataCollection when CurrentPlaylistData returns null.
        /// </summary>
        private ObservableCollection<MediaFileProperty> GetCurrentPlayListContentsData()
        {
            PlaylistData playlist = CurrentPlaylistData();
            if (playlist != null)
            {
                return playlist.ContentsData;
            }
            return m_TrayDataCollection;
        }

        /// <summary>
        /// 切换至详细列表显示
        /// </summary>
        public void DetailsViewShow()
        {
            // Mirrors ThumbnailViewShow for the detail list: an early return when already in
            // detail mode, the mode written to the same three places, then DetailMode, whose false
            // result leads to DoEvents and focus on btnListView.
            if (m_ContentEditBase.ImageMode == DisplayModel.Detail)
            {
                btnListView.IsChecked = true;
                return;
            }
            m_TemujinBaseUI.SetThumbnailShowEnable(false);
            m_ContentEditBase.ImageMode = DisplayModel.Detail;
            m_TemujinBaseUI.ImageMode = DisplayModel.Detail;
            m_editor.SetDisplayModel(DisplayModel.Detail);
            btnThumbnailView.IsChecked = false;
            btnListView.IsChecked = true;
            m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);
            if (!DetailMode())
            {
                System.Windows.Forms.Application.DoEvents();
                Keyboard.Focus(btnListView);
            }
        }
    }
}
