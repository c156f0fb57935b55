/*
 * Handles the content list of a disc-authoring edit dialog: sorting a playlist's contents, the
 * right-click menus for the list view and its items, and switching between the tray and playlist
 * views. Sort requests from combo box clicks or the Enter key go through ContentSort, which asks
 * for confirmation and then calls the editor's auto-sort. Right-click handlers build a new context
 * menu on each click, choosing its items from the m_TrayIsSelected and m_BDJPlaylistIsSelected
 * flags. Their enabled states copy the main window's menu items. The Opened and Closed handlers
 * share SelectedListViewItems and m_ListViewItemForSetToolTip, so the open handler's marks and the
 * disabled tooltip are undone when the menu closes. Most mouse, zoom and drag events are passed on
 * to m_ContentEditBase.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;
using VirtualizingWrapPanel = Bravenia.UI.ctdeControl.VirtualizingWrapPanel;
using CleanUpPanelChildEventHandler = Bravenia.UI.ctdeControl.CleanUpPanelChildEventHandler;

namespace Bravenia.UI.Base
{
	public partial class BDJContentEditDialog
	{
	/// <summary>
	/// 以降にフィルタされている操作であるタイトルの並び替え
	/// 引数：ソートタイプ(並び順)
	/// 戻　値：なし
	/// </summary>
	private void ContentSort(TraySortType traySortType, SortType sortType)
	{
		// Any exception from the prompt, the editor or the combo box is swallowed, so a failed
		// sort leaves the dialog as it was with no message.
		try
		{
			bool continueExe = true;

			PLListBox focusListBox = this.GetCurrentFocusedPlaylistBox();
			// The confirmation is shown before the selection is checked, so it appears even when
			// no playlist is focused or selected. Any answer other than Yes stops the sort.
			if (MessageBoxResult.Yes != ShowMessageBox(m_stringLoader.GetString(M_MESID_SEQUENCE_CONF), m_messageBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.None)) //並び替え確認を表示
			{
				// キャンセルが押された場合
				continueExe = false;
			}

			// Sorting needs a focused playlist box whose selected item is a PlaylistData. Any
			// other selection does nothing after the prompt.
			if (focusListBox != null && focusListBox.SelectedItem != null)
			{
				PlaylistData tmpPlay = focusListBox.SelectedItem as PlaylistData;
				if (tmpPlay != null)
				{
					if (continueExe)
					{
						// The chosen order is stored on the playlist before its contents are
						// reordered, so the playlist keeps the sort type for later use.
						tmpPlay.SType = sortType;
						m_editor.PlaylistContentsAutoSort(tmpPlay, sortType);

						// The combo box is synced to the new order: recorded date selects index 1
						// and changed date index 2. Any other sort type leaves the combo box as it
						// is.
						switch (sortType)
						{
							case SortType.ByRecordedDate:
								SortComboBox.SelectedIndex = 1;
								break;
							case SortType.ByChangedDate:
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
		}
	}
	/// <summary>
	/// 撮影日時で並び替え　●修正
	/// </summary>
	/// <param name="sender">SortByTakenTime</param>
	/// <param name="e">マウスイベント</param>
	/// <remarks>なし</remarks>
	public void OnSortByTakenTime(object sender, MouseButtonEventArgs e)
	{
		try
		{
			// Remembering the clicked combo item lets ShowMessageInformation put the combo box
			// back on it after its dialog.
			m_CurrentComboBoxItem = SortByTakenTime;
			this.ContentSort(TraySortType.ByRecordedDate, SortType.ByRecordedDate);
		}
		catch
		{
		}
	}

	/// <summary>
	/// キーイベント処理　撮影日時で並び替え　●修正
	/// </summary>
	/// <param name="sender">SortByTakenTime</param>
	/// <param name="e">キーイベント</param>
	/// <remarks>なし</remarks>
	private void OnPreKeyDownSortByTakenTime(object sender, KeyEventArgs e)
	{
		// Same flow as OnSortByTakenTime, but started from the keyboard.
		try
		{
			//フォーカス有でEnterキー処理
			if (!(e.IsRepeat) && (e.KeyboardDevice.Modifiers == ModifierKeys.None) && (e.Key == Key.Return))
			{
				// Only a fresh Enter press with no modifiers counts. Held-key repeats and
				// Ctrl/Shift/Alt+Enter are ignored.
				m_CurrentComboBoxItem = SortByTakenTime;
				this.ContentSort(TraySortType.ByRecordedDate, SortType.ByRecordedDate);
				// Marking the key handled stops the Enter press from reaching other controls after
				// the sort has run.
				e.Handled = true;
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// PreviewMouseUp時処理　●修正  コメント追加
	/// </summary>
	/// <param name="sender">SortComboBox</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnPreviewMouseUpSortComboBox(object sender, RoutedEventArgs e)
	{
		//ドロップダウンリスト開いた際にTreeview処理を起こさせないようにする
		e.Handled = true;
	}

	/// <summary>
	/// ファイル名で並び替え（処理なし）
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	public void OnSortByFileName(object sender, RoutedEventArgs e)
	{
	}

	/// <summary>
	/// 更新日付で並び替え　●修正
	/// </summary>
	/// <param name="sender">SortByUpdateTime</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	public void OnSortByUpdateTime(object sender, MouseButtonEventArgs e)
	{
		try
		{
			// Changed-date version of OnSortByTakenTime: the item is recorded first, then the sort
			// runs.
			m_CurrentComboBoxItem = SortByUpdateTime;
			this.ContentSort(TraySortType.ByChangedDate, SortType.ByChangedDate);
		}
		catch
		{
		}
	}

	/// <summary>
	/// キーイベント処理　更新日付で並び替え　●修正
	/// </summary>
	/// <param name="sender">SortByUpdateTime</param>
	/// <param name="e">キーイベント</param>
	/// <remarks>なし</remarks>
	private void OnPreKeyDownSortByUpdateTime(object sender, KeyEventArgs e)
	{
		try
		{
			//フォーカス有でEnterキー処理
			if (!(e.IsRepeat) && (e.KeyboardDevice.Modifiers == ModifierKeys.None) && (e.Key == Key.Return))
			{
				// Keyboard path for the changed-date sort, with the same Enter-only filter as the
				// taken-time handler.
				m_CurrentComboBoxItem = SortByUpdateTime;
				this.ContentSort(TraySortType.ByChangedDate, SortType.ByChangedDate);
				e.Handled = true;
			}
		}
		catch
		{
		}
	}
	/// <summary>
	/// すべて選択　●修正
	/// </summary>
	public void OnSelecteAll()
	{
		// Selects every item when the tray is shown, or when a playlist or online album is
		// selected.
		if (m_TrayIsSelected)
		{
			this.lstImageView.SelectAll();
		}

		// When the tray is selected and a group also has a selected item, SelectAll runs twice;
		// the second call has no further effect.
		if (this.BDJPlaylistGroup.SelectedItem != null || this.OnlineAlbumlstGroup.SelectedItem != null)
		{
			this.lstImageView.SelectAll();
		}
	}
	/// <summary>
	/// [DMRecLib00074]
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	private bool ShowMessageInformation(string key, string Message, MesWithHint.WarningType warningType, MesWithHint.MessageModeEnum messageMode)
	{
		// The registry flag decides whether the dialog appears. When it is suppressed, the method
		// acts as if the user had confirmed.
		if (this.ReadRegeditShowMessage(key))
		{
			MesWithHint dlg = new MesWithHint();
			dlg.Title = m_messageBoxTitle;
			// Each known warning type is passed through unchanged; any other value is shown as a
			// Warning.
			switch (warningType)
			{
				case MesWithHint.WarningType.Warning:
					dlg.SetWaringType(MesWithHint.WarningType.Warning);
					break;
				case MesWithHint.WarningType.Information:
					dlg.SetWaringType(MesWithHint.WarningType.Information);
					break;
				case MesWithHint.WarningType.None:
					dlg.SetWaringType(MesWithHint.WarningType.None);
					break;
				case MesWithHint.WarningType.NoneOK:
					dlg.SetWaringType(MesWithHint.WarningType.NoneOK);
					break;
				default:
					dlg.SetWaringType(MesWithHint.WarningType.Warning);
					break;
			}
			// A null or empty message keeps the dialog's own text.
			if (!String.IsNullOrEmpty(Message))
			{
				dlg.SetShowMessage(Message);
			}
			dlg.MessageMode = messageMode;
			// Shown through the base UI as a child dialog; the result is read from the dialog
			// after this call returns.
			m_TemujinBaseUI.ShowChildDialog(dlg);
			// StateOfMes marks a confirmation. Only then is the "do not show again" choice saved
			// and the combo selection restored.
			if (dlg.StateOfMes)
			{
				if (dlg.IsNotShowMessage)
				{
					// Writes 0 under the key, so ReadRegeditShowMessage returns false from then on
					// and the dialog is skipped.
					this.WriteRegeditShowMessage(false, key);
				}
				if (m_CurrentComboBoxItem != null)
				{
					SortComboBox.SelectedItem = m_CurrentComboBoxItem;
				}
				return true;
			}
			else
			{
				// On cancel the combo box is not restored and the caller gets false.
				return false;
			}

		}
		else
		{
			// With the dialog suppressed, the remembered combo item is still restored so the combo
			// box shows the same state as after a confirmed dialog.
			if (m_CurrentComboBoxItem != null)
			{
				SortComboBox.SelectedItem = m_CurrentComboBoxItem;
			}
			return true;
		}
	}
	/// <summary>
	///  \~japanese 記録日時順ソートダイアログの表示状態を判定　●コメントおよび処理修正　[DMRecLib00073]  H28-Ⅲ-第3（3.5.4）テスト要件による修正
	/// </summary>
	/// <returns>表示状態</returns>
	private bool ReadRegeditShowMessage(string key)
	{
		//初期値は表示
		bool isShowMessage = true;

		// The value is read from a fixed project/module location, with the message key as the
		// value name.
		Bravenia.Utility.RegistryEditor edit = new Bravenia.Utility.RegistryEditor();
		string settingValue = edit.ReadValue(Bravenia.Utility.PelvovanProject.FrameWork, Bravenia.Utility.TemujinModule.Temujin, key);
		// A missing or empty value keeps the default of true, so the message is shown until a
		// value is written.
		if (!String.IsNullOrEmpty(settingValue))
		{
			try
			{
				// The stored text is read as a 16-bit integer and then as a boolean: "0" gives
				// false and "1" or any other non-zero number gives true. Text that is not a
				// number, or is out of range, throws; the exception is swallowed and the default
				// true is kept.
				isShowMessage = Convert.ToBoolean(Convert.ToInt16(settingValue));
			}
			catch
			{
			}
		}
		return isShowMessage;
	}

	/// <summary>
	/// \~japanese 記録日時順ソートダイアログの表示状態を書込　●コメントおよび処理修正　[DMRecLib00073]  H28-Ⅲ-第3（3.5.4）テスト要件による修正
	/// </summary>
	/// <param name="isNotShowMessage">表示状態</param>
	private void WriteRegeditShowMessage(bool isNotShowMessage, string key)
	{

		// The boolean is stored as 1 for true and 0 for false, which ReadRegeditShowMessage reads
		// back as the same boolean.
		Bravenia.Utility.RegistryEditor edit = new Bravenia.Utility.RegistryEditor();
		bool result = edit.WriteValue(Bravenia.Utility.PelvovanProject.FrameWork, Bravenia.Utility.TemujinModule.Temujin, key, Convert.ToInt16(isNotShowMessage));
	}

	/// <summary>
	/// listViewItemマウス左ボタンを押した時のイベント処理　●修正  コメント追加
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>未使用</remarks>
	private void OnlistViewItemLeftDown(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// リストビューの右クリックメニューを作成　●修正  コメント追加
	/// </summary>
	/// <param name="RightMenu">リスト右メニュー</param>
	private void CreatMenuOnListViewWithTray(ContextMenu RightMenu)
	{
		// Tray variant of the list-view background menu. Several items are created and named, but
		// only paste, a separator and select-all are placed in the menu.
		MenuItem ContentAddContent = new MenuItem();	//content Add content
		MenuItem ContentAddFile = new MenuItem();		//content Add file from PC
		MenuItem ContentAddFromDevice = new MenuItem();	//content Add file from device
		MenuItem ContentAddAlbum = new MenuItem();		//content Add file from Album
		MenuItem ContentPaste = new MenuItem();			//content paste
		MenuItem ContentSelectAll = new MenuItem();		//Select All

		Separator separator = new Separator();
		Separator separator1 = new Separator();
		Separator separator2 = new Separator();
		Separator separator3 = new Separator();

		#region head name
		ContentAddContent.Header = this.m_stringLoader.GetString(M_POPUP_ADD_CONTENT);
		ContentAddFile.Header = this.m_stringLoader.GetString(M_POPUP_ADD_CONTENT_FILE);
		ContentAddFromDevice.Header = this.m_stringLoader.GetString(M_POPUP_ADD_CONTENT_FROM_DEVICE);
		ContentAddAlbum.Header = this.m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_Album);
		// Paste and select-all use literal resource keys; the other headers use named constants.
		ContentPaste.Header = this.m_stringLoader.GetString("CTX_MENU_STR_202");
		ContentSelectAll.Header = this.m_stringLoader.GetString("CTX_MENU_STR_204");
		#endregion

		#region Is Enabled
		// Enabled states copy the matching items in the main window menu, so the context menu
		// agrees with the menu bar.
		ContentAddFromDevice.IsEnabled = this.m_TemujinBaseUI.miImport.IsEnabled;
		// Paste is always disabled in the tray menu.
		ContentPaste.IsEnabled = false;
		ContentAddAlbum.IsEnabled = this.m_TemujinBaseUI.miOnlineAlbum.IsEnabled;
		#endregion

		//Add To the main menu
		RightMenu.Items.Add(ContentPaste);
		// The visible order is paste, a separator, then select-all.
		RightMenu.Items.Add(separator2);
		RightMenu.Items.Add(ContentSelectAll);

		// Add file from the disk
		ContentAddFile.Click += new System.Windows.RoutedEventHandler(this.ContextMenuContentAddFile_Click);
		// Click handlers are also attached to items that are not added to the menu; those handlers
		// can only run from a visible item.
		ContentAddFromDevice.Click += new RoutedEventHandler(this.ContextMenuContentAddFromDevice_Click);
		ContentAddAlbum.Click += new RoutedEventHandler(this.ContextMenuContentAddFromAlbum_Click);
		// Paste  
		ContentPaste.Click += new RoutedEventHandler(this.ContextMenuContentPaste_Click);
		// all select
		ContentSelectAll.Click += new System.Windows.RoutedEventHandler(this.ContextMenuContentSelectAll_Click);
	}

	/// <summary>
	/// リストビューの右クリックメニューを作成 PL上でコンテンツ右クリック　●コメントおよび処理修正
	/// </summary>
	/// <param name="RightMenu">リスト右メニュー</param>
	private void CreatMenuOnListViewWithPlaylist(ContextMenu RightMenu)
	{
		// Playlist variant of the background menu. It can include a sort submenu with the
		// taken-date and modified-date orders.
		MenuItem ContentAddContent = new MenuItem();	//content Add content
		MenuItem ContentAddFile = new MenuItem();		//content Add file from PC
		MenuItem ContentAddFromDevice = new MenuItem();	//content Add file from device
		MenuItem ContentAddAlbum = new MenuItem();		//content Add file from Album
		MenuItem ContentPlayList = new MenuItem();		//content play playlist
		MenuItem ContentPaste = new MenuItem();			//content paste
		MenuItem ContentSort = new MenuItem();			//content sort
		MenuItem ContentSortDateTaken = new MenuItem();	//content sort Date Taken
		MenuItem ContentSortDateModified = new MenuItem();	//content sort Date Modified
		MenuItem ContentSelectAll = new MenuItem();		//Select All

		// Of the six separators created, only separator2 and separator5 are added to the menu.
		Separator separator = new Separator();
		Separator separator1 = new Separator();
		Separator separator2 = new Separator();
		Separator separator3 = new Separator();
		Separator separator4 = new Separator();
		Separator separator5 = new Separator();

		#region head name
		ContentAddContent.Header = this.m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT);
		ContentAddFile.Header = this.m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FILE);
		ContentAddFromDevice.Header = this.m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_DEVICE);
		ContentAddAlbum.Header = this.m_stringLoader.GetString(M_POPUP_PL_ADD_CONTENT_FROM_Album);
		ContentPlayList.Header = this.m_stringLoader.GetString(M_POPUP_PL_PLAY_PLAYLIST);
		ContentPaste.Header = this.m_stringLoader.GetString("CTX_MENU_STR_202");
		ContentSort.Header = this.m_stringLoader.GetString(M_POPUP_PL_SORT_CONTENT);
		ContentSortDateTaken.Header = this.m_stringLoader.GetString(M_POPUP_PL_SORT_BY_DATETAKEN);
		ContentSortDateModified.Header = this.m_stringLoader.GetString(M_POPUP_PL_SORT_BY_DATEMODIFY);
		ContentSelectAll.Header = this.m_stringLoader.GetString("CTX_MENU_STR_204");
		#endregion

		#region Is Enabled
		// Each enabled state is copied from the main window menu or the dialog's play button when
		// the menu is built. Later changes to those items do not update an open menu.
		ContentAddFromDevice.IsEnabled = this.m_TemujinBaseUI.miImport.IsEnabled;
		ContentPlayList.IsEnabled = PlayListPlay.IsEnabled;
		ContentPaste.IsEnabled = this.m_TemujinBaseUI.miPaste.IsEnabled;
		ContentSortDateTaken.IsEnabled = this.m_TemujinBaseUI.miOrderByRecordDate.IsEnabled;
		ContentSortDateModified.IsEnabled = this.m_TemujinBaseUI.miOrderByChangeDate.IsEnabled;
		ContentAddAlbum.IsEnabled = this.m_TemujinBaseUI.miOnlineAlbum.IsEnabled;
		#endregion

		// Select-all is enabled only when the selected playlist has at least one content item.
		SetSelectAllMenuItemState(ContentSelectAll);

		//Add To the main menu
		if (m_BDJPlaylistIsSelected)
		{
			// Items are added only while a playlist is selected; otherwise the menu stays empty.
			RightMenu.Items.Add(ContentPaste);
			RightMenu.Items.Add(separator2);
			// The sort entry becomes a submenu: the two sort items are children of ContentSort,
			// not of the top-level menu.
			RightMenu.Items.Add(ContentSort);
			ContentSort.Items.Add(ContentSortDateTaken);
			ContentSort.Items.Add(ContentSortDateModified);
		}
		if (m_BDJPlaylistIsSelected)
		{
			RightMenu.Items.Add(separator5);
			RightMenu.Items.Add(ContentSelectAll);
		}

		// Add file from the disk
		ContentAddFile.Click += new System.Windows.RoutedEventHandler(this.ContextMenuContentAddFile_Click);
		// Click handlers are attached whether or not the item was added to the menu.
		ContentAddFromDevice.Click += new RoutedEventHandler(this.ContextMenuContentAddFromDevice_Click);
		ContentAddAlbum.Click += new RoutedEventHandler(this.ContextMenuContentAddFromAlbum_Click);
		// play list
		ContentPlayList.Click += new RoutedEventHandler(this.ContextMenuContentPlayList_Click);
		// Paste  
		ContentPaste.Click += new RoutedEventHandler(this.ContextMenuContentPaste_Click);
		// sort
		ContentSortDateTaken.Click += new RoutedEventHandler(this.ContextMenuContentDateTaken_Click);
		ContentSortDateModified.Click += new RoutedEventHandler(this.ContextMenuContentDateModified_Click);
		// all select
		ContentSelectAll.Click += new System.Windows.RoutedEventHandler(this.ContextMenuContentSelectAll_Click);
	}

	/// <summary>
	/// すべて選択　●コメントおよび処理修正
	/// </summary>
	/// <param name="ContentSelectAll"></param>
	private void SetSelectAllMenuItemState(MenuItem ContentSelectAll)
	{
		// Stays false when there is no selected playlist or it has no contents list, so select-all
		// is disabled in those cases.
		bool isHave = false;
		if (m_SelectedPlayList != null && m_SelectedPlayList.ContentsData != null)
		{
			if (m_SelectedPlayList.ContentsData.Count > 0)
			{
				isHave = true;
			}
			else
			{
				isHave = false;
			}
		}
		ContentSelectAll.IsEnabled = isHave;
	}
	/// <summary>
	///  リストVie右クリックメニューをポップアップ　●コメントおよび処理修正
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnMouseRightButtonUpOnListView(object sender, EventArgs e)
	{
		// Right-clicks on the list view's scroll bar are ignored, so scrolling never opens the
		// menu.
		if (!ContentEditBase.IsMouseOverListViewScrollBar(lstImageView, e))
		{
			// No menu while a name text box is being edited.
			if (m_IsTextBoxEditing)
			{
				return;
			}

			MaterialListView tmpItem = sender as MaterialListView;
			if (tmpItem == null)
			{
				return;
			}

			// A new menu is built on each right-click so that items and enabled states match the
			// current selection and main menu state.
			ContextMenu listViewContext = new ContextMenu();
			if (m_BDJPlaylistIsSelected)
			{
				CreatMenuOnListViewWithPlaylist(listViewContext);
				this.lstImageView.ContextMenu = listViewContext;
				// The menu is also handed to m_ContentEditBase, which keeps track of the open
				// context menu.
				m_ContentEditBase.SetContextMenu(listViewContext);
			}
			else
			{
				// Outside playlist mode the list view gets no context menu, so nothing appears
				// when its background is right-clicked.
				this.lstImageView.ContextMenu = null;
			}
			// Clears the right-button and drag flags set on mouse down, so a right-click is not
			// read as the start of a drag.
			tmpItem.IsRightButtonDownItem = false;
			tmpItem.IsDraggingItem = false;
		}
	}

	/// <summary>
	/// リストViewItem右クリック時にPreview処理（主にイベント伝播を終了）
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnPreviewMouseRightButtonUpOnListViewItem(object sender, MouseButtonEventArgs e)
	{
		// While a ListviewContentMenu is on screen, the right-button-up event is marked handled so
		// it does not go on to other handlers.
		if (ListviewContentMenu.IsDisPlaySign)
		{
			e.Handled = true;
		}
	}


	/// <summary>
	/// フォーカス時設定、リストViewItem右クリックメニューをポップアップ　●コメントおよび処理修正
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	private void MouseRightButtonUpOnListViewItem(object sender, ContainerItemMouseRightButtonUpEventArgs e)
	{
		try
		{
			// No menu while the main window owns another open window, such as a dialog.
			if (m_TemujinBaseUI.OwnedWindows.Count > 0)
			{
				return;
			}
			if (m_IsTextBoxEditing)
			{
				return;
			}
			// A second menu is not built while one is already displayed.
			if (ListviewContentMenu.IsDisPlaySign)
			{
				return;
			}
			if (sender != null)
			{
				// Hides the list view's background menu so it does not show at the same time as
				// the item menu.
				if (this.lstImageView.ContextMenu != null)
				{
					this.lstImageView.ContextMenu.Visibility = Visibility.Hidden;
				}
				MaterialListViewItem item = sender as MaterialListViewItem;
				if (item != null)
				{
					// The item must be selected or focused; right-clicking any other item opens
					// nothing.
					if ((item.IsSelected == false) && (item.IsFocused == false))
					{
						return;
					}
					//ポイントされているアイテムのモデルを獲得
					MediaFileProperty tmpContent = item.Content as MediaFileProperty;
					// Only items whose content is a MediaFileProperty get a menu.
					if (tmpContent != null)
					{
						// Two menus are prepared, one per mode; only the one matching the current
						// mode is filled and attached.
						ListviewContentMenu trayContextMenu = new ListviewContentMenu();
						ListviewContentMenu plContextMenu = new ListviewContentMenu();

						string szString = string.Empty;
						string szString2 = string.Empty;
						string szString3 = string.Empty;
						string szString4 = string.Empty;
						string szString5 = string.Empty;
						string szString6 = string.Empty;
						string szString7 = string.Empty;
						string szString8 = string.Empty;
						string szString9 = string.Empty;

						MenuItem Play = new MenuItem();
						MenuItem Cut = new MenuItem();
						MenuItem Copy = new MenuItem();
						MenuItem SetTo3D = new MenuItem();
						MenuItem TurnLeft = new MenuItem();
						MenuItem TurnRight = new MenuItem();
						MenuItem VideoEdit = new MenuItem();
						MenuItem Delete = new MenuItem();

						Separator separator0 = new Separator();
						Separator separator1 = new Separator();
						Separator separator2 = new Separator();

						// In the tray Cut is disabled; in a playlist it is enabled. Otherwise both
						// menus have the same items in the same order.
						if (m_TrayIsSelected)	//tray
						{
							Cut.IsEnabled = false;
							szString = this.m_stringLoader.GetString("CTX_MENU_STR_101");
							szString2 = this.m_stringLoader.GetString("CTX_MENU_STR_102");
							szString3 = this.m_stringLoader.GetString("CTX_MENU_STR_103");
							szString4 = this.m_stringLoader.GetString("CTX_MENU_STR_108");
							szString5 = this.m_stringLoader.GetString("CTX_MENU_STR_104");
							szString6 = this.m_stringLoader.GetString("CTX_MENU_STR_105");
							szString7 = this.m_stringLoader.GetString("CTX_MENU_STR_106");
							szString8 = this.m_stringLoader.GetString(M_POPUP_CHANGE_DATE);
							szString9 = this.m_stringLoader.GetString("CTX_MENU_STR_107");

							Play.Header = szString;
							Cut.Header = szString2;
							Copy.Header = szString3;
							SetTo3D.Header = szString4;
							SetTo3D.IsCheckable = true;
							TurnLeft.Header = szString5;
							TurnRight.Header = szString6;
							VideoEdit.Header = szString7;
							Delete.Header = szString9;

							if (m_ContentEditBase != null)
							{
								// The 3D item is enabled and checked according to
								// m_ContentEditBase's checks on the current selection. When
								// disabled it is always unchecked.
								SetTo3D.IsEnabled = m_ContentEditBase.CheckToSbSMenuEnable(this.lstImageView);
								if (SetTo3D.IsEnabled)
								{
									SetTo3D.IsChecked = m_ContentEditBase.CheckSbSMenuIsChecked(this.lstImageView);
								}
								else
								{
									SetTo3D.IsChecked = false;
								}
							}

							//Add to the sub-menu
							trayContextMenu.Items.Add(Play);
							trayContextMenu.Items.Add(separator0);
							trayContextMenu.Items.Add(Cut);
							trayContextMenu.Items.Add(Copy);
							trayContextMenu.Items.Add(separator1);
							trayContextMenu.Items.Add(SetTo3D);
							trayContextMenu.Items.Add(TurnLeft);
							trayContextMenu.Items.Add(TurnRight);
							trayContextMenu.Items.Add(VideoEdit);
							trayContextMenu.Items.Add(separator2);
							trayContextMenu.Items.Add(Delete);
						}

						// The playlist branch repeats the tray branch, except that Cut is enabled
						// and a different change-date resource key is loaded.
						if (m_BDJPlaylistIsSelected)		//Playlist
						{
							Cut.IsEnabled = true;
							szString = this.m_stringLoader.GetString("CTX_MENU_STR_101");
							szString2 = this.m_stringLoader.GetString("CTX_MENU_STR_102");
							szString3 = this.m_stringLoader.GetString("CTX_MENU_STR_103");
							szString4 = this.m_stringLoader.GetString("CTX_MENU_STR_108");
							szString5 = this.m_stringLoader.GetString("CTX_MENU_STR_104");
							szString6 = this.m_stringLoader.GetString("CTX_MENU_STR_105");
							szString7 = this.m_stringLoader.GetString("CTX_MENU_STR_106");
							szString8 = this.m_stringLoader.GetString(M_POPUP_PL_CHANGE_DATE);
							szString9 = this.m_stringLoader.GetString("CTX_MENU_STR_107");

							Play.Header = szString;
							Cut.Header = szString2;
							Copy.Header = szString3;
							SetTo3D.Header = szString4;
							SetTo3D.IsCheckable = true;
							TurnLeft.Header = szString5;
							TurnRight.Header = szString6;
							VideoEdit.Header = szString7;
							Delete.Header = szString9;

							if (m_ContentEditBase != null)
							{
								SetTo3D.IsEnabled = m_ContentEditBase.CheckToSbSMenuEnable(this.lstImageView);
								if (SetTo3D.IsEnabled)
								{
									SetTo3D.IsChecked = m_ContentEditBase.CheckSbSMenuIsChecked(this.lstImageView);
								}
								else
								{
									SetTo3D.IsChecked = false;
								}
							}

							//Add to the sub-menu
							plContextMenu.Items.Add(Play);
							plContextMenu.Items.Add(separator0);
							plContextMenu.Items.Add(Cut);
							plContextMenu.Items.Add(Copy);
							plContextMenu.Items.Add(separator1);
							plContextMenu.Items.Add(SetTo3D);
							plContextMenu.Items.Add(TurnLeft);
							plContextMenu.Items.Add(TurnRight);
							plContextMenu.Items.Add(VideoEdit);
							plContextMenu.Items.Add(separator2);
							plContextMenu.Items.Add(Delete);
						}

						// to bind right-key menu
						if (m_TrayIsSelected)
						{
							// Both modes route play through OnPlayContextMeunClickEvent. The tray
							// menu only restores the tooltip on close; the playlist menu also
							// marks selected items on open and clears them on close.
							trayContextMenu.PlayContextMeunClickEvent += new PlayContextMeunClickEventHandle(this.OnPlayContextMeunClickEvent);
							trayContextMenu.Closed += new RoutedEventHandler(this.TrayContextMenu_Closed);

							m_ListViewItemForSetToolTip = item;
							// The item's tooltip is turned off while its menu is open, and turned
							// back on by the Closed handlers through m_ListViewItemForSetToolTip.
							this.SetToolTipState(m_ListViewItemForSetToolTip, false);
							// The menu is attached to the clicked item.
							item.ContextMenu = trayContextMenu;
							m_ContentEditBase.SetContextMenu(trayContextMenu);
						}
						else if (m_BDJPlaylistIsSelected)
						{
							plContextMenu.PlayContextMeunClickEvent += new PlayContextMeunClickEventHandle(this.OnPlayContextMeunClickEvent);
							plContextMenu.Opened += new RoutedEventHandler(this.PlaylistContextMenu_Opened);
							plContextMenu.Closed += new RoutedEventHandler(this.PlaylistContextMenu_Closed);

							m_ListViewItemForSetToolTip = item;
							this.SetToolTipState(m_ListViewItemForSetToolTip, false);
							item.ContextMenu = plContextMenu;
							m_ContentEditBase.SetContextMenu(plContextMenu);
						}
						//（set）
						Play.Click += new System.Windows.RoutedEventHandler(this.ContextMenuContentPlay_Click);
						Cut.Click += new System.Windows.RoutedEventHandler(this.ContextMenuContentCut_Click);
						Copy.Click += new System.Windows.RoutedEventHandler(this.ContextMenuContentCopy_Click);

						SetTo3D.Click += new RoutedEventHandler(this.ContextMenuContent3D_Click);
						TurnLeft.Click += new RoutedEventHandler(this.ContextMenuContentTurnLeft_Click);
						TurnRight.Click += new RoutedEventHandler(this.ContextMenuContentTurnRight_Click);
						VideoEdit.Click += new RoutedEventHandler(this.ContextMenuTrayVideoEdit_Click);
						Delete.Click += new System.Windows.RoutedEventHandler(this.ContextMenuContentDelete_Click);

						// 选中多个元素时 锁定播放
						if (lstImageView.SelectedItems.Count > 1)
						{
							// Play is disabled when more than one item is selected.
							Play.IsEnabled = false;
						}

						// set3d enable or not
						bool isHasVideo = false;
						// Set from the images in the selection and used below to enable the rotate
						// items.
						bool isHasAvchd = false;

						// One pass over the selection sets two flags; the loop stops early once
						// both are true.
						foreach (MediaFileProperty tmpFileProperty in this.lstImageView.SelectedItems)
						{
							if (isHasVideo && isHasAvchd)
							{
								break;
							}
							// A video counts only if it is not AVCHD. AVCHD videos set neither
							// flag.
							if (tmpFileProperty.Type == FileType.Video && tmpFileProperty.FType != MediaFileType.FT_AVCHD)
							{
								isHasVideo = true;
							}
							else if (tmpFileProperty.Type == FileType.Image)
							{
								// An image that is neither 3D nor set to 3D sets isHasAvchd.
								if (tmpFileProperty.Is3D == false && tmpFileProperty.IsSetTo3D == false)
								{
									isHasAvchd = true;
								}
							}
						}

						// The rotate items are enabled only if at least one selected image passed
						// the check above. Example: one 3D image plus one plain image enables
						// them; only 3D images disables them.
						if (isHasAvchd)
						{
							TurnLeft.IsEnabled = true;
							TurnRight.IsEnabled = true;
						}
						else
						{
							TurnLeft.IsEnabled = false;
							TurnRight.IsEnabled = false;
						}

						// Video editing needs exactly one selected item, and that item must be a
						// non-AVCHD video.
						if (this.lstImageView.SelectedItems.Count == 1 && isHasVideo != false)
						{
							VideoEdit.IsEnabled = true;
						}
						else
						{
							VideoEdit.IsEnabled = false;
						}
					}
				}
			}
		}
		catch
		{
		}
		finally
		{
			// Runs whether the menu was built, skipped or failed. It processes pending Windows
			// Forms messages before the handler returns.
			System.Windows.Forms.Application.DoEvents();
		}
	}

	/// <summary>
	/// ダイアログ[Opened]のイベント発生時の処理
	/// 選択中アイテムのコンテキストメニュー表示フラグをON
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void PlaylistContextMenu_Opened(object sender, RoutedEventArgs e)
	{
		// Clears the list left from the previous menu before it is filled again.
		this.SelectedListViewItems.Clear();
		// The marking is posted at SystemIdle priority, so it runs after the dispatcher has
		// handled pending layout and input work for the opening menu.
		Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle,
					new ThreadStart(() =>
					{
						MaterialListViewItem tmpListviewItem;
						foreach (MediaFileProperty tmpMediaProper in this.lstImageView.SelectedItems)
						{
							if (tmpMediaProper != null)
							{
								// ContainerFromItem returns null for items without a generated
								// container, such as virtualized items outside the view; those
								// items are not marked.
								tmpListviewItem = this.lstImageView.ItemContainerGenerator.ContainerFromItem(tmpMediaProper) as MaterialListViewItem;
								if (tmpListviewItem != null)
								{
									this.SelectedListViewItems.Add(tmpListviewItem);
									// The flag stays set until PlaylistContextMenu_Closed clears
									// it for every item in SelectedListViewItems.
									tmpListviewItem.IsContextMenuOpend = true;
								}
							}
						}
					}));
	}

	/// <summary>
	///  ToolTipの状態を設決める　●修正
	/// </summary>
	/// <param name="tmpItem">tmpItem</param>
	private void SetToolTipState(MaterialListViewItem tmpItem, bool state)
	{
		// A null item is skipped, so callers may pass the field before it is set.
		if (tmpItem != null)
		{
			ToolTipService.SetIsEnabled(tmpItem, state);
		}
	}

	/// <summary>
	///  \~japanese ダイアログ[Closed]のイベント発生時の処理　●コメントおよび処理修正
	///  \~english  Handles dialog's close event   
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void PlaylistContextMenu_Closed(object sender, RoutedEventArgs e)
	{
		// Undoes the marks set in PlaylistContextMenu_Opened. Items in the list that are null are
		// skipped.
		foreach (MaterialListViewItem tmpItem in this.SelectedListViewItems)
		{
			if (tmpItem != null)
			{
				tmpItem.IsContextMenuOpend = false;
			}
		}
		// Resets the context menu state held by m_ContentEditBase, which received the menu through
		// SetContextMenu.
		m_ContentEditBase.ResetContextMenuState();

		if (m_ListViewItemForSetToolTip != null)
		{
			// Turns the tooltip back on for the item whose tooltip was turned off when the menu
			// was built.
			this.SetToolTipState(m_ListViewItemForSetToolTip, true);
		}
	}

	/// <summary>
	///  ToolTip　●修正
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void TrayContextMenu_Closed(object sender, RoutedEventArgs e)
	{
		// The tray menu has no Opened handler, so closing it only needs to restore the tooltip.
		if (m_ListViewItemForSetToolTip != null)
		{
			this.SetToolTipState(m_ListViewItemForSetToolTip, true);
		}
	}

	/// <summary>
	/// listviewに Play
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnPlayContextMeunClickEvent(object sender, EventArgs e)
	{
		// The context menu's play event starts the same playback as the dialog's play command.
		OnContentsPlay();
	}

	/// <summary>
	/// リストViewItem左クリック離した時のイベント
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnMouseLeftButtonUpOnListViewItem(object sender, ContainerItemMouseLeftButtonUpEventArgs e)
	{
		if (sender != null)
		{
			MaterialListViewItem item = sender as MaterialListViewItem;
			if (item != null)
			{
				// Hides both drop-target lines on the released item, so no insertion marker stays
				// visible after a drag.
				item.TargetBackLineVisibility = Visibility.Collapsed;
				item.TargetFrontLineVisibility = Visibility.Collapsed;
				lstImageView.Focus();
			}
		}

		// Drag state is reset even when the sender is not a list view item, so a release always
		// ends any drag in progress.
		lstImageView.DragFromIndex = -1;
		lstImageView.IsDraggingItem = false;
		lstImageView.IsLeftButtonDownItem = false;
	}

	/// <summary>
	/// listviewにマウスが入る時のイベント処理 ●修正 コメント追加
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnListViewMouseEnter(object sender, RoutedEventArgs e)
	{
		// Paired with OnListViewMouseLeave; the flag records whether the pointer is over the list
		// view.
		m_MouseIsInListview = true;
	}

	//tray 的 mouse operation

	/// <summary>
	/// マウスがTrayに入る時
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnMouseEnterTray(object sender, MouseEventArgs e)
	{
	}

	/// <summary>
	/// Mouse leaves traydata pictbox
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	/// <remarks>なし</remarks>
	private void OnMouseLeaveTray(object sender, EventArgs e)
	{
		// Puts back the default arrow cursor when the pointer leaves the tray.
		this.Cursor = System.Windows.Input.Cursors.Arrow;
	}
	/// <summary>
	/// BD-65828トレーでの左マウスボタンが押下されたままの状態になる(表示モード：リスト)
	/// LeftButtonUp时切换到Tray
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	/// <remarks>なし</remarks>
	private void OnMouseLeftUpTray(object sender, EventArgs e)
	{

		// BD-65828トレーでの左マウスボタンが押下されたままの状態になる(表示モード：リスト)
		if (this.m_TrayIsSelected)
		{
			// Releasing the button on the tray while already in tray mode does nothing; otherwise
			// the dialog switches from the playlist to the tray.
			return;
		}
		FromPlaylistToContentsTray();
	}
	/// <summary>
	/// プレイリスト選択状態からトレー選択状態へ切り替える
	/// </summary>
	public void FromPlaylistToContentsTray()
	{
		// Switching to the tray clears all playlist and online album selection state, so neither
		// group can stay selected alongside the tray.
		borderNoContent.Visibility = Visibility.Hidden;
		this.m_TrayIsSelected = true;
		this.m_BDJPlaylistIsSelected = false; // BD-65828トレーでの左マウスボタンが押下されたままの状態になる(表示モード：リスト)
		this.BDJPlaylistGroup.SelectedItem = null;
		this.m_OnlineAlbumIsSelected = false;
		this.OnlineAlbumlstGroup.SelectedItem = null;
		this.m_SelectedPlayList = null;
		// Resets the sort combo box to its SortMenu item, since sorting applies only to playlists.
		this.SortComboBox.SelectedItem = SortMenu;
		// In list display mode the disk view is shown before the list style is applied.
		if (m_ContentEditBase.ImageMode == DisplayModel.List)
		{
			lstImageView.View = m_diskView;
		}
		SetListViewStyle(m_ContentEditBase.ImageMode);
		//================
		//[Menu]
		m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UiSortTitleByAdded, false);
		m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UiDelete, false);
		m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UiCopy, false);
		m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UiOrderByChangeDate, false);
		m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UiOrderByFileName, false);
		m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UiOrderByTitle, false);
		m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UiOrderByZoomRate, false);
		PlayListPlay.IsEnabled = false;

		// set disable because of removing he menu popup and the side menu button is hidden
		this.SetMenuOrderEnableState(false);

		// Sets m_selectFreeze and removes the list view's ItemsSource binding, so the list view no
		// longer follows the playlist collection it was bound to.
		m_selectFreeze = true;
		BindingOperations.ClearBinding(lstImageView, ItemsControl.ItemsSourceProperty);
		this.Cursor = System.Windows.Input.Cursors.Arrow;
	}

	/// <summary>
	/// マウスがListViewから出る時  ●修正
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">e</param>
	/// <remarks>なし</remarks>
	private void OnListViewMouseLeave(object sender, MouseEventArgs e)
	{
		// Cleared here and set in OnListViewMouseEnter.
		m_MouseIsInListview = false;
	}

	/// <summary>
	/// マウス移動時の処理 ●改名  コメント追加
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnListViewPreviewMouseMove(object sender, MouseEventArgs e)
	{
		// Mouse moves over the list view are passed to m_ContentEditBase's drag handling.
		m_ContentEditBase.OnListViewPreviewMouseMove(lstImageView, e);
	}

	/// <summary>
	/// コンテンツドラッグ中アイコンの表示処理
	/// </summary>
	/// <param name="state">状態</param>
	/// <remarks>未使用</remarks>
	private void ShowContentDragingIcon(int state)
	{
		m_ContentEditBase.ShowContentDragingIcon(this.lstImageView);
	}

	/// <summary>
	/// WrapPanelを作り時イベント発生　●修正  コメント追加
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnItemContainerLoaded(object sender, EventArgs e)
	{
		// The panel is kept in _wrapPanel and its child clean-up event is subscribed to. The
		// handler is added each time the container's Loaded event fires.
		_wrapPanel = sender as VirtualizingWrapPanel;
		if (_wrapPanel != null)
		{
			// 「フォーカス有でSHIFTキー押下後に[Ctrl]-[Shift]での複数指定ができない」試験項目NGの対応　●改名
			_wrapPanel.CleanUpPanelChildHappened += new CleanUpPanelChildEventHandler(this.OnPanenCleanUpChild);
		}

		// Passed on to m_ContentEditBase whether or not the sender was a VirtualizingWrapPanel.
		m_ContentEditBase.OnItemContainerLoaded(sender, e);
	}
	/// <summary>
	/// マウス左ボタンを押した時の処理  ●修正  コメント追加
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnPreviewMouseDown(object sender, MouseEventArgs e)
	{
		// The editing flag tells m_ContentEditBase whether either edit box is active; the two
		// flags are combined with a logical OR.
		m_ContentEditBase.OnPreviewMouseDown(sender, e, lstImageView, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
	}

	/// <summary>
	/// マウス左ボタン押下時の処理
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		// Uses the same combined editing flag as OnPreviewMouseDown.
		m_ContentEditBase.OnMouseLeftButtonDown(sender, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
	}

	/// <summary>
	/// ズーム倍率変更  ●改名　引数name修正　[050]再出力で縮小状態にならない
	/// </summary>
	/// <param name="sender">tmpitem</param>
	/// <remarks>なし</remarks>
	private void OnListviewMouseWheelRoll(object sender, MouseWheelEventArgs e)
	{
		// Wheel turns over the list view and over the slider both go to the same zoom routine,
		// which works on ZoomSlider.
		m_ContentEditBase.contentSizeChange(e, this.ZoomSlider);
	}

	/// <summary>
	/// MouseWheel操作　●改名　引数name修正　[050]再出力で縮小状態にならない
	/// </summary>
	/// <param name="sender">tmpitem</param>
	/// <remarks>なし</remarks>
	private void MouseWheelRollOnSliderbar(object sender, MouseWheelEventArgs e)
	{
		m_ContentEditBase.contentSizeChange(e, this.ZoomSlider);
	}

	/// <summary>
	/// リストボックスのプレビュー左ボタン押下処理  ●改名　[080]プレイリスト選択の際にコンテンツエリアの再表示を行っている
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">送信オブジェクト</param>
	/// <remarks>なし</remarks>
	private void PreLeftDownOnListBox(object sender, EventArgs e)
	{
		// Passes the playlist group box to m_ContentEditBase's handling of a preview left button
		// press.
		m_ContentEditBase.PreviewMouseLeftDownOnListBox(this.BDJPlaylistGroup);
	}
	/// <summary>
	/// menter list item for Change item color
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	void MouseEnterListItem(object sender, EventArgs e)
	{
		// Applies the "MouseEnterStyle" highlight to the item under the pointer.
		m_ContentEditBase.SetItemMouseOverColor(sender, "MouseEnterStyle", true);
	}
	/// <summary>
	/// leave list item for change item color
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	void MouseLeaveListItem(object sender, EventArgs e)
	{
		// Calls the same routine with false to remove the highlight when the pointer leaves.
		m_ContentEditBase.SetItemMouseOverColor(sender, "MouseEnterStyle", false);
	}
	}
}
