/*
 * Wraps the shell's open and save file dialogs behind managed classes. FileDialogOption carries
 * the caller's settings. VistaFileDialgEx is a single shared instance whose open and save methods
 * both call one shared overload. SaveFileResult turns a filled tagOFNW structure into a path,
 * adding the extension of the chosen filter. VistaDialog and VistaSaveDialog keep the title, start
 * folder, filter text and option bits in unmanaged memory, using the allocation and string helpers
 * imported from CRuntime. Each of these setters frees the value it replaces.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using static VistaFileOpenDialog.CRuntime;

namespace VistaFileOpenDialog
{
    /// <summary>
    /// Unicode字符接口类
    /// </summary>
    public partial class ManagedString : IDisposable
    {
        /// <summary>
        /// Only the managed string is kept here. The unmanaged copy starts as null, and both
        /// dispose paths release it through FreeUnManagedString.
        /// </summary>
        public ManagedString(string str)
        {
            unsafe
            {
                m_str = str;
                m_pTStr = null;
            }
        }

        private void _ReleaseResources()
        {
            FreeUnManagedString();
        }

        /// <summary>
        /// When disposing is false nothing is released, so the unmanaged copy is freed only through
        /// Dispose() or _ReleaseResources.
        /// </summary>
        protected virtual void Dispose(bool disposing) 
        {
            if (disposing)
            {
                FreeUnManagedString();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // No need for finalization
        }
        private string m_str;
        unsafe private char* m_pTStr;
    }

    public class FileDialogOption : IDisposable
    {
        /// <summary>
        /// The file name starts empty rather than null. The handle, the filter, the title and the
        /// start folder keep their defaults: zero and null.
        /// </summary>
        public FileDialogOption()
        {
            unsafe
            {
                m_FileName = "";
                m_bMutiSelect = false;
                m_bReadOnly = false;
            }
        }

        private void _ReleaseManageResources()
        {
        }

        private void _ReleaseUnmanageResources()
        {
        }

        /// <summary>
        /// Left empty because this class owns no resources to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // No need for finalization
        }
        /// <summary>
        /// 文件对话框句柄
        /// </summary>
        public IntPtr m_hWnd;
        /// <summary>
        /// 文件类型过滤字符串
        /// </summary>
        public string m_strFilter;
        /// <summary>
        /// 文件对话框标题
        /// </summary>
        public string Title;
        /// <summary>
        /// 打开文件时，用于指定默认路径；保存文件时，用于指定初始文件名
        /// </summary>
        public string m_strInitDir;
        /// <summary>
        /// 用于保存文件时，可以指定文件名
        /// </summary>
        public string m_FileName;
        /// <summary>
        /// 是否允许多选，仅在打开文件时生效
        /// </summary>
        public bool m_bMutiSelect;
        /// <summary>
        /// 防止用户选中的文件修改该文件，仅打开文件时生效
        /// </summary>
        public bool m_bReadOnly;
    }
    /// <summary>
    /// 总会为应用程序调用合适的文件打开对话框
    /// </summary>
    public partial class VistaFileDialgEx
    {
        /// <summary>
        /// The instance is created on the first call, and every later call returns that same
        /// object.
        /// </summary>
        public static VistaFileDialgEx GetInstance()
        {
            if (null == m_intance)
            {
                m_intance = new VistaFileDialgEx();
            }

            return m_intance;
        }
        /// <summary>
        /// open文件对话框
        /// </summary>
        /// <param name="option">参数</param>
        /// <returns>选择的文件</returns>
        public IList OpenFileDialog(FileDialogOption option)
        {
            // The second argument is true here and false in SaveFileDialog. That flag is the only
            // difference between the two entry points.
            return OpenFileDialog(option, true);
        }
        /// <summary>
        /// save文件对话框
        /// </summary>
        /// <param name="option">参数</param>
        /// <returns>选择的文件</returns>
        public string SaveFileDialog(FileDialogOption option)
        {
            string retPath = null;
            IList tmpList = OpenFileDialog(option, false);
            // A null list means no file was chosen. In that case null is returned instead of
            // indexing into the list.
            if(null != tmpList)
            {
                retPath = (string)tmpList[0];             
            }
            return retPath;
        }

        private VistaFileDialgEx()
        {
        }
        /// <summary>
        /// Returns null when nFileOffset is 0. Otherwise it returns a one-element list holding the
        /// chosen path, with the filter's extension added if the name lacks it.
        /// </summary>
        unsafe private IList SaveFileResult(tagOFNW* SaveResult)
        {
            //SaveResult返回的内容
            if (0 == SaveResult->nFileOffset)
            {
                return null;
            }
            IList arr = null;
            char* pTempExt;
            // With index 0 the loop is skipped and the extension search starts at the beginning of
            // the filter buffer.
            uint nIndex = (uint)(SaveResult->nFilterIndex);
            pTempExt = SaveResult->lpstrFilter;
            if (nIndex > 0)
            {
                // Each pass moves to the next ')' and one character past it. Example: with buffer
                // "Text(*.txt)\0*.txt\0\0" and index 1, the pointer stops on the NUL after ')'.
                while (nIndex > 0)
                {
                    if (')' != *pTempExt)
                    {
                        while (')' != *++pTempExt) ;
                    }
                    nIndex--;
                    ++pTempExt;
                }
            }
            // The scan stops on a '.' or right after a '*'. Continuing the example, it passes the
            // NUL and the '*' and stops on ".txt".
            if ('.' != *pTempExt)
            {
                while (('*' != *(pTempExt - 1)) && ('.' != *(++pTempExt))) ;
            }
            String retPath;
            // Finds the last dot, so "a.b" is compared by ".b". The comparison ignores case:
            // "report.TXT" is kept as it is, "report" becomes "report.txt", and "a.b" becomes
            // "a.b.txt".
            char* lpext = wcsrchr(SaveResult->lpstrFile, '.');
            if (null != lpext)
            {
                if (0 == _wcsicmp(lpext, pTempExt))
                {
                    retPath = new String(SaveResult->lpstrFile);
                }
                else
                {
                    retPath = new String(SaveResult->lpstrFile) + new String((char*)pTempExt);
                }
            }
            else
            {
                retPath = new String(SaveResult->lpstrFile) + new String((char*)pTempExt);
            }

            arr = new ArrayList();
            arr.Add(retPath);

            return arr;
        }
        static VistaFileDialgEx m_intance = null;

    }

    /// <summary>
    /// 操作打开文件对话框类
    /// </summary>
    public partial class VistaDialog : IDisposable
    {
        /// <summary>
        /// Every pointer and the result list start as null, and the option bits start at zero.
        /// </summary>
        public VistaDialog()
        {
            unsafe
            {
                m_pfd = null;
                g_fileFilters = null;
                arrFileName = null;
                m_dwAllowMultSel = 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Init()
        {
            return (true);
        }
        /// <summary>
        /// 设置对话框标题
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool SetTitle(string strTitle)
        {
            // A null or empty title returns false and leaves the stored title unchanged.
            if (string.IsNullOrEmpty(strTitle))
            {
                return false;
            }
            IntPtr strAddr = Marshal.StringToHGlobalAuto(strTitle);
            char* pTitle = (char*)strAddr.ToPointer();
            // The previous title object is destroyed and freed before the new one is built. This
            // keeps repeated calls from piling up allocations.
            std* pStr = dlgtitle;
            if (null != pStr)
            {
                std__s__dtor(pStr);
                delete(pStr);
            }

            // A raw 28-byte block holds the new string object. If the constructor throws, the
            // finally block frees that block and the exception continues. If the allocation
            // returns null, the stored title becomes null.
            std* pNewStr = (std*)@new(28u);
            std* pTitleStr = null;
            bool bConstructed = false;
            try
            {
                if(null != pNewStr)
                {
                    pTitleStr = std__s__ctor_1(pNewStr, pTitle);
                }
                bConstructed = true;
            }
            finally
            {
                if(!bConstructed)
                {
                    delete(pNewStr);
                }
            }

            dlgtitle = pTitleStr;
            // The temporary copy of the title is released only after construction.
            Marshal.FreeHGlobal((IntPtr)pTitle);

            return true;
        }
        /// <summary>
        /// 设置对话框的默认选项
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetOptions(FILEOPENDIALOGOPTIONS dwOpt)
        {
            // The full combined option value is kept, not only the multiselect bit.
            m_dwAllowMultSel = (uint)dwOpt;
            return true;
        }

        /// <summary>
        /// 设置默认打开路径
        /// </summary>
        /// <param name="strFld">路径</param>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool SetInitFolder(string strFld)
        {
            // Same rules as SetTitle: empty input returns false, the old object is destroyed
            // first, and the temporary copy is freed afterwards.
            if (string.IsNullOrEmpty(strFld))
            {
                return false;
            }
            IntPtr strAddr = Marshal.StringToHGlobalAuto(strFld);
            char* pdir = (char*)strAddr.ToPointer();
            std* pStr = initDir;
            if (null != pStr)
            {
                std__s__dtor(pStr);
                delete(pStr);
            }

            std* pdir__ = (std*)@new(28u);
            std* pDirStr = null;
            bool bConstructed = false;
            try
            {
                if (null != pdir__)
                {
                    pDirStr = std__s__ctor_1(pdir__, pdir);
                }
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    delete(pdir__);
                }
            }
            initDir = pDirStr;
            Marshal.FreeHGlobal((IntPtr)pdir);

            return true;
        }
        /// <summary>
        /// 设置文件过滤类型，可以限制对话框显示文件
        /// </summary>
        /// <param name="strOpenTypes">设置文件过滤的字符串，以"\0\0"结束</param>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool SetFileType(string strOpenTypes)
        {
            // The list of filter strings must end with two NULs. Input without them has them
            // added, and the marshalled copy then adds its own terminator after that.
            if (!strOpenTypes.EndsWith("\0\0"))
            {
                strOpenTypes = string.Format("{0}{1}", strOpenTypes, "\0\0");
            }            
            // The previous buffer is freed, and the field is set to null before the new allocation
            // replaces it.
            char* pOldPCharBuffer = g_fileFilters;
            if (null != pOldPCharBuffer)
            {
                Marshal.FreeHGlobal((IntPtr)pOldPCharBuffer);
                g_fileFilters = null;
            }
            IntPtr strAddr = Marshal.StringToHGlobalAuto(strOpenTypes);
            g_fileFilters = (char*)strAddr.ToPointer();
            return true;
        }

        unsafe public ArrayList GetFileName()
        {
            // Returns the stored list itself, not a copy. It is null until results are set.
            return arrFileName;
        }

        unsafe public uint GetFileNum()
        {
            // Gives 0 instead of failing when no result list exists.
            return (uint)(arrFileName != null ? arrFileName.Count : 0);
        }

        unsafe private IFileOpenDialog* m_pfd;
        unsafe private std* initDir;
#pragma warning disable 169
        unsafe private std* dlgtitle;
#pragma warning restore 169
        unsafe private char* g_fileFilters;
        private UInt32 m_dwAllowMultSel;
        private ArrayList arrFileName;

        protected virtual void Dispose(bool disposing)
        {
            // The two branches exclude each other. Dispose() runs only the managed release, and a
            // call with false runs only the unmanaged release.
            if (disposing)
            {
                _ReleaseManageResources();
            }
            else
            {
                _ReleaseUnmanageResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // No need for finalization
        }
    }

    /// <summary>
    /// 操作打开保存对话框类
    /// </summary>
    public partial class VistaSaveDialog : IDisposable
    {
        /// <summary>
        /// Only the dialog pointer is set here. The extension array keeps its default value of
        /// null.
        /// </summary>
        public VistaSaveDialog()
        {
            unsafe
            {
                m_pfd = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // No need for finalization
        }

        unsafe private IFileSaveDialog* m_pfd;
        private string[] m_arrStrFileExtName;
    }  
}
