/*
 * Wraps the shared VistaFileDialgEx save dialog behind ISaveFileDialog. The caller sets the dialog
 * settings and an optional DefaultSaveFileName, calls Show, and on OK reads the chosen path from
 * SaveFileName.
 */
using System;
using System.Windows;
namespace Bravenia.UI.ResourceLoad
{
    class SaveFileDialog : ISaveFileDialog
    {
        #region Attributes
        private string m_saveFileName = string.Empty;
        /// <summary>
        /// Write-only through DefaultSaveFileName; passed to the dialog as the proposed file name
        /// on each Show.
        /// </summary>
        private string m_defaultSaveFileName = string.Empty;
        private string m_title = string.Empty;
        private IntPtr m_hwnd = IntPtr.Zero;
        private string m_InitialDirectory = string.Empty;
        private string m_Filter = string.Empty;
        private bool m_Multiselect = false;
        #endregion

        #region Properties
        public string SaveFileName
        {
            get { return m_saveFileName; }
        }
        public string DefaultSaveFileName
        {
            set { m_defaultSaveFileName = value; }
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
            // Multiselect is forwarded as for the open dialog, but the dialog call returns a
            // single name.
            option.m_bMutiSelect = this.Multiselect;
            option.m_FileName = this.m_defaultSaveFileName;

            // The returned name is stored even on cancel, so after a cancelled Show SaveFileName
            // holds that empty or null result instead of an earlier choice.
            m_saveFileName = VistaFileOpenDialog.VistaFileDialgEx.GetInstance().SaveFileDialog(option);
            // A null or empty name is treated as Cancel; any other string counts as OK, with no
            // check that the path exists or is valid.
            if (!string.IsNullOrEmpty(m_saveFileName))
            {
                return VistaFileDialogResualt.OK;
            }
            return VistaFileDialogResualt.Cancel;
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
