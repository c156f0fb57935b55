/*
 * Provides a list-view base that keeps its own collection of the item containers it creates. It
 * sets an active flag on the selected ones while focus is inside the view and clears it when focus
 * leaves. IsItemItsOwnContainerOverride stores the item it is asked about, and
 * GetContainerForItemOverride then gives that stored item to the new container. This relies on the
 * generator checking an item before it creates that item's container. When this view gains focus,
 * the selected children of an optional linked view are deactivated, so only one view shows its
 * selection as active.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// Lets designers know that ItemContainerStyle applies to ActiveListItem containers.
    /// </summary>
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(ActiveListItem))]
    public abstract class ActiveListView : ListView
    {
        #region Fields
        /// <summary>
        /// Holds the view whose selected children are deactivated when this view gains focus; null
        /// means no linked view.
        /// </summary>
        public ActiveListView m_excludeActivedView;

        /// <summary>
        /// Gains each container in GetContainerForItemOverride and loses it in
        /// ClearContainerForItemOverride; the ChangeChild methods walk it.
        /// </summary>
        private ObservableCollection<ActiveListItem> m_UIChildren = new ObservableCollection<ActiveListItem>();
        /// <summary>
        /// Holds the item most recently passed to IsItemItsOwnContainerOverride.
        /// </summary>
        private object m_currentItem;
        #endregion

        #region Binding Commands
        #endregion

        #region Properties
        public ObservableCollection<ActiveListItem> UIChildren
        {
            get
            {
                return m_UIChildren;
            }
        }
        public ActiveListView ExcludeActivedView
        {
            set
            {
                m_excludeActivedView = value;
            }
        }
        /// <summary>
        /// Gives subclasses the data item the next container is created for.
        /// </summary>
        protected virtual object CurrentDataItem
        {
            get
            {
                return m_currentItem;
            }
        }
        #endregion

        #region Delegate
        #endregion

        public ActiveListView()
        {

        }
        public override void EndInit()
        {
            // ScrollViewer.GotFocusEvent and LostFocusEvent are the routed UIElement focus events,
            // so they arrive here from any descendant that gains or loses focus, not only from the
            // scroll viewer.
            AddHandler(ScrollViewer.LostFocusEvent, new RoutedEventHandler(OnScrollViewerLostFocus));
            AddHandler(ScrollViewer.GotFocusEvent, new RoutedEventHandler(OnScrollViewerGotFocus));
            AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(InnerScroll_ScrollChanged));
            base.EndInit();
        }
        /// <summary>
        /// Does nothing here; subclasses override it to react to scrolling.
        /// </summary>
        protected virtual void InnerScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
        protected virtual void OnScrollViewerLostFocus(object sender, RoutedEventArgs e)
        {
            ChangeChildActived(false);
        }
        protected virtual void OnScrollViewerGotFocus(object sender, RoutedEventArgs e)
        {
            // Activates this view's selection before deactivating the linked view's selection.
            ChangeChildActived(true);
            if(m_excludeActivedView != null)
            {
                m_excludeActivedView.ChangeChildActived(false);
            }
        }
        protected override DependencyObject GetContainerForItemOverride()
        {
            ActiveListItem item = new ActiveListItem();
            // Reads the item stored by IsItemItsOwnContainerOverride for the item this container
            // is being generated for.
            item.DataItem = CurrentDataItem;
            item.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(item_PreviewMouseLeftButtonDown);

            UIChildren.Add(item);

            return item;
        }
        protected virtual void item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Records every item it is asked about, whatever the base returns.
            m_currentItem = item;

            return base.IsItemItsOwnContainerOverride(item);
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // The element must be an ActiveListItem, or the cast throws InvalidCastException.
            UIChildren.Remove((ActiveListItem)element);
            base.ClearContainerForItemOverride(element, item);
        }

        /// <summary>
        /// Actived 상태 변경 메서드
        /// </summary>
        /// <param name="Actived"></param>
        public void ChangeChildActived(bool Actived)
        {
            // Changes only selected containers; unselected ones keep their previous IsActived
            // value.
            foreach(ActiveListItem item in m_UIChildren)
            {
                if(item.IsSelected)
                {
                    item.IsActived = Actived;
                }
            }
        }

        public void ChangeChildIsOpeningContextMenu(bool IsOpening)
        {
            // Uses the same selected-only rule as ChangeChildActived.
            foreach (ActiveListItem item in m_UIChildren)
            {
                if (item.IsSelected)
                {
                    item.IsOpeningContextMenu = IsOpening;
                }
            }
        }
    }
}
