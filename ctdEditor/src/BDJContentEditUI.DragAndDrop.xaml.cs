/*
 * Handles files dropped onto the editor page and the list view's right-click menus, plus picture
 * rotation, content sorting and select-all. FileDropOnDragArea sorts the dropped paths into
 * picture, video, folder and unsupported lists. It then sends them either to the selected playlist
 * through m_editor.DragDropAdd or, through a queued dispatcher call, to
 * m_TemujinBaseUI.AddFileToLogic. Shared page flags decide which branch, menu or selection acts:
 * m_TrayIsSelected, m_BDJPlaylistIsSelected, m_OnlineAlbumIsSelected and m_IsTextBoxEditing.
 * Sorting first asks for confirmation through a dialog. Ticking its "don't show again" option is
 * stored through RegistryEditor under the message key, so later sorts skip the dialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Data;
using System.Windows.Threading;
using System.Linq;
using System.IO;
using Temujin.Model;
using Bravenia.Utility;
using Bravenia.UI.Base;
using Bravenia.UI.ResourceLoad;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for BDJContentEditUI.xaml
    /// </summary>
    public partial class BDJContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {
        #region Interface method of IListViewUI

        //After drag file on drag area, call this function to add file to Disc.
        //If current PlayList selected, the file need added into PlayList.
        public void FileDropOnDragArea(ArrayList filePathList)
        {
            // A null or empty list returns before undo/redo is reset or the window is brought
            // forward, so an empty drop changes nothing.
            if (filePathList == null || filePathList.Count < 1)
	        {
		        return;
	        }

            // Starts as Success and is only overwritten through the ref argument of DragDropAdd;
            // only the NeedConvertMid result changes the flow below.
            SourceAddError addFileResult = SourceAddError.Success;

            try
            {
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                m_TemujinBaseUI.SetWindowForeground();
                
                MediaFileManager manager = MediaFileManager.GetInstance();  
                // fileList gathers pictures, videos and unsupported paths alike, so unsupported
                // entries still travel with supported ones. Example: dropping a.jpg, b.mp4 and
                // c.txt gives fileList {a, b, c}, pictureList {a}, videoList {b} and
                // unsupportedList {c}.
                ArrayList fileList = new ArrayList(); //The array store sum file
                ArrayList videoList = new ArrayList();    //The storage have Video file
                ArrayList pictureList = new ArrayList();  //The storage have picture file
                ArrayList folderList = new ArrayList();   //The storage have folder
                ArrayList resultList = new ArrayList();
                ArrayList unsupportedList = new ArrayList();
                
                // Stays null for a normal drag and is filled only on the DragPMBFolder path;
                // GetFileFromType uses exactly this to choose between MENU and PMB.
                ArrayList PMBContentsList = null;

                // An empty DragPMBFolder means an ordinary drop whose entries are file system
                // paths to classify; otherwise the entries are taken as they are, without
                // classification.
                if (string.IsNullOrEmpty(m_TemujinBaseUI.DragPMBFolder))
                {
                    #region from normal drag

                    // Classification order matters: picture first, then video, then an existing
                    // directory, and anything else counts as unsupported. Entries that are not
                    // strings are skipped without any message.
                    for (int index = 0; index < filePathList.Count; index++)
                    {
                        string filePath = filePathList[index] as string;
                        if (filePath != null)
                        {
                            if (manager.IsPicture(filePath))// Judeging the file is picture.
                            {
                                fileList.Add(filePath);
                                pictureList.Add(filePath);
                            }
                            else if (manager.IsVideo(filePath)) // Judeging the file is Video.
                            {
                                fileList.Add(filePath);
                                videoList.Add(filePath);
                            }
                            else if (Directory.Exists(filePath))    // Judeging is it a folder.
                            {
                                folderList.Add(filePath);
                            }
                            else
                            {
                                unsupportedList.Add(filePath);
                                fileList.Add(filePath);
                            }
                        }
                    }

                    // The drop is refused only when nothing at all is usable. Example: dropping
                    // only c.txt leaves all three lists empty, so the unsupported message shows
                    // and the method returns. Dropping c.txt together with a.jpg continues, with
                    // c.txt still inside fileList.
                    if (pictureList.Count == 0 && videoList.Count == 0 && folderList.Count == 0)
                    {
                        m_ContentEditBase.ShowUnsupportedMessage( unsupportedList );
                        return;
                    }
                    #endregion
                }
                else
                {
                    #region from PMB drag

                    // Entries are copied as they are, so a non-string entry becomes null here. The
                    // single folder entry makes folderList.Count 1 with fileList empty, which
                    // selects the folder branch below.
                    PMBContentsList = new ArrayList();
                    for (int index = 0; index < filePathList.Count; index++)
                    {
                        string pmbUrl = filePathList[index] as string;
                        PMBContentsList.Add(pmbUrl);
                    }

                    folderList.Add(m_TemujinBaseUI.DragPMBFolder);
                    // Clearing the shared DragPMBFolder makes the next drop take the normal path
                    // unless it is set again.
                    m_TemujinBaseUI.DragPMBFolder = string.Empty;
                    #endregion
                }

                //Add file to playlist or droparea
                PlaylistData currentPlayList = null;
                // A drop targets the playlist only when one is selected and the mouse is not over
                // rctPlayListArea. Any other drop, including a drop onto that area, goes to the
                // tray/logic branch.
                if (BDJPlaylistGroup.SelectedItem != null && !m_ContentEditBase.IsMouseOverItem(rctPlayListArea) )
                {
                    #region drop items to a playlist content
                    
                    currentPlayList = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];

                    //如果Playlist 名字空的
                    int result = 0;
                    // Settles the selected playlist's name before contents are added. An empty
                    // name is replaced with m_SavePlaylistName. Otherwise RenamePlaylist is called
                    // with null, and a RENAME_SAME_NAME result also restores the saved name.
                    if (currentPlayList != null)
                    {
                        //如果Playlist 名字空的， 则原先的名字返回， 这样用户编辑前是空的， 结束编辑也是空的
                        //如果Playlist自动以换名称
                        if (string.IsNullOrEmpty(currentPlayList.Name))
                        {
                            //不能为空, 还原前存储的名字
                            m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].Name = m_SavePlaylistName;
                        }
                        else
                        {
                            result = m_editor.RenamePlaylist(currentPlayList, null);// 重命名Playlist

                            if (result == Temujin.Model.ContentsModel.RENAME_SAME_NAME)
                            {
                                m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].Name = m_SavePlaylistName;
                            }
                        }
                    }

                    // Read again after the name handling above, so the value used below is the
                    // current entry of m_BDJDataPlayListGroup.
                    currentPlayList = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];

                    // Files only: folders are handled by the branches below, and a mix of files
                    // and folders is refused there.
                    if( folderList.Count == 0 )
                    {
                        //Show prompt information
                        if (fileList.Count > 0)
                        {
                            // droppedFileType is taken from fileList before the message calls, so
                            // the progress count below uses the type of the original drop.
                            PlaylistData currentPlayListData = BDJPlaylistGroup.SelectedItem as PlaylistData;
                            FileType droppedFileType = TemujinBaseUI.GetFileTypeOfFileList(fileList);
                            ObservableCollection<MediaFileProperty> currnetPlayListProperties = currentPlayListData.ContentsData;

                            // Both message calls receive fileList itself, and its count is tested
                            // again right after them, so the add below uses whatever fileList
                            // holds once they return.
                            m_TemujinBaseUI.ShowMessageForAddMovieToPlaylist(fileList, videoList, FileType.VIDEO, m_BDJDataPlayListGroup, currentPlayListData, currnetPlayListProperties);
                            m_TemujinBaseUI.ShowMessageForAddPictureToPlaylist(fileList, pictureList, FileType.VIDEO, m_BDJDataPlayListGroup, currentPlayListData, currnetPlayListProperties);

                            if( fileList.Count > 0 )
                            {
                                // The file count and the add event must be set up before
                                // IsAddingFile is set and DragDropAdd runs, since the progress
                                // dialog below depends on them.
                                m_TemujinBaseUI.SetFileCount(fileList.Count, droppedFileType);
                                m_TemujinBaseUI.ReSetAddFileEvent();

                                m_TemujinBaseUI.IsAddingFile = true; //Begin to add file
                                // resultList receives what DragDropAdd returns, and addFileResult
                                // reports whether some files still need conversion.
                                resultList = m_editor.DragDropAdd(fileList, currentPlayList, ref addFileResult); // 把Drag到组件的文件加入Playlist的ContentsLogic中

                                bool isCancelConvert = false;
                                int convertFileCount = 0;
                                // On NeedConvertMid the returned files are converted first, then
                                // the converted sources are added to the same playlist.
                                // IsCancelConvert finally reports cancellation and, through the
                                // ref argument, how many files it counted.
                                if (addFileResult == SourceAddError.NeedConvertMid)
                                {
                                    if (resultList != null && resultList.Count > 0)
                                    {
                                        m_TemujinBaseUI.StartMidFileConvert(resultList, FromType.FromAddFile);
                                        m_editor.AddConvertedMediaSource(resultList, currentPlayList);
                                        
                                        isCancelConvert = m_TemujinBaseUI.IsCancelConvert(fileList, resultList, ref convertFileCount);
                                    }
                                }

                                // A cancelled conversion clears IsAddingFile so no progress dialog
                                // is shown for this drop.
                                if( isCancelConvert )
                                {
                                    m_TemujinBaseUI.IsAddingFile = false;
                                }
                                else
                                {
                                    // Progress is shown only if IsAddingFile is still true when
                                    // read here. The dialog count leaves out the converted files:
                                    // for example 5 dropped files with convertFileCount 2 give a
                                    // progress total of 3.
                                    if (m_TemujinBaseUI.IsAddingFile)
                                    {   //Show add progress bar
                                        m_TemujinBaseUI.DelegateShowProgressDialog(fileList.Count - convertFileCount, droppedFileType, ProgressType.AddFile);
                                    }
                                }
                                
                                // The playlist duration is recomputed after contents were added.
                                TitleDuration(); //This method calc the duration to playlist.
                            }
                        }
                    }
                    else if (folderList.Count == 1 && fileList.Count == 0)   //PMBFolder only.
                    {
                        // A single folder with no loose files is the only accepted folder drop. A
                        // normal single-folder drop leaves PMBContentsList null, so
                        // GetFileFromType reports MENU. The add is queued with BeginInvoke at Send
                        // priority and called as AddFileToLogic(list, folder, false, fromType);
                        // the name box is hidden both before and after queuing.
                        AddFileFromType fromType = GetFileFromType(PMBContentsList);

                        // 有些时候Tray中的缩略图没有消失。这里强制控件重绘。
                        SetCurrentTextboxHide();

                        //Folder
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                            new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), PMBContentsList, new object[] { folderList[0], false, fromType });
                    }
                    else if (folderList.Count > 1 && fileList.Count == 0)
                    {
                        //Must one folder at last
                        m_TemujinBaseUI.ShowMessageBox(m_TemujinBaseUI, m_stringLoader.GetString(M_MESID_CANNOT_MANY_FOLDERS), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else if (folderList.Count > 0 && fileList.Count > 0)
                    {
                        //Cannot contains files and folder at the some time.
                        m_TemujinBaseUI.ShowMessageBox(m_TemujinBaseUI, m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    #endregion
                }
                else
                {
                    #region drop items to the logic and drag area

                    // Same routing rules as the playlist branch, but files go to AddFileToLogic
                    // with a null folder and AddFileFromType.NONE instead of DragDropAdd.
                    if (folderList.Count == 0)
                    {
                        if (fileList.Count > 0)
                        {   //Do add file
                            // BeginInvoke only queues the call, even at Send priority, so
                            // TitleDuration below runs before the queued add executes.
                            this.Dispatcher.BeginInvoke(
                                DispatcherPriority.Send,
                                new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic),
                                fileList,
                                new object[] { null, false, AddFileFromType.NONE }
                            );

                            TitleDuration();
                        }
                    }
                    else if (folderList.Count == 1 && fileList.Count == 0)   //PMBFolder only.
                    {
                        // Same single-folder rule as in the playlist branch: PMB entries, or null
                        // for a normal drop, go to AddFileToLogic together with the folder path
                        // and the source type.
                        AddFileFromType fromType = GetFileFromType(PMBContentsList);

                        // 有些时候Tray中的缩略图没有消失。这里强制控件重绘。
                        SetCurrentTextboxHide();

                        //Folder
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                            new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), PMBContentsList, new object[] { folderList[0], false, fromType });
                    }
                    else if (folderList.Count > 1 && fileList.Count == 0)
                    {
                        //Must one folder at last

                        m_TemujinBaseUI.ShowMessageBox(m_TemujinBaseUI, m_stringLoader.GetString(M_MESID_CANNOT_MANY_FOLDERS), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else if (folderList.Count > 0 && fileList.Count > 0)
                    {
                        //Cannot contains files and folder at the some time.
                        m_TemujinBaseUI.ShowMessageBox(m_TemujinBaseUI, m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    #endregion
                }

                // Reached after every drop that got past the two early returns, so the playlist
                // name box is hidden even when a warning was shown.
                SetCurrentTextboxHide();
            }
            catch
            {

            }
        }

        //Judge file from Thumbnail tray or menu
        private AddFileFromType GetFileFromType(ArrayList pmbContentsArrayList)
        {
            // A null list means the drop did not come through the DragPMBFolder path; any non-null
            // list, even an empty one, reports PMB.
            if (pmbContentsArrayList == null)
            {
                return AddFileFromType.MENU;
            }

            return AddFileFromType.PMB;
        }

        //When drop done, the TextBox need be hide.
        //Ensure the Playlist TextBox hide after droped.
        private void SetCurrentTextboxHide()
        {
            // Shows the name label and hides the edit box of the selected playlist, refreshes the
            // content view and clears m_IsTextBoxEditing. With no selected PlaylistData nothing
            // changes, and the editing flag keeps its value.
            PlaylistData currentPlayListData = null;
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                currentPlayListData = BDJPlaylistGroup.SelectedItem as PlaylistData;
            }
            if (currentPlayListData != null)
            {
                currentPlayListData.BlockIsVisible = Visibility.Visible;
                currentPlayListData.BoxIsVisible = Visibility.Hidden;

                RefreshContentEditUI();

                m_IsTextBoxEditing = false;
            }
        }

        //The drop thumbnail item mouse enter Playlist item.
        //If the playlist can be accept its status change.
        private void OnDragOverListBoxItem(object sender, DragEventArgs de)
        {
            // Only PLListBoxItem senders are handled. CurrentSelectListGroup finds the list
            // control that holds the hovered playlist, and the drag-over logic in
            // m_ContentEditBase also gets the currently selected playlist.
            PLListBoxItem playListBoxItem = sender as PLListBoxItem;

            if (playListBoxItem != null)
            {
                PlaylistData playList = playListBoxItem.Content as PlaylistData;

                PLListBox playListControl = CurrentSelectListGroup(playList);

                if (playListControl != null)
                {
                    m_ContentEditBase.OnDragOverListBoxItem(playListBoxItem, playListControl, de, m_SelectedPlayList);
                }
            }
        }

        //DragOver item leave
        private void OnDragLeaveListBoxItem(object sender, DragEventArgs de)
        {
            // Forwards to m_ContentEditBase so it can undo the hover state set during drag-over
            // for this item.
            PLListBoxItem playListBoxItem = sender as PLListBoxItem;
            if (playListBoxItem != null)
            {
                m_ContentEditBase.OnDragLeaveListBoxItem(playListBoxItem);
            }
        }

        public void HiddenPlayListBox()
        {
            // Loops over the control's item count but reads m_BDJDataPlayListGroup, so both must
            // keep the same count and order. Only edit boxes currently Visible are switched to
            // Hidden.
            for (int index = 0; index < BDJPlaylistGroup.Items.Count; index++)
            {
                PlaylistData playList = m_BDJDataPlayListGroup[index] as PlaylistData;

                if (playList != null)
                {
                    if (playList.BoxIsVisible == Visibility.Visible)
                    {
                        playList.BoxIsVisible = Visibility.Hidden;
                    }
                }
            }
        }

        //Drop thumbnails to a playlist item.
        private void OnDropOnListBoxItem(object sender, DragEventArgs de)
        {
            // drop is set through the ref argument and reports whether the shared drop logic
            // actually moved or copied contents.
            PLListBoxItem playListBoxItem = sender as PLListBoxItem;
            bool drop = false;
            
            // The drag state of lstImageView is cleared first, even when the sender is not a
            // PLListBoxItem.
            m_ContentEditBase.SetDragContentStateOff( lstImageView );
            if (playListBoxItem != null)
            {
                PlaylistData playList = playListBoxItem.Content as PlaylistData;

                if (playList != null)
                {
                    PLListBox playListControl = CurrentSelectListGroup(playList);

                    if (playListControl != null)
                    {
                        m_ContentEditBase.OnDropOnListBoxItem(playListBoxItem, m_SelectedPlayList, lstImageView, playListControl, ref drop);
                    }
                }
                
                // Durations are recomputed for a move or a shift drop even when drop stayed false.
                if( m_ContentEditBase.IsMoveContent || m_ContentEditBase.IsShiftDown)
                {
                    TitleDuration();
                }

                if (drop)
                {
                    // After a cut-and-drop the cut flag is cleared and the selection is not kept;
                    // any other successful drop keeps the selection.
                    if (m_ContentEditBase.IsCutContents)
                    {
                        m_ContentEditBase.IsCutContents = false;
                        m_NeedKeepSelection = false;
                    }
                    else
                    {
                        m_NeedKeepSelection = true;
                    }

                    //必须重新更新一次某些数据到UI
                    RefreshContentEditUI();

                    SetOpacityEffect();
                    drop = false;
                }
                // Set for every PLListBoxItem sender, whether or not anything was dropped.
                m_isDraggedFromTray = true;
            }
        }

        //Drag over drag area
        private void OnFileDragOverToDragArea(object sender, DragEventArgs e)
        {
            // The three drag-area handlers pass their event arguments unchanged to
            // m_ContentEditBase, which holds the drag-area behaviour.
            m_ContentEditBase.OnDragOverDragArea(e);
        }

        //Drag enter drag area
        private void OnDragEnterDragArea(object sender, DragEventArgs e)
        {
            m_ContentEditBase.OnDragEnterDragArea(e);
        }

        //Drag leave drag area.
        private void OnDragLeaveDragArea(object sender, DragEventArgs e)
        {
            m_ContentEditBase.OnDragLeaveDragArea(e);
        }

        private void MouseMoveOnBDJPage(object sender, MouseEventArgs e)
        {
            
        }

        private void MouseEnterBDJPage(object sender, MouseEventArgs e)
        {
            // The cursor is reset only when the left button is up, so a cursor set during an
            // ongoing drag keeps its shape.
            if (e.LeftButton != MouseButtonState.Pressed)
            {   //没有按下左键

                this.Cursor = Cursors.Arrow;
            }
        }

        public void KeepSelectedPlaylist()
        {
        }

        public void RefreshContentEditUI()
        {
            // The view is found through ItemsSource, so a refresh covers whichever collection is
            // bound at that moment. The null check covers a list with no bound source.
            ICollectionView view = CollectionViewSource.GetDefaultView(lstImageView.ItemsSource);

            if (view != null)
            {
                view.Refresh();
            }
        }

        private void RefreshDataSource(object source)
        {
        }

        #endregion

        #region Interface method of MediaFileInterface

        //Get the Item which will change Recorded Date.
        //It's may be a file or more files that selectd in listview.

        //The normal have two case:
        //1st. Selection in temujin Meida tray
        //2st. Selection in the Create tray of Playlists.
        public ArrayList ContentToChangeRecordDate()
        {
            // Returns an empty list when neither the tray nor a playlist is selected.
            ArrayList arrayList = new ArrayList();

            try
            {	//Get the selected file in the Thumbmail or PlayLists		
                if (m_TrayIsSelected)
                {	//Thumbnail Tray
                    for (int index = 0; index < lstImageView.SelectedItems.Count; index++)
                    {
                        // Each selected item is added with an as-cast, so an item of another type
                        // is added as null.
                        arrayList.Add(lstImageView.SelectedItems[index] as MediaFileProperty);
                    }
                }

                if (m_BDJPlaylistIsSelected)
                {
                    for (int index = 0; index < lstImageView.SelectedItems.Count; index++)
                    {
                        arrayList.Add(lstImageView.SelectedItems[index] as MediaFileProperty);
                    }
                }
            }
            catch
            {
            }
            return arrayList;
        }

        #endregion

        #region Rotation
        //Picture左右旋转
        public void OnPictureLeftRotate()
        {   //Picture左旋转
            // A negative angle rotates left. The selected playlist is passed so the rotation
            // applies within it; with no playlist selected null is passed and only lstImageView's
            // selection is used.
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData playList = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(-90, lstImageView, playList);
            }
            else
            {
                m_ContentEditBase.PictureRotate(-90, lstImageView, null);
            }
        }

        public void OnPictureRightRotate()
        {   //Picture右旋转
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData playList = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                // Positive 90 rotates right, with the same playlist or null rule as the left
                // rotation.
                m_ContentEditBase.PictureRotate(90, lstImageView, playList);
            }
            else
            {
                m_ContentEditBase.PictureRotate(90, lstImageView, null);
            }
        }
        #endregion

        #region Content Sort(Context and menu)
        private void ContentSort(TraySortType traySortType, SortType sortType)
        {
            try
            {
                // Nothing is sorted unless ShowMessageInformation returns true, either because the
                // user confirmed or because the dialog was switched off for this key.
                if (ShowMessageInformation("MessageID1", m_stringLoader.GetString(M_MESID_SEQUENCE_CONF), MesWithHint.WarningType.Warning))
                {
                    //in traysort, sort the traycontents
                    if (m_TrayIsSelected)
                    {

                        // The tray is always sorted early-first by traySortType; sortType is used
                        // only on the playlist path.
                        m_editor.ResourceTraySort(traySortType, SortDirection.SORT_FROM_EARLY);

                        //Gray the sort menu
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TRAY_CONTEXT_MENU_ITEM, true);
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.LIST_CONTEXT_MENU_ITEM, false);
                    }
                    else//in logicsort, sortlist the playlist
                        if (BDJPlaylistGroup.SelectedItem != null)
                        {
                            PlaylistData currentPlayList = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];

                            // The chosen order is stored on the playlist before it is sorted.
                            currentPlayList.SType = sortType;

                            // With neither the tray nor a playlist selected nothing is sorted, yet
                            // the view refresh and timer below still run.
                            m_editor.PlaylistContentsAutoSort(currentPlayList, sortType);

                            //gray the sort menu
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TRAY_CONTEXT_MENU_ITEM, true);
                            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.LIST_CONTEXT_MENU_ITEM, false);
                        }

                    RefreshContentEditUI();

                    SetOpacityEffect();

                    // Update the Sorted contents shown by different models
                    m_ListViewDisplayer.CurrentPlayList = m_ListViewDisplayer.CurrentPlayList;

                    m_ListViewDisplayer.startTimer();

                }
            }
            catch
            {
            }
        }

        //Content SortByTakenTime按拍摄时间, or SortByCreationTime按创建时间
        public void OnSortByTakenTime(object sender, EventArgs e)
        {
            try
            {
                // Must be set before ContentSort, because ShowMessageInformation writes
                // m_CurrentComboBoxItem into SortComboBox once the sort is allowed.
                m_CurrentComboBoxItem = SortByTakenTime;

                ContentSort(TraySortType.SORT_BY_TAKEN_TIME, SortType.SORT_BY_RECORD_DATE);
            }
            catch
            {
            }
        }

        public void OnSortByFileName(object sender, EventArgs e)
        {
        }

        //Content SortByUpdateTime按修改时间
        public void OnSortByUpdateTime(object sender, EventArgs e)
        {
            try
            {
                // Sets the combo box choice first, as for the taken-time sort, then sorts the tray
                // by update time or the playlist by change date.
                m_CurrentComboBoxItem = SortByUpdateTime;
                ContentSort(TraySortType.SORT_BY_UPDATE_TIME, SortType.SORT_BY_CHANGE_DATE);

            }
            catch
            {
            }
        }

        #endregion

        #region F:	Select All
        public void OnSelecteAll()
        {
            // The two checks are independent, so both can run; a selected BDJ playlist or online
            // album also selects everything in lstImageView.
            if (m_TrayIsSelected)
            {	//when Tray is Selected
                lstImageView.SelectAll();
            }

            if (BDJPlaylistGroup.SelectedItem != null || OnlineAlbumlstGroup.SelectedItem != null)
            {	//When PlayList is selected
                lstImageView.SelectAll();
            }
        }

        #endregion

        //Show message for content sort
        private bool ShowMessageInformation(string key, string Message, MesWithHint.WarningType warningType)
        {
            // Returns true when the sort may go ahead. When the stored setting asks for the
            // dialog, the result is the dialog's StateOfMes. Confirming with "don't show" ticked
            // stores false for the key, so later calls skip the dialog. The Error type is shown as
            // a Warning, and an empty message keeps the dialog's own text.
            if (ReadRegeditShowMessage(key))
            {
                MesWithHint messageInformation = new MesWithHint();
                switch (warningType)
                {
                    case MesWithHint.WarningType.Warning:
                        messageInformation.SetWaringType(MesWithHint.WarningType.Warning);
                        break;

                    case MesWithHint.WarningType.Information:
                        messageInformation.SetWaringType(MesWithHint.WarningType.Information);
                        break;

                    case MesWithHint.WarningType.Error:
                        messageInformation.SetWaringType(MesWithHint.WarningType.Warning);
                        break;

                    default:
                        messageInformation.SetWaringType(MesWithHint.WarningType.Warning);
                        break;
                }
                if (!String.IsNullOrEmpty(Message))
                {
                    messageInformation.SetShowMessage(Message);
                }
                m_TemujinBaseUI.ShowChildDialog(messageInformation);
                if (messageInformation.StateOfMes)
                {
                    if (messageInformation.IsNotShowMessage)
                    {
                        WriteRegeditShowMessage(false, key);
                    }

                    // The combo box is updated only on an accepted sort; a cancelled dialog leaves
                    // its selection as it was.
                    if (m_CurrentComboBoxItem != null)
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
            else
            {
                if (m_CurrentComboBoxItem != null)
                {
                    SortComboBox.SelectedItem = m_CurrentComboBoxItem;
                }
                return true;
            }
        }

        private bool ReadRegeditShowMessage(string key)
        {
            // Defaults to true, which means the dialog is shown, when the value is missing, empty
            // or not a number. The text is parsed as Int16 and any non-zero value becomes true.
            // Example: "0" gives false and the dialog is skipped, "1" gives true, and "abc" falls
            // back to true.
            bool isNotShowMessageAgain = true;
            RegistryEditor registryEditor = new RegistryEditor();
            string isNotShowMessageAgainstr = registryEditor.ReadValue(PelvovanProject.TEMUJIN, TemujinModule.CTDE, key);
            if (!String.IsNullOrEmpty(isNotShowMessageAgainstr))
            {
                try
                {
                    isNotShowMessageAgain = Convert.ToBoolean(Convert.ToInt16(isNotShowMessageAgainstr));
                }
                catch
                {
                }
            }
            return isNotShowMessageAgain;
        }

        private void WriteRegeditShowMessage(bool isNotShowMessage, string key)
        {
            RegistryEditor registryEditor = new RegistryEditor();
            // The flag is written as Int16, 1 for true and 0 for false, the same form
            // ReadRegeditShowMessage parses.
            bool isSucceed = registryEditor.WriteValue(PelvovanProject.TEMUJIN, TemujinModule.CTDE, key, Convert.ToInt16(isNotShowMessage));
        }


        #region Detail function on ListViewMenu the MouseRightButtonUp event.

        private void OnlistViewItemLeftDown(object sender, EventArgs e)
        {
        }

        private void CreatMenuOnListViewWithTray(ContextMenu RightMenu)
        {
            // Builds a fresh tray menu on each call. Add content is a submenu with file, device
            // and album entries, and paste is always disabled here. The view items are checked to
            // match ImageMode, and device and album follow the enabled state of the main window's
            // menu items.
            MenuItem item1 = new MenuItem();
            MenuItem itemAddContentFile = new MenuItem();
            MenuItem itemAddContentFromDevice = new MenuItem();
            MenuItem itemAddContentFromAlbum = new MenuItem();
            MenuItem itemPasteContent = new MenuItem();
            MenuItem itemThumbnails = new MenuItem();
            MenuItem itemDetail = new MenuItem();
            MenuItem itemSelectAll = new MenuItem();

            Separator separator1 = new Separator();
            Separator separator2 = new Separator();
            Separator separator3 = new Separator();
            Separator separator5 = new Separator();

            item1.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT);
            itemAddContentFile.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT_FILE);
            itemAddContentFromDevice.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT_FROM_DEVICE);
            itemAddContentFromAlbum.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_Album);
            itemPasteContent.Header = m_stringLoader.GetString(M_POPUP_PASTE_CONTENT);
            itemThumbnails.Header = m_stringLoader.GetString(M_POPUP_THUMBNAIL);
            itemDetail.Header = m_stringLoader.GetString(M_POPUP_DETAIL);
            itemSelectAll.Header = m_stringLoader.GetString(M_POPUP_SELECTALL_CONTENT);

            itemThumbnails.Style = m_TemujinBaseUI.FindResource("MenuItemIconStyle") as Style;
            itemDetail.Style = m_TemujinBaseUI.FindResource("MenuItemIconStyle") as Style;

            if (m_ContentEditBase.ImageMode == DisplayModel.LARGE_ICON)
            {
                itemThumbnails.IsChecked = true;
            }
            else if (m_ContentEditBase.ImageMode == DisplayModel.MINITURE_ICON)
            {
                itemDetail.IsChecked = true;
            }

            // Copying IsEnabled from the main menu items keeps the context menu consistent with
            // the main menu when it is built; later changes are not picked up.
            itemAddContentFromDevice.IsEnabled = m_TemujinBaseUI.miImport.IsEnabled;
            itemPasteContent.IsEnabled = false;
            itemAddContentFromAlbum.IsEnabled = m_TemujinBaseUI.miOnlineAlbum.IsEnabled;

            RightMenu.Items.Add(item1);
            item1.Items.Add(itemAddContentFile);
            item1.Items.Add(itemAddContentFromDevice);
            item1.Items.Add(separator5);
            item1.Items.Add(itemAddContentFromAlbum);
            RightMenu.Items.Add(separator1);
            RightMenu.Items.Add(itemPasteContent);
            RightMenu.Items.Add(separator2);
            RightMenu.Items.Add(itemThumbnails);
            RightMenu.Items.Add(itemDetail);
            RightMenu.Items.Add(separator3);
            RightMenu.Items.Add(itemSelectAll);

            // Handlers go onto newly created items, so rebuilding the menu on each right-click
            // does not stack handlers.
            itemAddContentFile.Click += new RoutedEventHandler(ContextMenuContentAddFile_Click);
            itemAddContentFromDevice.Click += new RoutedEventHandler(ContextMenuContentAddFromDevice_Click);
            itemAddContentFromAlbum.Click += new RoutedEventHandler(ContextMenuContentAddFromAlbum_Click);
            itemPasteContent.Click += new RoutedEventHandler(ContextMenuContentPaste_Click);
            itemThumbnails.Click += new RoutedEventHandler(ContextMenuThumbnailShow_Click);
            itemDetail.Click += new RoutedEventHandler(ContextMenuDetailShow_Click);
            itemSelectAll.Click += new RoutedEventHandler(ContextMenuContentSelectAll_Click);
        }

        private void CreatMenuOnListViewWithPlaylist(ContextMenu RightMenu)
        {
            // Builds the playlist/album menu. Play, paste, sort and select-all are added only when
            // a BDJ playlist is selected, so an online album gets just the add submenu and the two
            // view items. The enabled states mirror the main window's menu items and PlayListPlay.
            MenuItem item1 = new MenuItem();
            MenuItem itemAddContentFile = new MenuItem();
            MenuItem itemAddContentFromDevice = new MenuItem();
            MenuItem itemAddContentFromAlbum = new MenuItem();
            MenuItem itemRevert = new MenuItem();
            MenuItem itemPasteContent = new MenuItem();
            MenuItem itemSort = new MenuItem();
            MenuItem itemSortByDateTaken = new MenuItem();
            MenuItem itemSortByDateModified = new MenuItem();
            MenuItem itemThumbnails = new MenuItem();
            MenuItem itemDetail = new MenuItem();
            MenuItem itemSelectAll = new MenuItem();

            Separator separator1 = new Separator();
            Separator separator2 = new Separator();
            Separator separator3 = new Separator();
            Separator separator4 = new Separator();
            Separator separator5 = new Separator();
            Separator separator6 = new Separator();

            item1.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT);
            itemAddContentFile.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FILE);
            itemAddContentFromDevice.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_DEVICE);
            itemAddContentFromAlbum.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_Album);
            itemRevert.Header = m_stringLoader.GetString(M_POPUP_PL_PLAY_PLAYLIST);
            itemPasteContent.Header = m_stringLoader.GetString(M_POPUP_PL_PASTE_CONTENT);
            itemSort.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_CONTENT);
            itemSortByDateTaken.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_BY_DATETAKEN);
            itemSortByDateModified.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_BY_DATEMODIFY);
            itemThumbnails.Header = m_stringLoader.GetString(M_POPUP_PL_THUMBNAIL);
            itemDetail.Header = m_stringLoader.GetString(M_POPUP_PL_DETAIL);
            itemSelectAll.Header = m_stringLoader.GetString(M_POPUP_PL_SELECTALL_CONTENT);

            itemThumbnails.Style = m_TemujinBaseUI.FindResource("MenuItemIconStyle") as Style;
            itemDetail.Style = m_TemujinBaseUI.FindResource("MenuItemIconStyle") as Style;

            if (m_ContentEditBase.ImageMode == DisplayModel.LARGE_ICON)
            {
                itemThumbnails.IsChecked = true;
            }
            else if (m_ContentEditBase.ImageMode == DisplayModel.MINITURE_ICON)
            {
                itemDetail.IsChecked = true;
            }

            itemAddContentFromDevice.IsEnabled = m_TemujinBaseUI.miImport.IsEnabled;
            // The play item, named itemRevert here, takes its enabled state from the PlayListPlay
            // control and opens with the M_POPUP_PL_PLAY_PLAYLIST header.
            itemRevert.IsEnabled = PlayListPlay.IsEnabled;
            itemPasteContent.IsEnabled = m_TemujinBaseUI.miPaste.IsEnabled;
            itemSortByDateTaken.IsEnabled = m_TemujinBaseUI.miOrderByRecordDate.IsEnabled;
            itemSortByDateModified.IsEnabled = m_TemujinBaseUI.miOrderByChangeDate.IsEnabled;
            itemAddContentFromAlbum.IsEnabled = m_TemujinBaseUI.miOnlineAlbum.IsEnabled;

            RightMenu.Items.Add(item1);
            item1.Items.Add(itemAddContentFile);
            item1.Items.Add(itemAddContentFromDevice);
            item1.Items.Add(separator6);
            item1.Items.Add(itemAddContentFromAlbum);
	        
            if (m_BDJPlaylistIsSelected)
            {
                RightMenu.Items.Add(separator4);
                RightMenu.Items.Add(itemRevert);
                RightMenu.Items.Add(separator1);
                RightMenu.Items.Add(itemPasteContent);
                RightMenu.Items.Add(separator5);
                RightMenu.Items.Add(itemSort);

                itemSort.Items.Add(itemSortByDateTaken);
                itemSort.Items.Add(itemSortByDateModified);
            }

            RightMenu.Items.Add(separator2);
            RightMenu.Items.Add(itemThumbnails);
            RightMenu.Items.Add(itemDetail);

            if (m_BDJPlaylistIsSelected)
            {
                RightMenu.Items.Add(separator3);
                RightMenu.Items.Add(itemSelectAll);
            }

            itemAddContentFile.Click += new RoutedEventHandler(ContextMenuContentAddFile_Click);
            itemAddContentFromDevice.Click += new RoutedEventHandler(ContextMenuContentAddFromDevice_Click);
            itemAddContentFromAlbum.Click += new RoutedEventHandler(ContextMenuContentAddFromAlbum_Click);
            itemRevert.Click += new RoutedEventHandler(ContextMenuContentPlayList_Click);
            itemPasteContent.Click += new RoutedEventHandler(ContextMenuContentPaste_Click);
            itemSortByDateTaken.Click += new RoutedEventHandler(ContextMenuContentDateTaken_Click);
            itemSortByDateModified.Click += new RoutedEventHandler(ContextMenuContentDateModified_Click);
            itemThumbnails.Click += new RoutedEventHandler(ContextMenuThumbnailShow_Click);
            itemDetail.Click += new RoutedEventHandler(ContextMenuDetailShow_Click);
            itemSelectAll.Click += new RoutedEventHandler(ContextMenuContentSelectAll_Click);
        }

        private void OnMouseRightButtonUpOnListView(object sender, EventArgs e)
        {
            // No menu while a playlist name is being edited, nor when the list view has selected
            // items, so this menu appears only on an empty selection.
            if (m_IsTextBoxEditing)
            {
                return;
            }

            MaterialListView listView = sender as MaterialListView;
            if (listView == null)
            {
                return;
            }

            if (listView.SelectedItems.Count > 0)
            {
                return;
            }

            // Both menus are created but only one is filled and attached. When neither the tray
            // nor a playlist or album is selected, lstImageView keeps its previous ContextMenu.
            ContextMenu RightMenuWithTray = new ContextMenu(); //右键菜单
            ContextMenu RightMenuWithPlaylist = new ContextMenu();

            if (m_TrayIsSelected)
            {	//When Tray is Selected	

                CreatMenuOnListViewWithTray(RightMenuWithTray);

                // The same menu instance is attached to lstImageView and passed to
                // m_ContentEditBase, so both refer to one object.
                lstImageView.ContextMenu = RightMenuWithTray;
                m_ContentEditBase.SetContextMenu(RightMenuWithTray);
            }
            else
            {	//When Playlist is selected
                if (m_BDJPlaylistIsSelected || m_OnlineAlbumIsSelected)
                {
                    CreatMenuOnListViewWithPlaylist(RightMenuWithPlaylist);

                    lstImageView.ContextMenu = RightMenuWithPlaylist;
                    m_ContentEditBase.SetContextMenu(RightMenuWithPlaylist);
                }
            }
        }

        //When PreviewMouseRightButtonUp is hited, the event need be canceled.
        private void OnPreviewMouseRightButtonUpOnListViewItem(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunneling preview handled stops the matching bubbling right-button-up
            // from reaching handlers registered in the usual way, while
            // ListviewContentMenu.IsDisPlaySign is set.
            if (ListviewContentMenu.IsDisPlaySign)
            {
                e.Handled = true;
            }
        }
        #endregion
    }
}
