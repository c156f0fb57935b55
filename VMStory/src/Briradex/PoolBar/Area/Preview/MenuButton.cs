/*
 * Button whose dropdown menu is its own ContextMenu, created on demand. Child items declared in
 * XAML go into that menu through Items. Placement and offset properties are forwarded to the menu
 * when they change, and IsContextMenuOpen is kept in step with the menu's Opened and Closed
 * events. MenuButtonMode decides what a click on the body does: Button and SplitButton raise the
 * normal click, and DropdownButton toggles the menu. A "triangleButton" template part toggles the
 * menu in any mode. A right-button release is swallowed so the menu does not appear on a right
 * click.
 */
namespace Briradex.PoolBar.Area.Preview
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
    /// Provides a customized menu button for the user interface. 
    /// As for a normal button, it also has a dropdown menu.
    /// </summary>
    [DefaultProperty("Items")]
    [TemplatePart(Name = "triangleButton", Type = typeof(TriangleButton))]
    [ContentProperty("Items")]
    public class MenuButton : Button
    {
        /// <summary>
        /// Identifies the <see cref="RootText"/> dependency property.
        /// </summary>
        private static DependencyProperty RootTextProperty = DependencyProperty.Register("RootText",
                                                                                                                                                                typeof(string),
                                                                                                                                                                typeof(MenuButton),
                                                                                                                                                                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <see cref="MainImage"/> dependency property.
        /// </summary>
        private static DependencyProperty MainImageProperty = DependencyProperty.Register("MainImage",
                                                                                                                                                            typeof(ImageSource),
                                                                                                                                                            typeof(MenuButton),
                                                                                                                                                            new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Identifies the <see cref="DisableImage"/> dependency property.
        /// </summary>
        private static DependencyProperty DisableImageProperty = DependencyProperty.Register("DisableImage",
                                                                                                                                                            typeof(ImageSource),
                                                                                                                                                            typeof(MenuButton),
                                                                                                                                                            new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Identifies the <see cref="HoverImage"/> dependency property.
        /// </summary>
        private static DependencyProperty HoverImageProperty = DependencyProperty.Register("HoverImage",
                                                                                                                                                            typeof(ImageSource),
                                                                                                                                                            typeof(MenuButton),
                                                                                                                                                            new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Identifies the <see cref="PushImage"/> dependency property.
        /// </summary>
        private static DependencyProperty PushImageProperty = DependencyProperty.Register("PushImage",
                                                                                                                                                            typeof(ImageSource),
                                                                                                                                                            typeof(MenuButton),
                                                                                                                                                            new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Identifies the <see cref="TriangleImage"/> dependency property.
        /// </summary>
        private static DependencyProperty TriangleImageProperty = DependencyProperty.Register("TriangleImage",
                                                                                                                                                                typeof(ImageSource),
                                                                                                                                                                typeof(MenuButton),
                                                                                                                                                                new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Identifies the <see cref="DisableTriangleImage"/> dependency property.
        /// </summary>
        private static DependencyProperty DisableTriangleImageProperty = DependencyProperty.Register("DisableTriangleImage",
                                                                                                                                                                typeof(ImageSource),
                                                                                                                                                                typeof(MenuButton),
                                                                                                                                                                new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Identifies the <see cref="MenuButtonMode"/> dependency property.
        /// </summary>
        public static DependencyProperty MenuButtonModeProperty = DependencyProperty.Register("MenuButtonMode",
                                                                                                                                                                typeof(MenuButtonModeEnum),
                                                                                                                                                                typeof(MenuButton),
                                                                                                                                                                new FrameworkPropertyMetadata(MenuButtonModeEnum.Button));

        /// <summary>
        /// Plain bool flag with no change callback; it defaults to false.
        /// </summary>
        private static DependencyProperty IsShowMenuProperty = DependencyProperty.Register("IsShowMenu",
                                                                                                                                                                typeof(bool),
                                                                                                                                                                typeof(MenuButton),
                                                                                                                                                                new PropertyMetadata(false));

        /// <summary>
        /// Takes over ContextMenuService's property with its own default, Bottom. Each change is
        /// copied to the menu, and the menu is created first if needed.
        /// </summary>
        public static DependencyProperty PlacementProperty = ContextMenuService.PlacementProperty.AddOwner(typeof(MenuButton),
                                                                                                                                                                                        new FrameworkPropertyMetadata(PlacementMode.Bottom, new PropertyChangedCallback(OnPlacementPropertyChanged)));

        /// <summary>
        /// Rect.Empty here, and the NaN offset defaults below, are not copied into a newly created
        /// menu; only later changes reach it through the callbacks.
        /// </summary>
        public static DependencyProperty PlacementRectangleProperty = ContextMenuService.PlacementRectangleProperty.AddOwner(typeof(MenuButton),
                                                                                                                                                                                                new FrameworkPropertyMetadata(Rect.Empty, new PropertyChangedCallback(OnPlacementRectanglePropertyChanged)));

        public static DependencyProperty HorizontalOffsetProperty = ContextMenuService.HorizontalOffsetProperty.AddOwner(typeof(MenuButton),
                                                                                                                                                                                        new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnHorizontalOffsetPropertyChanged)));


        public static DependencyProperty VerticalOffsetProperty = ContextMenuService.VerticalOffsetProperty.AddOwner(typeof(MenuButton),
                                                                                                                                                                                        new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnVerticalOffsetPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="IsContextMenuOpen"/> dependency property.
        /// </summary>
        private static DependencyProperty IsContextMenuOpenProperty = DependencyProperty.Register("IsContextMenuOpen",
                                                                                                                                                                                typeof(bool),
                                                                                                                                                                                typeof(MenuButton),
                                                                                                                                                                                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsContextMenuOpenChanged)));

        public MenuButton()
        {
        }

        /// <summary>
        /// Each forwarding callback ignores senders that are not a MenuButton and creates the menu
        /// before writing, so the value never goes to a null ContextMenu.
        /// </summary>
        private static void OnPlacementPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MenuButton mb = sender as MenuButton;
            if (mb != null)
            {
                mb.EnsureContextMenuIsValid();
                mb.ContextMenu.Placement = (PlacementMode)e.NewValue;
            }
        }

        private static void OnPlacementRectanglePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MenuButton mb = sender as MenuButton;
            if (mb != null)
            {
                mb.EnsureContextMenuIsValid();
                // An empty rectangle leaves the popup positioned against the placement target's
                // own bounds.
                mb.ContextMenu.PlacementRectangle = (Rect)e.NewValue;
            }
        }

        private static void OnHorizontalOffsetPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MenuButton mb = sender as MenuButton;
            if (mb != null)
            {
                mb.EnsureContextMenuIsValid();
                // Once set, the offset shifts the menu away from the position that Placement gives
                // it.
                mb.ContextMenu.HorizontalOffset = (double)e.NewValue;
            }
        }

        private static void OnVerticalOffsetPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MenuButton mb = sender as MenuButton;
            if (mb != null)
            {
                mb.EnsureContextMenuIsValid();
                mb.ContextMenu.VerticalOffset = (double)e.NewValue;
            }
        }

        /// <summary>
        /// Drives the real menu from this property: it opens or closes the menu only when the menu
        /// has items and its state differs. That difference check ends the round trip through
        /// OnContextMenuOpened and OnContextMenuClosed, which set this property back. With no
        /// items, setting true leaves the menu closed while the property stays true.
        /// </summary>
        private static void OnIsContextMenuOpenChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MenuButton mb = sender as MenuButton;
            if (mb != null)
            {
                mb.EnsureContextMenuIsValid();
                if (mb.ContextMenu.HasItems)
                {
                    bool isOpen = (bool)e.NewValue;

                    if (isOpen && !mb.ContextMenu.IsOpen)
                    {
                        mb.ContextMenu.IsOpen = true;
                        // The close check can't apply to a menu that was just opened, so it is
                        // skipped.
                        return;
                    }

                    if (!isOpen && mb.ContextMenu.IsOpen)
                    {
                        // Closing here raises Closed, whose handler writes false again and changes
                        // nothing further.
                        mb.ContextMenu.IsOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the root text of the button.
        /// </summary>
        public string RootText
        {
            get
            {
                return (string)GetValue(RootTextProperty);

            }
            set
            {
                // Writes only on a change; strings are compared by value.
                if ((string)GetValue(RootTextProperty) != value)
                {
                    SetValue(RootTextProperty, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the main image of the button.
        /// </summary>
        public ImageSource MainImage
        {
            get
            {
                return (ImageSource)GetValue(MainImageProperty);
            }
            set
            {
                // ImageSource values are compared by reference, so a different instance of a
                // similar image is still written, and the same check guards the other image
                // setters.
                if ((ImageSource)GetValue(MainImageProperty) != value)
                {
                    SetValue(MainImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the image when button is disabled.
        /// </summary>
        public ImageSource DisableImage
        {
            get
            {
                return (ImageSource)GetValue(DisableImageProperty);
            }
            set
            {
                if ((ImageSource)GetValue(DisableImageProperty) != value)
                {
                    SetValue(DisableImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the image when the button is hovered.
        /// </summary>
        public ImageSource HoverImage
        {
            get
            {
                return (ImageSource)GetValue(HoverImageProperty);
            }
            set
            {
                if ((ImageSource)GetValue(HoverImageProperty) != value)
                {
                    SetValue(HoverImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the image when the button is pushed.
        /// </summary>
        public ImageSource PushImage
        {
            get
            {
                return (ImageSource)GetValue(PushImageProperty);
            }
            set
            {
                if ((ImageSource)GetValue(PushImageProperty) != value)
                {
                    SetValue(PushImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the triangle image when the dropdown menu is shown.
        /// </summary>
        public ImageSource TriangleImage
        {
            get
            {
                return (ImageSource)GetValue(TriangleImageProperty);
            }
            set
            {
                if ((ImageSource)GetValue(TriangleImageProperty) != value)
                {
                    SetValue(TriangleImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the disable triangle image.
        /// </summary>
        public ImageSource DisableTriangleImage
        {
            get
            {
                return (ImageSource)GetValue(DisableTriangleImageProperty);
            }
            set
            {
                if ((ImageSource)GetValue(DisableTriangleImageProperty) != value)
                {
                    SetValue(DisableTriangleImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the button mode when is released
        /// </summary>
        public MenuButtonModeEnum MenuButtonMode
        {
            get
            {
                return (MenuButtonModeEnum)GetValue(MenuButtonModeProperty);
            }
            set
            {
                // No change check here, unlike the text and image setters.
                SetValue(MenuButtonModeProperty, value);
            }
        }

        public bool IsShowMenu
        {
            get
            {
                return (bool)GetValue(IsShowMenuProperty);
            }
            set
            {
                if ((bool)GetValue(IsShowMenuProperty) != value)
                {
                    SetValue(IsShowMenuProperty, value);
                }
            }
        }

        public PlacementMode Placement
        {
            get
            {
                return (PlacementMode)GetValue(PlacementProperty);
            }
            set
            {
                // Setting this runs OnPlacementPropertyChanged, which creates the menu if there is
                // none.
                SetValue(PlacementProperty, value);
            }
        }

        public Rect PlacementRectangle
        {
            get
            {
                return (Rect)GetValue(PlacementRectangleProperty);
            }
            set
            {
                SetValue(PlacementRectangleProperty, value);
            }
        }

        public double HorizontalOffset
        {
            get
            {
                return (double)GetValue(HorizontalOffsetProperty);
            }
            set
            {
                SetValue(HorizontalOffsetProperty, value);
            }
        }

        public double VerticalOffset
        {
            get
            {
                return (double)GetValue(VerticalOffsetProperty);
            }
            set
            {
                SetValue(VerticalOffsetProperty, value);
            }
        }

        public bool IsContextMenuOpen
        {
            get
            {
                return (bool)GetValue(IsContextMenuOpenProperty);
            }
            set
            {
                // Setting true opens the menu through OnIsContextMenuOpenChanged, and setting
                // false closes it.
                if ((bool)GetValue(IsContextMenuOpenProperty) != value)
                {
                    SetValue(IsContextMenuOpenProperty, value);
                }
            }
        }

        /// <summary>
        /// A ContextMenu assigned from outside is kept as it is: PlacementTarget, Placement and the
        /// Opened and Closed handlers are set only on a menu created here, so IsContextMenuOpen
        /// follows the events only of such a menu.
        /// </summary>
        private void EnsureContextMenuIsValid()
        {
            if (ContextMenu == null)
            {
                this.ContextMenu = new ContextMenu();
                // Anchors the popup to this button, so that Placement and the offsets are measured
                // from it.
                this.ContextMenu.PlacementTarget = this;
                this.ContextMenu.Placement = Placement;
                this.ContextMenu.Opened += OnContextMenuOpened;
                this.ContextMenu.Closed += OnContextMenuClosed;
            }
        }

        /// <summary>
        /// Gets the collection of elements that are the items of the menu.
        /// </summary>
        public ItemCollection Items
        {
            get
            {
                this.EnsureContextMenuIsValid();

                // Because Items is the ContentProperty, XAML child elements land here, and that
                // creates the menu at load time.
                return this.ContextMenu.Items;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The part is looked up as any ButtonBase; a template without it simply has no
            // triangle dropdown. Each time a template is applied, the handler is attached to that
            // template's part.
            ButtonBase triangleButton = this.Template.FindName("triangleButton", this) as ButtonBase;
            if (triangleButton != null)
            {
                triangleButton.Click += OnTriangleButtonClick;
            }
        }

        protected override void OnClick()
        {
            switch (MenuButtonMode)
            {
                // SplitButton acts like Button for a body click; its dropdown comes only from the
                // triangle part.
                case MenuButtonModeEnum.SplitButton:
                case MenuButtonModeEnum.Button:
                    base.OnClick();
                    return;
                // In DropdownButton mode the whole button opens or closes the menu, and no Click
                // event is raised.
                case MenuButtonModeEnum.DropdownButton:
                    this.OnDropDown();
                    return;
                // Any other enum value falls back to the normal click.
                default:
                    base.OnClick();
                    return;
            }
        }

        /// <summary>
        /// Marking the preview event handled keeps WPF from treating the release as a context-menu
        /// request, which would pop this button's dropdown menu on a right click.
        /// </summary>
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            //overrides the right button click event
            e.Handled = true;
        }

        /// <summary>
        /// Lets code trigger a click with the same mode-dependent result as a user click, including
        /// the dropdown toggle in DropdownButton mode.
        /// </summary>
        public void Pressed()
        {
            OnClick();
        }

        private void OnTriangleButtonClick(object sender, RoutedEventArgs e)
        {
            // Handled so that the triangle's Click does not bubble up to this button's Click
            // listeners.
            e.Handled = true;

            this.OnDropDown();
        }

        /// <summary>
        /// Keeps the button's menu state in sync when the menu closes, even when closed programmatically.
        /// </summary>
        private void OnContextMenuClosed(object sender, RoutedEventArgs e)
        {
            this.IsContextMenuOpen = false;
            // Re-raises the menu's routed event args from this button, so listeners on the button
            // see Closed even though the menu lives in its own popup.
            RaiseEvent(e);
        }

        /// <summary>
        /// Keeps the button's menu state in sync when the menu opens, even when opened programmatically.
        /// </summary>
        private void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
            // The property change finds the menu already open, so OnIsContextMenuOpenChanged makes
            // no further change.
            this.IsContextMenuOpen = true;
            RaiseEvent(e);
        }

        /// <summary>
        /// Handles the drop down behavior for this control.
        /// </summary>
        private void OnDropDown()
        {
            this.EnsureContextMenuIsValid();
            // An empty menu is never opened. Toggling from IsContextMenuOpen instead of the menu
            // itself works because the Opened and Closed handlers keep the two equal for a menu
            // created here.
            if (this.ContextMenu.HasItems)
            {
                //We only really need to deal with the change of state. This gives us better support for activation by a keyboard shortcut
                this.ContextMenu.IsOpen = !this.IsContextMenuOpen;
            }
        }
    }
}
