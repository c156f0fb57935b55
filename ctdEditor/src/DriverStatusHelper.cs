/*
 * Singleton that finds a disc drive, watches it for disc insert and eject, reads the disc's media
 * type and status, and reports each step to subscribers of OnDiscInserted on the dispatcher
 * thread. Initialize stores the IDiscExport and creates its detector. StartWatching attaches this
 * object as the device callback and either initializes the authoring server, which answers through
 * AuthoringCompleted or AuthoringFailed, or restarts drive selection at once. Selection runs on a
 * worker thread; it picks a drive and, if a disc is present, starts an asynchronous media update
 * whose result a second thread polls for. The flags for disc presence and update completion are
 * shared between the callbacks, the worker threads and the public calls.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Threading;
using ASProxy;
using Bravenia.Logic;
using Bravenia.Utility;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.DiscExportor;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    class DriverStatusHelper : DispatcherObject, IMediaInfoCallbackRef, IDeviceDetectCallbackRef, IInitializeCallbackRef ,IDisposable
    {
        /// <summary>
        /// Poll interval in milliseconds used by ReadDiscTypeInfo while it waits for the media
        /// update to finish.
        /// </summary>
        const int WAIT_TIME = 100;
        /// <summary>
        /// Interval in milliseconds given to the error-check timer; once started, the timer fires
        /// after 3 seconds.
        /// </summary>
        const int WAIT_FOR_START_WATCH_DRIVE_TIME_VAL = 3000;
        /// <summary>
        /// Registry value name holding the stored drive; both TestifyIfFirstSetup and
        /// GetLastUsedDriverItem read it.
        /// </summary>
        const string DRIVER_TYPE_REGIST_KEYWORD_DRIVE = "Drive";

        //callback
        private DiscInsertEventHandler m_handle;

        /// <summary>
        /// Created lazily by Instance; the constructor is private, so all callers share this
        /// object.
        /// </summary>
        static DriverStatusHelper m_instance = null;
        static object m_instanceLocker = new object();

        private string m_driverLastUsed;
        private string m_driverNameLastUsed;

        /// <summary>
        /// Set by DiscCheck in drive selection or by DiskInsert, and cleared by EjectDriver and
        /// DiskEject; CheckDiscIsSuitable stays silent while it is false.
        /// </summary>
        private bool m_hasDiscInDrive = false;
        /// <summary>
        /// Written by MediaInfoCompleted, MediaInfoFailed and the catch in WatchingDiscInfo, and
        /// polled by ReadDiscTypeInfo on another thread.
        /// </summary>
        private bool m_updateMediaInfoCompleted;
        private bool m_updateMediaInfoSucceed;
        /// <summary>
        /// Auto-reset event: DiskEject sets it and EjectDriver waits on it, so an eject call can
        /// block until the watcher reports the eject.
        /// </summary>
        private AutoResetEvent m_waitForEjectHandler = new AutoResetEvent(false);

        private MediaType m_currentDiscType = MediaType.MEDIA_NONE;
        private MediaStatus m_currentDiscStatus = MediaStatus.MEDIA_NOTREADY;
        //DiscExport.  
        private IDiscExport m_discExportInterface;
        //check if the author server error first
        private DispatcherTimer m_checkAuthorSeverTimer = new DispatcherTimer();
        private Thread m_getDiscInfoThread;
        private Thread m_selectDriverThead;
        /// <summary>
        /// Set by StopWatching so a ReadDiscTypeInfo loop still waiting on the update exits without
        /// notifying.
        /// </summary>
        private bool m_stoppedFlag = false;

        IDiscEditorManager m_discEditor;
        RegistryEditor m_registerEditor;
        private ArrayList driverList = null;

        /// <summary>
        /// Prevents a second UpdateMediaInformationAsync call while one is outstanding; only the
        /// two media-info callbacks move it back to Completed.
        /// </summary>
        private UpdateMediaInfoStatus m_currentStatus = UpdateMediaInfoStatus.Unknown;

        #region ctor && Initialize

        private DriverStatusHelper()
        {
            m_registerEditor = new RegistryEditor();
        }

        /// <summary>
        /// Runs its body once until Dispose clears IsInitialized. Exceptions are swallowed but
        /// IsInitialized is still set, so a failed call is not retried by later calls.
        /// </summary>
        public void Initialize(IDiscExport discExport)
        {

            lock (m_instanceLocker)
            {
                if (!this.IsInitialized)
                {
                    try
                    {
                        m_discExportInterface = discExport;
                        // The disc editor is used only to fetch the last error code pair when an
                        // operation fails.
                        m_discEditor = TemujinEntrance.GetTJApp().GetDiscEditorInterface();

                        if (m_discExportInterface != null)
                        {
                            m_discExportInterface.CreateDetector();
                        }
                    }
                    catch
                    {
                    }

                    this.IsInitialized = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Asks the export to eject, then clears the presence and completion flags so a later
        /// ReadDiscTypeInfo waits for a fresh update.
        /// </summary>
        public void EjectDriver()
        {
            if (m_discExportInterface != null)
            {
                m_discExportInterface.Eject();
                // Waits only when a disc was known to be present, since only then is a DiskEject
                // callback expected; the wait gives up after 10000 ms.
                if (m_hasDiscInDrive  //from watching
                    && m_waitForEjectHandler!=null)
                {
                    m_waitForEjectHandler.Reset();
                    m_waitForEjectHandler.WaitOne(10000);
                }
                m_hasDiscInDrive = false;
                this.m_updateMediaInfoCompleted = false;
            }
        }

        /// <summary>
        /// Attaches this object before starting the watcher so the first insert or eject reaches
        /// DiskInsert or DiskEject; then clears the stop flag and starts the authoring server path.
        /// </summary>
        public void StartWatching()
        {
            if (m_discExportInterface != null)
            {
                m_discExportInterface.AttachDeviceDetectCallback(this);
                m_discExportInterface.StartDiscWatcher();
            }
            
            m_stoppedFlag = false;

            //deal with the update error 
            this.InitializeAutoringServer();
            
        }

        /// <summary>
        /// Stops and detaches the watcher, stops the error timer and unhooks its handler, and sets
        /// the stop flag that ends a pending ReadDiscTypeInfo loop.
        /// </summary>
        public void StopWatching()
        {
            if (m_discExportInterface != null)
            {
                //detach
                m_discExportInterface.StopDiscWatcher();
                m_discExportInterface.DetachDeviceDetectCallback(this);

                //clean the time when the UI is removed
                m_checkAuthorSeverTimer.Stop();
                m_checkAuthorSeverTimer.Tick -= OnCheckErrorTimer;
                             
            }

            m_stoppedFlag = true;
        }

        #region IDeviceDetectCallbackRef Members

        /// <summary>
        /// Explicit interface members just forward to the public DiskInsert and DiskEject below.
        /// </summary>
        void IDeviceDetectCallbackRef.DiskInsert(sbyte d)
        {
            this.DiskInsert(d);
        }

        void IDeviceDetectCallbackRef.DiskEject(sbyte d)
        {
            this.DiskEject(d);
        }

        #endregion

        #region IInitializeCallbackRef Members

        /// <summary>
        /// Callback from the export's Initialize call. It reports success, then runs drive
        /// selection on a new thread so the callback returns at once, and sets up the error timer.
        /// </summary>
        public void AuthoringCompleted()
        {
            this.NotifyDiscInfoInDriver(DriverDiscInfo.InitializeDetectorSucceed);
            
            m_selectDriverThead = new Thread(new ThreadStart(this.SelectDriverTheadPro));
            m_selectDriverThead.Start();

            m_checkAuthorSeverTimer.Interval = TimeSpan.FromMilliseconds(WAIT_FOR_START_WATCH_DRIVE_TIME_VAL);
            m_checkAuthorSeverTimer.Tick += OnCheckErrorTimer;

        }

        /// <summary>
        /// A failed server start is reported as a detector failure; no drive selection follows.
        /// </summary>
        public void AuthoringFailed(AuthoringServerResult result)
        {
            // update Driver Failed
            this.NotifyDiscInfoInDriver(DriverDiscInfo.InitializeDetectorFailed);
        }

        #endregion

        #region Private Function

        /// <summary> 
        /// Get the media info for driver
        /// </summary>
        private void WatchingDiscInfo()
        {
            // Subscribers learn of the insert before the media update starts.
            NotifyDiscInfoInDriver(DriverDiscInfo.DiscInsert);
            try
            {
                m_updateMediaInfoCompleted = false;

                // It's essential to determine m_discExport first, then call from the watching thread
                if (m_discExportInterface != null)
                {
                    // The watcher is stopped and this object detached during the update; in the
                    // shown code only StartWatching attaches it again.
                    m_discExportInterface.StopDiscWatcher();
                    m_discExportInterface.DetachDeviceDetectCallback(this);

                    // Only one update runs at a time: Updating is set here (before the call,
                    // whose answer may come before it returns), and only MediaInfoCompleted or
                    // MediaInfoFailed set it back to Completed.
                    if (m_currentStatus == UpdateMediaInfoStatus.Unknown
                        || m_currentStatus == UpdateMediaInfoStatus.Completed)
                    {
                        m_currentStatus = UpdateMediaInfoStatus.Updating;
                        // Passing this makes the export answer through MediaInfoCompleted or
                        // MediaInfoFailed, which release the polling in ReadDiscTypeInfo.
                        m_discExportInterface.UpdateMediaInformationAsync(this);
                    }
                }
            }
            catch
            {
                // Marking the update as finished and failed keeps ReadDiscTypeInfo from polling
                // forever after an exception here.
                this.m_updateMediaInfoCompleted = true;
                this.m_updateMediaInfoSucceed = false;
            }

            // A reader thread from an earlier insert is aborted first, so only one
            // ReadDiscTypeInfo runs at a time.
            if (m_getDiscInfoThread != null)
            {
                m_getDiscInfoThread.Abort();
                m_getDiscInfoThread = null;
            }
            m_getDiscInfoThread = new Thread(new ThreadStart(this.ReadDiscTypeInfo));
            m_getDiscInfoThread.Start();
        }

        /// <summary>
        /// Worker-thread body: lists the drives, selects one, reports its name, and checks whether
        /// it holds a disc. Any failure is reported as Error with the editor's last error codes.
        /// </summary>
        private void SelectDriverTheadPro()
        {
            AuthoringServerResult result = AuthoringServerResult.GENERIC_UNKNOWN;

            // The same list object is reused across runs and cleared before refilling.
            if (this.driverList == null)
            {
                this.driverList = new ArrayList();
            }
            else
            {
                this.driverList.Clear();
            }

            AuthoringServerResult listResult = this.m_discExportInterface.GetDriverList(this.driverList);

            if (listResult != AuthoringServerResult.SUCCEEDED)
            {
                int errorSrc = 0;
                int errorType = 0;
                this.m_discEditor.GetLastError(ref errorSrc, ref errorType);
                this.NotifyDiscInfoInDriver(DriverDiscInfo.Error, errorSrc, errorType);
                return;
            }

            if (this.driverList.Count < 1)
            {
                this.NotifyDiscInfoInDriver(DriverDiscInfo.NoDriver);
                return;
            }

            // Despite its name, the test is true when the registry holds a stored drive. When none
            // is stored, the loop selects only the first listed drive, because it breaks after the
            // first pass.
            bool bIsFirstFlag = this.TestifyIfFirstSetup();
            if (!bIsFirstFlag)
            {
                for (int i = 0; i < this.driverList.Count; i++)
                {
                    result = m_discExportInterface.SelectDrive(((DriverInfo)this.driverList[i]).drive);
                    this.DriverNameLastUsed = ((DriverInfo)this.driverList[i]).dispName;
                    break;
                }
            }
            else
            {
                for (int i = 0; i < this.driverList.Count; i++)
                {
                    // The stored value is parsed as a number and matched to each drive's code;
                    // with a stored "3", only the entry whose drive is 3 is selected. If none
                    // matches, result stays GENERIC_UNKNOWN and an error is reported.
                    if (Convert.ToSByte(this.DriverLastUsed) == ((DriverInfo)this.driverList[i]).drive)
                    {
                        //Store for check eject status
                        this.DriverNameLastUsed = ((DriverInfo)this.driverList[i]).dispName;
                        if (string.IsNullOrEmpty(this.DriverLastUsed)) break;
                        result = m_discExportInterface.SelectDrive(Convert.ToSByte(this.DriverLastUsed));
                        break;
                    }
                }
            }
            // The drive name is reported whether or not selection succeeded.
            this.NotifyDiscInfoInDriver(DriverDiscInfo.UpdateDriverName);

            if (result == AuthoringServerResult.SUCCEEDED)
            {				
                // Builds a root path from the first two characters of the display name; a name
                // starting "E:" gives "E:\". The name must therefore have at least two characters.
                string strDriveName = this.DriverNameLastUsed.Substring(0, 2) + "\\";
                m_hasDiscInDrive = m_discExportInterface.DiscCheck(strDriveName);
				if (m_hasDiscInDrive) {
                    this.WatchingDiscInfo();	
				} else {
                    this.NotifyDiscInfoInDriver(DriverDiscInfo.GetDriverName);
				}     
            }
            else
            {
                int errorSrc = 0;
                int errorType = 0;
                this.m_discEditor.GetLastError(ref errorSrc, ref errorType);
                this.NotifyDiscInfoInDriver(DriverDiscInfo.Error, errorSrc, errorType);
            }
        }

        /// <summary>
        /// Returns true only when the registry value can be read and is non-empty; a read that
        /// throws counts as no stored drive.
        /// </summary>
        private bool TestifyIfFirstSetup()
        {
            bool bFlag = false;
            string tempSetterString = string.Empty;

            try
            {
                tempSetterString = (m_registerEditor.ReadValue(PelvovanProject.TJECT, TemujinModule.MAIN_UI, DRIVER_TYPE_REGIST_KEYWORD_DRIVE));
            }
            catch
            {
                tempSetterString = null;
            }

            if (!string.IsNullOrEmpty(tempSetterString))
            {
                bFlag = true;
            }
            else
            {
                bFlag = false;
            }

            return bFlag;

        }

        /// <summary>
        /// Analy the mediainfo
        /// </summary>
        private void ReadDiscTypeInfo()
        {
            try
            {
                // Polls every WAIT_TIME ms until a media-info callback or the catch in
                // WatchingDiscInfo marks the update finished, and leaves without notifying once
                // StopWatching has run.
                while (!this.m_updateMediaInfoCompleted)
                {
                    if (m_stoppedFlag)
                    {
                        return;
                    }
                    Thread.Sleep(WAIT_TIME);
                }

                this.NotifyDiscInfoInDriver(DriverDiscInfo.GetDriverName);

                // If the disc was ejected while waiting, nothing is read and suitability is not
                // reported.
                if (!m_hasDiscInDrive)
                {
                    return;
                }

                if (this.m_updateMediaInfoSucceed)
                {
                    AuthoringServerResult nResult = AuthoringServerResult.GENERIC_UNKNOWN;
                    uint pulPercent = 0;

                    if (m_discExportInterface != null)
                    {
                        nResult = this.m_discExportInterface.GetMediaType(out m_currentDiscType);
                        if (nResult != AuthoringServerResult.SUCCEEDED)
                        {   // Can't get media info, change to not match
                            // A failed type query falls back to MEDIA_NONE, which
                            // CheckDiscIsSuitable reports as not suitable.
                            this.m_currentDiscType = MediaType.MEDIA_NONE;
                        }

                        nResult = this.m_discExportInterface.GetMediaStatus(out m_currentDiscStatus, out pulPercent);
                        if (nResult != AuthoringServerResult.SUCCEEDED)
                        {// Can't get media info, change to not match
                            // Likewise, a failed status query becomes MEDIA_NOTREADY.
                            this.m_currentDiscStatus = MediaStatus.MEDIA_NOTREADY;
                        }
                    }
                }
                else
                {
                    this.m_currentDiscStatus = MediaStatus.MEDIA_NOTREADY;
                    this.m_currentDiscType = MediaType.MEDIA_NONE;
                }

                this.CheckDiscIsSuitable();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Reached when WatchingDiscInfo aborts this thread for a newer insert; the state
                // is reset without notifying, leaving the newer thread to report.
                this.m_currentDiscStatus = MediaStatus.MEDIA_NOTREADY;
                this.m_currentDiscType = MediaType.MEDIA_NONE;
            }
            catch (System.Exception)
            {
                // Other errors reset the state and still report, so subscribers get a not-suitable
                // answer rather than none.
                this.m_currentDiscStatus = MediaStatus.MEDIA_NOTREADY;
                this.m_currentDiscType = MediaType.MEDIA_NONE;
                this.CheckDiscIsSuitable();
            }
        }

        /// <summary>
        /// Reads the stored drive from the registry; a read that throws leaves null, so the
        /// DriverLastUsed getter tries again on its next call.
        /// </summary>
        private void GetLastUsedDriverItem(ref string driverLastUsed)
        {
            try
            {
                driverLastUsed = (string)(m_registerEditor.
                ReadValue(PelvovanProject.TJECT, TemujinModule.MAIN_UI, DRIVER_TYPE_REGIST_KEYWORD_DRIVE));
            }
            catch
            {
                driverLastUsed = null;
            }
            
        }

        /// <summary>
        /// Reports only while a disc is present. A disc is suitable only when its type is BD_SRM or
        /// BD_SRM_POW and its status is EMPTY or APPENDABLE; MEDIA_NONE, for example, gives
        /// DiscIsNotSuitable.
        /// </summary>
        private void CheckDiscIsSuitable()
        {
            try
            {
                if (m_hasDiscInDrive)
                {
                    if (m_currentDiscType == MediaType.MEDIA_BD_SRM
                        || m_currentDiscType == MediaType.MEDIA_BD_SRM_POW)
                    {
                        if (m_currentDiscStatus == MediaStatus.MEDIA_EMPTY
                            || m_currentDiscStatus == MediaStatus.MEDIA_APPENDABLE)
                        {
                            NotifyDiscInfoInDriver(DriverDiscInfo.DiscIsSuitable);
                        }
                        else
                        {
                            NotifyDiscInfoInDriver(DriverDiscInfo.DiscIsNotSuitable);
                        }
                    }
                    else
                    {
                        NotifyDiscInfoInDriver(DriverDiscInfo.DiscIsNotSuitable);
                    }
                }
            }
            catch (System.Exception)
            {
                NotifyDiscInfoInDriver(DriverDiscInfo.Unknown);
            }
        }

        /// <summary>
        /// Posts the notification to this object's dispatcher at ApplicationIdle priority, so
        /// handlers run on the dispatcher thread even when called from worker threads or export
        /// callbacks.
        /// </summary>
        private void NotifyDiscInfoInDriver(DriverDiscInfo info,int iErrorSource,int iErrorType)
        {

            if (m_handle != null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new ThreadStart
                (
                    delegate
                    {
                        // The constructor's Unknown value is replaced by the real info on the next
                        // lines; the error pair carries the codes from GetLastError.
                        DiscInsertEventArgs args = new DiscInsertEventArgs(DriverDiscInfo.Unknown);
                        args.ErrorSource = iErrorSource;
                        args.ErrorType = iErrorType;
                        args.Info = info;
                        // Checked again inside the delegate because a handler may be removed
                        // between posting and running.
                        if (m_handle != null)
                        {
                            m_handle(this, args);
                        }
                    }
                ));
            }
        }

        private void NotifyDiscInfoInDriver(DriverDiscInfo info)
        {

            if (m_handle != null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new ThreadStart
                (
                    delegate
                    {
                        DiscInsertEventArgs args = new DiscInsertEventArgs(DriverDiscInfo.Unknown);
                        args.Info = info;
                        if(m_handle != null)
                        {
                            m_handle(this, args);
                        }
                    }
                ));
            }
        }

        /// <summary>
        /// On the first call with an export, starts the authoring server, whose answer comes later
        /// through AuthoringCompleted or AuthoringFailed. Later calls abort any running selection
        /// thread, wait 500 ms on the caller's thread, then run selection again.
        /// </summary>
        private void InitializeAutoringServer()
        {
            if (this.IsASInitialized)
            {
                //first stop the thread
                if (this.m_selectDriverThead != null)
                {
                    if (m_selectDriverThead.IsAlive)
                        m_selectDriverThead.Abort();
                    m_selectDriverThead = null;
                }

                #region For inprocess of SLOT-IN

                System.Threading.Thread.Sleep(500);

                #endregion
                
                this.NotifyDiscInfoInDriver(DriverDiscInfo.InitializeDetectorSucceed);

                //In thread,because the update may run too long time.
                this.m_selectDriverThead = new Thread(new ThreadStart(this.SelectDriverTheadPro));
                this.m_selectDriverThead.Start();

                m_checkAuthorSeverTimer.Interval = TimeSpan.FromMilliseconds(WAIT_FOR_START_WATCH_DRIVE_TIME_VAL);
                m_checkAuthorSeverTimer.Tick += OnCheckErrorTimer;
            }
            else
            {
                string reserved = string.Empty;

                if (m_discExportInterface != null)
                {
                    // Starts the server for DT_BD25 with an empty reserved string and a zero
                    // argument, naming this object as the initialize callback.
                    m_discExportInterface.Initialize(DiscType.DT_BD25,
                                                ref reserved,//char vector need't initialize
                                                0,
                                                this);

                    // Set only when an export exists, so without one every StartWatching takes
                    // this branch again.
                    this.IsASInitialized = true;
                }
            }
        }

        /// <summary>
        /// Stops the timer first so it fires once, then reports the editor's last error; any
        /// exception is ignored.
        /// </summary>
        private void OnCheckErrorTimer(object sender, EventArgs e)
        {
            try
            {
                this.m_checkAuthorSeverTimer.Stop();
                int errorSrc = 0;
                int errorType = 0;
                this.m_discEditor.GetLastError(ref errorSrc, ref errorType);
                this.NotifyDiscInfoInDriver(DriverDiscInfo.Error, errorSrc, errorType);
            }
            catch
            {
            }
        }

        #endregion

        #region DriverStatusHelper Members

        /// <summary>
        /// Handlers are kept in m_handle, which both Notify overloads read before and after
        /// posting.
        /// </summary>
        public event DiscInsertEventHandler OnDiscInserted
        {
            add { m_handle += value; }
            remove { m_handle -= value; }
        }

        /// <summary>
        /// Creates the instance under the lock on first access. As a DispatcherObject, the instance
        /// is bound to the dispatcher of the thread that makes that first access, and every
        /// notification runs there.
        /// </summary>
        public static DriverStatusHelper Instance
        {
            get
            {

                lock (m_instanceLocker)
                {
                    if (m_instance == null)
                    {
                        lock (m_instanceLocker)
                        {
                            if (m_instance == null)
                            {
                                m_instance = new DriverStatusHelper();
                            }
                        }
                    }
                    return m_instance;
                }
            }
        }

        public bool IsInitialized { get; private set; }
        public bool IsASInitialized { get; private set; } 
        
        /// <summary>
        /// Lazily loaded from the registry; a null result is not cached, so the registry is read
        /// again on the next access.
        /// </summary>
        public string DriverLastUsed
        {
            get
            {
                if (m_driverLastUsed == null)
                {
                    GetLastUsedDriverItem(ref m_driverLastUsed);
                }

                return m_driverLastUsed;
            }
        }

        public string DriverNameLastUsed
        {
            get;
            set;
        }

        #endregion

        #region DeviceDetectCallbackRef Members

        /// <summary>
        /// Marks the update finished and successful and frees the guard, so the next insert can
        /// start a new update; ReadDiscTypeInfo then reads type and status.
        /// </summary>
        public void MediaInfoCompleted()
        {
            this.m_updateMediaInfoCompleted = true;
            this.m_updateMediaInfoSucceed = true;
            m_currentStatus = UpdateMediaInfoStatus.Completed;
            this.NotifyDiscInfoInDriver(DriverDiscInfo.GetDriverName);
        }

        /// <summary>
        /// Marks the update finished but failed, so ReadDiscTypeInfo reports MEDIA_NONE and
        /// MEDIA_NOTREADY.
        /// </summary>
        public void MediaInfoFailed(AuthoringServerResult result)
        {
            this.m_updateMediaInfoCompleted = true;
            this.m_updateMediaInfoSucceed = false;
            m_currentStatus = UpdateMediaInfoStatus.Completed;
            this.NotifyDiscInfoInDriver(DriverDiscInfo.GetDriverName);
        }


        /// <summary>
        /// With a stored drive, only an eject from that drive clears the flags; otherwise any eject
        /// clears presence. The event is set in every case, which ends EjectDriver's wait.
        /// </summary>
        public void DiskEject(sbyte driver)
        {
            bool bIsFirstFlag = this.TestifyIfFirstSetup();
            if (bIsFirstFlag)
            {
                if (driver == Convert.ToSByte(this.DriverLastUsed)) 
                {
                    m_updateMediaInfoCompleted = false;
                    m_hasDiscInDrive = false;
                }
            }
            else
            {
                m_hasDiscInDrive = false;
            }
            if (m_waitForEjectHandler !=null)
            {
                m_waitForEjectHandler.Set();
            }
        }

        /// <summary>
        /// With a stored drive, only an insert into that drive starts the media update; otherwise
        /// any insert does.
        /// </summary>
        public void DiskInsert(sbyte driver)
        {
            bool bIsFirstFlag = this.TestifyIfFirstSetup();

            if (bIsFirstFlag)
            {
                if (driver == Convert.ToSByte(this.DriverLastUsed)) 
                {
                    m_hasDiscInDrive = true;
                    this.WatchingDiscInfo ();
                }
            }
            else
            {
                m_hasDiscInDrive = true;
                this.WatchingDiscInfo();
            }
        }


       

        /// <summary>
        /// Destroys the detector and, if the authoring server was started, destroys it and creates
        /// a new one for the current UI language. Errors are ignored, and both flags are cleared so
        /// Initialize and InitializeAutoringServer take their full paths again.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_discExportInterface != null)
                {
                    m_discExportInterface.DestroyDetector();

                    if (IsASInitialized)
                    {
                        m_discExportInterface.Destroy();
                        m_discExportInterface.CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
                    }
                }
            }
            catch
            {
            }
            this.IsInitialized = false;
            this.IsASInitialized = false;
        }

        #endregion
    }



    /// <summary>
    /// Payload passed to OnDiscInserted handlers; ErrorSource and ErrorType stay 0 except for
    /// notifications sent through the error overload.
    /// </summary>
    class DiscInsertEventArgs
    {
        public DiscInsertEventArgs(DriverDiscInfo info)
        {
            Info = info;
            this.ErrorType = 0;
            this.ErrorSource = 0;
        }

        public DriverDiscInfo Info
        {
            get;
            set;
        }

        public int ErrorSource
        {
            get;
            set;
        }

        public int ErrorType
        {
            get;
            set;
        }
    }


}
