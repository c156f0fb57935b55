/*
 * Extends ListView with extended selection, a double-click event raised from each row container,
 * and a sort event raised on header clicks. The sort event carries the column's binding path and
 * the new direction; the list does not sort the items itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The music list: tells of a double-clicked row, and of a clicked column header with the sort
    /// order it moves to (none, up, down, up, ...).
    /// </summary>
    public class MusicBoxListView : ListView
    {
        private GridViewColumnHeader m_sortHeader;
        /// <summary>
        /// This stays None only until the first header click; after that it is always Up or Down.
        /// </summary>
        private GridViewSortMode m_sortMode = GridViewSortMode.None;

        public event RoutedEventHandler ContainerItemMouseDoubleClicked;

        public event SortModeChangedEventHandler SortModeChanged;

        public MusicBoxListView()
        {
            this.SelectionMode = SelectionMode.Extended;
            // Header click events bubble up to the list, so one handler on the list covers every
            // column.
            this.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(OnHeaderClick));
        }

        /// <summary>
        /// The list's scroll viewer, from its template.
        /// </summary>
        public ScrollViewer InnerScroll
        {
            get { return FindScrollViewer(this); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            ListViewItem item = new ListViewItem();
            // Each container gets the handler as it is created, so the event's sender is the
            // ListViewItem, not the list.
            item.MouseDoubleClick += new MouseButtonEventHandler(OnItemMouseDoubleClick);
            return item;
        }

        private void OnItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RoutedEventHandler handler = ContainerItemMouseDoubleClicked;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnHeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            // Clicks on the padding header to the right of the last column have no Column and are
            // ignored.
            if (header == null || header.Column == null)
            {
                return;
            }
            string path = null;
            // A column using a CellTemplate instead of a binding sends a null path.
            Binding binding = header.Column.DisplayMemberBinding as Binding;
            if (binding != null && binding.Path != null)
            {
                path = binding.Path.Path;
            }
            // A new header always starts at Up, and clicking the same header again toggles. For
            // example, clicks on A, A, B, B, B give Up, Down, Up, Down, Up.
            if (header != m_sortHeader)
            {
                m_sortHeader = header;
                m_sortMode = GridViewSortMode.Up;
            }
            else
            {
                m_sortMode = m_sortMode == GridViewSortMode.Up ? GridViewSortMode.Down : GridViewSortMode.Up;
            }
            SortModeChangedEventHandler handler = SortModeChanged;
            if (handler != null)
            {
                handler(this, new SortModeChangedEventArgs(path, m_sortMode));
            }
        }

        private static ScrollViewer FindScrollViewer(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                ScrollViewer viewer = child as ScrollViewer;
                if (viewer != null)
                {
                    return viewer;
                }
                // The search is depth-first, so a child's subtree is searched before its later
                // siblings. It returns null when no ScrollViewer exists yet in the visual tree.
                viewer = FindScrollViewer(child);
                if (viewer != null)
                {
                    return viewer;
                }
            }
            return null;
        }
    }
}
