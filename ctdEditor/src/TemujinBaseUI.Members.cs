using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Bravenia.Model;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;
using TemujinApplication = Bravenia.Logic.TemujinApp.TemujinApp;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The main window's members that its pieces, the entrance and the start call: the logic it is
    /// given, the authoring server's and the drive watcher's callbacks, Save As, the session end
    /// check and the window handles.
    /// </summary>
    public partial class TemujinBaseUI
    {
        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        [DllImport("user32.dll")]
        public static extern IntPtr LoadCursor(IntPtr hInstance, int lpCursorName);

        [DllImport("user32.dll")]
        public static extern IntPtr SetCursor(IntPtr hCursor);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern uint RegisterClipboardFormat(string lpszFormat);

        /// <summary>
        /// The logic objects the entrance created; the window reads the other interfaces from it
        /// when it loads.
        /// </summary>
        public void SetTemujinApp(TemujinApplication temujinApp)
        {
            m_TemujinApp = temujinApp;
        }

        /// <summary>
        /// The online album items are offered for a BD-J disc while an album service is there.
        /// </summary>
        public void SetLoadOnlineAlbumMenu(DISC_FORMAT discFormat)
        {
            Visibility visibility = (discFormat == DISC_FORMAT.BLURAY_BDJ && IsOnlineAvailable) ? Visibility.Visible : Visibility.Collapsed;
            miOnlineAlbum.Visibility = visibility;
            miReLoadAlbum.Visibility = visibility;
            btnmiOnlineAlbum.Visibility = visibility;
        }

        /// <summary>
        /// Windows may end the session unless files are being added or the project has changes
        /// that were not saved.
        /// </summary>
        public bool CanEndSession
        {
            get
            {
                if (m_IsAddingFile)
                {
                    return false;
                }
                return m_StateManager == null || !m_StateManager.GetProjectChange();
            }
        }

        /// <summary>
        /// True when some playlist of the project holds contents.
        /// </summary>
        public bool HaveDataToExport()
        {
            if (m_ContentsEditor == null)
            {
                return false;
            }
            Collection<PlaylistData> playlists = new Collection<PlaylistData>();
            m_ContentsEditor.GetPlaylistData(playlists);
            foreach (PlaylistData playlist in playlists)
            {
                if (playlist != null && playlist.ContentsData != null && playlist.ContentsData.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetWindowForeground()
        {
            Window window = m_MainWindow ?? this;
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }
            ActiveWindow.ActiveFrontWindow(window);
        }

        private void OnWindowStateChanged(object sender, EventArgs e)
        {
            SyncWindowStateMgr.SyncWindowState(this);
        }

        /// <summary>
        /// Save As: the project is saved as a new one under a name the user picks; when the user
        /// cancels, it keeps its file.
        /// </summary>
        public void OnClickSaveAs(object sender, RoutedEventArgs e)
        {
            if (!miSaveObjectAs.IsEnabled)
            {
                return;
            }
            SetDiscTitleChange();
            bool wasNewProject = m_IsNewProject;
            string previousPath = m_FilePathToSave;
            m_IsNewProject = true;
            if (!SaveProject())
            {
                m_IsNewProject = wasNewProject;
                m_FilePathToSave = previousPath;
                if (m_ProjectNameManager != null)
                {
                    m_ProjectNameManager.SettringProjectName(previousPath);
                }
            }
        }

        public bool IsStartNextProject
        {
            get { return m_isStartNextProject; }
            set { m_isStartNextProject = value; }
        }

        /// <summary>
        /// The disc type can be changed while the authoring server is not starting and the
        /// project is not being appended to a disc.
        /// </summary>
        private void SetDiscTypeSelectBtnState()
        {
            bool enable = !m_IsInitiallingAuthorServer && !m_BurningASAddMode;
            btnSelectDiscType.IsEnabled = enable;
            miSelectDiscType.IsEnabled = enable;
        }

        /// <summary>
        /// The disc type button names the kind of disc being made (BD or DVD).
        /// </summary>
        private void UpdateDiscTypeSelectBtnContent()
        {
            bool isBD = m_ExportFormat == DISC_FORMAT.BLURAY_BDJ || m_ExportFormat == DISC_FORMAT.HDMV || m_ExportFormat == DISC_FORMAT.BDAV;
            btnSelectDiscType.Content = m_StringLoader.GetString(isBD ? "DISC_COMMON_TITLEBAR_NAME_BD" : "DISC_COMMON_TITLEBAR_NAME_DVD");
        }

        /// <summary>Whether a project has been opened in this window (set by the open).</summary>
        private bool isProjectFileOpen;

        /// <summary>The thread that reads a project while the progress dialog shows.</summary>
        private System.Threading.Thread OpenProjectThread;

        public bool AddPictureSuccess
        {
            get { return m_AddPictureSuccess; }
            set { m_AddPictureSuccess = value; }
        }

        public bool AddMovieSuccess
        {
            get { return m_AddMovieSuccess; }
            set { m_AddMovieSuccess = value; }
        }

        /// <summary>True while the editor's main window is the active window.</summary>
        public bool IsGetFocus
        {
            get { return (m_MainWindow ?? this).IsActive; }
        }

        /// <summary>
        /// The contents handed over by the photo browser have been added; whoever waits for
        /// them goes on.
        /// </summary>
        public void SetAddContentsFromPMBEvent()
        {
            if (m_addContentsFromPMBEvent != null)
            {
                m_addContentsFromPMBEvent.Set();
            }
        }

        /// <summary>
        /// Tells the user why a project could not be read or written.
        /// </summary>
        private void ShowProjectErrorMsg(Bravenia.Logic.ProjectManagement.PROJECT_ERROR errorCase)
        {
            string id;
            switch (errorCase)
            {
                case Bravenia.Logic.ProjectManagement.PROJECT_ERROR.CANT_ACCESS_AND_WRITE_FOLDER:
                    id = ID_CANT_ACCESS_AND_WRITE_FOLDER;
                    break;
                case Bravenia.Logic.ProjectManagement.PROJECT_ERROR.NOT_ENOUGH_SPACE_FOR_PROJECT_FILE:
                    id = ID_NOT_ENOUGH_SPACE_FOR_PROJECT_FILE;
                    break;
                case Bravenia.Logic.ProjectManagement.PROJECT_ERROR.CANT_FIND_FILES:
                    id = ID_CANT_FIND_FILES;
                    break;
                case Bravenia.Logic.ProjectManagement.PROJECT_ERROR.DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN:
                    id = ID_DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN;
                    break;
                case Bravenia.Logic.ProjectManagement.PROJECT_ERROR.CANT_OPEN_PROJECT_FILE:
                    id = ID_CANT_OPEN_PROJECT_FILE;
                    break;
                case Bravenia.Logic.ProjectManagement.PROJECT_ERROR.VERSION_NOT_SURPPORT:
                    id = ID_PROJECT_VERSION_NOT_SUPPORT;
                    break;
                case Bravenia.Logic.ProjectManagement.PROJECT_ERROR.VERSION_ERROR:
                    id = ID_PROJECT_VERSION_ERROR;
                    break;
                case Bravenia.Logic.ProjectManagement.PROJECT_ERROR.VERSION_CHANGEADJUST:
                    // a warning: the project still opens
                    ShowMessageBox(m_StringLoader.GetString(ID_PROJECT_VERSION_CHANGEADJUST), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                default:
                    id = ID_INVALID_OPEN_PROJECT;
                    break;
            }
            ShowMessageBox(m_StringLoader.GetString(id), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>The project that a second launch of the editor asked to open.</summary>
        private string m_NextProjectFileName;

        /// <summary>
        /// A second launch handed a project file to this editor: the current project is saved
        /// if the user wants it, then the new one is opened.
        /// </summary>
        private void DisplayContentFromNextProject(string fileName)
        {
            m_NextProjectFileName = fileName;
            SetWindowForeground();
            if (m_StateManager != null && m_StateManager.GetProjectChange())
            {
                MessageBoxResult result = CheckProject();
                if (result == MessageBoxResult.Cancel || (result == MessageBoxResult.Yes && !SaveProject()))
                {
                    m_NextProjectFileName = null;
                    return;
                }
            }
            OpenFromNextProject();
        }

        private void OpenFromNextProject()
        {
            string fileName = m_NextProjectFileName;
            m_NextProjectFileName = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                OpenProject(fileName, false);
            }
        }

        /// <summary>
        /// The start, or a restart of the authoring server, has ended: the window is usable again.
        /// May be called from a worker thread.
        /// </summary>
        private void UpdateInitailEnd()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                m_IsInitiallingAuthorServer = false;
                SetDiscTypeSelectBtnState();
                UpdateDiscTypeSelectBtnContent();
                EnableDialog(true);
            }));
        }

        /// <summary>
        /// Files may be dropped on the window only while it is usable.
        /// </summary>
        private void SetDragDropEnableState(bool enable)
        {
            AllowDrop = enable;
            if (m_MainWindow != null)
            {
                m_MainWindow.AllowDrop = enable;
            }
        }

        /// <summary>
        /// The main window's place is kept for the next start.
        /// </summary>
        private void SetWindowPosition()
        {
            WindowPositionManager.Save(m_MainWindow ?? this, Bravenia.Utility.PelvovanProject.Movie2BluRay, Bravenia.Utility.TemujinModule.BASE_APP);
        }

        #region authoring server and drive callbacks

        public void AuthoringCompleted()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
            {
                m_checkAuthorSeverTimer.Stop();
                m_IsInitiallingAuthorServer = false;
                m_DiscWrapperInitialCompleted = true;
                SetDiscTypeSelectBtnState();
                EnableDialog(true);
                // The drive list is read when the watcher timer fires.
                m_StartDeviceWatcherTimer.Start();
            }));
        }

        public void AuthoringFailed(ASProxy.AuthoringServerResult result)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
            {
                m_checkAuthorSeverTimer.Stop();
                m_IsInitiallingAuthorServer = false;
                m_DiscWrapperInitialCompleted = false;
                SetDiscTypeSelectBtnState();
                EnableDialog(true);
                ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)result);
            }));
        }

        /// <summary>
        /// While the server starts, its state is checked at each tick; a server that reports a
        /// failure ends the start as AuthoringFailed does.
        /// </summary>
        private void OnCheckAuthorSeverTimer(object sender, EventArgs e)
        {
            if (!m_IsInitiallingAuthorServer || m_DiscExport == null)
            {
                m_checkAuthorSeverTimer.Stop();
                return;
            }
            ASProxy.AuthoringServerResult status = m_DiscExport.CheckAuthoringServerStatus();
            if (status != ASProxy.AuthoringServerResult.ASR_OK)
            {
                AuthoringFailed(status);
            }
        }

        /// <summary>
        /// A disc went into the chosen drive: its information is read again.
        /// </summary>
        private void DiskInsert(sbyte driver)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDiskInsert(d =>
            {
                if (IsSelectedDrive(d))
                {
                    m_DiscExport.UpdateMediaInformationAsync(this);
                }
            }), driver);
        }

        /// <summary>
        /// The disc left the chosen drive: the free space shown is that of an empty drive.
        /// </summary>
        private void DiskEject(sbyte driver)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDiskEject(d =>
            {
                if (IsSelectedDrive(d))
                {
                    m_MediaIsCorrect = false;
                    IsToUpdateDVDInfoOnEjected = true;
                    m_DiscExport.UpdateMediaInformationAsync(this);
                }
            }), driver);
        }

        private bool IsSelectedDrive(sbyte driver)
        {
            if (m_DiscExport == null || !m_HaveDiscDriver)
            {
                return false;
            }
            int index = (int)m_IndexOfSelectedDriver;
            return index >= 0 && index < driverList.Count && ((ASProxy.DriverInfo)driverList[index]).drive == driver;
        }

        /// <summary>
        /// The watcher timer's tick once the server runs: the burner drives are listed in the
        /// drive box (or "no drive") and the disc watcher starts.
        /// </summary>
        private void OnGetDriverListEnd(object sender, EventArgs e)
        {
            m_StartDeviceWatcherTimer.Stop();
            if (m_DiscExport == null)
            {
                return;
            }
            driverList.Clear();
            ASProxy.AuthoringServerResult result = m_DiscExport.GetDriverList(driverList);
            m_HaveDiscDriver = (result == ASProxy.AuthoringServerResult.ASR_OK) && driverList.Count > 0;
            cmbDriverNameList.Items.Clear();
            if (m_HaveDiscDriver)
            {
                foreach (ASProxy.DriverInfo driver in driverList)
                {
                    cmbDriverNameList.Items.Add(driver.dispName);
                }
            }
            else
            {
                cmbDriverNameList.Items.Add(m_StringLoader.GetString(ID_NO_DRIVER));
            }
            cmbDriverNameList.SelectedIndex = 0;
            m_DiscExport.StartDiscWatcher();
        }

        #endregion
    }
}
