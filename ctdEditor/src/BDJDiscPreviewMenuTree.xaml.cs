/*
 * Shows a BD-J disc preview menu hierarchy in a WPF tree and reports the folder the user picks.
 * UpdateDiscPreviewMenuTree runs on the UI thread, binds the top item trvMovieMenu to the
 * collection's header and its children to the folder collection, and then restores focus. Pressing
 * Enter or clicking on a folder with SelectTable set raises TreeUpdated with that folder. Mouse
 * enter and leave handlers, and expand and collapse handlers, find parts of each item's control
 * template by name. They use them to swap the expand icon among four application resources and to
 * show or hide the hover highlight grid. The folder ID in m_curMenuFolderID is set on Enter or
 * through CurMenuFolderID, and it decides where keyboard focus goes after a reload.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media.Imaging;
using Bravenia.UI.Base.PreviewInlineEdit;
using System.Windows.Input;
using Bravenia.Logic.DiscPreview;
using System.Windows.Markup;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeDefinition;

namespace Bravenia.UI.Base
{
    public partial class BDJDiscPreviewMenuTree : Page
    {
        /// <summary>
        /// Lets BDJSettingTreeviewFocus re-invoke itself through the Dispatcher when it is called
        /// from a thread other than the UI thread.
        /// </summary>
        public delegate void BDJSettingTreeviewFocusdelegate();

        #region Members
        /// <summary>
        /// Part names looked up with FindName inside the tree item and expander templates; if a
        /// part is renamed in the XAML but not here, the lookups return null and the handlers
        /// return without changing anything.
        /// </summary>
        private const string TREE_VIEW_ITEM_PANEL = "TreeViewItemPanel";
        private const string TREE_VIEW_ITEM_MOUSE_OVER = "TreeviewItemMouseover";
        private const string EXPANDER = "Expander";
        private const string EXPAND_IMAGE = "ExpandImage";
        private const string THUMBNAIL_01 = "Thumnail_01";
        private const string PART_HEADER = "PART_Header";
        private const string TreeviewitemStatusGrid_TreeviewItemSelectStyle = "TreeviewItemSelectStyle";
        private const string TreeviewitemStatusGrid_MouseEnterStyle = "MouseEnterStyle";
        private const string TreeviewitemStatusGrid_TreeviewLostFocus = "TreeviewLostFocus";

        /// <summary>
        /// Raised with the chosen DiscPreviewMenuFolder as its only argument; nothing is raised
        /// while no handler is attached.
        /// </summary>
        public event DiscPreviewUpdateEventHandler TreeUpdated;

        #region private int CurMenuFolderID
        /// <summary>
        /// int.MinValue until a folder is confirmed, so BDJSettingTreeviewFocus sends focus to the
        /// whole tree unless the header uses that ID.
        /// </summary>
        private int m_curMenuFolderID = int.MinValue;
        /// <summary>
        /// Last item that got focus while selected with SelectedTab set, and its visual ancestor
        /// TreeViewItem; losing focus doesn't clear them.
        /// </summary>
        private TreeViewItem m_FocusItem = null;
        private TreeViewItem m_FocusParentItem = null;
        #endregion

        #region private DiscTreeCollections
        /// <summary>
        /// Replaced by UpdateDiscPreviewMenuTree, which leaves it null when handed anything other
        /// than a DiscPreviewBindingCollection; while it is null, Enter and ProcessTopMenuData do
        /// nothing.
        /// </summary>
        private DiscPreviewBindingCollection menuTreeColls = new DiscPreviewBindingCollection();
        #endregion

        #endregion


        #region Constructor
        public BDJDiscPreviewMenuTree()
        {
            InitializeComponent();
        }
        #endregion

        #region first Node

        /// <summary>
        /// Clicking the top menu item reports the header folder in the same way as
        /// ProcessTopMenuData.
        /// </summary>
        private void OnBDJClickTopMenu(object sender, EventArgs e)
        {
            ProcessTopMenuData();
        }

        /// <summary>
        /// When no folder is selected, Enter acts on the header folder; with no loaded collection
        /// or header, the key is ignored.
        /// </summary>
        private void OnBDJKeyDown(object sender, KeyEventArgs e)
        {
            DiscPreviewMenuFolder tempdata = new DiscPreviewMenuFolder();
            tempdata = BDJTreeview.SelectedItem as DiscPreviewMenuFolder;
            if (tempdata == null)
            {
                if ((menuTreeColls != null) && (menuTreeColls.MenuTreeHeader != null))
                {
                    tempdata = menuTreeColls.MenuTreeHeader;
                }
                else
                {
                    return;
                }
            }
            if (e.Key == Key.Return)
            {
                if (tempdata == null)
                {
                    return;
                }
                // Only folders with SelectTable set can be confirmed; the ID is stored before the
                // event, so handlers that read CurMenuFolderID already see the new folder, and
                // Handled keeps handlers further up the tree from acting on the key.
                if (tempdata.SelectTable == true)
                {
                    m_curMenuFolderID = tempdata.MenuFolderID;
                    this.RaiseUpdateEvent(tempdata);
                    e.Handled = true;
                }
            }

        }

        /// <summary>
        /// Does nothing until a collection with a header has been loaded; the event is raised
        /// before the top item is selected.
        /// </summary>
        public void ProcessTopMenuData()
        {

            if ((menuTreeColls == null) || (menuTreeColls.MenuTreeHeader == null))
            {
                return;
            }
            RaiseUpdateEvent(this.menuTreeColls.MenuTreeHeader);
            trvMovieMenu.IsSelected = true;


        }

        #endregion

        #region Method

        #region TreeUpdate
        /// <summary>
        /// The folder is passed as the delegate's argument; with no subscribers the call is
        /// skipped.
        /// </summary>
        private void RaiseUpdateEvent(object sender)
        {
            if (TreeUpdated == null)
                return;
            TreeUpdated(sender);
        }
        #endregion

        #region Update theTreeView
        // Dynamic Collection Action
        /*---------------- < Thread Change Logic > --------------
         * Define UpdateTreeDelegate Delegate like Button's several Action Event Handling
         * --------------------------------------------------*/
        private delegate void UpdateTreeDelegate(object dataColls);
        // Dynamic Collection Action
        public void UpdateDiscPreviewMenuTree(object dataColls)
        {
            // On another thread, Dispatcher.Invoke at Send priority runs this same method on the
            // UI thread and blocks the caller until the tree is rebound, so callers may pass data
            // from any thread.
            if (this.Dispatcher.CheckAccess() == true)
            {
                // An argument that isn't a collection leaves menuTreeColls null and returns before
                // touching the bindings, so the tree keeps its old content.
                menuTreeColls = dataColls as DiscPreviewBindingCollection;
                if (menuTreeColls == null)
                {
                    return;
                }
                trvMovieMenu.Header = this.menuTreeColls.MenuTreeHeader;
                trvMovieMenu.ItemsSource = this.menuTreeColls.MenuTreeDataCollection;

                // Runs after the bindings change: the focus setter gets the collection's current
                // folder ID, and BDJSettingTreeviewFocus then places keyboard focus.
                Bravenia.UI.Base.PreviewInlineEdit.BDJMenuFolderFocusSetter tempfocus = new Bravenia.UI.Base.PreviewInlineEdit.BDJMenuFolderFocusSetter(this, menuTreeColls.CurMenuFolderID);
                tempfocus.ProcessForBDJ();
                BDJSettingTreeviewFocus();
                return;
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    new UpdateTreeDelegate(UpdateDiscPreviewMenuTree), dataColls);
                return;
            }
        }
        #endregion

        #region MouseEvent Types in Treeview xaml.cs
        /// <summary>
        /// Expanding swaps the icon to the open variant, hover or normal depending on whether the
        /// pointer is over the item's mouseover grid; Handled stops Expanded from bubbling, so
        /// ancestor items don't redo this for themselves.
        /// </summary>
        private void OnBDJTreeviewItemExpandedchange(object sender, RoutedEventArgs e)
        {
            TreeViewItem tempitem = new TreeViewItem();
            tempitem = sender as TreeViewItem;
            if (tempitem == null)
            {
                return;
            }
            BDJSettingFouseMouseClickToggleButtonStatus(tempitem);
            e.Handled = true;
            return;
        }

        /// <summary>
        /// find the TreeviewItem's template panel grid
        /// </summary>
        /// <param name="tempItem"></param>
        /// <returns></returns>
        private Grid BDJFindTreeviewItemTemplateGrid(TreeViewItem tempItem)
        {
            if (tempItem == null)
            {
                return null;
            }
            if (tempItem.Template == null)
            {
                return null;
            }
            Grid tempGrid = new Grid();
            // Template.FindName resolves names inside the item's applied template, not among the
            // page's own names.
            tempGrid = tempItem.Template.FindName(TREE_VIEW_ITEM_PANEL, tempItem) as Grid;
            return tempGrid;
        }

        /// <summary>
        /// Find the TreeviewItem's MouseoverGrid
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        private Grid BDJFindTreeviewItemMouseoverGrid(Grid temp)
        {
            if (temp == null)
            {
                return null;
            }
            // Searches the name scope that holds the panel grid, which is the same item template.
            Grid tempGrid = temp.FindName(TREE_VIEW_ITEM_MOUSE_OVER) as Grid;

            return tempGrid;
        }

        /// <summary>
        /// MousoverGrid Mouseover Toggebutton Status Setting
        /// </summary>
        /// <param name="tempItem"></param>
        private void BDJSettingFouseMouseClickToggleButtonStatus(TreeViewItem tempItem)
        {
            if (tempItem == null)
            {
                return;
            }
            Grid temp = new Grid();
            temp = BDJFindTreeviewItemTemplateGrid(tempItem);

            Grid focus = BDJFindTreeviewItemMouseoverGrid(temp);
            DiscPreviewMenuFolder tempdata = new DiscPreviewMenuFolder();
            tempdata = tempItem.Header as DiscPreviewMenuFolder;
            if (tempdata == null)
            {
                return;
            }
            if (temp == null)
            {
                return;
            }
            // The pointer position decides which icon pair applies; without a mouseover grid the
            // icon is left unchanged.
            if (focus != null)
            {
                if (focus.IsMouseOver == true)
                {
                    BDJSettingFouseMouseEnterTOggleButtonStatus(temp, tempdata, BDJMouseMoveTreeItemStatus.MouseEnterTreeviewItem);
                    return;
                }
                else
                {

                    BDJSettingFouseMouseEnterTOggleButtonStatus(temp, tempdata, BDJMouseMoveTreeItemStatus.MouseLeaveTreeviewItem);
                    return;
                }
            }
            return;
        }

        private enum BDJMouseMoveTreeItemStatus
        {
            MouseEnterTreeviewItem = 1,
            MouseLeaveTreeviewItem = 2

        }

        /// <summary>
        /// Finds the Expander toggle in the grid's template scope, the image inside the toggle's
        /// own template, and the owning TreeViewItem through TemplatedParent, and returns as soon
        /// as any of these is missing.
        /// </summary>
        private void BDJSettingFouseMouseEnterTOggleButtonStatus(Grid temp, DiscPreviewMenuFolder tempdata, BDJMouseMoveTreeItemStatus status)
        {
            if (temp == null)
            {
                return;
            }

            ToggleButton ExpandTButton = temp.FindName(EXPANDER) as ToggleButton;
            if (ExpandTButton == null)
            {
                return;
            }
            System.Windows.Controls.Image ExpandImage = ExpandTButton.Template.FindName(EXPAND_IMAGE, ExpandTButton) as System.Windows.Controls.Image;
            if (ExpandImage == null)
            {
                return;
            }
            TreeViewItem tritem = new TreeViewItem();
            tritem = temp.TemplatedParent as TreeViewItem;
            if (tritem == null)
            {
                return;
            }

            // Hover uses the over_down pair and leave uses the normal pair, each picking close or
            // open by IsExpanded; a collapsed item under the pointer gets "icon-close_over_down".
            // A missing key, or a resource that isn't a BitmapImage, sets Source to null.
            if (status == BDJMouseMoveTreeItemStatus.MouseEnterTreeviewItem)
            {
                if (tritem.IsExpanded == false)
                {
                    ExpandImage.Source = Application.Current.Resources["icon-close_over_down"] as BitmapImage;
                }
                else
                {
                    ExpandImage.Source = Application.Current.Resources["icon-open_over_down"] as BitmapImage;
                }
            }
            else if (status == BDJMouseMoveTreeItemStatus.MouseLeaveTreeviewItem)
            {
                if (tritem.IsExpanded == false)
                {
                    ExpandImage.Source = Application.Current.Resources["icon-close_normal"] as BitmapImage;
                }
                else
                {
                    ExpandImage.Source = Application.Current.Resources["icon-open_normal"] as BitmapImage;
                }
            }
            // Forces a layout pass so the new icon is measured and drawn at once.
            BDJTreeview.UpdateLayout();

        }

        /// <summary>
        /// The clicked grid sits two levels below the grid that holds the Thumnail_01 part; the
        /// folder found there is reported only if SelectTable is set, and m_curMenuFolderID is not
        /// changed here.
        /// </summary>
        private void OnBDJClickTreeviewItem(object sender, EventArgs e)
        {
            Grid temp = new Grid();
            temp = sender as Grid;
            if (temp == null)
            {
                return;
            }
            Grid tempgrid = new Grid();
            tempgrid = temp.Parent as Grid;
            tempgrid = tempgrid.Parent as Grid;
            if (tempgrid == null)
            {
                return;
            }
            DiscPreviewMenuFolder tempData;
            tempData = BDJSettingTreeItemGrid(tempgrid);
            if ((tempData != null) && (tempData.SelectTable == true))
            {
                RaiseUpdateEvent(tempData);
            }

        }
        #endregion

        #region Focus the treeView
        /// <summary>
        /// Like UpdateDiscPreviewMenuTree, re-invokes itself synchronously on the UI thread when
        /// called from another thread.
        /// </summary>
        public void BDJSettingTreeviewFocus()
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                if (trvMovieMenu.Header == null)
                {
                    return;
                }
                // When the top header is the current folder, the top item takes keyboard focus;
                // otherwise the tree view as a whole does. For example, after Enter on a header
                // with ID 3, m_curMenuFolderID is 3 and trvMovieMenu gets focus.
                if ((trvMovieMenu.Header as DiscPreviewMenuFolder).MenuFolderID == m_curMenuFolderID)
                {
                    trvMovieMenu.Focus();
                    Keyboard.Focus(trvMovieMenu);

                    return;
                }
                else
                {
                    Keyboard.Focus(this.BDJTreeview);
                    return;
                }
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new BDJSettingTreeviewFocusdelegate(BDJSettingTreeviewFocus));
                return;
            }
        }

        /// <summary>
        /// according 2 treeview's focus change the cur messfolderid
        /// </summary>
        /// <param name="menuFolder"></param>
        private void SetCurMenuFolderFocus(DiscPreviewMenuFolder menuFolder)
        {
            // Runs the focus setter only when the folder differs from the current one;
            // m_curMenuFolderID is not updated here, so a repeated call with the same new folder
            // runs the setter again.
            if (menuFolder == null)
            {
                return;
            }
            int foucsmenuFolderID = menuFolder.MenuFolderID;
            if (foucsmenuFolderID != m_curMenuFolderID)
            {
                Bravenia.UI.Base.PreviewInlineEdit.BDJMenuFolderFocusSetter focusprocess = new BDJMenuFolderFocusSetter(this, foucsmenuFolderID);
                if (focusprocess != null)
                {
                    focusprocess.ProcessForBDJ();
                }
            }
            return;
        }


        /// <summary>
        /// Holds what the Enter handler last stored, unless a caller has overwritten it through
        /// this setter.
        /// </summary>
        public int CurMenuFolderID
        {
            get { return m_curMenuFolderID; }
            set { m_curMenuFolderID = value; }
        }



        /// <summary>
        /// Get the Clicked TreeviewItem's Header data
        /// </summary>
        /// <param name="tempgrid"></param>
        /// <returns></returns>
        private DiscPreviewMenuFolder BDJSettingTreeItemGrid(Grid tempgrid)
        {
            Grid HeaderGrid = new Grid();
            // Finds the header part by name within the given grid's scope, then takes the
            // PART_Header presenter's content; returns null at any missing step or when the
            // content isn't a DiscPreviewMenuFolder.
            HeaderGrid = tempgrid.FindName(THUMBNAIL_01) as Grid;
            if (HeaderGrid == null)
            {
                return null;
            }
            ContentPresenter ParentNameRect = new ContentPresenter();
            ParentNameRect = HeaderGrid.FindName(PART_HEADER) as ContentPresenter;
            if (ParentNameRect == null)
            {
                return null;
            }
            DiscPreviewMenuFolder tempData = new DiscPreviewMenuFolder();
            tempData = ParentNameRect.Content as DiscPreviewMenuFolder;
            if (tempData == null)
            {
                return null;
            }
            return tempData;
        }
        #endregion
        #region Mouse In Handler
        /// <summary>
        /// Applies hover state, using the sender grid itself as the template element.
        /// </summary>
        private void OnBDJFouseMouseEnter(object sender, MouseEventArgs e)
        {
            Grid temp = new Grid();
            temp = sender as Grid;

            BDJSettingFouseTreeItemStatus(temp);
        }
        private void BDJSettingFouseTreeItemStatus(Grid temp)
        {

            if (temp == null)
            {
                return;
            }
            DiscPreviewMenuFolder tempdata = new DiscPreviewMenuFolder();
            // The parent grid is needed to reach the header content; without it neither the icon
            // nor the highlight changes.
            if (!(temp.Parent is Grid))
            {
                return;
            }
            tempdata = BDJSettingTreeItemGrid(temp.Parent as Grid);
            // The hover icon is set whatever the folder; the MouseEnterStyle highlight is shown
            // only for folders with SelectTable set and is hidden otherwise.
            BDJSettingFouseMouseEnterTOggleButtonStatus(temp, tempdata, BDJMouseMoveTreeItemStatus.MouseEnterTreeviewItem);
            if ((tempdata != null) && (tempdata.SelectTable == true))
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_Focus, temp);
                return;
            }
            else
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, temp);
                return;
            }
        }

        /// <summary>
        /// Only values 1 and 3 change anything in
        /// ProcessTreeviewItem_Status_SelectAndMouseOver_Focus; 2 and 4 leave the grid as it is.
        /// </summary>
        private enum TreeviewItemStatus
        {
            TreeviewItem_Status_SelectAndMouseOver_Focus = 1,
            TreeviewItem_Status_SelectAndMouseOver_NoFocus = 2,
            TreeviewItem_Status_SelectAndMouseLeave_Focus = 3,
            TreeviewItem_Status_SelectAndMouseLeave_NoFocus = 4
        }
        /// <summary>
        /// Maps a status to showing or hiding the named highlight grid inside the item template.
        /// </summary>
        private void ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus itemstatus, Grid temp)
        {
            if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_Focus)
            {
                BDJSettingTreeviewItemGridStyleVisibility(true, temp, TreeviewitemStatusGrid_MouseEnterStyle);
                return;
            }
            else if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus)
            {
                BDJSettingTreeviewItemGridStyleVisibility(false, temp, TreeviewitemStatusGrid_MouseEnterStyle);
                return;
            }
            else if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_NoFocus)
            {
                return;
            }

        }

        /// <summary>
        /// Returns false when the grid or the named child can't be found, and true after the
        /// change; Collapsed also removes the child from layout, unlike Hidden.
        /// </summary>
        private bool BDJSettingTreeviewItemGridStyleVisibility(bool sign, Grid temp, String str)
        {
            if (temp == null)
            {
                return false;
            }
            Grid StyleGrid = temp.FindName(str) as Grid;
            if (StyleGrid == null)
            {
                return false;
            }
            if (sign == true)
            {

                StyleGrid.Visibility = Visibility.Visible;

            }
            else
            {
                StyleGrid.Visibility = Visibility.Collapsed;
            }
            return true;
        }
        #endregion
        #region Mouse out Handler
        /// <summary>
        /// Uses the sender's parent grid both to hide the highlight and to find the folder; the
        /// icon resets to the normal variant only when a folder is found.
        /// </summary>
        private void OnBDJFouseMouseLeave(object sender, MouseEventArgs e)
        {
            Grid temp = new Grid();
            if (!(sender is Grid))
            {
                return;
            }
            temp = (sender as Grid).Parent as Grid;
            if (temp != null)
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, temp);
                DiscPreviewMenuFolder tempdata = new DiscPreviewMenuFolder();
                tempdata = BDJSettingTreeItemGrid(temp);
                if (tempdata != null)
                {
                    BDJSettingFouseMouseEnterTOggleButtonStatus(temp, tempdata, BDJMouseMoveTreeItemStatus.MouseLeaveTreeviewItem);

                }
            }

            return;
        }
        /// <summary>
        /// Works like expanding: the icon is refreshed for the new state, and Collapsed is stopped
        /// from bubbling to ancestor items.
        /// </summary>
        private void OnBDJTreeviewItemCollapsedchange(object sender, RoutedEventArgs e)
        {
            TreeViewItem tempitem = new TreeViewItem();
            tempitem = sender as TreeViewItem;
            if (tempitem == null)
            {
                return;
            }

            BDJSettingFouseMouseClickToggleButtonStatus(tempitem);
            e.Handled = true;
            return;
        }


        /// <summary>
        /// The top item's grid uses the same hover handling as the other items.
        /// </summary>
        private void OnBDJTopMenuFouseMouseEnter(object sender, MouseEventArgs e)
        {
            Grid tempgrid = new Grid();
            tempgrid = sender as Grid;
            BDJSettingFouseTreeItemStatus(tempgrid);
        }
        /// <summary>
        /// Leaving the top item only hides the highlight; unlike OnBDJFouseMouseLeave, it doesn't
        /// reset the expand icon.
        /// </summary>
        private void OnBDJTopMenuFouseMouseLeave(object sender, MouseEventArgs e)
        {
            Grid temp = new Grid();
            if (!(sender is Grid))
            {
                return;
            }
            temp = (sender as Grid).Parent as Grid;
            if (temp != null)
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, temp);

            }
        }

        /// <summary>
        /// Records the item only when it is a BDJDiscPreviewTreeviewItem that is selected with
        /// SelectedTab set; other focus changes keep the earlier values.
        /// </summary>
        private void TreeViewItemGotFocus(object sender, RoutedEventArgs e)
        {
            BDJDiscPreviewTreeviewItem item = sender as BDJDiscPreviewTreeviewItem;
            if ((item != null) && (item.IsSelected) && (item.SelectedTab))
            {
                m_FocusItem = item;
                m_FocusParentItem = VisualTreeAssistor.FindVisualParentByType<TreeViewItem>(m_FocusItem);
            }
        }

        /// <summary>
        /// Values stored by TreeViewItemGotFocus; null until a qualifying item has had focus.
        /// </summary>
        public TreeViewItem FocusItem
        {
            get { return m_FocusItem; }
        }

        public TreeViewItem FocusParentItem
        {
            get { return m_FocusParentItem; }
        }
        #endregion
        #endregion
    }
}
