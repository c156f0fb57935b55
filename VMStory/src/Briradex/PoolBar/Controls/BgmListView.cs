/*
 * Records whether the latest selection change came from arrow keys rather than a mouse click, and
 * exposes that as a read-only flag. An arrow key sets the flag in the key preview, and a left
 * mouse press clears it. Each generated container is attached to its data item when that item is a
 * TemplateAdvance. Double-clicks are passed on through the ListViewDoubleClick event.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using PbControls;
using PbCore;

namespace Briradex.PoolBar.Controls
{
    /// <summary>
    /// ListView负责容纳多个ActiveListItem
    /// </summary>
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(ActiveListItem))]
    public class BgmListView : ActiveListView
    {
        /// <summary>
        /// Starts false and reflects whichever input came last, so a mouse press after arrow keys
        /// resets it.
        /// </summary>
        private bool m_IsKeyDownSelectChanged;

        protected override void item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_IsKeyDownSelectChanged = false;
            base.item_PreviewMouseLeftButtonDown(sender, e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Right || e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Down)
            {
                m_IsKeyDownSelectChanged = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 为DataItems里的每一条data生成一个ListViewItem，并进行绑定
        /// </summary> 
        protected override DependencyObject GetContainerForItemOverride()
        {
            DependencyObject uielement = base.GetContainerForItemOverride();
            // Only TemplateAdvance items receive a reference to their container; other items get
            // the base container unchanged.
            if (CurrentDataItem != null && CurrentDataItem is TemplateAdvance)
            {
                ((TemplateAdvance)CurrentDataItem).BindUIElement = (ListViewItem)uielement;
            }

            return uielement;
        }

        /// <summary>
        /// Indicates whether the selected item changed by key down.
        /// </summary>
        public bool IsKeyDownSelectChanged
        {
            get { return (m_IsKeyDownSelectChanged); }
        }

        protected override void item_ListViewDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Overrides the base handling without calling it; when no handler is subscribed, the
            // double-click does nothing.
            if (ListViewDoubleClick != null)
                ListViewDoubleClick(sender, e);
        }

        public event EventHandler ListViewDoubleClick;
    }
}
