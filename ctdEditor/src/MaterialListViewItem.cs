/*
 * Implements a list item that customizes mouse selection, hover highlighting and drag-and-drop
 * feedback for entries whose parent is a MaterialListView. Most mouse handlers take a snapshot of
 * the selection before calling the base handler. The snapshot is either the parent's SelectedItems
 * stored as indices, or each UI child's IsSelected. Afterwards the handler restores or adjusts
 * selection so that base handling does not discard a multi-selection. Left and right presses
 * record a drag origin index and press position on the parent, and mouse enter compares the
 * hovered item's index with that origin to show a marker line before or after it.
 * m_IsLeftButtonDown pairs a left press with the preview left release, and m_isDoubleClicked keeps
 * the press after a double click from recording a drag start.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Bravenia.Model;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace Bravenia.UI.Base
{
    public class MaterialListViewItem : ActiveListItem, INotifyPropertyChanged
    {
        #region PropertyChangedEventHandler
        /// <summary>
        /// Set by a double click that was not on a button image; the next left press reads it,
        /// skips recording a drag start, and clears it again.
        /// </summary>
        private bool m_isDoubleClicked;
        /// <summary>
        /// Set by a left press on this item and cleared by the preview left release, so a release
        /// without a matching press here returns early.
        /// </summary>
        private bool m_IsLeftButtonDown=false;
        /// <summary>
        /// Backing fields for the two drop-marker lines; both start hidden, and mouse leave hides
        /// them again.
        /// </summary>
        private System.Windows.Visibility m_TargetBackLineVisibility = Visibility.Hidden;
        private System.Windows.Visibility m_TargetFrontLineVisibility = Visibility.Hidden;
        #endregion PropertyChangedEventHandler

        public MaterialListViewItem()
            : base()
        {
            // Defaults for every item: a 1-unit margin on all sides, left alignment and black
            // text.
            Thickness margin = new Thickness(1.0, 1.0, 1.0, 1.0);
            Margin = margin;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            Foreground = Brushes.Black;
        }


        /// <summary>
        /// Wraps BackgroudMarginProperty, whose default is 0 left and right and 2 top and bottom.
        /// </summary>
        public Thickness BackgroudMargin
        {
            get { return (Thickness)GetValue(BackgroudMarginProperty); }
            set { SetValue(BackgroudMarginProperty, value); }
        }


        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // A double click whose source is an Image directly inside a Button is swallowed.
            // Neither base handling runs nor is the double-click flag set, so double-clicking a
            // button icon does not count as an item double click.
            if (e.OriginalSource is Image)
            {
                if (((Image)e.OriginalSource).Parent != null && ((Image)e.OriginalSource).Parent is Button)
                {
                    return;
                }
        
            }
            base.OnMouseDoubleClick(e);
            m_isDoubleClicked = true;
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // The right press records the drag origin, remembers the selected indices and runs the
            // base handler. If this item was already selected, it re-marks each remembered item so
            // that right-clicking inside a multi-selection keeps it. Otherwise this item is
            // selected.
            bool oldSelected = IsSelected;
            List<int> selectedItemIndexList = null;
            MaterialListView materialListView = ParentView as MaterialListView;
            if (materialListView != null)
            {
                // The drag origin is the index of the data item in Items; IndexOf gives -1 when
                // the item is not found.
                materialListView.DragFromIndex = ParentView.Items.IndexOf(DataItem);
                materialListView.IsRightButtonDownItem = true;
                materialListView.MouseDownPosition = e.GetPosition(materialListView);
                // The index list is created only when there is at least one selected item, so a
                // null list below means there is nothing to restore.
                foreach (MediaFileProperty item in materialListView.SelectedItems)
                {
                    if (selectedItemIndexList == null)
                    {
                        selectedItemIndexList = new List<int>();
                    }
                    if (item != null)
                    {
                        selectedItemIndexList.Add(materialListView.Items.IndexOf(item));
                    }
                }
            }
            base.OnMouseRightButtonDown(e);
            if (oldSelected)
            {
                if (materialListView != null && selectedItemIndexList != null)
                {
                    // Walks the remembered indices back to front and skips any index not below the
                    // current Count. For example, with remembered indices 1 and 4 and only 3
                    // items, just item 1 is re-marked.
                    for (int i = selectedItemIndexList.Count - 1; i >= 0; i--)
                    {
                        if (materialListView.Items.Count > selectedItemIndexList[i])
                        {
                            MediaFileProperty mediaFileProperty = materialListView.Items[selectedItemIndexList[i]] as MediaFileProperty;
                            if (mediaFileProperty != null)
                            {
                                // Restoration sets IsSelected on the data item itself, not on its
                                // container.
                                mediaFileProperty.IsSelected = true;
                            }
                        }
                    }
                }
            }
            else
            {
                Selector.SetIsSelected(this, true);
            }
        }

        /// <summary>
        /// On left release, Ctrl toggles this item relative to its state before the base handler
        /// ran. Without Ctrl and without Shift, the parent selection is cleared first, and then the
        /// item is set back to its earlier state. For example, a plain release on a selected item
        /// clears everything and then selects that item alone.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            bool oldSelected = IsSelected;
            bool[] isSelectedArray = new bool[ParentView.UIChildren.Count];
            for (int i = 0; i < isSelectedArray.Length; i++)
            {
                isSelectedArray[i] = ParentView.UIChildren[i].IsSelected;
            }
            base.OnMouseLeftButtonUp(e);
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (oldSelected)
                {
                    Selector.SetIsSelected(this, false);
                }
                else
                {
                    Selector.SetIsSelected(this, true);
                }
            }
            else
            {
                if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                {
                    ContentEditBase.ClearSelection(ParentView as MaterialListView);
                }
                if (oldSelected)
                {
                    Selector.SetIsSelected(this, true);
                }
                else
                {
                    Selector.SetIsSelected(this, false);
                }
            }
        }

        /// <summary>
        /// The left press mirrors the right-press flow but may clear the parent selection and, on
        /// restore, also re-adds items to SelectedItems.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            m_IsLeftButtonDown = true;
            bool oldSelected = IsSelected;
            List<int> selectedItemIndexList = null;
            MaterialListView materialListView = ParentView as MaterialListView;
            if (materialListView != null)
            {
                materialListView.DragFromIndex = ParentView.Items.IndexOf(DataItem);
                // After a double click, the press that follows does not mark a drag start; the
                // flag is consumed so that only one press is affected.
                if (!m_isDoubleClicked)
                {
                    materialListView.IsLeftButtonDownItem = true;
                    materialListView.MouseDownPosition = e.GetPosition(materialListView);
                }
                else
                {
                    m_isDoubleClicked = false;
                }
                // Indices are captured before ClearSelection below, so the earlier selection can
                // still be rebuilt from them.
                selectedItemIndexList = new List<int>();
                if (selectedItemIndexList != null)
                {
                    foreach (MediaFileProperty item in materialListView.SelectedItems)
                    {
                       
                            selectedItemIndexList.Add(materialListView.Items.IndexOf(item));
                        
                    }
                }
                // Without either Ctrl key, the parent selection is cleared before base handling;
                // with Ctrl it is left alone.
                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    ContentEditBase.ClearSelection(materialListView);
                }
            }
            base.OnMouseLeftButtonDown(e);
            // If this item was already selected, each remembered item gets IsSelected set and is
            // added back to SelectedItems. DoEvents then processes pending Windows Forms messages
            // before the handler returns.
            if (oldSelected)
            {
                if (materialListView != null && selectedItemIndexList != null)
                {
                    for (int i = selectedItemIndexList.Count - 1; i >= 0; i--)
                    {
                        if (materialListView.Items.Count > selectedItemIndexList[i])
                        {
                            MediaFileProperty mediaFileProperty = materialListView.Items[selectedItemIndexList[i]] as MediaFileProperty;
                            if (mediaFileProperty != null)
                            {
                                mediaFileProperty.IsSelected = true;
                                materialListView.SelectedItems.Add(mediaFileProperty);
                            }
                        }
                    }
                }
                System.Windows.Forms.Application.DoEvents();
            }
            else
            {
                // For an item that was not selected, a Ctrl press leaves it unselected here while
                // a plain press selects it.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    Selector.SetIsSelected(this, false);
                }
                else
                {
                    Selector.SetIsSelected(this, true);
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a release that follows a press on this item continues; clearing the flag
            // matches one press to one release.
            if (m_IsLeftButtonDown)
            {
                m_IsLeftButtonDown = false;
            }
            else
            {
                return;
            }
            // The snapshot here only supplies the child count for the deselect loop below.
            bool[] isSelectedArray = new bool[ParentView.UIChildren.Count];     
            for (int i = 0; i < isSelectedArray.Length; i++)
            { 
                isSelectedArray[i] = ParentView.UIChildren[i].IsSelected;
            }
            base.OnPreviewMouseLeftButtonUp(e);
            MaterialListView materialListView = ParentView as MaterialListView;
            // When no drag is in progress and neither Shift nor either Ctrl key is held, every
            // other UI child is deselected. For example, releasing on B while A, B and C are
            // selected leaves only B. The split Ctrl checks together test for either Ctrl key.
            if (!materialListView.IsDraggingItem)
            {
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    return;
                }
                if (!Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    if (Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        return;
                    }
                    for (int i = 0; i < isSelectedArray.Length; i++)
                    {
                        if (ParentView.UIChildren[i] != this)
                        {
                            Selector.SetIsSelected(ParentView.UIChildren[i], false);
                        }
                    }
                }
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Each child's IsSelected is recorded and reapplied after base.OnMouseLeave, so
            // leaving the item does not change the selection.
            bool[] isSelectedArray = new bool[ParentView.UIChildren.Count];
            for (int i = 0; i < isSelectedArray.Length; i++)
            { 
                isSelectedArray[i] = ParentView.UIChildren[i].IsSelected;
            }
            MaterialListView materialListView = ParentView as MaterialListView;
            if (materialListView != null)
            {
                // The hover highlight IsFocusActived is toggled only while the parent's
                // IsSelectedView is false.
                if (!materialListView.IsSelectedView)
                {
                    IsFocusActived = false;
                }
            }
            base.OnMouseLeave(e);
            for (int i = 0; i < isSelectedArray.Length; i++)
            {
                Selector.SetIsSelected(ParentView.UIChildren[i], isSelectedArray[i]);
            }
            // Leaving the item hides both drop markers, which are the only reset for a marker
            // shown on enter.
            TargetBackLineVisibility = Visibility.Hidden;
            TargetFrontLineVisibility = Visibility.Hidden;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // The same snapshot and restore as on leave, applied right after the hover highlight
            // changes.
            bool[] isSelectedArray = new bool[ParentView.UIChildren.Count];
            for (int i = 0; i < isSelectedArray.Length; i++)
            { 
                isSelectedArray[i] = ParentView.UIChildren[i].IsSelected;
            }

            MaterialListView materialListView = ParentView as MaterialListView;
            if (materialListView != null)
            {
                if (!materialListView.IsSelectedView)
                {
                    IsFocusActived = true;
                }
            }

            for (int i = 0; i < isSelectedArray.Length; i++)
            {
                Selector.SetIsSelected(ParentView.UIChildren[i], isSelectedArray[i]);
            }


            // While the left button is held and the parent reports a drag, this item's index is
            // compared with DragFromIndex. A greater index shows the back line and a smaller one
            // the front line; an equal index shows neither. For example, dragging from 2 and
            // hovering index 5 shows the back line, while hovering index 0 shows the front line.
            if ((Mouse.LeftButton == MouseButtonState.Pressed) && materialListView.IsDraggingItem)
            {
                int index = ParentView.Items.IndexOf(DataItem);
                if (index > materialListView.DragFromIndex)
                {
                    TargetBackLineVisibility = Visibility.Visible;
                }
                else if (index < materialListView.DragFromIndex)
                {
                    TargetFrontLineVisibility = Visibility.Visible;
                }
            }
        }


        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
        }

        #region property event
        /// <summary>
        /// Every set raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public Visibility TargetBackLineVisibility
        {
            get { return m_TargetBackLineVisibility; }
            set
            {
                m_TargetBackLineVisibility = value;
                NotifyPropertyChanged("TargetBackLineVisibility");
            }
        }

        public Visibility TargetFrontLineVisibility
        {
            get { return m_TargetFrontLineVisibility; }
            set
            {
                m_TargetFrontLineVisibility = value;
                NotifyPropertyChanged("TargetFrontLineVisibility");
            }
        }
        #endregion property event

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged Members

        #region NotifyPropertyChanged
        /// <summary>
        /// Does nothing when no handler is subscribed; otherwise it raises PropertyChanged with the
        /// given property name.
        /// </summary>
        void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion NotifyPropertyChanged


        #region method
        /// <summary>
        /// IsDragOver becomes true only when the parent's IsDragPlaylist is true, so other drags
        /// never highlight the item.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            MaterialListView parentView = null;
            if (ParentView is MaterialListView)
            {
                parentView = ParentView as MaterialListView;
            }
            if (parentView.IsDragPlaylist)
            {
                IsDragOver = true;
            }
            else
            {
                IsDragOver = false;
            }
            base.OnDragEnter(e);
        }

        protected override void OnPreviewDragLeave(DragEventArgs e)
        {
            // Drag leave, preview drag leave and drop each clear IsDragOver, so the highlight ends
            // however the drag leaves the item.
            IsDragOver = false;
            base.OnPreviewDragLeave(e);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            IsDragOver = false;
            base.OnDrop(e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            IsDragOver = false;
            base.OnDragLeave(e);
        }
        #endregion method

        #region Dependency properties
        public static readonly DependencyProperty BackgroudMarginProperty = DependencyProperty.Register("BackgroudMargin", typeof(Thickness), typeof(MaterialListViewItem), new UIPropertyMetadata(new Thickness(0, 2, 0, 2)));

        public static readonly DependencyProperty IsDragOverProperty = DependencyProperty.Register("IsDragOver", typeof(bool), typeof(MaterialListViewItem), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsContextMenuOpendProperty = DependencyProperty.Register("IsContextMenuOpend", typeof(bool), typeof(MaterialListViewItem), new UIPropertyMetadata(false));

        /// <summary>
        /// IsOpacity defaults to true, and any change goes through
        /// IsOpacityPropertyChangedCallback, which raises IsOpacityUpdated with the old and new
        /// values.
        /// </summary>
        public static readonly DependencyProperty IsOpacityProperty = DependencyProperty.Register("IsOpacity", typeof(bool), typeof(MaterialListViewItem), new FrameworkPropertyMetadata(true, IsOpacityPropertyChangedCallback));

        /// <summary>
        /// A bubbling routed event, so ancestors of the item can handle opacity changes.
        /// </summary>
        public static readonly RoutedEvent IsOpacityUpdatedEvent = EventManager.RegisterRoutedEvent("IsOpacityUpdated", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(MaterialListViewItem));
        public static readonly DependencyProperty IsFocusActivedProperty = DependencyProperty.Register("IsFocusActived", typeof(bool), typeof(MaterialListViewItem), new UIPropertyMetadata(false));
        #endregion Dependency properties

        #region Dependency Property Helper
        public bool IsDragOver
        {
            get
            {
                return (bool)GetValue(IsDragOverProperty);
            }
            set
            {
                SetValue(IsDragOverProperty, value);
            }
        }

        public bool IsContextMenuOpend
        {
            get
            {
                return (bool)GetValue(IsContextMenuOpendProperty);
            }
            set
            {
                SetValue(IsContextMenuOpendProperty, value);
            }
        }

        public bool IsOpacity
        {
            get
            {
                return (bool)GetValue(IsOpacityProperty);
            }
            set
            {
                SetValue(IsOpacityProperty, value);
            }
        }

        private static void IsOpacityPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            // Only senders that are MaterialListViewItem instances raise the event.
            if ((sender != null) && (sender is MaterialListViewItem))
            {
                MaterialListViewItem materialListViewItem = sender as MaterialListViewItem;
                materialListViewItem.OnIsOpacityUpdated((bool)arg.OldValue, (bool)arg.NewValue);
            }
        }

        public event RoutedPropertyChangedEventHandler<bool> IsOpacityUpdated
        {
            add { AddHandler(IsOpacityUpdatedEvent, value); }
            remove { RemoveHandler(IsOpacityUpdatedEvent, value); }
        }

        /// <summary>
        /// Virtual so that subclasses can change how the opacity change is announced; this version
        /// raises the routed event on this item.
        /// </summary>
        protected virtual void OnIsOpacityUpdated(bool oldValue, bool newValue)
        {
            RoutedPropertyChangedEventArgs<bool> e = new RoutedPropertyChangedEventArgs<bool>(oldValue, newValue, MaterialListViewItem.IsOpacityUpdatedEvent);
            RaiseEvent(e);
        }

        public bool IsFocusActived
        {
            get
            {
                return (bool)GetValue(IsFocusActivedProperty);
            }
            set
            {
                SetValue(IsFocusActivedProperty, value);
            }
        }
        #endregion Dependency Property Helper


        /// <summary>
        /// Gaining focus turns on the hover highlight and stores this item's index in
        /// PreviousCheckedItemIndex. That value is static on MaterialListView, so all lists share
        /// it.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            IsFocusActived = true;
            MaterialListView.PreviousCheckedItemIndex = ParentView.Items.IndexOf(DataItem);
            base.OnGotFocus(e);
        }

       
    }
}
