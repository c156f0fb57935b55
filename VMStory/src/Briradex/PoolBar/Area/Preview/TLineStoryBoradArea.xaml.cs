/*
 * Shows the shared source collection as a storyboard list and reports user actions on it. Clicks,
 * right clicks, double clicks and arrow keys each raise an event carrying the affected item's
 * TimelineRange. Drops are handled three ways: a dragged still picture or animation replaces the
 * target item's material, a single normal file raises MaterialAdded, and a dragged list item is
 * moved or swapped after a confirmation box. Flags shared across handlers control whether playback
 * may move the selection (m_CanSelectChanged) and let the list-level drop skip a drop an item
 * already handled (m_IsItemDroped). Every replacement, move or swap is wrapped in ItemPreDrop and
 * ItemDroped, marks the project changed, then reselects the item and calls SetCurrentSource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using Poolbar.EngineFacade;
using PbCore;
using PbAreas;
using Poolbar.DataSource.PreviewData;
using Poolbar.DataSource.ProjectData;
using PreviewControls;
using System.Windows.Interop;
using System.Windows.Media.Effects;

namespace Briradex.PoolBar.Area.Preview
{
    /// <summary>
    /// Signature shared by the item events below; their arguments are built from the affected
    /// item's TimelineRange, except for the context-menu events, which pass null.
    /// </summary>
    public delegate void StoryBoardAreaEventHandler(object sender, StoryBoradAreaEventArgs e);

    /// <summary>
    /// StoryBoradArea.xaml のロジック
    /// </summary>
    public partial class TLineStoryBoradArea : System.Windows.Controls.UserControl
    {
        // ■enum,const,定数クラス定義

        // ■property

        public event StoryBoardAreaEventHandler ItemMouseRClick;
        public event StoryBoardAreaEventHandler ItemDBClick;
        /// <summary>
        /// Raised for item clicks, Left/Right key navigation, a drop onto the item it came from,
        /// and successful material replacements, always with the chosen item's TimelineRange.
        /// </summary>
        public event StoryBoardAreaEventHandler ItemSelectChanged;
        public event StoryBoardAreaEventHandler ItemDroped;
        /// <summary>
        /// ItemPreDrop fires before a replace, move or swap changes the collection and ItemDroped
        /// fires after it, both with the same range.
        /// </summary>
        public event StoryBoardAreaEventHandler ItemPreDrop;
        public event StoryBoardAreaEventHandler ItemPlay;
        public event StoryBoardAreaEventHandler ItemScenceAdjust;
        /// <summary>
        /// The new value is true only when a newly selected item is of type Scence; other
        /// selections send false.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<bool> ScenceAdjustEnable;
        /// <summary>
        /// Raised only when exactly one normal file (no folder) is dropped onto the list.
        /// </summary>
        public event EventHandler<AddMaterialEventArgs> MaterialAdded;

        /// <summary>
        /// Means "no item", matching the -1 that a WPF Selector reports when nothing is selected.
        /// </summary>
        private const int INVALID_INDEX = -1;
        /// <summary>
        /// When false, SetItemSelected(ulong) leaves the selection alone. A left button press sets
        /// it false unless it follows a double click; clicks, right clicks, double clicks, handled
        /// keys and finished drops set it back to true.
        /// </summary>
        private bool m_CanSelectChanged = true;
        /// <summary>
        /// Set by OnItemDrop before it reorders items so the next OnListViewDrop call returns at
        /// once, clearing the flag instead of reordering a second time.
        /// </summary>
        private bool m_IsItemDroped = false;
        /// <summary>
        /// True while either context menu is open; OnDrag_MouseMove starts no drag in that state.
        /// </summary>
        private bool m_IsContextMenuShow = false;
        /// <summary>
        /// Set by a double click so the following left button press does not turn off
        /// playback-driven selection.
        /// </summary>
        private bool m_IsDoubleClicked = false;
        /// <summary>
        /// Key passed to WndWaitHook.GetWaitHook to find the wait-cursor hook used by every handler
        /// here.
        /// </summary>
        private string m_WinKey = string.Empty;
        /// <summary>
        /// Index of the item whose IsPlaying marker is currently Visible, so the marker can be
        /// hidden again when the selection moves.
        /// </summary>
        private int m_CurrentIndex = INVALID_INDEX;

        /// <summary>
        /// Menu for Scence items; it includes the scene-adjust entry. Both menus are created once,
        /// on the first item load.
        /// </summary>
        private ScenceItemContextMenu m_ScenceItemContextMenu;
        /// <summary>
        /// Stays false until the constructor ends; selection changes raised before then are reset
        /// to -1.
        /// </summary>
        private bool m_IsInitialize = false;
        /// <summary>
        /// Menu for TimeLine (title) items, with the adjust button disabled.
        /// </summary>
        private ScenceItemContextMenu m_ScenceTitleItemContextMenu;
        /// <summary>
        /// Both play objects stay null until OnLoaded fetches them from the project.
        /// </summary>
        private PreviewCommand m_playCommand;
        private PreviewHandler m_playHandler;
        private ScrollViewer _tempScrollViewer = null;

        /// <summary>
        /// Looks up the first ScrollViewer inside MaterialListBox on first use and caches it. A
        /// failed lookup returns null and is retried on the next access.
        /// </summary>
        private ScrollViewer TempScrollViewer
        {
            get
            {
                if (_tempScrollViewer == null)
                {
                    _tempScrollViewer = PbVisualTreeHelp.FindVisualChild<ScrollViewer>(MaterialListBox) as ScrollViewer;
                }
                return _tempScrollViewer;
            }
        }

        /// <summary>
        /// Null until the control has raised Loaded.
        /// </summary>
        public PreviewCommand PlayCommand 
        {
            get { return m_playCommand; } 
        }

        private bool m_IsNewTimeLineRelease = false;
        public bool IsNewTimeLineRelease 
        {
            set { m_IsNewTimeLineRelease = value; }
            get { return m_IsNewTimeLineRelease; } 
        }
        

        // ■コンストラクタ

        public TLineStoryBoradArea()
        {
            InitializeComponent();
            // Called with 0 and the current size of the shared source collection.
            PbSourceMgr.AttachImage(0, PbSourceMgr.GetSourceCollection().Count);
            // Set last so that selection changes raised during InitializeComponent are cleared by
            // OnMaterialListSelectChanged.
            m_IsInitialize = true;
        }

        public SourceAdvanceCollection SourceCollection 
        {
            // Read live from PbSourceMgr on every access. The handlers below index it with
            // MaterialListBox indexes, so both are expected to hold the same items in the same
            // order.
            get { return PbSourceMgr.GetSourceCollection(); }
        }

        public PbControls.StoryBoardListView ActiveListView
        {
            get { return MaterialListBox; }
        }

        public string WinKey
        {
            get { return m_WinKey; }
            set { m_WinKey = value; }
        }

        // ■カスタムメソッド
        public int GetCurrentSelectIndex()
        {
            // Returns -1 when nothing is selected.
            return this.MaterialListBox.SelectedIndex;
        }


        public void SetOutDragOutControl(PbControls.IAllowDragOutItemsControls dragOutControl)
        {
            ActiveListView.OutDragOutItemsControl = dragOutControl;
        }

        /// <summary>
        /// Selects the item that playback reports at framenum. ulong.MaxValue makes
        /// lastOrFirstIndex 0, and only that case scrolls, to the first item. Any other frame gives
        /// the last index, which is not used.
        /// </summary>
        public void SetItemSelected(ulong framenum)
        {
            //先頭or末尾フレーム（つなぎ目）
            int lastOrFirstIndex = framenum == ulong.MaxValue ? 0 : this.MaterialListBox.Items.Count - 1;

            //スクロール
            if (0 == lastOrFirstIndex && !this.MaterialListBox.IsDragThumb && MaterialListBox.IsScrollAvail)
            {
                // Scrolling is skipped while the scroll thumb is being dragged or when the list
                // view says scrolling is unavailable.
                this.MaterialListBox.ScrollIntoView(this.MaterialListBox.Items[lastOrFirstIndex]);
            }

            // Skipped while the list view is handling an item click or a key press, so playback
            // updates do not override a selection the user is making.
            if (!this.MaterialListBox.IsItemClickRaise && !this.MaterialListBox.IsKeyDownRaise)
            {
                SourceAdvanceCollection scourceCollect = this.SourceCollection;
                // FindPlayItem fills PlayingList for the frame. When several items play at that
                // frame, the last entry in PlayingList is selected.
                scourceCollect.FindPlayItem(framenum);
                if (0 < scourceCollect.PlayingList.Count)
                {
                    if (m_CanSelectChanged)
                    {
                        int selectItemIndex = scourceCollect.IndexOf(scourceCollect.PlayingList[scourceCollect.PlayingList.Count - 1]);
                        this.MaterialListBox.SelectedIndex = selectItemIndex;
                    }
                }
                else
                {
                    if (m_CanSelectChanged)
                    {
                        // No item plays at this frame, so the selection is cleared, but only while
                        // m_CanSelectChanged allows it.
                        this.MaterialListBox.SelectedIndex = -1;
                    }
                }
            }
        }

        //外部からの再生頭出しの場合は、こちらを呼ぶ。開始フレームで検索し、指定インデックスを選択状態にする。
        public void SetItemSelected(int selectIndex)
        {
            // Sets the index directly, regardless of m_CanSelectChanged or the click and key
            // flags.
            this.MaterialListBox.SelectedIndex = selectIndex;
        }
        // ■カスタムメソッドのイベント

        /// <summary>
        /// シーケンス表のアイテムコンテキスト作成
        /// </summary>
        private void InitScenceItemContextMenu()
        {
            // Called for every loaded item; the null checks make only the first call build the
            // menus and attach their handlers.
            if (m_ScenceItemContextMenu == null)
            {
                m_ScenceItemContextMenu = new ScenceItemContextMenu();
                m_ScenceItemContextMenu.SetStoryBoardUIType(StoryBoardUIEnum.TimeLineDefaultView);
                m_ScenceItemContextMenu.Opened += new RoutedEventHandler(ContextMenu_Opened);
                m_ScenceItemContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
                m_ScenceItemContextMenu.PlayMenuClick += new RoutedEventHandler(ContextMenu_PlayMenuClick);
                m_ScenceItemContextMenu.ScenceAdjustMenuClick += new RoutedEventHandler(ContextMenu_ScenceAdjustMenuClick);
            }

            if (m_ScenceTitleItemContextMenu == null)
            {
                m_ScenceTitleItemContextMenu = new ScenceItemContextMenu();
                m_ScenceTitleItemContextMenu.SetStoryBoardUIType(StoryBoardUIEnum.TimeLineDefaultView);
                // The title menu disables the adjust button and gets no ScenceAdjustMenuClick
                // handler.
                m_ScenceTitleItemContextMenu.SetADJButtonEnable(false);
                m_ScenceTitleItemContextMenu.Opened += new RoutedEventHandler(ContextMenu_Opened);
                m_ScenceTitleItemContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
                m_ScenceTitleItemContextMenu.PlayMenuClick += new RoutedEventHandler(ContextMenu_PlayMenuClick);
            }
        }

        /// <summary>
        /// Shared by both menus; the open state gates drag start in OnDrag_MouseMove.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            m_IsContextMenuShow = true;
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            m_IsContextMenuShow = false;
        }

        private void ContextMenu_PlayMenuClick(object sender, RoutedEventArgs e)
        {
            if (ItemPlay != null)
            {
                // Passes the menu as sender and null arguments, so handlers of ItemPlay and
                // ItemScenceAdjust must not read e.
                ItemPlay(sender, null);
            }
        }

        private void ContextMenu_ScenceAdjustMenuClick(object sender, RoutedEventArgs e)
        {
            if (ItemScenceAdjust != null)
            {
                ItemScenceAdjust(sender, null);
            }
        }

        

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The style comes from this control's resources and is applied only when both it and
            // the inner ScrollViewer are found.
            Style _scroll = this.Resources["SimpleScrollViewer"] as Style;
            if (_scroll != null && TempScrollViewer != null)
            {
                TempScrollViewer.Style = _scroll;
            }
            // Fills PlayCommand and the play handler for the timeline tab view; until Loaded both
            // stay null.
            PbProjectMgr.GetCurrentProjectPlay(PlayerWindType.TimelineTabView, out m_playCommand, out m_playHandler);
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first horizontal ScrollBar; returns null
        /// when none is found.
        /// </summary>
        private childItem FindVisualChildScrollBar<childItem>(DependencyObject obj) 
            where childItem : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {

                    // The cast requires the type argument to be ScrollBar or derived from it; any
                    // other type makes it throw.
                    ScrollBar tempChild = (ScrollBar)child;
                    if (tempChild != null && tempChild.Orientation == Orientation.Horizontal)
                    {
                        return (childItem)child;
                    }
                }
                else
                {
                    // Only children that do not match the type are searched further; a matching
                    // vertical bar is neither returned nor searched below.
                    childItem childOfChild = FindVisualChildScrollBar<childItem>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// 項目読み込み完了イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemLoaded(object sender, RoutedEventArgs e)
        {
            //项目上下文菜单构建
            InitScenceItemContextMenu();

            // Picks a context menu by item type: Scence items get the full menu and TimeLine items
            // the title menu. Items of other types keep whatever menu they already had.
            PbControls.StoryBoardListViewItem sbItem = e.OriginalSource as PbControls.StoryBoardListViewItem;
            if (sbItem != null)
            {
                SourceAdvance sourceAdvanceSrc = sbItem.DataItem as SourceAdvance;

                if (sourceAdvanceSrc.Type == SourceType.Scence)
                {
                    sbItem.ContextMenu = m_ScenceItemContextMenu;
                }
                else if (SourceType.TimeLine == sourceAdvanceSrc.Type)
                {
                    sbItem.ContextMenu = this.m_ScenceTitleItemContextMenu;
                }
            }

        }

        private void OnMaterialListSelectChanged(object sender, RoutedEventArgs e)
        {
            //スクロール
            if (!this.MaterialListBox.IsDragThumb && this.MaterialListBox.SelectedItem != null && MaterialListBox.IsScrollAvail && MaterialListBox.IsLoaded)
            {
                // Brings the new selection into view unless the scroll thumb is being dragged or
                // the list is not yet loaded.
                this.MaterialListBox.ScrollIntoView(this.MaterialListBox.Items[this.MaterialListBox.SelectedIndex]);
            }

            if (m_IsInitialize == false)
            {
                // Selections made during construction are cleared and go no further.
                this.MaterialListBox.SelectedIndex = -1;
                return;
            }

            // Deselection and reselecting the current index stop here, so the rest runs only when
            // the selected index really changes.
            if (!m_IsInitialize || this.MaterialListBox.SelectedIndex < 0 || m_CurrentIndex == this.MaterialListBox.SelectedIndex) return;

            // Tells the source manager which item is now current.
            PbSourceMgr.SetCurrentSource(this.MaterialListBox.SelectedIndex);

            if (m_CurrentIndex >= 0)
            {
                // Moves the playing marker; for example, a change from 2 to 5 hides item 2, shows
                // item 5 and stores 5 in m_CurrentIndex.
                SourceCollection[m_CurrentIndex].IsPlaying = Visibility.Hidden;
            }
            m_CurrentIndex = this.MaterialListBox.SelectedIndex;
            SourceCollection[m_CurrentIndex].IsPlaying = Visibility.Visible;

            if (MaterialListBox.SelectedIndex < 0)
            {
                if (this.ScenceAdjustEnable != null)
                {
                    ScenceAdjustEnable(this, new RoutedPropertyChangedEventArgs<bool>(true, false));
                }
            }
            else if (SourceCollection[this.MaterialListBox.SelectedIndex].Type == SourceType.Scence)
            {
                if (this.ScenceAdjustEnable != null)
                {
                    // A Scence item enables scene adjustment (new value true).
                    ScenceAdjustEnable(this, new RoutedPropertyChangedEventArgs<bool>(true, true));
                }
            }
            else
            {
                if (this.ScenceAdjustEnable != null)
                {
                    // Any other item type disables scene adjustment.
                    ScenceAdjustEnable(this, new RoutedPropertyChangedEventArgs<bool>(true, false));
                }
            }
        }

        /// <summary>
        /// Scrolls the inner view by one line toward the edge that a drag left the list through;
        /// other outline types do nothing.
        /// </summary>
        private void OnDragOutLine(object sender, PbControls.DragOutLineEventArgs e)
        {
            switch (e.OutLineType)
            {
                case PbControls.OutLineType.Left:
                    e.InnerSrcoll.LineLeft();
                    break;

                case PbControls.OutLineType.Right:
                    e.InnerSrcoll.LineRight();
                    break;

                default:
                    break;
            }
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
        }
        #region DragDrop Event

        /// <summary>
        /// Public path for replacing the material of the item behind lvItem. The wait cursor is
        /// forced on for the whole call. On success it raises ItemSelectChanged, marks the item
        /// selected and updates the current source, as OnItemDrop does.
        /// </summary>
        public void MaterialOnScenceExchange(IMaterialAdvanceBase material, PbControls.StoryBoardListViewItem lvItem )
        {
            // IsAwaysWait keeps the wait cursor shown while the replacement runs; both settings
            // are reset at the end, whether or not the replacement succeeded.
            WndWaitHook.GetWaitHook(WinKey).IsAwaysWait = true;
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);


            SourceAdvance des = lvItem.DataItem as SourceAdvance;
            // A list item without SourceAdvance data, or a failed replacement, skips the
            // notifications and reselection.
            if (des != null && this.DropMaterialOnScence(material, des))
            {
                if (ItemSelectChanged != null)
                {
                    ItemSelectChanged(this, new StoryBoradAreaEventArgs(des.TimelineRange));
                }

                //恢复空间选中状态
                PbControls.StoryBoardListViewItem Target_VME_Pads = lvItem;
                PbControls.StoryBoardListViewItem Current_VME_Pad = Target_VME_Pads;
                // Marks the target container as selected again after its data was replaced.
                Selector.SetIsSelected(Current_VME_Pad, true);

                //发送项目修改
                PbCore.PbSourceMgr.SetCurrentSource(MaterialListBox.SelectedIndex);
            }

            WndWaitHook.GetWaitHook(WinKey).IsAwaysWait = false;
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(false);
        }

        /// <summary>
        /// アイテムにドロップした
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemDrop(object sender, PbControls.ItemDragEventArgs e)
        {
            // Handles three kinds of drop on a list item: a material from elsewhere, a single file
            // from outside, or another list item.
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);
            IDataObject dataObject = e.DragEventArgs.Data;
            // A still picture is tried first and an animation second; anything else goes to the
            // file and reorder branch.
            IMaterialAdvanceBase dragImageData = dataObject.GetData(typeof(PbCore.StillPicture)) as IMaterialAdvanceBase;
            if (dragImageData == null)
            {
                dragImageData = dataObject.GetData(typeof(PbCore.Animation)) as IMaterialAdvanceBase;
            }

            if (dragImageData != null)
            {
                // Ends the list view's drag state before the item's material is replaced.
                this.MaterialListBox.RelaseOnDrop();

                //ドロップ先の取得
                PbControls.StoryBoardListViewItem Target_VME_Pads = (PbControls.StoryBoardListViewItem)e.OriginalSource;
                // The cast above requires OriginalSource to be a list item.
                SourceAdvance des = Target_VME_Pads.DataItem as SourceAdvance;
                if (this.DropMaterialOnScence(dragImageData, des))
                {
                    if (ItemSelectChanged != null)
                    {
                        ItemSelectChanged(this, new StoryBoradAreaEventArgs(des.TimelineRange));
                    }

                    //恢复空间选中状态
                    PbControls.StoryBoardListViewItem Current_VME_Pad = Target_VME_Pads;
                    Selector.SetIsSelected(Current_VME_Pad, true);

                    //发送项目修改
                    PbCore.PbSourceMgr.SetCurrentSource(MaterialListBox.SelectedIndex);

                }
            }
            else
            {
                #region File Drap and Drop
                IDragDropFileCollector dragDropFileCollector = new DragDropFileCollectorBuilder(e.DragEventArgs.Data).Build();
                dragDropFileCollector.CheckDropFileType();
                // Exactly one normal file, and no folder, counts as a file drop. Several files,
                // folders, other file types and internal item drags all go to the reorder branch.
                if (dragDropFileCollector.IsFileDrop && !dragDropFileCollector.IsFolderDrop && DragDropFileType.Normal == dragDropFileCollector.DragDropFileType && dragDropFileCollector.CollectMaterialFiles().Count == 1)
                {
                

                    if (MaterialAdded != null)
                    {
                        //ドロップ先の取得
                        PbControls.StoryBoardListViewItem listViewItem = e.OriginalSource as PbControls.StoryBoardListViewItem;
                        // The target item may be null here when OriginalSource is not a list item.
                        MaterialAdded(this, new AddMaterialEventArgs(dragDropFileCollector.CollectFirstMaterialFile(), listViewItem));
                    }

                }
                else
                {

                    // Set before reordering so that OnListViewDrop skips this same drop.
                    m_IsItemDroped = true;

                    SourceAdvance src;
                    SourceAdvance des;
                    int scr_index;
                    int des_index;
                    GetDragDropScence(dataObject, out src, out des, out scr_index, out des_index);

                    // A drag that carries no SourceAdvance, or has no resolvable target, only ends
                    // the drag state.
                    if (src == null || des == null)
                    {
                        this.MaterialListBox.RelaseOnDrop();
                        return;
                    }

                    // Equal indexes mean the item ends where it started; for example, item 3
                    // dropped on the left splitter of item 4 resolves to 3. It is treated like a
                    // click and only notifies.
                    if (scr_index == des_index)
                    {
                        this.MaterialListBox.RelaseOnDrop();
                        WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);
                        if (ItemSelectChanged != null)
                        {
                            ItemSelectChanged(this, new StoryBoradAreaEventArgs(src.TimelineRange));
                        }
                        return;
                    }

                    // A visible splitter on the last drag target means insert at that side (sort);
                    // dropping onto the item body swaps the two items.
                    if (MaterialListBox.LastDragItem.IsShowLeftSplitter || MaterialListBox.LastDragItem.IsShowRightSplitter)
                    {
                        DropScenceSort(scr_index, des_index);
                    }
                    else
                    {
                        //交换
                        DropScenceExchange(scr_index, des_index);
                    }


                    this.MaterialListBox.RelaseOnDrop();

                    //恢复空间选中状态
                    PbControls.StoryBoardListViewItem current_VME_Pad = this.MaterialListBox.LastDragItem;
                    // Reselects the last drag target and publishes the list's selected index as
                    // the current source.
                    Selector.SetIsSelected(current_VME_Pad, true);

                    //发送项目修改
                    PbCore.PbSourceMgr.SetCurrentSource(MaterialListBox.SelectedIndex);
                }
                #endregion
            }          
        }

        /// <summary>
        /// 写真Viewにドロップした
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnListViewDrop(object sender, DragEventArgs e)
        {
            // Drop on the list outside any handled item; it runs after OnItemDrop has set the skip
            // flag for the same drop.
            if (m_IsItemDroped == true)
            {
                m_IsItemDroped = false;
                return;
            }
            this.MaterialListBox.RelaseOnDrop();
            SourceAdvance src;
            SourceAdvance des;
            int scr_index;
            int des_index;
            // Only internal item drags carry a SourceAdvance; other data leaves src null and
            // returns.
            GetDragDropScence(e.Data, out src, out des, out scr_index, out des_index);

            if (src == null)
            {
                return;
            }

            //画像一覧表のドロップと同じアイテムにドロップした場合
            if (scr_index == des_index)
            {
                WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);
                if (ItemSelectChanged != null)
                {
                    ItemSelectChanged(this, new StoryBoradAreaEventArgs(src.TimelineRange));
                }
                return;
            }

            // Drops here always insert (sort) and never swap.
            DropScenceSort(scr_index, des_index);

            //恢复空间选中状态
            PbControls.StoryBoardListViewItem current_VME_Pad = this.MaterialListBox.LastDragItem;
            Selector.SetIsSelected(current_VME_Pad, true);

            //发送项目修改
            PbCore.PbSourceMgr.SetCurrentSource(MaterialListBox.SelectedIndex);

        }

        /// <summary>
        /// While the list view reports a key press, Left and Right report the neighbouring item's
        /// range through ItemSelectChanged. This method does not set SelectedIndex itself.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (MaterialListBox.IsKeyDownRaise)
            {
                WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);
                SourceAdvanceCollection selectCollect = SourceCollection;
                SourceAdvance src = null;
                //いま選択してるとこの右のほうになります。
                if (Key.Right == e.Key)
                {
                    // With 5 items and index 4 selected, 4 + 1 > 4 returns early; with nothing
                    // selected (-1), Right reports item 0.
                    if (this.MaterialListBox.SelectedIndex + 1 > this.MaterialListBox.Items.Count - 1)
                    {
                        return;
                    }
                    src = selectCollect[this.MaterialListBox.SelectedIndex + 1];
                }
                //逆ね。
                else if (Key.Left == e.Key)
                {
                    // With index 0 selected, 0 - 1 < 0 returns; these early returns also skip
                    // re-enabling m_CanSelectChanged.
                    if (this.MaterialListBox.SelectedIndex - 1 < 0)
                    {
                        return;
                    }
                    src = selectCollect[this.MaterialListBox.SelectedIndex - 1];
                }
                // Keys other than Left and Right leave src null, so no event is raised.
                if (src != null && ItemSelectChanged != null) 
                { 
                    ItemSelectChanged(this, new StoryBoradAreaEventArgs(src.TimelineRange)); 
                }
                m_CanSelectChanged = true;
            }
        }

        /// <summary>
        /// Starts an inner drag when the left button is held over something other than a Thumb,
        /// exactly one item is selected and the list view reports an item click.
        /// </summary>
        private void OnDrag_MouseMove(object sender, MouseEventArgs e)
        {
            //左クリックで何かドラッグしてたら
            if (Mouse.LeftButton == MouseButtonState.Pressed
             && e.OriginalSource as Thumb == null
                && this.MaterialListBox.SelectedIndex > INVALID_INDEX
                && this.MaterialListBox.SelectedItems.Count == 1
                 && MaterialListBox.IsItemClicked == true
                )
            {
                if (m_IsContextMenuShow)
                {
                    return;
                }

                MaterialListBox.PrepareDragItem = true;
                // Clearing IsItemClicked makes one click start at most one drag.
                MaterialListBox.IsItemClicked = false;
                SourceAdvance DragItem = (SourceAdvance)this.MaterialListBox.SelectedItem;
                MaterialListBox.StoryBoardDragType = PbControls.StoryBoardDragTypeEnum.InnerDrop;
                try
                {
                    // DoDragDrop runs until the drop ends. The payload is the SourceAdvance
                    // itself, which GetDragDropScence reads back; any exception from the drag is
                    // swallowed.
                    DragDrop.DoDragDrop(this.MaterialListBox, DragItem, DragDropEffects.All);
                }
                catch { }
            }
        }

        /// <summary>
        /// A single click re-enables playback-driven selection and reports the clicked item's
        /// range.
        /// </summary>
        private void OnPreviewItemClick(object sender, RoutedEventArgs e)
        {
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);
            m_CanSelectChanged = true;
            PbControls.StoryBoardListViewItem sbitem = e.OriginalSource as PbControls.StoryBoardListViewItem;

            if (sbitem != null)
            {
                SourceAdvance src = sbitem.DataItem as SourceAdvance;
                if (src != null)
                {
                    if (ItemSelectChanged != null)
                    {
                        ItemSelectChanged(sender, new StoryBoradAreaEventArgs(src.TimelineRange));
                    }
                }
            }
        }

        /// <summary>
        /// A press turns off playback-driven selection until the click completes, except right
        /// after a double click. The double-click flag is consumed here either way.
        /// </summary>
        private void OnPreviewItemMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            if (!m_IsDoubleClicked)
            {
                m_CanSelectChanged = false;
            }
            m_IsDoubleClicked = false;
        }

        /// <summary>
        /// 右クリックメニュー選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewItemRClick(object sender, RoutedEventArgs e)
        {
            // Updates the current source from the list's SelectedIndex, then reports the
            // right-clicked item's range.
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);
            m_CanSelectChanged = true;
            PbControls.StoryBoardListViewItem sbItem = e.OriginalSource as PbControls.StoryBoardListViewItem;

            if (sbItem != null)
            {
                SourceAdvance src = sbItem.DataItem as SourceAdvance;
                if (src != null)
                {
                        PbSourceMgr.SetCurrentSource(MaterialListBox.SelectedIndex);
                        if (ItemMouseRClick != null)
                    {
                        ItemMouseRClick(sender, new StoryBoradAreaEventArgs(src.TimelineRange));
                    }                                      
                }
            }
        }

        /// <summary>
        ///  ダブルクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewItemDbClick(object sender, RoutedEventArgs e)
        {
            // Unlike a single click, a double click turns the wait cursor off.
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(false);
            m_IsDoubleClicked = true;
            m_CanSelectChanged = true;
            PbControls.StoryBoardListViewItem sbItem = e.OriginalSource as PbControls.StoryBoardListViewItem;

            if (sbItem != null)
            {
                SourceAdvance src = sbItem.DataItem as SourceAdvance;
                if (src != null)
                {
                    if (ItemDBClick != null)
                    {
                        ItemDBClick(sender, new StoryBoradAreaEventArgs(src.TimelineRange));
                    }
                }
            }
        }
        #endregion




        // ■共通メソッド

        // ■プライベートメソッド


        /// <summary>
        /// Scenceにドロップ
        /// </summary>
        /// <param name="material"></param>
        /// <param name="sa"></param>
        /// <returns></returns>
        private bool DropMaterialOnScence(IMaterialAdvanceBase material, SourceAdvance sa)
        {
            // Returns false without side effects when either argument is null.
            if (material == null || sa == null)
            { return false; }

            // A material whose file is gone is reported and removed from the material manager
            // (through its Header for animations); the item is left unchanged and false is
            // returned.
            if (File.Exists(material.Material.Filename) == false)
            {
                ErrorId error_code = ErrorId.FILE_NOT_EXSIT;
                ErrorCase.ShowErrorMessage(error_code);

                IAnimation animation = material as IAnimation;
                if (animation != null)
                {
                    PbMaterialMgr.RemoveMaterial(animation.Header);
                }
                else
                {
                    PbMaterialMgr.RemoveMaterial(material);
                }
                return false;
            }

            // Stills start at frame 0; a movie that is an IAnimation starts at its own StartFrame.
            ulong startFrame = 0;//写真の時

            if (material.Type == MaterialType.Movie)
            {
                IAnimation animation = material as IAnimation;
                if (animation != null)
                {
                    startFrame = animation.StartFrame;  //動画の場合
                }
            }

            if (ItemPreDrop != null)
            {
                ItemPreDrop(this, new StoryBoradAreaEventArgs(sa.TimelineRange));
            }

            //項目修正（写真差し替え）
            PbProjectMgr.SetProjectChanged(PbCore.WindowHandleGetter.GetWindowHandle(Application.Current.MainWindow));
            // Replaces the item's material, passing the item's current Material as the last
            // argument.
            PbSourceMgr.ReplaceSource(material, sa, startFrame, sa.Material);

            m_CanSelectChanged = true;

            if (ItemDroped != null)
            {
                ItemDroped(this, new StoryBoradAreaEventArgs(sa.TimelineRange));
            }
            return true;
        }

        /// <summary>
        /// Resolves the dragged item and the drop target from the drag data and the last drag
        /// target. Every out value stays null or -1 when a step fails. It then shifts the target
        /// index for the splitter side.
        /// </summary>
        private void GetDragDropScence(IDataObject dataObject, out SourceAdvance src, out SourceAdvance des, out int srcIndex, out int desIndex)
        {
            src = null;
            des = null;
            srcIndex = INVALID_INDEX;
            desIndex = INVALID_INDEX;
            //情報はベースから取得
            if (dataObject == null)
            {
                return;
            }
            if (this.MaterialListBox.LastDragItem == null)
            {
                return;
            }

            src = dataObject.GetData(typeof(SourceAdvance)) as SourceAdvance;
            if (src == null)
            {
                return;
            }

            des = this.MaterialListBox.LastDragItem.DataItem as SourceAdvance;
            if (des == null)
            {
                return;
            }

            srcIndex = PbSourceMgr.GetSourceCollection().IndexOf(src);
            desIndex = PbSourceMgr.GetSourceCollection().IndexOf(des);

            // Moving right onto a left splitter targets the item before it; for example, source 2
            // dropped before item 5 gives target 4, clamped at 0.
            if (srcIndex < desIndex)
            {
                if (MaterialListBox.LastDragItem.IsShowLeftSplitter == true)
                {
                    desIndex = desIndex - 1 < 0 ? 0 : desIndex - 1;
                    des = PbSourceMgr.GetSourceCollection()[desIndex];
                }
            }
            else if (srcIndex > desIndex)
            {
                // Moving left onto a right splitter targets the item after it; for example, source
                // 6 dropped after item 3 gives target 4, clamped at the last index.
                if (MaterialListBox.LastDragItem.IsShowRightSplitter == true)
                {
                    int lastindex = PbSourceMgr.GetSourceCollection().Count - 1;

                    desIndex = desIndex + 1 > lastindex ? lastindex : desIndex + 1;
                    des = PbSourceMgr.GetSourceCollection()[desIndex];
                }
            }

        }

        /// <summary>
        /// Moves the item at srcIndex to desIndex after the user confirms.
        /// </summary>
        private void DropScenceSort(int srcIndex, int desIndex)
        {
            //交換じゃないときはPOPを出して処理
            bool isCheck = false;

            IMessageBoxParent parent = null;
            Window parentWindow = Window.GetWindow(this);
            if (parentWindow != null)
            {
                parent = parentWindow as IMessageBoxParent;
            }

            // Only a No answer cancels; any other result goes ahead with the move.
            if (MessageBoxResult.No == PbMessageBox.ShowSceneMoveInfo(parent, ref isCheck))
            {
                return;
            }

            WndWaitHook.GetWaitHook(WinKey).IsAwaysWait = true;
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);
            // Captured before the move, so both events report the range of the item that stood at
            // the destination beforehand.
            var source = PbSourceMgr.GetSourceCollection()[desIndex];
            if (ItemPreDrop != null)
            {
                ItemPreDrop(this, new StoryBoradAreaEventArgs(source.TimelineRange));
            }

            PbProjectMgr.SetProjectChanged(PbCore.WindowHandleGetter.GetWindowHandle(Application.Current.MainWindow));

            // ForwardExcute performs the move; DropScenceExchange calls ExchangeExcute on the same
            // kind of command instead.
            SourceCommandFactory.Create(srcIndex, desIndex).ForwardExcute();

            m_CanSelectChanged = true;

            if (ItemDroped != null)
            {
                ItemDroped(this, new StoryBoradAreaEventArgs(source.TimelineRange));
            }
            WndWaitHook.GetWaitHook(WinKey).IsAwaysWait = false;
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(false);
        }

        /// <summary>
        /// Swaps the items at the two indexes after the same confirmation. The wait-cursor handling
        /// and the events around it are the same as in DropScenceSort.
        /// </summary>
        private void DropScenceExchange(int srcIndex, int desIndex)
        {
            bool isCheck = false;

            IMessageBoxParent parent = null;
            Window parentWindow = Window.GetWindow(this);
            if (parentWindow != null)
            {
                parent = parentWindow as IMessageBoxParent;
            }

            if (MessageBoxResult.No == PbMessageBox.ShowSceneMoveInfo(parent, ref isCheck))
            {
                return;
            }

            PbCore.WndWaitHook.GetWaitHook(WinKey).IsAwaysWait = true;
            PbCore.WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(true);
            var source = PbSourceMgr.GetSourceCollection()[desIndex];
            if (ItemPreDrop != null)
            {
                ItemPreDrop(this, new StoryBoradAreaEventArgs(source.TimelineRange));
            }

            //項目修正（交換）
            PbProjectMgr.SetProjectChanged(PbCore.WindowHandleGetter.GetWindowHandle(Application.Current.MainWindow));

            SourceCommandFactory.Create(srcIndex, desIndex).ExchangeExcute();

            m_CanSelectChanged = true;

            if (ItemDroped != null)
            {
                ItemDroped(this, new StoryBoradAreaEventArgs(source.TimelineRange));
            }
            WndWaitHook.GetWaitHook(WinKey).IsAwaysWait = false;
            WndWaitHook.GetWaitHook(WinKey).ChangeWaitCursor(false);
        }
    }
}
