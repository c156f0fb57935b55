/*
 * Builds the menu bar in code from the static MenuTree, with one top-level MenuItem per row and
 * the rest of the row as its children. Every control created is kept in m_items by its MenuEnum,
 * so SetMenuState, SetMenuItemHeader and OnKeyDown can find it later. Clicks become MenuSelected
 * events only for entries that have a mapping in Selections. Top menus without one, such as
 * mbFile, mbTools and mbHelp, just open their children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bravenia.UI.Base;

namespace Bravenia.UI.ctdeControls
{
    /// <summary>
    /// The main window's top menu, one entry per MenuEnum (mb: top menus, mi: their items, sep:
    /// separators). A click raises MenuSelected with the matching MenuSelectEnum; SetMenuState
    /// enables, disables, shows or collapses an entry.
    /// </summary>
    public class MenuControl : UserControl
    {
        /// <summary>
        /// Each row is one top menu: index 0 is the top entry and the remaining entries are its
        /// children, in display order. A row with a single entry, such as mbDiscEdit, is a
        /// top-level item with no submenu.
        /// </summary>
        private static readonly MenuEnum[][] MenuTree = new MenuEnum[][]
        {
            new MenuEnum[] { MenuEnum.mbFile, MenuEnum.miOpenObject, MenuEnum.miSaveObject, MenuEnum.miSaveObjectAs },
            new MenuEnum[] { MenuEnum.mbTemplateSelect },
            new MenuEnum[] { MenuEnum.mbDiscEdit },
            new MenuEnum[] { MenuEnum.mbContentEdit },
            new MenuEnum[] { MenuEnum.mbOnlineAlbum },
            new MenuEnum[] { MenuEnum.mbTools, MenuEnum.miSelectMovie, MenuEnum.sep_Tools_First, MenuEnum.miBDJUpdate, MenuEnum.sep_Tools_Second, MenuEnum.miDiscSetting, MenuEnum.miComSetting },
            new MenuEnum[] { MenuEnum.mbHelp, MenuEnum.miHelp, MenuEnum.sep_Help_First, MenuEnum.miPelvovanUpdate, MenuEnum.miPelvovanSupport, MenuEnum.sep_Help_Second, MenuEnum.miAbout },
        };

        /// <summary>
        /// Only entries listed here raise MenuSelected, and their names need not match. For
        /// example, mbContentEdit yields AddFile and miSelectMovie yields ChangeMovie.
        /// </summary>
        private static readonly Dictionary<MenuEnum, MenuSelectEnum> Selections = new Dictionary<MenuEnum, MenuSelectEnum>
        {
            { MenuEnum.miOpenObject, MenuSelectEnum.OpenObject },
            { MenuEnum.miSaveObject, MenuSelectEnum.SaveObject },
            { MenuEnum.miSaveObjectAs, MenuSelectEnum.SaveObjectAs },
            { MenuEnum.mbTemplateSelect, MenuSelectEnum.TemplateSelect },
            { MenuEnum.mbDiscEdit, MenuSelectEnum.DiscEdit },
            { MenuEnum.mbContentEdit, MenuSelectEnum.AddFile },
            { MenuEnum.mbOnlineAlbum, MenuSelectEnum.OnlineAlbum },
            { MenuEnum.miSelectMovie, MenuSelectEnum.ChangeMovie },
            { MenuEnum.miBDJUpdate, MenuSelectEnum.BDJUpdate },
            { MenuEnum.miDiscSetting, MenuSelectEnum.DiscSetting },
            { MenuEnum.miComSetting, MenuSelectEnum.ComSetting },
            { MenuEnum.miHelp, MenuSelectEnum.Help },
            { MenuEnum.miPelvovanUpdate, MenuSelectEnum.PelvovanUpdate },
            { MenuEnum.miPelvovanSupport, MenuSelectEnum.PelvovanSupport },
            { MenuEnum.miAbout, MenuSelectEnum.About },
        };

        /// <summary>
        /// Holds every item and separator that the constructor built. A MenuEnum value that never
        /// appears in MenuTree has no entry here, and SetMenuState and SetMenuItemHeader then do
        /// nothing for it.
        /// </summary>
        private readonly Dictionary<MenuEnum, Control> m_items = new Dictionary<MenuEnum, Control>();

        public event MenuSelectEventHandler MenuSelected;

        public MenuControl()
        {
            Menu menu = new Menu();
            foreach (MenuEnum[] branch in MenuTree)
            {
                MenuItem top = CreateItem(branch[0]);
                menu.Items.Add(top);
                for (int i = 1; i < branch.Length; i++)
                {
                    // A separator is recognized only by the "sep_" prefix of its enum name. A new
                    // separator must follow that naming, or it becomes a MenuItem instead.
                    if (branch[i].ToString().StartsWith("sep_", StringComparison.Ordinal))
                    {
                        Separator separator = new Separator();
                        m_items[branch[i]] = separator;
                        top.Items.Add(separator);
                    }
                    else
                    {
                        top.Items.Add(CreateItem(branch[i]));
                    }
                }
            }
            Content = menu;
        }

        public void SetMenuState(MenuEnum item, MenuStateEnum state)
        {
            Control control;
            if (!m_items.TryGetValue(item, out control))
            {
                return;
            }
            // A MenuStateEnum value not handled below leaves the control unchanged. Because
            // separators are stored too, Visible and Collapsed work on them as well.
            switch (state)
            {
                case MenuStateEnum.Enable:
                    control.IsEnabled = true;
                    break;
                case MenuStateEnum.Disable:
                    control.IsEnabled = false;
                    break;
                case MenuStateEnum.Visible:
                    control.Visibility = Visibility.Visible;
                    break;
                case MenuStateEnum.Collapsed:
                    control.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        public void SetMenuItemHeader(MenuEnum item, string header)
        {
            Control control;
            MenuItem menuItem;
            // A null or empty header, or an entry that is a Separator rather than a MenuItem,
            // leaves the current header as it is.
            if (m_items.TryGetValue(item, out control) && (menuItem = control as MenuItem) != null && !string.IsNullOrEmpty(header))
            {
                menuItem.Header = header;
            }
        }

        /// <summary>
        /// Alt opens the menu, as the key goes to the window rather than to the menu.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e == null || e.Handled)
            {
                return;
            }
            // With Alt, WPF reports Key.System and puts the real key in SystemKey. Focusing the
            // File top menu moves the keyboard into the menu bar, and marking the event handled
            // stops further processing of the key.
            if (e.Key == Key.System && (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt))
            {
                Control first;
                if (m_items.TryGetValue(MenuEnum.mbFile, out first))
                {
                    first.Focus();
                    e.Handled = true;
                }
            }
        }

        private MenuItem CreateItem(MenuEnum item)
        {
            MenuItem menuItem = new MenuItem();
            // The header starts as the enum name, for example "miOpenObject", until
            // SetMenuItemHeader replaces it.
            menuItem.Header = item.ToString();
            MenuSelectEnum selection;
            if (Selections.TryGetValue(item, out selection))
            {
                menuItem.Click += (s, e) =>
                {
                    // MenuItem.Click bubbles up from child items to their parents. Checking
                    // OriginalSource makes only the item that was actually clicked raise
                    // MenuSelected, so no ancestor that has its own mapping raises it.
                    if (ReferenceEquals(e.OriginalSource, menuItem) && MenuSelected != null)
                    {
                        MenuSelected(selection);
                    }
                };
            }
            // The item is stored after its handler is attached, and it replaces any earlier entry
            // for the same enum value.
            m_items[item] = menuItem;
            return menuItem;
        }
    }
}
