/*
 * Keeps the content editor's list view, toolbar buttons and menu items in step with the current
 * selection, deletes selected media, switches the list between thumbnail and details display, and
 * refreshes the count and total-time labels. Selection changes go through
 * OnListViewSelectionChanged, which passes the selected items on and then calls
 * ListViewSelectionChangedButensState to set every related button, icon pair and menu item.
 * ThumbnailViewShow and DetailsViewShow record the new mode and call ThumbnailMode or DetailMode.
 * When the shown collection is larger than M_PLAYLIST_NAME_OUTMAX_LENGTH, those methods hand
 * loading to ListViewControler, and ChangeDisplayModelCompleted must run afterwards to restore the
 * selection, clear m_selectFreeze and re-enable the dialog. Deletion refreshes the labels through
 * TitleDuration.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.Base.Properties;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// BDJContentEditUI.xaml の相互作用ロジック
    /// </summary>
    public partial class BDJContentEditUI : System.Windows.Controls.Page, Bravenia.Model.MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {
        /// <summary>
        /// Sets enable state from the selection in three layers: cut and rename only for a BDJ
        /// playlist, preview for any source, then copy, delete, rotate and video edit for any
        /// source except an online album. Each button is shown as a pair of a normal icon and a
        /// disabled icon, so every change must make one visible and collapse the other.
        /// </summary>
        private void ListViewSelectionChangedButensState()
        {
            if (lstImageView.SelectedItem != null)
            {
                // When the tray or an online album is selected, cut and rename are not touched
                // here and keep their earlier state.
                if (m_BDJPlaylistIsSelected)
                {
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.CutMenu, true);

                    //メディアを複数選択の場合、プレイリスト名変更します、Onlie;
                    if (lstImageView.SelectedItems.Count > 1)
                    {
                        // Renaming targets a single item, so it is enabled only when exactly one
                        // item is selected.
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListNameChangeMenu, false);
                    }else{
                        m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListNameChangeMenu, true);
                    }
                }
                #region BDJニューとオンラインアルバムの場合の共通ボタン, トレイからメディア読込みにOFF

                //プレビューボタンをenable
                this.btnPlayContent.IsEnabled = true;
                //プレビュー通常状態アイコンを表示
                this.preview_icon.Visibility = Visibility.Visible;
                //プレビュー状態アイコンがを隠す
                this.preview_disable_icon.Visibility = Visibility.Collapsed;
                #endregion

                // Online albums stop after the preview layer, so copy, delete, rotate and video
                // edit keep whatever state they already had.
                if (!m_OnlineAlbumIsSelected)
                {
                    #region BDJニューの場合のボタン

                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.CopyMenu, true);
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeleteMenu, true);
                    //プレイリスト削除ボタンをenable
                    this.btnDeleteContent.IsEnabled = true;
                    //プレイリスト削除通常状態アイコンを表示
                    this.delete_icon.Visibility = Visibility.Visible;
                    //プレイリスト削除状態アイコンを隠す
                    this.delete_disable_icon.Visibility = Visibility.Collapsed;
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.CloseSelectedPlayList, true);
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeletePlayListAll, true);

                    //選択されたリストが存在する場合、回転ボタンを使用可
                    bool bRotateFlag = false;
                    // Rotation needs only one picture anywhere in the selection, and the scan
                    // stops at the first one. For example, with [video, picture, video] the flag
                    // becomes true at index 1. Every selected item is cast to MediaFileProperty,
                    // so any other item type throws InvalidCastException.
                    for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                    {
                        if (((Bravenia.Model.MediaFileProperty)(lstImageView.SelectedItems[i])).Type == Bravenia.Model.FileType.Picture)
                        {
                            bRotateFlag = true;
                            break;
                        }                        
                    }

                    // One flag drives both the menu items and the toolbar buttons, so the menu and
                    // the toolbar cannot disagree about rotation.
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateRight, bRotateFlag);
                    this.btnRotateRight.IsEnabled = bRotateFlag;
                    this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateLeft, bRotateFlag);
                    this.btnRotateLeft.IsEnabled = bRotateFlag;

                    // 回転ボタンのアイコンを切り替える
                    if (bRotateFlag == true)
                    {
                        // 回転左ボタンの背景、アイコンを切り替える
                        this.rotateleft_icon.Visibility = Visibility.Visible;
                        this.rotateleft_disable_icon.Visibility = Visibility.Collapsed;
                        // 回転右ボタンの背景、アイコンを切り替える
                        this.rotateright_icon.Visibility = Visibility.Visible;
                        this.rotateright_disable_icon.Visibility = Visibility.Collapsed;
                    }
                    else // bRotateFlag == false
                    {
                        // 回転ボタンを使用不可
                        // 回転左ボタンの背景、アイコンを切り替える
                        this.rotateleft_icon.Visibility = Visibility.Collapsed;
                        this.rotateleft_disable_icon.Visibility = Visibility.Visible;
                        // 回転右ボタンの背景、アイコンを切り替える
                        this.rotateright_icon.Visibility = Visibility.Collapsed;
                        this.rotateright_disable_icon.Visibility = Visibility.Visible;
                    }
                    // Without the installed editor, video edit is forced off and the method
                    // returns early. Nothing follows the video-edit block, so the early return
                    // skips only the single-video check below.
                    if (!m_HaveInstallOminushaEditor)
                    {
                        this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideo, false);
                        this.btnVideoEdit.IsEnabled = false;
                        this.editvideo_icon.Visibility = Visibility.Collapsed;
                        this.editvideo_disable_icon.Visibility = Visibility.Visible;
                        return;
                    }
                    //動画ファイルが1つ選択の場合は、動画編集ボタンをenbleにする
                    if (lstImageView.SelectedItems.Count == 1)
                    {
                        // Video edit needs exactly one selected item, and that item must be a
                        // video. Two selected videos, or one selected picture, leave it disabled.
                        if (((Bravenia.Model.MediaFileProperty)(lstImageView.SelectedItems[0])).Type == Bravenia.Model.FileType.Video)
                        {
                            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideo, true);
                            this.btnVideoEdit.IsEnabled = true;
                            this.editvideo_icon.Visibility = Visibility.Visible;
                            this.editvideo_disable_icon.Visibility = Visibility.Collapsed;
                        }else
                        {
                            this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideo, false);
                            this.btnVideoEdit.IsEnabled = false;
                            this.editvideo_icon.Visibility = Visibility.Collapsed;
                            this.editvideo_disable_icon.Visibility = Visibility.Visible;
                        }                        
                    }
                    else
                    {
                        this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideo, false);
                        this.btnVideoEdit.IsEnabled = false;
                        this.editvideo_icon.Visibility = Visibility.Collapsed;
                        this.editvideo_disable_icon.Visibility = Visibility.Visible;
                    }
                    #endregion
                }
            }
            else
            {
                #region リストビューに何も選択されていない場合

                // With nothing selected, every selection-dependent action is disabled whatever the
                // source, including DeletePlayListAll and the playlist cut and rename items.
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.CutMenu, false);
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListNameChangeMenu, false);

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.CopyMenu, false);
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeleteMenu, false);

                //プレイリスト削除ボタンをdisable
                this.btnDeleteContent.IsEnabled = false;
                this.delete_icon.Visibility = Visibility.Collapsed;
                this.delete_disable_icon.Visibility = Visibility.Visible;
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.CloseSelectedPlayList, false);

                //プレビューボタンをdisable
                this.btnPlayContent.IsEnabled = false;
                this.preview_icon.Visibility = Visibility.Collapsed;
                this.preview_disable_icon.Visibility = Visibility.Visible;

                //回転ボタン
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateRight, false);
                this.btnRotateRight.IsEnabled = false;
                this.rotateright_icon.Visibility = Visibility.Collapsed;
                this.rotateright_disable_icon.Visibility = Visibility.Visible;
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.RotateLeft, false);
                this.btnRotateLeft.IsEnabled = false;
                this.rotateleft_icon.Visibility = Visibility.Collapsed;
                this.rotateleft_disable_icon.Visibility = Visibility.Visible;
                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.EditVideo, false);
                this.btnVideoEdit.IsEnabled = false;
                this.editvideo_icon.Visibility = Visibility.Collapsed;
                this.editvideo_disable_icon.Visibility = Visibility.Visible;

                this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeletePlayListAll, false);
                #endregion
            }
        }
        /// <summary>
        /// リストビューの選択変更時のイベントです。
        /// 選択中のリストビューのデータをコンテンツエディタに送信します。
        /// </summary>
        private void OnListViewSelectionChanged(Object sender, EventArgs e)
        {
            // Two lists are built for each selection. ListViewSelectedItems receives the original
            // item references. Each ContentValue receives a new MediaFileProperty built from the
            // item, plus the item's position in Items as found by IndexOf.
            if (lstImageView.SelectedItem != null)
            {
                ArrayList copycontentsarray = new ArrayList();
                copycontentsarray.Clear();
                m_ContentEditBase.ListViewSelectedItems.Clear();
                for (int i = 0; i < lstImageView.SelectedItems.Count; i++)
                {
                    ContentValue contentvalue = new ContentValue();
                    contentvalue.Content = new MediaFileProperty((MediaFileProperty)lstImageView.SelectedItems[i]);
                    m_ContentEditBase.ListViewSelectedItems.Add((MediaFileProperty)lstImageView.SelectedItems[i]);
                    contentvalue.Index = lstImageView.Items.IndexOf(lstImageView.SelectedItems[i]);
                    copycontentsarray.Add(contentvalue);
                }
                // ※ここから　　「コピー貼り付けの設定」
                ContentAddIntoSelectedList(copycontentsarray);
            }
            else
            {
                // A null list tells ContentAddIntoSelectedList that nothing is selected.
                ContentAddIntoSelectedList(null);
            }
            // Runs on both branches, so the button state always follows the selection change.
            ListViewSelectionChangedButensState();
        }

        /// <summary>
        /// 選択したコンテンツの位置を取得します
        /// </summary>
        /// <returns></returns>
        public int GetSelectContentPosition()
        {
            // The outer loop walks Items in display order, so the result is the lowest index of
            // any selected item, not the first item in selection order. For example, with Items
            // [A, B, C] and a selection of [C, A], the result is 0. Items are compared with ==.
            for (int i = 0; i < lstImageView.Items.Count; i++)
            {
                for (int j = 0; j < lstImageView.SelectedItems.Count; j++)
                {
                    if ((MediaFileProperty)lstImageView.Items[i] == (MediaFileProperty)lstImageView.SelectedItems[j])
                    {
                        return i;
                    }
                }
            }
            // Zero is also returned when nothing is selected, so that case looks the same as
            // selecting the first item.
            return 0;
        }

        /// <summary>
        /// 選択したメディアを削除します
        /// </summary>
        public void OnContentsDelete()
        {

            // The whole deletion runs inside a try block with an empty catch. Any exception ends
            // the method quietly, with no message to the user.
            try
            {
                    // Deletion from an online album is never done here.
                    if (m_OnlineAlbumIsSelected)
            {
                return;
            }
            if (lstImageView.SelectedItems.Count < 1)
            {
                return;
            }
            ArrayList arraycontent = new ArrayList();
            int i;
            // Copies the selected items into a separate list before anything is removed, so the
            // list passed to the editor does not depend on SelectedItems after deletion.
            for (i = 0; i < lstImageView.SelectedItems.Count; i++)
            {
                arraycontent.Add(((MediaFileProperty)lstImageView.SelectedItems[i]));
            }

            // select count > 0
            if (arraycontent.Count < 1)
            {
                return;
            }

            // m_IsEnterDeleteKey is set only by OnDeletePlayListOrContent. On that path, deletion
            // goes ahead only if selection is active in the list view, so a key press aimed at
            // another control does not delete media.
            if (m_IsEnterDeleteKey)
            {
                if (!Selector.GetIsSelectionActive(lstImageView))
                {
                    return;
                }
            }

            MessageBoxResult mesboxResult = MessageBoxResult.None;

            // The tray asks with a Yes/No message box. Playlists use ShowMessageInformation, whose
            // bool answer is mapped to Yes or No so that one check below handles both sources.
            if (m_TrayIsSelected)
            {
                mesboxResult = this.m_TemujinBaseUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_DELETE_CONF_MES), m_applicationTitle,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Warning);
            } 
            else
            {
                bool Yes  = this.ShowMessageInformation("MessageID3",m_stringLoader.GetString(M_MESID_DELETE_FROM_PLAYLIST_CONF), MesWithHint.WarningType.Warning);
                if(Yes)
                     mesboxResult = MessageBoxResult.Yes;
                else
                    mesboxResult = MessageBoxResult.No;    
            }
            if (mesboxResult == MessageBoxResult.Yes)
            {
               GetSelectContentPosition();
                if (m_TrayIsSelected)
                {
                    // Tray deletion removes the media source itself. The same items are then taken
                    // out of the copy and cut buffers, so neither buffer still holds deleted
                    // items.
                    this.m_editor.DeleteMediaSource(arraycontent);

                    if (m_CopyPasteContentsArrayList != null && m_CopyPasteContentsArrayList.Count > 0)
                    {
                        m_ContentEditBase.RemoveContentFromArrayList(ref m_CopyPasteContentsArrayList, arraycontent);
                    }

                    if (m_CutPasteContents != null && m_CutPasteContents.Count > 0)
                    {
                        m_ContentEditBase.RemoveContentFromArrayList(ref m_CutPasteContents, arraycontent);
                    }

                    //トレイのデータ
                    if (m_TrayDataCollection.Count > 0)
                    {
                        this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeleteMenuAll, true);
                        VideoAutoAdd.IsEnabled = true;
                    }
                    else
                    {
                        this.m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.DeleteMenuAll, false);
                        VideoAutoAdd.IsEnabled = false;
                    }
                }
                else
                {
                    // For a playlist, only the entries of the selected BDJ playlist are removed. A
                    // SelectedIndex of -1 would throw here, and the outer catch would absorb it.
                    this.m_editor.DeleteMediaFile(arraycontent,this.m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex]);
                }
                // After either kind of deletion, this refreshes the counts and total time, resets
                // undo/redo, and forces the list displayer to refresh. When the list is now empty,
                // focus moves to the add-file button.
                this.TitleDuration();
                m_ContentEditBase.ResetUndoRedoState(UndoRedo);
                if (lstImageView.Items.Count == 0)
                {
                      this.m_TemujinBaseUI.btnAddFile.Focus();
                }
                m_ListViewDisplayer.DisplayModeChanged = true;
                m_ListViewDisplayer.ResponseDataChanged();
            }
            else
            {
                return;
            }
            // The order menus, the play button and select-all follow whether the selected BDJ
            // playlist still has any contents.
            if (m_BDJPlaylistIsSelected)
            {
                if (this.m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].ContentsData.Count < 1)
                {
                    SetMenuOrderEnableState(false);
                    this.PlayListPlay.IsEnabled = false;
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SelectPlayListAll, false);
                }
                else
                {
                    SetMenuOrderEnableState(true);
                    this.PlayListPlay.IsEnabled = true;
                    m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.SelectPlayListAll, true);
                }
            }
            UpdateUIAfterAddOrRemoveFile();
            lstImageView.FocusVisualStyle = null;
            }
            catch{}
        }
        /// <summary>
        /// プレイリストまたはメディアの削除を行います
        /// </summary>
        public void OnDeletePlayListOrContent()
        {
            try
            {
                // The flag is set only for the two calls below. It makes OnContentsDelete require
                // active selection in the list view before deleting.
                m_IsEnterDeleteKey = true;

                OnContentsDelete();
                // Both deletions are attempted in turn. OnContentsDelete returns at once for
                // online albums, an empty selection or an inactive list view.
                DeletePlaylistAll();

                m_IsEnterDeleteKey = false;
            }
                 catch{}
        }       

        /// <summary>
        /// サムネイルビューボタンを押下したときのハンドラです。
        /// リストビューの表示方式をサムネイル表示に変更します。
        /// </summary>
        /// <param name="sender">イベントの発生元のオブジェクト</param>
        /// <param name="e">イベントの発生時に渡されるオブジェクト</param>
        public void btnThumbnailView_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to ThumbnailViewShow.
            ThumbnailViewShow();
        }
        /// <summary>
        /// サムネイルビュー表示に切り替えます
        /// </summary>
        public void ThumbnailViewShow()
        {
            // Clicking an already checked ToggleButton unchecks it, so IsChecked is set back to
            // true and the mode is left unchanged.
            if (m_ContentEditBase.ImageMode == DisplayModel.ThumbnailMode)
            {
                btnThumbnailView.IsChecked = true;
                return;
            }

            // The dialog stays disabled while the view is rebuilt. The new mode is recorded on
            // m_ContentEditBase, on m_TemujinBaseUI and on the editor.
            this.m_TemujinBaseUI.EnableDialog(false);
            this.m_TemujinBaseUI.SetThumbnailShowEnable(true);

            m_ContentEditBase.ImageMode = DisplayModel.ThumbnailMode;
            m_TemujinBaseUI.ImageMode = DisplayModel.ThumbnailMode;
            this.m_editor.SetDisplayModel(DisplayModel.ThumbnailMode);

            btnThumbnailView.IsChecked = true;
            btnListView.IsChecked = false;
            m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);

            // ThumbnailMode returns true only when ListViewControler has taken over loading. In
            // that case ChangeDisplayModelCompleted re-enables the dialog and sets focus.
            // Otherwise both are done here, after DoEvents has pumped pending messages.
            if (!this.ThumbnailMode())
            {
                System.Windows.Forms.Application.DoEvents();
                this.m_TemujinBaseUI.EnableDialog(true);
                Keyboard.Focus(btnThumbnailView);
            }
        }
        /// <summary>
        /// リストビューの表示方式をサムネイル表示に変更します。
        /// </summary>
        private bool ThumbnailMode()
        {
            bool result = false;
            try
            {
                // ズームスライダーを活性化します
                this.ZoomSlider.IsEnabled = true;

                m_editor.SetDisplayModel(DisplayModel.ThumbnailMode);

                // Thumbnail mode keeps the current View and changes only the ListView style and
                // the header style.
                m_GridViewStyle = lstImageView.View as GridView;

                lstImageView.SetValue(FrameworkElement.StyleProperty,
                this.Resources[M_THUMBNAILSTYLE] as Style);


                m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty,
                this.FindResource(M_DETAILMODEL_HEADERSTYLE1) as Style);

                //一個プレイリストの内容が幾つを超える際、操作不能になってしまった。だからListView（ItemSource）のバインドを消したうえ、タイル表示へ入る。
                ObservableCollection<MediaFileProperty> listViewDataCollection = null;
                // These checks are not else-if, so a later match overrides an earlier one. The
                // tray wins over an online album, and an online album wins over a BDJ playlist.
                // DetailMode and ResponseAddFile put BDJ ahead of the online album instead.
                if (BDJPlaylistGroup.SelectedItem != null)
                {
                    listViewDataCollection = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData;
                }
                if (OnlineAlbumlstGroup.SelectedItem != null)
                {
                    listViewDataCollection = m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex].ContentsData;
                }
                if (m_TrayIsSelected)
                {
                    listViewDataCollection = m_TrayDataCollection;
                }
                if (listViewDataCollection != null)
                {
                    // For a collection larger than M_PLAYLIST_NAME_OUTMAX_LENGTH, ItemsSource
                    // binding is removed and ListViewControler fills the list itself.
                    // m_selectFreeze and CantResponseScroll stay set until
                    // ChangeDisplayModelCompleted clears them. If no controller is returned,
                    // result stays false and the caller re-enables the dialog at once.
                    if (listViewDataCollection.Count > M_PLAYLIST_NAME_OUTMAX_LENGTH)
                    {
                        m_selectFreeze = true;
                        BindingOperations.ClearBinding(lstImageView, ItemsControl.ItemsSourceProperty);
                        System.GC.Collect();
                        ListViewControler listViewcontroller = ListViewControler.GetListViewControler();
                        if (listViewcontroller != null)
                        {
                            result = true;
                            m_selectFreeze = true;
                            m_ListViewDisplayer.CantResponseScroll = true;
                            listViewcontroller.ChangeDisplayMode(lstImageView, listViewDataCollection, this, m_ContentEditBase.ImageMode, M_PLAYLIST_NAME_OUTMAX_LENGTH);
                        }
                    }
                    else
                    {
                        // Smaller collections are switched in place: each item's PlayModel is set
                        // to thumbnail mode and ThumbNail is cleared for items that have a file
                        // path. Items with no path keep their current thumbnail.
                        foreach (Bravenia.Model.MediaFileProperty mediafileprop in listViewDataCollection)
                        {
                            mediafileprop.PlayModel = DisplayModel.ThumbnailMode;
                            if (!string.IsNullOrEmpty(mediafileprop.FileFullPath))
                            {
                                mediafileprop.ThumbNail = null;
                            }
                        }
                        m_ListViewDisplayer.DisplayModeChanged = true;

                        this.RefreshContentEditUI();

                        m_ListViewDisplayer.ResponseDataChanged();
                    }
                    // The opacity effect is applied on both the large and the small path, but only
                    // when switching to thumbnails.
                    this.SetOpacityEffect();
                }
            }
            catch { }

            // Any exception inside the try is swallowed, and false is returned, so the caller
            // re-enables the dialog itself.
            return result;
        }

        /// <summary>
        /// 詳細ビューボタンを押下したときのハンドラです。
        /// リストビューの表示方式を詳細表示に変更します。
        /// </summary>
        /// <param name="sender">イベントの発生元のオブジェクト</param>
        /// <param name="e">イベントの発生時に渡されるオブジェクト</param>
        public void btnDetailsView_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to DetailsViewShow.
            DetailsViewShow();
        }
        /// <summary>
        /// 詳細ビュー表示に切り替えます
        /// </summary>
        public void DetailsViewShow()
        {
            // The details toggle is re-checked when it is already active, because the click would
            // otherwise leave it unchecked.
            if (m_ContentEditBase.ImageMode == DisplayModel.DetailsMode)
            {
                btnListView.IsChecked = true;
                return;
            }

            // The order mirrors ThumbnailViewShow: disable the dialog, record the mode in three
            // places, set the toggles, and let DetailMode decide whether re-enabling happens here
            // or in ChangeDisplayModelCompleted.
            this.m_TemujinBaseUI.EnableDialog(false);
            this.m_TemujinBaseUI.SetThumbnailShowEnable(false);

            m_ContentEditBase.ImageMode = DisplayModel.DetailsMode;
            m_TemujinBaseUI.ImageMode = DisplayModel.DetailsMode;
            this.m_editor.SetDisplayModel(DisplayModel.DetailsMode);

            btnListView.IsChecked = true;
            btnThumbnailView.IsChecked = false;
            m_ContentEditBase.SetToggleBtnTabOrder(btnListView, btnThumbnailView);

            // A true result means ListViewControler is still loading, so the dialog stays disabled
            // until ChangeDisplayModelCompleted runs.
            if (!this.DetailMode())
            {
                System.Windows.Forms.Application.DoEvents();
                this.m_TemujinBaseUI.EnableDialog(true);
                Keyboard.Focus(btnListView);
            }
        }
        /// <summary>
        /// サムネイル変更完了した後に実行します。
        /// </summary>
        public void ChangeDisplayModelCompleted()
        {
            // Called back after ListViewControler finishes. Scrolling responses are restored, and
            // the selection is rebuilt from the saved indices.
            m_ListViewDisplayer.CantResponseScroll = false;
            this.lstImageView.SelectedItems.Clear();
            // Only the first saved entry of tray type is used. Its indices are reselected only
            // where they still fall inside Items. For example, with saved indices 3 and 10 and 8
            // items, only index 3 is selected again.
            for (int j = 0; j < m_playListSelectArray.Count; j++)
            {
                PlayListSelect copy = (PlayListSelect)m_playListSelectArray[j];
                if (copy.PlayListType == ContentEditPlayListType.TrayType)
                {
                    for (int i = 0; i < copy.PlayListSelectArray.Count; i++)
                    {
                        ContentValue contentvalue = (ContentValue)copy.PlayListSelectArray[i];
                        if ((lstImageView.Items.Count > contentvalue.Index) && (lstImageView.Items[contentvalue.Index] != null))
                        {
                            this.lstImageView.SelectedItems.Add((MediaFileProperty)lstImageView.Items[contentvalue.Index]);
                        }
                    }
                    break;
                }
            }
           
            // Clears the freeze set by ThumbnailMode or DetailMode before the displayer refresh,
            // so selection handling works again.
            m_selectFreeze = false;

            m_ListViewDisplayer.DisplayModeChanged = true;
            m_ListViewDisplayer.ResponseDataChanged();
            System.Windows.Forms.Application.DoEvents();
            this.m_TemujinBaseUI.EnableDialog(true);

            // Focus returns to the toggle of whichever mode is now active, which matches what the
            // non-deferred path in the Show methods does.
            if (m_ContentEditBase.ImageMode == DisplayModel.DetailsMode)
            {                
                Keyboard.Focus(btnListView);
            }
            else
            {
                Keyboard.Focus(btnThumbnailView);
            }
        }
        /// <summary>
        /// メディア新規作成時にコンテンツエディタから呼び出されます。
        /// </summary>
        public void ResponseAddFile(Bravenia.Model.DisplayModel currentMode)
        {
            // Uses the same source priority as DetailMode: tray, then BDJ playlist, then online
            // album.
            ObservableCollection<MediaFileProperty> listViewDataCollection = null;
            if (m_TrayIsSelected)
            {
                listViewDataCollection = m_TrayDataCollection;
            }
            else if (this.BDJPlaylistGroup.SelectedItem != null)
            {
                listViewDataCollection = m_BDJDataPlayListGroup[this.BDJPlaylistGroup.SelectedIndex].ContentsData;
            }
            else if (this.OnlineAlbumlstGroup.SelectedItem != null)
            {
                listViewDataCollection = m_OnlineAlbumDataPlayListGroup[this.OnlineAlbumlstGroup.SelectedIndex].ContentsData;
            }

            if (listViewDataCollection != null)
            {
                // Only PlayModel is updated to the current mode. Unlike a mode switch, thumbnails
                // are not cleared and DisplayModeChanged is not set.
                foreach (MediaFileProperty mediafileprop in listViewDataCollection)
                {
                    mediafileprop.PlayModel = currentMode;

                }
                this.RefreshContentEditUI();

                m_ListViewDisplayer.ResponseDataChanged();
            }
        }

        /// <summary>
        /// リストビューの表示方式を詳細表示に変更します。
        /// </summary>
        private bool DetailMode()
        {
            bool result = false;
            try
            {
                // ズームスライダーを非活性化します
                this.ZoomSlider.IsEnabled = false;

                m_editor.SetDisplayModel(DisplayModel.DetailsMode);

                // Details mode replaces the View: the album GridView for online albums, otherwise
                // the disk GridView. m_GridViewStyle is then taken from that new View.
                if (m_OnlineAlbumIsSelected)
                {
                    lstImageView.View = m_albumView;
                }
                else
                {
                    lstImageView.View = m_diskView;
                }
                    
                m_GridViewStyle = lstImageView.View as GridView;

                lstImageView.SetValue(FrameworkElement.StyleProperty,
                this.Resources[M_DETAILSTYLE] as Style);

                //一個プレイリストの内容が幾つを超える際、操作不能になってしまった。だからListView（ItemSource）のバインドを消したうえ、詳細表示へ入る。
                ObservableCollection<MediaFileProperty> listViewDataCollection = null;
                if (m_TrayIsSelected)
                {
                    listViewDataCollection = m_TrayDataCollection;
                }
                else if (BDJPlaylistGroup.SelectedItem != null)
                {

                    listViewDataCollection = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData;
                }
                else if (OnlineAlbumlstGroup.SelectedItem != null)
                {
                    listViewDataCollection = m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex].ContentsData;
                }
                if (listViewDataCollection != null)
                {
                    // The second header style is applied only when there is a collection to show.
                    // Thumbnail mode applies the first header style unconditionally.
                    m_GridViewStyle.SetValue(GridView.ColumnHeaderContainerStyleProperty,
                    this.FindResource(M_DETAILMODEL_HEADERSTYLE2));
                    // This uses the same large-collection handover as ThumbnailMode. Items beyond
                    // the threshold are loaded by ListViewControler, and the method returns true
                    // only if the controller exists.
                    if (listViewDataCollection.Count > M_PLAYLIST_NAME_OUTMAX_LENGTH)
                    {
                        m_selectFreeze = true;
                        BindingOperations.ClearBinding(lstImageView, ItemsControl.ItemsSourceProperty);
                        System.GC.Collect();
                        ListViewControler listViewcontroller = ListViewControler.GetListViewControler();
                        if (listViewcontroller != null)
                        {
                            result = true;
                            m_selectFreeze = true;
                            m_ListViewDisplayer.CantResponseScroll = true;
                            listViewcontroller.ChangeDisplayMode(lstImageView, listViewDataCollection, this, m_ContentEditBase.ImageMode, M_PLAYLIST_NAME_OUTMAX_LENGTH);
                        }
                    }
                    else
                    {
                        // Small collections switch in place, and thumbnails are cleared for items
                        // that have a path. No opacity effect is applied in details mode.
                        foreach (Bravenia.Model.MediaFileProperty mediafileprop in listViewDataCollection)
                        {
                            mediafileprop.PlayModel = DisplayModel.DetailsMode;
                            if (!string.IsNullOrEmpty(mediafileprop.FileFullPath))
                            {
                                mediafileprop.ThumbNail = null;
                            }
                        }
                        m_ListViewDisplayer.DisplayModeChanged = true;

                        this.RefreshContentEditUI();

                        m_ListViewDisplayer.ResponseDataChanged();
                    }
                }
            }
            catch { }
            // Exceptions are swallowed, and false is returned, so the caller re-enables the
            // dialog.
            return result;
        }

        /// <summary>
        /// プレイリスト名、個数、合計時間を変更する
        /// </summary>
        public void TitleDuration()
        {
            // The counts and the total in seconds start at zero, so an empty list shows zero
            // counts and "0" seconds.
            int intPhotoNum = 0;
            int intMovieNum = 0;
            int intHours = 0;
            int intMinutes = 0;
            int intSeconds = 0;
            int totalTimeMovie = 0;

            string resImageNumString = null;
            string resMovieNumString = null;
            string resEditMovieTotalString = null;
            string resMovieHourString = null;
            string resMovieMinuteString = null;
            string resMovieSecondString = null;

            // The count strings are format templates that take the number as argument {0}. The
            // time strings are plain labels joined with spaces.
            resImageNumString = m_stringLoader.GetString(M_DURATION_PICTURE_NUM);
            resMovieNumString = m_stringLoader.GetString(M_DURATION_VIDEO_NUM);
            resEditMovieTotalString = m_stringLoader.GetString(M_DURATION_VIDEO_TITLE);
            resMovieHourString = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_HOUR);
            resMovieMinuteString = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_MINUTE);
            resMovieSecondString = m_stringLoader.GetString(M_DURATION_VIDEO_TOTAL_SECOND);

            //データはトレイの場合、画像数、動画数、トタル時間の表示
            if (m_TrayIsSelected)
            {
                // Emptiness is checked on the list view, but the counts are taken from
                // m_TrayDataCollection.
                if (lstImageView.Items.Count != 0)
                {
                    //入った動画、画像数を数えて、数値を格納します
                    for (int i = 0; i < m_TrayDataCollection.Count; i++)
                    {
                        // Items that are neither a picture nor a video are counted in neither
                        // total.
                        if (m_TrayDataCollection[i].Type == Bravenia.Model.FileType.Picture)
                        {
                            intPhotoNum++;
                        }
                        if (m_TrayDataCollection[i].Type == Bravenia.Model.FileType.Video)
                        {
                            intMovieNum++;

                            // Each duration is divided by 1000 and truncated before it is added,
                            // and the result is treated as seconds. For example, two videos of
                            // 1500 each give 1 + 1 = 2.
                            int iTimeValue = (int)m_TrayDataCollection[i].Duration / 1000;

                            totalTimeMovie += iTimeValue;
                        }
                    }

                    // Splits the seconds into hours, minutes and seconds. For example, 3725 gives
                    // 1 hour, (3725 - 3600) / 60 = 2 minutes and 3725 - 3600 - 120 = 5 seconds.
                    intHours = totalTimeMovie / 3600;
                    intMinutes = (totalTimeMovie - (intHours * 3600)) / 60;
                    intSeconds = totalTimeMovie - (intHours * 3600) - (intMinutes * 60);

                    //数値とテキストを合体して表示する
                    resImageNumString = string.Format(resImageNumString, intPhotoNum);
                    this.ImageNumOfTray.Content = resImageNumString.ToString();

                    resMovieNumString = string.Format(resMovieNumString, intMovieNum);
                    this.VideoNumOfTray.Content = resMovieNumString.ToString();

                    // 1時間以上
                    if (intHours > 0)
                    {
                        // The three branches exclude each other. With at least one hour, minutes
                        // and seconds are always shown, even when zero: 3605 becomes "1 h 0 m 5
                        // s".
                        resEditMovieTotalString = resEditMovieTotalString + " " + intHours.ToString() + " " + resMovieHourString + " " + intMinutes.ToString() +
                        " " + resMovieMinuteString + " " + intSeconds.ToString() + " " + resMovieSecondString;
                    }
                    // 1分以上1時間切り捨て
                    if (intHours == 0 && intMinutes > 0)
                    {
                        // Under an hour with at least a minute, the hours are left out. For
                        // example, 125 seconds shows "2 m 5 s".
                        resEditMovieTotalString = resEditMovieTotalString + " " + intMinutes.ToString() + " " + resMovieMinuteString + " " + intSeconds.ToString() + " " + resMovieSecondString;
                    }
                    // 1分以下切り捨て
                    if (intHours == 0 && intMinutes == 0)
                    {
                        // Under a minute, only seconds are shown, and this includes a total of
                        // zero.
                        resEditMovieTotalString = resEditMovieTotalString + " " + intSeconds.ToString() + " " + resMovieSecondString;
                    }
                    this.VideoTotaltimeOfTray.Content = resEditMovieTotalString;
                }
                else
                {
                    // An empty tray shows zero pictures, zero videos and "0" seconds.
                    resImageNumString = string.Format(resImageNumString, intPhotoNum);
                    this.ImageNumOfTray.Content = resImageNumString.ToString();

                    resMovieNumString = string.Format(resMovieNumString, intMovieNum);
                    this.VideoNumOfTray.Content = resMovieNumString.ToString();

                    resEditMovieTotalString = resEditMovieTotalString + " " + intSeconds.ToString() + " " + resMovieSecondString;
                    this.VideoTotaltimeOfTray.Content = resEditMovieTotalString;
                }
                // Returning here keeps the tray from falling through to the playlist branches
                // below.
                return;
            }


            //部品のBDJプレイリストされているの場合、BDJプレイリスト、画像数、動画数、トタル時間の表示
            if (BDJPlaylistGroup.SelectedItem != null)
            {
                // The playlist name is written to the edit box even when the list is empty.
                this.EditBoxOfBDJPlayList.Text = m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].Name;
                if (lstImageView.Items.Count != 0)
                {
                    //入った動画、画像数を数えて、数値を格納します
                    for (int i = 0; i < m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData.Count; i++)
                    {
                        // 動画数と総合間
                        if (m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData[i].Type == Bravenia.Model.FileType.Video)
                        {
                            intMovieNum++;
                            // SetDurationNum returns a string, which Convert.ToInt32 parses. A
                            // string that is not an integer throws FormatException, and nothing in
                            // this method catches it.
                            string TotalTime = m_ContentEditBase.SetDurationNum(m_BDJDataPlayListGroup[BDJPlaylistGroup.SelectedIndex].ContentsData[i].Duration);
                            int TotalTimeInt = Convert.ToInt32(TotalTime);
                            totalTimeMovie += TotalTimeInt;
                        }
                        else // 画像数
                        {
                            // On the BDJ path, every non-video item is counted as a picture.
                            intPhotoNum++;
                        }
                    }
                    // Here the sum is divided by 1000 only once, after adding, unlike the per-item
                    // truncation on the tray path.
                    totalTimeMovie /= 1000;//オリジンの時間形ｘ{式を変更｢10000×1000｣
                    intHours = totalTimeMovie / 3600;
                    intMinutes = (totalTimeMovie - (intHours * 3600)) / 60;
                    intSeconds = (totalTimeMovie - (intHours * 3600) - (intMinutes * 60));

                    // The counts are passed to string.Format as strings, which gives the same text
                    // as passing the integers.
                    resMovieNumString = string.Format(resMovieNumString, intMovieNum.ToString());
                    this.VideoNumOfTray.Content = resMovieNumString.ToString();

                    resImageNumString = string.Format(resImageNumString, intPhotoNum.ToString());
                    this.ImageNumOfTray.Content = resImageNumString;

                    // 1時間以上
                    if (intHours > 0)
                    {
                        resEditMovieTotalString = resEditMovieTotalString + " " + intHours.ToString() + " " + resMovieHourString + " " + intMinutes.ToString() +
                        " " + resMovieMinuteString + " " + intSeconds.ToString() + " " + resMovieSecondString;
                    }
                    // 1分以上1時間切り捨て
                    if (intHours == 0 && intMinutes > 0)
                    {
                        resEditMovieTotalString = resEditMovieTotalString + " " + intMinutes.ToString() + " " + resMovieMinuteString + " " + intSeconds.ToString() + " " + resMovieSecondString;
                    }
                    // 1分以下切り捨て
                    if (intHours == 0 && intMinutes == 0)
                    {
                        resEditMovieTotalString = resEditMovieTotalString + " " + intSeconds.ToString() + " " + resMovieSecondString;
                    }

                    this.VideoTotaltimeOfTray.Content = resEditMovieTotalString;
                }
                else
                {
                    resMovieNumString = string.Format(resMovieNumString, intMovieNum.ToString());
                    this.VideoNumOfTray.Content = resMovieNumString.ToString();

                    resImageNumString = string.Format(resImageNumString, intPhotoNum.ToString());
                    this.ImageNumOfTray.Content = resImageNumString;

                    // With an empty playlist, intSeconds is still zero, so the total reads "0"
                    // seconds.
                    resEditMovieTotalString = resEditMovieTotalString + " " + intSeconds.ToString() + " " + resMovieSecondString;
                    this.VideoTotaltimeOfTray.Content = resEditMovieTotalString;
                }
                return;
            }

            //部品のオンラインアルバムされているの場合
            if (OnlineAlbumlstGroup.SelectedItem != null)
            {
                // For an online album, only the picture label is updated: the count is the number
                // of entries in the album. The video count and total-time labels keep their
                // previous text.
                if (lstImageView.Items.Count != 0)
                {
                    // 個数
                    intPhotoNum = m_OnlineAlbumDataPlayListGroup[OnlineAlbumlstGroup.SelectedIndex].ContentsData.Count;
                    resImageNumString = string.Format(resImageNumString, intPhotoNum.ToString());
                    this.ImageNumOfTray.Content = resImageNumString;
                }
                else
                {
                    // 個数
                    resImageNumString = string.Format(resImageNumString, intPhotoNum.ToString());
                    this.ImageNumOfTray.Content = resImageNumString;
                }
            }
        }
    }
}
