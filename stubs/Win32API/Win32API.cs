// Stand-in for the shell32 / user32 calls of the folder picker (014 FolderBrowser): the shell's
// folder dialog (SHBrowseForFolder) and its item lists, the shell allocator, the active window and
// the dialog's OK button. The dialog is the OS's own: here it hands on to the Windows Forms folder
// dialog. An item list (PIDL) is the folder's path in HGlobal memory.
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Bravenia.UI.DiscDetailSetting
{
    public static class Win32API
    {
        /// <summary>The shell allocator: frees the item lists that the shell hands out.</summary>
        public interface IMalloc
        {
            void Free(IntPtr pv);
        }

        private sealed class HGlobalMalloc : IMalloc
        {
            public void Free(IntPtr pv)
            {
                if (pv != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pv);
                }
            }
        }

        /// <summary>The folder dialog open now (there is one at a time): its handle and the folder to select.</summary>
        private static readonly IntPtr DialogHandle = new IntPtr(0x0B0F);
        private static string s_dialogSelection;

        /// <summary>The active Windows Forms window, if any.</summary>
        public static IntPtr GetActiveWindow()
        {
            return Form.ActiveForm != null ? Form.ActiveForm.Handle : IntPtr.Zero;
        }

        /// <summary>The OK button of the folder dialog (the Windows Forms dialog keeps its own).</summary>
        public static IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem)
        {
            return hDlg == DialogHandle ? new IntPtr(nIDDlgItem) : IntPtr.Zero;
        }

        /// <summary>Returns whether the window was disabled before; the dialog's OK stays as it is.</summary>
        public static bool EnableWindow(IntPtr hWnd, bool bEnable)
        {
            return false;
        }

        /// <summary>BFFM_SETSELECTIONW to the folder dialog: the folder it opens on.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, StringBuilder lParam)
        {
            if (hWnd == DialogHandle && Msg == Shell32.BFFM_SETSELECTIONW && wParam != IntPtr.Zero && lParam != null)
            {
                s_dialogSelection = lParam.ToString();
                return new IntPtr(1);
            }
            return IntPtr.Zero;
        }

        public static class Shell32
        {
            public const int BIF_RETURNONLYFSDIRS = 0x0001;
            public const uint BFFM_INITIALIZED = 1;
            public const uint BFFM_SELCHANGED = 2;
            public const uint BFFM_SETSELECTIONW = 0x0467;
            public const int IDOK = 1;

            public delegate int BFFCALLBACK(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData);

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct BROWSEINFO
            {
                public IntPtr hwndOwner;
                public IntPtr pidlRoot;
                public IntPtr pszDisplayName;
                public string lpszTitle;
                public int ulFlags;
                public BFFCALLBACK lpfn;
                public IntPtr lParam;
                public int iImage;
            }

            public static int SHGetMalloc(out IMalloc ppMalloc)
            {
                ppMalloc = new HGlobalMalloc();
                return 0;
            }

            /// <summary>The CSIDL numbers are those of Environment.SpecialFolder; a folder with no path gives no item list.</summary>
            public static int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl)
            {
                string path = Enum.IsDefined(typeof(Environment.SpecialFolder), nFolder)
                    ? Environment.GetFolderPath((Environment.SpecialFolder)nFolder) : null;
                if (string.IsNullOrEmpty(path))
                {
                    ppidl = IntPtr.Zero;
                    return unchecked((int)0x80004005);
                }
                ppidl = Marshal.StringToHGlobalUni(path);
                return 0;
            }

            public static int SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath)
            {
                if (pidl == IntPtr.Zero)
                {
                    return 0;
                }
                string path = Marshal.PtrToStringUni(pidl);
                pszPath.Length = 0;
                pszPath.Append(path);
                return path.Length == 0 ? 0 : 1;
            }

            /// <summary>
            /// Shows the folder dialog from the root's folder (or the one the callback selects on
            /// BFFM_INITIALIZED); the folder chosen goes to the callback as BFFM_SELCHANGED and comes
            /// back as a new item list, Cancel gives none.
            /// </summary>
            public static IntPtr SHBrowseForFolder(ref BROWSEINFO lpbi)
            {
                s_dialogSelection = Marshal.PtrToStringUni(lpbi.pidlRoot);
                if (lpbi.lpfn != null)
                {
                    lpbi.lpfn(DialogHandle, BFFM_INITIALIZED, IntPtr.Zero, lpbi.lParam);
                }

                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.Description = lpbi.lpszTitle;
                    dialog.SelectedPath = s_dialogSelection;
                    NativeWindow owner = null;
                    if (lpbi.hwndOwner != IntPtr.Zero)
                    {
                        owner = new NativeWindow();
                        owner.AssignHandle(lpbi.hwndOwner);
                    }
                    try
                    {
                        if (dialog.ShowDialog(owner) != DialogResult.OK)
                        {
                            return IntPtr.Zero;
                        }
                    }
                    finally
                    {
                        if (owner != null)
                        {
                            owner.ReleaseHandle();
                        }
                    }

                    IntPtr pidl = Marshal.StringToHGlobalUni(dialog.SelectedPath);
                    if (lpbi.lpfn != null)
                    {
                        lpbi.lpfn(DialogHandle, BFFM_SELCHANGED, pidl, lpbi.lParam);
                    }
                    return pidl;
                }
            }
        }
    }
}
