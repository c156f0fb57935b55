using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace PbControls
{
    /// <summary>A list view that reports a double click on one of its items.</summary>
    public class TemplateListView : ListView
    {
        public event EventHandler ListViewDoubleClick;

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (ListViewDoubleClick != null && ItemsControl.ContainerFromElement(this, e.OriginalSource as System.Windows.DependencyObject) != null)
            {
                ListViewDoubleClick(this, e);
            }
        }
    }
}
