/*
 * Backs a page that edits media content: a tray of imported pictures and videos plus separate
 * video and picture playlists, all shown in one list view. The tray flag and the two playlist
 * group selections decide which collection the list shows. Delete, sort, view switching and event
 * clustering all go through m_editor, then refresh the list through m_ListViewDisplayer and
 * recompute the summary labels with TitleDuration. Switching between thumbnail and detail views
 * disables the dialog while it runs. Large collections finish the switch asynchronously through
 * ChangeDisplayModelCompleted, which restores the selection and re-enables the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Collections;
using System.Windows.Data;
using System.Windows.Input;
using System.Media;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Windows.Markup;

using System.Linq;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ListView = System.Windows.Controls.ListView;
using Application = System.Windows.Forms.Application;

using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Temujin.Model;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
	/// <summary>
	/// ContentEditUI.xaml の相互作用ロジック
	/// </summary>
	#region	COMPONENT:ContentEditUI
	public partial class ContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI
	{ 
	    #region UI Component Values
        /// <summary>
        /// Fills the summary area for whichever source is active, checked in this order: the tray,
        /// then a selected video playlist, then a selected picture playlist. If none applies, no
        /// label changes. Each branch shows only its own label group and fills its counts from
        /// localized format strings.
        /// </summary>
        public void TitleDuration()
		{
			int countOfImages = 0;
			int countOfVideos = 0;

			int playlistResolution = 0;
			int playlistHour = 0;
			int playlistMinute = 0;
			int playlistSecond = 0;

			int hour = 0;
			int minute = 0;
			int second = 0;

			String strImageNum = null;
			String strVideoNum = null;
			String strVideoTitle = null;
			String strTotalHour = null;
			String strTotalimeOfMinute = null;
			String strTotaltimeOfSecond = null;

			// Tray branch: counts pictures and videos separately, and sums only the video
			// durations for the total time line.
			if (m_TrayIsSelected)
			{
				TitleOfTray.Visibility = Visibility.Visible;
				DurationOfTray.Visibility = Visibility.Visible;
				TitleOfHDMVPlayList.Visibility = Visibility.Collapsed;
				DurationOfHDMV_Picture.Visibility = Visibility.Collapsed;
                DurationOfHDMV_Video.Visibility = Visibility.Collapsed;

				strImageNum = m_stringLoader.GetString(M_DURATION_PICTURE_NUM);
				strVideoNum = m_stringLoader.GetString(M_DURATION_VIDEO_NUM);
				strVideoTitle = m_stringLoader.GetString(M_DURATION_VIDEO_TITLE);
				strTotalHour = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_HOUR);
				strTotalimeOfMinute = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_MINUTE);
				strTotaltimeOfSecond = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_SECOND);

				// The guard tests the visible list, but the loop walks m_TrayDataCollection. The
				// else branch still writes zero counts and "0 seconds" so that stale values from
				// an earlier selection are replaced.
				if (lstImageView.Items.Count > 0)
				{
					for (int i = 0; i < m_TrayDataCollection.Count; i++)
					{
						if (m_TrayDataCollection[i].Type == FileType.Picture)
						{
							countOfImages++;
						}
						
						if (m_TrayDataCollection[i].Type == FileType.Video)
						{
							countOfVideos++;
                            
							// SetDurationNum turns a stored duration into a number that is summed
							// as an int. The division by 1000 below treats the sum as
							// milliseconds, so it becomes whole seconds and any remainder is
							// dropped.
							int everyVideoResolution = 
								Convert.ToInt32(m_ContentEditBase.SetDurationNum(m_TrayDataCollection[i].Duration));
							playlistResolution = playlistResolution + everyVideoResolution;
						}
					}
					playlistResolution = playlistResolution / 1000 ;

					// Worked example: 3,725,000 summed becomes 3725 seconds, so hour = 1, minute =
					// (3725 - 3600) / 60 = 2 and second = 3725 - 3600 - 120 = 5.
					hour = playlistResolution / (60 * 60);
					minute = (playlistResolution - hour * 60 * 60) / 60;
					second = playlistResolution - hour * 60 * 60 - minute * 60;

					strImageNum = string.Format(strImageNum, countOfImages);
					ImageNumOfTray.Content = strImageNum.ToString();

					strVideoNum = string.Format(strVideoNum, countOfVideos);
					VideoNumOfTray.Content = strVideoNum.ToString();

					// The three conditions cannot overlap. With hours present, minutes are always
					// printed, even when they are 0. With only minutes, hours are omitted. When
					// both are 0, only seconds are shown, e.g. "title 42 s" built from the loaded
					// unit words.
					if(hour > 0)
					{
						strVideoTitle = strVideoTitle + " " + hour.ToString()+" "+strTotalHour+" "+minute.ToString()+" "+strTotalimeOfMinute+" "+second.ToString()+" "+strTotaltimeOfSecond;
					}
					if(hour == 0 && minute > 0)
					{
						strVideoTitle = strVideoTitle + " " + minute.ToString()+" "+strTotalimeOfMinute+" "+second.ToString()+" "+strTotaltimeOfSecond;
					}
					if(hour == 0 && minute == 0)
					{
						strVideoTitle = strVideoTitle+" "+second.ToString()+" "+strTotaltimeOfSecond;
					}
					
					VideoTotaltimeOfTray.Content = strVideoTitle;
				}
				else//m_TrayDataCollection.Count == 0
				{
					strImageNum = string.Format(strImageNum, countOfImages);
					ImageNumOfTray.Content = strImageNum.ToString();

					strVideoNum = string.Format(strVideoNum, countOfVideos);
					VideoNumOfTray.Content = strVideoNum.ToString();

					strVideoTitle = strVideoTitle+" "+second.ToString()+" "+strTotaltimeOfSecond;
					VideoTotaltimeOfTray.Content = strVideoTitle;
				}
			}
            else if(VideolstGroup.SelectedItem != null)
			{
				TitleOfTray.Visibility = Visibility.Collapsed;
				DurationOfTray.Visibility = Visibility.Collapsed;
				TitleOfHDMVPlayList.Visibility = Visibility.Visible;
				DurationOfHDMV_Video.Visibility = Visibility.Visible;
                DurationOfHDMV_Picture.Visibility = Visibility.Collapsed;

				EditBoxOfHDMVPlayList.Text = m_VideoPlayListGroup[VideolstGroup.SelectedIndex].Name;
				
				strVideoNum = m_stringLoader.GetString(M_DURATION_VIDEO_PLAYLIST_TOTAL_NUM);
				strVideoTitle = m_stringLoader.GetString(M_DURATION_VIDEO_PLAYLIST_TITLE);
				strTotalHour = m_stringLoader.GetString(M_DURATION_VIDEO_PLAYLIST_TOTAL_HOUR);
				strTotalimeOfMinute = m_stringLoader.GetString(M_DURATION_VIDEO_PLAYLIST_TOTAL_MINUTE);
				strTotaltimeOfSecond = m_stringLoader.GetString(M_DURATION_VIDEO_PLAYLIST_TOTAL_SECOND);

				if (lstImageView.Items.Count > 0)
				{
					countOfVideos = lstImageView.Items.Count;
					strVideoNum = string.Format(strVideoNum, countOfVideos);
					for (int i = 0; i < m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData.Count; i++)
					{
						int everyVideoResolution = Convert.ToInt32(m_ContentEditBase.SetDurationNum(m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData[i].Duration));
						playlistResolution = playlistResolution + everyVideoResolution;
					}
					playlistResolution = playlistResolution / 1000;//MC1472

					// Uses the same hour/minute/second split and the same three display cases as
					// the tray branch, with the playlist-specific unit strings.
					playlistHour = playlistResolution / (60 * 60);
					playlistMinute = (playlistResolution - playlistHour * 60 * 60) / 60;
					playlistSecond = playlistResolution - playlistHour * 60 * 60 - playlistMinute * 60;

					if(playlistHour > 0)
					{
						strVideoTitle = strVideoTitle + " " + playlistHour.ToString()+" "+strTotalHour+" "+playlistMinute.ToString()+" "+strTotalimeOfMinute+" "+playlistSecond.ToString()+" "+strTotaltimeOfSecond;
					}
					if(playlistHour == 0 && playlistMinute > 0)
					{
						strVideoTitle = strVideoTitle + " " + playlistMinute.ToString()+" "+strTotalimeOfMinute+" "+playlistSecond.ToString()+" "+strTotaltimeOfSecond;
					}
					if(playlistHour == 0 && playlistMinute == 0)
					{
						strVideoTitle = strVideoTitle+" "+playlistSecond.ToString()+" "+strTotaltimeOfSecond;
					}					
					
					VideoNumOfHDMV_Video.Content = strVideoNum.ToString();
					TotaltimeOfHDMV_Video.Content = strVideoTitle;
				}
				else
				{
					strVideoNum = string.Format(strVideoNum, countOfVideos);
					VideoNumOfHDMV_Video.Content = strVideoNum.ToString();

					strVideoTitle = strVideoTitle+" "+playlistSecond.ToString()+" "+strTotaltimeOfSecond;
					TotaltimeOfHDMV_Video.Content = strVideoTitle;
				}
			}
			else if(PicturelstGroup.SelectedItem != null)
			{
				TitleOfTray.Visibility = Visibility.Collapsed;
				DurationOfTray.Visibility = Visibility.Collapsed;
				TitleOfHDMVPlayList.Visibility = Visibility.Visible;
				DurationOfHDMV_Video.Visibility = Visibility.Collapsed;
				DurationOfHDMV_Picture.Visibility = Visibility.Visible;

				EditBoxOfHDMVPlayList.Text = m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].Name;

				strImageNum = m_stringLoader.GetString(M_DURATION_PICTURE_PLAYLIST_TOTAL_NUM);

				if (lstImageView.Items.Count > 0)
				{
					countOfImages = lstImageView.Items.Count;
					strImageNum = string.Format(strImageNum, countOfImages);
					ImageNumOfHDMV_Picture.Content = strImageNum.ToString();
				}
				else
				{
					strImageNum = string.Format(strImageNum, countOfImages);
					ImageNumOfHDMV_Picture.Content = strImageNum.ToString();
				}
			}
		}
		/// <summary>
		/// Returns the index, in list order, of the first row that is selected. The outer loop
		/// walks Items, so with rows 2 and 5 selected the result is 2 whatever order they were
		/// selected in. Rows are matched with == on MediaFileProperty. If nothing is selected it
		/// returns 0, the same value as when the first row is selected.
		/// </summary>
		public int GetSelectContentPosition()
		{
			for(int i = 0; i < lstImageView.Items.Count; i++)
			{
				for (int j = 0; j < lstImageView.SelectedItems.Count; j++)
				{
					if ((MediaFileProperty)lstImageView.Items[i] == (MediaFileProperty)lstImageView.SelectedItems[j])
					{ return i; }
				}
			}
			return 0;
		}
		#endregion

		#region OTHER_METHODS

		/// <summary>
		/// Deletes the selected rows after confirmation. From the tray this removes the media
		/// sources; from a playlist it removes the entries from that playlist only. Afterwards it
		/// refreshes the list, the summary, menu states and undo/redo. Any exception is caught and
		/// discarded, so processing simply stops at the failing step.
		/// </summary>
		public void OnContentsDelete()
		{
			try
			{
				if(lstImageView.SelectedItems.Count < 1)
				{
					return;
				}
				// Takes a snapshot of the selection into its own list before any deletion runs,
				// and that snapshot is what is handed to the editor.
				ArrayList items = new ArrayList();
				int i;
				for(i = 0; i < lstImageView.SelectedItems.Count; i++)
				{
					items.Add(lstImageView.SelectedItems[i] as MediaFileProperty);
				}
				if(items.Count < 1)
				{
					return;
				}
				// When the delete came from the key path (m_IsEnterDeleteKey) and the list view
				// does not hold active selection focus, nothing is deleted.
				if(m_IsEnterDeleteKey && !Selector.GetIsSelectionActive(lstImageView))//fix bug 15596, except enter key press.
				{
					return;
				}

				MessageBoxResult r = MessageBoxResult.None;
				// The tray asks with a Yes/No box. Playlists use ShowMessageInformation, whose
				// bool answer is mapped onto the same Yes/No result so that one code path follows.
				if (m_TrayIsSelected)
				{
					r = m_TemujinBaseUI.ShowMessageBox(
					        m_stringLoader.GetString(M_MESID_DELETE_CONF_MES),
					        m_applicationTitle,
					        MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
				}
				else
				{
					r = MessageBoxResult.Yes;
					bool deleteContentRemind = ShowMessageInformation("MessageID3", m_stringLoader.GetString(M_MESID_DELETE_FROM_PLAYLIST_CONF), MesWithHint.WarningType.Warning);
					if (deleteContentRemind)
					{
						r = MessageBoxResult.Yes;
					}
					else
					{
						r = MessageBoxResult.No;
					}
				}

				if (r == MessageBoxResult.Yes)
				{
					int currentSelectContentPosition =GetSelectContentPosition();
					PlaylistData currentPL = CurrentPlaylistData();
					// A null current playlist means the tray is showing. The items are deleted as
					// media sources and are also removed from the copy and cut lists so a later
					// paste cannot bring them back.
					if(currentPL == null)
					{
						m_editor.DeleteMediaSource(items);

						if(CopyPasteContentsArrayList != null && CopyPasteContentsArrayList.Count > 0)
						{
							m_ContentEditBase.RemoveContentFromArrayList(ref CopyPasteContentsArrayList, items);
						}
						if(CutPasteContents != null && CutPasteContents.Count > 0)
						{
							m_ContentEditBase.RemoveContentFromArrayList(ref CutPasteContents, items);
						}
					}
					else
					{
						m_editor.DeleteMediaFile(items, currentPL);
					}

					// DisplayModeChanged is set before ResponseDataChanged so that the displayer
					// redraws the whole list rather than only the changed data.
					m_ListViewDisplayer.DisplayModeChanged = true;
					m_ListViewDisplayer.ResponseDataChanged();

					TitleDuration();
					// Recomputes the auto-add menu state from what is left in the tray. Any item
					// that is not a Video counts toward the picture flag. An empty tray disables
					// both items.
					if (m_TrayDataCollection.Count > 0)
					{
						bool bVideoExistAtLast = false;
						bool bPictureExistAtLast = false;
						
						for (int j = 0; j < m_TrayDataCollection.Count; j++)
						{
							if (m_TrayDataCollection[j].Type == FileType.Video)
							{
								bVideoExistAtLast = true;
							}
							else
							{
								bPictureExistAtLast = true;
							}
						}
						m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoAutoAdd, bVideoExistAtLast);
						m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PictureAutoAdd, bPictureExistAtLast);
						VideoAutoAdd.IsEnabled = bVideoExistAtLast;
						PictureAutoAdd.IsEnabled = bPictureExistAtLast;
                    }
					else
					{
						//Tray has no data
						m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.VideoAutoAdd, false);
						m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PictureAutoAdd, false);
						VideoAutoAdd.IsEnabled = false;
						PictureAutoAdd.IsEnabled = false;
					}
					
					// Undo/redo history is reset after every confirmed delete.
					m_ContentEditBase.ResetUndoRedoState(UndoRedo);
						
					// When the list is empty there is nothing in it to focus, so focus moves to
					// the add-file button.
					if (lstImageView.Items.Count == 0)
					{
						m_TemujinBaseUI.btnAddFile.Focus();
					}
				}
				else
				{
					return;
				}

				#region MENU_ENABLE
				// In a playlist view, ordering and playback stay enabled only while the selected
				// video or picture playlist still has contents.
				if(!m_TrayIsSelected)
				{
					bool isVideoOrPicturePlaylistSelected = false;
					if (m_VideoPlaylistIsSelected)
					{
						if (m_VideoPlayListGroup[VideolstGroup.SelectedIndex].ContentsData.Count > 0)
						{
							isVideoOrPicturePlaylistSelected = true;
						}
					}
					else if (m_PicturePlayListIsSelected)
					{
						if (m_PicturePlayListGroup[PicturelstGroup.SelectedIndex].ContentsData.Count > 0)
						{
							isVideoOrPicturePlaylistSelected = true;
						}
					}
					SetMenuOrderEnableState(isVideoOrPicturePlaylistSelected);
					PlayListPlay.IsEnabled = isVideoOrPicturePlaylistSelected;
					m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayPlaylist,
																 isVideoOrPicturePlaylistSelected);
				}
				#endregion

				UpdateUIAfterAddOrRemoveFile();

				lstImageView.FocusVisualStyle = null;
			}
			catch
			{
			}
		}

		#endregion

		#region LISTVIEW_ITEM_MOUSE_DOUBLE_CLICK_EVENT

		/// <summary>
		/// Marks a double-click handled when it comes from the right button alone, so that only
		/// left double-clicks reach OnMouseDoubleClickListviewItem.
		/// </summary>
		private void OnPreviewMouseDoubleClickListviewItem(object sender, MouseButtonEventArgs e)
		{
			if(e.RightButton == MouseButtonState.Pressed && e.LeftButton == MouseButtonState.Released)
			{e.Handled = true;}
		}

		/// <summary>
		/// Opens the simple frame editor for a double-clicked row, but only when exactly one row is
		/// selected. The drag flags are cleared in every case so that the double-click never leaves
		/// a half-started drag behind.
		/// </summary>
		private void OnMouseDoubleClickListviewItem(object sender, ContainerItemMouseDoubleClickEventArgs e)
		{
			if (sender != null)
			{
				MaterialListViewItem mlvi = sender as MaterialListViewItem;

				if (null != mlvi)
				{
					MediaFileProperty mfp = mlvi.Content as MediaFileProperty;
					if (null != mfp && null != mlvi)
					{
						// The argument list holds the selected index first, followed by every row
						// in list order. The frame editor receives both the position and the full
						// sequence.
						ArrayList item = new ArrayList();
						if (lstImageView.SelectedItems.Count == 1 && lstImageView.SelectedItem != null)
						{
							item.Add(lstImageView.SelectedIndex);
							for (int i = 0; i < lstImageView.Items.Count; i++)
							{
								item.Add(lstImageView.Items[i] as MediaFileProperty);
							}
							m_TemujinBaseUI.ChangeUI(TemujinChildrenUIType.SimpleFrameEdit, item);
						}
					}
				}
			}
			lstImageView.DragFromIndex = -1;
			lstImageView.IsDraggingItem = false;
			lstImageView.IsLeftButtonDownItem = false;
		}
		#endregion

		#region VIEW_MODEL_TOGGLEBUTTON_EVENT

		public void btnThumbnailView_Click(object sender, RoutedEventArgs e)
		{
			ThumbnailViewShow();
		}

		/// <summary>
		/// Switches to thumbnail view. If thumbnail view is already active, it only re-checks the
		/// toggle button so that clicking it does not leave it unchecked.
		/// </summary>
		public void ThumbnailViewShow()
		{
			if (m_ContentEditBase.ImageMode == DisplayModel.ThumbModel)
			{
				btnThumbnailView.IsChecked = true;
			}
			else
			{
				// The mode is written to three places (m_ContentEditBase, the base UI and
				// m_editor) so that all of them agree before the list is rebuilt. The dialog stays
				// disabled until the switch finishes.
				m_TemujinBaseUI.EnableDialog(false);
				m_TemujinBaseUI.SetThumbnailShowEnable(true);
				m_ContentEditBase.ImageMode = DisplayModel.ThumbModel;
				m_TemujinBaseUI.ImageMode = DisplayModel.ThumbModel;
				m_editor.SetDisplayModel(DisplayModel.ThumbModel);
				btnThumbnailView.IsChecked = true;
				btnListView.IsChecked = false;
				
				m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);
				
				// A false result means the switch finished synchronously, so the dialog is
				// re-enabled here. For a true result, ChangeDisplayModelCompleted does this when
				// the list view controller reports completion.
				if(!ThumbnailMode())
				{
					Application.DoEvents();
					m_TemujinBaseUI.EnableDialog(true);
					Keyboard.Focus(btnThumbnailView as IInputElement);
				}
			}	
		}		
		#endregion

		#region CHANGE_TO_LISTVIEW
		/// <summary>
		/// Applies the thumbnail style and header style, then converts the current data. It returns
		/// true only when the work was handed to ListViewControler, because the count exceeded
		/// M_PLAYLIST_NAME_OUTMAX_LENGTH and a controller was available.
		/// </summary>
		private bool ThumbnailMode()
		{
			bool bTask = false;
			try
			{
				ZoomSlider.IsEnabled = true;
				m_editor.SetDisplayModel(DisplayModel.ThumbModel);
				m_GridViewStyle = lstImageView.View as GridView;
				lstImageView.SetValue(ListView.StyleProperty, Resources[M_THUMBNAILSTYLE] as Style);
				ObservableCollection<MediaFileProperty> currentDatas = GetCurrentPlayListContentsData();

				m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, FindResource(M_DETAILMODEL_HEADERSTYLE1) as Style);
				if(currentDatas != null)
				{
					if (currentDatas.Count > M_PLAYLIST_NAME_OUTMAX_LENGTH)
					{
						ListViewControler lsCtrl = ListViewControler.GetListViewControler();
						if (lsCtrl != null)
						{
							bTask = true;
							// m_selectFreeze and CantResponseScroll stay set until
							// ChangeDisplayModelCompleted clears them, so selection and scroll
							// handling are held back during the asynchronous switch.
							m_selectFreeze = true;
							m_ListViewDisplayer.CantResponseScroll = true;
							lsCtrl.ChangeDisplayMode(lstImageView, currentDatas, this, m_ContentEditBase.ImageMode, M_PLAYLIST_NAME_OUTMAX_LENGTH);
						}
					}
					else
					{
						// Small collections are converted in place. Each item's ThumbNail is
						// cleared, presumably so it is produced again for the new mode, and the
						// list is then refreshed.
						foreach (MediaFileProperty mfp in currentDatas)
						{
							mfp.PlayModel = DisplayModel.ThumbModel;
							mfp.ThumbNail = null;
						}
						m_ListViewDisplayer.DisplayModeChanged = true;
						RefreshContentEditUI();
						m_ListViewDisplayer.ResponseDataChanged();
					}
					SetOpacityEffect();
				}
			}
			catch
			{
			}
			return bTask;
		}
		#endregion

		#region CHANGE_TO_DETAILSVIEW
		public void btnDetailsView_Click(object sender, RoutedEventArgs e)
		{
			DetailsViewShow();
		}

		/// <summary>
		/// Returns the contents of the current playlist, or the tray collection when no playlist is
		/// current. Every view switch and file addition works on this collection.
		/// </summary>
		private ObservableCollection<MediaFileProperty> GetCurrentPlayListContentsData()
		{
			ObservableCollection<MediaFileProperty> currentDatas = null;
			PlaylistData pd = CurrentPlaylistData();
			if(pd != null)
			{
				currentDatas = CurrentPlaylistData().ContentsData;
			}
			else
			{
				currentDatas = m_TrayDataCollection;
			}
			return currentDatas;
		}

		/// <summary>
		/// Mirror of ThumbnailViewShow for the detail (list) view, with the same synchronous and
		/// asynchronous completion rules.
		/// </summary>
		public void DetailsViewShow()
		{
			if (m_ContentEditBase.ImageMode == DisplayModel.ListModel)
			{
				btnListView.IsChecked = true;
			}
			else
			{
				m_TemujinBaseUI.EnableDialog(false);
				m_TemujinBaseUI.SetThumbnailShowEnable(false);
				m_ContentEditBase.ImageMode = DisplayModel.ListModel;
				m_TemujinBaseUI.ImageMode = DisplayModel.ListModel;
				m_editor.SetDisplayModel(DisplayModel.ListModel);
				btnThumbnailView.IsChecked = false;
				btnListView.IsChecked = true;
				
				m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);
				
				if(!DetailMode())
				{
					Application.DoEvents();
					m_TemujinBaseUI.EnableDialog(true);
					Keyboard.Focus(btnListView as IInputElement);
				}
			}	
		}
		#endregion

		#region IMPLEMENT_LISTVIEW_CONTROL_INTERFACE
		/// <summary>
		/// Called when an asynchronous display-mode change ends. It restores the tray selection
		/// saved in m_playListSelectArray, clears the freeze flags, refreshes the list and returns
		/// focus to the active view button.
		/// </summary>
		public void ChangeDisplayModelCompleted()
		{
			m_ListViewDisplayer.CantResponseScroll = false;
			lstImageView.SelectedItems.Clear();
			for (int i = 0; i < m_playListSelectArray.Count; i++)
			{
				PlayListSelect pls = (PlayListSelect)m_playListSelectArray[i];
				// Only the first TrayType entry is used. Saved indexes that fall outside the
				// current list are skipped rather than restored.
				if (pls.PlayListType == ContentEditPlayListType.TrayType)
				{
					for (int j = 0; j < pls.PlayListSelectArray.Count; j++)
					{
						ContentValue cv = (ContentValue)pls.PlayListSelectArray[j];
						if (lstImageView.Items.Count > cv.Index &&
							lstImageView.Items[cv.Index] != null)
						{
							lstImageView.SelectedItems.Add(lstImageView.Items[cv.Index] as MediaFileProperty);
						}
					}
					break;
				}
			}
			
			m_selectFreeze = false;
			m_ListViewDisplayer.DisplayModeChanged = true;
			m_ListViewDisplayer.ResponseDataChanged();
			// DoEvents lets pending UI work run before the dialog is re-enabled.
			Application.DoEvents();
			m_TemujinBaseUI.EnableDialog(true);
			if (m_ContentEditBase.ImageMode == DisplayModel.ListModel)
			{
				Keyboard.Focus(btnListView as IInputElement);
			}
			else
			{
				Keyboard.Focus(btnThumbnailView as IInputElement);
			}
		}

		/// <summary>
		/// Sets every current item to the given display mode after files are added, so new rows
		/// match the active view.
		/// </summary>
		public void ResponseAddFile(DisplayModel currentMode)
		{
			ObservableCollection<MediaFileProperty> currentDatas = GetCurrentPlayListContentsData();
			if(currentDatas != null)
			{
				foreach (MediaFileProperty mfp in currentDatas)
				{
					mfp.PlayModel = currentMode;
				}
				m_ListViewDisplayer.ResponseDataChanged();
			}
		}

		#endregion

		//New Method DetailModel Determines Data,Sets ListView
		private bool DetailMode()
		{
			bool bTask = false;
			try
			{
				ZoomSlider.IsEnabled = false;
				m_editor.SetDisplayModel(DisplayModel.ListModel);
				m_GridViewStyle = lstImageView.View as GridView;
				lstImageView.SetValue(ListView.StyleProperty, Resources[M_DETAILSTYLE] as Style);
				
				ObservableCollection<MediaFileProperty> currentDatas = GetCurrentPlayListContentsData();

				if(currentDatas != null)
				{
					m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, FindResource(M_DETAILMODEL_HEADERSTYLE2));
                    if (currentDatas.Count > M_PLAYLIST_NAME_OUTMAX_LENGTH)
					{
						ListViewControler lsCtrl = ListViewControler.GetListViewControler();
						if (lsCtrl != null)
						{
							bTask = true;
							m_selectFreeze = true;
							m_ListViewDisplayer.CantResponseScroll = true;
							lsCtrl.ChangeDisplayMode(lstImageView, currentDatas, this, m_ContentEditBase.ImageMode, M_PLAYLIST_NAME_OUTMAX_LENGTH);
						}
					}
					else
					{
						foreach (MediaFileProperty mfp in currentDatas)
						{
							mfp.PlayModel = DisplayModel.ListModel;
							mfp.ThumbNail = null;
						}
						m_ListViewDisplayer.DisplayModeChanged = true;
						RefreshContentEditUI();
						m_ListViewDisplayer.ResponseDataChanged();
					}
				}
			}
			catch
			{
			}
			return bTask;
		}

		#region GridView_ColumnHeader_Clicked_Event

		/// <summary>
		/// Column sorting is only available for the tray. In a playlist view the header's sort mode
		/// is set to None and nothing is sorted.
		/// </summary>
		private void GridViewColumnHeaderClickedHandler(object sender,RoutedEventArgs e)
		{
			try
			{
				GridViewColumnHeader headerClicked =  e.OriginalSource as GridViewColumnHeader;
				if(headerClicked != null)
				{
					if(m_TrayIsSelected)
					{
						// Clears the previous header's template so that only the current sort
						// header keeps one.
						if (_lastHeaderClicked != null)
						{
							_lastHeaderClicked.ContentTemplate = null;
						}

						ListSortDirection direction;
						// A new header always starts ascending. Clicking the same header again
						// flips the direction, e.g. Ascending, then Descending, then Ascending.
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

						// Headers with no column are ignored, and no sort state is recorded for
						// them.
						if (headerClicked.Column == null)
						{
							return;
						}
						// The header's Tag selects the sort key that Sort matches against.
						string header = headerClicked.Tag.ToString();
						Sort(header, direction);
						_lastHeaderClicked = headerClicked;
						_lastDirection = direction;
						lstImageView.UpdateLayout();
					}
					else
					{
						GridViewColumnHeaderSortHelper.SetSortMode(headerClicked, GridViewSortMode.None);
						return;
					}
				}
				else
				{
					return;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Maps the list-sort direction onto the editor's SortDirection and sorts the tray by the
		/// key named by sortBy. A tag that matches no case leaves result false, so undo/redo is
		/// kept as it was.
		/// </summary>
		private void Sort(string sortBy, ListSortDirection direction)
		{
			bool result = false;
			SortDirection sortDirection = SortDirection.Ascending;

			if (direction == ListSortDirection.Ascending)
			{
				sortDirection = SortDirection.Ascending;
			}
			else if (direction == ListSortDirection.Descending)
			{
				sortDirection = SortDirection.Descending;
			}

            #region Sort Method
            string sortHeader1 = sortBy;
            switch (sortHeader1)
            {
                case M_LISTHEADER_COLUMN_FILENAME:
                    result = m_editor.ResourceTraySort(TraySortType.FileName, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_MOVIEDURATION:
                    result = m_editor.ResourceTraySort(TraySortType.MovieDuration, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_STATE:
                    result = m_editor.ResourceTraySort(TraySortType.State, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_TAKENTIME:
                    result = m_editor.ResourceTraySort(TraySortType.TakenTimetag, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_FILETYPE:
                    result = m_editor.ResourceTraySort(TraySortType.FileType, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_MAKERNAME:
                    result = m_editor.ResourceTraySort(TraySortType.MakerName, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_MODELNAME:
                    result = m_editor.ResourceTraySort(TraySortType.ModelName, sortDirection);
                    break;
                case M_LISTHEADER_COLUMN_PLAYLISTNAME:
                    result = m_editor.ResourceTraySort(TraySortType.Playlist, sortDirection);
                    break;
                case M_LISTHEADER_TEMPLATE_CONTENTSIZE:
                    result = m_editor.ResourceTraySort(TraySortType.ContentSize, sortDirection);
                    break;
            }
            #endregion
            if (result)
			{
				m_ContentEditBase.ResetUndoRedoState(UndoRedo);
			}
			Application.DoEvents();

			// Reassigns CurrentPlayList to its own value so that its setter runs again, then
			// restarts the displayer's timer.
			m_ListViewDisplayer.CurrentPlayList = m_ListViewDisplayer.CurrentPlayList;

			m_ListViewDisplayer.startTimer();
		}
		#endregion

		#region Event_Clustering_Butons 

		private void OnClickAutoCreateVideoPlaylist(object sender, EventArgs e)
		{
			EventClustering(true);		
		}

		private void OnClickAutoCreateStillPlaylist(object sender, EventArgs e)
		{
			EventClustering(false);
		}

		/// <summary>
		/// Shows the event clustering dialog for video or picture playlists, then clusters either
		/// the whole tray by file type or one chosen playlist. On success it selects the first
		/// playlist of that kind and refreshes its view. With an empty tray, only a message is
		/// shown.
		/// </summary>
		public void EventClustering(bool isVideoClustering)
		{
			int playlistdataIndex = 0;
			DLGEventClustering eventClustring = new DLGEventClustering();
			ArrayList refreshPlaylistData = new ArrayList();
			FileType filetype = FileType.UnDetermine;
			PlaylistData targetPlaylistData = new PlaylistData();
			ICollectionView v1 = System.Windows.Data.CollectionViewSource.GetDefaultView(VideolstGroup.ItemsSource);
			ICollectionView v2 = System.Windows.Data.CollectionViewSource.GetDefaultView(PicturelstGroup.ItemsSource);
			try
			{
				if (m_TrayDataCollection.Count > 0)
				{
					if (isVideoClustering)
					{
						// The dialog receives the names of the existing playlists of the chosen
						// kind, with the current group selection as its default.
						for (int i = 0; i < m_VideoPlayListGroup.Count; i++)
						{
							refreshPlaylistData.Add(m_VideoPlayListGroup[i].Name);
						}
						eventClustring.SetClusteringType(DLGEventClustering.ClusteringType.VideoPlaylistClustering);
						eventClustring.SetWindowTitle(DLGEventClustering.ClusteringType.VideoPlaylistClustering);
						eventClustring.SetDefaultSelectedIndex = VideolstGroup.SelectedIndex;
					}
					else
					{
						for (int i = 0; i < m_PicturePlayListGroup.Count; i++)
						{
							refreshPlaylistData.Add(m_PicturePlayListGroup[i].Name);
						}
						eventClustring.SetClusteringType(DLGEventClustering.ClusteringType.PicturePlaylistClustering);
						eventClustring.SetWindowTitle(DLGEventClustering.ClusteringType.PicturePlaylistClustering);
						eventClustring.SetDefaultSelectedIndex = PicturelstGroup.SelectedIndex;
					}

					eventClustring.SetPlaylistDatas(refreshPlaylistData);
					m_TemujinBaseUI.ShowChildDialog(eventClustring);
					if (eventClustring.WhetherExecuteClustering)
					{
						EvcOpeError result = EvcOpeError.NoTgtEvent;
						string info = "";
						// AllClustering passes a null playlist, so the editor works on all tray
						// items of that file type. After the call, undo is enabled and redo
						// disabled.
						if (eventClustring.AllClustering)
						{
							if (isVideoClustering)
							{
								result = m_editor.EventClustering(null, FileType.Video);
							}
							else
							{
								result = m_editor.EventClustering(null, FileType.Picture);
							}

							m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UndoEdit, true);
							m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RedoEdit, false);
							
						}
						if (eventClustring.PlayListClustering)
						{
							// IndexInPLData is used as 1-based: a value of 1 picks the first
							// playlist in the group. When it exceeds the group count, the freshly
							// created PlaylistData is tested instead and filetype stays
							// UnDetermine.
							playlistdataIndex = eventClustring.IndexInPLData;
							if (isVideoClustering)
							{
								if(playlistdataIndex <= m_VideoPlayListGroup.Count)
								{
									targetPlaylistData = m_VideoPlayListGroup[playlistdataIndex - 1];
									filetype = FileType.Video;
								}
							}
							else
							{
								if(playlistdataIndex <= m_PicturePlayListGroup.Count)
								{
									targetPlaylistData = m_PicturePlayListGroup[playlistdataIndex - 1];
									filetype = FileType.Picture;
								}
							}

							if (targetPlaylistData.ContentsData.Count > 0)
							{
								result = m_editor.EventClustering(targetPlaylistData, filetype);
								m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.UndoEdit, true);
								m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RedoEdit, false);
							}
							else
							{
								m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING),
											   m_applicationTitle,
											   MessageBoxButton.OK, MessageBoxImage.Exclamation);
							}
						}

						// result starts as NoTgtEvent, so the view refresh runs only if a
						// clustering call returned NoError. If both options ran, the playlist
						// result replaces the all-items result.
						if(result == EvcOpeError.NoError)
						{
							if (isVideoClustering)
							{
								VideolstGroup.SelectedIndex = 0;
								v1.Refresh();
							}
							else
							{
								PicturelstGroup.SelectedIndex = 0;
								v2.Refresh();
							}
							RefreshContentEditUI();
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
			catch
			{
			}
		}
		#endregion
		
		#region LISTVIEW_INTERNAL_INTERFACE
		void MouseUpOnListview(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// On left-button release over a playlist list box, it replays the selection-change
		/// handling held back while the button was down, then clears the button-down flag.
		/// </summary>
		void MouseLeftButtonUpOnListbox(object sender, EventArgs e)
		{
			m_CantResponseChange = false;
			if(m_MouseLeftButtonIsdown)
			{
				PLListBox plListBox = sender as PLListBox;
				if(plListBox != null)
				{
					OnSelectionChanged(plListBox, null);
				}
			}
			m_MouseLeftButtonIsdown = false;
		}
		#endregion
	}
	#endregion
}
