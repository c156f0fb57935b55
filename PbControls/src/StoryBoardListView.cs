/*
 * Turns mouse and drag events on its item containers into the list's own events, and tracks where
 * a drag sits so splitters and edge scrolling can follow the mouse.
 * PrepareContainerForItemOverride hooks each StoryBoardListViewItem's click, drag-over and drop
 * events to private handlers, which re-raise them with this list as sender. OnItemDragOver and
 * RelaseOnDrop share m_LastDragItem, so only one item shows splitters at a time. RelaseOnDrop is
 * the step that hides them after a drop and resets the drag type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PbControls
{
    /// <summary>
    /// The row of scenes of the timeline. It reports clicks on its items, a drop onto an item,
    /// and a drag held near its left or right edge (so that the caller can scroll); the item
    /// under the mouse during a drag is LastDragItem, with a splitter on its outer thirds.
    /// </summary>
    public class StoryBoardListView : ActiveListView
    {
        /// <summary>
        /// Width of the band at each side of the list where a drag raises DragOutLine. On a
        /// 600-wide list, x below 20 is Left, x above 580 is Right, and anything between raises
        /// nothing.
        /// </summary>
        private const double EDGE_WIDTH = 20.0;

        /// <summary>
        /// The only item whose splitters can be showing. It is swapped when the drag reaches
        /// another item and is not cleared by RelaseOnDrop, so it still names the drop target
        /// afterwards.
        /// </summary>
        private StoryBoardListViewItem m_LastDragItem;
        /// <summary>
        /// Callers set this; RelaseOnDrop puts it back to None.
        /// </summary>
        private StoryBoardDragTypeEnum m_StoryBoardDragType;

        /// <summary>
        /// The RoutedEventHandler events here are raised through Raise, with this list as sender
        /// and the item container as the args' Source.
        /// </summary>
        public event RoutedEventHandler ItemLoaded;
        public event DragOutLineEventHandler DragOutLine;
        public event ItemDragEventHandler ItemDrop;
        public event RoutedEventHandler PreviewItemClick;
        public event RoutedEventHandler PreviewItemMouseLeftButtonDown;
        public event RoutedEventHandler PreviewItemRClick;
        public event RoutedEventHandler PreviewItemDbClick;

        public StoryBoardListView()
        {
            // The list itself must accept drops for OnDragOver to see drags near its edges.
            AllowDrop = true;
        }

        /// <summary>The item that the last drag went over.</summary>
        public StoryBoardListViewItem LastDragItem
        {
            get { return m_LastDragItem; }
        }

        public StoryBoardDragTypeEnum StoryBoardDragType
        {
            get { return m_StoryBoardDragType; }
            set { m_StoryBoardDragType = value; }
        }

        /// <summary>
        /// PrepareContainerForItemOverride only wires containers of this type and leaves any other
        /// element as the base prepared it.
        /// </summary>
        protected override ActiveListItem CreateItem()
        {
            return new StoryBoardListViewItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            StoryBoardListViewItem listItem = element as StoryBoardListViewItem;
            if (listItem != null)
            {
                listItem.AllowDrop = true;
                // Each handler is removed before it is added, so a container prepared more than
                // once keeps one subscription and a click raises PreviewItemClick once rather than
                // once per preparation.
                listItem.PreviewMouseLeftButtonUp -= OnItemClick;
                listItem.PreviewMouseLeftButtonUp += OnItemClick;
                listItem.PreviewMouseRightButtonUp -= OnItemRClick;
                listItem.PreviewMouseRightButtonUp += OnItemRClick;
                listItem.DragOver -= OnItemDragOver;
                listItem.DragOver += OnItemDragOver;
                listItem.Drop -= OnItemDrop;
                listItem.Drop += OnItemDrop;
            }
        }

        protected override void item_Loaded(object sender, RoutedEventArgs e)
        {
            base.item_Loaded(sender, e);
            Raise(ItemLoaded, sender);
        }

        protected override void item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.item_PreviewMouseLeftButtonDown(sender, e);
            Raise(PreviewItemMouseLeftButtonDown, sender);
        }

        protected override void item_ListViewDoubleClick(object sender, MouseButtonEventArgs e)
        {
            base.item_ListViewDoubleClick(sender, e);
            Raise(PreviewItemDbClick, sender);
        }

        private void OnItemClick(object sender, MouseButtonEventArgs e)
        {
            Raise(PreviewItemClick, sender);
        }

        private void OnItemRClick(object sender, MouseButtonEventArgs e)
        {
            Raise(PreviewItemRClick, sender);
        }

        /// <summary>
        /// Does nothing when no one subscribed. The args carry no routed event, only the item as
        /// Source.
        /// </summary>
        private void Raise(RoutedEventHandler handler, object item)
        {
            if (handler != null)
            {
                handler(this, new RoutedEventArgs(null, item));
            }
        }

        private void OnItemDragOver(object sender, DragEventArgs e)
        {
            StoryBoardListViewItem item = sender as StoryBoardListViewItem;
            if (item == null)
            {
                return;
            }
            // Clears the item the drag just left, so splitters never show on two items at once.
            if (m_LastDragItem != null && m_LastDragItem != item)
            {
                m_LastDragItem.IsShowLeftSplitter = false;
                m_LastDragItem.IsShowRightSplitter = false;
            }
            m_LastDragItem = item;
            // X is measured inside the item. For an item 90 wide, the third is 30: x = 10 shows
            // the left splitter, x = 70 shows the right one (70 > 60), and x = 45 shows neither.
            double x = e.GetPosition(item).X;
            double third = item.ActualWidth / 3.0;
            item.IsShowLeftSplitter = x < third;
            item.IsShowRightSplitter = x > item.ActualWidth - third;
        }

        private void OnItemDrop(object sender, DragEventArgs e)
        {
            if (ItemDrop != null)
            {
                // The sender passed on is the item container that received the drop, together with
                // the original drag args.
                ItemDrop(this, new ItemDragEventArgs(sender, e));
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            // The edge position is only worked out when someone listens for DragOutLine.
            if (DragOutLine == null)
            {
                return;
            }
            // Measured against the whole list, not an item. A drag over an item's own edge
            // therefore only counts when that edge lies within EDGE_WIDTH of the list's edge.
            double x = e.GetPosition(this).X;
            if (x < EDGE_WIDTH)
            {
                DragOutLine(this, new DragOutLineEventArgs(OutLineType.Left, InnerScroll));
            }
            else if (x > ActualWidth - EDGE_WIDTH)
            {
                DragOutLine(this, new DragOutLineEventArgs(OutLineType.Right, InnerScroll));
            }
        }

        /// <summary>Hides the splitters after a drop and ends the drag of items dragged in from another list.</summary>
        public void RelaseOnDrop()
        {
            // Hides the splitters but keeps m_LastDragItem, so LastDragItem can still be read
            // after the drop.
            if (m_LastDragItem != null)
            {
                m_LastDragItem.IsShowLeftSplitter = false;
                m_LastDragItem.IsShowRightSplitter = false;
            }
            m_StoryBoardDragType = StoryBoardDragTypeEnum.None;
            // This list's drag is ended first, then the drag of the list the items came from, when
            // there is one.
            ReleaseDragItem();
            if (OutDragOutItemsControl != null)
            {
                OutDragOutItemsControl.ReleaseDragItem();
            }
        }
    }
}
