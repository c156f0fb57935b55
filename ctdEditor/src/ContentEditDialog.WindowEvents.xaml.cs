/*
 * Handles window, mouse, keyboard and menu events for a dialog that shows video and picture
 * playlists in two list boxes (VideolstGroup, PicturelstGroup) and, in lstImageView, either the
 * contents of the selected playlist or the contents tray. Most handlers forward to
 * m_ContentEditBase and pass whether a playlist name text box or a list-area edit box is being
 * edited, so clicks can be ignored while a rename is in progress. Shared fields such as
 * m_TrayIsSelected, m_SelectedPlayList and the two playlist-selected flags record which view is
 * showing, and FromPlaylistToContentsTray resets them together. Prepares obtains the logic
 * interfaces, starts the thumbnail manager, hooks undo/redo and attaches the remaining handlers,
 * and later handlers call through m_editor and m_TemujinBaseUI. Rename checks and visual-tree
 * helpers find the selected playlist's text box, which decides whether mouse events pass through
 * during editing.
 */
using Bravenia.Model;
namespace Bravenia.UI.Base
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Xml.Serialization;
    using Microsoft.Windows.Themes;
    using Bravenia.Logic;
    using Bravenia.Logic.TemujinApp;
    using Temujin.Model;
    using Bravenia.UI.ctdeControl;
    using Bravenia.UI.ctdeDefinition;
    using Bravenia.UI.ResourceLoad;
    using Bravenia.Utility;

    /// <summary>
    /// ContentEditDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI
    {
        #region Propertys
        /// <summary>
        /// Wraps m_DiscSpaceBorder. Prepares paints this border into DiscSpaceDisplayerBorder
        /// through a VisualBrush and follows its size changes.
        /// </summary>
        public Border DiscSpaceBorder
        {
            get
            {
                return m_DiscSpaceBorder;
            }
            set
            {
                m_DiscSpaceBorder = value;
            }
        }
        #endregion
        #region "General Functions"
        /// <summary>
        /// Called after file added complete.
        /// </summary>
        /// <param name="playlistName">playlistName</param>
        /// <param name="addedContentType">addType</param>
        public void ShowPlaylistAfterFileAddFinish(string playlistName, FileType addedContentType)
        {
            // While m_NeedKeepSelection is set, the next completed add leaves the current view
            // alone and clears the flag, so exactly one refresh is skipped.
            if (m_NeedKeepSelection)
            {
                m_NeedKeepSelection = false;
                return;
            }

            // Only movie and picture adds refresh the view, and each looks up the playlist name in
            // the list box for its type. Any other FileType changes nothing.
            if (addedContentType == FileType.movie)
            {
                m_ContentEditBase.ShowCurrentPlayList(this.VideolstGroup, playlistName, lstImageView);
            }
            else if (addedContentType == FileType.picture)
            {
                m_ContentEditBase.ShowCurrentPlayList(this.PicturelstGroup, playlistName, lstImageView);
            }
        }
        #endregion

        #region "Event Functions"
        /// <summary>
        /// When the item container is loaded, will call the function to handle the Virtualize.
        /// </summary>
        /// <param name="sender">send source</param>
        /// <param name="e">event args</param>
        private void OnItemContainerLoaded(object sender, EventArgs e)
        {
            // When the sender is not a VirtualizingWrapPanel, _wrapPanel becomes null and no
            // cleanup handler is attached, but the base handler below still runs.
            _wrapPanel = sender as VirtualizingWrapPanel;

            if (_wrapPanel != null)
            {
                _wrapPanel.CleanUpPanelChildHappened += new CleanUpPanelChildEventHandler(OnPanenCleanUpChild);
            }

            m_ContentEditBase.OnItemContainerLoaded(sender, e);
        }

        /// <summary>
        /// When the mouse down, select the item to be highlighted.
        /// </summary>
        /// <param name="sender">send source</param>
        /// <param name="e">event args</param>
        private void OnPreviewMouseDown(object sender, MouseEventArgs e)
        {
            // The combined flag tells the base handler that a rename is active in either the
            // playlist name text box or the list-area edit box.
            m_ContentEditBase.OnPreviewMouseDown(sender, e, lstImageView, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
        }

        /// <summary>
        /// When the left buttom down in the listview area, judge which PlaylistItem is selected,
        /// and when exists a PlaylistItem selected, to show all contents related to the
        /// selected PlaylistItem.
        /// </summary>
        /// <param name="sender">send source</param>
        /// <param name="e">event args</param>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_ContentEditBase.OnMouseLeftButtonDown(sender, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
        }

        private void OnMouseEnterTray(object sender, EventArgs e)
        {
            // The tray highlight appears on hover. OnMouseLeaveTray hides it only when the tray is
            // not the selected view.
            TrayStyle.Visibility = Visibility.Visible;
        }

        private void OnMouseLeaveTray(object sender, EventArgs e)
        {
            if (m_TrayIsSelected == false)
            {
                TrayStyle.Visibility = Visibility.Hidden;
            }
        }

        private void OnMouseLeftUpTray(object sender, EventArgs e)
        {
            // Clicking the tray while it is already the shown view does nothing, so the tray
            // contents are not bound a second time.
            if (m_TrayIsSelected)
            {
                return;
            }

            FromPlaylistToContentsTray();
        }

        /// <summary>
        /// Switches the content view from a playlist to the contents tray. It clears both playlist
        /// selections and their flags, resets sorting, disables playlist-only menu items and the
        /// play button, then binds lstImageView to m_TrayDataCollection.
        /// </summary>
        public void FromPlaylistToContentsTray()
        {
            TrayStyle.Visibility = Visibility.Visible;
            m_TrayIsSelected = true;
            this.VideolstGroup.SelectedItem = null;
            this.PicturelstGroup.SelectedItem = null;
            this.m_PicturePlayListIsSelected = false;
            this.m_VideoPlaylistIsSelected = false;

            // In tray mode there is no current playlist, so m_SelectedPlayList is cleared together
            // with the list box selections.
            m_SelectedPlayList = null;

            this.SortComboBox.SelectedItem = this.SortMenu;
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeletePlay, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayPlay, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SlideShowplay, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RelatedCommand, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.TemplateplayCommand, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.AddTitleCommand, false);
            this.PlayListPlay.IsEnabled = false;
            this.SetMenuOrderEnableState(false);

            m_selectFreeze = true;

            // The old item source is detached first so its items are no longer referenced by the
            // view, and GC.Collect then forces a collection before the new binding is made.
            this.lstImageView.ItemsSource = null;
            System.GC.Collect();
            // Collections with more than 500 items go through ListViewControler.BindlargeData,
            // with 500 as its last argument. For example, 501 items take this path and 500 items
            // take the direct binding below. If no controller is returned, nothing is bound and
            // lstImageView stays empty.
            if (m_TrayDataCollection.Count > 500)
            {
                ListViewControler controler = ListViewControler.GetListViewControler();
                if (controler != null)
                {
                    controler.BindlargeData(lstImageView, m_TrayDataCollection, this, ((ContentEditBase)m_ContentEditBase).ImageMode, 500);
                }
            }
            else
            {
                // On the direct path, each item's PlayModel is set to the current ImageMode before
                // binding, and BindDataCompleted runs afterwards. The large-data path does not
                // call it here.
                foreach (MediaFileProperty meidaFile in m_TrayDataCollection)
                {
                    meidaFile.PlayModel = ((ContentEditBase)m_ContentEditBase).ImageMode;
                }

                lstImageView.ItemsSource = m_TrayDataCollection;
                BindDataCompleted();
            }

            this.Cursor = Cursors.Arrow;
        }

        private void PreLeftDownOnListBox(object sender, EventArgs e)
        {
            PLListBox myListBox = sender as PLListBox;
            // Any sender other than VideolstGroup, including null or a non-PLListBox, is handled
            // as the picture list.
            if (myListBox == this.VideolstGroup)
            {
                m_ContentEditBase.PreviewMouseLeftDownOnListBox(this.VideolstGroup);
            }
            else
            {
                m_ContentEditBase.PreviewMouseLeftDownOnListBox(this.PicturelstGroup);
            }
        }

        private void MouseEnterListItem(object sender, EventArgs e)
        {
            // Both hover handlers pass the same style key, and the boolean decides whether the
            // mouse-over color is applied or removed.
            m_ContentEditBase.SetItemMouseOverColor(sender, "MouseEnterStyle", true);
        }

        private void MouseLeaveListItem(object sender, EventArgs e)
        {
            m_ContentEditBase.SetItemMouseOverColor(sender, "MouseEnterStyle", false);
        }
        /// <summary>
        /// Switch the comboboxs to default status.
        /// </summary>
        public void SetComboBoxDefault()
        {
            // The video list is checked before the picture list, so only one selected playlist has
            // its sort type set to userDefine.
            this.SortComboBox.SelectedItem = this.SortMenu;
            PlaylistData playlist = null;
            if (this.VideolstGroup.SelectedItem != null)
            {
                playlist = this.VideolstGroup.SelectedItem as PlaylistData;
                playlist.SType = SortType.userDefine;
            }
            else if (this.PicturelstGroup.SelectedItem != null)
            {
                playlist = this.PicturelstGroup.SelectedItem as PlaylistData;
                playlist.SType = SortType.userDefine;
            }

            // The editor's auto sort type is set to userDefine even when neither list has a
            // selection.
            m_editor.SetAutoSortType(SortType.userDefine);
        }

        private void OnWrapPanelSizeChanged(object sender, EventArgs e)
        {
            m_ContentEditBase.OnWrapPanelSizeChanged(sender, lstImageView);
        }

        public void RefreshThumbnail()
        {
            // Thumbnails are requested for the whole index range of the selected playlist. For
            // example, 10 contents give the range 0 to 9.
            if (this.VideolstGroup.SelectedIndex != -1 || this.PicturelstGroup.SelectedIndex != -1)
            {
                m_editor.GetImageThumbnail(this.m_SelectedPlayList, 0, this.m_SelectedPlayList.ContentsData.Count - 1);
            }

            // The tray request passes a null playlist and covers every tray item. It is a separate
            // check, so both requests run if a playlist index and the tray flag are set at the
            // same time.
            if (m_TrayIsSelected == true)
            {
                m_editor.GetImageThumbnail(null, 0, this.m_TrayDataCollection.Count - 1);
            }
        }
        internal void SetWindowTitle(string projectName, bool isAddMode)
        {
            isAddMode = false;

            if (this.m_TemujinBaseUI.BaseUIStartupType == StartAppType.CreateProject)
            {
                isAddMode = true;
            }

            string resultTitle = string.Empty;

            // The title changes only when the project name is non-empty and the loaded
            // TITLE_NORMAL string is also non-empty. Otherwise the current title is kept. The
            // project name itself is not placed in the title.
            if (!string.IsNullOrEmpty(projectName))
            {
                resultTitle = m_stringLoader.GetString(TITLE_NORMAL);
            }

            if (!string.IsNullOrEmpty(resultTitle))
            {
                this.Title = resultTitle;
            }
        }

        private void OnPlaylistAutoAddButtonLeftDown(object sender, EventArgs e)
        {
            // Exceptions from EventClustering are swallowed so that a failed auto-add does not
            // escape the mouse handler.
            try
            {
                EventClustering(false);
            }
            catch
            {
            }
        }

        private void OnMouseLeftButtonDownMainUI(object sender, MouseEventArgs e)
        {
            // While the selected playlist's name is being edited and the mouse is over that
            // playlist item, the click is consumed unless it lands on the visible text box, which
            // keeps the edit active. Any other click commits the pending name through
            // UpdateEditPlayListName.
            if (IsMouseOverCurSelectedPlaylistItem() && m_IsTextBoxEditing)
            {
                TextBox curSelectedPlaylistTextbox = FindSpecElementInSpecControl<TextBox>(GetCurSelectedPlaylistItem());
                if (!(curSelectedPlaylistTextbox != null && (curSelectedPlaylistTextbox is TextBox) && m_ContentEditBase.IsMouseOverItem(curSelectedPlaylistTextbox)))
                {
                    e.Handled = true;
                }
            }
            else
            {
                UpdateEditPlayListName();
            }

            // The two flags record whether this click landed in a playlist list or in the content
            // list view. Each is set from the mouse-position flags on every left click.
            if (m_MouseIsInPictureList || m_MouseIsInVideoList)
            {//mouseleftbut press playlistgroup
                m_playlistDelete = true;
            }
            else
            {
                m_playlistDelete = false;
            }

            if (m_MouseIsInListview)
            {
                m_contentDelete = true;
            }
            else
            {
                m_contentDelete = false;
            }
        }
        private void OnClickUndo(object sender, RoutedEventArgs e)
        {
            Undo();
        }

        private void OnClickRedo(object sender, RoutedEventArgs e)
        {
            Redo();
        }

        private void OnClickCut(object sender, RoutedEventArgs e)
        {
            // Cut only acts while no name is being edited.
            if (!m_IsTextBoxEditing && !m_EditBoxOfListAreaIsEditing)
            {
                OnContentsCut();
            }
        }

        private void OnClickCopy(object sender, RoutedEventArgs e)
        {
            OnContentsCopy();
        }

        private void OnClickPaste(object sender, RoutedEventArgs e)
        {
            OnContentsPaste();
        }

        private void OnClickSelectAll(object sender, RoutedEventArgs e)
        {
            // do nothing
        }

        private void OnPressDeleteAccessKey(object sender, RoutedEventArgs e)
        {
            OnDeletePlayListOrContent();
        }

        private void RenamePlaylistItem(object sender, RoutedEventArgs e)
        {
            OnPlayListItemRename(true);
        }

        private void OnTextEditPreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void OnClickOKButton(object sender, RoutedEventArgs e)
        {
            // The failed name check only marks the click as handled. Close is still called
            // afterwards.
            if (!IsPlaylistNameVaid())
                e.Handled = true;

            this.Close();
        }

        private void OnMouseLeftButtonDownListView(object sender, RoutedEventArgs e)
        {
            if (lstImageView != null)
            {
                // Focus moves to the list view first. The base left-down handler then runs only
                // for clicks on empty space, not for clicks on an item.
                lstImageView.Focus();

                if (ContentEditBase.IsMouseOverNoItemArea(lstImageView, e))
                {
                    m_ContentEditBase.OnMouseLeftButtonDown(lstImageView, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
                }
            }
        }

        private void OnPreviewMouseDownListView(object sender, RoutedEventArgs e)
        {
            // Prepares registers this handler with handledEventsToo set, so it still runs after an
            // item has marked the event handled. The arguments are cast to MouseButtonEventArgs
            // for the base handler.
            m_ContentEditBase.OnPreviewMouseDown(lstImageView, e as MouseButtonEventArgs, lstImageView, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
        }

        private void OnLoadedListView(object sender, RoutedEventArgs e)
        {
            m_ContentEditBase.OnItemContainerLoaded(lstImageView, e);
        }

        private void OnClosingMainWindow(object sender, CancelEventArgs e)
        {
            try
            {
                // An invalid playlist name cancels closing, but the window position is saved in
                // either case. Any exception is swallowed, so the close goes ahead unless the name
                // check already cancelled it.
                if (!IsPlaylistNameVaid())
                    e.Cancel = true;

                WindowPositionManager.Save(this, PelvovanProject.videoEdit, TemujinModule.ContentEditDialog);
            }
            catch (Exception)
            {
                // donothing
            }
        }
        #endregion

        #region "VirutalMode Functions"
        void OnPanenCleanUpChild(Control changeControl, int childIndex)
        {
        }

        private void OnLoadedThumbnailImage(object sender, RoutedEventArgs e)
        {
            // Thumbnails are loaded on demand: only when an item's visual loads and its
            // MediaFileProperty has no thumbnail yet. The item is marked visible before the
            // request to the ThumbnailMgr singleton, and items that already have a thumbnail are
            // left alone.
            Control image = sender as Control;

            if (image != null)
            {
                MediaFileProperty meidaFile = image.DataContext as MediaFileProperty;

                if (meidaFile != null)
                {
                    if (meidaFile.ThumbNail == null)
                    {
                        meidaFile.IsThumbnailVisible = true;

                        ThumbnailMgr.Instance.GetThumbnail(meidaFile);
                    }
                }
            }
        }

        /// <summary>
        /// Set the 3D value of the selected photo .
        /// </summary>
        /// <param name="sender">send source</param>
        /// <param name="e">event args</param>
        private void OnClickSet3D(object sender, RoutedEventArgs e)
        {
            // Side-by-side 3D is toggled only when the base reports the menu as enabled for the
            // current selection. The new setting is the opposite of the current check state, so a
            // checked selection is switched off.
            if (this.m_ContentEditBase != null)
            {
                bool isEnable = this.m_ContentEditBase.CheckToSbSMenuEnable(lstImageView);
                bool isChecked = false;

                if (isEnable)
                {
                    isChecked = this.m_ContentEditBase.CheckSbSMenuIsChecked(lstImageView);
                    this.m_ContentEditBase.SetContent2D3D(ThumbnailMgr.Instance, lstImageView, !isChecked);
                }
            }
        }

        private void OnRotateClockwise(object sender, ExecutedRoutedEventArgs e)
        {
            // Both rotation commands reuse the context-menu click handlers and pass the command
            // arguments as their event arguments.
            ContextMenuContentTurnRight_Click(sender, e);
        }

        private void OnRotateCounterClockwise(object sender, ExecutedRoutedEventArgs e)
        {
            ContextMenuContentTurnLeft_Click(sender, e);
        }
        #endregion

        #region "Feature handle Functions"
        private void OnPreMouseWheelNaviListBox(object sender, MouseWheelEventArgs e)
        {
            double newValue = this.PlaylistScrollViewer.VerticalOffset;

            if (this.PlaylistScrollViewer != null && e != null)
            {
                // Wheel-up gives a positive Delta, so subtracting it scrolls the playlist pane up.
                // For example, offset 300 and Delta 120 give 180.
                newValue = newValue - e.Delta;

                this.PlaylistScrollViewer.ScrollToVerticalOffset(newValue);
            }
        }
        private void LostKeyboardFocusPLTextBox(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void OnActivatedMainWindow(object sender, EventArgs e)
        {
            // Drops are re-enabled on activation only when the dialog is enabled. ShowMessageBox
            // also turns AllowDrop off and back on around a message box.
            if (IsDialogEnable)
            {
                this.AllowDrop = true;
            }
        }

        private void OnDeactivedMainWindow(object sender, EventArgs e)
        {
        }

        private void OnAccessKeyPressedSortLable(object sender, AccessKeyPressedEventArgs e)
        {
            // The access key opens the sort drop-down only when the window is active and the
            // drop-down is closed. The combo box is made focusable just for this, and
            // OnDropDownClosedSortComboBox makes it non-focusable again.
            if (this.SortComboBox != null && this.IsActive)
            {
                if (!this.SortComboBox.IsDropDownOpen)
                {
                    this.SortComboBox.Focusable = true;
                    this.SortComboBox.Focus();
                    this.SortComboBox.IsDropDownOpen = true;
                }
            }
        }

        private void OnDropDownClosedSortComboBox(object sender, EventArgs e)
        {
            if (this.SortComboBox != null)
            {
                this.SortComboBox.Focusable = false;

                // after sorting,if listview contain items,should focus on right list;
                if (this.lstImageView != null && this.lstImageView.Items.Count > 0)
                {
                    // When the list has items but no selection, the first item is selected so that
                    // there is an item to focus.
                    if (this.lstImageView.SelectedItems.Count == 0)
                    {
                        this.lstImageView.SelectedIndex = 0;
                    }

                    // ContainerFromItem returns null when the item's container has not been
                    // generated, and in that case focus is not moved.
                    ListViewItem lstViewItem = this.lstImageView.ItemContainerGenerator.ContainerFromItem(this.lstImageView.SelectedItem) as ListViewItem;

                    if (lstViewItem != null)
                    {
                        lstViewItem.Focus();
                    }
                }
                else
                {
                    // When the list view is empty, focus goes to the OK button instead.
                    this.OKButton.Focus();
                }
            }
        }

        private void OnDropDownOpenedSortComboBox(object sender, EventArgs e)
        {
            // When the first sort entry (index 0) is selected as the drop-down opens, focus moves
            // to the SortByTakenTime entry.
            if (this.SortComboBox != null && this.SortComboBox.SelectedIndex == 0 && SortByTakenTime != null)
            {
                SortByTakenTime.Focus();
            }
        }

        private void OnPreMouseRightDownNaviListBox(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnPreviewKeyDownVideoPlaylistTogBtn(object sender, KeyEventArgs e)
        {
            // Only single, non-repeated key presses with no modifiers are handled, and only when
            // the video list has items. Right checks the toggle and Left unchecks it. Up and Down
            // are consumed without effect, so arrow keys never move focus from the toggle.
            if (this.VideoListToggleBtn != null && this.VideolstGroup != null && this.VideolstGroup.Items.Count > 0)
            {
                if (!e.IsRepeat && e.IsDown && e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    switch (e.Key)
                    {
                        case Key.Right:
                            e.Handled = true;
                            this.VideoListToggleBtn.IsChecked = true;
                            break;

                        case Key.Left:
                            e.Handled = true;
                            this.VideoListToggleBtn.IsChecked = false;
                            break;

                        case Key.Up:
                            e.Handled = true;
                            break;

                        case Key.Down:
                            e.Handled = true;
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        private void OnPreviewKeyDownPhotoPlaylistTogBtn(object sender, KeyEventArgs e)
        {
            // Same key handling as the video toggle, applied to the picture list toggle and its
            // list.
            if (this.PictureListToggleBtn != null && this.PicturelstGroup != null && this.PicturelstGroup.Items.Count > 0)
            {
                if (!e.IsRepeat && e.IsDown && e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    switch (e.Key)
                    {
                        case Key.Right:
                            e.Handled = true;
                            this.PictureListToggleBtn.IsChecked = true;
                            break;

                        case Key.Left:
                            e.Handled = true;
                            this.PictureListToggleBtn.IsChecked = false;
                            break;

                        case Key.Up:
                            e.Handled = true;
                            break;

                        case Key.Down:
                            e.Handled = true;
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        private void OnPreMouseRightButtonUpMainUI(object sender, MouseButtonEventArgs e)
        {
            // Uses the same rule as the left button: during a name edit, right-button-up events
            // over the selected playlist item are consumed unless they are over its text box.
            // Unlike the button-down handler, this one never commits the name.
            if (IsMouseOverCurSelectedPlaylistItem() && m_IsTextBoxEditing)
            {
                TextBox curSelectedPlaylistTextbox = FindSpecElementInSpecControl<TextBox>(GetCurSelectedPlaylistItem());

                if (curSelectedPlaylistTextbox != null && (curSelectedPlaylistTextbox is TextBox) && m_ContentEditBase.IsMouseOverItem(curSelectedPlaylistTextbox))
                {
                    // do nothing.
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        private void OnPreMouseRightButtonDownMainUI(object sender, MouseButtonEventArgs e)
        {
            if (IsMouseOverCurSelectedPlaylistItem() && m_IsTextBoxEditing)
            {
                TextBox curSelectedPlaylistTextbox = FindSpecElementInSpecControl<TextBox>(GetCurSelectedPlaylistItem());

                if (curSelectedPlaylistTextbox != null && (curSelectedPlaylistTextbox is TextBox) && m_ContentEditBase.IsMouseOverItem(curSelectedPlaylistTextbox))
                {
                    // do nothing.
                }
                else
                {
                    e.Handled = true;
                }
            }
            else
            {
                // A right-button press anywhere else commits the pending playlist name, just as a
                // left click does.
                UpdateEditPlayListName();
            }
        }

        private void DiscSpaceBorder_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.DiscSpaceDisplayerBorder != null && this.DiscSpaceBorder != null)
            {
                // Keeps the displayer the same size as the border. The VisualBrush set up in
                // Prepares uses Stretch.None, so it draws the border at its natural size.
                this.DiscSpaceDisplayerBorder.Height = this.DiscSpaceBorder.ActualHeight;
                this.DiscSpaceDisplayerBorder.Width = this.DiscSpaceBorder.ActualWidth;
            }
        }
        #endregion

        #region "Functions"
        /// <summary>
        /// Runs the setup steps in order: list style, app instance and initialization, editor
        /// interface, thumbnail manager, undo/redo, base-UI events, disc-space brush, list view and
        /// sort handlers, and finally TitleDuration.
        /// </summary>
        private void Prepares()
        {
            // init and save list style
            SetListViewStyle(DisplayModel.ListModel);

            if (m_TemujinApp == null)
            {
                m_TemujinApp = TemujinEntrance.GetTJApp();
            }

            // Initialize is called only when the shared app instance is not yet initialized.
            if (!m_TemujinApp.IsInitialize())
            {
                m_TemujinApp.Initialize();
            }

            // get content edit logic interface.
            if (m_editor == null)
            {
                // The editor interface is fetched and passed to SetLogicInterface only when
                // m_editor is not already set.
                m_editor = m_TemujinApp.GetContentsEditorInterface();
                this.SetLogicInterface(m_editor);
            }

            ThumbnailMgr.Instance.Initialize(m_TemujinApp);

            this.SetUndoRedoInterface(m_TemujinApp.GetUndoRedoInterface());

            // The undo-enable and dialog-enable events are subscribed only when a base UI is
            // present.
            if (m_TemujinBaseUI != null)
            {
                m_TemujinBaseUI.IsUndoEnableChangedEvent += new IsUndoEnableChanged(OnIsUndoEnableChanged);
                m_TemujinBaseUI.EnableDialogChanged += new EnableDialogChangedEventHandler(OnEnableDialogChanged);
            }
            
            if (this.DiscSpaceBorder != null)
            {
                // The VisualBrush renders the live DiscSpaceBorder, so the displayer shows its
                // current appearance. TileMode.None and Stretch.None draw it once at its original
                // size, which is why the displayer's size is matched here and in
                // DiscSpaceBorder_SizeChanged.
                VisualBrush discSpaceBrush = new VisualBrush(DiscSpaceBorder);

                // DiscSpaceBorder is dyanic, so we need modify the apperance now!
                discSpaceBrush.TileMode = TileMode.None;
                discSpaceBrush.Stretch = Stretch.None;

                this.DiscSpaceDisplayerBorder.Height = this.DiscSpaceBorder.ActualHeight;
                this.DiscSpaceDisplayerBorder.Width = this.DiscSpaceBorder.ActualWidth;

                this.DiscSpaceBorder.SizeChanged += new SizeChangedEventHandler(DiscSpaceBorder_SizeChanged);

                this.DiscSpaceDisplayerBorder.Background = discSpaceBrush;
            }
            
            if (lstImageView != null)
            {
                // Passing true as handledEventsToo lets these list view handlers receive mouse
                // events that child items have already marked handled.
                this.lstImageView.AddHandler(MouseLeftButtonDownEvent, new RoutedEventHandler(OnMouseLeftButtonDownListView), true);
                this.lstImageView.AddHandler(PreviewMouseDownEvent, new RoutedEventHandler(OnPreviewMouseDownListView), true);
            }

            if (this.SortComboBox != null)
            {
                this.SortComboBox.DropDownClosed += new EventHandler(OnDropDownClosedSortComboBox);
                this.SortComboBox.DropDownOpened += new EventHandler(OnDropDownOpenedSortComboBox);
            }
            

            TitleDuration();
        }

        private void OnIsUndoEnableChanged(bool isUndoEnable)
        {
            this.UndoButton.IsEnabled = isUndoEnable;
        }
       



        /// <summary>
        /// Returns Succeed when no playlist is selected, the name equals OldName, there is no
        /// editor, or RenamePlaylist returns 1. It returns Empty for an empty name and Existed for
        /// any other rename result. Any exception leaves the result as Succeed.
        /// </summary>
        private RenameResult JudgeIsNameOfPlaylistTextBoxValid()
        {
            RenameResult isTextBoxValid = RenameResult.Succeed;

            try
            {
                PLListBox currentListBox = ReturnCurrentListBox();

                PlaylistData selectdPlaylist = null;

                if (currentListBox != null)
                {
                    if (currentListBox.SelectedItem != null)
                    {
                        selectdPlaylist = currentListBox.SelectedItem as PlaylistData;
                    }
                }

                if (selectdPlaylist != null)
                {
                    if (string.IsNullOrEmpty(selectdPlaylist.Name))
                    {
                        isTextBoxValid = RenameResult.Empty;
                    }
                    else if (0 == String.Compare(selectdPlaylist.OldName, selectdPlaylist.Name))
                    {
                        isTextBoxValid = RenameResult.Succeed;
                    }
                    else if (m_editor != null)
                    {
                        // Only a return value of 1 counts as success. For example, 0 or -1 both
                        // map to Existed.
                        int result = m_editor.RenamePlaylist(selectdPlaylist, null);

                        if (1 == result)
                        {
                            isTextBoxValid = RenameResult.Succeed;
                        }
                        else
                        {
                            isTextBoxValid = RenameResult.Existed;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // donothing
            }

            return isTextBoxValid;
        }

        /// <summary>
        /// Handles a failed rename result. For Empty, it restores the old name, hides the text box
        /// and records EmptyNameTab without showing a message. For Existed, it shows a message when
        /// a video or picture playlist is selected, restores the old name, then refocuses the name
        /// text box and selects its text so the user can retype.
        /// </summary>
        private void ShowRenameInvaidMessage(RenameResult info)
        {
            string textBoxContent = string.Empty;

            PlaylistData selectdPlaylist = CurrentPlaylistData();

            if (RenameResult.Empty == info)
            {
                if (selectdPlaylist != null)
                {
                    selectdPlaylist.Name = selectdPlaylist.OldName;
                    SetCurrentTextboxHide();
                    InvaidPlayNameResult = InvaidPlayNameType.EmptyNameTab;
                }
            }
            else if (RenameResult.Existed == info)
            {
                if (m_VideoPlaylistIsSelected)
                {
                    textBoxContent = m_stringLoader.GetString("DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ");
                }
                else if (m_PicturePlayListIsSelected)
                {
                    textBoxContent = m_stringLoader.GetString("DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ");
                }

                if (!string.IsNullOrEmpty(textBoxContent))
                {
                    ShowMessageBox(textBoxContent, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);

                    if (selectdPlaylist != null)
                    {
                        InvaidPlayNameResult = InvaidPlayNameType.ExistedNameNonTab;
                        selectdPlaylist.Name = selectdPlaylist.OldName;
                    }

                    // m_SelectedPlayList is also restored to its old name, in addition to the
                    // playlist taken from the list box selection.
                    m_SelectedPlayList.Name = m_SelectedPlayList.OldName;
                }

                PLListBoxItem selectListBoxItem = GetCurSelectedPlaylistItem();

                if (selectListBoxItem != null)
                {
                    TextBox inputTextBox = FindSpecElementInSpecControl<TextBox>(selectListBoxItem);

                    if (inputTextBox != null)
                    {
                        inputTextBox.Focus();
                        inputTextBox.SelectAll();
                    }
                }
            }
        }

        protected override void OnStateChanged(EventArgs e)
        {
            // The window state is synchronized before the base class raises StateChanged.
            SyncWindowStateMgr.SyncWindowState(this);
            base.OnStateChanged(e);
        }

        private MessageBoxResult ShowMessageBox(string messageContent, string title, MessageBoxButton buttonType, MessageBoxImage imageType)
        {
            // Drops are blocked while the modal message box is open. AllowDrop is set back to true
            // afterwards, whatever its value was before.
            this.AllowDrop = false;

            MessageBoxResult messageResult = m_TemujinBaseUI.ShowMessageBox(this, messageContent, title, buttonType, imageType);

            this.AllowDrop = true;

            return messageResult;
        }

        private PLListBox GetCurrentFocusedPlaylistBox()
        {
            PLListBox result = null;

            // The video list has priority. The result is null when neither list has a selection.
            if (this.VideolstGroup != null && this.VideolstGroup.SelectedIndex != -1)
            {
                result = this.VideolstGroup;
            }
            else if (this.PicturelstGroup != null && this.PicturelstGroup.SelectedIndex != -1)
            {
                result = this.PicturelstGroup;
            }

            return result;
        }

        /// <summary>
        /// Depth-first search through the visual tree. It returns the element itself when it is a
        /// visible T, otherwise the first match among its children in index order, or null when
        /// there is none. A hidden T is skipped, but its children are still searched.
        /// </summary>
        private T FindSpecElementInSpecControl<T>(DependencyObject sourceElement) where T : UIElement
        {
            if (sourceElement != null)
            {
                if (sourceElement is T && (sourceElement as UIElement).Visibility == Visibility.Visible)
                {
                    return sourceElement as T;
                }
                else
                {
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sourceElement); i++)
                    {
                        DependencyObject child = VisualTreeHelper.GetChild(sourceElement, i);

                        T tempElement = FindSpecElementInSpecControl<T>(child);

                        if (tempElement != null)
                        {
                            return tempElement;
                        }
                    }

                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        private PLListBoxItem GetCurSelectedPlaylistItem()
        {
            PLListBox curFocusPlaylistBox = GetCurrentFocusedPlaylistBox();

            Object curSelectedPlaylistObject = null;
            if(curFocusPlaylistBox != null)
            {
                curSelectedPlaylistObject = curFocusPlaylistBox.SelectedItem;
            }

            PLListBoxItem result = null;
            // The container is null when the list box has not generated one for the selected item.
            if (curSelectedPlaylistObject != null && curFocusPlaylistBox != null)
            {
                result = curFocusPlaylistBox.ItemContainerGenerator.ContainerFromItem(curSelectedPlaylistObject) as PLListBoxItem;
            }

            return result;
        }

        private bool IsMouseOverCurSelectedPlaylistItem()
        {
            bool result = false;

            PLListBoxItem curSelectedPlaylistItem = GetCurSelectedPlaylistItem();
            if (curSelectedPlaylistItem != null)
            {
                // Returns false when there is no selected playlist container.
                result = m_ContentEditBase.IsMouseOverItem(curSelectedPlaylistItem);
            }

            return result;
        }

        private void UpdatePlaylistBoxUI()
        {
            try
            {
                // Each non-empty playlist box has its items refreshed and its layout updated
                // immediately. Exceptions are ignored.
                if (this.PicturelstGroup != null && this.PicturelstGroup.Items.Count > 0)
                {
                    this.PicturelstGroup.Items.Refresh();
                    this.PicturelstGroup.UpdateLayout();
                }

                if (this.VideolstGroup != null && this.VideolstGroup.Items.Count > 0)
                {
                    this.VideolstGroup.Items.Refresh();
                    this.VideolstGroup.UpdateLayout();
                }
            }
            catch
            {

            }
        }

        private ScrollChrome FindPlaylistScrollChrome(ScrollViewer owner)
        {
            ScrollChrome scrollChome = null;

            if (owner != null)
            {
                // Returns the first visible ScrollChrome found under the scroll viewer, or null.
                scrollChome = FindSpecElementInSpecControl<ScrollChrome>(owner);
            }

            return scrollChome;
        }

        private void OnSizeChangedMainWindow(object sender, RoutedEventArgs e)
        {
        }

        private void OnIsVisiableChangedPlaylistScrollChrome(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isVisiableOld = (bool)e.OldValue;
            bool isVisiableNew = (bool)e.NewValue;

            // Only a change from hidden to visible refreshes the playlist boxes.
            if (isVisiableOld == false)
            {
                if (isVisiableNew == true)
                {
                    UpdatePlaylistBoxUI();
                }
            }
        }

        /// <summary>
        /// Returns all non-null playlists in the focused box, together with the indexes of the
        /// selected contents in lstImageView (in SelectedItems order) and, through the ref
        /// parameter, the selected playlist index. For example, selected items at positions 2 and 5
        /// give [2, 5]. When no playlist is selected, it returns null, sets selectedItemsIndex to
        /// null and leaves selectedPlaylistIndex unchanged.
        /// </summary>
        private List<PlaylistData> GetAllPlaylistData(ref int selectedPlaylistIndex, out List<int> selectedItemsIndex)
        {
            List<PlaylistData> resultPlaylist = null;
            selectedItemsIndex = null;

            PLListBox curFocusPlaylistBox = GetCurrentFocusedPlaylistBox();

            if (curFocusPlaylistBox != null && curFocusPlaylistBox.SelectedIndex != -1)
            {
                resultPlaylist = new List<PlaylistData>();

                foreach (PlaylistData playlistData in curFocusPlaylistBox.Items)
                {
                    if (playlistData != null)
                    {
                        resultPlaylist.Add(playlistData);
                    }
                }

                selectedItemsIndex = new List<int>();
                foreach (MediaFileProperty temp in this.lstImageView.SelectedItems)
                {
                    selectedItemsIndex.Add(this.lstImageView.Items.IndexOf(temp));
                }

                selectedPlaylistIndex = curFocusPlaylistBox.SelectedIndex;
            }

            return resultPlaylist;
        }
        #endregion
    }
}
