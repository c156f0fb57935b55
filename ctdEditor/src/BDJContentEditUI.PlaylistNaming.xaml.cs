/*
 * Handles the playlist panel of the BD-J content editor: event clustering of playlists, sorting
 * the content tray by column headers, mouse selection and drag of playlist items, and renaming
 * playlists through two text boxes. Renaming runs through two validation methods that call the
 * editor's rename and, on an empty or duplicate name, show a message and either keep the edit box
 * open or set a flag asking for focus to return after a Tab. Mouse handlers share flags (button
 * down, second click, drag in progress) so that a selection change is applied on release or during
 * a drag rather than on press. One-shot flags such as m_isDraggedFromTray, m_isDragingPlayList and
 * m_IsDeletePlaylist are set elsewhere and consumed here to skip one automatic selection or focus
 * step.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Text;

using Temujin.Model;
using Model = Temujin.Model;

using Bravenia.UI.Base;
using Bravenia.UI.ResourceLoad;

using WF = System.Windows.Forms;
using WI = System.Windows.Input;
using VIS = System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
	/// <summary>
	/// BDJContentEditUI.xaml 的交互逻辑
	/// </summary>
	public partial class BDJContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI,IOnlineAlbumBDJContentEditUI
	{
		#region eventcluster
		//---------------------
		// ソート処理
		//---------------------
		/// <summary>
		/// ソート-クラスタリング
		/// </summary>
		public void ContentsClustering()
		{
			DLGEventClustering dlgClustering = new DLGEventClustering();

			ArrayList playListNames = new ArrayList();
			int indexInData = 0;

			int index = -1;
			int exportPlaylistNum = 0;
			PlaylistData playlistData = new PlaylistData();
			bool specialAddMode = false;

			try
			{
				// A warning is shown in add mode; the block below still runs afterwards.
				if (m_TemujinBaseUI.BurningASAddMode)
				{
                    string strCaption = m_stringLoader.GetString(M_MESID_CANT_EVENT_CLUSTERING_FOR_PLAYLIST_ON_BDJ_DISC);
					ShowMessageInformation("MessageID2", strCaption, MesWithHint.WarningType.Warning);
				}
				{
					// With an empty tray the only result is the "no clustering needed" message.
					if ( m_TrayDataCollection.Count > 0)
					{
						// The dialog lists only playlists that are not in add mode; add-mode
						// playlists are counted so the dialog's index can be mapped back to the
						// full group. index ends up as the last non-add-mode position.
						for (int i = 0; i < m_BDJDataPlayListGroup.Count; i++)
						{
							specialAddMode = m_BDJDataPlayListGroup[i].IsAddModel;
							if (!specialAddMode)
							{
								index = i;
								playListNames.Add(m_BDJDataPlayListGroup[i].Name);
							}
							else
							{
								exportPlaylistNum += 1;
							}
						}

						dlgClustering.SetClusteringType(DLGEventClustering.ClusteringType.MixPlaylistClustering);
						dlgClustering.SetWindowTitle(DLGEventClustering.ClusteringType.MixPlaylistClustering);
						dlgClustering.SetPlaylistDatas(playListNames);
						// specialAddMode still holds the flag of the last playlist in the group:
						// if it is not in add mode, the dialog defaults to the list box's current
						// selection; otherwise it defaults to the last non-add-mode playlist
						// found, when there is one.
						if (!specialAddMode)
						{
                            dlgClustering.SetDefaultSelectedIndex = BDJPlaylistGroup.SelectedIndex;
						}
						else if (index != -1)
						{
							dlgClustering.SetDefaultSelectedIndex = index;
						}

						m_TemujinBaseUI.ShowChildDialog(dlgClustering);
						if (dlgClustering.WhetherExecuteClustering)
						{
							// Starts as an error so the list is refreshed only when a clustering
							// call returns NO_ERROR; if both options are set, the playlist result
							// overwrites the all-content result.
							EvcOpeError retCode = EvcOpeError.PARAM_ERROR;
							string errMessage = string.Empty;
							if (dlgClustering.AllClustering)
							{
								retCode = m_editor.EventClustering(null, FileType.VIDEO_FILE);
								m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UNDO, true);
								m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.REDO, false);
							}
							if (dlgClustering.PlayListClustering)
							{
								indexInData = dlgClustering.IndexInPLData;
								// The dialog index is shifted by the add-mode count, which matches
								// only when all add-mode playlists come first. Example: two
								// add-mode playlists then three others; choosing the dialog's
								// second entry (1) reads group index 3.
								playlistData = m_BDJDataPlayListGroup[indexInData + exportPlaylistNum];
								// An empty playlist is not sent to the editor; retCode stays
								// PARAM_ERROR, so no refresh follows.
								if (playlistData.ContentsData.Count > 0)
								{
									retCode = m_editor.EventClustering(playlistData, FileType.VIDEO_FILE);
									m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UNDO, true);
									m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.REDO, false);
								}
								else
								{
									m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING),
															  m_applicationTitle,
															  MessageBoxButton.OK,
															  MessageBoxImage.Exclamation);

								}
							}

							if (retCode == Model.EvcOpeError.NO_ERROR)
							{
                                // After clustering the first playlist is selected and the list box
                                // data source is refreshed.
                                BDJPlaylistGroup.SelectedIndex = 0;
                                RefreshDataSource(BDJPlaylistGroup.ItemsSource);
							}

						}
					}
					else
					{
						m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING),
													  m_applicationTitle,
													  MessageBoxButton.OK,
													  MessageBoxImage.Exclamation);
					}

				}
			}
			catch
			{
			}
		}

		//-------------------------------
		// プレイリスト自動結合クリック ( オートコンテンツ追加クリック )
		//-------------------------------
		private void OnPlaylistAutoAddButtonLeftDown(object sender, EventArgs e)
		{
			try
			{
				// Exceptions from clustering are swallowed here as well as inside
				// ContentsClustering.
				ContentsClustering();
			}
			catch { }
		}
        #endregion

        //------------------------
		// ソートヘッダーリストクリック
		//------------------------
		private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

				if (headerClicked != null)
				{
					if (m_TrayIsSelected)
					{
						// Removes the previous header's template, which the code only ever clears
						// here.
						if (_lastHeaderClicked != null)
						{
							_lastHeaderClicked.ContentTemplate = null;
						}

						ListSortDirection direction;
						// Clicking a new header always starts ascending; clicking the same header
						// again flips the last direction.
						if (headerClicked != _lastHeaderClicked)
						{
							direction = ListSortDirection.Ascending;
						}
						else
						{
							if (_lastDirection == ListSortDirection.Ascending)
							{
								direction = ListSortDirection.Descending;
							}
							else
							{
								direction = ListSortDirection.Ascending;
							}
						}

						// Returning here leaves the last clicked header and direction unchanged.
						if (headerClicked.Column == null)
						{
							return;
						}
						// The header's Tag carries the key that Sort matches against the column
						// constants.
						string header = headerClicked.Tag.ToString();

						Sort(header, direction);

						_lastHeaderClicked = headerClicked;
						_lastDirection = direction;
						lstImageView.UpdateLayout();
					}
					else
					{
						// When the tray is not selected, the header's sort mode is set to None and
						// nothing is sorted.
						GridViewColumnHeaderSortHelper.SetSortMode(headerClicked, GridViewSortMode.None);
					}
                }
			}
			catch { }
		}
		#region sort

		//----------
		// BDJソート
		//----------
		private void Sort(string sortBy, ListSortDirection direction)
		{
			// Stays false for a header that matches no case, so the undo/redo state is left alone.
			bool ret = false;
			SortDirection sortDirection = SortDirection.SORT_FORWARD;

			// Maps WPF sort direction onto the editor's forward/reverse sort.
			if (direction == ListSortDirection.Ascending)
			{
				sortDirection = SortDirection.SORT_FORWARD;
			}
			else if (direction == ListSortDirection.Descending)
			{
				sortDirection = SortDirection.SORT_REVERSE;
			}

			switch (sortBy)
			{
				case M_LISTHEADER_COLUMN_FILENAME:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_FILE_NAME, sortDirection);
					break;
			
				case M_LISTHEADER_COLUMN_MOVIEDURATION:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_MOVIEDURATION, sortDirection);
					break;

				case M_LISTHEADER_COLUMN_STATE:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_STATE, sortDirection);
					break;
			
				case M_LISTHEADER_COLUMN_TAKENTIME:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_TAKENDATE, sortDirection);
					break;

				case M_LISTHEADER_COLUMN_FILETYPE:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_FILE_KIND, sortDirection);                 
					break;

				case M_LISTHEADER_COLUMN_MAKERNAME:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_MAKERNAME, sortDirection);                  
					break;

				case M_LISTHEADER_COLUMN_MODELNAME:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_MODELNAME, sortDirection);                  
					break;

				case M_LISTHEADER_COLUMN_PLAYLISTNAME:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_PLAYLISTNAME, sortDirection);                 
					break;

				case M_LISTHEADER_TEMPLATE_CONTENTSIZE:
					ret = m_editor.ResourceTraySort(TraySortType.TYPE_MOVIESIZE, sortDirection);
					break;
			}

			if (ret)
			{
				// A successful tray sort resets the undo/redo state through the shared edit base.
				m_ContentEditBase.ResetUndoRedoState(UndoRedo);
			}

			// Pumps pending window messages before the list view displayer is updated.
			System.Windows.Forms.Application.DoEvents();

			// Assigns the current playlist to itself, passing it back through the displayer's
			// setter before its timer restarts.
			m_ListViewDisplayer.CurrentPlayList = m_ListViewDisplayer.CurrentPlayList;
			m_ListViewDisplayer.startTimer();
		}
		#endregion

		//------------------------
		// リストボックスイベント
		//------------------------
		// マウスイベント
		private void OnMouseMove(object sender, RoutedEventArgs e)
		{
		}

		//-- マウス-リストボックス進入
		private void OnMouseEnterBDJPlaylist(object sender, RoutedEventArgs e)
		{
			// Tracks whether the pointer is over the playlist list box.
			m_MouseIsInListBox = true;
		}
		//-- マウス-リストボックス退出		
		private void OnMouseLeaveBDJPlaylist(object sender, RoutedEventArgs e)
		{
			m_MouseIsInListBox = false;
		}


		//-- リストボックスマウス左クリック-上昇
		private void MouseLeftButtonUpOnBox(object sender, RoutedEventArgs e)
		{
			// Releasing anywhere on the box ends the press: a pending selection change is applied
			// once and the press and second-click flags are cleared.
			m_CantResponseChange = false;// プレイリストがドラッグの場合へ処理

			if (m_MouseLeftButtonIsdown)
			{
				this.OnSelectionChanged(this.BDJPlaylistGroup, null);
			}

			m_MouseLeftButtonIsdown = false;

			m_secondClickOnListBoxItem = false;
		}

		//-- リストボックスマウス左クリック-下降
		private void MouseLeftButtonDownOnListBoxItem(object sender, RoutedEventArgs e)
		{
			if (sender != null)
			{
				PLListBoxItem item = sender as PLListBoxItem;
				MouseEventArgs thisEvent = e as MouseEventArgs;
				Model.PlaylistData aData = CurrentPlaylistData();
				if (aData != null && aData.Type == FileType.VIDEO_FILE)
				{
					// A press on a video playlist clears any earlier second-click mark; it is set
					// again below only for an already selected item.
					m_secondClickOnListBoxItem = false;
				}

				PLListBox aPlayListBox = CurrentSelectListGroup(aData);
				if (aPlayListBox != null)
				{
					// The press position is stored so MouseMoveOnListBoxItem can tell a real drag
					// from a still press.
					m_position = thisEvent.GetPosition(aPlayListBox);

				}
				if (item != null)
				{
					// Pressing an already selected video playlist whose edit box is hidden counts
					// as a second click, which starts renaming on release.
					if (item.IsSelected && aData != null && aData.Type == FileType.VIDEO_FILE && aData.BoxIsVisible == Visibility.Hidden)
					{
						m_secondClickOnListBoxItem = true;
					}

					// While the button is held the selection change is deferred;
					// m_MouseLeftButtonIsdown marks a press that still needs its selection
					// applied.
					m_CantResponseChange = true;// プレイリストがドラッグの場合へ処理

					m_MouseLeftButtonIsdown = true;
				}
			}
		}

		/// <summary>
		/// 现在被选中Playlist GROUP
		/// </summary>
		/// <param name="playListData"></param>
		/// <returns></returns>
		private PLListBox CurrentSelectListGroup(Model.PlaylistData playListData)
		{
			if (playListData == null)
			{
				return null;
			}
			// The new instance is always replaced: video maps to the BD-J group, any image, single
			// image or slide type to the online album group, any other type to null.
			PLListBox ret = new PLListBox();

			if (playListData.Type == FileType.VIDEO_FILE)
			{
				ret = BDJPlaylistGroup;
			}
			else if (playListData.Type == FileType.IMAGE_FILE || playListData.Type == FileType.SINGLEIMAGE_FILE || playListData.Type == FileType.SLIDE_FILE)
			{
				ret = OnlineAlbumlstGroup;
			}
			else
			{
				ret = null;
			}

			return ret;
		}

		//-- マウス-リストボックス上で移動
		private void MouseMoveOnListBoxItem(object sender, MouseEventArgs e)
		{
			PLListBoxItem item = sender as PLListBoxItem;
			Model.PlaylistData aData = (item as ContentControl).Content as Model.PlaylistData;
			// Drag handling only applies to a selected item that is not being renamed while the
			// left button is held.
			if (item != null && aData.BoxIsVisible == Visibility.Hidden && m_MouseLeftButtonIsdown && item.IsSelected)
			{
				PLListBox aPlayListBox = CurrentSelectListGroup(aData);

				if (aPlayListBox == null)
				{
					return;
				}

				// プレイリストドラッグ

				Point eLocation = e.GetPosition(BDJPlaylistGroup);
				// Any movement away from the press point is treated as the start of a drag.
				if (eLocation != m_position)
				{
					// コンテンツメニュー表示中以外
					if (IsContentMenuClosed)
					{
						// Select を変えない時true
						m_NeedKeepSelection = false;
						// The edit base decides whether the drag changes the selection and sets
						// m_NeedKeepSelection by reference when the previous selection must be
						// restored.
						bool isSelectedChanged = m_ContentEditBase.MouseMoveOnListBoxItem(lstImageView, item, aPlayListBox,ref m_NeedKeepSelection);
						// 選択変更有り
						if (isSelectedChanged)
						{
							if (m_NeedKeepSelection)
							{
								if (m_SelectedPlayList != null)
								{
									
									// Finds the previously selected playlist by reference; if it
									// is not in the list the index stays -1 and the selection is
									// cleared.
									ObservableCollection<Model.PlaylistData> observable = aPlayListBox.ItemsSource as  ObservableCollection<Model.PlaylistData>;
									int SelectedIndex = -1;
									if (observable.Count > 0)
									{
										for (int i = 0; i < observable.Count; i++)
										{
											if (m_SelectedPlayList == observable[i])
											{
												SelectedIndex = i;
												break;
											}
										}
									}
									aPlayListBox.SelectedIndex = SelectedIndex;
									TitleDuration();
									// Marks a playlist drag so SetNewAddedFileSelected skips
									// selecting new contents once.
									m_isDragingPlayList = true;
								}
								else
								{
									aPlayListBox.SelectedItem = null;
								}
								// 連続してドラッグすれば選択変更させない為にfalseに戻す
								m_CantResponseChange = false;
								m_MouseLeftButtonIsdown = false;
								return;
							}
							
							// 連続してドラッグすれば選択変更させない為にfalseに戻す
							m_CantResponseChange = false;// プレイリストがドラッグの場合へ処理
							m_MouseLeftButtonIsdown = false;

							// Without a selection to keep, the new selection is applied
							// immediately instead of on release.
							OnSelectionChanged(aPlayListBox, null);
							
						}
					}
				}
			}
		}

		//-- リストボックスマウス左クリック-上昇
		private void MouseLeftButtonUpOnListBoxItem(object sender, RoutedEventArgs e)
		{
			if (sender != null)
			{
				PLListBoxItem item = sender as PLListBoxItem;
				Model.PlaylistData aData = (item as ContentControl).Content as Model.PlaylistData;
				if (aData.Type == FileType.VIDEO_FILE && item != null)
				{
					// A second click on a selected video playlist switches it into rename mode on
					// release.
					if (m_secondClickOnListBoxItem)
					{
						this.SetPlayListToRenameState();
					}
					m_secondClickOnListBoxItem = false;
				}
				m_CantResponseChange = false;// プレイリストがドラッグの場合へ処理

				PLListBox aPlayListBox = CurrentSelectListGroup(aData);

				if (aPlayListBox == null)
				{
					return;
				}
				// A press that was not consumed by a drag applies its selection change now.
				if (m_MouseLeftButtonIsdown)
				{
					this.OnSelectionChanged(aPlayListBox, null);
				}

				m_MouseLeftButtonIsdown = false;
			}
		}

		//--------------------
		// テキストボックスイベント
		//--------------------		

		// マウスがtextboxに移動進入を検知
		private void OnMouseEnterListTextbox(object sender, EventArgs e)
		{
			// m_isMouseInListbox lets UpdateEditPlayListName skip validation while the pointer is
			// over the in-list text box.
			m_isMouseInListbox = true;
		}

		// マウスがtextboxから移動退出を検知
		private void OnMouseLeaveListTextbox(object sender, EventArgs e)
		{
			m_isMouseInListbox = false;
		}

		#region ListArea Edit Box

		//--文字列枠-編集ボックス欄-得％
		private void OnListAreaEditBoxGotFocus(object sender, EventArgs e)
		{
			// The name check is subscribed on focus and unsubscribed on losing focus, so it runs
			// from ManageTextEvent only while the box is focused.
			m_EditBoxOfListAreaIsEditing = true;
			ListAreaTextBox textBox = sender as ListAreaTextBox;
			if (textBox != null)
			{
				textBox.ManageTextEvent += this.JudgeSameNameOfEditBoxOfListArea;
			}
		}

		//--文字列枠-編集ボックス欄-離％
		private void OnListAreaEditBoxLostFocus(object sender, EventArgs e)
		{
			ListAreaTextBox textBox = sender as ListAreaTextBox;
			if (textBox != null)
			{
				textBox.ManageTextEvent -= this.JudgeSameNameOfEditBoxOfListArea;
			}
		}
		#endregion
		//-- プレイリスト
		#region プレイリスト動作

		private void OnGotKeyboardFocusPlaylistAdd(object sender, RoutedEventArgs e)
		{
			// The helper gets the pending-focus flag by reference and can clear it after moving
			// focus into the name text box.
			m_ContentEditBase.SetListBoxItemFocus(BDJPlaylistGroup, m_TempPListTextBox, ref m_IsNeedMoveFocusToPLNameText);
		}
		//テキストボックス入力
		private void OnIsVisibleChangedTextEdit(object sender, DependencyPropertyChangedEventArgs e)
		{
			// When the in-list name box appears it takes focus with all text selected, so typing
			// replaces the old name.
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
			{// hide the textbox			
				m_TempPListTextBox = null;
			}
		}

		//-- プレイリスト-動作
		private void OnKeyDownTextEdit(object sender, KeyEventArgs e)
		{
			// The Tab flag is set only for the duration of the check; on failure the check then
			// asks for focus to move back instead of switching the edit box visibility.
			if (e.Key.Equals(Key.Tab))
			{
				m_IsKeyDownTabInPLNameText = true;
				JudgeSameNameOfPlaylistTextBox();
				m_IsKeyDownTabInPLNameText = false;
			}
		}

		//プレイリスト名の重複チェック
		private void JudgeSameNameOfPlaylistTextBox()
		{
			try
			{
				int retcode = 0;
				string errMessage = string.Empty;

				if (BDJPlaylistGroup.SelectedItem != null)
				{
					// The selected playlist becomes the rename target; with no selection the
					// previous target is reused.
					m_RenamePlaylistData = BDJPlaylistGroup.SelectedItem as PlaylistData;
				}

				// An empty name is rejected with a message and the item stays in edit mode (edit
				// box shown, text block hidden).
				if (string.IsNullOrEmpty(m_RenamePlaylistData.Name))
				{
					m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_EMPTY_NAME),
                                              m_applicationTitle,
                                              MessageBoxButton.OK,
                                              MessageBoxImage.Exclamation);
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
				else if (m_RenamePlaylistData != null)
				{
					// Name is written while typing and OldName is the stored name; the editor's
					// rename is called only when they differ.
					if (m_RenamePlaylistData.OldName != m_RenamePlaylistData.Name)
					{
						retcode = m_editor.RenamePlaylist(m_RenamePlaylistData, null);
					}
					else
					{
						// An unchanged name just leaves edit mode and returns without resetting
						// undo/redo.
						m_RenamePlaylistData.BlockIsVisible = Visibility.Visible;
						m_RenamePlaylistData.BoxIsVisible = Visibility.Hidden;
						m_IsTextBoxEditing = false;
						return;
					}

					if (m_editor != null)
					{
						// A return of 1 means the rename succeeded and the item leaves edit mode;
						// any other value is reported as a duplicate name.
						if (retcode == 1)
						{
							m_RenamePlaylistData.BlockIsVisible = Visibility.Visible;
							m_RenamePlaylistData.BoxIsVisible = Visibility.Hidden;
							m_IsTextBoxEditing = false;

						}
						else
						{
							m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_SAME_NAME),
                                                  m_applicationTitle,
                                                  MessageBoxButton.OK,
                                                  MessageBoxImage.Exclamation);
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

				// Runs after every validation that reaches it, including failed ones.
				m_ContentEditBase.ResetUndoRedoState(UndoRedo);
			}
			catch { }
		}

		//编辑框重名控制
		private void JudgeSameNameOfEditBoxOfListArea()
		{
			try
			{
				// Nothing happens unless the list-area edit box has had focus and is still marked
				// as editing.
				if (m_EditBoxOfListAreaIsEditing)
				{
					int retcode = 0;

					if (!m_IsKeyDownTabInListAreaEditBox)
					{
						// Without Tab, a pointer strictly inside the box's bounds is taken as a
						// click on the box itself, so validation is skipped.
						Point point = MouseUtilities.GetMousePosition(EditBoxOfBDJPlayList);
						//如将鼠标移入Editbox中，则认为鼠标为点击了Editbox区域，不进行校验
						if (point.X > 0
							&& point.Y > 0
							&& point.X < EditBoxOfBDJPlayList.ActualWidth
							&& point.Y < EditBoxOfBDJPlayList.ActualHeight)
						{
							return;
						}
					}

					// The rename target is always the BD-J selection here;
					// OnListAreaEditBoxChanged has already written the typed text into its Name.
					m_RenamePlaylistData = BDJPlaylistGroup.SelectedItem as PlaylistData;

					// The emptiness check reads the box text, not the playlist name.
					if (string.IsNullOrEmpty(EditBoxOfBDJPlayList.Text))
					{
						m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_EMPTY_NAME),
							m_applicationTitle,
							MessageBoxButton.OK,
							MessageBoxImage.Exclamation);

						if (m_IsKeyDownTabInListAreaEditBox)
						{
							m_IsNeedMoveFocusToListAreaEditBox = true;
						}
						else
						{
							// Without Tab, focus and selection return to the box so the user can
							// correct the name right away.
							EditBoxOfBDJPlayList.Focus();
							EditBoxOfBDJPlayList.SelectAll();
						}
					}
					else if (m_RenamePlaylistData != null)
					{
						if (m_RenamePlaylistData.OldName != m_RenamePlaylistData.Name)
						{
							retcode = m_editor.RenamePlaylist(m_RenamePlaylistData, null);
						}
						else
						{
							// Unchanged name: editing ends without calling the editor or resetting
							// undo/redo.
							m_EditBoxOfListAreaIsEditing = false;
							return;
						}
						if (retcode == 1)
						{
							// After a successful rename, editing stays marked while the box still
							// has keyboard focus.
							if (!EditBoxOfBDJPlayList.IsKeyboardFocused)
							{
								m_EditBoxOfListAreaIsEditing = false;
							}
						}
						else
						{
							m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_SAME_NAME),
                                                  m_applicationTitle,
                                                  MessageBoxButton.OK,
                                                  MessageBoxImage.Exclamation);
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
			catch { }
		}

		/// <summary>
		/// Set during a Tab-triggered failure so other code can return focus to the list-area edit
		/// box.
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
		/// Validates pending edits from outside: the in-list box is checked unless the pointer is
		/// over it, then the list-area box is always checked, which returns at once if it is not
		/// editing.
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


		#region プレイリスト名テキスト

		//--------------------
		//-- プレイリストリストボックス
		//--------------------
		//-- 表示･非表示
		private void OnListItemLoaded(object sender, EventArgs e)
		{
			try
			{
				PListTextBox textBox = sender as PListTextBox;
				if (textBox != null)
				{
					// Each loaded name box becomes the current one and gets the name check on
					// ManageTextEvent; unloading removes it, so a box that loads again has the
					// check attached once.
					m_TempPListTextBox = textBox;
					textBox.ManageTextEvent += JudgeSameNameOfPlaylistTextBox;
				}

				// A box whose text equals the playlist being renamed gets focus back with all text
				// selected.
				if (m_IsTextBoxEditing && textBox != null && m_RenamePlaylistData != null && textBox.Text == m_RenamePlaylistData.Name)
				{
					textBox.Focus();
					textBox.SelectAll();
				}
			}
			catch (Exception exc)
			{
				// Unlike the other handlers here, errors are shown to the user rather than
				// swallowed.
				MessageBox.Show(exc.Message);
			}
		}

		private void OnListItemUnLoaded(object sender, EventArgs e)
		{
			PListTextBox textBox = sender as PListTextBox;
			if (textBox != null)
			{
				textBox.ManageTextEvent -= JudgeSameNameOfPlaylistTextBox;
			}

		}
		private void OnTextEditPreviewKeyUp(object sender, KeyEventArgs ke)
		{
			// Only when the last playlist is selected and the horizontal scroll bar is showing
			// does the list scroll to the bottom.
			if (this.BDJPlaylistGroup.SelectedIndex == this.BDJPlaylistGroup.Items.Count - 1)
			{   // add cliping to last item in list. 
				ScrollViewer textBox = m_ContentEditBase.FindScrollViewerInListBox(this.BDJPlaylistGroup);
				if (textBox != null && textBox.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
				{
					textBox.ScrollToBottom();
				}
			}
		}

		/// <summary>
		/// プレイリスト-修正-グループリストボックス
		/// </summary>
		private void OnPlayListNameChanged(object sender, EventArgs e)
		{
			string text = (sender as TextBox).Text;
			// Mirrors text typed in a playlist item into the list-area edit box.
			this.EditBoxOfBDJPlayList.Text = text;
		}
		private void OnListAreaEditBoxChanged(object sender, EventArgs e)
		{
			// Ignored unless the editor window is active; otherwise the text is written straight
			// into the selected playlist's Name and that playlist becomes the rename target.
			if (!m_TemujinBaseUI.IsEditorWin)
			{
				return;
			}
			string text = (sender as TextBox).Text;
			Model.PlaylistData temp = this.CurrentPlaylistData();
			if (temp != null)
			{
				temp.Name = text;
				m_RenamePlaylistData = temp;
			}
		}

		private Model.PlaylistData CurrentPlaylistData()
		{
			Model.PlaylistData selectedItem = null;

			// A BD-J selection takes precedence over an online album selection. The list box index
			// is used on the backing collection, which relies on each list box being bound to that
			// collection.
			if (BDJPlaylistGroup.SelectedItem != null)
			{
				selectedItem = m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
			}
			else if (OnlineAlbumlstGroup.SelectedItem != null)
			{
				selectedItem = m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex];
			}
			else
			{
				selectedItem = null;
			}

			return selectedItem;
		}
		#endregion
		#endregion
		#region Other
		#region public methods

		//ブルーレイとDVDの切り替え操作
		public void ResponseDiscTypeChange()
		{
			try
			{
				string bdPlayListName = string.Empty;
				string dvdPlayListName = string.Empty;

				// Default names are built from the string resources with an empty format argument;
				// the video and slide types each get their own.
				bdPlayListName = string.Format(m_stringLoader.GetString(M_PLAYLIST_DEFAULT_NAME), "");
				dvdPlayListName = string.Format(m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME), "");
				// Reloads the tray and both playlist collections from the editor, then rebinds
				// both list boxes before selecting the first BD-J playlist.
				m_TrayDataCollection = m_editor.GetTrayBindingData();
				m_BDJDataPlayListGroup = m_editor.GetUIBindingData(FileType.VIDEO_FILE);
				m_OnlineAlbumDataPlayListGroup = m_editor.GetUIBindingData(FileType.IMAGE_FILE);

				m_editor.SetDefaultPlaylistName(bdPlayListName, FileType.VIDEO_FILE);
				m_editor.SetDefaultPlaylistName(dvdPlayListName, FileType.SLIDE_FILE);

				BDJPlaylistGroup.ItemsSource = m_BDJDataPlayListGroup;
				OnlineAlbumlstGroup.ItemsSource = m_OnlineAlbumDataPlayListGroup;
				// 初回画面の時、Play Listは先頭にフォーカスあたってる 
				BDJPlaylistGroup.SelectedIndex = 0;
				// An empty collection leaves the index at -1, so the edit box is not filled.
				if (BDJPlaylistGroup.SelectedIndex != -1)
				{
					EditBoxOfBDJPlayList.Text = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].Name;
				}
			}
			catch
			{
			}
		}

		#region 新規作成プレイリスト選択・キースクロール

		/// <summary>
		/// 選択設定
		/// </summary>
		//コンテンツ追加後、追加的コンテンツへフォーカスを移す
		public void SetNewAddedFileSelected()
		{//ダブルクリック以外で
			// A drop from the content tray or a playlist reorder consumes its one-shot flag and
			// returns before scrolling.
			if (m_isDraggedFromTray)// コンテンツトレイからコンテンツをドラッグ＆ドロップした場合
			{// コンテンツを追加するときに，新規追加したファイルにフォカスを当てない
				m_isDraggedFromTray = false;
				return;
			}
			else if (m_isDragingPlayList)
			{// プレイリストを並べ替えたとき，どれかのコンテンツを選択した状態にしない
				m_isDragingPlayList = false;
				return;
			}
			else
			{
					if (BDJPlaylistGroup.SelectedItem != null)
					{
						if (lstImageView.SelectedItem != null)
						{
							lstImageView.SelectedItems.Clear();
						}

						// Selects every content marked IsNew by using the same index in the list
						// view, which relies on the list view items following ContentsData order.
						for (int i = 0; i < m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData.Count; i++)
						{
							if (m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData[i].IsNew)
							{
								lstImageView.SelectedItems.Add(lstImageView.Items[i]);
								// When the main window lacks focus, the edit base is called for
								// each new item instead.
								if (!m_TemujinBaseUI.IsGetFocus)
								{
									m_ContentEditBase.LstViewMissFocus(lstImageView, i);
								}
							}
						}	
					}
			}

			// Scrolls the content list to the end so the newly added contents are in view.
			lstImageView.InnerScroll.ScrollToEnd();
		}
		#endregion

		#endregion

		#region プレイリスト-プレイリストボックス
		//--グループ削除後のフォーカス維持
		public void SetLstViewFocus()
		{
			// Each one-shot flag skips focusing the content list once and is cleared as it is
			// consumed.
			if( m_IsDeletePlaylist ) //delete playlists use delete button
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

        #endregion


        #region DragOver2010.09.08
        //--------------
        // 新規プレイリスト
        //--------------
        // フォーカス
        private void OnFileDropOnDragArea(object sender, DragEventArgs e)
		{
			// Clears the PMB drag folder before handling; the application's own drop format goes
			// to the base UI, plain file drops are handled below.
			e.Handled = true;
			m_TemujinBaseUI.DragPMBFolder = string.Empty;

			if (e.Data.GetDataPresent(m_TemujinBaseUI.DropFormat))
			{
				m_TemujinBaseUI.DragAndDropContentsFromPMB(e);
			}
			else if (e.Data.GetData(DataFormats.FileDrop, true) != null)
			{
				ArrayList dragFilesName = new ArrayList();
				string[] dragFiles = e.Data.GetData(DataFormats.FileDrop, true) as string[];
				if (dragFiles != null || dragFiles.Length >= 1)
				{
					foreach (string name in dragFiles)
					{
						dragFilesName.Add(name);
					}
					// File names are copied into an ArrayList and handled through the dispatcher
					// at Send priority, after this drop handler has returned.
					this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
						new delegateFileDropOnDragArea(FileDropOnDragArea), dragFilesName);

				}
			}
		}
        #endregion
    }
}
