/*
 * Runs the application's startup, shutdown and command-line handling. OnStartup makes the
 * executable's folder current, creates the project, and shuts down if there are no templates or
 * they cannot be read. It then hides a guest window, starts a background thread that downloads
 * service info, and either passes queued command-line commands to the Commander or enters
 * asMaterial. Activate brings the main window and any chain of child popups to the front and
 * decides whether queued commands may run now; during timeline making or export it can instead
 * raise that task's outer error. RaiseCommandChanged hands commands to an ICommandReceiver and
 * then resets the CommandLineMgr.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using PbCore;
using PbControls;
using Briradex.Export;
using Briradex.PoolBar.State;
using Briradex.PoolBar.Dialog.Material;
using Briradex.PoolBar.Dialog.TemplateAndBGM;
using Briradex.PoolBar.Dialog;
using Briradex.PoolBar.App;

namespace PbApplication
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Members
        /// <summary>
        /// 命令行列表。
        /// </summary>
        Collection<ICommandLineCmd> m_commandCollection = new Collection<ICommandLineCmd>();
        /// <summary>
        /// Stays null until AddCommandList runs; each call replaces it with a new manager.
        /// </summary>
        CommandLineMgr m_commandMgr = null;
        /// <summary>
        /// Set from outside through HasCommandLine; in Activate it gates the outer-error handling
        /// of running exports and timeline making.
        /// </summary>
        bool m_bHasCommandLine = false;
        /// <summary>
        /// Set once in OnStartup, only after the template checks have passed.
        /// </summary>
        bool m_IsStartUp = false;
        /// <summary>
        /// 是否显示了VAIO错误提示。
        /// </summary>
        bool m_IsPELVOVANErrorShowing = false;
        bool m_IsSaveProjectMessageShowing = false;

        /// <summary>
        /// 命令行执行器。
        /// </summary>
        CommandInterpreter m_commandInterpreter;

        /// <summary>
        /// 包含进度条的窗体（制作样片，输出文件）。
        /// </summary>
        System.Windows.Window m_windowWithProgressBar;

        /// <summary>
        /// 进度窗体。
        /// </summary>
        IExportProgressWindow m_ExportProgressWindow;


        #endregion

        
        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public App()
        {
            // The handlers subscribed here live in App.cs. The events are static, so the
            // PbPelvovanUpdateManager events hold references to this App instance.
            this.m_commandInterpreter = new CommandInterpreter();
            
            PbCore.PbPelvovanUpdateManager.GetStringed      += new EventHandler<StringEventArgs>(this.PbPelvovanUpdateManager_GetStringed);
            PbCore.PbPelvovanUpdateManager.MenuItemed       += new EventHandler<MenuItemEventArgs>(this.PbPelvovanUpdateManager_MenuItemed);
            PbCore.PbPelvovanUpdateManager.OccurErrored     += new EventHandler<ErrorEventArgs>(this.PbPelvovanUpdateManager_OccurErrored);
            PbCore.PbPelvovanUpdateManager.Canceled         += new EventHandler<DownloadCancelEventArgs>(this.PbPelvovanUpdateManager_Canceled);

            // These are the starting values the Pelvovan update fields keep until
            // SettingPelvovanUpdate and its events change them.
            this.m_PelvovanUpdateContent = String.Empty;
            this.m_HomePageContent = String.Empty;
            this.m_IsMenuCheck = false;
            this.m_DownLoadState = DownloadType.NotDownLoad;
            this.m_UpdateEnable = false;
            this.m_HomePageEnable = false;
            this.m_PelvovanUpdated = false;
        }
        #endregion

        #region Properties
        public Collection<ICommandLineCmd> CommandCollection
        {
            get
            {
                return m_commandCollection;
            }
        }

        public CommandLineMgr CommandMgr
        {
            get
            {
                return m_commandMgr;
            }
        }
        
        /// <summary>
        /// 是否具有命令行。
        /// </summary>
        public bool HasCommandLine
        {
            get
            {
                return m_bHasCommandLine;
            }
            set
            {
                m_bHasCommandLine = value;
            }
        }

        /// <summary>
        /// 是否是启动状态
        /// </summary>
        public bool IsStartUp
        {
            get
            {
                return this.m_IsStartUp;
            }
        }

        /// <summary>
        /// 是否显示了VAIO错误。
        /// </summary>
        public bool IsPELVOVANErrorShowing
        {
            get
            {
                return m_IsPELVOVANErrorShowing;
            }
        }

        public bool IsSaveProjectMessageShowing
        {
            get
            {
                return m_IsSaveProjectMessageShowing;
            }
            set
            {
                m_IsSaveProjectMessageShowing = value;

            }
        }

        public CommandInterpreter Commander
        {
            get
            {
                return m_commandInterpreter;
            }
        }

        /// <summary>
        /// 获取或设置包含进度条的窗体（制作样片，输出文件）。
        /// </summary>
        public System.Windows.Window WindowWithProgressBar
        {
            get
            {
                return this.m_windowWithProgressBar;
            }
            set
            {
                // A null value is ignored, so only WindowWithProgressBarClosed clears the field
                // once the window closes.
                if (value != null)
                {
                    this.m_windowWithProgressBar = value;
                    this.m_windowWithProgressBar.Closed += new EventHandler(this.WindowWithProgressBarClosed);
                }
            }
        }

        /// <summary>
        /// 获取或设置进度窗体。
        /// </summary>
        public IExportProgressWindow ExportProgressWindow
        {
            get
            {
                return this.m_ExportProgressWindow;
            }
            set
            {
                // A null value is ignored, so once a window has been set the property can only be
                // replaced, never cleared.
                if (value != null)
                {
                    this.m_ExportProgressWindow = value;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// 添加命令行。
        /// </summary>
        /// <param name="commandLines"></param>
        public void AddCommandList(System.Collections.ObjectModel.ReadOnlyCollection<string> commandLines)
        {
            // The manager is replaced on each call, while the parsed commands are appended to
            // m_commandCollection, which is not cleared here; repeated calls therefore accumulate
            // commands.
            this.m_commandMgr = new CommandLineMgr();
            
            Collection<ICommandLineCmd> ICommadList;
            int i;

            if (AppManager.CurrentApp.IsPELVOVANErrorShowing)
            {
                ICommadList = m_commandMgr.GetCommandList(commandLines);
                for (i = 0; i < ICommadList.Count; i++)
                {
                    this.m_commandCollection.Add(ICommadList[i]);
                }
            }
            else
            {
                Collection<ICommandLineCmd> ICommadList2 = m_commandMgr.GetCommandList(commandLines);
                for (int j = 0; j < ICommadList2.Count; j++)
                {
                    this.m_commandCollection.Add(ICommadList2[j]);
                }
            }
        }

        public void Activate()
        {          
            if (null == this.MainWindow)
            {
                return;
            }      
            // A minimized main window is restored before it is brought to the front.
            if (this.MainWindow.WindowState == WindowState.Minimized)
            {
                this.MainWindow.WindowState = WindowState.Normal;     
            }

            IntPtr handle = WindowHandleGetter.GetWindowHandle(this.MainWindow);
            
            ForegroundSetter.ActiveForeWindow(this.MainWindow);
            bool isExecuteCommandLine = true;
            // Popup chain walk, as in StateManager's Activated handler; any child popup found
            // blocks running commands right away.
            while (PbProjectMgr.isHasChildWindowShowing(handle))
            {
                isExecuteCommandLine = false;

                handle = PbProjectMgr.PopupHwnd;
                if (handle == IntPtr.Zero)
                {
                    break;
                }

                ForegroundSetter.ActiveForeWindow(handle);
            }

            // Commands never run directly while a project is loading or a timeline is being made.
            if (StateManager.CurrentState == AppState.asLoadProject || StateManager.CurrentState == AppState.asMakeTimeline)
            {
                isExecuteCommandLine = false;
            }

            // A blocked call still runs commands when the current option is Quit. So commands run
            // if nothing blocks, or if the option is Quit.
            if (isExecuteCommandLine || ((!isExecuteCommandLine) && CommandOption.Quit == this.m_commandMgr.CurrentCommandOption))
            {
                this.ProcessCommandLine(this.Commander);
            }
            else
            {
                // In asMaterial with a progress window open in the material area, None and Input
                // commands still run.
                if (AppState.asMaterial == StateManager.CurrentState)
                {
                    MaterialDlg curDlg = null;

                    if (AppManager.CurrentApp.MainWindow != null)
                    {
                        curDlg = AppManager.CurrentApp.MainWindow as MaterialDlg;
                    }
                    if (curDlg != null && (curDlg.MaterialAreaPart.ProgressWin != null))
                    {
                        if (CommandOption.None == this.m_commandMgr.CurrentCommandOption
                        || CommandOption.Input == this.m_commandMgr.CurrentCommandOption)
                        {
                            this.ProcessCommandLine(this.Commander);
                        }
                    }
                }
                else
                {
                    // The flag is set around each outer-error raise and cleared afterwards, so an
                    // Activate call that re-enters while an error is being raised skips this
                    // block.
                    if (!this.m_IsPELVOVANErrorShowing && this.HasCommandLine)
                    {
                        // During a file export the outer error is raised unless the pending
                        // command is Quit.
                        if (PbProjectMgr.IsFileExporting)
                        {
                            m_IsPELVOVANErrorShowing = true;
                            if (m_commandMgr == null || m_commandMgr.CurrentCommandOption != CommandOption.Quit)
                            {
                                PbExportManager.RaiseTimelineOuterError();
                            }
                            m_IsPELVOVANErrorShowing = false;
                        }
                        // During timeline making the error goes to the MakeTimelineProgress
                        // window, with no Quit exception.
                        if (PbProjectMgr.IsMakingTimeline && this.m_windowWithProgressBar != null)
                        {
                            Briradex.PoolBar.Dialog.MakeTimelineProgress progress = m_windowWithProgressBar as Briradex.PoolBar.Dialog.MakeTimelineProgress;
                            if (progress != null)
                            {
                                m_IsPELVOVANErrorShowing = true;
                                progress.RaiseTimelineOuterError();
                                m_IsPELVOVANErrorShowing = false;
                            }
                        }
                        // An MP4 export handles the error like a file export, but through its
                        // MP4ExportProgress window.
                        if (PbProjectMgr.IsMP4Exporting && this.m_windowWithProgressBar != null)
                        {
                            MP4ExportProgress mp4Progress = m_windowWithProgressBar as MP4ExportProgress;
                            if (mp4Progress != null)
                            {
                                m_IsPELVOVANErrorShowing = true;
                                if (m_commandMgr == null || m_commandMgr.CurrentCommandOption != CommandOption.Quit)
                                {
                                    mp4Progress.RaiseTimelineOuterError();
                                }
                                m_IsPELVOVANErrorShowing = false;
                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// 参见<see cref="Application.OnExit"/>。
        /// </summary>
        /// <param name="e"></param>
        protected override void 
            OnExit(ExitEventArgs e)
        {
            // Helpers and background work are released before base.OnExit raises the Exit event.
            PowerLimitManager.CreateInstance().Dispose();
            VolumeControl.Instance.Dispose();
            PbCore.PbFacadeManager.DisposeHelperFacde();
            PbCore.PbMaterialMgr.CloseAllExtendWhenExitApp();
            PbCore.PbSourceMgr.StopAttachImage();
            PbCore.ThreadTaskManager.Instance.RemoveAllTask();
            base.OnExit(e);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // 启动进入到Exe运行路径
            System.Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

            // The project is created before the template checks, so it exists even on the shutdown
            // paths.
            PbCore.PbProjectMgr.CreateProject();
            
            // With no templates at all, or templates that cannot be read, startup shows a message
            // and shuts down.
            if (0 == PbCore.PbTemplateMgr.GetTemplateCollection().Count)
            {
                PbCore.PbMessageBox.ShowTemplatesEmptyInfo(null);

                Application.Current.Shutdown();
                return;
            }
            if (!PbCore.PbTemplateMgr.IsTemplateAccessed())
            {
                PbCore.PbMessageBox.ShowTemplatesEmptyInfo(null);

                Application.Current.Shutdown();
                return;
            }
            
            // The window is found by its title and hidden, since nCmdShow 0 is SW_HIDE.
            IntPtr hwnd = APIs.FindWindow(null, PbCore.GuestHideWindow.GUESTHIDEWINDOWTITLE);
            APIs.ShowWindow(hwnd, 0);

            m_IsStartUp = true;

            // A failure to start the thread is swallowed. As a background thread, it does not keep
            // the process alive at exit.
            try
            {
                System.Threading.Thread downServiceInfoThread = new System.Threading.Thread(new System.Threading.ThreadStart(DownLoadServicesInfo));
                downServiceInfoThread.IsBackground = true;
                downServiceInfoThread.Start();
            }
            catch
            {
            }
            // Commands queued before startup take over from the default asMaterial entry. Either
            // path is the first use of StateManager here, which installs the state filters.
            if (this.m_commandCollection.Count > 0)
            {
                ProcessCommandLine(this.Commander);
            }
            else
            {
                StateManager.SetState(AppState.asMaterial);
            }

            // base.OnStartup raises the Startup event, so its subscribers run after the first
            // state is already set.
            base.OnStartup(e);
            
        }

        private void DownLoadServicesInfo()
        {
            PbCore.PbFacadeManager.CreateHelperFacde().DownloadServiceInfo(null);
        }

        /// <summary>
        /// The receiver here is the Commander, a CommandInterpreter, not a window.
        /// </summary>
        private void ProcessCommandLine(ICommandReceiver receiver)
        {
            this.RaiseCommandChanged(receiver);
        }

        private void startUpWin_Loaded(object sender, RoutedEventArgs e)
        {          
            if (0 < m_commandCollection.Count)
            {
                Window window = sender as Window;

                System.Threading.ThreadStart start = () =>
                {
                    this.RaiseCommandChanged(sender as Window);
                };              

                // BeginInvoke at Send priority queues the command delivery to run after the Loaded
                // handler has returned.
                window.Dispatcher.BeginInvoke(DispatcherPriority.Send, start);
            }
        }

        /// <summary>
        /// 引发命令行事件。
        /// </summary>
        /// <param name="receiver"></param>
        protected virtual void RaiseCommandChanged(ICommandReceiver receiver)
        {
            // When the receiver cannot take commands, nothing happens and the manager is not
            // reset, so the commands stay queued for a later attempt.
            if (receiver != null && receiver.CanReceiveCommand)
            {
                receiver.ReceiveCommand(m_commandMgr, this.m_commandCollection);

                if (null != m_commandMgr)
                {
                    m_commandMgr.Reset();
                }
            }
        }

        /// <summary>
        /// 引发命令行事件。
        /// </summary>
        /// <param name="receiver"></param>
        void RaiseCommandChanged(Window receiver)
        {
            // Windows that do not implement ICommandReceiver are ignored.
            if (receiver is ICommandReceiver)
            {
                this.RaiseCommandChanged(receiver as ICommandReceiver);
            }
        }

        private void WindowWithProgressBarClosed(object sender, EventArgs e)
        {
            // Clearing this lets Activate's timeline and MP4 checks see that no progress window is
            // open.
            this.m_windowWithProgressBar = null;
        }
        #endregion
    }
}
