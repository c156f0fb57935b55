using System.Collections.ObjectModel;
using Bravenia.Logic.DiscExportor;
using Bravenia.Model;
using Bravenia.UI.DiscExporterProgress;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI
    {
        /// <summary>
        /// Writes the project to the disc once the checks of OnClickStartExport have passed. A disc
        /// that already holds data is first offered for appending (in the append mode) or for
        /// formatting; then the exporter makes the disc image and writes it while the progress
        /// window shows how it goes. Closing that window before the end stops the export.
        /// </summary>
        private void StartDiscExport()
        {
            if (m_DiscExport == null)
            {
                return;
            }

            bool eraseDisc = false;
            if (m_newMediaStatus != ASProxy.MediaStatus.MEDIA_EMPTY && m_MediaUsedSpace > 0)
            {
                DiscExporterProgressUI choiceUI = new DiscExporterProgressUI();
                if (m_BurningASAddMode)
                {
                    choiceUI.ShowDiscSuperaddPage();
                }
                else
                {
                    choiceUI.ShowDiscFormatPage();
                }
                ShowChildDialog(choiceUI);
                if (!choiceUI.IsConfirmed)
                {
                    EndDiscExport();
                    return;
                }
                eraseDisc = choiceUI.IsFormatDisc || (m_BurningASAddMode && !choiceUI.IsDiscSuperadd);
            }

            DiscExporterProgressUI progressUI = new DiscExporterProgressUI();
            DiscExportProgressReporter reporter = new DiscExportProgressReporter(progressUI, GetDiscExportErrorMessage, false);
            progressUI.ShowFileConvertPage();
            ShowDiscExportProgress(progressUI, reporter, m_DiscExport.ExportDisc(eraseDisc, reporter));
        }

        /// <summary>
        /// The BD-J update of the disc in the drive (the BD-J update menu item), shown on the disc
        /// write page.
        /// </summary>
        private void StartBDJUpdate()
        {
            if (m_DiscExport == null)
            {
                return;
            }
            DiscExporterProgressUI progressUI = new DiscExporterProgressUI();
            DiscExportProgressReporter reporter = new DiscExportProgressReporter(progressUI, GetDiscExportErrorMessage, true);
            progressUI.ShowDiscWritePage().UpdateDiscWritePhaseIno(DiscExporterDiscWrite.DiscWritePhase.BDJUpdate);
            ShowDiscExportProgress(progressUI, reporter, m_DiscExport.UpdateBDJDisc(reporter));
        }

        /// <summary>
        /// An export that could not start is told with the exporter's error; a started one is
        /// followed in the progress window until it ends or the window is closed (which stops it).
        /// </summary>
        private void ShowDiscExportProgress(DiscExporterProgressUI progressUI, DiscExportProgressReporter reporter, DiscExportResult startResult)
        {
            if (startResult != DiscExportResult.DISC_EXPORT_SUCCESS)
            {
                ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)m_DiscExport.GetLastError());
                EndDiscExport();
                return;
            }
            ShowChildDialog(progressUI);
            if (!reporter.IsCompleted)
            {
                m_DiscExport.CancelExport();
            }
            EndDiscExport();
        }

        /// <summary>
        /// In the append mode the video system of the detail settings must be the one of the disc
        /// appended to (m_VideoFormat; a disc whose video system is not known passes).
        /// </summary>
        private bool CheckVideoFormatAsAdd()
        {
            if (m_VideoFormat == Temujin.Model.VIDEO_SYSTEM_MODEL.NONE || m_DiscEditorManager == null)
            {
                return true;
            }
            return m_DiscEditorManager.LoadDefaultDetailSettingInfo().GetVideoSystemModel() == m_VideoFormat;
        }

        /// <summary>
        /// In the append mode the menus are made in the language the authoring server was started
        /// in; a disc appended to must have been made in the same one. This program reads no
        /// language from the disc (the appended disc is read by the larger program), so no disc
        /// is refused here.
        /// </summary>
        private bool CheckDiscLanguage()
        {
            return true;
        }

        /// <summary>
        /// Whether a BD-J playlist holds a file of this computer (not only web album contents).
        /// </summary>
        private bool HaveLocalContentsToExportForBDJ()
        {
            if (m_ContentsEditor == null)
            {
                return false;
            }
            ObservableCollection<PlaylistData> playlists = m_ContentsEditor.GetUIBindingData(FileType.BDJ);
            if (playlists == null)
            {
                return false;
            }
            foreach (PlaylistData playlist in playlists)
            {
                if (playlist.ContentsData == null)
                {
                    continue;
                }
                foreach (MediaFileProperty file in playlist.ContentsData)
                {
                    if (!file.IsOnlineContent)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>As every other end of a disc export, the preview window shows again.</summary>
        private void EndDiscExport()
        {
            if (m_IsEditorWin == false)
            {
                RushDiscPreviewUI(true, false, false);
            }
        }

        private string GetDiscExportErrorMessage()
        {
            string errorID = string.Format(StringLoader.ERROR_ID_FORMAT, StringLoader.AUTHORING_SERVER_ID.ToString(), m_DiscExport.GetLastError().ToString());
            return string.Format(m_UnexpectedErrorWithID, errorID);
        }
    }
}
