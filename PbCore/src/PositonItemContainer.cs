/*
 * Keeps the screen place of each window class so a window opens where the last one of its class
 * closed. Register reads a kept place, if there is one, and moves the window there before it
 * shows. It then hooks the window's Closed event so the place at closing is kept. Places sit in
 * one static dictionary for the run of the program, keyed by the full type name, so all windows of
 * one class share one place. Persistence places are also written to and read from the registry.
 * Places kept in memory always win over the registry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Microsoft.Win32;

namespace PbCore
{
    /// <summary>
    /// Opens a window where the same kind of window was last closed. A Temp window's place is not
    /// kept; a Persistence window's place is kept in the registry (HKEY_CURRENT_USER\Software\
    /// PbApplication\WindowPositions); the others' for the run of the program.
    /// </summary>
    public static class PositonItemContainer
    {
        private const string POSITION_KEY = @"Software\PbApplication\WindowPositions";

        /// <summary>
        /// Keyed by the window's full type name, so two windows of one class overwrite each other's
        /// place.
        /// </summary>
        private static Dictionary<string, Point> m_Positions = new Dictionary<string, Point>();

        public static void Register(Window window)
        {
            Register(window, ItemLifetime.Session);
        }

        public static void Register(Window window, ItemLifetime lifetime)
        {
            // Returning here also skips hooking Closed, so a Temp window's place is never kept.
            if (ItemLifetime.Temp == lifetime)
            {
                return;
            }
            string name = window.GetType().FullName;
            Point position;
            if (TryGetPosition(name, lifetime, out position))
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = position.X;
                window.Top = position.Y;
            }
            // Left and Top are read when the window closes, not when it is registered.
            window.Closed += (object sender, EventArgs e) => KeepPosition(name, lifetime, new Point(window.Left, window.Top));
        }

        private static bool TryGetPosition(string name, ItemLifetime lifetime, out Point position)
        {
            // The place kept during this run is looked at first, even for Persistence windows.
            if (m_Positions.TryGetValue(name, out position))
            {
                return true;
            }
            if (ItemLifetime.Persistence == lifetime)
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(POSITION_KEY))
                {
                    // A missing key or a missing value gives null, so the window keeps its own
                    // startup location.
                    string text = (null == key) ? null : key.GetValue(name) as string;
                    if (null != text)
                    {
                        // Reads the text KeepPosition wrote with the invariant culture, e.g.
                        // "100,200" for a point at 100, 200.
                        position = Point.Parse(text);
                        return true;
                    }
                }
            }
            return false;
        }

        private static void KeepPosition(string name, ItemLifetime lifetime, Point position)
        {
            // A NaN coordinate is not kept, so the last good place stays.
            if (double.IsNaN(position.X) || double.IsNaN(position.Y))
            {
                return;
            }
            m_Positions[name] = position;
            if (ItemLifetime.Persistence == lifetime)
            {
                // CreateSubKey opens the key, or makes it the first time a place is written.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(POSITION_KEY))
                {
                    key.SetValue(name, position.ToString(CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
