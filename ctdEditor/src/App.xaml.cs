/*
 * Startup and shutdown for the WPF application. Main runs the launch checks (guest user, running
 * installer, remote session) before handing control to the app manager, and OnStartup then sets up
 * exception reporting, checks the screen size, and brings up the VIManager and update manager
 * before opening the main UI. DisposeResources undoes that setup once the main UI calls return.
 * Other handlers restore windows, block session end while the main UI cannot end, and show update
 * information once a main window exists.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeDefinition;
using Bravenia.Utility.Volume;
using Bravenia.UI.Base.PELVOVANUpdateManager;
using Microsoft.Win32;
using System.Diagnostics;
using Bravenia.UI.ThumbnailCache;
using Bravenia.Logic.TemujinApp;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Bravenia.Utility;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Identifies a product whose installed version GetSoftwareVersion and IsNeedUpdate look
        /// up; CTD and UNKNOWN have no registry lookup, so they always yield an empty version.
        /// </summary>
        private enum SOFTWARE
        {
            CTD,
            VMS,
            VIO,
            UNKNOWN
        }

        private const string ID_MSG_NOT_UPDATA_ALL = "PB_MSG_NOT_UPDATA_ALL";
        private const string SOFTWARE_NAME_FORMAT = "\n- {0}";

        private const string VMS_NAME = "PMB PELVOVAN Edition Plug-in (PELVOVAN Movie Story)";
        private const string VIO_NAME = "PMB PELVOVAN Edition Plug-in (PELVOVAN Image Optimizer)";
        private const string VMS_VERSION = "2.5.00.00000";
        private const string VIO_VERSION = "1.5.00.00000";

        private const string ID_SHUT_DOWN = "DISC_SHUTDOWNBLOCK_MSG_PJ";
        private const string ID_UNEXPECTED_ERROR = "DISC_MSG_UNEXPECTED_ERROR";
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        private const string ID_GUEST_CANNOT_LAUNCH = "DISC_MSG_GUEST_CANNOT_LAUNCH";
        private const string ID_NO_PELVOVAN = "DISC_MSG_NO_PELVOVAN";

        private const string ID_REMOTE_CANNOT_LAUNCH = "DISC_MSG_REMOTE_CANNOT_LAUNCH";

        /// <summary>
        /// Loader used by OnStartup for the caption passed to VOFSProxy.
        /// </summary>
        private StringLoader m_AppStringLoader = new StringLoader();

        /// <summary>
        /// Screen area compared with width*height in CheckSystemItem to pick which confirmation
        /// message to show.
        /// </summary>
        private const int NORMAL_RESOLUTION = 614400; //(1024 * 600)
        /// <summary>
        /// Base main-window size at NORMAL_DPI; CheckSystemItem scales it by the actual DPI before
        /// comparing it with the screen.
        /// </summary>
        private const int NORMAL_WIDTH = 992;
        private const int NORMAL_HEIGHT = 568;
        private const int NORMAL_DPI = 96;

        private const string ID_CONFIRM_TO_LAUNCH_DPI_SCALE = "DISC_MSG_CONFIRM_TO_LAUNCH_DPI_SCALE";
        private const string ID_CONFIRM_TO_LAUNCH_SCREEN_RESOLUTION = "DISC_MSG_CONFIRM_TO_LAUNCH_SCREEN_RESOLUTION";

        private const string ID_DISC_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";

        private static string m_ApplicationTitle = string.Empty;

        /// <summary>
        /// Loader used by DispatcherExceptionHandler for its error text.
        /// </summary>
        StringLoader m_StringLoader = new StringLoader();

        private OS_VERSION m_version = OS_VERSION.OSV_UNKNOWN;

        /// <summary>
        /// WPF requires the UI thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Any exception thrown during launch is caught below and ends Main without a message.
            try
            {
                TemujinApp.AddCommonLibPath();
                // Makes relative paths resolve against the executable's folder rather than the
                // folder the process was launched from.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                TemujinAppMgr appmgr = TemujinAppMgr.GetTemujinAppMgr();
                if (appmgr == null)
                {
                    return;
                }
                StringLoader _stringResLoader = new StringLoader();
                appmgr.CurrentApp.InitializeComponent();

                bool bIsGuest = false;
                bIsGuest = appmgr.CheckIsGuestUser();

                if (!bIsGuest && PELVOVANUpdateMgr.Instance.IsInstallerRunning)
                {
                    appmgr.CurrentApp.Shutdown(); // cannot open before installer add dll
                    return;
                }

                // This check runs for guests too, so a remote guest session is refused before
                // GuestStartUp.
                if (SystemInfo.CheckIsRemoteLaunch())
                {
                    string caption = _stringResLoader.GetString(ID_REMOTE_CANNOT_LAUNCH);
                    string text = _stringResLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME);
                    MessageBox.Show(caption, text, MessageBoxButton.OK, MessageBoxImage.Error);
                    appmgr.CurrentApp.Shutdown();
                    return;
                }
                // Guests take a separate start-up path and never reach appmgr.Run.
                if (bIsGuest)
                {
                    System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                    if (currentProcess != null)
                    {
                        var readOnlyList = new ReadOnlyCollection<string>(args);
                        appmgr.GuestStartUp(readOnlyList);
                    }
                    return;
                }
                appmgr.Run(args);
            }
            catch
            { }
        }

        /// <summary>
        /// Runs when the update check finishes; a false result does nothing.
        /// </summary>
        private void OnAutoUpdateCheckDone(bool IsHaveNewVersion)
        {
            if (IsHaveNewVersion)
            {
                if (CurrentMainWindowManager.Instance.CurrentMainWindow != null)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new ThreadStart(() =>
                                           {
                                               PELVOVANUpdateMgr.Instance.ShowUpdateInformation(CurrentMainWindowManager.Instance.CurrentMainWindow);
                                           }));
                }
                else
                {
                    // No main window yet, so this handler re-queues itself at ApplicationIdle with
                    // the same flag and keeps retrying until one exists.
                    Dispatcher.BeginInvoke(new PELVOVANUpdateMgr.AutoUpdateCheckDoneHandler(OnAutoUpdateCheckDone),
                                           DispatcherPriority.ApplicationIdle,
                                           new object[] { IsHaveNewVersion });
                }
            }
        }

        /// <summary>
        /// Maps the version reported by GetVersionEx onto m_version; if the call fails, m_version
        /// keeps OSV_UNKNOWN. For example, 6.1 and 10.0 both give OSV_WINDOWS_7, and 6.0 gives
        /// OSV_WINDOWS_VISTA.
        /// </summary>
        private void GetOSVERSIONINFO()
        {
            OSVERSIONINFO osInfo = new OSVERSIONINFO();
            // The Win32 call requires the structure size to be filled in before it is made.
            osInfo.dwOSVersionInfoSize = Marshal.SizeOf(osInfo);
            if (TemujinAppMgr.GetVersionEx( ref osInfo))
            {
                if ((osInfo.dwMajorVersion > 6) || ((osInfo.dwMajorVersion == 6) && (osInfo.dwMinorVersion >= 1)))
                {
                    m_version = OS_VERSION.OSV_WINDOWS_7;
                }
                else if ((osInfo.dwMajorVersion == 6) && (osInfo.dwMinorVersion == 0))
                {
                    m_version = OS_VERSION.OSV_WINDOWS_VISTA;
                }
                else if ((osInfo.dwMajorVersion <= 6) && (osInfo.dwMajorVersion >= 5))
                {
                    m_version = OS_VERSION.OSV_WINDOWS_XP;
                }
                else if ((osInfo.dwMajorVersion <= 5) && (osInfo.dwMajorVersion >= 4))
                {
                    m_version = OS_VERSION.OSV_WINDOWS_98;
                }
            }
        }

        private void OnStartup(object sender, StartupEventArgs args)
        {
            // Attached first so that errors raised during the rest of start-up are reported
            // through the message box.
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(DispatcherExceptionHandler);

            string caption = m_AppStringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME);

            GetOSVERSIONINFO();

            VOFSProxy proxy = new VOFSProxy();
            // The second argument is true for every version from 6.1 upward, since all of those
            // map to OSV_WINDOWS_7.
            proxy.Start(caption, OS_VERSION.OSV_WINDOWS_7 == m_version);
            proxy.Release();

            // A false result means CheckSystemItem has already shut the application down or found
            // no app manager.
            if (!this.CheckSystemItem())
            {
                return;
            }

            StringBuilder sb = new StringBuilder();

            // Create, initialize and get-info are issued in this order; DisposeResources later
            // sends the matching release, delete and list-delete items.
            VIManager.GetInstance().VIManagerWorkItem(VIFUNENUM.VIF_CREATE);
            VIManager.GetInstance().VIManagerWorkItem(VIFUNENUM.VIF_INITIALIZE);
            VIManager.GetInstance().VIManagerWorkItem(VIFUNENUM.VIF_GETINFO);
            
            PELVOVANUpdateMgr mgr = PELVOVANUpdateMgr.Instance;
            // The handler is attached before Initial so that any result Initial reports reaches
            // OnAutoUpdateCheckDone.
            mgr.AutoUpdateCheckDone += new PELVOVANUpdateMgr.AutoUpdateCheckDoneHandler(OnAutoUpdateCheckDone);
            mgr.Initial();

            // A start from an external project file opens that project; every other start source
            // opens the entrance screen.
            if (NewStartSource.ssExternalProject == TemujinAppMgr.AppStartData.sdStartSource)
            {
                TemujinEntrance.GetMainUI().OnOpeningPrjFile(TemujinAppMgr.AppStartData);
            }
            else
            {
                TemujinEntrance.GetMainUI().OnLoadedEntrance(TemujinAppMgr.AppStartData);
            }          
            // Runs after the main UI call returns, tearing down the managers set up above.
            DisposeResources();
            return;
        }

        /// <summary>
        /// Reads the installed version from HKEY_LOCAL_MACHINE; returns an empty string when the
        /// key or value is missing.
        /// </summary>
        private string GetSoftwareVersion(SOFTWARE software)
        {
            string version = string.Empty;
            switch (software)
            {
                case SOFTWARE.VMS:
                    {
                        string subkey = @"SOFTWARE\Sony Corporation\PELVOVAN Movie Story\1.0\App";
                        RegistryKey rKey = Registry.LocalMachine.OpenSubKey(subkey);
                        if (rKey != null)
                        {
                            object ov = rKey.GetValue("CurrentVersion");
                            if (ov != null)
                            {
                                version = ov.ToString();
                            }
                        } 
                        
                    }
                    break;
                case SOFTWARE.VIO:
                    {
                        string subkey = @"SOFTWARE\Sony Corporation\PELVOVAN Image Optimizer\1.0";
                        RegistryKey rKey = Registry.LocalMachine.OpenSubKey(subkey);
                        if (rKey != null)
                        {
                            object ov = rKey.GetValue("Version");
                            if (ov != null)
                            {
                                version = ov.ToString();
                            }
                        }

                    }
                    break;
            }            
            return version;
        }

        /// <summary>
        /// True only when both versions are known and the built-in one sorts after the installed
        /// one as a string. For example, VMS_VERSION "2.5.00.00000" against an installed
        /// "2.4.10.00000" gives true, and an equal or missing installed version gives false.
        /// </summary>
        private bool IsNeedUpdate(SOFTWARE software)
        {
            bool bRet = false;
            string dsv = string.Empty;
            string cmv = string.Empty;
            dsv = GetSoftwareVersion(software);
            switch (software)
            {
                case SOFTWARE.VMS:
                    cmv = VMS_VERSION;
                    break;
                case SOFTWARE.VIO:
                    cmv = VIO_VERSION;
                    break;
            }

            if((!string.IsNullOrEmpty(dsv)) && !string.IsNullOrEmpty(cmv) && (cmv.CompareTo(dsv) > 0))
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Returns false, after shutting down, if the user declines a screen warning or the app
        /// manager refuses start-up.
        /// </summary>
        private bool CheckSystemItem()
        {
            StringLoader _stringResLoader = new StringLoader();
            TemujinAppMgr appmgr = TemujinAppMgr.GetTemujinAppMgr();
            if (appmgr == null)
            {
                return false;
            }
            int width = SystemInfo.GetWindowScreenWidth();
            int height = SystemInfo.GetWindowScreenHeight();
            int screenresolution = width * height;
            int dpiscale = SystemInfo.GetSystemDPI();
            // Scales the base size to the current DPI. At 120 DPI, 992*120/96 = 1240 wide and
            // 568*120/96 + 32 = 742 high, which fits a 1366x768 screen, so no prompt appears.
            int basewidth = (NORMAL_WIDTH * dpiscale / NORMAL_DPI);
            int baseheight = (NORMAL_HEIGHT * dpiscale / NORMAL_DPI) + 32; //Temujin UI bound).;
            if (basewidth > width || baseheight > height)
            {
                // At 96 DPI or below, a screen that is too small gets no prompt and start-up
                // continues.
                if (dpiscale > NORMAL_DPI)
                {
                    // Starts as Yes so that a screen area of exactly NORMAL_RESOLUTION shows no
                    // dialog and carries on.
                    MessageBoxResult ret = MessageBoxResult.Yes;

                    if (screenresolution < NORMAL_RESOLUTION)
                    {
                        string caption = _stringResLoader.GetString(ID_CONFIRM_TO_LAUNCH_SCREEN_RESOLUTION);
                        string text = _stringResLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME);
                        // No is the default button, so pressing Enter declines and shuts down.
                        ret = MessageBox.Show(caption, text, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
                    }
                    else if (screenresolution > NORMAL_RESOLUTION)
                    {
                        string caption = _stringResLoader.GetString(ID_CONFIRM_TO_LAUNCH_DPI_SCALE);
                        string text = _stringResLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME);
                        ret = MessageBox.Show(caption, text, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No); 
                    }

                    if (ret != MessageBoxResult.Yes)
                    {
                        appmgr.CurrentApp.Shutdown();
                        return false;
                    }
                }
            }
            if (!appmgr.IsCanStartUpTheApplication())
            {
                appmgr.CurrentApp.Shutdown();
                return false;
            }
            return true;
        }

        void OnExit(object sender, ExitEventArgs e)
        {
        }

        /// <summary>
        /// Releases the VIManager, the thumbnail cache, the main UI and the volume facade in that
        /// order.
        /// </summary>
        private void DisposeResources()
        {
            VIManager.GetInstance().VIManagerWorkItem(VIFUNENUM.VIF_RELEASE);
            VIManager.GetInstance().VIManagerWorkItem(VIFUNENUM.VIF_DELETE);
            VIManager.GetInstance().VIManagerWorkItem(VIFUNENUM.VIF_DELLIST);

            CacheFile.Instance.Dispose();
			
            TemujinEntrance.GetMainUI().Close();

            VolumeFacade.DestroyInstance();
        }

        /// <summary>
        /// Cancels Windows logoff or shutdown while the main UI exists and reports that it cannot
        /// end. Any exception is swallowed, leaving e.Cancel as already set.
        /// </summary>
        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            try
            {
                base.OnSessionEnding(e);
                TemujinBaseUI topWindow = TemujinBaseUI.GetMainUI();
                e.Cancel = (topWindow != null) && !topWindow.CanEndSession;
            }
            catch ( System.Exception e1)
            {
    
            }
        }

        /// <summary>
        /// Shows a generic warning but leaves args.Handled unset, so the exception still proceeds
        /// as unhandled after the box closes.
        /// </summary>
        private void DispatcherExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            string caption = m_StringLoader.GetString(ID_UNEXPECTED_ERROR);
            string text = m_StringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME);
            MessageBox.Show(caption, text, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Restores a minimized main window. When it owns other windows, the first owned window is
        /// restored and brought to the front instead of the main window. A null window does
        /// nothing.
        /// </summary>
        public void Activate(Window appMainWindow)
        {
            if (null != appMainWindow)
            {
                if (WindowState.Minimized == appMainWindow.WindowState)
                {
                    appMainWindow.WindowState = WindowState.Normal;
                }
                if (appMainWindow.OwnedWindows.Count > 0)
                {
                    if (WindowState.Minimized == appMainWindow.OwnedWindows[0].WindowState)
                    {
                        appMainWindow.OwnedWindows[0].WindowState = WindowState.Normal;
                    }
                    ActiveWindow.ActiveFrontWindow(appMainWindow.OwnedWindows[0]);
                }
                else
                {
                    ActiveWindow.ActiveFrontWindow(appMainWindow);
                }
            }
        }
    }
}
