/*
 * Shows a modal progress window while the current project's timeline is built, and turns the
 * builder's events into progress values and close decisions. The constructor subscribes to the
 * project's timeline handler and starts the build. The handler's events may arrive on another
 * thread, so each one is re-run on the UI thread, where it updates bound progress properties or
 * closes the window. Flags shared among the event handlers, the Cancel/Escape paths and OnClosing
 * record whether the run succeeded, failed or was cancelled. A first close is deferred by a short
 * timer that moves the application to its next state.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Briradex.PoolBar.Area;
using Briradex.PoolBar.Dialog;
using Briradex.PoolBar.State;
using Briradex.PoolBar.Dialog.TemplateAndBGM;
using PbCore;
using PbControls;


namespace Briradex.PoolBar.Dialog
{
    using Poolbar.DataSource.ProjectData;
    using Poolbar.DataSource;
    using Poolbar.EngineFacade;
    using PbResource;
    using System.Windows.Forms;



    /// <summary>
    /// MakeTimelineProgress.xaml 的交互逻辑
    /// </summary>
    public partial class MakeTimelineProgress : Window, IMessageBoxParent, IWin32Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Progress interval in milliseconds.
        /// </summary>
        private const int TIMER_INTERVAL_DEFAULT = 100;
        /// <summary>
        /// Win32 system-menu command id and menu flag, passed to EnableMenuItem in OnLoaded to gray
        /// out the title-bar close command.
        /// </summary>
        private const int SC_CLOSE = 0xF060;
        private const int MF_GRAYED = 0x1;

        /// <summary>
        /// InitializeComponent must run before CancelButton is touched. The build starts inside the
        /// constructor, so progress events can arrive before the window is shown.
        /// </summary>
        public MakeTimelineProgress()
        {
            PositonItemContainer.Register(this, ItemLifetime.Life);

            InitializeComponent();

            if (IsReMakingTimeline == true)
            {
                CancelButton.IsEnabled = false;
            }
            // Screen saver and sleep stay off for the whole build; OnClosed turns them back on and
            // clears IsMakingTimeline.
            PbProjectMgr.IsMakingTimeline = true;
            PbFacadeManager.CreateHelperFacde().EnableScreenProtect(false);
            PbFacadeManager.CreateHelperFacde().EnableSleep(false);
           
            StartMaking();
        }
        

        /// <summary>
        /// Flags a TemplateAndBGMDlg main window as closing by itself, and when an existing
        /// timeline is being rebuilt, grays out the system close command, in line with the disabled
        /// Cancel button.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
            {
                var win = System.Windows.Application.Current.MainWindow as TemplateAndBGMDlg;
                if (win != null)
                {
                    win.IsCloseBySelf = true;
                }
            }
            
            if (IsReMakingTimeline == true)
            {
                IntPtr hmenu = APIs.GetSystemMenu(Handle, 0);
                APIs.EnableMenuItem(hmenu, SC_CLOSE, MF_GRAYED);
            }
        }


        #region Properties

        /// <summary>
        /// Set only in ShakeEndCallBack, after a run that did not end with error code -1.
        /// </summary>
        public bool IsSucceed
        {
            get { return m_IsSucceed; }
        }

        /// <summary>
        /// Set when closing has been accepted or cancellation was reported; the worker thread reads
        /// it as its cancel request in the progress handlers.
        /// </summary>
        public bool IsColsed
        {
            get{return m_IsClosed;}
            set{m_IsClosed = value;}        
        }

        /// <summary>
        /// Becomes false only when MakeTimeline throws in StartMaking.
        /// </summary>
        public bool IsMakeTimelineOK
        {
			get{return m_IsMakeTimelineOK;}
		}

        /// <summary>
        /// Each progress setter raises PropertyChanged so bound controls refresh.
        /// </summary>
        public long LeftTime
        {
            get { return m_LeftTime; }
            set
            {
                m_LeftTime = value;
                OnPropertyChanged("LeftTime");
            }
        }

        /// <summary>
        /// Scale for PassedTime; TimeRate is PassedTime as a percent of this value.
        /// </summary>
        public long TotalTime
        {
            get { return m_TotalTime; }
            set
            {
                m_TotalTime = value;
                OnPropertyChanged("TotalTime");
            }
        }

        public long PassedTime
        {
            get { return m_PassedTime; }
            set
            {
                m_PassedTime = value;
                OnPropertyChanged("PassedTime");
            }
        }

        public bool IsCancelExited
        {
            get { return m_IsCancelExited; }
        }

        public bool IsErrorExisted
        {
            get { return m_IsErrorExisted; }
        }

        public bool Suspend
        {
            get { return m_Suspend; }
        }

        /// <summary>
        /// Whole-number percent shown to the user, 0 to 100.
        /// </summary>
        public long TimeRate
        {
            get { return m_TimeRate; }
            set
            {
                m_TimeRate = value;
                OnPropertyChanged("TimeRate");
            }
        }
        #endregion Properties

        #region IMessageBoxParent Members

        public IWin32Window WinForm
        {
            get { return this; }
        }

        public Window WPFWindow
        {
            get { return this; }
        }

        /// <summary>
        /// Window handle from the WPF window, used for the system menu and as owner of message
        /// boxes.
        /// </summary>
        public IntPtr Handle
        {
            get { return WindowHandleGetter.GetWindowHandle(this); }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Pauses the build while an outer error message is shown, unless a cancel prompt already
        /// holds it paused.
        /// </summary>
        private void SuspendMakingWhenOuterError()
        {
            m_IsOutError = true;
            if (m_IsClickCancel == false)
            {
                m_ProcessControl.Suspend();
            }        
        }

        /// <summary>
        /// Clears the outer-error flag, resumes unless a cancel prompt is open, and brings this
        /// window back to the front.
        /// </summary>
        private void ResumeMakingWhenOuterError()
        {
            m_IsOutError = false;
            if (m_IsClickCancel == false)
            {
                m_ProcessControl.Resume();
            }
            ForegroundSetter.ActiveForeWindow(this);
        }

        /// <summary>
        /// Pauses the build only if no outer error has already paused it and a process control
        /// exists, and resumes only what it paused itself. m_IsClickCancel tells the outer-error
        /// path to stay out while the prompt is open.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            bool suspended = m_IsOutError == false && m_ProcessControl != null;
            if (suspended)
            {
                m_ProcessControl.Suspend(); 
            }
            m_IsClickCancel = true;
            // Yes cancels the build; the handler's cancel event then closes the window. Any other
            // answer resumes the build.
            MessageBoxResult result = PbMessageBox.ShowTimeLineMakingStopInfo(this);

            if (MessageBoxResult.Yes == result)
            {
                if (m_ProcessControl != null)
                {
                    m_ProcessControl.Cancel();
                }
            }
            else if (suspended)
            {
                 m_ProcessControl.Resume();
            }
            m_IsClickCancel = false;
            ForegroundSetter.ActiveForeWindow(this);
        }

        /// <summary>
        /// With no current project nothing is subscribed and m_shakeHandler stays null, which
        /// OnClosed checks for.
        /// </summary>
        private void StartMaking()
        {
            if (PbProjectMgr.CurrentProject != null)
            {
                m_shakeHandler = PbProjectMgr.CurrentProject.TimelineHander;

                m_shakeHandler.OnShakeStart += new ShakeStartHandler(handler_OnShakeStart);
                m_shakeHandler.OnShaking += new ShakingHandler(handler_OnShaking);
                m_shakeHandler.OnShakeEnd += new ShakeEndHandler(handler_OnShakeEnd);
                m_shakeHandler.OnShakeCanceled += new ShakeCanceledHandler(m_shakeHandler_OnShakeCanceled);
                m_shakeHandler.OnShakeError += new ShakeErrorHandler(handler_OnShakeError);

                try
                {
                    // If MakeTimeline throws, the window stays open with m_IsMakeTimelineOK false;
                    // OnClosing then skips the deferred state change in asUpdateTemplate.
                    PbProjectMgr.MakeTimeline();
                }
                catch
                {
                    // A mixing error message is shown only in the BGM and template states.
                    if ((AppState.asSelectBGM == StateManager.CurrentState) ||
                        (AppState.asUpdateBGM == StateManager.CurrentState) ||
                        (AppState.asUpdateTemplate == StateManager.CurrentState))
                    {
                        ErrorCase.ShowErrorMessage(ErrorId.MixAudioFailed, this);
                    }

                    m_IsMakeTimelineOK = false;
                }
            }         
        }
        /// <summary>
        /// On the UI thread it marks the window closed and cancelled. If the cancel came from
        /// OnClosing (m_IsClosingCancel), that close is already under way, so Close is not called a
        /// second time.
        /// </summary>
        void m_shakeHandler_OnShakeCanceled(object Sender)
        {
            if (Dispatcher.CheckAccess())
            {
                m_IsClosed = true;
                m_IsCancelExited = true;
                if (m_IsClosingCancel == false)
                {
                    Close();
                }
            }
            else
            {
                // Send priority and a blocking Invoke make the worker thread wait until the UI
                // thread has handled the event.
                Dispatcher.Invoke(DispatcherPriority.Send, new ShakeCanceledHandler(m_shakeHandler_OnShakeCanceled), Sender);
            }
        }
        /// <summary>
        /// A build error shows a message, marks the run failed and cancelled so OnClosing skips its
        /// prompt, then closes.
        /// </summary>
        void handler_OnShakeError(object Sender, IShakeEventArgs Param)
        {
            if (Dispatcher.CheckAccess())
            {
                PbMessageBox.ShowMovieMakingErrorInfo(this);
                m_IsErrorExisted = true;
                m_IsCancelExited = true;
                Close();
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new ShakeErrorHandler(handler_OnShakeError), Sender, new object[] { Param });
            }
        }
        /// <summary>
        /// Runs only if the run was not already cancelled; it finishes the timeline and then closes
        /// through OnProgressFinished.
        /// </summary>
        private void ShakeEndCallBack(object Sender, IShakeEventArgs Param)
        {
            m_IsSucceed = true;
            
            if (m_IsCancelExited == false)
            {
                PbProjectMgr.MakeTimelineFinished();
                OnProgressFinished(new ProgressFinishedEventArgs());
            }
        }

        /// <summary>
        /// An error code of -1 counts as failure: the half-built timeline is destroyed and the
        /// window closes without a prompt.
        /// </summary>
        void handler_OnShakeEnd(object Sender, IShakeEventArgs Param)
        {
            if (Dispatcher.CheckAccess())
            {
                if (-1 == (int)Param.ErrorCode)
                {
                    PbMessageBox.ShowMovieMakingErrorInfo(this);
                    m_IsErrorExisted = true;
                    m_IsCancelExited = true;                    
                    PbProjectMgr.DestroyTimeline();
                    Close();
                }
                else
                {
                    // Shows a full bar, then queues the finish step at SystemIdle, so it runs only
                    // after higher-priority dispatcher work, such as drawing the 100% values, is
                    // done.
                    PassedTime = TotalTime;
                    TimeRate = 100;
                    Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new ShakeEndHandler(ShakeEndCallBack), Sender, new object[] { Param });
                }
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new ShakeEndHandler(handler_OnShakeEnd), Sender, new object[] { Param });
            }
        }

        /// <summary>
        /// The process control is captured from the first event that carries it, so the Cancel,
        /// Escape and OnClosing paths can pause or cancel the build.
        /// </summary>
        void handler_OnShaking(object Sender, IShakeEventArgs Param, ValueType IsCancel)
        {
            if (Dispatcher.CheckAccess())
            {
                if (m_ProcessControl == null)
                {
                    m_ProcessControl = Param.ProcessControl;
                }
                UpdateProgress(Param);
            }
            else
            {
                // On the worker thread, the closed flag is copied into the event args before
                // marshalling, which is how a close request reaches the builder.
                Param.IsCancel = m_IsClosed;
                Dispatcher.Invoke(DispatcherPriority.Send, new ShakingHandler(handler_OnShaking), Sender, new object[] { Param, IsCancel });
            }
        }
        

        void handler_OnShakeStart(object Sender, IShakeEventArgs Param, ValueType IsCancel)
        {
            if (Dispatcher.CheckAccess())
            {
                if (m_ProcessControl == null)
                {
                    m_ProcessControl = Param.ProcessControl;
                }
                // Percent is read as a count on the TotalTime scale: with TotalTime 10000, a
                // Percent of 2500 gives TimeRate 2500 * 100 / 10000 = 25.
                PassedTime = (long)Param.Percent;
                TimeRate = PassedTime * 100 / TotalTime;

            }
            else
            {
                Param.IsCancel = m_IsClosed;
                Dispatcher.Invoke(DispatcherPriority.Send, new ShakingHandler(handler_OnShakeStart), Sender, new object[] { Param, IsCancel });
            }
        }
        
        /// <summary>
        /// TimeRate is capped at 99 during the build, so 100 appears only from the end handler.
        /// With TotalTime 10000, PassedTime 9950 gives 99 by integer division, and PassedTime 10000
        /// would give 100 but is held at 99.
        /// </summary>
        private void UpdateProgress(IShakeEventArgs Param)
        {
            PassedTime = (long)Param.Percent;
            LeftTime = (long)Param.RemainTimelength;
            if (PassedTime * 100 / TotalTime > 99)
            {
                TimeRate = 99;
            }
            else
            {
                TimeRate = PassedTime * 100 / TotalTime;
            }
        }

        #endregion Private Method

        #region Event

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by the progress setters for data binding.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
			{
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Run outcome flags, written by the shake event handlers and read by OnClosing and the
        /// timer tick.
        /// </summary>
        bool m_IsMakeTimelineOK = true;
        long m_LeftTime = -1;
        long m_TotalTime =10000;
        bool m_IsSucceed = false;
        ShakeHandler m_shakeHandler;
        bool m_IsCancelExited = false;
        bool m_IsErrorExisted = false;
        IProcessControl m_ProcessControl = null;

        /// <summary>
        /// Close handshake flags: m_IsClosingCancel marks a cancel started by OnClosing,
        /// m_IsShowMsgBox marks its prompt as open, and m_IsDestroyMsgBox records that CloseWindow
        /// destroyed that prompt.
        /// </summary>
        bool m_IsClosingCancel = false;
        bool m_IsClickCancel = false;
        bool m_IsOutError = false;
        bool m_IsDestroyMsgBox = false;
        bool m_IsShowMsgBox = false;
        bool m_IsClosed = false;
        long m_PassedTime = 0;
        bool m_Suspend = false;
        long m_TimeRate = 0;
        /// <summary>
        /// True once the deferred close timer has been started, so a later Close passes straight
        /// through.
        /// </summary>
        bool isCloseBySelf = false;
        System.Windows.Threading.DispatcherTimer m_timer;
        /// <summary>
        /// Set by OnProgressFinished; chooses between restoring the earlier state and moving to
        /// preview in the timer tick.
        /// </summary>
        bool bMakeFinished = false;
        /// <summary>
        /// Lazily cached result of IsReMakingTimeline.
        /// </summary>
        bool? m_isReMakingTimeline = null;

        public event OnErrorExit ErrorExisted;

        /// <summary>
        /// Closing while an existing timeline is being rebuilt is refused unless an error occurred.
        /// While the run is still live, the user is asked whether to stop, unless a quit command is
        /// executing, which counts as Yes.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {  
            if (bMakeFinished == false)
            {
                if (IsReMakingTimeline == true)
                {
                    if (m_IsErrorExisted == false)
                    {
                        e.Cancel = true;
                    }
                }
            }
            if ((m_IsCancelExited == false) && (m_IsSucceed == false) && (m_IsClosed == false) && (e.Cancel == false))
            {
                try
                {
                    m_ProcessControl.Suspend();
                    MessageBoxResult result = MessageBoxResult.Yes;
                    if (PbProjectMgr.IsExecuteQuitCommand == false)
                    {
                        m_IsShowMsgBox = true;
                        result = PbMessageBox.ShowTimeLineMakingStopInfo(this);
                        m_IsShowMsgBox = false;
                    }
                   

                    // Yes cancels the build, and m_IsClosingCancel stops the cancel handler from
                    // calling Close again. No keeps the window open and resumes, unless
                    // CloseWindow destroyed the prompt because the build finished meanwhile.
                    if (MessageBoxResult.Yes == result)
                    {
                        if (m_ProcessControl != null)
                        {
                            m_IsClosingCancel = true;
                            m_ProcessControl.Cancel();
                        }
                    }
                    else
                    {
                        if (m_IsDestroyMsgBox == false)
                        {
                            e.Cancel = true;
                            m_ProcessControl.Resume();
                        }
                    }
                }
                catch
                {
                    // If suspending or prompting throws and someone listens to ErrorExisted, the
                    // close is forced, handlers are detached and listeners are told.
                    if (ErrorExisted != null)
                    {
                        e.Cancel = false;
                        base.OnClosing(e);
                        ReleaseEventHandler();
                        ErrorExisted(this, EventArgs.Empty);
                    }
                }
            }
            if (e.Cancel == false)
            {
                IsColsed = true;
            }
            base.OnClosing(e);
            // The first close that is accepted is cancelled and replayed through a 10 ms timer, so
            // the state change happens after this closing event returns. A template update whose
            // timeline call failed closes at once instead.
            if (isCloseBySelf == false && e.Cancel == false)
            {
                if (AppState.asUpdateTemplate == StateManager.CurrentState &&
                    m_IsMakeTimelineOK == false)
                {
                    return;
                }
                isCloseBySelf = true;
                m_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Send);
                m_timer.Interval = TimeSpan.FromMilliseconds(10);
                m_timer.Tick += new EventHandler(m_timer_Tick);
                m_timer.Start();
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Stops the one-shot timer first, so it does not tick again.
        /// </summary>
        void m_timer_Tick(object sender, EventArgs e)
        {
            m_timer.Stop();
            m_timer = null;

            // Without a finished build, the old template index is restored and the app returns to
            // the state before this step: asUpdateBGM or asUpdateTemplate if that was the previous
            // state, otherwise asSelectBGM.
            if (bMakeFinished == false)
            {
                if (PbProjectMgr.CurrentProject != null &&
                    PbProjectMgr.CurrentProject.TemplateObject != null)
                {
                    try
                    {
                        PbTemplateMgr.SetOldProjectTemplateIndex();
                    }
                    catch
                    { }
                }
                if (StateManager.PreviousState == AppState.asUpdateBGM)
                {
                    StateManager.SetState(AppState.asUpdateBGM);
                }
                else if (StateManager.PreviousState == AppState.asUpdateTemplate)
                {
                    StateManager.SetState(AppState.asUpdateTemplate);
                }
                else
                {
                    StateManager.SetState(AppState.asSelectBGM);
                }
            }
            else
            {
                // After success, clears music marked as missing, then enters preview. If the app
                // is already in preview, it closes directly; isCloseBySelf now lets that close
                // pass.
                if (PbProjectMgr.IsLoadMissMaterialMusic)
                {
                    PbProjectMgr.IsLoadMissMaterialMusic = false;
                    PbMaterialMgr.RemoveClearMaterial();
                    
                }
                if (StateManager.CurrentState != AppState.asPreview)
                {
                    StateManager.SetState(AppState.asPreview);
                }
                else
                {
                    Close();
                }
                if (System.Windows.Application.Current != null)
                {
                    PbProjectMgr.SetProjectChanged(WindowHandleGetter.GetWindowHandle(System.Windows.Application.Current.MainWindow));
                }
            }
        }

        /// <summary>
        /// Undoes the constructor's global settings and detaches from the handler whatever way the
        /// window closed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            PbProjectMgr.IsMakingTimeline = false;
            PbFacadeManager.CreateHelperFacde().EnableScreenProtect(true);
            PbFacadeManager.CreateHelperFacde().EnableSleep(true);
            if (m_shakeHandler != null)
            {
                ReleaseEventHandler();
            }
            base.OnClosed(e);
        }


        /// <summary>
        /// Marks the build finished, which later selects the preview path, and resumes material
        /// listening before closing.
        /// </summary>
        protected virtual void OnProgressFinished(ProgressFinishedEventArgs e)
        {
            bMakeFinished = true;
            PbMaterialMgr.PauseMateralPtListen(false);
            CloseWindow();

        }

        private delegate void CloseWindowEventHandler();

        /// <summary>
        /// If OnClosing's stop prompt is open, the standard Win32 dialog window with the app title
        /// is destroyed instead of closing here. m_IsDestroyMsgBox then keeps OnClosing from
        /// cancelling the close it is already running.
        /// </summary>
        private void CloseWindow()
        {
            if (Dispatcher.CheckAccess() == true)
            {
                if (m_IsShowMsgBox == true)
                {
                    string title = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                    IntPtr msgBoxHwnd = APIs.FindWindow("#32770", title);
                    if (IntPtr.Zero != msgBoxHwnd)
                    {
                        APIs.DestroyWindow(msgBoxHwnd);

                    }

                    m_IsDestroyMsgBox = true;
                }
                else
                {
                    Close();
                }
            }
            else
            {
                // From another thread the call is queued, not waited for.
                Dispatcher.BeginInvoke(DispatcherPriority.Send, new CloseWindowEventHandler(CloseWindow));
            }
        }

        /// <summary>
        /// New delegate instances remove the earlier subscriptions because delegate equality
        /// compares target and method. It needs a non-null m_shakeHandler.
        /// </summary>
        public void ReleaseEventHandler()
        {
            m_shakeHandler.OnShakeStart -= new ShakeStartHandler(handler_OnShakeStart);
            m_shakeHandler.OnShaking -= new ShakingHandler(handler_OnShaking);
            m_shakeHandler.OnShakeEnd -= new ShakeEndHandler(handler_OnShakeEnd);
            m_shakeHandler.OnShakeCanceled -= new ShakeCanceledHandler(m_shakeHandler_OnShakeCanceled);
            m_shakeHandler.OnShakeError -= new ShakeErrorHandler(handler_OnShakeError);
        }

        /// <summary>
        /// Shows an outside error message while the build is paused, and does nothing while a
        /// cancel prompt is open, so the two do not both suspend and resume.
        /// </summary>
        public void RaiseTimelineOuterError()
        {
            if (m_IsClickCancel == true)
            {
                return;
            }
            SuspendMakingWhenOuterError();
            PbMessageBox.ShowMovieCreatingInfo(this);
            ResumeMakingWhenOuterError();
        }
        #endregion
        /// <summary>
        /// Computed once, on first use: true if the current project already has a timeline object
        /// when the window starts, false if there is no project.
        /// </summary>
        private bool? IsReMakingTimeline
        {
            get
            {
                if (m_isReMakingTimeline == null)
                {
                    m_isReMakingTimeline = PbProjectMgr.CurrentProject != null &&
                                          PbProjectMgr.CurrentProject.TimelineObject != null;
                }
                return m_isReMakingTimeline;
            }
        }

        /// <summary>
        /// Escape works like the Cancel button, but only when a new timeline is being built; a
        /// rebuild ignores it.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (IsReMakingTimeline == false)
                {
                    bool suspended = m_IsOutError == false && m_ProcessControl != null;
                    if (suspended)
                    {
                        m_ProcessControl.Suspend();
                    }
                    m_IsClickCancel = true;
                    MessageBoxResult result = PbMessageBox.ShowTimeLineMakingStopInfo(this);

                    if (MessageBoxResult.Yes == result)
                    {
                        if (m_ProcessControl != null)
                        {
                            m_ProcessControl.Cancel();
                        }
                    }
                    else if (suspended)
                    {
                        m_ProcessControl.Resume();
                    }
                    m_IsClickCancel = false;
                    ForegroundSetter.ActiveForeWindow(this);
                }
            }
        }
    }
}
