/*
 * Drives a WPF page that shows a disc menu tree and reports which menu folder the user picks.
 * UpdateDiscPreviewMenuTree takes a DiscPreviewBindingCollection and moves to the UI thread if it
 * is called from another one. It then either places the whole collection under one top-menu item
 * or builds one container item per folder, and keeps the collection in menuTreeColls for the click
 * and key handlers. Clicks and the Return key resolve a DiscPreviewMenuFolder and hand it to
 * RaiseUpdateImageEvent, which forwards it to TreeUpdated subscribers; these handlers only forward
 * folders whose SelectTable flag is set. The mouse-enter, mouse-leave, expand and collapse
 * handlers find named template parts with FindName and switch the expander image and the overlay
 * grids between their hover and normal looks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.Base.PreviewInlineEdit;

using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// DiscPreviewMenuTree.xaml 的交互逻辑
    /// </summary>

    /// <summary>
    /// 菜单显示栏。
    /// </summary>
    public partial class DiscPreviewMenuTree : Page
    {
        /// <summary>
        /// Folder type text that marks the tree header as the top menu; OnHDMVClickTopMenu compares
        /// the header's MenuFolderType against it.
        /// </summary>
        private const string TREEITEMTPYE_TOPMENU = "TopMenu";
        /// <summary>
        /// Trimmed type text of the last folder accepted by HDMVSettingCurData.
        /// </summary>
        private string m_CurClickTreeItemPlaylistContentType = string.Empty;
        // 当前点击Tree的内容ID。
         private static int m_CurClickTreeItemPlaylistContentID = 0;

        /// <summary>
        /// Last selectable folder passed to HDMVSettingCurData; passing an unselectable folder
        /// leaves it unchanged.
        /// </summary>
        private Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder m_DiscPreviewMenuFolder;

        /// <summary>
        /// Collection last shown by UpdateDiscPreviewMenuTree. Each update replaces it, and an
        /// argument that is not a DiscPreviewBindingCollection sets it to null, after which the
        /// top-menu handlers return early.
        /// </summary>
        private DiscPreviewBindingCollection menuTreeColls = new DiscPreviewBindingCollection();

        /// <summary>
        /// Signature used to call UpdateDiscPreviewMenuTree again on the dispatcher thread with the
        /// same argument.
        /// </summary>
        private delegate void UpdateTreeDelegate(object dataColls);

        public DiscPreviewMenuTree()
        {
            InitializeComponent();
        }

        #region HDMV Style Menu Tree


        /// <summary>
        /// A selectable header typed as the top menu is raised directly. Any other case is handled
        /// like an ordinary row click, which reads the folder from the clicked grid's template
        /// parts instead of from the collection.
        /// </summary>
        private void OnHDMVClickTopMenu(object sender, EventArgs e)
        {
            if (this.menuTreeColls == null)
            {
                return;
            }

            if (this.menuTreeColls.MenuTreeHeader != null && this.menuTreeColls.MenuTreeHeader.SelectTable && this.menuTreeColls.MenuTreeHeader.MenuFolderType == DiscPreviewMenuTree.TREEITEMTPYE_TOPMENU)
            {
                ProcessTopMenuData();
            }
            else
            {
                OnHDMVClickTreeviewItem(sender, e);
            }


        }


        /// <summary>
        /// 处理HDMV的TOP菜单
        /// </summary>
        public void ProcessTopMenuData()
        {
            if (this.menuTreeColls == null)
            {
                return;
            }
            if (this.menuTreeColls.MenuTreeHeader == null)
            {
                return;
            }
            // A selectable header is raised itself. Otherwise the first child folder is raised, so
            // an unselectable header with a null or empty list raises nothing.
            if (this.menuTreeColls.MenuTreeHeader.SelectTable)
            {
                RaiseUpdateImageEvent(this.menuTreeColls.MenuTreeHeader);
            }
            else
            {
                if (this.menuTreeColls.MenuTreeHeader.MenuFolderList != null && this.menuTreeColls.MenuTreeHeader.MenuFolderList.Count > 0)
                {
                    RaiseUpdateImageEvent(this.menuTreeColls.MenuTreeHeader.MenuFolderList[0]);
                }

            }
        }

        //设置当前选择数据
        public void HDMVSettingCurData(Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempItem)
        {
            if (tempItem == null)
            {
                return;
            }

            // Only selectable folders become the current data, so a click on an unselectable
            // folder keeps the previous selection, ID and type.
            if (tempItem.SelectTable)
            {
                this.m_DiscPreviewMenuFolder = tempItem;

                m_CurClickTreeItemPlaylistContentID = tempItem.MenuFolderID;
                this.m_CurClickTreeItemPlaylistContentType = tempItem.MenuFolderType.ToString().Trim();
            }
        }

        /// <summary>
        /// HDMV上下左右键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHDMVKeyDown(object sender, KeyEventArgs e)
        {

            Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder menuFolder = new Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder();

            // SelectedItem is a data folder when children are bound through ItemsSource. It is a
            // container item when the items were added by hand in UpdateDiscPreviewMenuTree. The
            // container is tried before the header.
            menuFolder = this.HDMVTreeviewUI.SelectedItem as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder;

            // When the selection is not a bound folder, the header of a hand-built container item
            // is tried first and then the collection header. With neither of them, the method
            // returns and the key is left unhandled.
            if (menuFolder == null)
            {
                Bravenia.UI.Base.HDMVDiscPreviewTreeviewItem tempLeftTreeItem = HDMVTreeviewUI.SelectedItem as Bravenia.UI.Base.HDMVDiscPreviewTreeviewItem;

                if (tempLeftTreeItem != null)
                {
                    menuFolder = tempLeftTreeItem.Header as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder;
                }
                else if (menuTreeColls.MenuTreeHeader != null)
                {
                    menuFolder = this.menuTreeColls.MenuTreeHeader;
                }
                else
                {

                    return;
                }
            }

            object sign = e.Source;

            // Only Return on a selectable folder raises the update and marks the key handled.
            // Arrow keys and all other keys stay unhandled, so the TreeView still processes them.
            if (e.Key == Key.Return && menuFolder.SelectTable)
            {
                RaiseUpdateImageEvent(menuFolder);

                e.Handled = true;
            }
        }

        /// <summary>
        /// HDMV视频菜单管理TreeviewItem展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHDMVTreeviewItemExpandedchange(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TreeViewItem itemTree = new TreeViewItem();
            itemTree = sender as System.Windows.Controls.TreeViewItem; ;

            if (itemTree == null)
            {
                return;
            }

            // The panel overlay is reset first for unselectable folders. The expander image is
            // then synced with the IsExpanded value that has just changed, while the mouse may
            // still be over the row.
            this.HDMVSettingTreeviewItemExpandedAndCollapsedStatus(itemTree, false);
            this.HDMVSettingFouseMouseClickToggleButtonStatus(itemTree);
            // Expanded is a bubbling routed event; marking it handled stops it from reaching
            // ancestor items, where this handler would run again for each parent.
            e.Handled = true;

        }


        #region HDMV鼠标放在expander处


        /// <summary>
        /// HDMV设置fouse，鼠标方在TOggleButton的状态。
        /// </summary>
        /// <param name="tempItem"></param>
        private void HDMVSettingFouseMouseClickToggleButtonStatus(System.Windows.Controls.TreeViewItem tempItem)
        {
            if (tempItem == null)
            {
                return;
            }

            System.Windows.Controls.Grid grid = new Grid();

            if (tempItem.Template == null)
            {
                return;
            }

            // TreeViewItemPanel is looked up in the item's applied template. The hover grid is
            // then found through that panel, so both lookups depend on those part names in the
            // template.
            grid = tempItem.Template.FindName("TreeViewItemPanel", tempItem) as System.Windows.Controls.Grid;

            Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder temp = new Logic.DiscPreview.DiscPreviewMenuFolder();


            if (temp == null)
            {
                return;
            }

            System.Windows.Controls.Grid gridMouseover = HDMVFindTreeviewItemMouseoverGrid(grid);


            temp = tempItem.Header as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder;

            // Uses the hover or the normal expander image depending on whether the
            // TreeviewItemMouseover grid has the mouse over it. If either part is missing, nothing
            // changes.
            if (grid != null && gridMouseover != null)
            {
                if (gridMouseover.IsMouseOver)//是move
                {
                    HDMVSettingFouseMouseEnterTOggleButtonStatus(grid, temp, DiscPreviewMenuTree.HDMVMouseMoveTreeItemStatus.MouseEnterTreeviewItem);
                }
                else
                {
                    HDMVSettingFouseMouseEnterTOggleButtonStatus(grid, temp, DiscPreviewMenuTree.HDMVMouseMoveTreeItemStatus.MouseLeaveTreeviewItem);
                }
            }

        }

        /// <summary>
        /// HDMV设置选项treeviewItem的MouseEnter状态。
        /// </summary>
        /// <param name="temp"></param>
        private void HDMVSettingFouseMouseEnterTOggleButtonStatus(System.Windows.Controls.Grid temp, Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempdata, HDMVMouseMoveTreeItemStatus status)
        {
            if (temp == null)
            {
                return;
            }

            // The Expander toggle button is found by name from the panel grid, and its ExpandImage
            // inside the toggle button's own template. If either is missing, the image is left as
            // it is.
            System.Windows.Controls.Primitives.ToggleButton toggleButton = temp.FindName("Expander") as System.Windows.Controls.Primitives.ToggleButton;

            if (toggleButton != null)
            {
                System.Windows.Controls.Image toggleImage = toggleButton.Template.FindName("ExpandImage", toggleButton) as System.Windows.Controls.Image;

                if (toggleImage != null)
                {
                    System.Windows.Controls.TreeViewItem tempTree = new TreeViewItem();

                    // The panel's templated parent is the TreeViewItem whose IsExpanded chooses
                    // between close and open icons. Together with the status, four icons are
                    // possible; for example, collapsed with hover gives icon-close_over_down and
                    // expanded without hover gives icon-open_normal.
                    tempTree = temp.TemplatedParent as System.Windows.Controls.TreeViewItem;

                    if (status == DiscPreviewMenuTree.HDMVMouseMoveTreeItemStatus.MouseEnterTreeviewItem)
                    {
                        if (tempTree != null)
                        {
                            if (!tempTree.IsExpanded)
                            {

                                toggleImage.Source = Application.Current.Resources["icon-close_over_down"] as System.Windows.Media.Imaging.BitmapImage;

                            }
                            else
                            {

                                toggleImage.Source = Application.Current.Resources["icon-open_over_down"] as System.Windows.Media.Imaging.BitmapImage;
                            }
                        }
                    }

                    if (status == DiscPreviewMenuTree.HDMVMouseMoveTreeItemStatus.MouseLeaveTreeviewItem)
                    {
                        if (tempTree != null)
                        {
                            if (!tempTree.IsExpanded)
                            {
                                toggleImage.Source = Application.Current.Resources["icon-close_normal"] as System.Windows.Media.Imaging.BitmapImage;
                            }
                            else
                            {
                                toggleImage.Source = Application.Current.Resources["icon-open_normal"] as System.Windows.Media.Imaging.BitmapImage;
                            }
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Returns the TreeviewItemMouseover grid found by name from the given panel, or null when
        /// the panel is null or has no part with that name.
        /// </summary>
        private Grid HDMVFindTreeviewItemMouseoverGrid(Grid temp)
        {

            if (temp != null)
            {
                System.Windows.Controls.Grid tempGrid = temp.FindName("TreeviewItemMouseover") as System.Windows.Controls.Grid;

                return tempGrid;
            }

            return null;
        }

        /// <summary>
        /// Chooses between the hover and the normal expander images in
        /// HDMVSettingFouseMouseEnterTOggleButtonStatus.
        /// </summary>
        private enum HDMVMouseMoveTreeItemStatus
        {
            MouseEnterTreeviewItem = 1,
            MouseLeaveTreeviewItem = 2,
        }

        #endregion HDMV鼠标放在expander处


        #region HDMVExpand&&Collapsed item处理


        /// <summary>
        /// HDMV视频有关RTreeview的expanded和Collapsed状态的设置
        /// </summary>
        /// <param name="tempItem"></param>
        /// <param name="sign"></param>
        private void HDMVSettingTreeviewItemExpandedAndCollapsedStatus(System.Windows.Controls.TreeViewItem tempItem, bool sign)
        {
            if (tempItem == null)
            {
                return;
            }

            // Only unselectable folders are changed here: their TreeviewItemSelectStyle overlay is
            // collapsed, and selectable items keep their overlays.
            Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempData = tempItem.Header as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder;

            if (tempData != null)
            {
                if (!tempData.SelectTable)
                {
                    System.Windows.Controls.Grid gridTemp = tempItem.Template.FindName("TreeViewItemPanel", tempItem) as System.Windows.Controls.Grid;

                    if (gridTemp != null)
                    {
                        ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_NoFocus, gridTemp);
                    }
                }
            }


        }

        #endregion HDMVExpand&&Collapsed item处理

        private void OnHDMVTreeviewItemCollapsedchange(object sender, RoutedEventArgs e)
        {
            TreeViewItem tempItem = new TreeViewItem();
            tempItem = sender as TreeViewItem;

            if (tempItem == null)
            {
                return;
            }


            // Runs the same two steps as the expanded handler in the other order. One step sets
            // the expander image and the other sets the overlay visibility, so they touch separate
            // parts.
            HDMVSettingFouseMouseClickToggleButtonStatus(tempItem);
            HDMVSettingTreeviewItemExpandedAndCollapsedStatus(tempItem, false);
            e.Handled = true;


        }

        #region HDMVTreeviewItem Item FouseEnter&&FouseLeave处理
        /// <summary>
        /// ProcessTreeviewItem_Status_SelectAndMouseOver_Focus acts on three of these values; for
        /// SelectAndMouseLeave_NoFocus it changes nothing.
        /// </summary>
        private enum TreeviewItemStatus
        {
            TreeviewItem_Status_SelectAndMouseOver_Focus = 1,
            TreeviewItem_Status_SelectAndMouseOver_NoFocus = 2,

            TreeviewItem_Status_SelectAndMouseLeave_Focus = 3,
            TreeviewItem_Status_SelectAndMouseLeave_NoFocus = 4,

        }


        /// <summary>
        /// Names of overlay grids inside the item template, passed to
        /// HDMVSettingTreeviewItemGridStyleVisibility, which shows or collapses them by name.
        /// </summary>
        private const String TreeviewitemStatusGrid_TreeviewItemSelectStyle = "TreeviewItemSelectStyle";

        private const String TreeviewitemStatusGrid_MouseEnterStyle = "MouseEnterStyle";

        private const String TreeviewitemStatusGrid_TreeviewLostFocus = "TreeviewLostFocus";

        /// <summary>
        /// HDMV左侧菜单的TOP图片处理fouse LOSE 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHDMVTopMenuFouseMouseLeave(object sender, MouseEventArgs e)
        {
            Grid temp = new Grid();

            // The handler is attached to an inner grid, so its parent row grid is the one whose
            // MouseEnterStyle overlay gets collapsed.
            temp = (sender as Grid).Parent as Grid;

            if (temp != null)
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, temp);
            }
        }

        /// <summary>
        /// Maps a status to one overlay change. Hover with focus shows MouseEnterStyle, leave with
        /// focus collapses it, and hover without focus collapses TreeviewItemSelectStyle.
        /// </summary>
        private void ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus itemstatus, System.Windows.Controls.Grid temp)
        {

            if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_Focus)
            {
                HDMVSettingTreeviewItemGridStyleVisibility(true, temp, TreeviewitemStatusGrid_MouseEnterStyle);
            }
            else if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus)
            {
                HDMVSettingTreeviewItemGridStyleVisibility(false, temp, TreeviewitemStatusGrid_MouseEnterStyle);
            }
            else if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_NoFocus)
            {
                HDMVSettingTreeviewItemGridStyleVisibility(false, temp, TreeviewitemStatusGrid_TreeviewItemSelectStyle);
            }
        }



        /// <summary>
        /// HDMV左侧Treeview未选中，当mouseEnter时候，处理相关。
        /// </summary>
        /// <param name="temp"></param>
        private void HDMVSettingFouseTreeItemStatus(System.Windows.Controls.Grid temp)
        {
            if (temp == null)
            {
                return;
            }

            Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempData = new Logic.DiscPreview.DiscPreviewMenuFolder();

            // The folder is read from the parent of the sender grid, because that parent holds the
            // Thumnail_01 part with the header presenter.
            tempData = this.HDMVSettingTreeItemGrid(temp.Parent as System.Windows.Controls.Grid);

            // On enter, the expander always gets its hover image. The hover overlay is shown only
            // for selectable folders and collapsed for all others, including rows whose folder
            // could not be found, so those rows get no highlight.
            HDMVSettingFouseMouseEnterTOggleButtonStatus(temp, tempData, DiscPreviewMenuTree.HDMVMouseMoveTreeItemStatus.MouseEnterTreeviewItem);


            if (tempData != null && tempData.SelectTable)
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_Focus, temp);
            }
            else
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, temp);
            }


        }

        /// <summary>
        /// Finds the folder bound to a row in three steps: the Thumnail_01 grid by name, then its
        /// PART_Header presenter, then that presenter's Content. Returns null as soon as any step
        /// finds nothing.
        /// </summary>
        private Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder HDMVSettingTreeItemGrid(System.Windows.Controls.Grid tempgrid)
        {
            System.Windows.Controls.Grid tempGrid = new Grid();


            tempGrid = tempgrid.FindName("Thumnail_01") as System.Windows.Controls.Grid;

            if (tempGrid == null)
            {
                return null;
            }

            System.Windows.Controls.ContentPresenter gridContent = new System.Windows.Controls.ContentPresenter();


            gridContent = tempGrid.FindName("PART_Header") as System.Windows.Controls.ContentPresenter;


            if (gridContent == null)
            {
                return null;
            }

            Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempDataContent = gridContent.Content as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder;

            if (tempDataContent == null)
            {
                return null;
            }


            return tempDataContent;

        }

        /// <summary>
        /// HDMV显示栏TOP项鼠标进入事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHDMVTopMenuFouseMouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Grid temp = new Grid();

            temp = sender as Grid;

            // Entering the top-menu row takes the same path as entering any other row.
            HDMVSettingFouseTreeItemStatus(temp);

        }


        /// <summary>
        /// Returns false when the grid or the named overlay is missing, and true after setting the
        /// overlay to Visible or Collapsed; the callers here do not use the result.
        /// </summary>
        private bool HDMVSettingTreeviewItemGridStyleVisibility(bool sign, System.Windows.Controls.Grid temp, String str)
        {
            if (temp == null)
            {
                return false;
            }

            System.Windows.Controls.Grid gridTemp = temp.FindName(str) as System.Windows.Controls.Grid;

            if (gridTemp == null)
            {
                return false;
            }

            if (sign)
            {
                gridTemp.Visibility = Visibility.Visible;
            }
            else
            {
                gridTemp.Visibility = Visibility.Collapsed;
            }

            return true;

        }






        private void OnHDMVFouseMouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Grid temp = new Grid();

            temp = sender as Grid;

            // Same hover path as the top-menu row: expander hover image, plus the overlay for
            // selectable folders.
            HDMVSettingFouseTreeItemStatus(temp);
        }

        private void OnHDMVFouseMouseLeave(object sender, MouseEventArgs e)
        {
            Grid temp = new Grid();


            if (sender is Grid)
            {
                // Leave is raised on an inner grid, so its parent row grid is used both to
                // collapse the hover overlay and to find the folder. The expander goes back to its
                // normal image only when the row's folder can be found.
                temp = (sender as Grid).Parent as Grid;
                if (temp != null)
                {
                    ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, temp);

                    Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempData = new Logic.DiscPreview.DiscPreviewMenuFolder();

                    tempData = this.HDMVSettingTreeItemGrid(temp);

                    if (tempData != null)
                    {
                        HDMVSettingFouseMouseEnterTOggleButtonStatus(temp, tempData, DiscPreviewMenuTree.HDMVMouseMoveTreeItemStatus.MouseLeaveTreeviewItem);
                    }

                }
            }
        }


        /// <summary>
        /// Compared with the header's MenuFolderID by HDMVSettingTreeviewFocus to decide where
        /// keyboard focus goes. It starts at int.MinValue, so until it is set no header matches
        /// unless a header's ID is int.MinValue.
        /// </summary>
        public int CurMenuFolderID
        {
            get
            {
                return curMenuFolderID;
            }
            set
            {
                curMenuFolderID = value;

            }
        }





        /// <summary>
        /// 当前menufolder序列Id
        /// </summary>
        private int curMenuFolderID = int.MinValue;

        private void OnHDMVClickTreeviewItem(object sender, EventArgs e)
        {
            Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder tempItem = sender as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder;

            Grid tempGrid = new Grid();

            tempGrid = sender as Grid;

            if (tempGrid == null)
            {
                return;
            }

            // The clicked grid sits two levels below the row grid that holds the Thumnail_01 part.
            // The folder is read from that row and raised only if it is selectable.
            tempGrid = (tempGrid.Parent as Grid).Parent as Grid;

            if (tempGrid == null)
            {
                return;
            }


            tempItem = this.HDMVSettingTreeItemGrid(tempGrid);





            if (tempItem != null && tempItem.SelectTable)
            {

                RaiseUpdateImageEvent(tempItem);
            }

        }

        /// <summary>
        /// Records the focused item, and the TreeViewItem ancestor that
        /// VisualTreeAssistor.FindVisualParentByType returns for it, only for a selected item with
        /// SelectedTab set. Any other focus change keeps the earlier values.
        /// </summary>
        private void TreeViewItemGotFocus(object sender, RoutedEventArgs e)
        {
            Bravenia.UI.Base.HDMVDiscPreviewTreeviewItem item = sender as HDMVDiscPreviewTreeviewItem;
            if (item != null && item.IsSelected && item.SelectedTab)
            {
                m_FocusItem = item;
                m_FocusParentItem = VisualTreeAssistor.FindVisualParentByType<TreeViewItem>(m_FocusItem);
            }
        }
        #endregion HDMVTreeviewItem Item FouseEnter&&FouseLeave处理




        /// <summary>
        /// 缩略图事件触发。
        /// </summary>
        public event DiscPreviewUpdateEventHandler TreeUpdated;

        /// <summary>
        /// Every selection path in this page ends here. A null folder is ignored, and nothing
        /// happens when TreeUpdated has no subscribers.
        /// </summary>
        private void RaiseUpdateImageEvent(Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder menuFolder)
        {
            if (TreeUpdated == null || menuFolder == null)
            {
                return;
            }

            TreeUpdated(menuFolder);
        }

        /// <summary>
        /// 显示栏的更新函数。
        /// </summary>
        /// <param name="dataColls"></param>
        public void UpdateDiscPreviewMenuTree(object sender)
        {
            // Off the UI thread, the call is sent again through Dispatcher.Invoke at Send priority
            // with the same argument. The tree is therefore only changed on the dispatcher thread,
            // and the caller waits until that is done.
            if (this.Dispatcher.CheckAccess())
            {

                // Header and ItemsSource are cleared before the argument is checked, so an
                // argument that is not a collection leaves the top-menu item empty.
                HDMVtrvMovieMenu.Header = null;
                HDMVtrvMovieMenu.ItemsSource = null;

                menuTreeColls = sender as DiscPreviewBindingCollection;

                if (menuTreeColls == null)
                {
                    return;
                }

                // Two layouts. With a selectable top menu, the single HDMVtrvMovieMenu item holds
                // the header and binds all folders as its children. Otherwise the tree is rebuilt
                // with one container per folder, and each container is bound to that folder's
                // MenuFolderList.
                if (menuTreeColls.TopMenuSelectable == true)
                {
                    // The top-menu item is added only when it is missing, so repeated updates
                    // reuse it and do not clear the tree.
                    if (!HDMVTreeviewUI.Items.Contains(HDMVtrvMovieMenu))
                    {
                        HDMVTreeviewUI.Items.Clear();
                        HDMVTreeviewUI.Items.Add(HDMVtrvMovieMenu);
                    }
                    HDMVtrvMovieMenu.Style = this.FindResource("TreeViewItemTopMenu") as Style;
                    HDMVtrvMovieMenu.Header = menuTreeColls.MenuTreeHeader;
                    HDMVtrvMovieMenu.ItemsSource = menuTreeColls.MenuTreeDataCollection;
                }
                else
                {
                    HDMVTreeviewUI.Items.Clear();

                    for (int i = 0; i < menuTreeColls.MenuTreeDataCollection.Count; i++)
                    {
                        Bravenia.UI.Base.HDMVDiscPreviewTreeviewItem treeitem = new Bravenia.UI.Base.HDMVDiscPreviewTreeviewItem();

                        // ItemContainerStyle gives the child containers created from
                        // MenuFolderList the same TreeViewItemStyle that the container itself gets
                        // after it is added.
                        treeitem.ItemContainerStyle = this.FindResource("TreeViewItemStyle") as Style;
                        treeitem.DataContext = menuTreeColls.MenuTreeDataCollection[i];
                        treeitem.Header = menuTreeColls.MenuTreeDataCollection[i];
                        treeitem.ItemsSource = menuTreeColls.MenuTreeDataCollection[i].MenuFolderList;
                        HDMVTreeviewUI.Items.Add(treeitem);

                        treeitem.Style = this.FindResource("TreeViewItemStyle") as Style;
                    }
                }

                //DVD Only Menu Focus Issues
                DVDMenuFolderFocusSetter dvdMenuFolderFocusManager = new DVDMenuFolderFocusSetter(this, menuTreeColls.CurMenuFolderID);
                // Runs with the collection's CurMenuFolderID before HDMVSettingTreeviewFocus
                // places keyboard focus, so the focus choice comes last.
                dvdMenuFolderFocusManager.ProcessForDVD();

                HDMVSettingTreeviewFocus();

            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateTreeDelegate(this.UpdateDiscPreviewMenuTree), sender);
                return;
            }
        }
        public delegate void HDMVSettingTreeviewFocusdelegate();



        public void HDMVSettingTreeviewFocus()
        {
            if (this.Dispatcher.CheckAccess())
            {
                // With no folder header nothing is focused. A header whose MenuFolderID equals
                // curMenuFolderID gets focus; otherwise keyboard focus goes to the whole tree. The
                // method moves to the dispatcher thread the same way UpdateDiscPreviewMenuTree
                // does.
                if (HDMVtrvMovieMenu.Header as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder == null)
                {
                    return;
                }

                if ((HDMVtrvMovieMenu.Header as Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder).MenuFolderID == this.curMenuFolderID)
                {
                    HDMVtrvMovieMenu.Focus();
                    System.Windows.Input.Keyboard.Focus(HDMVtrvMovieMenu);
                }
                else
                {
                    System.Windows.Input.Keyboard.Focus(HDMVTreeviewUI);
                }
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new HDMVSettingTreeviewFocusdelegate(this.HDMVSettingTreeviewFocus));

                return;
            }
        }

        private void SetCurMenuFolderFocus(Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder menuFolder)
        {
            if (menuFolder == null)
            {
                return;
            }

            // DVDMenuFolderFocusSetter runs only when the folder's ID differs from
            // curMenuFolderID, so the folder that is already current is not processed again.
            if (menuFolder.MenuFolderID != this.curMenuFolderID)
            {
                DVDMenuFolderFocusSetter x = new DVDMenuFolderFocusSetter(this, menuFolder.MenuFolderID);
                if (x != null)
                    x.ProcessForDVD();
            }
        }



        /// <summary>
        /// Last item recorded by TreeViewItemGotFocus; null until a selected item with SelectedTab
        /// set receives focus.
        /// </summary>
        public TreeViewItem FocusItem
        {
            get { return m_FocusItem; }
        }

        /// <summary>
        /// TreeViewItem ancestor of FocusItem, recorded at the same time as FocusItem.
        /// </summary>
        public TreeViewItem FocusParentItem
        {
            get { return m_FocusParentItem; }
        }

        private TreeViewItem m_FocusItem;
        private TreeViewItem m_FocusParentItem;

    }
    #endregion
}
