/*
 * Builds and handles the context menus, sort actions, rotation, rename and drag-related input for
 * the content edit dialog's list view and its playlist panes. Right-click handlers choose a menu
 * shape from the pane selection flags (tray, video playlist, picture playlist), set localized
 * headers, copy enabled states from the main window's matching menu items, and pass the menu to
 * m_ContentEditBase. Sort, rotate, rename and select-all actions read the same flags and look up
 * playlists by indexing m_VideoPlayListGroup or m_PicturePlayListGroup with the list box's
 * SelectedIndex. Opening an item menu turns off that item's tooltip, and the playlist menu also
 * marks the selected containers; the Closed handlers reverse both. Several handlers catch and drop
 * every exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Temujin.Model;
using Bravenia.UI.MessageDialog;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Bravenia.Model;
using Forms = System.Windows.Forms;
using WF = System.Windows.Forms;
using WM = System.Windows.Media;

namespace Bravenia.UI.Base
{
	/// <summary> ContentEditDialog 
	/// ListContent
	/// </summary>
	public partial class ContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI
	{
		#region Method

		#region Rotating picture
		/// <summary>
		/// Call by Contextmenu
		/// Rotate 90 degree anti-clockwise
		/// </summary>
		public void OnPictureLeftRotate()
		{
			// data stays null when neither playlist box has a selection, for example when only the
			// tray is in view, and PictureRotate then receives null as the playlist.
			PlaylistData data = null;
			if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
			{
				// Unknown and Tray selection types both resolve to the video playlist group; any
				// other type reads from the picture playlist group.
				if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType || m_playListSelect.PlayListType == ContentEditPlayListType.TrayType)
				{
					data = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
				}
				else
				{
					data = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
				}
			}
			// -90 is the anti-clockwise step; OnPictureRightRotate does the same lookup and
			// differs only by passing +90.
			m_ContentEditBase.PictureRotate(-90, lstImageView, data);
		}

		/// <summary>
		/// Rotate 90 degree clockwise
		/// Call by Contextmenu
		/// </summary>
		public void OnPictureRightRotate()
		{
			// Playlist lookup is identical to OnPictureLeftRotate so both directions act on the
			// same playlist context.
			PlaylistData data = null;
			if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
			{
				if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType || m_playListSelect.PlayListType == ContentEditPlayListType.TrayType)
				{
					data = m_VideoPlayListGroup[VideolstGroup.SelectedIndex];
				}
				else
				{
					data = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex];
				}
			}
			// Positive 90 turns clockwise; lstImageView and the resolved playlist (or null) are
			// passed alongside the angle.
			m_ContentEditBase.PictureRotate(90, lstImageView, data);
		}
		#endregion Rotating picture

		#region Content Sort
		/// <summary>
		/// Regener Content
		/// </summary>
		/// <param name="traySortType">TraySortType</param>
		/// <param name="sortType">SortType</param>
		private void ContentSort(TraySortType traySortType, SortType sortType)
		{
			// Every exception inside, whether from the message box, the editor sort or the combo
			// box update, is caught and dropped, so a failure shows no message and leaves whatever
			// state was set before the throw.
			try
			{
				bool isPlaylistSort = true; // default playlist sort
				PLListBox tmpCurrentPlaylistBox = GetCurrentFocusedPlaylistBox();
				// The confirmation is shown before the focused playlist is checked, so the user is
				// asked even when there is nothing to sort.
				MessageBoxResult result = ShowMessageBox(
						m_stringLoader.GetString(M_MESID_SEQUENCE_CONF),
						m_messageBoxTitle,
						MessageBoxButton.YesNo,
						MessageBoxImage.None);
				// Any answer other than Yes, including closing the dialog, turns the sort off; the
				// method still continues but changes nothing.
				if (MessageBoxResult.Yes != result)
				{
					isPlaylistSort = false; // cancel playlist sort
				}

				// Sorting needs a focused playlist box whose selected item is a PlaylistData;
				// otherwise nothing is changed.
				if (tmpCurrentPlaylistBox != null && tmpCurrentPlaylistBox.SelectedItem != null)
				{
					PlaylistData playList = tmpCurrentPlaylistBox.SelectedItem as PlaylistData;
					if (playList != null)
					{
						if (isPlaylistSort)
						{
							// SType is stored on the playlist before the editor reorders it, so
							// the recorded sort type and the resulting order match.
							playList.SType = sortType;
							m_editor.PlaylistContentsAutoSort(playList, sortType);

							// SortComboBox index 1 mirrors the taken-time sort and index 2 the
							// update-time sort; other sort types leave the combo box unchanged.
							switch (sortType)
							{
								case SortType.PlaylistInTraySortByTakenTime:
									SortComboBox.SelectedIndex = 1;
									break;

								case SortType.PlaylistInTraySortByUpdateTime:
									SortComboBox.SelectedIndex = 2;
									break;

								default:
									break;
							}
						}
					}
				}
			}
			catch
			{
				// none.
			}
		}
		#endregion Content Sort

		#region Eevnt
		/// <summary>
		/// Sort by date take
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">MouseButtonEventArgs</param>
		public void OnSortByTakenTime(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// m_CurrentComboBoxItem is set before ContentSort runs, so it records the chosen
				// item even when the user then declines the confirmation.
				m_CurrentComboBoxItem = SortByTakenTime;
				ContentSort(TraySortType.ByRecordedDate, SortType.PlaylistInTraySortByTakenTime);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Set Preview Mouse Up SortComboBox event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreviewMouseUpSortComboBox(object sender, RoutedEventArgs e)
		{
			// Marking the preview mouse-up as handled stops the routed event from reaching the
			// combo box's ordinary handlers.
			e.Handled = true;
		}

		/// <summary>
		/// Sort by date take
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">KeyEventArgs</param>
		private void OnPreKeyDownSortByTakenTime(object sender, KeyEventArgs e)
		{
			try
			{
				// Only a fresh Enter press with no modifier keys triggers the sort; held-key
				// repeats and Ctrl, Shift or Alt with Enter fall through unhandled.
				if (!e.IsRepeat && e.KeyboardDevice.Modifiers == ModifierKeys.None)
				{
					switch (e.Key)
					{
						case Key.Return:
							m_CurrentComboBoxItem = SortByTakenTime;
							ContentSort(TraySortType.ByRecordedDate, SortType.PlaylistInTraySortByTakenTime);
							// Handled is set only on the Enter path, so every other key keeps its
							// normal combo box behaviour.
							e.Handled = true;
							break;

						default:
							break;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sort by file name
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">RoutedEventArgs</param>
		public void OnSortByFileName(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Sort by Update time
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">MouseButtonEventArgs</param>
		public void OnSortByUpdateTime(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// Same flow as the taken-time handler, with the update-time sort and combo item.
				m_CurrentComboBoxItem = SortByUpdateTime;
				ContentSort(TraySortType.ByUpdateTime, SortType.PlaylistInTraySortByUpdateTime);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sort by Update time
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">KeyEventArgs</param>
		private void OnPreKeyDownSortByUpdateTime(object sender, KeyEventArgs e)
		{
			try
			{
				// Same key filter as the taken-time handler: a single unmodified Enter press.
				if (!e.IsRepeat && e.KeyboardDevice.Modifiers == ModifierKeys.None)
				{
					switch (e.Key)
					{
						case Key.Return:
							m_CurrentComboBoxItem = SortByUpdateTime;
							ContentSort(TraySortType.ByUpdateTime, SortType.PlaylistInTraySortByUpdateTime);
							e.Handled = true;
							break;

						default:
							break;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Select all item in the list
		/// </summary>
		public void OnSelecteAll()
		{
			// Each condition calls SelectAll on the same lstImageView, so when several hold the
			// result is still one select-all of that view; when none hold, nothing is selected.
			if (m_TrayIsSelected)
			{
				lstImageView.SelectAll();
			}
			if (VideolstGroup.SelectedItem != null)
			{
				lstImageView.SelectAll();
			}
			if (PicturelstGroup.SelectedItem != null)
			{
				lstImageView.SelectAll();
			}
		}

		/// <summary>
		/// Playlist rename click event and F2 key down event
		/// </summary>
		/// <param name="isF2">Is F2 key down event</param>
		public void OnPlayListItemRename(bool isF2)
		{
			// A selected picture playlist takes priority over a selected video playlist.
			if (m_PicturePlayListIsSelected)
			{
				// From the menu (isF2 false) rename starts directly; from F2 it starts only when
				// Selector.GetIsSelectionActive reports the playlist box holds keyboard selection,
				// so F2 pressed elsewhere does not rename.
				if (!isF2)
				{
					SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
				}
				else
				{
					if (Selector.GetIsSelectionActive(PicturelstGroup))
					{
						SetPlayListToRenameState(PicturelstGroup, m_PicturePlayListGroup);
					}
				}
			}
			else if (m_VideoPlaylistIsSelected)
			{
				if (!isF2)
				{
					SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
				}
				else
				{
					if (Selector.GetIsSelectionActive(VideolstGroup))
					{
						SetPlayListToRenameState(VideolstGroup, m_VideoPlayListGroup);
					}
				}
			}
		}

		/// <summary>
		/// Set playlist rename state
		/// </summary>
		private void SetPlayListToRenameState(PLListBox currentListBox, ObservableCollection<PlaylistData> currentDataList)
		{
			// Either argument being null ends the call with no state changed.
			if (currentListBox == null || currentDataList == null)
			{
				return;
			}
			if (currentListBox.SelectedItem != null)
			{
				PlaylistData theSelectedPlayList = currentListBox.SelectedItem as PlaylistData;
				// A selected entry with IsAddModel set is never put into rename state.
				if (theSelectedPlayList != null && theSelectedPlayList.IsAddModel)
				{
					return;
				}
			}
			// SelectedIndex is -1 when nothing is selected, which skips the rename.
			if (currentListBox.SelectedIndex >= 0)
			{
				// m_IsTextBoxEditing is set first; the right-click handlers in this class return
				// early while it is true, so no context menu opens during a rename.
				m_IsTextBoxEditing = true;
				// RefreshPlayList first puts every named entry of the selected group back to
				// display mode, so at most one entry shows its edit box afterwards.
				RefreshPlayList();

				// The list box index is used directly on the data collection, relying on the box's
				// items being in the same order as currentDataList.
				m_RenamePlaylistData = currentDataList[currentListBox.SelectedIndex];
				if (PlaylistScrollViewer != null)
				{
					PlaylistScrollViewer.ScrollToLeftEnd();
				}
				// The current name is kept in m_SavePlaylistName before the edit box becomes
				// visible.
				m_SavePlaylistName = m_RenamePlaylistData.Name;
				m_RenamePlaylistData.BoxIsVisible = System.Windows.Visibility.Visible;
				// UpdateLayout lays out the visibility change before the item source is refreshed.
				currentListBox.UpdateLayout();
				RefreshDataSource(currentListBox.ItemsSource);
				m_ContentEditBase.ResetUndoRedoState(UndoRedo);
				// The scroll chrome lookup and its IsVisibleChanged subscription run only while
				// _playlistAreaScrollChrome is still null, so once it is found later renames reuse
				// it and attach no second handler.
				if (_playlistAreaScrollChrome == null)
				{
					_playlistAreaScrollChrome = FindPlaylistScrollChrome(PlaylistScrollViewer);
					if (_playlistAreaScrollChrome != null)
					{
						_playlistAreaScrollChrome.IsVisibleChanged += OnIsVisiableChangedPlaylistScrollChrome;
					}
				}

				UpdatePlaylistBoxUI();
			}
		}

		/// <summary>
		/// Refresh Playlist State
		/// </summary>
		private void RefreshPlayList()
		{
			// Only the group whose box has a selection is reset, video checked first; each entry
			// with a non-empty name shows its block and hides its edit box.
			if (VideolstGroup.SelectedItem != null)
			{
				foreach (var item in m_VideoPlayListGroup)
				{
					// Null entries and entries with empty names are left as they are.
					if (item != null && !string.IsNullOrEmpty(item.Name))
					{
						item.BlockIsVisible = System.Windows.Visibility.Visible;
						item.BoxIsVisible = System.Windows.Visibility.Hidden;
					}
				}
				RefreshDataSource(VideolstGroup.ItemsSource);
			}
			else if (PicturelstGroup.SelectedItem != null)
			{
				foreach (var item in m_PicturePlayListGroup)
				{
					if (item != null && !string.IsNullOrEmpty(item.Name))
					{
						item.BlockIsVisible = System.Windows.Visibility.Visible;
						item.BoxIsVisible = System.Windows.Visibility.Hidden;
					}
				}
				RefreshDataSource(PicturelstGroup.ItemsSource);
			}
		}

		/// <summary>
		/// Add content to the selected list
		/// </summary>
		/// <param name="currentViewSelectedList">current List View Selected Items</param>
		private void ContentAddIntoSelectedList(ArrayList currentViewSelectedList)
		{
			// While m_selectFreeze is set, selections are not recorded at all.
			if (m_selectFreeze)
			{
				return;
			}
			// With no playlist selected the record defaults to TrayType and index 0, so every tray
			// selection shares one record.
			ContentEditPlayListType listType = ContentEditPlayListType.TrayType;
			int listIndex = 0;
			bool bContainSameSelectInfo = false;
			if (m_VideoPlaylistIsSelected)
			{
				listType = ContentEditPlayListType.VideoType;
				listIndex = VideolstGroup.SelectedIndex;
			}
			else if (m_PicturePlayListIsSelected)
			{
				listType = ContentEditPlayListType.PictureType;
				listIndex = PicturelstGroup.SelectedIndex;
			}
			else
			{
				listType = ContentEditPlayListType.TrayType;
			}

			// A match on both type and index updates that record and stops, so at most one record
			// per type and index pair is kept.
			for (int i = 0; i < m_playListSelectArray.Count; i++)
			{
				PlayListSelect thePlayListSelect = (PlayListSelect)m_playListSelectArray[i];
				if (thePlayListSelect.PlayListType == listType && thePlayListSelect.SelectPlayListNo == listIndex)
				{
					AddIntoArray(thePlayListSelect, currentViewSelectedList);
					bContainSameSelectInfo = true;
					break;
				}
			}

			// Example: the first selection in picture playlist 2 appends a new record
			// (PictureType, 2); the next call for the same playlist finds that record and replaces
			// its items instead of appending again.
			if (!bContainSameSelectInfo)
			{
				PlayListSelect thePlayListSelect = new PlayListSelect();
				thePlayListSelect.PlayListType = listType;
				thePlayListSelect.SelectPlayListNo = listIndex;
				AddIntoArray(thePlayListSelect, currentViewSelectedList);
				m_playListSelectArray.Add(thePlayListSelect);
			}
		}

		/// <summary>
		/// To implement adding items to view selected list correctly
		/// </summary>
		/// <param name="playListSelect">Specify the selected playlist class</param>
		/// <param name="currentViewSelectedList">current List View Selected Items</param>
		public void AddIntoArray(PlayListSelect playListSelect, ArrayList currentViewSelectedList)
		{
			// A null list clears both the shared ListViewSelectedItems and this record's items,
			// then returns.
			if (currentViewSelectedList == null)
			{
				m_ContentEditBase.ListViewSelectedItems.Clear();
				playListSelect.PlayListSelectArray.Clear();
				return;
			}
			// The record's list is cleared and refilled in order, so it ends up holding exactly
			// the references from currentViewSelectedList rather than a merge with older ones.
			playListSelect.PlayListSelectArray.Clear();
			for (int i = 0; i < currentViewSelectedList.Count; i++)
			{
				playListSelect.PlayListSelectArray.Add(currentViewSelectedList[i]);
			}
		}

		/// <summary>
		/// Create menu item for listview plus tray
		/// </summary>
		/// <param name="RightMenu">ContextMenu</param>
		private void CreatMenuOnListViewWithTray(ContextMenu RightMenu)
		{
			// Builds the menu for a right-click on an empty part of the tray view; fresh MenuItems
			// are created on every call.
			System.Windows.Controls.MenuItem ContentAdd = new MenuItem();
			System.Windows.Controls.MenuItem ContentAddFile = new MenuItem();
			System.Windows.Controls.MenuItem ContentAddFormDevice = new MenuItem();
			System.Windows.Controls.MenuItem ContentAddFormAlbum = new MenuItem();
			System.Windows.Controls.MenuItem ContentPaste = new MenuItem();
			System.Windows.Controls.MenuItem ContentSelectAll = new MenuItem();
			System.Windows.Controls.Separator RightMenuSplit1 = new Separator();

			System.Windows.Controls.Separator RightMenuSplit3 = new Separator();
			System.Windows.Controls.Separator RightMenuSplit4 = new Separator();

			ContentAdd.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT);
			ContentAddFile.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT_FILE);
			ContentAddFormDevice.Header = m_stringLoader.GetString(M_POPUP_ADD_CONTENT_FROM_DEVICE);
			ContentAddFormAlbum.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_Album);
			ContentPaste.Header = m_stringLoader.GetString("CTX_MENU_STR_202");
			ContentSelectAll.Header = m_stringLoader.GetString("CTX_MENU_STR_204");
			// Enabled states are copied from the main window's menu items once, when the menu is
			// built, and are not refreshed while it stays open.
			ContentAddFormDevice.IsEnabled = m_TemujinBaseUI.miImport.IsEnabled;
			// Paste is always disabled in the tray menu, whereas the playlist menu takes miPaste's
			// state.
			ContentPaste.IsEnabled = false;
			ContentAddFormAlbum.IsEnabled = m_TemujinBaseUI.miOnlineAlbum.IsEnabled;
			// The add submenu holds file and device entries, then a separator, then the album
			// entry.
			RightMenu.Items.Add(ContentAdd);
			ContentAdd.Items.Add(ContentAddFile);
			ContentAdd.Items.Add(ContentAddFormDevice);
			ContentAdd.Items.Add(RightMenuSplit4);
			ContentAdd.Items.Add(ContentAddFormAlbum);

			RightMenu.Items.Add(RightMenuSplit1);
			RightMenu.Items.Add(ContentPaste);

			RightMenu.Items.Add(RightMenuSplit3);
			RightMenu.Items.Add(ContentSelectAll);

			// Handlers are attached to the newly created items, so they do not pile up across
			// repeated right-clicks.
			ContentAddFile.Click += new RoutedEventHandler(ContextMenuContentAddFile_Click);
			ContentAddFormDevice.Click += new RoutedEventHandler(ContextMenuContentAddFromDevice_Click);
			ContentPaste.Click += new RoutedEventHandler(ContextMenuContentPaste_Click);
			ContentAddFormAlbum.Click += new RoutedEventHandler(ContextMenuContentAddFromAlbum_Click);
			ContentSelectAll.Click += new RoutedEventHandler(ContextMenuContentSelectAll_Click);
		}

		/// <summary>
		/// Create menu item for listview plus playlist
		/// </summary>
		/// <param name="RightMenu">ContextMenu</param>
		private void CreatMenuOnListViewWithPlaylist(ContextMenu RightMenu)
		{
			// Builds the menu for a right-click on an empty part of a playlist view, again with
			// new items each call.
			System.Windows.Controls.MenuItem ContentAdd = new MenuItem();
			System.Windows.Controls.MenuItem ContentAddFile = new MenuItem();
			System.Windows.Controls.MenuItem ContentAddFormDevice = new MenuItem();
			System.Windows.Controls.MenuItem ContentAddFormAlbum = new MenuItem();
			System.Windows.Controls.MenuItem ContentPlayList = new MenuItem();
			System.Windows.Controls.MenuItem ContentPaste = new MenuItem();
			System.Windows.Controls.MenuItem ContentSort = new MenuItem();
			System.Windows.Controls.MenuItem ContentSortByDateTaken = new MenuItem();
			System.Windows.Controls.MenuItem ContentSortByDateModify = new MenuItem();
			System.Windows.Controls.MenuItem ContentSelectAll = new MenuItem();
			System.Windows.Controls.Separator RightMenuSplit2 = new Separator();
			System.Windows.Controls.Separator RightMenuSplit5 = new Separator();

			ContentAdd.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT);
			ContentAddFile.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FILE);
			ContentAddFormDevice.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_DEVICE);
			ContentAddFormAlbum.Header = m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_Album);
			ContentPlayList.Header = m_stringLoader.GetString(M_POPUP_PL_PLAY_PLAYLIST);
			ContentPaste.Header = m_stringLoader.GetString("CTX_MENU_STR_202");
			ContentSort.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_CONTENT);
			ContentSortByDateTaken.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_BY_DATETAKEN);
			ContentSortByDateModify.Header = m_stringLoader.GetString(M_POPUP_PL_SORT_BY_DATEMODIFY);
			ContentSelectAll.Header = m_stringLoader.GetString("CTX_MENU_STR_204");
			// Each enabled state mirrors the corresponding main window or dialog control at the
			// moment the menu is built.
			ContentAddFormDevice.IsEnabled = m_TemujinBaseUI.miImport.IsEnabled;
			ContentPlayList.IsEnabled = PlayListPlay.IsEnabled;
			ContentPaste.IsEnabled = m_TemujinBaseUI.miPaste.IsEnabled;
			ContentSortByDateTaken.IsEnabled = m_TemujinBaseUI.miOrderByRecordDate.IsEnabled;
			ContentSortByDateModify.IsEnabled = m_TemujinBaseUI.miOrderByChangeDate.IsEnabled;
			ContentAddFormAlbum.IsEnabled = m_TemujinBaseUI.miOnlineAlbum.IsEnabled;
			// Select all is enabled only when the selected playlist has at least one content item.
			SetSelectAllMenuItemState(ContentSelectAll);

			// The finished menu shows paste, a sort submenu with the two date sorts, and select
			// all, separated by two separators.
			RightMenu.Items.Add(ContentPaste);
			RightMenu.Items.Add(RightMenuSplit2);
			RightMenu.Items.Add(ContentSort);
			ContentSort.Items.Add(ContentSortByDateTaken);
			ContentSort.Items.Add(ContentSortByDateModify);
			RightMenu.Items.Add(RightMenuSplit5);
			RightMenu.Items.Add(ContentSelectAll);

			ContentAddFile.Click += new RoutedEventHandler(ContextMenuContentAddFile_Click);
			ContentAddFormDevice.Click += new RoutedEventHandler(ContextMenuContentAddFromDevice_Click);
			ContentAddFormAlbum.Click += new RoutedEventHandler(ContextMenuContentAddFromAlbum_Click);
			ContentPlayList.Click += new RoutedEventHandler(ContextMenuContentPlayList_Click);
			ContentPaste.Click += new RoutedEventHandler(ContextMenuContentPaste_Click);
			ContentSortByDateTaken.Click += new RoutedEventHandler(ContextMenuContentDateTaken_Click);
			ContentSortByDateModify.Click += new RoutedEventHandler(ContextMenuContentDateModified_Click);
			ContentSelectAll.Click += new RoutedEventHandler(ContextMenuContentSelectAll_Click);
		}

		/// <summary>
		/// To set menu item select all state for listview plus playlist
		/// </summary>
		/// <param name="ContentSelectAll">MenuItem contendSelectAll</param>
		private void SetSelectAllMenuItemState(MenuItem ContentSelectAll)
		{
			// A null playlist or null ContentsData leaves the flag false; for example a playlist
			// with 3 items enables select all and one with 0 disables it.
			bool bIsContentExist = false;
			if (m_SelectedPlayList != null)
			{
				if (m_SelectedPlayList.ContentsData != null)
				{
					if (m_SelectedPlayList.ContentsData.Count > 0)
					{
						bIsContentExist = true;
					}
					else
					{
						bIsContentExist = false;
					}
				}
			}
			ContentSelectAll.IsEnabled = bIsContentExist;
		}

		/// <summary>
		/// CreateMenuOnListView and Complete
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">MouseButtonEventArgs</param>
		private void OnMouseRightButtonUpOnListView(object sender, EventArgs e)
		{
			// A right-click that lands on the list view's scroll bar opens no menu.
			if (ContentEditBase.IsMouseOverListViewScrollBar(lstImageView, e))
			{
				return;
			}

			MaterialListView materialListView = sender as MaterialListView;
			// This menu is for empty-area clicks: it returns while a rename is in progress, when
			// sender is not a MaterialListView, or when any item is selected.
			if (m_IsTextBoxEditing || materialListView == null || materialListView.SelectedItems.Count > 0)
			{
				return;
			}

			// Both menus are created on every call, but only the one matching the selection flags
			// is filled and assigned.
			ContextMenu RightMenufortray = new ContextMenu();
			ContextMenu RightMenuforPlaylist = new ContextMenu();
			// The tray check comes first; if no pane flag is set, lstImageView keeps whatever
			// ContextMenu it already had.
			if (m_TrayIsSelected)
			{
				CreatMenuOnListViewWithTray(RightMenufortray);
				lstImageView.ContextMenu = RightMenufortray;
				m_ContentEditBase.SetContextMenu(RightMenufortray);
			}
			else if (m_VideoPlaylistIsSelected || m_PicturePlayListIsSelected)
			{
				CreatMenuOnListViewWithPlaylist(RightMenuforPlaylist);
				lstImageView.ContextMenu = RightMenuforPlaylist;
				m_ContentEditBase.SetContextMenu(RightMenuforPlaylist);
			}
			// The right-button and dragging flags are cleared on every path that gets past the
			// early returns, whether or not a menu was built.
			materialListView.IsRightButtonDownItem = false;
			materialListView.IsDraggingItem = false;
		}
		
		/// <summary>
		/// Listview item Preview Mouse Right Button Up
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">MouseButtonEventArgs</param>
		private void OnPreviewMouseRightButtonUpOnListViewItem(object sender, MouseButtonEventArgs e)
		{
			// While the ListviewContentMenu.IsDisPlaySign flag is set, the item's right-button up
			// is marked handled so it goes no further.
			if (ListviewContentMenu.IsDisPlaySign)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Create menu item of listview
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">MouseButtonEventArgs</param>
		private void MouseRightButtonUpOnListViewItem(object sender, EventArgs e)
		{
			try
			{
				// The same flag ends the handler early, before IsRightButtonDownItem is reset.
				if (ListviewContentMenu.IsDisPlaySign)
				{
					return;
				}
				// The right-button flag is cleared before the sender and rename checks, so it
				// resets even when no menu is built.
				lstImageView.IsRightButtonDownItem = false;
				if (sender == null || m_IsTextBoxEditing)
				{
					return;
				}
				MaterialListViewItem listViewItem = sender as MaterialListViewItem;
				if (listViewItem != null)
				{
					// An item that is neither selected nor focused gets no menu.
					if (!listViewItem.IsSelected && !listViewItem.IsFocused)
					{
						return;
					}

					// Only items whose content is a MediaFileProperty get a menu.
					MediaFileProperty dataItem = listViewItem.Content as MediaFileProperty;
					if (dataItem != null)
					{
						// Item1 is the tray menu and Item2 the playlist menu; the single set of
						// MenuItems below is added to whichever branch runs.
						ListviewContentMenu Item1 = new ListviewContentMenu();
						ListviewContentMenu Item2 = new ListviewContentMenu();

						string Playfile = string.Empty;
						string CutFile = string.Empty;
						string CopyFile = string.Empty;
						string Convert3DMenu = string.Empty;
						string turnLeft = string.Empty;
						string turnRight = string.Empty;
						string changeDate = string.Empty;
						string delete = string.Empty;

						System.Windows.Controls.MenuItem ConvertFilePlay = new MenuItem();
						System.Windows.Controls.MenuItem ConvertFileCut = new MenuItem();
						System.Windows.Controls.MenuItem ConvertFileCopy = new MenuItem();
						System.Windows.Controls.MenuItem ConvertFile3D = new MenuItem();
						System.Windows.Controls.MenuItem ConvertFileTurnLeft = new MenuItem();
						System.Windows.Controls.MenuItem ConvertFileTurnRight = new MenuItem();
						System.Windows.Controls.MenuItem ChangeDateMenu = new MenuItem();
						System.Windows.Controls.MenuItem DeleteMenu = new MenuItem();

						System.Windows.Controls.Separator RightMenuSplit1 = new Separator();
						System.Windows.Controls.Separator RightMenuSplit5 = new Separator();
						System.Windows.Controls.Separator RightMenuSplit6 = new Separator();

						// The tray menu disables Cut; the playlist branch enables it; all other
						// headers are the same in both.
						if (m_TrayIsSelected)
						{
							ConvertFileCut.IsEnabled = false;
							Playfile = m_stringLoader.GetString("CTX_MENU_STR_101");
							CutFile = m_stringLoader.GetString("CTX_MENU_STR_102");
							CopyFile = m_stringLoader.GetString("CTX_MENU_STR_103");
							Convert3DMenu = m_stringLoader.GetString("CTX_MENU_STR_108");
							turnLeft = m_stringLoader.GetString("CTX_MENU_STR_104");
							turnRight = m_stringLoader.GetString("CTX_MENU_STR_105");
							changeDate = m_stringLoader.GetString("CTX_MENU_STR_106");
							m_stringLoader.GetString(M_POPUP_CHANGE_DATE);
							delete = m_stringLoader.GetString("CTX_MENU_STR_107");

							ConvertFilePlay.Header = Playfile;
							ConvertFileCut.Header = CutFile;
							ConvertFileCopy.Header = CopyFile;
							ConvertFile3D.Header = Convert3DMenu;
							// The 3D entry is checkable; m_ContentEditBase decides from
							// lstImageView whether it is enabled and checked, and it shows
							// unchecked whenever it is disabled.
							ConvertFile3D.IsCheckable = true;
							ConvertFileTurnLeft.Header = turnLeft;
							ConvertFileTurnRight.Header = turnRight;
							ChangeDateMenu.Header = changeDate;
							DeleteMenu.Header = delete;

							if (m_ContentEditBase != null)
							{
								ConvertFile3D.IsEnabled = m_ContentEditBase.CheckToSbSMenuEnable(lstImageView);
								if (ConvertFile3D.IsEnabled)
								{
									ConvertFile3D.IsChecked = m_ContentEditBase.CheckSbSMenuIsChecked(lstImageView);
								}
								else
								{
									ConvertFile3D.IsChecked = false;
								}
							}

							Item1.Items.Add(ConvertFilePlay);
							Item1.Items.Add(RightMenuSplit1);
							Item1.Items.Add(ConvertFileCut);
							Item1.Items.Add(ConvertFileCopy);
							Item1.Items.Add(RightMenuSplit5);
							Item1.Items.Add(ConvertFile3D);
							Item1.Items.Add(ConvertFileTurnLeft);
							Item1.Items.Add(ConvertFileTurnRight);
							Item1.Items.Add(ChangeDateMenu);
							Item1.Items.Add(RightMenuSplit6);
							Item1.Items.Add(DeleteMenu);
						}

						// The playlist branch fills Item2 with the same entries and order as the
						// tray branch, with Cut enabled.
						if (m_VideoPlaylistIsSelected || m_PicturePlayListIsSelected)
						{
							ConvertFileCut.IsEnabled = true;

							Playfile = m_stringLoader.GetString("CTX_MENU_STR_101");
							CutFile = m_stringLoader.GetString("CTX_MENU_STR_102");
							CopyFile = m_stringLoader.GetString("CTX_MENU_STR_103");
							Convert3DMenu = m_stringLoader.GetString("CTX_MENU_STR_108");
							turnLeft = m_stringLoader.GetString("CTX_MENU_STR_104");
							turnRight = m_stringLoader.GetString("CTX_MENU_STR_105");
							changeDate = m_stringLoader.GetString("CTX_MENU_STR_106");
							m_stringLoader.GetString(M_POPUP_PL_CHANGE_DATE);
							delete = m_stringLoader.GetString("CTX_MENU_STR_107");

							ConvertFilePlay.Header = Playfile;
							ConvertFileCut.Header = CutFile;
							ConvertFileCopy.Header = CopyFile;
							ConvertFile3D.Header = Convert3DMenu;
							ConvertFile3D.IsCheckable = true;
							ConvertFileTurnLeft.Header = turnLeft;
							ConvertFileTurnRight.Header = turnRight;
							ChangeDateMenu.Header = changeDate;
							DeleteMenu.Header = delete;

							if (m_ContentEditBase != null)
							{
								ConvertFile3D.IsEnabled = m_ContentEditBase.CheckToSbSMenuEnable(lstImageView);
								if (ConvertFile3D.IsEnabled)
								{
									ConvertFile3D.IsChecked = m_ContentEditBase.CheckSbSMenuIsChecked(lstImageView);
								}
								else
								{
									ConvertFile3D.IsChecked = false;
								}
							}

							Item2.Items.Add(ConvertFilePlay);
							Item2.Items.Add(RightMenuSplit1);
							Item2.Items.Add(ConvertFileCut);
							Item2.Items.Add(ConvertFileCopy);
							Item2.Items.Add(RightMenuSplit5);
							Item2.Items.Add(ConvertFile3D);
							Item2.Items.Add(ConvertFileTurnLeft);
							Item2.Items.Add(ConvertFileTurnRight);
							Item2.Items.Add(ChangeDateMenu);
							Item2.Items.Add(RightMenuSplit6);
							Item2.Items.Add(DeleteMenu);
						}

						// The tray menu takes precedence when assigning; only the playlist menu
						// gets an Opened handler that marks the selected containers.
						if (m_TrayIsSelected)
						{
							Item1.PlayContextMeunClickEvent += new PlayContextMeunClickEventHandle(OnPlayContextMeunClickEvent);
							Item1.Closed += new RoutedEventHandler(TrayContextMenu_Closed);
							// m_ListViewItemForSetToolTip keeps the item whose tooltip is turned
							// off here, so the matching Closed handler can turn it back on.
							m_ListViewItemForSetToolTip = listViewItem;
							SetToolTipState(m_ListViewItemForSetToolTip, false);
							listViewItem.ContextMenu = Item1;
							m_ContentEditBase.SetContextMenu(Item1);
						}
						else if (m_VideoPlaylistIsSelected || m_PicturePlayListIsSelected)
						{
							Item2.PlayContextMeunClickEvent += new PlayContextMeunClickEventHandle(OnPlayContextMeunClickEvent);
							Item2.Opened += new RoutedEventHandler(PlaylistContextMenu_Opened);
							Item2.Closed += new RoutedEventHandler(PlaylistContextMenu_Closed);
							m_ListViewItemForSetToolTip = listViewItem;
							SetToolTipState(m_ListViewItemForSetToolTip, false);
							listViewItem.ContextMenu = Item2;
							m_ContentEditBase.SetContextMenu(Item2);
						}

						// Click handlers are attached to the shared entries, so they act the same
						// whichever menu holds them.
						ConvertFilePlay.Click += new RoutedEventHandler(ContextMenuContentPlay_Click);
						ConvertFileCut.Click += new RoutedEventHandler(ContextMenuContentCut_Click);
						ConvertFileCopy.Click += new RoutedEventHandler(ContextMenuContentCopy_Click);
						ConvertFile3D.Click += new RoutedEventHandler(ContextMenuContent3D_Click);
						ConvertFileTurnLeft.Click += new RoutedEventHandler(ContextMenuContentTurnLeft_Click);
						ConvertFileTurnRight.Click += new RoutedEventHandler(ContextMenuContentTurnRight_Click);
						ChangeDateMenu.Click += new RoutedEventHandler(ContextMenuTrayVideoEdit_Click);
						DeleteMenu.Click += new RoutedEventHandler(ContextMenuContentDelete_Click);

						bool bImageIsIncluded = false;
						bool bVedioIsIncluded = false;
						// Play needs a single selected item; with two or more it is disabled.
						if (lstImageView.SelectedItems.Count > 1)
						{
							ConvertFilePlay.IsEnabled = false;
						}
						// Scans the selection for rotatable kinds and stops early once both an
						// image and a video have been found.
						foreach (MediaFileProperty theItem in lstImageView.SelectedItems)
						{
							if (bImageIsIncluded && bVedioIsIncluded)
							{
								break;
							}
							// Carousel JPEGs do not count as images, so they enable neither
							// rotation nor the date change.
							if (theItem.Type == FileType.Image && theItem.FType != MediaFileType.JPEG_CAROUSEL)
							{
								bImageIsIncluded = true;
							}
							else if (theItem.Type == FileType.Video)
							{
								// Videos that are 3D or set to 3D do not enable rotation; a
								// selection holding only such videos leaves both rotate items
								// disabled.
								if (!theItem.Is3D && !theItem.IsSetTo3D)
								{
									bVedioIsIncluded = true;
								}
							}
						}
						// Rotation is enabled when at least one non-carousel image or plain 2D
						// video is selected.
						if (bImageIsIncluded || bVedioIsIncluded)
						{
							ConvertFileTurnLeft.IsEnabled = true;
							ConvertFileTurnRight.IsEnabled = true;
						}
						else
						{
							ConvertFileTurnLeft.IsEnabled = false;
							ConvertFileTurnRight.IsEnabled = false;
						}
						// Change date is enabled only for exactly one selected non-carousel image;
						// for example one JPEG enables it, while one video or two images disable
						// it.
						if (lstImageView.SelectedItems.Count == 1 && bImageIsIncluded != false)
						{
							ChangeDateMenu.IsEnabled = true;
						}
						else
						{
							ChangeDateMenu.IsEnabled = false;
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
#pragma warning disable 612
				// DoEvents runs in finally, so pending Windows messages are processed before
				// returning even after an early return or a caught exception.
				Forms.Application.DoEvents();
#pragma warning restore 612
			}
		}

		/// <summary>
		/// Playlist ContextMenu_Opened
		/// </summary>
		/// <param name="sender"> Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void PlaylistContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			// Drops the containers marked during the previous opening before marking the new ones.
			SelectedListViewItems.Clear();
			// Marking is queued at SystemIdle so it runs after pending dispatcher work;
			// ContainerFromItem returns null for items with no generated container, and those are
			// skipped.
			Dispatcher.BeginInvoke(
								System.Windows.Threading.DispatcherPriority.SystemIdle,
								(System.Threading.ThreadStart)(() =>
								{
									foreach (MediaFileProperty theItem in lstImageView.SelectedItems)
									{
										if (theItem != null)
										{
											MaterialListViewItem tmpItem = lstImageView.ItemContainerGenerator.ContainerFromItem(theItem) as MaterialListViewItem;
											if (tmpItem != null)
											{
												SelectedListViewItems.Add(tmpItem);
												tmpItem.IsContextMenuOpend = true;
											}
										}
									}
								}));
		}

		/// <summary>
		/// Disable ToolTip of MaterialListViewItem
		/// </summary>
		/// <param name="tmpItem">MaterialListViewItem tmpItem</param>
		private void SetToolTipState(MaterialListViewItem tmpItem, bool state)
		{
			if (tmpItem != null)
			{
				// Tooltips are turned off while an item's menu is open and turned back on by the
				// Closed handlers.
				ToolTipService.SetIsEnabled(tmpItem, state);
			}
		}

		/// <summary>
		/// Playlist's ContextMenu_Closed
		/// </summary>
		/// <param name="sender"> Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void PlaylistContextMenu_Closed(object sender, RoutedEventArgs e)
		{
			// Clears the open-menu mark on each container collected by the Opened handler; the
			// list itself is emptied at the next opening.
			foreach (MaterialListViewItem tmpItem in SelectedListViewItems)
			{
				if (tmpItem != null)
				{
					tmpItem.IsContextMenuOpend = false;
				}
			}
			// Menu state in m_ContentEditBase is reset after the containers are unmarked and
			// before the tooltip is turned back on.
			m_ContentEditBase.ResetContextMenuState();
			if (m_ListViewItemForSetToolTip != null)
			{
				SetToolTipState(m_ListViewItemForSetToolTip, true);
			}
		}

		/// <summary>
		/// Tray's ContextMenu_Closed
		/// </summary>
		/// <param name="sender"> Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void TrayContextMenu_Closed(object sender, RoutedEventArgs e)
		{
			// The tray menu marks no containers, so closing it only turns the tooltip back on.
			if (m_ListViewItemForSetToolTip != null)
			{
				SetToolTipState(m_ListViewItemForSetToolTip, true);
			}
		}

		/// <summary>
		/// Receiving the event sent by Contexmenu. 
		/// 
		/// </summary>
		/// <param name="sender">Object Sender</param>
		/// <param name="e">EventArgs</param>
		private void OnPlayContextMeunClickEvent(object sender, EventArgs e)
		{
			// A play request raised by the item menu starts playback through OnContentsPlay.
			OnContentsPlay();
		}

		/// <summary>
		/// Preview Mouse Button LeftButtonUp Event for ListViewItem.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">ContainerItemMouseLeftButtonUpEventArgs</param>
		private void OnMouseLeftButtonUpOnListViewItem(object sender, ContainerItemMouseLeftButtonUpEventArgs e)
		{
			// Drag state is reset whenever sender is non-null, even when sender is not a
			// MaterialListViewItem.
			if (sender != null)
			{
				MaterialListViewItem listViewItem = sender as MaterialListViewItem;
				if (listViewItem != null)
				{
					// Hides both insertion lines on the released item, then returns focus to the
					// list view.
					listViewItem.TargetBackLineVisibility = Visibility.Collapsed;
					listViewItem.TargetFrontLineVisibility = Visibility.Collapsed;
					lstImageView.Focus();
				}

				// DragFromIndex -1 means no drag source, so a later mouse move starts with no drag
				// in progress.
				lstImageView.DragFromIndex = -1;
				lstImageView.IsDraggingItem = false;
				lstImageView.IsLeftButtonDownItem = false;
			}
		}

		/// <summary>
		/// Set MouseState.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">MouseButtonEventArgs</param>
		private void OnListViewMouseEnter(object sender, MouseEventArgs e)
		{
			// m_MouseIsInListview is kept in step by this handler and the matching MouseLeave
			// handler.
			m_MouseIsInListview = true;
		}

		/// <summary>
		/// Set MouseState.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">MouseButtonEventArgs</param>
		private void OnListViewMouseLeave(object sender, MouseEventArgs e)
		{
			m_MouseIsInListview = false;
		}

		/// <summary>
		/// Dragging ContentsitemMenu
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">MouseButtonEventArgs</param>
		private void OnListViewPreviewMouseMove(object sender, MouseEventArgs e)
		{
			// All drag handling during mouse moves is passed to m_ContentEditBase together with
			// lstImageView.
			m_ContentEditBase.OnListViewPreviewMouseMove(lstImageView, e);
		}

		/// <summary>
		/// SetDraggingCursorOff to default
		/// </summary>
		public void SetDraggingCursorOff()
		{
		}

		/// <summary>
		/// Show Drag ContentIcon
		/// </summary>
		/// <param name="state">CONTENT_DRAGINT_NG|||CONTENT_DRAGINT_OK</param>
		private void ShowContentDragingIcon(int state)
		{
			m_ContentEditBase.ShowContentDragingIcon(lstImageView);
		}
		
		#endregion Eevnt

		#endregion
	}
}
