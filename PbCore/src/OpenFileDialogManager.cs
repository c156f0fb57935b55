/*
 * Builds project-file dialogs from Windows Forms dialogs and hands them out behind the program's
 * own open and save interfaces. Both factories take their filter from the global string table, and
 * the save dialog also takes its suggested name from there. A private wrapper keeps each dialog
 * together with an owner handle. It reports every dialog result as either OK or Cancel.
 */
using System;
using System.Windows.Forms;
using PbResource;

namespace PbCore
{
    /// <summary>
    /// The file dialogs for project files, owned by the given window.
    /// </summary>
    public static class OpenFileDialogManager
    {
        private const string PROJECT_FILTER_ID = "PB_PROJECT_FILE_FILTER";
        private const string PROJECT_NAME_FORMAT_ID = "PB_PROJECT_FILE_NAME_FORMAT";

        public static IOpenFileDialog GetProjectFileSelectDialog(IntPtr owner)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = StringLoader.GlobalStringLoader.GetString(PROJECT_FILTER_ID);
            dialog.Multiselect = false;
            return new ProjectFileDialog(dialog, owner);
        }

        /// <summary>
        /// The dialog offers the name of the index-th project.
        /// </summary>
        public static ISaveFileDialog GetProjectFileSaveDialog(IntPtr owner, int projectIndex)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = StringLoader.GlobalStringLoader.GetString(PROJECT_FILTER_ID);
            // The loaded format's {0} takes the project index, so a format such as "Project{0}"
            // with index 3 offers "Project3".
            dialog.FileName = string.Format(StringLoader.GlobalStringLoader.GetString(PROJECT_NAME_FORMAT_ID), projectIndex);
            dialog.OverwritePrompt = true;
            return new ProjectFileDialog(dialog, owner);
        }

        private sealed class ProjectFileDialog : IOpenFileDialog, ISaveFileDialog, IWin32Window
        {
            private FileDialog m_Dialog;
            private IntPtr m_Owner;

            public ProjectFileDialog(FileDialog dialog, IntPtr owner)
            {
                m_Dialog = dialog;
                m_Owner = owner;
            }

            /// <summary>
            /// Handle returns the owner's handle, not the dialog's. This lets the wrapper itself be
            /// passed to ShowDialog as the owning window.
            /// </summary>
            public IntPtr Handle
            {
                get { return m_Owner; }
            }

            public string[] FileNames
            {
                get { return m_Dialog.FileNames; }
            }

            public string SaveFileName
            {
                get { return m_Dialog.FileName; }
            }

            public VistaFileDialogResualt Show()
            {
                // A zero handle shows the dialog without an owner. Otherwise the dialog is
                // parented to the stored handle.
                DialogResult result = (IntPtr.Zero == m_Owner) ? m_Dialog.ShowDialog() : m_Dialog.ShowDialog(this);
                // Any result other than OK, such as Abort or None, is reported as Cancel.
                return (DialogResult.OK == result) ? VistaFileDialogResualt.OK : VistaFileDialogResualt.Cancel;
            }
        }
    }
}
