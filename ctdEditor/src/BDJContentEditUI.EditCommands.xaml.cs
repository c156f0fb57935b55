/*
 * Drives the content-edit page for BDJ playlists, the contents tray and online albums, covering
 * page load and list-view styling, menu and context-menu commands, cut/copy/paste of media items,
 * playback requests and playlist create, rename, play and delete. On load it pulls the bound
 * collections from m_editor, restores the previously selected list and updates menu availability.
 * Cut, copy and paste share page fields: cut or copy fills a pending list and sets one of two mode
 * flags, and paste reads them to either move the items between playlists or add copies. Playback
 * handlers build an argument list or an OnlineSource and pass it to m_TemujinBaseUI.ChangeUI,
 * usually queued through the Dispatcher at Send priority.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Temujin.Model;
using Bravenia.Utility;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility.StateManagerLogic;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using Bravenia.Model;


namespace Bravenia.UI.Base
{
	public partial class BDJContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
	{




        #region BDJ,Tray,OnlineAlbum  Edit
        /// <summary>
        /// Reloads the tray, BDJ and online-album binding data from the editor and rebinds both
        /// playlist lists, without the display-mode, selection and menu work that OnLoaded does.
        /// Default playlist names are formatted from the localized templates with an empty
        /// argument. The edit box then shows the name of the selected BDJ playlist. Any exception
        /// is swallowed, so the page keeps whatever state the earlier statements already set.
        /// </summary>
        public void GetContentEditUIDataSecondTime()
        {
            try
            { 
                string strDetaultPlaylis = string.Empty;
                string slideDefaultPlaylist = string.Empty;
                strDetaultPlaylis = string.Format(m_stringLoader.GetString(M_PLAYLIST_DEFAULT_NAME), "");
                slideDefaultPlaylist = string.Format(m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME), "");
                m_TrayDataCollection = m_editor.GetTrayBindingData();
                m_BDJDataPlayListGroup = m_editor.GetUIBindingData(FileType.BDJINFO);
                m_OnlineAlbumDataPlayListGroup = m_editor.GetUIBindingData(FileType.ONLINE);
                m_editor.SetDefaultPlaylistName(strDetaultPlaylis, FileType.BDJINFO);
                m_editor.SetDefaultPlaylistName(slideDefaultPlaylist, FileType.PICTURE);
                BDJPlaylistGroup.ItemsSource = m_BDJDataPlayListGroup;
                OnlineAlbumlstGroup.ItemsSource = m_OnlineAlbumDataPlayListGroup;
                EditBoxOfBDJPlayList.Text = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].Name;
            }
            catch
            {
            }

        }

		private void OnLoaded(object sender, EventArgs e)
		{
            try
            { 
                // These three change flags are read before any binding or selection work, so the
                // non-tray branch below can write the same values back once loading has finished.
                bool projectIsChange = StateManager.GetStateManagerInstance().GetProjectChange();
                bool pvIsChange = StateManager.GetStateManagerInstance().GePreviewChange();
                bool projectDataIsChange = StateManager.GetStateManagerInstance().GetProjectDataChange();
                string strDetaultPlaylis = string.Empty;
                string slideDefaultPlaylist = string.Empty;
                strDetaultPlaylis = string.Format(m_stringLoader.GetString(M_PLAYLIST_DEFAULT_NAME), string.Empty);
                slideDefaultPlaylist = string.Format(m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME), "");

                m_TrayDataCollection = m_editor.GetTrayBindingData();
                m_BDJDataPlayListGroup = m_editor.GetUIBindingData(FileType.BDJINFO);
                m_OnlineAlbumDataPlayListGroup = m_editor.GetUIBindingData(FileType.ONLINE);
                m_editor.SetDefaultPlaylistName(strDetaultPlaylis, FileType.BDJINFO);
                m_editor.SetDefaultPlaylistName(slideDefaultPlaylist, FileType.PICTURE);

                // The editor and the list view both take the display mode from
                // m_ContentEditBase.ImageMode. The zoom slider is enabled only in thumbnail mode.
                m_editor.SetDisplayModel(m_ContentEditBase.ImageMode);
                SetListViewStyle(m_ContentEditBase.ImageMode);
                if (m_ContentEditBase.ImageMode == DisplayModel.Thumbnail)
                {
                    btnThumbnailView.IsChecked = true;
                    btnListView.IsChecked = false;
                    ZoomSlider.IsEnabled = true;
                }
                else
                {
                    btnThumbnailView.IsChecked = false;
                    btnListView.IsChecked = true;
                    ZoomSlider.IsEnabled = false;
                }

                // The interface registration, the ItemsSource binding and the two grid-view
                // resource lookups run only on the first load. TryFindResource returns null for a
                // missing key, so m_diskView or m_albumView can be null.
                if (m_ContentEditUILoadFirst)
                {
                    m_editor.SetFileAddInfoIf(this);
                    BDJPlaylistGroup.ItemsSource = m_BDJDataPlayListGroup;
                    OnlineAlbumlstGroup.ItemsSource = m_OnlineAlbumDataPlayListGroup;
                    m_ContentEditUILoadFirst = false;
                    m_diskView = TryFindResource(DISK_GRIDVIEW_SOURCE) as ViewBase;
                    m_albumView = TryFindResource(ALBUM_GRIDVIEW_SOURCE) as ViewBase;

                }
                // Restores the selection when the tray is not active. If the remembered playlist
                // type is unknown, the BDJ list is tried first, then the online-album list, and if
                // neither has a selection the page falls back to the tray. A known type restores
                // the saved index in the matching list. With no playlists at all, the page also
                // falls back to the tray.
                if (!m_TrayIsSelected)
                {
                    if (BDJPlaylistGroup.Items.Count > 0 || OnlineAlbumlstGroup.Items.Count > 0)
                    {
                        if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType)
                        {
                            if (m_ContentEditBase.GetSelectListboxItem(BDJPlaylistGroup))
                            {
                                m_BDJPlaylistIsSelected = true;
                                m_OnlineAlbumIsSelected = false;
                            }
                            else if (m_ContentEditBase.GetSelectListboxItem(OnlineAlbumlstGroup))
                            {
                                m_BDJPlaylistIsSelected = false;
                                m_OnlineAlbumIsSelected = true;
                            }
                            else
                            {
                                this.FromPlaylistToContentsTray();
                            }
                        }
                        else if (m_playListSelect.PlayListType == ContentEditPlayListType.BDJType)
                        {
                            BDJPlaylistGroup.SelectedIndex = m_playListSelect.SelectPlayListNo;
                        }
                        else
                        {
                            OnlineAlbumlstGroup.SelectedIndex = m_playListSelect.SelectPlayListNo;
                        }

                    }
                    else
                    {
                        this.FromPlaylistToContentsTray();
                    }
                    if (m_TemujinBaseUI != null)
                    {
                        // When the selected BDJ playlist is the add-model entry, creating and
                        // renaming playlists is disabled from the menu. Any real playlist enables
                        // both.
                        if (BDJPlaylistGroup.SelectedItems.Count > 0)
                        {
                            currentPlaylistData = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex];
                            
                            if (currentPlaylistData.IsAddModel)
                            {
                                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistCreate, false);
                                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistLabelEditing, false);
                            }
                            else
                            {
                                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistCreate, true);
                                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlaylistLabelEditing, true);
                            }
                        }
                        // If the online-album list also has a selection, it overwrites
                        // currentPlaylistData, so the online selection takes precedence here.
                        if (OnlineAlbumlstGroup.SelectedItems.Count > 0)
                        {
                            currentPlaylistData = m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex];
                        }

                    }



                    m_applicationTitle = m_stringLoader.GetString(ID_COMMON_PROGRAM_NAME);
                    StateManager.GetStateManagerInstance().SetProjectChange(projectIsChange);
                    StateManager.GetStateManagerInstance().SetPreviewChange(pvIsChange);
                    StateManager.GetStateManagerInstance().SetProjectDataChange(projectDataIsChange);
                    m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);
                }
                else
                {
                    // When the tray is active, the page stays on the tray and the BDJ-selected
                    // flag is cleared. The saved change flags are not written back on this path.
                    this.FromPlaylistToContentsTray();
                    m_BDJPlaylistIsSelected = false;
                }
                GetContentEditUIMenuStatus();

                if (m_TemujinBaseUI != null)
                {
                    m_TemujinBaseUI.ContentEditMenuItemStatus();
                }
               
            }
            catch
            {
            }
		}


		/// <summary>
		/// Set Lisview to different  style.
		/// </summary>
		/// <param name="displayModel"></param>
		public void SetListViewStyle(DisplayModel displayModel)
		{
			// Only a GridView-based view is restyled. Any other view, or none, leaves the list
			// untouched. The list style comes from the page's own Resources and becomes null if it
			// is missing. The header style uses FindResource, which searches up the resource tree
			// and throws if the key is not found.
			m_GridViewStyle = lstImageView.View as GridView;

			if (m_GridViewStyle == null)
			{
				return;
			}

			if (displayModel == DisplayModel.Thumbnail)
			{
				lstImageView.SetValue(Control.StyleProperty,this.Resources[M_THUMBNAILSTYLE] as Style);
				m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE1) as Style);
			}
			else
			{
				lstImageView.SetValue(Control.StyleProperty, this.Resources[M_DETAILSTYLE] as Style);
				m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty, this.FindResource(M_DETAILMODEL_HEADERSTYLE2) as Style);
			}
		}

		
		#region ContentsOperationMenu

		/// <summary>
        /// 画像、映像、音楽を削除する。
        /// 選択したコンテンツを削除する。何も選択されてない場合、キーは無効とする。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickDeleteContent(object sender,EventArgs e)
		{
            // Deletion of the selected contents is delegated to OnContentsDelete.
            OnContentsDelete();
		}
 
        /// <summary>
        /// 画像、映像、音楽を再生する。
        /// 一つ以上のコンテンツが選択された場合は、選択したコンテンツを再生する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickPlayContent(object sender, EventArgs e)
        {
            OnContentsPlay();
        }

			
		/// <summary>
        /// 画像を左回転を行う。
        /// 一つ以上の画像が選択された場合は、選択した画像を左回転を行う。
		/// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void OnClickRotateLeft(object sender, EventArgs e)
		{
			// Rotates the selected pictures 90 degrees to the left, passed as -90. The current BDJ
			// playlist is given when one is selected. Otherwise, for the tray or an online album,
			// null is passed.
			if (this.BDJPlaylistGroup.SelectedItem != null)
			{
                PlaylistData curPlaylist = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(-90, lstImageView, curPlaylist); 
			}
			else
			{
                m_ContentEditBase.PictureRotate(-90, lstImageView,null); 
			}
			
		}

		/// <summary>
        /// 一つ以上の画像が選択された場合は、選択した画像を右回転を行う。
		/// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void OnClickRotateRight(object sender, EventArgs e)
		{
			// Same as the left rotation, but uses +90 for a clockwise turn.
			if (this.BDJPlaylistGroup.SelectedItem != null)
			{
				PlaylistData curPlaylist = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
                m_ContentEditBase.PictureRotate(90,lstImageView, curPlaylist);  
			}
			else
			{
                m_ContentEditBase.PictureRotate(90, lstImageView, null); 
			}
		}


        //To onimusha editor
        private void OnClickEditVideo(object sender, EventArgs e)
        {
            this.StartOnimushaEditor();
        }
		#endregion
		

		#region ContextMenu

		private void ContextMenuContentPlay_Click(object sender, EventArgs e)
		{
			// Only sets the play flag on the context menu. The playback itself is handled wherever
			// that flag is read.
			ListviewContentMenu.IsPlayContextClickSign = true;
		}

		private void ContextMenuContentCut_Click(object sender, EventArgs e)
		{
			try
			{
				this.OnContentsCut();
			}
			catch
			{
			}


		}

		private void ContextMenuContentCopy_Click(object sender, EventArgs e)
		{
			try
			{
				this.OnContentsCopy();
			}
			catch
			{
			}


		}
		private void ContextMenuContentTurnLeft_Click(object sender, EventArgs e)
		{
			if (this.BDJPlaylistGroup.SelectedItem != null)
			{
				PlaylistData curPlaylist = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
				m_ContentEditBase.PictureRotate(-90, lstImageView, curPlaylist); 
			}
			else
			{
				m_ContentEditBase.PictureRotate(-90, lstImageView, null); 
			}
		}

		private void ContextMenuContentTurnRight_Click(object sender, EventArgs e)
		{
			if (this.BDJPlaylistGroup.SelectedItem != null)
			{
				PlaylistData curPlaylist = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
				m_ContentEditBase.PictureRotate(90,lstImageView, curPlaylist);  
			}
			else
			{
				m_ContentEditBase.PictureRotate(90, lstImageView, null);
			}
		}

		private void ContextMenuTrayVideoEdit_Click(object sender, EventArgs e)
		{
			StartOnimushaEditor();
		}
		private void ContextMenuDateChange_Click(object sender, EventArgs e)
		{
			try
			{
				// Takes the contents whose recorded date can be changed. A null or empty result
				// opens nothing, otherwise the date-time edit screen receives the list.
				ArrayList alTemp = null;
				alTemp = this.ContentToChangeRecordDate();

				if (alTemp == null || alTemp.Count < 1)
				{
					return;
				}
				m_TemujinBaseUI.ChangeUI(TemujinChildrenUIType.RecordedDateTimeEditUI, alTemp);
			}
			catch
			{
			}
		}
		private void ContextMenuContentDelete_Click(object sender, EventArgs e)
		{
			this.OnContentsDelete();
		}

		private void ContextMenuContentAddFile_Click(object sender, EventArgs e)
		{
			try
			{
				m_TemujinBaseUI.AddFileFromDialog();
			}
			catch
			{
			}
		}

		private void ContextMenuContentAddFromDevice_Click(object sender, EventArgs e)
		{
			try
			{
				m_TemujinBaseUI.ImportFile();
			}
			catch
			{
			}
		}

		private void ContextMenuContentAddFromAlbum_Click(object sender, EventArgs e)
		{
			// Unlike the neighbouring handlers this call has no try/catch, so an exception from it
			// propagates.
			m_TemujinBaseUI.AddContentFromAlbum();
		}

		private void ContextMenuContentPlayList_Click(object sender, EventArgs e)
		{
			try
			{
				this.PlayPlayList();
			}
			catch
			{
			}
		}


		private void ContextMenuContentPaste_Click(object sender, EventArgs e)
		{
			try
			{
				this.OnContentsPaste();
			}
			catch
			{
			}
		}

		private void ContextMenuContentDateTaken_Click(object sender, EventArgs e)
		{
			try
			{
				// Records the matching sort combo item, then sorts by taken time in ascending
				// order.
				m_CurrentComboBoxItem = this.SortByTakenTime;
                this.ContentSort(TraySortType.SortByTakenTime, SortType.Asc);
			}
			catch
			{
			}
		}

		private void ContextMenuContentDateModified_Click(object sender, EventArgs e)
		{
			try
			{
				// Records the update-time combo item and sorts with TraySortType.SortByCreateTime
				// in descending order.
				m_CurrentComboBoxItem = this.SortByUpdateTime;
                this.ContentSort(TraySortType.SortByCreateTime, SortType.Dec);
			}
			catch
			{
			}
		}

		private void ContextMenuThumbnailShow_Click(object sender, EventArgs e)
		{
			try
			{
				this.ThumbnailViewShow();
			}
			catch
			{
			}
		}

		private void ContextMenuDetailShow_Click(object sender, EventArgs e)
		{
			try
			{
				this.DetailsViewShow();
			}
			catch
			{
			}
		}

		private void ContextMenuContentSelectAll_Click(object sender, EventArgs e)
		{
			try
			{
				this.OnSelecteAll();
			}
			catch
			{
			}
		}

		#endregion

		#region Cut/Copy/Paste operation logic

        /// <summary>
        /// Copy操作処理
        /// </summary>
        public void OnContentsCopy()
        {
            // Enters copy mode: any pending cut is dropped and dimmed items get full opacity
            // again. The source type defaults to FileType.ALL and becomes BDJINFO only when the
            // tray or a BDJ playlist is the source. Paste later compares this value with the
            // target playlist type, so a copy taken from an online album cannot be pasted.
            // Selected items that are not MediaFileProperty are skipped.
            m_ContentEditBase.ResetUndoRedoState(UndoRedo);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPaste, true);
            this.m_ContentsIsCopied = true;
            this.m_ContentsIsCutedFromPlayList = false;
            if (m_CutPasteContents != null)
            {
                this.m_CutPasteContents.Clear();
            }
            this.lstImageView.IsAllItemOpacity = true;
            m_CopyPasteContentsArrayList.Clear();
            this.m_ContentsTypeSource = FileType.ALL;
            if (m_TrayIsSelected || this.BDJPlaylistGroup.SelectedItem != null)
            {
                this.m_ContentsTypeSource = FileType.BDJINFO;
                for (int i = 0; i < this.lstImageView.SelectedItems.Count; ++i)
                {
                    MediaFileProperty prop = this.lstImageView.SelectedItems[i] as MediaFileProperty;
                    if (prop != null)
                    {
                        m_CopyPasteContentsArrayList.Add(this.lstImageView.SelectedItems[i] as MediaFileProperty);
                    }
                }
            }
        }

        private void SetPasteMenuItemState()
        {
            // Paste is first disabled, then enabled again if either a pending cut list or a copy
            // list has items. The cut list is checked first.
            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPaste, false);
            if (this.m_CutPasteContents != null && this.m_CutPasteContents.Count > 0)
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPaste, true);
                return;
            }
            if (this.m_CopyPasteContentsArrayList != null && this.m_CopyPasteContentsArrayList.Count > 0)
            {
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPaste, true);
            }
        }
        private void OnUnLoaded(object sender, EventArgs e)
		{
            // Leaving the page drops a pending cut and restores item opacity, while the copy list
            // is kept and can still be pasted after returning.
            if (this.m_CutPasteContents != null)
            {
                this.m_CutPasteContents.Clear();
            }
            this.lstImageView.IsAllItemOpacity = true;
		}

        /// <summary>
        /// Cut操作処理
        /// </summary>
        public void OnContentsCut()
        {
            // Enters cut mode and replaces any previous cut. Items are collected only when a BDJ
            // playlist is selected, so a cut in the tray gathers nothing. Each selected item is
            // dimmed through its container to show it is pending, and the source playlist is
            // remembered so paste can move the items out of it.
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPaste, true);
            m_ContentEditBase.ResetUndoRedoState(UndoRedo);
            this.m_ContentsIsCutedFromPlayList = true;
            this.m_ContentsIsCopied = false;
            if (this.m_CutPasteContents != null)
            {
                this.m_CutPasteContents.Clear();
            }
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                this.lstImageView.IsAllItemOpacity = true;
                for (int i = 0; i < this.lstImageView.Items.Count; ++i)
                {
                    MaterialListViewItem container = this.lstImageView.ItemContainerGenerator.ContainerFromIndex(i) as MaterialListViewItem;
                    if (container.IsSelected)
                    {
                        container.IsOpacity = false;
                        this.m_CutPasteContents.Add(this.lstImageView.Items[i] as MediaFileProperty);
                    }
                }
                this.m_PlayListCutedFrom = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
            }
        }

        /// <summary>
        /// Paste操作処理
        /// </summary>
        public void OnContentsPaste()
        {
            try
            {
                bool isError = false;
                // Paste needs a selected BDJ playlist as the target, and stops when
                // ShowErrorContentReachLimit reports that the target playlist has hit its content
                // limit.
                if (this.BDJPlaylistGroup.SelectedItem == null)
                {
                    return;
                }
                PlaylistData newPlayProData = this.BDJPlaylistGroup.SelectedItem as PlaylistData;
                isError = m_ContentEditBase.ShowErrorContentReachLimit(newPlayProData);
                if (isError)
                {
                    return;
                }

                this.lstImageView.IsAllItemOpacity = true;
                // Cut branch. Paste is cancelled if the playlist the items were cut from no longer
                // exists in the list. Each item takes the current display mode before the editor
                // moves it from the source playlist to the target. Afterwards the cut state is
                // cleared and paste is disabled, so a cut can be pasted only once. Setting
                // DisplayModeChanged before ResponseDataChanged forces the list view to redraw.
                if (this.m_ContentsIsCutedFromPlayList)
                {
                    if (!m_ContentEditBase.IsExistInCurrentListBox(this.m_PlayListCutedFrom, this.BDJPlaylistGroup))
                    {
                        return;
                    }

                    if (this.m_CutPasteContents != null)
                    {
                        foreach (object obj in m_CutPasteContents)
                        {
                            MediaFileProperty prop = obj as MediaFileProperty;
                            if (prop != null)
                            {
                                prop.PlayModel = m_ContentEditBase.ImageMode;
                            }
                        }
                    }
                    this.m_PlayListCutedTo = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
                    this.m_editor.CutPasteContents(this.m_CutPasteContents, this.m_PlayListCutedFrom, this.m_PlayListCutedTo);
                    //For playlist title duration
                    TitleDuration();
                    this.m_CutPasteContents.Clear();
                    this.m_PlayListCutedFrom = null;
                    this.m_PlayListCutedTo = null;
                    this.m_ContentsIsCutedFromPlayList = false;
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentPaste, false);

                    //画面表示を更新するために必要
                    this.m_ListViewDisplayer.DisplayModeChanged = true;
                    this.m_ListViewDisplayer.ResponseDataChanged();

                }
                // Copy branch. The copy source type must equal the selected playlist's type, for
                // example BDJINFO copied from the tray into a BDJ playlist. Only MediaFileProperty
                // items are passed to AddMediaFile, each after taking the current display mode.
                // The copy list is not cleared, so the same copy can be pasted again.
                if (this.m_ContentsIsCopied)
                {
                    if (this.m_ContentsTypeSource != this.m_SelectedPlayList.Type)
                    {
                        return;
                    }
                    ArrayList alTemp = new ArrayList();
                    if (this.BDJPlaylistGroup.SelectedItem != null)
                    {


                        if (this.m_CopyPasteContentsArrayList != null)
                        {
                            MediaFileProperty mediaProp = null;
                            foreach (object obj in m_CopyPasteContentsArrayList)
                            {
                                mediaProp = obj as MediaFileProperty;
                                if (mediaProp != null)
                                {
                                    alTemp.Add(obj);
                                    mediaProp.PlayModel = m_ContentEditBase.ImageMode;
                                }
                            }
                        }
                        this.m_editor.AddMediaFile(alTemp, this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex], true);
                        //For playlist title duration
                        TitleDuration();
                        this.m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                    }
                }



                // Ordering commands and playlist playback are enabled only while the list view
                // still has items after the paste.
                if (this.lstImageView.Items.Count > 0)
                {
                    SetMenuOrderEnableState(true);
                    PlayListPlay.IsEnabled = true;
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentOrderChange, true);
                }
                else
                {
                    SetMenuOrderEnableState(false);
                    PlayListPlay.IsEnabled = false;
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.ContentOrderChange, false); ;
                }
            }
            catch
            {
            }
        }

		#endregion

		/// <summary>
		/// Method is invoked by ContentItem's PreviewMouseDoubleClick event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPreviewMouseDoubleClickListviewItem(object sender, MouseButtonEventArgs e)
		{
            // A double click with only the right button down is marked handled, so it does not
            // reach the playback handler below.
            if (e.RightButton == MouseButtonState.Pressed && e.LeftButton != MouseButtonState.Pressed)
            {                
                e.Handled = true;
            }
		}

		/// <summary>
		/// コンテンツの再生を行う要求があった場合に呼び出される。
		/// 映像ダブルクリック　Play映像　Play Slideshow から要求がきた場合に
		/// </summary>
		private void OnMouseDoubleClickListviewItem(object sender, ContainerItemMouseDoubleClickEventArgs e)
		{
			if (sender != null)
			{
				MaterialListViewItem curItem = sender as MaterialListViewItem;
				if (curItem != null)
				{
					MediaFileProperty curMediaProp = curItem.Content as MediaFileProperty;
					if (curMediaProp != null && curItem != null)
					{
						ArrayList playBackList = new ArrayList();
						// Playback starts only when exactly one item is selected. An online item
						// opens the online-album player with its index, album ID and service ID. A
						// local item builds a list whose first element is the selected index,
						// followed by every item in the view. For example, with items A, B, C and
						// B selected, the list is [1, A, B, C].
						if (lstImageView.SelectedItems.Count == 1 && lstImageView.SelectedItem != null)
						{
							if (curMediaProp.IsOnlineContent)
							{
								OnlineSource onlineSource = new OnlineSource();
								onlineSource.index = lstImageView.SelectedIndex;
								onlineSource.playListId = m_SelectedPlayList.AlbumID;
								onlineSource.serviceId = m_SelectedPlayList.ServiceID;
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new delegateChangeUI(m_TemujinBaseUI.ChangeUI),TemujinChildrenUIType.ChooseOnlineAlbumUIType,onlineSource);
							}
							else
							{
                                playBackList.Add(lstImageView.SelectedIndex);
                                for (int i = 0; i < lstImageView.Items.Count; ++i)
                                {
                                    playBackList.Add(lstImageView.Items[i] as MediaFileProperty);
                                }

                                m_TemujinBaseUI.ChangeUI(TemujinChildrenUIType.ChooseBDJUIType, playBackList); 
							}
						}
					}
				}
			}
			// The drag state is cleared on every double click, whether or not playback started, so
			// the second click does not leave a drag pending.
			lstImageView.DragFromIndex = -1;
			lstImageView.IsDraggingItem = false;
			lstImageView.IsLeftButtonDownItem = false;
		}

		#region PlayList_Operation
		//コンテンツ再生（リンクメニューにより呼び出されるメソッド）
		public void OnContentsPlay()
		{

			try
			{
				ArrayList playBackList = new ArrayList();

				// Finds the first item in display order that is also selected, and falls back to 0
				// when nothing is selected. For example, with items A, B, C, D and the selection C
				// and B, the index is 1.
				int	eShowItemIndex = 0;
				for(int i = 0; i < this.lstImageView.Items.Count;i++)
				{
					if (this.lstImageView.SelectedItems.Contains(this.lstImageView.Items[i])) 
					{
						eShowItemIndex =i;
						break;
					}
				}

				// The tray and BDJ playlists send the same list layout as the double-click
				// handler: the start index followed by all items. Online albums send an
				// OnlineSource instead. Both are queued through the Dispatcher at Send priority
				// rather than called directly.
				if (m_TrayIsSelected || this.BDJPlaylistGroup.SelectedItem != null)
				{

					playBackList.Add(eShowItemIndex);
					for (int i = 0; i < this.lstImageView.Items.Count; ++i)
					{
						playBackList.Add(this.lstImageView.Items[i] as MediaFileProperty); 
					}

					 this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new delegateChangeUI(m_TemujinBaseUI.ChangeUI),TemujinChildrenUIType.ChooseBDJUIType, playBackList); 
				}
				else if ((this.OnlineAlbumlstGroup.SelectedItem != null))
				{
					OnlineSource onlineSource = new OnlineSource();
					onlineSource.index = eShowItemIndex;
					onlineSource.playListId = m_SelectedPlayList.AlbumID;
					onlineSource.serviceId = m_SelectedPlayList.ServiceID;

					 this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new delegateChangeUI(m_TemujinBaseUI.ChangeUI),TemujinChildrenUIType.ChooseOnlineAlbumUIType,onlineSource); 

				}
			}
			catch
			{
			}
		}

		#region PlayList button
		/// <summary>
        /// プレイリスト新規追加ボタン。Methods invoke by playlistGroup Add button. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnBDJPlayListAdd(object sender, RoutedEventArgs e)
		{
			CreateBDJPlayList();
		}


        /// <summary>
        /// メニューから「プレイリスト新規追加」コマンドを選択する
        /// </summary>
        public void CreateBDJPlayList()
        {
            // At 52 or more BDJ playlists, a warning shows M_BDJ_PLAYLIST_MAX_NUMBER and the
            // currently selected playlist is put into rename mode instead of creating a new one.
            if (this.m_BDJDataPlayListGroup.Count >= 52)
            {
                this.m_TemujinBaseUI.ShowMessageBox(string.Format(m_stringLoader.GetString(M_MESID_OVER_PLAYLIST_BDJ), M_BDJ_PLAYLIST_MAX_NUMBER), m_applicationTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.SetPlayListToRenameState();
                return;
            }
            PlaylistData playListData = null;
            playListData =  m_editor.CreatePlaylist(FileType.BDJINFO, null, false);
            m_SavePlaylistName = playListData.Name;
            m_ContentEditBase.ResetUndoRedoState(UndoRedo);
            // The last list entry is selected as the newly created playlist and opened for
            // renaming straight away.
            if (playListData != null)
            {
                this.BDJPlaylistGroup.SelectedIndex = this.BDJPlaylistGroup.Items.Count - 1;
                SetPlayListToRenameState();
            }
        }

        //Контекстное меню

		private void OnmiModify_Click(object sender, RoutedEventArgs e)
		{
			MenuItem curItem = sender as MenuItem;
			// Only the RenameVideoPlaylist menu item starts a rename. Other senders are ignored.
			if (curItem == RenameVideoPlaylist)
			{
				SetPlayListToRenameState();
            }
        }

        public void OnPlayListItemRename(bool isF2)
        {
            // A rename from the menu always applies. An F2 rename applies only while the BDJ
            // playlist list is the active selector, so F2 pressed elsewhere on the page is
            // ignored.
            if (!isF2)
            {
                SetPlayListToRenameState();
                return;
            }
            if (Selector.GetIsSelectionActive(this.BDJPlaylistGroup))
            {
                SetPlayListToRenameState();
            }
        }

        private void SetPlayListToRenameState()
        {
            // The add-model entry is never renamed, and nothing happens without a selected index.
            if (BDJPlaylistGroup == null || m_BDJDataPlayListGroup == null)
            {
                return;
            }
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                PlaylistData firstPlaylistData = this.BDJPlaylistGroup.SelectedItem as PlaylistData;
                if (firstPlaylistData != null)
                { 
                    if (firstPlaylistData.IsAddModel)
                    {
                        return;
                    } 
                }

            }
            if (this.BDJPlaylistGroup.SelectedIndex >= 0)
            {
                // RefreshPlaylist first turns every playlist back to its label, then only the
                // selected one shows its edit box. Its current name is saved in m_SavePlaylistName
                // so the edit can be compared or restored later. UpdateLayout and
                // RefreshDataSource make the box visible immediately.
                m_IsTextBoxEditing = true;
                ScrollViewer scrollViewer = m_ContentEditBase.FindScrollViewerInListBox(this.BDJPlaylistGroup);
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToLeftEnd();
                }            
                 
                RefreshPlaylist();
                m_RenamePlaylistData = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];

                m_SavePlaylistName = m_RenamePlaylistData.Name;
                m_RenamePlaylistData.BoxIsVisible = Visibility.Visible;
                this.BDJPlaylistGroup.UpdateLayout();
                RefreshDataSource(this.BDJPlaylistGroup.ItemsSource);
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
            }
        }

		private void RefreshPlaylist()
		{
            // Puts every playlist back into label mode (block visible, edit box hidden). It
            // indexes the data collection with the list's item count, so both must have the same
            // length.
            if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                for (int i = 0; i < this.BDJPlaylistGroup.Items.Count; ++i)
                {
                    if (this.m_BDJDataPlayListGroup[i] != null)
                    {
                        this.m_BDJDataPlayListGroup[i].BlockIsVisible = Visibility.Visible;
                        this.m_BDJDataPlayListGroup[i].BoxIsVisible = Visibility.Hidden;  
                    }
                }
            }
		}

		public void OnPlayListPlay(object sender, EventArgs e)
		{
			this.PlayPlayList();
		}

        /// <summary>
        /// プレイリスト再生
        /// </summary>
		public void PlayPlayList()
		{

			try
			{
				ArrayList arrayList = new ArrayList();				
				PlaylistData playListData = null;
				// A BDJ playlist passes a copy of its content list to the MV player, and an empty
				// playlist starts nothing. An online album passes [OnlineSource starting at index
				// 0, null] to its playlist player.
				if (this.BDJPlaylistGroup.SelectedItem != null)
				{
					playListData = this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex];
					if (playListData != null && playListData.ContentsData.Count > 0)
					{
						for (int i = 0; i < playListData.ContentsData.Count; ++i)
						{
							arrayList.Add(playListData.ContentsData[i]);
						}
	                      this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new delegateChangeUI(m_TemujinBaseUI.ChangeUI),TemujinChildrenUIType.ChooseMvUIType, arrayList); 
	                    
					}
				}
				else if ((this.OnlineAlbumlstGroup.SelectedItem != null))
				{
					playListData = this.m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex];
					if (playListData != null)
					{
						ArrayList alParam = new ArrayList();
						OnlineSource onlineSource = new OnlineSource();
						onlineSource.index = 0;
						onlineSource.playListId = playListData.AlbumID;
						onlineSource.serviceId = playListData.ServiceID;
						alParam.Add(onlineSource);
						alParam.Add(null);
						this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new delegateChangeUI(m_TemujinBaseUI.ChangeUI),TemujinChildrenUIType.ChooseOnlineAlbumPlayListUIType, alParam);
					}

				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// プレイリスト削除
        /// </summary>
		public void OnPlayListDelete()
		{
			try
			{
				PlaylistData playListData = null;
				// Picks the selected playlist from whichever list the selection flags point to.
				// The add-model entry cannot be deleted, and nothing is deleted while the tray is
				// active.
				if (this.m_BDJPlaylistIsSelected)
				{
					playListData = this.BDJPlaylistGroup.SelectedItem as PlaylistData;					
				}
				else if (this.m_OnlineAlbumIsSelected)
				{
					playListData = this.OnlineAlbumlstGroup.SelectedItem as PlaylistData;
				}
				if (playListData != null)
				{
					if (playListData.IsAddModel)
					{
						return;
					}
				}				

				if (m_TrayIsSelected)
				{
					return;
				}

				// DeletePlayList receives the list that owns the playlist, its data collection,
				// and the other list as its third argument.
				if (this.m_BDJPlaylistIsSelected)
				{
					this.DeletePlayList(this.BDJPlaylistGroup, this.m_BDJDataPlayListGroup, this.OnlineAlbumlstGroup);
				}
				else if (this.m_OnlineAlbumIsSelected)
				{
					this.DeletePlayList(this.OnlineAlbumlstGroup, this.m_OnlineAlbumDataPlayListGroup, this.BDJPlaylistGroup);
				}
			}
			catch
			{
			}
		}
		#endregion
		#endregion


	
        #endregion BDJ,Tray,OnlineAlbum  Edit

	}
}
