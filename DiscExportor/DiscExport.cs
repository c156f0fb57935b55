/*
 * Wraps an authoring-server proxy and a burner, and runs disc exports through them.
 * CreateAuthoringServer2 and CreateDetector each make their object once. SelectDrive chooses the
 * burner drive that the media queries and exports use. StartExport copies the callback, burner,
 * drive and erase flag into export fields, then starts a DiscImageMaker in the work folder with
 * this object as its IExportCallbackRef. The maker's progress, completion and failure arrive
 * through the three explicit IExportCallbackRef methods. On completion the burner writes the image
 * folder, and the caller's callback hears the result. m_lastError keeps the last failure code
 * across calls, and a volatile cancel flag silences later reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ASProxy;
using Bravenia.Logic.ProjectManagement;
using DiscBurner;

namespace Bravenia.Logic.DiscExportor
{
    /// <summary>
    /// The disc exporter over the authoring server and the burner. CreateAuthoringServer2 starts
    /// the server (a second call while it runs keeps the running one); Destroy shuts it down. The
    /// server reads its template catalogue from AuthoringServer.xml beside the program, the burner
    /// its drives from DiscBurner.xml. An export writes the export definition of the project
    /// (016 ProjectConverter), has the server make the disc image of it in its work folder, and has
    /// the burner write the image to the chosen drive.
    /// </summary>
    public class DiscExport : IDiscExport, IExportCallbackRef
    {
        private const string CATALOG_FILE = "AuthoringServer.xml";
        private const string BURNER_FILE = "DiscBurner.xml";
        private const string WORK_FOLDER = "AuthoringServer";
        /// <summary>
        /// Divisor used to turn missing bytes into KB, rounded up, in CheckDiskSpace.
        /// </summary>
        private const ulong KB = 1024;

        private readonly IProjectManager m_projectManager;
        private AuthoringServerProxy m_authoringServer;
        private LangType m_langType = LangType.LANG_EN;
        private Burner m_burner;
        private BurnerDrive m_selectedDrive;
        private readonly List<IDeviceDetectCallbackRef> m_detectCallbacks = new List<IDeviceDetectCallbackRef>();
        /// <summary>
        /// Filled by CheckDiskSpace and cleared at its start; read by index through
        /// GetErrorDriveInfo.
        /// </summary>
        private readonly List<DiskSpaceCheckErrorInfo> m_errorDrives = new List<DiskSpaceCheckErrorInfo>();
        /// <summary>
        /// An AuthoringServerResult stored as uint. It is not reset on success, so it holds the
        /// most recent failure.
        /// </summary>
        private uint m_lastError;

        /// <summary>
        /// The export fields are copies taken at StartExport, so a later SelectDrive or
        /// DestroyDetector does not change the burner or drive of an export already running.
        /// </summary>
        private DiscImageMaker m_imageMaker;
        private IDiscExportCallbackRef m_exportCallback;
        private Burner m_exportBurner;
        private BurnerDrive m_exportDrive;
        private bool m_eraseDisc;
        /// <summary>
        /// Volatile because CancelExport writes it on the caller's thread while the export
        /// callbacks read it on other threads.
        /// </summary>
        private volatile bool m_exportCancelled;

        public DiscExport(IProjectManager projectManager)
        {
            m_projectManager = projectManager;
        }

        #region authoring server

        public bool CreateAuthoringServer2(LangType langType)
        {
            m_langType = langType;
            // Only the first call makes the proxy, with the catalogue path beside the program.
            // Later calls keep it and only record the language.
            if (m_authoringServer == null)
            {
                m_authoringServer = new AuthoringServerProxy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CATALOG_FILE));
            }
            return true;
        }

        public AuthoringServerResult CheckAuthoringServerStatus()
        {
            uint usableThemes = 0;
            if (m_authoringServer == null)
            {
                // With no proxy this reports ASR_ERR_NOT_ENOUGH_MEMORY. Otherwise the server's
                // result is returned, and the theme count it fills is not passed on.
                return AuthoringServerResult.ASR_ERR_NOT_ENOUGH_MEMORY;
            }
            return m_authoringServer.GetUsableThemes(ref usableThemes);
        }

        public IAuthoringServerProxy GetAuthoringServerInterface()
        {
            return m_authoringServer;
        }

        public void Destroy()
        {
            // The export is cancelled first so reports from a running image maker stop reaching
            // the caller before the proxy is dropped.
            CancelExport();
            m_authoringServer = null;
        }

        /// <summary>
        /// Readies the running server for a disc type; the callback hears of the end on another
        /// thread. Without a running server nothing starts.
        /// </summary>
        public AuthoringServerResult Initialize(DiscType discType, ref string reserved, uint option, IInitializeCallbackRef callback)
        {
            if (m_authoringServer == null)
            {
                m_lastError = (uint)AuthoringServerResult.InitializeFailed;
                return AuthoringServerResult.InitializeFailed;
            }
            if (callback != null)
            {
                // Queued on a pool thread, so Initialize returns ASR_OK before AuthoringCompleted
                // runs.
                ThreadPool.QueueUserWorkItem(state => callback.AuthoringCompleted());
            }
            return AuthoringServerResult.ASR_OK;
        }

        private string GetWorkFolder()
        {
            string workFolder = m_authoringServer != null ? m_authoringServer.GetWorkFolder() : null;
            if (string.IsNullOrEmpty(workFolder))
            {
                // Used when there is no proxy or it names no folder. CreateDirectory does nothing
                // if the folder exists, so every caller gets a folder that exists.
                workFolder = Path.Combine(Path.GetTempPath(), WORK_FOLDER);
            }
            Directory.CreateDirectory(workFolder);
            return workFolder;
        }

        #endregion

        #region drives and the disc in them

        public void CreateDetector()
        {
            if (m_burner == null)
            {
                m_burner = new Burner(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, BURNER_FILE));
            }
        }

        public void DestroyDetector()
        {
            if (m_burner != null)
            {
                // Watching is stopped before the burner is dropped. The selected drive came from
                // this burner's FindDrive, so it is cleared with it.
                m_burner.StopWatching();
            }
            m_burner = null;
            m_selectedDrive = null;
        }

        public void AttachDeviceDetectCallback(IDeviceDetectCallbackRef callback)
        {
            // Locked because OnDiscChanged copies the list under the same lock. Null and repeated
            // callbacks are ignored, so each listener hears an event once.
            lock (m_detectCallbacks)
            {
                if (callback != null && !m_detectCallbacks.Contains(callback))
                {
                    m_detectCallbacks.Add(callback);
                }
            }
        }

        public void DetachDeviceDetectCallback(IDeviceDetectCallbackRef callback)
        {
            lock (m_detectCallbacks)
            {
                m_detectCallbacks.Remove(callback);
            }
        }

        public void StartDiscWatcher()
        {
            if (m_burner != null)
            {
                m_burner.StartWatching(OnDiscChanged);
            }
        }

        public void StopDiscWatcher()
        {
            if (m_burner != null)
            {
                m_burner.StopWatching();
            }
        }

        private void OnDiscChanged(sbyte drive, bool inserted)
        {
            IDeviceDetectCallbackRef[] callbacks;
            lock (m_detectCallbacks)
            {
                // The list is copied under the lock and the listeners are called outside it, so a
                // listener can attach or detach during a call without changing the list being
                // walked.
                callbacks = m_detectCallbacks.ToArray();
            }
            foreach (IDeviceDetectCallbackRef callback in callbacks)
            {
                if (inserted)
                {
                    callback.DiskInsert(drive);
                }
                else
                {
                    callback.DiskEject(drive);
                }
            }
        }

        public AuthoringServerResult GetDriverList(ArrayList driverList)
        {
            if (m_burner == null)
            {
                m_lastError = (uint)AuthoringServerResult.InitializeFailed;
                return AuthoringServerResult.InitializeFailed;
            }
            // Appends to the caller's list without clearing it: one DriverInfo per burner drive,
            // with its letter and display name.
            foreach (BurnerDrive drive in m_burner.Drives)
            {
                DriverInfo info = new DriverInfo();
                info.drive = drive.Letter;
                info.dispName = drive.Name;
                driverList.Add(info);
            }
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult SelectDrive(sbyte drive)
        {
            // Null when there is no burner or the letter is unknown; both report ERROR_OFFLINE,
            // and the earlier selection stays.
            BurnerDrive burnerDrive = m_burner != null ? m_burner.FindDrive(drive) : null;
            if (burnerDrive == null)
            {
                m_lastError = (uint)AuthoringServerResult.ERROR_OFFLINE;
                return AuthoringServerResult.ERROR_OFFLINE;
            }
            m_selectedDrive = burnerDrive;
            return AuthoringServerResult.ASR_OK;
        }

        /// <summary>Whether a disc is in the drive whose name begins with the root given ("E:\").</summary>
        public bool DiscCheck(string rootPath)
        {
            if (m_burner == null || string.IsNullOrEmpty(rootPath) || rootPath.Length < 2)
            {
                return false;
            }
            // "E:\" gives "E:". The first drive whose display name begins with it, ignoring case,
            // is checked for a disc.
            string letter = rootPath.Substring(0, 2);
            BurnerDrive drive = m_burner.Drives.FirstOrDefault(d => d.Name != null && d.Name.StartsWith(letter, StringComparison.OrdinalIgnoreCase));
            return m_burner.HasDisc(drive);
        }

        public void Eject()
        {
            if (m_burner != null)
            {
                m_burner.Eject(m_selectedDrive);
            }
        }

        /// <summary>The disc of the chosen drive is read on another thread; the callback hears of the end.</summary>
        public void UpdateMediaInformationAsync(IMediaInfoCallbackRef callback)
        {
            // The selection is read before queueing, so the pool thread reports on the drive
            // chosen at call time even if SelectDrive runs meanwhile.
            BurnerDrive drive = m_selectedDrive;
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (drive == null)
                {
                    callback.MediaInfoFailed(AuthoringServerResult.ERROR_OFFLINE);
                }
                else
                {
                    callback.MediaInfoCompleted();
                }
            });
        }

        public AuthoringServerResult GetMediaType(out MediaType mediaType)
        {
            mediaType = MediaType.MEDIA_NONE;
            if (m_selectedDrive == null)
            {
                return AuthoringServerResult.ERROR_OFFLINE;
            }
            // MEDIA_NONE stays when the drive holds no disc.
            if (m_burner.HasDisc(m_selectedDrive))
            {
                mediaType = m_selectedDrive.MediaType;
            }
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetMediaStatus(out MediaStatus mediaStatus, out uint mediaId)
        {
            mediaStatus = MediaStatus.MEDIA_NOTREADY;
            // mediaId is only ever set to 0 here.
            mediaId = 0;
            if (m_selectedDrive == null)
            {
                return AuthoringServerResult.ERROR_OFFLINE;
            }
            mediaStatus = m_burner.GetStatus(m_selectedDrive);
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetMediaMaxCapacity(out ulong capacity)
        {
            capacity = 0;
            if (m_selectedDrive == null)
            {
                return AuthoringServerResult.ERROR_OFFLINE;
            }
            capacity = m_selectedDrive.Capacity;
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetMediaUsedSpace(out ulong usedSpace)
        {
            usedSpace = 0;
            if (m_selectedDrive == null)
            {
                return AuthoringServerResult.ERROR_OFFLINE;
            }
            usedSpace = m_burner.GetUsedSpace(m_selectedDrive);
            return AuthoringServerResult.ASR_OK;
        }

        #endregion

        #region export

        /// <summary>
        /// The export definition of the project as it stands, or null when it cannot be written
        /// (no project, or a disc format with no export).
        /// </summary>
        private string MakeExportDefinition()
        {
            if (m_projectManager == null)
            {
                return null;
            }
            ProjectConverter converter = new ProjectConverter();
            converter.SetProjectData(m_projectManager.GetProjectData());
            string filePath = null;
            // A failed write or an empty path gives null, which CheckDiskSpace and StartExport
            // both report as ERROR_FILE.
            if (!converter.MakeExporterFile(ref filePath) || string.IsNullOrEmpty(filePath))
            {
                return null;
            }
            return filePath;
        }

        /// <summary>
        /// The disc image is made in the server's work folder: the local drive of that folder must
        /// hold the files that the export definition names. A drive short of room is kept with the
        /// space missing on it (in KB, rounded up) for GetErrorDriveInfo.
        /// </summary>
        public DiscExportResult CheckDiskSpace(uint reserved)
        {
            // Cleared first so GetErrorDriveCount reflects this check alone.
            m_errorDrives.Clear();
            try
            {
                string definition = MakeExportDefinition();
                if (definition == null)
                {
                    m_lastError = (uint)AuthoringServerResult.ERROR_FILE;
                    return DiscExportResult.DISC_EXPORT_FAIL_SDK;
                }
                // Required bytes are the definition's size plus the sizes of the files it names
                // that exist; a named file that is missing adds nothing.
                ulong required = (ulong)new FileInfo(definition).Length;
                foreach (string file in DiscImageMaker.GetNamedFiles(definition))
                {
                    if (File.Exists(file))
                    {
                        required += (ulong)new FileInfo(file).Length;
                    }
                }
                string workFolder = GetWorkFolder();
                // The root of the work folder's full path, e.g. "C:\" for
                // "C:\Temp\AuthoringServer", is the drive checked.
                DriveInfo workDrive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(workFolder)));
                ulong free = (ulong)workDrive.AvailableFreeSpace;
                if (free < required)
                {
                    DiskSpaceCheckErrorInfo errorInfo = new DiskSpaceCheckErrorInfo();
                    errorInfo.drive = workDrive.Name;
                    errorInfo.driveType = DRIVE_TYPE.DRIVE_LOCAL;
                    // Rounds up: required 10,000,000 and free 9,000,000 leave 1,000,000 bytes
                    // missing, and (1,000,000 + 1023) / 1024 gives 977 KB.
                    errorInfo.requiredDiskSpace = (uint)((required - free + KB - 1) / KB);
                    m_errorDrives.Add(errorInfo);
                    return DiscExportResult.DISC_EXPORT_LOCAL_NOSPACE;
                }
                return DiscExportResult.DISC_EXPORT_SUCCESS;
            }
            catch (IOException)
            {
                m_lastError = (uint)AuthoringServerResult.ERROR_FILE;
                return DiscExportResult.DISC_EXPORT_FAIL_SYS;
            }
            catch (UnauthorizedAccessException)
            {
                m_lastError = (uint)AuthoringServerResult.ERROR_FILE;
                return DiscExportResult.DISC_EXPORT_FAIL_SYS;
            }
        }

        public int GetErrorDriveCount()
        {
            return m_errorDrives.Count;
        }

        public void GetErrorDriveInfo(int index, DiskSpaceCheckErrorInfo errorInfo)
        {
            // index must be below GetErrorDriveCount. The fields are copied into the caller's
            // object rather than handing out the stored one.
            DiskSpaceCheckErrorInfo found = m_errorDrives[index];
            errorInfo.drive = found.drive;
            errorInfo.driveType = found.driveType;
            errorInfo.requiredDiskSpace = found.requiredDiskSpace;
        }

        public uint GetLastError()
        {
            return m_lastError;
        }

        /// <summary>
        /// Starts the export of the project to the disc in the chosen drive (emptied first when
        /// eraseDisc is set); the callback hears how it goes, on other threads. No running server,
        /// a project whose definition cannot be written, no chosen drive, or a definition that the
        /// server refuses (a file it names is missing) fails at once, with the reason in
        /// GetLastError.
        /// </summary>
        public DiscExportResult ExportDisc(bool eraseDisc, IDiscExportCallbackRef callback)
        {
            // A null definition is not checked here; StartExport rejects it with ERROR_FILE.
            return StartExport(MakeExportDefinition(), eraseDisc, callback);
        }

        /// <summary>
        /// Starts the BD-J update of the disc in the chosen drive (ProjectConverter's update
        /// definition, added to what the disc holds), as ExportDisc does.
        /// </summary>
        public DiscExportResult UpdateBDJDisc(IDiscExportCallbackRef callback)
        {
            string definition = null;
            if (m_projectManager != null)
            {
                ProjectConverter converter = new ProjectConverter();
                converter.SetProjectData(m_projectManager.GetProjectData());
                // A failed update file becomes null, which StartExport reports as ERROR_FILE. The
                // erase flag is false, so the disc keeps what it holds.
                if (!converter.MakeUpdateFile(ref definition))
                {
                    definition = null;
                }
            }
            return StartExport(definition, false, callback);
        }

        private DiscExportResult StartExport(string definition, bool eraseDisc, IDiscExportCallbackRef callback)
        {
            // Checked in order: server, definition, then burner and drive. The first that fails
            // sets m_lastError and ends the call.
            if (m_authoringServer == null)
            {
                m_lastError = (uint)AuthoringServerResult.InitializeFailed;
                return DiscExportResult.DISC_EXPORT_FAIL_SDK;
            }
            if (string.IsNullOrEmpty(definition))
            {
                m_lastError = (uint)AuthoringServerResult.ERROR_FILE;
                return DiscExportResult.DISC_EXPORT_FAIL_SDK;
            }
            if (m_burner == null || m_selectedDrive == null)
            {
                m_lastError = (uint)AuthoringServerResult.ERROR_OFFLINE;
                return DiscExportResult.DISC_EXPORT_FAIL_SDK;
            }
            // The export fields are set before Start because the maker's callbacks read them and
            // may arrive as soon as it starts.
            m_exportCallback = callback;
            m_exportBurner = m_burner;
            m_exportDrive = m_selectedDrive;
            m_eraseDisc = eraseDisc;
            // Reset so a cancel from an earlier export does not silence this one.
            m_exportCancelled = false;
            m_imageMaker = new DiscImageMaker(GetWorkFolder());
            AuthoringServerResult result = m_imageMaker.Start(definition, this);
            if (result != AuthoringServerResult.ASR_OK)
            {
                // Dropped so a later CancelExport does not reach a maker that did not start. The
                // server's own code becomes the last error.
                m_imageMaker = null;
                m_lastError = (uint)result;
                return DiscExportResult.DISC_EXPORT_FAIL_SDK;
            }
            return DiscExportResult.DISC_EXPORT_SUCCESS;
        }

        public void CancelExport()
        {
            // The flag is set before the maker is cancelled, so reports arriving while Cancel runs
            // are already dropped.
            m_exportCancelled = true;
            if (m_imageMaker != null)
            {
                m_imageMaker.Cancel();
            }
        }

        void IExportCallbackRef.ExportProgress(ExportPhase phase, uint percent, uint totalPercent)
        {
            // The phase is passed as its numeric value, the state the callback takes.
            if (!m_exportCancelled)
            {
                m_exportCallback.FileConvertProgress((uint)phase, percent, totalPercent);
            }
        }

        void IExportCallbackRef.ExportCompleted(string imageFolder)
        {
            if (m_exportCancelled)
            {
                return;
            }
            // Announces the write stage at 0%. Write runs on this callback's thread and returns
            // only when done; its progress reports the same percent for step and total.
            m_exportCallback.DiscWriteProgress(0, 0);
            AuthoringServerResult result;
            try
            {
                result = m_exportBurner.Write(m_exportDrive, imageFolder, m_eraseDisc,
                    percent => m_exportCallback.DiscWriteProgress(percent, percent));
            }
            catch (IOException)
            {
                result = AuthoringServerResult.ERROR_FILE;
            }
            catch (UnauthorizedAccessException)
            {
                result = AuthoringServerResult.ERROR_FILE;
            }
            // Success tells the caller the export is complete. Otherwise the code is kept for
            // GetLastError, and the caller sees FAIL_SDK.
            if (result == AuthoringServerResult.ASR_OK)
            {
                m_exportCallback.ExportCompleted();
            }
            else
            {
                m_lastError = (uint)result;
                m_exportCallback.ExportFailed(DiscExportResult.DISC_EXPORT_FAIL_SDK);
            }
        }

        void IExportCallbackRef.ExportFailed(AuthoringServerResult result)
        {
            // The code is recorded even after a cancel; only the caller's notification is
            // suppressed.
            m_lastError = (uint)result;
            if (!m_exportCancelled)
            {
                m_exportCallback.ExportFailed(DiscExportResult.DISC_EXPORT_FAIL_SDK);
            }
        }

        #endregion
    }
}
