/*
 * Keeps a window's bounds, per project and module, as invariant-culture strings through
 * RegistryEditor. SourceInitialized reads Left and Top, and only when both parse and the top-left
 * corner lies in the virtual screen does it restore the position, the size of a resizable window
 * and the maximized state. Otherwise it uses the given startup location. It is meant to run before
 * the window is shown, since WPF applies WindowStartupLocation only at the first show. Save writes
 * the normal-state bounds, so a maximized window stores the place it returns to.
 */
using System;
using System.Globalization;
using System.Windows;
using Bravenia.Utility;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Saves a window's place and size in the registry (under the project and module of the
    /// window) when it closes, and puts it back there when it opens again; a window with no saved
    /// place, or one that would lie off the screen, opens at the given start location.
    /// </summary>
    public static class WindowPositionManager
    {
        private const string VALUE_LEFT = "Left";
        private const string VALUE_TOP = "Top";
        private const string VALUE_WIDTH = "Width";
        private const string VALUE_HEIGHT = "Height";
        private const string VALUE_MAXIMIZED = "Maximized";

        public static void SourceInitialized(Window window, PelvovanProject project, Enum module, WindowStartupLocation defaultLocation)
        {
            if (window == null)
            {
                return;
            }
            RegistryEditor reg = new RegistryEditor();
            double left, top, width, height;
            // Only the top-left corner is tested. With a virtual screen from 0 to 1920 wide, Left
            // 1900 passes although most of the window may lie off screen, while Left -10 fails.
            if (TryRead(reg, project, module, VALUE_LEFT, out left) && TryRead(reg, project, module, VALUE_TOP, out top)
                && left >= SystemParameters.VirtualScreenLeft && top >= SystemParameters.VirtualScreenTop
                && left < SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth
                && top < SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
            {
                // Without Manual, WPF would ignore Left and Top and use the startup location
                // instead.
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = left;
                window.Top = top;
                // A NoResize window keeps its own size, and saved sizes of zero or less are
                // ignored.
                if (window.ResizeMode != ResizeMode.NoResize
                    && TryRead(reg, project, module, VALUE_WIDTH, out width) && TryRead(reg, project, module, VALUE_HEIGHT, out height)
                    && width > 0 && height > 0)
                {
                    window.Width = width;
                    window.Height = height;
                }
                // Compared with bool.TrueString, which matches what Save writes. Any other or
                // missing value leaves the window state as it is.
                if (reg.ReadValue(project, module, VALUE_MAXIMIZED) == bool.TrueString)
                {
                    window.WindowState = WindowState.Maximized;
                }
            }
            else
            {
                window.WindowStartupLocation = defaultLocation;
            }
        }

        public static void Save(Window window, PelvovanProject project, Enum module)
        {
            if (window == null)
            {
                return;
            }
            // In the normal state, the live position and actual size are taken. Otherwise
            // RestoreBounds gives the bounds the window returns to; these can be Rect.Empty, and
            // then nothing is written.
            Rect bounds = (window.WindowState == WindowState.Normal) ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight) : window.RestoreBounds;
            if (bounds.IsEmpty)
            {
                return;
            }
            RegistryEditor reg = new RegistryEditor();
            // Invariant culture keeps the same decimal point that TryRead parses, so 12.5 is
            // stored as "12.5" even under a comma-decimal locale.
            reg.WriteValue(project, module, VALUE_LEFT, bounds.Left.ToString(CultureInfo.InvariantCulture));
            reg.WriteValue(project, module, VALUE_TOP, bounds.Top.ToString(CultureInfo.InvariantCulture));
            reg.WriteValue(project, module, VALUE_WIDTH, bounds.Width.ToString(CultureInfo.InvariantCulture));
            reg.WriteValue(project, module, VALUE_HEIGHT, bounds.Height.ToString(CultureInfo.InvariantCulture));
            // Stored as "True" or "False" by bool.ToString, for SourceInitialized to compare
            // against.
            reg.WriteValue(project, module, VALUE_MAXIMIZED, (window.WindowState == WindowState.Maximized).ToString());
        }

        /// <summary>
        /// Returns false when the text is null or not a number, which sends SourceInitialized to
        /// the default location.
        /// </summary>
        private static bool TryRead(RegistryEditor reg, PelvovanProject project, Enum module, string name, out double value)
        {
            return double.TryParse(reg.ReadValue(project, module, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
