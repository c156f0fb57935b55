/*
 * A list box item that records its PLListBox parent and a data object and keeps an IsFocusActived
 * flag. The flag turns on when the item gets focus and follows mouse enter and leave while the
 * parent's IsSelectedView is false. Each actual change of the flag raises the bubbling
 * IsFocusActivedUpdated event with the old and new values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bravenia.UI.ResourceLoad
{
    public class PLListBoxItem :ListBoxItem
    {
        /// <summary>
        /// Assigned from outside; while it is null, mouse enter and leave leave the flag unchanged.
        /// </summary>
        private PLListBox m_ParentView = null;
        private object m_DataItem = null;

        public PLListBox ParentView
        {
            get
            {
                return this.m_ParentView;
            }
            set
            {
                this.m_ParentView = value;
            }
        }

        public object DataItem
        {
            get
            {
                return this.m_DataItem;
            }
            set
            {
                this.m_DataItem = value;
            }
        }

        #region DependencyObject
        /// <summary>
        /// Defaults to false. WPF calls the change callback only when the value really changes, so
        /// setting true twice raises the event once.
        /// </summary>
        public static readonly DependencyProperty IsFocusActivedProperty =
          DependencyProperty.Register(
          "IsFocusActived", typeof(bool), typeof(PLListBoxItem),
          new FrameworkPropertyMetadata(false, new PropertyChangedCallback(IsFocusActivedPropertyChangedCallback)));

        public bool IsFocusActived
        {
            get
            {
                return (bool)this.GetValue(IsFocusActivedProperty);
            }
            set
            {
                this.SetValue(IsFocusActivedProperty, value);
            }
        }

        private static void IsFocusActivedPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            if (sender != null && sender is PLListBoxItem)
            {
                PLListBoxItem item = sender as PLListBoxItem;
                item.OnIsFocusActivedUpdated((bool)arg.OldValue, (bool)arg.NewValue);
            }
        }

        /// <summary>
        /// Bubbles, so an ancestor element such as the list can handle changes from all its items
        /// in one handler.
        /// </summary>
        public static readonly RoutedEvent IsFocusActivedUpdatedEvent = EventManager.RegisterRoutedEvent(
            "IsFocusActivedUpdated", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(PLListBoxItem)
        );

        public event RoutedPropertyChangedEventHandler<bool> IsFocusActivedUpdated
        {
            add
            {
                this.AddHandler(IsFocusActivedUpdatedEvent, value);
            }
            remove
            {
                this.RemoveHandler(IsFocusActivedUpdatedEvent, value);
            }
        }

        protected virtual void OnIsFocusActivedUpdated(bool oldValue, bool newValue)
        {
            RoutedPropertyChangedEventArgs<bool> arg = new RoutedPropertyChangedEventArgs<bool>(oldValue, newValue, IsFocusActivedUpdatedEvent);
            RaiseEvent(arg);
        }
        #endregion

        #region Control Event
        /// <summary>
        /// Focus only ever sets the flag; nothing in this class clears it when focus leaves.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            this.IsFocusActived = true;
            base.OnGotFocus(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            PLListBox parent = this.ParentView;
            if (parent != null)
            {
                if (false == parent.IsSelectedView)
                {
                    this.IsFocusActived = false;
                }
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            PLListBox parent = this.ParentView;
            if (parent != null)
            {
                if (false == parent.IsSelectedView)
                {
                    this.IsFocusActived = true;
                }
            }
            base.OnMouseEnter(e);
        }

        #endregion
    }
}
