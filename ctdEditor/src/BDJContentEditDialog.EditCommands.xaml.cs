/*
 * Handles the content edit dialog's edit commands: undo and redo, opening the video editor on one
 * selected video, loading and binding playlist data when the window loads, context menu actions,
 * and copy, cut and paste of media items. Most handlers pass the work to the shared content edit
 * helper or to the main UI object, and then set the enabled state of the Undo, Redo and Paste menu
 * items to match. Copy and cut share state across calls: the copy list, the cut list, the copied
 * and cut flags, and the playlist the cut came from. Paste relies on that state. Cut items are
 * marked by showing a rectangle named in each item's template, and those markers are cleared again
 * when a later copy or cut replaces the cut set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Bravenia.Logic.ProjectManagement;
using Temujin.Model;
using Bravenia.UI.Base;
using Bravenia.UI.ctdeControl;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO;
using Bravenia.Logic.TemujinApp;
using System.Collections;
using Bravenia.Model;

namespace Bravenia.UI.Base {
    public partial class BDJContentEditDialog : Window, Bravenia.Model.MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI {

        #region undo redo operations

        /// <summary>
        /// Stores the undo/redo interface on the dialog and passes the same instance to the content
        /// edit helper, so both use one command stack; a null argument is ignored and the previous
        /// interface stays in place.
        /// </summary>
        public void SetUndoRedoInterface(Logic.IUndoRedo iUndoRedo)
        {
            if (iUndoRedo != null)
            {
                this.UndoRedo = iUndoRedo;
                m_ContentEditBase.SetUndoRedoInterface(iUndoRedo);
            }
        }
        
        /// <summary>
        /// Runs one redo through UndoRedo.Do, whose return value is kept as the remaining redo
        /// count. Any exception is swallowed, so the menu states are left as they were at the point
        /// of failure.
        /// </summary>
        public void Redo()
        {
            try
            {
                this.redoCommandStackCount = this.UndoRedo.Do();

                // After a redo there is always something to undo, so Undo is enabled without
                // checking.
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_UNDO, true);

                // Restores the page item selection for the redo direction before the UI is
                // refreshed.
                UndoRedoSelectPageItems(true);
                this.RefreshContentEditUI();

                // Redo stays enabled only while commands remain, e.g. Do returning 2 keeps it
                // enabled and returning 0 disables it.
                if (redoCommandStackCount > 0)
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_REDO, true);
                }
                else
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_REDO, false);
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Pops one or more commands off the undo stack and then refreshes the UI; Undo is disabled
        /// and Redo enabled at the end regardless of how many commands remain.
        /// </summary>
        public void Undo()
        {
            try
            {
                // There are two commands( split & delete ) at the same time when do the operation as split chapter operation
                while (_failedSplitCnt >= 0)
                {
                    // Runs _failedSplitCnt + 1 times: with _failedSplitCnt at 1 it undoes two
                    // commands, the delete and then the split, and leaves the counter at -1. If
                    // _failedSplitCnt is already below zero, nothing is undone and
                    // undoCommandStackCount keeps its earlier value.
                    this.undoCommandStackCount = this.UndoRedo.Undo();
                    _failedSplitCnt--;
                    // Stops early once the undo stack is empty, so the counter may stay at 0 or
                    // above; for example, starting at 1 with a first Undo returning 0 leaves it at
                    // 0.
                    if (undoCommandStackCount == 0)
                    {
                        break;
                    }
                }

                UndoRedoSelectPageItems(false);
                // The helper's undo/redo state is reset only when commands are still on the stack
                // after this undo.
                if (undoCommandStackCount > 0)
                {
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                }
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_UNDO, false);
                this.RefreshContentEditUI();

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_REDO, true);
            }
            catch (Exception ex)
            {
                
            }
        }

        #endregion

        #region eidt operations

        /// <summary>
        /// Open Onimusha Editor
        /// </summary>
        internal void StartOnimushaEditor()
        {
            // Acts only on a single selection; with no items or several items selected, nothing
            // happens.
            if (this.lstImageView != null && lstImageView.SelectedItems.Count == 1)
            {
                MediaFileProperty mediafile = this.lstImageView.SelectedItem as MediaFileProperty;
                if (mediafile == null || mediafile.Type != FileType.VIDEO)
                {
                    //only video file can be edited by editor
                    return;
                }

                // The editor gets the application object and this window as its owner, so it is
                // shown on top of this dialog.
                Bravenia.UI.Editor.EditorUI editor = new Bravenia.UI.Editor.EditorUI(mediafile);
                editor.EditorTemujinApp = m_TemujinApp;
                editor.Owner = this;
                // Sets the split limit from the fixed total of 500 less the existing chapters, and
                // takes one more off when chapters exist: 3 chapters give 500 - 3 - 1 = 496, no
                // chapters gives 500.
                if (mediafile.ChapterList.Count != 0)
                {
                    editor.Max_Division_Count = 500 - mediafile.ChapterList.Count - 1;   //shrink one point
                }
                else
                {
                    editor.Max_Division_Count = 500 - mediafile.ChapterList.Count;
                }
                // The per-playlist and all-playlists chapter maxima are computed now, before the
                // editor opens, so the editor checks splits against the project state at this
                // moment.
                editor.OnePlaylistMaxDivisonNumber = GetMaxChapterNumberCurPlaylist();
                editor.AllPlaylistMaxDivisonNumber = GetMaxChapterNumberAllPlaylist();
                // The flag stays true while ShowChildDialog runs and is cleared after the result
                // has been handled, so other code can tell that the editor session is in progress.
                m_IsStartOnimushaEditor = true;
                this.m_TemujinBaseUI.ShowChildDialog(editor);

                // Cut information is applied only when the editor reports saved changes and the
                // content editor object exists. The disc space display and title duration are then
                // recomputed, since cutting changes the length of the video.
                if (editor.SaveChange && m_editor != null)
                {
                    m_editor.UpdateVideoCutInfo(mediafile);
                    TemujinBaseUI.GetMainUI().RushDiscSpaceForEditor();

                    TitleDuration();

                }
                m_IsStartOnimushaEditor = false;
            }
        }
        #endregion

        #region GridView or listView operation.

        private void EnableTemujinUiForDiscRequirSpec()
        {
           
        }

        /// <summary>to update UI after cutting or deleting.</summary>
        private void UpdateUIAfterAddOrRemoveFile()
        {
            // Runs the local disc requirement hook first, then asks the main UI to update after
            // the file change with both flags set; the main UI call is skipped when no main UI is
            // attached.
            this.EnableTemujinUiForDiscRequirSpec();

            if (m_TemujinBaseUI != null)
            {
                this.m_TemujinBaseUI.UpdateUIAfterAddOrRemoveFile(true, true);
            }
        }

        /// <summary>
        /// 動画編集後のチャプタリストを読み込む
        /// </summary>
        public void ReadXmlAfterVideoEdit()
        {
            // Reads the chapter list back from the file at m_vceFilePath into the media file being
            // edited. If the file does not exist, the media file property is left unchanged.
            FileInfo fileInfo = new FileInfo(m_vceFilePath);
            if (fileInfo.Exists)
            {
                m_XmlFileReader.GetMediaFileInfo(m_ContentEditMediaFileProperty, m_vceFilePath);
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// get the data from the ContentEdit.
        /// </summary>
        public void GetContentEditUIDataSecondTime()
        {
            // Rebuilds the tray data and the music and online album playlist groups from the
            // content editor and binds them to the lists again. Unlike OnLoaded, it does not
            // change the display mode or the selection.
            try
            {
                string play_list_name = string.Empty;
                string slideshow_name = string.Empty;
                // Each default name is the loaded format string with an empty argument in its
                // first placeholder.
                play_list_name = string.Format(m_stringLoader.GetString(M_PLAYLIST_DEFAULT_NAME), string.Empty);
                slideshow_name = string.Format(m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME), "");
                m_TrayDataCollection = m_editor.GetTrayBindingData();
                m_BDJDataPlayListGroup = m_editor.GetUIBindingData(FileType.MUSIC);
                m_OnlineAlbumDataPlayListGroup = m_editor.GetUIBindingData(FileType.ONLINEALBUMS);

                m_editor.SetDefaultPlaylistName(play_list_name, FileType.MUSIC);
                m_editor.SetDefaultPlaylistName(slideshow_name, FileType.PICTURE);

                this.BDJPlaylistGroup.ItemsSource = m_BDJDataPlayListGroup;
                this.OnlineAlbumlstGroup.ItemsSource = m_OnlineAlbumDataPlayListGroup;

                // The edit box shows the name of the playlist at the current list selection, or is
                // emptied when no playlist is selected, so that it matches the newly bound data.
                if (this.BDJPlaylistGroup.SelectedIndex != -1)
                {
                    this.EditBoxOfBDJPlayList.Text = m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].Name;
                }
                else
                {
                    this.EditBoxOfBDJPlayList.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            try
            {
                
                // Prepares runs before the state manager flags are read, so the values captured
                // below include any change it makes.
                Prepares();
                
                //for putting edit-state onto StackManager when return to project edit from playboxMenu_Edit
                bool projectChanged = Bravenia.Utility.StateManagerLogic.StateManager.GetStateManagerInstance().GetProjectChange();
                // The three change flags are read here and written back near the end of the
                // non-tray branch, so that the binding and selection changes made while loading do
                // not show up as user edits. In the tray branch they are not restored.
                bool previewChanged = Bravenia.Utility.StateManagerLogic.StateManager.GetStateManagerInstance().GePreviewChange();
                bool projectDataChange = Bravenia.Utility.StateManagerLogic.StateManager.GetStateManagerInstance().GetProjectDataChange();

                // Adding an online album is possible only when at least one online service is
                // registered.
                this.btnOnlineAlbumAdd.IsEnabled = m_OnlineServiceProxy.GetServiceCount() > 0 ? true : false;

                string play_list_name = string.Empty;
                string slideshow_name = string.Empty;
                play_list_name = string.Format(m_stringLoader.GetString(M_PLAYLIST_DEFAULT_NAME), string.Empty);
                slideshow_name = string.Format(m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME), "");
                m_TrayDataCollection = m_editor.GetTrayBindingData();
                m_BDJDataPlayListGroup = m_editor.GetUIBindingData(FileType.MUSIC);
                m_OnlineAlbumDataPlayListGroup = m_editor.GetUIBindingData(FileType.ONLINEALBUMS);

                m_editor.SetDefaultPlaylistName(play_list_name, FileType.MUSIC);
                m_editor.SetDefaultPlaylistName(slideshow_name, FileType.PICTURE);
                // The display is set to thumbnails on every load. The toggle buttons below follow
                // the helper's ImageMode, and the zoom slider works only in thumbnail mode.
                m_editor.SetDisplayModel(DisplayModel.THUMBNAIL);
                this.SetListViewStyle(DisplayModel.THUMBNAIL);

                if (m_ContentEditBase.ImageMode == DisplayModel.THUMBNAIL)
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

                // Runs once per dialog instance: it registers this window as the file add info
                // target, binds the playlist lists, looks up the disk and album grid views, and
                // selects the first music playlist or, when there is none, the first online album.
                if (m_ContentEditUILoadFirst)
                {
                    m_editor.SetFileAddInfoIf(this);
                    this.BDJPlaylistGroup.ItemsSource = m_BDJDataPlayListGroup;
                    this.OnlineAlbumlstGroup.ItemsSource = m_OnlineAlbumDataPlayListGroup;
                    m_ContentEditUILoadFirst = false;
                    m_diskView = this.TryFindResource(DISK_GRIDVIEW_SOURCE) as ViewBase;
                    m_albumView = this.TryFindResource(ALBUM_GRIDVIEW_SOURCE) as ViewBase;


                    if (this.BDJPlaylistGroup != null && this.BDJPlaylistGroup.Items.Count > 0)
                    {
                        this.BDJPlaylistGroup.SelectedIndex = 0;
                    }
                    else if (this.OnlineAlbumlstGroup != null && this.OnlineAlbumlstGroup.Items.Count > 0)
                    {
                        this.OnlineAlbumlstGroup.SelectedIndex = 0;
                    }
                }

                // When no tray is selected, the previous playlist type decides the selection. With
                // an unknown type, whichever list the helper finds selected wins, and if neither
                // is selected the view falls back to the contents tray. The music and online album
                // types select the first entry of their list. If both lists are empty, the view
                // also falls back to the tray.
                if (!m_TrayIsSelected)
                {
                    if (this.BDJPlaylistGroup.Items.Count > 0 || this.OnlineAlbumlstGroup.Items.Count > 0)
                    {
                        if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType)
                        {
                            if (m_ContentEditBase.GetSelectListboxItem(BDJPlaylistGroup))
                            {
                                m_BDJPlaylistIsSelected = true;
                                m_OnlineAlbumIsSelected = false;
                            }
                            else if(m_ContentEditBase.GetSelectListboxItem(OnlineAlbumlstGroup))
                            {
                                m_BDJPlaylistIsSelected = false;
                                m_OnlineAlbumIsSelected = true;
                            }
                            else
                            {
                                FromPlaylistToContentsTray();
                            }
                        }
                        else if (m_playListSelect.PlayListType == ContentEditPlayListType.BDJType)
                        {
                            this.BDJPlaylistGroup.SelectedIndex = 0;
                        }
                        else
                        {
                            this.OnlineAlbumlstGroup.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        FromPlaylistToContentsTray();
                    }
                    
                    if (this.m_TemujinBaseUI != null)
                    {
                        // Rename and delete are disabled while the selected music playlist is the
                        // add entry (IsAddModel) and enabled for a real playlist.
                        if (BDJPlaylistGroup.SelectedItems.Count > 0)
                        {
                            currentPlaylistData = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                            if (currentPlaylistData.IsAddModel)
                            {
                                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PLAYLIST_RENAME, false);
                                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PLAYLIST_DELETE, false);
                            }
                            else
                            {
                                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PLAYLIST_RENAME, true);
                                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PLAYLIST_DELETE, true);
                            }
                        }
                        // When an online album is also selected, it replaces the music playlist as
                        // currentPlaylistData, because it is assigned second.
                        if (OnlineAlbumlstGroup.SelectedItems.Count > 0)
                        {
                            currentPlaylistData = m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex];
                        }
                    }

                    m_applicationTitle = m_stringLoader.GetString(ID_COMMON_PROGRAM_NAME);
                    m_messageBoxTitle = m_stringLoader.GetString(ID_COMMON_MESSAGE_TITLE_NAME);

                    Bravenia.Utility.StateManagerLogic.StateManager.GetStateManagerInstance().SetProjectChange(projectChanged);
                    Bravenia.Utility.StateManagerLogic.StateManager.GetStateManagerInstance().SetPreviewChange(previewChanged);
                    Bravenia.Utility.StateManagerLogic.StateManager.GetStateManagerInstance().SetProjectDataChange(projectDataChange);

                    m_ContentEditBase.SetToggleBtnTabOrder(this.btnListView, this.btnThumbnailView);
                }
                else
                {
                    // With the tray selected, the content view shows the tray and the music
                    // playlist selection flag is cleared.
                    FromPlaylistToContentsTray();
                    m_BDJPlaylistIsSelected = false;
                }

                // Menu status, the playlist box and the playlist contents are refreshed after
                // every load, whichever branch ran.
                GetContentEditUIMenuStatus();
                if (this.m_TemujinBaseUI!=null)
                {
                    this.m_TemujinBaseUI.ContentEditMenuItemStatus();
                }

                UpdatePlaylistBoxUI();

                RefreshPlaylist();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Applies the list and column header styles for a display mode. It returns without change
        /// when the list's view is not a GridView, and any exception is swallowed.
        /// </summary>
        public void SetListViewStyle(DisplayModel displayModel)
        {
            try
            {
                m_GridViewStyle = this.lstImageView.View as GridView;
                if (m_GridViewStyle == null)
                {
                    return;
                }
                // Both branches give the list the same thumbnail style; only the column header
                // container style depends on the mode.
                if (displayModel == DisplayModel.THUMBNAIL)
                {
                    this.lstImageView.SetValue(FrameworkElement.StyleProperty, this.Resources[M_THUMBNAILSTYLE] as Style);
                    m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE1) as Style);
                }
                else
                {
                    this.lstImageView.SetValue(FrameworkElement.StyleProperty, this.Resources[M_THUMBNAILSTYLE] as Style);
                    m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE2) as Style);
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void OnClickDeleteContent(object sender, EventArgs e)
        {
            
            OnContentsDelete();
        }

        /// <summary>
        /// play the selected media file.
        /// </summary>
        private void OnClickPlayContent(object sender, EventArgs e)
        {
            OnContentsPlay();
        }

        /// <summary>
        /// rotate the selected picture to the left.
        /// </summary>
        private void OnClickRotateLeft(object sender, EventArgs e)
        {
            // Rotates the selected pictures 90 degrees counterclockwise (-90). The selected music
            // playlist is passed when one exists; otherwise null is passed for tray content.
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData playlistData = this.m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(-90, lstImageView, playlistData);
            }
            else
            {
                m_ContentEditBase.PictureRotate(-90, lstImageView, null);
            }
        }

        /// <summary>
        /// rotate the selected picture to the right.
        /// </summary>
        private void OnClickRotateRight(object sender, EventArgs e)
        {
            // Rotates by +90, clockwise, and passes the playlist the same way as the left
            // rotation.
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData playlistData = this.m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(90, lstImageView, playlistData);
            }
            else
            {
                m_ContentEditBase.PictureRotate(90, lstImageView, null);
            }
        }
                
        private void OnClickEditVideo(object sender, EventArgs e)
        {
            StartOnimushaEditor();
        }

        /// <summary>
        /// perpare to play the selected media file.
        /// </summary>
        private void ContextMenuContentPlay_Click(object sender, EventArgs e)
        {
            // Only hides the context menu and raises the play flag on ListviewContentMenu;
            // playback itself is not started from this handler.
            ContextMenu contextMenu = VisualTreeAssistor.FindVisualParentByType<ContextMenu>(sender as DependencyObject);
            if (contextMenu != null)
            {
                contextMenu.Visibility = Visibility.Collapsed;
            }
            ListviewContentMenu.IsPlayContextClickSign = true;
        }

        /// <summary>
        /// perpare to cut the selected media file.
        /// </summary>
        private void ContextMenuContentCut_Click(object sender, EventArgs e)
        {
            try
            {
                OnContentsCut();
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// perpare to copy the selected media file.
        /// </summary>
        private void ContextMenuContentCopy_Click(object sender, EventArgs e)
        {
            try
            {
                OnContentsCopy();
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// switch the selected media files between 2D and 3D.
        /// </summary>
        private void ContextMenuContent3D_Click(object sender, EventArgs e)
        {
            // Reads the menu item's checked state as it is when Click is raised and applies it as
            // the 3D setting to the selected items through the thumbnail manager. A sender that is
            // not a MenuItem is ignored.
            if (((this.lstImageView != null) && (m_ContentEditBase != null)))
            {
                MenuItem mi = sender as MenuItem;
                if (mi==null)
                {
                    return;
                }
                bool is3DNow = mi.IsChecked;

                m_ContentEditBase.SetContent2D3D(ThumbnailMgr.Instance, this.lstImageView, is3DNow);
            }
        }

        /// <summary>
        /// perpare to turn left the selected media file.
        /// </summary>
        private void ContextMenuContentTurnLeft_Click(object sender, EventArgs e)
        {
            // Same -90 rotation as the left rotate button, reached from the context menu.
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData playlistData = this.m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(-90, lstImageView, playlistData);
            }
            else
            {
                m_ContentEditBase.PictureRotate(-90, lstImageView, null);
            }
        }

        /// <summary>
        /// perpare to turn right the selected media file.
        /// </summary>
        private void ContextMenuContentTurnRight_Click(object sender, EventArgs e)
        {
            // Same +90 rotation as the right rotate button, reached from the context menu.
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData playlistData = this.m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(90, lstImageView, playlistData);
            }
            else
            {
                m_ContentEditBase.PictureRotate(90, lstImageView, null);
            }
        }
                
        /// <summary>
        /// video edit Click
        /// </summary>
        private void ContextMenuTrayVideoEdit_Click(object sender, EventArgs e)
        {
            // The context menu is collapsed before the editor opens, so it does not stay visible
            // over the editor dialog.
            ContextMenu contextMenu = VisualTreeAssistor.FindVisualParentByType<ContextMenu>(sender as DependencyObject);
            if (contextMenu != null)
            {
                contextMenu.Visibility = Visibility.Collapsed;
            }
            StartOnimushaEditor();
        }

        /// <summary>
        /// perpare to delete the selected media files.
        /// </summary>
        private void ContextMenuContentDelete_Click(object sender, EventArgs e)
        {
            OnContentsDelete();
        }

        /// <summary>
        /// AddFileFromDialog
        /// </summary>
        private void ContextMenuContentAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                // File adding, device import and album import are handled by the main UI; the
                // exceptions from the first two are swallowed here.
                m_TemujinBaseUI.AddFileFromDialog();
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>It will show the SD card or other usb file.</summary>
        private void ContextMenuContentAddFromDevice_Click(object sender, EventArgs e)
        {
            try
            {
                m_TemujinBaseUI.ImportFile();
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>AddContentFromAlbumm</summary>
        private void ContextMenuContentAddFromAlbum_Click(object sender, EventArgs e)
        {
            m_TemujinBaseUI.AddContentFromAlbum();
        }

        /// <summary>to paly the playlist.</summary>
        private void ContextMenuContentPlayList_Click(object sender, EventArgs e)
        {
            try
            {
                PlayPlayList();
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// perpare to paste the media files to the selected playlist.
        /// </summary>
        private void ContextMenuContentPaste_Click(object sender, EventArgs e)
        {
            try
            {
                OnContentsPaste();
            }
            catch (Exception ex)
            {
               
            }
        }

        /// <summary>sort the list of the playlist by the taken time.</summary>
        private void ContextMenuContentDateTaken_Click(object sender, EventArgs e)
        {
            try
            {

                // The sort combo box item is set before sorting so that the combo box shows the
                // order chosen from the context menu; both the tray and the playlist sort keys are
                // passed.
                m_CurrentComboBoxItem = SortByTakenTime;
                ContentSort(TraySortType.SORT_BY_TAKEN_TIME, SortType.SORT_BY_TAKEN_TIME);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>sort the list of the playlist by the update time.</summary>
        private void ContextMenuContentDateModified_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as taken time sort, using the update time keys.
                m_CurrentComboBoxItem = SortByUpdateTime;
                ContentSort(TraySortType.SORT_BY_UPDATE_TIME, SortType.SORT_BY_UPDATE_TIME);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>select all the media files.</summary>
        private void ContextMenuContentSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                OnSelecteAll();
            }
            catch (Exception ex)
            {
                
            }
        }

        #endregion

        #region Copy, Cut. CopyPaste, CutPaste operations

        /// <summary>
        /// is the cut content selected.
        /// </summary>
        /// <param name="CutContentslist"></param>
        /// <returns></returns>
        private bool HasCutContentIsSelected(ArrayList CutContentslist)
        {
            // Returns true as soon as any non-null entry of the list is among the list view's
            // current selection; a null or empty list gives false.
            bool rtb = false;

            if (CutContentslist != null)
            {
                foreach (MediaFileProperty curItem in CutContentslist)
                {
                    if (curItem != null && this.lstImageView.SelectedItems.Contains(curItem))
                    {
                        rtb = true;
                        break;
                    }
                }
            }

            return rtb;
        }

        /// <summary>copy the content.</summary>
        public void OnContentsCopy()
        {
            // Copy starts a new clipboard action, so the undo/redo state is reset first.
            m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, true);

            // The copied flag is set and the cut flag cleared only when something is selected;
            // with an empty selection both flags keep their earlier values.
            if (this.lstImageView.SelectedItems.Count > 0)
            {
                this.m_ContentsIsCopied = true;
                this.m_ContentsIsCutedFromPlayList = false;
            }

            // If any cut item is being copied again, the cut markers of all cut items are hidden
            // and the cut list is emptied, so a later paste acts on the copy rather than on the
            // cut.
            if (m_CutPasteContents != null && HasCutContentIsSelected(m_CutPasteContents))
            {
                ClearCutState(m_CutPasteContents);
                m_CutPasteContents.Clear();
            }

            this.lstImageView.IsAllItemOpacity = true;
            m_CopyPasteContentsArrayList.Clear();
            m_ContentsTypeSource = FileType.NONE;
            // Items are collected only from the tray or a selected music playlist, and the source
            // type is then set to MUSIC; otherwise the source type stays NONE and the copy list
            // stays empty.
            if (m_TrayIsSelected || this.BDJPlaylistGroup.SelectedItem != null)
            {
                m_ContentsTypeSource = FileType.MUSIC;
                for (int i = 0; i < this.lstImageView.SelectedItems.Count; i ++)
                {
                    MediaFileProperty mediafile = lstImageView.SelectedItems[i] as MediaFileProperty;
                    if (mediafile !=null)
                    {
                        m_CopyPasteContentsArrayList.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }
            }

            // The final Paste state depends only on the copy list: copying three media items
            // enables Paste, and copying with nothing usable selected disables it.
            if (m_CopyPasteContentsArrayList.Count > 0)
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, true);
            }
            else
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, false);
            }
        }

        /// <summary>set the paste menu item state.</summary>
        private void SetPasteMenuItemState()
        {
            // Paste is disabled first and enabled again if either the cut list or the copy list
            // has entries, with the cut list checked first.
            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, false);

            if (m_CutPasteContents != null && m_CutPasteContents.Count > 0)
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, true);
            }
            else if (m_CopyPasteContentsArrayList != null && m_CopyPasteContentsArrayList.Count > 0)
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, true);
            }
        }
        #endregion

        #region UserControl Event Handler

        /// <summary>
        /// execute this function when unloaded.
        /// </summary>
        private void OnUnLoaded(object sender, EventArgs e)
        {
            // Empties the cut list, resets item opacity, disposes the shared thumbnail manager
            // instance and clears the disc space background.
            if (m_CutPasteContents != null)
            {
                m_CutPasteContents.Clear();
            }
            this.lstImageView.IsAllItemOpacity = true;
            ThumbnailMgr.Instance.Dispose();
            this.DiscSpaceDisplayerBorder.Background = null;

            // Releases the helper's undo/redo interface so that it does not keep the command stack
            // after the window is unloaded.
            this.m_ContentEditBase.ReleaseUndoRedoInterface();

            if (this.DiscSpaceBorder != null)
            {
                // Detaches the handlers attached for this window. Removing with new delegates
                // works because delegates with the same target and method compare equal.
                DiscSpaceBorder.SizeChanged -= new SizeChangedEventHandler(DiscSpaceBorder_SizeChanged);
            }

            if (this.lstImageView != null)
            {
                this.lstImageView.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new RoutedEventHandler(OnMouseLeftButtonDownListView));
                this.lstImageView.RemoveHandler(UIElement.PreviewMouseDownEvent, new RoutedEventHandler(OnPreviewMouseDownListView));
            }

            if (this.SortComboBox != null)
            {
                SortComboBox.DropDownClosed -= new EventHandler(OnDropDownClosedSortComboBox);
                SortComboBox.DropDownOpened -= new EventHandler(OnDropDownOpenedSortComboBox);
            }

            if (m_TemujinBaseUI != null)
            {
                this.m_TemujinBaseUI.EnableDialogChanged -= new EnableDialogChangedEventHandler(this.OnEnableDialogChanged);
            }
        }

        #endregion

        /// <summary>
        /// 指定オブジェクトから名前が一致するエレメントを探して返す
        /// </summary>
        /// <param name="obj">指定オブジェクト</param>
        /// <param name="name">エレメント名</param>
        /// <returns>一致するエレメント</returns>
        private object FindChildElementByName(DependencyObject obj, string name)
        {
            // Searches the visual tree depth first and checks each node before its children, so
            // the node passed in can be the match and the first match found wins; null is returned
            // when nothing matches or obj is null.
            if (obj == null)
                return null;

            object val = obj.GetValue(FrameworkElement.NameProperty);
            if (val != null && val.ToString().Equals(name))
                return obj;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                object child;
                child = FindChildElementByName(VisualTreeHelper.GetChild(obj, i), name);
                if (child != null)
                    return child;
            }
            return null;
        }

        private void ClearCutState(ArrayList ContentsList)
        {
            // Hides the cut marker of each listed item. Pictures use the marker named
            // rec_cut_Thumb, and every other type uses rec_cut_Thumb_video. Items that currently
            // have no generated container, such as ones scrolled out of a virtualized list, are
            // skipped, and their markers are left as they are.
            if (ContentsList != null)
            {
                foreach (MediaFileProperty curItem in ContentsList)
                {
                    if (curItem != null)
                    {
                        MaterialListViewItem curMaterialListViewItem = this.lstImageView.ItemContainerGenerator.ContainerFromItem(curItem) as MaterialListViewItem;
                        if (curMaterialListViewItem != null)
                        {
                            if (FileType.PICTURE == curItem.Type)
                            {
                                Rectangle curTarget = FindChildElementByName(curMaterialListViewItem, "rec_cut_Thumb") as Rectangle;
                                if (curTarget != null)
                                {
                                    curTarget.Visibility = Visibility.Collapsed;
                                }
                            }
                            else
                            {
                                Rectangle curTarget = FindChildElementByName(curMaterialListViewItem, "rec_cut_Thumb_video") as Rectangle;
                                if (curTarget != null)
                                {
                                    curTarget.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the cut set with the current selection from the selected music playlist and
        /// shows a cut marker on each item. Earlier cut markers are cleared first, and the copy
        /// flag is turned off.
        /// </summary>
        public void OnContentsCut()
        {
            // set the undoRedo stack, when it is operated with the copy or paste after cut
            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, true);
            // Resets the undo/redo state before cutting, as copy does, so the undo/redo stack
            // matches this cut when a copy or paste follows it.
            m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);

            //If the last cut is in the tray, clear the opacity state to the copy/paste state.
            ArrayList ContentsList = new ArrayList();
            // Only earlier cut items that are not selected again have their markers hidden; the
            // selected ones get a marker again below, so their markers are not hidden only to be
            // shown again.
            if (m_CutPasteContents != null)
            {
                foreach (MediaFileProperty curItem in m_CutPasteContents)
                {
                    if (curItem != null && !this.lstImageView.SelectedItems.Contains(curItem))
                    {
                        ContentsList.Add(curItem);
                    }
                }
            }

            ClearCutState(ContentsList);

            //Create Cut/Paste ArrayList.
            m_ContentsIsCutedFromPlayList = true;
            this.m_ContentsIsCopied = false;
            if (m_CutPasteContents != null)
            {
                m_CutPasteContents.Clear();
            }

            // handle the cut method
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                this.lstImageView.IsAllItemOpacity = true;
                foreach (MediaFileProperty curItem in this.lstImageView.SelectedItems)
                {
                    if (curItem != null)
                    {
                        m_CutPasteContents.Add(curItem);
                        // The marker rectangle depends on the type in the same way as in
                        // ClearCutState, and items without a generated container are added to the
                        // cut list without a visible marker.
                        if (FileType.PICTURE == curItem.Type)
                        {
                            MaterialListViewItem curMaterialListViewItem = this.lstImageView.ItemContainerGenerator.ContainerFromItem(curItem) as MaterialListViewItem;
                            if (curMaterialListViewItem != null)
                            {
                                Rectangle curTarget = FindChildElementByName(curMaterialListViewItem, "rec_cut_Thumb") as Rectangle;
                                if (curTarget != null)
                                {
                                    curTarget.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        else 
                        {
                        	MaterialListViewItem curMaterialListViewItem = this.lstImageView.ItemContainerGenerator.ContainerFromItem(curItem) as MaterialListViewItem;
                            if (curMaterialListViewItem != null)
                            {
                                Rectangle curTarget = FindChildElementByName(curMaterialListViewItem, "rec_cut_Thumb_video") as Rectangle;
                                if (curTarget != null)
                                {
                                    curTarget.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }
                // The source playlist is remembered so that paste knows where the cut items came
                // from.
                m_PlayListCutedFrom = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
            }

            // Paste stays enabled only when the cut list has entries, e.g. cutting two items
            // enables it, while an empty selection or no selected music playlist disables it.
            if (m_CutPasteContents.Count > 0)
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, true);
            }
            else
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EDIT_PASTE, false);
            }
        }
    }
}
