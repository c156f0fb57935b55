/*
 * Handles the content editor's list view and playlist-area events, mostly by passing the list view
 * (lstImageView) and the current editing state on to the shared m_ContentEditBase helper, which
 * does the work. Selecting the contents tray clears both playlist selections and their flags,
 * disables playlist-related menu items and rebinds the list view to the tray collection. Page
 * resizing caps the left column width, and thumbnail refresh requests images for whichever of the
 * selected playlist or the tray is active. The fields m_TrayIsSelected, m_SelectedPlayList and the
 * two playlist flags are state shared across these handlers: some set them and others read them.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// ContentEditUI.xaml の相互作用ロジック
    /// </summary>
    public partial class ContentEditUI
    {
        #region fields
        private enum ListType
        {
            VideoList, PictureList, UnKnown
        }

        private delegate bool delegateAddFileToLogic(ArrayList filelist, string playListName, bool isFromImporter, AddFileFromType fromtype);
        private delegate void delegateChangeUI(TemujinChildrenUIType uitype, object ob);
        private delegate void delegateFileDropOnDragArea(ArrayList filePathList);
        private delegate void delegateRefreshListBoxItem(PLListBox currentListBox);

        
        private static string m_applicationTitle="";
        
        #endregion
        #region ListView control
        private static GridView m_GridViewStyle = null;
        /// <summary>
        /// Static routed commands, so a single instance of each is shared by every ContentEditUI.
        /// </summary>
        public static RoutedCommand RenamePlayListItem = new RoutedCommand();
        public static RoutedCommand ClickPlayContent = new RoutedCommand();

        /// <summary>
        /// Ends a drag on button release by hiding both insertion-marker lines of the released item
        /// and resetting the list view's drag state, with DragFromIndex -1 meaning no source item.
        /// Nothing happens when sender is null; when sender is not a MaterialListViewItem, only the
        /// drag state is reset.
        /// </summary>
        private void OnMouseLeftButtonUpOnListViewItem(object sender,ContainerItemMouseLeftButtonUpEventArgs e)
        {
            if (sender != null)
            {

                MaterialListViewItem item = sender as MaterialListViewItem;
                if (item != null)
                {
                    item.TargetBackLineVisibility = Visibility.Collapsed;
                    item.TargetFrontLineVisibility = Visibility.Collapsed;
                }

                lstImageView.DragFromIndex = -1;
                lstImageView.IsDraggingItem = false;
                lstImageView.IsLeftButtonDownItem = false;
            }
        }
        private void OnListViewMouseEnter(object sender, MouseEventArgs e)
        {
            // m_MouseIsInListview is set on enter and cleared on leave, so it tells whether the
            // pointer is over the list view.
            m_MouseIsInListview = true;
        }
        private void OnListViewMouseLeave(object sender, MouseEventArgs e)
        {
            m_MouseIsInListview = false;
        }
        private void OnListViewPreviewMouseMove(object sender, MouseEventArgs e)
        {
            m_ContentEditBase.OnListViewPreviewMouseMove(lstImageView, e);
        }

        public void SetDraggingCursorOff()
        {
        }

        private void ShowContentDragingIcon(int state)
        {
            m_ContentEditBase.ShowContentDragingIcon(lstImageView);
        }

        /// <summary>
        /// If a selection must be kept, the flag is consumed and the view is left unchanged for
        /// this one call only. Otherwise the named playlist is shown from the video or picture
        /// playlist box according to the added content type, and any other type shows nothing.
        /// </summary>
        public void ShowPlaylistAfterFileAddFinish(string playlistName, FileType addedContentType)
        {
            if (m_NeedKeepSelection)
            {
                m_NeedKeepSelection = false;
                return;
            }
            if (addedContentType == FileType.Video)
            {
                m_ContentEditBase.ShowCurrentPlayList(VideolstGroup, playlistName,  lstImageView);
            }
            else if (addedContentType == FileType.Picture)
            {
                m_ContentEditBase.ShowCurrentPlayList(PicturelstGroup, playlistName,  lstImageView);
            }
        }

        private void OnItemContainerLoaded(object sender, EventArgs e)
        {
            m_ContentEditBase.OnItemContainerLoaded(sender, e);
        }
        private void OnPreviewMouseDown(object sender, MouseEventArgs e)
        {
            // Edits in progress in either edit box are folded into one flag, so the helper can
            // treat the press differently while text is being edited.
            m_ContentEditBase.OnPreviewMouseDown(sender, e, lstImageView, m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
        }
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_ContentEditBase.OnMouseLeftButtonDown(sender,  m_EditBoxOfListAreaIsEditing || m_IsTextBoxEditing);
        }
        #endregion
        private void OnPageSizeChanged(object sender, EventArgs e)
        {


            // Caps the left column so the fixed 350 + 395 of the other areas still fits, and never
            // lets it exceed a quarter of the page. At 1200 wide the cap is 455, then lowered to
            // 300. Below 745 wide the first value is held at 0.
            this.colLeft.MaxWidth = Math.Max(0.0d, this.ActualWidth - 350.0d - 395.0d);
            if (this.colLeft.MaxWidth > this.ActualWidth * 0.25d)
            {
                this.colLeft.MaxWidth = this.ActualWidth * 0.25d;
            }
        }
        #region MyCollection
        private void OnMouseEnterTray(object sender, EventArgs e)
        {
            TrayStyle.Visibility = Visibility.Visible;
        }
        private void OnMouseLeaveTray(object sender, EventArgs e)
        {
            // The tray highlight shown on hover stays visible after the pointer leaves, for as
            // long as the tray is selected.
            if (m_TrayIsSelected)
            {
                return;
            }
            else
            {
                TrayStyle.Visibility = Visibility.Hidden;
            }
        }

        private void OnMouseLeftUpTray(object sender, EventArgs e)
        {
            // A click on the tray while it is already selected is ignored, so the list view is not
            // rebuilt a second time.
            if (m_TrayIsSelected)
            {
                return;
            }

            FromPlaylistToContentsTray();
        }

        public void FromPlaylistToContentsTray()
        {
            m_TemujinBaseUI.EnableDialog(false);
            TrayStyle.Visibility = Visibility.Visible;
            m_TrayIsSelected = true;

            // Both playlist selections, both flags and m_SelectedPlayList are cleared before
            // rebinding, so RefreshThumbnail afterwards sees only the tray as selected.
            VideolstGroup.SelectedItem = null;
            PicturelstGroup.SelectedItem = null;

            m_PicturePlayListIsSelected = false;
            m_VideoPlaylistIsSelected = false;

            m_SelectedPlayList = null;
            SortComboBox.SelectedItem = SortMenu;
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListAutoCreate, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.PlayListCreateAll, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.LayoutSwitch, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BIM, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BIM_Video, false);
            m_TemujinBaseUI.SetMenuItemEnable(TemujinMenuItemType.BIM_Picture, false);
            PlayListPlay.IsEnabled = false;
            SetMenuOrderEnableState(false);
            // The displayer's playlist and the list view's ItemsSource are cleared before the tray
            // data is attached, so nothing from the previous playlist stays bound.
            m_selectFreeze = true;
            m_ListViewDisplayer.CurrentPlayList = null;
            lstImageView.ItemsSource = null;
            GC.Collect();

            // Scroll handling in the displayer is switched off here, and this method does not
            // switch it back on.
            m_ListViewDisplayer.CantResponseScroll = true;


            // A tray larger than M_PLAYLIST_NAME_OUTMAX_LENGTH goes through
            // ListViewControler.BindlargeData, with that count passed along. A smaller tray has
            // each item's PlayModel set to the current image mode, is bound directly, and then
            // BindDataCompleted is called here. If GetListViewControler returns null, nothing is
            // bound on the large path.
            if (m_TrayDataCollection.Count > M_PLAYLIST_NAME_OUTMAX_LENGTH)
            {
                ListViewControler controler = ListViewControler.GetListViewControler();
                if (controler != null)
                {
                    controler.BindlargeData(lstImageView, m_TrayDataCollection, this, m_ContentEditBase.ImageMode, M_PLAYLIST_NAME_OUTMAX_LENGTH);
                }
            }
            else
            {
                foreach (MediaFileProperty tempMfp in m_TrayDataCollection)
                {
                    tempMfp.PlayModel = m_ContentEditBase.ImageMode;
                }
                lstImageView.ItemsSource = m_TrayDataCollection;
                BindDataCompleted();
            }


            this.Cursor = Cursors.Arrow;
        }
        private void PreLeftDownOnListBox(object sender, EventArgs e)
        {
            // Any sender other than VideolstGroup, including null, is treated as the picture
            // playlist box.
            PLListBox lstNow = sender as PLListBox;
            if (lstNow == VideolstGroup)
            {
                m_ContentEditBase.PreviewMouseLeftDownOnListBox(VideolstGroup);
            }
            else
            {
                m_ContentEditBase.PreviewMouseLeftDownOnListBox(PicturelstGroup);
            }
        }

        private void MouseEnterListItem(object sender, EventArgs e)
        {
            // Both hover handlers use the same style key, and the boolean chooses between entering
            // and leaving.
            m_ContentEditBase.SetItemMouseOverColor(sender, "MouseEnterStyle", true);
        }

        private void MouseLeaveListItem(object sender, EventArgs e)
        {
            m_ContentEditBase.SetItemMouseOverColor(sender, "MouseEnterStyle", false);
        }

        #endregion

        /// <summary>
        /// Resets sorting to the default. The combo box shows SortMenu, the selected playlist gets
        /// SortType.Default (the video box is checked first), and the editor's auto sort type is
        /// reset even when no playlist is selected.
        /// </summary>
        public void SetComboBoxDefault()
        {
            SortComboBox.SelectedItem = SortMenu;
            PlaylistData thePlaylist = null;
            if (VideolstGroup.SelectedItem != null)
            {
                thePlaylist = VideolstGroup.SelectedItem as PlaylistData;
                thePlaylist.SType = SortType.Default;

            }
            else if (PicturelstGroup.SelectedItem != null)
            {
                thePlaylist = PicturelstGroup.SelectedItem as PlaylistData;
                thePlaylist.SType = SortType.Default;
            }
            m_editor.SetAutoSortType(SortType.Default);
        }

        #region Preview Picture GridView
        private void OnWrapPanelSizeChanged(object sender, EventArgs e)
        {
            m_ContentEditBase.OnWrapPanelSizeChanged(sender, lstImageView);
        }

        #endregion
        public void RefreshThumbnail()
        {

            // A thumbnail request covers the whole range from 0 to Count - 1. For a selected
            // playlist that range is its contents; for the tray, null is passed as the playlist
            // and the range is m_TrayDataCollection. For example, a tray of 10 items asks for 0 to
            // 9. If both conditions hold, both requests run.
            if (VideolstGroup.SelectedIndex != -1 || PicturelstGroup.SelectedIndex != -1)
            {
                m_editor.GetImageThumbnail(m_SelectedPlayList, 0, m_SelectedPlayList.ContentsData.Count - 1);
            }

            // If you select the tray to view the contents of the playlist
            if (m_TrayIsSelected == true)
            {
                m_editor.GetImageThumbnail(null, 0, m_TrayDataCollection.Count - 1);
            }


        }
    }
}
