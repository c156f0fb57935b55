/*
 * Runs one file upload and shows its progress. Start builds the upload record from the exported
 * file, blocks screen saver, sleep and shutdown, hooks the upload handler's events and starts the
 * upload with this page as the tracker. Upload events may arrive on other threads, so each handler
 * re-invokes itself on the page's dispatcher before it updates the bound progress value, the
 * percent text and the taskbar bar. A one-second timer copies the latest remaining-time estimate
 * into LeftTime. The end, cancel and error paths each finish in Release, which restores system
 * settings, unhooks the handlers, raises UploadSucceed or UploadError and disposes the page.
 */
namespace Briradex.Export
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Threading;

    using PbApplication;
    using PbControls;
    using PbCore;
    using PbResource;

    using Poolbar.DataSource.WebData;
    using Poolbar.HelperFacade;

    using VMStory;

    /// <summary>
    /// Interaction logic for FileUploadProgressPage.xaml
    /// </summary>
    public partial class FileUploadProgressPage : Page, INotifyPropertyChanged, IUploadTrack, IDisposable
    {
        /// <summary>
        /// Width-to-height ratio above which a file is tagged 16:9 instead of 4:3.
        /// </summary>
        private const double ASPECT_RATIO_BOUNDARIES = 1.4;
        private const double TIMER_INTERVAL_SECONDS = 1.0;

        private const string XML_MAX_FILE_PATH = "\\Sony Corporation\\PMB\\Uploader\\ServiceUploader\\";
        private const string XML_MAX_FILE_EX = "_service.xml";
        private const string XML_SUPPORT_TYPE = "/response/service/methods/method[@name='upload']/content_type[.='mpeg4AVC']";
        private const string XML_MAX_VIDEO_DURATION = "/response/service/methods/method[@name='upload']/max_duration";
        /// <summary>
        /// Set by the first progress reading in trimming mode that is at or below half, or that
        /// comes after that; from then on progress is shown unscaled until OnUploadEnd clears it.
        /// </summary>
        private bool m_bIsTrimProgressFlag = false;

        #region variable
        private string m_strFilePath = string.Empty;
        /// <summary>
        /// Stays -1 until the timer publishes a first estimate; the value is in milliseconds, as
        /// computed in CalculateProgress.
        /// </summary>
        private long m_LeftTime = -1;
        private string m_strTotalPersent = string.Empty;
        /// <summary>
        /// Scale that PassedTime runs against: PassedTime is Current / 10 and the percent is
        /// Current / 1000, so 10000 stands for 100 percent until OnUploadStart replaces it.
        /// </summary>
        private long m_TotalTime = 10000;
        /// <summary>
        /// Latest estimate, kept apart from LeftTime so that the timer, and not every progress
        /// event, decides when the bound value changes.
        /// </summary>
        private long m_leftTimeTemp = -1;
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private UploadHandler m_UploadEvent = null;
        /// <summary>
        /// Created on first access and then reused; Start and Release hook and unhook through this
        /// same instance, and Dispose disposes it.
        /// </summary>
        public UploadHandler UploadEvent
        {
            get
            {
                if (m_UploadEvent == null)
                {
                    m_UploadEvent = new UploadHandler();
                }
                return m_UploadEvent;
            }
        }

        // Track whether Dispose has been called.
        private bool m_disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the managed upload handler is released; once m_disposed is set, a second call to
        /// Dispose() does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    if (m_UploadEvent != null)
                    {
                        m_UploadEvent.Dispose();
                    }

                    m_disposed = true;
                }
            }
        }

        public event OnUploadErrorEventHandler UploadError;
        public event OnUploadSucceedEventHandler UploadSucceed;

        private long m_PassedTime = 0;
        private UploadInfo m_UploadInfo = null;
        private long m_startTime;
        private bool m_bSucceed = false;

        DispatcherTimer m_progressTimer = null;
        private bool m_IsCancelExited = false;
        private bool m_IsErrorExisted = false;
        private IMessageBoxParent m_Parent = null;
        private bool m_IsNeedTrimming = false;
        private Taskbar m_Taskbar;
        private IntPtr taskbarWindowHandle = IntPtr.Zero;

        public FileUploadProgressPage(IMessageBoxParent parent)
        {
            m_Parent = parent;
            InitializeComponent();
        }

        /// <summary>
        /// Adds the file to the current project only to read its metadata, copies name, service,
        /// duration, shot date and aspect into a new UploadInfo, then removes the material again.
        /// </summary>
        void InitUploadInfo()
        {
            Poolbar.DataSource.ProjectData.IMaterial iFile = PbFacadeManager.CreateFacade().AddMaterial(PbProjectMgr.CurrentProject, FileUploadProgressDlg.FilePath);
            if (iFile != null)
            {
                m_UploadInfo = new UploadInfo();
                m_UploadInfo.FileName = iFile.Filename;
                m_UploadInfo.ServiceId = PBEnvironment.ServiceType;
                m_UploadInfo.Duration = iFile.Timelength;
                DateTime basicTime = new DateTime(1899, 12, 30);
                DateTime shotTime = Convert.ToDateTime(iFile.DateTime, CultureInfo.InvariantCulture);
                // Stored as days since the base date, the same count OLE Automation dates use; the
                // time of day becomes the fractional part.
                m_UploadInfo.DateTime = (shotTime - basicTime).TotalDays;
                // Example: 1920x1080 gives about 1.78, so 16:9; 1440x1080 gives 1.33, and a ratio
                // of exactly 1.4 also gives 4:3.
                if (iFile.Aspect > ASPECT_RATIO_BOUNDARIES)
                {
                    m_UploadInfo.AspectX = 16;
                    m_UploadInfo.AspectY = 9;
                }
                else
                {
                    m_UploadInfo.AspectX = 4;
                    m_UploadInfo.AspectY = 3;
                }
            }            
            PbFacadeManager.CreateFacade().RemoveMaterial(PbProjectMgr.CurrentProject, iFile);
        }

        public void Start()
        {
            m_Taskbar = Taskbar.Instance;
            Window parentWindow = m_Parent.WPFWindow;
            // The taskbar button belongs to the top-level window, so the owner chain is followed
            // up to it.
            while (parentWindow.Owner != null)
            {
                parentWindow = parentWindow.Owner;
            }
            taskbarWindowHandle = new System.Windows.Interop.WindowInteropHelper(parentWindow).Handle;
            m_Taskbar.SetProgressState(taskbarWindowHandle, TaskbarButtonProgressState.Normal);

            // Keeps the machine awake and blocks shutdown while the upload runs; Release undoes
            // each of these settings.
            PbProjectMgr.IsFileExporting = true;

            PbFacadeManager.CreateHelperFacde().EnableScreenProtect(false);
            PbFacadeManager.CreateHelperFacde().EnableSleep(false);
            PbFacadeManager.CreateHelperFacde().AttachHandle(WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            PbFacadeManager.CreateHelperFacde().EnableShutDown(false, StringLoader.GlobalStringLoader.GetString("PB_SHUTDOWNBLOCK_MSG_OUTPUT"));

            #region UploadEvent
            // Handlers are attached before UploadFile so that events raised as soon as the upload
            // begins are not lost.
            UploadEvent.OnUploadCanceled += new UploadCancelHandler(UploadEvent_OnUploadCanceled);
            UploadEvent.OnUploadEnd += new UploadEndHandler(UploadEvent_OnUploadEnd);
            UploadEvent.OnUploadError += new UploadErrorHandler(UploadEvent_OnUploadError);
            UploadEvent.OnUploading += new UploadingHandler(UploadEvent_OnUploading);
            UploadEvent.OnUploadStart += new UploadStartHandler(UploadEvent_OnUploadStart);
            #endregion

            try
            {
                // The timer is created here but is started only if UploadFile returns without
                // throwing.
                m_progressTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
                m_progressTimer.Interval = TimeSpan.FromSeconds(TIMER_INTERVAL_SECONDS);
                m_progressTimer.Tick += new EventHandler(m_progressTimer_Tick);

                InitUploadInfo();
                PbFacadeManager.CreateHelperFacde().UploadFile(m_UploadInfo, this);

                if (m_progressTimer != null)
                {
                    m_progressTimer.Start();
                }
            }
            catch
            {
                
                // Any failure while preparing or starting the upload is reported like an upload
                // error, and cleanup runs at once.
                PbMessageBox.ShowCannotUploadInfo(m_Parent);
                m_IsErrorExisted = true;
                Release();
            }

            // Reference point for the elapsed time that the remaining-time estimate divides by
            // PassedTime.
            m_startTime = DateTime.Now.Ticks;
        }

        void UploadEvent_OnUploadStart(object Sender, IUploadEventArgs Param)
        {
            // When called off the UI thread, the handler re-invokes itself there synchronously at
            // Send priority, and the same pattern is used by every upload handler below.
            if (this.Dispatcher.CheckAccess())
            {
                // Total is scaled by 10 to match PassedTime; BNeedTrim picks the progress mapping
                // used in CalculateProgress.
                TotalTime = (long)Param.Total * 10;
                m_IsNeedTrimming = Param.BNeedTrim;
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new UploadStartHandler(UploadEvent_OnUploadStart), Sender, Param);
            }
        }

        void UploadEvent_OnUploading(object Sender, IUploadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                CalculateProgress(m_IsNeedTrimming, Param);
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new UploadingHandler(UploadEvent_OnUploading), Sender, Param);
            }
        }

        /// <summary>
        /// Maps the raw Current value to PassedTime and percent text, then derives a remaining-time
        /// estimate into m_leftTimeTemp. Each call overwrites the previous values.
        /// </summary>
        private void CalculateProgress(bool bNeedTrim, IUploadEventArgs Param)
        {
            //1000: times between milsec to sec,
            //10: p's snip between milsec to sec
            string strPersent = StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_9");

            if (!bNeedTrim)
            {
                // Example: Current 60000 gives PassedTime 6000 and 60 percent.
                PassedTime = Param.Current / 10;
                TotalPercent = string.Format(strPersent, Param.Current / 1000);
            }
            else if (Param.Current / 10 > 5000 && !m_bIsTrimProgressFlag)
            {
                // In trimming mode, a reading above half is rescaled onto the whole bar. Example:
                // Current 60000 gives PassedTime (6000 - 5000) * 2 = 2000 and (60 - 50) * 2 = 20
                // percent.
                PassedTime = (Param.Current / 10 - 5000) * 2;
                TotalPercent = string.Format(strPersent, (Param.Current / 1000 - 50) * 2);
            }
            else
            {
                // Reached in trimming mode for any reading at or below half, or once the flag is
                // set; the flag stays set, so later readings above half are also shown unscaled.
                m_bIsTrimProgressFlag = true;
                PassedTime = Param.Current / 10;
                TotalPercent = string.Format(strPersent, Param.Current / 1000);
            }

            DateTime nowTime = System.DateTime.Now;
            // Milliseconds elapsed per unit of PassedTime (ticks / 10000 = ms).
            double addUp = ((double)(nowTime.Ticks - m_startTime) / 10000) / ((double)PassedTime);
            if (5000 >= PassedTime)
            {
                // Up to halfway the rate is weighted by 1.8 * (1 - PassedTime / 10000). Example:
                // PassedTime 2000 gives a factor of 1.44; 5000 gives 0.9.
                addUp = addUp * 1.8 * (1.0 - PassedTime / 10000.0);
            }
            if (1000 <= PassedTime)
            {
                // Remaining units times the rate. Example: 20000 ms elapsed at PassedTime 2000
                // gives 10 * 1.44 = 14.4 ms per unit, and with TotalTime 10000 the estimate is
                // 14.4 * 8000 = 115200 ms. Below 1000 no estimate is stored.
                m_leftTimeTemp = (long)(addUp * (TotalTime - PassedTime));
            }
        }

        void UploadEvent_OnUploadError(object Sender, IUploadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                // The error flag makes Release raise UploadError, and it keeps UploadEndCallBack
                // from recording success.
                PbMessageBox.ShowCannotUploadInfo(m_Parent);
                m_IsErrorExisted = true;
                Release();
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new UploadErrorHandler(UploadEvent_OnUploadError), Sender, Param);
            }
        }

        private void UploadEndCallBack(object Sender, IUploadEventArgs Param)
        {
            // Blocks the UI thread for 200 ms before finishing; success is recorded only if no
            // error was flagged first.
            Thread.Sleep(200);
            if (m_IsErrorExisted)
            {
                Release();
            }
            else
            {
                m_bSucceed = true;
                Release();
            }
        }

        void UploadEvent_OnUploadEnd(object Sender, IUploadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                // Publishes the uploaded file's URL for the dialog, then fills the bar and the
                // text to 100 percent.
                FileUploadProgressDlg.UploadFileUrl = Param.Url;
                PassedTime = TotalTime;
                string strPersent = StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_9");
                TotalPercent = string.Format(strPersent, 100);
                m_bIsTrimProgressFlag = false;
                // Queued at SystemIdle so that pending work, such as rendering the completed
                // state, runs before UploadEndCallBack releases everything.
                this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UploadEndHandler(UploadEndCallBack), Sender, Param);
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new UploadEndHandler(UploadEvent_OnUploadEnd), Sender, Param);
            }
        }

        void UploadEvent_OnUploadCanceled(object Sender)
        {
            if (this.Dispatcher.CheckAccess())
            {
                // No success or error flag is set here, so Release raises neither UploadSucceed
                // nor UploadError.
                Release();
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new UploadCancelHandler(UploadEvent_OnUploadCanceled), Sender);
            }
        }

        /// <summary>
        /// Only requests cancellation; cleanup follows when the handler raises OnUploadCanceled. If
        /// the request itself throws, it is treated as an upload error.
        /// </summary>
        public void UploadCancel()
        {
            try
            {
                m_IsCancelExited = true;
                PbFacadeManager.CreateHelperFacde().CancelUploading();
            }
            catch
            {
                PbMessageBox.ShowCannotUploadInfo(m_Parent);
                m_IsErrorExisted = true;
                Release();
            }
        }

        /// <summary>
        /// Shared end of the success, error and cancel paths.
        /// </summary>
        private void Release()
        {
            // Uses m_Taskbar and the handle set in Start, so Release needs Start to have run.
            m_Taskbar.SetProgressState(taskbarWindowHandle, TaskbarButtonProgressState.NoProgress);

            PbFacadeManager.CreateHelperFacde().EnableScreenProtect(true);
            PbFacadeManager.CreateHelperFacde().EnableSleep(true);
            PbFacadeManager.CreateHelperFacde().AttachHandle(WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            PbFacadeManager.CreateHelperFacde().EnableShutDown(true, string.Empty);
            PbProjectMgr.IsFileExporting = false;
            // When the project has unsaved changes or was never saved, the owner window's handle
            // is passed to SetPowerManageWindow.
            if (PbProjectMgr.IsChanged || PbProjectMgr.IsNeverSaved)
            {
                PbProjectMgr.SetPowerManageWindow(WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            }

            PbFacadeManager.CreateHelperFacde().ReleaseUploadObject();
            // Handlers are detached before UploadSucceed or UploadError run, so no further upload
            // event reaches this page during or after them.
            UploadEvent.OnUploadCanceled -= UploadEvent_OnUploadCanceled;
            UploadEvent.OnUploadEnd -= UploadEvent_OnUploadEnd;
            UploadEvent.OnUploadError -= UploadEvent_OnUploadError;
            UploadEvent.OnUploading -= UploadEvent_OnUploading;
            UploadEvent.OnUploadStart -= UploadEvent_OnUploadStart;

            // Success and error are separate flags; the event raised follows whichever flag is
            // set.
            if (m_bSucceed && null != UploadSucceed)
            {
                UploadSucceed(this, EventArgs.Empty);
            }
            if (m_IsErrorExisted && null != UploadError)
            {
                UploadError(this, EventArgs.Empty);
            }
            // Stopping the timer keeps later ticks from touching LeftTime after cleanup.
            if (m_progressTimer != null)
            {
                m_progressTimer.Stop();
                m_progressTimer = null;
            }

            Dispose();
        }

        void m_progressTimer_Tick(object sender, EventArgs e)
        {
            // Publishes the latest estimate once per second, so bindings on LeftTime change at the
            // timer's rate.
            LeftTime = m_leftTimeTemp;
        }

        #region properties
        public string FilePath
        {
            get
            {
                return m_strFilePath;
            }
        }
        public long LeftTime
        {
            get
            {
                return m_LeftTime;
            }
            set
            {
                m_LeftTime = value;
                OnPropertyChanged("LeftTime");
            }
        }
        public string TotalPercent
        {
            get
            {
                return m_strTotalPersent;
            }
            set
            {
                m_strTotalPersent = value;
                OnPropertyChanged("TotalPercent");
            }
        }
        public long TotalTime
        {
            get
            {
                return m_TotalTime;
            }
            set
            {
                m_TotalTime = value;
                OnPropertyChanged("TotalTime");
            }
        }
        public long PassedTime
        {
            get
            {
                return m_PassedTime;
            }
            set
            {
                m_PassedTime = value;
                OnPropertyChanged("PassedTime");
                // Also moves the taskbar bar, which needs m_Taskbar from Start, so PassedTime must
                // not be set before Start. Both values are cast to int for this call.
                m_Taskbar.SetProgressValue(taskbarWindowHandle, (int)(this.PassedTime), (int)(this.TotalTime));
            }
        }
        public bool IsSucceed
        {
            get
            {
                return m_bSucceed;
            }
        }
        public bool CancelExisted
        {
            get
            {
                return m_IsCancelExited;
            }
            set
            {
                m_IsCancelExited = value;
            }
        }
        #endregion
    }
}
