/*
 * Searches the WPF element trees for the nearest element of a type. The upward search starts with
 * the element itself. The downward search goes depth-first through visual children. Both return
 * null when nothing matches.
 */
using System.Windows;
using System.Windows.Media;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Walks the visual tree up to the nearest parent, or down to the first child, of a given type.
    /// </summary>
    public static class VisualTreeAssistor
    {
        public static T FindVisualParentByType<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null)
            {
                T found = element as T;
                if (found != null)
                {
                    return found;
                }
                // A non-Visual element has no visual parent, so its logical parent carries the
                // walk on.
                element = (element is Visual) ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return null;
        }

        public static T FindVisualChildByType<T>(DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                // Depth-first: a child's whole subtree is searched before its next sibling. The
                // starting element itself is never tested.
                T found = child as T ?? FindVisualChildByType<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
