/*
 * A list view item that keeps an IsActived flag on top of WPF selection. An item becomes active
 * when it is selected while it or its parent view has focus, or when it is left-pressed while
 * selected. Moving the mouse over a selected, inactive item activates it only for as long as the
 * pointer stays on it. m_IsUnActivedBeforeMouseOver links the move, press and leave handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DPView = global::Bravenia.Logic.DiscPreview;

namespace Bravenia.UI.Base
{
    public class ActiveListItem : ListViewItem
    {
        #region Member Variables

        private ActiveListView m_ParentView;
        /// <summary>
        /// True only while the current activation came from hovering, so that OnMouseLeave knows to
        /// undo it.
        /// </summary>
        private bool m_IsUnActivedBeforeMouseOver;
        private bool m_IsOpeningContextMenu;
        private Object m_DataItem;

        public static readonly DependencyProperty IsActivedProperty =
            DependencyProperty.Register("IsActived", typeof(bool), typeof(ActiveListItem),
            new UIPropertyMetadata(false));

          public bool IsActived
          {
              get { return (bool)GetValue(IsActivedProperty); }
              set { SetValue(IsActivedProperty, value); }
          }
       
        #endregion

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonDown(e);
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            // m_ParentView is read without a null check, so ParentView must be assigned before the
            // item can be selected.
            if (m_ParentView.IsFocused || this.IsFocused)
            {
                IsActived = true;
            }

            base.OnSelected(e);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (this.IsSelected)
            {
                IsActived = true;
                // A click makes the activation permanent by clearing the hover flag, so a later
                // mouse leave keeps the item active.
                m_IsUnActivedBeforeMouseOver = false;
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // Example: a selected, inactive item gets a mouse move, so IsActived becomes true and
            // the flag becomes true; on leave both go back to false.
            if (!IsActived && this.IsSelected && !m_IsUnActivedBeforeMouseOver)
            {
                IsActived = true;
                m_IsUnActivedBeforeMouseOver = true;
            }

            base.OnPreviewMouseMove(e);
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            if (m_IsUnActivedBeforeMouseOver)
            {
                IsActived = false;
                m_IsUnActivedBeforeMouseOver = false;
            }

            base.OnMouseLeave(e);
        }

        public ActiveListView ParentView
        {
            get { return m_ParentView; }
            set { m_ParentView = value; }
        }

        public bool IsOpeningContextMenu
        {
            get { return m_IsOpeningContextMenu; }
            set { m_IsOpeningContextMenu = value; }
        }

        public Object DataItem
        {
            get { return m_DataItem; }
            set { m_DataItem = value; }
        }
    }
}
