using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Bravenia.Logic;
using Bravenia.Logic.DiscEditor;
using Bravenia.Model;
using Bravenia.Utility;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeControl;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The work that the content edit pages and dialogs share: the list view's display mode and
    /// selection, dragging contents between the list view and the playlists, rotating pictures,
    /// the undo state and the shared messages. One instance serves them all (GetEditBase).
    /// </summary>
    public class ContentEditBase
    {
        // The drag data format of contents dragged out of the list view.
        internal const string DragContentsFormat = "ContentEditBase.Contents";
        // The drag data format of a playlist dragged in its list.
        internal const string DragPlaylistFormat = "ContentEditBase.Playlist";
        private const double ZoomStep = 10;
        // A title holds at most 99 chapters, one for each content of its playlist.
        private const int MaxContentsPerPlaylist = 99;

        private static ContentEditBase m_EditBase = null;

        private IUndoRedo m_UndoRedo = null;
        private IDiscEditorManager m_DiscEditorManager = null;
        private ListViewDisplayer m_ListViewDisplayer = null;
        private Point? m_ContentsDragStart;
        private PlaylistData m_DraggedPlaylist = null;
        private bool m_IsDragging = false;
        private ListBoxItem m_DragOverItem = null;

        private ContentEditBase()
        {
            ImageMode = DisplayModel.ThumbModel;
            ListViewSelectedItems = new ArrayList();
        }

        public static ContentEditBase GetEditBase()
        {
            if (m_EditBase == null)
            {
                m_EditBase = new ContentEditBase();
            }
            return m_EditBase;
        }

        #region shared state
        public IContentsEditor Editor { get; set; }
        public TemujinBaseUI MainUI { get; set; }
        public DisplayModel ImageMode { get; set; }
        /// <summary>The contents selected in the list view when a drag or a menu began.</summary>
        public ArrayList ListViewSelectedItems { get; private set; }
        public bool IsCutContents { get; set; }
        /// <summary>A drag moves the contents (no Ctrl held) rather than copying them.</summary>
        public bool IsMoveContent
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Control) == 0 && m_IsDragging; }
        }
        public bool IsShiftDown
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Shift) != 0; }
        }

        public void SetLogicInterface(IDiscEditorManager discEditorManager)
        {
            m_DiscEditorManager = discEditorManager;
        }

        public void SetListViewDisplayer(ListViewDisplayer displayer)
        {
            m_ListViewDisplayer = displayer;
        }

        public void SetUndoRedoInterface(IUndoRedo undoRedo)
        {
            m_UndoRedo = undoRedo;
        }

        public void ReleaseUndoRedoInterface()
        {
            m_UndoRedo = null;
        }

        /// <summary>
        /// An edit that the history cannot undo clears the history, and the main window's Undo
        /// is disabled.
        /// </summary>
        public void ResetUndoRedoState(IUndoRedo undoRedo)
        {
            IUndoRedo history = undoRedo ?? m_UndoRedo;
            if (history != null)
            {
                history.ClearUndoRedoCmd();
            }
            if (MainUI != null)
            {
                MainUI.SetMenuItemEnable(TemujinMenuItemType.Undo, false);
            }
        }

        /// <summary>After an undo or a redo nothing stays selected, and turned pictures are drawn again.</summary>
        public void ShowUndoneContents(ListView listView, IUndoRedo undoRedo)
        {
            if (listView == null)
            {
                return;
            }
            listView.SelectedItems.Clear();
            if (undoRedo != null && undoRedo.GetCmdType() == UndoRedoType.PictureRotate)
            {
                listView.Items.Refresh();
            }
        }
        #endregion

        #region messages

        public void ShowUnsupportedMessage(ArrayList unsupportedFiles)
        {
            FileAddControler.GetFileAddControler().ShowUnsupportedMessage(unsupportedFiles);
        }

        /// <summary>
        /// True (and a message shown) when the playlist holds as many contents as it may.
        /// </summary>
        public bool ShowErrorContentReachLimit(PlaylistData playlist)
        {
            if (playlist == null || playlist.ContentsData == null)
            {
                return false;
            }
            if (playlist.ContentsData.Count < MaxContentsPerPlaylist)
            {
                return false;
            }
            ErrorInfo error = new ErrorInfo();
            error.Error = SourceAddError.CONTENT_REACH_LIMIT;
            error.RelateFiles.Add((int)(playlist.Type == FileType.IMAGE ? FileType.File_Photo : FileType.File_Root));
            error.RelateFiles.Add(MaxContentsPerPlaylist);
            SourceAddErrorMessage.Instance.ShowAddErrorInfo(new Collection<ErrorInfo> { error });
            return true;
        }

        /// <summary>
        /// True while the message kept under key has not been turned off (the setting is kept
        /// where FileAddControler keeps its own: any nonzero value shows the message).
        /// </summary>
        public bool ReadRegeditShowMessage(string key)
        {
            bool result = true;
            string value = new RegistryEditor().ReadValue(PelvovanProject.ctde, TemujinModule.UI, key);
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    result = Convert.ToBoolean(Convert.ToInt16(value));
                }
                catch
                {
                }
            }
            return result;
        }

        public void WriteRegeditShowMessage(bool isShowMessage, string key)
        {
            new RegistryEditor().WriteValue(PelvovanProject.ctde, TemujinModule.UI, key, (int)Convert.ToInt16(isShowMessage));
        }
        #endregion

        #region list view and list boxes
        /// <summary>The duration as a number of whole seconds, written as text.</summary>
        public string SetDurationNum(object duration)
        {
            if (duration is TimeSpan)
            {
                return ((long)((TimeSpan)duration).TotalSeconds).ToString();
            }
            double seconds;
            if (duration != null && double.TryParse(duration.ToString(), out seconds))
            {
                return ((long)seconds).ToString();
            }
            TimeSpan span;
            if (duration != null && TimeSpan.TryParse(duration.ToString(), out span))
            {
                return ((long)span.TotalSeconds).ToString();
            }
            return "0";
        }

        /// <summary>True when the list box has a selected item.</summary>
        public bool GetSelectListboxItem(ListBox listBox)
        {
            return listBox != null && listBox.SelectedItem != null;
        }

        public bool IsExistInCurrentListBox(PlaylistData playlist, ListBox listBox)
        {
            return playlist != null && listBox != null && listBox.Items.Contains(playlist);
        }

        public bool IsMouseOverItem(object item)
        {
            UIElement element = item as UIElement;
            return element != null && element.IsMouseOver;
        }

        public ScrollViewer FindScrollViewerInListBox(DependencyObject listBox)
        {
            return FindChild<ScrollViewer>(listBox);
        }

        private static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? FindChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the playlist named playlistName in the list box and shows its contents in the
        /// list view; false when the list box holds no such playlist.
        /// </summary>
        public bool ShowCurrentPlayList(ListBox listBox, string playlistName, ListView listView)
        {
            if (listBox == null)
            {
                return false;
            }
            foreach (object item in listBox.Items)
            {
                PlaylistData playlist = item as PlaylistData;
                if (playlist != null && playlist.Name == playlistName)
                {
                    listBox.SelectedItem = playlist;
                    listBox.ScrollIntoView(playlist);
                    if (listView != null)
                    {
                        listView.ItemsSource = playlist.ContentsData;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>Shows the chosen sort item in the sort box.</summary>
        public void ShowSortItem(ListBox listBox, ComboBox sortComboBox, ComboBoxItem sortItem)
        {
            if (sortComboBox != null && sortItem != null && GetSelectListboxItem(listBox))
            {
                sortComboBox.SelectedItem = sortItem;
            }
        }

        /// <summary>Tab moves from the list view button to the thumbnail button and on.</summary>
        public void SetToggleBtnTabOrder(ToggleButton listButton, ToggleButton thumbnailButton)
        {
            bool thumbnail = ImageMode == DisplayModel.ThumbModel;
            thumbnailButton.TabIndex = thumbnail ? 0 : 1;
            listButton.TabIndex = thumbnail ? 1 : 0;
        }

        /// <summary>The mouse wheel with Ctrl held zooms the thumbnails through the slider.</summary>
        public void contentSizeChange(MouseWheelEventArgs e, Slider zoomSlider)
        {
            if (zoomSlider == null || !zoomSlider.IsEnabled || (Keyboard.Modifiers & ModifierKeys.Control) == 0)
            {
                return;
            }
            double value = zoomSlider.Value + (e.Delta > 0 ? ZoomStep : -ZoomStep);
            zoomSlider.Value = Math.Max(zoomSlider.Minimum, Math.Min(zoomSlider.Maximum, value));
            e.Handled = true;
        }

        /// <summary>
        /// The item at index (just selected) takes the keyboard focus, so that a selection of
        /// several items goes on from it.
        /// </summary>
        public void LstViewMissFocus(ListView listView, int index)
        {
            if (listView == null || index < 0 || index >= listView.Items.Count)
            {
                return;
            }
            ListViewItem item = listView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
            if (item != null)
            {
                item.Focus();
            }
        }

        /// <summary>The name box of the new playlist takes the focus once it is shown.</summary>
        public void SetListBoxItemFocus(ListBox listBox, TextBox nameTextBox, ref bool isNeedMoveFocus)
        {
            if (isNeedMoveFocus && nameTextBox != null && nameTextBox.IsVisible)
            {
                nameTextBox.Focus();
                nameTextBox.SelectAll();
                isNeedMoveFocus = false;
            }
            else if (listBox != null && listBox.SelectedItem != null)
            {
                ListBoxItem item = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as ListBoxItem;
                if (item != null)
                {
                    item.Focus();
                }
            }
        }

        public void PreviewMouseLeftDownOnListBox(ListBox listBox)
        {
            if (listBox != null && !listBox.IsKeyboardFocusWithin)
            {
                listBox.Focus();
            }
        }

        public void SetContextMenu(ContextMenu contextMenu)
        {
            if (contextMenu != null)
            {
                contextMenu.Placement = PlacementMode.MousePoint;
                contextMenu.IsOpen = true;
            }
        }

        public void ResetContextMenuState()
        {
            ListViewSelectedItems.Clear();
        }

        /// <summary>Marks the item under the mouse with the named style, or takes it off.</summary>
        public void SetItemMouseOverColor(object sender, string styleKey, bool isEnter)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }
            if (isEnter)
            {
                Style style = element.TryFindResource(styleKey) as Style;
                if (style != null && style.TargetType.IsInstanceOfType(element))
                {
                    element.Style = style;
                }
            }
            else
            {
                element.ClearValue(FrameworkElement.StyleProperty);
            }
        }

        public void OnItemContainerLoaded(object sender, EventArgs e)
        {
            Panel panel = sender as Panel;
            if (panel != null)
            {
                panel.Focusable = false;
            }
        }

        /// <summary>The wrap panel keeps to the width of the list view.</summary>
        public void OnWrapPanelSizeChanged(object sender, ListView listView)
        {
            FrameworkElement panel = sender as FrameworkElement;
            if (panel != null && listView != null && listView.ActualWidth > 0)
            {
                panel.MaxWidth = listView.ActualWidth;
            }
        }

        /// <summary>A left click on an empty place of the list clears its selection.</summary>
        public void OnMouseLeftButtonDown(object sender, bool isTextEditing)
        {
            ListBox listBox = sender as ListBox ?? FindParent<ListBox>(sender as DependencyObject);
            if (listBox != null && !isTextEditing)
            {
                listBox.UnselectAll();
            }
        }

        /// <summary>A press in a playlist list starts afresh: no playlist is being dragged yet.</summary>
        public void OnPreviewMouseDown(object sender, MouseEventArgs e, ListView listView, bool isTextEditing)
        {
            if (!isTextEditing)
            {
                m_DraggedPlaylist = null;
            }
        }

        /// <summary>
        /// Dragging the selected contents out of the list view: once the left button has moved far
        /// enough from where it was pressed over an item, the contents go out as a drag.
        /// </summary>
        public void OnListViewPreviewMouseMove(ListView listView, MouseEventArgs e)
        {
            if (listView == null || e.LeftButton != MouseButtonState.Pressed)
            {
                m_ContentsDragStart = null;
                return;
            }
            Point position = e.GetPosition(listView);
            if (m_ContentsDragStart == null)
            {
                // the press must be on an item, not on the scroll bar or an empty place
                DependencyObject over = e.OriginalSource as DependencyObject;
                if (FindParent<ListViewItem>(over) != null && FindParent<ScrollBar>(over) == null)
                {
                    m_ContentsDragStart = position;
                }
                return;
            }
            Vector move = m_ContentsDragStart.Value - position;
            if (m_IsDragging || listView.SelectedItems.Count == 0
                || (Math.Abs(move.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(move.Y) < SystemParameters.MinimumVerticalDragDistance))
            {
                return;
            }
            ListViewSelectedItems.Clear();
            ListViewSelectedItems.AddRange(listView.SelectedItems);
            m_IsDragging = true;
            try
            {
                DragDrop.DoDragDrop(listView, new DataObject(DragContentsFormat, new ArrayList(ListViewSelectedItems)), DragDropEffects.Copy | DragDropEffects.Move);
            }
            finally
            {
                m_IsDragging = false;
                m_ContentsDragStart = null;
                SetDragContentStateOff(listView);
            }
        }

        /// <summary>Nothing in the list view stays selected.</summary>
        public static void ClearSelection(ListView listView)
        {
            if (listView != null)
            {
                listView.SelectedItems.Clear();
            }
        }

        /// <summary>The mouse is on a scroll bar of the list view.</summary>
        public static bool IsMouseOverListViewScrollBar(ListView listView, EventArgs e)
        {
            return listView != null && FindParent<ScrollBar>(Mouse.DirectlyOver as DependencyObject) != null
                && FindParent<ListView>(Mouse.DirectlyOver as DependencyObject) == listView;
        }

        /// <summary>The mouse is on the list view but on none of its items.</summary>
        public static bool IsMouseOverNoItemArea(ListView listView, EventArgs e)
        {
            if (listView == null || !listView.IsMouseOver)
            {
                return false;
            }
            DependencyObject over = Mouse.DirectlyOver as DependencyObject;
            return FindParent<ListViewItem>(over) == null && FindParent<ScrollBar>(over) == null;
        }

        private static T FindParent<T>(DependencyObject child) where T : DependencyObject

        {
            while (child != null && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }
            return child as T;
        }
        #endregion

        #region contents
        public void RemoveContentFromArrayList(ref ArrayList contents, ArrayList removed)
        {
            if (contents == null || removed == null)
            {
                return;
            }
            foreach (object item in removed)
            {
                contents.Remove(item);
            }
        }

        /// <summary>
        /// Drops from the pasted contents those the playlist already holds, so that a paste adds
        /// each file once; the display mode goes with each content that stays.
        /// </summary>
        public void ExistSameFileInPlaylist(ref ArrayList contents, PlaylistData playlist, DisplayModel displayModel)
        {
            if (contents == null || playlist == null || playlist.ContentsData == null)
            {
                return;
            }
            for (int i = contents.Count - 1; i >= 0; i--)
            {
                MediaFileProperty content = contents[i] as MediaFileProperty;
                if (content == null)
                {
                    continue;
                }
                foreach (MediaFileProperty existing in playlist.ContentsData)
                {
                    if (string.Compare(existing.FileFullPath, content.FileFullPath, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        contents.RemoveAt(i);
                        content = null;
                        break;
                    }
                }
                if (content != null)
                {
                    content.PlayModel = displayModel;
                }
            }
        }

        /// <summary>
        /// Of the contents of a playlist that is being deleted (playlistFiles), those that another
        /// playlist of the group still holds are only taken out of the playlist; the others move
        /// to traySources and leave the tray too.
        /// </summary>
        public void CheckDeleteFileMethodData(ref ArrayList playlistFiles, ref ArrayList traySources, ObservableCollection<PlaylistData> playlists)
        {
            if (playlistFiles == null || playlistFiles.Count == 0)
            {
                return;
            }
            if (traySources == null)
            {
                traySources = new ArrayList();
            }
            // the playlist being deleted: the one of the group that holds all of the contents
            PlaylistData owner = null;
            if (playlists != null)
            {
                foreach (PlaylistData playlist in playlists)
                {
                    bool holdsAll = playlist.ContentsData != null;
                    foreach (object file in playlistFiles)
                    {
                        holdsAll = holdsAll && playlist.ContentsData.Contains(file as MediaFileProperty);
                    }
                    if (holdsAll)
                    {
                        owner = playlist;
                        break;
                    }
                }
            }
            for (int i = playlistFiles.Count - 1; i >= 0; i--)
            {
                MediaFileProperty file = playlistFiles[i] as MediaFileProperty;
                bool usedElsewhere = false;
                if (playlists != null && file != null)
                {
                    foreach (PlaylistData playlist in playlists)
                    {
                        if (playlist != owner && playlist.ContentsData != null && playlist.ContentsData.Contains(file))
                        {
                            usedElsewhere = true;
                            break;
                        }
                    }
                }
                if (!usedElsewhere)
                {
                    traySources.Insert(0, playlistFiles[i]);
                    playlistFiles.RemoveAt(i);
                }
            }
        }

        /// <summary>Turns the selected pictures by degrees (90 or -90), in the playlist when one is given.</summary>
        public void PictureRotate(int degrees, ListView listView, PlaylistData playlist)
        {
            if (Editor == null || listView == null || listView.SelectedItems.Count == 0)
            {
                return;
            }
            ArrayList pictures = new ArrayList();
            foreach (object item in listView.SelectedItems)
            {
                MediaFileProperty file = item as MediaFileProperty;
                if (file != null && file.Type == FileType.FILE_TYPE_JPG)
                {
                    pictures.Add(file);
                }
            }
            if (pictures.Count == 0)
            {
                return;
            }
            if (playlist != null)
            {
                Editor.PictureRotate(pictures, degrees, playlist);
            }
            else
            {
                Editor.PictureRotate(pictures, degrees);
            }
            if (MainUI != null)
            {
                MainUI.SetMenuItemEnable(TemujinMenuItemType.Undo, true);
            }
        }

        /// <summary>The 3D menu item is offered when every selected content is a video.</summary>
        public bool CheckToSbSMenuEnable(ListView listView)
        {
            if (listView == null || listView.SelectedItems.Count == 0)
            {
                return false;
            }
            foreach (object item in listView.SelectedItems)
            {
                MediaFileProperty file = item as MediaFileProperty;
                if (file == null || file.Type != FileType.FILE_TYPE_MOV)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The 3D menu item is checked when every selected content is marked 3D.</summary>
        public bool CheckSbSMenuIsChecked(ListView listView)
        {
            if (!CheckToSbSMenuEnable(listView))
            {
                return false;
            }
            foreach (MediaFileProperty file in listView.SelectedItems)
            {
                if (!file.Is3D)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Marks the selected videos 3D (or 2D) and refreshes their thumbnails.</summary>
        internal void SetContent2D3D(ThumbnailMgr thumbnailMgr, ListView listView, bool is3D)
        {
            if (Editor == null || listView == null)
            {
                return;
            }
            ArrayList files = new ArrayList(listView.SelectedItems);
            ArrayList changed = new ArrayList();
            Editor.GetContentTo2DorTo3DList(files, changed, is3D);
            if (changed.Count > 0)
            {
                Editor.SetContentFrom2Dto3D(changed);
            }
            listView.Items.Refresh();
        }
        #endregion

        #region drag and drop
        /// <summary>
        /// Drags a playlist of a playlist list to another place in it (the mouse has left the
        /// press point with the left button held); true when the drag was made. needKeepSelection
        /// tells that the dragged playlist was not the chosen one, so that the choice is kept.
        /// </summary>
        public bool MouseMoveOnListBoxItem(ListView listView, ListBoxItem item, ListBox playlistBox, ref bool needKeepSelection)
        {
            PlaylistData playlist = item == null ? null : item.DataContext as PlaylistData;
            if (playlist == null || playlist.IsAddModel || playlistBox == null || Mouse.LeftButton != MouseButtonState.Pressed)
            {
                return false;
            }
            needKeepSelection = !item.IsSelected;
            m_DraggedPlaylist = playlist;
            try
            {
                DragDrop.DoDragDrop(item, new DataObject(DragPlaylistFormat, playlist), DragDropEffects.Move);
            }
            finally
            {
                m_DraggedPlaylist = null;
                SetDragContentStateOff(listView);
            }
            return true;
        }

        public void ShowContentDragingIcon(ListView listView)
        {
            if (listView != null)
            {
                listView.Cursor = Cursors.Hand;
            }
        }

        public void SetDragContentStateOff(ListView listView)
        {
            if (listView != null)
            {
                listView.Cursor = null;
            }
            if (m_DragOverItem != null)
            {
                m_DragOverItem.ClearValue(Control.BorderBrushProperty);
                m_DragOverItem = null;
            }
        }

        private static ArrayList GetDraggedContents(DragEventArgs e)
        {
            return e.Data.GetDataPresent(DragContentsFormat) ? e.Data.GetData(DragContentsFormat) as ArrayList : null;
        }

        private static void SetDropEffect(DragEventArgs e, bool canDrop)
        {
            e.Effects = canDrop ? ((e.KeyStates & DragDropKeyStates.ControlKey) != 0 ? DragDropEffects.Copy : DragDropEffects.Move) : DragDropEffects.None;
            e.Handled = true;
        }

        public void OnDragEnterDragArea(DragEventArgs e)
        {
            SetDropEffect(e, e.Data.GetDataPresent(DataFormats.FileDrop) || GetDraggedContents(e) != null);
        }

        public void OnDragOverDragArea(DragEventArgs e)
        {
            OnDragEnterDragArea(e);
        }

        public void OnDragLeaveDragArea(DragEventArgs e)
        {
            e.Handled = true;
        }

        public void DragOverListView(object sender, DragEventArgs e, bool trayIsSelected, PlaylistData selectedPlaylist)
        {
            SetDropEffect(e, e.Data.GetDataPresent(DataFormats.FileDrop) || (GetDraggedContents(e) != null && selectedPlaylist != null && !trayIsSelected));
        }

        /// <summary>
        /// Contents dropped on the list view of a playlist are put in it (moved within it when
        /// they came from it); true when the playlist changed and must be sorted again.
        /// </summary>
        public bool DropOnListView(object sender, DragEventArgs e, bool trayIsSelected, PlaylistData playlist, ObservableCollection<PlaylistData> playlists)
        {
            ArrayList contents = GetDraggedContents(e);
            if (contents == null || contents.Count == 0 || playlist == null || trayIsSelected || Editor == null)
            {
                return false;
            }
            e.Handled = true;
            ListView listView = sender as ListView;
            if (playlist.ContentsData.Contains(contents[0] as MediaFileProperty))
            {
                // moved inside the playlist: to the item under the mouse, else to the end
                int to = playlist.ContentsData.Count - 1;
                ListViewItem target = listView == null ? null : FindParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (target != null)
                {
                    to = listView.ItemContainerGenerator.IndexFromContainer(target);
                }
                bool moved = false;
                foreach (MediaFileProperty content in contents)
                {
                    int from = playlist.ContentsData.IndexOf(content);
                    if (from >= 0 && from != to && to >= 0)
                    {
                        moved |= Editor.SortMediaFile(playlist, from, to);
                    }
                }
                return moved;
            }
            if (ShowErrorContentReachLimit(playlist))
            {
                return false;
            }
            return Editor.AddMediaFile(contents, playlist, true) == SourceAddError.None;
        }

        public void OnDragOverListBoxItem(ListBoxItem item, ListBox listBox, DragEventArgs e, PlaylistData selectedPlaylist)
        {
            PlaylistData target = item == null ? null : item.DataContext as PlaylistData;
            ArrayList contents = GetDraggedContents(e);
            bool canDrop = target != null && (e.Data.GetDataPresent(DataFormats.FileDrop) || (contents != null && target != selectedPlaylist));
            if (e.Data.GetDataPresent(DragPlaylistFormat))
            {
                // a playlist moves only within its own list
                canDrop = target != null && !target.IsAddModel && listBox != null && listBox.Items.Contains(e.Data.GetData(DragPlaylistFormat));
            }
            else if (canDrop && contents != null && contents.Count > 0)
            {
                MediaFileProperty first = contents[0] as MediaFileProperty;
                canDrop = first != null && (target.Type == first.Type || target.Type == FileType.FILE_TYPE_UNKNOWN);
            }
            if (m_DragOverItem != item)
            {
                OnDragLeaveListBoxItem(m_DragOverItem);
                m_DragOverItem = canDrop ? item : null;
                if (m_DragOverItem != null)
                {
                    m_DragOverItem.BorderBrush = SystemColors.HighlightBrush;
                }
            }
            SetDropEffect(e, canDrop);
        }

        public void OnDragLeaveListBoxItem(ListBoxItem item)
        {
            if (item != null)
            {
                item.ClearValue(Control.BorderBrushProperty);
            }
            if (item == m_DragOverItem)
            {
                m_DragOverItem = null;
            }
        }

        /// <summary>
        /// Contents dropped on a playlist of the list box are added to it (and, without Ctrl,
        /// taken out of the playlist they came from); isRefresh tells whether the list view must
        /// be filled again.
        /// </summary>
        public void OnDropOnListBoxItem(ListBoxItem item, PlaylistData selectedPlaylist, ListView listView, ListBox listBox, ref bool isRefresh)
        {
            isRefresh = false;
            PlaylistData target = item == null ? null : item.DataContext as PlaylistData;
            OnDragLeaveListBoxItem(item);
            if (m_DraggedPlaylist != null)
            {
                // a playlist dropped on another of its list takes that one's place
                int from = listBox == null ? -1 : listBox.Items.IndexOf(m_DraggedPlaylist);
                int to = listBox == null || target == null ? -1 : listBox.Items.IndexOf(target);
                if (Editor != null && from >= 0 && to >= 0 && from != to && !target.IsAddModel)
                {
                    isRefresh = Editor.SortPlaylist(target.Type, from, to);
                }
                return;
            }
            if (target == null || Editor == null || ListViewSelectedItems.Count == 0 || target == selectedPlaylist)
            {
                return;
            }
            if (ShowErrorContentReachLimit(target))
            {
                return;
            }
            ArrayList contents = new ArrayList(ListViewSelectedItems);
            if (Editor.AddMediaFile(contents, target, true) != SourceAddError.None)
            {
                return;
            }
            if (IsMoveContent && !IsShiftDown && selectedPlaylist != null)
            {
                Editor.DeleteMediaFile(contents, selectedPlaylist);
                isRefresh = true;
            }
        }

        /// <summary>Dragging over the menu area of the list scrolls nothing and drops nothing.</summary>
        public void OnMenuControlArea(DragEventArgs e, ListView listView, bool trayIsSelected, bool isBDJ, PlaylistData selectedPlaylist)
        {
            SetDropEffect(e, false);
            SetDragContentStateOff(listView);
        }

        /// <summary>Dragging over the playlist area: contents may only be dropped on a playlist item.</summary>
        public void OnLeftMenuControlArea(DragEventArgs e, ListBox videoListBox, ListBox pictureListBox, ListBox bdjListBox, ListBox onlineListBox)
        {
            SetDropEffect(e, false);
        }

        public void OnGridSplitterMenuControlArea(DragEventArgs e)
        {
            SetDropEffect(e, false);
        }
        #endregion
    }
}
