/*
 * Context menu for one material item. Each menu click forwards to a RoutedEventHandler the owner
 * set through a property, or does nothing if none is set. When the menu opens, it asks
 * CheckMenuStatus to fill a fresh MenuStatusArgs and copies its flags into the items' IsEnabled.
 * MenuShown reports whether the menu is open. IsInTimeLineDialog shows or collapses the extend
 * group, and the constructor checks the interval item that matches
 * PBEnvironment.AnimationExtendInterval.
 */
using System.Windows;
using System.Windows.Controls;

namespace Briradex.PoolBar.Area.Material
{
    /// <summary>
    /// Interaction logic for MaterialSingleContextMenu.xaml
    /// </summary>
    public partial class MaterialSingleContextMenu : ContextMenu
    {
        /// <summary>
        /// Owner-supplied click targets; null means the matching click is ignored.
        /// </summary>
        private RoutedEventHandler preview = null;
        private RoutedEventHandler extendMore = null;
        private RoutedEventHandler closeMore = null;
        private RoutedEventHandler rotate90 = null;
        private RoutedEventHandler rotateMinus90 = null;
        private RoutedEventHandler deleteMaterial = null;
        private RoutedEventHandler oneSecond = null;
        private RoutedEventHandler fiveSecond = null;
        private RoutedEventHandler tenSecond = null;
        private RoutedEventHandler oneMinute = null;
        private RoutedEventHandler fiveMinute = null;
        /// <summary>
        /// Called on every opening to decide which items are enabled.
        /// </summary>
        private RoutedEventHandler checkMenuStatus = null;
        /// <summary>
        /// The constructor does not apply visibility, so the XAML defaults hold until
        /// IsInTimeLineDialog is set.
        /// </summary>
        private bool isInTimeLineDialog = false;
        private bool menuShown = false;

        public MaterialSingleContextMenu()
        {
            InitializeComponent();

            // set default check mark
            SetDefaultMenu();
        }

        /// <summary>
        /// Used to enable/disable the menu validity
        /// </summary>
        public bool IsInTimeLineDialog
        {
            // Each assignment reapplies visibility right away, even when the value is unchanged.
            set { isInTimeLineDialog = value; SetMenuVisibility(); }
             get { return isInTimeLineDialog; }
        }


        /// <summary>
        /// Handle user select menu item
        /// </summary>
        public RoutedEventHandler Preview
        {
            // Assigning replaces the previous handler rather than adding to it; the other handler
            // properties below behave the same way.
            set { preview = value; }
            get { return preview; }
        }

        public RoutedEventHandler ExtendMore
        {
            set { extendMore = value; }
            get { return extendMore; }
        }

        public RoutedEventHandler CloseMore
        {
            set { closeMore = value; }
            get { return closeMore; }
        }

        public RoutedEventHandler Rotate90
        {
            set { rotate90 = value; }
            get { return rotate90; }
        }

        public RoutedEventHandler RotateMinus90
        {
            set { rotateMinus90 = value; }
            get { return rotateMinus90; }
        }

        public RoutedEventHandler DeleteMaterial
        {
            set { deleteMaterial = value; }
            get { return deleteMaterial; }
        }

        public RoutedEventHandler OneSecond
        {
            set { oneSecond = value; }
            get { return oneSecond; }
        }

        public RoutedEventHandler FiveSecond
        {
            set { fiveSecond = value; }
            get { return fiveSecond; }
        }

        public RoutedEventHandler TenSecond
        {
            set { tenSecond = value; }
            get { return tenSecond; }
        }

        public RoutedEventHandler OneMinute
        {
            set { oneMinute = value; }
            get { return oneMinute; }
        }

        public RoutedEventHandler FiveMinute
        {
            set { fiveMinute = value; }
            get { return fiveMinute; }
        }

        public RoutedEventHandler CheckMenuStatus
        {
            // Receives this menu and a new MenuStatusArgs; the handler reports back by setting the
            // args' enable flags.
            set { checkMenuStatus = value; }
            get { return checkMenuStatus; }
        }

        /// <summary>
        /// Used to judge if menu is showing
        /// </summary>
        public bool MenuShown
        {
            // True from OnOpened until OnClosed.
            get { return this.menuShown; }
        }

        /// <summary>
        /// Control Extend Menu Visibility
        /// </summary>
        private void SetMenuVisibility()
        {
            // Outside the timeline dialog the extend-more, close-more and extend-show items and
            // the separator are collapsed, so they take no space.
            if (!isInTimeLineDialog)
            {
                menuExtendMore.Visibility = Visibility.Collapsed;
                menuCloseMore.Visibility = Visibility.Collapsed;
                menuExtendShow.Visibility = Visibility.Collapsed;
                separatorMiddle.Visibility = Visibility.Collapsed;
            }
            else
            {
                menuExtendMore.Visibility = Visibility.Visible;
                menuCloseMore.Visibility = Visibility.Visible;
                menuExtendShow.Visibility = Visibility.Visible;
                separatorMiddle.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Set a default check mark
        /// </summary>
        private void SetDefaultMenu()
        {
            // Integer division picks the item: 5000 / 1000 = 5 checks FiveSec, 1500 gives 1 and
            // checks OneSec. Any result other than 1, 5, 10, 60 or 300 leaves no item checked.
            ulong intervalTimeTemp = PbCore.PBEnvironment.AnimationExtendInterval / 1000;
            switch(intervalTimeTemp)
            {
                case 1:                    
                    OneSec.IsGroupChecked = true;
                    break;
                case 5:
                    FiveSec.IsGroupChecked = true;
                    break;
                case 10:                    
                    TenSec.IsGroupChecked = true;
                    break;
                case 60:                    
                    OneMin.IsGroupChecked = true;
                    break;
                case 300:
                    FiveMin.IsGroupChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Forwards the original sender and args unchanged, as each forwarder below does.
        /// </summary>
        private void OnMaterialPreview(object sender, RoutedEventArgs e)
        {
            if (preview != null)
            {
                preview(sender, e);
            }
        }

        private void OnRotate90(object sender, RoutedEventArgs e)
        {
            if (rotate90 != null)
            {
                rotate90(sender, e);
            }
        }

        private void OnRotateMinus90(object sender, RoutedEventArgs e)
        {
            if (rotateMinus90 != null)
            {
                rotateMinus90(sender, e);
            }
        }

        private void OnDeleteCmd(object sender, RoutedEventArgs e)
        {
            if (deleteMaterial != null)
            {
                deleteMaterial(sender, e);
            }
        }

        private void OnExtendMore(object sender, RoutedEventArgs e)
        {
            if (extendMore != null)
            {
                extendMore(sender, e);
            }
        }

        private void OnCloseMore(object sender, RoutedEventArgs e)
        {
            if (closeMore != null)
            {
                closeMore(sender, e);
            }
        }

        /// <summary>
        /// The interval forwarders only notify the owner; this class does not change the stored
        /// interval.
        /// </summary>
        private void OnOneSecond(object sender, RoutedEventArgs e)
        {
            if (oneSecond != null)
            {
                oneSecond(sender, e);
            }
        }

        private void OnFiveSecond(object sender, RoutedEventArgs e)
        {
            if (fiveSecond != null)
            {
                fiveSecond(sender, e);
            }
        }

        private void OnTenSecond(object sender, RoutedEventArgs e)
        {
            if (tenSecond != null)
            {
                tenSecond(sender, e);
            }
        }

        private void OnOneMinute(object sender, RoutedEventArgs e)
        {
            if (oneMinute != null)
            {
                oneMinute(sender, e);
            }
        }

        private void OnFiveMinute(object sender, RoutedEventArgs e)
        {
            if (fiveMinute != null)
            {
                fiveMinute(sender, e);
            }
        }

        /// <summary>
        /// The base call runs first. Without a status handler the enable states are left as they
        /// were after the last opening.
        /// </summary>
        protected override void OnOpened(RoutedEventArgs e)
        {
            base.OnOpened(e);

            if (checkMenuStatus != null)
            {
                // A new args object on each opening keeps earlier flags from carrying over.
                MenuStatusArgs mArg = new MenuStatusArgs();
                checkMenuStatus(this, mArg);
                
                // Only these seven items follow the args; the interval items keep their state.
                menuPreview.IsEnabled = mArg.PreviewEnable;
                menuExtendMore.IsEnabled = mArg.ExtendMoreMenuEnable;
                menuCloseMore.IsEnabled = mArg.CloseMoreMenuEnable;
                menuExtendShow.IsEnabled = mArg.MenuExtendShowEnable;
                menuRotate90.IsEnabled = mArg.RotateEnable;
                menuRotateMinus90.IsEnabled = mArg.RotateMinusEnable;
                menuDelete.IsEnabled = mArg.DeleteMaterialEnable;
            }

            // Set whether or not a status handler exists.
            menuShown = true;
        }

        protected override void OnClosed(RoutedEventArgs e)
        {
            base.OnClosed(e);
            // Cleared after the base close logic so MenuShown is false once the menu has closed.
            menuShown = false;
        }
    }
}
