/*
 * Handles loading of the content-editing page, the toolbar and context-menu commands for its
 * content list view (lstImageView), and the creation, renaming, playback and deletion of video and
 * picture playlists. On load, the two playlist list boxes (VideolstGroup and PicturelstGroup) are
 * bound to collections from m_editor, and the code works out whether the tray, a video playlist or
 * a picture playlist is selected. Most commands then read that choice through m_TrayIsSelected,
 * m_VideoPlaylistIsSelected, m_PicturePlayListIsSelected and m_playListSelect. Cut, copy and paste
 * share state across calls: OnContentsCut or OnContentsCopy fills CutPasteContents or
 * CopyPasteContentsArrayList and sets ContentsIsCutedFromPlayList or ContentsIsCopied, and
 * OnContentsPaste later uses that state. Many handlers wrap their work in a catch-all that
 * swallows exceptions, so a failing step simply ends that command.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base
{
    public partial class ContentEditUI : Page, Bravenia.Model.MediaFileAddInfo, Bravenia.UI.ResourceLoad.IListViewControl, Bravenia.UI.Base.IContentEditUI, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {

        /// <summary>
        /// OnLoaded
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            // Any exception ends the remaining load steps silently, so a failure in an early step
            // leaves the toggle buttons, the selection and the menu status as they were before the
            // load.
            try
            {
                // The three change flags are captured before any binding or selection happens. On
                // the non-tray path they are written back further down, so the load steps by
                // themselves do not leave the project, preview or project data marked as changed.
                bool projectChange = Utility.StateManagerLogic.StateManager.GetStateManagerInstance().GetProjectChange();
                bool previewChange = Utility.StateManagerLogic.StateManager.GetStateManagerInstance().GePreviewChange();
                bool projectDataChange = Utility.StateManagerLogic.StateManager.GetStateManagerInstance().GetProjectDataChange();
                string videoPlaylistDefaultName = string.Empty;
                string picturePlaylistDefaultName = string.Empty;
                // Each default-name template is formatted with an empty string as its first
                // argument, so any {0} placeholder in it becomes empty before the name is handed
                // to m_editor for the matching file type.
                videoPlaylistDefaultName = String.Format(m_stringLoader.GetString(M_VIDEO_PLAYLIST_DEFAULT_NAME), "");
                picturePlaylistDefaultName = String.Format(m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME), "");
                // The tray and both playlist collections are fetched again on every load. The list
                // boxes are bound to them only on the first load, further down.
                this.m_TrayDataCollection = m_editor.GetTrayBindingData();
                this.m_VideoPlayListGroup = m_editor.GetUIBindingData(Bravenia.Model.FileType.FILE_TYPE_MOV);
                this.m_PicturePlayListGroup = m_editor.GetUIBindingData(Bravenia.Model.FileType.FILE_TYPE_JPG);
                m_editor.SetDefaultPlaylistName(videoPlaylistDefaultName, Bravenia.Model.FileType.FILE_TYPE_MOV);
                m_editor.SetDefaultPlaylistName(picturePlaylistDefaultName, Bravenia.Model.FileType.FILE_TYPE_JPG);
                // The display mode is passed to the editor and to the list view style first, so
                // both agree with m_ContentEditBase.ImageMode before the toggle buttons are set to
                // match.
                this.m_editor.SetDisplayModel(this.m_ContentEditBase.ImageMode);
                this.SetListViewStyle(this.m_ContentEditBase.ImageMode);
                // Thumbnail mode checks the thumbnail button and enables the zoom slider. Any
                // other display mode checks the list button and disables the zoom slider.
                if (this.m_ContentEditBase.ImageMode == Model.DisplayModel.THUMBNAIL)
                {
                    this.btnThumbnailView.IsChecked = true;
                    this.btnListView.IsChecked = false;
                    this.ZoomSlider.IsEnabled = true;
                }
                else
                {
                    this.btnThumbnailView.IsChecked = false;
                    this.btnListView.IsChecked = true;
                    this.ZoomSlider.IsEnabled = false;
                }
                // Binding ItemsSource and registering with m_editor happen once per page instance.
                // Clearing the flag here makes later loads keep the existing bindings.
                if (this.m_ContentEditUILoadFirst == true)
                {
                    PicturelstGroup.ItemsSource = this.m_PicturePlayListGroup;
                    VideolstGroup.ItemsSource = this.m_VideoPlayListGroup;
                    this.m_ContentEditUILoadFirst = false;
                    // Hands this page to m_editor through the MediaFileAddInfo interface the class
                    // implements.
                    m_editor.SetFileAddInfoIf(this);
                }
                if (m_TrayIsSelected == false)
                {
                    // If either group holds at least one playlist, the tray title is hidden and a
                    // playlist is selected. If both groups are empty, control falls to the
                    // contents tray.
                    if (PicturelstGroup.Items.Count > 0 || VideolstGroup.Items.Count > 0)
                    {
                        TitleOfTray.Visibility = Visibility.Hidden;
                        // UnknownType means no playlist choice was recorded. The video group is
                        // tried first, then the picture group, and the tray is used when neither
                        // list box reports a selected item.
                        if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType)
                        {
                            if (m_ContentEditBase.GetSelectListboxItem(VideolstGroup) == true)
                            {
                                m_VideoPlaylistIsSelected = true;
                                m_PicturePlayListIsSelected = false;
                            }
                            else if (m_ContentEditBase.GetSelectListboxItem(PicturelstGroup) == true)
                            {
                                m_VideoPlaylistIsSelected = false;
                                m_PicturePlayListIsSelected = true;
                            }
                            else
                            {
                                this.FromPlaylistToContentsTray();
                            }                            
                        }                        
                        else if (m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlayListType)
                        {
                            // A recorded choice is restored by setting its stored index on the
                            // matching list box. Any type other than Unknown or Video is treated
                            // as a picture playlist.
                            VideolstGroup.SelectedIndex = m_playListSelect.SelectPlayListNo;
                        }
                        else
                        {
                            PicturelstGroup.SelectedIndex = m_playListSelect.SelectPlayListNo;
                        }
                        // The rename edit box is filled with the name of whichever playlist is now
                        // current.
                        EditBoxOfHDMVPlayList.Text = CurrentPlaylistData().Name;
                    }
                    else
                    {
                        this.FromPlaylistToContentsTray();
                    }
                    // The captured change flags are restored only on this branch. When the tray is
                    // selected, the flags keep whatever values the steps above left.
                    m_applicationTitle = m_stringLoader.GetString(ID_COMMON_PROGRAM_NAME);
                    Utility.StateManagerLogic.StateManager.GetStateManagerInstance().SetProjectChange(projectChange);
                    Utility.StateManagerLogic.StateManager.GetStateManagerInstance().SetPreviewChange(previewChange);
                    Utility.StateManagerLogic.StateManager.GetStateManagerInstance().SetProjectDataChange(projectDataChange);

                    m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);
                }
                else
                {
                    // With the tray selected, both playlist flags are cleared, so commands that
                    // test them treat the current view as the tray.
                    TitleOfTray.Visibility = Visibility.Visible;
                    m_VideoPlaylistIsSelected = false;
                    m_PicturePlayListIsSelected = false;
                    this.FromPlaylistToContentsTray();
                }
                // Menu status is recomputed after the selection is settled, so it reflects the
                // tray or playlist chosen above.
                this.GetContentEditUIMenuStatus();

                // IsSelectedChangedイベント内でm_TemujinBaseUIがnullの場合があるので保護しておく
                if (m_TemujinBaseUI != null)
                {
                    m_TemujinBaseUI.ContentEditMenuItemStatus();
                }
                
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// SetListViewStyle
        /// </summary>
        public void SetListViewStyle(Bravenia.Model.DisplayModel displayModel)
        {
            // The GridView is taken from lstImageView.View on the first call and cached. Both
            // branches then set the header container style on that same cached instance.
            if (m_GridViewStyle == null)
            {
                m_GridViewStyle = this.lstImageView.View as GridView;
            }
            if (displayModel == Bravenia.Model.DisplayModel.THUMBNAIL)
            {
                // The Resources indexer looks only in this page's own dictionary and yields null
                // for a missing key. FindResource also searches parent elements and application
                // resources, and throws when nothing is found.
                this.lstImageView.SetValue(FrameworkElement.StyleProperty, this.Resources[M_THUMBNAILSTYLE] as Style);
                m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE1) as Style);
            }
            else
            {
                // Detail mode pairs the detail list style with the second header style. Thumbnail
                // mode pairs its style with the first header style.
                this.lstImageView.SetValue(FrameworkElement.StyleProperty, this.Resources[M_DETAILSTYLE] as Style);
                m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE2) as Style);
            }
        }

        #region arrow event
        /// <summary>
        /// OnClickDeleteContent
        /// </summary>
        private void OnClickDeleteContent(object sender, EventArgs e)
        {
            // Both the toolbar delete and the context-menu delete go through OnContentsDelete.
            // Only the context-menu version is wrapped in a catch-all.
            this.OnContentsDelete();
        }

        /// <summary>
        /// OnClickPlayContent
        /// </summary>
        private void OnClickPlayContent(object sender, EventArgs e)
        {
            this.OnContentsPlay();
        }

        /// <summary>
        /// OnClickRotateLeft
        /// </summary>
        private void OnClickRotateLeft(object sender, EventArgs e)
        {
            // playlistData stays null when neither playlist list box has a selected item, and
            // PictureRotate then receives null along with the list view.
            Bravenia.Model.PlaylistData playlistData = null;
            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {               
                // UnknownType is handled like a video playlist, so the video group's SelectedIndex
                // picks the entry from m_VideoPlayListGroup.
                if(m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType  || 
                    m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlayListType)
                {
                    playlistData = this.m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                }
                else
                {
                    playlistData = this.m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                }
            }            
            // -90 is passed for a left turn. The right-turn handlers pass 90 with the same
            // playlist lookup.
            this.m_ContentEditBase.PictureRotate(-90, lstImageView, playlistData);
        }

        /// <summary>
        /// OnClickRotateRight
        /// </summary>
        private void OnClickRotateRight(object sender, EventArgs e)
        {
            Bravenia.Model.PlaylistData playlistData = null;
            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType ||
                    m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlayListType)
                {
                    playlistData = this.m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                }
                else
                {
                    playlistData = this.m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                }
            }    
            // Same playlist selection as OnClickRotateLeft, but with +90 degrees.
            this.m_ContentEditBase.PictureRotate(90, lstImageView, playlistData);
        }

        /// <summary>
        /// OnClickEditVideo
        /// </summary>
        private void OnClickEditVideo(object sender, EventArgs e)
        {
            // The toolbar's edit-video button and the tray context-menu entry both start the
            // editor through StartOnimushaEditor.
            this.StartOnimushaEditor();
        }

        #endregion

        /// <summary>
        /// ContextMenuContentPlay_Click
        /// </summary>
        private void ContextMenuContentPlay_Click(object sender, EventArgs e)
        {
            // Only a flag is set on the list view's context menu here. This handler does not start
            // any playback itself.
            ListviewContentMenu.IsPlayContextClickSign = true;
        }

        /// <summary>
        /// ContextMenuContentCut_Click
        /// </summary>
        private void ContextMenuContentCut_Click(object sender, EventArgs e)
        {
            try
            {
                this.OnContentsCut();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentCopy_Click
        /// </summary>
        private void ContextMenuContentCopy_Click(object sender, EventArgs e)
        {
            try
            {
                this.OnContentsCopy();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentTurnLeft_Click
        /// </summary>
        private void ContextMenuContentTurnLeft_Click(object sender, EventArgs e)
        {
            Bravenia.Model.PlaylistData playlistData = null;
            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType ||
                    m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlayListType)
                {
                    playlistData = this.m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                }
                else
                {
                    playlistData = this.m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                }
            }
            // Mirrors OnClickRotateLeft: -90 degrees, with the playlist chosen from the selected
            // group, or null when none is selected.
            this.m_ContentEditBase.PictureRotate(-90,lstImageView, playlistData);
        }

        /// <summary>
        /// ContextMenuContentTurnRight_Click
        /// </summary>
        private void ContextMenuContentTurnRight_Click(object sender, EventArgs e)
        {
            Bravenia.Model.PlaylistData playlistData = null;
            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType ||
                    m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlayListType)
                {
                    playlistData = this.m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
                }
                else
                {
                    playlistData = this.m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
                }
            }
            // Mirrors OnClickRotateRight: +90 degrees, with the same playlist lookup.
            this.m_ContentEditBase.PictureRotate(90, lstImageView, playlistData);
        }

        /// <summary>
        /// ContextMenuTrayVideoEdit_Click
        /// </summary>
        private void ContextMenuTrayVideoEdit_Click(object sender, EventArgs e)
        {
            this.StartOnimushaEditor();
        }

        /// <summary>
        /// ContextMenuDateChange_Click
        /// </summary>
        private void ContextMenuDateChange_Click(object sender, EventArgs e)
        {
            try
            {
                System.Collections.ArrayList mediaFileArrayList = null;
                // A null or empty list ends the command without switching screens.
                mediaFileArrayList = this.ContentToChangeRecordDate();
                if (mediaFileArrayList == null || mediaFileArrayList.Count < 1)
                {
                    return;
                }
                // The recorded date/time editing screen receives the collected media files as its
                // argument.
                m_TemujinBaseUI.ChangeUI(Bravenia.UI.ResourceLoad.TemujinChildrenUIType.RecordedDateTimeEditUIType, mediaFileArrayList);
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentDelete_Click
        /// </summary>
        private void ContextMenuContentDelete_Click(object sender, EventArgs e)
        {
            try
            {
                this.OnContentsDelete();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentAddFile_Click
        /// </summary>
        private void ContextMenuContentAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Adding files through a dialog is delegated to m_TemujinBaseUI. An exception
                // there is swallowed by the catch below.
                m_TemujinBaseUI.AddFileFromDialog();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentAddFromDevice_Click
        /// </summary>
        private void ContextMenuContentAddFromDevice_Click(object sender, EventArgs e)
        {
            try
            {
                m_TemujinBaseUI.ImportFile();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentAddFromAlbum_Click
        /// </summary>
        private void ContextMenuContentAddFromAlbum_Click(object sender, EventArgs e)
        {
            // Unlike the neighbouring context-menu handlers, this call is not wrapped in a try, so
            // an exception from AddContentFromAlbum reaches the caller.
            this.m_TemujinBaseUI.AddContentFromAlbum();
        }

        /// <summary>
        /// ContextMenuContentPlayList_Click
        /// </summary>
        private void ContextMenuContentPlayList_Click(object sender, EventArgs e)
        {
            try
            {
                this.PlayPlayList();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentPaste_Click
        /// </summary>
        private void ContextMenuContentPaste_Click(object sender, EventArgs e)
        {
            try
            {
                this.OnContentsPaste();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentDateTaken_Click
        /// </summary>
        private void ContextMenuContentDateTaken_Click(object sender, EventArgs e)
        {
            try
            {
               // The current sort item is recorded before sorting. ContentSort receives both a
               // tray sort type and a playlist sort type, each for recorded date/time.
               m_CurrentComboBoxItem = SortByTakenTime;
               this.ContentSort(Bravenia.Model.TraySortType.SORT_RECORDEDDATETIME, Bravenia.Model.SortType.SORT_RECORDEDDATETIME);                
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuContentDateModified_Click
        /// </summary>
        private void ContextMenuContentDateModified_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the date-taken handler, using the update-date sort types for
                // both tray and playlist.
                m_CurrentComboBoxItem = SortByUpdateTime;
                this.ContentSort(Bravenia.Model.TraySortType.SORT_UPDATEDATE, Bravenia.Model.SortType.SORT_UPDATEDATETIME);               
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuThumbnailShow_Click
        /// </summary>
        private void ContextMenuThumbnailShow_Click(object sender, EventArgs e)
        {
            try
            {
                this.ThumbnailViewShow();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// ContextMenuDetailShow_Click
        /// </summary>
        private void ContextMenuDetailShow_Click(object sender, EventArgs e)
        {
            try
            {
                this.DetailsViewShow();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }


        /// <summary>
        /// ContextMenuContentSelectAll_Click
        /// </summary>
        private void ContextMenuContentSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Select-all is delegated to OnSelecteAll. Any exception it throws is swallowed.
                this.OnSelecteAll();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// OnContentsCopy
        /// </summary>
        public void OnContentsCopy()
        {
            // Starting a copy resets undo/redo state, enables Paste and cancels any pending cut.
            // ContentsIsCutedFromPlayList is cleared, the cut list is emptied and every item's
            // opacity is restored.
            m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
            m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.ContentEditPasteItemType, true);
            this.ContentsIsCopied = true;
            this.ContentsIsCutedFromPlayList = false;
            if (this.CutPasteContents != null)
            {
                this.CutPasteContents.Clear();
            }
            lstImageView.IsAllItemOpacity = true;
            // FILE_TYPE_TMP acts as the not-yet-set marker for the type of copied content. It is
            // replaced by the type of the first MediaFileProperty found in the selection.
            this.CopyPasteContentsArrayList.Clear();
            ContentsTypeSource = Bravenia.Model.FileType.FILE_TYPE_TMP;
            // Items are collected only when the tray or a playlist is selected. Otherwise the copy
            // list stays empty and the type stays FILE_TYPE_TMP.
            if (this.m_TrayIsSelected == true || this.VideolstGroup.SelectedItem != null || this.PicturelstGroup.SelectedItem != null)
            {
                for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                {
                    Bravenia.Model.MediaFileProperty mediaFileProperty = lstImageView.SelectedItems[i] as Bravenia.Model.MediaFileProperty;
                    if (mediaFileProperty != null)
                    {
                        this.CopyPasteContentsArrayList.Add(mediaFileProperty);
                        // Only the first item's type is kept. For example, if the first entry in
                        // SelectedItems is a video and the second a picture, the video's type is
                        // recorded, and OnContentsPaste compares that single type with the target
                        // playlist.
                        if (ContentsTypeSource == Bravenia.Model.FileType.FILE_TYPE_TMP)
                        {
                            ContentsTypeSource = mediaFileProperty.Type;
                        }
                    }                    
                }
            }         
        }

        /// <summary>
        /// OnUnLoaded
        /// </summary>
        private void OnUnLoaded(object sender, EventArgs e)
        {
            // Leaving the page empties the cut list and restores full opacity, so items marked by
            // OnContentsCut are no longer marked when the page is shown again.
            if (this.CutPasteContents != null)
            {
                this.CutPasteContents.Clear();
            }
            lstImageView.IsAllItemOpacity = true;
        }

        /// <summary>
        /// OnContentsCut
        /// </summary>
        public void OnContentsCut()
        {
            // A cut cancels a pending copy by clearing ContentsIsCopied.
            // CopyPasteContentsArrayList itself is not emptied here.
            m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
            m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.ContentEditPasteItemType, true);
            this.ContentsIsCutedFromPlayList = true;
            this.ContentsIsCopied = false;
            if (this.CutPasteContents != null)
            {
                this.CutPasteContents.Clear();
            }
            // When no list box is found for the current playlist, nothing is added to
            // CutPasteContents and PlayListCutedFrom keeps its previous value.
            Bravenia.UI.ResourceLoad.PLListBox currentListBox = this.CurrentSelectListGroup(CurrentPlaylistData());
            if (currentListBox != null)
            {
                lstImageView.IsAllItemOpacity = true;
                // Each item's container is fetched by index. Selected ones get IsOpacity set to
                // false, and their items are added to CutPasteContents in list order.
                for (int i = 0; i < lstImageView.Items.Count; i++)
                {
                    MaterialListViewItem thumView = lstImageView.ItemContainerGenerator.ContainerFromIndex(i) as MaterialListViewItem;
                    if (thumView.IsSelected == true)
                    {
                        thumView.IsOpacity = false;
                        this.CutPasteContents.Add(lstImageView.Items[i] as Bravenia.Model.MediaFileProperty);
                    }
                }
                // The source playlist is kept so that OnContentsPaste can pass it, together with
                // the target, to m_editor.CutPasteContents.
                this.PlayListCutedFrom = this.CurrentPlaylistData();
            }
        }

        /// <summary>
        /// OnContentsPaste
        /// </summary>
        public void OnContentsPaste()
        {
            try
            {
                bool retVal = false;
                Bravenia.Model.PlaylistData currentPlaylistData = this.CurrentPlaylistData();
                // Without a current playlist, paste does nothing, and any pending cut or copy
                // stays as it is.
                if (currentPlaylistData == null)
                {
                    return;
                }
                // When ShowErrorContentReachLimit returns true, the paste ends before any state
                // changes, so the cut or copy stays pending for another target.
                retVal = m_ContentEditBase.ShowErrorContentReachLimit(currentPlaylistData);
                if (retVal == true)
                {
                    return;
                }

                // A pending cut is handled before a copy. OnContentsCut and OnContentsCopy each
                // clear the other's flag, so only one is normally set.
                if (this.ContentsIsCutedFromPlayList == true)
                {
                    // The source playlist is checked against whichever group has a selection,
                    // video first. When the helper reports it is not there, the paste is abandoned
                    // and the cut stays pending.
                    if (VideolstGroup.SelectedItems.Count > 0)
                    {
                        if (m_ContentEditBase.IsExistInCurrentListBox(this.PlayListCutedFrom, VideolstGroup) == false)
                        {
                            return;
                        }
                    }
                    else if (PicturelstGroup.SelectedItems.Count > 0)
                    {
                        if (m_ContentEditBase.IsExistInCurrentListBox(this.PlayListCutedFrom, PicturelstGroup) == false)
                        {
                            return;
                        }
                    }
                    if (this.CutPasteContents != null)
                    {
                        lstImageView.IsAllItemOpacity = true;
                        // Each cut item takes the current display mode as its PlayModel before
                        // m_editor moves it.
                        foreach (Bravenia.Model.MediaFileProperty mediaFileProperty in this.CutPasteContents)
                        {
                            if (mediaFileProperty != null)
                            {
                                mediaFileProperty.PlayModel = this.m_ContentEditBase.ImageMode;
                            }
                        }
                    }
                    // m_editor moves the items from PlayListCutedFrom into the current playlist.
                    // Afterwards all cut state is cleared and Paste is disabled, so a cut can be
                    // pasted only once.
                    m_editor.CutPasteContents(this.CutPasteContents,this.PlayListCutedFrom, currentPlaylistData);
                    this.TitleDuration();
                    this.CutPasteContents.Clear();
                    this.PlayListCutedFrom = null;
                    currentPlaylistData = null;
                    this.ContentsIsCutedFromPlayList = false;
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                    m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.ContentEditPasteItemType, false);
                    // The list view displayer is flagged and then told to refresh after the move.
                    this.m_ListViewDisplayer.DisplayModeChanged = true;
                    this.m_ListViewDisplayer.ResponseDataChanged();
                }
                else if (this.ContentsIsCopied == true)
                {
                    // Copied content is pasted only when ContentsTypeSource equals the type of
                    // m_SelectedPlayList. On a mismatch the paste ends silently and the copy stays
                    // pending.
                    if (ContentsTypeSource != m_SelectedPlayList.Type)
                    {
                        return;
                    }
                    // A fresh list receives only the MediaFileProperty entries.
                    // CopyPasteContentsArrayList and the Paste menu item are left untouched, so
                    // the same copy can be pasted again into another playlist.
                    System.Collections.ArrayList addContentsArrayList = new System.Collections.ArrayList();
                    if (this.CopyPasteContentsArrayList != null)
                    {
                        Bravenia.Model.MediaFileProperty mediaFileProperty = null;
                        foreach (object addContens in this.CopyPasteContentsArrayList)
                        {
                            mediaFileProperty = addContens as Bravenia.Model.MediaFileProperty;
                            if (mediaFileProperty != null)
                            {
                                addContentsArrayList.Add(addContens);
                                mediaFileProperty.PlayModel = this.m_ContentEditBase.ImageMode;
                            }
                        }
                    }
                    this.m_editor.AddMediaFile(addContentsArrayList, currentPlaylistData, true);
                    this.TitleDuration();
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                }
                // Whether the list view now has items decides the enabled state of the ordering
                // menu, the playlist play button and the slideshow menu item. The same value is
                // used for all three.
                bool isEnable = false;
                if (lstImageView.Items.Count > 0)
                {
                    isEnable = true;
                }
                this.SetMenuOrderEnableState(isEnable);
                this.PlayListPlay.IsEnabled = isEnable;
                m_TemujinBaseUI.SetMenuItemEnable(Bravenia.UI.Base.TemujinMenuItemType.ContentEditSlideShowType, isEnable);
                this.RefreshContentEditUI();
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// OnContentsPlay
        /// </summary>
        public void OnContentsPlay()
        {
            try
            {
                // The list for the play screen starts with the index of the first selected item in
                // display order, followed by every item of the list view. For example, items A, B,
                // C with B and C selected give [1, A, B, C]. With nothing selected, the index
                // stays 0.
                System.Collections.ArrayList mediaFileArrayList = new System.Collections.ArrayList();
                int index = 0;
                if (this.VideolstGroup.SelectedItem != null || this.PicturelstGroup.SelectedItem != null || this.m_TrayIsSelected == true)
                {
                    for (int i = 0; i < lstImageView.Items.Count; i++)
                    {
                        if (lstImageView.SelectedItems.Contains(lstImageView.Items[i]) == true)
                        {
                            index = i;
                            break;
                        }
                    }
                    mediaFileArrayList.Add(index);
                    for (int i = 0; i < lstImageView.Items.Count; i++)
                    {
                        mediaFileArrayList.Add(lstImageView.Items[i] as Bravenia.Model.MediaFileProperty);
                    }
                    // The screen switch is queued on the dispatcher at Send priority instead of
                    // running inside this call. ChangeUI later receives the play screen type and
                    // the list.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ContentEditUI.delegateChangeUI(m_TemujinBaseUI.ChangeUI),Bravenia.UI.ResourceLoad.TemujinChildrenUIType.PlayUIType, mediaFileArrayList);
                }
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }
        
        /// <summary>
        /// OnVideoPlayListAdd
        /// </summary>
        public void OnVideoPlayListAdd(object sender, RoutedEventArgs e)
        {
            Bravenia.Model.PlaylistData addPlaylistVideoData = null;
            // The video playlist limit depends on the export format: 15 for DVD-Video and 30 for
            // full-HD interlaced BD. Any other export format creates nothing and leaves the
            // selection unchanged.
            if (m_TemujinBaseUI.ExportFormat == Bravenia.Model.DISC_FORMAT.DISCCREATE_DVDVIDEO)
            {
                if (m_VideoPlayListGroup.Count >= 15)
                {
                    // At the limit, a warning is shown with the format's maximum constant filled
                    // into the message, and the currently selected video playlist is put into
                    // rename state instead.
                    m_TemujinBaseUI.ShowMessageBox(String.Format(m_stringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), M_DVDVIDEO_VIDEO_PLAYLIST_MAX_NUMBER), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
                }
                else
                {
                    addPlaylistVideoData = this.m_editor.CreatePlaylist(Bravenia.Model.FileType.FILE_TYPE_MOV,null,false);
                    // The new playlist's name is kept in m_SavePlaylistName before it is opened
                    // for renaming.
                    m_SavePlaylistName = addPlaylistVideoData.Name;
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                }
            }
            else if (m_TemujinBaseUI.ExportFormat == Bravenia.Model.DISC_FORMAT.DISCCREATE_BD_FULL_HD_INTERLACED)
            {
                if (m_VideoPlayListGroup.Count >= 30)
                {
                    m_TemujinBaseUI.ShowMessageBox(String.Format(m_stringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), M_HDMV_VIDEO_PLAYLIST_MAX_NUMBER), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
                }
                else
                {
                    addPlaylistVideoData = this.m_editor.CreatePlaylist(Bravenia.Model.FileType.FILE_TYPE_MOV, null, false);
                    m_SavePlaylistName = addPlaylistVideoData.Name;
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                }
            }
            if (addPlaylistVideoData != null)
            {                
                // The last item of the video group is selected and opened for renaming as the new
                // playlist.
                this.VideolstGroup.SelectedIndex = this.VideolstGroup.Items.Count - 1;
                this.SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
            }
        }

        /// <summary>
        /// OnPicturePlayListAdd
        /// </summary>
        public void OnPicturePlayListAdd(object sender, RoutedEventArgs e)
        {
            Bravenia.Model.PlaylistData addPlaylistPicData = null;
            if (m_TemujinBaseUI.ExportFormat == Bravenia.Model.DISC_FORMAT.DISCCREATE_DVDVIDEO)
            {
                // Picture playlists are limited to 5 in both DVD-Video and full-HD interlaced BD
                // formats, and the warning is formatted with the literal "5". Other formats create
                // nothing.
                if (m_PicturePlayListGroup.Count >= 5)
                {
                    m_TemujinBaseUI.ShowMessageBox(String.Format(m_stringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), "5"), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
                }
                else
                {
                    addPlaylistPicData = this.m_editor.CreatePlaylist(Bravenia.Model.FileType.FILE_TYPE_JPG, null, false);
                    m_SavePlaylistName = addPlaylistPicData.Name;
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                }
            }
            else if (m_TemujinBaseUI.ExportFormat == Bravenia.Model.DISC_FORMAT.DISCCREATE_BD_FULL_HD_INTERLACED)
            {
                if (m_PicturePlayListGroup.Count >= 5)
                {
                    m_TemujinBaseUI.ShowMessageBox(String.Format(m_stringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER"), "5"), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
                }
                else
                {
                    addPlaylistPicData = this.m_editor.CreatePlaylist(Bravenia.Model.FileType.FILE_TYPE_JPG, null, false);
                    m_SavePlaylistName = addPlaylistPicData.Name;
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                }
            }
            if (addPlaylistPicData != null)
            {
                // As with video playlists, the last picture entry is selected and put into rename
                // state.
                this.PicturelstGroup.SelectedIndex = this.PicturelstGroup.Items.Count - 1;
                this.SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
            }
        }

        /// <summary>
        /// OnmiModify_Click
        /// </summary>
        private void OnmiModify_Click(object sender, RoutedEventArgs e)
        {
            // The sender is matched against the two rename menu items. A sender that matches
            // neither, or is not a MenuItem, changes nothing.
            System.Windows.Controls.MenuItem submi = sender as System.Windows.Controls.MenuItem;
            if (submi == this.RenameVideoPlaylist)
            {
                SetPlayListToRenameState(VideolstGroup,m_VideoPlayListGroup);                
            }
            if (submi == this.RenamePicturePlaylist)
            {
               SetPlayListToRenameState(PicturelstGroup,m_PicturePlayListGroup);
            }
        }

        /// <summary>
        /// OnPlayListPlay
        /// </summary>
        public void OnPlayListPlay(object sender, EventArgs e)
        {
            this.PlayPlayList();
        }

        /// <summary>
        /// PlayPlayList
        /// </summary>
        public void PlayPlayList()
        {
            try
            {
                System.Collections.ArrayList mediaFileArrayList = new System.Collections.ArrayList();
                Bravenia.Model.PlaylistData currentPlayListData = CurrentPlaylistData();
                // A missing or empty current playlist does nothing. Otherwise each content entry
                // is copied in playlist order, and the slideshow settings screen is queued on the
                // dispatcher with that list.
                if (currentPlayListData != null && currentPlayListData.ContentsData.Count > 0)
                {
                    for (int i = 0; i < currentPlayListData.ContentsData.Count; i++)
                    {
                        mediaFileArrayList.Add(currentPlayListData.ContentsData[i]);
                    }
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ContentEditUI.delegateChangeUI(m_TemujinBaseUI.ChangeUI), Bravenia.UI.ResourceLoad.TemujinChildrenUIType.SliderShowSettingType, mediaFileArrayList);
                }
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// DeleteVideoAndHPicturePlaylist
        /// </summary>
        private void DeleteVideoAndHPicturePlaylist()
        {
            // The video group is checked first. The picture group is considered only when no video
            // playlist is selected.
            if (this.VideolstGroup.SelectedItem != null)
            {
                // For a Delete-key command, a playlist is removed only if its list box holds the
                // active selection, that is, keyboard focus is inside it. Pressing Delete in the
                // content view therefore does not also remove the playlist.
                if (m_IsEnterDeleteKey == true && System.Windows.Controls.Primitives.Selector.GetIsSelectionActive(this.VideolstGroup) == false)
                {
                    return;
                }
                // A false result from DeletePlayList is reported with the warning about deleting
                // the last playlist.
                if (this.DeletePlayList(this.VideolstGroup, this.m_VideoPlayListGroup, this.PicturelstGroup) == false)
                {
                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_LAST_PLAYLIST),m_applicationTitle,MessageBoxButton.OK,MessageBoxImage.Warning);
                    return;
                }
            }
            else if (this.PicturelstGroup.SelectedItem != null)
            {
                if (m_IsEnterDeleteKey == true && System.Windows.Controls.Primitives.Selector.GetIsSelectionActive(this.PicturelstGroup) == false)
                {
                    return;
                }
                if (DeletePlayList(this.PicturelstGroup, this.m_PicturePlayListGroup, this.VideolstGroup) == false)
                {
                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_LAST_PLAYLIST), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// OnDeletePlayListOrContent
        /// </summary>
        public void OnDeletePlayListOrContent()
        {
            try
            {
                // m_IsEnterDeleteKey tells DeleteVideoAndHPicturePlaylist that this is a
                // Delete-key command. Content deletion runs first, then playlist deletion, and the
                // flag is cleared at the end.
                m_IsEnterDeleteKey = true;
                this.OnContentsDelete();
                this.DeleteVideoAndHPicturePlaylist();
                m_IsEnterDeleteKey = false;
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// OnmiDelete_Click
        /// </summary>
        public void OnmiDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool retVal = false;
                System.Windows.Controls.MenuItem submi = sender as System.Windows.Controls.MenuItem;
                Bravenia.Model.PlaylistData addPlayList = null;
                // The selected playlist, video group first, is looked up only to test IsAddModel.
                // A playlist with IsAddModel set is never deleted from this menu.
                if (this.VideolstGroup.SelectedItem != null)
                {
                    addPlayList = this.VideolstGroup.SelectedItem as Bravenia.Model.PlaylistData;
                }
                else if (this.PicturelstGroup.SelectedItem != null)
                {
                    addPlayList = this.PicturelstGroup.SelectedItem as Bravenia.Model.PlaylistData;
                }
                if (addPlayList != null && addPlayList.IsAddModel == true)
                {
                    return;
                }                
                // The group to delete from follows the clicked menu item, not the selection found
                // above.
                if (submi == this.DeleteVideoPlaylist)
                {
                    retVal = this.DeletePlayList(this.VideolstGroup, this.m_VideoPlayListGroup, this.PicturelstGroup);
                }
                if (submi == this.DeletePicturePlaylist)
                {
                    retVal = this.DeletePlayList(this.PicturelstGroup, this.m_PicturePlayListGroup, this.VideolstGroup);
                }
                if (retVal == false)
                {
                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_LAST_PLAYLIST), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// OnPlayListDelete
        /// </summary>
        public void OnPlayListDelete()
        {
            try
            {
                bool retVal = false;
                Bravenia.Model.PlaylistData addPlayList = null;
                // The group is chosen from the m_VideoPlaylistIsSelected and
                // m_PicturePlayListIsSelected flags, not from a sender.
                if (m_VideoPlaylistIsSelected == true)
                {
                    addPlayList = this.VideolstGroup.SelectedItem as Bravenia.Model.PlaylistData;
                }
                else if (m_PicturePlayListIsSelected == true)
                {
                    addPlayList = this.PicturelstGroup.SelectedItem as Bravenia.Model.PlaylistData;
                }
                if (addPlayList != null && addPlayList.IsAddModel == true)
                {
                    return;
                }
                // With the tray selected, no playlist is deleted and no message is shown.
                if (m_TrayIsSelected == true)
                {                    
                    return;
                }
                if (m_VideoPlaylistIsSelected == true)
                {
                    retVal = this.DeletePlayList(this.VideolstGroup, this.m_VideoPlayListGroup, this.PicturelstGroup);
                }
                else if (m_PicturePlayListIsSelected == true)
                {
                    retVal = this.DeletePlayList(this.PicturelstGroup, this.m_PicturePlayListGroup, this.VideolstGroup);
                }
                if (retVal == false)
                {
                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_LAST_PLAYLIST), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            catch
            {
                ;//ログ=>処理中のエラーをすべて捕らえる
            }
        }

        /// <summary>
        /// DeletePlayList
        /// </summary>
        private bool DeletePlayList(Bravenia.UI.ResourceLoad.PLListBox currentListBox, System.Collections.ObjectModel.ObservableCollection<Bravenia.Model.PlaylistData> currentPlayListGroup, Bravenia.UI.ResourceLoad.PLListBox otherListBox)
        {
            try
            {
                bool isUpdate = false;
                // Missing arguments, no selection or an empty collection all return false, which
                // the callers report with the last-playlist warning.
                if (currentListBox == null || currentPlayListGroup == null)
                {
                    return false;
                }
                if (currentListBox.SelectedItem == null || currentPlayListGroup.Count < 1)
                {
                    return false;
                }
                // The selected index is captured before m_editor deletes the playlist and is
                // reused below to choose the next selection.
                int index = currentListBox.SelectedIndex;
                if (currentPlayListGroup[index].ContentsData.Count > 0)
                {
                    // A playlist that still has content needs confirmation. Any answer other than
                    // Yes returns true, so callers treat the command as handled and show no
                    // warning.
                    MessageBoxResult messResult = m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_PLAYLIST_HAS_CONTENT), m_applicationTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (messResult != MessageBoxResult.Yes)
                    {
                        return true;
                    }
                    // isUpdate records that content was removed along with the playlist, which
                    // triggers the UI update at the end.
                    isUpdate = true;
                }
                // If m_editor refuses the deletion, false is returned before any selection change
                // or undo reset.
                bool success = m_editor.DeletePlaylist(currentPlayListGroup[index]);
                if (success == false)
                {
                    return false;
                }
                // After deletion, the item above is selected, or the new first item when the first
                // was deleted. For example, deleting index 2 of four selects index 1, and deleting
                // index 0 selects the item that moved up into index 0.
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
                    Bravenia.Model.PlaylistData playListData = currentListBox.Items[currentListBox.SelectedIndex] as Bravenia.Model.PlaylistData;
                    // The container for the newly selected playlist is fetched and focused, which
                    // moves keyboard focus into this list box.
                    Bravenia.UI.ResourceLoad.PLListBoxItem pLListBoxItem = currentListBox.ItemContainerGenerator.ContainerFromItem(playListData) as Bravenia.UI.ResourceLoad.PLListBoxItem;
                    pLListBoxItem.Focus();
                }
                else
                {
                    // With this group now empty, selection passes to the other group if it has a
                    // selected item. Otherwise the contents tray is shown.
                    if (m_ContentEditBase.GetSelectListboxItem(otherListBox) == false)
                    {
                        this.FromPlaylistToContentsTray();
                    }
                }
                m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                // m_IsDeletePlaylist is set before UpdateUIAfterAddOrRemoveFile runs, and only
                // when the deleted playlist held content.
                if (isUpdate == true)
                {
                    this.m_IsDeletePlaylist = true;
                    this.UpdateUIAfterAddOrRemoveFile();
                }
                return true;
            }
            catch
            {
                // Any exception is reported as false, the same result as a refused deletion, so
                // callers show the last-playlist warning.
                return false;
            }
        }

    }
}
