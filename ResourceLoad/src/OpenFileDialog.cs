/*
 * Wraps the shared VistaFileDialgEx open-file dialog behind IOpenFileDialog. Callers set Title,
 * HWnd, InitialDirectory, Filter and Multiselect, call Show, and on OK read the chosen paths from
 * FileNames. Show copies the settings into a FileDialogOption and turns a non-null result list
 * into absolute paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
namespace Bravenia.UI.ResourceLoad
{
    class OpenFileDialog : IOpenFileDialog
    {
        #region Attributes
        /// <summary>
        /// Stays null until the first Show that returns OK; a cancelled Show leaves the previous
        /// list in place.
        /// </summary>
        private ArrayList m_fileNames = null;
        private string m_title = string.Empty;
        private IntPtr m_hwnd = IntPtr.Zero;
        private string m_InitialDirectory = string.Empty;
        private string m_Filter = string.Empty;
        private bool m_Multiselect = false;
        #endregion

        #region Properties
        public ArrayList FileNames
        {
            get { return m_fileNames; }
        }
        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                m_title = value;
            }
        }
        public IntPtr HWnd
        {
            get
            {
                return this.m_hwnd;
            }
            set
            {
                this.m_hwnd = value;
            }
        }
        public VistaFileDialogResualt Show()
        {
            VistaFileOpenDialog.FileDialogOption option = new VistaFileOpenDialog.FileDialogOption();
            option.m_strFilter = this.Filter;
            option.m_strInitDir = this.InitialDirectory;
            option.Title = this.Title;
            option.m_hWnd = this.HWnd;
            option.m_bMutiSelect = this.Multiselect;
            IList Result = VistaFileOpenDialog.VistaFileDialgEx.GetInstance().OpenFileDialog(option);
            // The dialog reports cancellation as a null list; any non-null list, even an empty
            // one, counts as OK.
            if (Result != null)
            {
                BuildFileName(Result);
                return VistaFileDialogResualt.OK;
            }
            return VistaFileDialogResualt.Cancel;
        }
        private void BuildFileName(IList fileList)
        {
            // A new list replaces the old one, so FileNames never mixes paths from two Show calls.
            m_fileNames = new ArrayList();
            for (int i = 0; i < fileList.Count; i++)
            {
                // Each entry goes through ToString and Path.GetFullPath, so a relative name is
                // resolved against the process's current directory. GetFullPath throws on a
                // malformed path, and that exception leaves this method.
                m_fileNames.Add(System.IO.Path.GetFullPath(fileList[i].ToString()));
            }
        }
        public string InitialDirectory
        {
            get
            {
                return this.m_InitialDirectory;
            }
            set
            {
                this.m_InitialDirectory = value;
            }
        }

        public string Filter
        {
            get
            {
                return this.m_Filter;
            }
            set
            {
                this.m_Filter = value;
            }
        }

        public bool Multiselect
        {
            get
            {
                return this.m_Multiselect;
            }
            set
            {
                this.m_Multiselect = value;
            }
        }
        #endregion
    }
}
