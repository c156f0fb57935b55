/*
 * Handles the UI side of the content edit dialog. It restores the tray selection and focus after
 * the display model changes, switches the media list to detail mode, sorts the resource tray from
 * list view column headers, and runs event clustering on playlists through a child dialog. Most
 * real work goes to m_editor and m_ContentEditBase; the handlers here turn WPF events into those
 * calls and then refresh list boxes, menus and undo/redo state. The playlist list box mouse
 * handlers share flags (m_MouseLeftButtonIsdown, m_CantResponseChange, m_secondClickOnListBoxItem,
 * m_position): the button-down handler sets them, and the move and button-up handlers read them to
 * tell a click-to-select, a drag and a click-again-to-rename apart. Renaming ends in the key and
 * validation handlers at the end, which check the name before the edit box is hidden.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Diagnostics;
using System.Collections;
using System.Collections.ObjectModel;
using System.Text;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.Base;
using System.Threading;
using System.Windows.Shell;
using System.Windows.Controls.Primitives;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// ContentEditUIレイヤクラス
    /// </summary>
    public partial class ContentEditDialog : Bravenia.Model.MediaFileAddInfo, Bravenia.UI.ResourceLoad.IListViewControl, IContentEditUI
    {
        /// <summary>
        /// ModelからViewModelへ、更新したことを通知する
        /// </summary>
        public void ChangeDisplayModelCompleted()
        {
            // Rebuilds the list view selection from the stored selection records rather than
            // keeping whatever WPF had selected across the model change.
            this.lstImageView.SelectedItems.Clear();
            // Only the first entry whose PlayListType is TrayType is used; the break after its
            // inner loop ends the scan, so any later tray entries are ignored.
            for (int i = 0; i < m_playListSelectArray.Count; i++)
            {
                // Entries are cast directly, so every entry of m_playListSelectArray must be a
                // PlayListSelect; its PlayListSelectArray holds ContentValue records whose Index
                // points into lstImageView.Items.
                PlayListSelect playlistSelect = (PlayListSelect)m_playListSelectArray[i];
                if (playlistSelect.PlayListType == ContentEditPlayListType.TrayType)
                {
                    for (int j = 0; j < playlistSelect.PlayListSelectArray.Count; j++)
                    {
                        ContentValue contentValue = (ContentValue)playlistSelect.PlayListSelectArray[j];
                        // A stored index may outlive the item it pointed to; the Count check skips
                        // any index past the end, e.g. Index 7 with 5 items is dropped instead of
                        // throwing.
                        if (lstImageView.Items.Count > contentValue.Index && lstImageView.Items[contentValue.Index] != null)
                        {
                            lstImageView.SelectedItems.Add(lstImageView.Items[contentValue.Index] as MediaFileProperty);
                        }
                    }
                    break;
                }
            }
            // Selection is unfrozen only after the restored selection is in place, and pending
            // window messages are pumped before keyboard focus is moved.
            m_selectFreeze = false;
            System.Windows.Forms.Application.DoEvents();
            // Focus goes to btnListView when the current ImageMode is Thumbnail, and to
            // btnThumbnailView for every other mode.
            if (m_ContentEditBase.ImageMode == DisplayModel.Thumbnail)
            {
                Keyboard.Focus(btnListView);
            }
            else
            {
                Keyboard.Focus(btnThumbnailView);
            }
        }

        /// <summary>
        /// 素材追加後の処理
        /// </summary>
        /// <param name="currentMode">表示モードインスタンス</param>
        public void ResponseAddFile(Model.DisplayModel currentMode)
        {
            // Applies the given display model to every item of the current playlist's contents; a
            // null collection leaves nothing to update.
            ObservableCollection<MediaFileProperty> medialPropertys = GetCurrentPlayListContentsData();
            if (medialPropertys != null)
            {
                foreach (MediaFileProperty property in medialPropertys)
                {
                    property.PlayModel = currentMode;
                }
            }
        }

        /// <summary>
        /// リストビューを詳細表示モードに切り替える処理 
        /// ※及びリストビューの表示を更新する処理
        /// </summary>
        /// <returns></returns>
        private bool DetailMode()
        {
            bool ret = false;
            try
            {
                // The zoom slider is disabled in detail mode; it is the same control the mouse
                // wheel handlers below pass to contentSizeChange.
                this.ZoomSlider.IsEnabled = false;
                m_editor.SetDisplayModel(Bravenia.Model.DisplayModel.Detail);
                // The as-cast gives null if the list view's View is not a GridView; the header
                // style step then throws and the catch absorbs it, leaving the earlier steps
                // applied.
                m_GridViewStyle = this.lstImageView.View as GridView;

                this.lstImageView.SetValue(FrameworkElement.StyleProperty, this.Resources[M_THUMBNAILSTYLE] as Style);

                // Called for its effect of reloading the current playlist contents; the returned
                // collection is discarded here.
                GetCurrentPlayListContentsData();
                m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, FindResource(M_DETAILMODEL_HEADERSTYLE1) as Style);
            }
            catch
            {
                // nop
            }
            return ret;
        }

        /// <summary>
        /// ソートするコラムヘッダークリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only clicks whose OriginalSource is a GridViewColumnHeader are handled; anything
                // else gives null and the handler does nothing.
                GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
                if (null != headerClicked)
                {
                    // Header sorting applies only while the tray is selected; otherwise the
                    // clicked header's sort mode is reset to None and nothing is sorted.
                    if (m_TrayIsSelected)
                    {
                        if (_lastHeaderClicked != null)
                        {
                            // The previous header's content template is cleared before the new
                            // direction is chosen, so only the header sorted last keeps a
                            // template.
                            _lastHeaderClicked.ContentTemplate = null;
                        }

                        ListSortDirection direction;
                        // Direction toggles on repeated clicks of the same header and restarts at
                        // Ascending when a different header is clicked: clicking header A, A, then
                        // B gives Ascending, Descending, Ascending.
                        if (headerClicked != _lastHeaderClicked)
                        {
                            direction = ListSortDirection.Ascending;
                        }
                        else
                        {
                            if (_lastDirection == ListSortDirection.Ascending)
                            {
                                direction = ListSortDirection.Descending;
                            }
                            else
                            {
                                direction = ListSortDirection.Ascending;
                            }
                        }

                        // A header with no column returns here without updating _lastHeaderClicked
                        // or _lastDirection, although the previous header's template has already
                        // been cleared.
                        if (headerClicked.Column == null)
                        {
                            return;
                        }

                        // The header's Tag is the key matched against the column constants in
                        // Sort; an unmatched key sorts nothing and leaves undo/redo state alone.
                        string sortBy = headerClicked.Tag.ToString();
                        Sort(sortBy, direction);
                        // The clicked header and direction are remembered only after Sort runs, so
                        // the next click on the same header flips from this direction.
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
            }
            catch
            {
                // nop
            }
        }

        /// <summary>
        /// ソート処理の最終形
        /// </summary>
        /// <param name="sortBy"></param>
        /// <param name="direction"></param>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            bool resutl = false;
            // ListSortDirection has only Ascending and Descending, so the initial SD_Ascending is
            // simply overwritten by whichever branch matches.
            SortDirection sortDirection = SortDirection.SD_Ascending;
            if (direction == ListSortDirection.Ascending)
            {
                sortDirection = SortDirection.SD_Ascending;
            }
            else if (direction == ListSortDirection.Descending)
            {
                sortDirection = SortDirection.SD_Descending;
            }
            
            // Each header key maps to one TraySortType passed to the editor's tray sort; the
            // default case leaves resutl false.
            switch (sortBy)
            {
                case M_LISTHEADER_COLUMN_FILENAME:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_Name, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_MOVIEDURATION:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_Duration, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_STATE:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_Analysis, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_TAKENTIME:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_Date, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_FILETYPE:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_FileType, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_MAKERNAME:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_CameraMaker, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_MODELNAME:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_CameraModel, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_PLAYLISTNAME:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_PlayList, sortDirection);
                    break;
                case M_LISTHEADER_TEMPLATE_CONTENTSIZE:
                    resutl = m_editor.ResourceTraySort(TraySortType.TS_ContentSize, sortDirection);
                    break;
                default:
                    break;
            }

            // Undo/redo state is reset only when the editor reports that the sort succeeded.
            if (resutl)
            {
                m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
            }

            // Pending window messages are pumped before returning to the header click handler,
            // which then calls UpdateLayout on the list view.
            System.Windows.Forms.Application.DoEvents();
        }

        private void OnClickAutoCreateVideoPlaylist(object sender, EventArgs e)
        {
            // The video menu passes true and the still-image menu passes false; both open the same
            // clustering dialog.
            this.EventClustering(true);
            
        }

        private void OnClickAutoCreateStillPlaylist(object sender, EventArgs e)
        {
            this.EventClustering(false);
        }

        /// <summary>
        /// 自動プレイリスト作成実施後のエラーメッセージ表示 
        /// </summary>
        /// <param name="totalMaterialCount"></param>
        private void ShowClusteringErrorInfo(int totalMaterialCount)
        {
            try
            {
                // Only the BDMV and DVDVIDEO export formats are checked; any other format shows
                // nothing.
                switch (m_TemujinBaseUI.ExportFormat)
                { 
                    case DISC_FORMAT.BDMV:
                        Debug.Assert(null != m_editor);
                        // These counts are taken after clustering and compared with
                        // totalMaterialCount, the content total measured before clustering ran.
                        int videoPlayListCnt = m_editor.GetPlaylistCount(FileType.FileType_Video);
                        int pictPlayListCnt = m_editor.GetPlaylistCount(FileType.FileType_Image);
                        int videoContentCnt = GetContentCount(FileType.FileType_Video);
                        int pictContentCnt = GetContentCount(FileType.FileType_Image);
                        int contentCnt = videoContentCnt + pictContentCnt;
                        // The error appears only when a playlist limit has been hit (5 image
                        // playlists, or MAX_COUNT_HDMV_VIDEO video playlists) and fewer contents
                        // now sit in playlists than before. E.g. at the limit, 40 items before and
                        // 37 after shows the message, while 40 and 40 does not.
                        if (pictPlayListCnt == 5 || videoPlayListCnt == MAX_COUNT_HDMV_VIDEO)
                        {
                            if (contentCnt < totalMaterialCount)
                            { 
                                ShowMessageBox(
                                    m_stringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST),
                                    m_messageBoxTitle,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                            }
                        }
                        break;
                    case DISC_FORMAT.DVDVIDEO:
                        Debug.Assert(null != m_editor);
                        int DVDVideoPlayListCnt = m_editor.GetPlaylistCount(FileType.FileType_Video);
                        int DVDPictPlayListCnt = m_editor.GetPlaylistCount(FileType.FileType_Image);
                        int DVDVideoContentCnt = GetContentCount(FileType.FileType_Video);
                        int DVDPictContentCnt = GetContentCount(FileType.FileType_Image);
                        int DVDContentCnt = DVDVideoContentCnt + DVDPictContentCnt;
                        // Same test as the BDMV case, with MAX_COUNT_DVDVIDEO_VIDEO as the video
                        // playlist limit.
                        if (DVDPictPlayListCnt == 5 || DVDVideoPlayListCnt == MAX_COUNT_DVDVIDEO_VIDEO)
                        {
                            if (DVDContentCnt < totalMaterialCount)
                            { 
                                ShowMessageBox(
                                    m_stringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST),
                                    m_messageBoxTitle,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                            }
                        }
                        break;
                  }
            }
            catch (System.Exception)
            { 
            }
        }

        /// <summary>
        /// タイプを指定して、該当するプレイリストに含まれている素材の総数を取得する
        /// </summary>
        /// <param name="filetype"></param>
        /// <returns></returns>
        private int GetContentCount(FileType filetype)
        {
            int contentCount = 0;
            try
            {
                // Sums ContentsData.Count over every playlist the editor binds for this file type;
                // e.g. playlists holding 3, 0 and 5 items give 8.
                ObservableCollection<PlaylistData> lstplaylistData = m_editor.GetUIBindingData(filetype);
                foreach (PlaylistData playlistData in lstplaylistData)
                {
                    contentCount += playlistData.ContentsData.Count;
                }
            }
            catch (System.Exception)
            { 
            }
            // If the editor returns null, the foreach throws, the catch absorbs it and 0 is
            // returned; an exception partway through returns the partial sum.
            return contentCount;
        }

        /// <summary>
        /// イベント単位クラスタリング実施を行う
        /// </summary>
        /// <param name="isVideoClustering">Video</param>
        public void EventClustering(bool isVideoClustering)
        {
            int index = 0;
            // The dialog is given both the video and the photo playlist names and opened in
            // MixPlaylistClustering mode, so one dialog covers both playlist kinds.
            DLGEventClustering dlgEventClustering = new DLGEventClustering();
            ArrayList fileTypeArray = new ArrayList();
            FileType selectedPlaylistType = FileType.FileType_Unknown;
            PlaylistData selectedPlaylistData = new PlaylistData();
            // Default views of both playlist list boxes are fetched up front so they can be
            // refreshed after clustering changes their sources.
            ICollectionView videolstGroupCollection = CollectionViewSource.GetDefaultView(VideolstGroup.ItemsSource);
            ICollectionView picturelstGroupCollection = CollectionViewSource.GetDefaultView(PicturelstGroup.ItemsSource);
            try
            {
                // Content totals are captured before clustering so that ShowClusteringErrorInfo
                // can tell whether contents went missing.
                int videoContentCount = GetContentCount(FileType.FileType_Video);
                int imageContentCount = GetContentCount(FileType.FileType_Image);
                // With an empty tray there is nothing to cluster, and only the 'no clustering
                // needed' message is shown.
                if (m_TrayDataCollection.Count > 0)
                {
                    if (m_VideoPlayListGroup != null && m_VideoPlayListGroup.Count > 0)
                    {
                        // 動画プレイリストの設定
                        ObservableCollection<string> temp = new ObservableCollection<string>();
                        foreach (PlaylistData playlist in m_VideoPlayListGroup)
                        {
                            temp.Add(playlist.Name);
                        }

                        dlgEventClustering.SetVideoPlaylist(temp);
                    }

                    if (m_PicturePlayListGroup != null && m_PicturePlayListGroup.Count > 0)
                    {
                        // 静止画プレイリストの設定
                        ObservableCollection<string> temp = new ObservableCollection<string>();
                        foreach (PlaylistData playlist in m_PicturePlayListGroup)
                        {
                            temp.Add(playlist.Name);
                        }

                        dlgEventClustering.SetPhotoPlaylist(temp);
                    }

                    dlgEventClustering.SetClusteringType(DLGEventClustering.ClusteringType.MixPlaylistClustering);
                    dlgEventClustering.SetWindowTitle(DLGEventClustering.ClusteringType.MixPlaylistClustering);
                    // The dialog's default index is 1-based over a combined list: video playlists
                    // first, then photo playlists, placed two positions past the last video entry
                    // when any video list exists. E.g. with 3 video lists, video index 1 gives 2
                    // and photo index 0 gives 0+3+2=5; with no video lists, photo index 0 gives 1.
                    if (VideolstGroup.SelectedIndex != -1)
                    {
                        dlgEventClustering.SetDefaultSelectedIndex = VideolstGroup.SelectedIndex + 1;
                    }
                    else
                    {
                        // When no photo playlist is selected either, SelectedIndex is -1, so the
                        // default lands one position before the first photo entry (4 with 3 video
                        // lists, 0 with none).
                        dlgEventClustering.SetDefaultSelectedIndex = PicturelstGroup.SelectedIndex + ((VideolstGroup.Items.Count > 0) ? VideolstGroup.Items.Count + 2 : 1);
                    }

                    // The dialog's results are read right after ShowChildDialog;
                    // WhetherExecuteClustering decides whether anything runs at all.
                    this.m_TemujinBaseUI.ShowChildDialog(dlgEventClustering);

                    if (dlgEventClustering.WhetherExecuteClustering == true)
                    {
                        EvcOpeError evcError = EvcOpeError.Unknown;
                        ArrayList evcErrorList = null;
                        string msgid = string.Empty;
                        // All-playlist and single-playlist clustering are checked independently,
                        // so both run if the dialog reports both.
                        if (dlgEventClustering.AllClustering == true)
                        {
                            // 全プレイリストクラスタリング
                            evcErrorList = m_editor.EventClusteringBDMV(null);
                            // The all-playlists call returns a list of EvcOpeError codes; a null
                            // list leaves _failedSplitCnt unchanged.
                            if (evcErrorList != null)
                            {
                                bool success = false;
                                // The first code that is PlaylistCreated, ChangedDefaultPlaylist
                                // or SplitError counts as success: both list boxes go back to
                                // their first playlist, the UI is refreshed and the menus are
                                // updated. The break inside the switch only leaves the switch; the
                                // following if (success) break is what leaves the loop.
                                foreach (EvcOpeError err in evcErrorList)
                                { 
                                    switch (err)                                 
                                    { 
                                    case EvcOpeError.PlaylistCreated:
                                    case EvcOpeError.ChangedDefaultPlaylist:
                                    case EvcOpeError.SplitError:
                                        PicturelstGroup.SelectedIndex = 0;
                                        picturelstGroupCollection.Refresh();      //Event Sourceになっている方に変更があったので、View側のSelectedIndex変更。
                                        VideolstGroup.SelectedIndex = 0;
                                        videolstGroupCollection.Refresh();        //Event Sourceになっている方に変更があったので、View側のSelectedIndex変更。
                                        RefreshContentEditUI();
                                        // After a successful clustering, the cluster-all menu item
                                        // is enabled and the selected-playlist item is disabled.
                                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TMT_ClustuingAll, true);

                                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TMT_ClustuingSelectedPlaylist, false);
                                        success = true;
                                        break;
                                    }

                                    if (success)
                                    {
                                        break;
                                    }
                                }

                                // _failedSplitCnt counts consecutive failures: a success resets it
                                // to 0, and a list with no success code adds 1.
                                if (success)
                                {
                                    this._failedSplitCnt = 0;
                                }
                                else
                                {
                                    this._failedSplitCnt += 1;
                                }
                            }
                        }

                        if (dlgEventClustering.PlayListClustering == true)
                        {
                            // 個別プレイリストクラスタリング
                            index = dlgEventClustering.IndexInPLData;
                            // Maps the dialog's 1-based index back using the same layout as
                            // SetDefaultSelectedIndex: with 3 video lists, index 2 gives video[1]
                            // and index 5 gives picture[5-5], i.e. picture[0].
                            if (index <= m_VideoPlayListGroup.Count)
                            { 
                                selectedPlaylistData = m_VideoPlayListGroup[index - 1];
                                selectedPlaylistType = FileType.FileType_Video;
                            }
                            else
                            {
                                selectedPlaylistData = m_PicturePlayListGroup[index - ((m_VideoPlayListGroup.Count > 0) ? (m_VideoPlayListGroup.Count + 2) : 1)];
                                selectedPlaylistType = FileType.FileType_Image;
                            }

                            // プレイリストの素材が0の場合はクラスタリングは不要
                            if (selectedPlaylistData.ContentsData.Count > 0)
                            {
                                // Runs only for a playlist that has contents; an empty playlist
                                // shows the 'no clustering needed' message instead.
                                evcError = m_editor.EventClustering(selectedPlaylistData, selectedPlaylistType);
                                // A success code resets only the list box of the clustered
                                // playlist's type to its first entry, then refreshes the UI and
                                // menus as the all-playlist path does; any other code adds 1 to
                                // _failedSplitCnt.
                                switch (evcError)
                                {
                                    case EvcOpeError.PlaylistCreated:
                                    case EvcOpeError.ChangedDefaultPlaylist:
                                    case EvcOpeError.SplitError:
                                        switch (selectedPlaylistType)
                                        {
                                        case FileType.FileType_Video:
                                            VideolstGroup.SelectedIndex = 0;
                                            videolstGroupCollection.Refresh();      //Event Sourceになっている方に変更があったので、View側のSelectedIndex変更。
                                            break;
                                        case FileType.FileType_Image:
                                            PicturelstGroup.SelectedIndex = 0;
                                            picturelstGroupCollection.Refresh();    //Event Sourceになっている方に変更があったので、View側のSelectedIndex変更。
                                            break;
                                        }

                                        this._failedSplitCnt = 0;
                                        RefreshContentEditUI();
                                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TMT_ClustuingAll, true);

                                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TMT_ClustuingSelectedPlaylist, false);
                                        break;
                                    default:
                                        this._failedSplitCnt += 1;
                                        break;
                                }
                            }
                            else
                            {
                                // クラスタリング不要のメッセージ
                                ShowMessageBox(
                                    this.m_stringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING),
                                    m_messageBoxTitle,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                            }
                        }
                    }

                    // Runs even when the dialog was cancelled; with nothing changed, the count
                    // comparison finds no loss and no message appears.
                    ShowClusteringErrorInfo(videoContentCount + imageContentCount);
                }
                else
                {
                    // クラスタリング不要のメッセージ
                    ShowMessageBox(
                        this.m_stringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING),
                        m_messageBoxTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
                }
            }
            catch
            {
                // nop    
            }
        }

        /// <summary>
        /// ドラッグアンドドロップ時、ListBoxItemドロップ後の処理を登録
        /// </summary>
        /// <param name="sender">送信側オブジェクト</param>
        /// <param name="e">引数</param>
        private void MouseUpOnListview(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// プレイリストのリストボックスでのマウスボタンリリース時の処理
        /// </summary>
        /// <param name="sender">リストボックス</param>
        /// <param name="e">引数</param>
        private void MouseLeftButtonUpOnListbox(object sender, EventArgs e)
        {
            // m_CantResponseChange, set on button-down over a playlist item, is cleared before the
            // deferred OnSelectionChanged call.
            m_CantResponseChange = false;
            // Selection handling held back during the press runs here only if the press began on a
            // playlist item; the flag is then reset, so a later release does nothing.
            if (m_MouseLeftButtonIsdown)
            {
                // The sender is the playlist list box itself; a sender that is not a PLListBox
                // skips the selection handling, but the flag is still reset.
                PLListBox PlayListBox = sender as PLListBox;
                if (null != PlayListBox)
                {
                    OnSelectionChanged(PlayListBox, null);
                }
            }

            m_MouseLeftButtonIsdown = false;
        }

        private bool ShowMessageInformation(string key, string Message, MesWithHint.WarningType warningType, MesWithHint.MessageModeEnum messageMode)
        {
            // When the stored setting for key says not to show this message, no dialog appears and
            // the method returns true as if the user had confirmed.
            if (m_ContentEditBase.ReadRegeditShowMessage(key))
            { 
                MesWithHint mes = new MesWithHint();
                mes.Title = m_messageBoxTitle;
                // Each known warning type is passed through unchanged; an unrecognised value falls
                // back to Warning.
                switch (warningType)
                {
                    case MesWithHint.WarningType.Warning:
                        {
                            mes.SetWaringType(MesWithHint.WarningType.Warning);
                        }
                        break;
                    case MesWithHint.WarningType.Information:
                        {
                            mes.SetWaringType(MesWithHint.WarningType.Information);
                        }
                        break;
                    case MesWithHint.WarningType.None:
                        {
                            mes.SetWaringType(MesWithHint.WarningType.None);
                        }
                        break;
                    case MesWithHint.WarningType.NoneOK:
                        {
                            mes.SetWaringType(MesWithHint.WarningType.NoneOK);
                        }
                        break;
                    default:
                        {
                            mes.SetWaringType(MesWithHint.WarningType.Warning);
                        }
                        break;
                }
                // A null or empty Message leaves the dialog's message unset by this call.
                if (false == string.IsNullOrEmpty(Message))
                {
                    mes.SetShowMessage(Message);
                }

                mes.MessageMode = messageMode;
                this.m_TemujinBaseUI.ShowChildDialog(mes);
                // StateOfMes true means the user confirmed, and the method returns true. If
                // IsNotShowMessage was also ticked, false is written for key, so later calls with
                // that key skip the dialog.
                if (mes.StateOfMes == true)
                {
                    if (true == (bool)mes.IsNotShowMessage)
                    {
                        m_ContentEditBase.WriteRegeditShowMessage(false, key);
                    }
                    // m_CurrentComboBoxItem is put back into SortComboBox on both true paths; on a
                    // cancel the combo box is left as it is.
                    if (null != m_CurrentComboBoxItem)
                    {
                       SortComboBox.SelectedItem = m_CurrentComboBoxItem;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }

            if (null != m_CurrentComboBoxItem)
            {
                this.SortComboBox.SelectedItem = m_CurrentComboBoxItem;
            }

            return true;            
        }

        /// <summary>
        /// 画面上のマウス描画イベント
        /// </summary>
        /// <param name="sender">送信側オブジェクト</param>
        /// <param name="e">引数</param>
        private void OnMouseMove(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// マウスがVideoプレイリストの外からの移動した際
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseLeaveVideoListBox(object sender, EventArgs e)
        {
            // Leaving clears only this list's flag; entering either list clears the other list's
            // flag, so at most one flag is true after an enter.
            m_MouseIsInVideoList = false;
        }

        /// <summary>
        /// マウスがPictureプレイリストの外からの移動した際
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseLeavePictureListBox(object sender, EventArgs e)
        {
            m_MouseIsInPictureList = false;
        }

        /// <summary>
        /// マウスがVideoプレイリストの中に移動した際
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseEnterVideoListBox(object sender, MouseEventArgs e)
        {
            m_MouseIsInVideoList = true;
            m_MouseIsInPictureList = false;
        }

        /// <summary>
        /// マウスがPictureプレイリストの中に移動した際
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseEnterPictureListBox(object sender, MouseEventArgs e)
        {
            m_MouseIsInPictureList = true;
            m_MouseIsInVideoList = false;
        }
        /// <summary>
        /// マウスがリストビューの中へ移動時、マウスホイールを回すと素材のサイズが大きくなったり小さくなる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void OnListviewMouseWheelRoll(object sender, MouseWheelEventArgs e)
        {
			// The wheel over the list view and the wheel over ZoomSlider both go to
			// contentSizeChange with the slider, so either one changes item size the same way.
			this.m_ContentEditBase.contentSizeChange(e, this.ZoomSlider);
        }

        /// <summary>
        /// 拡大スライダーへMouse WheelされたらStill Areaのサムネイルの表示を切り替える
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseWheelRollOnSliderbar(object sender, MouseWheelEventArgs e)
        {
            this.m_ContentEditBase.contentSizeChange(e, this.ZoomSlider);
        }

        private void MouseMoveOnEditUIPage(object sender, MouseEventArgs e)
        {
        }

        public void KeepSelectedPlaylist()
        { }

        /// <summary>
        /// カーソルが移動した時点のイベント
        /// </summary>
        /// <param name="sender">送信側オブジェクト</param>
        /// <param name="e">引数</param>
        private void OnMouseEnterEditUIPage(object sender, MouseEventArgs e)
        {           
        }

        #region プレイリスト関連関数

        /// <summary>
        /// リストボックスのアイテムの左マウスボタンのダウンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeftButtonDownOnListBoxItem(object sender, RoutedEventArgs e)
        {
            try
            {
                // Records the press so that the move and button-up handlers can tell a click, a
                // drag and a second click apart.
                if (sender != null)
                {
                    PLListBoxItem listBoxItem = sender as PLListBoxItem;
                    // If e is not a MouseEventArgs and a list is selected, GetPosition throws and
                    // the catch skips setting the flags.
                    MouseEventArgs mouseEvent = e as MouseEventArgs;
                    PlaylistData clickedPlaylist = CurrentPlaylistData();
                    PLListBox selecetedList = CurrentSelectListGroup(clickedPlaylist);
                    if (selecetedList != null)
                    {
                        // The position is taken relative to the list box of the currently selected
                        // playlist; MouseMoveOnListBoxItem compares against it to detect movement.
                        m_position = mouseEvent.GetPosition(selecetedList);
                    }
                    m_secondClickOnListBoxItem = false;
                    if (listBoxItem != null)
                    {
                        // A press on an item that is already selected, while its playlist's
                        // BoxIsVisible is Hidden, marks a second click, which
                        // MouseLeftButtonUpOnListBoxItem turns into rename state.
                        if (true == listBoxItem.IsSelected
                            && null != clickedPlaylist
                            && Visibility.Hidden == clickedPlaylist.BoxIsVisible)
                        {
                            m_secondClickOnListBoxItem = true;
                        }
                        // Both flags are set only when the sender is a PLListBoxItem; they are
                        // cleared on button-up or after a drag.
                        m_CantResponseChange = true;
                        m_MouseLeftButtonIsdown = true;
                    }
                }
            }
            catch
            {
                //nop
            }
        }

        /// <summary>
        /// 現在選択しているプレイリストのタイプより、どのリストビューなのかを判断
        /// </summary>
        /// <param name="playListData">選択しているプレイリスト</param>
        /// <returns>リストビュー</returns>
        private PLListBox CurrentSelectListGroup(PlaylistData playListData)
        {
            // Maps a playlist to the list box for its type; null input, or any type other than
            // video or image, gives null.
            if (playListData == null)
            {
                return null;
            }
            PLListBox selectedListGroup = new PLListBox();
            if (playListData.Type == FileType.FileType_Video)
            {
                selectedListGroup = VideolstGroup;
            }
            else if (playListData.Type == FileType.FileType_Image)
            {
                selectedListGroup = PicturelstGroup;
            }
            else
            {
                selectedListGroup = null;
            }

            return selectedListGroup;
        }

        /// <summary>
        /// 現在選択しているプレイリストを判断する
        /// </summary>
        /// <returns>選択しているプレイリスト</returns>
        private PlaylistData CurrentPlaylistData()
        {
            PlaylistData selectedplaylist = null;
            // The video selection wins when both list boxes have one. The list box's SelectedIndex
            // indexes the matching playlist group, so the box's items and that group must stay in
            // the same order.
            if (VideolstGroup.SelectedItem != null)
            {
                selectedplaylist = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
            }
            else if(PicturelstGroup.SelectedItem != null)
            {
                selectedplaylist = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
            }
            else
            {
                selectedplaylist = null;
            }
            return selectedplaylist;
        }

        /// <summary>
        /// マウスが移動する際に、プレイリストアイテムドラッグ＆ドロップ実施
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseMoveOnListBoxItem(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                PLListBoxItem listBoxItem = sender as PLListBoxItem;
                PlaylistData playlistData = listBoxItem.Content as PlaylistData;
                // Nothing is dragged while the item's BoxIsVisible is Visible.
                if ((listBoxItem == null)
                    || (playlistData == null)
                    || playlistData.BoxIsVisible == Visibility.Visible)
                {
                    return;
                }

                // A drag starts only if the button went down on an item, this item is selected,
                // the pointer has moved from m_position, and IsContentMenuClosed is true.
                if (m_MouseLeftButtonIsdown && listBoxItem.IsSelected)
                {
                    PLListBox currentListGroup = CurrentSelectListGroup(playlistData);
                    if (currentListGroup == null)
                    {
                        return;
                    }

                    Point currentPoint = e.GetPosition(currentListGroup);
                    if (currentPoint != m_position && true == IsContentMenuClosed)
                    {
                        m_NeedKeepSelection = false;
                        bool dragResult = false;
                        // m_ContentEditBase carries out the drag; it returns whether a drag
                        // happened and sets m_NeedKeepSelection through the ref argument.
                        dragResult = m_ContentEditBase.MouseMoveOnListBoxItem(lstImageView, listBoxItem, currentListGroup, ref m_NeedKeepSelection);
                        if (dragResult)
                        {
                            // After a drag the press flags are cleared, so the later button-up
                            // does not run selection handling a second time.
                            m_CantResponseChange = false;
                            m_MouseLeftButtonIsdown = false;

                            if (m_NeedKeepSelection)
                            {
                                if (m_SelectedPlayList != null)
                                {
                                    // Looks for m_SelectedPlayList by reference in the list's
                                    // source. Assigning a different SelectedIndex raises WPF's own
                                    // SelectionChanged, so the loop just breaks; when the index is
                                    // unchanged no event fires, so OnSelectionChanged is called
                                    // directly.
                                    ObservableCollection<PlaylistData> listSource = currentListGroup.ItemsSource as ObservableCollection<PlaylistData>; 
                                    if(listSource != null)
                                    {
                                        bool findIt = false;
                                        for(int i = 0 ; i < listSource.Count; ++i)
                                        {
                                            if(listSource[i] == m_SelectedPlayList)
                                            {
                                                findIt = true;
                                                // The previous index is kept to tell whether
                                                // assigning i actually changed the selection.
                                                int tmpIndex = currentListGroup.SelectedIndex;
                                                currentListGroup.SelectedIndex = i;
                                                if(tmpIndex != i)
                                                {
                                                    break;
                                                }
                                                OnSelectionChanged(currentListGroup, null);
                                                break;
                                            }
                                        }
                                        // If the remembered playlist is no longer in the source,
                                        // the selection is cleared.
                                        if(!findIt)
                                        {
                                            currentListGroup.SelectedItem = null;
                                        }
                                         
                                    }
                                    // Returning here marks a playlist drag as in progress and
                                    // skips the OnSelectionChanged call made on the path that does
                                    // not keep the selection.
                                    m_isDragingPlayList = true;
                                    return;
                                }
                                else
                                {
                                    currentListGroup.SelectedItem = null;
                                }
                            }
                            else
                            {
                                // When the selection need not be kept, selection handling runs for
                                // the list as it stands after the drag.
                                OnSelectionChanged(currentListGroup, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// マウスボタンがアップになった場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeftButtonUpOnListBoxItem(object sender, MouseEventArgs e)
        {
            try
            {
                // The release handler needs the item's playlist, its list box and that box's
                // ObservableCollection source; if any of these is missing it returns early, before
                // the press flags are cleared.
                PLListBoxItem listBoxItem = sender as PLListBoxItem;
                PlaylistData playlistData = listBoxItem.Content as PlaylistData;
                if ((listBoxItem == null)
                    || (playlistData == null))
                {
                    return;
                }

                PLListBox currentListGroup = CurrentSelectListGroup(playlistData);
                if (currentListGroup == null)
                {
                    return;
                }

                ObservableCollection<PlaylistData> listSource = currentListGroup.ItemsSource as ObservableCollection<PlaylistData>;
                if (currentListGroup == null || listSource == null)
                {
                    return;
                }

                // A second click on a selected item moves the playlist into rename state before
                // the normal release handling runs.
                if (m_secondClickOnListBoxItem)
                {
                    SetPlayListToRenameState(currentListGroup, listSource);
                }

              
                m_CantResponseChange = false;
                // As in MouseLeftButtonUpOnListbox, the deferred selection handling runs only for
                // a press that began on an item; all press flags are then reset.
                if (m_MouseLeftButtonIsdown)
                {
                    OnSelectionChanged(currentListGroup, null);
                }

                m_MouseLeftButtonIsdown = false;
                m_secondClickOnListBoxItem = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 現在選択しているプレイリストボックスを返却
        /// </summary>
        /// <returns>現在選択しているプレイリストボックス</returns>
        private PLListBox ReturnCurrentListBox()
        {
            PLListBox ret = null;
            // Unlike CurrentPlaylistData, the picture list takes precedence here when both lists
            // have a selection.
            if (PicturelstGroup.SelectedItem != null)
            {
                ret = PicturelstGroup;
            }
            else if (VideolstGroup.SelectedItem != null)
            {
                ret = VideolstGroup;
            }
            return ret;
        }

        /// <summary>
        /// プレイリストボックスを再表示
        /// </summary>
        /// <param name="currentListBox">現在選択しているプレイリストボックス</param>
        private void RefreshListBoxItem(PLListBox currentListBox)
        {
            // Shows the block view and hides the edit box of m_RenamePlaylistData.
            m_RenamePlaylistData.BlockIsVisible = Visibility.Visible;
            m_RenamePlaylistData.BoxIsVisible = Visibility.Hidden;
        }

        #endregion

        #region Event for edit

        /// <summary>
        /// OnMouseEnterListTextbox
        /// </summary>
        /// <param name="sender">送信側</param>
        /// <param name="e">引数</param>
        private void OnMouseEnterListTextbox(object sender, EventArgs e)
        {
            // Tracks whether the pointer is over the list text box; the leave handler clears it
            // again.
            m_isMouseInListbox = true;
        }
        /// <summary>
        /// OnMouseLeaveListTextbox
        /// </summary>
        /// <param name="sender">送信側</param>
        /// <param name="e">引数</param>
        private void OnMouseLeaveListTextbox(object sender, EventArgs e)
        {
            m_isMouseInListbox = false;
        }

        /// <summary>
        /// OnListAreaEditBoxGotFocus
        /// </summary>
        /// <param name="sender">送信側</param>
        /// <param name="e">引数</param>
        private void OnListAreaEditBoxGotFocus(object sender, EventArgs e)
        {
            // Each focus subscribes the same-name check to the text box's ManageTextEvent; the
            // lost-focus handler removes it again.
            m_EditBoxOfListAreaIsEditing = true;           
            ListAreaTextBox tempTextBox = sender as ListAreaTextBox;
            if (tempTextBox != null)
            {
                tempTextBox.ManageTextEvent += new ListAreaTextBox.UpdateManageText(this.JudgeSameNameOfEditBoxOfListArea);
            }
        }

        /// <summary>
        /// OnListAreaEditBoxLostFocus
        /// </summary>
        /// <param name="sender">送信側</param>
        /// <param name="e">引数</param>
        private void OnListAreaEditBoxLostFocus(object sender, EventArgs e)
        {
            ListAreaTextBox TempTextBox = sender as ListAreaTextBox;
            if (TempTextBox != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method, so this undoes the subscription made on focus.
                TempTextBox.ManageTextEvent -= new ListAreaTextBox.UpdateManageText(this.JudgeSameNameOfEditBoxOfListArea);
            }
        }
                
        /// <summary>
        /// OnIsVisibleChangedPLNameText
        /// </summary>
        /// <param name="sender">送信側</param>
        /// <param name="e">引数</param>
        private void OnIsVisibleChangedPLNameText(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the name box becomes visible it is focused with all its text selected, so
            // typing replaces the old name. The reference is kept for the focus handlers below and
            // dropped when the box is hidden.
            if ((bool)e.NewValue)
            {
                m_TempPListTextBox = sender as PListTextBox;
                if (m_TempPListTextBox != null)
                {
                    m_TempPListTextBox.Focus();
                    m_TempPListTextBox.SelectAll();
                }
            }
            else
            {
                m_TempPListTextBox = null;
            }
        }

        /// <summary>
        /// OnGotKeyboardFocus
        /// </summary>
        /// <param name="sender">送信側</param>
        /// <param name="e">引数</param>
        private void OnGotKeyboardFocusPictureAdd(object sender, RoutedEventArgs e)
        {
            // Passes the current name box and the ref flag so that m_ContentEditBase can set focus
            // within PicturelstGroup and update m_IsNeedMoveFocusToPLNameText.
            m_ContentEditBase.SetListBoxItemFocus(PicturelstGroup, m_TempPListTextBox, ref m_IsNeedMoveFocusToPLNameText);
        }

        /// <summary>
        /// OnGotKeyboardFocus
        /// </summary>
        /// <param name="sender">送信側</param>
        /// <param name="e">引数</param>
        private void OnGotKeyboardFocusVideoAdd(object sender, RoutedEventArgs e)
        {
            // Same as the picture handler, applied to VideolstGroup.
            m_ContentEditBase.SetListBoxItemFocus(VideolstGroup, m_TempPListTextBox, ref m_IsNeedMoveFocusToPLNameText);
        }

        /// <summary>
        /// OnKeyDownTextEdit
        /// </summary>
        /// <param name="sender">送信側</param>
        /// <param name="e">引数</param>
        private void OnKeyDownTextEdit(object sender, KeyEventArgs e)
        {
            // Tab with an invalid name is swallowed only when the result is ExistedNameNonTab,
            // keeping focus in the box; any other invalid result lets Tab proceed after its
            // message. A valid name hides the box.
            if (e.Key.Equals(Key.Tab))
            {
                if (!IsPlaylistNameVaid())
                {
                    if (InvaidPlayNameResult == InvaidPlayNameType.ExistedNameNonTab)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    SetCurrentTextboxHide();
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Return)
            {
                // Plain Enter is always marked handled, valid name or not, and the box is hidden
                // only for a valid name; Enter with any modifier falls through unhandled.
                e.Handled = true;
                if (IsPlaylistNameVaid())
                {
                    SetCurrentTextboxHide();
                }
            }
        }

        /// <summary>
        /// プレイリストリネーム時のエラー判定処理 
        /// </summary>
        private void JudgeSameNameOfPlaylistTextBox()
        {
            // While the last result is ExistedNameNonTab nothing is re-validated. Otherwise the
            // bool result is discarded, and only the side effects of IsPlaylistNameVaid (a message
            // or a commit) matter.
            if (InvaidPlayNameResult == InvaidPlayNameType.ExistedNameNonTab)
            {
                return;
            }

            IsPlaylistNameVaid();
        }

        /// <summary>
        /// プレイリスト名の有効性の判定を行う
        /// </summary>
        /// <returns></returns>       
        private bool IsPlaylistNameVaid()
        {
            bool ret = false;
            try
            {
                // An invalid name shows the matching message and returns false, leaving
                // m_IsTextBoxEditing unchanged; only a valid name clears it.
                ContentEditDialog.RenameResult result = JudgeIsNameOfPlaylistTextBoxValid();
                if (result != ContentEditDialog.RenameResult.Succeed)
                {
                    ret = false;
                    ShowRenameInvaidMessage(result);
                }
                else
                {
                    ret = true;
                    m_IsTextBoxEditing = false;
                    PLListBox lb = GetCurrentFocusedPlaylistBox();
                    if (lb != null)
                    {
                        // The focused playlist box is refreshed at SystemIdle priority, so the
                        // refresh runs after the dispatcher's pending higher-priority work rather
                        // than inside this call.
                        Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new ThreadStart(delegate
                        {
                            lb.Items.Refresh();
                            lb.UpdateLayout(); ;
                        }));
                    }
                    // A successful rename resets undo/redo state. An exception anywhere keeps ret
                    // as last assigned, so a throw after ret = true still returns true.
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                }
            }
            catch
            {
                // nop
            }

            return ret;
        }

        #endregion
    }
}
