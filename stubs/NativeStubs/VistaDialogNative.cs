// Stand-in for the native side of VistaFileOpenDialog (the C runtime, std::wstring and the
// shell's IFileOpenDialog / GetSaveFileNameW). The dialogs are the OS's own: here they hand on
// to the Windows Forms file dialogs, and the strings live in HGlobal memory.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VistaFileOpenDialog
{
    /// <summary>A native wide string: one HGlobal copy of its characters.</summary>
    public unsafe struct std { public char* _Ptr; }

    public struct IFileOpenDialog { public int Options; }
    public struct IFileSaveDialog { public int Options; }

    public unsafe struct tagOFNW
    {
        public IntPtr hwndOwner;
        public char* lpstrFilter;
        public uint nFilterIndex;
        public char* lpstrFile;
        public uint nMaxFile;
        public char* lpstrInitialDir;
        public char* lpstrTitle;
        public uint Flags;
        public ushort nFileOffset;
    }

    public static unsafe class CRuntime
    {
        public static void* @new(uint size) { return Marshal.AllocHGlobal((int)size).ToPointer(); }
        public static void delete(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }

        public static std* std__s__ctor_1(std* self, char* text)
        {
            self->_Ptr = (char*)Marshal.StringToHGlobalUni(new string(text)).ToPointer();
            return self;
        }

        public static void std__s__dtor(std* self)
        {
            delete(self->_Ptr);
            self->_Ptr = null;
        }

        public static string ToManaged(std* s) { return s == null || s->_Ptr == null ? null : new string(s->_Ptr); }

        /// <summary>
        /// Searching for '\0' gives null in this stub, since the loop stops at the terminator,
        /// unlike the C wcsrchr, which counts the terminator as part of the string and returns a
        /// pointer to it.
        /// </summary>
        public static char* wcsrchr(char* s, char c)
        {
            char* found = null;
            for (; *s != '\0'; s++) if (*s == c) found = s;
            return found;
        }

        public static int _wcsicmp(char* a, char* b)
        {
            return string.Compare(new string(a), new string(b), StringComparison.OrdinalIgnoreCase);
        }

        public static IFileOpenDialog* CreateFileOpenDialog() { return (IFileOpenDialog*)@new((uint)sizeof(IFileOpenDialog)); }
        public static IFileSaveDialog* CreateFileSaveDialog() { return (IFileSaveDialog*)@new((uint)sizeof(IFileSaveDialog)); }
        public static void Release(IFileOpenDialog* p) { delete(p); }
        public static void Release(IFileSaveDialog* p) { delete(p); }

        /// <summary>"Label\0*.ext\0…\0\0" (the native form) to "Label|*.ext|…".</summary>
        public static string ToFormsFilter(char* filters)
        {
            if (filters == null) return string.Empty;
            var parts = new System.Collections.Generic.List<string>();
            for (char* p = filters; *p != '\0'; p += parts[parts.Count - 1].Length + 1) parts.Add(new string(p));
            return string.Join("|", parts);
        }

        /// <summary>Shows the open dialog; null when the user cancels.</summary>
        public static string[] Show(IFileOpenDialog* dialog, IntPtr owner, string title, string initDir, char* filters, uint options)
        {
            bool folders = (options & 0x20) != 0;
            if (folders)
            {
                using (var fb = new FolderBrowserDialog { Description = title, SelectedPath = initDir })
                    return fb.ShowDialog() == DialogResult.OK ? new[] { fb.SelectedPath } : null;
            }
            // The owner argument is ignored, so the dialog opens with no owner window, unlike the
            // shell dialog's Show, which takes its owner window as parent.
            using (var dlg = new System.Windows.Forms.OpenFileDialog())
            {
                dlg.Title = title;
                dlg.InitialDirectory = initDir;
                dlg.Filter = ToFormsFilter(filters);
                dlg.Multiselect = (options & 0x200) != 0;
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileNames : null;
            }
        }

        /// <summary>Fills lpstrFile, nFileOffset and nFilterIndex as the OS call does; false on cancel.</summary>
        public static bool GetSaveFileNameW(tagOFNW* ofn)
        {
            // Here hwndOwner and the incoming nFilterIndex are ignored, and only
            // OFN_OVERWRITEPROMPT (0x2) is read from Flags, unlike GetSaveFileNameW, which uses
            // hwndOwner as the dialog's parent and opens on the filter that nFilterIndex names.
            using (var dlg = new System.Windows.Forms.SaveFileDialog())
            {
                dlg.Title = ofn->lpstrTitle == null ? null : new string(ofn->lpstrTitle);
                dlg.InitialDirectory = ofn->lpstrInitialDir == null ? null : new string(ofn->lpstrInitialDir);
                dlg.FileName = ofn->lpstrFile == null ? null : new string(ofn->lpstrFile);
                dlg.Filter = ToFormsFilter(ofn->lpstrFilter);
                dlg.OverwritePrompt = (ofn->Flags & 0x2) != 0;
                if (dlg.ShowDialog() != DialogResult.OK) return false;
                string path = dlg.FileName;
                // In this stub, a path longer than nMaxFile - 1 characters is cut short and still
                // reported as success, unlike GetSaveFileNameW, which returns FALSE with
                // FNERR_BUFFERTOOSMALL and puts the needed size in the buffer's first two bytes.
                int n = Math.Min(path.Length, (int)ofn->nMaxFile - 1);
                for (int i = 0; i < n; i++) ofn->lpstrFile[i] = path[i];
                ofn->lpstrFile[n] = '\0';
                ofn->nFileOffset = (ushort)(path.LastIndexOf('\\') >= 0 ? path.LastIndexOf('\\') + 1 : path.LastIndexOf('/') + 1);
                ofn->nFilterIndex = (uint)dlg.FilterIndex;
                return true;
            }
        }
    }
}
