/*
 * Runs the program's start-up. A named mutex decides whether this process is the first instance:
 * the first one starts the helper service, while later ones wait on the mutex, hand their
 * arguments to the first one and exit. The first instance also creates a listener and blocks until
 * the named listener event is signaled. When the app checks pass, or when the startup mutex
 * already exists and arguments were given, it runs the application through Startup and then
 * disposes the engine facade; otherwise it gives up its mutex and stops the listener.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;
using Poolbar.EngineFacade;
using PbCore;
using PbResource;

namespace PbApplication
{
    public class AppStartEntry
    {
        /// <summary>
        /// GUID of the instance mutex created in Main; empty until Main has created it.
        /// </summary>
        public static string MutexGuid
        {
            get{ return m_guid; }
        }

        // Application Entry Point.
        [STAThread]
        public static void Main(string[] args)
        {
            // No start-up at all while an update install is running.
            if (PbPelvovanUpdateManager.InstallUpdating)
            {
                return;
            }
            #region Version 2.05.64.11 VOS3 & VOS2 混和
            try
            {
                // Mutex
                MutexStruct msaMutex = PbMutexManager.CreateMutex();
                m_guid = msaMutex.Guid;
                bool Guest = false;

                #region Version 2.05.64.11 VOS3 & VOS2 用Mutex來確認是否為第一隻 App Instance
                PbGuestMgr.MakeGuestUsable();

                // 若是第一隻，則啟動服務
                if (msaMutex.IsNew)
                {
                    string AppName = StringLoader.GlobalStringLoader.GetString("PB_CMMN_PROGRAM_NAME");
                    ISystemInfo mSystemInfo = SystemInfoManager.CreateInstance();
                    PbFacadeManager.CreateHelperFacde().StartVOFS2(AppName, mSystemInfo.Version == OS_VERSION.VISTA);
                    PbFacadeManager.CreateHelperFacde().ReleaseVOFS();
                }
                else  // 若非第一隻，則等MUTEX
                {
                    // A later instance blocks here until the mutex is handed over; if the wait
                    // throws, the process exits with no further work.
                    try
                    {
                        msaMutex.WaitOne();
                    }
                    catch
                    {
                        return;
                    }
                }
                #endregion

                WinFormEnvironment.RunWinFormEnviron();


                #region VCM process
                using (VcmMgrControl mVcmCtrl = new VcmMgrControl())
                {
                    // The VCM stays paused for the whole run; Startup starts it again after the
                    // application returns, but only when PopMutex gave back a mutex.
                    mVcmCtrl.Pause();
                }
                #endregion
                #endregion

                #region Check whether kick off by System restore
                bool shouldContinue = true;
                Mutex mut = null;
                try
                {
                    // OpenExisting throws when no such mutex exists, which is turned into null.
                    mut = Mutex.OpenExisting(StartupMutex);
                }
                catch
                {
                    mut = null;
                }

                // An existing startup mutex together with command-line arguments sets
                // shouldContinue to false, which also sends control into the run branch below.
                if (mut != null && !CheckCommandlineCount(args))
                {
                    shouldContinue = false;
                }
                mut = null;
                #endregion

                bool checkPass = AppCheckManager.AppCheck();
                if (msaMutex.IsNew)
                {
                    // If first app, create listener.
                    AppManager.CreateGuestListener();
                    // Blocks the first instance with no timeout until the named event is signaled.
                    m_ListenerWaitHandle.WaitOne(System.Threading.Timeout.Infinite, false);
                }

                if (!shouldContinue || checkPass)
                {
                    bool firstLaunch = false;
                    // The startup mutex is tried only when no WPF Application exists yet; getting
                    // it new marks a first launch, which is then counted.
                    if (Application.Current == null)
                    {
                        MutexStruct startupMutex = PbMutexManager.CreateMutex(StartupMutex);
                        if (startupMutex != null && startupMutex.IsNew)
                        {
                            PbMutexManager.PopMutex(startupMutex.Guid, true);
                            startupMutex.Release();
                            firstLaunch = true;
                        }
                    }

                    // 非第一隻，把參數交給第一隻後放掉Mutex
                    if (msaMutex != null && !msaMutex.IsNew && !Guest)
                    {
                        AppManager.SetSharedData(args);
                        msaMutex.ReleaseNotClose();
                        return;
                    }

                    PbFacadeManager.CreateHelperFacde().BuBuCalibration();
                    if (firstLaunch)
                    {
                        PbFacadeManager.CreateHelperFacde().IncreaseAppLaunchCount();
                    }
                    // The engine facade and music access are released only after Startup has
                    // returned.
                    Startup(args);

                    PbFacadeManager.DisposeEngineFacde();
                    PbFacadeManager.ReleaseMusicAccess();
                }
                else
                {
                    // 設定工作做完，把第一隻的Mutex pop掉，讓其他的進來競爭
                    PbMutexManager.PopMutex(m_guid, true);
                    if (msaMutex != null)
                    {
                        if (msaMutex.IsNew)
                        {
                            // 第一隻把 Mutex 和服務結束
                            msaMutex.Release();
                        }
                        else
                        {
                            // 第二隻把Mutex放掉，不需要結束服務
                            msaMutex.ReleaseNotClose();
                        }
                    }

                    // Kill listening thraed
                    AppManager.StopListening();
                }

                // Guest is never set to true in Main, so every path that reaches here closes the
                // guest mutex.
                if (!Guest)
                {
                    PbGuestMgr.GuestMutext.Close();
                }
            }
            catch
            {
                // Any exception ends in an error message, except when a command manager exists and
                // its current command is Quit.
                if (AppManager.CurrentApp.CommandMgr == null ||
                    CommandOption.Quit != AppManager.CurrentApp.CommandMgr.CurrentCommandOption)
                {
                    ErrorCase.ShowErrorMessage(ErrorId.FAILED_TO_INIT_JENGINE);
                }
            }
        }

        /// <summary>
        /// Main only checks whether this mutex exists, and creates it when no Application is
        /// running yet.
        /// </summary>
        private const string StartupMutex = "Sony_PELVOVANMovieStoryOriginal_Startup_Mutex";

        /// <summary>
        /// Static initializers run in textual order, so this name must stay declared above
        /// m_ListenerWaitHandle, which uses it.
        /// </summary>
        private static readonly string LISTENER_STARTED_EVENT_SIGNAL = "listener_started_event_signal";

        private static string m_guid = string.Empty;
        private static bool IsGuestAccount()
        {
            GuestChecker checker = new GuestChecker();
            return checker.Check();
        }

        /// <summary>
        /// Check system restore kick in command
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private static bool CheckCommandlineCount(string[] args)
        {
            // True for null or for no arguments.
            return (args == null || args.Length == 0);
        }

        #region Application Start
        /// <summary>
        ///Start Application 
        /// </summary>
        /// <param name="args"></param>
        private static void Startup(string[] args)
        {
            // 第一隻 App 在啟動前 pop Mutex 讓VMX在啟動後有機會可以送資料
            MutexStruct first = PbMutexManager.PopMutex(m_guid, true);

            AppManager mainApp = new AppManager();
            AppManager.CurrentApp.InitializeComponent();
            if (first != null)
            {
                // Startup須花時間，在此close Mutex以免等待超過時間
                first.ReleaseNotClose();
            }

            // The mutex close and VCM restart below run only once Run has returned.
            mainApp.Run(args);

            if (first != null)
            {
                // Close follows the earlier ReleaseNotClose; the VCM paused in Main is started
                // again only on this path.
                first.Close();

                #region VCM process
                using (VcmMgrControl mVcmCtrl = new VcmMgrControl())
                {
                    mVcmCtrl.Start();
                }
                #endregion
            }
        }
        #endregion

        #region listen event signal
        /// <summary>
        /// 監聽事件訊號，提供應用程式之間可以彼此溝通。
        /// </summary>
        private static readonly System.Threading.EventWaitHandle m_ListenerWaitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset, LISTENER_STARTED_EVENT_SIGNAL);
        #endregion
    }
}
