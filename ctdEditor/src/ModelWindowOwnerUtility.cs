/*
 * Finds the WPF window that should own a new modal dialog, by asking Win32 for the last active
 * popup of the main window and then mapping that handle back to a Window. GetModelWindowOwner
 * calls GetLastPopupWindow for the handle, then MatchLastPopupWindow walks the main window's owned
 * windows to find the one with that handle. A window whose native handle is not created yet yields
 * IntPtr.Zero, so the main window itself is the answer. SetWindowParent re-parents a window's
 * native handle through the Win32 SetParent call.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace Bravenia.UI.Base
{
    internal static class ModelWindowOwnerUtility
    {
        /// <summary>
        /// Any exception during the lookup is swallowed, so callers get null both for a null
        /// mainWindow and for a failed lookup, and must handle null. For example, if the main
        /// window owns dialog A, A owns dialog B, and B was last active, B is returned.
        /// </summary>
        public static Window GetModelWindowOwner(Window mainWindow)
        {
            try
            {
                if (mainWindow != null)
                {

                    IntPtr hWndLastPopup = GetLastPopupWindow(mainWindow);


                    return MatchLastPopupWindow(mainWindow, hWndLastPopup);
                }
            }
            catch { }


            return null;
        }

        [Obsolete("This method is not complete and has not been test. DO NOT USE IT.", true)]
        public static void SetWindowParent(IntPtr wndNewParent, Window childWindow)
        {
            if (wndNewParent != IntPtr.Zero && childWindow != null)
            {
                IntPtr hWndChild = new WindowInteropHelper(childWindow).Handle;

                if (hWndChild == IntPtr.Zero)
                {
                    // The handle does not exist until the window is shown, so the call re-queues
                    // itself at idle priority and retries until a handle appears.
                    childWindow.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new System.Threading.ThreadStart(delegate()
                        {
                            SetWindowParent(wndNewParent, childWindow);
                        }));
                }
                else
                {
                    if (wndNewParent != hWndChild)
                        SetParent(hWndChild, wndNewParent);
                }
            }
        }

        [DllImport("user32.dll", EntryPoint = "GetLastActivePopup", CharSet = CharSet.Auto)]
        private static extern IntPtr GetLastActivePopup(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "SetParent", CharSet = CharSet.Auto)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Returns IntPtr.Zero when baseWindow is null, its handle is not created yet, or
        /// GetLastActivePopup returns zero. Otherwise it returns that result, which Win32 sets to
        /// the window's own handle when it has no active popup.
        /// </summary>
        internal static IntPtr GetLastPopupWindow(Window baseWindow)
        {
            IntPtr popupHwnd = IntPtr.Zero;

            if (baseWindow != null)
            {
                IntPtr hwnd = new WindowInteropHelper(baseWindow).Handle;

                if (hwnd != IntPtr.Zero)
                {
                    IntPtr lastPopupHwnd = GetLastActivePopup(hwnd);

                    if (lastPopupHwnd != IntPtr.Zero)
                    {
                        popupHwnd = lastPopupHwnd;
                    }
                }
            }

            return popupHwnd;
        }

        /// <summary>
        /// Searches depth-first through OwnedWindows, recursing into each owned window's own owned
        /// windows. With a zero handle, or no owned windows, baseWindow itself comes back.
        /// </summary>
        private static Window MatchLastPopupWindow(Window baseWindow, IntPtr lastPopupWindowHnd)
        {
            Window childWindow = baseWindow;

            if (baseWindow != null && lastPopupWindowHnd != IntPtr.Zero)
            {
                IntPtr baseWindowHwnd = new WindowInteropHelper(baseWindow).Handle;

                if (baseWindowHwnd == lastPopupWindowHnd)
                {
                    childWindow = baseWindow;
                    return childWindow;
                }
                else
                {
                    if (baseWindowHwnd != IntPtr.Zero)
                    {
                        foreach (Window ownedWindow in baseWindow.OwnedWindows)
                        {
                            childWindow = MatchLastPopupWindow(ownedWindow, lastPopupWindowHnd);

                            // Stops at the first result whose handle matches the last popup;
                            // leaves return themselves, so non-null alone does not mean a match.
                            if (childWindow != null && new WindowInteropHelper(childWindow).Handle == lastPopupWindowHnd)
                                break;
                        }
                    }
                }
            }

            return childWindow;
        }
    }
}
