/*
 * Tracks three things for a list view: its item containers, the cause of each selection change,
 * and a drag picture. PrepareContainerForItemOverride gives each ActiveListItem its data item and
 * wires its click, double-click and load handlers. The preview overrides set flags that tell
 * whether a selection change came from a click or a key, and OnSelectionChanged clears them. A
 * drag picture is made by PrepareDragItemBrushForItem plus setting PrepareDragItem.
 * UpdateDragItemLocation then moves it, including from OnDragOver, and ReleaseDragItem removes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace PbControls
{
    /// <summary>
    /// A list view whose containers (ActiveListItem) know their data item, report clicks, double
    /// clicks and loading, and whose selected item can be dragged with a picture that follows
    /// the mouse.
    /// </summary>
    public class ActiveListView : ListView, IAllowDragOutItemsControls
    {
        /// <summary>
        /// Holds the last item passed to IsItemItsOwnContainerOverride. The generator asks that
        /// before GetContainerForItemOverride, so a CreateItem override can read CurrentDataItem to
        /// pick a container.
        /// </summary>
        private object m_CurrentDataItem;
        private bool m_IsItemClicked;
        private bool m_AllowDragOut;
        private bool m_PrepareDragItem;
        private bool m_IsScrollAvail = true;
        private bool m_IsDragThumb;
        private bool m_IsItemClickRaise;
        private bool m_IsKeyDownRaise;
        private IAllowDragOutItemsControls m_OutDragOutItemsControl;
        private Brush m_DragItemBrush;
        private Size m_DragItemSize;
        /// <summary>
        /// Created on the first location update after a drag picture is prepared, and kept until
        /// ReleaseDragItem.
        /// </summary>
        private DragItemAdorner m_DragAdorner;

        public event RoutedEventHandler ContainerItemLoaded;
        public event ContainerItemMouseDoubleClickEventHandler ContainerItemMouseDoubleClicked;

        /// <summary>The data item whose container is being made (set just before GetContainerForItemOverride).</summary>
        protected object CurrentDataItem
        {
            get { return m_CurrentDataItem; }
        }

        /// <summary>Set when an item is pressed with the left button; the caller clears it when a drag starts.</summary>
        public bool IsItemClicked
        {
            get { return m_IsItemClicked; }
            set { m_IsItemClicked = value; }
        }

        public bool AllowDragOut
        {
            get { return m_AllowDragOut; }
            set { m_AllowDragOut = value; }
        }

        public bool PrepareDragItem
        {
            get { return m_PrepareDragItem; }
            set { m_PrepareDragItem = value; }
        }

        /// <summary>Whether a selection change may scroll the selected item into view.</summary>
        public bool IsScrollAvail
        {
            get { return m_IsScrollAvail; }
            set { m_IsScrollAvail = value; }
        }

        /// <summary>True while the scroll bar's thumb is being dragged.</summary>
        public bool IsDragThumb
        {
            get { return m_IsDragThumb; }
        }

        /// <summary>True while the selection changes because an item was clicked.</summary>
        public bool IsItemClickRaise
        {
            get { return m_IsItemClickRaise; }
        }

        /// <summary>True while the selection changes because of a key press.</summary>
        public bool IsKeyDownRaise
        {
            get { return m_IsKeyDownRaise; }
        }

        /// <summary>The list that items are dragged out of into this one.</summary>
        public IAllowDragOutItemsControls OutDragOutItemsControl
        {
            get { return m_OutDragOutItemsControl; }
            set { m_OutDragOutItemsControl = value; }
        }

        /// <summary>The scroll viewer inside the list's template.</summary>
        public ScrollViewer InnerScroll
        {
            get { return FindScrollViewer(this); }
        }

        /// <summary>
        /// Depth-first search that returns the first ScrollViewer met. It returns null when there
        /// is none, for example before the template is applied. The search runs again on every
        /// InnerScroll read.
        /// </summary>
        private static ScrollViewer FindScrollViewer(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                ScrollViewer viewer = child as ScrollViewer;
                if (viewer != null)
                {
                    return viewer;
                }
                viewer = FindScrollViewer(child);
                if (viewer != null)
                {
                    return viewer;
                }
            }
            return null;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            m_CurrentDataItem = item;
            return item is ActiveListItem;
        }

        protected virtual ActiveListItem CreateItem()
        {
            return new ActiveListItem();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return CreateItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ActiveListItem listItem = element as ActiveListItem;
            if (listItem != null)
            {
                listItem.DataItem = item;
                // Removing before adding keeps each handler attached once when a container is
                // prepared again.
                listItem.PreviewMouseLeftButtonDown -= item_PreviewMouseLeftButtonDown;
                listItem.PreviewMouseLeftButtonDown += item_PreviewMouseLeftButtonDown;
                listItem.MouseDoubleClick -= item_ListViewDoubleClick;
                listItem.MouseDoubleClick += item_ListViewDoubleClick;
                listItem.Loaded -= item_Loaded;
                listItem.Loaded += item_Loaded;
            }
        }

        protected virtual void item_Loaded(object sender, RoutedEventArgs e)
        {
            if (ContainerItemLoaded != null)
            {
                ContainerItemLoaded(sender, e);
            }
        }

        protected virtual void item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Set on every left press of an item and never cleared in this class.
            m_IsItemClicked = true;
        }

        protected virtual void item_ListViewDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ContainerItemMouseDoubleClicked != null)
            {
                // The sender is passed as an ActiveListItem, so the args hold null if the sender
                // is some other type.
                ContainerItemMouseDoubleClicked(this, new ContainerItemMouseDoubleClickEventArgs(sender as ActiveListItem));
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // A press that starts on a Thumb, such as the scroll bar's, sets this flag; the next
            // left-button release clears it.
            m_IsDragThumb = e.OriginalSource is System.Windows.Controls.Primitives.Thumb;
            // Set on every left press, even one that does not change the selection. It stays set
            // until the next selection change, whatever causes it.
            m_IsItemClickRaise = true;
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            m_IsDragThumb = false;
            base.OnPreviewMouseLeftButtonUp(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            m_IsKeyDownRaise = true;
            base.OnPreviewKeyDown(e);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // The base call runs first, so SelectionChanged handlers still see which cause set the
            // flags before they are cleared.
            base.OnSelectionChanged(e);
            m_IsItemClickRaise = false;
            m_IsKeyDownRaise = false;
        }

        /// <summary>Takes a picture of the selected item's container for the drag.</summary>
        public void PrepareDragItemBrushForItem()
        {
            // ContainerFromItem yields null for an item with no generated container, such as a
            // virtualized row out of view. In that case no picture is prepared.
            FrameworkElement container = SelectedItem == null ? null :
                ItemContainerGenerator.ContainerFromItem(SelectedItem) as FrameworkElement;
            if (container == null)
            {
                m_DragItemBrush = null;
                return;
            }
            // A VisualBrush paints the container as it currently looks, rather than a frozen
            // image. The size is taken now, from the container's current actual size.
            m_DragItemBrush = new VisualBrush(container);
            m_DragItemSize = new Size(container.ActualWidth, container.ActualHeight);
        }

        /// <summary>Moves the drag picture to the mouse (or to the given point, in this list's coordinates).</summary>
        public void UpdateDragItemLocation(Point? location)
        {
            // Both steps are needed: the caller must set PrepareDragItem and must have prepared a
            // brush.
            if (!m_PrepareDragItem || m_DragItemBrush == null)
            {
                return;
            }
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer == null)
            {
                return;
            }
            // The adorner takes the brush and size current at its creation. Preparing a new brush
            // later has no effect on it until ReleaseDragItem drops it.
            if (m_DragAdorner == null)
            {
                m_DragAdorner = new DragItemAdorner(this, m_DragItemBrush, m_DragItemSize);
                layer.Add(m_DragAdorner);
            }
            // A given point is used as is; with none, the mouse position relative to this list is
            // used.
            m_DragAdorner.SetLocation(location.HasValue ? location.Value : Mouse.GetPosition(this));
        }

        /// <summary>Removes the drag picture and ends the drag preparation.</summary>
        public void ReleaseDragItem()
        {
            // Clearing the flag makes later UpdateDragItemLocation calls return early until
            // PrepareDragItem is set again.
            m_PrepareDragItem = false;
            if (m_DragAdorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    layer.Remove(m_DragAdorner);
                }
                m_DragAdorner = null;
            }
            m_DragItemBrush = null;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            // Only drags over this list move the picture, using the pointer position in the list's
            // own coordinates.
            UpdateDragItemLocation(e.GetPosition(this));
        }
    }
}
