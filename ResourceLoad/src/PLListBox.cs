/*
 * A ListBox that creates PLListBoxItem containers and keeps a live collection of them in
 * UIChildren. Containers are added when generated and removed when cleared. Every got/lost focus
 * override sets IsSelectedView and each realized container's IsFocusActived to match the list's
 * focus.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bravenia.UI.ResourceLoad
{
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(PLListBoxItem))]
    public class PLListBox : System.Windows.Controls.ListBox
    {
        #region ItemContainer関連
        /// <summary>
        /// Holds the containers that have been generated and not yet cleared, in creation order.
        /// </summary>
        private ObservableCollection<PLListBoxItem> m_UIChildren = new ObservableCollection<PLListBoxItem>();
        public ObservableCollection<PLListBoxItem> UIChildren
        {
            get { return m_UIChildren; }
        }

        private object m_currentItem;
        /// <summary>
        /// 選択されたデータ(表示用の模写データ）
        /// </summary>
        protected virtual object CurrentDataItem
        {
            get { return m_currentItem; }
        }
        /// <summary>
        /// Each new container gets CurrentDataItem, which stays null unless a subclass overrides
        /// it. Every container starts focus-active, whether or not the list has focus.
        /// </summary>
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            PLListBoxItem plItem = new PLListBoxItem();
            plItem.DataItem = CurrentDataItem;
            UIChildren.Add(plItem);
            plItem.IsFocusActived = true;
            return plItem;
        }
        protected override void ClearContainerForItemOverride(System.Windows.DependencyObject element, object item)
        {
            // The cast throws if element is not a PLListBoxItem; the container leaves UIChildren
            // before the base clears it.
            UIChildren.Remove((PLListBoxItem)element);
            base.ClearContainerForItemOverride(element, item);
        }
        #endregion

        #region Forcus関連
        private bool m_IsSelectedView;
        private void SetItemFoucusActiveState(bool state)
        {
            IsSelectedView = state;
            // Items without a realized container give null from ContainerFromIndex and are
            // skipped, so they keep the state they receive when created.
            for (int i = 0; i < this.Items.Count; i++)
            {
                PLListBoxItem sItem = this.ItemContainerGenerator.ContainerFromIndex(i) as PLListBoxItem;
                if (sItem != null)
                {
                    sItem.IsFocusActived = state;
                }
            }
        }
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Keyboard-focus and logical-focus events both run the same update, so one focus
            // change may set the state twice.
            SetItemFoucusActiveState(true);
            base.OnGotKeyboardFocus(e);
        }
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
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
            get { return m_IsSelectedView; }
            set { m_IsSelectedView = value; }
        }
        #endregion

    }
}
