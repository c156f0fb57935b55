/*
 * Attached properties turn GridViewColumnHeaders into single-choice sort toggles. Setting
 * IsSortedEnable locally wraps a header in a helper kept in the static m_ColumnList and hooks its
 * Click and Unloaded events. Clicking cycles the header's SortMode, and m_current names the header
 * currently sorted; clicking a different header resets the old one to None. On Unloaded the helper
 * is dropped and a Loaded handler is hooked, so the header registers again from its attached
 * values when reloaded. All state is static, so it is shared by every header in the application.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.ResourceLoad {
    public class GridViewColumnHeaderSortHelper : DependencyObject {
        /// <summary>
        /// Defaults to false; the change callback reacts only when the value is set locally on a
        /// GridViewColumnHeader.
        /// </summary>
        public static readonly DependencyProperty IsSortedEnableProperty =
            DependencyProperty.RegisterAttached("IsSortedEnable", typeof(bool),
                                                typeof(GridViewColumnHeaderSortHelper),
                                                new UIPropertyMetadata(false,
                                                                       OnIsSortedEnablePropertyChanged));

        public static readonly DependencyProperty SortModeProperty =
            DependencyProperty.RegisterAttached("SortMode", typeof(GridViewSortMode),
                                                typeof(GridViewColumnHeaderSortHelper),
                                                new UIPropertyMetadata(GridViewSortMode.None,
                                                                       OnSortModePropertyChanged));

        private const GridViewSortMode DEFAULT_SORT_MODE = GridViewSortMode.Up;
        /// <summary>
        /// The one helper treated as the sorted column; null when no column is sorted.
        /// </summary>
        private static GridViewColumnHeaderSortHelper m_current = null;

        /// <summary>
        /// Holds one helper per registered header. Every add is preceded by a Find miss, so a
        /// header never appears twice.
        /// </summary>
        private static List<GridViewColumnHeaderSortHelper> m_ColumnList =
            new List<GridViewColumnHeaderSortHelper>();

        private GridViewColumnHeader m_Target;

        private GridViewColumnHeaderSortHelper(GridViewColumnHeader target) {
            m_Target = target;
        }

        public GridViewColumnHeader Target {
            get { return m_Target; }
        }

        /// <summary>
        /// カレントクラスを取得する
        /// </summary>
        public static GridViewColumnHeaderSortHelper Current {
            get { return m_current; }
        }

        public static bool GetIsSortedEnable(DependencyObject obj) {
            // A null object reads as false instead of throwing.
            return obj != null && (bool)obj.GetValue(IsSortedEnableProperty);
        }

        public static void SetIsSortedEnable(DependencyObject obj, bool value) {
            if (obj != null) {
                obj.SetValue(IsSortedEnableProperty, value);
            }
        }

        private static void OnIsSortedEnablePropertyChanged(DependencyObject d,
                                                            DependencyPropertyChangedEventArgs e) {
            if (d is GridViewColumnHeader) {
                // Values coming from styles or other non-local sources are ignored. Clearing the
                // local value is also ignored, so the header stays attached.
                if (DependencyProperty.UnsetValue != d.ReadLocalValue(IsSortedEnableProperty)) {
                    bool value = (bool)e.NewValue;
                    if (value == true) {
                        AttachClickEvent((GridViewColumnHeader)d);
                    }
                    else {
                        UnAttachClickEvent((GridViewColumnHeader)d);
                    }
                }
            }
        }

        private static void AttachClickEvent(GridViewColumnHeader item) {
            // The Find guard prevents a second helper and duplicate event subscriptions when true
            // is set again.
            if (Find(item) == null) {
                GridViewColumnHeaderSortHelper clme = new GridViewColumnHeaderSortHelper(item);
                m_ColumnList.Add(clme);
                item.Click += item_Click;
                item.Unloaded += item_Unloaded;
            }
        }

        private static void item_Unloaded(object sender, RoutedEventArgs e) {
            if (sender is GridViewColumnHeader) {
                GridViewColumnHeader cm = sender as GridViewColumnHeader;
                GridViewColumnHeaderSortHelper hlpr = Find(cm);
                if (hlpr != null) {
                    // Unloading forgets the header completely, including its role as current, but
                    // leaves its attached values intact for item_Loaded to read.
                    if (hlpr == m_current) {
                        m_current = null;
                    }
                    m_ColumnList.Remove(hlpr);
                }
                cm.Click -= item_Click;
                cm.Unloaded -= item_Unloaded;
                // Removing before adding keeps exactly one Loaded subscription, even if Unloaded
                // fires more than once.
                cm.Loaded -= item_Loaded;
                cm.Loaded += item_Loaded;
            }
        }

        private static void item_Loaded(object sender, RoutedEventArgs e) {
            GridViewColumnHeader cm = sender as GridViewColumnHeader;
            if (cm != null) {
                cm.Loaded -= item_Loaded;
                // On reload the header re-registers only if sorting is still enabled on it.
                if (GetIsSortedEnable(cm)) {
                    AttachClickEvent(cm);
                }
                // A reloaded header that still carries a sort becomes current only if no other
                // header has taken that role. Otherwise its mode is reset to None so at most one
                // header shows a sort. SetCurrent also registers and hooks a header that was never
                // enabled for sorting.
                if (GetSortMode(cm) != GridViewSortMode.None) {
                    if (m_current == null) {
                        SetCurrent(cm);
                    }
                    else {
                        SetSortMode(cm, GridViewSortMode.None);
                    }
                }
            }
        }

        private static void item_Click(object sender, RoutedEventArgs e) {
            if (sender is GridViewColumnHeader) {
                GridViewColumnHeader cm = sender as GridViewColumnHeader;
                GridViewColumnHeaderSortHelper hlpr = Find(cm);
                // Clicking the current header toggles Up and Down, and None also moves to Up.
                // Clicking any other header resets the old one to None, sets the new one to Up and
                // makes it current.
                if (hlpr == m_current) {
                    GridViewSortMode mode = GetSortMode(cm);
                    switch (mode) {
                        case GridViewSortMode.None:
                            SetSortMode(cm, GridViewSortMode.Up);
                            break;
                        case GridViewSortMode.Up:
                            SetSortMode(cm, GridViewSortMode.Down);
                            break;
                        case GridViewSortMode.Down:
                            SetSortMode(cm, GridViewSortMode.Up);
                            break;
                    }
                }
                else {
                    if (m_current != null) {
                        // Setting None does not call SetCurrent, so m_current is unchanged until
                        // the next steps.
                        SetSortMode(m_current.Target, GridViewSortMode.None);
                    }
                    // Setting Up already makes hlpr current through OnSortModePropertyChanged; the
                    // assignment that follows stores the same helper.
                    SetSortMode(hlpr.Target, GridViewSortMode.Up);
                    m_current = hlpr;
                }
            }
        }

        private static void UnAttachClickEvent(GridViewColumnHeader item) {
            GridViewColumnHeaderSortHelper hlpr = Find(item);
            if (hlpr != null) {
                // Turning sorting off on the current header also clears its SortMode and leaves no
                // column sorted.
                if (hlpr == m_current) {
                    SetSortMode(hlpr.Target, GridViewSortMode.None);
                    m_current = null;
                }
                m_ColumnList.Remove(hlpr);
                item.Click -= item_Click;
                item.Unloaded -= item_Unloaded;
                item.Loaded -= item_Loaded;
            }
        }

        public static GridViewSortMode GetSortMode(DependencyObject obj) {
            if (obj != null) {
                return (GridViewSortMode)obj.GetValue(SortModeProperty);
            }
            return GridViewSortMode.None;
        }

        public static void SetSortMode(DependencyObject obj, GridViewSortMode value) {
            if (obj != null) {
                obj.SetValue(SortModeProperty, value);
            }
        }

        /// <summary>
        /// Any non-None mode set locally makes that header current, registering it if needed. The
        /// previous current header's mode is not changed here; only item_Click and item_Loaded
        /// reset it.
        /// </summary>
        private static void OnSortModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is GridViewColumnHeader) {
                if (DependencyProperty.UnsetValue != d.ReadLocalValue(SortModeProperty)) {
                    GridViewSortMode mode = (GridViewSortMode)e.NewValue;
                    if (mode != GridViewSortMode.None) {
                        SetCurrent((GridViewColumnHeader)d);
                    }
                }
            }
        }

        private static void SetCurrent(GridViewColumnHeader item) {
            // When Find misses, the header is registered with the same hooks as AttachClickEvent,
            // so a header made current through its SortMode alone still responds to clicks.
            GridViewColumnHeaderSortHelper current = Find(item);
            if (current != null) {
                m_current = current;
            }
            else {
                GridViewColumnHeaderSortHelper clme = new GridViewColumnHeaderSortHelper(item);
                m_ColumnList.Add(clme);
                item.Click += item_Click;
                item.Unloaded += item_Unloaded;
                m_current = clme;
            }
        }

        /// <summary>
        /// Linear search by reference; returns null when the header has no helper.
        /// </summary>
        private static GridViewColumnHeaderSortHelper Find(GridViewColumnHeader item) {
            GridViewColumnHeaderSortHelper clme = null;
            for (int index = 0; index < m_ColumnList.Count; index++) {
                GridViewColumnHeaderSortHelper tempHelper = m_ColumnList[index];
                if (tempHelper.Target == item) {
                    clme = tempHelper;
                    break;
                }
            }
            return clme;
        }
    }
}
