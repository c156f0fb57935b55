using System;
using System.Windows.Threading;
using Bravenia.Logic.DiscExportor;
using Bravenia.UI.DiscExporterProgress;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Shows how a disc export goes in the progress window (012): the file conversion page while
    /// the disc image is made (for a BD-J update, the disc write page in its update step), the
    /// disc write page while it is written, the error page when the export fails. The exporter reports from its own threads; the pages are changed on the
    /// window's thread. The window closes itself when the export has ended well.
    /// </summary>
    internal class DiscExportProgressReporter : IDiscExportCallbackRef
    {
        private readonly DiscExporterProgressUI m_progressUI;
        private readonly Func<string> m_errorMessage;
        private readonly bool m_isBDJUpdate;
        private DiscExporterFileConvert m_fileConvertPage;
        private DiscExporterDiscWrite m_discWritePage;
        private bool m_isClosed;

        /// <param name="errorMessage">The text of the error page, asked for when the export fails.</param>
        public DiscExportProgressReporter(DiscExporterProgressUI progressUI, Func<string> errorMessage, bool isBDJUpdate)
        {
            m_progressUI = progressUI;
            m_errorMessage = errorMessage;
            m_isBDJUpdate = isBDJUpdate;
            m_progressUI.Closed += delegate { m_isClosed = true; };
        }

        /// <summary>Whether the export ended well.</summary>
        public bool IsCompleted { get; private set; }

        private void OnWindowThread(Action action)
        {
            m_progressUI.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(delegate
            {
                if (!m_isClosed)
                {
                    action();
                }
            }));
        }

        public void FileConvertProgress(uint state, uint percent, uint totalPercent)
        {
            if (m_isBDJUpdate)
            {
                ShowOnDiscWritePage(DiscExporterDiscWrite.DiscWritePhase.BDJUpdate, percent, totalPercent);
                return;
            }
            OnWindowThread(delegate
            {
                if (m_fileConvertPage == null)
                {
                    m_fileConvertPage = m_progressUI.ShowFileConvertPage();
                }
                m_fileConvertPage.UpdateFileConvertInfo((DiscExporterFileConvert.FileConvertState)state);
                m_fileConvertPage.UpdateFileConvertProgressInfo(percent, 0);
                m_fileConvertPage.UpdateFileConvertTotalProgressInfo(totalPercent, 0);
            });
        }

        public void DiscWriteProgress(uint percent, uint totalPercent)
        {
            ShowOnDiscWritePage(DiscExporterDiscWrite.DiscWritePhase.DiscWrite, percent, totalPercent);
        }

        private void ShowOnDiscWritePage(DiscExporterDiscWrite.DiscWritePhase phase, uint percent, uint totalPercent)
        {
            OnWindowThread(delegate
            {
                if (m_discWritePage == null)
                {
                    m_discWritePage = m_progressUI.ShowDiscWritePage();
                }
                m_discWritePage.UpdateDiscWritePhaseIno(phase);
                m_discWritePage.UpdateDiscWriteProgressInfo(percent, 0);
                m_discWritePage.UpdateDiscWriteTotalProgressInfo(totalPercent, 0);
            });
        }

        public void ExportCompleted()
        {
            IsCompleted = true;
            OnWindowThread(delegate
            {
                m_progressUI.Close();
            });
        }

        public void ExportFailed(DiscExportResult result)
        {
            OnWindowThread(delegate
            {
                m_progressUI.ShowDiscErrorPage(m_errorMessage());
            });
        }
    }
}
