/*
 * Implements the body of a music picker with two tabs: a channel tab (CDC), where a channel tree
 * fills a music ListView, and a folder tab (OFD), where a hosted file tree and file list come from
 * a file-open manager. Selection events are debounced through four timer controls before they
 * update the play control or start a search, and tab, channel, directory and decide actions are
 * sent out as commands through MusicBoxDispatcher. Commands raised elsewhere come back through
 * HookCommandMessage. Audio-load and search callbacks can arrive on worker threads; they are
 * marshalled onto the UI thread, where they fill or filter MusicCollection. The flags
 * m_IsCancelLoadMusic and m_IsSearchCancel are the shared state through which the UI side tells
 * the workers to stop. The file-open manager is created when the body is loaded and disposed when
 * it is unloaded.
 */
namespace Bravenia.UI.MusicBox {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.AccessControl;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Lanletec.DataSource.MusicData;
    using Lanletec.FileSelect;
    using Lanletec.MusicAccessFacade;
    using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
    using GridViewSortMode = Bravenia.UI.ResourceLoad.GridViewSortMode;

    public partial class MusicBoxBody : Grid, IBodyPart, IMusicBoxDispatcherTarget, IChannelFileSearchCallBack, IAudioLoadTrack
    {
        /// <summary>
        /// Static, so one command object is shared by every MusicBoxBody instance.
        /// </summary>
        public static RoutedCommand m_AccessKey_HelpButton = new RoutedCommand();
        /// <summary>
        /// Subtracted from the window width in MusicBox_SizeChanged to get the width left over for
        /// the two columns.
        /// </summary>
        const double FRAMEWIDTH = 16.0;
        /// <summary>
        /// StringLoader key for the message shown when changing to a folder path fails; the loaded
        /// text is used as a format string with the path as its first argument.
        /// </summary>
        const string BGM_ERR_01_ADDRESS = "BGM_Err_01_Address";
        /// <summary>
        /// Last accepted channel index. It is restored when the channel tree reports no selection,
        /// and stays -1 until a channel change is accepted.
        /// </summary>
        int m_prevChannelIndex = -1;
        /// <summary>
        /// Last tab index handled by OnTabSelectionChanged, so a selection event for the same tab
        /// does not dispatch ChangeTabCommand again.
        /// </summary>
        int m_prevMusicTabIndex = -1;
        /// <summary>
        /// Index of the last selected ListView row; reset to -1 when the channel changes or when a
        /// search hides the selected row.
        /// </summary>
        int m_prevMusicIndex = -1;
        /// <summary>
        /// Created once by EnsureShell during Loaded and supplies the hosted FileTree and FileList.
        /// It is null before that, which is why several handlers test it first.
        /// </summary>
        ICFileOpenManager m_fileOpenMgr = null;
        const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        /// <summary>
        /// Help topic id passed to StringLoader.ShowHelpDocument by OnHelp.
        /// </summary>
        const string IDH_SLIDESHOW = "044";
        /// <summary>
        /// Set on channel change and on unload. The worker side of LoadEvent_OnLoading copies it
        /// into Param.Cancel, and the UI side checks it again before adding an item;
        /// LoadEvent_OnLoadStart clears it.
        /// </summary>
        bool m_IsCancelLoadMusic = false;
        /// <summary>
        /// Set before a new search or a channel change and cleared by OnStartItemMatching;
        /// OnItemMatching copies it into param.IsCancel on the worker thread.
        /// </summary>
        bool m_IsSearchCancel = false;
        /// <summary>
        /// Set when the code puts the previous channel back after the selection was cleared.
        /// Restoring SelectedIndex raises the change again, and this flag makes the next handler
        /// run return early once.
        /// </summary>
        bool m_IsChannelSelectedNone = false;
        /// <summary>
        /// True from OnKeyDown until OnKeyUp; while it is true, FileList_SelectionChanged does not
        /// switch to the wait cursor.
        /// </summary>
        bool m_IsSelectKeyDown = false;
        /// <summary>
        /// Four debounce timers created in the constructor with a 500 ms interval. Each triggering
        /// event stores the latest arguments in Args, then calls Stop and Start.
        /// </summary>
        IMusicBoxTimerControl m_timerSelectedItemControl;
        IMusicBoxTimerControl m_channelSelectedItemControl;
        IMusicBoxTimerControl m_tabChangeItemControl;
        IMusicBoxTimerControl m_searchItemControl;
        /// <summary>
        /// Created on the first search tick and reused afterwards. LoadEvent_OnLoading also reads
        /// its SearchStrategy and SearchKey to mark items that arrive after a search has started.
        /// </summary>
        IChannelFileSearch m_channelFileSearch;
        /// <summary>
        /// Panel captured in OnItemContainerLoaded; the selection adorner is drawn over it.
        /// </summary>
        Panel m_WrapPanel;
        /// <summary>
        /// Null until OnItemContainerLoaded runs; OnPreviewMouseDown and OnMouseLeftButtonDown use
        /// it.
        /// </summary>
        ListViewAdorner m_Adorner;
        /// <summary>
        /// Emptied and refilled by the load callbacks and by LoadChannelForListView; exposed
        /// through the MusicCollection property.
        /// </summary>
        MusicBoxDataItemCollection m_MusicCollection = new MusicBoxDataItemCollection();
        /// <summary>
        /// Created on first access by the LoadEvent getter.
        /// </summary>
        AudioLoadHandler m_LoadEvent = null;
        /// <summary>
        /// Native wait-event handle created through CAudioLoadTrack by the WaitEvent getter;
        /// IntPtr.Zero means it has not been created yet.
        /// </summary>
        IntPtr m_waitEvent = IntPtr.Zero;
        /// <summary>
        /// Remembered left-column width, reapplied on window resize. It starts at 278, the same
        /// value OnDragDelta sets as LeftViewer.MinWidth.
        /// </summary>
        double m_leftWidth = 278.0;

        public MusicBoxBody()
        {
            InitializeComponent();
            // Pairs with UnRegisterDispatcherTarget in MusicBoxBody_Unloaded; after registration
            // this body receives HookCommandMessage calls.
            MusicBoxDispatcher.RegisterDispatcherTarget(this);

            this.lsvMusic.ContainerItemMouseDoubleClicked += new RoutedEventHandler(lsvMusic_ContainerItemMouseDoubleClicked);
            this.Loaded += new RoutedEventHandler(MusicBoxBody_Loaded);

            this.Unloaded += new RoutedEventHandler(MusicBoxBody_Unloaded);

            // The first read of LoadEvent creates m_LoadEvent, so all three subscriptions go to
            // the same handler object.
            LoadEvent.OnLoading += new AudioLoadingHandler(LoadEvent_OnLoading);
            LoadEvent.OnLoadStart += new AudioLoadStartHandler(LoadEvent_OnLoadStart);
            LoadEvent.OnLoadEnd += new AudioLoadEndHandler(LoadEvent_OnLoadEnd);
            m_timerSelectedItemControl = new MusicBoxTimerControl(TimeSpan.FromMilliseconds(500), DispatcherPriority.ApplicationIdle, null);
            m_timerSelectedItemControl.TimerTick += new TimerTickEventHandler(m_timerControl_TimerTick);
            m_channelSelectedItemControl = new MusicBoxTimerControl(TimeSpan.FromMilliseconds(500), DispatcherPriority.ApplicationIdle, null);
            m_channelSelectedItemControl.TimerTick += new TimerTickEventHandler(m_channelSelectedItemControl_TimerTick);
            m_tabChangeItemControl = new MusicBoxTimerControl(TimeSpan.FromMilliseconds(500), DispatcherPriority.ApplicationIdle, null);
            m_tabChangeItemControl.TimerTick += new TimerTickEventHandler(m_tabChangeItemControl_TimerTick);
            // Unlike the other three timers, the search timer runs at Send priority instead of
            // ApplicationIdle.
            m_searchItemControl = new MusicBoxTimerControl(TimeSpan.FromMilliseconds(500), DispatcherPriority.Send, null);
            m_searchItemControl.TimerTick += new TimerTickEventHandler(m_searchItemControl_TimerTick);
        }

        /// <summary>
        /// Ctrl+A in the hosted file list selects every entry through the manager, and any
        /// exception from the manager is ignored. Unlike fileTree_KeyDown, this handler leaves
        /// e.Handled unset.
        /// </summary>
        private void fileList_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.A == e.Key) {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                    try {
                        this.m_fileOpenMgr.SelectAll();
                    } catch { }
                }
            }
        }

        /// <summary>
        /// Splitter drag. When the drag is smaller than the current left width, the new width is
        /// the current width plus the change, capped at 480. A larger drag to the right is capped
        /// at 480, and a larger drag to the left snaps to MinWidth. Example: width 300 with +250
        /// gives 550, which is stored as 480; width 300 with -350 falls into the else branch and
        /// drops to MinWidth.
        /// </summary>
        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (Math.Abs(e.HorizontalChange) < (double)LeftViewer.ActualWidth) {
                if (LeftViewer.ActualWidth + e.HorizontalChange < 480) {
                    LeftViewer.Width = new GridLength(LeftViewer.ActualWidth + e.HorizontalChange);
                } else {
                    LeftViewer.Width = new GridLength(480);
                }
            } else {
                if (e.HorizontalChange >= 0) {
                    if (LeftViewer.ActualWidth + e.HorizontalChange < 480) {
                        LeftViewer.Width = new GridLength(LeftViewer.ActualWidth + e.HorizontalChange);
                    } else {
                        LeftViewer.Width = new GridLength(480);
                    }
                } else {
                    LeftViewer.Width = new GridLength(LeftViewer.MinWidth);
                }
            }

            // The right column takes whatever width remains.
            RightViewer.Width = new GridLength(1, GridUnitType.Star);

            // Forces a layout pass so that the ActualWidth read below reflects the width just set.
            UpdateLayout();
            
            LeftViewer.MinWidth = 278;
            RightViewer.MinWidth = 280;

            // The right column may not grow so far that the left one falls below its 278 minimum.
            RightViewer.MaxWidth = this.ActualWidth - LeftViewer.MinWidth;
            LeftViewer.MaxWidth = 480;

            // Saved so that MusicBox_SizeChanged can restore this width later.
            m_leftWidth = LeftViewer.ActualWidth;

            // The tab header's maximum animation width and the selected tab's width move by the
            // same delta as the splitter. Only the selected tab is resized.
            MusicBoxTabItem.AnimationMaxWidth += e.HorizontalChange;
            MusicBoxTabItem selectedItem = this.channelTab.IsSelected ? this.channelTab : this.fileTab;
            MusicBoxTabItem.ChangeTabItemWidth(selectedItem.Width + e.HorizontalChange, selectedItem);
        }
        /// <summary>
        /// Runs 500 ms after OnHeaderChannelFileSearch. Args[0] holds the search key, and a null
        /// key does nothing. The search always matches on all properties over the current
        /// MusicCollection and reports back to this body's IChannelFileSearchCallBack methods.
        /// </summary>
        void m_searchItemControl_TimerTick(object sender, TimerTickEventArgs e)
        {
            string searchKey = (string)e.Args[0];

            if (searchKey == null) {
                return;
            }

            // A search that is still running reads this flag in OnItemMatching and is told to
            // cancel until the new search calls OnStartItemMatching.
            m_IsSearchCancel = true;
          
            if (m_channelFileSearch == null) {
                m_channelFileSearch = new ChannelFileSearch();
            }

            m_channelFileSearch.SearchCollection = this.MusicCollection;
            m_channelFileSearch.SearchStrategy = ChannelFileSearchStrategyFactory.CreateSearchStrategy(ChannelFileSearchStrategyEnum.AllProperty);
            m_channelFileSearch.BeginSearch(this, new object[]{ searchKey });

        }

        /// <summary>
        /// A double-click on a list item is treated the same as pressing Enter.
        /// </summary>
        private void lsvMusic_ContainerItemMouseDoubleClicked(object sender, RoutedEventArgs e)
        {
            OnDClickOrEnter(false);
        }

        /// <summary>
        /// Any failure while opening the help document is ignored.
        /// </summary>
        void OnHelp(object sender, RoutedEventArgs e)
        {
            try {
                StringLoader.ShowHelpDocument(IDH_SLIDESHOW);
            } catch { }

        }
        /// <summary>
        /// Runs 500 ms after a tab change. If exactly one music file is selected in the new tab, it
        /// goes into the play control; otherwise the play control is reset.
        /// </summary>
        void m_tabChangeItemControl_TimerTick(object sender, TimerTickEventArgs e)
        {
            MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);

            if (SelectedItems != null && SelectedItems.Count == 1
                && SelectedItems[0].DataType == MusicBoxDataTypeEnum.MusicFile) {
                this.playControl.CurrentMusicDataItem = SelectedItems[0];
                return;
            }
            this.playControl.Reset();
        }

        /// <summary>
        /// Deferred form of OnChannelChanged, used when the channel selection changed from the
        /// keyboard. It applies the same guards and the same load steps once the 500 ms debounce
        /// has passed.
        /// </summary>
        void m_channelSelectedItemControl_TimerTick(object sender, TimerTickEventArgs e)
        {
            // チャンネルファイルの場合のみ処理
            if ((int)this.TabEnum != (int)CurrentTabEnum.CDC) {
                return;
            }

            // チャンネルが選択されていない場合は元の状態に戻す
            if (this.channelList.SelectedIndex < 0) {
                m_IsChannelSelectedNone = true;
                this.channelList.SelectedIndex = m_prevChannelIndex;
                return;
            }

            MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);

            if (m_IsChannelSelectedNone) {
                m_IsChannelSelectedNone = false;
                return;
            }

            m_prevChannelIndex = this.channelList.SelectedIndex;

            // Stops any running music load and search, drops a pending search tick, and clears the
            // search key so the new channel's items are not filtered by the old key.
            m_IsCancelLoadMusic = true;
            m_IsSearchCancel = true;
            if (m_searchItemControl != null) {
                m_searchItemControl.Stop();
            }

            if (m_channelFileSearch != null) {
                m_channelFileSearch.ClearSearchKey();
            }

            // The command is dispatched before the list is refilled, so other parts learn of the
            // channel change first.
            ChangeChannelCommand command = new ChangeChannelCommand();
            MusicBoxDispatcher.ConfigureCommand(command);
            MusicBoxDispatcher.ExcuteCommand(this, command);

            //子チャンネルを検索する必要があるチャンネルの場合
            if (this.SelectedChannel is ChannelAdvanceList && ((ChannelAdvanceList)this.SelectedChannel).ListType == ChannelListEnum.ChannelALL) {
                LoadChannelForListView((IHasChildChannel)this.SelectedChannel);
            } else {
                ChannelMgr.SearchMusicInChannelContainer(this.SelectedChannel, this);
            }

        }

        /// <summary>
        /// Runs 500 ms after a selection change. Args[0] is the SelectedItems list captured when
        /// the event fired; it can be null. Only a list with exactly one item goes into the play
        /// control and clears the wait cursor. Empty, null and multi-item selections reset the play
        /// control.
        /// </summary>
        private void m_timerControl_TimerTick(object sender, TimerTickEventArgs e)
        {
            if (e == null || e.Args == null || e.Args.Length <= 0) {
                this.playControl.Reset();
                return;
            }

            MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);
            List<IMusicBoxDataItem> itemList = e.Args[0] as List<IMusicBoxDataItem>;
            if (itemList != null && 1 == itemList.Count) {
                playControl.CurrentMusicDataItem = itemList[0];
                MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(false);
                return;
            }

            playControl.Reset();
        }

        /// <summary>
        /// Cancel flags are set first so that late load and search callbacks stop adding or
        /// matching items. The timers are then stopped so that no tick runs after unload. This
        /// assumes Loaded ran first, since m_fileOpenMgr is cast and disposed without a null check.
        /// </summary>
        private void MusicBoxBody_Unloaded(object sender, RoutedEventArgs e)
        {
            m_IsSearchCancel = true;
            m_IsCancelLoadMusic = true;
            this.playControl.Reset();
            m_timerSelectedItemControl.Stop();
            m_channelSelectedItemControl.Stop();
            m_tabChangeItemControl.Stop();
            m_searchItemControl.Stop();
            MusicBoxDispatcher.UnRegisterDispatcherTarget(this);
            this.fileList.KeyDown -= new KeyEventHandler(fileList_KeyDown);
            this.fileTree.KeyDown -= new KeyEventHandler(fileTree_KeyDown);
            ((IDisposable)m_fileOpenMgr).Dispose();
            // CAudioLoadTrack.Signed is called before DeleteWaitEvent; it is the same call the
            // loading callback makes after each item.
            CAudioLoadTrack.Signed();
            CAudioLoadTrack.DeleteWaitEvent();
        }

        /// <summary>
        /// Hooks the keyboard handlers and the window's SizeChanged, builds the file-open manager,
        /// then restores the initial channel and tab from InitializeParam.
        /// </summary>
        private void MusicBoxBody_Loaded(object sender, RoutedEventArgs e)
        {
            IWindowPart parant = MusicBoxDispatcher.GetWindowPart();
            this.fileList.KeyDown += new KeyEventHandler(fileList_KeyDown);
            this.fileTree.KeyDown += new KeyEventHandler(fileTree_KeyDown);
            ((Window)parant).SizeChanged += new SizeChangedEventHandler(MusicBox_SizeChanged);
            EnsureShell();

            // Setting these indexes raises OnChannelChanged and OnTabSelectionChanged, so the
            // first load follows the same path as a user selection.
            this.channelList.SelectedIndex = MusicBoxDispatcher.InitializeParam.SelectedChannelNum;
            this.MusicTab.SelectedIndex = MusicBoxDispatcher.InitializeParam.SelectedTabIndex;
            this.channelList.ScrollIntoView(this.channelList.SelectedItem);
            this.lsvMusic.KeyDown += new KeyEventHandler(lsvMusic_KeyDown);
        }
        /// <summary>
        /// Same Ctrl+A handling as the file list, but marks the key as handled.
        /// </summary>
        private void fileTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.A == e.Key) {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                    try {
                        this.m_fileOpenMgr.SelectAll();
                        e.Handled = true;
                    } catch { }
                }
            }
        }

        /// <summary>
        /// When the window grows, or shrinks while the right column is still above its minimum, the
        /// stored left width is restored and the right column is set to star. Once the right column
        /// is at its minimum, the left column gets window width minus 280 minus 16, capped at 480.
        /// Example: a 700-wide window gives 404; a 900-wide window gives 604, which is capped to
        /// 480.
        /// </summary>
        private void MusicBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window window = (Window)sender;
            Size size = e.NewSize;
            if (size.Width > e.PreviousSize.Width) {
                RightViewer.Width = MusicBoxLayoutEntry.LENGTH_1_STAR;
                LeftViewer.Width = new GridLength(m_leftWidth);
                this.UpdateLayout();
            } else {
                if ((double)RightViewer.ActualWidth > (double)RightViewer.MinWidth) {
                    RightViewer.Width = MusicBoxLayoutEntry.LENGTH_1_STAR;
                    LeftViewer.Width = new GridLength(m_leftWidth);
                    this.UpdateLayout();
                } else {
                    if (window.ActualWidth - RightViewer.MinWidth - FRAMEWIDTH < 480) {
                        LeftViewer.Width = new GridLength(window.ActualWidth - RightViewer.MinWidth - FRAMEWIDTH);
                        m_leftWidth = window.ActualWidth - RightViewer.MinWidth - FRAMEWIDTH;
                    } else {
                        LeftViewer.Width = new GridLength(480);
                        m_leftWidth = 480;
                    }
                    RightViewer.Width = new GridLength(280);
                    this.UpdateLayout();
                }
            }
            // Keeps the right column's maximum in step with the new window width, leaving room for
            // the left minimum and the frame.
            RightViewer.MaxWidth = (double)window.ActualWidth - LeftViewer.MinWidth - FRAMEWIDTH;
            LeftViewer.MaxWidth = 480;
        }

        /// <summary>
        /// Enter in the music list has the same effect as a double-click.
        /// </summary>
        public void lsvMusic_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Return == e.Key) {
                OnDClickOrEnter(false);
            }
        }

        /// <summary>
        /// On the folder tab, Tab without Ctrl moves focus into the hosted file windows by sending
        /// WM_SETFOCUS. Tab moves from the help button to the file list and from a tab header to
        /// the file tree. Shift+Tab moves from the help button to the file tree and from a slider
        /// to the file list. A matched case marks the key handled, and base.OnKeyDown runs in every
        /// case.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.m_IsSelectKeyDown = true;
            if (this.TabEnum == CurrentTabEnum.OFD && Key.Tab == e.Key && !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl)) {

                // The following else-if covers exactly the case where a Shift key is down.
                if (!Keyboard.IsKeyDown(Key.RightShift) && !Keyboard.IsKeyDown(Key.LeftShift)) {
                    if (Keyboard.FocusedElement != null && Keyboard.FocusedElement is System.Windows.Controls.Button) {
                        Button btn = Keyboard.FocusedElement as Button;
                        if (this.helpBtn.Name == btn.Name) {
                            APIs.SendMessage(((HwndHost)this.m_fileOpenMgr.FileList).Handle, WindowsMessages.WM_SETFOCUS, 0, 0);
                            e.Handled = true;
                        }
                    }
                    if (Keyboard.FocusedElement != null && Keyboard.FocusedElement is MusicBoxTabItem) {
                        APIs.SendMessage(((HwndHost)this.m_fileOpenMgr.FileTree).Handle, WindowsMessages.WM_SETFOCUS, 0, 0);
                        e.Handled = true;
                    }
                } else if (Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftShift)) {
                    if (Keyboard.FocusedElement != null && Keyboard.FocusedElement is System.Windows.Controls.Button) {
                        Button btn = Keyboard.FocusedElement as Button;
                        if (this.helpBtn.Name == btn.Name) {
                            APIs.SendMessage(((HwndHost)this.m_fileOpenMgr.FileTree).Handle, WindowsMessages.WM_SETFOCUS, 0, 0);
                            e.Handled = true;
                        }
                    }
                    if (Keyboard.FocusedElement != null && Keyboard.FocusedElement is Slider) {
                        APIs.SendMessage(((HwndHost)this.m_fileOpenMgr.FileList).Handle, WindowsMessages.WM_SETFOCUS, 0, 0);
                        e.Handled = true;
                    }
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Ends the key-held state started in OnKeyDown.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            this.m_IsSelectKeyDown = false;
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Moves focus between the WPF tab control and the hosted file windows for the new tab.
        /// This runs before the IsLoaded check, so it also happens during initial setup.
        /// </summary>
        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MusicTab.SelectedIndex == -1) {
                return;
            }

            if (MusicTab.SelectedIndex == (int)CurrentTabEnum.CDC
                && this.m_fileOpenMgr != null) {
                APIs.SendMessage(((HwndHost)this.m_fileOpenMgr.FileList).Handle, WindowsMessages.WM_KILLFOCUS, 0, 0);
                APIs.SendMessage(((HwndHost)this.m_fileOpenMgr.FileTree).Handle, WindowsMessages.WM_KILLFOCUS, 0, 0);
                MusicTab.Focus();
            } else if (MusicTab.SelectedIndex == (int)CurrentTabEnum.OFD
                && this.m_fileOpenMgr != null) {
                MusicTab.Focus();
                APIs.SendMessage(((HwndHost)this.m_fileOpenMgr.FileList).Handle, WindowsMessages.WM_SETFOCUS, 0, 0);
                APIs.SendMessage(((HwndHost)this.m_fileOpenMgr.FileTree).Handle, WindowsMessages.WM_SETFOCUS, 0, 0);
            }

            // Past this point, only a real change to another tab dispatches ChangeTabCommand,
            // swaps which list is visible, and restarts the tab-change timer.
            if (!this.IsLoaded) {
                return;
            }

            if (MusicTab.SelectedIndex == m_prevMusicTabIndex) {
                return;
            }
            m_prevMusicTabIndex = MusicTab.SelectedIndex;

            ChangeTabCommand command = new ChangeTabCommand();
            MusicBoxDispatcher.ConfigureCommand(command);
            MusicBoxDispatcher.ExcuteCommand(this, command);
            if (this.fileList != null && this.channelList != null) {
                if (this.TabEnum == CurrentTabEnum.OFD) {
                    fileList.Visibility = System.Windows.Visibility.Visible;
                    channelList.Visibility = System.Windows.Visibility.Collapsed;
                } else {
                    fileList.Visibility = System.Windows.Visibility.Collapsed;
                    channelList.Visibility = System.Windows.Visibility.Visible;
                }
            }
            // Restarting the timer means the play control is updated 500 ms later from the new
            // tab's selection.
            m_tabChangeItemControl.Stop();
            m_tabChangeItemControl.Start();
        }

        /// <summary>
        /// Builds the file-open manager only once. Its tree and list become the children of the
        /// fileTree and fileList hosts and are loaded with the initial path and the footer's
        /// current music filter. A load failure is ignored, so the selection and double-click
        /// handlers are still attached.
        /// </summary>
        private void EnsureShell()
        {
            if (this.m_fileOpenMgr == null) {
                MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);
                IWindowPart partent = MusicBoxDispatcher.GetWindowPart();
                this.m_fileOpenMgr = new CFileOpenManager();
                fileTree.Child = (UIElement)this.m_fileOpenMgr.FileTree;
                fileList.Child = (UIElement)this.m_fileOpenMgr.FileList;
                try {
                    this.m_fileOpenMgr.LoadFileOpenManager(MusicBoxDispatcher.InitializeParam.PathLocation, partent.FootPart.MusicFilter.Filter);
                } catch { }
                this.m_fileOpenMgr.FileTree.SelectionChanged += new TreeSelectionChangedEventHandler(FileTree_SelectionChanged);
                this.m_fileOpenMgr.FileList.SelectionChanged += new Lanletec.FileSelect.SelectionChangedEventHandler(FileList_SelectionChanged);
                this.m_fileOpenMgr.FileList.DoubleClickChanged += new DoubleClickEventHandler(FileList_DoubleClickChanged);
                this.m_fileOpenMgr.FileList.DoubleClickStackChanged += new DoubleClickStackEventHandler(FileList_DoubleClickStackChanged);
            }
        }

        private void FileList_DoubleClickStackChanged(object sender, Lanletec.FileSelect.SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// A double-click in the file list with at least one selected entry dispatches a confirmed
        /// DecideCommnad. Unlike OnDClickOrEnter, it does not skip directories.
        /// </summary>
        private void FileList_DoubleClickChanged(object sender, Lanletec.FileSelect.SelectionChangedEventArgs e)
        {
            if (this.SelectedItems == null) {
                return;
            }
            if (this.SelectedItems.Count == 0) {
                return;
            }
            DecideCommnad command = new DecideCommnad();
            command.IsConfirm = true;
            MusicBoxDispatcher.ConfigureCommand(command);
            MusicBoxDispatcher.ExcuteCommand(this, command);
        }

        /// <summary>
        /// The file-list selection is cleared and the play control reset through BeginInvoke, so
        /// both happen after this handler returns. ChangeDirectoryCommand is dispatched
        /// synchronously, before that queued work runs.
        /// </summary>
        private void FileTree_SelectionChanged(object sender, SelectionChangedEventArgsTree e)
        {
            MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                this.m_fileOpenMgr.FileList.SelectedItem = null;
                this.playControl.Reset();
            }));
            ChangeDirectoryCommand command = new ChangeDirectoryCommand();
            MusicBoxDispatcher.ConfigureCommand(command);
            MusicBoxDispatcher.ExcuteCommand(this, command);
        }

        /// <summary>
        /// Captures the current SelectedItems as the timer argument and restarts the 500 ms
        /// debounce.
        /// </summary>
        private void FileList_SelectionChanged(object sender, Lanletec.FileSelect.SelectionChangedEventArgs e)
        {
            this.m_timerSelectedItemControl.Stop();
            if (!this.m_IsSelectKeyDown) {
                MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);
            }
            this.m_timerSelectedItemControl.Args = new object[] { SelectedItems };
            this.m_timerSelectedItemControl.Start();
        }

        /// <summary>
        /// Read from ChannelMgr on every get.
        /// </summary>
        public ChannelAdvanceListContainer ChannelContainer
        {
            get
            {
                return ChannelMgr.GetRootChannelList();
            }
        }

        /// <summary>
        /// Sorting is skipped for GridViewSortMode.None. Otherwise the list items are sorted by the
        /// column's path, and the view scrolls back to the selected row.
        /// </summary>
        private void OnMusicSortModeChanged(object sender, SortModeChangedEventArgs e)
        {
            if (e.SortMode == GridViewSortMode.None) {
                return;
            }
            MusicSortManager.SortMusic(e.SortPath, this.lsvMusic.Items, (MusicSortMode)e.SortMode);
            lsvMusic.ScrollIntoView(lsvMusic.SelectedItem);
        }

        /// <summary>
        /// Selecting a row that is not a music file, such as a channel entry, turns on the wait
        /// cursor and returns without restarting the timer. A music-file row, or a cleared
        /// selection, restarts the timer with the current SelectedItems. A cleared selection passes
        /// null, and the tick then resets the play control.
        /// </summary>
        private void OnlsvMusicSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (this.lsvMusic.SelectedIndex >= 0) {

                m_prevMusicIndex = this.lsvMusic.SelectedIndex;

                if (((IMusicBoxDataItem)this.lsvMusic.SelectedItem).DataType
                != MusicBoxDataTypeEnum.MusicFile) {

                    MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);
                    return;

                } else {
                    m_timerSelectedItemControl.Stop();
                }
            }

            m_timerSelectedItemControl.Args = new object[] { SelectedItems };
            m_timerSelectedItemControl.Start();

        }
        /// <summary>
        /// The play-control reset is queued for every channel change, even off the channel tab.
        /// When the change came from the keyboard, loading is left to
        /// m_channelSelectedItemControl_TimerTick; a mouse change loads immediately.
        /// </summary>
        private void OnChannelChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                this.playControl.Reset();
            }));

            m_prevMusicIndex = -1;
            // チャンネルファイルの場合のみ処理
            if ((int)this.TabEnum != (int)CurrentTabEnum.CDC) {
                return;
            }

            if (this.channelList.SelectedIndex < 0) {
                m_IsChannelSelectedNone = true;
                this.channelList.SelectedIndex = m_prevChannelIndex;
                return;
            }
            
            if (m_IsChannelSelectedNone) {
                m_IsChannelSelectedNone = false;
                return;
            }

            m_channelSelectedItemControl.Stop();
            
            if (this.channelList.IsSelectKeDown) {
                m_channelSelectedItemControl.Start();
                return;
            }

            MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);

            m_prevChannelIndex = this.channelList.SelectedIndex;

            m_IsCancelLoadMusic = true;
            m_IsSearchCancel = true;
            if (m_searchItemControl != null) {
                m_searchItemControl.Stop();
            }
                   
            if (m_channelFileSearch != null) {
                m_channelFileSearch.ClearSearchKey();
            }

            ChangeChannelCommand command = new ChangeChannelCommand();
            MusicBoxDispatcher.ConfigureCommand(command);
            MusicBoxDispatcher.ExcuteCommand(this, command);

            //子チャンネルを検索する必要があるチャンネルの場合
            if (this.SelectedChannel is ChannelAdvanceList && ((ChannelAdvanceList)this.SelectedChannel).ListType == ChannelListEnum.ChannelALL) {
                // 全ての楽曲がその対象
                LoadChannelForListView((IHasChildChannel)this.SelectedChannel);
            } else {
                ChannelMgr.SearchMusicInChannelContainer(this.SelectedChannel, this);
            }
        }

        /// <summary>
        /// When called on the UI thread it does nothing. A worker call is marshalled with a
        /// synchronous Invoke, so the worker waits until the UI thread has run it.
        /// </summary>
        private void LoadEvent_OnLoadEnd(object Sender, AudioLoadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess()) {
                return;
            }
            this.Dispatcher.Invoke(DispatcherPriority.Send, new AudioLoadEndHandler(LoadEvent_OnLoadEnd)
                , Sender, Param);

        }
        /// <summary>
        /// A worker call is marshalled synchronously, so by the time the worker continues, the
        /// cancel flag has been cleared and the collection emptied.
        /// </summary>
        private void LoadEvent_OnLoadStart(object Sender, AudioLoadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess()) {
                m_IsCancelLoadMusic = false;
                this.m_MusicCollection.Clear();
                return;
            }
            this.Dispatcher.Invoke(DispatcherPriority.Send, new AudioLoadStartHandler(LoadEvent_OnLoadStart)
                , Sender, Param);
        }

        /// <summary>
        /// On a worker thread, the cancel flag is copied into Param.Cancel. If loading is not
        /// cancelled, Unsigned is called and the item is queued to the UI thread at
        /// ApplicationIdle; otherwise Signed is called at once. On the UI thread, the item is built
        /// with its image and search visibility, added unless loading was cancelled while it waited
        /// in the queue, and Signed is called. Each Unsigned is therefore followed by one Signed.
        /// </summary>
        private void LoadEvent_OnLoading(object Sender, AudioLoadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess()) {
                MusicLoadEventArgs param = (MusicLoadEventArgs)Param;
                IMusicBoxDataItem item = null;
                item = new MusicBoxDataItem(param.Music);
                item.ImageSource = ImageCacheManager.GetImage(item);
                if (m_channelFileSearch != null) {
                    // Items loaded after a search has run are matched against the current key, so
                    // the filter also applies to them.
                    item.IsSearchItem = m_channelFileSearch.SearchStrategy.IsMatch(m_channelFileSearch.SearchKey, item) ? Visibility.Visible : Visibility.Collapsed;
                }
                if (!m_IsCancelLoadMusic) {
                    MusicCollection.Add(item);
                }
                CAudioLoadTrack.Signed();
                return;
            }
            Param.Cancel = m_IsCancelLoadMusic;
            if (!Param.Cancel) {
                CAudioLoadTrack.Unsigned();
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new AudioLoadingHandler(LoadEvent_OnLoading)
                    , Sender, Param);
            } else {
                CAudioLoadTrack.Signed();
            }
        }


        /// <summary>
        /// Fills the list with child channels that are favourites or new entries, or that carry
        /// channel data containing music. A child that meets both tests still yields one item. A
        /// null list leaves the collection empty.
        /// </summary>
        private void LoadChannelForListView(IHasChildChannel list)
        {
            MusicCollection.Clear();

            if (list == null) {
                return;
            }
            for (int i = 0; i < list.Children.Count; i++) {
                IMusicBoxDataItem item = null;
                if (list.Children[i].Type == ChannalEnum.APP_FAVOURITES ||
                     list.Children[i].Type == ChannalEnum.APP_NEW) {
                    item = new MusicBoxDataItem(list.Children[i]);
                }
                if (list.Children[i] is IHasChannelData && ((IHasChannelData)list.Children[i]).GetData().HasMusic) {
                    item = new MusicBoxDataItem(list.Children[i]);
                }
                if (item != null) {
                    MusicCollection.Add(item);
                }
            }
        }


        /// <summary>
        /// Returns true when there is nothing to navigate: no selection, a directory, or a music
        /// file. Returns false only after it has jumped the channel tree to the selected channel
        /// entry. For a music file it dispatches a confirmed DecideCommnad unless IsReceiveCommand
        /// is set, so handling a footer command does not dispatch another one.
        /// </summary>
        bool OnDClickOrEnter(bool IsReceiveCommand)
        {

            if (this.SelectedItems == null) {
                return true;
            }
            if (this.SelectedItems.Count == 0) {
                return true;
            }

            DecideCommnad command = null;
            int selectedIndex = 0;
            MusicBoxTreeViewItem selectedContainer = null;
            String fileName = null;

            if (this.SelectedItems[0].DataType == MusicBoxDataTypeEnum.MusicFile) {
                if (Directory.Exists(this.SelectedItems[0].FileName)) {
                    return true;
                }
                if (IsReceiveCommand) {
                    return true;
                }
                command = new DecideCommnad();
                command.IsConfirm = true;
                MusicBoxDispatcher.ConfigureCommand(command);
                MusicBoxDispatcher.ExcuteCommand(this, command);
                return true;
            }

            // The row's ShortFileName is used to find the tree node with the same name. Selecting
            // that node raises OnChannelChanged, which loads the channel.
            fileName = ((IMusicBoxDataItem)this.lsvMusic.SelectedItems[0]).ShortFileName;
            selectedIndex = SelectChanger.GetIndexByName(this.channelList, fileName);
            selectedContainer = SelectChanger.GetItemByIndex(this.channelList, selectedIndex);
            if (selectedContainer != null) {
                selectedContainer.IsSelected = true;
                selectedContainer.BringIntoView();
            }
            return false;
        }


        public System.Windows.Media.ImageSource FolderIcon
        {
            get
            {
                return ImageCacheManager.GetFolderImage();
            }
        }

        public MusicBoxDataItemCollection MusicCollection
        {
            get
            {
                return m_MusicCollection;
            }
        }
        /// <summary>
        /// Records where a rubber-band selection starts and which scroll bar it follows, then moves
        /// focus to the music list.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseEventArgs e)
        {
            Panel panel = null;
            try {
                 panel = sender as Panel;
            } catch { }

            if (panel != null) {
                m_Adorner.SetStartPoint(e.GetPosition(panel));
                m_Adorner.SetScrollBar(this.lsvMusic.InnerScroll);
                panel.Focus();
                this.lsvMusic.Focus();
            }
        }

        /// <summary>
        /// The adorner captures the mouse so that the drag is tracked even outside the panel.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_Adorner.CaptureMouse();

            m_Adorner.StartSelection();
        }

        /// <summary>
        /// Each time the item panel loads, it is stored, and a new selection adorner is added to
        /// its adorner layer with the rectangle hidden.
        /// </summary>
        private void OnItemContainerLoaded(object sender, EventArgs e)
        {
            m_WrapPanel = sender as Panel;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(m_WrapPanel);
            m_Adorner = new ListViewAdorner(m_WrapPanel);
            m_Adorner.IsHitTestVisible = true;
            layer.Add(m_Adorner);

            m_Adorner.Rectangle.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Called by MusicBoxDispatcher for each command; this body reacts only to path, search,
        /// tab, filter and footer button options.
        /// </summary>
        public void HookCommandMessage(object excuter, IMusicBoxCommand command, IDispatcherParam param)
        {
            string message;
            string title;
            switch ((int)command.Option) {
            case (int)MusicBoxCommandEnum.Header_PathUpdate:
                if (this.m_fileOpenMgr != null && param.FolderPath != null) {
                    try {
                        // The main window is disabled while the directory changes. The finally
                        // block re-enables it even when the change fails and the error message
                        // with the path is shown.
                        APIs.EnableWindow(MusicBoxDispatcher.GetWindowPart().Hwnd, false);
                        this.m_fileOpenMgr.ChangeDirectory(param.FolderPath);
                    } catch {
                        message = StringLoader.GetString(BGM_ERR_01_ADDRESS);
                        title = StringLoader.GetString(ID_COMMON_PROGRAM_NAME);
                        message = string.Format(message, param.FolderPath);
                        MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    } finally {
                        APIs.EnableWindow(MusicBoxDispatcher.GetWindowPart().Hwnd, true);
                    }
                }
                break;
            case (int)MusicBoxCommandEnum.Header_ChannelFileSearch:
                // Search requests are handled only on the channel tab.
                if ((int)this.TabEnum == (int)CurrentTabEnum.CDC) {
                    OnHeaderChannelFileSearch(param.SearchKey);
                }
                break;
            case (int)MusicBoxCommandEnum.Body_ChangeTab:
                if (param != null) {
                    OnChangeMusicTab(param);
                }
                break;
            case (int)MusicBoxCommandEnum.Foot_ChaneFileFiilter:
                // A filter change queues a play-control reset and reapplies the filter to the
                // hosted list; errors from the manager are ignored.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                    this.playControl.Reset();
                }));
                
                if (this.m_fileOpenMgr != null && param.MusicFilter != null) {
                    try {
                        this.m_fileOpenMgr.ChangeFileFilter(param.MusicFilter.Filter);
                    } catch { }
                }
                
                break;
            case (int)MusicBoxCommandEnum.Foot_ClickDecideButton:
            // Both the decide and the cancel button run the same folder handling.
            case (int)MusicBoxCommandEnum.Foot_ClickCancelButton:
                ExpandSelectedFolder();
                break;
            // These options need no work in the body.
            case (int)MusicBoxCommandEnum.Body_ChangeDirectory:
            case (int)MusicBoxCommandEnum.Body_ChangeFile:
            case (int)MusicBoxCommandEnum.Foot_PlayMusic:
            case (int)MusicBoxCommandEnum.Foot_ClickSabiButton:
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// The Sabi play button is enabled only on the channel tab.
        /// </summary>
        private void OnChangeMusicTab(IDispatcherParam param)
        {
            if ((int)param.TabEnum == (int)CurrentTabEnum.CDC) {
                this.playControl.SabiPlay.IsEnabled = true;
            } else {
                this.playControl.SabiPlay.IsEnabled = false;
            }
            channelList.ScrollIntoView(channelList.SelectedItem);
        }

        /// <summary>
        /// Each key press restarts the 500 ms debounce, so only the key present when the timer
        /// fires is searched.
        /// </summary>
        private void OnHeaderChannelFileSearch(string searchKey)
        {
            m_searchItemControl.Stop();
            m_searchItemControl.Args = new object[] { searchKey };
            m_searchItemControl.Start();
        }

        /// <summary>
        /// Continues only if OnDClickOrEnter did not jump to a channel, the folder tab is active,
        /// and the file list has a selection. If any selected entry is a file it stops; otherwise
        /// the manager opens the selected folder. Errors are ignored.
        /// </summary>
        void ExpandSelectedFolder()
        {
            if (!OnDClickOrEnter(true)) {
                return;
            }

            // フォルダファイルの場合のみ処理
            if ((int)this.TabEnum == (int)CurrentTabEnum.CDC) {
                return;
            }

            if (this.m_fileOpenMgr == null || this.m_fileOpenMgr.FileList == null
                || this.m_fileOpenMgr.FileList.SelectedItems == null) {
                return;
            }
            if (this.m_fileOpenMgr.FileList.SelectedItems.Count == 0) {
                return;
            }
            try {
                if (MusicBoxHelper.ItemsHasFile(this.m_fileOpenMgr.FileList.SelectedItems)) {
                    return;
                }
                if (this.m_fileOpenMgr != null) {
                    MusicBoxDispatcher.GetWindowPart().WaitHook.ChangeWaitCursor(true);
                    this.m_fileOpenMgr.SelectFolder();
                }

            } catch { }
        }

        /// <summary>
        /// On the folder tab, a new list is built from the selected file names, skipping null or
        /// empty names. It is empty rather than null when nothing is selected, and null only when
        /// the manager or list is missing. On the channel tab, it returns null with no selection,
        /// otherwise the ListView's selected items in order. Each get builds a new list, which the
        /// timers keep as a snapshot.
        /// </summary>
        public IList<IMusicBoxDataItem> SelectedItems
        {
            get
            {
                if (this.TabEnum == CurrentTabEnum.OFD) {
                    if (this.m_fileOpenMgr == null || this.m_fileOpenMgr.FileList == null
                        || this.m_fileOpenMgr.FileList.SelectedItems == null) {
                        return null;
                    }
                    List<IMusicBoxDataItem> list = null;
                    IMusicBoxDataItem item = null;
                    list = new List<IMusicBoxDataItem>();
                    for (int i = 0; i < this.m_fileOpenMgr.FileList.SelectedItems.Count; i++) {
                        string selectedFileName = this.m_fileOpenMgr.FileList.SelectedItems[i];
                        if (!string.IsNullOrEmpty(selectedFileName)) {
                            item = new MusicBoxDataItem(selectedFileName);
                            list.Add(item);
                        }
                    }
                    return list;
                } else {
                    if (this.lsvMusic.SelectedIndex >= 0) {
                        List<IMusicBoxDataItem> list = null;
                        IMusicBoxDataItem item = null;
                        list = new List<IMusicBoxDataItem>();
                        for (int i = 0; i < this.lsvMusic.SelectedItems.Count; i++) {
                            item = (IMusicBoxDataItem)this.lsvMusic.SelectedItems[i];
                            list.Add(item);
                        }
                        return list;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Null when no channel is selected.
        /// </summary>
        public IChannelAdvance SelectedChannel
        {
            get
            {
                if (0 <= this.channelList.SelectedIndex) {
                    return (IChannelAdvance)this.channelList.SelectedItem;
                } else {
                    return null;
                }
            }
        }

        public IFolder SelectedFolder
        {
            get
            {
                if (this.m_fileOpenMgr == null || this.m_fileOpenMgr.FileTree == null
                    || this.m_fileOpenMgr.FileTree.SelectedItem == null) {
                    return null;
                }
                return (Folder)this.m_fileOpenMgr.FileTree.SelectedItem;
            }
        }

        /// <summary>
        /// Converts the tab index through its string form. Index 1 becomes "1" and then enum value
        /// 1. An index of -1 also parses, because Enum.Parse accepts numeric strings that are not
        /// defined members.
        /// </summary>
        public CurrentTabEnum TabEnum
        {
            get
            {
                return (CurrentTabEnum)Enum.Parse(typeof(CurrentTabEnum), this.MusicTab.SelectedIndex.ToString());
            }
            set
            {
                this.MusicTab.SelectedIndex = (int)value;
            }
        }

        public int SelectedChannelNum
        {
            get
            {
                return this.channelList.SelectedIndex;
            }
        }

        #region IAudioLoadTrack メンバ
        /// <summary>
        /// Created on first access and reused, so the constructor's subscriptions and later callers
        /// share one handler.
        /// </summary>
        public AudioLoadHandler LoadEvent
        {
            get
            {
                if (m_LoadEvent == null) {
                    m_LoadEvent = new AudioLoadHandler();
                }
                return m_LoadEvent;
            }
        }
        #endregion

        #region IAudioLoadTrack メンバ
        /// <summary>
        /// The native event is created on first access and then reused until DeleteWaitEvent is
        /// called on unload.
        /// </summary>
        public System.IntPtr WaitEvent
        {
            get
            {
                if (IntPtr.Zero == m_waitEvent) {
                    m_waitEvent = CAudioLoadTrack.CreateWaitEvent();
                }
                return m_waitEvent;
            }
        }
        #endregion

        #region ChannelListSearch
        /// <summary>
        /// A new search starts uncancelled; the flag is set again when the key changes or the
        /// channel changes.
        /// </summary>
        public void OnStartItemMatching()
        {
            m_IsSearchCancel = false;
        }

        /// <summary>
        /// On a worker thread, the cancel flag is written into param before a synchronous Invoke.
        /// On the UI thread, the item is shown or collapsed according to param.IsMatched.
        /// </summary>
        public void OnItemMatching(IMusicBoxDataItem dataItem, FileSearchMatchingParam param)
        {
            if (this.Dispatcher.CheckAccess()) {

                if (param.IsMatched) {
                    dataItem.IsSearchItem = Visibility.Visible;
                } else {
                    dataItem.IsSearchItem = Visibility.Collapsed;
                }
                return;
            }
            param.IsCancel = m_IsSearchCancel;
            this.Dispatcher.Invoke(DispatcherPriority.Send, new OnItemMatchingDelegate(OnItemMatching), dataItem, param);
        }

        /// <summary>
        /// When the selected row was hidden by the search, the play control is reset and the
        /// selection cleared. Clearing it raises OnlsvMusicSelectionChanged with no selection.
        /// </summary>
        public void OnEndItemMatching()
        {
            if (this.Dispatcher.CheckAccess()) {

                if (this.lsvMusic.SelectedIndex >= 0
                    && ((MusicBoxDataItem)this.lsvMusic.SelectedItem).IsSearchItem == Visibility.Collapsed) {
                    playControl.Reset();
                    this.m_prevMusicIndex = -1;
                    this.lsvMusic.SelectedIndex = -1;

                }
                return;
            }
            this.Dispatcher.Invoke(DispatcherPriority.Send, new ThreadStart(OnEndItemMatching));
        }
        #endregion
    }
}
