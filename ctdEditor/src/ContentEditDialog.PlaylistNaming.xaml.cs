/*
 * Validates and applies an inline playlist rename typed into the list-area edit box, and handles
 * the list's side tasks: syncing that box with the playlist item text boxes, selecting newly added
 * files, restoring list focus, and receiving dropped files. The rename check runs from the Tab key
 * handler and from UpdateEditPlayListName. The text-changed handler writes the typed name into the
 * current PlaylistData. The check then compares Name with OldName and asks m_editor to rename. The
 * fields m_EditBoxOfListAreaIsEditing, m_IsKeyDownTabInListAreaEditBox,
 * m_IsNeedMoveFocusToListAreaEditBox and m_RenamePlaylistData carry the editing state between
 * these calls.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Temujin.Model;
using Bravenia.Logic;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for ContentEditDialog.xaml
    /// </summary>
    public partial class ContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI
    {
        #region function

        #region JudgeSameNameOfEditBoxOfListArea
        /// <summary>
        /// Runs only while m_EditBoxOfListAreaIsEditing is set. An empty name or a rename that
        /// m_editor does not accept (result other than 1) shows a message and keeps editing. An
        /// accepted rename or an unchanged name (Name equal to OldName) can end editing. Any
        /// exception thrown inside is caught and discarded.
        /// </summary>
        private void JudgeSameNameOfEditBoxOfListArea()
        {
            try
            {
                if (m_EditBoxOfListAreaIsEditing)
                {
                    int result = 0;
                    PLListBox lstGroup = ReturnCurrentListBox();
                    // Outside Tab handling, a mouse still inside the edit box means the user is
                    // still working in it, so nothing is validated. The bounds are strict: for a
                    // box 100 wide, X = 50 returns early, while X = 0 or X = 100 counts as outside
                    // and validation proceeds.
                    if (!m_IsKeyDownTabInListAreaEditBox)
                    {
                        Point pointMousePosition = MouseUtilities.GetMousePosition(EditBoxOfHDMVPlayList);
                        if (pointMousePosition.X > 0 && pointMousePosition.Y > 0 && pointMousePosition.X < EditBoxOfHDMVPlayList.ActualWidth && pointMousePosition.Y < EditBoxOfHDMVPlayList.ActualHeight)
                        {
                            return;
                        }
                    }
                    // The rename target is the selected item of whichever list box
                    // ReturnCurrentListBox picks; a non-PlaylistData selection gives null and
                    // skips the rename branch.
                    m_RenamePlaylistData = lstGroup.SelectedItem as PlaylistData;
                    if (string.IsNullOrEmpty(EditBoxOfHDMVPlayList.Text))
                    {
                        ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_EMPTY_NAME), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                        // During Tab handling focus is not moved here; the flag is raised instead
                        // so code reading IsNeedMoveFocusToListAreaEditBox can return focus to the
                        // box afterwards.
                        if (m_IsKeyDownTabInListAreaEditBox)
                        {
                            m_IsNeedMoveFocusToListAreaEditBox = true;
                        }
                        else
                        {
                            EditBoxOfHDMVPlayList.Focus();
                            EditBoxOfHDMVPlayList.SelectAll();
                        }
                    }
                    else if (m_RenamePlaylistData != null)
                    {
                        // OnListAreaEditBoxChanged copies typed text into Name, so a difference
                        // from OldName means the user actually changed the name.
                        if (m_RenamePlaylistData.OldName != m_RenamePlaylistData.Name)
                        {
                            result = m_editor.RenamePlaylist(m_RenamePlaylistData, null);
                            if (result == 1)
                            {
                                // Editing ends only if the box has already lost keyboard focus;
                                // while it keeps focus the flag stays set and the next call checks
                                // again.
                                if (!EditBoxOfHDMVPlayList.IsKeyboardFocused)
                                {
                                    m_EditBoxOfListAreaIsEditing = false;
                                }
                            }
                            else
                            {
                                if (m_VideoPlaylistIsSelected)
                                {
                                    ShowMessageBox(m_stringLoader.GetString("DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ"), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                                }
                                else if (m_PicturePlayListIsSelected)
                                {
                                    ShowMessageBox(m_stringLoader.GetString("DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ"), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                                }
                                // Same focus handling as for an empty name: deferred via the flag
                                // under Tab, immediate refocus with full selection otherwise.
                                if (m_IsKeyDownTabInListAreaEditBox)
                                {
                                    m_IsNeedMoveFocusToListAreaEditBox = true;
                                }
                                else
                                {
                                    EditBoxOfHDMVPlayList.Focus();
                                    EditBoxOfHDMVPlayList.SelectAll();
                                }
                            }
                        }
                        else
                        {
                            m_EditBoxOfListAreaIsEditing = false;
                        }
                    }
                    // Reached on every pass that gets past the mouse check, whether the rename
                    // succeeded, failed or was unchanged.
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region IsNeedMoveFocusToListAreaEditBox
        /// <summary>
        /// Read and cleared by other code to learn that focus must go back to the list-area edit
        /// box after a failed Tab validation.
        /// </summary>
        public Boolean IsNeedMoveFocusToListAreaEditBox
        {
            get
            {
                return m_IsNeedMoveFocusToListAreaEditBox;
            }
            set
            {
                m_IsNeedMoveFocusToListAreaEditBox = value;
            }
        }
        #endregion

        #region OnListAreaEditBoxKeyDown
        /// <summary>
        /// The Tab flag is set only for the duration of the check, making it skip the
        /// mouse-position test. Because the check catches all exceptions, the reset on the
        /// following line always runs, so later calls from UpdateEditPlayListName use the mouse
        /// test again.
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
        #endregion

        #region UpdateEditPlayListName
        /// <summary>
        /// While a playlist text box is being edited and the mouse is over the list box, nothing
        /// happens. Otherwise a valid name (IsPlaylistNameVaid) hides the playlist box, and the
        /// list-area rename check always runs afterwards.
        /// </summary>
        public void UpdateEditPlayListName()
        {
            try
            {
                if (this.m_IsTextBoxEditing)
                {
                    if (m_isMouseInListbox)
                    {
                        return;
                    }
                    if (IsPlaylistNameVaid())
                    {
                        HiddenPlayListBox();
                    }
                }
                JudgeSameNameOfEditBoxOfListArea();
            }
            catch
            {
            }
        }
        #endregion

        #region OnListItemLoaded
        /// <summary>
        /// Each loaded PListTextBox is remembered in m_TempPListTextBox, so the field holds the
        /// most recently loaded one, and is subscribed to JudgeSameNameOfPlaylistTextBox.
        /// </summary>
        private void OnListItemLoaded(object sender, EventArgs e)
        {
            PListTextBox textBox = sender as PListTextBox;
            if (textBox != null)
            {
                m_TempPListTextBox = textBox;
                textBox.ManageTextEvent += new PListTextBoxBase.UpdateManageText(JudgeSameNameOfPlaylistTextBox);
            }

            // A text box showing the playlist under rename gets focus and full selection again
            // when it is loaded, for example after the list regenerates its items mid-edit.
            if (m_IsTextBoxEditing && sender is TextBox && m_RenamePlaylistData != null && (sender as TextBox).Text == m_RenamePlaylistData.Name)
            {
                ((TextBox)sender).Focus();
                ((TextBox)sender).SelectAll();
            }
        }
        #endregion

        #region OnListItemUnLoaded
        private void OnListItemUnLoaded(object sender, EventArgs e)
        {
            PListTextBox textBox = sender as PListTextBox;
            if (textBox != null)
            {
                // Removing a freshly created delegate works because delegate removal matches on
                // target and method, not on instance.
                textBox.ManageTextEvent -= new PListTextBoxBase.UpdateManageText(JudgeSameNameOfPlaylistTextBox);
            }
        }
        #endregion

        #region OnTextEditPreviewKeyUp
        /// <summary>
        /// The video list is checked first; the picture list only when no video item is selected.
        /// The view scrolls to the bottom only when the selected item is the last one and a
        /// horizontal scroll bar is visible.
        /// </summary>
        private void OnTextEditPreviewKeyUp(object sender, KeyEventArgs ke)
        {
            ScrollViewer svTemp = null;
            if (VideolstGroup.SelectedItems.Count > 0)
            {
                if (VideolstGroup.SelectedIndex == VideolstGroup.Items.Count - 1)
                {
                    svTemp = m_ContentEditBase.FindScrollViewerInListBox(VideolstGroup);
                }
            }
            else if (PicturelstGroup.SelectedItems.Count > 0)
            {
                if (PicturelstGroup.SelectedIndex == PicturelstGroup.Items.Count - 1)
                {
                    svTemp = m_ContentEditBase.FindScrollViewerInListBox(PicturelstGroup);
                }
            }
            if (svTemp != null)
            {
                if (svTemp.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                {
                    svTemp.ScrollToBottom();
                }
            }
        }
        #endregion

        #region OnPlayListNameChanged
        /// <summary>
        /// Text from hidden text boxes is ignored; a visible one's text is mirrored into the
        /// list-area edit box.
        /// </summary>
        private void OnPlayListNameChanged(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (textbox != null && textbox.IsVisible == true)
            {
                string name = (sender as TextBox).Text;
                EditBoxOfHDMVPlayList.Text = name;
                return;
            }
        }
        #endregion

        #region OnListAreaEditBoxChanged
        /// <summary>
        /// Outside the editor window nothing is written. In it, each keystroke's text goes straight
        /// into the current playlist's Name and marks that playlist as the rename target.
        /// </summary>
        private void OnListAreaEditBoxChanged(object sender, EventArgs e)
        {
            if (!m_TemujinBaseUI.IsEditorWin)
                return;
            String playlistName = ((TextBox)sender).Text;

            PlaylistData playlistData = this.CurrentPlaylistData();
            if (playlistData != null)
            {
                playlistData.Name = playlistName;
                m_RenamePlaylistData = playlistData;
            }
        }
        #endregion

        #region SetNewAddedFileSelected
        /// <summary>
        /// One drop from the tray or one playlist drag suppresses this call once, and the flag is
        /// consumed. Otherwise an existing selection, including each item's IsSelected, is cleared,
        /// then every IsNew item is selected. This assumes ContentsData index ii matches
        /// lstImageView.Items index ii: with five items where items 3 and 4 are new, Items[3] and
        /// Items[4] end up selected.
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

            PlaylistData CurrentPlaylist = CurrentPlaylistData();

            if (lstImageView.SelectedItem != null)
            {
                lstImageView.SelectedItems.Clear();

                if (CurrentPlaylist != null)
                {
                    for (int ii = 0; ii < CurrentPlaylist.ContentsData.Count; ii++)
                    {
                        CurrentPlaylist.ContentsData[ii].IsSelected = false;
                    }
                }
            }

            if (CurrentPlaylist != null)
            {
                for (int ii = 0; ii < CurrentPlaylist.ContentsData.Count; ii++)
                {
                    if (CurrentPlaylist.ContentsData[ii].IsNew)
                    {
                        lstImageView.SelectedItems.Add(lstImageView.Items[ii]);
                        if (!m_TemujinBaseUI.IsGetFocus)
                        {
                            m_ContentEditBase.LstViewMissFocus(lstImageView, ii);
                        }
                    }
                }
            }

            // Runs whether or not any new item was found, leaving the view at its end.
            lstImageView.InnerScroll.ScrollToEnd();
        }
        #endregion
        #endregion

        #region SetLstViewFocus
        /// <summary>
        /// Deleting a playlist or starting the editor each suppresses one focus request, clearing
        /// its own flag; only when neither is pending does the image list get focus.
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
        #endregion

        #region Event Handler

        #region OnFileDropOnDragArea
        private void OnFileDropOnDragArea(object sender, DragEventArgs e)
        {
            e.Handled = true;
            Activate();

            // Cleared on every drop so a path left from an earlier drop cannot apply to this one.
            m_TemujinBaseUI.DragPMBFolder = string.Empty;

            // The custom drop format is checked before the file-drop format, so data carrying both
            // is treated as a PMB drop.
            if (e.Data.GetDataPresent(m_TemujinBaseUI.DropFormat))
            {
                m_TemujinBaseUI.FileSource = AddedFileSource.PMB;
                m_TemujinBaseUI.DragAndDropContentsFromPMB(e);
                return;
            }

            if (e.Data.GetData(System.Windows.DataFormats.FileDrop, true) != null)
            {
                m_TemujinBaseUI.FileSource = AddedFileSource.Explorer;
                // The dropped paths are copied into an ArrayList. FileDropOnDragArea then handles
                // them through BeginInvoke at Send priority instead of running inside the drop
                // event.
                ArrayList oTempArrayList = new ArrayList();

                string[] oTempFileList = e.Data.GetData(System.Windows.DataFormats.FileDrop, true) as string[];
                if (oTempFileList != null || oTempFileList.Length >= 1)
                {
                    foreach (string item in oTempFileList)
                    {
                        oTempArrayList.Add(item);
                    }
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new delegateFileDropOnDragArea(FileDropOnDragArea), oTempArrayList);
                }
            }
        }
        #endregion

        #endregion
    }
}
