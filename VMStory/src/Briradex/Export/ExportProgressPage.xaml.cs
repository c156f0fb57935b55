/*
 * Runs an MP4 export through the render engine and reports its progress on a WPF page. Start finds
 * the top-level window for taskbar progress, builds the render operator with ExportMP4, subscribes
 * to its render events, starts the render and blocks screen saver, sleep and shutdown. The render
 * event handlers arrive on the engine's thread and are re-invoked on the dispatcher thread. There
 * they update PassedTime, TotalPercent and LeftTime, whose setters raise PropertyChanged for the
 * XAML bindings. A finished render, a render error, a cancel and a failed start each end in
 * Release, which undoes Start's settings and raises ExportSucceed or ExportError from the state
 * flags.
 */
using System;
using System.Windows;
using PbCore;
using System.Windows.Controls;
using PbControls;
using System.Windows.Threading;
using System.ComponentModel;
using Poolbar.DataSource;
using Poolbar.DataSource.RenderData;
using System.IO;

namespace Briradex.Export
{
    /// <summary>
    /// Signatures of ExportError and ExportSucceed; Release raises both with EventArgs.Empty.
    /// </summary>
    public delegate void OnExportErrorEventHandler(object sender, EventArgs e);
    public delegate void OnExportSucceedEventHandler(object sender, EventArgs e);
    /// <summary>
    /// Interaction logic for ExportProgressPage.xaml
    /// </summary>
    public partial class ExportProgressPage : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by the LeftTime, TotalPercent, TotalTime and PassedTime setters so bound controls
        /// refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing while no listener is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event OnExportErrorEventHandler ExportError;
        public event OnExportSucceedEventHandler ExportSucceed;

        /// <summary>
        /// Taken from the static FileUploadProgressDlg.FilePath in the constructor, exposed
        /// read-only through FilePath and passed by Start to ExportMP4 as the output name.
        /// </summary>
        private string m_strFilePath = string.Empty;

        //use timer to update LeftTime
        private const long USETIMER_BOUNDARIES = 15 * 1000;

        /// <summary>
        /// Period of the timer that copies m_leftTimeTemp into LeftTime; the timer exists only for
        /// movies longer than USETIMER_BOUNDARIES.
        /// </summary>
        private const double TIMER_INTERVAL_SECONDS = 1.0;               

        /// <summary>
        /// Stays -1 until progress reaches 1000 units, the point where OnRenderring starts
        /// estimating.
        /// </summary>
        private long m_LeftTime = -1;

        /// <summary>
        /// Last progress position reported by the engine, in the same units as m_TotalTime.
        /// </summary>
        private long m_PassedTime;

        private string m_strTotalPersent = string.Empty;
        /// <summary>
        /// Placeholder of 10000 until OnRenderStart replaces it with the engine's TotalLength; it
        /// is the divisor for the percent and the taskbar maximum.
        /// </summary>
        private long m_TotalTime = 10000;

        //Avoid left time value flashing
        private long m_leftTimeTemp = -1;
        
        /// <summary>
        /// Operate command and event source of the render operator: the command starts the render,
        /// and the handler's events are attached in Start and detached in Release.
        /// </summary>
        private Poolbar.DataSource.RenderData.RenderCommand m_renderCommand;
        private Poolbar.DataSource.RenderData.RenderHandler m_renderHandler;
        /// <summary>
        /// DateTime ticks (100 ns each) taken right after the render is started, used to measure
        /// elapsed time per unit of progress.
        /// </summary>
        private long m_startTime;
        /// <summary>
        /// Set only in RenderEndCallBack when no error was flagged; makes Release raise
        /// ExportSucceed and is exposed through IsSucceed.
        /// </summary>
        private bool m_bSucceed = false;

        /// <summary>
        /// Set by ExportCancel and exposed through CancelExisted; callers may also reset it.
        /// </summary>
        private bool m_IsCancelExited = false;

        /// <summary>
        /// Set on a failed start, a render error or a failed cancel; makes Release raise
        /// ExportError and keeps RenderEndCallBack from marking success.
        /// </summary>
        private bool m_IsErrorExisted = false;

        /// <summary>
        /// Handed to the engine as Param.IsCancel by the start and progress handlers before they
        /// switch threads.
        /// </summary>
        private bool m_IsCanceled = false;

        //Progress control
        private IProcessControl m_ProcessControl = null;

        //timer to update LeftTime
        private DispatcherTimer m_progressTimer = null;

        //get opening parent page.
        private IMessageBoxParent m_Parent = null;        
        
        //Taskbar
        Taskbar m_Taskbar = null;
        // Taskbar window handle
        IntPtr taskbarWindowHandle = IntPtr.Zero;

        /// <summary>
        /// FileUploadProgressDlg.FilePath must already hold the target path when the page is built;
        /// parent supplies the windows and the owner for message boxes.
        /// </summary>
        public ExportProgressPage(IMessageBoxParent parent)
        {
            m_strFilePath = FileUploadProgressDlg.FilePath;
            m_Parent = parent;
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates a render operator for the current project's timeline and sets it up as an AVC
        /// MP4 export with quality, video mode, aspect and out point read from PbExportManager. It
        /// only returns the operator's command and event handler; the render is started later in
        /// Start.
        /// </summary>
        private void ExportMP4(string fileName, out Poolbar.DataSource.RenderData.RenderCommand renderCommand, out Poolbar.DataSource.RenderData.RenderHandler renderHandler)
        {
            IRenderOperator renderOperator = PbCore.PbProjectMgr.MgrInstance.EngineFacade.CreateRender(PbCore.PbProjectMgr.CurrentProject.TimelineObject);
            renderOperator.ExportFilename = fileName;

            renderOperator.ExportType = ExportMediaType.AVC_MP4_FLASH;

            renderCommand = renderOperator.Operate;
            renderHandler = renderOperator.EventHandler;

            //set AVC quality for flash
            renderOperator.Mp4AvcQuality = PbExportManager.WebMP4AVCQuality;

            renderOperator.StandarType = PbExportManager.VideoMode;
            renderOperator.AspectType = PbExportManager.VideoAspectType;

            renderOperator.ExportOutPoint = PbExportManager.WebExportMp4OutPoint;
            // The shared out point is used for one export only; later exports see -1 unless it is
            // set again.
            PbExportManager.WebExportMp4OutPoint = -1;
        }

        /// <summary>
        /// Call once after construction: the order is taskbar setup, export flag, render objects,
        /// event subscriptions, then Exec. Events must be attached before Exec so the start and
        /// progress callbacks are not missed.
        /// </summary>
        public void Start()
        {
            //UI setting
            m_Taskbar = PbControls.Taskbar.Instance;

            // Firstly we must get top level window.
            System.Windows.Window topws = m_Parent.WPFWindow;
            // Taskbar progress belongs to the top-level window, so the owner chain is walked to
            // its root before the handle is taken.
            while (topws.Owner != null)
            {
                topws = topws.Owner;
            }
           
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(topws);
            taskbarWindowHandle = helper.Handle;
            m_Taskbar.SetProgressState(taskbarWindowHandle, TaskbarButtonProgressState.Normal);

            //Set the export status flag
            PbCore.PbProjectMgr.IsFileExporting = true;

            // Must run before the subscriptions below, since they need the handler it returns.
            ExportMP4(FilePath, out m_renderCommand, out m_renderHandler);

            m_renderHandler.OnRenderStart += new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderStart);
            m_renderHandler.OnRenderring += new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderring);
            m_renderHandler.OnRenderError += new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderError);
            m_renderHandler.OnRenderEnd += new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderEnd);
            m_renderHandler.OnRenderCanceled += new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderCancel);
            try
            {
                //engine work start

                //The value m_progressTimer.Interval is the timer circulation interval,
                //'Dispatcher.CurrentDispatcher' i: Current thread scheduling.
                if (PbCore.PbProjectMgr.CurrentMovieLength > USETIMER_BOUNDARIES)
                {
                    // Bound to the calling thread's dispatcher, so Tick runs on the UI thread.
                    // Created only when the movie is longer than 15 * 1000 units.
                    m_progressTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
                    m_progressTimer.Interval = TimeSpan.FromSeconds(TIMER_INTERVAL_SECONDS);
                    m_progressTimer.Tick += new EventHandler(m_progressTimer_Tick);
                }

                m_renderCommand.Id = RenderCommandID.Exec;
                // Setting the Exec id and raising the command change starts the engine.
                m_renderCommand.raise_OnCommandChange(null);
                // The timer starts only after Exec was issued without throwing.
                if (m_progressTimer != null && PbCore.PbProjectMgr.CurrentMovieLength > USETIMER_BOUNDARIES)
                {
                    m_progressTimer.Start();
                }
            }
            catch
            {
                // A failed start shows the generic error, flags it and releases, so ExportError
                // fires; the return skips blocking screen saver, sleep and shutdown.
                PbMessageBox.ShowUnKnownErrorInfo(m_Parent);
                m_IsErrorExisted = true;                
                Release();
                return;
            }

            m_startTime = DateTime.Now.Ticks;
            // Screen saver, sleep and shutdown stay blocked during the export; Release turns them
            // back on. The shutdown block carries a message from the string resources.
            PbCore.PbFacadeManager.CreateHelperFacde().EnableScreenProtect(false);
            PbCore.PbFacadeManager.CreateHelperFacde().EnableSleep(false);
            PbCore.PbFacadeManager.CreateHelperFacde().AttachHandle(PbCore.WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            PbCore.PbFacadeManager.CreateHelperFacde().EnableShutDown(false, PbResource.StringLoader.GlobalStringLoader.GetString("PB_SHUTDOWNBLOCK_MSG_OUTPUT"));
        }

        //set interval for left time updating.
        void m_progressTimer_Tick(object sender, EventArgs e)
        {
            //Avoid left time value flashing
            this.LeftTime = this.m_leftTimeTemp;
        }


        /// <summary>
        /// Undoes Start: clears the taskbar progress and the export flag, turns screen saver, sleep
        /// and shutdown back on, detaches the render events and stops the timer. It then raises
        /// ExportSucceed and/or ExportError from m_bSucceed and m_IsErrorExisted.
        /// </summary>
        private void Release()
        {
            m_Taskbar.SetProgressState(taskbarWindowHandle, TaskbarButtonProgressState.None);
           
            PbCore.PbProjectMgr.IsFileExporting = false;
            

            PbCore.PbFacadeManager.CreateHelperFacde().EnableScreenProtect(true);
            PbCore.PbFacadeManager.CreateHelperFacde().EnableSleep(true);            
            PbCore.PbFacadeManager.CreateHelperFacde().AttachHandle(PbCore.WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            PbCore.PbFacadeManager.CreateHelperFacde().EnableShutDown(true, string.Empty);

            //If ppj has been modified or new file is created. Once export complete. Set the power-manage-lock again. 
            if (PbCore.PbProjectMgr.IsChanged || PbCore.PbProjectMgr.IsNeverSaved)
            {
                // A changed or never-saved project gets its power-management window set again
                // after the export.
                PbCore.PbProjectMgr.SetPowerManageWindow(PbCore.WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            }

            // Removing newly created delegates works because delegate equality compares target and
            // method, so these match the ones added in Start.
            m_renderHandler.OnRenderStart -= new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderStart);
            m_renderHandler.OnRenderring -= new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderring);
            m_renderHandler.OnRenderError -= new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderError);
            m_renderHandler.OnRenderEnd -= new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderEnd);
            m_renderHandler.OnRenderCanceled -= new Poolbar.DataSource.RenderData.RenderEventHandler(RenderHandler_OnRenderCancel);
            if (m_progressTimer != null)
            {
                m_progressTimer.Stop();
                m_progressTimer = null;
            }
            if (m_bSucceed && this.ExportSucceed != null)
            {
                this.ExportSucceed(this, EventArgs.Empty);
            }
            if (this.m_IsErrorExisted && this.ExportError != null)
            {
                this.ExportError(this, EventArgs.Empty);
            }
        }		

		/// <summary>
		/// On the UI thread it releases, then deletes the web export folder. Directory.Delete
		/// without the recursive flag removes only an empty folder; a folder that still holds files
		/// throws, and the exception is swallowed.
		/// </summary>
		private void RenderHandler_OnRenderCancel(object Sender, IRenderEventArgs Param)
		{
			if (this.Dispatcher.CheckAccess())
			{
				Release();
                try
                {
                    if (Directory.Exists(PbExportManager.WebExportMp4FileDir))
                    {
                        Directory.Delete(PbExportManager.WebExportMp4FileDir);
                    }
                }
                catch
                { }
			}
			else
			{
				// Synchronous Invoke at Send priority: the engine thread waits while this method
				// runs again on the dispatcher thread.
				this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderCancel), Sender, new object[] { Param });
			}
		}

        /// <summary>
        /// Queued by RenderHandler_OnRenderEnd at SystemIdle. The 200 ms sleep blocks the UI thread
        /// so the full bar stays visible. Success is recorded only if no error was flagged earlier;
        /// Release runs either way.
        /// </summary>
        private void RenderEndCallBack(object Sender, IRenderEventArgs Param)
        {
            //Waiting for progressbar approching to the finished.
            System.Threading.Thread.Sleep(200);
            if (this.m_IsErrorExisted == true)
            {
                Release();
                return;
            }

            m_bSucceed = true;
            Release();
        }

		private void RenderHandler_OnRenderEnd(object Sender, IRenderEventArgs Param)
		{
			if (this.Dispatcher.CheckAccess())
			{
                // Forces the bar and taskbar to full and the percent text to 100, whatever the
                // last progress value was.
                PassedTime = TotalTime;
                string format = PbResource.StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_9");
                TotalPercent = string.Format(format, 100);
                // SystemIdle priority lets the 100% state render before RenderEndCallBack
                // releases.
                this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new RenderEventHandler(this.RenderEndCallBack), Sender, new object[] { Param });
			}
			else
			{
				this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderEnd), Sender, new object[] { Param });
			}
		}
		
		private void RenderHandler_OnRenderError(object Sender, IRenderEventArgs Param)
		{
			if (this.Dispatcher.CheckAccess())
			{
                // The error code is turned into its decimal string and parsed into ErrorId;
                // Enum.Parse accepts a numeric string even when it names no defined member.
                Poolbar.EngineFacade.ErrorId error = (Poolbar.EngineFacade.ErrorId)Enum.Parse(typeof(Poolbar.EngineFacade.ErrorId), ((long)Param.ErrorCode).ToString());
                // Disk full gets its own message; any other code gets the generic one.
                if ((int)Poolbar.EngineFacade.ErrorId.ERR_DISKFULL == (int)error)
                {
                    PbMessageBox.ShowWebMP4ExportSpaceNotEnoughInfo(m_Parent);
                }
                else
                {
                    PbMessageBox.ShowUnKnownErrorInfo(m_Parent);
                }                
                m_IsErrorExisted = true;
                Release();
			}
			else
			{
				this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderError), Sender, new object[] { Param });
			}
		}
		
		private void RenderHandler_OnRenderring(object Sender, IRenderEventArgs Param)
		{
			if (this.Dispatcher.CheckAccess())
			{
                // The first callback with a process control keeps it, so ExportCancel can cancel
                // the render.
                if (m_ProcessControl == null)
                {
                    m_ProcessControl = Param.ProcessControl;
                }

                //Update progressbar
                PassedTime = (long)Param.Process;
                string format = PbResource.StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_9");
                // Integer percent, e.g. PassedTime 2500 of TotalTime 10000 gives 2500 * 100 /
                // 10000 = 25.
                TotalPercent = string.Format(format, PassedTime * 100 / TotalTime);

				DateTime CurrTime = DateTime.Now;
				// Elapsed milliseconds (ticks / 10000) per unit of progress; e.g. 4 s elapsed at
				// PassedTime 2000 gives 4000 / 2000 = 2.0.
				double ProcessPerTick = (CurrTime.Ticks - this.m_startTime) / 10000.0 / (double) this.PassedTime;
				if ((5 * 1000) >= this.PassedTime)
				{
					// Up to 5000 units the rate is scaled by 1.8 * (1 - PassedTime / 10000), which
					// is above 1 below about 4444: at 2000 it is 1.8 * 0.8 = 1.44, so 2.0 becomes
					// 2.88; at 5000 it is 0.9.
					ProcessPerTick *= 1.8 * (1.0 - (double) this.PassedTime / 10000);
				}
				// No estimate before 1000 units. At TotalTime 10000 and PassedTime 2000 with rate
				// 2.88, the remaining time is 2.88 * 8000 = 23040 ms.
				if ((1 * 1000) <= this.PassedTime)
                {
					//update LeftTime timer disabled.
                    if (PbCore.PbProjectMgr.CurrentMovieLength <= USETIMER_BOUNDARIES)
                    {
                        // For short movies LeftTime updates on every callback; for longer ones the
                        // value goes to m_leftTimeTemp and the timer publishes it once per second.
                        LeftTime = (long)(ProcessPerTick * (TotalTime - PassedTime));
                    }
                    else
                    {
                        //Avoid left time value flashing
                        m_leftTimeTemp = (long)(ProcessPerTick * (TotalTime - PassedTime));
                    }                    
				}
			}
			else
			{
                // Written to Param before waiting on the dispatcher, from the engine thread.
                Param.IsCancel = m_IsCanceled;
				this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderring), Sender, new object[] { Param });
			}
		}
		
		/// <summary>
		/// On render start it enables the parent window's system-menu Close item (flag 0 is
		/// MF_BYCOMMAND | MF_ENABLED). It also enables the stop button when the parent is a
		/// FileUploadProgressDlg, keeps the process control and takes the real total length.
		/// </summary>
		private void RenderHandler_OnRenderStart(object Sender, IRenderEventArgs Param)
		{
			if (this.Dispatcher.CheckAccess())
            {
                IntPtr menuHandler = PbCore.APIs.GetSystemMenu(PbCore.WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow), 0);
                PbCore.APIs.EnableMenuItem(menuHandler, PbCore.Constants.SC_CLOSE,
                    0);
                FileUploadProgressDlg dlg = m_Parent as FileUploadProgressDlg;
                if (dlg != null)
                    dlg.btnStop.IsEnabled = true;
                if (m_ProcessControl == null)
                {
                    m_ProcessControl = Param.ProcessControl;
                }
                TotalTime = (long)Param.TotalLength;
            }
			else
			{
                Param.IsCancel = m_IsCanceled;
				this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderStart), Sender, new object[] { Param });
			}
		}

        /// <summary>
        /// Sets the cancel flag and asks the engine to cancel. If no process control has arrived
        /// yet, only the flag is set. A throwing cancel is handled like an error: message, flag,
        /// Release.
        /// </summary>
        public void ExportCancel()
        {
            try
            {
                m_IsCancelExited = true;
                if (this.m_ProcessControl != null)
                {
                    m_ProcessControl.Cancel();
                }
            }
            catch
            {
                PbMessageBox.ShowUnKnownErrorInfo(m_Parent);
                m_IsErrorExisted = true;
                Release();
            }
        }

        public string FilePath
        {
            get
            {
                return this.m_strFilePath;
            }
        }

        /// <summary>
        /// Estimated remaining milliseconds, or -1 before any estimate.
        /// </summary>
        public long LeftTime
        {
            get
            {
                return this.m_LeftTime;
            }

            set
            {
                this.m_LeftTime = value;
                this.OnPropertyChanged("LeftTime");
            }
        }

        public string TotalPercent
        {
            get
            {
                return this.m_strTotalPersent;
            }
            set
            {
                this.m_strTotalPersent = value;

                this.OnPropertyChanged("TotalPercent");
            }
        }

        public long TotalTime
        {
            get
            {
                return this.m_TotalTime;
            }
            set
            {
                this.m_TotalTime = value;

                this.OnPropertyChanged("TotalTime");
            }
        }


        /// <summary>
        /// The setter also pushes PassedTime / TotalTime to the taskbar, cast to int, so TotalTime
        /// must already be current when this is set.
        /// </summary>
        public long PassedTime
        {
            get
            {
                return this.m_PassedTime;
            }
            set
            {
                this.m_PassedTime = value;
                this.OnPropertyChanged("PassedTime");
                //Update taskbar progress bar.
                m_Taskbar.SetProgressValue(taskbarWindowHandle, (int)PassedTime, (int)TotalTime);
            }
        }

        public bool IsSucceed
        {
            get
            {
                return m_bSucceed;
            }
        }

        /// <summary>
        /// Readable and writable by callers; this class only sets it in ExportCancel.
        /// </summary>
        public bool CancelExisted
        {
            get
            {
                return this.m_IsCancelExited;
            }
            set
            {
                this.m_IsCancelExited = value;
            }
        }        
    }
}
