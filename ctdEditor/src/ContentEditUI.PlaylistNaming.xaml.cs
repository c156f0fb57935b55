/*
 * Handles the playlist lists (video and picture) on the content edit page: mouse tracking, the
 * press, move and release sequence that selects, drags or starts renaming a playlist, checking new
 * playlist names, focus hand-offs, selecting newly added files, and file drops. A press records
 * its position and arms flags, a move can hand the item to
 * m_ContentEditBase.MouseMoveOnListBoxItem as a drag, and a release either arms renaming or runs
 * OnSelectionChanged. Names can be edited in two places: the inline PListTextBox of each item and
 * the list-area box EditBoxOfHDMVPlayList. Both feed m_RenamePlaylistData and are checked by the
 * JudgeSameName methods. Tab presses, one-shot flags and m_RenamePlaylistData are state shared
 * across these handlers.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// ContentEditUI.xaml を解釈して、制作中のタイトル・ビデオプレイリスト・写真プレイリストを実現します。
    /// </summary>
    public partial class ContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI
    {
        /// <summary>
        /// Shows a MesWithHint dialog for key unless the stored setting for key says not to.
        /// Returns true when the dialog is confirmed or skipped, and false only when it is shown
        /// and not confirmed. Both true paths put the sort combo box back on m_CurrentComboBoxItem
        /// when one is recorded.
        /// </summary>
        private bool ShowMessageInformation(string key, string Message, MesWithHint.WarningType warningType)
        {
            // When ReadRegeditShowMessage returns false, the else branch below acts as if the
            // dialog had been confirmed.
            if (m_ContentEditBase.ReadRegeditShowMessage(key))
            {
                MesWithHint mes = new MesWithHint();
                switch (warningType)
                {
                    case MesWithHint.WarningType.Warning:
                        mes.SetWaringType(MesWithHint.WarningType.Warning);
                        break;
                    case MesWithHint.WarningType.Information:
                        mes.SetWaringType(MesWithHint.WarningType.Information);
                        break;
                    // Error and any unlisted value get the Warning style; only Information gets a
                    // style of its own.
                    case MesWithHint.WarningType.Error:
                    default:
                        mes.SetWaringType(MesWithHint.WarningType.Warning);
                        break;
                }

                // A null or empty Message leaves the dialog's own text unchanged.
                if (!String.IsNullOrEmpty(Message))
                {
                    mes.SetShowMessage(Message);
                }
                m_TemujinBaseUI.ShowChildDialog(mes);
                // StateOfMes and IsNotShowMessage are read as soon as ShowChildDialog returns.
                if (mes.StateOfMes)
                {
                    // The do-not-show choice is only stored when the dialog is confirmed, so
                    // declining leaves the stored setting as it was.
                    if (mes.IsNotShowMessage)
                    {
                        m_ContentEditBase.WriteRegeditShowMessage(false, key);
                    }
                    if (m_CurrentComboBoxItem != null)
                    {
                        this.SortComboBox.SelectedItem = m_CurrentComboBoxItem;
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
                    this.SortComboBox.SelectedItem = m_CurrentComboBoxItem;
                }
                return true;
            }
        }

        private void OnMouseMove(object sender, RoutedEventArgs e)
        {
        }

        private void OnMouseLeaveVideoListBox(object sender, EventArgs e)
        {
            m_MouseIsInVideoList = false;
        }

        private void OnMouseLeavePictureListBox(object sender, EventArgs e)
        {
            m_MouseIsInPictureList = false;
        }

        /// <summary>
        /// Entering one list clears the other list's flag, so at most one flag is true after any
        /// enter. Leaving clears only that list's own flag, so both can end up false.
        /// </summary>
        private void OnMouseEnterVideoListBox(object sender, MouseEventArgs e)
        {
            m_MouseIsInVideoList = true;
            m_MouseIsInPictureList = false;
        }

        private void OnMouseEnterPictureListBox(object sender, MouseEventArgs e)
        {
            m_MouseIsInPictureList = true;
            m_MouseIsInVideoList = false;
        }

        /// <summary>
        /// The list view and the slider pass the wheel event and ZoomSlider to the same
        /// contentSizeChange call, so a wheel turn over either one takes the same path.
        /// </summary>
        private void OnListviewMouseWheelRoll(object sender, MouseWheelEventArgs e)
        {
            m_ContentEditBase.contentSizeChange(e, ZoomSlider);
        }

        private void MouseWheelRollOnSliderbar(object sender, MouseWheelEventArgs e)
        {
            m_ContentEditBase.contentSizeChange(e, ZoomSlider);
        }

        private void MouseMoveOnEditUIPage(object sender, MouseEventArgs e)
        {
        }

        public void KeepSelectedPlaylist()
        {
        }

        private void OnMouseEnterEditUIPage(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// プレイリストのクリック対応
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeftButtonDownOnListBoxItem(object sender, RoutedEventArgs e)
        {
            // First step of the click sequence. It stores the press position for the move handler
            // and arms renaming when the item is already selected. It also sets the button-down
            // flags that the move and release handlers read. Any exception ends the handler
            // quietly.
            try
            {
                if (sender != null)
                {
                    PLListBoxItem listBoxItem = sender as PLListBoxItem;
                    MouseEventArgs mouseEventArgs = e as MouseEventArgs;
                    PlaylistData playlistDataSource = CurrentPlaylistData();
                    PLListBox currentPLListBox = this.CurrentSelectListGroup(playlistDataSource);
                    if (currentPLListBox != null)
                    {
                        // m_position is later compared against the pointer in
                        // MouseMoveOnListBoxItem. If no list has a selection, the position from an
                        // earlier press stays.
                        this.m_position = mouseEventArgs.GetPosition(currentPLListBox);
                    }
                    // Reset on every press so a flag left over from an earlier press cannot start
                    // a rename on this release.
                    m_secondClickOnListBoxItem = false;
                    if (listBoxItem != null)
                    {
                        // For example, clicking a selected playlist whose edit box is hidden arms
                        // a rename on release. Clicking an unselected playlist only selects it.
                        if (listBoxItem.IsSelected && null != playlistDataSource && playlistDataSource.BoxIsVisible == Visibility.Hidden)
                        {
                            m_secondClickOnListBoxItem = true;
                        }
                        // Both flags stay set until a drag is taken over in the move handler or
                        // the release handler clears them.
                        m_CantResponseChange = true;
                        m_MouseLeftButtonIsdown = true;
                    }
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// AVChapter playlists map to VideolstGroup and Photo playlists to PicturelstGroup. A null
        /// playlist or any other type gives null.
        /// </summary>
        private PLListBox CurrentSelectListGroup(PlaylistData playListData)
        {
            if (null == playListData)
            {
                return null;
            }

            PLListBox currentPLListbox;
            if (playListData.Type == FileType.AVChapter)
            {
                currentPLListbox = this.VideolstGroup;
            }
            else if (playListData.Type == FileType.Photo)
            {
                currentPLListbox = this.PicturelstGroup;
            }
            else
            {
                currentPLListbox = null;
            }
            return currentPLListbox;
        }

        /// <summary>
        /// The video list is checked first, so if both lists had a selection the video playlist
        /// would be returned. SelectedIndex is used to index m_VideoPlayListGroup or
        /// m_PicturePlayListGroup, so each collection must stay in the same order as its list's
        /// items.
        /// </summary>
        private PlaylistData CurrentPlaylistData()
        {
            PlaylistData playlistDataSource = null;
            if ((this.VideolstGroup as Selector).SelectedItem != null)
            {
                playlistDataSource = this.m_VideoPlayListGroup[(this.VideolstGroup as Selector).SelectedIndex];
            }
            else if ((this.PicturelstGroup as Selector).SelectedItem != null)
            {
                playlistDataSource = this.m_PicturePlayListGroup[(this.PicturelstGroup as Selector).SelectedIndex];
            }
            else
            {
                playlistDataSource = null;
            }

            return playlistDataSource;
        }

        /// <summary>
        /// Starts a drag only when all of these hold: the button is still down from a press, the
        /// item is selected and not being renamed, the pointer has moved from the stored press
        /// position, and the context menu is closed. The actual handling is done by
        /// m_ContentEditBase.MouseMoveOnListBoxItem.
        /// </summary>
        private void MouseMoveOnListBoxItem(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                PLListBoxItem listBoxItem = sender as PLListBoxItem;
                PlaylistData playlistDataSource = listBoxItem.Content as PlaylistData;
                if (null == listBoxItem || null == playlistDataSource || playlistDataSource.BoxIsVisible == Visibility.Visible)
                {
                    return;
                }
                if (m_MouseLeftButtonIsdown && listBoxItem.IsSelected)
                {
                    PLListBox currentPLListBox;
                    currentPLListBox = this.CurrentSelectListGroup(playlistDataSource);

                    if (null == currentPLListBox)
                    {
                        return;
                    }

                    Point position = e.GetPosition(currentPLListBox);
                    // Point equality is exact, so a move of even one pixel from m_position counts.
                    if (position != m_position && this.IsContentMenuClosed)
                    {
                        m_NeedKeepSelection = false;
                        bool ret = false;
                        // m_NeedKeepSelection is reset just before and may be set through the ref
                        // argument. It decides whether the remembered playlist is selected again
                        // afterwards.
                        ret = m_ContentEditBase.MouseMoveOnListBoxItem(lstImageView, listBoxItem, currentPLListBox,
                                                 ref m_NeedKeepSelection);
                        if (ret)
                        {
                            // Clearing m_MouseLeftButtonIsdown here means the release handler will
                            // not call OnSelectionChanged a second time for this press.
                            this.m_CantResponseChange = false;
                            this.m_MouseLeftButtonIsdown = false;
                            if (m_NeedKeepSelection)
                            {
                                //sourvieセレクトは常に対象プレイリストの現在態を保つ。
                                //プレイリスト切り替えでも、並び替えでも。
                                if (null != m_SelectedPlayList)
                                {
                                    ObservableCollection<PlaylistData> loSource = currentPLListBox.ItemsSource as ObservableCollection<PlaylistData>;
                                    if (loSource != null)
                                    {
                                        bool findSelectPlaylist = false;
                                        // For example, if m_SelectedPlayList sits at index 2 and
                                        // SelectedIndex was 0, the assignment changes the
                                        // selection and the loop just stops. If SelectedIndex was
                                        // already 2, nothing changes, so OnSelectionChanged is
                                        // called directly.
                                        for (int loinx = 0; loinx < loSource.Count; loinx++)
                                        {
                                            if (loSource[loinx] == m_SelectedPlayList)
                                            {
                                                findSelectPlaylist = true;
                                                int isBeforeInx = currentPLListBox.SelectedIndex;
                                                currentPLListBox.SelectedIndex = loinx;
                                                if (isBeforeInx != loinx)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    OnSelectionChanged(currentPLListBox, null);
                                                    break;
                                                }
                                            }
                                        }
                                        // If the remembered playlist is no longer in the list, the
                                        // list ends up with no selection.
                                        if (!findSelectPlaylist)
                                        {
                                            currentPLListBox.SelectedItem = null;
                                        }
                                    }
                                    // Makes the next SetNewAddedFileSelected call return early
                                    // once, so the file list selection is left alone after this
                                    // drag.
                                    this.m_isDragingPlayList = true;
                                }
                                else
                                {
                                    currentPLListBox.SelectedItem = null;
                                }
                            }
                            else
                            {
                                OnSelectionChanged(currentPLListBox, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Last step of the click sequence. An armed second click puts the playlist into rename
        /// state. A press that was not taken over by a drag runs OnSelectionChanged. Both press
        /// flags are then cleared. Any exception ends the handler quietly.
        /// </summary>
        private void MouseLeftButtonUpOnListBoxItem(object sender, MouseEventArgs e)
        {
            try
            {
                PLListBoxItem listBoxItem = sender as PLListBoxItem;
                PlaylistData playlistDataSource = listBoxItem.Content as PlaylistData;
                if (null == listBoxItem || null == playlistDataSource)
                {
                    return;
                }

                PLListBox currentPLListBox;
                currentPLListBox = this.CurrentSelectListGroup(playlistDataSource);
                if (null == currentPLListBox)
                {
                    return;
                }

                // If the list's ItemsSource is not an ObservableCollection<PlaylistData>, the
                // handler returns before the press flags are reset.
                ObservableCollection<PlaylistData> playlistDataSources = currentPLListBox.ItemsSource as ObservableCollection<PlaylistData>;
                if (null == currentPLListBox || null == playlistDataSources)
                {
                    return;
                }

                if (m_secondClickOnListBoxItem)
                {
                    SetPlayListToRenameState(currentPLListBox, playlistDataSources);
                }
                // Cleared before OnSelectionChanged runs, in the same order as the drag path in
                // the move handler.
                this.m_CantResponseChange = false;
                if (m_MouseLeftButtonIsdown)
                {
                    OnSelectionChanged(currentPLListBox, null);
                }
                m_MouseLeftButtonIsdown = false;
                m_secondClickOnListBoxItem = false;
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// The picture list is checked first here, the opposite order from CurrentPlaylistData.
        /// This only matters if both lists ever have a selection.
        /// </summary>
        private PLListBox ReturnCurrentListBox()
        {
            PLListBox PlayListBox = null;
            if ((PicturelstGroup as Selector).SelectedItem != null)
            {
                PlayListBox = PicturelstGroup;
            }
            else if ((VideolstGroup as Selector).SelectedItem != null)
            {
                PlayListBox = VideolstGroup;
            }
            return PlayListBox;
        }
        
        /// <summary>
        /// Puts m_RenamePlaylistData back into display state: the text block is shown and the edit
        /// box is hidden.
        /// </summary>
        private void RefreshListBoxItem(PLListBox currentListBox)
        {
            m_RenamePlaylistData.BlockIsVisible = Visibility.Visible;
            m_RenamePlaylistData.BoxIsVisible = Visibility.Hidden;
        }
        /// <summary>
        /// m_isMouseInListbox lets UpdateEditPlayListName skip the inline-name check while the
        /// pointer is over that text box.
        /// </summary>
        private void OnMouseEnterListTextbox(object sender, EventArgs e)
        {
            m_isMouseInListbox = true;
        }

        private void OnMouseLeaveListTextbox(object sender, EventArgs e)
        {
            m_isMouseInListbox = false;
        }

        /// <summary>
        /// While the list-area box has focus, its ManageTextEvent triggers
        /// JudgeSameNameOfEditBoxOfListArea. m_EditBoxOfListAreaIsEditing is not cleared on losing
        /// focus; only a successful or unchanged check clears it.
        /// </summary>
        private void OnListAreaEditBoxGotFocus(object sender, EventArgs e)
        {
            m_EditBoxOfListAreaIsEditing = true;
            ListAreaTextBox listAreaTextBox = sender as ListAreaTextBox;
            if (null != listAreaTextBox)
            {
                listAreaTextBox.ManageTextEvent += new PListTextBoxBase.UpdateManageText(JudgeSameNameOfEditBoxOfListArea);
            }
        }

        private void OnListAreaEditBoxLostFocus(object sender, EventArgs e)
        {
            ListAreaTextBox listAreaTextBox = sender as ListAreaTextBox;
            if (null != listAreaTextBox)
            {
                // Removing with a new delegate works because delegates compare equal when their
                // target and method match.
                listAreaTextBox.ManageTextEvent -= new PListTextBoxBase.UpdateManageText(JudgeSameNameOfEditBoxOfListArea);
            }
        }

        /// <summary>
        /// When an inline name box becomes visible, it is remembered, focused, and its text is
        /// fully selected, so typing replaces the old name. When it is hidden, the reference is
        /// dropped.
        /// </summary>
        private void OnIsVisibleChangedPLNameText(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                m_TempPListTextBox = sender as PListTextBox;
                if (null != m_TempPListTextBox)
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
        /// Passes the remembered inline box and the move-focus flag by ref to SetListBoxItemFocus
        /// for the picture list. The video handler below does the same for the video list.
        /// </summary>
        private void OnGotKeyboardFocusPictureAdd(object sender, RoutedEventArgs e)
        {
            this.m_ContentEditBase.SetListBoxItemFocus(this.PicturelstGroup, m_TempPListTextBox, ref m_IsNeedMoveFocusToPLNameText);
        }

        private void OnGotKeyboardFocusVideoAdd(object sender, RoutedEventArgs e)
        {
            this.m_ContentEditBase.SetListBoxItemFocus(this.VideolstGroup, m_TempPListTextBox, ref m_IsNeedMoveFocusToPLNameText);
        }

        /// <summary>
        /// Tab checks the name at once. The flag is true only during the call, so a rejected name
        /// sets m_IsNeedMoveFocusToPLNameText instead of showing the box again.
        /// </summary>
        private void OnKeyDownPLNameText(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab))
            {
                m_IsKeyDownTabInPLNameText = true;
                this.JudgeSameNameOfPlaylistTextBox();
                m_IsKeyDownTabInPLNameText = false;
            }
        }

        /// <summary>
        /// Checks an inline rename. It takes the selected playlist as m_RenamePlaylistData, or
        /// keeps the previous one when nothing is selected. An empty name gives a warning and
        /// editing continues. A changed name goes to RenamePlaylist, where 1 ends editing and any
        /// other result shows the same-name warning for the selected kind. An unchanged name just
        /// closes the editor. Undo and redo state is reset afterwards, and exceptions are shown in
        /// a message box.
        /// </summary>
        private void JudgeSameNameOfPlaylistTextBox()
        {
            try
            {
                int renameResult = 0;
                PLListBox playListBox = ReturnCurrentListBox();
                if (playListBox != null && (playListBox as Selector).SelectedItem != null)
                {
                    m_RenamePlaylistData = (playListBox as Selector).SelectedItem as PlaylistData;
                }

                if (string.IsNullOrEmpty(m_RenamePlaylistData.Name))
                {
                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_EMPTY_NAME), m_applicationTitle,
                                              MessageBoxButton.OK, MessageBoxImage.Warning);
                    if (m_IsKeyDownTabInPLNameText)
                    {
                        m_IsNeedMoveFocusToPLNameText = true;
                    }
                    else
                    {
                        // The data source is refreshed before the edit box is shown again, so the
                        // item shows the edit box rather than the text.
                        RefreshDataSource(playListBox.ItemsSource);
                        m_RenamePlaylistData.BlockIsVisible = Visibility.Hidden;
                        m_RenamePlaylistData.BoxIsVisible = Visibility.Visible;
                    }
                }
                else if (m_RenamePlaylistData != null)
                {
                    // OldName against Name decides whether anything needs renaming. An untouched
                    // name skips RenamePlaylist entirely.
                    if (m_RenamePlaylistData.OldName != m_RenamePlaylistData.Name)
                    {
                        renameResult = m_editor.RenamePlaylist(m_RenamePlaylistData, null);
                        if (m_editor != null)
                        {
                            if (renameResult == 1)
                            {
                                this.RefreshListBoxItem(playListBox);
                                m_IsTextBoxEditing = false;
                            }
                            else
                            {
                                if (m_VideoPlaylistIsSelected)
                                {
                                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_VIDEO_PLAYLIST_SAME_NAME), m_applicationTitle,
                                                              MessageBoxButton.OK, MessageBoxImage.Warning);
                                }
                                else if (m_PicturePlayListIsSelected)
                                {
                                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PICTURE_PLAYLIST_SAME_NAME), m_applicationTitle,
                                                              MessageBoxButton.OK, MessageBoxImage.Warning);
                                }

                                if (m_IsKeyDownTabInPLNameText)
                                {
                                    m_IsNeedMoveFocusToPLNameText = true;
                                }
                                else
                                {
                                    m_RenamePlaylistData.BlockIsVisible = Visibility.Hidden;
                                    m_RenamePlaylistData.BoxIsVisible = Visibility.Visible;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same display-state switch as RefreshListBoxItem, used when nothing
                        // changed.
                        m_RenamePlaylistData.BlockIsVisible = Visibility.Visible;
                        m_RenamePlaylistData.BoxIsVisible = Visibility.Hidden;
                        m_IsTextBoxEditing = false;
                    }
                }

                m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Checks the list-area box the same way the inline check works, but only while
        /// m_EditBoxOfListAreaIsEditing is set. Emptiness is tested on the box's Text, while the
        /// rename compares the playlist's Name, which OnListAreaEditBoxChanged keeps in step with
        /// that text. Exceptions are ignored.
        /// </summary>
        private void JudgeSameNameOfEditBoxOfListArea()
        {
            try
            {
                if (m_EditBoxOfListAreaIsEditing)
                {
                    int renameResult = 0;
                    PLListBox playListBox = ReturnCurrentListBox();
                    if (!m_IsKeyDownTabInListAreaEditBox)
                    {
                        // Unless Tab triggered the check, a pointer strictly inside the box stops
                        // it, so clicking within the box does not commit. For example, with a 200
                        // by 24 box, (50,10) returns here, while (0,10) on the edge goes on.
                        Point p = MouseUtilities.GetMousePosition(EditBoxOfHDMVPlayList);
                        if (p.X > 0 && p.Y > 0 && p.X < EditBoxOfHDMVPlayList.ActualWidth && p.Y < EditBoxOfHDMVPlayList.ActualHeight)
                        {
                            return;
                        }
                    }
                    m_RenamePlaylistData = (playListBox as Selector).SelectedItem as PlaylistData;
                    if (string.IsNullOrEmpty(EditBoxOfHDMVPlayList.Text))
                    {
                        m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_EMPTY_NAME), m_applicationTitle,
                                                  MessageBoxButton.OK, MessageBoxImage.Warning);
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
                        if (m_RenamePlaylistData.OldName != m_RenamePlaylistData.Name)
                        {
                            renameResult = m_editor.RenamePlaylist(m_RenamePlaylistData, null);
                            if (renameResult == 1)
                            {
                                // Editing stays marked while the box still holds keyboard focus,
                                // so later commits are still checked.
                                if (!EditBoxOfHDMVPlayList.IsKeyboardFocused)
                                {
                                    m_EditBoxOfListAreaIsEditing = false;
                                }
                            }
                            else
                            {
                                if (m_VideoPlaylistIsSelected)
                                {
                                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_VIDEO_PLAYLIST_SAME_NAME), m_applicationTitle,
                                                              MessageBoxButton.OK, MessageBoxImage.Warning);
                                }
                                else if (m_PicturePlayListIsSelected)
                                {
                                    m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PICTURE_PLAYLIST_SAME_NAME), m_applicationTitle,
                                                              MessageBoxButton.OK, MessageBoxImage.Warning);
                                }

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
                    // Runs whenever the editing flag was set, whatever the outcome of the check.
                    m_ContentEditBase.ResetUndoRedoState(this.UndoRedo);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set by the Tab path when a rejected name should get focus back. It is public so other
        /// code can read and clear it.
        /// </summary>
        public bool IsNeedMoveFocusToListAreaEditBox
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

        /// <summary>
        /// Same Tab pattern as OnKeyDownPLNameText, using the list-area flags.
        /// </summary>
        private void OnListAreaEditBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab))
            {
                m_IsKeyDownTabInListAreaEditBox = true;
                this.JudgeSameNameOfEditBoxOfListArea();
                m_IsKeyDownTabInListAreaEditBox = false;
            }
        }

        /// <summary>
        /// Public entry point for committing pending edits. The inline rename is checked first
        /// unless the pointer is over its text box. The list-area check always runs and returns on
        /// its own when that box is not being edited.
        /// </summary>
        public void UpdateEditPlayListName()
        {
            try
            {
                if (m_IsTextBoxEditing)
                {
                    if (m_isMouseInListbox)
                    {
                        return;
                    }
                    JudgeSameNameOfPlaylistTextBox();
                }
                JudgeSameNameOfEditBoxOfListArea();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each loaded inline box is remembered and subscribed. During a rename, a rebuilt item
        /// whose text equals the name being edited gets focus and selection back. The match is by
        /// text, so any box with that same text would also match.
        /// </summary>
        private void OnListItemLoaded(object sender, EventArgs e)
        {
            PListTextBox pListTextBox = sender as PListTextBox;
            if (null != pListTextBox)
            {
                m_TempPListTextBox = pListTextBox;
                pListTextBox.ManageTextEvent += new PListTextBoxBase.UpdateManageText(JudgeSameNameOfPlaylistTextBox);
            }
            if (m_IsTextBoxEditing && sender is TextBox && m_RenamePlaylistData != null && (sender as TextBox).Text == m_RenamePlaylistData.Name)
            {
                (sender as TextBox).Focus();
                (sender as TextBox).SelectAll();
            }
        }

        /// <summary>
        /// Unsubscribes with an equal delegate, so unloaded items no longer trigger the check.
        /// </summary>
        private void OnListItemUnLoaded(object sender, EventArgs e)
        {
            PListTextBox pListTextBox = sender as PListTextBox;
            if (null != pListTextBox)
            {
                pListTextBox.ManageTextEvent -= new PListTextBoxBase.UpdateManageText(JudgeSameNameOfPlaylistTextBox);
            }
        }

        /// <summary>
        /// テキストボックス内で右キーを押すとスクロールバーが左へ移動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ke"></param>
        private void OnTextEditPreviewKeyUp(object sender, KeyEventArgs ke)
        {
            // ScrollToBottom is only called when the selected playlist is the last item of its
            // list and that list's scroll viewer shows a horizontal scroll bar.
            ScrollViewer scrollViewer = null;
            if (VideolstGroup.SelectedItems.Count > 0)
            {
                if (VideolstGroup.SelectedIndex == VideolstGroup.Items.Count - 1)
                {
                    scrollViewer = m_ContentEditBase.FindScrollViewerInListBox(VideolstGroup);
                }
            }
            else if (PicturelstGroup.SelectedItems.Count > 0)
            {
                if (PicturelstGroup.SelectedIndex == PicturelstGroup.Items.Count - 1)
                {
                    scrollViewer = m_ContentEditBase.FindScrollViewerInListBox(PicturelstGroup);
                }
            }

            if (null != scrollViewer && scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                scrollViewer.ScrollToBottom();
            }
        }

        /// <summary>
        /// Copies the inline box text into the list-area box so both editors show the same name.
        /// </summary>
        private void OnPlayListNameChanged(object sender, EventArgs e)
        {
            string demoName = (sender as TextBox).Text;
            EditBoxOfHDMVPlayList.Text = demoName;
        }

        /// <summary>
        /// Does nothing unless IsEditorWin is set. Otherwise the typed text is written straight to
        /// the current playlist's Name, and that playlist becomes m_RenamePlaylistData for the name
        /// checks.
        /// </summary>
        private void OnListAreaEditBoxChanged(object sender, EventArgs e)
        {
            if (!m_TemujinBaseUI.IsEditorWin)
            {
                return;
            }
            string demoName = (sender as TextBox).Text;
            PlaylistData playlistDataSource = CurrentPlaylistData();
            if (playlistDataSource != null)
            {
                playlistDataSource.Name = demoName;
                m_RenamePlaylistData = playlistDataSource;
            }
        }

        /// <summary>
        /// Selects every file flagged IsNew in lstImageView, replacing any earlier selection, then
        /// scrolls the list to its end. After a tray drag or a playlist drag it instead clears that
        /// one-shot flag and returns.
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
            if (lstImageView.SelectedItem != null)
            {
                lstImageView.SelectedItems.Clear();
            }
            PlaylistData playlistDataSource = CurrentPlaylistData();
            if (null != playlistDataSource)
            {
                // Index i is used for both ContentsData and lstImageView.Items, so the view must
                // list the contents in the same order. For example, if items 3 and 4 are new,
                // Items[3] and Items[4] get selected.
                for (int i = 0; i < playlistDataSource.ContentsData.Count; i++)
                {
                    if (playlistDataSource.ContentsData[i].IsNew)
                    {
                        lstImageView.SelectedItems.Add(lstImageView.Items[i]);
                        // When the window does not have focus, each new item is also passed to
                        // LstViewMissFocus.
                        if (!m_TemujinBaseUI.IsGetFocus)
                        {
                            m_ContentEditBase.LstViewMissFocus(lstImageView, i);
                        }
                    }
                }
            }
            lstImageView.InnerScroll.ScrollToEnd();
        }

        /// <summary>
        /// Focuses the file list unless a playlist delete or an editor start has just set its
        /// one-shot flag. That flag is cleared and focus is left alone.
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

        private void OnFileDropOnDragArea(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // DragPMBFolder is cleared on every drop, before the data format is checked.
            m_TemujinBaseUI.DragPMBFolder = string.Empty;

            // Data in the app's own DropFormat goes to DragAndDropContentsFromPMB. Otherwise plain
            // file paths are handled.
            if (e.Data.GetDataPresent(m_TemujinBaseUI.DropFormat))
            {
                m_TemujinBaseUI.DragAndDropContentsFromPMB(e);
            }
            else if (e.Data.GetData(DataFormats.FileDrop, true) != null)
            {
                ArrayList fileNames = new ArrayList();

                // GetData with autoConvert true asks for the file list in a convertible form. A
                // null or empty array means nothing is queued.
                string[] temp = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                if ((temp != null) && (temp.Length >= 1))
                {
                    foreach (string temp2 in temp)
                    {
                        fileNames.Add(temp2);
                    }

                    // BeginInvoke queues FileDropOnDragArea at Send priority, so the drop handler
                    // returns first and the paths are processed afterwards on the dispatcher.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                       (ContentEditUI.delegateFileDropOnDragArea)FileDropOnDragArea, fileNames);
                }
            }
        }
    }
}
