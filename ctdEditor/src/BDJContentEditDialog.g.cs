namespace Bravenia.UI.Base {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Shapes;
    using System.Windows.Shell;
    
    
    /// <summary>
    /// BDJContentEditUI
    /// </summary>
    public partial class BDJContentEditDialog : System.Windows.Window, Bravenia.Model.MediaFileAddInfo, Bravenia.UI.ResourceLoad.IListViewControl, Bravenia.UI.Base.IContentEditUI, Bravenia.UI.Base.IOnlineAlbumBDJContentEditUI, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        /// <summary>
        /// Rename playlist item
        /// </summary>
        public static System.Windows.Input.RoutedCommand RenamePlayListItem = new System.Windows.Input.RoutedCommand();
        
        /// <summary>
        /// CMDClickPlayContent
        /// </summary>
        public static System.Windows.Input.RoutedCommand ClickPlayContent = new System.Windows.Input.RoutedCommand();
        
        private static string m_applicationTitle = "";
        
        private static string m_messageBoxTitle = string.Empty;
        
        private static System.Windows.Controls.GridView m_GridViewStyle = null;
        
        public static Bravenia.UI.Base.ListViewAdorner m_WrapAdorner = null;
        
        public static Bravenia.UI.Base.ListViewAdorner m_StackAdorner = null;
        
        public enum InvaidPlayNameType : int {
            NoneName = 0,
            EmptyNameTab = 5,
            ExistedNameNonTab = 15,
        }
        
        public enum RenameResult : int {
            None = 0,
            Empty = 10,
            NoChange = 20,
            Existed = 30,
            Succeed = 99,
        }
        
        private delegate void UpdateCompeletedAlbumInfoDelegate();
        
        private delegate void UpdateShowNoGetAlbumInfoError();
        
        private delegate bool delegateAddFileToLogic(System.Collections.ArrayList filelist, string playListName, bool isFromImporter, Bravenia.UI.ResourceLoad.AddFileFromType fromtype);
        
        private delegate void delegateChangeUI(Bravenia.UI.ResourceLoad.TemujinChildrenUIType uitype, object ob);
        
        private delegate void delegateFileDropOnDragArea(System.Collections.ArrayList filePathList);
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.BDJEditUI = ((Bravenia.UI.Base.BDJContentEditDialog)(target));
            this.BDJEditUI.Unloaded += new System.Windows.RoutedEventHandler(this.OnUnLoaded);
            this.BDJEditUI.Activated += new System.EventHandler(this.OnActivatedMainWindow);
            this.BDJEditUI.Deactivated += new System.EventHandler(this.OnDeactivedMainWindow);
            this.BDJEditUI.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            this.BDJEditUI.Closed += new System.EventHandler(this.OnClosedMainWindow);
            this.BDJEditUI.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosingMainWindow);
            this.BDJEditUI.SizeChanged += new System.Windows.SizeChangedEventHandler(this.OnSizeChangedMainWindow);
            return;
            case 2:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnClickUndo);
            return;
            case 3:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnClickCut);
            return;
            case 4:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnClickCopy);
            return;
            case 5:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnClickSet3D);
            return;
            case 6:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnClickPaste);
            return;
            case 7:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnClickSelectAll);
            return;
            case 8:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnPressDeleteAccessKey);
            return;
            case 9:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.RenamePlaylistItem);
            return;
            case 10:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnRotateClockwise);
            return;
            case 11:
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.OnRotateCounterClockwise);
            return;
            case 14:
            this.MainGrid = ((System.Windows.Controls.Grid)(target));
            this.MainGrid.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnMouseLeftButtonDownMainUI);
            this.MainGrid.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnPreMouseRightButtonDownMainUI);
            this.MainGrid.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.OnPreMouseRightButtonUpMainUI);
            this.MainGrid.Drop += new System.Windows.DragEventHandler(this.OnFileDropOnDragArea);
            this.MainGrid.DragOver += new System.Windows.DragEventHandler(this.OnFileDragOverToDragArea);
            this.MainGrid.PreviewDragEnter += new System.Windows.DragEventHandler(this.OnDragEnterDragArea);
            this.MainGrid.PreviewDragLeave += new System.Windows.DragEventHandler(this.OnDragLeaveDragArea);
            this.MainGrid.MouseMove += new System.Windows.Input.MouseEventHandler(this.MouseMoveOnBDJPage);
            this.MainGrid.MouseEnter += new System.Windows.Input.MouseEventHandler(this.MouseEnterBDJPage);
            this.MainGrid.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.OnPreKeyDownMainUI);
            this.MainGrid.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(this.OnPreKeyUpMainUI);
            return;
            case 15:
            this.gridTest = ((System.Windows.Controls.Grid)(target));
            this.gridTest.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.OnMouseMove);
            this.gridTest.DragEnter += new System.Windows.DragEventHandler(this.OnBDJContenEditBase);
            return;
            case 22:
            this.colLeft = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 23:
            this.rctPlayListArea = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 24:
            this.PlaylistArea = ((System.Windows.Controls.Grid)(target));
            this.PlaylistArea.DragEnter += new System.Windows.DragEventHandler(this.OnBDJLeftMenuControlArea);
            return;
            case 25:
            this.PlaylistScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 26:
            this.PlaylistToggleBtn = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            this.PlaylistToggleBtn.Checked += new System.Windows.RoutedEventHandler(this.OnCheckedPlaylistTogBtn);
            this.PlaylistToggleBtn.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.OnPreviewKeyDownPlaylistTogBtn);
            return;
            case 27:
            this.BDJPlaylistGroup = ((Bravenia.UI.ResourceLoad.PLListBox)(target));
            ((System.Windows.Controls.ListBox)(this.BDJPlaylistGroup)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.OnMouseEnterBDJPlaylist);
            ((System.Windows.Controls.ListBox)(this.BDJPlaylistGroup)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.OnMouseLeaveBDJPlaylist);
            ((System.Windows.Controls.ListBox)(this.BDJPlaylistGroup)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.MouseLeftButtonUpOnBox);
            ((System.Windows.Controls.ListBox)(this.BDJPlaylistGroup)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.PreLeftDownOnListBox);
            ((System.Windows.Controls.Primitives.Selector)(this.BDJPlaylistGroup)).SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.OnSelectionChanged);
            return;
            case 28:
            this.RenameVideoPlaylist = ((System.Windows.Controls.MenuItem)(target));
            this.RenameVideoPlaylist.Click += new System.Windows.RoutedEventHandler(this.OnmiModify_Click);
            return;
            case 29:
            this.DeleteVideoPlaylist = ((System.Windows.Controls.MenuItem)(target));
            this.DeleteVideoPlaylist.Click += new System.Windows.RoutedEventHandler(this.OnmiDelete_Click);
            return;
            case 30:
            this.PlaylistAdd = ((System.Windows.Controls.Button)(target));
            this.PlaylistAdd.Click += new System.Windows.RoutedEventHandler(this.OnBDJPlayListAdd);
            this.PlaylistAdd.GotKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(this.OnGotKeyboardFocusPlaylistAdd);
            return;
            case 31:
            this.OnlineAlbumlstToggleBtn = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            this.OnlineAlbumlstToggleBtn.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.OnPreviewKeyDownOnLineTogBtn);
            return;
            case 32:
            this.OnlineAlbumlstGroup = ((Bravenia.UI.ResourceLoad.PLListBox)(target));
            ((System.Windows.Controls.Primitives.Selector)(this.OnlineAlbumlstGroup)).SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.OnSelectionChanged);
            return;
            case 33:
            this.DeleteOnlineAlbum = ((System.Windows.Controls.MenuItem)(target));
            this.DeleteOnlineAlbum.Click += new System.Windows.RoutedEventHandler(this.OnAlbumDelete_Click);
            return;
            case 34:
            this.btnOnlineAlbumAdd = ((System.Windows.Controls.Button)(target));
            this.btnOnlineAlbumAdd.Click += new System.Windows.RoutedEventHandler(this.OnOnlineAlbumAdd);
            return;
            case 35:
            ((System.Windows.Controls.Grid)(target)).DragEnter += new System.Windows.DragEventHandler(this.OnBDJMenuControlArea);
            return;
            case 36:
            this.TitleOfTray = ((System.Windows.Controls.Grid)(target));
            return;
            case 37:
            this.DurationOfTray = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 38:
            this.videoNumStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 39:
            this.VideoNumOfTray = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 40:
            this.VideoTotaltimeOfTray = ((System.Windows.Controls.Label)(target));
            return;
            case 41:
            this.phomeNumStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 42:
            this.ImageNumOfTray = ((System.Windows.Controls.Label)(target));
            return;
            case 43:
            this.TitleOfPlayList = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 44:
            this.EditBoxOfBDJPlayList = ((Bravenia.UI.ResourceLoad.ListAreaTextBox)(target));
            ((System.Windows.Controls.Primitives.TextBoxBase)(this.EditBoxOfBDJPlayList)).TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.OnListAreaEditBoxChanged);
            ((System.Windows.UIElement)(this.EditBoxOfBDJPlayList)).LostFocus += new System.Windows.RoutedEventHandler(this.OnListAreaEditBoxLostFocus);
            ((System.Windows.UIElement)(this.EditBoxOfBDJPlayList)).GotFocus += new System.Windows.RoutedEventHandler(this.OnListAreaEditBoxGotFocus);
            ((System.Windows.UIElement)(this.EditBoxOfBDJPlayList)).KeyDown += new System.Windows.Input.KeyEventHandler(this.OnListAreaEditBoxKeyDown);
            return;
            case 45:
            this.sortStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 46:
            ((System.Windows.Controls.Label)(target)).AddHandler(System.Windows.Input.AccessKeyManager.AccessKeyPressedEvent, new System.Windows.Input.AccessKeyPressedEventHandler(this.OnAccessKeyPressedSortLable));
            return;
            case 47:
            this.SortComboBox = ((Bravenia.UI.ctdeControl.SortComboBox)(target));
            return;
            case 48:
            this.SortMenu = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 49:
            this.SortByTakenTime = ((System.Windows.Controls.ComboBoxItem)(target));
            this.SortByTakenTime.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnSortByTakenTime);
            this.SortByTakenTime.PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(this.OnPreviewMouseUpSortComboBox);
            this.SortByTakenTime.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.OnPreKeyDownSortByTakenTime);
            return;
            case 50:
            this.SortByUpdateTime = ((System.Windows.Controls.ComboBoxItem)(target));
            this.SortByUpdateTime.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnSortByUpdateTime);
            this.SortByUpdateTime.PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(this.OnPreviewMouseUpSortComboBox);
            this.SortByUpdateTime.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.OnPreKeyDownSortByUpdateTime);
            return;
            case 51:
            this.ImageNumOfOnlineAlbum = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 52:
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.OnClickToLivePage);
            return;
            case 53:
            ((System.Windows.Controls.Grid)(target)).DragEnter += new System.Windows.DragEventHandler(this.OnBDJMenuControlArea);
            return;
            case 54:
            this.PlayListPlay = ((System.Windows.Controls.Button)(target));
            this.PlayListPlay.Click += new System.Windows.RoutedEventHandler(this.OnPlayListPlay);
            return;
            case 55:
            this.btnDeleteContent = ((System.Windows.Controls.Button)(target));
            this.btnDeleteContent.Click += new System.Windows.RoutedEventHandler(this.OnClickDeleteContent);
            return;
            case 56:
            this.toolTip_btnDelete = ((System.Windows.Controls.ToolTip)(target));
            return;
            case 57:
            this.delete_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 58:
            this.delete_disable_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 59:
            this.btnPlayContent = ((System.Windows.Controls.Button)(target));
            this.btnPlayContent.Click += new System.Windows.RoutedEventHandler(this.OnClickPlayContent);
            return;
            case 60:
            this.preview_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 61:
            this.preview_disable_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 62:
            this.btnRotateLeft = ((System.Windows.Controls.Button)(target));
            this.btnRotateLeft.Click += new System.Windows.RoutedEventHandler(this.OnClickRotateLeft);
            return;
            case 63:
            this.rotateleft_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 64:
            this.rotateleft_disable_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 65:
            this.btnRotateRight = ((System.Windows.Controls.Button)(target));
            this.btnRotateRight.Click += new System.Windows.RoutedEventHandler(this.OnClickRotateRight);
            return;
            case 66:
            this.rotateright_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 67:
            this.rotateright_disable_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 68:
            this.btnVideoEdit = ((System.Windows.Controls.Button)(target));
            this.btnVideoEdit.Click += new System.Windows.RoutedEventHandler(this.OnClickEditVideo);
            return;
            case 69:
            this.editvideo_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 70:
            this.editvideo_disable_icon = ((System.Windows.Controls.Image)(target));
            return;
            case 71:
            this.btnThumbnailView = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            this.btnThumbnailView.Click += new System.Windows.RoutedEventHandler(this.btnThumbnailView_Click);
            return;
            case 72:
            this.btnListView = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            this.btnListView.Click += new System.Windows.RoutedEventHandler(this.btnDetailsView_Click);
            return;
            case 73:
            this.ZoomSlider = ((System.Windows.Controls.Slider)(target));
            this.ZoomSlider.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.MouseWheelRollOnSliderbar);
            return;
            case 74:
            this.lstImageView = ((Bravenia.UI.Base.MaterialListView)(target));
            this.lstImageView.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new System.Windows.RoutedEventHandler(this.GridViewColumnHeaderClickedHandler));
            return;
            case 76:
            this.noContentTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 77:
            this.borderNoContent = ((System.Windows.Controls.Border)(target));
            return;
            case 78:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.OnPlaylistAutoAddButtonLeftDown);
            return;
            case 79:
            this.UndoButton = ((System.Windows.Controls.Button)(target));
            this.UndoButton.Click += new System.Windows.RoutedEventHandler(this.OnClickUndo);
            return;
            case 80:
            this.OKButton = ((System.Windows.Controls.Button)(target));
            this.OKButton.Click += new System.Windows.RoutedEventHandler(this.OnClickOKButton);
            return;
            case 81:
            this.DiscSpaceDisplayerBorder = ((System.Windows.Controls.Border)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 12:
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.PreviewMouseWheelEvent, new System.Windows.Input.MouseWheelEventHandler(this.OnPreMouseWheelNaviListBox)));
            break;
            
            case 13:
            ((System.Windows.Controls.StackPanel)(target)).Loaded += new System.Windows.RoutedEventHandler(this.OnItemContainerLoaded);
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.OnPreviewMouseDown);
            ((System.Windows.Controls.StackPanel)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnMouseLeftButtonDown);
            break;
            
            case 16:
            ((System.Windows.Controls.TextBlock)(target)).PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnPreMouseRightDownNaviListBox);
            break;
            
            case 17:
            ((Bravenia.UI.ResourceLoad.PListTextBox)(target)).Loaded += new System.Windows.RoutedEventHandler(this.OnListItemLoaded);
            ((Bravenia.UI.ResourceLoad.PListTextBox)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.OnListItemUnLoaded);
            ((System.Windows.Controls.Primitives.TextBoxBase)(target)).TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.OnPlayListNameChanged);
            ((System.Windows.UIElement)(target)).IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.OnIsVisibleChangedTextEdit);
            ((System.Windows.UIElement)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(this.OnKeyDownTextEdit);
            ((System.Windows.UIElement)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.OnMouseEnterListTextbox);
            ((System.Windows.UIElement)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.OnMouseLeaveListTextbox);
            ((System.Windows.UIElement)(target)).LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(this.LostKeyboardFocusPLTextBox);
            ((System.Windows.UIElement)(target)).PreviewKeyUp += new System.Windows.Input.KeyEventHandler(this.OnTextEditPreviewKeyUp);
            ((System.Windows.UIElement)(target)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.OnTextEditPreviewKeyDown);
            break;
            
            case 18:
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.PreviewMouseLeftButtonDownEvent, new System.Windows.Input.MouseButtonEventHandler(this.MouseLeftButtonDownOnListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.PreviewMouseLeftButtonUpEvent, new System.Windows.Input.MouseButtonEventHandler(this.MouseLeftButtonUpOnListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.PreviewMouseMoveEvent, new System.Windows.Input.MouseEventHandler(this.MouseMoveOnListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.DropEvent, new System.Windows.DragEventHandler(this.OnDropOnListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.DragOverEvent, new System.Windows.DragEventHandler(this.OnDragOverListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.DragLeaveEvent, new System.Windows.DragEventHandler(this.OnDragLeaveListBoxItem)));
            break;
            
            case 19:
            ((System.Windows.Controls.Grid)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.MouseEnterListItem);
            ((System.Windows.Controls.Grid)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.MouseLeaveListItem);
            break;
            
            case 20:
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.PreviewMouseLeftButtonUpEvent, new System.Windows.Input.MouseButtonEventHandler(this.MouseLeftButtonUpOnListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.PreviewMouseLeftButtonDownEvent, new System.Windows.Input.MouseButtonEventHandler(this.MouseLeftButtonDownOnListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.PreviewMouseMoveEvent, new System.Windows.Input.MouseEventHandler(this.MouseMoveOnListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.DropEvent, new System.Windows.DragEventHandler(this.OnDropOnListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.DragOverEvent, new System.Windows.DragEventHandler(this.OnDragOverListBoxItem)));
            ((System.Windows.Style)(target)).Setters.Add(new System.Windows.EventSetter(System.Windows.UIElement.DragLeaveEvent, new System.Windows.DragEventHandler(this.OnDragLeaveListBoxItem)));
            break;
            
            case 21:
            ((System.Windows.Controls.Grid)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.MouseEnterListItem);
            ((System.Windows.Controls.Grid)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.MouseLeaveListItem);
            break;
            
            case 75:
            ((Bravenia.UI.ctdeControl.VirtualizingWrapPanel)(target)).Loaded += new System.Windows.RoutedEventHandler(this.OnItemContainerLoaded);
            ((Bravenia.UI.ctdeControl.VirtualizingWrapPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.OnListviewMouseWheelRoll);
            ((Bravenia.UI.ctdeControl.VirtualizingWrapPanel)(target)).SizeChanged += new System.Windows.SizeChangedEventHandler(this.OnWrapPanelSizeChanged);
            break;
            }
        }
    }
}
