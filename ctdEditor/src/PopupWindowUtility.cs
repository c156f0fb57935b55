using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Bravenia.UI.Base
{
	/// <summary>
	/// Utility to get last popup window.
	/// </summary>
	internal static class PopupWindowUtility
	{
		#region Static Methods

		[DllImport( "user32.dll", CharSet=CharSet.Auto)]
		private static extern IntPtr GetLastActivePopup( IntPtr hWnd) ;

		public static Window GetLastPopupWindowWPF( Window mainWindow )
		{
			// Any failure in the handle lookup or owned-window walk is swallowed and reported as
			// null.
			try
			{

				if (mainWindow != null)
				{

					IntPtr popupWindowHnd = GetLastPopupWindow(mainWindow);

					// match the handle with a WPF window into the logical tree.
					return MatchLastPopupWindow(mainWindow, popupWindowHnd);
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Get the handle of the last window.
		/// </summary>
		internal static IntPtr GetLastPopupWindow(Window baseWindow)
		{
			IntPtr lastPopupwindow = IntPtr.Zero;

			if (baseWindow != null)
			{
				IntPtr baseWindowHnd = new WindowInteropHelper(baseWindow).Handle;

				if (baseWindowHnd != IntPtr.Zero)
				{
					// Zero from GetLastActivePopup is kept as zero, which makes the match step
					// return null.
					IntPtr popupWindow = GetLastActivePopup(baseWindowHnd);
					if (popupWindow != IntPtr.Zero)
					{
						lastPopupwindow = popupWindow;
					}
				}
			}
			return lastPopupwindow;
		}
		/// <summary>
		/// Match the handle with a WPF window into the logical tree.
		/// </summary>
		private static Window MatchLastPopupWindow(Window baseWindow, IntPtr lastPopupWindowHnd)
		{
			Window matchedWindow = null;

			if ((baseWindow != null) && (lastPopupWindowHnd != IntPtr.Zero))
			{
				// The handle stays zero for a window whose native window does not exist yet, so
				// neither branch matches it.
				IntPtr baseWindowHnd = new WindowInteropHelper(baseWindow).Handle;

				// if this is the last pop up window simply return
				if (baseWindowHnd == lastPopupWindowHnd)
				{
					matchedWindow = baseWindow;
				}
				else if (baseWindowHnd != IntPtr.Zero)
				{
					// Crawls the owned windows for a match
					foreach (Window ownedWindow in baseWindow.OwnedWindows)
					{
						matchedWindow = MatchLastPopupWindow(ownedWindow, lastPopupWindowHnd);
						if( matchedWindow != null )
						{
							break;
						}
					}
				}
			}
			return matchedWindow;
		}

		#endregion
	}
}
