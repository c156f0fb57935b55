/*
 * Handles files and folders dropped onto the content editor page and sends each drop down the
 * right add path. FileDropOnDragArea sorts the dropped paths into pictures, videos, folders and
 * unsupported files, then picks a target by which playlist list has a selection. Files that match
 * a selected video or picture playlist go straight into it through the editor's DragDropAdd, while
 * other files, folders and drops with no selection are queued to AddFileToLogic on the dispatcher.
 * A folder set in DragPMBFolder on the base UI replaces the sort step and is used up by one drop.
 * SetCurrentTextboxHide and HiddenPlayListBox close the inline name box on playlists, and the two
 * list-item drag handlers pass drag-over and drag-leave on to the shared ContentEditBase.
 */
using Bravenia.UI.ResourceLoad;
using System; 
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Temujin.Model;
using System.Windows.Media.Effects;
using Bravenia.Logic;
using System.IO;
using Bravenia.UI.Base;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Forms;
using Bravenia.Utility;
using Microsoft.VisualBasic;
using System.Security.Cryptography.X509Certificates;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for ContentEditUI.xaml
    /// </summary>
    public partial class ContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI
    {
        /// <summary>
        /// 画像・動画がドロップしたイベント
        /// </summary>
        /// <param name="filePathList"></param>
        public void FileDropOnDragArea(ArrayList filePathList)
        {
            // A null or empty drop returns here before any undo, window or list state is touched.
            if (filePathList == null || filePathList.Count < 1)
            {
                return;
            }
            // DragDropAdd fills addError through ref, and it is read only to decide whether
            // mid-conversion is needed. A branch that never calls DragDropAdd leaves it at OK.
            SourceAddError addError = SourceAddError.OK;
            // The empty catch below swallows any exception, so a failure partway through also
            // skips the menu status update and the final text box hiding.
            try
            {
                // Undo/redo reset and bringing the window forward happen for every non-empty drop,
                // even one that turns out to hold only unsupported files.
                m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                this.m_TemujinBaseUI.SetWindowForeground();

                // Four lists: pictures, videos, folders and unsupported paths (arrMufTypes).
                // ConvertedFilePahList is replaced by DragDropAdd's result. DragPMBMusic stays
                // null unless DragPMBFolder is set, and that null later selects the plain folder
                // add type.
                MediaFileManager mfm = MediaFileManager.GetInstance();
                ArrayList AddMovieFileList = new ArrayList();
                ArrayList AddPictureFileList = new ArrayList();
                ArrayList AddDirectoryList = new ArrayList();
                ArrayList ConvertedFilePahList = new ArrayList();
                ArrayList arrMufTypes = new ArrayList();
                ArrayList DragPMBMusic = null;

                // Normal drop: each path goes into the first list whose test matches, in the order
                // picture, video, folder. A path that MediaFileManager reports as both picture and
                // video therefore counts as a picture. Entries that are not strings are skipped.
                if (string.IsNullOrEmpty(m_TemujinBaseUI.DragPMBFolder))
                {
                    for (int i = 0; i < filePathList.Count; i++)
                    {
                        string itemPath = filePathList[i] as string;
                        if (itemPath != null)
                        {
                            if (mfm.IsPicture(itemPath))
                            {
                                AddPictureFileList.Add(itemPath);
                            }
                            else if (mfm.IsVideo(itemPath))
                            {
                                AddMovieFileList.Add(itemPath);
                            }
                            else if (Directory.Exists(itemPath))
                            {
                                AddDirectoryList.Add(itemPath);
                            }
                            else
                            {
                                // Any path that matches none of the three tests lands here.
                                arrMufTypes.Add(itemPath);
                            }
                        }
                    }

                    // ドロップされたファイルは全て非対応ファイルなら、
                    if (AddPictureFileList.Count == 0 && AddMovieFileList.Count == 0 && AddDirectoryList.Count == 0)
                    {
                        // Unsupported files stop the drop only when nothing supported came with
                        // them. A drop whose entries were all non-strings also ends here, with an
                        // empty list to show.
                        this.m_ContentEditBase.ShowUnsupportedMessage(arrMufTypes);
                        return;
                    }

                    // Unsupported paths travel with the supported ones instead of being rejected.
                    // They join the pictures when any pictures were dropped, otherwise the videos.
                    // Example: [a.jpg, b.xyz] gives pictures [a.jpg, b.xyz], while [folder, b.xyz]
                    // gives videos [b.xyz] plus one folder, which later hits the
                    // content-and-folder message.
                    foreach (var each in arrMufTypes)
                    {
                        if (AddPictureFileList.Count > 0)
                        {
                            AddPictureFileList.Add(each);
                        }
                        else
                        {
                            AddMovieFileList.Add(each);
                        }
                    }
                }
                else
                {
                    // PMB drop: every dropped path is kept unsorted in DragPMBMusic, and the
                    // folder from DragPMBFolder becomes the only directory. Because the picture
                    // and video lists stay empty, only the single-folder branches below can run.
                    DragPMBMusic = new ArrayList();
                    for (int i = 0; i < filePathList.Count; i++)
                    {
                        string path = filePathList[i] as string;

                        DragPMBMusic.Add(path);
                    }

                    AddDirectoryList.Add(this.m_TemujinBaseUI.DragPMBFolder);
                    // Clearing the folder makes it one-shot, so the next drop is sorted normally
                    // unless DragPMBFolder is set again.
                    this.m_TemujinBaseUI.DragPMBFolder = string.Empty;
                }

                // ドロップする前に、プレイリストをダブルクリックする状態があるか は判断するフラグ
                PlaylistData PlaylistDataExist = null;

                // A selected video playlist takes precedence over a selected picture playlist.
                // Either is used only when the pointer is not over rctPlayListArea; otherwise the
                // drop falls to the last branch, which adds without a target playlist.
                if (this.VideolstGroup.SelectedItem != null && !m_ContentEditBase.IsMouseOverItem(rctPlayListArea))
                {
                    // Stores whether this drop mixes pictures and videos, meaning both counts are
                    // non-zero.
                    this.m_TemujinBaseUI.DragInPictureAndVideoContent = (AddPictureFileList.Count > 0 && AddMovieFileList.Count > 0) ? true : false;
                    int rtnInt = 0;
    
                    // Before adding, the selected playlist's name is settled. An empty name is
                    // restored from m_SavePlaylistName. A non-empty one goes through
                    // RenamePlaylist with a null new name, and a return value of 2 also restores
                    // m_SavePlaylistName.
                    PlaylistDataExist = m_VideoPlayListGroup[this.VideolstGroup.SelectedIndex];
                    if (PlaylistDataExist != null)
                    {
                        if (string.IsNullOrEmpty(PlaylistDataExist.Name))
                        {
                            m_VideoPlayListGroup[this.VideolstGroup.SelectedIndex].Name = m_SavePlaylistName;
                        }
                        else
                        {
                            rtnInt = m_editor.RenamePlaylist(PlaylistDataExist, null);
                            if (rtnInt == 2)
                            {
                                m_VideoPlayListGroup[this.VideolstGroup.SelectedIndex].Name = m_SavePlaylistName;
                            }
                        }
                    }

                    // Read again after the name handling, so the add uses the current entry at the
                    // selected index.
                    PlaylistDataExist = m_VideoPlayListGroup[this.VideolstGroup.SelectedIndex];
                    if (AddDirectoryList.Count == 0)
                    {
                        // Videos only, onto a video playlist: they go straight into the selected
                        // playlist. The count is tested again after
                        // ShowMessageForAddMovieToPlaylist, so if the list is empty at that point
                        // nothing is added.
                        if (AddMovieFileList.Count > 0 && AddPictureFileList.Count == 0)
                        {
                            PlaylistData play = this.VideolstGroup.SelectedItem as PlaylistData;
                            ObservableCollection<MediaFileProperty> playLstData = play.ContentsData;
                            this.m_TemujinBaseUI.ShowMessageForAddMovieToPlaylist(AddMovieFileList, AddMovieFileList, FileType.Movie, m_VideoPlayListGroup, play, playLstData);

                            if (AddMovieFileList.Count > 0)
                            {
                                this.m_TemujinBaseUI.SetFileCount(AddMovieFileList.Count, FileType.Movie);
                                this.m_TemujinBaseUI.ReSetAddFileEvent();
                                // IsAddingFile is raised before DragDropAdd and checked again
                                // after any conversion; the progress dialog appears only if it is
                                // still set.
                                this.m_TemujinBaseUI.IsAddingFile = true;

                                ConvertedFilePahList = this.m_editor.DragDropAdd(AddMovieFileList, PlaylistDataExist, ref addError);
                                bool iscancel = false;
                                int convertError = 0;
                                // Conversion runs only when DragDropAdd reports NeedConvertMid and
                                // returns converted paths. The converted sources are added to the
                                // same playlist before the cancel check.
                                if (addError == SourceAddError.NeedConvertMid &&ConvertedFilePahList != null &&  ConvertedFilePahList.Count > 0)
                                {
                                    this.m_TemujinBaseUI.StartMidFileConvert(ConvertedFilePahList, FromType.FromAddFile);
                                    this.m_editor.AddConvertedMediaSource(ConvertedFilePahList, PlaylistDataExist);
                                    iscancel = this.m_TemujinBaseUI.IsCancelConvert(AddMovieFileList, ConvertedFilePahList, ref convertError);

                                }
                                // Cancelling the conversion clears IsAddingFile, so no progress
                                // dialog appears. Otherwise the dialog counts only files that did
                                // not fail conversion; for example, 5 videos with convertError 2
                                // shows 3.
                                if (iscancel)
                                {
                                    this.m_TemujinBaseUI.IsAddingFile = false;
                                }
                                else
                                {
                                    if (this.m_TemujinBaseUI.IsAddingFile)
                                        this.m_TemujinBaseUI.DelegateShowProgressDialog(AddMovieFileList.Count - convertError, FileType.Movie, ProgressType.AddFile);
                                }
                                // Pumps pending Windows messages before the title duration is
                                // recomputed.
                                System.Windows.Forms.Application.DoEvents();
                                this.TitleDuration();
                            }
                        }
                        // Pictures only, onto a video playlist: they are not put into the selected
                        // playlist. Instead they are queued to AddFileToLogic with no playlist
                        // name. BeginInvoke returns at once, so TitleDuration here does not wait
                        // for that add.
                        if (AddPictureFileList.Count > 0 && AddMovieFileList.Count == 0)
                        {
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), AddPictureFileList, null, false, AddFileFromType.From_MultiSelect);
                            this.TitleDuration();
                        }
                        // Mixed drop onto a video playlist: the pictures are parked in
                        // DataWaittingForAdd as a picture entry with no playlist name. The videos
                        // take the same direct-to-playlist path as above, and AddMovieSuccess is
                        // also set.
                        if (AddMovieFileList.Count > 0 && AddPictureFileList.Count > 0)
                        {
                            DataOfAddFileByType adderType = new DataOfAddFileByType();
                            adderType.FileList = AddPictureFileList;
                            adderType.PlayListName = null;
                            adderType.FileType = FileType.Picture;
                            adderType.IsFromImporter = false;
                            this.m_TemujinBaseUI.DataWaittingForAdd.Add(adderType);

                            PlaylistData play = this.VideolstGroup.SelectedItem as PlaylistData;
                            ObservableCollection<MediaFileProperty> playLstData = play.ContentsData;
                            this.m_TemujinBaseUI.ShowMessageForAddMovieToPlaylist(AddMovieFileList, AddMovieFileList, FileType.Movie, m_VideoPlayListGroup, play, playLstData);

                            if (AddMovieFileList.Count > 0)
                            {
                                this.m_TemujinBaseUI.SetFileCount(AddMovieFileList.Count, FileType.Movie);
                                this.m_TemujinBaseUI.ReSetAddFileEvent();
                                this.m_TemujinBaseUI.AddMovieSuccess = true;
                                this.m_TemujinBaseUI.IsAddingFile = true;

                                ConvertedFilePahList = this.m_editor.DragDropAdd(AddMovieFileList, PlaylistDataExist, ref addError);
                                bool iscancel = false;
                                int convertError = 0;
                                if (addError == SourceAddError.NeedConvertMid && ConvertedFilePahList != null && ConvertedFilePahList.Count > 0)
                                {
                                    this.m_TemujinBaseUI.StartMidFileConvert(ConvertedFilePahList, FromType.FromAddFile);
                                    this.m_editor.AddConvertedMediaSource(ConvertedFilePahList, PlaylistDataExist);
                                    iscancel = this.m_TemujinBaseUI.IsCancelConvert(AddMovieFileList, ConvertedFilePahList, ref convertError);
                                }
                                if (iscancel)
                                {
                                    this.m_TemujinBaseUI.IsAddingFile = false;
                                }
                                else
                                {
                                    if (this.m_TemujinBaseUI.IsAddingFile)
                                        this.m_TemujinBaseUI.DelegateShowProgressDialog(AddMovieFileList.Count - convertError, FileType.Movie, ProgressType.AddFile);

                                }
                            }
                            else
                            {
                                // If the video list is empty after the message step,
                                // DataWaittingForAdd is cleared entirely and the pictures are
                                // queued to AddFileToLogic directly.
                                this.m_TemujinBaseUI.DataWaittingForAdd.Clear();
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), AddPictureFileList, null, false, AddFileFromType.From_MultiSelect);
                            }
                            this.TitleDuration();
                        }
                    }
                    else if (AddDirectoryList.Count == 1 && AddMovieFileList.Count == 0 && AddPictureFileList.Count == 0)
                    {
                        AddFileFromType addType;
                        if (DragPMBMusic == null)
                        {
                            addType = AddFileFromType.From_MultiSelect_Directory;
                        }
                        else
                        {
                            addType = AddFileFromType.From_PMB_DragDrop;
                        }

                        // The inline name box is closed before the folder add is queued, and
                        // closed again at the end of the method.
                        this.SetCurrentTextboxHide();

                        this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), DragPMBMusic, AddDirectoryList[0], false, addType);                          
                    }
                    else if (AddDirectoryList.Count > 1 && AddMovieFileList.Count == 0 && AddPictureFileList.Count == 0)
                    {
                        this.m_TemujinBaseUI.ShowMessageBox(
                            this.m_TemujinBaseUI,
                                this.m_stringLoader.GetString(M_MESID_CANNOT_MANY_FOLDERS),
                                m_applicationTitle,
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else if (AddDirectoryList.Count > 0)
                    {
                        if (AddMovieFileList.Count > 0 || AddPictureFileList.Count > 0)
                        {
                            this.m_TemujinBaseUI.ShowMessageBox(
                                this.m_TemujinBaseUI,
                                this.m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER),
                                m_applicationTitle,
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }

                    // Runs for every outcome of this branch, including the refused ones.
                    RefreshContentEditUI();
                }
                else if (this.PicturelstGroup.SelectedItem != null && !m_ContentEditBase.IsMouseOverItem(rctPlayListArea))
                {
                    // Same mixed-drop flag as in the video branch.
                    if (AddPictureFileList.Count > 0 && AddMovieFileList.Count > 0)
                    {
                        m_TemujinBaseUI.DragInPictureAndVideoContent = true;
                    }
                    else
                    {
                        m_TemujinBaseUI.DragInPictureAndVideoContent = false;
                    }


                    int rtnInt = 0;
                    // Same name settling as for the video playlist, applied to
                    // m_PicturePlayListGroup.
                    PlaylistDataExist = m_PicturePlayListGroup[this.PicturelstGroup.SelectedIndex];

                    if (PlaylistDataExist != null)
                    {
                        if (string.IsNullOrEmpty(PlaylistDataExist.Name))
                        {
                            m_PicturePlayListGroup[this.PicturelstGroup.SelectedIndex].Name = m_SavePlaylistName;
                        }
                        else
                        {
                            rtnInt = m_editor.RenamePlaylist(PlaylistDataExist, null);
                            if (rtnInt == 2)
                            {
                                m_PicturePlayListGroup[this.PicturelstGroup.SelectedIndex].Name = m_SavePlaylistName;
                            }
                        }
                    }

                    PlaylistDataExist = m_PicturePlayListGroup[this.PicturelstGroup.SelectedIndex];
                    if (AddDirectoryList.Count == 0)
                    {
                        // Videos only, onto a picture playlist: they are queued to AddFileToLogic
                        // without a playlist instead of being added to the selection.
                        if (AddMovieFileList.Count > 0 && AddPictureFileList.Count == 0)
                        {
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), AddMovieFileList, null, false, AddFileFromType.From_MultiSelect);
                            this.TitleDuration();
                        }
                        // Pictures only: they are added to the selected picture playlist using the
                        // same message, DragDropAdd, conversion and progress sequence as the video
                        // branch, with FileType.Picture.
                        if (AddPictureFileList.Count > 0 && AddMovieFileList.Count == 0)
                        {
                            PlaylistData play = this.PicturelstGroup.SelectedItem as PlaylistData;
                            ObservableCollection<MediaFileProperty> playLstData = play.ContentsData;
                            this.m_TemujinBaseUI.ShowMessageForAddPictureToPlaylist(AddPictureFileList, AddPictureFileList, FileType.Picture, m_PicturePlayListGroup, play, playLstData);

                            if (AddPictureFileList.Count > 0)
                            {
                                this.m_TemujinBaseUI.SetFileCount(AddPictureFileList.Count, FileType.Picture);
                                this.m_TemujinBaseUI.ReSetAddFileEvent();
                                this.m_TemujinBaseUI.IsAddingFile = true;

                                ConvertedFilePahList = this.m_editor.DragDropAdd(AddPictureFileList, PlaylistDataExist, ref addError);
                                bool iscancel = false;
                                int convertError = 0;
                                if (addError == SourceAddError.NeedConvertMid && ConvertedFilePahList != null &&  ConvertedFilePahList.Count > 0)
                                {
                                    this.m_TemujinBaseUI.StartMidFileConvert(ConvertedFilePahList, FromType.FromAddFile);
                                    this.m_editor.AddConvertedMediaSource(ConvertedFilePahList, PlaylistDataExist);
                                    iscancel = this.m_TemujinBaseUI.IsCancelConvert(AddPictureFileList, ConvertedFilePahList, ref convertError);
                                }
                                // Cancelling clears IsAddingFile. Otherwise the dialog shows the
                                // picture count minus convertError.
                                if (iscancel)
                                {
                                    this.m_TemujinBaseUI.IsAddingFile = false;
                                }
                                else
                                {
                                    if (this.m_TemujinBaseUI.IsAddingFile)
                                        this.m_TemujinBaseUI.DelegateShowProgressDialog(AddPictureFileList.Count - convertError, FileType.Picture, ProgressType.AddFile);
                                }

                                System.Windows.Forms.Application.DoEvents();
                                this.TitleDuration();
                            }
                        }
                        // Mixed drop onto a picture playlist: the videos are parked in
                        // DataWaittingForAdd as a movie entry, the pictures go to the selected
                        // playlist, and AddPictureSuccess is set.
                        if (AddMovieFileList.Count > 0 && AddPictureFileList.Count > 0)
                        {
                            DataOfAddFileByType adderType = new DataOfAddFileByType();
                            adderType.FileList = AddMovieFileList;
                            adderType.PlayListName = null;
                            adderType.FileType = FileType.Movie;
                            adderType.IsFromImporter = false;
                            this.m_TemujinBaseUI.DataWaittingForAdd.Add(adderType);

                            PlaylistData play = this.PicturelstGroup.SelectedItem as PlaylistData;
                            ObservableCollection<MediaFileProperty> playLstData = play.ContentsData;
                            this.m_TemujinBaseUI.ShowMessageForAddPictureToPlaylist(AddPictureFileList, AddPictureFileList, FileType.Picture, m_PicturePlayListGroup, play, playLstData);

                            if (AddPictureFileList.Count > 0)
                            {
                                this.m_TemujinBaseUI.SetFileCount(AddPictureFileList.Count, FileType.Picture);
                                this.m_TemujinBaseUI.ReSetAddFileEvent();
                                this.m_TemujinBaseUI.AddPictureSuccess = true;
                                this.m_TemujinBaseUI.IsAddingFile = true;

                                ConvertedFilePahList = this.m_editor.DragDropAdd(AddPictureFileList, PlaylistDataExist, ref addError);
                                bool iscancel = false;
                                int convertError = 0;
                                if (addError == SourceAddError.NeedConvertMid && ConvertedFilePahList != null && ConvertedFilePahList.Count > 0)
                                {
                                    this.m_TemujinBaseUI.StartMidFileConvert(ConvertedFilePahList, FromType.FromAddFile);
                                    this.m_editor.AddConvertedMediaSource(ConvertedFilePahList, PlaylistDataExist);
                                    iscancel = this.m_TemujinBaseUI.IsCancelConvert(AddPictureFileList, ConvertedFilePahList, ref convertError);
                                }
                                if (iscancel)
                                {
                                    this.m_TemujinBaseUI.IsAddingFile = false;
                                }
                                else
                                {
                                    if (this.m_TemujinBaseUI.IsAddingFile)
                                        this.m_TemujinBaseUI.DelegateShowProgressDialog(AddPictureFileList.Count - convertError, FileType.Picture, ProgressType.AddFile);

                                }
                            }
                            else
                            {
                                // If no pictures remain after the message step, DataWaittingForAdd
                                // is cleared and the videos are queued directly.
                                this.m_TemujinBaseUI.DataWaittingForAdd.Clear();
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), AddMovieFileList, null, false, AddFileFromType.From_MultiSelect);
                            }
                            this.TitleDuration();
                        }
                    }
                    else if (AddDirectoryList.Count == 1 && AddMovieFileList.Count == 0 && AddPictureFileList.Count == 0)
                    {
                        AddFileFromType addType;
                        if (DragPMBMusic == null)
                        {
                            addType = AddFileFromType.From_MultiSelect_Directory;
                        }
                        else
                        {
                            addType = AddFileFromType.From_PMB_DragDrop;
                        }

                        this.SetCurrentTextboxHide();

                        this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), DragPMBMusic, AddDirectoryList[0], false, addType);
                    }
                    else if (AddDirectoryList.Count > 1 && AddMovieFileList.Count == 0 && AddPictureFileList.Count == 0)
                    {
                        this.m_TemujinBaseUI.ShowMessageBox(
                            this.m_TemujinBaseUI,
                                this.m_stringLoader.GetString(M_MESID_CANNOT_MANY_FOLDERS),
                                m_applicationTitle,
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else if (AddDirectoryList.Count > 0)
                    {
                        if (AddMovieFileList.Count > 0 || AddPictureFileList.Count > 0)
                        {
                            this.m_TemujinBaseUI.ShowMessageBox(
                                this.m_TemujinBaseUI,
                                this.m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER),
                                m_applicationTitle,
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }

                    RefreshContentEditUI();
                }
                else
                {
                    // No playlist selected, or the pointer is over rctPlayListArea: everything is
                    // queued to AddFileToLogic with no playlist name, and nothing goes through
                    // DragDropAdd.
                    if (AddDirectoryList.Count == 0)
                    {
                        if (AddPictureFileList.Count > 0 && AddMovieFileList.Count == 0)
                        {
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), AddPictureFileList, null, false, AddFileFromType.From_MultiSelect);
                            this.TitleDuration();
                        }
                        else if (AddMovieFileList.Count > 0 && AddPictureFileList.Count == 0)
                        {
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), AddMovieFileList, null, false, AddFileFromType.From_MultiSelect);
                            this.TitleDuration();
                        }
                        else if (AddMovieFileList.Count > 0 && AddPictureFileList.Count > 0)
                        {
                            // Mixed files are sent as one list, videos first and then pictures.
                            // For example, videos [v1, v2] and pictures [p1] give [v1, v2, p1].
                            ArrayList fileLst = new ArrayList();
                            for (int i = 0; i < AddMovieFileList.Count; i++)
                            {
                                fileLst.Add(AddMovieFileList[ i]);
                            }

                            for (int j = 0; j < AddPictureFileList.Count; j++)
                            {
                                fileLst.Add(AddPictureFileList[j]);
                            }
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), fileLst, null, false, AddFileFromType.From_MultiSelect);
                            this.TitleDuration();
                        }
                    }
                    else if (AddDirectoryList.Count == 1 && AddMovieFileList.Count == 0 && AddPictureFileList.Count == 0)
                    {
                        this.SetCurrentTextboxHide();

                        // This branch always passes From_MultiSelect_Directory, with DragPMBMusic
                        // as the file list (null for a normal drop).
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ContentEditUI.delegateAddFileToLogic(this.m_TemujinBaseUI.AddFileToLogic), DragPMBMusic, AddDirectoryList[0], false, AddFileFromType.From_MultiSelect_Directory);
                    }
                    else if (AddDirectoryList.Count > 1 && AddMovieFileList.Count == 0 && AddPictureFileList.Count == 0)
                    {
                        this.m_TemujinBaseUI.ShowMessageBox(
                            this.m_TemujinBaseUI,
                                this.m_stringLoader.GetString(M_MESID_CANNOT_MANY_FOLDERS),
                                m_applicationTitle,
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else if (AddDirectoryList.Count > 0)
                    {
                        if (AddMovieFileList.Count > 0 || AddPictureFileList.Count > 0)
                        {
                            this.m_TemujinBaseUI.ShowMessageBox(
                                this.m_TemujinBaseUI,
                                this.m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER),
                                m_applicationTitle,
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }

                    RefreshContentEditUI();
                }


                // Called after every branch that did not return early, including the refused ones.
                this.GetContentEditUIMenuStatus();

                //hide textbox if  the text is visiable when dard icon
                this.SetCurrentTextboxHide();
            }
            catch 
            {
            }
        }



        /// <summary>
        /// Closes the inline name editor on the selected playlist: it shows the block, hides the
        /// box, refreshes that list's ItemsSource and clears m_IsTextBoxEditing. The video list is
        /// checked first, so when both lists have a selection only the video playlist changes. With
        /// no selection, nothing happens and m_IsTextBoxEditing keeps its value.
        /// </summary>
        private void SetCurrentTextboxHide()
        {
            PlaylistData playlst = null;
            if (VideolstGroup.SelectedItem != null)
            {
                playlst = VideolstGroup.SelectedItem as PlaylistData;
            }
            else if (PicturelstGroup.SelectedItem != null)
            {
                playlst = PicturelstGroup.SelectedItem as PlaylistData;
            }

            if (playlst != null)
            {
                playlst.BlockIsVisible = Visibility.Visible;
                playlst.BoxIsVisible = Visibility.Hidden;
                // The same precedence decides which ItemsSource is refreshed, so it matches the
                // playlist changed above.
                if (VideolstGroup.SelectedItem != null)
                {
                    this.RefreshDataSource(this.VideolstGroup.ItemsSource);
                }
                else if (PicturelstGroup.SelectedItem != null)
                {
                    this.RefreshDataSource(this.PicturelstGroup.ItemsSource);
                }

                this.RefreshContentEditUI();
                this.m_IsTextBoxEditing = false;
            }
        }
        /// <summary>
        /// Passes drag-leave to ContentEditBase only when the sender is a PLListBoxItem; other
        /// senders are ignored.
        /// </summary>
        private void OnDragLeaveListBoxItem(object sender, System.Windows.DragEventArgs de)
        {
            PLListBoxItem li = sender as PLListBoxItem;
            if (li != null)
            {
                this.m_ContentEditBase.OnDragLeaveListBoxItem(li);
            }
        }
        /// <summary>
        /// Finds the list box that holds the item's playlist through CurrentSelectListGroup and
        /// passes the drag-over on with m_SelectedPlayList. If the sender is not a PLListBoxItem or
        /// no list box is found, the event is left alone.
        /// </summary>
        private void OnDragOverListBoxItem(object sender, System.Windows.DragEventArgs de)
        {

            PLListBoxItem li = sender as PLListBoxItem;
            if (li != null)
            {
                PlaylistData p = li.Content as PlaylistData;
                PLListBox plb = this.CurrentSelectListGroup(p);
                if (plb != null)
                {
                    this.m_ContentEditBase.OnDragOverListBoxItem(li, plb, de, this.m_SelectedPlayList);
                }
            }
        }

        /// <summary>
        /// Hides the inline name box on every playlist in both lists, without touching
        /// BlockIsVisible or refreshing the views. Indices run up to each list box's Items.Count
        /// and read the matching group collection, so that collection must hold at least as many
        /// entries. Null entries are skipped.
        /// </summary>
        public void HiddenPlayListBox()
        {
            for (int i = 0; i < this.VideolstGroup.Items.Count; i++)
            {
                PlaylistData playlist = m_VideoPlayListGroup[i];
                if (playlist != null && playlist.BoxIsVisible == Visibility.Visible)
                {
                    playlist.BoxIsVisible = Visibility.Hidden;
                }
            }
            for (int j = 0; j < this.PicturelstGroup.Items.Count; j++)
            {
                PlaylistData playlist = m_PicturePlayListGroup[j];
                if (playlist != null && playlist.BoxIsVisible == Visibility.Visible)
                {
                    playlist.BoxIsVisible = Visibility.Hidden;
                }
            }

        }
    }
}
