/*
 * Prepares and supports the BDJ playlist editing dialog. Prepares obtains the app and content
 * editor, hooks undo and dialog-enable notifications, mirrors the disc space panel and attaches
 * list view and sort box handlers. The rename helpers check the selected playlist's edited name
 * through the editor and, on failure, restore the old name and refocus the item's text box, which
 * is found by a visual tree search. Deletion splits the chosen media into items that only leave
 * the current playlist and items that are removed from the source. IsDialogEnable drives a busy
 * state that swallows keys, drops, clicks and window closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Windows.Themes;
using Bravenia.Logic.TemujinApp;
using Temujin.Model;
using Bravenia.UI.ctdeControl;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// BDJContentEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BDJContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {
        //初始化把m_editor这变量，放到具体初始化IContentsEditor的类中去
        #region 初始化、清理相关
        //初始设置
        private void Prepares()
        {
            //default is DisplayModel.Window, if you change, user's pref changes too.
            SetListViewStyle(DisplayModel.Window);

            //初始化IContentsEditor：扩展方法
            //②UserInterfaceくEntrance层IContentsEditorを初期化する
            if (m_TemujinApp == null)
            {
                // The app is fetched only when none was set earlier, and Initialize runs only if
                // it is not already initialized, so repeated calls reuse the same instance.
                m_TemujinApp = TemujinEntrance.GetTJApp();
            }

            if (!m_TemujinApp.IsInitialize())
            {
                m_TemujinApp.Initialize();
            }

            if (m_editor == null)
            {
                // The editor is fetched once and handed to SetLogicInterface. Later calls keep the
                // existing editor even if the app changed.
                m_editor = m_TemujinApp.GetContentsEditorInterface();
                SetLogicInterface(m_editor);
            }

            // The thumbnail manager is given the app only after the initialization check above.
            ThumbnailMgr.Instance.Initialize(m_TemujinApp);

            //to listen undoRedo enable state;
            SetUndoRedoInterface(m_TemujinApp.GetUndoRedoInterface());
            // These handlers are attached only when the base UI object exists at this point.
            // Otherwise undo-enable and dialog-enable changes are not received here.
            if (m_TemujinBaseUI != null)
            {
                m_TemujinBaseUI.IsUndoEnableChangedEvent += OnIsUndoEnableChanged;
                m_TemujinBaseUI.EnableDialogChanged += OnEnableDialogChanged;
            }

            #region DiscSpaceDisplayer
            if (DiscSpaceBorder != null)
            {
                // The VisualBrush paints a live image of DiscSpaceBorder onto
                // DiscSpaceDisplayerBorder. Stretch.None and TileMode.None keep it at natural size
                // with no repetition.
                VisualBrush vb = new VisualBrush(DiscSpaceBorder);
                vb.TileMode = TileMode.None;
                vb.Stretch = Stretch.None;

                // ActualHeight and ActualWidth are 0 until DiscSpaceBorder has been laid out. The
                // SizeChanged subscription lets later size changes reach the copy.
                DiscSpaceDisplayerBorder.Height = DiscSpaceBorder.ActualHeight;
                DiscSpaceDisplayerBorder.Width = DiscSpaceBorder.ActualWidth;
                DiscSpaceBorder.SizeChanged += DiscSpaceBorder_SizeChanged;

                DiscSpaceDisplayerBorder.Background = vb;
            }
            #endregion

            if (lstImageView != null)
            {
                // Passing true as handledEventsToo makes the handler run even after the ListView
                // or its items have already marked the mouse event handled.
                lstImageView.AddHandler(
                    MouseLeftButtonDownEvent
                    , new RoutedEventHandler(OnMouseLeftButtonDownListView)
                    , true);

                lstImageView.AddHandler(
                    PreviewMouseDownEvent
                    , new RoutedEventHandler(OnPreviewMouseDownListView)
                    , true);
            }

            if (SortComboBox != null)
            {
                SortComboBox.DropDownClosed += this.OnDropDownClosedSortComboBox;
                SortComboBox.DropDownOpened += this.OnDropDownOpenedSortComboBox;
            }

            // The undo/redo control state is reset after the editor and undo interface are in
            // place.
            m_ContentEditBase.ResetUndoRedoState(UndoRedo);
            TitleDuration();
        }

        /// <summary>
        /// Returns Succeed when no BDJ playlist is selected, or when Name equals OldName.
        /// string.Compare is case-sensitive, so "abc" to "ABC" counts as a change. It returns Empty
        /// for a null or empty name. Otherwise it asks the editor to rename: 1 gives Succeed and
        /// any other value gives Existed. The editor call is made here, not only checked. An
        /// exception leaves whatever result was set before it, so the initial value is Succeed.
        /// </summary>
        private RenameResult JudgeIsNameOfPlaylistTextBoxValid()
        {
            RenameResult result = RenameResult.Succeed;
            try
            {
                PLListBox BDJPlist = this.BDJPlaylistGroup;

                PlaylistData data = null;
                if (BDJPlist != null && BDJPlist.SelectedItem != null)
                {
                    data = BDJPlist.SelectedItem as PlaylistData;
                }

                if (data != null)
                {
                    if (string.IsNullOrEmpty(data.Name))
                    {
                        result = RenameResult.Empty;
                    }
                    else
                    {
                        if ((string.Compare(data.OldName, data.Name) == 0))
                        {
                            result = RenameResult.Succeed;
                        }
                        else
                        {
                            if (m_editor != null)
                            {
                                // Only the BDJ list is consulted here, not the online album list.
                                // If m_editor is null, the result stays Succeed.
                                int state = m_editor.RenamePlaylist(data, null);
                                switch (state)
                                {
                                    case 1:
                                        result = RenameResult.Succeed;
                                        break;

                                    default:
                                        result = RenameResult.Existed;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Handles Empty by restoring OldName, hiding the text box and recording EmptyNameTab, with
        /// no message shown. Existed shows a message, restores the name, then focuses and selects
        /// the text box text so the user can retype. Succeed does nothing.
        /// </summary>
        private void ShowRenameInvaidMessage(RenameResult info)
        {
            string message = string.Empty;

            if (RenameResult.Empty == info)
            {
                if (currentPlaylistData != null)
                {
                    currentPlaylistData.Name = currentPlaylistData.OldName;

                    SetCurrentTextboxHide();
                    InvaidPlayNameResult = InvaidPlayNameType.EmptyNameTab;
                }
            }
            else if (RenameResult.Existed == info)
            {
                // If the string resource comes back empty, no box is shown, but the name is still
                // restored and the text box refocused.
                message = m_stringLoader.GetString(DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ);

                if (!string.IsNullOrEmpty(message))
                {
                    // Display Messsage BOX to indicate this Playlist name is duplicated
                    ShowMessageBox(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                }

                if (currentPlaylistData != null)
                {
                    InvaidPlayNameResult = InvaidPlayNameType.ExistedNameNonTab;
                    currentPlaylistData.Name = currentPlaylistData.OldName;
                }

                PLListBoxItem curSelecetedItemForPlaylist = GetCurSelectedPlaylistItem();

                TextBox curTextbox = null;

                if (curSelecetedItemForPlaylist != null)
                {
                    // Takes the first visible TextBox in the selected item's visual tree, searched
                    // depth first.
                    curTextbox = FindSpecElementInSpecControl<TextBox>(curSelecetedItemForPlaylist);
                }

                if (curTextbox != null)
                {
                    curTextbox.Focus();
                    curTextbox.SelectAll();
                }
            }
        }

        /// <summary>
        /// The window state is synchronized before the base handler raises StateChanged.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            //do not show this window when main window is MINIMIZED.
            SyncWindowStateMgr.SyncWindowState(this);
            base.OnStateChanged(e);
        }

        /// <summary>
        /// Drops are blocked while the modal box is open. Afterwards AllowDrop is set to true
        /// whatever it was before the call.
        /// </summary>
        private MessageBoxResult ShowMessageBox(string messageContent, string title, MessageBoxButton buttonType, MessageBoxImage imageType)
        {
            this.AllowDrop = false;
            MessageBoxResult result =
                m_TemujinBaseUI.ShowMessageBox(
                this, messageContent, title, buttonType, imageType);
            this.AllowDrop = true;

            return result;
        }

        /// <summary>
        /// The BDJ list wins when it has a selection. The online album list is used only otherwise,
        /// and null is returned when neither has one.
        /// </summary>
        private PLListBox GetCurrentFocusedPlaylistBox()
        {
            PLListBox PLBox = null;
            if (BDJPlaylistGroup != null && BDJPlaylistGroup.SelectedIndex != -1)
            {
                PLBox = BDJPlaylistGroup;
            }
            else if (OnlineAlbumlstGroup != null && OnlineAlbumlstGroup.SelectedIndex != -1)
            {
                PLBox = OnlineAlbumlstGroup;
            }

            return PLBox;
        }

        /// <summary>
        /// Depth-first search that returns sourceElement itself when it is a visible T. A hidden T
        /// is skipped, but its children are still searched. Null input, no match or any exception
        /// gives null, since T is a reference type.
        /// </summary>
        private T FindSpecElementInSpecControl<T>(DependencyObject sourceElement)
                                where T : UIElement
        {
            try
            {
                if (sourceElement != null)
                {
                    if ((sourceElement is T) && ((sourceElement as UIElement).Visibility == Visibility.Visible))
                    {
                        return sourceElement as T;
                    }

                    int numChildren = VisualTreeHelper.GetChildrenCount(sourceElement);
                    for (int i = 0; i < numChildren; i++)
                    {
                        DependencyObject obj = VisualTreeHelper.GetChild(sourceElement, i);

                        T result = FindSpecElementInSpecControl<T>(obj);

                        if (result != null)
                        {
                            return result;
                        }
                    }

                    return default(T);
                }
                else
                {
                    return default(T);
                }
            }
            catch
            {
                return default(T);
            }
        }

        private PLListBoxItem GetCurSelectedPlaylistItem()
        {
            PLListBox PLBox = GetCurrentFocusedPlaylistBox();

            object selectedObjectItem = null;
            if (PLBox != null)
            {
                selectedObjectItem = PLBox.SelectedItem;
            }

            PLListBoxItem curSelecetedPlaylistItem = null;
            if (selectedObjectItem != null && PLBox != null)
            {
                // ContainerFromItem gives null when the item's container has not been generated,
                // for example when it is scrolled out of a virtualized list. So callers must
                // handle null.
                curSelecetedPlaylistItem = PLBox.ItemContainerGenerator.ContainerFromItem(selectedObjectItem) as PLListBoxItem;
            }

            return curSelecetedPlaylistItem;
        }

        private bool IsMouseOverCurSelectedPlaylistItem()
        {
            bool isMouseOverItem = false;

            PLListBoxItem curSelecetedPlaylistItem = GetCurSelectedPlaylistItem();

            if (curSelecetedPlaylistItem != null)
            {
                // Hit testing is delegated to m_ContentEditBase and applied to the container of
                // the selected playlist.
                isMouseOverItem = m_ContentEditBase.IsMouseOverItem(curSelecetedPlaylistItem);
            }

            return isMouseOverItem;
        }

        /// <summary>
        /// Refresh re-evaluates the item view and UpdateLayout forces layout at once. Both are
        /// skipped for an empty list, and exceptions are swallowed.
        /// </summary>
        private void UpdatePlaylistBoxUI()
        {
            try
            {
                if (BDJPlaylistGroup != null && BDJPlaylistGroup.Items.Count > 0)
                {
                    // trigger Itemsource change handler
                    BDJPlaylistGroup.Items.Refresh();
                    BDJPlaylistGroup.UpdateLayout();
                }
            }
            catch (Exception)
            {
            }
        }

        private ScrollChrome FindPlaylistScrollChrome(ScrollViewer owner)
        {
            ScrollChrome interestingScrollChrome = null;
            if (owner != null)
            {
                // Returns the first visible ScrollChrome inside the scroll viewer's template, or
                // null for a null owner.
                interestingScrollChrome = FindSpecElementInSpecControl<ScrollChrome>(owner);
            }

            return interestingScrollChrome;
        }

        private void OnSizeChangedMainWindow(object sender, RoutedEventArgs e)
        {
        }

        private void OnIsVisiableChangedPlaylistScrollChrome(object sender, DependencyPropertyChangedEventArgs e)
        {
            //要求把 UpdateLayout 这句放到判断元素可视内部，非可视时可能导致死循环、假死机现象
            bool isOldVisiable = (bool)e.OldValue;
            bool isNewVisiable = (bool)e.NewValue;
            // Reacts only to a hidden-to-visible transition. Visible-to-visible and any change to
            // hidden do nothing.
            if (!isOldVisiable)
            {
                if (isNewVisiable)
                {
                    UpdatePlaylistBoxUI();
                }
            }
        }

        /// <summary>
        /// Prepares reads this. When it is null, no disc space mirror or size handler is set up.
        /// </summary>
        public System.Windows.Controls.Border DiscSpaceBorder
        {
            get { return m_DiscSpaceBorder; }
            set { m_DiscSpaceBorder = value; }
        }

        //最初の選択項目、検索する時に、検索されるデーター

        private List<PlaylistData> GetAllPlaylistData(
            ref int selectedPlaylistIndex
            , out List<int> selectedItemsIndex)
        {
            // Gives every non-null playlist in the focused box, the selected playlist index and
            // the indexes in lstImageView.Items of the rows selected in lstImageView. With no
            // focused box or no selection, it returns null, selectedItemsIndex stays null and
            // selectedPlaylistIndex keeps the caller's value.
            List<PlaylistData> allPlaylists = null;
            selectedItemsIndex = null;
            PLListBox PLBox = GetCurrentFocusedPlaylistBox();
            if (PLBox != null)
            {
                if (PLBox.SelectedIndex != -1)
                {
                    allPlaylists = new List<PlaylistData>();

                    foreach (PlaylistData data in PLBox.Items)
                    {
                        if (data != null)
                        {
                            allPlaylists.Add(data);
                        }
                    }

                    selectedItemsIndex = new List<int>();
                    // IndexOf returns the first matching position, so a file selected twice yields
                    // its first index twice.
                    foreach (MediaFileProperty data in this.lstImageView.SelectedItems)
                    {
                        selectedItemsIndex.Add(this.lstImageView.Items.IndexOf(data));
                    }
                    selectedPlaylistIndex = PLBox.SelectedIndex;
                }
            }
            return allPlaylists;
        }

        /// <summary> 
        /// 消除方法，是直接删除，还是仅仅删除索引
        /// </summary>
        private void ContentsDeleteFilter(List<MediaFileProperty> tobeDeletedContents,
                                          out List<MediaFileProperty> permanentDeleteContents,
                                          out List<MediaFileProperty> tempDeleteContents)
        {
            // Both outputs stay null unless there is content and a playlist selection. In that
            // case the caller deletes nothing.
            permanentDeleteContents = null;
            tempDeleteContents = null;
            int selectPlaylistIndex = -1;
            List<int> indexNotSelectedItems = null;
            List<PlaylistData> allPlaylists = GetAllPlaylistData(
                ref selectPlaylistIndex,
                out indexNotSelectedItems);
            if (tobeDeletedContents != null &&
                tobeDeletedContents.Count > 0 &&
                selectPlaylistIndex != -1 &&
                allPlaylists != null)
            {

                // Walks backwards because matched items are removed from the caller's own list
                // during the loop. Example: file A is selected at row 2 of the selected playlist.
                // If A also sits at row 5, or in any other playlist, it goes to tempDeleteContents
                // and only its reference is removed. If row 2 is its only occurrence, it stays in
                // the list and ends up permanent.
                for (int i = tobeDeletedContents.Count - 1; i >= 0; i--)
                {
                    MediaFileProperty temp = tobeDeletedContents[i];

                    bool isDelete = false;
                    // isDelete stops the search across playlists after the first match. The inner
                    // break only leaves the per-playlist scan.
                    for (int j = 0; j < allPlaylists.Count && !isDelete; j++)
                    {
                        if (j == selectPlaylistIndex)
                        {
                            for (int k = allPlaylists[j].ContentsData.Count - 1; k >= 0; k--)
                            {
                                // In the selected playlist, positions whose index appears in the
                                // selected-row list are ignored, so only other occurrences keep
                                // the file alive.
                                if (indexNotSelectedItems != null)
                                {
                                    if (indexNotSelectedItems.Contains(k))
                                    {
                                        continue;
                                    }
                                }

                                // Paths are matched with culture-sensitive, case-sensitive
                                // comparison, so paths differing only in letter case count as
                                // different files.
                                if (string.Compare(allPlaylists[j].ContentsData[k].FileFullPath,
                                    temp.FileFullPath) == 0)
                                {
                                    if (tempDeleteContents == null)
                                    {
                                        tempDeleteContents = new List<MediaFileProperty>();
                                    }
                                    tempDeleteContents.Add(temp);
                                    tobeDeletedContents.Remove(temp);
                                    isDelete = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int k = allPlaylists[j].ContentsData.Count - 1; k >= 0; k--)
                            {
                                if (string.Compare(allPlaylists[j].ContentsData[k].FileFullPath,
                                    temp.FileFullPath) == 0)
                                {
                                    if (tempDeleteContents == null)
                                    {
                                        tempDeleteContents = new List<MediaFileProperty>();
                                    }

                                    tempDeleteContents.Add(temp);
                                    tobeDeletedContents.Remove(temp);
                                    isDelete = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Whatever was not matched in any playlist is copied out for removal from the
                // source.
                if (tobeDeletedContents.Count > 0)
                {
                    permanentDeleteContents = new List<MediaFileProperty>();
                    permanentDeleteContents.AddRange(tobeDeletedContents);
                }
            }
        }

        private void DoDelete(System.Collections.ArrayList tobeDeletedArraylist, PlaylistData playlistData)
        {
            // The `as` cast turns entries that are not MediaFileProperty into null list entries.
            List<MediaFileProperty> temp = new List<MediaFileProperty>();
            for (int i = 0; i < tobeDeletedArraylist.Count; i++)
            {
                temp.Add(tobeDeletedArraylist[i] as MediaFileProperty);
            }

            List<MediaFileProperty> final = null;
            List<MediaFileProperty> tempDeleteContents = null;

            ContentsDeleteFilter(temp,
                                out final,
                                out tempDeleteContents);
            //virtual delete
            if (tempDeleteContents != null)
            {
                ArrayList topDataToDelete = new ArrayList(tempDeleteContents.Count);
                foreach (MediaFileProperty data in tempDeleteContents)
                {
                    topDataToDelete.Add(data);
                }
                // Playlist-only removals are sent first and scoped to playlistData. The remaining
                // items are then removed from the media source with no playlist argument.
                m_editor.DeleteMediaFile(topDataToDelete, playlistData);
            }

            //delete top
            if (final != null)
            {
                ArrayList toDeleteFileFromSource = new ArrayList(final.Count);
                foreach (MediaFileProperty data in final)
                {
                    toDeleteFileFromSource.Add(data);
                }

                m_editor.DeleteMediaSource(toDeleteFileFromSource);
            }
        }

        //enable方法
        public bool IsDialogEnable
        {
            // Disabling shows the wait cursor, refuses drops and makes MainGrid ignore hit
            // testing. OnClosing treats the wait cursor as its busy signal, so a disabled dialog
            // also cannot be closed.
            get { return _isDialogEnable; }
            set
            {
                _isDialogEnable = value;
                if (value)
                {
                    this.Cursor = Cursors.Arrow;
                    this.AllowDrop = true;
                    this.MainGrid.IsHitTestVisible = true;
                }
                else
                {
                    this.Cursor = Cursors.Wait;
                    this.AllowDrop = false;
                    this.MainGrid.IsHitTestVisible = false;
                }
            }
        }

        void OnEnableDialogChanged(object obj, bool isDialogEnable)
        {
            // Raised through the base UI's EnableDialogChanged, which Prepares subscribes to.
            IsDialogEnable = isDialogEnable;
        }

        void OnPreKeyDownMainUI(object sender, KeyEventArgs e)
        {
            // While disabled, every preview key press is marked handled, so no control below
            // receives it.
            if (!IsDialogEnable)
            {
                e.Handled = true;
            }
        }

        void OnPreKeyUpMainUI(object sender, KeyEventArgs e)
        {
            if (!IsDialogEnable)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Chapter count of the first selected playlist in the focused box, computed with BDJ
        /// rules. It gives 0 when no box is focused, nothing is selected or the playlist has no
        /// contents.
        /// </summary>
        private int GetMaxChapterNumberCurPlaylist()
        {
            int result = 0;

            PLListBox PLBox = GetCurrentFocusedPlaylistBox();

            PlaylistData data = null;
            if (PLBox != null && PLBox.SelectedItems.Count > 0)
            {
                data = PLBox.SelectedItem as PlaylistData;
            }

            if (data != null && data.ContentsData.Count > 0)
            {
                result = TemujinBaseUI.GetCurChapterNumberSinglePlaylist(data.ContentsData, DISC_FORMAT.BDJ);
            }

            return result;
        }

        /// <summary>
        /// Counts chapters over every playlist in the focused box. Since a box counts as focused
        /// only when it has a selection, the result is 0 when neither list has a selection.
        /// </summary>
        private int GetMaxChapterNumberAllPlaylist()
        {
            int result = 0;

            PLListBox PLBox = GetCurrentFocusedPlaylistBox();

            if (PLBox != null)
            {
                List<PlaylistData> allPlaylistDatas = new List<PlaylistData>();

                foreach (PlaylistData data in PLBox.Items)
                {
                    allPlaylistDatas.Add(data);
                }

                result = TemujinBaseUI.GetCurChapterNumberMultiPlaylist(allPlaylistDatas, DISC_FORMAT.BDJ);
            }
            return result;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            //halt close when main window is wait cursor.
            if (this.Cursor == Cursors.Wait)
            {
                // The base handler still runs after the cancel, so Closing subscribers see
                // e.Cancel already true.
                e.Cancel = true;
            }

            base.OnClosing(e);
        }
        #endregion
    }
}
