/*
 * A WPF storyboard panel that lists the project's source items in MaterialListBox, keeps the list
 * selection in step with playback, and lets the user edit each item's comment in place. The
 * constructor starts a background comment fetch when the project has changed, and
 * Event_OnUpdateComments copies each fetched Title onto the matching source item. Clicking a
 * comment swaps its TextBlock for a TextBox; Tab and Shift+Tab move the editor to the next or
 * previous item that has a title. ExitCommentEditState commits the text to CommentInfo and copies
 * it to every movie item whose title has the same in/out points. The text play command is stopped
 * and restarted around each commit, and selection, arrow-key and click handlers move the current
 * source in PbSourceMgr and raise events for the host.
 */
using Briradex.PoolBar.Area.Preview;
using Poolbar.DataSource.PreviewData;
using Poolbar.DataSource.ProjectData;
using PbControls;
using PbCore;
using Poolbar.EngineFacade;
using PreviewControls;
using PbAreas;
using PbResource;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Briradex.PoolBar.Area.Preview
{
    public partial class TxtStoryBoardArea : System.Windows.Controls.UserControl
    {

        #region Event handlers

        /// <summary>
        /// Raised with the clicked item's TimelineRange by OnPreviewItemClick, but only when the
        /// click does not complete entry into comment editing.
        /// </summary>
        public event StoryBoardAreaEventHandler SourceClicked;
        public event StoryBoardAreaEventHandler SourceDoubleClicked;
        /// <summary>
        /// Raised by OnPreviewKeyDown with the TimelineRange of the left or right neighbour of the
        /// selected item.
        /// </summary>
        public event StoryBoardAreaEventHandler SourceKeyDowned;
        /// <summary>
        /// Raised by SetItemSelected, with a new object as sender, when FindPlayItem finds no
        /// playing item for the frame.
        /// </summary>
        public event System.EventHandler SourceItemIsNull;
        /// <summary>
        /// Raised on item clicks, on Left/Right keys, and by SetCurrentItemPlaying when Tab moves
        /// the comment editor to another item.
        /// </summary>
        public event StoryBoardAreaEventHandler PreviewItemClick;
        /// <summary>
        /// Raised whenever comment editing starts: at mouse-down on a comment, again when the item
        /// click completes entry, and on a Tab switch.
        /// </summary>
        public event StoryBoardAreaEventHandler CommentEditState;
        public event StoryBoardAreaEventHandler ItemMouseRClick;
        public event SelectionChangedEventHandler MeterialListSelectionChanged;
        public event RoutedEventHandler ContextMenuPlayClick;
        /// <summary>
        /// Raised with null sender and null args as the last step of ExitCommentEditState, after
        /// all edit state has been cleared.
        /// </summary>
        public event RoutedEventHandler ExitCommentEdit;
        #endregion

        #region Fields

        /// <summary>
        /// Marks "no item". m_CurrentIndex starts here, and SwitchNextCommentEdit only acts when
        /// the target index is greater than this.
        /// </summary>
        const int INVALID_INDEX = -1;
        /// <summary>
        /// tboxCommentEdit_TextChanged cuts the edit box text back to this many characters.
        /// </summary>
        private const int COMMENT_EDIT_MAX_LENGTH = 400;

        /// <summary>
        /// Resource keys that OnLoaded resolves through StringLoader into m_StrTitleInput and
        /// m_StrCommentInput. These are the prompts shown when a comment is empty.
        /// </summary>
        const string STR_TITLE_INPUT = "D_TXT_TIMELINE_STR_5_1";
        const string STR_COMMENT_INPUT = "D_TXT_TIMELINE_STR_5_2";

        private PbCore.PlayStatus m_playStatus = PbCore.PlayStatus.STOP;

        string m_CurrentCommentText = string.Empty;
        /// <summary>
        /// List index of the item whose IsPlaying is Visible. MeterialListSelection and
        /// SwitchNextCommentEdit update it, and Tab navigation starts from it.
        /// </summary>
        int m_CurrentIndex = INVALID_INDEX;
        readonly object m_ObjLock = new object();
        private string m_ParentWinKey = string.Empty;
        /// <summary>
        /// These stay empty until OnLoaded runs, so a placeholder written before then shows an
        /// empty string.
        /// </summary>
        private string m_StrTitleInput = string.Empty;
        private string m_StrCommentInput = string.Empty;

        /// <summary>
        /// Set to false when no item is playing, or when the selected item has no title.
        /// MeterialListSelection resets it from HasNoTitle.
        /// </summary>
        private bool m_IsCurrentSourceCanEdit = true;//当前素材是否可编辑

        #endregion

        #region Properties
        
        /// <summary>
        /// 播放状态属性
        /// </summary>
        public PbCore.PlayStatus PlayStatus
        {
            get
            {
                return m_playStatus;
            }
            set
            {
                m_playStatus = value;
            }
        }

        public PreviewCommand TextPlayCommand
        {
            get
            {
                return m_TextPlayCommand;
            }
        }
        public bool IsCommentEdit
        {
            get
            {
                return m_IsCommentEdit;
            }
        }
        /// <summary>
        /// Fetched lazily from PbSourceMgr on first access and cached. The code indexes it with
        /// MaterialListBox indices, so both must stay in the same order.
        /// </summary>
        public PbCore.SourceAdvanceCollection SourceCollection
        {
            get
            {
                if (null == m_SourceCollection)
                {
                    m_SourceCollection = PbCore.PbSourceMgr.GetSourceCollection();
                }
                return m_SourceCollection;
            }
        }
        /// <summary>
        /// Set to true by ExitCommentEditState whenever a comment is committed or cleared. It is
        /// cleared only through this setter.
        /// </summary>
        public bool IsCommentOrTitleChange
        {
            get
            {
                return m_IsCommentOrTitleChange;
            }
            set
            {
                m_IsCommentOrTitleChange = value;
            }
        }
        public PbControls.StoryBoardListView ActiveListView
        {
            get
            {
                return this.MaterialListBox;
            }
        }
        public string WinKey
        {
            get
            {
                return m_ParentWinKey;
            }
            set
            {
                m_ParentWinKey = value;
            }
        }
        public bool IsCurrentSourceCanEdit
        {
            get
            {
                return m_IsCurrentSourceCanEdit;
            }
        }
        #endregion

        #region Methodes

        // Initiliaze
        public TxtStoryBoardArea()
        {
            InitializeComponent();
            try
            {
                // Comments are refetched if the project was flagged as changed, if no previous
                // project Uuid is recorded, if the Uuid differs (case-insensitive), or if the
                // previous fetch has not finished.
                if (PbProjectMgr.IsProjectChanged || string.IsNullOrEmpty(PbProjectMgr.LastProjectUuid)
                    || !string.Equals(PbProjectMgr.LastProjectUuid, PbProjectMgr.CurrentProject.Uuid, StringComparison.CurrentCultureIgnoreCase) ||
                    !PbFacadeManager.CreateFacade().IsGetCommentsFinished())
                {
                    // State is reset before the new fetch: the source manager is cleared, the
                    // current Uuid is recorded, and any running fetch is cancelled so two fetches
                    // do not overlap.
                    PbProjectMgr.IsProjectChanged = false;
                    PbSourceMgr.Clear();
                    PbProjectMgr.LastProjectUuid = PbProjectMgr.CurrentProject.Uuid;
                    PbFacadeManager.CreateFacade().CancelGetComments(false);
                    // The fetch runs on a background thread so the constructor returns at once.
                    // Titles arrive later through Event_OnUpdateComments. Any exception in this
                    // block is swallowed and the control still initialises.
                    Thread t = new Thread(new ThreadStart(GetComments));
                    t.IsBackground = true;
                    t.Start();
                }
            }
            catch
            {
            }
            // Images are attached for the whole range, from 0 to Count, and the first source
            // becomes current.
            PbSourceMgr.AttachImage(0, SourceCollection.Count);

            if (null != SourceCollection)
            {
                PbSourceMgr.SetCurrentSource(0);
            }
            // Until this flag is set, MeterialListSelection ignores selection changes, including
            // those made during InitializeComponent.
            m_IsInitialize = true;
        }

        public void SetItemSelected(ulong framenum)
        {
            int index;
            // A frame of ulong.MaxValue chooses index 0, so the first item is scrolled into view
            // below. Any other frame chooses the last index, which never scrolls.
            if (ulong.MaxValue == framenum)
            {
                index = 0;
            }
            else
            {
                index = MaterialListBox.Items.Count - 1;
            }

            // No scrolling while the user drags the scroll thumb or when the list cannot scroll.
            if (0 == index
                && !MaterialListBox.IsDragThumb
                && MaterialListBox.IsScrollAvail)
            {
                MaterialListBox.ScrollIntoView(MaterialListBox.Items[index]);
            }
            // Selection is left alone while a click or key press on the list is being handled, or
            // while a comment click is entering edit mode, so playback does not fight the user's
            // choice.
            if (!MaterialListBox.IsItemClickRaise && !MaterialListBox.IsKeyDownRaise && !m_IsIntoCommentEdit)
            {
	            SourceAdvanceCollection sourceCollection = this.SourceCollection;
	            // FindPlayItem fills PlayingList for this frame. The last entry becomes the
	            // selection; for example, if PlayingList holds the items at 3 and 4, index 4 is
	            // selected.
	            sourceCollection.FindPlayItem(framenum);
                if (sourceCollection.PlayingList.Count > 0)
                {
                    int setIndex = sourceCollection.IndexOf(sourceCollection.PlayingList[sourceCollection.PlayingList.Count - 1]);
                    //新gspec Story模式下播放单击第二素材位置不会红选中
                    if (m_IsFirstSetItem)
                    {
                        // Only on the first call, the selection is first moved to 0, or to -1 if
                        // it is already 0. The assignment of setIndex then always follows a real
                        // change. Example: selection 2 and setIndex 2 gives 0, then 2.
                        m_IsFirstSetItem = false;
                        if (0 != this.MaterialListBox.SelectedIndex)
                        {
                            this.MaterialListBox.SelectedIndex = 0;
                        }
                        else
                        {
                            this.MaterialListBox.SelectedIndex = -1;
                        }
                    }
                    this.MaterialListBox.SelectedIndex = setIndex;
                }
                else
                {
                    // No item plays at this frame: the list is deselected and comment editing is
                    // marked as not allowed.
                    this.MaterialListBox.SelectedIndex = -1;
                    m_IsCurrentSourceCanEdit = false;
                    if (this.SourceItemIsNull != null)
                    {
                        this.SourceItemIsNull(new object(), new EventArgs());
                    }
                }
            }
        }

        public void SetFontEditState(bool state)
        {
            m_IsFontEditState = state;
        }

        /// <summary>
        /// 是否正常退出编辑状态
        /// </summary>
        public void ExitCommentEditState()
        {
            if (m_CurrentCommentEditTextBox != null && m_CurrentCommentEditTextBlock != null)
            {
                // Trailing whitespace is dropped, so a comment of only spaces counts as empty and
                // takes the clearing branch.
                string commentText = m_CurrentCommentEditTextBox.Text.TrimEnd();
                if (!string.IsNullOrEmpty(commentText))
                {
                    // Nothing is written unless the user actually typed. m_IsCommentChanged is set
                    // only by user text changes, see tboxCommentEdit_TextChanged.
                    if (m_IsCommentChanged)
                    {
                        if(null != m_TextPlayCommand)
                        {
                            // Playback is stopped before CommentInfo changes and sent PLAY again
                            // afterwards. The STOP and PLAY each happen only if OnLoaded has
                            // already obtained the command.
                            m_TextPlayCommand.Id = PreviewCommandID.STOP_CMD;
                            m_TextPlayCommand.raise_OnCommandChange(null);
                        }
                        if(null != m_CurrentSourceAdvance)
                        {
                            m_IsCommentOrTitleChange = true;
                            m_CurrentSourceAdvance.CommentInfo = commentText;
                            m_CurrentCommentEditTextBlock.Text = commentText;

                            // The position in the collection is looked up again, so the index
                            // passed to UpdateSameComment stays correct even if m_CurrentIndex has
                            // moved.
                            int sourceIndex = SourceCollection.IndexOf(m_CurrentSourceAdvance);

                            UpdateSameComment(sourceIndex);
                        }
                        if(null != m_TextPlayCommand)
                        {
                            m_TextPlayCommand.Id = PreviewCommandID.PLAY_CMD;
                            m_TextPlayCommand.raise_OnCommandChange(null);
                        }
                    }
                }
                else
                {
                    // The comment was cleared. CommentInfo becomes empty and the TextBlock shows a
                    // prompt instead of blank text.
                    if(null != m_CurrentSourceAdvance)
                    {
                        if (m_IsCommentChanged)
                        {
                            if (null != m_TextPlayCommand)
                            {
                                m_TextPlayCommand.Id = PreviewCommandID.STOP_CMD;
                                m_TextPlayCommand.raise_OnCommandChange(null);
                            }
                            m_IsCommentOrTitleChange = true;
                            m_CurrentSourceAdvance.CommentInfo = string.Empty;
                            // Picture items show the title prompt; every other type shows the
                            // comment prompt.
                            if (SourceType.PICTURE == m_CurrentSourceAdvance.Type)
                            {
                                m_CurrentCommentEditTextBlock.Text = m_StrTitleInput;
                            }
                            else
                            {
                                m_CurrentCommentEditTextBlock.Text = m_StrCommentInput;
                            }
                            int sourceIndex = SourceCollection.IndexOf(m_CurrentSourceAdvance);

                            UpdateSameComment(sourceIndex);
                            if (null != m_TextPlayCommand)
                            {
                                m_TextPlayCommand.Id = PreviewCommandID.PLAY_CMD;
                                m_TextPlayCommand.raise_OnCommandChange(null);
                            }
                        }
                    }
                }
                
                // From here, every exit runs the same teardown whether or not anything was saved:
                // the TextBlock is shown again and all edit flags return to their idle values.
                m_CurrentCommentEditTextBox.Visibility = Visibility.Collapsed;
                m_CurrentCommentEditTextBlock.Visibility = Visibility.Visible;
                m_IsCommentEdit = false;
                m_IsFirstIntoText = true;
                m_IsCommentChanged = false;

                // m_IsCommentBoxClear makes tboxCommentEdit_TextChanged ignore this clearing, so
                // it does not count as a user change.
                m_IsCommentBoxClear = true;
                m_CurrentCommentEditTextBox.Text = string.Empty;
                m_IsCommentBoxClear = false;

                m_CurrentCommentEditTextBox = null;
                m_CurrentCommentEditTextBlock = null;
                m_CurrentSourceAdvance = null;
                // The shared context menu is restored to the item. OnPreviewItemClick and
                // SwitchNextCommentEdit removed it while editing.
                if (null != m_CurrentStoryBoardListViewItem)
                {
                    m_CurrentStoryBoardListViewItem.ContextMenu = m_ScenceItemContextMenu;
                    m_CurrentStoryBoardListViewItem = null;
                }
                if (null != ExitCommentEdit)
                {
                    ExitCommentEdit(null,null);
                }
            }
        }

        public void RefreshALLCommentInfo()
        {
            StoryBoardListViewItem currentItem = null;
            TextBlock tbCommentBlock = null;
            if (null != SourceCollection)
            {
                // Only items with a Title and a non-empty CommentInfo are refreshed. Items with
                // empty comments keep whatever text they show now.
                for (int i = 0; i < SourceCollection.Count; i++)
                {
                    if (null != SourceCollection[i].Title)
                    {
                        if (!string.IsNullOrEmpty(SourceCollection[i].CommentInfo))
                        {
                            // ContainerFromIndex returns null for items whose containers are not
                            // generated, such as virtualised off-screen rows, so those are
                            // skipped.
                            currentItem = MaterialListBox.ItemContainerGenerator.ContainerFromIndex(i) as StoryBoardListViewItem;
                            if (null != currentItem)
                            {
                                // The comment goes into tbComment if it is visible, otherwise into
                                // tbTitle if that one is visible. An item with neither visible is
                                // left unchanged.
                                tbCommentBlock = currentItem.Template.FindName("tbComment", currentItem) as TextBlock;
                                if (null != tbCommentBlock && Visibility.Visible == tbCommentBlock.Visibility)
                                {
                                    tbCommentBlock.Text = SourceCollection[i].CommentInfo;
                                }
                                else
                                {
                                    tbCommentBlock = currentItem.Template.FindName("tbTitle", currentItem) as TextBlock;
                                    if (null != tbCommentBlock && Visibility.Visible == tbCommentBlock.Visibility)
                                    {
                                        tbCommentBlock.Text = SourceCollection[i].CommentInfo;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void RefreshCurrentCommentInfo()
        {
            // Relies on m_CurrentIndex being a valid index, which it is only after a selection has
            // been handled.
            RefreshCommentShowInfo(m_CurrentIndex, SourceCollection[m_CurrentIndex].CommentInfo);
        }

        #endregion

        #region Event process

        private bool GetSourceSrcAndDesc(DragEventArgs e, out int srcIndex, out int descIndex, out SourceAdvance src, out SourceAdvance desc)
        {
            bool result = true;
            srcIndex = 0;
            descIndex = 0;
            desc = null;
            src = e.Data.GetData(typeof(SourceAdvance)) as SourceAdvance;
            return result;
        }


        private void InsertSrcToDesc(int srcIndex, int descIndex, SourceAdvance desc)
        {
        }
        private void InitScenceItemContextMenu()
        {
            // Only one menu instance is built; OnItemLoaded hands this same object to every item.
            if (null == m_ScenceItemContextMenu)
            {
                m_ScenceItemContextMenu = new ScenceItemContextMenu();
                Binding bindCommentInput = new Binding();
                bindCommentInput.Source = this;
                bindCommentInput.Path = new System.Windows.PropertyPath("ContentButtonStatus");
                m_ScenceItemContextMenu.SetBinding(ScenceItemContextMenu.CanInputCommentProperty, bindCommentInput);
                m_ScenceItemContextMenu.Opened += new RoutedEventHandler(m_ScenceItemContextMenu_Opened);
                m_ScenceItemContextMenu.Closed += new RoutedEventHandler(m_ScenceItemContextMenu_Closed);
                m_ScenceItemContextMenu.PlayMenuClick += new RoutedEventHandler(m_ScenceItemContextMenu_PlayMenuClick);
                m_ScenceItemContextMenu.ScenceAdjustMenuClick += new RoutedEventHandler(m_ScenceItemContextMenu_ScenceAdjustMenuClick);
                m_ScenceItemContextMenu.ScenceCommentInputMenuClick += new RoutedEventHandler(m_ScenceItemContextMenu_ScenceCommentInputMenuClick);
            }
        }

        //保持title和comment一致
        private void UpdateSameComment(int commentIndex)
        {
            SourceAdvance source = null;
            // Only movie items that have a title are synced. A change to any other item stays on
            // that item.
            if ((SourceType.MOVIE == SourceCollection[commentIndex].Type) && !SourceCollection[commentIndex].HasNoTitle)
            {
                //如果是影片且有title
                ulong sourceLeft = SourceCollection[commentIndex].Title.TitleEx.InOut.InPoint;
                ulong sourceRight = SourceCollection[commentIndex].Title.TitleEx.InOut.OutPoint;
                string strComment = SourceCollection[commentIndex].CommentInfo;

                //保存当前设置到Title集合中
                PbSourceMgr.CloneTitleCollection(SourceCollection[commentIndex].Title, commentIndex, true);
                //title时间相同，comment就相同
                for (int i = 0; i < SourceCollection.Count; i++)
                {
                    // This scan stops early, so it expects items ordered by ascending title
                    // InPoint. Example: edit [100,200] with InPoints 0,100,100,300 updates matches
                    // at index 1 or 2 and stops at 300.
                    source = SourceCollection[i];
                    if (SourceType.MOVIE == source.Type && !source.HasNoTitle)
                    {
                        // Another movie matches only if both its InPoint and its OutPoint equal
                        // the edited item's. Each match gets the comment, its display is
                        // refreshed, and its Title is cloned back.
                        if ((i != commentIndex) && (sourceLeft == source.Title.TitleEx.InOut.InPoint && sourceRight == source.Title.TitleEx.InOut.OutPoint))
                        {
                            //更新comment                            
                            source.CommentInfo = strComment;
                            RefreshCommentShowInfo(i, strComment);

                            //保存当前设置到Title集合中
                            PbSourceMgr.CloneTitleCollection(source.Title, i, true);
                        }
                        else
                        {
                            // A non-matching item is checked here, and so is the edited item
                            // itself. The edited item's InPoint equals sourceLeft, so the scan
                            // goes on past it.
                            if (source.Title.TitleEx.InOut.InPoint > sourceLeft)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }
        private void RefreshCommentShowInfo(int index, string comment)
        {
            // The container is null for items that have not been generated, and then nothing is
            // shown to change.
            StoryBoardListViewItem item = MaterialListBox.ItemContainerGenerator.ContainerFromIndex(index) as StoryBoardListViewItem;
            if (null != item)
            {
                TextBlock tbCommentBlock = item.Template.FindName("tbComment", item) as TextBlock;
                if (null != tbCommentBlock)
                {
                    // An empty comment shows the comment prompt. This method always writes to
                    // tbComment, never to tbTitle.
                    if (!string.IsNullOrEmpty(comment))
                    {
                        tbCommentBlock.Text = comment;
                    }
                    else
                    {
                        tbCommentBlock.Text = m_StrCommentInput;
                    }
                }
            }
        }

        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        private childItem FindVisualChildScrollBar<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            int num = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < num; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    ScrollBar scrollBar = child as ScrollBar;
                    if (scrollBar != null && scrollBar.Orientation == Orientation.Horizontal)
                    {
                        return child as childItem;
                    }
                }
                else
                {
                    childItem childOfChild = FindVisualChildScrollBar<childItem>(child);

                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
        #endregion

        #region UI event

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The prompt strings are loaded here and not in the constructor, so they are available
            // only after the control is loaded.
            m_StrTitleInput = StringLoader.GlobalStringLoader.GetString(STR_TITLE_INPUT);
            m_StrCommentInput = StringLoader.GlobalStringLoader.GetString(STR_COMMENT_INPUT);

            Style simpleScrollViewer = this.Resources["SimpleScrollViewer"] as Style;
            if (null != simpleScrollViewer && null != TempScrollViewer)
            {
                TempScrollViewer.Style = simpleScrollViewer;
            }
            // Fills the text play command and handler that ExitCommentEditState uses. Until this
            // runs both are null, and commits skip STOP/PLAY.
            PbProjectMgr.GetCurrentProjectPlay(PlayerWindType.TXT,
                 out m_TextPlayCommand, out m_TextplayHandler);
        }
        private void OnItemDrop(object sender, ItemDragEventArgs e)
        {
        }

        private void OnListViewDrop(object sender, DragEventArgs e)
        {
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys do nothing while a comment TextBox has focus.
            if (m_IsCommentEdit)
            {//如果在Comment编辑状态，则左右键无响应
                return;
            }
            // The list sets this flag while it handles the key itself. Only then is the neighbour
            // looked up.
            if (this.MaterialListBox.IsKeyDownRaise)
            {
                PbCore.WndWaitHook.GetWaitHook(m_ParentWinKey).ChangeWaitCursor(true);
                PbCore.SourceAdvanceCollection collection = this.SourceCollection;
                SourceAdvance sourceSearch = null;
                if (e.Key == Key.Right)
                {
                    // Right on the last item, or Left on the first, returns without raising
                    // anything.
                    if ((this.MaterialListBox.SelectedIndex + 1) > (this.MaterialListBox.Items.Count - 1))
                    {
                        return;
                    }
                    sourceSearch = collection[this.MaterialListBox.SelectedIndex + 1]; ;
                }
                if (e.Key == Key.Left)
                {
                    if ((this.MaterialListBox.SelectedIndex - 1) < 0)
                    {
                        return;
                    }
                    sourceSearch = collection[this.MaterialListBox.SelectedIndex - 1];
                }
                if (null != sourceSearch)
                {
                    // SetCurrentSource receives the SelectedIndex as it stands during the key
                    // event, while both events carry the neighbour's TimelineRange.
                    PbCore.PbSourceMgr.SetCurrentSource(this.MaterialListBox.SelectedIndex);
                    if (SourceKeyDowned != null)
                    {
                        SourceKeyDowned(sender, new StoryBoradAreaEventArgs(sourceSearch.TimelineRange));
                    }
                    if (this.PreviewItemClick != null)
                    {
                        PreviewItemClick(sender, new StoryBoradAreaEventArgs(sourceSearch.TimelineRange));
                    }
                  
                }
            }
        }
        private void OnItemLoaded(object sender, RoutedEventArgs e)
        {
            StoryBoardListViewItem item = e.OriginalSource as StoryBoardListViewItem;
            InitScenceItemContextMenu();
            // Each item gets the single shared menu, and it is created on the first item that
            // loads.
            item.ContextMenu = m_ScenceItemContextMenu;
        }

        void m_ScenceItemContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            
        }
        void m_ScenceItemContextMenu_Closed(object sender, RoutedEventArgs e)
        {
        }
        void m_ScenceItemContextMenu_ScenceCommentInputMenuClick(object sender, RoutedEventArgs e)
        {
        }

        void m_ScenceItemContextMenu_ScenceAdjustMenuClick(object sender, RoutedEventArgs e)
        {
        }

        void m_ScenceItemContextMenu_PlayMenuClick(object sender, RoutedEventArgs e)
        {
            // The context menu's Play item is forwarded unchanged to the host.
            if (null != ContextMenuPlayClick)
            {
                ContextMenuPlayClick(sender, e);
            }
        }

        private void OnDrag_MouseMove(object sender, MouseEventArgs e)
        {
            
        }

        private void OnPreviewItemClick(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while a comment is being edited, so focus stays in the TextBox.
            if (m_IsCommentEdit)
            {
                return;
            }
            PbCore.WndWaitHook.GetWaitHook(m_ParentWinKey).ChangeWaitCursor(true);
            StoryBoardListViewItem item = e.OriginalSource as StoryBoardListViewItem;
            if (null != item)
            {
                PbCore.SourceAdvance source = item.DataItem as PbCore.SourceAdvance;
                if (m_IsIntoCommentEdit)//进入comment编辑状态，光标直接移入comment编辑框中
                {
                    // The flag was set by OnCommentMouseLeftButtonDown for this same click, so
                    // this click completes entry into editing instead of acting as an item click.
                    m_IsIntoCommentEdit = false;
                    if (null != m_CurrentCommentEditTextBox)
                    {
                        if (null != CommentEditState)
                        {
                            CommentEditState(sender, new StoryBoradAreaEventArgs(source.TimelineRange));
                        }
                        // The source is recorded so that ExitCommentEditState knows which item to
                        // commit to.
                        m_CurrentSourceAdvance = source;
                        m_CurrentCommentEditTextBox.SelectAll();
                        m_CurrentCommentEditTextBox.Focus();
                        m_IsCommentEdit = true;
                    }
                    m_CurrentStoryBoardListViewItem = item;
                    // The item loses its context menu while editing; ExitCommentEditState puts it
                    // back.
                    m_CurrentStoryBoardListViewItem.ContextMenu = null;
                }
                else
                {
                    // A plain click: the host is told through both SourceClicked and
                    // PreviewItemClick with the item's range.
                    if (SourceClicked != null)
                    {
                        SourceClicked(sender, new StoryBoradAreaEventArgs(source.TimelineRange));
                    }
                    if (this.PreviewItemClick != null)
                    {
                        PreviewItemClick(sender, new StoryBoradAreaEventArgs(source.TimelineRange));
                    }
                }
            }
        }

        private void OnPreviewItemMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Each new press clears the double-click mark that PreviewItemDoubleClick sets.
            m_IsDoubleClicked = false;
        }

        private void OnPreviewItemRClick(object sender, RoutedEventArgs e)
        {
            // Right clicks are ignored during comment editing.
            if (m_IsCommentEdit)
            {//如果在Comment编辑状态，则左右键无响应
                return;
            }
            StoryBoardListViewItem item = e.OriginalSource as StoryBoardListViewItem;
            if (null != item)
            {
                PbCore.SourceAdvance source = item.DataItem as PbCore.SourceAdvance;
                if (null != source)
                {
                    // The current source follows the list's SelectedIndex, and the host gets the
                    // right-clicked item's range.
                    PbCore.PbSourceMgr.SetCurrentSource(this.MaterialListBox.SelectedIndex);
                    if (null != this.ItemMouseRClick)
                    {
                        this.ItemMouseRClick(sender, new StoryBoradAreaEventArgs(source.TimelineRange));
                    }
                }
            }
        }

        private void OnPreviewItemDbClick(object sender, RoutedEventArgs e)
        {
            StoryBoardListViewItem item = e.OriginalSource as StoryBoardListViewItem;
            this.PreviewItemDoubleClick(sender, item);
        }

        private void PreviewItemDoubleClick(object sender, StoryBoardListViewItem item)
        {
            // A double click still sets the mark and the wait cursor during editing, but
            // SourceDoubleClicked is then not raised.
            m_IsDoubleClicked = true;
            PbCore.WndWaitHook.GetWaitHook(m_ParentWinKey).ChangeWaitCursor(true);
            if (null != item)
            {
                PbCore.SourceAdvance source = item.DataItem as PbCore.SourceAdvance;
                if (null != SourceDoubleClicked)
                {
                    if (!m_IsCommentEdit)
                    {
                        SourceDoubleClicked(sender, new StoryBoradAreaEventArgs(source.TimelineRange));
                    }
                }
            }
        }

        //material滚动
        private void OnDragOutLine(object sender, DragOutLineEventArgs e)
        {
            // While a drag passes the left or right edge, the inner scroller moves one line that
            // way; other outline types are ignored.
            switch (e.OutLineType)
            {
                case OutLineType.Left:
                    {
                        e.InnerSrcoll.LineLeft();
                        break;
                    }
                case OutLineType.Right:
                    {
                        e.InnerSrcoll.LineRight();
                        break;
                    }
                default:
                    break;
            }
        }

        private void MeterialListSelection(object sender, SelectionChangedEventArgs e)
        {
            // Nothing happens before construction ends, on deselection (-1), or when the selection
            // already equals m_CurrentIndex. That last check stops SwitchNextCommentEdit from
            // being handled twice.
            if (!m_IsInitialize || -1 == this.MaterialListBox.SelectedIndex || m_CurrentIndex == this.MaterialListBox.SelectedIndex)
            {
                return;
            }
            PbCore.PbSourceMgr.SetCurrentSource(this.MaterialListBox.SelectedIndex);
          
            // The playing marker is moved: the old item is hidden (if any), then the new one is
            // shown, so only one item is Visible at a time.
            if (m_CurrentIndex >= 0)
            {
                this.SourceCollection[m_CurrentIndex].IsPlaying = Visibility.Hidden;
            }
            m_CurrentIndex = this.MaterialListBox.SelectedIndex;
            this.SourceCollection[m_CurrentIndex].IsPlaying = Visibility.Visible;

            // The new selection becomes the source an edit would commit to. It is editable only if
            // it has a title.
            m_CurrentSourceAdvance = this.SourceCollection[m_CurrentIndex];
            m_IsCurrentSourceCanEdit = !this.SourceCollection[m_CurrentIndex].HasNoTitle;

            //发送Material中的选择事件
            if (this.MeterialListSelectionChanged != null)
            {
                this.MeterialListSelectionChanged(sender, e);
            }
             //保证SelectedIndex改变时界面选中之前选中的素材项
            if (!this.MaterialListBox.IsDragThumb && null != this.MaterialListBox.SelectedItem
                && this.MaterialListBox.IsScrollAvail &&
                this.MaterialListBox.IsLoaded)
            {
                // The selection is scrolled into view only when the list is loaded, can scroll,
                // and the user is not dragging its thumb.
                this.MaterialListBox.ScrollIntoView(this.MaterialListBox.Items[this.MaterialListBox.SelectedIndex]);
            }
        }

        private void OnCommentMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            if (null != tb)
            {
                // Clicking another item's comment first commits the open edit. The cancel flag
                // then makes the old box's LostFocus skip a second exit.
                if (null != m_CurrentCommentEditTextBlock && tb != m_CurrentCommentEditTextBlock)//当前有处于comment编辑状态的素材，需要退出编辑状态
                {
                    m_IsCancelExitCommentEdit = true;
                    this.ExitCommentEditState();
                }
                SourceAdvance source = tb.DataContext as SourceAdvance;
                // A movie without a title cannot have a comment, so the click is ignored.
                if (null != source && SourceType.MOVIE == source.Type && source.HasNoTitle)
                {
                    return;
                }
                Grid commentGrid = tb.Parent as Grid;
                // The TextBox and the hover overlay are found by name in the Grid that holds the
                // clicked TextBlock. The hover is hidden so it does not cover the editor.
                TextBox tboxCommentEdit = commentGrid.FindName("tboxCommentEdit") as TextBox;
                Grid comment_hover = commentGrid.FindName("Comment_Hover") as Grid;
                if (null != comment_hover && Visibility.Visible == comment_hover.Visibility)
                {
                    comment_hover.Visibility = Visibility.Collapsed;
                }
                if (null != tboxCommentEdit)
                {
                    // Only the first half of entering edit mode happens here: the blocks are
                    // swapped. Focus and m_IsCommentEdit are set later by OnPreviewItemClick.
                    m_IsIntoCommentEdit = true;
                    if (null != CommentEditState)
                    {
                        CommentEditState(sender, new StoryBoradAreaEventArgs(source.TimelineRange));
                    }
                    m_CurrentCommentEditTextBlock = tb;
                    m_CurrentCommentEditTextBox = tboxCommentEdit;

                    // An existing comment is copied into the box. That copy fires TextChanged
                    // once, which m_IsFirstIntoText absorbs so it is not counted as an edit.
                    if (!string.IsNullOrEmpty(source.CommentInfo))
                    {
                        m_CurrentCommentText = tb.Text;
                        tboxCommentEdit.Text = tb.Text;
                    }
                    else
                    {
                        // There is no text to copy, so no absorbed TextChanged will come. The flag
                        // is cleared so the user's first keystroke counts as a change.
                        m_IsFirstIntoText = false;
                    }

                    // The TextBox's own context menu is removed before the box is shown in place
                    // of the TextBlock.
                    tboxCommentEdit.ContextMenu = null;
                    tb.Visibility = Visibility.Collapsed;
                    tboxCommentEdit.Visibility = Visibility.Visible;
                }
            }
        }

        private void OntbCommentPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Tab == e.Key)
            {//shift+tab向前切换；tab向后切换
                // Tab moves the editor forward and Shift+Tab moves it back, wrapping at both ends.
                // Example: with 5 items and m_CurrentIndex 4, Tab starts the search at 0.
                int nextIndex = INVALID_INDEX;
                StoryBoardListViewItem nextItem = null;
                if((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
                {
                    // Shift+Tab on the first item, for example index 0 of 5, wraps to 4 and then
                    // searches backward for an item with a title.
                    nextIndex = m_CurrentIndex - 1;
                    if (nextIndex < 0)//到达顶部，返回底部重新开始
                    {
                        nextIndex = MaterialListBox.Items.Count - 1;
                    }
                    GetForwardEditItem(ref nextIndex,ref nextItem);
                }
                else
                {
                    nextIndex = m_CurrentIndex + 1;
                    if (nextIndex >= MaterialListBox.Items.Count)//到达底部，返回顶部重新开始
                    {
                        nextIndex = 0;
                    }
                    GetNextEditItem(ref nextIndex, ref nextItem); 
                }
                // The Tab key is always handled, so focus never leaves the list through normal tab
                // order, even if no target is found.
                SwitchNextCommentEdit(sender, nextIndex, nextItem);
                e.Handled = true;
            }
        }

        private void tbComment_MouseEnter(object sender,MouseEventArgs e)
        {
            Grid commentGrid = sender as Grid;
            if (null != commentGrid && commentGrid.Name.Equals("commentGrid"))
            {//鼠标在Comment上时的显示
                Grid comment_hover = commentGrid.FindName("Comment_Hover") as Grid;
                TextBlock tbComment = commentGrid.FindName("tbNotEditComment") as TextBlock;
                TextBox tboxCommentEdit = commentGrid.FindName("tboxCommentEdit") as TextBox;
                if (null != comment_hover && Visibility.Collapsed == tbComment.Visibility && Visibility.Collapsed == tboxCommentEdit.Visibility)
                {
                    comment_hover.Visibility = Visibility.Visible;
                }
            }
        }

        private void tbComment_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid commentGrid = sender as Grid;
            if (null != commentGrid && commentGrid.Name.Equals("commentGrid"))
            {
                Grid comment_hover = commentGrid.FindName("Comment_Hover") as Grid;
                TextBlock tbComment = commentGrid.FindName("tbNotEditComment") as TextBlock;
                TextBox tboxCommentEdit = commentGrid.FindName("tboxCommentEdit") as TextBox;
                if (null != comment_hover && Visibility.Collapsed == tbComment.Visibility && Visibility.Collapsed == tboxCommentEdit.Visibility)
                {
                    comment_hover.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// comment show状态的场景镜头上显示对应Movie的按钮组 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void root_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid root = sender as Grid;
            if (null != root)
            {
                Grid materialTemplate = root.Parent as Grid;
                if (null != materialTemplate)
                {
                    Grid Film_Hover = materialTemplate.FindName("Film_Hover") as Grid;
                    if (null != Film_Hover)
                    {
                        Film_Hover.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// comment show状态的场景镜头上显示对应Movie的按钮组 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void root_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid root = sender as Grid;
            if (null != root)
            {
                Grid materialTemplate = root.Parent as Grid;
                if (null != materialTemplate)
                {
                    Grid Film_Hover = materialTemplate.FindName("Film_Hover") as Grid;
                    if (null != Film_Hover)
                    {
                        Film_Hover.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private void SwitchNextCommentEdit(object sender,int nextIndex,StoryBoardListViewItem nextItem)
        {
            // Nothing happens without a sender, a valid index and a generated container for the
            // target.
            if (null != sender && nextIndex > INVALID_INDEX && null != nextItem)
            {
                // The current edit is committed first, because ExitCommentEditState clears the
                // fields that are reassigned below.
                ExitCommentEditState();
                MaterialListBox.ScrollIntoView(this.SourceCollection[nextIndex] as object);
                // Changing the selection takes focus from the old box, and this flag makes that
                // LostFocus return without exiting again.
                m_IsCancelExitCommentEdit = true;
                MaterialListBox.SelectedIndex = nextIndex;
                SetCurrentItemPlaying(sender, nextItem);
                // Titled items show either tbComment or tbTitle. The visible one is edited:
                // tbTitle is used when tbComment is collapsed.
                TextBlock tbComment = nextItem.Template.FindName("tbComment", nextItem) as TextBlock;
                if (Visibility.Collapsed == tbComment.Visibility)
                {
                    tbComment = nextItem.Template.FindName("tbTitle", nextItem) as TextBlock; ;
                }
                TextBox tboxCommentEdit = nextItem.Template.FindName("tboxCommentEdit", nextItem) as TextBox; ;
                if (null != tbComment && null != tboxCommentEdit)
                {
                    m_CurrentCommentEditTextBlock = tbComment;
                    m_CurrentCommentEditTextBox = tboxCommentEdit;
                    // As in OnCommentMouseLeftButtonDown, a non-empty comment is copied into the
                    // box, and an empty one clears m_IsFirstIntoText so the first keystroke
                    // counts.
                    if (!string.IsNullOrEmpty(SourceCollection[nextIndex].CommentInfo))
                    {
                        m_CurrentCommentText = tbComment.Text;
                        tboxCommentEdit.Text = tbComment.Text;
                    }
                    else
                    {
                        m_IsFirstIntoText = false;
                    }
                    tboxCommentEdit.ContextMenu = null;
                    tbComment.Visibility = Visibility.Collapsed;
                    tboxCommentEdit.Visibility = Visibility.Visible;

                    if (null != CommentEditState)
                    {
                        CommentEditState(sender, new StoryBoradAreaEventArgs(SourceCollection[nextIndex].TimelineRange));
                    }
                    // m_CurrentIndex is set directly from the new selection, so the next Tab
                    // counts from here.
                    m_CurrentIndex = MaterialListBox.SelectedIndex;
                    m_CurrentCommentEditTextBox.SelectAll();
                    m_CurrentCommentEditTextBox.Focus();
                    m_IsCommentEdit = true;

                    m_CurrentStoryBoardListViewItem = nextItem;
                    // Unlike a mouse entry, editing starts at once here: the box is focused, all
                    // text is selected, and the item's menu is removed.
                    m_CurrentStoryBoardListViewItem.ContextMenu = null;
                }
            }
        }

        private void SetCurrentItemPlaying(object sender, StoryBoardListViewItem nextItem)
        {
            if (null != nextItem)
            {
                // The host is told through PreviewItemClick to move playback to the newly edited
                // item.
                PbCore.SourceAdvance pItemSource = nextItem.DataItem as PbCore.SourceAdvance;
                if (null != PreviewItemClick)
                {
                    PreviewItemClick(sender, new StoryBoradAreaEventArgs(pItemSource.TimelineRange));
                }
            }
        }

        private void GetNextEditItem(ref int nextIndex,ref StoryBoardListViewItem nextItem)
        {
            int searchTimes = 0;
            // The search runs forward from nextIndex, wraps to 0, and stops at the first item with
            // a title. Example: 3 items with only item 0 titled, starting at 1, probes 1, 2, 0 and
            // returns 0.
            for (int i = nextIndex; MaterialListBox.Items.Count > 0; i++)
            {
                ++searchTimes;
                if (i >= MaterialListBox.Items.Count)//到达底部，返回顶部重新开始
                {
                    i = 0;
                }
                nextItem = MaterialListBox.ItemContainerGenerator.ContainerFromIndex(i) as StoryBoardListViewItem;
                // If no item has a title, the search stops on the fifth probe for 3 items (more
                // than Count+1). The index it returns then also has no title.
                if (!SourceCollection[i].HasNoTitle || searchTimes > (MaterialListBox.Items.Count + 1))
                {
                    nextIndex = i;
                    return;
                }
            }
        }

        private void GetForwardEditItem(ref int nextIndex, ref StoryBoardListViewItem nextItem)
        {
            int searchTimes = 0;
            // Mirror of GetNextEditItem going backward: it wraps from -1 to the last index and
            // stops at a titled item or after Count+2 probes.
            for (int i = nextIndex; i < MaterialListBox.Items.Count; i--)
            {
                ++searchTimes;
                if (i < 0)//到达顶部，返回底部重新开始
                {
                    i = MaterialListBox.Items.Count - 1;
                }
                nextItem = MaterialListBox.ItemContainerGenerator.ContainerFromIndex(i) as StoryBoardListViewItem;
                if (!SourceCollection[i].HasNoTitle || searchTimes > (MaterialListBox.Items.Count + 1))
                {
                    nextIndex = i;
                    return;
                }
            }
        }

        private void OntbCommentLostFocus(object sender, RoutedEventArgs e)
        {
            // The flag is single-use. One suppressed LostFocus consumes it, and the next loss of
            // focus exits editing normally.
            if (m_IsCancelExitCommentEdit)
            {
                m_IsCancelExitCommentEdit = false;
                return;
            }
            ExitCommentEditState();
        }
        private void tboxCommentEdit_GotFocus(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        private void GetComments()
        {
            // The handler is attached only around the GetComments call on this background thread,
            // so updates raised after the call returns are not handled here.
            PbFacadeManager.CreateFacade().OnUpdateComments += new UpdateCommentsHandler(Event_OnUpdateComments);

            PbFacadeManager.CreateFacade().GetComments(PbProjectMgr.CurrentProject);

            PbFacadeManager.CreateFacade().OnUpdateComments -= new UpdateCommentsHandler(Event_OnUpdateComments);
        }

        /// <summary>
        /// Event_OnUpdateComments runs on that same background thread.
        /// </summary>
        void Event_OnUpdateComments(object Sender, int sourceIndex)
        {
            foreach (SourceAdvance source in SourceCollection)
            {
                // The item is matched by its SourceIndex string against the timeline object at
                // sourceIndex, ignoring case. Only the first match is updated.
                if (string.Equals(source.Source.SourceIndex, PbProjectMgr.CurrentProject.TimelineObject[sourceIndex].SourceIndex,StringComparison.CurrentCultureIgnoreCase))
                {
                    // The fetched Title is copied to the source and also cloned into PbSourceMgr's
                    // title collection at the source's Index.
                    source.Title = PbProjectMgr.CurrentProject.TimelineObject[sourceIndex].Title;
                    PbSourceMgr.CloneTitleCollection(source.Title, source.Index);
                    break;
                }
            }
        }
        private ScrollViewer TempScrollViewer
        {
            get
            {
                // The first ScrollViewer in the list's visual tree is cached. While none is found,
                // null is returned and the search runs again on the next access.
                if (null == _tempScrollViewer)
                {
                    _tempScrollViewer = PbVisualTreeHelp.FindVisualChild<ScrollViewer>(this.MaterialListBox);
                }
                return _tempScrollViewer;
            }
        }

        //通过输入嬉操作IsCommentChanged标记是否用户修改Comment Text
        private void tboxCommentEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text set by code while clearing is ignored completely, including the length check.
            if (m_IsCommentBoxClear)
            {
                return;
            }
            // The first change after entering edit mode is the code copying the existing comment
            // in, so only later changes mark the comment as edited.
            if (m_IsFirstIntoText)
            {
                m_IsFirstIntoText = false;
            }
            else
            {
                m_IsCommentChanged = true;
            }
            TextBox tb = sender as TextBox;
            // Text over the limit is cut. Example: 405 pasted characters become the first 400, and
            // that assignment fires this handler again, which marks the comment changed.
            if (tb.Text.Length > COMMENT_EDIT_MAX_LENGTH)
            {
                tb.Text = tb.Text.Substring(0, COMMENT_EDIT_MAX_LENGTH);
            }
        }

        private PbControls.StoryBoardListViewItem m_CurrentStoryBoardListViewItem;
        private bool m_IsDoubleClicked;
        private PbAreas.ScenceItemContextMenu m_ScenceItemContextMenu;
        /// <summary>
        /// Set at mouse-down on a comment and consumed by the next item click, which completes
        /// entry into editing.
        /// </summary>
        private bool m_IsIntoCommentEdit;
        /// <summary>
        /// True while a comment TextBox has focus. Arrow keys, right clicks, item clicks and double
        /// clicks are ignored during this time.
        /// </summary>
        private bool m_IsCommentEdit;
        private bool m_IsCancelExitCommentEdit;//是否因为点击超出文本框边框的区域退出编辑状态
        private ScrollViewer _tempScrollViewer;
        private bool m_IsCommentOrTitleChange;//comment是否改变

        #region Comment编辑状态

        private TextBox m_CurrentCommentEditTextBox;//当前处于编辑状态的comment文本框
        private TextBlock m_CurrentCommentEditTextBlock;//当前处于编辑状态的comment
        private PbCore.SourceAdvance m_CurrentSourceAdvance;//当前处于编辑状态的stor素材
        
        #endregion
        private PbCore.SourceAdvanceCollection m_SourceCollection;
        private bool m_IsFontEditState;//是否处于Font编辑状态中
        private bool m_IsInitialize;
        /// <summary>
        /// Only user typing sets this. ExitCommentEditState writes nothing back while it is false
        /// and resets it on every exit.
        /// </summary>
        private bool m_IsCommentChanged = false;
        private bool m_IsCommentBoxClear = false;//通过代码清空Comment输入框内容
        /// <summary>
        /// Cleared on the first SetItemSelected call that finds a playing item; that call is the
        /// only one that moves the selection twice.
        /// </summary>
        private bool m_IsFirstSetItem = true;
        /// <summary>
        /// When true, the next TextChanged is treated as the code filling the box, not as a user
        /// edit. It is set back to true on every exit.
        /// </summary>
        private bool m_IsFirstIntoText = true;

        #region PreviewData

        /// <summary>
        /// 文本编辑区命令对象
        /// </summary>
        private Poolbar.DataSource.PreviewData.PreviewCommand m_TextPlayCommand = null;

        /// <summary>
        /// 文本编辑区播放Handler
        /// </summary>
        private Poolbar.DataSource.PreviewData.PreviewHandler m_TextplayHandler = null;

        #endregion
    }
}
