using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PbCore;

namespace PbControls
{
    /// <summary>
    /// A combo box of the installed font families. Its statics tell whether a font name is
    /// installed, and give the name to use when it is not.
    /// </summary>
    public class FontComboBox : ComboBox
    {
        private static List<string> s_FontNames;
        private IWndWaitHook m_WaitHook;
        private IInputElement m_FocusAfterWaitElement;

        public FontComboBox()
        {
            ItemsSource = FontNames;
        }

        private static List<string> FontNames
        {
            get
            {
                if (s_FontNames == null)
                {
                    s_FontNames = Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(n => n).ToList();
                }
                return s_FontNames;
            }
        }

        /// <summary>True when a font family of that name is installed.</summary>
        public static bool CheckFont(string fontName)
        {
            return !string.IsNullOrEmpty(fontName) && FontNames.Contains(fontName);
        }

        /// <summary>The name itself when installed, else the default font's name.</summary>
        public static string CheckFontInList(string fontName)
        {
            return CheckFont(fontName) ? fontName : GetDefaultFontName();
        }

        /// <summary>The system's message font.</summary>
        public static string GetDefaultFontName()
        {
            return SystemFonts.MessageFontFamily.Source;
        }

        /// <summary>The window's wait cursor, shown while the drop-down list is filled.</summary>
        public void SetWndWaitHook(IWndWaitHook wndWaitHook)
        {
            m_WaitHook = wndWaitHook;
        }

        /// <summary>The element that gets the focus when the wait is over.</summary>
        public void SetFocusAfterWaitElement(IInputElement element)
        {
            m_FocusAfterWaitElement = element;
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            if (m_WaitHook != null)
            {
                m_WaitHook.ChangeWaitCursor(true);
            }
            base.OnDropDownOpened(e);
            if (m_WaitHook != null)
            {
                m_WaitHook.ChangeWaitCursor(false);
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            if (m_FocusAfterWaitElement != null)
            {
                m_FocusAfterWaitElement.Focus();
            }
        }
    }
}
