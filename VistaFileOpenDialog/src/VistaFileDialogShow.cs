/*
 * Shows Windows file dialogs and frees the native memory behind them. OpenFileDialog takes one of
 * two paths: for opening, it drives a VistaDialog through Init, title, folder, filter, options and
 * Show, then reads the names; for saving, it fills a tagOFNW struct with buffers from the
 * unmanaged heap, calls GetSaveFileNameW and frees the buffers in finally. VistaDialog.Show
 * creates its native dialog object on first use and keeps the chosen paths in arrFileName. The
 * release methods free the dialog object, the title and folder strings and the filter block, and
 * set each pointer to null.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using static VistaFileOpenDialog.CRuntime;

namespace VistaFileOpenDialog
{
    public partial class ManagedString
    {
        /// <summary>
        /// Frees the unmanaged copy of the string, if one was made.
        /// </summary>
        unsafe public void FreeUnManagedString()
        {
            // Setting the pointer to null after freeing makes a later call do nothing.
            if (null != m_pTStr)
            {
                Marshal.FreeHGlobal((IntPtr)m_pTStr);
                m_pTStr = null;
            }
        }
    }

    public partial class VistaFileDialgEx
    {
        /// <summary>
        /// Counted in characters, so the save buffer takes 1024 * 2 = 2048 bytes, and nMaxFile gets
        /// the same character count.
        /// </summary>
        private const int MAX_PATH_BUFFER = 1024;

        /// <summary>
        /// Shows the open dialog (bOpen true) or the save dialog with the caller's options.
        /// Returns the chosen paths, or null when the user cancels.
        /// </summary>
        unsafe private IList OpenFileDialog(FileDialogOption option, bool bOpen)
        {
            if (bOpen)
            {
                // The using block disposes the dialog on every exit, including the early return of
                // null.
                using (VistaDialog dialog = new VistaDialog())
                {
                    dialog.Init();
                    dialog.SetTitle(option.Title);
                    dialog.SetInitFolder(option.m_strInitDir);
                    // An empty filter leaves the dialog's file types unset rather than passing an
                    // empty list.
                    if (!string.IsNullOrEmpty(option.m_strFilter))
                    {
                        dialog.SetFileType(option.m_strFilter);
                    }
                    FILEOPENDIALOGOPTIONS opt = FILEOPENDIALOGOPTIONS.FOS_FORCEFILESYSTEM | FILEOPENDIALOGOPTIONS.FOS_FILEMUSTEXIST | FILEOPENDIALOGOPTIONS.FOS_PATHMUSTEXIST;
                    if (option.m_bMutiSelect)
                    {
                        opt |= FILEOPENDIALOGOPTIONS.FOS_ALLOWMULTISELECT;
                    }
                    if (option.m_bReadOnly)
                    {
                        opt |= FILEOPENDIALOGOPTIONS.FOS_NOREADONLYRETURN;
                    }
                    dialog.SetOptions(opt);
                    // A cancel and a choice of no files both give null, so a caller never receives
                    // an empty list.
                    if (!dialog.Show(option.m_hWnd) || 0 == dialog.GetFileNum())
                    {
                        return null;
                    }
                    return dialog.GetFileName();
                }
            }

            // The classic dialog reads the filter as pairs of strings ended by a double null. For
            // example, "Text\0*.txt" becomes "Text\0*.txt\0\0", and a null filter becomes just
            // "\0\0".
            string filter = option.m_strFilter ?? string.Empty;
            if (!filter.EndsWith("\0\0"))
            {
                filter += "\0\0";
            }
            IntPtr pFilter = Marshal.StringToHGlobalUni(filter);
            // This one buffer holds the suggested name going in and receives the chosen path
            // coming back.
            IntPtr pFile = Marshal.AllocHGlobal(MAX_PATH_BUFFER * sizeof(char));
            IntPtr pTitle = Marshal.StringToHGlobalUni(option.Title ?? string.Empty);
            IntPtr pDir = Marshal.StringToHGlobalUni(option.m_strInitDir ?? string.Empty);
            try
            {
                char* file = (char*)pFile.ToPointer();
                string name = option.m_FileName ?? string.Empty;
                // At most 1023 characters are copied, leaving room for the terminator. A
                // 1500-character name is cut to 1023, and file[1023] is set to '\0'.
                int n = Math.Min(name.Length, MAX_PATH_BUFFER - 1);
                for (int i = 0; i < n; i++)
                {
                    file[i] = name[i];
                }
                file[n] = '\0';

                tagOFNW ofn = new tagOFNW();
                ofn.hwndOwner = option.m_hWnd;
                ofn.lpstrFilter = (char*)pFilter.ToPointer();
                // The filter index is 1-based, so the first pair of the filter is preselected.
                ofn.nFilterIndex = 1;
                ofn.lpstrFile = file;
                ofn.nMaxFile = MAX_PATH_BUFFER;
                ofn.lpstrTitle = string.IsNullOrEmpty(option.Title) ? null : (char*)pTitle.ToPointer();
                ofn.lpstrInitialDir = string.IsNullOrEmpty(option.m_strInitDir) ? null : (char*)pDir.ToPointer();
                ofn.Flags = (uint)FILEOPENDIALOGOPTIONS.FOS_OVERWRITEPROMPT;
                // False covers both a cancel and a dialog failure, and either gives null.
                if (!GetSaveFileNameW(&ofn))
                {
                    return null;
                }
                // SaveFileResult reads from ofn, and through it from pFile, before the finally
                // block frees the buffers.
                return SaveFileResult(&ofn);
            }
            finally
            {
                Marshal.FreeHGlobal(pFilter);
                Marshal.FreeHGlobal(pFile);
                Marshal.FreeHGlobal(pTitle);
                Marshal.FreeHGlobal(pDir);
            }
        }
    }

    public partial class VistaDialog
    {
        /// <summary>
        /// Shows the dialog with the stored title, folder, filters and options, and keeps the
        /// chosen paths for GetFileName. False when the user cancels.
        /// </summary>
        unsafe public bool Show(IntPtr hwndOwner)
        {
            // The native dialog is created on the first Show and reused by later calls until it is
            // released.
            if (null == m_pfd)
            {
                m_pfd = CreateFileOpenDialog();
            }
            // A null result means the user cancelled, and the previous arrFileName is kept.
            // Otherwise the paths are copied into a new list that replaces the old one.
            string[] files = CRuntime.Show(m_pfd, hwndOwner, ToManaged(dlgtitle), ToManaged(initDir), g_fileFilters, m_dwAllowMultSel);
            if (null == files)
            {
                return false;
            }
            arrFileName = new ArrayList(files);
            return true;
        }

        private void _ReleaseManageResources()
        {
            // The managed list is dropped first, then the native resources are released.
            arrFileName = null;
            _ReleaseUnmanageResources();
        }

        unsafe private void _ReleaseUnmanageResources()
        {
            // Each resource is set to null after freeing, so a repeated release skips what is
            // already gone.
            if (null != m_pfd)
            {
                Release(m_pfd);
                m_pfd = null;
            }
            if (null != initDir)
            {
                // std__s__dtor runs on the object before delete frees its memory; the same order
                // is used for dlgtitle.
                std__s__dtor(initDir);
                delete(initDir);
                initDir = null;
            }
            if (null != dlgtitle)
            {
                std__s__dtor(dlgtitle);
                delete(dlgtitle);
                dlgtitle = null;
            }
            if (null != g_fileFilters)
            {
                Marshal.FreeHGlobal((IntPtr)g_fileFilters);
                g_fileFilters = null;
            }
        }
    }

    public partial class VistaSaveDialog
    {
        /// <summary>
        /// Managed fields are cleared only when disposing is true. The native dialog is released on
        /// both paths, so a finalizer call still frees it.
        /// </summary>
        unsafe protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_arrStrFileExtName = null;
            }
            if (null != m_pfd)
            {
                Release(m_pfd);
                m_pfd = null;
            }
        }
    }
}
