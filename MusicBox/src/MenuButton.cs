/*
 * A button that owns a context menu, created on first need, and opens it below itself on click
 * when the menu has items. Items written in markup go straight into that menu through the content
 * property. The placement and offset properties are borrowed from ContextMenuService, and each
 * change callback copies the new value onto the menu. The menu's Opened and Closed events are
 * raised again from the button as its own routed events.
 */
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Bravenia.UI.MusicBox
{
	[ContentProperty("Items")]
	public class MenuButton : Button, IMenuButton
	{
		public static readonly DependencyProperty PlacementProperty = ContextMenuService.PlacementProperty.AddOwner(typeof(MenuButton), new FrameworkPropertyMetadata(PlacementMode.MousePoint, new PropertyChangedCallback(MenuButton.OnPlacementPropertyChanged)));

		public static readonly DependencyProperty PlacementRectangleProperty = ContextMenuService.PlacementRectangleProperty.AddOwner(typeof(MenuButton), new FrameworkPropertyMetadata(Rect.Empty, new PropertyChangedCallback(MenuButton.OnPlacementRectanglePropertyChanged)));

		public static readonly DependencyProperty HorizontalOffsetProperty = ContextMenuService.HorizontalOffsetProperty.AddOwner(typeof(MenuButton), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(MenuButton.OnHorizontalOffsetProperty)));

		public static readonly DependencyProperty VerticalOffsetProperty = ContextMenuService.VerticalOffsetProperty.AddOwner(typeof(MenuButton), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(MenuButton.OnVerticalOffsetProperty)));

		public static readonly RoutedEvent OpenedEvent = ContextMenu.OpenedEvent.AddOwner(typeof(MenuButton));

		public static readonly RoutedEvent ClosedEvent = ContextMenu.ClosedEvent.AddOwner(typeof(MenuButton));

		/// <summary>
		/// Null until Items is read or a placement property changes; after that the same menu is
		/// reused.
		/// </summary>
		public ContextMenu m_dropDownMenu;

		/// <summary>
		/// Reading Items builds the menu if needed, so markup children always land in the drop-down
		/// menu.
		/// </summary>
		public ItemCollection Items
		{
			get
			{
				this.EnsureContextMenu();
				return this.m_dropDownMenu.Items;
			}
		}

		private static void OnPlacementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MenuButton menuButton = d as MenuButton;
			menuButton.EnsureContextMenu();
			menuButton.m_dropDownMenu.Placement = (PlacementMode)e.NewValue;
		}

		private static void OnPlacementRectanglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MenuButton menuButton = d as MenuButton;
			menuButton.EnsureContextMenu();
			menuButton.m_dropDownMenu.PlacementRectangle = (Rect)e.NewValue;
		}

		private static void OnHorizontalOffsetProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MenuButton menuButton = d as MenuButton;
			menuButton.EnsureContextMenu();
			menuButton.m_dropDownMenu.HorizontalOffset = (double)e.NewValue;
		}

		private static void OnVerticalOffsetProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MenuButton menuButton = d as MenuButton;
			menuButton.EnsureContextMenu();
			menuButton.m_dropDownMenu.VerticalOffset = (double)e.NewValue;
		}

		/// <summary>
		/// Handlers are attached only when the menu is built, so they are never added twice. The
		/// button's own Closed event is the menu close raised again, and hooking it returns focus
		/// to the button after the menu goes away.
		/// </summary>
		private void EnsureContextMenu()
		{
			if (this.m_dropDownMenu == null)
			{
				this.m_dropDownMenu = new ContextMenu();
				this.m_dropDownMenu.Opened += new RoutedEventHandler(this.m_dropDownMenu_Opened);
				this.m_dropDownMenu.Closed += new RoutedEventHandler(this.m_dropDownMenu_Closed);
				this.Closed += new RoutedEventHandler(this.MenuButton_Closed);
			}
		}

		private void m_dropDownMenu_Closed(object sender, RoutedEventArgs e)
		{
			// Reuses the menu's event args, retargeted to this button's event with the button as
			// source, so listeners on the button see the close as coming from it.
			e.RoutedEvent = MenuButton.ClosedEvent;
			e.Source = this;
			base.RaiseEvent(e);
		}

		private void m_dropDownMenu_Opened(object sender, RoutedEventArgs e)
		{
			e.RoutedEvent = MenuButton.OpenedEvent;
			e.Source = this;
			base.RaiseEvent(e);
		}

		private void MenuButton_Closed(object sender, RoutedEventArgs e)
		{
			base.Focus();
		}

		public PlacementMode Placement
		{
			get
			{
				return (PlacementMode)base.GetValue(MenuButton.PlacementProperty);
			}
			set
			{
				base.SetValue(MenuButton.PlacementProperty, value);
			}
		}

		public Rect PlacementRectangle
		{
			get
			{
				return (Rect)base.GetValue(MenuButton.PlacementRectangleProperty);
			}
			set
			{
				base.SetValue(MenuButton.PlacementRectangleProperty, value);
			}
		}

		public double HorizontalOffset
		{
			get
			{
				return (double)base.GetValue(MenuButton.HorizontalOffsetProperty);
			}
			set
			{
				base.SetValue(MenuButton.HorizontalOffsetProperty, value);
			}
		}

		public double VerticalOffset
		{
			get
			{
				return (double)base.GetValue(MenuButton.VerticalOffsetProperty);
			}
			set
			{
				base.SetValue(MenuButton.VerticalOffsetProperty, value);
			}
		}

		public bool IsOpen
		{
			get
			{
				return this.m_dropDownMenu.IsOpen;
			}
			// Opening always forces Bottom placement, whatever Placement holds, and copies the
			// offsets and rectangle only when they are set, because NaN and Rect.Empty are the
			// unset defaults. For example, HorizontalOffset 10 with VerticalOffset NaN shifts the
			// menu 10 right and leaves its vertical offset alone.
			set
			{
				if (value)
				{
					this.m_dropDownMenu.Placement = PlacementMode.Bottom;
					if (!double.IsNaN(this.HorizontalOffset))
					{
						this.m_dropDownMenu.HorizontalOffset = this.HorizontalOffset;
					}
					if (!double.IsNaN(this.VerticalOffset))
					{
						this.m_dropDownMenu.VerticalOffset = this.VerticalOffset;
					}
					if (!this.PlacementRectangle.IsEmpty)
					{
						this.m_dropDownMenu.PlacementRectangle = this.PlacementRectangle;
					}
					// Anchors the menu to this button, so Bottom places it just under the button.
					this.m_dropDownMenu.PlacementTarget = this;
				}
				this.m_dropDownMenu.IsOpen = value;
			}
		}

		public event RoutedEventHandler Closed
		{
			add
			{
				base.AddHandler(MenuButton.ClosedEvent, value);
			}
			remove
			{
				base.RemoveHandler(MenuButton.ClosedEvent, value);
			}
		}

		public event RoutedEventHandler Opened
		{
			add
			{
				base.AddHandler(MenuButton.OpenedEvent, value);
			}
			remove
			{
				base.RemoveHandler(MenuButton.OpenedEvent, value);
			}
		}

		protected override void OnClick()
		{
			// The base click runs first, so Click handlers fire even when there is nothing to
			// open; with no menu or an empty menu the control acts as a plain button.
			base.OnClick();
			if (this.m_dropDownMenu == null || !this.m_dropDownMenu.HasItems)
			{
				return;
			}
			this.IsOpen = true;
		}
	}
}
