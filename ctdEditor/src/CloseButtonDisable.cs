using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;  

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Static helper that greys out the Close item in a window's system menu, which also greys out
    /// the close button on the title bar.
    /// </summary>
    public class CloseButtonDisable
    {
        private const int SC_CLOSE = 0xF060;
        private const int MF_BYCOMMAND = 0x00000000;
        private const int MF_GRAYED = 0x00000001;
        private const int MF_ENABLED = 0x00000002;
        /// <summary>
        /// This function is to get the handle of window menu item.
        /// </summary>
        /// <param name="hwnd">
        /// The handle to the window whose window menu is to be retrieved. 
        /// The window menu is the window menu displayed when the user clicks the right of the title bar of the window.
        /// </param>
        /// <param name="revert">
        /// If it is 0, the return value is a handle to a copy of the window menu currently in use.
        /// The copy is initially identical to the window menu, but it can be modified.
        /// Otherwise the window menu is reset to its original state.
        /// </param>
        [DllImport("user32", EntryPoint = "GetSystemMenu", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetSystemMenu(int hwnd, int revert);
        /// <summary>
        /// This function is to enabled or disabled the specified menu bar.
        /// </summary>
        /// <param name="menu">
        /// The handle to the menu whose bar will be enabled or disabled.</param>
        /// <param name="ideEnableItem">
        /// Specifies the identifier of the menu item.
        /// </param>
        /// <param name="enable">
        /// Specifies the action to be taken. 
        /// This parameter is a combination of MF_BYCOMMAND
        /// and one of MF_ENABLED or MF_GRAYED.</param>
        [DllImport("user32", EntryPoint = "EnableMenuItem", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int EnableMenuItem(int menu, int ideEnableItem, int enable);
        /// <summary>
        /// This class is empty(private)
        /// </summary>
        private CloseButtonDisable()
        {
        }
        /// <summary>
        /// Process of close button disable
        /// </summary>
        /// <param name="handle"></param>
        public static void Disabled(int handle)
        {
            // Revert 0 returns the working copy of the system menu, so the change applies to the
            // live menu.
            int menu = GetSystemMenu(handle, 0);
            int retVal = EnableMenuItem(menu, SC_CLOSE, MF_GRAYED);

            // EnableMenuItem returns the item's previous state, or -1 when the item is missing;
            // only -1 is treated as an error.
            switch (retVal)
            { 
                case -1:
                    Exception ex = new Exception("The Close menu does not exist.");
                    throw ex;
                case 0:break;
                case 1:break;
                case 2:break;
            
            }
        }
    }
}
