/*
 * Restores a window's saved size, and for a main window also its position and maximized state,
 * from a per-name registry key when the window is registered, and writes them back when it closes
 * or is unregistered. RegisteConfigure records the window with its configure object and sub-window
 * flag in a shared map and hooks Closing. Save looks the window up in that map, so a window that
 * was never registered, or was already unregistered, is not saved. Values are stored as
 * invariant-culture strings and read back through ReadDouble.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Microsoft.Win32;

namespace PbCore
{
    /// <summary>
    /// Keeps the size and state of the program's windows from one opening to the next, in the
    /// registry under HKEY_CURRENT_USER\Software\PbApplication\WindowConfigure\(name). A sub
    /// window keeps its size only; a main window its place as well.
    /// </summary>
    public static class WindowConfigure
    {
        /// <summary>
        /// The configure object's Name is appended to this, so each name gets its own subkey.
        /// </summary>
        private const string CONFIGURE_KEY = @"Software\PbApplication\WindowConfigure\";

        private static Dictionary<Window, KeyValuePair<WindowConfigureObject, bool>> m_Windows =
            new Dictionary<Window, KeyValuePair<WindowConfigureObject, bool>>();

        public static void RegisteConfigure(Window window, WindowConfigureObject configure)
        {
            RegisteConfigure(window, configure, false);
        }

        public static void RegisteConfigure(Window window, WindowConfigureObject configure, bool isSubWindow)
        {
            m_Windows[window] = new KeyValuePair<WindowConfigureObject, bool>(configure, isSubWindow);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CONFIGURE_KEY + configure.Name))
            {
                if (null != key)
                {
                    window.Width = ReadDouble(key, "Width", window.Width);
                    window.Height = ReadDouble(key, "Height", window.Height);
                    if (!isSubWindow)
                    {
                        // Manual placement makes WPF use the restored Left and Top instead of its
                        // own startup location.
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = ReadDouble(key, "Left", window.Left);
                        window.Top = ReadDouble(key, "Top", window.Top);
                        if (1 == (int)key.GetValue("Maximized", 0))
                        {
                            window.WindowState = WindowState.Maximized;
                        }
                    }
                }
            }
            window.Closing += OnWindowClosing;
        }

        public static void UnRegisteConfigure(Window window)
        {
            window.Closing -= OnWindowClosing;
            Save(window);
            m_Windows.Remove(window);
        }

        private static void OnWindowClosing(object sender, CancelEventArgs e)
        {
            Save((Window)sender);
        }

        private static void Save(Window window)
        {
            KeyValuePair<WindowConfigureObject, bool> configure;
            if (!m_Windows.TryGetValue(window, out configure))
            {
                return;
            }
            // For a maximized or minimized window the normal-state bounds come from RestoreBounds,
            // so restoring later returns to that size: a window maximized from 800 by 600 at (100,
            // 50) is saved as Width 800, Height 600, Left 100, Top 50 and Maximized 1.
            Rect bounds = (WindowState.Normal == window.WindowState) ? new Rect(window.Left, window.Top, window.Width, window.Height) : window.RestoreBounds;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CONFIGURE_KEY + configure.Key.Name))
            {
                key.SetValue("Width", bounds.Width.ToString(CultureInfo.InvariantCulture));
                key.SetValue("Height", bounds.Height.ToString(CultureInfo.InvariantCulture));
                if (!configure.Value)
                {
                    key.SetValue("Left", bounds.Left.ToString(CultureInfo.InvariantCulture));
                    key.SetValue("Top", bounds.Top.ToString(CultureInfo.InvariantCulture));
                    key.SetValue("Maximized", (WindowState.Maximized == window.WindowState) ? 1 : 0);
                }
            }
        }

        private static double ReadDouble(RegistryKey key, string name, double defaultValue)
        {
            double value;
            // A missing, non-string, unparsable or infinite value falls back to the window's
            // current value.
            string text = key.GetValue(name) as string;
            return (null != text && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && !double.IsInfinity(value)) ? value : defaultValue;
        }
    }
}
