using System.Collections.Generic;
using System.Windows;
using OnlineAlbumSetting;
using Temujin.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// What the content edit windows ask of the main window.
    /// </summary>
    public partial class TemujinBaseUI
    {
        /// <summary>
        /// The content edit tab (tbiContentEdit) shows the content edit page of the disc format:
        /// BDJContentEditUI for a BD-J disc, ContentEditUI for the others. Both work on the
        /// program's ContentsEditor and UndoRedo.
        /// </summary>
        private void ShowContentEditPage()
        {
            Bravenia.Logic.TemujinApp.TemujinApp app = CurrentTemujinApp;
            if (ExportFormat == Bravenia.Model.DISC_FORMAT.BLURAY_BDJ)
            {
                if (!(fraConvert2.Content is BDJContentEditUI))
                {
                    BDJContentEditUI page = new BDJContentEditUI(false);
                    page.SetTemujinInterface(this);
                    if (app != null)
                    {
                        page.SetLogicInterface(app.GetContentsEditorInterface());
                        page.SetUndoRedoInterface(app.GetUndoRedoInterface());
                    }
                    fraConvert2.Navigate(page);
                }
            }
            else if (!(fraConvert2.Content is ContentEditUI))
            {
                ContentEditUI page = new ContentEditUI(false);
                page.SetTemujinInterface(this);
                if (app != null)
                {
                    page.SetLogicInterface(app.GetContentsEditorInterface());
                    page.SetUndoRedoInterface(app.GetUndoRedoInterface());
                }
                fraConvert2.Navigate(page);
            }
        }

        /// <summary>The open content edit window shows its contents afresh.</summary>
        public void RefreshContentEditUI()
        {
            if (m_ContentEditUI != null)
            {
                m_ContentEditUI.RefreshContentEditUI();
            }
            if (m_BDJContentEditUI != null)
            {
                m_BDJContentEditUI.RefreshContentEditUI();
            }
        }

        /// <summary>
        /// After the division editor changed a movie, the disc space is counted again and the
        /// content edit window shows the changed movie.
        /// </summary>
        public void RushDiscSpaceForEditor()
        {
            UpdateUIAfterAddOrRemoveFile(true, true);
            RefreshContentEditUI();
        }

        /// <summary>
        /// The error of a web album that could not be read (the service's ErrorEvent in e.Data),
        /// as the network error list words it.
        /// </summary>
        public void ShowMessageWithOnlineAlbume(DataErrorEventArgs e)
        {
            NetworkErrorManager errorManager = NetworkErrorManager.Instance;
            errorManager.ErrorList = new List<ErrorEvent> { e.Data as ErrorEvent };
            errorManager.AlbumsCount = e.AlbumCount;
            errorManager.IsReload = e.IsReload;
            string message = errorManager.GetErrorMessage();
            if (!string.IsNullOrEmpty(message))
            {
                ShowMessageBox(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
