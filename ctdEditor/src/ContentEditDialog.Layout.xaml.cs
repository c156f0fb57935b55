/*
 * Splits deletion of playlist contents into removing items from one playlist and deleting their
 * media source, blocks input and closing while the dialog is disabled, counts HDMV chapters, and
 * builds the window's controls, templates and handlers in code. InitializeComponent must run
 * first, because the other members read fields it assigns, such as MainGrid. While IsDialogEnable
 * is false, the wait cursor it sets is also what OnClosing checks to refuse closing.
 */
using System;using System.Collections.Generic;using System.Collections.ObjectModel;using System.Collections;using System.ComponentModel;using System.Globalization;using System.Diagnostics;using System.IO;using System.Linq;using System.Text;using System.Windows;using System.Windows.Controls;using System.Windows.Data;using System.Windows.Input;using System.Windows.Media;using System.Windows.Media.Animation;using System.Windows.Media.Imaging;using System.Windows.Navigation;using System.Windows.Shapes;using System.Windows.Interop;
using Bravenia;using Temujin.Model;using Bravenia.UI; using Bravenia.UI.ctdeControl; using Bravenia.UI.ResourceLoad; 
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
	/// <summary>
	/// Interaction logic for ContentEditDialog.xaml
	/// </summary>
	public partial class ContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI
	{
		/// <summary>
		/// Each item whose FileFullPath still appears in some playlist is moved from
		/// tobeDeletedContents into tempDeleteContents; whatever remains is copied into
		/// permanentDeleteContents. The caller's list is changed in place. Both outputs stay null
		/// when nothing falls into them or when there is no current playlist. For example, if item
		/// A is deleted at selected index 2 of the current playlist and A also sits at unselected
		/// index 5, A goes to temp.
		/// </summary>
		private void ContentsDeleteFilter(List<MediaFileProperty> tobeDeletedContents, out List<MediaFileProperty> permanentDeleteContents, out List<MediaFileProperty> tempDeleteContents)
		{
			// 초기화.
			permanentDeleteContents = null;
			tempDeleteContents = null;

			int curIndex = -1;
			List<int> contextMenu_selectedIndex = null;
			List<PlaylistData> allPlaylistData = GetAllPlaylistData(ref curIndex, out contextMenu_selectedIndex);

			if (tobeDeletedContents != null && tobeDeletedContents.Count > 0 && curIndex != -1 && allPlaylistData != null)
			{
				// 다른 플레이리스트에 남아있는지 확인.
				for (int tIndex = tobeDeletedContents.Count - 1; tIndex >= 0; tIndex--)
				{
					MediaFileProperty content = tobeDeletedContents[tIndex];
					bool moveToTemp = false;
					// moveToTemp stops the search at the first playlist that still holds the item.
					for (int pIndex = 0; pIndex < allPlaylistData.Count && moveToTemp == false; pIndex++)
					{
						if (pIndex == curIndex)		// 현재 선택된 플레이리스트는 선택된 컨텐츠 제외.
						{
							for (int cIndex = allPlaylistData[pIndex].ContentsData.Count - 1; cIndex >= 0; cIndex--)
							{
								// Selected positions are the ones being deleted, so they don't
								// count as remaining uses.
								if (contextMenu_selectedIndex.Count > 0 && contextMenu_selectedIndex.Contains(cIndex))
								{
									continue;
								}
								// string.Compare without options is a case-sensitive,
								// culture-aware path match.
								if (string.Compare(allPlaylistData[pIndex].ContentsData[cIndex].FileFullPath, content.FileFullPath) == 0)
								{
									if (tempDeleteContents == null)
									{
										tempDeleteContents = new List<MediaFileProperty>();
									}
									tempDeleteContents.Add(content);
									tobeDeletedContents.Remove(content);
									moveToTemp = true;
									break;
								}
							}
						}
						else
						{
							for (int cIndex = allPlaylistData[pIndex].ContentsData.Count - 1; cIndex >= 0; cIndex--)
							{
								if (string.Compare(allPlaylistData[pIndex].ContentsData[cIndex].FileFullPath, content.FileFullPath) == 0)
								{
									if (tempDeleteContents == null)
									{
										tempDeleteContents = new List<MediaFileProperty>();
									}
									tempDeleteContents.Add(content);
									tobeDeletedContents.Remove(content);
									moveToTemp = true;
									break;
								}
							}
						}
					}
				}

				if(tobeDeletedContents.Count > 0)
				{
					permanentDeleteContents = new List<MediaFileProperty>();
					permanentDeleteContents.AddRange(tobeDeletedContents);
				}
			}
		}
		/// <summary>
		/// Items that are not MediaFileProperty become null entries through the as cast.
		/// </summary>
		private void DoDelete(ArrayList tobeDeletedArraylist, PlaylistData playlistData)
		{
			// Array를 List로 변환.
			List<MediaFileProperty> tobeDeletedList = new List<MediaFileProperty>();
			int i;
			for (i = 0; i < tobeDeletedArraylist.Count; i++)
			{
				tobeDeletedList.Add(tobeDeletedArraylist[i] as MediaFileProperty);
			}

			List<MediaFileProperty> permanentDeleteList;
			List<MediaFileProperty> tempDeleteList;
			ContentsDeleteFilter(tobeDeletedList, out permanentDeleteList, out tempDeleteList);

			if (tempDeleteList != null)
			{
				ArrayList tobeDeletedContentsFile = new ArrayList(tempDeleteList.Count);

				foreach (MediaFileProperty m in tempDeleteList)
					tobeDeletedContentsFile.Add(m);

				// These items are removed only from playlistData, because other entries still use
				// the same file.
				m_editor.DeleteMediaFile(tobeDeletedContentsFile, playlistData);		// 임시 삭제.
			}

			if (permanentDeleteList != null)
			{
				ArrayList tobeDeletedContentsSource;
				tobeDeletedContentsSource = new ArrayList(permanentDeleteList.Count);

				foreach (MediaFileProperty m in permanentDeleteList)
					tobeDeletedContentsSource.Add(m);

				// No playlist refers to these items any more, so their sources are deleted.
				m_editor.DeleteMediaSource(tobeDeletedContentsSource);	//완전 삭제.
			}
		}

		#region Dialog 라이프 사이클 관련
		/// <summary>
		/// Setting this to false shows the wait cursor, turns off drops and stops MainGrid hit
		/// testing, so mouse input is blocked.
		/// </summary>
		public bool IsDialogEnable
		{
			get
			{
				return _isDialogEnable;
			}
			set
			{
				_isDialogEnable = value;

				if (value)
				{
					this.Cursor = System.Windows.Input.Cursors.Arrow;
					this.AllowDrop = true;
					MainGrid.IsHitTestVisible = true;
				}
				else
				{
					this.Cursor = System.Windows.Input.Cursors.Wait;
					this.AllowDrop = false;
					MainGrid.IsHitTestVisible = false;

				}
			}
		}
		private void OnEnableDialogChanged(object obj, bool isDialogEnable)
		{
			IsDialogEnable = isDialogEnable;
		}

		/// <summary>
		/// Hit testing doesn't stop keyboard input, so keys are swallowed here while the dialog is
		/// disabled.
		/// </summary>
		private void OnPreKeyDownMainUI(object sender, KeyEventArgs e)
		{
			if (!IsDialogEnable)
			{
				e.Handled = true;
			}
		}

		private void OnPreKeyUpMainUI(object sender, KeyEventArgs e)
		{
			if (!IsDialogEnable)
			{
				e.Handled = true;
			}
		}
		/// <summary>
		/// Returns 0 when no playlist box has focus, nothing is selected, or the playlist is empty;
		/// otherwise counts chapters in the HDMV format.
		/// </summary>
		private int GetMaxChapterNumberCurPlaylist()
		{
			int iChapterNum = 0;

			PLListBox curFocusedBox = GetCurrentFocusedPlaylistBox();
			PlaylistData curPlaylist = null;

			if (curFocusedBox != null && curFocusedBox.SelectedItems.Count > 0)
			{
				curPlaylist = curFocusedBox.SelectedItem as PlaylistData;
			}

			if (curPlaylist != null && curPlaylist.ContentsData.Count > 0)
			{
				iChapterNum = TemujinBaseUI.GetCurChapterNumberSinglePlaylist(curPlaylist.ContentsData, DISC_FORMAT.HDMV);
			}

			return iChapterNum;
		}
		/// <summary>
		/// Counts chapters across every playlist in the focused box, not just the selected one.
		/// </summary>
		private int GetMaxChapterNumberAllPlaylist()
		{
			int iChapterNum = 0;

			PLListBox curFocusedBox = GetCurrentFocusedPlaylistBox();

			if (curFocusedBox != null)
			{
				List<PlaylistData> allPlaylistData = new List<PlaylistData>();

				foreach (PlaylistData m in curFocusedBox.Items)
				{
					allPlaylistData.Add(m);
				}

				iChapterNum = TemujinBaseUI.GetCurChapterNumberMultiPlaylist(allPlaylistData, DISC_FORMAT.HDMV);
			}

			return iChapterNum;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			if (this.Cursor == System.Windows.Input.Cursors.Wait)
				e.Cancel = true;

			base.OnClosing(e);
		}
		/// <summary>
		/// Unhooks this dialog from the editor, the disc space border and the undo event so they
		/// stop calling into the closed window.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			m_editor.DelFileAddInfoIf(this);
			
			if (DiscSpaceBorder != null)
			{
				DiscSpaceBorder.SizeChanged -= DiscSpaceBorder_SizeChanged;
			}

			m_TemujinBaseUI.IsUndoEnableChangedEvent -= new IsUndoEnableChanged(OnIsUndoEnableChanged);
		}
		#endregion

		#region 화면 구성
		/// <summary>
		/// The styles and templates are built once and shared, so their handlers apply to every
		/// item container they generate. The name box's Loaded handler removes its IsVisibleChanged
		/// handler before adding it again, so an item that loads again isn't subscribed twice.
		/// </summary>
		public void InitializeComponent()
		{
			// 창.
			ContenteditUI = this;
			ContenteditUI.Closing += OnClosingMainWindow;
			ContenteditUI.Activated += OnActivatedMainWindow;
			ContenteditUI.Deactivated += OnDeactivedMainWindow;
			ContenteditUI.Unloaded += OnUnLoaded;
			ContenteditUI.Loaded += OnLoaded;
			ContenteditUI.SizeChanged += OnSizeChangedMainWindow;

			// 명령.
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, new ExecutedRoutedEventHandler(OnClickUndo)));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, new ExecutedRoutedEventHandler(OnClickRedo)));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, new ExecutedRoutedEventHandler(OnClickCut)));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, new ExecutedRoutedEventHandler(OnClickCopy)));
			CommandBindings.Add(new CommandBinding(new RoutedCommand("Set3D", typeof(ContentEditDialog)), new ExecutedRoutedEventHandler(OnClickSet3D)));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, new ExecutedRoutedEventHandler(OnClickPaste)));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, new ExecutedRoutedEventHandler(OnClickSelectAll)));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, new ExecutedRoutedEventHandler(OnPressDeleteAccessKey)));
			CommandBindings.Add(new CommandBinding(new RoutedCommand("RenamePlaylistItem", typeof(ContentEditDialog)), new ExecutedRoutedEventHandler(RenamePlaylistItem)));
			CommandBindings.Add(new CommandBinding(new RoutedCommand("RotateClockwise", typeof(ContentEditDialog)), new ExecutedRoutedEventHandler(OnRotateClockwise)));
			CommandBindings.Add(new CommandBinding(new RoutedCommand("RotateCounterClockwise", typeof(ContentEditDialog)), new ExecutedRoutedEventHandler(OnRotateCounterClockwise)));

			// 플레이리스트 리스트박스 스타일.
			Style naviListBoxStyle = new Style(typeof(ListBox));
			naviListBoxStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseWheelEvent, new MouseWheelEventHandler(OnPreMouseWheelNaviListBox)));

			FrameworkElementFactory playlistPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
			playlistPanelFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnItemContainerLoaded));
			playlistPanelFactory.AddHandler(UIElement.PreviewMouseDownEvent, new MouseButtonEventHandler(OnPreviewMouseDown));
			playlistPanelFactory.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown));
			ItemsPanelTemplate playlistPanelTemplate = new ItemsPanelTemplate(playlistPanelFactory);

			// 플레이리스트 항목 템플릿.
			FrameworkElementFactory playlistItemFactory = new FrameworkElementFactory(typeof(Grid));
			FrameworkElementFactory playlistNameBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
			playlistNameBlockFactory.AddHandler(UIElement.PreviewMouseRightButtonDownEvent, new MouseButtonEventHandler(OnPreMouseRightDownNaviListBox));
			playlistItemFactory.AppendChild(playlistNameBlockFactory);

			FrameworkElementFactory playlistNameTextFactory = new FrameworkElementFactory(typeof(PListTextBox));
			playlistNameTextFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnListItemLoaded));
			playlistNameTextFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(delegate(object sender, RoutedEventArgs e)
			{
				UIElement nameText = (UIElement)sender;
				nameText.IsVisibleChanged -= OnIsVisibleChangedPLNameText;
				nameText.IsVisibleChanged += OnIsVisibleChangedPLNameText;
			}));
			playlistNameTextFactory.AddHandler(FrameworkElement.UnloadedEvent, new RoutedEventHandler(OnListItemUnLoaded));
			playlistNameTextFactory.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnPlayListNameChanged));
			playlistNameTextFactory.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnKeyDownTextEdit));
			playlistNameTextFactory.AddHandler(UIElement.MouseEnterEvent, new MouseEventHandler(OnMouseEnterListTextbox));
			playlistNameTextFactory.AddHandler(UIElement.MouseLeaveEvent, new MouseEventHandler(OnMouseLeaveListTextbox));
			playlistNameTextFactory.AddHandler(UIElement.LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(LostKeyboardFocusPLTextBox));
			playlistNameTextFactory.AddHandler(UIElement.PreviewKeyUpEvent, new KeyEventHandler(OnTextEditPreviewKeyUp));
			playlistNameTextFactory.AddHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnTextEditPreviewKeyDown));
			playlistItemFactory.AppendChild(playlistNameTextFactory);

			DataTemplate playlistItemTemplate = new DataTemplate(typeof(PlaylistData));
			playlistItemTemplate.VisualTree = playlistItemFactory;

			// 컨텐츠 항목 스타일.
			Style contentItemStyle = new Style(typeof(ListBoxItem));
			contentItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(MouseLeftButtonDownOnListBoxItem)));
			contentItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(MouseLeftButtonUpOnListBoxItem)));
			contentItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseMoveEvent, new MouseEventHandler(MouseMoveOnListBoxItem)));
			contentItemStyle.Setters.Add(new EventSetter(UIElement.DropEvent, new DragEventHandler(OnDropOnListBoxItem)));
			contentItemStyle.Setters.Add(new EventSetter(UIElement.DragOverEvent, new DragEventHandler(OnDragOverListBoxItem)));
			contentItemStyle.Setters.Add(new EventSetter(UIElement.DragLeaveEvent, new DragEventHandler(OnDragLeaveListBoxItem)));

			FrameworkElementFactory contentItemFactory = new FrameworkElementFactory(typeof(Grid));
			contentItemFactory.AddHandler(UIElement.MouseEnterEvent, new MouseEventHandler(MouseEnterListItem));
			contentItemFactory.AddHandler(UIElement.MouseLeaveEvent, new MouseEventHandler(MouseLeaveListItem));
			DataTemplate contentItemTemplate = new DataTemplate();
			contentItemTemplate.VisualTree = contentItemFactory;

			FrameworkElementFactory contentPanelFactory = new FrameworkElementFactory(typeof(VirtualizingWrapPanel));
			contentPanelFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnItemContainerLoaded));
			contentPanelFactory.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnListviewMouseWheelRoll));
			contentPanelFactory.AddHandler(FrameworkElement.SizeChangedEvent, new SizeChangedEventHandler(OnWrapPanelSizeChanged));
			ItemsPanelTemplate contentPanelTemplate = new ItemsPanelTemplate(contentPanelFactory);

			// 메인 영역.
			MainGrid = new Grid();
			MainGrid.Drop += OnFileDropOnDragArea;
			MainGrid.DragOver += OnFileDragOverToDragArea;
			MainGrid.PreviewDragEnter += OnDragEnterDragArea;
			MainGrid.PreviewDragLeave += OnDragLeaveDragArea;
			MainGrid.MouseMove += MouseMoveOnEditUIPage;
			MainGrid.MouseEnter += OnMouseEnterEditUIPage;
			MainGrid.PreviewMouseLeftButtonDown += OnMouseLeftButtonDownMainUI;
			MainGrid.PreviewMouseRightButtonDown += OnPreMouseRightButtonDownMainUI;
			MainGrid.PreviewMouseRightButtonUp += OnPreMouseRightButtonUpMainUI;
			MainGrid.PreviewKeyDown += OnPreKeyDownMainUI;
			MainGrid.PreviewKeyUp += OnPreKeyUpMainUI;
			Content = MainGrid;

			gridTest = new Grid();
			gridTest.PreviewMouseMove += OnMouseMove;
			gridTest.DragEnter += OnContenEditBase;
			MainGrid.Children.Add(gridTest);

			colLeft = new ColumnDefinition();
			gridTest.ColumnDefinitions.Add(colLeft);
			gridTest.ColumnDefinitions.Add(new ColumnDefinition());

			// 플레이리스트 영역.
			rctPlayListArea = new Rectangle();
			gridTest.Children.Add(rctPlayListArea);

			PlaylistArea = new Grid();
			PlaylistArea.DragEnter += OnLeftMenuControlArea;
			gridTest.Children.Add(PlaylistArea);

			PlaylistScrollViewer = new ScrollViewer();
			PlaylistArea.Children.Add(PlaylistScrollViewer);

			StackPanel playlistPanel = new StackPanel();
			PlaylistScrollViewer.Content = playlistPanel;

			VideoListToggleBtn = new ToggleButton();
			VideoListToggleBtn.PreviewKeyDown += OnPreviewKeyDownVideoPlaylistTogBtn;
			playlistPanel.Children.Add(VideoListToggleBtn);

			VideolstGroup = new PLListBox();
			VideolstGroup.Style = naviListBoxStyle;
			VideolstGroup.ItemsPanel = playlistPanelTemplate;
			VideolstGroup.ItemTemplate = playlistItemTemplate;
			VideolstGroup.PreviewMouseLeftButtonDown += PreLeftDownOnListBox;
			VideolstGroup.MouseLeftButtonUp += MouseLeftButtonUpOnListbox;
			VideolstGroup.SelectionChanged += OnSelectionChanged;
			VideolstGroup.MouseEnter += OnMouseEnterVideoListBox;
			VideolstGroup.MouseLeave += OnMouseLeaveVideoListBox;
			RenameVideoPlaylist = new MenuItem();
			RenameVideoPlaylist.Click += OnmiModify_Click;
			DeleteVideoPlaylist = new MenuItem();
			DeleteVideoPlaylist.Click += OnmiDelete_Click;
			ContextMenu videoPlaylistMenu = new ContextMenu();
			videoPlaylistMenu.Items.Add(RenameVideoPlaylist);
			videoPlaylistMenu.Items.Add(DeleteVideoPlaylist);
			VideolstGroup.ContextMenu = videoPlaylistMenu;
			playlistPanel.Children.Add(VideolstGroup);

			VideoAdd = new Button();
			VideoAdd.Click += OnVideoPlayListAdd;
			VideoAdd.GotKeyboardFocus += OnGotKeyboardFocusVideoAdd;
			playlistPanel.Children.Add(VideoAdd);

			PictureListToggleBtn = new ToggleButton();
			PictureListToggleBtn.PreviewKeyDown += OnPreviewKeyDownPhotoPlaylistTogBtn;
			playlistPanel.Children.Add(PictureListToggleBtn);

			PicturelstGroup = new PLListBox();
			PicturelstGroup.Style = naviListBoxStyle;
			PicturelstGroup.ItemsPanel = playlistPanelTemplate;
			PicturelstGroup.ItemTemplate = playlistItemTemplate;
			PicturelstGroup.PreviewMouseLeftButtonDown += PreLeftDownOnListBox;
			PicturelstGroup.MouseLeftButtonUp += MouseLeftButtonUpOnListbox;
			PicturelstGroup.SelectionChanged += OnSelectionChanged;
			PicturelstGroup.MouseEnter += OnMouseEnterPictureListBox;
			PicturelstGroup.MouseLeave += OnMouseLeavePictureListBox;
			RenamePicturePlaylist = new MenuItem();
			RenamePicturePlaylist.Click += OnmiModify_Click;
			DeletePicturePlaylist = new MenuItem();
			DeletePicturePlaylist.Click += OnmiDelete_Click;
			ContextMenu picturePlaylistMenu = new ContextMenu();
			picturePlaylistMenu.Items.Add(RenamePicturePlaylist);
			picturePlaylistMenu.Items.Add(DeletePicturePlaylist);
			PicturelstGroup.ContextMenu = picturePlaylistMenu;
			playlistPanel.Children.Add(PicturelstGroup);

			PictureAdd = new Button();
			PictureAdd.Click += OnPicturePlayListAdd;
			PictureAdd.GotKeyboardFocus += OnGotKeyboardFocusPictureAdd;
			playlistPanel.Children.Add(PictureAdd);

			PictureAutoAdd = new Button();
			PictureAutoAdd.Click += OnClickAutoCreateStillPlaylist;
			playlistPanel.Children.Add(PictureAutoAdd);

			// 컨텐츠 영역.
			DockPanel contentArea = new DockPanel();
			Grid.SetColumn(contentArea, 1);
			gridTest.Children.Add(contentArea);

			top_menu = new Grid();
			top_menu.MouseLeftButtonDown += OnTrayClick;
			top_menu.MouseEnter += OnMouseEnterTray;
			top_menu.MouseLeave += OnMouseLeaveTray;
			top_menu.MouseLeftButtonUp += OnMouseLeftUpTray;
			DockPanel.SetDock(top_menu, Dock.Top);
			contentArea.Children.Add(top_menu);

			TrayStyle = new Grid();
			top_menu.Children.Add(TrayStyle);

			Grid trayInfoArea = new Grid();
			trayInfoArea.DragEnter += OnMenuControlArea;
			top_menu.Children.Add(trayInfoArea);

			StackPanel trayInfoPanel = new StackPanel();
			trayInfoArea.Children.Add(trayInfoPanel);

			TitleOfTray = new StackPanel();
			trayInfoPanel.Children.Add(TitleOfTray);

			DurationOfTray = new StackPanel();
			DurationOfTray.Orientation = Orientation.Horizontal;
			VideoNumOfTray = new Label();
			DurationOfTray.Children.Add(VideoNumOfTray);
			VideoTotaltimeOfTray = new Label();
			DurationOfTray.Children.Add(VideoTotaltimeOfTray);
			ImageNumOfTray = new Label();
			DurationOfTray.Children.Add(ImageNumOfTray);
			trayInfoPanel.Children.Add(DurationOfTray);

			TitleOfHDMVPlayList = new DockPanel();
			EditBoxOfHDMVPlayList = new ListAreaTextBox();
			EditBoxOfHDMVPlayList.TextChanged += OnListAreaEditBoxChanged;
			EditBoxOfHDMVPlayList.KeyDown += OnListAreaEditBoxKeyDown;
			EditBoxOfHDMVPlayList.LostFocus += OnListAreaEditBoxLostFocus;
			EditBoxOfHDMVPlayList.GotFocus += OnListAreaEditBoxGotFocus;
			TitleOfHDMVPlayList.Children.Add(EditBoxOfHDMVPlayList);
			trayInfoPanel.Children.Add(TitleOfHDMVPlayList);

			DurationOfHDMV_Video = new StackPanel();
			DurationOfHDMV_Video.Orientation = Orientation.Horizontal;
			VideoNumOfHDMV_Video = new Label();
			DurationOfHDMV_Video.Children.Add(VideoNumOfHDMV_Video);
			TotaltimeOfHDMV_Video = new Label();
			DurationOfHDMV_Video.Children.Add(TotaltimeOfHDMV_Video);
			trayInfoPanel.Children.Add(DurationOfHDMV_Video);

			DurationOfHDMV_Picture = new StackPanel();
			DurationOfHDMV_Picture.Orientation = Orientation.Horizontal;
			ImageNumOfHDMV_Picture = new Label();
			DurationOfHDMV_Picture.Children.Add(ImageNumOfHDMV_Picture);
			trayInfoPanel.Children.Add(DurationOfHDMV_Picture);

			// 정렬.
			sortStackPanel = new StackPanel();
			sortStackPanel.Orientation = Orientation.Horizontal;
			DockPanel.SetDock(sortStackPanel, Dock.Top);
			contentArea.Children.Add(sortStackPanel);

			SortComboBox = new Bravenia.UI.ctdeControl.SortComboBox();

			Label sortLabel = new Label();
			sortLabel.Target = SortComboBox;
			sortLabel.AddHandler(AccessKeyManager.AccessKeyPressedEvent, new AccessKeyPressedEventHandler(OnAccessKeyPressedSortLable));
			sortStackPanel.Children.Add(sortLabel);

			SortMenu = new ComboBoxItem();
			SortComboBox.Items.Add(SortMenu);

			SortByTakenTime = new ComboBoxItem();
			SortByTakenTime.PreviewMouseLeftButtonDown += OnSortByTakenTime;
			SortByTakenTime.PreviewMouseUp += OnPreviewMouseUpSortComboBox;
			SortByTakenTime.PreviewKeyDown += OnPreKeyDownSortByTakenTime;
			SortComboBox.Items.Add(SortByTakenTime);

			SortByUpdateTime = new ComboBoxItem();
			SortByUpdateTime.PreviewMouseLeftButtonDown += OnSortByUpdateTime;
			SortByUpdateTime.PreviewMouseUp += OnPreviewMouseUpSortComboBox;
			SortByUpdateTime.PreviewKeyDown += OnPreKeyDownSortByUpdateTime;
			SortComboBox.Items.Add(SortByUpdateTime);
			sortStackPanel.Children.Add(SortComboBox);

			// 도구 모음.
			Grid toolArea = new Grid();
			toolArea.DragEnter += OnMenuControlArea;
			DockPanel.SetDock(toolArea, Dock.Top);
			contentArea.Children.Add(toolArea);

			StackPanel toolPanel = new StackPanel();
			toolPanel.Orientation = Orientation.Horizontal;
			toolArea.Children.Add(toolPanel);

			PlayListPlay = new Button();
			PlayListPlay.Click += OnPlayListPlay;
			toolPanel.Children.Add(PlayListPlay);

			btnDeleteContent = new Button();
			btnDeleteContent.Click += OnClickDeleteContent;
			toolTip_btnDelete = new ToolTip();
			btnDeleteContent.ToolTip = toolTip_btnDelete;
			Grid deleteIconGrid = new Grid();
			delete_icon = new Image();
			deleteIconGrid.Children.Add(delete_icon);
			delete_disable_icon = new Image();
			deleteIconGrid.Children.Add(delete_disable_icon);
			btnDeleteContent.Content = deleteIconGrid;
			toolPanel.Children.Add(btnDeleteContent);

			btnPlayContent = new Button();
			btnPlayContent.Click += OnClickPlayContent;
			Grid previewIconGrid = new Grid();
			preview_icon = new Image();
			previewIconGrid.Children.Add(preview_icon);
			preview_disable_icon = new Image();
			previewIconGrid.Children.Add(preview_disable_icon);
			btnPlayContent.Content = previewIconGrid;
			toolPanel.Children.Add(btnPlayContent);

			btnRotateLeft = new Button();
			btnRotateLeft.Click += OnClickRotateLeft;
			Grid rotateLeftIconGrid = new Grid();
			rotateleft_icon = new Image();
			rotateLeftIconGrid.Children.Add(rotateleft_icon);
			rotateleft_disable_icon = new Image();
			rotateLeftIconGrid.Children.Add(rotateleft_disable_icon);
			btnRotateLeft.Content = rotateLeftIconGrid;
			toolPanel.Children.Add(btnRotateLeft);

			btnRotateRight = new Button();
			btnRotateRight.Click += OnClickRotateRight;
			Grid rotateRightIconGrid = new Grid();
			rotateright_icon = new Image();
			rotateRightIconGrid.Children.Add(rotateright_icon);
			rotateright_disable_icon = new Image();
			rotateRightIconGrid.Children.Add(rotateright_disable_icon);
			btnRotateRight.Content = rotateRightIconGrid;
			toolPanel.Children.Add(btnRotateRight);

			btnVideoEdit = new Button();
			btnVideoEdit.Click += OnClickEditVideo;
			Grid editVideoIconGrid = new Grid();
			editvideo_icon = new Image();
			editVideoIconGrid.Children.Add(editvideo_icon);
			editvideo_disable_icon = new Image();
			editVideoIconGrid.Children.Add(editvideo_disable_icon);
			btnVideoEdit.Content = editVideoIconGrid;
			toolPanel.Children.Add(btnVideoEdit);

			btnThumbnailView = new ToggleButton();
			btnThumbnailView.Click += btnThumbnailView_Click;
			toolPanel.Children.Add(btnThumbnailView);

			btnListView = new ToggleButton();
			btnListView.Click += btnDetailsView_Click;
			toolPanel.Children.Add(btnListView);

			ZoomSlider = new Slider();
			ZoomSlider.MouseWheel += MouseWheelRollOnSliderbar;
			toolPanel.Children.Add(ZoomSlider);

			// 하단 버튼.
			StackPanel bottomPanel = new StackPanel();
			bottomPanel.Orientation = Orientation.Horizontal;
			DockPanel.SetDock(bottomPanel, Dock.Bottom);
			contentArea.Children.Add(bottomPanel);

			Button playlistAutoAddButton = new Button();
			playlistAutoAddButton.Click += OnPlaylistAutoAddButtonLeftDown;
			bottomPanel.Children.Add(playlistAutoAddButton);

			UndoButton = new Button();
			UndoButton.Click += OnClickUndo;
			bottomPanel.Children.Add(UndoButton);

			OKButton = new Button();
			OKButton.Click += OnClickOKButton;
			bottomPanel.Children.Add(OKButton);

			DiscSpaceDisplayerBorder = new Border();
			bottomPanel.Children.Add(DiscSpaceDisplayerBorder);

			// 컨텐츠 목록.
			Grid contentListArea = new Grid();
			contentArea.Children.Add(contentListArea);

			lstImageView = new MaterialListView();
			lstImageView.ItemContainerStyle = contentItemStyle;
			lstImageView.ItemTemplate = contentItemTemplate;
			lstImageView.ItemsPanel = contentPanelTemplate;
			lstImageView.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClickedHandler));
			contentListArea.Children.Add(lstImageView);

			noContentTextBlock = new TextBlock();
			contentListArea.Children.Add(noContentTextBlock);
		}
		#endregion
	}
}
