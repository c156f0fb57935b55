/*
 * Shows progress while a project file loads on background threads, and afterwards reports whether
 * the load succeeded, was stopped or hit an error. The Loaded handler subscribes to the track's
 * load events and starts LoadProjectThread. Load start creates a material task command, OnLoading
 * fills it, and load end queues it on ThreadTaskManager; the command's per-material events then
 * add each material to the material collection, queue a thumbnail task and move the bound
 * PassedTime, TotalTime and LeftTime values. The end of the project thread and the end of the
 * material command meet through m_waitHandle, and the later of the two releases the earlier, which
 * calls CloseWindow. The cancel handler, Escape and the window close usually ask the user first;
 * on Yes, when a process control is present, they cancel it and open every gate so that waiting
 * threads continue.
 */
namespace Briradex.PoolBar.Dialog
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using PbControls;
    using Poolbar.DataSource.ProjectData;
    using PbResource;
    using Poolbar.HelperFacade;
    using Poolbar.DataSource.PMBData;
    using PbCore;
    using Briradex.PoolBar.Dialog.TemplateAndBGM;

    /// <summary>
    /// Signature used to post CloseWindow back to the dispatcher from a worker thread.
    /// </summary>
    delegate void CloseWindowEventHandler();

    public partial class ProjectLoadingProgress : Window, IMessageBoxParent, System.Windows.Forms.IWin32Window, INotifyPropertyChanged
    {
        /// <summary>
        /// 添加Timeline的时间
        /// </summary>
        const long ADDTIMELINETIME = 10;
        /// <summary>
        /// -1 marks that no remaining time has been reported yet.
        /// </summary>
        private long m_LeftTime = -1;
        /// <summary>
        /// Placeholder maximum for the bar until the timeline start sets the real total.
        /// </summary>
        private long m_TotalTime = 10000;

        /// <summary>
        /// Timer period in milliseconds for the timeline phase; at one step per tick, the 10
        /// reserved steps fill in about 2000 ms.
        /// </summary>
        private const double TIMER_INTERVAL = 200;
        /// <summary>
        /// Current bar position; it is changed only through PassedTime, so bindings and the taskbar
        /// stay in step.
        /// </summary>
        private long m_PassedTime;
        private bool m_CancelButtonEnable = true;
        /// <summary>
        /// Thumbnail completions counted on worker threads and compared with the material total to
        /// open m_imageWaitHandle.
        /// </summary>
        private int m_ImageCount = 0;
        /// <summary>
        /// OnClosing cancels every close request outside the timeline check while this is false.
        /// </summary>
        private bool m_CanCloseWin = false;
        /// <summary>
        /// Set by the completion rendezvous from the stop flags and cleared by a load error; read
        /// through LoadProjectSucess.
        /// </summary>
        private bool m_LoadProjectSuccess = false;
        /// <summary>
        /// Set in OnClosed only when the shared error flag was raised while this dialog was the
        /// error message parent.
        /// </summary>
        private bool m_LoadProjectErrorOccur = false;
        /// <summary>
        /// Set on the worker thread when a material task event carries a material.
        /// </summary>
        private bool m_IsLoadProjectMaterialNoEmpty = false;
        /// <summary>
        /// 工程是否为空
        /// </summary>
        private bool m_IsEmptyProject = true;
        /// <summary>
        /// Snapshot of the shared message-shown flag taken in OnClosed; the shared flag is reset
        /// right after.
        /// </summary>
        private bool m_LoadProjectMsgShowed = false;

        /// <summary>
        /// 工程名字
        /// </summary>
        private string m_ProjectName = string.Empty;

        /// <summary>
        /// 进度条显示的对象
        /// </summary>
        private ErrorMessager m_track;

        /// <summary>
        /// 对工程进度的操作对象
        /// </summary>
        private Poolbar.DataSource.IProcessControl m_ProcessControl;

        /// <summary>
        /// 是否为提早退出
        /// </summary>
        private bool m_IsCancelClick = false;
        /// <summary>
        /// Set when the user confirms stopping from the window close; LoadProjectCancel counts it
        /// together with m_IsCancelClick.
        /// </summary>
        private bool m_IsClickCloseButton = false;

        /// <summary>
        /// Set when the close attempt in CloseWindow throws, so a later close goes through even on
        /// a No answer.
        /// </summary>
        private bool m_IsCloseWindowError = false;

        /// <summary>
        /// 加载工程背后的线程
        /// </summary>
        private LoadProjectMaterialTaskCommand m_loadProjectCommand;

        /// <summary>
        /// The two rendezvous flags are read and written only inside lock (m_waitHandle), so when
        /// each side runs once, only the second side finds the other flag already set.
        /// </summary>
        private bool m_IsLoadProjectFinished = false;
        private bool m_IsLoadImageFnished = false;
        /// <summary>
        /// Manual-reset events stay open once set, so the error, cancel and completion paths can
        /// each set the same gate again without effect.
        /// </summary>
        private ManualResetEvent m_waitHandle;
        private ManualResetEvent m_waitAddHandle;
        private ManualResetEvent m_imageWaitHandle;

        /// <summary>
        /// Ensures that m_waitAddHandle is opened only by the first TaskWorking event.
        /// </summary>
        private bool m_IsTaskWorkingBegin;

        /// <summary>
        /// Exists only between timeline start and timeline end.
        /// </summary>
        DispatcherTimer m_timer;
        /// <summary>
        /// Both timeline handlers set this and nothing here clears it; once true, material counts
        /// are offset by ADDTIMELINETIME and the thumbnail total excludes it.
        /// </summary>
        private bool m_hasAddTimelineTime = false;

        /// <summary>
        /// True only between timeline start and timeline end; while it is set and cancelling is
        /// disabled, OnClosing refuses to close the window.
        /// </summary>
        private bool m_IsLoadingTimeline;

        /// <summary>
        /// Raised on the UI thread when the timeline phase begins.
        /// </summary>
        public event EventHandler TimelineLoadingStarted;

        /// <summary>
        /// Collects one detaching lambda per thumbnail command; OnClosed invokes them all at once.
        /// </summary>
        event RoutedEventHandler m_TaskWorkingEventUnreg;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProjectLoadingProgress()
        {
            PositonItemContainer.Register(this);
            this.InitializeComponent();

            // The load-error handler is registered before loading starts so early errors reach
            // this dialog; it is unregistered in OnClosed.
            PbProjectMgr.RegisteProjectLoadErrorEvent(new LoadProjectErrorEventHander(this.OnLoadProjectError));
            // Three gates shared with worker threads: m_waitHandle pairs project-load end with
            // material-list end, m_waitAddHandle opens once the first material task runs, and
            // m_imageWaitHandle opens once every thumbnail is counted.
            m_waitHandle = new ManualResetEvent(false);

            m_waitAddHandle = new ManualResetEvent(false);
            m_imageWaitHandle = new ManualResetEvent(false);
            this.Loaded += new RoutedEventHandler(this.ProjectLoadingProgress_Loaded);
            // The track supplies the LoadEvent source that the Loaded handler wires up, and its
            // messages are parented to this dialog.
            m_track = PbProjectMgr.CreateProjectTrack();
            m_track.MessageParent = this;
            // The path is captured here and handed to LoadProjectThread once the window has
            // loaded.
            m_ProjectName = PbProjectMgr.NewProjectFilePathToLoad;

            // The shared error flags are reset before loading, so OnClosed sees only errors and
            // messages raised during this load.
            PbCore.ErrorCase.IsLoadProjectErrorOccur = false;
            PbCore.ErrorCase.IsLoadProjectMsgShowed = false;
        }

        private PbControls.Taskbar m_Taskbar;
        private IntPtr taskbarWindowHandle = IntPtr.Zero;

        /// <summary>
        /// Shows taskbar progress for the load; the PassedTime setter and OnClosed use the handle
        /// stored here.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            m_Taskbar = Taskbar.Instance;

            Window window = this;
            // Taskbar progress is shown on the top-level owner's button, since this dialog is not
            // in the taskbar.
            while (window.Owner != null)
            {
                window = window.Owner;
            }

            taskbarWindowHandle = new System.Windows.Interop.WindowInteropHelper(window).Handle;

            m_Taskbar.SetProgressState(taskbarWindowHandle,
                    TaskbarButtonProgressState.Normal);
        }

        /// <summary>
        /// 响应加载工程后的错误
        /// </summary>
        /// <param name="e"></param>
        private void OnLoadProjectError(LoadProjectErrorEventArgs e)
        {
            // Load errors can arrive on any thread; they are re-raised on the UI thread with a
            // blocking Invoke. Once the user has stopped the load, errors are ignored and no gate
            // changes.
            if (this.Dispatcher.CheckAccess())
            {
                if (!m_IsCancelClick)
                {
                    PbCore.ErrorCase.ShowErrorMessage(e.FacadeException.ErrorID, this);
                    m_LoadProjectSuccess = false;
            
                    // Releasing every gate after an error lets waiting worker callbacks and
                    // CloseWindow continue instead of blocking forever.
                    m_imageWaitHandle.Set();
                    m_waitHandle.Set();
                    m_waitAddHandle.Set();

                    //此处修改了异步加载工程时弹出对话框造成对话框被挡的bug
                    if (PbApplication.AppManager.CurrentApp .MainWindow != null && this != PbApplication.AppManager.CurrentApp.MainWindow)
                    {
                        PbApplication.AppManager.CurrentApp.MainWindow.Activate();
                    }
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new
                            LoadProjectErrorEventHander(this.OnLoadProjectError), e);
            }
        }

        /// <summary>
        /// Marks the end of project loading. Any end event other than the all-zero one queues the
        /// filled material command, whose task events then drive the rest of the progress.
        /// </summary>
        private void LoadEvent_OnLoadEnd(object Sender, ILoadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                // Only an end event with both Percent and TotalTimelength at zero releases the
                // gates here; the pause lets the full bar be seen first.
                if (Param.Percent == Param.TotalTimelength && 0 == Param.TotalTimelength)
                {
                    PassedTime = TotalTime;
                    // The sleep blocks the dispatcher for 500 ms before the gates open.
                    System.Threading.Thread.Sleep(500);
                    m_imageWaitHandle.Set();
                    m_waitHandle.Set();
                    m_waitAddHandle.Set();
                }
                else if (null != m_loadProjectCommand)
                {
                    // The materials handed over while loading go into the tray on the task thread.
                    ThreadTaskManager.Instance.AddCommand(m_loadProjectCommand);
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new
                            LoadEndHandler(this.LoadEvent_OnLoadEnd), Sender, Param);
            }
        }

        /// <summary>
        /// Runs on whichever thread raises it, without marshalling, and collects each loaded
        /// material into the command before load end queues it; a material raised before load start
        /// has created the command is dropped.
        /// </summary>
        private void LoadEvent_OnLoading(object Sender, ILoadEventArgs Param)
        {
            Debug.Assert(null != Param);		
            if (null != m_loadProjectCommand)
            {
                m_loadProjectCommand.AddMaterial(Param.Material);
            }
        }

        /// <summary>
        /// 启动工程加载的异步线程，并注册进度更新相关的处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectLoadingProgress_Loaded(object sender,
                                                RoutedEventArgs e)
        {
            // When the main window is a TemplateAndBGMDlg, its IsCloseBySelf is set before loading
            // begins.
            if (Application.Current != null &&
                Application.Current.MainWindow != null)
            {
                TemplateAndBGMDlg templateAndBGMDlg = Application.Current.MainWindow as TemplateAndBGMDlg;

                if (templateAndBGMDlg != null)
                {
                    templateAndBGMDlg.IsCloseBySelf = true;
                }
            }

            // All six load events are subscribed before the thread starts, so none is missed;
            // OnClosed removes the same six.
            m_track.LoadEvent.OnLoadTimelineStart += new Poolbar.DataSource.ProjectData.LoadTimelineStartHandler(LoadEvent_OnLoadTimelineStart);
            m_track.LoadEvent.OnLoadTimelineEnd += new Poolbar.DataSource.ProjectData.LoadTimelineEndHandler(LoadEvent_OnLoadTimelineEnd);
            m_track.LoadEvent.OnLoading += new LoadingHandler(this.LoadEvent_OnLoading);
            m_track.LoadEvent.OnLoadCanceled += new LoadCancelHandler(this.LoadEvent_OnLoadCanceled);
            m_track.LoadEvent.OnLoadStart += new LoadStartHandler(this.LoadEvent_OnLoadStart);
            m_track.LoadEvent.OnLoadEnd += new LoadEndHandler(this.LoadEvent_OnLoadEnd);

            LoadProjectThread thread = new LoadProjectThread(m_ProjectName, m_track);
            // thread_Finished is one half of the completion rendezvous.
            thread.Finished += this.thread_Finished;
            thread.Execute();

            // Brings the dialog to the foreground after the loading thread has started.
            this.Activate();
        }

        /// <summary>
        /// Enters the timeline phase on the UI thread: cancelling is disabled, the bar maximum
        /// becomes the timeline length plus the reserved steps, and a timer starts stepping the
        /// bar.
        /// </summary>
        private void LoadEvent_OnLoadTimelineStart(object Sender, ILoadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                m_hasAddTimelineTime = true;
                m_IsLoadingTimeline = true;
                // Cancelling is disabled during the timeline phase; OnClosing also refuses to
                // close the window then.
                CancelButtonEnable = false;
                // The total is the timeline length plus ADDTIMELINETIME steps reserved for the
                // timeline phase; e.g. length 40 gives a maximum of 50.
                TotalTime = (long)Param.TotalTimelength + ADDTIMELINETIME;

                //提示
                m_timer = new DispatcherTimer(DispatcherPriority.Send);
                m_timer.Interval = TimeSpan.FromMilliseconds(TIMER_INTERVAL);
                m_timer.Tick += new EventHandler(this.m_timer_Tick);
                m_timer.Start();
                this.OnTimelineLoadingStarted();
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new LoadTimelineEndHandler(LoadEvent_OnLoadTimelineStart), Sender, Param);
            }
        }

        /// <summary>
        /// Steps the bar once per tick up to ADDTIMELINETIME. From 0, ten ticks reach 10; later
        /// ticks, or a value already above 10, leave it at 10.
        /// </summary>
        private void m_timer_Tick(object sender, EventArgs e)
        {
            if (this.PassedTime < ADDTIMELINETIME)
            {
                PassedTime = PassedTime + 1;
            }
            else
            {
                PassedTime = ADDTIMELINETIME;
            }
        }


        /// <summary>
        /// Leaves the timeline phase: the timer is stopped and released, cancelling is re-enabled,
        /// and the bar is pinned at the reserved steps so material counts continue from there. It
        /// expects timeline start to have created the timer.
        /// </summary>
        private void LoadEvent_OnLoadTimelineEnd(object sender, ILoadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                m_timer.Stop();
                m_timer = null;
                m_hasAddTimelineTime = true;
                CancelButtonEnable = true;
                m_IsLoadingTimeline = false;
                // Stop at 10 of Progress bar.
                PassedTime = ADDTIMELINETIME;
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new LoadTimelineStartHandler(LoadEvent_OnLoadTimelineEnd), sender, Param);
            }
        }


        /// <summary>
        /// Sets the bar maximum to the material total and creates the material command with its
        /// progress and end handlers; OnLoading and load end use the command only after this has
        /// run on the UI thread.
        /// </summary>
        private void LoadEvent_OnLoadStart(object Sender, ILoadEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                // The materials of the project are counted against this total.
                TotalTime = Param.TotalTimelength;
                m_loadProjectCommand = new LoadProjectMaterialTaskCommand();
                m_loadProjectCommand.TaskWorking += this.m_loadProjectCommand_TaskWorking;
                m_loadProjectCommand.TaskWorkEnded += this.m_loadProjectCommand_TaskWorkEnded;
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new LoadStartHandler(this.LoadEvent_OnLoadStart), Sender, Param);
            }
        }

        /// <summary>
        /// Subscribed only so the cancel notification has a handler; stopping is handled by the
        /// cancel paths and the gates.
        /// </summary>
        private void LoadEvent_OnLoadCanceled(object Sender)
        {
            // no statement
        }

        /// <summary>
        /// 工程目录下所有素材的缩略图已经加载完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void thread_Finished(object sender, RoutedEventArgs e)
        {
            // Project-load end and material-list end can arrive in either order; the first to
            // arrive waits on m_waitHandle and the second sets it, so CloseWindow runs once in the
            // normal path.
            bool isFirstToEnd;
            lock (m_waitHandle)
            {
                m_IsLoadProjectFinished = true;
                isFirstToEnd = !m_IsLoadImageFnished;
            }
            if (isFirstToEnd)
            {
                // A worker thread waits here; when the other side, an error or a stop sets the
                // gate, it derives the result from the stop flags and requests the close.
                m_waitHandle.WaitOne();
                m_LoadProjectSuccess =
                    !(m_IsClickCloseButton || m_IsCancelClick);
                CloseWindow();
            }
            else
            {
                m_waitHandle.Set();
            }

            // Runs on both sides after the rendezvous and records whether the current project has
            // a timeline object.
            if (PbProjectMgr.CurrentProject != null && PbProjectMgr.CurrentProject.TimelineObject != null)
            {
                PbProjectMgr.IsPreviewQualityWarningShowed = true;
            }
            else
            {
                PbProjectMgr.IsPreviewQualityWarningShowed = false;
            }
        }

        /// <summary>
        /// On the UI thread, runs the closing sequence in order: the gate wait, releasing the
        /// material command, allowing OnClosing to pass, and the close itself.
        /// </summary>
        private void CloseWindow()
        {
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    // Closing waits until the first material task has run, or until an error or
                    // cancel has opened this gate.
                    m_waitAddHandle.WaitOne();

                    // A zero timeout only polls the thumbnail gate; closing does not wait for
                    // thumbnails.
                    m_imageWaitHandle.WaitOne(0, false);
                    // Dropping the command makes any later OnLoading or load end call do nothing.
                    m_loadProjectCommand = null;
                    // This must be set before Close; otherwise OnClosing cancels the close.
                    CanCloseWin = true;
                    // Close raises OnClosing; outside the timeline phase, after success or a stop,
                    // no prompt is shown and CanCloseWin lets the close through.
                    this.Close();

                    // 此处修改了异步加载工程时弹出对话框造成对话框被挡的bug
                    if (PbApplication.AppManager.CurrentApp.MainWindow != null && this != PbApplication.AppManager.CurrentApp.MainWindow)
                    {
                        PbApplication.AppManager.CurrentApp.MainWindow.Activate();
                    }
                }
                catch
                {
                    // If closing fails, OnClosing later allows the close, and a standard
                    // dialog-class window with the application title is destroyed so it cannot
                    // stay open orphaned.
                    m_IsCloseWindowError = true;

                    string sTitle = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                    IntPtr msgHandle = APIs.FindWindow("#32770", sTitle);

                    if (IntPtr.Zero != msgHandle)
                    {
                        APIs.DestroyWindow(msgHandle);
                    }
                }
            }
            else
            {
                // Called from a worker thread; the close is queued at idle priority and not waited
                // for.
                this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new
                            CloseWindowEventHandler(this.CloseWindow));
            }
        }

        /// <summary>
        /// Looks up PMB information for the material's file and copies its date-time onto the
        /// material; a missing record or an empty date leaves the material's value unchanged.
        /// </summary>
        private void SetDateTimeFromPMB(Poolbar.DataSource.ProjectData.IMaterial material)
        {
            string path = material.Filename;

            IHelperFacade helperFacade = HelperFacade.CreateInstance();
            IPMBInfo info = helperFacade.GetInfoFromPMB(path);
            if (null != info)
            {
                if (!string.IsNullOrEmpty(info.DateTime))
                {
                    //// 设置图片的拍摄日期
                    material.DateTime = info.DateTime;
                }
            }
        }

        /// <summary>
        /// Handles each material task event on both threads. The worker pass counts thumbnail
        /// events and records non-empty materials, then re-raises the event on the UI thread, where
        /// the material is registered and the bar moves. Because the UI pass re-enters from the
        /// top, the first-event gate code runs on both passes, guarded by m_IsTaskWorkingBegin.
        /// </summary>
        private void m_loadProjectCommand_TaskWorking(object sender, TaskWorkingEventArgs e)
        {
            //当加入素材缩略图线程开始执行时，不能再添加线程加素材缩略图
            m_IsEmptyProject = false;
            // The first event opens m_waitAddHandle, which CloseWindow waits on before closing.
            if (!m_IsTaskWorkingBegin)
            {
                m_IsTaskWorkingBegin = true;
                m_waitAddHandle.Set();
            }
            LoadProjectMaterialWorkingEventArgs eUI; //线程所执行的事件数据结构
            if (this.Dispatcher.CheckAccess())
            {
                // While cancelling is disabled, whether during the timeline phase or after a stop,
                // updates are ignored.
                if (!CancelButtonEnable)
                {
                    return;
                }

                // While the application is quitting, the dialog closes here, and OnClosing takes
                // the stop answer as Yes without a prompt.
                if (PbProjectMgr.IsExecuteQuitCommand)
                {
                    this.Close();
                    return;
                }

                // Events from the material command are expected to be
                // LoadProjectMaterialWorkingEventArgs.
                eUI = (LoadProjectMaterialWorkingEventArgs)e;
                //// 增加可以允许r200等具有素材信息的文件没有缩略图
                if (null != eUI.Material)
                {    //// 有素材信息时才读取缩略图文件
                    // Status and extra data are filled in before the material is added to the
                    // shared collection.
                    PbCore.SumuraiStatusToolTipConverter.SetSamuraiStatus((ISamuraiItemBase)eUI.Material);

                    PbMaterialMgr.FillSamuraiDataAfterAdd((IMaterialAdvanceBase)eUI.Material);

                    //// 通过PMB数据修改图片的拍摄日期
                    SetDateTimeFromPMB(eUI.Material);

                    ((System.Collections.ObjectModel.Collection<IMaterialAdvanceBase>)PbMaterialMgr.GetMaterialCollection()).Add((IMaterialAdvanceBase)eUI.Material);
                    // Each material gets its own thumbnail task; its handler is detached when the
                    // window closes through m_TaskWorkingEventUnreg.
                    AttachImageTaskCommand command = new AttachImageTaskCommand();
                    // One thumbnail command is made per material and queued on the same task
                    // manager.
                    command.AttachImageMaterialList.Add(eUI.Material);
                    command.TaskWorking += this.AttachImageTaskWorking;
                    ThreadTaskManager.Instance.AddCommand(command);
                    // The lambda captures this command, so OnClosed detaches the handler from each
                    // command separately.
                    this.m_TaskWorkingEventUnreg += (object d, RoutedEventArgs ec) =>
                    {
                        command.TaskWorking -= this.AttachImageTaskWorking;
                    };
                }
                if (m_hasAddTimelineTime)
                {
                    // Material progress counts after the reserved timeline steps, e.g. 3 added
                    // materials show 13 of the total.
                    PassedTime = eUI.AddedMaterialCount + ADDTIMELINETIME;
                }
                else
                {
                    PassedTime = eUI.AddedMaterialCount;
                }
                // The remaining-time estimate comes straight from the task event.
                LeftTime = eUI.LeftTime;
                return;
            }

            // The worker pass starts here, since the UI pass always returns above.
            eUI = (LoadProjectMaterialWorkingEventArgs)e;
            if (null == eUI.Material)
            {
                // On the worker thread an event without a material is counted as a thumbnail; once
                // the count reaches the material total, which excludes the timeline steps, the
                // thumbnail gate opens.
                this.m_ImageCount++;
                // For example, with TotalTime 50 after a timeline phase the gate opens on the 40th
                // count; without a timeline phase it opens when the count equals TotalTime.
                long totalTime = ((m_hasAddTimelineTime) ? TotalTime - ADDTIMELINETIME : TotalTime);
                
                if (m_ImageCount == totalTime)
                {
                    this.m_imageWaitHandle.Set();
                }
            }
            if (eUI.Material != null)
            {
                this.m_IsLoadProjectMaterialNoEmpty = true;
            }
            // The worker blocks until the UI thread has handled the same event.
            this.Dispatcher.Invoke(DispatcherPriority.Send, new TaskWorkingEventHandler(m_loadProjectCommand_TaskWorking), sender, e);
        }

        /// <summary>
        /// Assigns each finished thumbnail to its material on the UI thread; the worker pass counts
        /// it first and then blocks until the UI thread has applied it.
        /// </summary>
        private void AttachImageTaskWorking(object sender, TaskWorkingEventArgs e)
        {
            AttachImageTaskWorkingEventArgs eArgs;
            if (this.Dispatcher.CheckAccess())
            {
                eArgs = (AttachImageTaskWorkingEventArgs)e;
                eArgs.Material.ThumbnailImage = eArgs.ImageSource;
            }
            else
            {
                // Thumbnail completions are counted on the worker thread before marshalling, with
                // the same total as above.
                m_ImageCount++;
                // For example, with 8 materials and no timeline phase, the 8th count opens
                // m_imageWaitHandle; both count sites share m_ImageCount.
                long totalTime = (m_hasAddTimelineTime) ? TotalTime - ADDTIMELINETIME : TotalTime;
                if (m_ImageCount == totalTime)
                {
                    this.m_imageWaitHandle.Set();
                }

                this.Dispatcher.Invoke(DispatcherPriority.Send, new TaskWorkingEventHandler(AttachImageTaskWorking), sender, e);
            }
        }

        /// <summary>
        /// 所有素材已经添加完毕,只需要等素材缩略图的添加完成和工程的加载完成信号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_loadProjectCommand_TaskWorkEnded(object sender, TaskWorkEndedEventArgs e)
        {
            // Other half of the completion rendezvous, raised when the material command has ended
            // its work; it mirrors thread_Finished.
            bool isFirstToEnd;
            lock (m_waitHandle)
            {
                this.m_IsLoadImageFnished = true;
                isFirstToEnd = !this.m_IsLoadProjectFinished;
            }
            if (isFirstToEnd)
            {
                m_waitHandle.WaitOne();
                m_LoadProjectSuccess =
                    !(m_IsClickCloseButton || m_IsCancelClick);
                CloseWindow();
            }
            else
            {
                m_waitHandle.Set();
            }
        }

        /// <summary>
        /// The load is suspended while the stop prompt is open; No resumes it, and Yes stops it
        /// when a process control is present.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // 暂停任务队列
            if (null != m_ProcessControl)
            {
                m_ProcessControl.Suspend();
            }

            try
            {
                MessageBoxResult messageResult;
                messageResult = PbMessageBox.ShowStopProjectLoading(this);
                
                if (MessageBoxResult.Yes == messageResult)
                {
                    if (null != m_ProcessControl)
                    {
                        //点击过"停止"
                        m_IsCancelClick = true;

                        // 按钮不可用
                        CancelButtonEnable = false;

                        // Opening both gates first lets CloseWindow and any waiting callbacks
                        // proceed once the rendezvous releases.
                        m_imageWaitHandle.Set();

                        m_waitAddHandle.Set();

                        // 可能异步进程会造成同时获得m_LoadProjectSuccess变量，从
                        // 而造成CloseWindow()有两个线程同时执行，需要先暂停进程
                        // 再检查结束状态
                        m_loadProjectCommand.Stop();

                        // m_waitHandle is opened last, after the cancel flag is set, so a waiting
                        // rendezvous side derives an unsuccessful result.
                        m_ProcessControl.Cancel();
                        m_waitHandle.Set();
                    }
                }
                else
                {
                    if (null != m_ProcessControl)
                    {
                        m_ProcessControl.Resume();
                    }
                }
            }
            catch{;}
        }



        #region

        /// <summary>
        /// Restores the taskbar, detaches every handler this dialog added, and copies the shared
        /// error state into this dialog's result fields before the base close.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
		    m_Taskbar.SetProgressState(taskbarWindowHandle,
                                       TaskbarButtonProgressState.NoProgress);
            Debug.Assert(null != m_track);
            // Removing with a new delegate works because delegates with the same target and method
            // compare equal.
            m_track.LoadEvent.OnLoading -= new LoadingHandler(this.LoadEvent_OnLoading);
            m_track.LoadEvent.OnLoadCanceled -= new LoadCancelHandler(this.LoadEvent_OnLoadCanceled);
            m_track.LoadEvent.OnLoadStart -= new LoadStartHandler(this.LoadEvent_OnLoadStart);
            m_track.LoadEvent.OnLoadEnd -= new LoadEndHandler(this.LoadEvent_OnLoadEnd);
            m_track.LoadEvent.OnLoadTimelineStart -= new Poolbar.DataSource.ProjectData.LoadTimelineStartHandler(LoadEvent_OnLoadTimelineStart);
            m_track.LoadEvent.OnLoadTimelineEnd -= new Poolbar.DataSource.ProjectData.LoadTimelineEndHandler(LoadEvent_OnLoadTimelineEnd);

            PbProjectMgr.UnRegisteProjectLoadErrorEvent(new LoadProjectErrorEventHander(this.OnLoadProjectError));

            // The shared error flag is taken over only once, and only when this dialog is the
            // error message parent; it is then reset for the next load.
            if (!m_LoadProjectErrorOccur && null != PbCore.ErrorCase.MessageParent)
            {
                ProjectLoadingProgress temp = PbCore.ErrorCase.MessageParent as ProjectLoadingProgress;

                if (null != temp && temp == this)
                {
                    if (PbCore.ErrorCase.IsLoadProjectErrorOccur)
                    {
                         PbCore.ErrorCase.IsLoadProjectErrorOccur = false;
                        m_LoadProjectErrorOccur = true;
                    }
                }
            }
            
            m_LoadProjectMsgShowed = PbCore.ErrorCase.IsLoadProjectMsgShowed;
            if (PbCore.ErrorCase.IsLoadProjectMsgShowed)
            {
                PbCore.ErrorCase.IsLoadProjectMsgShowed = false;
            }

            // Unregistering and copying error state happen before the base close, so later load
            // events no longer reach this closed window.
            base.OnClosed(e);
            

            // 加载工程的状态
            if (Poolbar.EngineFacade.ErrorId.LaunchProjectHasUnfoundMediaError == PbCore.ErrorCase.MErrorId)
            {
                // An unfound-media error sets the project manager's missing-audio flag, and the
                // shared error id is reset to MaybeGoodEnough.
                PbProjectMgr.IsLoadProjectMissAudio = true;
                PbCore.ErrorCase.MErrorId = Poolbar.EngineFacade.ErrorId.MaybeGoodEnough;
            }

            if (m_TaskWorkingEventUnreg != null)
            {
                // Detaches the thumbnail handlers attached to each per-material command.
                m_TaskWorkingEventUnreg(null, null);
            }
        }

        /// <summary>
        /// Decides whether a close request goes ahead. During the timeline phase it is refused
        /// outright; otherwise a load that has neither succeeded nor been stopped asks whether to
        /// stop, and the outcome is the negation of CanCloseWin.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!CancelButtonEnable)
            {
                if (m_IsLoadingTimeline)
                {
                    // The window cannot be closed while the timeline is loading.
                    e.Cancel = true;
                    base.OnClosing(e);
                    return;
                }
            }
            // Only a close that is not already the result of success or a stop asks the user;
            // while the application is quitting it counts as Yes without asking.
            if (!LoadProjectSucess && !m_IsCancelClick && !m_IsClickCloseButton)
            {
                try
                {
                    MessageBoxResult messageResult = MessageBoxResult.Yes;
                    if (!PbProjectMgr.IsExecuteQuitCommand)
                    {
                        messageResult = PbMessageBox.ShowStopProjectLoading(this);
                    }
                    
                    if (MessageBoxResult.Yes == messageResult)
                    {
                        if (null != m_ProcessControl)
                        {
                            // Same stop sequence as the cancel handler, with the close flag set
                            // instead of the cancel flag, so LoadProjectCancel is true either way.
                            m_IsClickCloseButton = true;
                            m_imageWaitHandle.Set();
                            m_waitAddHandle.Set();
                            CancelButtonEnable = false;
                            m_loadProjectCommand.Stop();

                            m_ProcessControl.Cancel();
                            m_waitHandle.Set();
                        }
                    }
                    else if (m_IsCloseWindowError)
                    {
                        // After a failed close, a No answer still lets the window close.
                        CanCloseWin = true;
                    }
                    else
                    {
                        if (null != m_ProcessControl)
                        {
                            m_ProcessControl.Resume();
                        }
                        // A plain No resumes the load and keeps the window open.
                        this.CanCloseWin = false;
                    }
                }
                catch{;}

            }

            // The close goes ahead only after CloseWindow or a failed close has set CanCloseWin.
            e.Cancel = !this.CanCloseWin;
            base.OnClosing(e);
        }

        /// <summary>
        /// Escape mirrors the cancel handler and is ignored while cancelling is disabled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Check CancelButtonEnable.
                if (CancelButtonEnable)
                {
    
                    // 暂停任务队列
                    if (null != m_ProcessControl)
                    {
                        m_ProcessControl.Suspend();
                    }

                    try
                    {
                        MessageBoxResult messageResult;
                        messageResult = PbMessageBox.ShowStopProjectLoading(this);

                        if (MessageBoxResult.Yes == messageResult)
                        {
                            if (null != m_ProcessControl)
                            {
                                //点击过“停止”
                                m_IsCancelClick = true;

                                // 按钮不可用
                                CancelButtonEnable = false;

                                m_imageWaitHandle.Set();
                                m_waitAddHandle.Set();
                                // 可能异步进程会造成同时获得m_LoadProjectSuccess变量，从
                                // 而造成CloseWindow()有两个线程同时执行，需要先暂停进程
                                // 再检查结束状态
                                m_loadProjectCommand.Stop();

                                m_ProcessControl.Cancel();

                                m_waitHandle.Set();
                            }
                        }
                        else
                        {
                            if (null != m_ProcessControl)
                            {
                                m_ProcessControl.Resume();
                            }
                        }
                    }
                    catch{;}
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only from material task events on the UI thread; raises PropertyChanged for bound
        /// views.
        /// </summary>
        public long LeftTime
        {
            set
            {
                m_LeftTime = value;
                this.OnPropertyChanged("LeftTime");
            }
            get
            {
                return m_LeftTime;
            }
        }

        /// <summary>
        /// Bar maximum, set at load start to the material total and at timeline start to the
        /// timeline length plus ADDTIMELINETIME.
        /// </summary>
        public long TotalTime
        {
            get
            {
                return m_TotalTime;
            }
            set
            {
                m_TotalTime = value;
                this.OnPropertyChanged("TotalTime");
            }
        }

        /// <summary>
        /// Bar value; each set notifies bindings and mirrors the pair onto the taskbar button of
        /// the top-level owner, so it relies on OnLoaded having stored the taskbar.
        /// </summary>
        public long PassedTime
        {
            get
            {
                return m_PassedTime;
            }
            set
            {
                m_PassedTime = value;
                this.OnPropertyChanged("PassedTime");
                // The taskbar value is cast to int; totals beyond int range would not display
                // correctly.
                m_Taskbar.SetProgressValue(taskbarWindowHandle,
                                     (int)PassedTime,
                                     (int)TotalTime);
            }
        }

        /// <summary>
        /// Besides the button state, this flag makes material updates skip the UI pass and lets
        /// OnClosing refuse closes during the timeline phase.
        /// </summary>
        public bool CancelButtonEnable
        {
            set
            {
                m_CancelButtonEnable = value;
                this.OnPropertyChanged("CancelButtonEnable");
            }
            get
            {
                return m_CancelButtonEnable;
            }
        }

        /// <summary>
        /// Raises no notification; only OnClosing reads it.
        /// </summary>
        public bool CanCloseWin
        {
            set
            {
                m_CanCloseWin = value;
            }
            get
            {
                return m_CanCloseWin;
            }
        }

        /// <summary>
        /// Result read after closing; set by the completion rendezvous and cleared by a load error.
        /// </summary>
        public bool LoadProjectSucess
        {
            get
            {
                return m_LoadProjectSuccess;
            }
        }

        /// <summary>
        /// True when the user confirmed stopping from the cancel handler, Escape or the window
        /// close.
        /// </summary>
        public bool LoadProjectCancel
        {
            get
            {
                return m_IsClickCloseButton || m_IsCancelClick;
            }
        }

        public bool LoadProjectErrorOccur
        {
            get
            {
                return m_LoadProjectErrorOccur;
            }
        }

        /// <summary>
        /// Stays true unless a material task event arrives.
        /// </summary>
        public bool IsEmptyProject
        {
            get
            {
                return m_IsEmptyProject;
            }
        }

        public bool IsLoadProjectMaterialNoEmpty
        {
            get
            {
                return m_IsLoadProjectMaterialNoEmpty;
            }
        }

        /// <summary>
        /// Copied from the shared flag in OnClosed, so it is meaningful only after closing.
        /// </summary>
        public bool LoadProjectMsgShowed
        {
            get
            {
                return m_LoadProjectMsgShowed;
            }
        }


        #endregion

        #region

        /// <summary>
        /// Raises TimelineLoadingStarted on the caller's thread, which is the UI thread at the
        /// single call site above.
        /// </summary>
        private void OnTimelineLoadingStarted()
        {
            if (null != TimelineLoadingStarted)
            {
                this.TimelineLoadingStarted(this, EventArgs.Empty);
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter call inside this class happens on the UI thread, so handlers run there.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IWin32Window Members

        /// <summary>
        /// Forms窗口
        /// </summary>
        public System.Windows.Forms.IWin32Window WinForm
        {
            // Both interface properties return this dialog itself, for Windows Forms and WPF
            // owners respectively.
            get { return this; }
        }

        /// <summary>
        /// WPF窗口
        /// </summary>
        public System.Windows.Window WPFWindow
        {
            get { return this; }
        }

        /// <summary>
        /// 窗口句柄
        /// </summary>
        public IntPtr Handle
        {
            // The handle is fetched on each read rather than cached.
            get { return WindowHandleGetter.GetWindowHandle(this); }
        }

        #endregion

    }
}
