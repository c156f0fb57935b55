using System.Windows.Controls;

namespace PbControls
{
    /// <summary>
    /// A menu item checked as one of a group: checking it unchecks the other items of this kind
    /// under the same parent menu.
    /// </summary>
    public class SingleSelectedMenuItem : MenuItem
    {
        public bool IsGroupChecked
        {
            get { return IsChecked; }
            set
            {
                if (value)
                {
                    ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(this) ?? Parent as ItemsControl;
                    if (parent != null)
                    {
                        foreach (object sibling in parent.Items)
                        {
                            SingleSelectedMenuItem item = sibling as SingleSelectedMenuItem;
                            if (item != null && item != this)
                            {
                                item.IsChecked = false;
                            }
                        }
                    }
                }
                IsChecked = value;
            }
        }
    }
}
