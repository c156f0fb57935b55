/*
 * Shows media items in a ListView whose VirtualizingWrapPanel raises arrange and clean-up events.
 * For each item on screen, a photo or video presenter Control is placed on myCanvas, reusing a
 * collapsed presenter from a pool before creating a new one. Mouse handlers drive a rubber-band
 * selection adorner. A context menu, rebuilt on each right-click, offers preview, a side-by-side
 * 3D toggle, rotation, edit and delete, and each acts on the current selection through
 * MaterialSourceMgr. External content from start-up data or a file drop goes to
 * MaterialSourceMgr.AddMaterial while the host window is disabled, and a self-removing
 * AddFileFinished handler re-enables it on the UI thread. Dispose copies the playlist items before
 * tearing down the manager and the thumbnail singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Threading;
using System.Linq;
using System.IO;
using Bravenia.UI.Base;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ctdeControl;
using Temujin.Model;
using Bravenia.Logic.TemujinApp;
using Bravenia.Logic.PMBPlayList;
using Bravenia.Utility;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for MaterialMain.xaml
    /// </summary>
    public partial class MaterialMain : UserControl, IDisposable
    {
        #region Constant Values
        /// <summary>
        /// Resource keys that m_stringLoader.GetString turns into context menu headers; the key
        /// text decides which string is loaded, not the number in the constant's name.
        /// </summary>
        private const string CTX_MENU_STR_101 = "M_TRAY_CTX_MENU_STR_1";
        private const string CTX_MENU_STR_104 = "M_TRAY_CTX_MENU_STR_8";
        private const string CTX_MENU_STR_105 = "M_TRAY_CTX_MENU_STR_9";
        private const string CTX_MENU_STR_106 = "CTX_MENU_STR_106";
        private const string CTX_MENU_STR_107 = "M_TRAY_CTX_MENU_STR_11";
        private const string CTX_MENU_STR_108 = "M_TRAY_CTX_MENU_STR_12";

        /// <summary>
        /// Keys for the message box shown when a rotation runs on a selection that also holds items
        /// other than pictures.
        /// </summary>
        private const string DISC_MSG_CANT_ROTATE_MOVIE = "DISC_MSG_CANT_ROTATE_MOVIE";
        private const string DISC_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";

        /// <summary>
        /// Width in pixels kept at the right edge of the list view for its vertical scroll bar; a
        /// press inside this strip starts no rubber-band selection.
        /// </summary>
        private const double SCROLL_WIDTH = 18;

        /// <summary>
        /// Value name handed to RegistryEditor.ReadValue in Dispose.
        /// </summary>
        private const string PLAYLIST_CLUSTER = "IndexofPlaylistMethodCombo";
        #endregion

        #region members
        /// <summary>
        /// The ListViewItem last right-clicked; ContextMenu_Opened and ContextMenu_Closed switch
        /// its tooltip through this field, so it is assigned before the menu can open.
        /// </summary>
        private ListViewItem contextMenuParent;

        /// <summary>
        /// Keyed by file full path. LoadVMPFile fills it through VMPFileAnalyzer, and
        /// externalVMPFileAddFinished removes each entry once its path appears in the bound
        /// contents.
        /// </summary>
        private Dictionary<string, VMPContentInfo> m_vmpInfoList = new Dictionary<string, VMPContentInfo>();

        //控件池2013/06/09
        private Dictionary<Control, Control> m_visiblePhotoItems = new Dictionary<Control, Control>();
        /// <summary>
        /// Visible pools map the panel's item container (the key) to the presenter drawn for it on
        /// myCanvas; photo and video presenters use different styles, so they are pooled apart.
        /// </summary>
        private Dictionary<Control, Control> m_visibleVideoItems = new Dictionary<Control, Control>();
        /// <summary>
        /// Hidden pools hold collapsed presenters that stay children of myCanvas; the
        /// Arrange*ItemPresenter methods take from index 0 before creating any new Control.
        /// </summary>
        private List<Control> m_hiddenPhotoItems = new List<Control>();
        private List<Control> m_hiddenVideoItems = new List<Control>();

        /// <summary>
        /// Set in OnPanelLoaded; it raises the arrange and clean-up events that drive the pools,
        /// and IsVerticalScrollable reads its ScrollOwner.
        /// </summary>
        private VirtualizingWrapPanel _wrapPanel = null;

        /// <summary>
        /// controller which is implemented specially for pmb player, it is a fake player
        /// so don't use it inside current project
        /// </summary>
        private PlaylistData _uiBindingPlayListData = null;

        /// <summary>
        /// Stays null when only the parameterless constructor runs; handlers that call it check for
        /// null first.
        /// </summary>
        private MaterialSourceMgr m_materialSourceMgr;

        /// <summary>
        /// Rubber-band selection adorner added to the wrap panel's adorner layer in OnPanelLoaded;
        /// it starts with its rectangle hidden.
        /// </summary>
        private ListViewAdorner _selectCoverAdorner = null;

        /// <summary>
        /// get's the scrollview inside the ListView
        /// </summary>
        private ScrollViewer _materialTrayListViewInnerScroll = null;

        /// <summary>
        /// hack of current revision,
        /// we need a switch to decide we need mouse selection or not
        /// 
        /// bug id: 17627
        /// </summary>
        private bool _hasKeyboardInfo = false;
        /// <summary>
        /// Keyboard device from the last preview key down. Until a key is pressed _hasKeyboardInfo
        /// is false and rubber-band selection always starts; afterwards it starts only while this
        /// device reports no modifier keys.
        /// </summary>
        private KeyboardDevice _keyboard = null;

        /// <summary>
        /// Turns resource keys into display strings for menu headers and message boxes.
        /// </summary>
        private StringLoader m_stringLoader;
        #endregion

        #region initialize

        /// <summary>
        /// Loads the XAML, creates the string loader and hooks Loaded. On its own it leaves the
        /// manager, StartInfo and HostWindow null, so no external content is scheduled and manager
        /// calls are skipped.
        /// </summary>
        public MaterialMain()
        {
            InitializeComponent();
            m_stringLoader = new StringLoader();

            this.Loaded += new RoutedEventHandler(MaterialMain_Loaded);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so InitializeComponent and the Loaded hook are
        /// in place before the manager is built. When temujinApp is null, ThumbnailMgr is
        /// initialised with the manager's own TemujinAppInstance instead.
        /// </summary>
        public MaterialMain(TemujinApp temujinApp, StartedData startParam, Window window)
            : this()
        {
            this.StartInfo = startParam;
            this.HostWindow = window;
            this.m_materialSourceMgr = new MaterialSourceMgr(temujinApp, window);

            if (null != temujinApp)
            {
                ThumbnailMgr.Instance.Initialize(temujinApp);
            }
            else
            {
                ThumbnailMgr.Instance.Initialize(this.m_materialSourceMgr.TemujinAppInstance);
            }
        }
        #endregion

        #region panel event handlers to mantain the control pools

        /// <summary>
        /// Happens when the item disappears from the screen
        /// </summary>
        void OnPanenCleanUpChild(Control changeControl, int childIndex)
        {
            // Drops the thumbnail and marks it hidden once the item leaves the screen;
            // OnThumbnailImageLoaded sets the flag again and asks ThumbnailMgr for a new image
            // when the item comes back.
            if (changeControl != null)
            {
                MediaFileProperty prop = changeControl.DataContext as MediaFileProperty;

                if (prop != null)
                {
                    prop.ThumbNail = null;
                    prop.IsThumbnailVisible = false;
                }
            }

            //使用control池
            if (m_visiblePhotoItems.ContainsKey(changeControl))
            {
                // Moves the presenter from the visible map to the hidden pool: its data is cleared
                // and it is collapsed, but it stays on myCanvas for the next arrange to reuse.
                Control child = m_visiblePhotoItems[changeControl];
                child.DataContext = null;
                child.Visibility = Visibility.Collapsed;
                m_visiblePhotoItems.Remove(changeControl);
                m_hiddenPhotoItems.Add(child);
            }
            else if (m_visibleVideoItems.ContainsKey(changeControl))
            {
                // Same recycling for a video presenter; a container sits in at most one of the two
                // visible maps, so only one branch applies.
                Control child = m_visibleVideoItems[changeControl];
                child.DataContext = null;
                child.Visibility = Visibility.Collapsed;
                m_visibleVideoItems.Remove(changeControl);
                m_hiddenVideoItems.Add(child);
            }
        }

        /// <summary>
        /// Happens when a item is visible and should be created or add to the canvas
        /// </summary>
        void OnPanelChildArranged(Control changeControl, int childIndex, double posX, double posY, double childSize)
        {
            // Items whose DataContext is not a MediaFileProperty get no presenter at all.
            MediaFileProperty prop = changeControl.DataContext as MediaFileProperty;

            if (null == prop)
            {
                return;
            }

            // Video and Flash use the video presenter; every other type, named or not, falls
            // through to the photo presenter.
            switch (prop.Type)
            {
                case FileType.Video:
                case FileType.Flash:
                    ArrangeVideoItemPresenter(prop, changeControl, posX, posY, childSize);
                    break;
                case FileType.Picture:
                case FileType.Picture_3D:
                case FileType.Thumbnail:
                case FileType.UNKNOW:

                default:
                    ArrangePhotoItemPresenter(prop, changeControl, posX, posY, childSize);
                    break;
            }
        }

        /// <summary>
        /// Finds or makes the presenter for one container. An existing mapping is reused unchanged;
        /// otherwise the first hidden presenter is taken, or a new styled one is added to myCanvas,
        /// and only then is it bound to the item. Size and position are set on every call because
        /// the panel can arrange again at another size. Does nothing while myCanvas is null.
        /// </summary>
        void ArrangePhotoItemPresenter(MediaFileProperty dataItem, Control control, double posX, double posY, double childSize)
        {
            if (null != myCanvas)
            {
                Control photoItemControl = null;
                if (false == m_visiblePhotoItems.ContainsKey(control))
                {
                    if (m_hiddenPhotoItems.Count > 0)
                    {
                        // A pooled presenter is already a child of myCanvas, so it is not added
                        // again; taking index 0 and RemoveAt(0) shifts the rest of the list down
                        // by one.
                        photoItemControl = m_hiddenPhotoItems[0];
                        m_hiddenPhotoItems.RemoveAt(0);
                        m_visiblePhotoItems.Add(control, photoItemControl);
                    }
                    else
                    {
                        photoItemControl = new Control();
                        // FindResource throws if the style key cannot be found from this control,
                        // so the key must stay in scope in the XAML resources.
                        photoItemControl.Style = this.FindResource("ListViewPhotoItemPresenterStyle") as Style;
                        photoItemControl.Width = childSize;
                        photoItemControl.Height = childSize;
                        // Presenters never take focus, so keyboard focus stays on the ListView
                        // items under them.
                        photoItemControl.Focusable = false;

                        myCanvas.Children.Add(photoItemControl);
                        m_visiblePhotoItems.Add(control, photoItemControl);
                    }

                    // DataContext is assigned only when a presenter is newly taken or created; a
                    // presenter that stays mapped keeps its item.
                    photoItemControl.DataContext = dataItem;
                }
                else
                {
                    photoItemControl = m_visiblePhotoItems[control];
                }

                // Example: with childSize 120, posX 240 and posY 0 the presenter becomes 120 by
                // 120, at left 240 and top 12.
                photoItemControl.Width = childSize;
                photoItemControl.Height = childSize;
                Canvas.SetLeft(photoItemControl, posX);

                //上方留出空间用于显示asset选中框，修正显示表述的矛盾之处
                Canvas.SetTop(photoItemControl, posY + 12);

                photoItemControl.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Video counterpart of ArrangePhotoItemPresenter, working on the video pools and the video
        /// presenter style with the same reuse, sizing and 12-pixel top offset.
        /// </summary>
        void ArrangeVideoItemPresenter(MediaFileProperty dataItem, Control control, double posX, double posY, double childSize)
        {
            if (null != myCanvas)
            {
                Control videoItemControl = null;
                if (false == m_visibleVideoItems.ContainsKey(control))
                {
                    if (m_hiddenVideoItems.Count > 0)
                    {
                        videoItemControl = m_hiddenVideoItems[0];
                        m_hiddenVideoItems.RemoveAt(0);
                        m_visibleVideoItems.Add(control, videoItemControl);
                    }
                    else
                    {
                        videoItemControl = new Control();
                        videoItemControl.Style = this.FindResource("ListViewVideoItemPresenterStyle") as Style;
                        videoItemControl.Width = childSize;
                        videoItemControl.Height = childSize;
                        videoItemControl.Focusable = false;

                        myCanvas.Children.Add(videoItemControl);
                        m_visibleVideoItems.Add(control, videoItemControl);
                    }

                    videoItemControl.DataContext = dataItem;
                }
                else
                {
                    videoItemControl = m_visibleVideoItems[control];
                }

                videoItemControl.Width = childSize;
                videoItemControl.Height = childSize;
                Canvas.SetLeft(videoItemControl, posX);

                //上方留出空间用于显示asset选中框，修正显示表述的矛盾之处
                Canvas.SetTop(videoItemControl, posY + 12);

                videoItemControl.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region material tray events

        /// <summary>
        /// Event handler that happens when the control is loaded
        /// </summary>
        void MaterialMain_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is put back into a visual tree; HasLoaded
            // makes the setup below run only once.
            if (this.HasLoaded)
            {
                return;
            }
            else
            {
                this.HasLoaded = true;
            }

            if (null != this.HostWindow)
            {
                // Queued at ApplicationIdle so the window finishes its start-up work first;
                // LoadExternalContents still returns early unless the window is enabled, loaded
                // and initialized.
                this.HostWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new ThreadStart(() => { this.LoadExternalContents(this.StartInfo); }));
            }

            if (null != this.m_materialSourceMgr)
            {
                // The manager raises these to step the list selection; Dispose removes both
                // handlers again.
                this.m_materialSourceMgr.MoveToNext += new EventHandler(m_materialSourceMgr_MoveToNext);
                this.m_materialSourceMgr.MoveToPrevious += new EventHandler(m_materialSourceMgr_MoveToPrevious);
            }

            if (null != this.MaterialTrayListView)
            {
                this.MaterialTrayListView.GotFocus += new RoutedEventHandler(MaterialTrayListView_GotFocus);
                this.MaterialTrayListView.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(MaterialTrayListView_GotKeyboardFocus);
            }

            if (null != this.myCanvas)
            {
                // The presenter canvas takes no focus and draws no focus rectangle, so arrow keys
                // keep working on the list view.
                this.myCanvas.Focusable = false;
                this.myCanvas.FocusVisualStyle = null;
            }
        }

        void MaterialTrayListView_GotFocus(object sender, RoutedEventArgs e)
        {
            int currentIndex = this.MaterialTrayListView.SelectedIndex;
        }

        void MaterialTrayListView_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Steps the selection one item back and scrolls it into view. With nothing selected
        /// nothing happens; at index 0 the candidate is -1 and fails the range check.
        /// </summary>
        void m_materialSourceMgr_MoveToPrevious(object sender, EventArgs e)
        {
            if (null != MaterialTrayListView
                && null != MaterialTrayListView.SelectedItem)
            {
                int selectedIndex = 0;
                selectedIndex = MaterialTrayListView.Items.IndexOf(MaterialTrayListView.SelectedItem);
                selectedIndex--;
                if (selectedIndex >= 0
                    && selectedIndex < MaterialTrayListView.Items.Count)
                {
                    MaterialTrayListView.SelectedIndex = selectedIndex;
                    MaterialTrayListView.ScrollIntoView(MaterialTrayListView.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Steps the selection one item forward. Example: with 5 items and index 4 selected, index
        /// 5 fails the range check and the last item stays selected.
        /// </summary>
        void m_materialSourceMgr_MoveToNext(object sender, EventArgs e)
        {
            if (null != MaterialTrayListView
                && null != MaterialTrayListView.SelectedItem)
            {
                int selectedIndex = 0;
                selectedIndex = MaterialTrayListView.Items.IndexOf(MaterialTrayListView.SelectedItem);
                selectedIndex++;
                if (selectedIndex >= 0
                    && selectedIndex < MaterialTrayListView.Items.Count)
                {
                    MaterialTrayListView.SelectedIndex = selectedIndex;
                    MaterialTrayListView.ScrollIntoView(MaterialTrayListView.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Thumbnail image is visible
        /// </summary>
        void OnThumbnailImageLoaded(object sender, RoutedEventArgs e)
        {
            // Runs when a thumbnail Border loads; marks its item visible and asks ThumbnailMgr for
            // the image, undoing what OnPanenCleanUpChild cleared.
            Border b = sender as Border;

            if (b != null)
            {
                MediaFileProperty prop = b.DataContext as MediaFileProperty;

                if (null != prop)
                {
                    prop.IsThumbnailVisible = true;
                    ThumbnailMgr.Instance.MaterialTrayGetThumbnail(prop);
                }
            }
        }

        /// <summary>
        /// Builds a new ContextMenu on each right button up and assigns it to the item so WPF opens
        /// it. A null DataContext skips the enable checks in CreateMenuOnListViewItem, which leaves
        /// every entry enabled.
        /// </summary>
        void OnThumbnailItemRightButtonUp(object sender, RoutedEventArgs e)
        {
            ListViewItem item = sender as ListViewItem;
            // Assigned before the null check, so ContextMenu_Opened and ContextMenu_Closed act on
            // the item just clicked.
            contextMenuParent = item;
            if (null != item)
            {
                //右键菜单
                ContextMenu RightMenu = new ContextMenu();

                this.CreateMenuOnListViewItem(RightMenu, (MediaFileProperty)item.DataContext);

                RightMenu.Opened += new RoutedEventHandler(ContextMenu_Opened);
                RightMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
                item.ContextMenu = RightMenu;
            }
        }

        void OnThumbnailItemLeftButtonDown(object sender, RoutedEventArgs e)
        {

        }

        void OnThumbnailItemGotKeyBordFocus(object sender, EventArgs e)
        {
        }

        void OnThumbnailItemLostKeyBordFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only a left double-click acts: it selects and focuses the item, marks the event handled,
        /// previews the item and then returns keyboard focus to the list view and its selected
        /// container.
        /// </summary>
        void OnPreviewMouseDouleClickThumbnailItem(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                ListViewItem item = sender as ListViewItem;
                if (null != item)
                {
                    if (null != MaterialTrayListView)
                    {
                        item.IsSelected = true;
                        item.Focus();

                        e.Handled = true;
                    }

                    //开始预览icon文件
                    MediaFileProperty prop = item.DataContext as MediaFileProperty;
                    if (null != m_materialSourceMgr)
                    {
                        m_materialSourceMgr.PreviewMaterial(prop);
                        // Queued at SystemIdle, the lowest priority, so this capture and release
                        // of the mouse on the host window runs after other pending dispatcher work
                        // and leaves no capture behind.
                        this.HostWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new ThreadStart(() =>
                        {
                            this.HostWindow.CaptureMouse();
                            this.HostWindow.ReleaseMouseCapture();
                        }));
                    }

                    //Added for BUG - 3522 to avoid KeyDown events not arrive
                    // Move focus to ListView
                    if (null != MaterialTrayListView)
                    {
                        MaterialTrayListView.Focus();
                        Keyboard.Focus(MaterialTrayListView);

                        if (MaterialTrayListView.Items.Count > 0)
                        {
                            int selectedIndex = MaterialTrayListView.SelectedIndex;
                        }

                        // Set focus to selected item
                        ListViewItem listViewItem = this.MaterialTrayListView.ItemContainerGenerator.ContainerFromIndex(MaterialTrayListView.SelectedIndex) as ListViewItem;
                        // ContainerFromIndex returns null when the item has no generated
                        // container, such as one virtualized off screen or an index of -1; focus
                        // then stays on the list view.
                        if (null != listViewItem)
                        {
                            listViewItem.Focus();
                            Keyboard.Focus(listViewItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enter previews only when exactly one item is selected. OnPanelLoaded registers this
        /// handler with handledEventsToo, so it runs even when the ListView has already handled the
        /// key.
        /// </summary>
        void MaterialTrayListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (null != MaterialTrayListView
                    && MaterialTrayListView.SelectedItems.Count == 1)
                {
                    MediaFileProperty prop = MaterialTrayListView.SelectedItem as MediaFileProperty;
                    if (null != m_materialSourceMgr)
                    {
                        m_materialSourceMgr.PreviewMaterial(prop);
                    }

                    //Added for BUG - 3522 to avoid KeyDown events not arrive
                    // Move focus to ListView
                    if (null != MaterialTrayListView)
                    {
                        MaterialTrayListView.Focus();
                        Keyboard.Focus(MaterialTrayListView);
                        if (MaterialTrayListView.Items.Count > 0)
                        {
                            int selectedIndex = MaterialTrayListView.SelectedIndex;
                        }
                        ListViewItem listViewItem = this.MaterialTrayListView.ItemContainerGenerator.ContainerFromIndex(MaterialTrayListView.SelectedIndex) as ListViewItem;
                        if (null != listViewItem)
                        {
                            listViewItem.Focus();
                            Keyboard.Focus(listViewItem);
                        }
                    }
                }
            }
        }



        void OnKeyDownThumbnailItem(object sender, KeyEventArgs e)
        {

        }
        #endregion

        #region listviewitem event handlers

        /// <summary>
        /// Mouse Enter thumbnail item
        /// </summary>
        void OnMouseEnterThumbnailItem(object sender, RoutedEventArgs e)
        {
            // Copies the hover state into the bound item; OnMouseLeaveThumbnailItem sets it back
            // to false.
            ListViewItem tmpItem = sender as ListViewItem;

            if (tmpItem != null && tmpItem.DataContext != null)
            {
                MediaFileProperty prop = tmpItem.DataContext as MediaFileProperty;

                if (prop != null)
                {
                    prop.IsMouseOver = true;
                }
            }
        }

        /// <summary>
        /// Mouse leave thumbnail item
        /// </summary>
        void OnMouseLeaveThumbnailItem(object sender, RoutedEventArgs e)
        {
            ListViewItem tmpItem = sender as ListViewItem;

            if (tmpItem != null && tmpItem.DataContext != null)
            {
                MediaFileProperty prop = tmpItem.DataContext as MediaFileProperty;

                if (prop != null)
                {
                    prop.IsMouseOver = false;
                }
            }
        }
        #endregion

        #region TemplateNavigator Trigger

        /// <summary>
        /// TemplateNavigator内容的TriggerBinding
        /// </summary>
        void OnPreviewKeyDownMaterialTrayListView(object sender, KeyEventArgs e)
        {
            // Records the device from the first key press onwards, so the mouse handlers later
            // read its live Modifiers instead of assuming none are held.
            _keyboard = e.KeyboardDevice;
            _hasKeyboardInfo = true;
        }

        void OnPreviewKeyUpMaterialTrayListView(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Finds the ScrollViewer inside the list view; its offsets turn selection start points
        /// into content coordinates. It stays null if none is found, and the offset step is then
        /// skipped.
        /// </summary>
        void OnLoadedMaterialTrayListView(object sender, RoutedEventArgs e)
        {
            ListView lv = sender as ListView;

            if (null != lv)
            {
                this._materialTrayListViewInnerScroll = VisualTreeAssistor.FindVisualChildByType<ScrollViewer>(lv);
            }
        }
        #endregion

        #region listview event handlers

        /// <summary>
        /// Wires the virtualizing panel. It subscribes the pool handlers to the arrange and
        /// clean-up events, binds the list view to the manager's contents, adds the hidden
        /// selection adorner, and registers the key and mouse handlers with handledEventsToo true
        /// so they run after the ListView has handled those events.
        /// </summary>
        void OnPanelLoaded(object sender, RoutedEventArgs e)
        {
            this._wrapPanel = sender as VirtualizingWrapPanel;

            if (null != this._wrapPanel)
            {
                this._wrapPanel.ArrangePanelChildHappened += new ArrangePanelChildEventHandler(OnPanelChildArranged);
                this._wrapPanel.CleanUpPanelChildHappened += new CleanUpPanelChildEventHandler(OnPanenCleanUpChild);

                if (null != m_materialSourceMgr)
                {
                    this.MaterialTrayListView.DataContext = m_materialSourceMgr.UIBindingContentsData;
                }

                // GetAdornerLayer returns null when no adorner layer is above the panel; the
                // adorner is still created but is not added or shown.
                AdornerLayer l = AdornerLayer.GetAdornerLayer(_wrapPanel);
                this._selectCoverAdorner = new ListViewAdorner(_wrapPanel);

                if (null != l && null != this._selectCoverAdorner)
                {
                    this._selectCoverAdorner.IsHitTestVisible = true;

                    if (null != l)
                    {
                        l.Add(this._selectCoverAdorner);
                    }

                    // The band rectangle starts hidden; the adorner shows it once StartSelection
                    // runs.
                    this._selectCoverAdorner.Rectangle.Visibility = Visibility.Hidden;
                }

                if (null != this.MaterialTrayListView)
                {
                    this.MaterialTrayListView.AddHandler(ListView.KeyDownEvent, new KeyEventHandler(MaterialTrayListView_KeyDown), true);
                    this.MaterialTrayListView.AddHandler(ListView.MouseLeftButtonDownEvent, new RoutedEventHandler(OnMouseLeftButtonDownListView), true);
                    this.MaterialTrayListView.AddHandler(ListView.PreviewMouseDownEvent, new MouseButtonEventHandler(OnPreviewMouseDownListView), true);
                }
            }
        }

        /// <summary>
        /// Removes the three list view handlers. Delegates compare equal by target and method, so
        /// the new instances here match the ones added in OnPanelLoaded.
        /// </summary>
        void OnPanelUnLoaded(object sender, RoutedEventArgs e)
        {
            if (this.MaterialTrayListView != null)
            {
                this.MaterialTrayListView.RemoveHandler(ListView.KeyDownEvent, new KeyEventHandler(MaterialTrayListView_KeyDown));
                this.MaterialTrayListView.RemoveHandler(ListView.MouseLeftButtonDownEvent, new RoutedEventHandler(OnMouseLeftButtonDownListView));
                this.MaterialTrayListView.RemoveHandler(ListView.PreviewMouseDownEvent, new MouseButtonEventHandler(OnPreviewMouseDownListView));
            }
        }

        /// <summary>
        /// Handles single select logic for the mouse down event on listview item.
        /// </summary>
        void OnMouseLeftButtonDownListView(object sender, RoutedEventArgs e)
        {
            // Starts the rubber band on left button down. It passes when no key has been pressed
            // yet, or when the last keyboard device reports no modifiers, so Ctrl- and
            // Shift-clicks keep the ListView's own multi-select.
            if (!this._hasKeyboardInfo
                || (null != this._keyboard
                    && this._keyboard.Modifiers == ModifierKeys.None))
            {
                MouseButtonEventArgs mbEvent = e as MouseButtonEventArgs;

                if (null == mbEvent)
                {
                    return;
                }

                if (null != MaterialTrayListView)
                {
                    // Example: with ActualWidth 600, a press at X 590 leaves 10, not more than 18,
                    // so it counts as the scroll bar and nothing starts; at X 500 the gap is 100
                    // and the adorner captures the mouse and starts selecting.
                    if ((MaterialTrayListView.ActualWidth - mbEvent.GetPosition(MaterialTrayListView).X > SCROLL_WIDTH)
                     && this._selectCoverAdorner != null)
                    {
                        this._selectCoverAdorner.CaptureMouse();
                        this._selectCoverAdorner.StartSelection();
                    }
                }
            }
        }

        /// <summary>
        /// prepare to start the rubber band selection
        /// 
        /// bug id: 17627
        /// </summary>
        void OnPreviewMouseDownListView(object sender, MouseButtonEventArgs e)
        {
            // Runs in the preview phase, before the button-down handler above. Under the same
            // modifier gate it clears the selection and gives the adorner its start point and
            // scroll viewer.
            if (!this._hasKeyboardInfo
             || (null != this._keyboard
              && this._keyboard.Modifiers == ModifierKeys.None))
            {
                MouseButtonEventArgs mbEvent = e as MouseButtonEventArgs;

                if (null == mbEvent)
                {
                    return;
                }

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (null != MaterialTrayListView)
                    {
                        // Any unmodified left press clears the selection first, including a press
                        // on the scroll bar strip.
                        MaterialTrayListView.SelectedItems.Clear();
                        if (MaterialTrayListView.ActualWidth - mbEvent.GetPosition(MaterialTrayListView).X > SCROLL_WIDTH)
                        {
                            //拿到点集的坐标
                            Point staticInitPoint = mbEvent.GetPosition(MaterialTrayListView);

                            // Adding the scroll offsets puts the start point in scrolled-content
                            // coordinates; example: a press at (100, 50) with a vertical offset of
                            // 300 gives (100, 350).
                            if (null != _materialTrayListViewInnerScroll)
                            {
                                staticInitPoint.Offset(
                                    _materialTrayListViewInnerScroll.HorizontalOffset,
                                    _materialTrayListViewInnerScroll.VerticalOffset);
                            }

                            // The start point and scroll viewer are stored here;
                            // OnMouseLeftButtonDownListView then captures the mouse and calls
                            // StartSelection.
                            this._selectCoverAdorner.SetStartPoint(staticInitPoint);
                            this._selectCoverAdorner.SetScrollBar(this._materialTrayListViewInnerScroll);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// thumbnail item selected event
        /// </summary>
        void OnSelectedItem(object sender, RoutedEventArgs e)
        {
            // Copies the container's selection into MediaFileProperty.IsSelected; OnUnSelectedItem
            // sets it back to false.
            ListViewItem tmpItem = sender as ListViewItem;

            if (tmpItem != null && tmpItem.DataContext != null)
            {
                MediaFileProperty prop = tmpItem.DataContext as MediaFileProperty;

                if (prop != null)
                {
                    prop.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// thumbnail item unselected event
        /// </summary>
        void OnUnSelectedItem(object sender, RoutedEventArgs e)
        {
            ListViewItem tmpItem = sender as ListViewItem;

            if (tmpItem != null && tmpItem.DataContext != null)
            {
                MediaFileProperty prop = tmpItem.DataContext as MediaFileProperty;

                if (prop != null)
                {
                    prop.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        void CreateMenuOnListViewItem(ContextMenu RightMenu, MediaFileProperty prop)
        {
            //只预览
            MenuItem PreviewMenu = new MenuItem();
            MenuItem ToSbSMenu = new MenuItem();
            MenuItem ContentEdit = new MenuItem();
            MenuItem DeleteMenu = new MenuItem();
            MenuItem RotateClock = new MenuItem();
            MenuItem RotateCounterClock = new MenuItem();

            PreviewMenu.Header = m_stringLoader.GetString(CTX_MENU_STR_101);
            ToSbSMenu.Header = m_stringLoader.GetString(CTX_MENU_STR_108);
            // A checkable MenuItem flips IsChecked before raising Click, so Content3D_Click reads
            // the new value as the state to apply.
            ToSbSMenu.IsCheckable = true;
            RotateCounterClock.Header = m_stringLoader.GetString(CTX_MENU_STR_104);
            RotateClock.Header = m_stringLoader.GetString(CTX_MENU_STR_105);
            ContentEdit.Header = m_stringLoader.GetString(CTX_MENU_STR_106);
            DeleteMenu.Header = m_stringLoader.GetString(CTX_MENU_STR_107);

            // The enable checks read the whole current selection, not only prop; when prop is null
            // they are skipped and every entry keeps its default enabled state.
            if (null != prop)
            {
                //---------选择多个素材时，需要预览，编辑，旋转等菜单均不可使用（灰化）--------->
                PreviewMenu.IsEnabled = CheckPreviewMenuEnable();

                ToSbSMenu.IsEnabled = CheckToSbSMenuEnable();
                // A disabled toggle is always shown unchecked, whatever the selection holds.
                if (ToSbSMenu.IsEnabled)
                {
                    ToSbSMenu.IsChecked = CheckSbSMenuIsChecked();
                }
                else
                {
                    ToSbSMenu.IsChecked = false;
                }
                // Both rotate entries share one rule: the selection has at least one 2D picture
                // not set to 3D.
                RotateCounterClock.IsEnabled = CheckPictureMenuEnable();
                RotateClock.IsEnabled = CheckPictureMenuEnable();
                ContentEdit.IsEnabled = CheckVideoMenuEnable();
                //<----------------------------------------------------------------
            }

            Separator sep1 = new Separator();
            Separator sep2 = new Separator();

            // The delete entry is added with no enable check, so it is always available whatever
            // is selected.
            RightMenu.Items.Add(PreviewMenu);
            RightMenu.Items.Add(sep1);
            RightMenu.Items.Add(ToSbSMenu);
            RightMenu.Items.Add(RotateCounterClock);
            RightMenu.Items.Add(RotateClock);
            RightMenu.Items.Add(ContentEdit);
            RightMenu.Items.Add(sep2);
            RightMenu.Items.Add(DeleteMenu);

            //自后依次为各列固定项----------
            PreviewMenu.Click += ContentPreview_Click;
            ToSbSMenu.Click += Content3D_Click;
            RotateCounterClock.Click += ContentRotateCounterClock_Click;
            RotateClock.Click += ContentRotateClock_Click;
            ContentEdit.Click += ContentEdit_Click;
            DeleteMenu.Click += ContentRemove_Click;
            //----------------------------//
        }

        /// <summary>
        /// 预览菜单click事件
        /// </summary>
        void ContentPreview_Click(object sender, RoutedEventArgs e)
        {
            // Previews SelectedItem, the first selected item; with more than one selected,
            // CheckPreviewMenuEnable has already disabled this entry. Afterwards focus goes back
            // to the list view and its selected container, as after a double-click.
            ContextMenu menu = VisualTreeAssistor.FindVisualParentByType<ContextMenu>(sender as DependencyObject);
            if (null != menu)
            {
                menu.Visibility = Visibility.Collapsed;
            }

            if (null != MaterialTrayListView)
            {
                MediaFileProperty prop = MaterialTrayListView.SelectedItem as MediaFileProperty;
                if (null != prop)
                {
                    if (null != m_materialSourceMgr)
                    {
                        m_materialSourceMgr.PreviewMaterial(prop);
                    }

                    //Added for BUG - 3522 to avoid KeyDown events not arrive
                    // Move focus to ListView
                    if (null != MaterialTrayListView)
                    {
                        MaterialTrayListView.Focus();
                        Keyboard.Focus(MaterialTrayListView);

                        if (MaterialTrayListView.Items.Count > 0)
                        {
                            int selectedIndex = MaterialTrayListView.SelectedIndex;
                        }

                        // Set focus to selected item
                        ListViewItem listViewItem = this.MaterialTrayListView.ItemContainerGenerator.ContainerFromIndex(MaterialTrayListView.SelectedIndex) as ListViewItem;
                        if (null != listViewItem)
                        {
                            listViewItem.Focus();
                            Keyboard.Focus(listViewItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 菜单项3D转2D click事件
        /// </summary>
        void Content3D_Click(object sender, RoutedEventArgs e)
        {
            // Applies the toggle's new checked state to the selection through SetContent2D3D; it
            // does nothing without a manager.
            if (null == m_materialSourceMgr)
            {
                return;
            }

            if (null != MaterialTrayListView)
            {
                MenuItem item = sender as MenuItem;

                if (null != item)
                {
                    bool isToChecked = item.IsChecked;

                    SetContent2D3D(isToChecked);
                }
            }
        }

        /// <summary>
        /// Keeps only selected items that can change: not 3D already, unrotated (Direction 0), not
        /// VMP files, and currently in the state opposite to the target. Example: with A not set to
        /// 3D and B already set, asking for 3D passes only A.
        /// </summary>
        void SetContent2D3D(bool bIstoSetSbS)
        {
            List<MediaFileProperty> medias = new List<MediaFileProperty>();

            if (bIstoSetSbS)
            {
                foreach (MediaFileProperty prop in MaterialTrayListView.SelectedItems)
                {
                    if (prop != null && !prop.IsSetTo3D && !prop.Is3D
                        && prop.Direction == 0 && false == this.CheckFileIsVMP(prop.FileFullPath))
                    {
                        medias.Add(prop);
                    }
                }
            }
            else
            {
                foreach (MediaFileProperty prop in MaterialTrayListView.SelectedItems)
                {
                    if (prop != null && prop.IsSetTo3D && !prop.Is3D
                        && prop.Direction == 0 && false == this.CheckFileIsVMP(prop.FileFullPath))
                    {
                        medias.Add(prop);
                    }
                }
            }

            // medias is always a new list here; the count check keeps the manager from being
            // called when no item qualifies.
            if (null != medias && medias.Count > 0)
            {
                this.m_materialSourceMgr.SetContent2D3D(ThumbnailMgr.Instance, medias, bIstoSetSbS);
            }
        }

        /// <summary>
        /// 菜单项顺时针旋转90度click事件
        /// </summary>
        void ContentRotateClock_Click(object sender, RoutedEventArgs e)
        {
            // Collects 2D pictures not set to 3D and rotates them right, while any non-picture in
            // the selection sets isotherMedia. Pictures that are 3D are left out without notice,
            // and the manager is called even with an empty list. OnRotateClockwise calls this with
            // null arguments, which it never reads.
            if (null != MaterialTrayListView)
            {
                bool isotherMedia = false;
                List<MediaFileProperty> medias = new List<MediaFileProperty>();
                foreach (MediaFileProperty prop in MaterialTrayListView.SelectedItems)
                {
                    if (prop.Type == FileType.Picture)
                    {
                        //for bug-3652
                        if (!prop.Is3D && !prop.IsSetTo3D)
                        {
                            medias.Add(prop);
                        }
                    }
                    else
                    {
                        isotherMedia = true;
                    }
                }

                if (null != m_materialSourceMgr)
                {
                    m_materialSourceMgr.RotateMaterial(medias, MaterialSourceMgr.RotateDirection.TurnRight);
                }

                // The warning shows only when some pictures were collected and another kind was
                // selected too. Example: two pictures and a video give the message; a video alone
                // gives none.
                if (isotherMedia && medias.Count != 0)
                {
                    string strTitle = this.m_stringLoader.GetString(DISC_COMMON_TITLEBAR_NAME);
                    string strMsg = this.m_stringLoader.GetString(DISC_MSG_CANT_ROTATE_MOVIE);

                    MessageBox.Show(strMsg, strTitle, MessageBoxButton.OK, MessageBoxImage.None);
                }
            }
        }

        /// <summary>
        /// 菜单项逆时针旋转90度click事件
        /// </summary>
        void ContentRotateCounterClock_Click(object sender, RoutedEventArgs e)
        {
            // Counterpart of ContentRotateClock_Click that turns the same pictures left, with the
            // same filter and the same warning rule.
            if (null != MaterialTrayListView)
            {
                bool isotherMedia = false;

                List<MediaFileProperty> medias = new List<MediaFileProperty>();
                foreach (MediaFileProperty prop in MaterialTrayListView.SelectedItems)
                {
                    if (prop.Type == FileType.Picture)
                    {
                        if (!prop.Is3D && !prop.IsSetTo3D)
                        {

                            medias.Add(prop);
                        }
                    }
                    else
                    {
                        isotherMedia = true;
                    }
                }

                if (null != m_materialSourceMgr)
                {
                    m_materialSourceMgr.RotateMaterial(medias, MaterialSourceMgr.RotateDirection.TurnLeft);
                }

                if (isotherMedia && medias.Count != 0)
                {
                    string strTitle = this.m_stringLoader.GetString(DISC_COMMON_TITLEBAR_NAME);
                    string strMsg = this.m_stringLoader.GetString(DISC_MSG_CANT_ROTATE_MOVIE);

                    MessageBox.Show(strMsg, strTitle, MessageBoxButton.OK, MessageBoxImage.None);
                }
            }
        }

        /// <summary>
        /// 菜单项Edit click事件
        /// </summary>
        void ContentEdit_Click(object sender, RoutedEventArgs e)
        {
            // Sends the selected item to EditMaterial with the window found by GetHostWindow
            // rather than HostWindow; CheckVideoMenuEnable enables this entry only for one
            // selected non-VMP video.
            ContextMenu menu = VisualTreeAssistor.FindVisualParentByType<ContextMenu>(sender as DependencyObject);
            if (null != menu)
            {
                menu.Visibility = Visibility.Collapsed;
            }

            if (null != MaterialTrayListView)
            {
                MediaFileProperty prop = MaterialTrayListView.SelectedItem as MediaFileProperty;
                if (null != m_materialSourceMgr)
                {
                    m_materialSourceMgr.EditMaterial(prop, this.GetHostWindow());
                }
            }
        }

        /// <summary>
        /// 菜单项Remove click事件
        /// </summary>
        void ContentRemove_Click(object sender, RoutedEventArgs e)
        {
            // For each selected item that has a generated container, sends its presenter back to
            // the pool through OnPanenCleanUpChild; items with no container have no presenter to
            // recycle. Deletion happens after the loop, so SelectedItems is not changed while it
            // is being enumerated.
            if (null != MaterialTrayListView)
            {
                List<MediaFileProperty> propsToRemove = new List<MediaFileProperty>();
                foreach (MediaFileProperty prop in MaterialTrayListView.SelectedItems)
                {
                    ListViewItem contentItem = (ListViewItem)MaterialTrayListView.ItemContainerGenerator.ContainerFromItem(prop);
                    if (null != contentItem)
                    {
                        OnPanenCleanUpChild(contentItem, 0);
                    }
                    propsToRemove.Add(prop);
                }

                if (null != m_materialSourceMgr)
                {
                    m_materialSourceMgr.DeleteMaterial(propsToRemove);
                }
            }
        }

        /// <summary>
        /// 预览菜单项是否可用
        /// </summary>
        bool CheckPreviewMenuEnable()
        {
            // True for no selection or one selected item, false for two or more; it is also true
            // while the list view is null.
            bool bMenu = true;

            if (null != MaterialTrayListView && MaterialTrayListView.SelectedItems.Count > 1)
            {
                bMenu = false;
            }
            return bMenu;
        }

        /// <summary>
        /// 检查文件是否VMP文件
        /// </summary>
        bool CheckFileIsVMP(string fileName)
        {
            // Without a manager every file counts as not VMP.
            bool isVMP = false;
            if (null != m_materialSourceMgr)
            {
                isVMP = m_materialSourceMgr.CheckFileIsVMP(fileName);
            }
            return isVMP;
        }

        /// <summary>
        /// 3D转2D菜单菜单是否可用
        /// </summary>
        bool CheckToSbSMenuEnable()
        {
            // True as soon as one selected item is 2D, unrotated, has a path and is not a VMP
            // file; an empty selection gives false.
            bool bMenu = false;
            if (null != MaterialTrayListView)
            {
                foreach (MediaFileProperty prop in MaterialTrayListView.SelectedItems)
                {
                    if (prop.Is3D == false && prop.Direction == 0 && prop.FileFullPath != null && false == this.CheckFileIsVMP(prop.FileFullPath))
                    {
                        bMenu = true;
                        break;
                    }
                }
            }
            return bMenu;
        }

        /// <summary>
        /// 3D转2D菜单是否设置了3D文件
        /// </summary>
        bool CheckSbSMenuIsChecked()
        {
            // Starts true and turns false at the first eligible item not yet set to 3D, so the
            // toggle shows checked only when every eligible item is already set. Items that are
            // 3D, rotated or VMP do not count. Example: A set and B not set shows unchecked, and
            // clicking then sets B only.
            bool bIsChecked = false;
            if (null != MaterialTrayListView)
            {
                bIsChecked = true;
                foreach (MediaFileProperty prop in MaterialTrayListView.SelectedItems)
                {
                    if (prop.Is3D == false && prop.IsSetTo3D == false && prop.Direction == 0 && false == this.CheckFileIsVMP(prop.FileFullPath))
                    {
                        bIsChecked = false;
                        break;
                    }
                }
            }
            return bIsChecked;
        }

        /// <summary>
        /// 旋转菜单是否可用
        /// </summary>
        bool CheckPictureMenuEnable()
        {
            // True when at least one selected item is a 2D picture not set to 3D, the same test
            // the rotate handlers use to pick items.
            bool bMenu = false;
            if (null != MaterialTrayListView)
            {
                List<MediaFileProperty> medias = new List<MediaFileProperty>();
                foreach (MediaFileProperty prop in MaterialTrayListView.SelectedItems)
                {
                    if (prop.Type == FileType.Picture && prop.Is3D == false && prop.IsSetTo3D == false)
                    {
                        bMenu = true;
                        break;
                    }
                }
            }
            return bMenu;
        }

        /// <summary>
        /// Edit is enabled only for exactly one selected Video whose FType is not VMP; Flash items
        /// and multiple selections leave it disabled.
        /// </summary>
        bool CheckVideoMenuEnable()
        {
            bool bMenu = false;
            if (null != MaterialTrayListView)
            {
                if (MaterialTrayListView.SelectedItems.Count == 1)
                {
                    MediaFileProperty prop = MaterialTrayListView.SelectedItem as MediaFileProperty;
                    if (null != prop && prop.Type == FileType.Video
                        && prop.FType != MediaFileType.VMP)
                    {
                        bMenu = true;
                    }
                }
            }
            return bMenu;
        }

        /// <summary>
        /// Tooltips stay off on the clicked item while its menu is open and come back when the menu
        /// closes; both handlers act on contextMenuParent.
        /// </summary>
        void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            //菜单展开时状态切换到false
            SetToolTipState(contextMenuParent, false);
        }

        void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            //菜单收起时状态切换到true
            SetToolTipState(contextMenuParent, true);
        }

        /// <summary>
        /// 设置ToolTipService状态
        /// </summary>
        void SetToolTipState(ListViewItem tmpItem, bool state)
        {
            // A null item is ignored; otherwise the tooltip is switched on that container only.
            if (tmpItem != null)
            {
                ToolTipService.SetIsEnabled(tmpItem, state);
            }
        }
        #endregion

        #region short command events
        /// <summary>
        /// Keyboard form of the 3D toggle: when the menu entry would be enabled, it applies the
        /// opposite of the state the menu would show. Example: if every eligible item is already
        /// set to 3D, the state reads checked and this sets them back to 2D.
        /// </summary>
        private void OnClickSet3D(object sender, RoutedEventArgs e)
        {
            bool bIsIconEnabled = this.CheckToSbSMenuEnable();
            bool bIsMenuchecked = false;

            if (bIsIconEnabled)
            {
                bIsMenuchecked = this.CheckSbSMenuIsChecked();

                this.SetContent2D3D(!bIsMenuchecked);
            }
        }

        /// <summary>
        /// Shortcut handlers reuse the menu click handlers with null arguments; the rotate and
        /// delete handlers never read sender or e.
        /// </summary>
        private void OnRotateClockwise(object sender, RoutedEventArgs e)
        {
            this.ContentRotateClock_Click(null, null);
        }

        private void OnRotateCounterClockwise(object sender, RoutedEventArgs e)
        {
            this.ContentRotateCounterClock_Click(null, null);
        }

        private void OnPressDeleteAccessKey(object sender, RoutedEventArgs e)
        {
            this.ContentRemove_Click(null, null);
        }
        #endregion

        #region external material support
        /// <summary>
        /// Picks a loader by start source with the host window disabled. A loader that returns true
        /// leaves the window disabled until the matching AddFileFinished handler enables it again;
        /// false, when there is no file, parsing fails or nothing was added, re-enables it at once.
        /// Default and Galactico sources load nothing here.
        /// </summary>
        public void LoadExternalContents(StartedData startInfo)
        {
            // for flash setting issue
            if (!this.HostWindow.IsEnabled)
            {
                return;
            }

            // for flash setting issue
            // in this context, rewrite the busy judgement
            if (!this.HostWindow.IsLoaded)
            {
                return;
            }

            // Together the three checks skip the load until the window is initialized, loaded and
            // enabled; a window disabled here or in OnFileDrop for an earlier load also fails the
            // first check, so two loads do not overlap.
            if (!this.HostWindow.IsInitialized)
            {
                return;
            }

            bool isStartLoading = false;

            // Disabled before the switch, so every path below either starts a load or reaches the
            // branch that re-enables the window.
            this.HostWindow.IsEnabled = false;

            switch (startInfo.sdStartSource)
            {
                case NewStartSource.TrayListMaterialFile:
                    isStartLoading = this.LoadMaterialFile(startInfo.sdInputFileName);
                    break;
                case NewStartSource.AssetsVEC:
                    isStartLoading = this.LoadVECFile(startInfo.sdInputFileName);
                    break;
                case NewStartSource.TrayListATOMEditor:
                    isStartLoading = this.LoadVMPFile(startInfo.sdInputFileName);
                    break;
                case NewStartSource.OpenPMB:
                case NewStartSource.ColdBootPMB:
                    isStartLoading = this.LoadPMBContents(startInfo.sdInputFileName);
                    break;
                case NewStartSource.Default:
                    break;
                case NewStartSource.AssetsGalactico:
                    //已通过GalacticoIniXMLSAXAnalyzer.cs实现，故此处留空
                    break;
                default:
                    break;
            }

            // Recycling every visible presenter makes the panel arrange them again against the new
            // contents.
            if (isStartLoading)
            {
                //清理
                CleanUpAllFakeItemInCavas();
            }
            else
            {
                this.HostWindow.IsEnabled = true;
            }
        }

        /// <summary>
        /// 加载VEC
        /// </summary>
        private bool LoadVECFile(string path)
        {
            // Adds a single VEC path. The completion handler is subscribed before AddMaterial
            // runs, so a completion raised during that call is still caught.
            bool isStartLoading = false;

            if (false == string.IsNullOrEmpty(path) && File.Exists(path))
            {
                List<string> paths = new List<string>();
                paths.Add(path);
                this.m_materialSourceMgr.AddFileFinished += new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalVECFileAddFinished);
                isStartLoading = this.m_materialSourceMgr.AddMaterial(null, paths, MaterialTypeEnum.VEC);
            }

            return isStartLoading;
        }

        /// <summary>
        /// 加载MMT
        /// </summary>
        private bool LoadMaterialFile(string path)
        {
            // Deserializes an ArrayList of paths and adds them as Explorer material, finished by
            // the shared PMB handler. The foreach casts each entry to string, so a non-string
            // entry throws InvalidCastException.
            bool isStartLoading = false;

            if (false == string.IsNullOrEmpty(path)
             && File.Exists(path))
            {
                List<string> filePaths = new List<string>();
                ArrayList datasList = SerializingHelp.Deserialize<ArrayList>(path);

                foreach (string file in datasList)
                {
                    filePaths.Add(file);
                }

                this.m_materialSourceMgr.AddFileFinished += new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalPMBFileAddFinished);
                isStartLoading = this.m_materialSourceMgr.AddMaterial(null, filePaths, MaterialTypeEnum.Explorer);
            }

            return isStartLoading;
        }

        /// <summary>
        /// 加载VMP
        /// </summary>
        private bool LoadVMPFile(string path)
        {
            // Parses the VMP file into m_vmpInfoList. Only when parsing succeeds, a manager exists
            // and the playlist holds no VMP-type item yet does it clear IsVMPContents on current
            // items and add the parsed paths. The analyzer is disposed on both outcomes.
            bool isStartLoading = false;

            if (false == string.IsNullOrEmpty(path)
             && File.Exists(path)
             && null != this.m_vmpInfoList)
            {
                // Cleared first so entries from an earlier VMP file are not applied to this load.
                m_vmpInfoList.Clear();
                VMPFileAnalyzer vmpFileAnalyzer = new VMPFileAnalyzer();
                if (vmpFileAnalyzer.VMPFileParser(path, this.m_vmpInfoList) && null != this.m_materialSourceMgr && !this.ContainsVMPContents)
                {
                    if (null != this.PlayListData && null != this.PlayListData.ContentsData)
                    {
                        foreach (MediaFileProperty prop in this.PlayListData.ContentsData)
                        {
                            prop.IsVMPContents = false;
                        }
                    }
                    this.m_materialSourceMgr.AddFileFinished += new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalVMPFileAddFinished);
                    isStartLoading = this.m_materialSourceMgr.AddMaterial(null, this.m_vmpInfoList.Keys, MaterialTypeEnum.VMP);
                }

                vmpFileAnalyzer.Dispose();
            }

            return isStartLoading;
        }

        /// <summary>
        /// 加载PMB Contents
        /// </summary>
        private bool LoadPMBContents(string path)
        {
            // Builds a playlist from the file, collects its path strings, and lets the manager
            // analyse the same file as PMB XML before the paths are added as PMB material. A null
            // playlist or a false GetDataList leaves isStartLoading false.
            bool isStartLoading = false;

            if (false == string.IsNullOrEmpty(path)
             && File.Exists(path))
            {
                PlayListBuilder builder = new PlayListBuilder(path);
                IPlayList playlist = builder.Build();

                ArrayList outputList = new ArrayList();

                if (null != playlist && playlist.GetDataList(out outputList))
                {
                    List<string> filePaths = new List<string>();

                    foreach (string file in outputList)
                    {
                        filePaths.Add(file);
                    }

                    if (null != m_materialSourceMgr)
                    {
                        this.m_materialSourceMgr.AddFileFinished += new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalPMBFileAddFinished);
                        this.m_materialSourceMgr.AnalysisPMBxml(path);
                        isStartLoading = this.m_materialSourceMgr.AddMaterial(null, filePaths, MaterialTypeEnum.PMB);
                    }
                }
            }

            return isStartLoading;
        }

        /// <summary>
        /// 加载Galactico xml文件
        /// </summary>
        private bool LoadGalacticoContents(string path) {
            // Same flow as LoadPMBContents but without AnalysisPMBxml, adding the paths as
            // Galactico material and finishing through the shared PMB handler.
            bool isStartLoading = false;

            if (false == string.IsNullOrEmpty(path)
             && File.Exists(path))
            {
                PlayListBuilder builder = new PlayListBuilder(path);                
                IPlayList playlist = builder.Build();                
                ArrayList outputList = new ArrayList();                
                if (playlist.GetDataList(out outputList)) {                    
                    List<string> filePaths = new List<string>();                    
                    foreach (string file in outputList) {
                        filePaths.Add(file);
                    }
                    if (null != m_materialSourceMgr) {
                        this.m_materialSourceMgr.AddFileFinished += new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalPMBFileAddFinished);
                        isStartLoading = this.m_materialSourceMgr.AddMaterial(null, filePaths, MaterialTypeEnum.Galactico);
                    }
                }
            }
            return isStartLoading;
        }

        /// <summary>
        /// 加载VEC文件完成的时候调用的函数
        /// </summary>
        private void externalVECFileAddFinished()
        {
            // AddFileFinished may be raised off the UI thread; when CheckAccess is false the
            // method re-posts itself to the host window's dispatcher at ApplicationIdle, so the
            // body always runs on the UI thread. It unsubscribes, recycles the presenters, focuses
            // the first item and enables the window.
            if (this.HostWindow.CheckAccess())
            {
                // Subtracting a new delegate removes the one added earlier, since delegates
                // compare by target and method.
                this.m_materialSourceMgr.AddFileFinished -= new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalVECFileAddFinished);
                //清理
                CleanUpAllFakeItemInCavas();

                //外部导入VEC后聚焦于导入的collection之一，但不播放视频
                FocusMaterialAfterLoadFile();
                this.HostWindow.IsEnabled = true;
            }
            else
            {
                this.HostWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new ThreadStart(() =>
                {
                    externalVECFileAddFinished();
                }));
            }
        }

        /// <summary>
        /// 加载mmt文件完成的时候调用的函数
        /// </summary>
        private void externalVMPFileAddFinished()
        {
            // For each loaded item whose path is in m_vmpInfoList, marks it as VMP content, copies
            // its orientation and any manual 3D type, and removes the entry. The handler stays
            // subscribed until every entry is matched. Example: with 3 parsed paths and 2 matched
            // on the first event, 1 stays and the handler waits; the next event matches it and
            // unsubscribes. The window is enabled again on each run.
            if (this.HostWindow.CheckAccess())
            {
                foreach (MediaFileProperty prop in this.m_materialSourceMgr.UIBindingContentsData)
                {
                    if (this.m_vmpInfoList.ContainsKey(prop.FileFullPath))
                    {
                        prop.IsVMPContents = true;
                        prop.Direction = this.m_vmpInfoList[prop.FileFullPath].m_Orientation;

                        //not empty means there is manual setting.
                        if (this.m_vmpInfoList[prop.FileFullPath].m_ManualSet3DType != null)
                        {
                            prop.ManualSet3DType = this.m_vmpInfoList[prop.FileFullPath].m_ManualSet3DType;
                        }
                        
                        this.m_vmpInfoList.Remove(prop.FileFullPath);
                    }
                }

                if (this.m_vmpInfoList.Count == 0)
                {
                    this.m_materialSourceMgr.AddFileFinished -= new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalVMPFileAddFinished);
                    //外部导入素材后聚焦于导入的collection之一，但不播放视频
                    FocusMaterialAfterLoadFile();
                    CleanUpAllFakeItemInCavas();
                }
                
                this.HostWindow.IsEnabled = true;
            }
            else
            {
                this.HostWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new ThreadStart(() =>
                {
                    externalVMPFileAddFinished();
                }));
            }
        }

        /// <summary>
        /// 加载PMBcontents文件完成的时候调用的函数
        /// </summary>
        private void externalPMBFileAddFinished()
        {
            // Shared completion for material lists, PMB, Galactico and drops. It does not recycle
            // presenters, because its callers already did so when AddMaterial returned true.
            if (this.HostWindow.CheckAccess())
            {

                this.m_materialSourceMgr.AddFileFinished -= new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalPMBFileAddFinished);

                //外部导入素材后聚焦于导入的collection之一，但不播放视频
                FocusMaterialAfterLoadFile();
                this.HostWindow.IsEnabled = true;
            }
            else
            {
                this.HostWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new ThreadStart(() =>
                {
                    externalPMBFileAddFinished();
                }));
            }
        }

        /// <summary>
        /// 加载完成后，若没有选中项则选中并聚焦第一个素材
        /// </summary>
        private void FocusMaterialAfterLoadFile()
        {
            // Queued at ApplicationIdle so the list has taken in the new items first. It selects
            // index 0 only when items exist and nothing is selected; if no container is generated
            // for it yet, only the selection changes, not the keyboard focus.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new ThreadStart(() =>
            {
                if (null != MaterialTrayListView
                    && MaterialTrayListView.Items.Count > 0
                    && null == MaterialTrayListView.SelectedItem)
                {
                    MaterialTrayListView.SelectedIndex = 0;

                    MediaFileProperty prop = MaterialTrayListView.SelectedItem as MediaFileProperty;
                    if (null != prop)
                    {
                        prop.IsSelected = true;
                    }

                    ListViewItem listViewItem = this.MaterialTrayListView.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                    if (null != listViewItem)
                    {
                        Keyboard.Focus(listViewItem);
                    }
                }
            }));
        }

        /// <summary>
        /// find the window object that host the current ctrl
        /// </summary>
        /// <returns>the host window, maybe null</returns>
        public Window GetHostWindow()
        {
            // Returns the RootVisual of the HwndSource that shows this control when that root is a
            // Window; the result is null while the control is not displayed or when the root is
            // some other element.
            UIElement hostElement = null;
            Window hostWindow = null;
            HwndSource hwndSource = (HwndSource)PresentationSource.FromVisual(this);

            if (null != hwndSource && hwndSource.RootVisual is UIElement)
            {
                hostElement = hwndSource.RootVisual as UIElement;
            }

            hostWindow = hostElement as Window;

            return hostWindow;
        }
        #endregion

        #region drag support
        /// <summary>
        /// True when the panel's scroll owner has a ScrollableHeight above 0, meaning the content
        /// is taller than the viewport; false until OnPanelLoaded has stored the panel.
        /// </summary>
        public bool IsVerticalScrollable()
        {
            bool isScrollable = false;

            if (null != this._wrapPanel
             && null != this._wrapPanel.ScrollOwner
             && this._wrapPanel.ScrollOwner.ScrollableHeight > 0)
            {
                isScrollable = true;
            }

            return isScrollable;
        }

        /// <summary>
        /// 如果是外部拖拽，就把文件加载到素材区内
        /// </summary>
        public void OnFileDrop(string[] fileList, MaterialTypeEnum sourceType, DragEventArgs e)
        {
            // Disables the window and lets the manager analyse the drag data as PMB XML. For a PMB
            // source, fileList is replaced by the paths from GetPMBcontents, or null when it has
            // none. AddMaterial runs later at ApplicationIdle, after the completion handler is in
            // place; if it returns false the window is enabled again.
            if (null != this.m_materialSourceMgr)
            {
                this.HostWindow.IsEnabled = false;

                this.m_materialSourceMgr.AnalysisPMBxml(e);

                if (sourceType == MaterialTypeEnum.PMB)
                {
                    ArrayList fileArray = this.m_materialSourceMgr.GetPMBcontents();
                    if (fileArray != null)
                    {
                        // Example: three MediaFileProperty entries become a three-element array of
                        // their FileFullPath values in the same order.
                        fileList = new string[fileArray.Count];

                        for (int i = 0; i < fileArray.Count; i++)
                        {
                            MediaFileProperty prop = fileArray[i] as MediaFileProperty;

                            fileList[i] = prop.FileFullPath;
                        }
                    }
                    else
                    {
                        fileList = null;
                    }
                }

                this.m_materialSourceMgr.AddFileFinished += new MaterialTrayDropManager.AddingFinishedEventHandler(this.externalPMBFileAddFinished);

                this.HostWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (ThreadStart)(() =>
                    {
                        if (this.m_materialSourceMgr.AddMaterial(e, fileList, sourceType))
                        {
                            CleanUpAllFakeItemInCavas();
                        }
                        else
                        {
                            this.HostWindow.IsEnabled = true;
                        }
                    }));
            }
        }

        /// <summary>
        /// 清理画布上所有显示的Item，重启显示
        /// </summary>
        private void CleanUpAllFakeItemInCavas()
        {
            //Image干掉
            if (null != m_visiblePhotoItems)
            {
                // Moves every visible presenter to its hidden pool and collapses it without
                // clearing its DataContext, then asks the list view for a new arrange pass. Since
                // the visible maps are now empty, the next arrange events take pooled presenters
                // and bind them to the current items.
                foreach (Control item in m_visiblePhotoItems.Values)
                {
                    m_hiddenPhotoItems.Add(item);
                    item.Visibility = Visibility.Collapsed;
                }

                m_visiblePhotoItems.Clear();
            }

            if (null != m_visibleVideoItems)
            {
                foreach (Control item in m_visibleVideoItems.Values)
                {
                    m_hiddenVideoItems.Add(item);
                    item.Visibility = Visibility.Collapsed;
                }

                m_visibleVideoItems.Clear();
            }

            if (null != MaterialTrayListView)
            {
                MaterialTrayListView.InvalidateArrange();
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Live Playlist
        /// </summary>
        public PlaylistData PlayListData
        {
            // Returns the manager's live playlist while a manager exists. After Dispose has nulled
            // the manager it returns the copy made there; when no manager was ever created it
            // returns null.
            get
            {
                if (null != this.m_materialSourceMgr)
                {
                    return this.m_materialSourceMgr.UIBindingPlayListData;
                }
                else
                {
                    return this._uiBindingPlayListData;
                }
            }
        }

        /// <summary>
        /// True as soon as any playlist item has FType VMP; false when there is no playlist or no
        /// contents.
        /// </summary>
        public bool ContainsVMPContents
        {
            get
            {
                if (null != PlayListData && null != PlayListData.ContentsData)
                {
                    foreach (MediaFileProperty prop in PlayListData.ContentsData)
                    {
                        if (prop.FType == MediaFileType.VMP)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Set by the constructor and read by LoadExternalContents once the control has loaded.
        /// </summary>
        public StartedData StartInfo { get; private set; }

        /// <summary>
        /// MainWindow that host the current control, usefull for wnd message box
        /// </summary>
        public Window HostWindow { get; private set; }

        /// <summary>
        /// get a value to indicate if the control has loaded
        /// </summary>
        public bool HasLoaded { get; private set; }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Order matters. The playlist items are copied into _uiBindingPlayListData while the
        /// manager still exists, then the manager's playlist is deleted through
        /// ContentsEditorInstance, the thumbnail singleton is disposed, and finally the manager's
        /// events are removed and it is disposed and nulled, so PlayListData falls back to the
        /// copy.
        /// </summary>
        public void Dispose()
        {
            string sClusterWithIndex = PLAYLIST_CLUSTER;
            RegistryEditor rgEdit = new RegistryEditor();
            rgEdit.ReadValue(PelvovanProject.Contents, TemujinModule.PMB, sClusterWithIndex);

            if (null != this.m_materialSourceMgr)
            {
                this._uiBindingPlayListData = new PlaylistData();

                foreach (MediaFileProperty prop in this.m_materialSourceMgr.UIBindingPlayListData.ContentsData)
                {
                    this._uiBindingPlayListData.ContentsData.Add(prop);
                }

                if (null != this.m_materialSourceMgr.ContentsEditorInstance
                    && null != this.m_materialSourceMgr.UIBindingPlayListData)
                {
                    this.m_materialSourceMgr.ContentsEditorInstance.DeletePlaylist(this.m_materialSourceMgr.UIBindingPlayListData);
                }
            }

            ThumbnailMgr.Instance.Dispose();

            if (null != this.m_materialSourceMgr)
            {
                this.m_materialSourceMgr.MoveToNext -= new EventHandler(m_materialSourceMgr_MoveToNext);
                this.m_materialSourceMgr.MoveToPrevious -= new EventHandler(m_materialSourceMgr_MoveToPrevious);

                this.m_materialSourceMgr.Dispose();
                this.m_materialSourceMgr = null;
            }
        }

        #endregion
    }
}
