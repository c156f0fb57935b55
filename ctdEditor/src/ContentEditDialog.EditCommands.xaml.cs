/*
 * Connects the content edit dialog's controls to the shared edit logic in m_ContentEditBase and
 * the project editor m_editor. It handles drag and drop onto the content list view, the Return
 * key, the left panel buttons and context menu commands, and the dialog's load and unload.
 * Playlists from the editor are bound to VideolstGroup and PicturelstGroup, and the selected
 * playlist decides which contents lstImageView shows and where commands act. Cut, copy and paste
 * share state: CutPasteContents, CopyPasteContentsArrayList, PlayListCutedFrom, ContentsTypeSource
 * and the two ContentsIs flags. OnContentsCut or OnContentsCopy must fill that state before
 * OnContentsPaste has anything to paste. Several handlers catch and discard every exception.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Bravenia.Logic;
using Temujin.Model;
using Bravenia.Utility;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeDefinition;
using Bravenia.Model;
using StateManagerLogic = Bravenia.Utility.StateManagerLogic;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// ContentEditDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ContentEditDialog : Window,
                                             MediaFileAddInfo,
                                             IListViewControl,
                                             IContentEditUI
    {
        #region Property


        /// <summary>
        /// Tells whether the list box context menu is closed. The Opened and Closed handlers below
        /// flip it, so it reads false only between those two events.
        /// </summary>
        public bool IsContentMenuClosed
        {
            get
            {
                return m_IsContentMenuClosed;
            }
            set
            {
                m_IsContentMenuClosed = value;
            }
        }


        #endregion Property


        #region ListView Drag and Drop


        /// <summary>
        /// コンテキストメニューの開閉状態を保持する。
        /// </summary>
        private void ListBoxContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            IsContentMenuClosed = false;
        }
        private void ListBoxContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            IsContentMenuClosed = true;
        }

        /// <summary>
        /// Passes the tray flag and the selected playlist to the shared logic, which judges the
        /// drag over the list view.
        /// </summary>
        private void DragOverListView(Object sender, DragEventArgs e)
        {
            m_ContentEditBase.DragOverListView(sender, e, m_TrayIsSelected, m_SelectedPlayList);

        }

        /// <summary>
        /// Picks the drop target from the selected video playlist first and the selected picture
        /// playlist second. It passes the matching playlist group along with it. If neither list
        /// has a selection, nothing is handed on and no re-sort happens.
        /// </summary>
        private void DropOnListView(Object sender, DragEventArgs e)
        {
            // Stays false unless the shared drop logic reports that the drop changed the content
            // order.
            bool NeedBeReSorted = false; 
            Bravenia.Model.PlaylistData DropPlaylistData = null;
           
            //現在選択中のプレイリストを取得する。
            if (VideolstGroup.SelectedItem != null)
            {
               
                // The as cast yields null if the selected item is not a PlaylistData, and that
                // null is passed on to DropOnListView.
                DropPlaylistData = VideolstGroup.SelectedItem as Bravenia.Model.PlaylistData;
                NeedBeReSorted = m_ContentEditBase.DropOnListView(sender, e, m_TrayIsSelected, DropPlaylistData,m_VideoPlayListGroup);

            }
            else if (PicturelstGroup.SelectedItem != null)
            {

                DropPlaylistData = PicturelstGroup.SelectedItem as Bravenia.Model.PlaylistData;
                NeedBeReSorted = m_ContentEditBase.DropOnListView(sender, e, m_TrayIsSelected, DropPlaylistData,m_PicturePlayListGroup);

            }

            // After a reordering drop, the sort combo is set to SortMenu. The sort type becomes
            // SortType.None on both the current playlist and the editor, so neither reports an
            // automatic sort any longer.
            if( NeedBeReSorted == true )
            {
                SortComboBox.SelectedItem = SortMenu;
                this.CurrentPlaylistData().SType = SortType.None;
                m_editor.SetAutoSortType(SortType.None);
            }

        }
        #endregion ListView Drag and Drop


        #region ListView System.Windows.Input

        /// <summary>
        /// Return plays only when at least one item is selected. Handled is set so the key goes no
        /// further through routing.
        /// </summary>
        private void lstImageView_KeyDown(object sender, KeyEventArgs e)
        {
            var vList = sender as ListView;
            if( e.Key == Key.Return && vList.SelectedItems.Count > 0 )
            {
                e.Handled = true;
                OnContentsPlay();
            }
        }
        #endregion


        #region IContentEditUI メンバ
        
        /// <summary>
        /// Discタイプを変更した際の処理
        /// </summary>
        public void ResponseDiscTypeChange()
        {
            // A disc type change rebinds all playlist and tray data from the editor.
            RebindContentData();
        }

        /// <summary>
        /// SetProjectUI 2回目以降の呼び出しで必要なデータ更新 
        /// </summary>
        public void GetContentEditUIDataSecondTime()
        {
            // Later calls to SetProjectUI take the same rebind path as a disc type change.
            RebindContentData();
        }
#endregion
        /// <summary>
        /// コンテンツデータを取得し、画面に格納する。
        /// メディア変更したときのみ使用する
        /// </summary>   
        public void RebindContentData()
        {

            // Fetches fresh tray data and video and picture playlist groups from the editor, then
            // rebinds both lists. It always selects the first video playlist. Any exception is
            // caught and discarded, so a failure partway leaves whatever was already assigned.
            try{
                // Playlist default name 
                string defaultVideoPlaylistName = string.Format(
                    m_stringLoader.GetString(M_VIDEO_PLAYLIST_DEFAULT_NAME),
                    string.Empty
                    );

                // Formatting with string.Empty fills any {0} placeholder in the loaded text with
                // nothing. A text of the form "Playlist{0}" would give "Playlist".
                string defaultPicturePlaylistName = string.Format(
                    m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME),
                    string.Empty
                    );

                // ゴミ箱データの取得・設定
                this.m_TrayDataCollection = m_editor.GetTrayBindingData();

                // コンテンツデータの取得・設定
                this.m_VideoPlayListGroup = m_editor.GetUIBindingData(FileType.Video);
                // The editor returns one group per file type. The two groups are kept in fields
                // because the rotate handlers index into them by the lists' SelectedIndex.
                this.m_PicturePlayListGroup = m_editor.GetUIBindingData(FileType.Picture);

                // default名のセット
                m_editor.SetDefaultPlaylistName(defaultVideoPlaylistName, FileType.Video);
                // Default names are handed to the editor for each file type after the groups are
                // fetched.
                m_editor.SetDefaultPlaylistName(defaultPicturePlaylistName, FileType.Picture);

                // モデル更新
                this.VideolstGroup.ItemsSource = this.m_VideoPlayListGroup;
                this.PicturelstGroup.ItemsSource = this.m_PicturePlayListGroup;            
                // Selection is reset to the first video playlist on every rebind, whatever was
                // selected before.
                this.VideolstGroup.SelectedIndex = 0;
             
                // The edit box shows the name of the playlist that CurrentPlaylistData reports
                // after the new selection.
                EditBoxOfHDMVPlayList.Text = this.CurrentPlaylistData().Name;
            } catch {
            }
        }       

        /// <summary>
        /// ContentEditUI の初期化を行います。
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            // Initialises the dialog on load. It runs Prepares, then fetches data, display mode,
            // bindings, selection, menu state, list box size and playlist refresh in that order.
            // The whole sequence is inside a catch that discards errors, so an exception skips
            // every later step.
            try{
                //プロジェクトのプリパレーション
                Prepares();
                
                //State Manager取得
                bool onProjectChange = StateManagerLogic.StateManager.GetStateManagerInstance().GetProjectChange();
                // The three state manager change flags are read before the setup steps. The
                // non-tray branch below writes them back, undoing any change the setup made to
                // them.
                bool onSlidePreviewChange = StateManagerLogic.StateManager.GetStateManagerInstance().GePreviewChange();
                bool onProjectDataChange = StateManagerLogic.StateManager.GetStateManagerInstance().GetProjectDataChange();

                // Playlist default name 
                string defaultVideoPlaylistName = string.Format(
                    m_stringLoader.GetString(M_VIDEO_PLAYLIST_DEFAULT_NAME),
                    string.Empty
                    );

                string defaultPicturePlaylistName = string.Format(
                    m_stringLoader.GetString(M_PICTURE_PLAYLIST_DEFAULT_NAME),
                    string.Empty
                    );

                // ゴミ箱データの取得・設定
                this.m_TrayDataCollection = m_editor.GetTrayBindingData();

                // コンテンツデータの取得・設定
                this.m_VideoPlayListGroup = m_editor.GetUIBindingData(FileType.Video);
                this.m_PicturePlayListGroup = m_editor.GetUIBindingData(FileType.Picture);

                // default名のセット
                m_editor.SetDefaultPlaylistName(defaultVideoPlaylistName, FileType.Video);
                m_editor.SetDefaultPlaylistName(defaultPicturePlaylistName, FileType.Picture);


                // ContentUI 表示モード同期
                m_editor.SetDisplayModel(DisplayModel.Thumbnail);
                // Display mode is forced to Thumbnail in both the editor and the list view style
                // each time the dialog loads.
                SetListViewStyle(DisplayModel.Thumbnail);


                // The toggle buttons and zoom slider follow m_ContentEditBase.ImageMode, not the
                // mode set just above. The zoom slider is enabled only in thumbnail mode.
                if (m_ContentEditBase.ImageMode == DisplayModel.Thumbnail )
                {
                    this.btnThumbnailView.IsChecked = true;  
                    this.btnListView.IsChecked = false;
                    this.ZoomSlider.IsEnabled = true;
                }
                else
                {
                    this.btnThumbnailView.IsChecked = false;  
                    this.btnListView.IsChecked = true;
                    this.ZoomSlider.IsEnabled = false;
                }

                //初回起動かどうかの判定
                if (m_ContentEditUILoadFirst)
                {   
                    // モデル更新
                    this.PicturelstGroup.ItemsSource = this.m_PicturePlayListGroup;
                    this.VideolstGroup.ItemsSource = this.m_VideoPlayListGroup;

                    // 初回フラグを下ろす
                    m_ContentEditUILoadFirst = false;

                    // MediaFileAddInfo を編集ロジックに登録する
                    m_editor.SetFileAddInfoIf(this);

                   
                    // デフォルトの選択をVideoListにセットする
                    //選択されているプレイリストがない場合
                    if (this.VideolstGroup != null && this.VideolstGroup.Items.Count > 0 && this.VideolstGroup.SelectedItems.Count == 0)
                    { 
                        this.VideolstGroup.SelectedIndex = 0;
                    
                    } else if (this.PicturelstGroup != null && this.PicturelstGroup.Items.Count > 0 && this.PicturelstGroup.SelectedItems.Count == 0)
                    {
                        this.PicturelstGroup.SelectedIndex = 0;
                    }


                }
                
                // With a playlist rather than the tray selected, an earlier selection is restored
                // from m_playListSelect. UnknownType works out which list has a selection from
                // GetSelectListboxItem. VideoPlaylistType selects SelectPlayListNo in the video
                // list. Any other type selects it in the picture list.
                if (!m_TrayIsSelected )
                {
                    // The tray title is hidden and the playlist name shown only when at least one
                    // playlist exists in either list.
                    if ((this.PicturelstGroup.Items.Count > 0) || (this.VideolstGroup.Items.Count > 0))
                    {
                        TitleOfTray.Visibility = Visibility.Hidden;                            
                        if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType)
                        {

                            if (m_ContentEditBase.GetSelectListboxItem(this.VideolstGroup))
                            {
                                this.m_VideoPlaylistIsSelected = true;
                                this.m_PicturePlayListIsSelected = false;
                            }
                            else if (m_ContentEditBase.GetSelectListboxItem(this.PicturelstGroup))
                            {
                                this.m_VideoPlaylistIsSelected = false;
                                this.m_PicturePlayListIsSelected = true;
                            }
                        }
                        else if( m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlaylistType)
                        {
                            this.VideolstGroup.SelectedIndex = m_playListSelect.SelectPlayListNo;
                        }
                        else
                        {
                            this.PicturelstGroup.SelectedIndex = m_playListSelect.SelectPlayListNo;
                        }

                        EditBoxOfHDMVPlayList.Text = this.CurrentPlaylistData().Name;

                    }
                    // Application and message box titles are loaded here only on the non-tray
                    // path.
                    m_applicationTitle = m_stringLoader.GetString(ID_COMMON_PROGRAM_NAME);
                    m_messageBoxTitle = m_stringLoader.GetString(ID_COMMON_MESSAGE_TITLE_NAME);
              
                    StateManagerLogic.StateManager.GetStateManagerInstance().SetProjectChange(onProjectChange);
                    StateManagerLogic.StateManager.GetStateManagerInstance().SetPreviewChange(onSlidePreviewChange);
                    StateManagerLogic.StateManager.GetStateManagerInstance().SetProjectDataChange(onProjectDataChange);
                    
                    // Tab order of the list and thumbnail toggle buttons is set by the shared
                    // logic.
                    m_ContentEditBase.SetToggleBtnTabOrder(this.btnListView, this.btnThumbnailView);
                }
                else
                {
                    // With the tray selected, its title is shown and both playlist selection flags
                    // are cleared.
                    TitleOfTray.Visibility = Visibility.Visible;
                    this.m_VideoPlaylistIsSelected = false;
                    this.m_PicturePlayListIsSelected = false;
                }

                // 表示モード・メニューステータス更新
                GetContentEditUIMenuStatus();

                // UpdateUIの最後に表示を合わせる
                if (m_TemujinBaseUI != null)
                {
                     m_TemujinBaseUI.ContentEditMenuItemStatus(); 
                }

                // リストボックスのサイズを更新する
                UpdatePlaylistBoxUI();

                // プレイリストのリフレッシュ
                RefreshPlayList();
            } catch {
            }
        }

        /// <summary>
        /// 表示形式にあわせてリストビューのスタイルを設定する
        /// </summary>
        /// <param name="displayModel"></param>
        public void SetListViewStyle(DisplayModel displayModel)
        {
            // m_GridViewStyle is static, so the GridView is captured from the first dialog
            // instance's lstImageView. Later instances reuse it.
            if (ContentEditDialog.m_GridViewStyle == null)
            {
                ContentEditDialog.m_GridViewStyle = this.lstImageView.View as GridView;
            }

            switch( displayModel)
            {
                case DisplayModel.Thumbnail:
                    // Thumbnail mode applies the style stored in this window's resources under
                    // M_THUMBNAILSTYLE. Every other mode clears the local Style value so the list
                    // view falls back to its default style.
                    lstImageView.SetValue(StyleProperty, Resources[M_THUMBNAILSTYLE] as System.Windows.Style);
                    break;
                default:
                    lstImageView.ClearValue(StyleProperty);
                    break;
            }
        }

#region Left Panel
        /// <summary>
        /// 選択されているコンテンツの削除。
        /// </summary>
        private void OnClickDeleteContent(object sender, EventArgs e)
        {
            OnContentsDelete();
        }

        /// <summary>
        /// 選択されているコンテンツの再生。
        /// </summary>
        private void OnClickPlayContent(object sender, EventArgs e)
        {
            OnContentsPlay();
        }

        /// <summary>
        /// 選択されている画像の回転。
        /// </summary>
        private void OnClickRotateLeft(object sender, EventArgs e)
        {
            // Rotates the selected pictures by -90. The playlist comes from the video group when
            // the remembered type is UnknownType or VideoPlaylistType, and from the picture group
            // otherwise. In each case it is indexed by that list's SelectedIndex. With no playlist
            // selected, as when the tray is shown, null is passed.
            PlaylistData selPlayList = null;

            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType || m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlaylistType)
                {
                    selPlayList = m_VideoPlayListGroup[(int)VideolstGroup.SelectedIndex];
                }
                else
                {
                    selPlayList = m_PicturePlayListGroup[(int)PicturelstGroup.SelectedIndex];
                }
            }

            m_ContentEditBase.PictureRotate(-90, this.lstImageView, selPlayList);
        }

        /// <summary>
        /// 選択されている画像の回転。
        /// </summary>
        private void OnClickRotateRight(object sender, EventArgs e)
        {
            // Same playlist choice as the left rotation, but rotates by +90.
            PlaylistData selPlayList = null;

            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType || m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlaylistType)
                {
                    selPlayList = m_VideoPlayListGroup[(int)VideolstGroup.SelectedIndex];
                }
                else
                {
                    selPlayList = m_PicturePlayListGroup[(int)PicturelstGroup.SelectedIndex];
                }
            }

            m_ContentEditBase.PictureRotate(90, this.lstImageView, selPlayList);
        }

        /// <summary>
        /// 選択されている動画の編集。
        /// </summary>
        private void OnClickEditVideo(object sender, EventArgs e)
        {
            StartOnimushaEditor();
        }
#endregion
#region Menu items

        /// <summary>
        /// コンテキストメニュー [再生] の処理
        /// </summary>
        private void ContextMenuContentPlay_Click(object sender, EventArgs e)
        {
            // Collapses the enclosing ContextMenu and only raises IsPlayContextClickSign. Playback
            // itself is not started by this handler.
            var menu = VisualTreeAssistor.FindVisualParentByType<ContextMenu>(sender as DependencyObject);
            if (menu != null) menu.Visibility = Visibility.Collapsed;
            ListviewContentMenu.IsPlayContextClickSign = true;

        }

        /// <summary>
        /// コンテキストメニュー [切り取り] の処理
        /// </summary>
        private void ContextMenuContentCut_Click(object sender, EventArgs e)
        {
            // Cut and the other wrapped menu commands discard any exception thrown by the command.
            try{
                OnContentsCut();
            } catch {
            }
        }

        /// <summary>
        /// コンテキストメニュー [コピー] の処理
        /// </summary>
        private void ContextMenuContentCopy_Click(object sender, EventArgs e)
        {
            try{
                OnContentsCopy();
            } catch {
            }
        }

        /// <summary>
        /// コンテキストメニュー [3D] の処理
        /// </summary>
        private void ContextMenuContent3D_Click(object sender, EventArgs e)
        {
            // Hands the menu item's current IsChecked state, the shared ThumbnailMgr and the list
            // view to the shared 2D/3D switch. Nothing happens if the list view, the shared logic
            // or the menu item is missing.
            if( lstImageView != null && m_ContentEditBase != null )
            {
                var menu = sender as System.Windows.Controls.MenuItem;
                if( menu != null )
                {
                    var isChecked = menu.IsChecked;
                    m_ContentEditBase.SetContent2D3D( ThumbnailMgr.Instance, lstImageView, isChecked );
                }
            }
        }

        /// <summary>
        /// コンテキストメニュー [左回転] の処理
        /// </summary>
        private void ContextMenuContentTurnLeft_Click(object sender, EventArgs e)
        {
            // Context menu twin of OnClickRotateLeft, with the same playlist choice and a -90
            // rotation.
            PlaylistData selPlayList = null;

            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType || m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlaylistType)
                {
                    selPlayList = m_VideoPlayListGroup[(int)VideolstGroup.SelectedIndex];
                }
                else
                {
                    selPlayList = m_PicturePlayListGroup[(int)PicturelstGroup.SelectedIndex];
                }
            }

            m_ContentEditBase.PictureRotate(-90, this.lstImageView, selPlayList);
        }

        /// <summary>
        /// コンテキストメニュー [右回転] の処理
        /// </summary>
        private void ContextMenuContentTurnRight_Click(object sender, EventArgs e)
        {
            // Context menu twin of OnClickRotateRight, with the same playlist choice and a +90
            // rotation.
            PlaylistData selPlayList = null;

            if (VideolstGroup.SelectedItem != null || PicturelstGroup.SelectedItem != null)
            {
                if (m_playListSelect.PlayListType == ContentEditPlayListType.UnknownType || m_playListSelect.PlayListType == ContentEditPlayListType.VideoPlaylistType)
                {
                    selPlayList = m_VideoPlayListGroup[(int)VideolstGroup.SelectedIndex];
                }
                else
                {
                    selPlayList = m_PicturePlayListGroup[(int)PicturelstGroup.SelectedIndex];
                }
            }

            m_ContentEditBase.PictureRotate(90, this.lstImageView, selPlayList);
        }

        /// <summary>
        /// コンテキストメニュー [動画編集] の処理
        /// </summary>
        private void ContextMenuTrayVideoEdit_Click(object sender, EventArgs e)
        {
            // The context menu is collapsed before the video editor starts, so it is not left
            // showing.
            var menu = VisualTreeAssistor.FindVisualParentByType<ContextMenu>(sender as DependencyObject);
            if (menu != null ) menu.Visibility = Visibility.Collapsed;
            StartOnimushaEditor();
        }

        /// <summary>
        /// コンテキストメニュー [削除] の処理
        /// </summary>
        private void ContextMenuContentDelete_Click(object sender, EventArgs e)
        {
            try{
                OnContentsDelete();
            } catch {
            }
        }

        /// <summary>
        /// コンテキストメニュー [追加] の処理
        /// </summary>
        private void ContextMenuContentAddFile_Click(object sender, EventArgs e)
        {
            // Adding files from a dialog is delegated to the base UI, and errors are discarded.
            try{
                m_TemujinBaseUI.AddFileFromDialog();
            } catch {
            }
        }

        private void ContextMenuContentAddFromDevice_Click(object sender, EventArgs e)
        {
            try{
                m_TemujinBaseUI.ImportFile();
            } catch {
            }
        }

        private void ContextMenuContentAddFromAlbum_Click(object sender, EventArgs e)
        {
            // Unlike the other add commands, this call is not wrapped in a catch.
            m_TemujinBaseUI.AddContentFromAlbum();
        }

        /// <summary>
        /// コンテキストメニュー [プレイリスト再生] の処理
        /// </summary>
        private void ContextMenuContentPlayList_Click(object sender, EventArgs e)
        {
            try{
                PlayPlayList();
            } catch {
            }
        }

        /// <summary>
        /// コンテキストメニュー [貼り付け] の処理
        /// </summary>
        private void ContextMenuContentPaste_Click(object sender, EventArgs e)
        {
            try{
                OnContentsPaste();
            } catch {
            }
        }

        /// <summary>
        /// コンテキストメニュー [Date Taken] の処理
        /// </summary>
        private void ContextMenuContentDateTaken_Click(object sender, EventArgs e)
        {
            // Records the taken-time combo item as current, then sorts by date taken. The sort
            // type is given for both the tray and the playlist.
            try{
                m_CurrentComboBoxItem = this.SortByTakenTime;
                this.ContentSort(TraySortType.TrayByDateTaken, SortType.ByDateTaken);
            } catch {
            }
        }

        /// <summary>
        /// コンテキストメニュー [Date Modified] の処理
        /// </summary>
        private void ContextMenuContentDateModified_Click(object sender, EventArgs e)
        {
            // Records the modified-time combo item as current, then sorts by date modified.
            try{
                m_CurrentComboBoxItem = this.SortByUpdateTime;
                ContentSort(TraySortType.TrayByDateModified, SortType.ByDateModified);
            } catch {
            }
        }

        /// <summary>
        /// コンテキストメニュー [Select All] の処理
        /// </summary>
        private void ContextMenuContentSelectAll_Click(object sender, EventArgs e)
        {
            try{
                OnSelecteAll();
            } catch {
            }
        }
        #endregion

        /// <summary>
        /// Ｃｕｔされたコンテンツが有効かどうかチェックする。
        /// （削除されている可能性を排除するため）
        /// </summary>
        private bool HasCutContentIsSelected( ArrayList CutContentslist )
        {
            // Returns true as soon as any non-null item of the list is among the list view's
            // current selection. A null or empty list gives false. For example, a cut list [A, B]
            // with B selected gives true.
            bool bIsSelected = false;

            if( CutContentslist != null )
            {
                foreach( MediaFileProperty obj in CutContentslist  )
                {
                    if( null != obj && lstImageView.SelectedItems.Contains(obj) )
                    {
                        bIsSelected = true;
                        break;
                    }
                }
            }

            return bIsSelected;
        }


        /// <summary>
        /// Copyを実行いたします
        /// </summary>
        public void OnContentsCopy()
        {
            // Copies the list view selection into CopyPasteContentsArrayList for a later paste.
            // The Paste menu item is enabled at once and then set again from the copied count.
            m_ContentEditBase.ResetUndoRedoState(UndoRedo);

            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, true);

            // The flags change only when something is selected. With an empty selection the
            // earlier cut or copy flags stay as they were.
            if (lstImageView.SelectedItems.Count > 0)
            {
                this.ContentsIsCopied = true;
                this.ContentsIsCutedFromPlayList = false;
            }
            
            // If any cut item is part of the new copy selection, the cut marks of the whole cut
            // list are removed and the list is emptied.
            if( CutPasteContents != null && HasCutContentIsSelected(CutPasteContents))
            {
                ClearCutState(CutPasteContents);
                CutPasteContents.Clear();
            }

            lstImageView.IsAllItemOpacity = true;
            this.CopyPasteContentsArrayList.Clear();
            // Reset to None, then set to the type of the first non-null selected item. Paste
            // compares it with the target playlist's type. For example, selecting a picture and
            // then a video records Picture.
            ContentsTypeSource = FileType.None;

            // Items are collected only when the tray or a playlist is selected. Otherwise the copy
            // list stays empty and Paste ends up disabled.
            if (this.m_TrayIsSelected ||
                this.VideolstGroup.SelectedItem != null ||
                this.PicturelstGroup.SelectedItem != null
                )
            {
                for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                {
                    MediaFileProperty mediaProperty = lstImageView.SelectedItems[i] as MediaFileProperty;

                    if (mediaProperty != null)
                    {
                        this.CopyPasteContentsArrayList.Add(mediaProperty);

                        if( ContentsTypeSource == FileType.None)
                        {
                            ContentsTypeSource = mediaProperty.Type;
                        }
                    }
                }

            }

            if (CopyPasteContentsArrayList.Count > 0)
            {
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, true);
            }
            else
            {
                m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, false);
            }
        }

        /// <summary>
        /// UnLoaded
        /// </summary>
        private void OnUnLoaded(object sender, EventArgs e)
        {
            // Tears down on unload. It clears the cut list, releases the undo and redo interface,
            // disposes the shared ThumbnailMgr, and detaches the handlers. The new delegates
            // passed to RemoveHandler match the earlier ones because they wrap the same method on
            // the same instance.
            if (this.CutPasteContents != null)
            {
                this.CutPasteContents.Clear();
            }
            lstImageView.IsAllItemOpacity = true;

            this.DiscSpaceDisplayerBorder.Background = null;

            if( this.DiscSpaceBorder != null )
            {
                this.DiscSpaceBorder.SizeChanged -= this.DiscSpaceBorder_SizeChanged;
            }

            //アンドゥ・リドゥインターフェイスの削除
            m_ContentEditBase.ReleaseUndoRedoInterface();

            // リソースクリーン
            ThumbnailMgr.Instance.Dispose();

            if (lstImageView != null)
            {
                lstImageView.RemoveHandler(ListView.MouseLeftButtonDownEvent, new RoutedEventHandler(this.OnMouseLeftButtonDownListView));
                lstImageView.RemoveHandler(ListViewItem.PreviewMouseDownEvent, new RoutedEventHandler(this.OnPreviewMouseDownListView));
            }

            if (SortComboBox != null)
            {
                SortComboBox.DropDownClosed -= this.OnDropDownClosedSortComboBox;
                SortComboBox.DropDownOpened -= this.OnDropDownOpenedSortComboBox;
            }

            if (m_TemujinBaseUI != null)
            {
                m_TemujinBaseUI.EnableDialogChanged -= this.OnEnableDialogChanged;
            }
        }

        /// <summary>
        /// 指定したコントロールを取得する
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private object FindChildElementByName(DependencyObject obj, string name) 
        { 
            // Depth-first search of the visual tree. It checks this element's Name first, then
            // each child in order, returning the first match. A null element or no match gives
            // null. The name comparison is case-sensitive.
            if (obj == null) 
            {
                return null;
            }
            var foundName = obj.GetValue(FrameworkElement.NameProperty);
            if (foundName != null && foundName.ToString().Equals(name))
            {
                return obj;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++) 
            { 
                var retObj = FindChildElementByName(VisualTreeHelper.GetChild(obj, i), name); 

                if (retObj != null) 
                { 
                    return retObj; 
                } 
            }

            return null; 
        }

        /// <summary>
        /// 切取り状態を解除する
        /// </summary>
        private void ClearCutState( ArrayList ContentsList)
        {
            // Hides the cut mark of each item that has a generated container. Items whose
            // container ContainerFromItem cannot find are skipped. Picture items use the
            // rec_cut_Thumb rectangle and every other type uses rec_cut_Thumb_video.
            if( ContentsList != null)
            {
                foreach (MediaFileProperty mediaProperty in ContentsList )
                {
                    if( null  != mediaProperty )
                    {
                        MaterialListViewItem item = lstImageView.ItemContainerGenerator.ContainerFromItem(mediaProperty) as MaterialListViewItem;
                        if (item != null)
                        {
                            if (FileType.Picture == mediaProperty.Type)
                            {
                                var recCut = FindChildElementByName(item, "rec_cut_Thumb") as System.Windows.Shapes.Rectangle;
                                if (recCut != null)
                                {
                                    recCut.Visibility = Visibility.Collapsed;
                                }
                            }
                            else
                            {
                                var recCut_Video = FindChildElementByName(item, "rec_cut_Thumb_video") as System.Windows.Shapes.Rectangle;
                                if (recCut_Video != null)
                                {
                                    recCut_Video.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cutを実行いたします
        /// </summary>
        public void OnContentsCut()
        {
            // Replaces the cut list with the current selection and marks those items as cut. It
            // also remembers the playlist they came from for OnContentsPaste.
            m_ContentEditBase.ResetUndoRedoState(UndoRedo);

            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, true);

            // Only earlier cut items that are not selected now lose their mark, since the selected
            // ones are marked again below. For example, cutting A and B, then selecting B and C
            // and cutting, clears A and leaves B and C marked.
            ArrayList clearList = new ArrayList();

            if (this.CutPasteContents != null)
            {
                foreach (MediaFileProperty mediaProperty in this.CutPasteContents)
                {
                    if (null != mediaProperty && !lstImageView.SelectedItems.Contains(mediaProperty))
                    {
                        clearList.Add(mediaProperty);
                    }
                }
            }

            ClearCutState(clearList);


            // A cut replaces any pending copy, so paste takes the cut branch.
            ContentsIsCutedFromPlayList = true;
            ContentsIsCopied = false;

            if( this.CutPasteContents!=null )
            {
                this.CutPasteContents.Clear();
            }

            // 切取った時の表示Reset
            var container = CurrentSelectListGroup(CurrentPlaylistData());
            if (container != null)
            {
                lstImageView.IsAllItemOpacity = true;

                
                foreach ( MediaFileProperty selectedItem in lstImageView.SelectedItems )
                {
                    if( null != selectedItem )
                    {
                        this.CutPasteContents.Add(selectedItem);

                        if (FileType.Picture == selectedItem.Type)
                        {
                            MaterialListViewItem item = lstImageView.ItemContainerGenerator.ContainerFromItem(selectedItem) as MaterialListViewItem;
                            if (item != null)
                            {
                                var recCut = FindChildElementByName(item, "rec_cut_Thumb") as System.Windows.Shapes.Rectangle;
                                if (recCut != null)
                                {
                                    recCut.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        else
                        {
                            MaterialListViewItem item = lstImageView.ItemContainerGenerator.ContainerFromItem(selectedItem) as MaterialListViewItem;
                            if (item != null)
                            {
                                var recCut_Video = FindChildElementByName(item, "rec_cut_Thumb_video") as System.Windows.Shapes.Rectangle;
                                if (recCut_Video != null)
                                {
                                    recCut_Video.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }

                // The source is needed by paste to check it still exists and to move the items out
                // of it.
                this.PlayListCutedFrom = CurrentPlaylistData();


                if (this.CutPasteContents.Count > 0)
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, true);
                }
                else
                {
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, false);
                }
            }

        }

        /// <summary>
        /// Paste操作
        /// </summary>
        public void OnContentsPaste()
        {
            // Pastes into the playlist CurrentPlaylistData reports. It does nothing when there is
            // no playlist or when the shared logic reports the content limit is reached.
            try{
                //コンテンツ数が上限に達している場合は貼り付けない。
                bool bResult = false;
                
                    
                PlaylistData targetPlayList = CurrentPlaylistData();
                if (targetPlayList == null)
                {
                    return;
                }

                bResult = m_ContentEditBase.ShowErrorContentReachLimit(targetPlayList);
                if (bResult == true)
                {
                    return;
                }
                



                // Cut branch. When a list has a selection, the source playlist must still exist in
                // that list. If not, the method returns with the cut state left intact.
                if (this.ContentsIsCutedFromPlayList )
                {

                    if( VideolstGroup.SelectedItems.Count > 0 )
                    {
                        if(!m_ContentEditBase.IsExistInCurrentListBox(this.PlayListCutedFrom, VideolstGroup))
                        {
                            return; 
                        }
                    }
                    else if( PicturelstGroup.SelectedItems.Count >0 )
                    {
                        if (!m_ContentEditBase.IsExistInCurrentListBox(this.PlayListCutedFrom, PicturelstGroup))
                        {
                            return;
                        }
                    }

                    if( this.CutPasteContents != null && this.CutPasteContents.Count > 0)
                    {
                        lstImageView.IsAllItemOpacity = true;
                        foreach (MediaFileProperty itemProperty in this.CutPasteContents)
                        {
                            if (null != itemProperty)
                            {
                                // Cut items take the current image mode before they are moved.
                                itemProperty.PlayModel = m_ContentEditBase.ImageMode;
                            }
                        }
                    }
    
                    // Only when source and target names differ are files already in the target
                    // removed from the cut list. The passes by ref may replace the list. The
                    // remaining items are then moved with the editor. Pasting back into the same
                    // playlist moves nothing but still clears the cut state below.
                    if( targetPlayList.Name != this.PlayListCutedFrom.Name )
                    {
                        m_ContentEditBase.ExistSameFileInPlaylist(ref this.CutPasteContents, targetPlayList, m_ContentEditBase.ImageMode);
                    }
                    if (this.CutPasteContents != null && this.CutPasteContents.Count > 0 && targetPlayList.Name != this.PlayListCutedFrom.Name)
                    {
                        m_editor.CutPasteContents(this.CutPasteContents, this.PlayListCutedFrom, targetPlayList);
                    }

                    TitleDuration();

                    // A cut is pasted once. The list, source and flag are cleared and Paste is
                    // disabled.
                    CutPasteContents.Clear();
                    this.PlayListCutedFrom = null;
                    targetPlayList = null;


                    ContentsIsCutedFromPlayList = false;

                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Paste, false);
                }
                else if( this.ContentsIsCopied )
                {
                    //選択中のplaylistとCopy元のTypeが違えばペーストしない
                    if( ContentsTypeSource != m_SelectedPlayList.Type) 
                    {
                        return;
                    }

                    ArrayList arrayCopydContents = new ArrayList();
                    if (this.CopyPasteContentsArrayList != null && this.CopyPasteContentsArrayList.Count > 0)
                    {
                        MediaFileProperty itemProperty = null;
                        foreach (object item in this.CopyPasteContentsArrayList)
                        {
                            itemProperty = item as MediaFileProperty;
                            //謎の不正リストタイプを扱わないように対応
                            if (null != itemProperty && itemProperty.FType != MediaFileType.UnSupportFormat)
                            {
                                arrayCopydContents.Add(item);
                                itemProperty.PlayModel = m_ContentEditBase.ImageMode;
                            }
                        }
                    }


                    // Files already in the target are removed from the copy list. The copy list
                    // itself is kept, so the same copy can be pasted again elsewhere.
                    m_ContentEditBase.ExistSameFileInPlaylist(ref arrayCopydContents, targetPlayList, m_ContentEditBase.ImageMode);

                    if (arrayCopydContents != null && arrayCopydContents.Count > 0)
                    {
                        // The IsNew flag of the target's current contents is cleared before the
                        // copied files are added.
                        ClearCurrentNewItem(targetPlayList);
                        m_editor.AddMediaFile(arrayCopydContents, targetPlayList, true);
                    }

                    TitleDuration();
                    m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                }
                


                {
                    // Runs after either branch, or after neither. It enables the order menu, the
                    // playlist play button and the Play menu item only when the list view has at
                    // least one item.
                    bool bPlayListIsNotNull = false;

                    if (lstImageView.Items.Count > 0)
                    {
                        bPlayListIsNotNull = true;
                    }

                    SetMenuOrderEnableState(bPlayListIsNotNull);

                    PlayListPlay.IsEnabled = bPlayListIsNotNull;
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.Play, bPlayListIsNotNull);

                    RefreshContentEditUI();
                }
            } catch {
            }

        }

        /// <summary>
        /// プレイリストに含まれているコンテンツの「NEWフラグを解除」する
        /// </summary>
        /// <param name="playListData"></param>
        private void ClearCurrentNewItem(PlaylistData playListData)
        {
            // Clears IsNew on every content of the playlist. A null playlist or contents list is
            // ignored.
            if (playListData != null && playListData.ContentsData != null)
            {
                foreach (MediaFileProperty mediaFileProperty in playListData.ContentsData)
                {
                    mediaFileProperty.IsNew = false;
                }
            }
        }

        /// <summary>
        /// 再生を実行いたします
        /// </summary>
        public void OnContentsPlay()
        {
            // Builds the preview request. The first element is the position of the first selected
            // item in list order, and it is followed by every list item in order. For example,
            // items [a, b, c] with c and b selected give [1, a, b, c]. With no selection the index
            // stays 0.
            try{
                ArrayList arrayPreview = new ArrayList();
                int selectedIndex = 0;
                
                if (this.VideolstGroup.SelectedItem != null ||
                    this.PicturelstGroup.SelectedItem != null ||
                    this.m_TrayIsSelected)
                {
                    for (int i = 0; i < lstImageView.Items.Count; i++)
                    {
                        if (lstImageView.SelectedItems.Contains(lstImageView.Items[i]))
                        {
                            selectedIndex = i;
                            break;
                        }
                    }

                    arrayPreview.Add(selectedIndex);
                    for (int i = 0; i < lstImageView.Items.Count; i++)
                    {
                        arrayPreview.Add(lstImageView.Items[i] as MediaFileProperty);
                    }

                    // 再生処理を要求する。
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                        new delegateChangeUI(m_TemujinBaseUI.ChangeUI),
                        TemujinChildrenUIType.ContentPreview, arrayPreview);
                }
            } catch {
            }
        }
    }
}
