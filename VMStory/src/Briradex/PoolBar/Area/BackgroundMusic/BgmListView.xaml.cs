/*
 * Wraps a ListView of background-music items and turns clicks, double clicks and the
 * music-selected button into callbacks or events for the owner. The constructor reads templates
 * and styles from the control's resources into static fields, so every instance shares whatever
 * the most recently built one loaded, and Dispose nulls them for all. Grid_Loaded finds a named
 * button inside the list's visual tree so that Tab can move from the list to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Briradex.PoolBar.Area.BackgroundMusic
{
    /// <summary>
    /// Interaction logic for BgmListView.xaml
    /// </summary>
    public partial class BgmListView : UserControl
    {
        #region Fields
        /// <summary>
        /// These are single-delegate fields behind properties, not events: assigning through
        /// ItemClicked or MusicSelectedClicked replaces any earlier handler instead of adding one.
        /// </summary>
        private EventHandler<ItemClickedEventArgs> itemClicked;
        private EventHandler<RoutedEventArgs> musicSelectedClicked;
        /// <summary>
        /// Static, so shared across all instances; the static properties below return what the last
        /// constructed view loaded, or null after Dispose.
        /// </summary>
        private static DataTemplate defaultMusicDataTemplate = null;
        private static DataTemplate selectedMusicDataTemplate = null;
        private static Style defaultBgmStyle = null;
        private static Style selectedBgmStyle = null;
        /// <summary>
        /// Set by Grid_Loaded; it stays null if no element of that name is found, and then the Tab
        /// redirect does nothing.
        /// </summary>
        private Button m_MusicSelectedButton = null;
        #endregion

        #region Default Constructors
        public BgmListView()
        {
            InitializeComponent();
            defaultMusicDataTemplate = this.Resources["musicDefualtTemplate"] as DataTemplate;
            selectedMusicDataTemplate = this.Resources["musicSelectedTemplate"] as DataTemplate;
            defaultBgmStyle = this.Resources["BgmListViewStyle"] as Style;
            selectedBgmStyle = this.Resources["BgmListViewSelectedStyle"] as Style;
        }
        #endregion

        #region Properties
        public static DataTemplate DefaultMusicDataTemplate
        {
            get { return defaultMusicDataTemplate; }
        }

        public static DataTemplate SelectedMusicDataTemplate
        {
            get { return selectedMusicDataTemplate; }
        }


        public static Style DefaultBgmStyle
        {
            get { return defaultBgmStyle; }
        }

        public static Style SelectedBgmStyle
        {
            get { return selectedBgmStyle; }
        }

        public EventHandler<ItemClickedEventArgs> ItemClicked
        {
            get { return itemClicked; }
            set { itemClicked = value; }
        }

        public EventHandler<RoutedEventArgs> MusicSelectedClicked
        {
            get { return musicSelectedClicked; }
            set { musicSelectedClicked = value; }
        }

        public IEnumerable ItemsSource
        {
            set
            {
                // Each assignment binds the inner list's ItemsSource to the new value; the
                // property is write-only.
                Binding bind = new Binding();
                bind.Source = value;

                musicListView.SetBinding(ItemsControl.ItemsSourceProperty, bind);
            }
        }

        public BgmListItem SelectedItem
        {
            get
            {
                // Null when nothing is selected or the selected object is not a BgmListItem.
                BgmListItem item = musicListView.SelectedItem as BgmListItem;
                return item;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return musicListView.SelectedIndex;
            }
            set
            {
                musicListView.SelectedIndex = value;
            }
        }
        #endregion

        /// <summary>
        /// <para>find the index of object the mouse clicked</para>
        /// </summary>
        private BgmListItem GetItemClicked()
        {
            BgmListItem item = null;
            ListViewItem listViewItem = null;

            // Finds the clicked item by hover state rather than by event source: the first item
            // whose generated container reports IsMouseOver wins and is then selected and focused.
            // Items with no realized container give null and are skipped.
            foreach (BgmListItem bgmListItem in musicListView.Items)
            {
                listViewItem = musicListView.ItemContainerGenerator.ContainerFromItem(bgmListItem) as ListViewItem;
                if (listViewItem != null && listViewItem.IsMouseOver)
                {
                    item = bgmListItem;
                    listViewItem.IsSelected = true;
                    listViewItem.Focus();
                    break;
                }
            }
            return item;
        }

        private void OnItemClicked(object sender, RoutedEventArgs e)
        {
            // The search, which also changes selection and focus, runs only when a handler is set;
            // if no item is under the pointer nothing is raised.
            if (itemClicked != null)
            {
                BgmListItem item = GetItemClicked();
                if (item != null)
                {
                    ItemClickedEventArgs args = new ItemClickedEventArgs(item);
                    itemClicked(this, args);
                }
            }
        }

        private void OnMusicSelected(object sender, RoutedEventArgs e)
        {
            // Passes the original routed event args through unchanged.
            if (musicSelectedClicked != null)
                musicSelectedClicked(this, e);
        }

        private void musicListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Tab moves focus to the button only when the button exists, is not already
                // focused and neither Shift key is down; otherwise the key falls through to normal
                // navigation.
                if (m_MusicSelectedButton == null
                    || m_MusicSelectedButton.IsFocused 
                    || Keyboard.GetKeyStates(Key.LeftShift) == KeyStates.Down
                    || Keyboard.GetKeyStates(Key.RightShift) == KeyStates.Down)
                    return;

                this.m_MusicSelectedButton.Focus();
                // Marking the key handled stops default Tab navigation from moving focus a second
                // time.
                e.Handled = true;
            }
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Searched at load, because the list's visual tree holds the button only once it has
            // been built.
            object child = FindChildElementByName(this.musicListView, "MusicSelectedButton");
            if (child != null)
                this.m_MusicSelectedButton = child as Button;
        }

        /// <summary>
        /// Depth-first search that returns the first element, the start element included, whose
        /// Name equals name; null input or no match gives null.
        /// </summary>
        private object FindChildElementByName(DependencyObject obj, string name)
        {
            if (obj == null)
                return null;

            object element = obj.GetValue(FrameworkElement.NameProperty);
            if (null != element && element.ToString().Equals(name))
                return obj;

            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                // Returns at the first match, so an earlier child's whole subtree is searched
                // before its later siblings.
                object child = FindChildElementByName(System.Windows.Media.VisualTreeHelper.GetChild(obj, i), name);
                if (child != null)
                    return child;
            }


            return null;
        }

        #region 定義改變的雙點擊事件
        /// <summary>
        /// Raised from two handlers: the inner list's double-click handler and a preview
        /// left-button press with ClickCount 2.
        /// </summary>
        public event EventHandler BgmListDoubleClick;

        private void musicListView_ListViewDoubleClick(object sender, EventArgs e)
        {
            if (this.BgmListDoubleClick != null)
            {
                this.BgmListDoubleClick(this, e);
            }
        }

        /// <summary>
        /// OnPreviewMouseLeftButtonDown
        /// </summary>
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount is 2 on the second press of a double click, so this fires on that press,
            // before the button is released.
            if (e.ClickCount == 2 && null != this.BgmListDoubleClick)
            {
                this.BgmListDoubleClick(this, e);
            }
        }
        #endregion

        public void Dispose()
        {
            // Clears the shared static templates and styles, which affects every instance; this
            // instance's handlers and button reference are left as they are.
            defaultMusicDataTemplate = null;
            selectedMusicDataTemplate = null;
            defaultBgmStyle = null;
            selectedBgmStyle = null;
        }
    }
}
