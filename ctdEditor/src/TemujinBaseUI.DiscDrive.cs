using System;
using System.Windows;
using System.Windows.Threading;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Temujin.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The main window's burner drive and burn mode: the results of reading the disc in the
    /// chosen drive (append possible or not, or an error), the format / append menu items, the
    /// drive remembered for the next start, the disc space after an eject, and the authoring
    /// server started again when an opened project changes the disc type.
    /// </summary>
    public partial class TemujinBaseUI
    {
        private const string DRIVER_REGIST_KEYWORD_DRIVE = "Drive";

        /// <summary>True once the append mode was chosen at least once for the current drive's disc</summary>
        private bool _IsAddedModeInitialize;

        /// <summary>
        /// The disc in the drive was read for a BD (BDAV) export: appending to it is offered
        /// when the disc is one the format takes and it is formatted; when it can't be appended
        /// to, the disc is written from the start (format mode).
        /// </summary>
        private void SelectDriverOnBDJ(bool discCanAdd)
        {
            bool canAdd = m_HaveDiscDriver && m_MediaIsCorrect && discCanAdd;
            miBurningAsAdd.IsEnabled = canAdd;
            miBuiningAsFormat.IsEnabled = m_HaveDiscDriver;
            if (!canAdd && m_BurningASAddMode)
            {
                SetBurnMode(false);
            }
            EndDriverSelection();
        }

        /// <summary>
        /// The disc in the drive was read for a BD-MV or DVD export: these are always written
        /// from the start, so only the format mode is offered.
        /// </summary>
        private void SelectDriverOnHDMV()
        {
            miBurningAsAdd.IsEnabled = false;
            miBuiningAsFormat.IsEnabled = m_HaveDiscDriver;
            SetBurnMode(false);
            EndDriverSelection();
        }

        /// <summary>The chosen drive could not be used: the server's error is shown.</summary>
        private void SelectDriverError(ASProxy.AuthoringServerResult resultOfCallAuthoring)
        {
            ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)resultOfCallAuthoring);
            miBurningAsAdd.IsEnabled = false;
            SetBurnMode(false);
            EndDriverSelection();
        }

        /// <summary>The window is given back to the user and the disc watcher started again.</summary>
        private void EndDriverSelection()
        {
            UpdateUIAfterAddOrRemoveFile(false, true);
            m_CanOpenProject = true;
            EnableDialog(true);
            if (m_DiscExport != null)
            {
                m_DiscExport.StartDiscWatcher();
            }
        }

        /// <summary>The Burn menu's "format and write".</summary>
        private void OnClickBuiningAsFormat(object sender, RoutedEventArgs e)
        {
            SetBurnMode(false);
            UpdateUIAfterAddOrRemoveFile(false, true);
        }

        /// <summary>
        /// The Burn menu's "append to the disc" (BDAV only): the disc in the drive is read again
        /// so that its used space is known; without a drive the disc is written from the start.
        /// </summary>
        private void OnClickBurningAsAdd(object sender, RoutedEventArgs e)
        {
            if (!m_HaveDiscDriver || m_ExportFormat != DISC_FORMAT.BDAV)
            {
                SetBurnMode(false);
                return;
            }
            SetBurnMode(true);
            _IsAddedModeInitialize = true;
            if (m_DiscWrapperInitialCompleted)
            {
                GetMediaInfoThead = new System.Threading.Thread(this.GetMediaInfoPro);
                GetMediaInfoThead.Start();
            }
        }

        /// <summary>Sets the burn mode, its menu items and the disc state of the project.</summary>
        private void SetBurnMode(bool isAdd)
        {
            m_BurningASAddMode = isAdd;
            miBurningAsAdd.IsChecked = isAdd;
            miBuiningAsFormat.IsChecked = !isAdd;
            if (m_DiscEditorManager != null)
            {
                m_DiscEditorManager.SetDiscState(isAdd ? DISC_STATE.DT_Add : DISC_STATE.FORMATE);
            }
        }

        /// <summary>
        /// The disc was taken out of the chosen drive: the space shown is that of a blank disc
        /// of the export's kind, and appending is no longer possible. Runs on a worker thread.
        /// </summary>
        private void RefreshSpaceDisplayOnDVDDiscEject()
        {
            m_MediaIsCorrect = false;
            m_MediaUsedSpace = 0;
            m_MediaMaxCapacity = (m_ExportFormat == DISC_FORMAT.DVD_VIDEO) ? DVDSIZE_OF_NOMEDIA_A : BDSIZE_OF_NOMEDIA_A;
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(delegate
            {
                miBurningAsAdd.IsEnabled = false;
                SetBurnMode(false);
                EndDriverSelection();
            }));
        }

        /// <summary>
        /// Remembers the chosen burner drive for the next start (where DriverStatusHelper reads
        /// it back); called when the window closes.
        /// </summary>
        private void SetCurrentDriverItem()
        {
            try
            {
                int index = (int)m_IndexOfSelectedDriver;
                if (m_registerEditor == null || !m_HaveDiscDriver || index < 0 || index >= driverList.Count)
                {
                    return;
                }
                ASProxy.DriverInfo driver = (ASProxy.DriverInfo)driverList[index];
                m_registerEditor.WriteValue(PelvovanProject.TJECT, TemujinModule.MAIN_UI, DRIVER_REGIST_KEYWORD_DRIVE, ((char)driver.drive).ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// An opened project asks for another disc type than the one the authoring server was
        /// started for: the server is started again for the new type. DiscType_No_Change when
        /// nothing changed; NEED_SHUTDOWN when the server can't run here at all (no Java
        /// runtime), Failed when it did not start.
        /// </summary>
        private InitialAgainResult InitialAuthoringServerAgain(DISC_FORMAT oldFormat, DISC_FORMAT newFormat, bool isFormatChanged)
        {
            if (oldFormat == newFormat && !isFormatChanged)
            {
                return InitialAgainResult.DiscType_No_Change;
            }
            if (m_DiscExport == null)
            {
                return InitialAgainResult.Failed;
            }
            bool isNoJavaRunTime = false;
            m_DiscExport.StopDiscWatcher();
            m_DiscExport.Destroy();
            if (!m_DiscExport.CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType()))
            {
                return InitialAgainResult.Failed;
            }
            if (InitializeAuthoringServer(newFormat, m_DiscExport, ref isNoJavaRunTime))
            {
                return InitialAgainResult.Success;
            }
            return isNoJavaRunTime ? InitialAgainResult.NEED_SHUTDOWN : InitialAgainResult.Failed;
        }

        /// <summary>The start button's look follows its style; focus changes need nothing more.</summary>
        private void OnStartExportBtnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void OnStartExportBtnLostFocus(object sender, RoutedEventArgs e)
        {
        }
    }
}
