/*
 * A Button that doubles as a drop-down. Child items declared as its content go into a ContextMenu
 * that is created on first need. The menu opens from a "triangleButton" part in the template or,
 * in DropdownButton mode, from the main click. Placement, rectangle and offset values borrowed
 * from ContextMenuService are forwarded to that menu as they change. IsContextMenuOpen mirrors the
 * menu's open state both ways: the menu's Opened and Closed events set it, and setting it opens or
 * closes the menu. Each path that touches ContextMenu calls EnsureContextMenuIsValid first.
 */
namespace Bravenia.UI.Base
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    /// ContentProperty("Items") sends XAML children into Items, and Items is the ContextMenu's own
    /// item collection, so declared children become menu entries.
    /// </summary>
    [ContentProperty("Items"), TemplatePart(Name="triangleButton", Type=typeof(TriangleButton)), DefaultProperty("Items")]
    public class MenuButton : Button
    {
        /// <summary>
        /// The text and image properties are stored values with no change callback, so this class
        /// never reacts when they change.
        /// </summary>
        private static DependencyProperty RootTextProperty 
            = DependencyProperty.Register("RootText", typeof(string), typeof(MenuButton), new PropertyMetadata(string.Empty));
        private static DependencyProperty MainImageProperty 
            = DependencyProperty.Register("MainImage", typeof(ImageSource), typeof(MenuButton), new PropertyMetadata(null));
        private static DependencyProperty DisableImageProperty 
            = DependencyProperty.Register("DisableImage", typeof(ImageSource), typeof(MenuButton), new PropertyMetadata(null));
        private static DependencyProperty HoverImageProperty 
            = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(MenuButton), new PropertyMetadata(null));
        private static DependencyProperty PushImageProperty 
            = DependencyProperty.Register("PushImage", typeof(ImageSource), typeof(MenuButton), new PropertyMetadata(null));
        private static DependencyProperty TriangleImageProperty 
            = DependencyProperty.Register("TriangleImage", typeof(ImageSource), typeof(MenuButton), new PropertyMetadata(null));
        private static DependencyProperty DisableTriangleImageProperty 
            = DependencyProperty.Register("DisableTriangleImage", typeof(ImageSource), typeof(MenuButton), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to Button, so OnClick raises the ordinary Click until the mode is set to
        /// DropdownButton.
        /// </summary>
        public static DependencyProperty MenuButtonModeProperty 
            = DependencyProperty.Register("MenuButtonMode", typeof(MenuButtonModeEnum), 
            typeof(MenuButton), new FrameworkPropertyMetadata(MenuButtonModeEnum.Button));
        private static DependencyProperty IsShowMenuProperty 
            = DependencyProperty.Register("IsShowMenu", typeof(bool), typeof(MenuButton), new PropertyMetadata(false));
        /// <summary>
        /// Reuses the ContextMenuService property with a Bottom default, and the callback pushes
        /// each new value into this button's ContextMenu. A value equal to the default never
        /// triggers the callback, which is why EnsureContextMenuIsValid copies Placement when it
        /// builds the menu.
        /// </summary>
        public static DependencyProperty PlacementProperty 
            = ContextMenuService.PlacementProperty.AddOwner(typeof(MenuButton),
            new FrameworkPropertyMetadata(PlacementMode.Bottom, 
            new PropertyChangedCallback(MenuButton.OnPlacementPropertyChanged)));
        public static DependencyProperty PlacementRectangleProperty 
            = ContextMenuService.PlacementRectangleProperty.AddOwner(typeof(MenuButton),
            new FrameworkPropertyMetadata(Rect.Empty, 
            new PropertyChangedCallback(MenuButton.OnPlacementRectanglePropertyChanged)));
        /// <summary>
        /// NaN default for both offsets: while they are unset, no callback runs and the ContextMenu
        /// keeps its own offset values.
        /// </summary>
        public static DependencyProperty HorizontalOffsetProperty 
            = ContextMenuService.HorizontalOffsetProperty.AddOwner(typeof(MenuButton),
            new FrameworkPropertyMetadata(double.NaN, 
            new PropertyChangedCallback(MenuButton.OnHorizontalOffsetPropertyChanged)));
        public static DependencyProperty VerticalOffsetProperty 
            = ContextMenuService.VerticalOffsetProperty.AddOwner(typeof(MenuButton),
            new FrameworkPropertyMetadata(double.NaN, 
            new PropertyChangedCallback(MenuButton.OnVerticalOffsetPropertyChanged)));
        /// <summary>
        /// Two-way mirror of ContextMenu.IsOpen: the menu's Opened and Closed handlers write it,
        /// and its callback writes the menu.
        /// </summary>
        private static DependencyProperty IsContextMenuOpenProperty 
            = DependencyProperty.Register("IsContextMenuOpen", typeof(bool),
            typeof(MenuButton), new FrameworkPropertyMetadata(false, 
            new PropertyChangedCallback(MenuButton.OnIsContextMenuOpenChanged)));

        public MenuButton()
        {
        }

        private static void OnPlacementPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
             MenuButton m = sender as MenuButton;
             if (m != null)
             {
                 // Called before the assignment because ContextMenu is still null if a placement
                 // value arrives before anything has created the menu; the other forwarding
                 // callbacks follow the same order.
                 m.EnsureContextMenuIsValid();
                 m.ContextMenu.Placement = (PlacementMode)e.NewValue;
             }
        }

        private static void OnPlacementRectanglePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
             MenuButton m = sender as MenuButton;
             if (m != null)
             {
                 m.EnsureContextMenuIsValid();
                 m.ContextMenu.PlacementRectangle = (Rect)e.NewValue;
             }
        }

        private static void OnHorizontalOffsetPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
             MenuButton m = sender as MenuButton;
             if (m != null)
             {
                 m.EnsureContextMenuIsValid();
                 m.ContextMenu.HorizontalOffset = (double)e.NewValue;
             }
        }

        private static void OnVerticalOffsetPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
             MenuButton m = sender as MenuButton;
             if (m != null)
             {
                 m.EnsureContextMenuIsValid();
                 m.ContextMenu.VerticalOffset = (double)e.NewValue;
             }
        }
        
        private static void OnIsContextMenuOpenChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MenuButton m = sender as MenuButton;
            if (m != null)
            {
                m.EnsureContextMenuIsValid();
                // An empty menu is neither opened nor closed here, so with no items the property
                // can change while the menu stays shut.
                if (m.ContextMenu.HasItems)
                {
                    bool b = (bool)e.NewValue;
                    // The IsOpen checks stop a loop. When the menu opens, OnContextMenuOpened sets
                    // this property to true and this callback runs again, but it finds IsOpen
                    // already true and does nothing.
                    if (b && !m.ContextMenu.IsOpen)
                    {
                        m.ContextMenu.IsOpen = true;
                    }
                    else if (!b && m.ContextMenu.IsOpen)
                    {
                        m.ContextMenu.IsOpen = false;
                    }
                }
            }
        }

        public string RootText
        {
            get { return (string)GetValue(MenuButton.RootTextProperty); }
            set
            {
                // Equal values are skipped before SetValue; the other comparing setters below
                // follow the same pattern.
                if ((string)GetValue(MenuButton.RootTextProperty) != value)
                {
                    SetValue(MenuButton.RootTextProperty, value);
                }
            }
        }

        public ImageSource MainImage
        {
            get { return (ImageSource)GetValue(MenuButton.MainImageProperty); }
            set
            {
                if ((ImageSource)GetValue(MenuButton.MainImageProperty) != value)
                {
                    SetValue(MenuButton.MainImageProperty, value);
                }
            }
        }

        public ImageSource DisableImage
        {
            get { return (ImageSource)GetValue(MenuButton.DisableImageProperty); }
            set
            {
                if ((ImageSource)GetValue(MenuButton.DisableImageProperty) != value)
                {
                    SetValue(MenuButton.DisableImageProperty, value);
                }
            }
        }

        public ImageSource HoverImage
        {
            get { return (ImageSource)GetValue(MenuButton.HoverImageProperty); }
            set
            {
                if ((ImageSource)GetValue(MenuButton.HoverImageProperty) != value)
                {
                    SetValue(MenuButton.HoverImageProperty, value);
                }
            }
        }

        public ImageSource PushImage
        {
            get { return (ImageSource)GetValue(MenuButton.PushImageProperty); }
            set
            {
                if ((ImageSource)GetValue(MenuButton.PushImageProperty) != value)
                {
                    SetValue(MenuButton.PushImageProperty, value);
                }
            }
        }

        public ImageSource TriangleImage
        {
           get { return (ImageSource)GetValue(MenuButton.TriangleImageProperty); }
           set
           {
               if ((ImageSource)GetValue(MenuButton.TriangleImageProperty) != value)
               {
                   SetValue(MenuButton.TriangleImageProperty, value);
               }
           }
        }

        public ImageSource DisableTriangleImage
        {
            get { return (ImageSource)GetValue(MenuButton.DisableTriangleImageProperty); }
            set
            {
                if ((ImageSource)GetValue(MenuButton.DisableTriangleImageProperty) != value)
                {
                    SetValue(MenuButton.DisableTriangleImageProperty, value);
                }
            }
        }

        public MenuButtonModeEnum MenuButtonMode
        {
            get { return (MenuButtonModeEnum)GetValue(MenuButton.MenuButtonModeProperty); }
            set
            {
                SetValue(MenuButton.MenuButtonModeProperty, value);
            }
        }

        public bool IsShowMenu
        {
            get
            {
                return (bool)GetValue(MenuButton.IsShowMenuProperty);
            }
            set
            {
                if ((bool)GetValue(MenuButton.IsShowMenuProperty) != value)
                {
                    SetValue(MenuButton.IsShowMenuProperty, value);
                }
            }
        }

        /// <summary>
        /// These setters call SetValue without comparing first, but WPF runs the change callback
        /// only when the value actually differs.
        /// </summary>
        public PlacementMode Placement
        {
            get { return (PlacementMode)GetValue(MenuButton.PlacementProperty); }
            set
            {
                SetValue(MenuButton.PlacementProperty, value);
            }
        }

        public Rect PlacementRectangle
        {
            get { return (Rect)GetValue(MenuButton.PlacementRectangleProperty); }
            set
            {
                SetValue(MenuButton.PlacementRectangleProperty, value);
            }
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(MenuButton.HorizontalOffsetProperty); }
            set
            {
                SetValue(MenuButton.HorizontalOffsetProperty, value);
            }
        }

        public double VerticalOffset
        {
            get { return (double)GetValue(MenuButton.VerticalOffsetProperty); }
            set
            {
                SetValue(MenuButton.VerticalOffsetProperty, value);
            }
        }

        public bool IsContextMenuOpen
        {
            get
            {
                return (bool)GetValue(MenuButton.IsContextMenuOpenProperty);
            }
            set
            {
                if ((bool)GetValue(MenuButton.IsContextMenuOpenProperty) != value)
                {
                    SetValue(MenuButton.IsContextMenuOpenProperty, value);
                }
            }
        }

        /// <summary>
        /// Builds a menu only when ContextMenu is null. A menu already assigned is kept as it is
        /// and does not get the PlacementTarget, Placement and event wiring below.
        /// </summary>
        private void EnsureContextMenuIsValid()
        {
            if (null == this.ContextMenu)
            {
                this.ContextMenu = new System.Windows.Controls.ContextMenu();
                // Anchors the popup to this button, so Placement and the offsets are measured from
                // it.
                this.ContextMenu.PlacementTarget = this;
                // Copies Placement here because its callback never fired for the Bottom default.
                // PlacementRectangle and the offsets are not copied and reach the menu only
                // through their callbacks.
                this.ContextMenu.Placement = this.Placement;
                // These handlers keep IsContextMenuOpen in step when the menu opens or closes by
                // itself, for example when a click lands outside it.
                this.ContextMenu.Opened += new RoutedEventHandler(this.OnContextMenuOpened);
                this.ContextMenu.Closed += new RoutedEventHandler(this.OnContextMenuClosed);
            }
        }

        /// <summary>
        /// Reading Items creates the menu, so content added through the ContentProperty lands
        /// directly in ContextMenu.Items.
        /// </summary>
        public ItemCollection Items
        {
            get
            {
                this.EnsureContextMenuIsValid();
                return this.ContextMenu.Items;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // The part is looked up after each template application. If a template lacks it, only
            // DropdownButton mode or setting IsContextMenuOpen can open the menu.
            ButtonBase triangleButton = this.Template.FindName("triangleButton", this) as ButtonBase;
            if (triangleButton != null)
            {
                triangleButton.Click += new RoutedEventHandler(this.OnTriangleButtonClick);
            }
        }

        protected override void OnClick()
        {
            // Logical focus in the scope and keyboard focus are both cleared before acting, so the
            // focused element loses focus on every click.
            DependencyObject fs = FocusManager.GetFocusScope(this);
            FocusManager.SetFocusedElement(fs, null);
            Keyboard.Focus(null);
            // SplitButton and Button raise Click and run Command through the base class.
            // DropdownButton only toggles the menu and raises no Click. Any other value falls back
            // to Click.
            switch (MenuButtonMode)
            {
                case MenuButtonModeEnum.SplitButton:
                case MenuButtonModeEnum.Button:
                    base.OnClick();
                    break;
                case MenuButtonModeEnum.DropdownButton:
                    this.OnDropDown();
                    break;
                default:
                    base.OnClick();
                    break;
            }
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // Marking the tunnelling right-button release handled keeps the right button from
            // acting on this control or its children.
            e.Handled = true;
        }

        public void Pressed()
        {
            // Runs the full click path, focus clearing and mode switch included, for callers
            // outside mouse input.
            this.OnClick();
        }

        private void OnTriangleButtonClick(object sender, RoutedEventArgs e)
        {
            // Marked handled so the arrow's Click does not bubble on to handlers of this button's
            // Click.
            e.Handled = true;
            this.OnDropDown();             
        }

        private void OnContextMenuClosed(object sender, RoutedEventArgs e)
        {
            this.IsContextMenuOpen = false;
            // Re-raises the menu's routed args from this button, so listeners attached to the
            // button also receive Closed.
            base.RaiseEvent(e);
        }

        private void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
            this.IsContextMenuOpen = true;
            // Same re-raise for Opened, after the mirror is set to true.
            base.RaiseEvent(e);
        }

        private void OnDropDown()
        {
            DependencyObject fs = FocusManager.GetFocusScope(this);
            FocusManager.SetFocusedElement(fs, null);
            Keyboard.Focus(null);
            this.EnsureContextMenuIsValid();
            // Without items there is nothing to show, so the click does nothing.
            if (this.ContextMenu.HasItems)
            {
                // Toggles from the mirrored state. If IsContextMenuOpen is false, IsOpen is set to
                // true; Opened then sets the mirror to true, so the next call closes the menu.
                this.ContextMenu.IsOpen = !this.IsContextMenuOpen;
            }
        }       
    }
}
