/*
 * Provides a list view whose containers are MaterialListViewItem objects. It re-exposes their
 * mouse and Loaded events as its own events and moves focus with the arrow keys, starting from a
 * static index that all instances share. Clicking empty panel area clears the selection. Focus
 * changes set IsFocusActived on every realised container. After the base handling it raises its
 * own argument-less routed PreviewMouseDown and MouseLeftButtonDown events, which hide the
 * UIElement members of the same names.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Collections.Generic;
using System;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// Lets designers know that ItemContainerStyle applies to MaterialListViewItem containers.
    /// </summary>
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(MaterialListViewItem))]
    public class MaterialListView : ActiveListView
    {
        #region Fields
        /// <summary>
        /// Captured from the first scroll-change event; null until then.
        /// </summary>
        private ScrollViewer m_InnerScroll;
        private bool m_IsDraggingItem;
        /// <summary>
        /// Set from outside through IsLeftButtonDownItem; OnMouseMove turns it into the dragging
        /// state.
        /// </summary>
        private bool m_IsLeftButtonDownItem;
        private Point m_MouseDownPosition;
        private bool m_IsRightButtonDownItem;

        /// <summary>
        /// -1 stands for no drag source index.
        /// </summary>
        private int m_DragFromIndex = -1;

        /// <summary>
        /// Static, so every MaterialListView reads and writes the same value; arrow-key navigation
        /// starts from it.
        /// </summary>
        private static int m_PreviousCheckedItemIndex = 0;
        #endregion


        //Properties
        public ScrollViewer InnerScroll
        {
            get
            {
                return m_InnerScroll;
            }
        }
        public bool IsDraggingItem
        {
            get
            {
                return m_IsDraggingItem;
            }
            set
            {
                m_IsDraggingItem = value;
            }
        }
        public int DragFromIndex
        {
            get
            {
                return m_DragFromIndex;
            }
            set
            {
                m_DragFromIndex = value;
            }
        }
        public bool IsLeftButtonDownItem
        {
            get
            {
                return m_IsLeftButtonDownItem;
            }
            set
            {
                m_IsLeftButtonDownItem = value;
            }
        }
        public Point MouseDownPosition
        {
            get
            {
                return m_MouseDownPosition;
            }
            set
            {
                m_MouseDownPosition.X = 0;
                m_MouseDownPosition.Y = 0;
                m_MouseDownPosition = value;
            }
        }
        public bool IsRightButtonDownItem
        {
            get
            {
                return m_IsRightButtonDownItem;
            }
            set
            {
                m_IsRightButtonDownItem = value;
            }
        }

        /// <summary>
        /// Reaches only realised containers; ContainerFromIndex returns null for items with no
        /// container, and those are skipped.
        /// </summary>
        public bool IsAllItemOpacity
        {
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    MaterialListViewItem materialListViewItem = ItemContainerGenerator.ContainerFromIndex(i) as MaterialListViewItem;

                    if (materialListViewItem != null)
                        materialListViewItem.IsOpacity = value;
                }
            }
        }

        #region ContainerItem Clicked Event
        /// <summary>
        /// Each event below stores its handlers in a private delegate through Delegate.Combine and
        /// Delegate.Remove. The field is null when the event has no subscribers, which the raising
        /// methods check.
        /// </summary>
        private ContainerItemMouseDoubleClickEventHandler ddMouseDoubleClicked;
        public event ContainerItemMouseDoubleClickEventHandler ContainerItemMouseDoubleClicked
        {
            add { ddMouseDoubleClicked = (ContainerItemMouseDoubleClickEventHandler)Delegate.Combine(ddMouseDoubleClicked, value); }
            remove { ddMouseDoubleClicked = (ContainerItemMouseDoubleClickEventHandler)Delegate.Remove(ddMouseDoubleClicked, value); }
        }
        private ContainerItemPreviewMouseDoubleClickEventHandler ddPreviewMouseDoubleClicked;
        public event ContainerItemPreviewMouseDoubleClickEventHandler ContainerItemPreviewMouseDoubleClicked
        {
            add { ddPreviewMouseDoubleClicked = (ContainerItemPreviewMouseDoubleClickEventHandler)Delegate.Combine(ddPreviewMouseDoubleClicked, value); }
            remove { ddPreviewMouseDoubleClicked = (ContainerItemPreviewMouseDoubleClickEventHandler)Delegate.Remove(ddPreviewMouseDoubleClicked, value); }
        }
        private ContainerItemMouseRightButtonUpEventHandler ddMouseRightButtonUpped;
        public event ContainerItemMouseRightButtonUpEventHandler ContainerItemMouseRightButtonUpped
        {
            add { ddMouseRightButtonUpped = (ContainerItemMouseRightButtonUpEventHandler)Delegate.Combine(ddMouseRightButtonUpped, value); }
            remove { ddMouseRightButtonUpped = (ContainerItemMouseRightButtonUpEventHandler)Delegate.Remove(ddMouseRightButtonUpped, value); }
        }
        private ContainerItemMouseLeftButtonUpEventHandler ddMouseLeftButtonUpped;
        public event ContainerItemMouseLeftButtonUpEventHandler ContainerItemMouseLeftButtonUpped
        {
            add { ddMouseLeftButtonUpped = (ContainerItemMouseLeftButtonUpEventHandler)Delegate.Combine(ddMouseLeftButtonUpped, value); }
            remove { ddMouseLeftButtonUpped = (ContainerItemMouseLeftButtonUpEventHandler)Delegate.Remove(ddMouseLeftButtonUpped, value); }
        }
        private RoutedEventHandler ddContainerItemLoaded;
        public event RoutedEventHandler ContainerItemLoaded
        {
            add { ddContainerItemLoaded = (RoutedEventHandler)Delegate.Combine(ddContainerItemLoaded, value); }
            remove { ddContainerItemLoaded = (RoutedEventHandler)Delegate.Remove(ddContainerItemLoaded, value); }
        }
        private ScrollChangedEventHandler ddInnerScrollChanged;
        public event ScrollChangedEventHandler InnerScrollChanged
        {
            add { ddInnerScrollChanged = (ScrollChangedEventHandler)Delegate.Combine(ddInnerScrollChanged, value); }
            remove { ddInnerScrollChanged = (ScrollChangedEventHandler)Delegate.Remove(ddInnerScrollChanged, value); }
        }

        #endregion

        #region DependencyPropertys

        #endregion


        /// <summary>
        /// Gives the shared static index to all instances; it is set outside the code here and read
        /// by OnKeyDown.
        /// </summary>
        public static int PreviousCheckedItemIndex
        {
            get
            {
                return m_PreviousCheckedItemIndex;
            }
            set
            {
                m_PreviousCheckedItemIndex = value;
            }
        }

        #region DependencyProperys
        /// <summary>
        /// Stores the fallback value that IsScrollVisible returns before the inner scroll viewer is
        /// known.
        /// </summary>
        public static readonly DependencyProperty IsScrollVisibleProperty =
                                            DependencyProperty.Register("IsScrollVisible", typeof(bool), typeof(MaterialListView),
                                            new UIPropertyMetadata(false));
        #endregion

        #region Constructors

        public MaterialListView()
        {
        }
        #endregion

        #region Methods



        protected override void OnStyleChanged(System.Windows.Style oldStyle, System.Windows.Style newStyle)
        {
            base.OnStyleChanged(oldStyle, newStyle);
        }
        protected override void InnerScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (m_InnerScroll == null)
            {
                // Takes the original source of the first scroll change as the inner scroll viewer
                // and hooks its right-button handler only once.
                m_InnerScroll = e.OriginalSource as ScrollViewer;
                m_InnerScroll.PreviewMouseRightButtonDown += new MouseButtonEventHandler(m_InnerScroll_PreviewMouseRightButtonDown);
            }
            

            if (ddInnerScrollChanged != null)
            {
                // Subscribers receive the stored scroll viewer as sender, not the control that
                // raised the event.
                ddInnerScrollChanged(m_InnerScroll, e);
            }
        }

        private void m_InnerScroll_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        
        #region KeyEvents
        /// <summary>
        /// Handles only arrow keys and sends all other keys to the base. With an empty list, an
        /// arrow key is neither marked handled nor passed to the base.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
            {
                if (this.Items.Count > 0)
                {
                    IInputElement toBeFocused = null;
                    MaterialListViewItem toBeFocusedContainer = null;
                    int toBeFocusedIndex = -1;

                    // Clamps the shared index into range; for example, -1 becomes 0, and 7 with 5
                    // items becomes 4.
                    if (m_PreviousCheckedItemIndex < 0)
                    {
                        toBeFocusedIndex = 0;
                    }
                    else if (m_PreviousCheckedItemIndex < this.Items.Count)
                    {
                        toBeFocusedIndex = m_PreviousCheckedItemIndex;
                    }
                    else
                    {
                        toBeFocusedIndex = this.Items.Count - 1;
                    }

                    if (toBeFocusedIndex >= 0)
                    {
                        // Returns null when that item has no realised container, and keyboard
                        // focus then stays where it is.
                        toBeFocused = (IInputElement)this.ItemContainerGenerator.ContainerFromIndex((int)toBeFocusedIndex);

                        // Looks the container up again only once generation has finished; the cast
                        // gives null for any other container type.
                        if (this.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                        {
                            toBeFocusedContainer = this.ItemContainerGenerator.ContainerFromIndex((int)toBeFocusedIndex) as MaterialListViewItem;
                        }

                        if (toBeFocused != null)
                        {
                            Keyboard.Focus(toBeFocused);
                        }

                        if (toBeFocusedContainer != null)
                        {
                            FocusNavigationDirection focusDirection;
                            Boolean IsMovable = true;
                            int vaildViewCount;

                            switch (e.Key)
                            {
                                case Key.Left:
                                    focusDirection = FocusNavigationDirection.Left;
                                    break;
                                case Key.Right:
                                    focusDirection = FocusNavigationDirection.Right;

                                    // Blocks Right on the last item; Left and Up have no bound
                                    // check here.
                                    if (toBeFocusedIndex >= this.Items.Count - 1)
                                    {
                                        IsMovable = false;
                                    }

                                    break;
                                case Key.Up:
                                    focusDirection = FocusNavigationDirection.Up;
                                    break;
                                case Key.Down:
                                    focusDirection = FocusNavigationDirection.Down;
                                    vaildViewCount = 0;
                                    {
                                        // Counts items per row as the view width divided by the
                                        // item width. For example, a width of 500 and an item
                                        // width of 120 give 4; index 9 of 12 items then gives 13 ≥
                                        // 12, so Down does not move.
                                        vaildViewCount = (int)(this.ActualWidth / ((MaterialListViewItem)toBeFocusedContainer).ActualWidth);
                                    }

                                    if (toBeFocusedIndex + vaildViewCount >= this.Items.Count)
                                    {
                                        IsMovable = false;
                                    }

                                    break;

                                default:
                                    focusDirection = FocusNavigationDirection.First;
                                    break;
                            }
                            TraversalRequest request = new TraversalRequest(focusDirection);

                            if (IsMovable)
                            {
                                // Moves focus from the container at the stored index, which
                                // Keyboard.Focus has just focused, not from wherever focus was
                                // before.
                                toBeFocusedContainer.MoveFocus(request);
                            }
                        }

                        // Marks the key handled even when no move happens, so the base ListView
                        // does not navigate as well.
                        e.Handled = true;
                        return;
                    }
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
        #endregion


        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            MaterialListViewItem clearedItem = (MaterialListViewItem)element;
            // Calls ActiveListView's override, which removes the container from UIChildren.
            base.ClearContainerForItemOverride(element, item);
        }
        /// <summary>
        /// Replaces the base version without calling it, so it adds to UIChildren itself and does
        /// not hook PreviewMouseLeftButtonDown. Handlers are attached before the null check. When
        /// no current data item has been recorded, it returns null instead of a container.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            MaterialListViewItem item = new MaterialListViewItem();
            item.MouseDoubleClick += new MouseButtonEventHandler(item_MouseDoubleClick);
            item.PreviewMouseDoubleClick += new MouseButtonEventHandler(item_PreviewMouseDoubleClick);
            item.MouseRightButtonUp += new MouseButtonEventHandler(item_MouseRightButtonUp);
            item.MouseLeftButtonUp += new MouseButtonEventHandler(item_MouseLeftButtonUp);
            item.Loaded += new RoutedEventHandler(item_Loaded);

            if (CurrentDataItem != null)
            {
                item.ParentView = this;
                item.DataItem = CurrentDataItem;
                UIChildren.Add(item);

                return item;
            }

            return null;
        }
        /// <summary>
        /// The forwarders below re-raise container events only when they have subscribers. Their
        /// casts hold because these handlers are attached only to MaterialListViewItem containers.
        /// </summary>
        private void item_Loaded(object sender, RoutedEventArgs e)
        {
            if (ddContainerItemLoaded != null)
            {
                ddContainerItemLoaded(sender, e);
            }
        }
        private void item_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ddPreviewMouseDoubleClicked != null)
            {
                ddPreviewMouseDoubleClicked(sender, new ContainerItemPreviewMouseDoubleClickEventArgs((MaterialListViewItem)sender));
            }
        }
        private void item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ddMouseDoubleClicked != null)
            {
                ddMouseDoubleClicked(sender, new ContainerItemMouseDoubleClickEventArgs((MaterialListViewItem)sender));
            }
        }
        private void item_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ddMouseRightButtonUpped != null)
            {
                ddMouseRightButtonUpped(sender, new ContainerItemMouseRightButtonUpEventArgs((MaterialListViewItem)sender));
            }
        }
        private void item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ddMouseLeftButtonUpped != null)
            {
                ddMouseLeftButtonUpped(sender, new ContainerItemMouseLeftButtonUpEventArgs((MaterialListViewItem)sender));
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            {
                // Treats a press whose original source is the scroll viewer or a layout panel,
                // rather than an item, as a click on empty space.
                if (e.OriginalSource is ScrollViewer || e.OriginalSource is StackPanel || e.OriginalSource is WrapPanel || e.OriginalSource is Bravenia.UI.ctdeControl.VirtualizingWrapPanel)
                {
                    SelectedIndex = -1;
                    ContentEditBase.ClearSelection(this);
                }
            }



            // Raises the custom routed event only after the base handling, with plain
            // RoutedEventArgs and no mouse data.
            base.OnMouseLeftButtonDown(e);
            RaiseMouseLeftButtonDownEvent();

        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Reads the live button state from the mouse device, not from the event.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                // Starts a drag on the first move with the button held after an item press, and
                // releases mouse capture so the drag can leave the list. Nothing here resets these
                // flags.
                if (m_IsLeftButtonDownItem == true && m_IsDraggingItem == false)
                {
                    m_IsDraggingItem = true;
                    ReleaseMouseCapture();
                }
            }



            base.OnMouseMove(e);
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // Matches any Panel, which is wider than the left-button check. It runs in the
            // tunnelling phase, before the items' own handlers.
            if (e.OriginalSource is Panel)
            {
                SelectedIndex = -1;
                ContentEditBase.ClearSelection(this);
            }

            base.OnPreviewMouseRightButtonDown(e);
        }
        #endregion

        #region Additional Event

        /// <summary>
        /// Holds a plain flag with no logic here.
        /// </summary>
        public bool IsDragPlaylist
        {
            get
            {
                return m_IsDragPlaylist;
            }
            set
            {
                m_IsDragPlaylist = value;
            }
        }
        private bool m_IsDragPlaylist;
        public bool IsScrollVisible
        {
            get
            {
                // Reads the live vertical scrollbar state once the inner scroll viewer is known;
                // after that, values set through the setter are no longer returned.
                if (InnerScroll != null)
                {
                    Visibility visibility = InnerScroll.ComputedVerticalScrollBarVisibility;

                    if (visibility == Visibility.Visible)
                        return true;
                    else
                        return false;
                }
                else
                {
                    return (Boolean)GetValue(IsScrollVisibleProperty);
                }
            }
            set
            {
                SetValue(IsScrollVisibleProperty, value);
            }
        }
        private bool m_IsSelectedView;

        /// <summary>
        /// Sets IsSelectedView and IsFocusActived on realised containers only; items without a
        /// container are not updated.
        /// </summary>
        private void SetItemFoucusActiveState(bool state)
        {
            this.IsSelectedView = state;
            for (int i = 0; i < this.Items.Count; i++)
            {
                MaterialListViewItem materialListViewItem = this.ItemContainerGenerator.ContainerFromIndex(i) as MaterialListViewItem;
                if (materialListViewItem != null)
                    materialListViewItem.IsFocusActived = state;
            }
        }

        /// <summary>
        /// Keyboard focus and the bubbling logical focus events all drive the same state, so focus
        /// entering any descendant item sets it too.
        /// </summary>
        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            SetItemFoucusActiveState(true);
            base.OnGotKeyboardFocus(e);
        }

        protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            SetItemFoucusActiveState(false);
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            SetItemFoucusActiveState(false);
            
            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            SetItemFoucusActiveState(true);

            base.OnGotFocus(e);
        }


        public bool IsSelectedView
        {
            get
            {
                return m_IsSelectedView;
            }
            set
            {
                m_IsSelectedView = value;
            }
        }
        #endregion

        #region Additional Interface


        /// <summary>
        /// Raises the custom event after the base has handled the real mouse event.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            RaisePreviewMouseDownEvent();
        }
        /// <summary>
        /// Hides UIElement's PreviewMouseDown, so handlers added through this name get the
        /// argument-less routed event below, not the real mouse event.
        /// </summary>
        public event RoutedEventHandler PreviewMouseDown
        {
            //보내는 쪽... 델리게이트를 등록하는 부분 입니다.
            add
            {
                this.AddHandler(PreviewMouseDownEvent, value);
            }
            remove
            {
                this.RemoveHandler(PreviewMouseDownEvent, value);
            }
        }
        /// <summary>
        /// Registered with a bubbling strategy even though its name says Preview.
        /// </summary>
        public static readonly RoutedEvent PreviewMouseDownEvent =
            EventManager.RegisterRoutedEvent("PreviewMouseDown", RoutingStrategy.Bubble
            , typeof(RoutedEventHandler), typeof(MaterialListView));


        private void RaisePreviewMouseDownEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(PreviewMouseDownEvent);
            this.RaiseEvent(args);
        }

        #region Routing Event MouseLeftButtonDown
        /// <summary>
        /// 마우스 왼쪽 버튼과 관련하여
        /// 변경된 부분을 감지하여 알려준다.
        /// </summary>
        public event RoutedEventHandler MouseLeftButtonDown
        {
            //보내는 쪽... 델리게이트를 등록하는 부분 입니다.
            add
            {
                this.AddHandler(MouseLeftButtonDownEvent, value);
            }
            remove
            {
                this.RemoveHandler(MouseLeftButtonDownEvent, value);
            }
        }
        /// <summary>
        /// Registered for this class only and raised by RaiseMouseLeftButtonDownEvent after
        /// OnMouseLeftButtonDown runs.
        /// </summary>
        public static readonly RoutedEvent MouseLeftButtonDownEvent =
            EventManager.RegisterRoutedEvent("MouseLeftButtonDown", RoutingStrategy.Bubble
            , typeof(RoutedEventHandler), typeof(MaterialListView));


        /// <summary>
        /// 이벤트 발생시 호출...
        /// </summary>
        private void RaiseMouseLeftButtonDownEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(MouseLeftButtonDownEvent);
            this.RaiseEvent(args);
        }
        #endregion
        #endregion
    }
}
