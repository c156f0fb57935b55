/*
 * Builds the page's whole visual tree in code. InitializeComponent creates the left playlist
 * column and the right content column, registers two item-panel templates as resources, and
 * attaches event handlers to each control. The Create* helpers supply the panels, item templates
 * and item-container style that it plugs in. The no-content border in the content area is shown or
 * hidden by ShowNoGetAlbumInfoError and HideNoGetAlbumInfoError according to the selected
 * playlist. ChangeWidthColumn is a separate GridViewColumn whose Width is coerced so that a
 * numeric width under 90 is replaced by its ChangeWidth value.
 */
using System;
using System.Collections;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using ASProxy;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Binding = System.Windows.Data.Binding;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Clipboard = System.Windows.Clipboard;
using Microsoft.Win32;
using System.Windows.Media.Effects;
using Bravenia.Model;

namespace Bravenia.UI.Base
{   //控件尽可能写成内部控件，编辑器逻辑有关的都放编辑器里。
    public partial class BDJContentEditUI : Page, MediaFileAddInfo, IListViewControl, IContentEditUI, IOnlineAlbumBDJContentEditUI
    {
        private static string m_applicationTitle = "";

        private static System.Windows.Controls.GridView m_GridViewStyle = null;

        /// <summary>
        /// Static, so both adorners are shared by every instance of the page rather than owned by
        /// one.
        /// </summary>
        public static ListViewAdorner m_WrapAdorner = null;
        public static ListViewAdorner m_StackAdorner = null;
        /// <summary>
        /// Static RoutedCommand objects serve as shared command identities, so a CommandBinding on
        /// any page instance can match them.
        /// </summary>
        public static RoutedCommand RenamePlayListItem = new RoutedCommand();
        public static RoutedCommand ClickPlayContent = new RoutedCommand();


        #region 变量
        private delegate void UpdateCompeletedAlbumInfoDelegate();
        private delegate void UpdateShowNoGetAlbumInfoError();

        /// <summary>
        /// Shows the no-content border only for a selected playlist that is not an online album and
        /// has zero items; such a playlist with items hides it.
        /// </summary>
        public void ShowNoGetAlbumInfoError()
        {
            // With no selection, or with an online-album playlist selected, nothing changes, so
            // the border keeps its previous visibility.
            if (m_SelectedPlayList != null && Bravenia.Model.FileType.OnlineAlbumPlaylist != m_SelectedPlayList.Type)
            {
                if (0 == m_SelectedPlayList.ContentsData.Count)
                {
                    borderNoContent.Visibility = Visibility.Visible;
                }
                else
                {
                    borderNoContent.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Hides the border whatever the selection, unlike ShowNoGetAlbumInfoError, whose result
        /// depends on the selection.
        /// </summary>
        public void HideNoGetAlbumInfoError()
        {
            borderNoContent.Visibility = Visibility.Hidden;
        }
        #endregion


        #region 项目属性编辑
        private delegate bool delegateAddFileToLogic(System.Collections.ArrayList filelist, string playListName, bool isFromImporter, AddFileFromType fromtype);
        private delegate void delegateChangeUI(TemujinChildrenUIType uitype, object ob);
        private delegate void delegateFileDropOnDragArea(System.Collections.ArrayList filePathList);



        #endregion


        #region 界面布局
        /// <summary>
        /// Guard for InitializeComponent: it is set on the first call, so the tree and the resource
        /// keys are created only once.
        /// </summary>
        private bool _contentLoaded;

        internal BDJContentEditUI BDJEditUI;
        internal Grid gridTest;
        internal ColumnDefinition colLeft;
        internal System.Windows.Shapes.Rectangle rctPlayListArea;
        internal Grid PlaylistArea;
        internal Grid top_menu;
        internal Grid TrayStyle;
        internal Button VideoAutoAdd;
        internal Button PlaylistAdd;
        internal PLListBox BDJPlaylistGroup;
        internal MenuItem RenameVideoPlaylist;
        internal MenuItem DeleteVideoPlaylist;
        internal Button btnOnlineAlbumAdd;
        internal PLListBox OnlineAlbumlstGroup;
        internal MenuItem DeleteOnlineAlbum;
        internal Grid TitleOfTray;
        internal StackPanel DurationOfTray;
        internal System.Windows.Controls.Label VideoNumOfTray;
        internal System.Windows.Controls.Label VideoTotaltimeOfTray;
        internal System.Windows.Controls.Label ImageNumOfTray;
        internal StackPanel TitleOfBDJPlayList;
        internal ListAreaTextBox EditBoxOfBDJPlayList;
        internal Button PlayListPlay;
        internal Button btnDeleteContent;
        internal ToolTip toolTip_btnDelete;
        internal Image delete_icon;
        internal Image delete_disable_icon;
        internal Button btnPlayContent;
        internal Image preview_icon;
        internal Image preview_disable_icon;
        internal Button btnRotateLeft;
        internal Image rotateleft_icon;
        internal Image rotateleft_disable_icon;
        internal Button btnRotateRight;
        internal Image rotateright_icon;
        internal Image rotateright_disable_icon;
        internal Button btnVideoEdit;
        internal Image editvideo_icon;
        internal Image editvideo_disable_icon;
        internal ToggleButton btnThumbnailView;
        internal ToggleButton btnListView;
        internal Slider ZoomSlider;
        internal ComboBox SortComboBox;
        internal ComboBoxItem SortMenu;
        internal ComboBoxItem SortByTakenTime;
        internal ComboBoxItem SortByUpdateTime;
        internal MaterialListView lstImageView;
        internal Border borderNoContent;

        /// <summary>
        /// Runs once per instance because of _contentLoaded; without it a second Resources.Add with
        /// the same key would throw. lstImageView starts with the thumbnail wrap-panel layout. The
        /// root grid has two columns. The left holds PlaylistArea, whose rows are the tray header,
        /// the add buttons, the video playlists, the online-album add button and the online-album
        /// list. The right holds a three-row area: the tray title and playlist title share row 0,
        /// the toolbar is row 1, and the list view and borderNoContent overlap in row 2.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            BDJEditUI = this;
            BDJEditUI.AllowDrop = true;
            BDJEditUI.Loaded += OnLoaded;
            BDJEditUI.Drop += OnFileDropOnDragArea;
            BDJEditUI.DragOver += OnFileDragOverToDragArea;
            BDJEditUI.PreviewDragEnter += OnDragEnterDragArea;
            BDJEditUI.PreviewDragLeave += OnDragLeaveDragArea;
            BDJEditUI.MouseMove += MouseMoveOnBDJPage;
            BDJEditUI.MouseEnter += MouseEnterBDJPage;
            BDJEditUI.SizeChanged += OnPageSizeChanged;
            BDJEditUI.Unloaded += OnUnLoaded;

            ItemsPanelTemplate thumbnailItemsPanel = CreateThumbnailItemsPanel();
            ItemsPanelTemplate detailsItemsPanel = CreateDetailsItemsPanel();
            BDJEditUI.Resources.Add("ThumbnailItemsPanel", thumbnailItemsPanel);
            BDJEditUI.Resources.Add("DetailsItemsPanel", detailsItemsPanel);

            gridTest = new Grid();
            gridTest.PreviewMouseMove += OnMouseMove;
            gridTest.DragEnter += OnBDJContenEditBase;

            colLeft = new ColumnDefinition();
            gridTest.ColumnDefinitions.Add(colLeft);
            gridTest.ColumnDefinitions.Add(new ColumnDefinition());

            rctPlayListArea = new System.Windows.Shapes.Rectangle();
            gridTest.Children.Add(rctPlayListArea);

            PlaylistArea = new Grid();
            PlaylistArea.DragEnter += OnBDJLeftMenuControlArea;
            PlaylistArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            PlaylistArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            PlaylistArea.RowDefinitions.Add(new RowDefinition());
            PlaylistArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            PlaylistArea.RowDefinitions.Add(new RowDefinition());
            gridTest.Children.Add(PlaylistArea);

            top_menu = new Grid();
            top_menu.MouseEnter += OnMouseEnterTray;
            top_menu.MouseLeave += OnMouseLeaveTray;
            top_menu.MouseLeftButtonUp += OnMouseLeftUpTray;
            top_menu.MouseLeftButtonDown += OnTrayClick;
            TrayStyle = new Grid();
            top_menu.Children.Add(TrayStyle);
            PlaylistArea.Children.Add(top_menu);

            StackPanel playlistButtons = new StackPanel();
            playlistButtons.Orientation = Orientation.Horizontal;
            VideoAutoAdd = new Button();
            VideoAutoAdd.Click += OnPlaylistAutoAddButtonLeftDown;
            playlistButtons.Children.Add(VideoAutoAdd);
            PlaylistAdd = new Button();
            PlaylistAdd.Click += OnBDJPlayListAdd;
            PlaylistAdd.GotKeyboardFocus += OnGotKeyboardFocusPlaylistAdd;
            playlistButtons.Children.Add(PlaylistAdd);
            Grid.SetRow(playlistButtons, 1);
            PlaylistArea.Children.Add(playlistButtons);

            BDJPlaylistGroup = new PLListBox();
            BDJPlaylistGroup.MouseEnter += OnMouseEnterBDJPlaylist;
            BDJPlaylistGroup.MouseLeave += OnMouseLeaveBDJPlaylist;
            BDJPlaylistGroup.MouseLeftButtonUp += MouseLeftButtonUpOnBox;
            BDJPlaylistGroup.PreviewMouseLeftButtonDown += PreLeftDownOnListBox;
            BDJPlaylistGroup.SelectionChanged += OnSelectionChanged;
            BDJPlaylistGroup.ItemTemplate = CreatePlayListItemTemplate();
            BDJPlaylistGroup.ItemContainerStyle = CreatePlayListItemStyle();
            RenameVideoPlaylist = new MenuItem();
            RenameVideoPlaylist.Click += OnmiModify_Click;
            DeleteVideoPlaylist = new MenuItem();
            DeleteVideoPlaylist.Click += OnmiDelete_Click;
            ContextMenu playlistMenu = new ContextMenu();
            playlistMenu.Items.Add(RenameVideoPlaylist);
            playlistMenu.Items.Add(DeleteVideoPlaylist);
            BDJPlaylistGroup.ContextMenu = playlistMenu;
            Grid.SetRow(BDJPlaylistGroup, 2);
            PlaylistArea.Children.Add(BDJPlaylistGroup);

            btnOnlineAlbumAdd = new Button();
            btnOnlineAlbumAdd.Click += OnOnlineAlbumAdd;
            Grid.SetRow(btnOnlineAlbumAdd, 3);
            PlaylistArea.Children.Add(btnOnlineAlbumAdd);

            OnlineAlbumlstGroup = new PLListBox();
            OnlineAlbumlstGroup.SelectionChanged += OnSelectionChanged;
            OnlineAlbumlstGroup.ItemTemplate = CreateOnlineAlbumItemTemplate();
            OnlineAlbumlstGroup.ItemContainerStyle = CreatePlayListItemStyle();
            DeleteOnlineAlbum = new MenuItem();
            DeleteOnlineAlbum.Click += OnAlbumDelete_Click;
            ContextMenu albumMenu = new ContextMenu();
            albumMenu.Items.Add(DeleteOnlineAlbum);
            OnlineAlbumlstGroup.ContextMenu = albumMenu;
            Grid.SetRow(OnlineAlbumlstGroup, 4);
            PlaylistArea.Children.Add(OnlineAlbumlstGroup);

            Grid contentArea = new Grid();
            contentArea.DragEnter += OnBDJMenuControlArea;
            contentArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentArea.RowDefinitions.Add(new RowDefinition());
            Grid.SetColumn(contentArea, 1);
            gridTest.Children.Add(contentArea);

            TitleOfTray = new Grid();
            DurationOfTray = new StackPanel();
            DurationOfTray.Orientation = Orientation.Horizontal;
            VideoNumOfTray = new System.Windows.Controls.Label();
            VideoTotaltimeOfTray = new System.Windows.Controls.Label();
            ImageNumOfTray = new System.Windows.Controls.Label();
            DurationOfTray.Children.Add(VideoNumOfTray);
            DurationOfTray.Children.Add(VideoTotaltimeOfTray);
            DurationOfTray.Children.Add(ImageNumOfTray);
            TitleOfTray.Children.Add(DurationOfTray);
            contentArea.Children.Add(TitleOfTray);

            TitleOfBDJPlayList = new StackPanel();
            EditBoxOfBDJPlayList = new ListAreaTextBox();
            EditBoxOfBDJPlayList.TextChanged += OnListAreaEditBoxChanged;
            EditBoxOfBDJPlayList.LostFocus += OnListAreaEditBoxLostFocus;
            EditBoxOfBDJPlayList.GotFocus += OnListAreaEditBoxGotFocus;
            EditBoxOfBDJPlayList.KeyDown += OnListAreaEditBoxKeyDown;
            TitleOfBDJPlayList.Children.Add(EditBoxOfBDJPlayList);
            Hyperlink livePageLink = new Hyperlink();
            livePageLink.Click += OnClickToLivePage;
            TitleOfBDJPlayList.Children.Add(new TextBlock(livePageLink));
            contentArea.Children.Add(TitleOfBDJPlayList);

            Grid toolBar = new Grid();
            toolBar.DragEnter += OnBDJMenuControlArea;
            Grid.SetRow(toolBar, 1);
            contentArea.Children.Add(toolBar);
            StackPanel toolBarButtons = new StackPanel();
            toolBarButtons.Orientation = Orientation.Horizontal;
            toolBar.Children.Add(toolBarButtons);

            PlayListPlay = new Button();
            PlayListPlay.Click += OnPlayListPlay;
            toolBarButtons.Children.Add(PlayListPlay);

            toolTip_btnDelete = new ToolTip();
            delete_icon = new Image();
            delete_disable_icon = new Image();
            btnDeleteContent = new Button();
            btnDeleteContent.Click += OnClickDeleteContent;
            btnDeleteContent.ToolTip = toolTip_btnDelete;
            btnDeleteContent.Content = CreateIconPanel(delete_icon, delete_disable_icon);
            toolBarButtons.Children.Add(btnDeleteContent);

            preview_icon = new Image();
            preview_disable_icon = new Image();
            btnPlayContent = new Button();
            btnPlayContent.Click += OnClickPlayContent;
            btnPlayContent.Content = CreateIconPanel(preview_icon, preview_disable_icon);
            toolBarButtons.Children.Add(btnPlayContent);

            rotateleft_icon = new Image();
            rotateleft_disable_icon = new Image();
            btnRotateLeft = new Button();
            btnRotateLeft.Click += OnClickRotateLeft;
            btnRotateLeft.Content = CreateIconPanel(rotateleft_icon, rotateleft_disable_icon);
            toolBarButtons.Children.Add(btnRotateLeft);

            rotateright_icon = new Image();
            rotateright_disable_icon = new Image();
            btnRotateRight = new Button();
            btnRotateRight.Click += OnClickRotateRight;
            btnRotateRight.Content = CreateIconPanel(rotateright_icon, rotateright_disable_icon);
            toolBarButtons.Children.Add(btnRotateRight);

            editvideo_icon = new Image();
            editvideo_disable_icon = new Image();
            btnVideoEdit = new Button();
            btnVideoEdit.Click += OnClickEditVideo;
            btnVideoEdit.Content = CreateIconPanel(editvideo_icon, editvideo_disable_icon);
            toolBarButtons.Children.Add(btnVideoEdit);

            btnThumbnailView = new ToggleButton();
            btnThumbnailView.Click += btnThumbnailView_Click;
            toolBarButtons.Children.Add(btnThumbnailView);
            btnListView = new ToggleButton();
            btnListView.Click += btnDetailsView_Click;
            toolBarButtons.Children.Add(btnListView);

            ZoomSlider = new Slider();
            ZoomSlider.MouseWheel += MouseWheelRollOnSliderbar;
            toolBarButtons.Children.Add(ZoomSlider);

            SortComboBox = new ComboBox();
            SortMenu = new ComboBoxItem();
            SortByTakenTime = new ComboBoxItem();
            SortByTakenTime.PreviewMouseLeftButtonDown += OnSortByTakenTime;
            SortByUpdateTime = new ComboBoxItem();
            SortByUpdateTime.PreviewMouseLeftButtonDown += OnSortByUpdateTime;
            SortComboBox.Items.Add(SortMenu);
            SortComboBox.Items.Add(SortByTakenTime);
            SortComboBox.Items.Add(SortByUpdateTime);
            toolBarButtons.Children.Add(SortComboBox);

            lstImageView = new MaterialListView();
            lstImageView.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClickedHandler));
            lstImageView.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnListviewMouseWheelRoll));
            lstImageView.ItemsPanel = thumbnailItemsPanel;
            Grid.SetRow(lstImageView, 2);
            contentArea.Children.Add(lstImageView);

            borderNoContent = new Border();
            Grid.SetRow(borderNoContent, 2);
            contentArea.Children.Add(borderNoContent);

            BDJEditUI.Content = gridTest;
        }

        /// <summary>
        /// Template for the thumbnail layout: items wrap in a WrapPanel. Each panel created from it
        /// gets loaded, mouse-down, wheel and size-changed handlers, so resizing the list triggers
        /// OnWrapPanelSizeChanged.
        /// </summary>
        private ItemsPanelTemplate CreateThumbnailItemsPanel()
        {
            FrameworkElementFactory wrapPanel = new FrameworkElementFactory(typeof(WrapPanel));
            wrapPanel.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnItemContainerLoaded));
            wrapPanel.AddHandler(UIElement.PreviewMouseDownEvent, new MouseButtonEventHandler(OnPreviewMouseDown));
            wrapPanel.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown));
            wrapPanel.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnListviewMouseWheelRoll));
            wrapPanel.AddHandler(FrameworkElement.SizeChangedEvent, new SizeChangedEventHandler(OnWrapPanelSizeChanged));
            return new ItemsPanelTemplate(wrapPanel);
        }

        /// <summary>
        /// Template for the details layout: items stack one per row. Unlike the thumbnail template
        /// it adds no wheel or size-changed handlers, so wheel input there reaches only the handler
        /// on lstImageView.
        /// </summary>
        private ItemsPanelTemplate CreateDetailsItemsPanel()
        {
            FrameworkElementFactory stackPanel = new FrameworkElementFactory(typeof(StackPanel));
            stackPanel.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnItemContainerLoaded));
            stackPanel.AddHandler(UIElement.PreviewMouseDownEvent, new MouseButtonEventHandler(OnPreviewMouseDown));
            stackPanel.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown));
            return new ItemsPanelTemplate(stackPanel);
        }

        /// <summary>
        /// Item template for video playlists: each item is a grid holding a PListTextBox for the
        /// name. Two Loaded handlers are added to the same text box, and both run when it loads.
        /// </summary>
        private DataTemplate CreatePlayListItemTemplate()
        {
            FrameworkElementFactory itemGrid = new FrameworkElementFactory(typeof(Grid));
            itemGrid.AddHandler(UIElement.MouseEnterEvent, new MouseEventHandler(MouseEnterListItem));
            itemGrid.AddHandler(UIElement.MouseLeaveEvent, new MouseEventHandler(MouseLeaveListItem));

            FrameworkElementFactory textBox = new FrameworkElementFactory(typeof(PListTextBox));
            textBox.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnListItemTextBoxLoaded));
            textBox.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnListItemLoaded));
            textBox.AddHandler(FrameworkElement.UnloadedEvent, new RoutedEventHandler(OnListItemUnLoaded));
            textBox.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnPlayListNameChanged));
            textBox.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnKeyDownTextEdit));
            textBox.AddHandler(UIElement.MouseEnterEvent, new MouseEventHandler(OnMouseEnterListTextbox));
            textBox.AddHandler(UIElement.MouseLeaveEvent, new MouseEventHandler(OnMouseLeaveListTextbox));
            textBox.AddHandler(UIElement.PreviewKeyUpEvent, new KeyEventHandler(OnTextEditPreviewKeyUp));
            itemGrid.AppendChild(textBox);

            DataTemplate template = new DataTemplate();
            template.VisualTree = itemGrid;
            return template;
        }

        /// <summary>
        /// Online-album items get only the grid with hover handlers and no text box, so they have
        /// none of the name-editing handlers that video playlists have.
        /// </summary>
        private DataTemplate CreateOnlineAlbumItemTemplate()
        {
            FrameworkElementFactory itemGrid = new FrameworkElementFactory(typeof(Grid));
            itemGrid.AddHandler(UIElement.MouseEnterEvent, new MouseEventHandler(MouseEnterListItem));
            itemGrid.AddHandler(UIElement.MouseLeaveEvent, new MouseEventHandler(MouseLeaveListItem));

            DataTemplate template = new DataTemplate();
            template.VisualTree = itemGrid;
            return template;
        }

        /// <summary>
        /// One style serves both playlist list boxes. The preview mouse handlers see presses,
        /// releases and moves on an item before the item itself does, and the drag handlers let
        /// each item act as a drop target.
        /// </summary>
        private Style CreatePlayListItemStyle()
        {
            Style style = new Style(typeof(ListBoxItem));
            style.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(MouseLeftButtonDownOnListBoxItem)));
            style.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(MouseLeftButtonUpOnListBoxItem)));
            style.Setters.Add(new EventSetter(UIElement.PreviewMouseMoveEvent, new MouseEventHandler(MouseMoveOnListBoxItem)));
            style.Setters.Add(new EventSetter(UIElement.DropEvent, new DragEventHandler(OnDropOnListBoxItem)));
            style.Setters.Add(new EventSetter(UIElement.DragOverEvent, new DragEventHandler(OnDragOverListBoxItem)));
            style.Setters.Add(new EventSetter(UIElement.DragLeaveEvent, new DragEventHandler(OnDragLeaveListBoxItem)));
            return style;
        }

        /// <summary>
        /// Both images sit in the same single cell, so they overlap and the one added later draws
        /// on top; which one is seen depends on their visibility.
        /// </summary>
        private static Grid CreateIconPanel(Image icon, Image disableIcon)
        {
            Grid iconPanel = new Grid();
            iconPanel.Children.Add(icon);
            iconPanel.Children.Add(disableIcon);
            return iconPanel;
        }

        /// <summary>
        /// Removing before adding keeps exactly one IsVisibleChanged subscription even when the
        /// same text box is loaded several times; a sender of any other type is ignored.
        /// </summary>
        private void OnListItemTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            PListTextBox textBox = sender as PListTextBox;
            if (textBox != null)
            {
                textBox.IsVisibleChanged -= OnIsVisibleChangedTextEdit;
                textBox.IsVisibleChanged += OnIsVisibleChangedTextEdit;
            }
        }
        #endregion
    }


    /// <summary>
    /// Column with a lower bound on numeric widths: a Width under MIN_WIDTH is coerced to
    /// ChangeWidth, while NaN, which GridView uses for auto width, passes through unchanged.
    /// </summary>
    public class ChangeWidthColumn : GridViewColumn
    {
        /// <summary>
        /// Serves as both the threshold for coercion and the default value of ChangeWidth.
        /// </summary>
        private const double MIN_WIDTH = 90.0;
        public double ChangeWidth
        {
            get
            {
                return (double)GetValue(ChangeWidthProperty);
            }
            set
            {
                SetValue(ChangeWidthProperty, value);
            }
        }

        /// <summary>
        /// Defaults to MIN_WIDTH and re-coerces Width whenever it changes.
        /// </summary>
        public static readonly DependencyProperty ChangeWidthProperty = DependencyProperty.Register(
            "ChangeWidth", typeof(double), typeof(ChangeWidthColumn),
            new FrameworkPropertyMetadata(MIN_WIDTH, OnColumnWidthChanged));

        /// <summary>
        /// Attaches GetColumnWidth as the coerce callback of Width for this type only; other
        /// GridViewColumn types keep the base metadata.
        /// </summary>
        static ChangeWidthColumn()
        {
            GridViewColumn.WidthProperty.OverrideMetadata(typeof(ChangeWidthColumn),
                new FrameworkPropertyMetadata(null, GetColumnWidth));
        }
        /// <summary>
        /// Example: a base width of 40 returns ChangeWidth (90 by default), 120 returns 120, and
        /// NaN returns NaN. The base value itself is kept, so setting it to 90 or more later makes
        /// it the effective width again.
        /// </summary>
        private static object GetColumnWidth(DependencyObject o, object baseValue)
        {
            ChangeWidthColumn column = o as ChangeWidthColumn;
            if (column != null)
            {
                if (!Double.IsNaN((double)baseValue) && (double)baseValue < MIN_WIDTH)
                {
                    return column.ChangeWidth;
                }
            }
            return baseValue;
        }
        /// <summary>
        /// Re-running coercion makes a column currently held below MIN_WIDTH take the new
        /// ChangeWidth at once.
        /// </summary>
        private static void OnColumnWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ChangeWidthColumn column = o as ChangeWidthColumn;
            if (column != null)
            {
                column.CoerceValue(GridViewColumn.WidthProperty);
            }
        }

    }
}
