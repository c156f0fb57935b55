/*
 * Switches the dialog's media list between thumbnail and detail layouts, keeps the tray, BDJ
 * playlist and online-album views in step with that mode, and handles playlist clustering, tray
 * sorting and the mouse and focus events of the playlist boxes. Each view method picks the active
 * item collection from the tray flag and the two playlist group selections. Lists above 500 items
 * are unbound and handed to ListViewControler, and ChangeDisplayModelCompleted restores the tray
 * selection and clears m_selectFreeze again. TitleDuration turns the active collection into photo,
 * video and total-time labels, and ContentsClustering counts BDJ content before running event
 * clustering through m_editor so ShowClusteringErrorInfo can compare counts. The playlist-box
 * handlers share the press flags m_MouseLeftButtonIsdown, m_CantResponseChange and
 * m_secondClickOnListBoxItem; button-down sets them and button-up or a handled drag clears them,
 * which decides between a selection change, a rename and a drag.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia;
using Bravenia.Utility;






using Bravenia.UI.MessageDialog;
using Bravenia.UI.TemplateNavigator;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// BDJContentEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BDJContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {
        /// <summary>
        /// 判断当前如果是缩略图模式 则返回true 否则为 false
        /// </summary>
        /// <returns></returns>
        private bool ThumbnailMode()
        {
            // Stays false unless the large-list path hands the switch to ListViewControler. An
            // exception caught at the end returns whatever value it held at that point.
            bool freezeMode = false;
            try
            {
                // Thumbnail layout enables the zoom slider, and DetailMode disables it again.
                this.ZoomSlider.IsEnabled = true;
                m_editor.SetDisplayModel(DisplayModel.Thumbnail);
                // Unlike DetailMode, the View itself is not replaced here. The current GridView is
                // reused, and only the list style and the header container style change.
                m_GridViewStyle = this.lstImageView.View as GridView;
                lstImageView.SetValue(FrameworkElement.StyleProperty, this.Resources[M_THUMBNAILSTYLE] as Style);
                m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE1) as Style);
                // The three checks below are independent ifs, so a later match overrides an
                // earlier one: the tray wins over an online album, which wins over a BDJ playlist.
                // Example: with the tray flag set and a BDJ playlist also selected, the tray
                // collection is used. DetailMode and ResponseAddFile use else-if instead, in the
                // order tray, BDJ, album.
                ObservableCollection<MediaFileProperty> datalist = null;
                if (this.BDJPlaylistGroup.SelectedItem != null)
                {
                    datalist = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].ContentsData;
                }
                if (this.OnlineAlbumlstGroup.SelectedItem != null)
                {
                    datalist = this.m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex].ContentsData;
                }
                if (m_TrayIsSelected)
                {
                    datalist = m_TrayDataCollection;
                }
                if (datalist != null)
                {
                    // Collections of more than 500 items are not rewritten in place. A list of 501
                    // items takes this path, and a list of 500 takes the loop below.
                    if (datalist.Count > 500)
                    {
                        m_selectFreeze = true;
                        // Drops the ItemsSource binding, so the list no longer tracks the
                        // collection while ListViewControler takes it over.
                        BindingOperations.ClearBinding(this.lstImageView, ItemsControl.ItemsSourceProperty);
                        System.GC.Collect();

                        // If no controller is returned, the binding stays cleared and
                        // m_selectFreeze stays true, while freezeMode stays false.
                        ListViewControler lvoEditor = ListViewControler.GetListViewControler();
                        if (lvoEditor != null)
                        {
                            freezeMode = true;
                            m_selectFreeze = true;
                            // Passes this dialog as the IListViewControl argument together with
                            // the current ImageMode and the same 500 threshold.
                            // ChangeDisplayModelCompleted in this file is where m_selectFreeze is
                            // cleared and focus is restored after such a switch.
                            lvoEditor.ChangeDisplayMode(this.lstImageView, datalist, this, m_ContentEditBase.ImageMode, 500);
                        }

                    }
                    else
                    {
                        // Small lists are switched item by item. Each item gets the thumbnail
                        // PlayModel, and items with a non-empty FileFullPath have ThumbNail reset
                        // to null; items with an empty path keep theirs.
                        foreach (MediaFileProperty data in datalist)
                        {
                            data.PlayModel = DisplayModel.Thumbnail;
                            if (!string.IsNullOrEmpty(data.FileFullPath))
                            {
                                data.ThumbNail = null;
                            }
                        }
                        // The refresh runs once after the whole loop, not once per item.
                        RefreshContentEditUI();
                    }
                    // Runs on both the small-list and large-list paths, but only when a collection
                    // was found.
                    SetOpacityEffect();//设置opacity的变成属性
                }
            }
            catch { }
            return freezeMode;
        }
        /// <summary>
        /// 点击 详细 模式图标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnDetailsView_Click(object sender, RoutedEventArgs e)
        {
            DetailsViewShow();
        }

        /// <summary>
        /// Switches to the detail layout. When detail mode is already active, it only re-checks the
        /// list button and returns, so repeated clicks do not rebuild the list.
        /// </summary>
        public void DetailsViewShow()
        {
            if (m_ContentEditBase.ImageMode == DisplayModel.Datail)
            {
                btnListView.IsChecked = true;
                return;
            }
            // The mode is written to m_TemujinBaseUI, m_ContentEditBase and m_editor before
            // DetailMode runs. The large-list path in DetailMode passes
            // m_ContentEditBase.ImageMode on to ListViewControler, so it must already hold Datail.
            m_TemujinBaseUI.SetThumbnailShowEnable(false);
            m_ContentEditBase.ImageMode = DisplayModel.Datail;
            m_TemujinBaseUI.ImageMode = DisplayModel.Datail;
            m_editor.SetDisplayModel(DisplayModel.Datail);
            btnListView.IsChecked = true;
            btnThumbnailView.IsChecked = false;
            m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);

            // On the large-list path, focus is set by ChangeDisplayModelCompleted instead. Here
            // the list button is focused, after pending messages are pumped, only when DetailMode
            // finished the switch itself.
            if (!DetailMode())
            {
                System.Windows.Forms.Application.DoEvents();
                Keyboard.Focus(btnListView);
            }
        }


        /// <summary>
        /// 切换显示模式完成
        /// </summary>
        public void ChangeDisplayModelCompleted()
        {
            try
            {
                // The selection is rebuilt from m_playListSelectArray after the list has been
                // filled again.
                this.lstImageView.SelectedItems.Clear();

                // Only the first entry whose PlayListType is TrayType is used; the break after its
                // inner loop ends the search.
                for (int i = 0; i < m_playListSelectArray.Count; i++)
                {
                    PlayListSelect playListSelect = (PlayListSelect)m_playListSelectArray[i];
                    if (playListSelect.PlayListType == ContentEditPlayListType.TrayType)
                    {
                        for (int j = 0; j < playListSelect.PlayListSelectArray.Count; j++)
                        {
                            ContentValue ctValue = (ContentValue)playListSelect.PlayListSelectArray[j];

                            // Stored indices are checked against the current item count. For
                            // example, an index of 10 in a list of 8 items is skipped rather than
                            // throwing.
                            if (this.lstImageView.Items.Count > ctValue.Index)
                            {
                                if (this.lstImageView.Items[ctValue.Index] != null)
                                {
                                    MediaFileProperty mediaproperty = this.lstImageView.Items[ctValue.Index] as MediaFileProperty;
                                    if (mediaproperty != null)
                                    {
                                        this.lstImageView.SelectedItems.Add(mediaproperty);
                                    }
                                }
                            }
                        }
                        break;
                    }
                }

                // Clears the freeze that ThumbnailMode or DetailMode set for lists above 500
                // items.
                m_selectFreeze = false;
                System.Windows.Forms.Application.DoEvents();
                // Focus goes to the toggle button of the mode now in effect.
                if (m_ContentEditBase.ImageMode == DisplayModel.Datail)
                {
                    Keyboard.Focus(this.btnListView);
                }
                else
                {
                    Keyboard.Focus(this.btnThumbnailView);
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies a given display mode to every item of the active collection, chosen with the
        /// tray first, then the selected BDJ playlist, then the selected online album. Unlike the
        /// two mode switches, it clears no thumbnails and has no large-list path.
        /// </summary>
        public void ResponseAddFile(DisplayModel currentMode)
        {
            try
            {
                ObservableCollection<MediaFileProperty> datalist = null;
                if (m_TrayIsSelected)
                {
                    datalist = m_TrayDataCollection;
                }
                else if (this.BDJPlaylistGroup.SelectedItem != null)
                {
                    datalist = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].ContentsData;
                }
                else if (this.OnlineAlbumlstGroup.SelectedItem != null)
                {
                    datalist = this.m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex].ContentsData;
                }
                if (datalist != null)
                {
                    foreach (MediaFileProperty data in datalist)
                    {
                        data.PlayModel = currentMode;
                    }
                    RefreshContentEditUI();
                }
            }
            catch { }
        }

        /// <summary>
        /// 判断当前如果是详细模式 则返回true 否则为 false
        /// </summary>
        /// <returns></returns>
        private bool DetailMode()
        {
            // Same contract as ThumbnailMode: true only when the switch is handed to
            // ListViewControler.
            bool freezeMode = false;
            try
            {
                this.ZoomSlider.IsEnabled = false;
                m_editor.SetDisplayModel(DisplayModel.Datail);
                // An online-album selection uses m_albumView and every other case uses m_diskView,
                // so the columns shown depend on which group is active.
                if (m_OnlineAlbumIsSelected)
                {
                    this.lstImageView.View = this.m_albumView;
                }
                else
                {
                    this.lstImageView.View = this.m_diskView;
                }

                m_GridViewStyle = this.lstImageView.View as GridView;
                lstImageView.SetValue(FrameworkElement.StyleProperty, this.Resources[M_DETAILSTYLE] as Style);
                ObservableCollection<MediaFileProperty> datalist = null;
                // Here the choice is else-if, with the tray first, then BDJ, then the online
                // album, so only one source is considered.
                if (m_TrayIsSelected)
                {
                    datalist = m_TrayDataCollection;
                }
                else if (this.BDJPlaylistGroup.SelectedItem != null)
                {
                    datalist = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].ContentsData;
                }
                else if (this.OnlineAlbumlstGroup.SelectedItem != null)
                {
                    datalist = this.m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex].ContentsData;
                }
                if (datalist != null)
                {
                    // Header style 2 is applied only when a collection was found. With nothing
                    // selected, the header style is left unchanged.
                    m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE2));
                    // Same 500-item threshold and hand-off as ThumbnailMode. Unlike ThumbnailMode,
                    // SetOpacityEffect is not called here.
                    if (datalist.Count > 500)
                    {
                        m_selectFreeze = true;
                        BindingOperations.ClearBinding(this.lstImageView, ItemsControl.ItemsSourceProperty);
                        System.GC.Collect();

                        ListViewControler lvoEditor = ListViewControler.GetListViewControler();
                        if (lvoEditor != null)
                        {
                            freezeMode = true;
                            m_selectFreeze = true;
                            lvoEditor.ChangeDisplayMode(this.lstImageView, datalist, this, m_ContentEditBase.ImageMode, 500);
                        }
                    }
                    else
                    {
                        // Same per-item switch as the thumbnail loop, but with the Datail model.
                        foreach (MediaFileProperty data in datalist)
                        {
                            data.PlayModel = DisplayModel.Datail;
                            if (!string.IsNullOrEmpty(data.FileFullPath))
                            {
                                data.ThumbNail = null;
                            }
                        }
                        RefreshContentEditUI();
                    }
                }
            }
            catch { }
            return freezeMode;
        }

        /// <summary>
        /// 設定影片筆數、影片總時長、照片筆數
        /// </summary>
        public void TitleDuration()
        {
            // Rebuilds the count and duration labels from the active source, checked in this
            // order: the tray, the selected BDJ playlist, then the selected online album.
            // Durations are summed in whole seconds and then split into hours, minutes and
            // seconds.
            int photoNum = 0;
            int videoNum = 0;
            int timeUnitHour = 0;
            int timeUnitMinitue = 0;
            int timeUnitSeconds = 0;
            int timeTotal = 0;
            string strPhotoNum = null;
            string strVideoNum = null;
            string strVideoTitle = null;
            string strHour = null;
            string strMinute = null;
            string strSeconds = null;
            this.sortStackPanel.Visibility = Visibility.Visible;
            // The loaded strings serve as composite format strings for string.Format, with the
            // count passed as the first argument.
            strPhotoNum = m_stringLoader.GetString(M_DURATION_PICTURE_NUM);
            strVideoNum = m_stringLoader.GetString(M_DURATION_VIDEO_NUM);
            strVideoTitle = m_stringLoader.GetString(M_DURATION_VIDEO_TITLE);
            strHour = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_HOUR);
            strMinute = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_MINUTE);
            strSeconds = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_SECOND);
            if (m_TrayIsSelected)
            {
                // The visible item count chooses between real totals and the zero labels, while
                // the counting itself walks m_TrayDataCollection.
                if (this.lstImageView.Items.Count != 0)
                {
                    for (int i = 0; i < m_TrayDataCollection.Count; i++)
                    {
                        // In the tray, only Image and Video items are counted; other types add to
                        // neither total.
                        if (m_TrayDataCollection[i].Type == FileType.Image)
                        {
                            photoNum++;
                        }
                        if (m_TrayDataCollection[i].Type == FileType.Video)
                        {
                            videoNum++;
                            // Duration is converted to int and then integer-divided by 1000, so
                            // each clip is rounded down on its own: 2500 and 2600 give 2 + 2 = 4,
                            // not 5.
                            timeTotal += (int)m_TrayDataCollection[i].Duration / 1000;
                        }
                    }
                    // Worked example: a timeTotal of 3725 gives 1 hour, (3725 - 3600) / 60 = 2
                    // minutes, and 3725 - 3600 - 120 = 5 seconds.
                    timeUnitHour = timeTotal / (60 * 60);
                    timeUnitMinitue = (timeTotal - timeUnitHour * 60 * 60) / 60;
                    timeUnitSeconds = timeTotal - timeUnitHour * 60 * 60 - timeUnitMinitue * 60;
                    strPhotoNum = string.Format(strPhotoNum, photoNum);
                    this.ImageNumOfTray.Content = strPhotoNum.ToString();
                    strVideoNum = string.Format(strVideoNum, videoNum);
                    this.VideoNumOfTray.Text = strVideoNum.ToString();

                    // Leading zero units are dropped: 3725 seconds reads as 1 hour 2 minutes 5
                    // seconds, 65 reads as 1 minute 5 seconds, and 40 reads as 40 seconds. Once
                    // hours are shown, minutes are shown even when zero.
                    if (timeUnitHour > 0)
                    {
                        strVideoTitle = strVideoTitle + " " + timeUnitHour.ToString() + " " + strHour + " " + timeUnitMinitue.ToString() + " " + strMinute + " " + timeUnitSeconds.ToString() + " " + strSeconds;
                    }
                    if (timeUnitHour == 0 && timeUnitMinitue > 0)
                    {
                        strVideoTitle = strVideoTitle + " " + timeUnitMinitue.ToString() + " " + strMinute + " " + timeUnitSeconds.ToString() + " " + strSeconds;
                    }
                    if (timeUnitHour == 0 && timeUnitMinitue == 0)
                    {
                        strVideoTitle = strVideoTitle + " " + timeUnitSeconds.ToString() + " " + strSeconds;
                    }
                    this.VideoTotaltimeOfTray.Content = strVideoTitle;
                }
                else
                {
                    strPhotoNum = string.Format(strPhotoNum, photoNum);
                    this.ImageNumOfTray.Content = strPhotoNum.ToString();
                    strVideoNum = string.Format(strVideoNum, videoNum);
                    this.VideoNumOfTray.Text = strVideoNum.ToString();
                    // An empty tray still shows the labels, with counts of 0 and a total of 0
                    // seconds.
                    strVideoTitle = strVideoTitle + " " + "0" + " " + strSeconds;
                    this.VideoTotaltimeOfTray.Content = strVideoTitle;
                }

            }
            else if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                // Guards the name lookup against an index of -1.
                if (this.BDJPlaylistGroup.SelectedIndex != -1)
                {
                    this.EditBoxOfBDJPlayList.Text = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].Name;
                }
                else
                {
                    this.EditBoxOfBDJPlayList.Text = string.Empty;
                }

                if (this.lstImageView.Items.Count != 0)
                {
                    // In the BDJ branch, every item that is not Video counts as a photo, unlike
                    // the tray branch.
                    int Count = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].ContentsData.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        if (this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].ContentsData[i].Type == FileType.Video)
                        {
                            videoNum++;
                            // Each video duration goes through SetDurationNum and Convert.ToInt32.
                            // These numbers are summed first and divided by 1000 only once, so
                            // returned values of 1500 and 1500 give 3 seconds here.
                            string strDurationText = m_ContentEditBase.SetDurationNum(this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].ContentsData[i].Duration);
                            int thisDurationnumber = Convert.ToInt32(strDurationText);
                            timeTotal += thisDurationnumber;
                        }
                        else
                        {
                            photoNum++;
                        }
                    }

                    timeTotal = timeTotal / 1000;

                    timeUnitHour = timeTotal / (60 * 60);
                    timeUnitMinitue = (timeTotal - timeUnitHour * 60 * 60) / 60;
                    timeUnitSeconds = timeTotal - timeUnitHour * 60 * 60 - timeUnitMinitue * 60;

                    strVideoNum = string.Format(strVideoNum, videoNum.ToString());
                    this.VideoNumOfTray.Text = strVideoNum.ToString();
                    strPhotoNum = string.Format(strPhotoNum, photoNum.ToString());
                    this.ImageNumOfTray.Content = strPhotoNum;

                    if (timeUnitHour > 0)
                    {
                        strVideoTitle = strVideoTitle + " " + timeUnitHour.ToString() + " " + strHour + " " + timeUnitMinitue.ToString() + " " + strMinute + " " + timeUnitSeconds.ToString() + " " + strSeconds;
                    }
                    if (timeUnitHour == 0 && timeUnitMinitue > 0)
                    {
                        strVideoTitle = strVideoTitle + " " + timeUnitMinitue.ToString() + " " + strMinute + " " + timeUnitSeconds.ToString() + " " + strSeconds;
                    }
                    if (timeUnitHour == 0 && timeUnitMinitue == 0)
                    {
                        strVideoTitle = strVideoTitle + " " + timeUnitSeconds.ToString() + " " + strSeconds;
                    }
                    this.VideoTotaltimeOfTray.Content = strVideoTitle;
                }
                else
                {
                    strVideoNum = string.Format(strVideoNum, videoNum.ToString());
                    this.VideoNumOfTray.Text = strVideoNum.ToString();
                    strPhotoNum = string.Format(strPhotoNum, photoNum.ToString());
                    this.ImageNumOfTray.Content = strPhotoNum;
                    strVideoTitle = strVideoTitle + " " + "0" + " " + strSeconds;
                    this.VideoTotaltimeOfTray.Content = strVideoTitle;
                }
            }
            else if (this.OnlineAlbumlstGroup.SelectedItem != null)
            {
                if (this.lstImageView.Items.Count != 0)
                {
                    // Online albums count every item as a photo and set no video totals, so the
                    // video panel collapses below.
                    photoNum = this.m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex].ContentsData.Count;

                    strPhotoNum = string.Format(strPhotoNum, photoNum.ToString());
                    this.ImageNumOfTray.Content = strPhotoNum;
                }
                else
                {
                    strPhotoNum = string.Format(strPhotoNum, photoNum.ToString());
                    this.ImageNumOfTray.Content = strPhotoNum;
                }
            }
            else
            {
                // With nothing selected, the name box is emptied and both counts stay 0, so both
                // panels below collapse.
                this.EditBoxOfBDJPlayList.Text = string.Empty;
            }
            // Each panel is shown only when its count is above zero.
            if (videoNum > 0)
            {
                this.videoNumStackPanel.Visibility = Visibility.Visible;
            }
            else
            {
                this.videoNumStackPanel.Visibility = Visibility.Collapsed;
            }
            if (photoNum > 0)
            {
                this.phomeNumStackPanel.Visibility = Visibility.Visible;
            }
            else
            {
                this.phomeNumStackPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Showing up the error information when Auto clustering and bd type is BD-VIDEO disc and having 1000 clips but with 999 playlists
        /// </summary>
        private void ShowClusteringErrorInfo(int totalMaterialCount)
        {
            try
            {
                ////Judge export bd type if BD-VIDEO show error information
                DISC_FORMAT diskType = m_TemujinBaseUI.ExportFormat;

                // Only DISCTYPE_BDAV exports are checked; any other format returns without a
                // message.
                if (diskType == DISC_FORMAT.DISCTYPE_BDAV)
                {
                    int playlistCount = m_editor.GetPlaylistCount(FileType.BDJ);
                    int existContentCount = GetContentCount(FileType.BDJ);

                    // totalMaterialCount is the BDJ content count taken before clustering. The
                    // message appears when the BDJ playlist count equals MAX_NUM_BDJ_PLAYLIST and
                    // fewer items sit in playlists now. Example: 1000 items before and 999 after,
                    // with the limit reached, shows the message.
                    if (playlistCount == MAX_NUM_BDJ_PLAYLIST && existContentCount < totalMaterialCount)
                    {
                        ShowMessageBox(m_stringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST), m_messageBoxTitle, System.Windows.MessageBoxButton.OK, MessageBoxImage.Hand);
                    }

                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get content count in playlists
        /// </summary>
        private int GetContentCount(FileType fileType)
        {
            // Sums ContentsData.Count over every playlist that m_editor returns for the type. If
            // an exception occurs, the sum counted so far is returned; a null collection throws in
            // the foreach and yields 0.
            int contentCount = 0;

            try
            {
                ObservableCollection<PlaylistData> datalist = m_editor.GetUIBindingData(fileType);

                foreach (PlaylistData playlistData in datalist)
                {
                    contentCount = contentCount + playlistData.ContentsData.Count;
                }

            }
            catch (Exception)
            {
            }

            return contentCount;
        }

        /// <summary>
        /// 操作 clip的自动添加事件
        /// </summary>
        public void ContentsClustering()
        {
            // Runs event clustering on BDJ playlists through a DLGEventClustering dialog, either
            // for all playlists or for one chosen playlist, and only when the tray holds items.
            DLGEventClustering dlgEventClustering = new DLGEventClustering();
            ArrayList playlistNames = new ArrayList();
            int tempIndex = 0;
            int indexOfCancelPlaylist = -1;
            int cancelPlaylistCount = 0;
            PlaylistData tempPlaylistData = new PlaylistData();
            bool isAddMode = false;
            try
            {
                // Captured before clustering, so ShowClusteringErrorInfo can compare it with the
                // count afterwards.
                int materialCount = GetContentCount(FileType.BDJ);

                // In add mode a warning is shown, but the method does not return, so clustering is
                // still offered afterwards.
                if (m_TemujinBaseUI.BurningASAddMode == true)
                {
                    string strAutoAddMode = m_stringLoader.GetString(M_MESID_CANT_EVENT_CLUSTERING_FOR_PLAYLIST_ON_BDJ_DISC);
                    ShowMessageInformation("MessageID2", strAutoAddMode, MesWithHint.WarningType.NoneOK, MesWithHint.MessageModeEnum.OKMode);
                }

                // An empty tray skips the dialog and shows the no-clustering-needed message
                // instead.
                if (m_TrayDataCollection.Count > 0)
                {
                    // Playlists whose IsAddModel is false are offered by name; add-mode ones are
                    // only counted. After the loop, indexOfCancelPlaylist is the index of the last
                    // offered playlist, and isAddMode holds the flag of the last playlist in the
                    // group.
                    for (int index = 0; index < m_BDJDataPlayListGroup.Count; index++)
                    {
                        isAddMode = m_BDJDataPlayListGroup[index].IsAddModel;
                        if (!isAddMode)
                        {
                            indexOfCancelPlaylist = index;
                            playlistNames.Add(m_BDJDataPlayListGroup[index].Name);
                        }
                        else
                        {
                            cancelPlaylistCount++;
                        }
                    }

                    dlgEventClustering.SetClusteringType(DLGEventClustering.ClusteringType.MixPlaylistClustering);
                    dlgEventClustering.SetWindowTitle(DLGEventClustering.ClusteringType.MixPlaylistClustering);
                    dlgEventClustering.SetPlaylistDatas(playlistNames);
                    // When the last playlist is not in add mode, the default is the group's
                    // current selection. Otherwise it is the last offered playlist, and no default
                    // is set when none was offered.
                    if (!isAddMode)
                    {
                        dlgEventClustering.SetDefaultSelectedIndex = this.BDJPlaylistGroup.SelectedIndex;
                    }
                    else if (indexOfCancelPlaylist != -1)
                    {
                        dlgEventClustering.SetDefaultSelectedIndex = indexOfCancelPlaylist;
                    }
                    m_TemujinBaseUI.ShowChildDialog(dlgEventClustering);
                    if (dlgEventClustering.WhetherExecuteClustering)
                    {
                        // Starts as ERROR_CTRL_UNINIT, so if neither option runs clustering, or
                        // the chosen playlist is empty, the switch falls to default and counts a
                        // failure.
                        EvcOpeError errResult = EvcOpeError.ERROR_CTRL_UNINIT;
                        if (dlgEventClustering.AllClustering)
                        {
                            errResult = m_editor.EventClustering(null, FileType.BDJ);
                        }
                        // If both flags are set, the single-playlist result replaces the
                        // all-playlist one.
                        if (dlgEventClustering.PlayListClustering)
                        {
                            tempIndex = dlgEventClustering.IndexInPLData;
                            // The dialog index counts offered playlists only, and adding
                            // cancelPlaylistCount maps it back to the group. This mapping holds
                            // only while all add-mode playlists come before the offered ones.
                            // Example: [A in add mode, B, C] offers B and C, and dialog index 1
                            // gives 1 + 1 = 2, which is C.
                            tempPlaylistData = m_BDJDataPlayListGroup[tempIndex + cancelPlaylistCount];
                            if (tempPlaylistData.ContentsData.Count > 0)
                            {
                                errResult = m_editor.EventClustering(tempPlaylistData, FileType.BDJ);
                            }
                            else
                            {
                                ShowMessageBox(m_stringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING), m_messageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            }
                        }

                        // These three results count as done: the first playlist is selected, the
                        // group data is refreshed, the delete item is enabled, the enlargement
                        // item is disabled and the failure counter returns to 0. Any other result
                        // increments _failedSplitCnt.
                        switch (errResult)
                        {
                            case EvcOpeError.ERROR_DID_NOT_OPERATION:
                            case EvcOpeError.ERROR_SUCCESS:
                            case EvcOpeError.ERROR_TOO_MUCH_LIST:
                                this.BDJPlaylistGroup.SelectedIndex = 0;
                                RefreshDataSource(this.BDJPlaylistGroup.ItemsSource);
                                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TemujinDeleteItem, true);
                                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TemujinEnlargementItem, false);
                                this._failedSplitCnt = 0;
                                break;


                            default:
                                this._failedSplitCnt++;
                                break;
                        }
                    }

                    // Runs whether or not clustering executed, using the count taken before
                    // clustering.
                    ShowClusteringErrorInfo(materialCount);

                }
                else
                {
                    ShowMessageBox(m_stringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING), m_messageBoxTitle, System.Windows.MessageBoxButton.OK, MessageBoxImage.Warning);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// 操作 BDJ的自动播放列表添加
        /// </summary>
        private void OnPlaylistAutoAddButtonLeftDown(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the clustering run is swallowed here as well.
                ContentsClustering();
            }
            catch
            {
            }
        }


        /// <summary>
        /// 点击 excel 头部 并对数据list进行排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // Header clicks sort only the tray. For playlists and albums, the header's sort
                // mode is set to None and nothing is sorted.
                GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

                if (null != headerClicked)
                {
                    if (m_TrayIsSelected)
                    {
                        // Clears the ContentTemplate of the previously clicked header. This runs
                        // before the Column check below, so it happens even when the click then
                        // returns early.
                        if (null != _lastHeaderClicked)
                            _lastHeaderClicked.ContentTemplate = null;

                        ListSortDirection direction;
                        // A different header starts ascending, and the same header clicked again
                        // flips the direction. Example: Name, Name, Name gives ascending,
                        // descending, ascending, while Name then Duration gives ascending both
                        // times.
                        if (headerClicked != _lastHeaderClicked)
                            direction = ListSortDirection.Ascending;
                        else if (_lastDirection == ListSortDirection.Ascending)
                            direction = ListSortDirection.Descending;
                        else
                            direction = ListSortDirection.Ascending;

                        // if the clicked header is one of the gridcolumn header
                        if (null == headerClicked.Column)
                            return;

                        // The header's Tag supplies the key that Sort matches against the
                        // M_LISTHEADER constants.
                        string header = headerClicked.Tag.ToString();

                        Sort(header, direction);

                        // The header and direction are stored only after sorting, so the next
                        // click compares against this one.
                        _lastHeaderClicked = headerClicked;
                        _lastDirection = direction;

                        this.lstImageView.UpdateLayout();
                    }
                    else
                    {
                        GridViewColumnHeaderSortHelper.SetSortMode(headerClicked, GridViewSortMode.None);
                        return;
                    }
                }
                else
                    return;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps the header key to a TraySortType and asks m_editor to sort the tray. An unknown key
        /// sorts nothing and leaves sortResult false.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            bool sortResult = false;

            // Starts as Ascending, so any direction other than the two named stays ascending.
            SortDirection tempDir = SortDirection.Ascending;

            if (direction == ListSortDirection.Ascending)
            {
                tempDir = SortDirection.Ascending;
            }
            else if (direction == ListSortDirection.Descending)
            {
                tempDir = SortDirection.Descending;
            }

            switch (sortBy)
            {
                case M_LISTHEADER_COLUMN_FILENAME:
                    sortResult = m_editor.ResourceTraySort(TraySortType.FileName, tempDir);
                    break;

                case M_LISTHEADER_COLUMN_MOVIEDURATION:
                    sortResult = m_editor.ResourceTraySort(TraySortType.Duration, tempDir);
                    break;
                case M_LISTHEADER_COLUMN_STATE:
                    sortResult = m_editor.ResourceTraySort(TraySortType.Status, tempDir);
                    break;
                case M_LISTHEADER_COLUMN_TAKENTIME:
                    sortResult = m_editor.ResourceTraySort(TraySortType.TakeTime, tempDir);
                    break;
                case M_LISTHEADER_COLUMN_FILETYPE:
                    sortResult = m_editor.ResourceTraySort(TraySortType.FileType, tempDir);
                    break;
                case M_LISTHEADER_COLUMN_MAKERNAME:
                    sortResult = m_editor.ResourceTraySort(TraySortType.MakerName, tempDir);
                    break;
                case M_LISTHEADER_COLUMN_MODELNAME:
                    sortResult = m_editor.ResourceTraySort(TraySortType.ModelName, tempDir);
                    break;
                case M_LISTHEADER_COLUMN_PLAYLISTNAME:
                    sortResult = m_editor.ResourceTraySort(TraySortType.PlayListName, tempDir);
                    break;
                case M_LISTHEADER_TEMPLATE_CONTENTSIZE:
                    sortResult = m_editor.ResourceTraySort(TraySortType.ContentSize, tempDir);
                    break;
                default:
                    break;
            }

            // Undo/redo state is reset only after a sort that m_editor reports as done.
            if (sortResult)
            {
                m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
            }

            // DoEvents lets pending window messages run before the handler returns.
            System.Windows.Forms.Application.DoEvents();
        }

        private void OnMouseMove(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Tracks whether the pointer is over the BDJ playlist box. A separate field,
        /// m_isMouseInListbox, is used for the list text boxes.
        /// </summary>
        private void OnMouseEnterBDJPlaylist(object sender, RoutedEventArgs e)
        {
            m_MouseIsInListBox = true;
        }

        private void OnMouseLeaveBDJPlaylist(object sender, RoutedEventArgs e)
        {
            m_MouseIsInListBox = false;
        }

        /// <summary>
        /// 应该对BDJ的PlayList信息进行操作
        /// </summary>
        private void MouseLeftButtonUpOnBox(object sender, RoutedEventArgs e)
        {
            // Ends a press on the box itself: the change guard is cleared first, a selection
            // change for BDJPlaylistGroup is raised only if a press was recorded, and both press
            // flags are reset.
            m_CantResponseChange = false;
            if (m_MouseLeftButtonIsdown)
            {
                OnSelectionChanged(this.BDJPlaylistGroup, null);
            }
            m_MouseLeftButtonIsdown = false;
            m_secondClickOnListBoxItem = false;
        }

        private void MouseLeftButtonDownOnListBoxItem(object sender, RoutedEventArgs e)
        {

            // Records a press on a playlist item for the button-up and mouse-move handlers that
            // follow.
            if (sender != null)
            {
                PLListBoxItem newItem = sender as PLListBoxItem;
                MouseEventArgs me = e as MouseEventArgs;
                PlaylistData playlistNewdata = CurrentPlaylistData();
                if (null != playlistNewdata)
                {
                    // When the current playlist is BDJ, the second-click flag is cleared here. It
                    // is set again below only if the pressed item is already selected and its
                    // BoxIsVisible is Hidden, so a first click never starts a rename.
                    if (playlistNewdata.Type == FileType.BDJ)
                    {
                        m_secondClickOnListBoxItem = false;
                    }
                }

                PLListBox newPlaylistbox = CurrentSelectListGroup(playlistNewdata);
                if (newPlaylistbox != null && me != null)
                {
                    // This position, taken relative to the playlist box, is what
                    // MouseMoveOnListBoxItem compares against to detect that the pointer has
                    // moved.
                    m_position = me.GetPosition(newPlaylistbox);
                }
                if (newItem != null)
                {
                    if (newItem.IsSelected && null != playlistNewdata && playlistNewdata.Type == FileType.BDJ && playlistNewdata.BoxIsVisible == Visibility.Hidden)
                    {
                        m_secondClickOnListBoxItem = true;
                    }
                    // Both flags stay set until a button-up or a handled drag clears them.
                    m_CantResponseChange = true;
                    m_MouseLeftButtonIsdown = true;
                }
            }
        }

        /// <summary>
        /// 根据参数返回当前选择的组
        /// </summary>
        /// <param name="playListData">播放列表</param>
        /// <returns>选择的播放列表组</returns>
        private PLListBox CurrentSelectListGroup(PlaylistData playListData)
        {
            // Maps a playlist's type to the box that shows it: BDJ goes to BDJPlaylistGroup, and
            // DvdMenu, FollowPlayMenu and PopupMenu go to OnlineAlbumlstGroup. Any other type, or
            // null, gives null.
            if (playListData == null)
            {
                return null;
            }

            PLListBox newPlaylistbox = new PLListBox();

            if (playListData.Type == FileType.BDJ)
            {
                newPlaylistbox = this.BDJPlaylistGroup;
            }
            else if (playListData.Type == FileType.DvdMenu || playListData.Type == FileType.FollowPlayMenu ||
                     playListData.Type == FileType.PopupMenu)
            {
                newPlaylistbox = this.OnlineAlbumlstGroup;
            }
            else
            {
                newPlaylistbox = null;
            }
            return newPlaylistbox;
        }



        /// <summary>
        /// BDJ的ListBoxItem上的MouseMove事件操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseMoveOnListBoxItem(object sender, MouseEventArgs e)
        {
            try
            {
                PLListBoxItem newItem = sender as PLListBoxItem;
                PlaylistData itemdata = newItem.Content as PlaylistData;
                // A drag is considered only while the button is held on an already-selected item
                // whose BoxIsVisible is Hidden.
                if ((newItem != null) && (itemdata != null) && (itemdata.BoxIsVisible == Visibility.Hidden) &&
                     m_MouseLeftButtonIsdown && newItem.IsSelected)
                {
                    PLListBox newPlaylistbox = CurrentSelectListGroup(itemdata);

                    if (newPlaylistbox == null)
                    {
                        return;
                    }

                    Point point = e.GetPosition(this.BDJPlaylistGroup);
                    // Acts once the pointer has left the press position and no content menu is
                    // open.
                    if (point != m_position && IsContentMenuClosed)
                    {
                        m_NeedKeepSelection = false;
                        // m_ContentEditBase reports whether a drag was handled and, through the
                        // ref argument, whether the current selection must be kept.
                        bool result = m_ContentEditBase.MouseMoveOnListBoxItem(this.lstImageView, newItem, newPlaylistbox, ref m_NeedKeepSelection);
                        if (result)
                        {
                            if (m_NeedKeepSelection)
                            {
                                // To keep the selection, m_SelectedPlayList is found among the
                                // box's items by reference and reselected. If it is not found, the
                                // index stays -1, which clears the selection. The labels are then
                                // rebuilt and m_isDragingPlayList is set.
                                if (m_SelectedPlayList != null)
                                {
                                    ObservableCollection<PlaylistData> datalist = newPlaylistbox.ItemsSource as ObservableCollection<PlaylistData>;
                                    int tempindex = -1;
                                    if (datalist.Count > 0)
                                    {
                                        for (int i = 0; i < datalist.Count; i++)
                                        {
                                            if (m_SelectedPlayList == datalist[i])
                                            {
                                                tempindex = i;
                                                break;
                                            }
                                        }
                                    }
                                    newPlaylistbox.SelectedIndex = tempindex;

                                    this.TitleDuration();
                                    m_isDragingPlayList = true;
                                }
                                else
                                {
                                    newPlaylistbox.SelectedItem = null;
                                }
                                m_CantResponseChange = false;
                                m_MouseLeftButtonIsdown = false;
                            }
                            else
                            {
                                // When the selection is not kept, the press is ended and a
                                // selection change is raised for the box, just as a button-up
                                // would raise it.
                                m_CantResponseChange = false;
                                m_MouseLeftButtonIsdown = false;
                                OnSelectionChanged(newPlaylistbox, null);
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void MouseLeftButtonUpOnListBoxItem(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    PLListBoxItem newItem = sender as PLListBoxItem;
                    // Items without PlaylistData content are ignored.
                    if (newItem == null || newItem.Content == null)
                    {
                        return;
                    }
                    PlaylistData itemdata = newItem.Content as PlaylistData;
                    if (itemdata == null)
                    {
                        return;
                    }
                    if (FileType.BDJ == itemdata.Type && null != newItem)
                    {
                        //如果需要按第二次点击重命名的情况
                        if (m_secondClickOnListBoxItem)
                        {
                            SetPlayListToRenameState();
                        }
                        // The flag is cleared after one use, so each rename needs a fresh press on
                        // a selected item.
                        m_secondClickOnListBoxItem = false;
                    }

                    // The change guard is cleared for every item type before the box lookup. The
                    // selection change below fires only if a press was recorded.
                    m_CantResponseChange = false;
                    PLListBox newPlaylistbox = CurrentSelectListGroup(itemdata);

                    if (null == newPlaylistbox)
                    {
                        return;
                    }

                    if (m_MouseLeftButtonIsdown)
                    {
                        OnSelectionChanged(newPlaylistbox, null);
                    }
                    m_MouseLeftButtonIsdown = false;

                }
            }
            catch
            {
            }
        }

        private void OnMouseEnterListTextbox(object sender, EventArgs e)
        {
            m_isMouseInListbox = true;
        }

        private void OnMouseLeaveListTextbox(object sender, EventArgs e)
        {
            m_isMouseInListbox = false;
        }

        /// <summary>
        /// While a list-area text box has focus, its ManageTextEvent is handled by
        /// JudgeSameNameOfEditBoxOfListArea, and the lost-focus handler removes it again.
        /// </summary>
        private void OnListAreaEditBoxGotFocus(object sender, EventArgs e)
        {
            m_EditBoxOfListAreaIsEditing = true;
            ListAreaTextBox ListTextbox = sender as ListAreaTextBox;
            if (null != ListTextbox)
            {
                ListTextbox.ManageTextEvent += new PListTextBoxBase.UpdateManageText(this.JudgeSameNameOfEditBoxOfListArea);
            }
        }

        private void OnListAreaEditBoxLostFocus(object sender, EventArgs e)
        {
            ListAreaTextBox ListTextbox = sender as ListAreaTextBox;
            if (null != ListTextbox)
            {
                // Removing a new delegate instance works because delegate equality compares target
                // and method, so this detaches the handler added on focus.
                ListTextbox.ManageTextEvent -= new PListTextBoxBase.UpdateManageText(this.JudgeSameNameOfEditBoxOfListArea);
            }
        }

        /// <summary>
        /// 开始输入播放列表的名称的时候，如果输入的名称是错误的时间提示错误信息 获得焦点的时候增加动画效果成空白
        /// </summary>
        private void OnGotKeyboardFocusPlaylistAdd(object sender, RoutedEventArgs e)
        {
            // m_ContentEditBase may update m_IsNeedMoveFocusToPLNameText through the ref argument.
            m_ContentEditBase.SetListBoxItemFocus(BDJPlaylistGroup, m_TempPListTextBox, ref m_IsNeedMoveFocusToPLNameText);
        }
    }
}
