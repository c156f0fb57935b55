/*
 * Keeps BDJ playlist names and dropped media in step with the dialog's list controls. Renaming
 * runs two paths: the inline PListTextBox inside each playlist item, checked by
 * IsPlaylistNameVaid, and the separate EditBoxOfBDJPlayList, checked by
 * JudgeSameNameOfEditBoxOfListArea. OnListAreaEditBoxChanged writes typed text straight into the
 * selected PlaylistData, so the later check only compares Name with OldName. Drops arrive in
 * OnFileDropOnDragArea and are queued on the dispatcher. FileDropOnDragArea then sorts the paths
 * into pictures, videos, folders and unsupported entries and passes them to m_editor or
 * m_TemujinBaseUI.AddFileToLogic. Flags such as m_IsTextBoxEditing, m_isDraggedFromTray and
 * m_IsKeyDownTabInListAreaEditBox are shared between these handlers and decide which later call
 * does nothing.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for BDJContentEdit.xaml
    /// </summary>
    public partial class BDJContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {
        /// <summary>
        /// When an inline playlist text box becomes visible, it is kept in m_TempPListTextBox,
        /// focused and fully selected so typing replaces the old name. When it hides, the reference
        /// is cleared so later code does not act on a box that is no longer shown.
        /// </summary>
        private void OnIsVisibleChangedTextEdit(object sender, DependencyPropertyChangedEventArgs e)
        {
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
        /// Tab and an unmodified Return both commit the inline name through IsPlaylistNameVaid, but
        /// they differ when the name is rejected.
        /// </summary>
        private void OnKeyDownTextEdit(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab))
            {
                if (IsPlaylistNameVaid() == false)
                {
                    // Only the ExistedNameNonTab result swallows the Tab and keeps focus in the
                    // box. For any other rejected result the key is left unhandled, so the normal
                    // Tab navigation still happens after the message.
                    if (InvaidPlayNameResult == InvaidPlayNameType.ExistedNameNonTab)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    SetCurrentTextboxHide();//タブ入力で次のリストにフォーカスを移動させない。
                }
            }
            else if ((e.KeyboardDevice.Modifiers == ModifierKeys.None) && (e.Key == Key.Return))
            {
                // Return is always consumed, whether or not the name passes, so a rejected name
                // leaves the box open for correction instead of letting the key act elsewhere.
                e.Handled = true;
                if (IsPlaylistNameVaid() == true)
                {
                    SetCurrentTextboxHide();
                }
            }
        }

        /// <summary>
        /// Raised through ManageTextEvent, which OnListItemLoaded wires up. A name already judged
        /// ExistedNameNonTab is not checked again from here, so this path shows no second message
        /// for it.
        /// </summary>
        private void JudgeSameNameOfPlaylistTextBox()
        {
            if (InvaidPlayNameResult == InvaidPlayNameType.ExistedNameNonTab)
                return;
            IsPlaylistNameVaid();
        }

        /// <summary>
        /// Returns true only when JudgeIsNameOfPlaylistTextBoxValid reports Succeed. In that case
        /// editing ends, the focused playlist box is redrawn later and undo/redo is reset. Any
        /// other result is shown to the user and returns false. An exception is swallowed and the
        /// current bReturn is returned, which is true if the throw came after the success
        /// assignment.
        /// </summary>
        private bool IsPlaylistNameVaid()
        {
            bool bReturn = false;

            try
            {
                RenameResult result = JudgeIsNameOfPlaylistTextBoxValid();
                if (result != RenameResult.Succeed)
                {
                    bReturn = false;
                    ShowRenameInvaidMessage(result);
                }
                else
                {
                    bReturn = true;
                    m_IsTextBoxEditing = false;
                    PLListBox lb = GetCurrentFocusedPlaylistBox();
                    if (lb != null)
                    {
                        // The refresh is queued at SystemIdle rather than run now, so it happens
                        // after pending input and layout work on this dispatcher. The lambda
                        // captures lb, so the same box is refreshed even if focus moves meanwhile.
                        this.Dispatcher.BeginInvoke
                            (DispatcherPriority.SystemIdle,
                            new ThreadStart(delegate
                            {
                                lb.Items.Refresh();
                                lb.UpdateLayout();
                            }));
                    }
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }
            }
            catch
            { }

            return bReturn;
        }

        /// <summary>
        /// Commits the list-area edit box name, but only while m_EditBoxOfListAreaIsEditing is set.
        /// An unchanged name and a click inside the box both return early and skip the undo/redo
        /// reset at the end.
        /// </summary>
        private void JudgeSameNameOfEditBoxOfListArea()
        {
            try
            {
                if (m_EditBoxOfListAreaIsEditing)
                {
                    // Stays 0 unless RenamePlaylist runs. Only the value 1 is treated as success
                    // below.
                    int iRenameResult = 0;

                    if (m_IsKeyDownTabInListAreaEditBox == false)
                    {
                        // Without a Tab press, as when UpdateEditPlayListName calls in, a pointer
                        // strictly inside the box bounds is taken as still editing, so nothing is
                        // checked. A point on the edge, such as X = 0 or X equal to ActualWidth,
                        // counts as outside.
                        Point oPos = MouseUtilities.GetMousePosition(EditBoxOfBDJPlayList);
                        if (oPos.X > 0 && oPos.Y > 0
                               && oPos.X < EditBoxOfBDJPlayList.ActualWidth
                               && oPos.Y < EditBoxOfBDJPlayList.ActualHeight)
                        {
                            return;
                        }
                    }

                    // Read fresh on each call. With no BDJ selection this is null, so only the
                    // empty-text branch below can act.
                    m_RenamePlaylistData = BDJPlaylistGroup.SelectedItem as PlaylistData;
                    if (String.IsNullOrEmpty(EditBoxOfBDJPlayList.Text))
                    {
                        ShowMessageBox(m_stringLoader.GetString(DISC_MSG_NON_PLAYLIST_NAME), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                        // During a Tab press the key is still travelling, so focus is not forced
                        // back now. The flag asks for the move later, once the Tab has been
                        // processed.
                        if (m_IsKeyDownTabInListAreaEditBox)
                        {
                            m_IsNeedMoveFocusToListAreaEditBox = true;
                        }
                        else
                        {
                            EditBoxOfBDJPlayList.Focus();
                            EditBoxOfBDJPlayList.SelectAll();
                        }

                    }
                    else if (m_RenamePlaylistData != null)
                    {
                        // Name already holds the typed text, written by OnListAreaEditBoxChanged.
                        // If it still equals OldName, editing ends without calling the editor.
                        if (m_RenamePlaylistData.OldName != m_RenamePlaylistData.Name)
                        {
                            iRenameResult = m_editor.RenamePlaylist(m_RenamePlaylistData, null);
                        }
                        else
                        {
                            m_EditBoxOfListAreaIsEditing = false;
                            return;
                        }

                        // After a successful rename, editing stays flagged while the box still has
                        // keyboard focus, so a later call checks the name again after further
                        // typing.
                        if (iRenameResult == 1)
                        {
                            if (EditBoxOfBDJPlayList.IsKeyboardFocused == false)
                            {
                                m_EditBoxOfListAreaIsEditing = false;
                            }
                        }
                        else
                        {
                            // Every result other than 1 shows the same-name message, including the
                            // 0 left when no rename call was made.
                            ShowMessageBox(m_stringLoader.GetString(DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                            if (m_IsKeyDownTabInListAreaEditBox)
                            {
                                m_IsNeedMoveFocusToListAreaEditBox = true;
                            }
                            else
                            {
                                EditBoxOfBDJPlayList.Focus();
                                EditBoxOfBDJPlayList.SelectAll();
                            }
                        }
                    }
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Becomes true when the list-area name is rejected during a Tab press. Focus can then be
        /// returned to the edit box after the Tab has moved it.
        /// </summary>
        public bool IsNeedMoveFocusToListAreaEditBox
        {
            get { return m_IsNeedMoveFocusToListAreaEditBox; }
            set { m_IsNeedMoveFocusToListAreaEditBox = value; }
        }

        /// <summary>
        /// The Tab flag is raised only for the duration of this synchronous check. During that time
        /// JudgeSameNameOfEditBoxOfListArea skips its mouse-position test and defers refocusing.
        /// The key itself is not marked handled, so Tab navigation continues.
        /// </summary>
        private void OnListAreaEditBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab))
            {
                m_IsKeyDownTabInListAreaEditBox = true;
                JudgeSameNameOfEditBoxOfListArea();
                m_IsKeyDownTabInListAreaEditBox = false;
            }
        }

        /// <summary>
        /// Commits whichever playlist name is being edited, the inline box first and then the
        /// list-area edit box.
        /// </summary>
        public void UpdateEditPlayListName()
        {
            try
            {
                if (m_IsTextBoxEditing)
                {
                    // Returning here also skips the list-area check below, so neither name is
                    // committed while the pointer is over the playlist list.
                    if (m_isMouseInListbox)
                    {
                        return;
                    }
                    if (IsPlaylistNameVaid() == true)
                    {
                        // A valid name hides every inline box in the BDJ list. A rejected one
                        // leaves the boxes as they are, and the list-area check still runs.
                        HiddenPlayListBox();
                    }
                }
                JudgeSameNameOfEditBoxOfListArea();
            }
            catch
            { }
        }

        /// <summary>
        /// Runs each time an item's inline box is loaded. The box becomes m_TempPListTextBox, and
        /// it is hooked so name changes trigger JudgeSameNameOfPlaylistTextBox. If a rename is in
        /// progress and the box shows the name being edited, it gets focus and selection back.
        /// Unlike the other handlers here, an exception is shown in a message box.
        /// </summary>
        private void OnListItemLoaded(object sender, EventArgs e)
        {
            try
            {
                PListTextBox pListTextBox = sender as PListTextBox;
                if (pListTextBox != null)
                {
                    m_TempPListTextBox = pListTextBox;
                    // A handler is added on every load and an equal delegate, same target and
                    // method, is removed on unload. Loads and unloads must pair up, or the check
                    // would run more than once per event.
                    pListTextBox.ManageTextEvent += new PListTextBoxBase.UpdateManageText(JudgeSameNameOfPlaylistTextBox);
                }

                if (m_IsTextBoxEditing && pListTextBox != null)
                {
                    if (m_RenamePlaylistData != null && pListTextBox.Text == m_RenamePlaylistData.Name)
                    {
                        pListTextBox.Focus();
                        pListTextBox.SelectAll();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void OnListItemUnLoaded(object sender, EventArgs e)
        {
            PListTextBox pListTextBox = sender as PListTextBox;
            if (pListTextBox != null)
            {
                // Removing an equal delegate detaches the handler added on load, so an unloaded
                // item no longer triggers the name check.
                pListTextBox.ManageTextEvent -= new PListTextBoxBase.UpdateManageText(JudgeSameNameOfPlaylistTextBox);
            }
        }

        /// <summary>
        /// With the last playlist selected and a horizontal scroll bar showing, each key release
        /// scrolls the list to its end. An empty list also passes the test, since SelectedIndex -1
        /// equals Count - 1 when Count is 0, and scrolling then does nothing visible.
        /// </summary>
        private void OnTextEditPreviewKeyUp(object sender, KeyEventArgs ke)
        {
            if (BDJPlaylistGroup.SelectedIndex == BDJPlaylistGroup.Items.Count - 1)
            {
                ScrollViewer SV = m_ContentEditBase.FindScrollViewerInListBox(BDJPlaylistGroup) as ScrollViewer;
                if (SV != null)
                {
                    if (SV.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                    {
                        SV.ScrollToBottom();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors text typed in an inline item box into the list-area edit box. Only a visible box
        /// is copied, so text changes in hidden item boxes do not overwrite the edit box.
        /// </summary>
        private void OnPlayListNameChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                if (tb.IsVisible == true)
                {
                    string sNameText = (sender as TextBox).Text;
                    EditBoxOfBDJPlayList.Text = sNameText;
                }
            }
        }

        /// <summary>
        /// Only acts when IsEditorWin is true. Typed text goes straight into the selected
        /// PlaylistData.Name without any check. Validation happens later in
        /// JudgeSameNameOfEditBoxOfListArea, which uses m_RenamePlaylistData set here.
        /// </summary>
        private void OnListAreaEditBoxChanged(object sender, EventArgs e)
        {
            if (m_TemujinBaseUI.IsEditorWin == false)
                return;

            string sNameText = (sender as TextBox).Text;
            PlaylistData sel_playData = CurrentPlaylistData();
            if (sel_playData != null && sNameText != null)
            {
                sel_playData.Name = sNameText;
                m_RenamePlaylistData = sel_playData;
            }
        }

        /// <summary>
        /// A BDJ selection wins over an online album selection. Either one is read from the backing
        /// collection by SelectedIndex, which relies on that collection being the list's
        /// ItemsSource, as ResponseDiscTypeChange sets it. With nothing selected in either list,
        /// the result is null.
        /// </summary>
        private PlaylistData CurrentPlaylistData()
        {
            PlaylistData sel_playData = null;
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                sel_playData = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
            }
            else if (OnlineAlbumlstGroup.SelectedItem != null)
            {
                sel_playData = m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex];
            }
            else
            {
                sel_playData = null;
            }
            return sel_playData;
        }

        /// <summary>
        /// Reloads the tray, BDJ and online album collections from m_editor and rebinds the two
        /// lists to them. It also resets the default playlist names and selects the first BDJ
        /// playlist. Any exception is swallowed, leaving whatever was already assigned in place.
        /// </summary>
        public void ResponseDiscTypeChange()
        {
            try
            {
                string playlistName = string.Empty;
                string slideShowName = string.Empty;

                // Formatting the loaded pattern with an empty string leaves any {0} placeholder
                // blank, giving the base default name with no number.
                playlistName = string.Format(m_stringLoader.GetString(M_PLAYLIST_DEFAULT_NAME), "");
                slideShowName = string.Format(m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME), "");

                m_TrayDataCollection = m_editor.GetTrayBindingData();
                m_BDJDataPlayListGroup = m_editor.GetUIBindingData(FileType.BDJ);
                m_OnlineAlbumDataPlayListGroup = m_editor.GetUIBindingData(FileType.ONLINEALBUM);

                m_editor.SetDefaultPlaylistName(playlistName, FileType.BDJ);
                m_editor.SetDefaultPlaylistName(slideShowName, FileType.SLIDESHOW);

                BDJPlaylistGroup.ItemsSource = m_BDJDataPlayListGroup;
                OnlineAlbumlstGroup.ItemsSource = m_OnlineAlbumDataPlayListGroup;
                BDJPlaylistGroup.SelectedIndex = 0;
                // When no item ends up selected, SelectedIndex reads -1 and the edit box is
                // cleared instead of indexing the collection.
                if (BDJPlaylistGroup.SelectedIndex != -1)
                {
                    EditBoxOfBDJPlayList.Text = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].Name;
                }
                else
                {
                    EditBoxOfBDJPlayList.Text = string.Empty;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Called after media is added, to select the newly added items in lstImageView. A pending
        /// tray drag or playlist drag flag makes one call do nothing and clears that flag. Only one
        /// flag is cleared per call, so if both are set the playlist-drag flag survives to the next
        /// call.
        /// </summary>
        public void SetNewAddedFileSelected()
        {
            if (m_isDraggedFromTray)
            {
                m_isDraggedFromTray = false;
                return;
            }

            if (m_isDragingPlayList)
            {
                m_isDragingPlayList = false;
                return;
            }


            if (BDJPlaylistGroup.SelectedItem != null)
            {
                // Any old selection is dropped, both in the view and in each item's IsSelected,
                // before the new items are selected.
                if (lstImageView.SelectedItem != null)
                {
                    lstImageView.SelectedItems.Clear();

                    for (int i = 0; i < m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData.Count; i++)
                    {
                        m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData[i].IsSelected = false;
                    }
                }

                // Item i of lstImageView.Items is paired with ContentsData[i], so the view must
                // list the playlist's contents in the same order. For example, new items at
                // positions 2 and 5 select view rows 2 and 5.
                for (int i = 0; i < m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData.Count; i++)
                {
                    MediaFileProperty mfp = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData[i];
                    if (mfp.IsNew)
                    {
                        lstImageView.SelectedItems.Add(lstImageView.Items[i]);
                        // When the window lacks focus, LstViewMissFocus is called with the index
                        // of each new item as well.
                        if (m_TemujinBaseUI.IsGetFocus == false)
                        {
                            m_ContentEditBase.LstViewMissFocus(lstImageView, i);
                        }
                    }
                }
            }
            // Scrolling to the end runs even when no playlist is selected.
            lstImageView.InnerScroll.ScrollToEnd();
        }

        /// <summary>
        /// Moves focus to lstImageView unless a pending playlist deletion or editor start flag asks
        /// to skip once. Each call clears at most one of those flags.
        /// </summary>
        public void SetLstViewFocus()
        {
            if (m_IsDeletePlaylist)
            {
                m_IsDeletePlaylist = false;
                return;
            }

            if (m_IsStartOnimushaEditor)
            {
                m_IsStartOnimushaEditor = false;
                return;
            }

            lstImageView.Focus();
        }

        /// <summary>
        /// Accepts drops on the drag area. The custom DropFormat is tested first; otherwise an
        /// Explorer file list is read.
        /// </summary>
        private void OnFileDropOnDragArea(object sender, System.Windows.DragEventArgs e)
        {
            e.Handled = true;
            this.Activate();

            // Cleared before each drop. FileDropOnDragArea sorts paths itself only while this
            // value is empty.
            m_TemujinBaseUI.DragPMBFolder = String.Empty;

            if (e.Data.GetDataPresent(m_TemujinBaseUI.DropFormat))
            {
                // ドロップ元がＰＭＢの場合
                m_TemujinBaseUI.FileSource = AddedFileSource.PMB;
                m_TemujinBaseUI.DragAndDropContentsFromPMB(e);
            }
            else if (e.Data.GetData(DataFormats.FileDrop, true) != null)
            {
                // ドロップ元がエクスプローラーの場合
                m_TemujinBaseUI.FileSource = AddedFileSource.Explorer;

                ArrayList filePathArr = new ArrayList();
                string[] files = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                if (files != null && files.Length >= 1)
                {
                    foreach (string file in files)
                    {
                        filePathArr.Add(file);
                    }

                    // The paths are copied into an ArrayList and processing is queued, so this
                    // handler returns to the drag operation before any file is added.
                    delegateFileDropOnDragArea dropArea =
                               new delegateFileDropOnDragArea(FileDropOnDragArea);
                    this.Dispatcher.BeginInvoke
                        (DispatcherPriority.Send, dropArea, filePathArr);
                }
            }
        }

        /// <summary>
        /// Adds dropped paths either to the selected BDJ playlist or through AddFileToLogic. An
        /// empty or null list does nothing. Without a pending DragPMBFolder, paths are sorted into
        /// pictures, videos, folders and other entries. With one, all paths go into
        /// pmbContentsArrayList and that folder becomes the only folder entry. Every exception is
        /// swallowed.
        /// </summary>
        public void FileDropOnDragArea(ArrayList filePathList)
        {
            if (filePathList == null || filePathList.Count < 1)
            {
                return;
            }

            SourceAddError m_AddError = 0;

            try
            {
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                bool IsMouseOnDragAreaCanvas = false;
                if (m_ContentEditBase != null && rctPlayListArea != null)
                {
                    // The pointer position is sampled before the window is brought forward. Being
                    // over rctPlayListArea sends the drop through AddFileToLogic instead of into
                    // the selected playlist.
                    IsMouseOnDragAreaCanvas = m_ContentEditBase.IsMouseOverItem(rctPlayListArea);
                }
                m_TemujinBaseUI.SetWindowForeground();
                MediaFileManager mfm = MediaFileManager.GetInstance();
                ArrayList tempArr = new ArrayList();
                ArrayList onlyMovieArr = new ArrayList();
                ArrayList onlyPictureArr = new ArrayList();
                ArrayList onlyFolderArr = new ArrayList();
                ArrayList onlyDirectoryArr = new ArrayList();
                ArrayList unsupportedFileArr = new ArrayList();

                ArrayList pmbContentsArrayList = null;

                if (String.IsNullOrEmpty(m_TemujinBaseUI.DragPMBFolder) == true)
                {
                    // 画像・ビデオ・フォルダ・ディレクトリをファイルパスEnumeratorから切り分ける。
                    for (int i = 0; i < filePathList.Count; i++)
                    {
                        string path = filePathList[i] as String;
                        if (path == null)
                            continue;

                        // Pictures and videos go to tempArr and to their own list. A directory
                        // goes only to onlyFolderArr. Anything else counts as unsupported but also
                        // rides along in tempArr. For example, two pictures and one text file give
                        // tempArr 3, onlyPictureArr 2 and unsupportedFileArr 1.
                        if (mfm.IsPicture(path))
                        {
                            tempArr.Add(path);
                            onlyPictureArr.Add(path);
                        }
                        else if (mfm.IsVideo(path))
                        {
                            tempArr.Add(path);
                            onlyMovieArr.Add(path);
                        }
                        else if (System.IO.Directory.Exists(path))
                        {
                            onlyFolderArr.Add(path);
                        }
                        else
                        {
                            unsupportedFileArr.Add(path);
                            tempArr.Add(path);
                        }
                    }

                    // no file to add
                    if (onlyPictureArr.Count == 0 && onlyMovieArr.Count == 0 && onlyFolderArr.Count == 0)
                    {
                        // Drops are refused while the unsupported message is open and allowed
                        // again when it closes. Nothing else is processed.
                        this.AllowDrop = false;
                        m_ContentEditBase.ShowUnsupportedMessage(unsupportedFileArr);
                        this.AllowDrop = true;
                        return;
                    }
                    // Only the video paths are stored in CurrentFileList. The picture paths are
                    // not stored there.
                    m_TemujinBaseUI.CurrentFileList = onlyMovieArr.Clone() as ArrayList;
                }
                else
                {
                    pmbContentsArrayList = new ArrayList();
                    for (int i = 0; i < filePathList.Count; i++)
                    {
                        String path = filePathList[i] as String;
                        pmbContentsArrayList.Add(path);
                    }
                    // In this mode tempArr stays empty and onlyFolderArr holds exactly one entry,
                    // so only the single-folder branches below can run.
                    onlyFolderArr.Add(m_TemujinBaseUI.DragPMBFolder);
                    m_TemujinBaseUI.DragPMBFolder = String.Empty;
                }

                // 選択したプレイリストに入れる場合
                PlaylistData sel_playData = null;
                // The selected playlist is the target only if one is selected and the drop was not
                // over rctPlayListArea.
                if (BDJPlaylistGroup.SelectedItem != null && IsMouseOnDragAreaCanvas == false)
                {
                    sel_playData = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];

                    int iRenameResult = 0;
                    if (sel_playData != null)
                    {
                        // An empty name, or a rename that reports 2, is replaced by
                        // m_SavePlaylistName before media is added. The playlist is then read
                        // again from the collection.
                        if (String.IsNullOrEmpty(sel_playData.Name))
                        {
                            m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].Name = m_SavePlaylistName;
                        }
                        else
                        {
                            iRenameResult = m_editor.RenamePlaylist(sel_playData, null);
                            if (iRenameResult == 2)
                            {
                                m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].Name = m_SavePlaylistName;
                            }
                        }
                    }

                    sel_playData = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];

                    if (onlyFolderArr.Count == 0)
                    {
                        if (tempArr.Count > 0)
                        {
                            PlaylistData selectedPlaylist = BDJPlaylistGroup.SelectedItem as PlaylistData;
                            FileType addFileType = TemujinBaseUI.GetFileTypeOfFileList(tempArr);

                            ObservableCollection<MediaFileProperty> targetContentList = new ObservableCollection<MediaFileProperty>();
                            if (selectedPlaylist != null)
                            {
                                targetContentList = selectedPlaylist.ContentsData;
                            }

                            m_TemujinBaseUI.ShowMessageForAddMovieToPlaylist(tempArr, onlyMovieArr, FileType.BDJ, m_BDJDataPlayListGroup, selectedPlaylist, targetContentList);
                            m_TemujinBaseUI.ShowMessageForAddPictureToPlaylist(tempArr, onlyPictureArr, FileType.BDJ, m_BDJDataPlayListGroup, selectedPlaylist, targetContentList);

                            // The count is read again after the two message calls, which receive
                            // tempArr. Only a non-empty list goes on to AddMediaSource.
                            if (tempArr.Count > 0)
                            {
                                m_TemujinBaseUI.SetFileCount(tempArr.Count, addFileType);
                                m_TemujinBaseUI.ReSetAddFileEvent();
                                m_TemujinBaseUI.IsAddingFile = true;

                                int iRemove = 0;
                                m_editor.AddMediaSource(tempArr, sel_playData, false, false, ref m_AddError);

                                // The progress dialog appears only if IsAddingFile is still true
                                // after AddMediaSource returns. With iRemove at 0, three paths
                                // give a progress total of 3.
                                if (m_TemujinBaseUI.IsAddingFile)
                                {
                                    m_TemujinBaseUI.DelegateShowProgressDialog((tempArr.Count - iRemove), addFileType, ProgressType.AddFile);
                                }
                                TitleDuration();
                            }
                        }
                    }
                    // フォルダが１個
                    else if (onlyFolderArr.Count == 1 && tempArr.Count == 0)
                    {
                        // For one folder and no loose paths, the folder path and
                        // pmbContentsArrayList are queued to AddFileToLogic. The list is null for
                        // an Explorer drop and holds the dropped paths in the other mode.
                        AddFileFromType type = GetFileFromType(pmbContentsArrayList);
                        SetCurrentTextboxHide();

                        this.Dispatcher.BeginInvoke
                                (DispatcherPriority.Send, new delegateAddFileToLogic
                                (m_TemujinBaseUI.AddFileToLogic), pmbContentsArrayList,
                                onlyFolderArr[0], false, type);

                    }
                    // フォルダが複数個
                    else if (onlyFolderArr.Count > 1 && tempArr.Count == 0)
                    {
                        SetCurrentTextboxHide();
                        // Several folders are queued together under the label "Folders" with the
                        // BDJ type.
                        this.Dispatcher.BeginInvoke
                            (DispatcherPriority.Send, new delegateAddFileToLogic
                            (m_TemujinBaseUI.AddFileToLogic), onlyFolderArr, "Folders", false, AddFileFromType.BDJ);

                    }
                    else if (onlyFolderArr.Count > 0 && tempArr.Count > 0)
                    {
                        // Folders mixed with loose paths are refused with a message, and nothing
                        // is added.
                        this.ShowMessageBox(m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                    }
                }
                else
                {
                    if (onlyFolderArr.Count == 0)
                    {
                        if (tempArr.Count > 0)
                        {
                            // Files are queued to AddFileToLogic, but TitleDuration runs
                            // immediately, before the queued add is processed.
                            this.Dispatcher.BeginInvoke
                                (DispatcherPriority.Send, new delegateAddFileToLogic
                                (m_TemujinBaseUI.AddFileToLogic), tempArr, null, false, AddFileFromType.Explorer);
                            TitleDuration();
                        }
                    }
                    else if (onlyFolderArr.Count == 1 && tempArr.Count == 0)
                    {
                        AddFileFromType type = GetFileFromType(pmbContentsArrayList);
                        SetCurrentTextboxHide();

                        this.Dispatcher.BeginInvoke
                                (DispatcherPriority.Send, new delegateAddFileToLogic
                                (m_TemujinBaseUI.AddFileToLogic), pmbContentsArrayList,
                                onlyFolderArr[0], false, type);
                    }
                    else if (onlyFolderArr.Count > 1 && tempArr.Count == 0)
                    {
                        SetCurrentTextboxHide();
                        this.Dispatcher.BeginInvoke
                            (DispatcherPriority.Send, new delegateAddFileToLogic
                            (m_TemujinBaseUI.AddFileToLogic), onlyFolderArr, "Folders", false, AddFileFromType.BDJ);
                    }
                    else if (onlyFolderArr.Count > 0 && tempArr.Count > 0)
                    {
                        this.ShowMessageBox(m_stringLoader.GetString(M_MESID_CANNOT_CONTENT_AND_FOLDER), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                    }
                }
                // Reached on every path that does not throw or return early, including the refused
                // mixed drop.
                SetCurrentTextboxHide();

            }
            catch
            { }
        }

        /// <summary>
        /// A null list means the folder came from the Explorer path sorting above, giving
        /// OnlyFolder. A list means the folder came with a pending DragPMBFolder, giving
        /// PMBOnlyFolder.
        /// </summary>
        private AddFileFromType GetFileFromType(ArrayList pmbContentsArrayList)
        {
            if (pmbContentsArrayList == null)
            {
                return AddFileFromType.OnlyFolder;
            }
            else
            {
                return AddFileFromType.PMBOnlyFolder;
            }
        }

        /// <summary>
        /// Switches the selected BDJ playlist back from its edit box to its text block and
        /// refreshes the content list. With no BDJ selection, nothing changes and
        /// m_IsTextBoxEditing keeps its value.
        /// </summary>
        private void SetCurrentTextboxHide()
        {
            PlaylistData sel_playData = null;
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                sel_playData = BDJPlaylistGroup.SelectedItem as PlaylistData;
            }

            if (sel_playData != null)
            {
                sel_playData.BlockIsVisible = Visibility.Visible;
                sel_playData.BoxIsVisible = Visibility.Hidden;

                RefreshContentEditUI();
                m_IsTextBoxEditing = false;
            }
        }

        /// <summary>
        /// Passes drag-over on a playlist item to the shared handler, together with whichever list,
        /// BDJ or online album, CurrentSelectListGroup finds for that playlist. A null list means
        /// the event is ignored.
        /// </summary>
        private void OnDragOverListBoxItem(object sender, DragEventArgs de)
        {
            PLListBoxItem pllbi = sender as PLListBoxItem;
            if (pllbi != null)
            {
                PlaylistData pd = pllbi.Content as PlaylistData;
                PLListBox thisListBox = CurrentSelectListGroup(pd);
                if (thisListBox != null)
                {
                    m_ContentEditBase.OnDragOverListBoxItem(pllbi, thisListBox, de, m_SelectedPlayList);
                }
            }
        }

        /// <summary>
        /// Walks visual parents until a PLListBoxItem is found. For a TextBlock inside an item
        /// template, that is the containing item. Returns null if the root is reached first or obj
        /// is null.
        /// </summary>
        private PLListBoxItem FinListBoxItem(DependencyObject obj)
        {
            while (obj != null && !(obj is PLListBoxItem))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }

            return obj as PLListBoxItem;
        }

        private void OnDragLeaveListBoxItem(object sender, DragEventArgs de)
        {
            PLListBoxItem pllbi = sender as PLListBoxItem;
            if (pllbi != null)
            {
                m_ContentEditBase.OnDragLeaveListBoxItem(pllbi);
            }
        }

        /// <summary>
        /// Hides every visible inline edit box in the BDJ list. Items.Count bounds the loop but the
        /// backing collection is indexed, so both must have the same length. Unlike
        /// SetCurrentTextboxHide, this leaves BlockIsVisible and m_IsTextBoxEditing unchanged.
        /// </summary>
        public void HiddenPlayListBox()
        {
            for (int i = 0; i < BDJPlaylistGroup.Items.Count; i++)
            {
                PlaylistData pld = m_BDJDataPlayListGroup[i];
                if (pld != null && pld.BoxIsVisible == Visibility.Visible)
                {
                    pld.BoxIsVisible = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Handles a drop onto a playlist item. The drag-content state of lstImageView is switched
        /// off first, whatever the target.
        /// </summary>
        private void OnDropOnListBoxItem(object sender, DragEventArgs de)
        {
            PLListBoxItem pllbi = sender as PLListBoxItem;
            bool fromTray = false;

            m_ContentEditBase.SetDragContentStateOff(lstImageView);

            if (pllbi != null)
            {
                PlaylistData playlist = pllbi.Content as PlaylistData;
                if (playlist != null)
                {
                    PLListBox thisListBox = CurrentSelectListGroup(playlist);
                    if (thisListBox != null)
                        m_ContentEditBase.OnDropOnListBoxItem(pllbi, m_SelectedPlayList, lstImageView, thisListBox, ref fromTray);
                }

                // Durations are recalculated when the drop moved content or Shift was held.
                if (m_ContentEditBase.IsMoveContent || m_ContentEditBase.IsShiftDown)
                {
                    TitleDuration();
                }

                // For a drop from the tray, a cut clears the cut flag and drops the selection. Any
                // other drop from the tray keeps the selection before the list refreshes.
                if (fromTray)
                {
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
                    fromTray = false;
                }
                // Set for every drop onto an item, not only tray drops, so the next
                // SetNewAddedFileSelected call skips selecting new items.
                m_isDraggedFromTray = true;
            }
        }

        private void OnFileDragOverToDragArea(object sender, DragEventArgs e)
        {
            m_ContentEditBase.OnDragOverDragArea(e);
        }

        /// <summary>
        /// Drops are accepted only when this dialog is the last popup for itself, and it or its
        /// owner is the last popup for the owner. An open inline name box also refuses drops.
        /// </summary>
        private void OnDragEnterDragArea(object sender, DragEventArgs e)
        {
            if (this == m_TemujinBaseUI.GetLastPopupWindow(this)
                   && (this == m_TemujinBaseUI.GetLastPopupWindow(this.Owner)
                         || this.Owner == m_TemujinBaseUI.GetLastPopupWindow(this.Owner)))
            {
                this.AllowDrop = true;
                if (m_IsTextBoxEditing == true)
                {
                    this.AllowDrop = false;
                    return;
                }

                m_ContentEditBase.OnDragEnterDragArea(e);
            }
            else
            {
                this.AllowDrop = false;
            }
        }

        private void OnDragLeaveDragArea(object sender, DragEventArgs e)
        {
            m_ContentEditBase.OnDragLeaveDragArea(e);
        }

        private void MouseMoveOnBDJPage(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The cursor is reset to the arrow only when the left button is up, so a cursor shown
        /// during a drag is left alone.
        /// </summary>
        private void MouseEnterBDJPage(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
                this.Cursor = Cursors.Arrow;
        }

        public void KeepSelectedPlaylist()
        {
        }

        public void RefreshContentEditUI()
        {
            // GetDefaultView returns null for a null ItemsSource, and the check below then skips
            // the refresh.
            ICollectionView myCollectionView = CollectionViewSource.GetDefaultView(lstImageView.ItemsSource);

            if (myCollectionView != null)
            {                      
                myCollectionView.Refresh();     // refresh the Listview
            }
        }

        private void RefreshDataSource(object source)
        {
        }

        /// <summary>
        /// Returns the items selected in lstImageView when the tray or a BDJ playlist is marked
        /// selected. Each flag adds the selection once, so with both set every selected item
        /// appears twice. Entries that are not MediaFileProperty are added as null.
        /// </summary>
        public ArrayList ContentToChangeRecordDate()
        {
            ArrayList Contents = new ArrayList();
            try
            {
                if (m_TrayIsSelected)
                {
                    for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                    {
                        Contents.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }

                if (m_BDJPlaylistIsSelected)
                {
                    for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                    {
                        Contents.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }
            }
            catch
            { }
            return Contents;
        }

        /// <summary>
        /// Rotates by -90 degrees. The selected BDJ playlist is passed along, or null when none is
        /// selected.
        /// </summary>
        public void OnPictureLeftRotate()
        {
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData tmp = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(-90, lstImageView, tmp);
            }
            else
            {
                m_ContentEditBase.PictureRotate(-90, lstImageView, null);
            }
        }

        /// <summary>
        /// Rotates by 90 degrees and picks the playlist argument the same way as the left rotation.
        /// </summary>
        public void OnPictureRightRotate()
        {
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData tmp = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(90, lstImageView, tmp);
            }
            else
            {
                m_ContentEditBase.PictureRotate(90, lstImageView, null);
            }
        }
    }
}
