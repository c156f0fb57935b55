/*
 * Routes files and folders dropped onto the edit dialog into the contents list or into the
 * selected video or picture playlist, and handles drag enter, over, leave and drop events on the
 * drag area and on playlist list box items. FileDropOnDragArea sorts the dropped paths into
 * picture, movie, folder and unsupported lists. It then picks a route from which playlist is
 * selected, whether the mouse is over the playlist area, and which lists are non-empty. Files go
 * either straight to m_editor.AddMediaSource with a progress dialog, or are posted through the
 * window's Dispatcher to m_TemujinBaseUI.AddFileToLogic. The list box item handlers pass their
 * work to m_ContentEditBase, and while m_IsTextBoxEditing is set (it is cleared by
 * SetCurrentTextboxHide) OnDragEnterDragArea refuses drops.
 */
using System;
using Temujin.Model;
using System.Windows;
using System.Windows.Controls;
using Bravenia.UI.ResourceLoad;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text;
using Bravenia.Logic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Data;
using System.IO;
using Microsoft.Win32;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
	/// <summary>
	/// ContentEditDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class ContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI
	{
		/// <summary>
        /// Event to be fired when mouse over the rectangle used to supprot file drag
        /// </summary>
        /// <param name="filePathList"></param>
        public void FileDropOnDragArea(ArrayList filePathList)
        {
            // A null or empty drop list returns at once and leaves all state untouched, including
            // the undo/redo state and DragPMBFolder.
            if (null == filePathList || 1 > filePathList.Count)
            {
                return;
            }

            // Receives the outcome of each AddMediaSource call by ref; nothing in this method
            // reads it afterwards.
            SourceAddError error = SourceAddError.None;
            // Any exception thrown below is caught by the empty catch at the end, so the method
            // then returns as if it had finished normally.
            try
            {
				// Undo/redo state is reset for every non-empty drop before anything is classified,
				// even when the drop turns out to hold only unsupported files.
				m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                //if mouse over neither the area of contents list nor the area of playlists.
                bool isMouseOverPlayListArea =false; 
                if (null != m_ContentEditBase && null != rctPlayListArea)
                {
                    // Read once here and used by the video playlist route; a drop over
                    // rctPlayListArea skips both playlist routes and goes to the contents list
                    // route instead.
                    isMouseOverPlayListArea = m_ContentEditBase.IsMouseOverItem(rctPlayListArea);
                }
                m_TemujinBaseUI.SetWindowForeground();
                MediaFileManager mediaFileManager = MediaFileManager.GetInstance();
                // The four lists are filled by the classification loop below; assetFileList stays
                // null unless a DragPMBFolder drag is pending, and that null later selects
                // AddFileFromType.Folder over PMBFolder.
                ArrayList videoFileList = new ArrayList();
                ArrayList imageFileList = new ArrayList();
                ArrayList directoryList = new ArrayList();
                ArrayList unsupportedFileList = new ArrayList();
                ArrayList assetFileList = null;
                // An empty DragPMBFolder means an ordinary drop, where each path is classified
                // through MediaFileManager; otherwise the paths came with a DragPMBFolder drag and
                // are passed on unclassified.
                if (String.IsNullOrEmpty(m_TemujinBaseUI.DragPMBFolder))
                {
                    for (int i = 0; i < filePathList.Count; ++i)
                    {
                        // Entries that are not strings are skipped without being placed in any
                        // list.
                        string filePath = filePathList[i] as string;
                        if (null != filePath)
                        {
                            // The order of tests matters: a path counted as a picture is never
                            // tested as a movie, and only paths that are neither are checked as
                            // existing directories.
                            if (mediaFileManager.IsPicture(filePath))
                            {
                                imageFileList.Add(filePath);
                            }
                            else if (mediaFileManager.IsVideo(filePath))
                            {
                                videoFileList.Add(filePath);
                            }
                            else if (System.IO.Directory.Exists(filePath))
                            {
                                directoryList.Add(filePath);
                            }
                            else
                            {
                                // Anything else, including a path that no longer exists on disk,
                                // is held as unsupported.
                                unsupportedFileList.Add(filePath);
                            }
                        }
                    }

                    // Example: dropping only c.txt fills just unsupportedFileList, so this path
                    // shows the message and nothing is added.
                    if (0 == imageFileList.Count && 0 == videoFileList.Count && 0 == directoryList.Count)
                    {
                        // AllowDrop is off while the unsupported-files message is shown, so no new
                        // drop is taken until the message returns.
                        this.AllowDrop = false;
                        m_ContentEditBase.ShowUnsupportedMessage(unsupportedFileList);
                        this.AllowDrop = true;
                        return;
                    }

                    // Unsupported files ride along with the supported ones: with a.jpg, b.mp4 and
                    // c.txt, c.txt joins the picture list; with only b.mp4 and c.txt it joins the
                    // movie list. If only folders plus unsupported files were dropped, they join
                    // the movie list, which then leads to the folder-and-content message below.
                    foreach (var item in unsupportedFileList)
                    {
                        if (0 < imageFileList.Count)
                        {
                            imageFileList.Add(item);
                        }
                        else
                        {
                            videoFileList.Add(item);
                        }
                    }

                    // CurrentFileList gets a shallow copy of the movie list as it stands after the
                    // merge, so later changes to videoFileList in this method do not reach it.
                    m_TemujinBaseUI.CurrentFileList = videoFileList.Clone() as ArrayList; 
                }
                else
                {
					// Every dropped entry is copied as is, nulls included, and the pending folder
					// becomes the single directory entry, so the routes below see exactly one
					// directory and no files.
					assetFileList = new ArrayList();
                    for (int i = 0; i < filePathList.Count; ++i)
                    {
                        string filePath = filePathList[i] as string;
                        assetFileList.Add(filePath);
                    }
                    directoryList.Add(m_TemujinBaseUI.DragPMBFolder);
					// Cleared here so the next ordinary drop is classified normally again.
					m_TemujinBaseUI.DragPMBFolder = String.Empty;
                    
                }
                // With no video playlist group nothing is added, although the lists were built and
                // DragPMBFolder was already cleared.
                if (null != m_VideoPlayListGroup)
                {
                    PlaylistData currentItemList = null;
                    // Video playlist route: taken when a video playlist is selected and the mouse
                    // is not over the playlist area; it wins over the picture route when both list
                    // boxes have a selection.
                    if (null != VideolstGroup.SelectedItem && !isMouseOverPlayListArea)
                    {
                        // Records whether this drop mixes pictures and movies, counting
                        // unsupported files in whichever list they joined.
                        if (0 < imageFileList.Count && 0 < videoFileList.Count)
                        {
                            m_TemujinBaseUI.DragInPictureAndVideoContent = true;
                        }
                        else
                        {
                            m_TemujinBaseUI.DragInPictureAndVideoContent = false;
                        }
                        // If the selected playlist has no name, or RenamePlaylist with a null name
                        // returns 2, the name is set back to m_SavePlaylistName before any files
                        // are added.
                        currentItemList = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];                        
                        //don't know why this step is need!
                        if (null != currentItemList)
                        {
                            if (String.IsNullOrEmpty(currentItemList.Name))
                            {
                                m_VideoPlayListGroup[VideolstGroup.SelectedIndex].Name = m_SavePlaylistName;
                            }
                            else
                            {
                                if (2 == m_editor.RenamePlaylist(currentItemList, null))
                                {
                                    m_VideoPlayListGroup[VideolstGroup.SelectedIndex].Name = m_SavePlaylistName;
                                }
                            }
                        }
                        // Read again after the possible rename so the adds below target the entry
                        // now stored at the selected index.
                        currentItemList = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];                        
                        // Files only, no folders.
                        if (0 == directoryList.Count)
                        {
                            // Movies only: added synchronously to the selected playlist.
                            if (0 < videoFileList.Count && 0 == imageFileList.Count)
                            {
                                // The selected item must be a PlaylistData whose ContentsData is
                                // an ObservableCollection of MediaFileProperty; otherwise the cast
                                // throws and the drop ends in the catch.
                                PlaylistData itemList = VideolstGroup.SelectedItem as PlaylistData;
                                ObservableCollection<MediaFileProperty> items = (ObservableCollection<MediaFileProperty>)itemList.ContentsData;
                                // The same list is passed twice and its Count is checked again
                                // afterwards, so this call may leave it empty, in which case
                                // nothing is added.
                                m_TemujinBaseUI.ShowMessageForAddMovieToPlaylist(videoFileList,
																videoFileList,
                                                                FileType.Movie,
                                                                m_VideoPlayListGroup, 
                                                                itemList,items);
                                // An emptied list skips the add, the progress dialog and
                                // TitleDuration.
                                if (0 != videoFileList.Count)
                                {
                                    // File count, add event reset and IsAddingFile are set before
                                    // AddMediaSource so the progress for this batch starts from a
                                    // fresh state.
                                    m_TemujinBaseUI.SetFileCount(videoFileList.Count, FileType.Movie);
                                    m_TemujinBaseUI.ReSetAddFileEvent();
                                    m_TemujinBaseUI.IsAddingFile = true;
                                    int readFailedFileNum = 0;
                                    // Adds the movies directly to currentItemList; IsAddingFile is
                                    // read afterwards, so if the add cleared it, no progress
                                    // dialog is shown.
                                    m_editor.AddMediaSource(videoFileList, currentItemList, false, false, ref error);
                                    //{ Show progress dialog }
                                    if (m_TemujinBaseUI.IsAddingFile)
                                    {
                                        // readFailedFileNum is zero here, so the dialog is sized
                                        // to the full movie count, for example 3 for three dropped
                                        // movies.
                                        m_TemujinBaseUI.DelegateShowProgressDialog(videoFileList.Count - readFailedFileNum,
                                                                                    FileType.Movie,
                                                                                    ProgressType.AddFile);
                                    }
                                    // Pumps pending window messages so the progress dialog and
                                    // lists can update before TitleDuration runs.
                                    System.Windows.Forms.Application.DoEvents();
									TitleDuration(); 
                                }
                            }

                            // Pictures only: posted to AddFileToLogic rather than added directly,
                            // so the add runs after this handler returns.
                            if (0 < imageFileList.Count && 0 == videoFileList.Count)
                            {
                                // Send is the highest dispatcher priority, but BeginInvoke still
                                // queues the call, so TitleDuration below runs before the pictures
                                // are added. AddFileToLogic receives the list, then null, false
                                // and the add type.
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                    new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), imageFileList, 
                                        new object[] { null, false, AddFileFromType.File });
								TitleDuration(); 
                            }

                            //Add movie and Add Picture simultaneously(drag to Video playlist)
                            if (0 < imageFileList.Count && 0 < videoFileList.Count)
                            {
                                // Mixed drop on a video playlist: the pictures wait in
                                // DataWaittingForAdd while the movies are added first.
                                DataOfAddFileByType dataOfAddFileByType = new DataOfAddFileByType();
                                dataOfAddFileByType.FileList = imageFileList;
                                dataOfAddFileByType.PlayListName = null;
                                dataOfAddFileByType.FileType = FileType.Picture;
                                dataOfAddFileByType.IsFromImporter = false;
                                // The queued entry holds the picture list itself, not a copy.
                                m_TemujinBaseUI.DataWaittingForAdd.Add(dataOfAddFileByType);

                                PlaylistData itemList = VideolstGroup.SelectedItem as PlaylistData;
                                ObservableCollection<MediaFileProperty> items = (ObservableCollection<MediaFileProperty>)itemList.ContentsData;
                                m_TemujinBaseUI.ShowMessageForAddMovieToPlaylist(videoFileList,
																videoFileList,
                                                                FileType.Movie,
                                                                m_VideoPlayListGroup, 
                                                                itemList,items);
                                if (0 != videoFileList.Count)
                                {
                                    m_TemujinBaseUI.SetFileCount(videoFileList.Count, FileType.Movie);
                                    m_TemujinBaseUI.ReSetAddFileEvent();
                                    // Unlike the movies-only route, AddMovieSuccess is set here as
                                    // well.
                                    m_TemujinBaseUI.AddMovieSuccess = true;
                                    m_TemujinBaseUI.IsAddingFile = true;
                                    int readFailedFileNum = 0;
                                    m_editor.AddMediaSource(videoFileList, currentItemList, false, false, ref error);
                                    //{ Show progress dialog }
                                    if (m_TemujinBaseUI.IsAddingFile)
                                    {
                                        m_TemujinBaseUI.DelegateShowProgressDialog(videoFileList.Count - readFailedFileNum,
                                                                                    FileType.Movie,
                                                                                    ProgressType.AddFile);
                                    }
                                }
                                else
                                {
                                    // If the movie list ended up empty, the queued pictures are
                                    // removed from DataWaittingForAdd and posted to AddFileToLogic
                                    // at once instead.
                                    m_TemujinBaseUI.DataWaittingForAdd.Clear();
                                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                        new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), imageFileList,
                                        new object[] { null, false, AddFileFromType.File });
                                }
                                // TitleDuration runs on both outcomes of the mixed route.
                                TitleDuration(); 
                            }

                        }// Add folder to playlist
                        else if(directoryList.Count == 1 && videoFileList.Count == 0 && imageFileList.Count == 0)
                        {
							// Exactly one folder and no files: the add type is Folder for an
							// ordinary drop and PMBFolder when assetFileList was filled from a
							// DragPMBFolder drag.
							AddFileFromType addType;
							if (null == assetFileList)
							{
								addType = AddFileFromType.Folder;
							}
							else
							{
								addType=AddFileFromType.PMBFolder;
							}
                            // Any open playlist name textbox is closed before the folder is
                            // posted.
                            SetCurrentTextboxHide();
                            // For a DragPMBFolder drag, assetFileList carries the dropped paths
                            // and the folder path goes in the next argument; for an ordinary
                            // folder drop the list argument is null.
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                    new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic)
                                        , assetFileList,
                                        new object[] { directoryList[0],false ,addType});
                        }
                        else if (1 < directoryList.Count && 0 == videoFileList.Count && 0 == imageFileList.Count)
                        {
                            // Two or more folders and no files: all are posted together, with the
                            // literal "Folders" in the slot that holds the folder path in the
                            // single-folder route.
                            SetCurrentTextboxHide();
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic)
                                    , directoryList,
                                    new object[] { "Folders", false ,AddFileFromType.Folders});
                        }
                        else if (0 < directoryList.Count)
                        {
                            // Folders mixed with files are refused with a message, and nothing
                            // from the drop is added.
                            if (0 < videoFileList.Count || 0 < imageFileList.Count)
                            {
                                ShowMessageBox(m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER),
                                                m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                            }
                        }
                        // Refreshes the contents view after every outcome of this route, the
                        // refusal included.
                        RefreshContentEditUI();
                    }
                    else if (null != PicturelstGroup.SelectedItem && !m_ContentEditBase.IsMouseOverItem(rctPlayListArea))
                    {
                        // Picture playlist route: mirrors the video route with the roles of
                        // pictures and movies swapped.
                        if (0 < imageFileList.Count && 0 < videoFileList.Count)
                        {
                            m_TemujinBaseUI.DragInPictureAndVideoContent = true;
                        }
                        else
                        {
                            m_TemujinBaseUI.DragInPictureAndVideoContent = false;
                        }
                        // Same rename handling as the video route, applied to the selected picture
                        // playlist.
                        currentItemList = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];                        
                        //don't know why this step is need!
                        if (null != currentItemList)
                        {
                            if (String.IsNullOrEmpty(currentItemList.Name))
                            {
                                m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].Name = m_SavePlaylistName;
                            }
                            else
                            {
                                if (2 == m_editor.RenamePlaylist(currentItemList, null))
                                {
                                    m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].Name = m_SavePlaylistName;
                                }
                            }
                        }
                        currentItemList = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];                       
                        
                        // Files only, no folders; the three file cases below are tested one after
                        // another, but at most one of them can match.
                        if (0 == directoryList.Count)
                        {
                            //Add movie to Picture playlist
                            if (0 < videoFileList.Count&&0==imageFileList.Count)
                            {
                                // Movies dropped on a picture playlist are posted to
                                // AddFileToLogic as plain files rather than added to the playlist
                                // directly.
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                    new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), videoFileList,
                                        new object[] { null, false, AddFileFromType.File });
								TitleDuration(); 
                            }

                            // Pictures only: added synchronously to the selected picture playlist,
                            // with the same recheck of the list count as the movie route.
                            if (0 < imageFileList.Count && 0 == videoFileList.Count)
                            {
                                PlaylistData itemList = PicturelstGroup.SelectedItem as PlaylistData;
                                ObservableCollection<MediaFileProperty> items = (ObservableCollection<MediaFileProperty>)itemList.ContentsData;
                                m_TemujinBaseUI.ShowMessageForAddPictureToPlaylist(imageFileList,
																imageFileList,
                                                                FileType.Picture,
                                                                m_PicturePlayListGroup, 
                                                                itemList,items);
                                if (0 != imageFileList.Count)
                                {
                                    m_TemujinBaseUI.SetFileCount(imageFileList.Count, FileType.Picture);
                                    m_TemujinBaseUI.ReSetAddFileEvent();
                                    m_TemujinBaseUI.IsAddingFile = true;
                                    int readFailedFileNum = 0;
                                    m_editor.AddMediaSource(imageFileList, currentItemList, false, false, ref error);
                                    //{ Show progress dialog }
                                    if (m_TemujinBaseUI.IsAddingFile)
                                    {
                                        m_TemujinBaseUI.DelegateShowProgressDialog(imageFileList.Count - readFailedFileNum,
                                                                                    FileType.Picture,
                                                                                    ProgressType.AddFile);
                                    }
                                    System.Windows.Forms.Application.DoEvents();
									TitleDuration(); 
                                }
                            }
                            //Add movie and Add Picture simultaneously(drag to Picture playlist)
                            if (0 < imageFileList.Count && 0 < videoFileList.Count)
                            {
                                // Mixed drop on a picture playlist: the movies are queued in
                                // DataWaittingForAdd and the pictures are added first.
                                DataOfAddFileByType dataOfAddFileByType = new DataOfAddFileByType();
                                dataOfAddFileByType.FileList = videoFileList;
                                dataOfAddFileByType.PlayListName = null;
                                dataOfAddFileByType.FileType = FileType.Movie;
                                dataOfAddFileByType.IsFromImporter = false;
                                m_TemujinBaseUI.DataWaittingForAdd.Add(dataOfAddFileByType);

                                PlaylistData itemList = PicturelstGroup.SelectedItem as PlaylistData;
                                ObservableCollection<MediaFileProperty> items = (ObservableCollection<MediaFileProperty>)itemList.ContentsData;
                                m_TemujinBaseUI.ShowMessageForAddPictureToPlaylist(imageFileList,
																imageFileList,
                                                                FileType.Picture,
                                                                m_PicturePlayListGroup, 
                                                                itemList,items);
                                if (0 != imageFileList.Count)
                                {
                                    m_TemujinBaseUI.SetFileCount(imageFileList.Count, FileType.Picture);
                                    m_TemujinBaseUI.ReSetAddFileEvent();
                                    // AddPictureSuccess is set only on this mixed route.
                                    m_TemujinBaseUI.AddPictureSuccess = true;
                                    m_TemujinBaseUI.IsAddingFile = true;
                                    int readFailedFileNum = 0;
                                    m_editor.AddMediaSource(imageFileList, currentItemList, false, false, ref error);
                                    //{ Show progress dialog }
                                    if (m_TemujinBaseUI.IsAddingFile)
                                    {
                                        m_TemujinBaseUI.DelegateShowProgressDialog(imageFileList.Count - readFailedFileNum,
                                                                                    FileType.Picture,
                                                                                    ProgressType.AddFile);
                                    }
                                }
                                else
                                {
                                    // An emptied picture list clears the queue and posts the
                                    // movies straight away.
                                    m_TemujinBaseUI.DataWaittingForAdd.Clear();
                                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                        new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), videoFileList,
                                        new object[] { null, false, AddFileFromType.File });
                                }
                                TitleDuration(); 
                            }
                        }// Add folder to playlist
						else if(directoryList.Count == 1 && videoFileList.Count == 0 && imageFileList.Count == 0)
                        {
							// Single-folder handling is the same as in the video route.
							AddFileFromType addType;
							if (null == assetFileList)
							{
								addType = AddFileFromType.Folder;
							}
							else
							{
								addType=AddFileFromType.PMBFolder;
							}
                            SetCurrentTextboxHide();
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                    new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic)
                                        , assetFileList,
                                        new object[] { directoryList[0],false ,addType});
                        }
                        else if (1 < directoryList.Count && 0 == videoFileList.Count && 0 == imageFileList.Count)
                        {
                            SetCurrentTextboxHide();
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic)
                                    , directoryList,
                                    new object[] { "Folders", false ,AddFileFromType.Folders});
                        }
                        else if (0 < directoryList.Count)
                        {
                            // Same refusal as in the video route.
                            if (0 < videoFileList.Count || 0 < imageFileList.Count)
                            {
                                ShowMessageBox(m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER),
                                                m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                            }                  
                        }
                        RefreshContentEditUI();
                    }
                    else
                    {
                        //Add movie to contents list
                        if (0 == directoryList.Count)
                        {
                            // Contents list route: taken when no playlist is selected or the mouse
                            // is over the playlist area; every file add here is posted to
                            // AddFileToLogic.
                            if (0 < videoFileList.Count && 0==imageFileList.Count)
                            {
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                    new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), videoFileList,
                                        new object[] { null, false, AddFileFromType.File });
								TitleDuration(); 
                            }
                            else if (0 < imageFileList.Count&&0==videoFileList.Count)
                            {
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                    new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), imageFileList,
                                        new object[] { null, false, AddFileFromType.File });
								TitleDuration(); 
                            }
                            else if (0 < imageFileList.Count && 0 < videoFileList.Count)
                            {
                                // Mixed drop: one combined list, movies first then pictures, for
                                // example [b.mp4, a.jpg, c.txt] for a drop of a.jpg, b.mp4 and
                                // c.txt.
                                ArrayList arrayList = new ArrayList();
                                for (int i = 0; i < videoFileList.Count; ++i)
                                {
                                    arrayList.Add(videoFileList[i]);
                                }
                                for (int i = 0; i < imageFileList.Count; ++i)
                                {
                                    arrayList.Add(imageFileList[i]);
                                }
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                    new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic), arrayList,
                                        new object[] { null, false, AddFileFromType.File });
								TitleDuration(); 
                            }
                        }//Add folder to contents list
                        else if(directoryList.Count == 1 && videoFileList.Count == 0 && imageFileList.Count == 0)
                        {
                            SetCurrentTextboxHide();
                            // Here the add type is Folder even for a DragPMBFolder drag, while
                            // assetFileList still carries its paths.
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                    new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic)
                                        , assetFileList,
                                        new object[] { directoryList[0],false ,AddFileFromType.Folder});
                        }
                        else if (1 < directoryList.Count && 0 == videoFileList.Count && 0 == imageFileList.Count)
                        {
                            SetCurrentTextboxHide();
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                new delegateAddFileToLogic(m_TemujinBaseUI.AddFileToLogic)
                                    , directoryList,
                                    new object[] { "Folders", false ,AddFileFromType.Folders});
                        }
                        else if (0 < directoryList.Count)
                        {
                            if (0 < videoFileList.Count || 0 < imageFileList.Count)
                            {
                                ShowMessageBox(m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER),
                                                m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                            }                           
                        }
                        RefreshContentEditUI();
                    }

                    // Runs after every route, to update the menu state and close any open name
                    // textbox.
                    GetContentEditUIMenuStatus();
                    SetCurrentTextboxHide();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// hide the current textbox
        /// </summary>
        private void SetCurrentTextboxHide()
        {
            // The video playlist selection takes precedence when both list boxes have one.
            PlaylistData temp = null;
            if (VideolstGroup.SelectedItem != null)
            {
                temp = VideolstGroup.SelectedItem as PlaylistData;
            }
            else if (PicturelstGroup.SelectedItem != null)
            {
                temp = PicturelstGroup.SelectedItem as PlaylistData;
            }
            if (temp != null)
            {
                // Switches the selected playlist from its edit box back to its display block.
                temp.BlockIsVisible = Visibility.Visible;
                temp.BoxIsVisible = Visibility.Hidden;
                if (VideolstGroup.SelectedItem != null)
                {
                    RefreshDataSource(VideolstGroup.ItemsSource);
                }
                else if (PicturelstGroup.SelectedItem != null)
                {
                    RefreshDataSource(PicturelstGroup.ItemsSource);
                }
                RefreshContentEditUI();
                // Cleared only when a playlist is selected; with no selection the flag keeps its
                // value, and OnDragEnterDragArea keeps refusing drops while it is set.
                m_IsTextBoxEditing = false;
            }
        }

        /// <summary>
        /// F in listboxitem
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private PLListBoxItem FinListBoxItem(DependencyObject obj)
        {
            // Walks up the visual tree from obj and returns the nearest PLListBoxItem, obj itself
            // included, or null when the root is passed without finding one.
            for (; obj != null; obj = VisualTreeHelper.GetParent(obj))
            {
                if (obj is PLListBoxItem)
                {
                    break;
                }
            }
            return obj as PLListBoxItem;
        }

        /// <summary>
        /// On drag leave listbox item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDragLeaveListBoxItem(Object sender, DragEventArgs de)
        {
            // Events from senders that are not PLListBoxItem are ignored.
            PLListBoxItem listBoxItem = sender as PLListBoxItem;

            if (null != listBoxItem)
            {
                m_ContentEditBase.OnDragLeaveListBoxItem(listBoxItem);
            }
        }

        /// <summary>
        /// On drag over listbox item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDragOverListBoxItem(Object sender, DragEventArgs de)
        {
            PLListBoxItem listBoxItem = sender as PLListBoxItem;

            if (null != listBoxItem)
            {
                PlaylistData itemData = listBoxItem.Content as PlaylistData;
                // The target list box comes from CurrentSelectListGroup; if it returns null, the
                // drag-over is not forwarded.
                PLListBox listBox = CurrentSelectListGroup(itemData);
                if (null != listBox)
                {
                    m_ContentEditBase.OnDragOverListBoxItem(listBoxItem, listBox, de, m_SelectedPlayList);
                }
            }
        }

        /// <summary>
        /// To make the playlist item temproy TextPropety= NAME
        /// </summary>
        public void HiddenPlayListBox()
        {
            // Loops by each list box's item count but reads the matching group by index, so each
            // group must hold at least as many entries as its list box shows.
            for (int i = 0; i < VideolstGroup.Items.Count; ++i)
            {
                PlaylistData playList = m_VideoPlayListGroup[i] as PlaylistData;
                if (null != playList)
                {
                    if (Visibility.Visible == playList.BoxIsVisible)
                    {
                        // Only edit boxes that are visible are hidden; display blocks are left as
                        // they are, unlike in SetCurrentTextboxHide.
                        playList.BoxIsVisible = Visibility.Hidden;
                    }
                }
            }
            for (int i = 0; i < PicturelstGroup.Items.Count; ++i)
            {
                PlaylistData playList = m_PicturePlayListGroup[i] as PlaylistData;
                if (null != playList)
                {
                    if (Visibility.Visible == playList.BoxIsVisible)
                    {
                        playList.BoxIsVisible = Visibility.Hidden;
                    }
                }
            }
        }
        
        /// <summary>
        /// On drop on list box item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDropOnListBoxItem(Object sender, DragEventArgs de)
        {
            PLListBoxItem listBoxItem = sender as PLListBoxItem;
            bool isUpdateMediaFileProperty = false;
            // Drag content state is switched off for every drop, before the sender is checked.
            m_ContentEditBase.SetDragContentStateOff(lstImageView);
            if (null != listBoxItem)
            {
                PlaylistData itemData = listBoxItem.Content as PlaylistData;
                if (null != itemData)
                {
                    PLListBox listBox = CurrentSelectListGroup(itemData);
                    if (null != listBox)
                    {
                        // isUpdateMediaFileProperty is set by ref when the drop changed content.
                        m_ContentEditBase.OnDropOnListBoxItem(listBoxItem, m_SelectedPlayList, lstImageView, listBox
										, ref isUpdateMediaFileProperty);
                        // Set only when a target list box was found.
                        m_isDraggedFromTray = true;
                    }
					// Move and shift-drop cases call TitleDuration even when no target list box
					// was found.
					if (m_ContentEditBase.IsMoveContent || m_ContentEditBase.IsShiftDown)
					{
						TitleDuration();
					}
                    if (isUpdateMediaFileProperty)
                    {
						// A cut-and-drop clears the cut flag and lets the selection go; any other
						// update keeps the current selection through the refresh.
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
                        isUpdateMediaFileProperty = false;
                    }
                }
            }


        }

        ///<summary>
        /// Drag file over the drag area
        ///</summary>
        private void OnFileDragOverToDragArea(Object sener, DragEventArgs e)
        {
            // Drag-over feedback on the drag area is left to m_ContentEditBase.
            m_ContentEditBase.OnDragOverDragArea(e);
        }

        /// <summary>
        /// On drag enter Drag area.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDragEnterDragArea(Object sender, DragEventArgs e)
        {

            // Drops are accepted only when this dialog is the topmost popup from its own view and,
            // seen from its owner, either this dialog or the owner itself is the topmost popup;
            // otherwise AllowDrop is turned off.
            if (this == m_TemujinBaseUI.GetLastPopupWindow(this) &&
                (this == m_TemujinBaseUI.GetLastPopupWindow(this.Owner) || this.Owner == m_TemujinBaseUI.GetLastPopupWindow(this.Owner)) )
            {
                
                // Turned on first so a refusal left by an earlier drag enter does not persist once
                // the conditions hold again.
                this.AllowDrop = true;
                //when the textbox is editing ,donn't allow drag and drop
                if (m_IsTextBoxEditing)
                {
                    // A name being typed in a playlist textbox blocks the drop, and
                    // m_ContentEditBase is not told of the drag enter.
                    this.AllowDrop = false;
                    return;
                }
                // Only a drag that passed the checks above reaches m_ContentEditBase.
                m_ContentEditBase.OnDragEnterDragArea(e);
            }
            else
            {
                // AllowDrop stays off until a later drag enter passes the checks.
                this.AllowDrop = false;
            }
            
        }

        /// <summary>
        /// On drag leave drag area.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDragLeaveDragArea(Object sender, DragEventArgs e)
        {

            m_ContentEditBase.OnDragLeaveDragArea(e);
        }

        #region IListViewControl

        /// <summary>
        /// List view control interface for EditorDll
        /// </summary>
        public void RefreshContentEditUI()
        {
            //Get CollectionView
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(lstImageView.ItemsSource);

            //Refresh CollectionView
            if (null != collectionView)
            {
                // Refresh reapplies sorting and filtering to the default view of lstImageView's
                // source and redraws the contents list; a null source gives no view, and then
                // nothing happens.
                collectionView.Refresh();
            }
        }

        /// <summary>
        /// Refresh view data
        /// </summary>
        /// <param name="source">data source</param>
        private void RefreshDataSource(Object source)
        {
        }
        #endregion

        /// <summary>
        /// to change file to change record date
        /// </summary>
        /// <returns>arryList:items to be changed</returns>
        public ArrayList ContentToChangeRecordDate()
        {
            // Returned even if reading the selection throws, holding whatever was gathered before
            // the exception.
            ArrayList arrayList = new ArrayList();
            try
            {
                // Each selection flag that is set appends the whole current selection of
                // lstImageView in selection order; items that are not MediaFileProperty become
                // null entries, and with no flag set the list is empty.
                if (m_TrayIsSelected)
                {
                    for (int i = 0; i < lstImageView.SelectedItems.Count; ++i)
                    {
                        arrayList.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }

                if (m_PicturePlayListIsSelected)
                {
                    for (int i = 0; i < lstImageView.SelectedItems.Count; ++i)
                    {
                        arrayList.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }

                if (m_VideoPlaylistIsSelected)
                {
                    for (int i = 0; i < lstImageView.SelectedItems.Count; ++i)
                    {
                        arrayList.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }
            }
            catch
            {
            }
            return arrayList;

        }


	}
}
