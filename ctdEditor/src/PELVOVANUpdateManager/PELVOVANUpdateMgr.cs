/*
 * Wraps an external updater library behind a lazily created singleton that does its update work on
 * a dedicated background STA thread. Initial loads the application ID, title and check interval
 * from the registry, starts that thread and blocks until the thread has probed whether the updater
 * is installed and available and whether the user is an administrator. The thread then runs an
 * automatic check at most once per interval, raises AutoUpdateCheckDone on the instance's owning
 * thread and, when the updater is usable, keeps a dispatcher loop running. CheckUpdate and
 * ShowUpdateInformation post themselves onto that loop. The library's message boxes are rerouted
 * through VU5DlgShow onto the main window, except over listed popups.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Threading;
using Microsoft.Win32;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeDefinition;
namespace Bravenia.UI.Base.PELVOVANUpdateManager
{
    /// <summary>
    /// Deriving from DispatcherObject ties the instance to the thread that first reads Instance;
    /// NotifyAutoUpdateCheckDone and NotifyManualUpdateCheckDone use that Dispatcher to raise their
    /// events on that thread.
    /// </summary>
    internal class PELVOVANUpdateMgr : DispatcherObject
    {
        #region [ Constants ]

        /// <summary>
        /// The entry points of the updater library (PELVOVANUpdate.dll), reached through its stand-in.
        /// </summary>
        static private bool VUL_IsAdmin() { return PELVOVANUpdate.PELVOVANUpdateLibrary.IsAdmin(); }
        static private bool VUL_GetUpdateStatusCode() { return PELVOVANUpdate.PELVOVANUpdateLibrary.GetUpdataStatusCode(); }
        static private bool VUL_DetectPELVOVANUpdateInstalled() { return PELVOVANUpdate.PELVOVANUpdateLibrary.DetectPELVOVANUpdataInstalled(); }
        static private bool VUL_DetectPELVOVANUpdateAvailable() { return PELVOVANUpdate.PELVOVANUpdateLibrary.DetectPELVOVANUpdataAvailable(); }
        /// <summary>
        /// The int codes returned by the library are cast straight to VUL_StateType; the class only
        /// ever compares them with S_VU_OK.
        /// </summary>
        static private VUL_StateType VUL_GotoHomePage(IntPtr hWnd, string AppID, string AppTitle) { return (VUL_StateType)PELVOVANUpdate.PELVOVANUpdateLibrary.GotoHomePage(hWnd, AppID, AppTitle); }

        static bool VUL_CancelUpdate(string AppID) { return PELVOVANUpdate.PELVOVANUpdateLibrary.CancelUpdata(AppID); }
        static private VUL_StateType VUL_ShowUpdateInfo(IntPtr hWnd, string AppID, string AppTitle, string DlgMsg) { return (VUL_StateType)PELVOVANUpdate.PELVOVANUpdateLibrary.ShowUpdataInfo(hWnd, AppID, AppTitle, DlgMsg); }
        static private VUL_StateType VUL_CheckforUpdate(IntPtr hWnd, string AppID, string AppTitle, string DlgMsg) { return (VUL_StateType)PELVOVANUpdate.PELVOVANUpdateLibrary.CheckforUpdata(hWnd, AppID, AppTitle, DlgMsg); }
        static private VUL_StateType VUL_GetSupportInfo(string AppID, ref bool IsDownload) { return (VUL_StateType)PELVOVANUpdate.PELVOVANUpdateLibrary.GetSupportInfo(AppID, ref IsDownload); }
        static private string VUL_GetUpdateMenuName() { return PELVOVANUpdate.PELVOVANUpdateLibrary.GetUpdataMenuName(); }
        static private string VUL_GetHomePageMenuName() { return PELVOVANUpdate.PELVOVANUpdateLibrary.GetHomePageMenuName(); }
        static private VUL_StateType VUL_DetectHomePageAvailable(string AppID, ref bool IsValid) { return (VUL_StateType)PELVOVANUpdate.PELVOVANUpdateLibrary.DetectHomepageAvailable(AppID, ref IsValid); }
        /// <summary>
        /// Writes the library's cancel flag into the ref argument; both callers seed it with true
        /// before the call.
        /// </summary>
        static private void VUL_GetUpdataState(ref bool IsCancelUpdate) { PELVOVANUpdate.PELVOVANUpdateLibrary.GetUndoCheckState(ref IsCancelUpdate); }
        /// <summary>
        /// The callback is the delegate built once in the constructor and held in m_vu5DlgShowFunc,
        /// so the same instance is passed on every call.
        /// </summary>
        static private VUL_StateType VUL_ShowUpdataInfoWithCallBack(string AppID, string AppTitle, string DlgMsg, Bravenia.UI.ctdeDefinition.VU5DLGSHOW pVU5DlgShowFunc) { return (VUL_StateType)PELVOVANUpdate.PELVOVANUpdateLibrary.ShowUpdataInfoWithCallBack(AppID, AppTitle, DlgMsg, pVU5DlgShowFunc); }

        /// <summary>
        /// Members are numbered implicitly from 0, so the casts above depend on their order;
        /// inserting or reordering a member changes which library code maps to which name.
        /// </summary>
        private enum VUL_StateType
        {
            /// <summary>正常终了</summary>
            S_VU_OK = 0,
            /// <summary>PELVOVANUpdate系统忙</summary>
            S_UV_VAIOUPDATEBUSY,
            /// <summary>非管理员权限</summary>
            S_UV_ISNOTADMINISTRATOR,
            /// <summary>Undefined</summary>
            E_UV_FAIL,
            /// <summary>COM初始化失败。</summary>
            E_UV_COMINITFAIL,
            /// <summary>自升级异常导致退出程序。</summary>
            E_UV_SELFUPDATA_INVALID,
            /// <summary>取得运行程序路径异常。</summary>
            E_UV_APPLICATIONPATHINVALID,
            /// <summary>非管理员。</summary>
            E_UV_ISNOTADMINISTRATOR,
            /// <summary>未找到缺省浏览器</summary>
            E_UV_IEBROWSERNOTFOND,
            /// <summary>未安装缺省浏览器</summary>
            E_UV_DEFAULTBROWSERNOTFOUND,
            /// <summary>其他未知错误</summary>
            E_UV_UNKNOWN,
            /// <summary>在检查升级功能对话框上选择了“今后不再检查升级以时”。</summary>
            E_UV_SSUOPTIONDISABLED,
            /// <summary>自用工具更新中。</summary>
            E_UV_SELFPATCHUPDATING,
            /// <summary>文件检查失败</summary>
            E_UV_INFOFILENOTFOUND,
            /// <summary>用来判断是否为最新的文件损坏</summary>
            E_UV_INFOFILEXMLERROR,
            /// <summary>Notificaion.xml损坏</summary>
            E_UV_NOTIFICATIONXMLERROR,
            /// <summary>TotalPath.xml損壊</summary>
            E_UV_PATCHXMLERROR,
            /// <summary>没有网络状态</summary>
            E_UV_INTERNETNOTAVAILABLE,
            /// <summary>访问互联网超时</summary>
            E_UV_ACCESSINTERNETTIMEOUT,
            /// <summary>下载已经取消</summary>
            E_UV_CANCELDOWNLOAD,
            /// <summary>系统忙</summary>
            E_UV_VAIOUPDATEBUSY,
            /// <summary>无法后起浏览器取得URL的情况</summary>
            E_UV_CANNOTOPENURLL,   
        }

        private const string PELVOVANUpdate_dll = "PELVOVANUpdate.dll";

        /// <summary>
        /// Registry layout read below:
        /// Software\&lt;root&gt;\&lt;app&gt;\&lt;CurrentVersion&gt;\PELVOVANUpdate5 holds
        /// ApplicationId, AutoCheckInterval (hours) and LastCheckDateTime.
        /// </summary>
        private const string RegKey_PELVOVANUpdate5         = @"PELVOVANUpdate5";
        private const string RegKey_SonyRoot            = @"Sony Corporation";
        private const string RegKey_ClickToDiscEditor   = @"Click to Disc Editor";
        private const string RegKey_ApplicationID       = @"ApplicationId";
        private const string RegKey_CheckInterval       = @"AutoCheckInterval";
        private const string RegKey_LastUpdateCheckTime = @"LastCheckDateTime";
        /// <summary>
        /// Resource ID of the message text passed to the library whenever its dialog is shown.
        /// </summary>
        private const string ID_VU5_CLOSE_WINDOW_MSG = @"CMN_VSSU_STR_1";

        #endregion


        #region [ Thread ]

        public delegate void AutoUpdateCheckDoneHandler(bool IsHaveNewVersion);
        public delegate void ManualUpdateCheckDoneHandler(bool IsUpdate);

        /// <summary>
        /// The thread object is created with the instance, and a Thread can be started only once,
        /// so a second Initial on the same instance throws inside its try and returns false.
        /// </summary>
        private Thread m_UpdateThread = new Thread(UpdateThread);
        private Dispatcher _threadDispatcher;
        /// <summary>
        /// Manual-reset handle that the update thread sets once its first state probe is done;
        /// Initial blocks on it.
        /// </summary>
        private EventWaitHandle m_UpdateThreadInitialDone = new EventWaitHandle(false, EventResetMode.ManualReset);

        private delegate void CheckUpdateDelegate(object Wnd);
        private delegate void NotifyAutoUpdateCheckResultDelegate(bool IsHaveNewVersion);
        private delegate void NotifyManualUpdateCheckDoneDelegate(bool IsUpdate);
        private delegate void ShowUpdateInformationDelegate(object Wnd);
        private delegate bool OpenHomePageDelegate(object Wnd);

        /// <summary>
        /// Reads _Instance directly, so it relies on the singleton having been created, which holds
        /// because only Initial starts it.
        /// </summary>
        private static void UpdateThread()
        {
            // Keeps the catch block from raising AutoUpdateCheckDone a second time when the
            // exception comes after the normal notification.
            bool NotifyAutoUpdateCheckDoneCalled = false;
            try
            {
                _Instance.UpdateState();
                if (_Instance.IsServerInstalled && _Instance.IsServerAvailable)
                {
                    // Reading CurrentDispatcher creates this thread's dispatcher, which is what
                    // lets Dispatcher.FromThread find it later; when the updater is unusable no
                    // dispatcher is created and UpdateThreadDispatcher stays null.
                    _Instance._threadDispatcher = Dispatcher.CurrentDispatcher;
                }

                // Set only after the dispatcher exists, so code released from Initial can already
                // post work to this thread.
                _Instance.m_UpdateThreadInitialDone.Set();

                // With the updater missing or unavailable the thread reports "no new version" and
                // ends without a message loop.
                if (!_Instance.IsServerInstalled || !_Instance.IsServerAvailable )
                {
                    _Instance.m_IsAutoUpdateCheckEnd = true;
                    _Instance.NotifyAutoUpdateCheckDone(false);
                    return;
                }

                bool IsUpdate = false;
                // The check runs only for an administrator and only once the interval has passed;
                // otherwise IsUpdate stays false.
                if (_Instance.IsAdministrator && _Instance.IsNeedToUpdateCheck())
                {
                    // The returned status is ignored; only the ref flag decides the result.
                    VUL_GetSupportInfo(_Instance.m_AppID, ref IsUpdate);
                    // The time is stored only when no update was found, so a pending update is
                    // looked for again at the next start.
                    if (IsUpdate == false)
                    {
                        _Instance.SaveLastUpdateCheckTime();
                    }
                }

                _Instance.m_IsAutoUpdateCheckEnd = true;
                _Instance.NotifyAutoUpdateCheckDone(IsUpdate);
                NotifyAutoUpdateCheckDoneCalled = true;
                // Blocks here processing the calls posted by CheckUpdate and
                // ShowUpdateInformation; as a background thread it does not keep the process
                // alive.
                Dispatcher.Run();
            }
            catch (Exception)
            {
                _Instance.m_IsAutoUpdateCheckEnd = true;
                if (!NotifyAutoUpdateCheckDoneCalled)
                {
                    _Instance.NotifyAutoUpdateCheckDone(false);
                }
            }
        }
        #endregion

        #region [ Ddata Members ]

        /// <summary>
        /// Defaults that Initial replaces with registry and resource values; m_CheckInterval is in
        /// hours.
        /// </summary>
        private string         m_AppID       = @"ClickToDisc";
        private string         m_AppTitle    = @"Click to Disc";
        private uint              m_CheckInterval = 24;
        private StringLoader      m_StringLoader = new StringLoader();

        #endregion

        #region [ Constructors/Destructors ]

        /// <summary>
        /// Private so the only instance comes from Instance.
        /// </summary>
        private PELVOVANUpdateMgr()
        {
            m_vu5DlgShowFunc = new VU5DLGSHOW(VU5DlgShow);

            InitAutoCloseWindowTypeDictionary();
        }
        #endregion

        #region [ Properties ]
        private static PELVOVANUpdateMgr _Instance;
        public static PELVOVANUpdateMgr Instance
        {
            get
            {
                // Created on first read, with no locking; the thread of that first read becomes
                // the instance's Dispatcher thread.
                if (_Instance == null)
                {
                    _Instance = new PELVOVANUpdateMgr();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Set by the update thread once the automatic check has ended, whether it succeeded or
        /// failed.
        /// </summary>
        bool m_IsAutoUpdateCheckEnd;
        /// <summary>
        /// Set the first time CheckUpdate runs on the update thread and never reset.
        /// </summary>
        bool m_IsCheckUpdateCalled;
        public bool            IsAutoUpdateCheckEnd      { get { return m_IsAutoUpdateCheckEnd; } }
        public bool            IsCheckUpdateCalled    { get { return m_IsCheckUpdateCalled ; } }


        /// <summary>
        /// Filled by UpdateState; if a probe throws, it and the later probes keep their previous
        /// values.
        /// </summary>
        bool                    m_IsServerInstalled;
        bool                    m_IsServerAvailable;
        bool m_IsAdministrator;
        bool m_IsHomePageAvailable;
        public bool IsServerInstalled { get { return m_IsServerInstalled; } }
        public bool IsServerAvailable { get { return m_IsServerAvailable; } }
        public bool IsAdministrator { get { return m_IsAdministrator; } }
        public bool IsHomePageAvailable { get { return m_IsHomePageAvailable; } }
        /// <summary>
        /// Opening the named global mutex reports IsNew false when another process already holds
        /// that name; the handle is closed at once. If creation throws, IsNew stays true and the
        /// result is false.
        /// </summary>
        public bool IsInstallerRunning
        {
            get
            {
                bool IsNew = true;
                try
                {
                    Mutex Mut = new Mutex(false, @"Global\PELVOVAN_CREATION_COMMON", out IsNew);
                    Mut.Close();
                }
                catch (Exception)
                {
                }
                return !IsNew;
            }
        }

        private string m_MenuNameUpdate;
        private string m_MenuNameSupport;
        public string UpdateMenuName { get { return m_MenuNameUpdate; } }
        public string HomePageMenuName { get { return m_MenuNameSupport; } }


        /// <summary>
        /// Compares managed thread IDs to decide whether a public call must be posted to the update
        /// thread.
        /// </summary>
        private bool IsInUpdateThread { get { return Thread.CurrentThread.ManagedThreadId == m_UpdateThread.ManagedThreadId; } }
        /// <summary>
        /// Returns null when the update thread never created a dispatcher, which happens when the
        /// updater is unusable.
        /// </summary>
        private Dispatcher UpdateThreadDispatcher { get { return Dispatcher.FromThread(m_UpdateThread); } }
        #endregion

        #region [ Utility Methods ]

        /// <summary>
        /// 获取窗口Windows操作系统窗口句柄(hwnd)
        /// </summary>
        /// <param name="Wnd"></param>
        /// <returns></returns>
        private IntPtr ToHWND(Window Wnd)
        {
            try
            {
                if (Wnd == null)
                {
                    return IntPtr.Zero;
                }
                return new WindowInteropHelper(Wnd).Handle;
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        private void AssertState()
        {
        }

        /// <summary>
        /// Carries one library message box request to the main window's thread and brings the
        /// chosen button back in ret.
        /// </summary>
        private sealed class DialogShowRequest
        {
            public DialogShowRequest()
            {
            }

            /// <summary>
            /// Stays -1, as set by VU5DlgShow, when Show decides not to display a box.
            /// </summary>
            public int ret;
            public PELVOVANUpdateMgr Owner;
            public string lpText;
            public uint uType;

            /// <summary>
            /// When the main window's topmost popup is one of the types listed for the main
            /// window's type, no box is shown and CheckUpdate is posted instead. Otherwise, and
            /// when there is no popup, a Win32 message box titled with the app title is shown over
            /// the topmost popup.
            /// </summary>
            public void Show()
            {
                bool result = false;
                Window WarnWindow = PopupWindowUtility.GetLastPopupWindowWPF(CurrentMainWindowManager.Instance.CurrentMainWindow);
                if (WarnWindow != null)
                {
                    if (PELVOVANUpdateMgr.Instance.IsAutoCloseWindow(CurrentMainWindowManager.Instance.CurrentMainWindow, WarnWindow))
                    {// Auto Close Process
                        PELVOVANUpdateMgr.Instance.CheckUpdate(CurrentMainWindowManager.Instance.CurrentMainWindow);
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }

                if (result)
                {
                    // uType is passed through as the message box style flags, and the button
                    // result becomes the callback's return value.
                    ret = (int)Win32MessageBox.Show(PopupWindowUtility.GetLastPopupWindowWPF(CurrentMainWindowManager.Instance.CurrentMainWindow), lpText, Owner.m_AppTitle, (long)uType);
                }
            }
        }

        #endregion

        #region [ Registory Read/Write Methods ]
        /// <summary>
        /// Walks Software\&lt;root&gt;\&lt;app&gt; under HKCU or HKLM, but always takes the version
        /// subkey name from HKLM's CurrentVersion value, defaulting to "1.0". Any missing key
        /// throws on the next dereference and yields null.
        /// </summary>
        private RegistryKey OpenAppKey(bool IsUser, bool IsWritable)
        {
            try
            {
                RegistryKey Machine;
                if (IsUser)
                {
                    Machine = Registry.CurrentUser;
                }
                else
                {
                    Machine = Registry.LocalMachine;
                }
                RegistryKey SoftKey = Machine.OpenSubKey(@"Software");
                RegistryKey SonyKey = SoftKey.OpenSubKey(RegKey_SonyRoot);
                RegistryKey AppKey = SonyKey.OpenSubKey(RegKey_ClickToDiscEditor);
                // The "as string" cast gives null for a non-string value, which makes OpenSubKey
                // throw and the method return null.
                string CurVer = Registry.LocalMachine.OpenSubKey(@"Software").OpenSubKey(RegKey_SonyRoot).OpenSubKey(RegKey_ClickToDiscEditor).GetValue(@"CurrentVersion", "1.0") as string;
                return AppKey.OpenSubKey(CurVer, IsWritable);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Reads HKLM only; any missing key or value gives the built-in ID.
        /// </summary>
        private string LoadAppID()
        {
            try
            {
                return OpenAppKey(false, false).OpenSubKey(RegKey_PELVOVANUpdate5).GetValue(RegKey_ApplicationID, "ClickToDisc") as string;
            }
            catch (Exception)
            {
                return @"ClickToDisc";
            }
        }
        private uint LoadCheckInterval()
        {
            try
            {
                // ToString followed by Convert.ToUInt32: "48" gives 48, while a non-numeric or
                // negative value throws and falls back to 24.
                string Interval = OpenAppKey(false, false).OpenSubKey(RegKey_PELVOVANUpdate5).GetValue(RegKey_CheckInterval, "24").ToString();
                return Convert.ToUInt32(Interval);
            }
            catch (Exception)
            {
                return 24;
            }
        }
        private DateTime LoadLastCheckTime()
        {
            try
            {
                // Read from HKCU, where SaveLastUpdateCheckTime writes it; a missing value makes
                // ParseExact throw.
                string LastCheckTime = OpenAppKey(true, false).OpenSubKey(RegKey_PELVOVANUpdate5).GetValue(RegKey_LastUpdateCheckTime) as string;
                return DateTime.ParseExact(LastCheckTime, @"yyyy-MM-dd-HH-mm-ss", null);
            }
            catch (Exception)
            {
                // Falls back to a time one hour older than the interval (25 hours ago for 24),
                // which makes IsNeedToUpdateCheck return true.
                return DateTime.Now.AddHours(-(m_CheckInterval + 1));
            }
        }
        private bool SaveLastUpdateCheckTime()
        {
            try
            {
                // Same pattern that LoadLastCheckTime parses, so a saved value can always be read
                // back.
                string Now = DateTime.Now.ToString(@"yyyy-MM-dd-HH-mm-ss");
                // Writes under HKCU, creating the PELVOVANUpdate5 subkey; if the app key is absent the
                // null dereference makes this return false.
                OpenAppKey(true, true).CreateSubKey(RegKey_PELVOVANUpdate5, RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue(RegKey_LastUpdateCheckTime, Now);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// With an interval of 24, a check 10 hours ago gives now−24h &gt; now−10h, which is false;
        /// a check 30 hours ago gives true. An interval of 0 returns true for any past time.
        /// </summary>
        private bool IsNeedToUpdateCheck()
        {
            try
            {
                DateTime LastTime = LoadLastCheckTime();
                DateTime CheckTime = DateTime.Now.AddHours(-m_CheckInterval);
                return CheckTime > LastTime;
            }
            catch (Exception)
            {
                return true;
            }
        }
        #endregion

        #region [ PELVOVAN Upate operation ]
        /// <summary>
        /// The title is two resource strings joined by a space; the default is used only when the
        /// resource lookup throws.
        /// </summary>
        private string LoadAppTitle()
        {
            string Title;
            #region [ Default Value ]
            string DefaultTitle = @"PELVOVAN Creation Click to Disc";
            #endregion
            try
            {
                StringLoader loader = new StringLoader();
                if (loader != null)
                {
                    string MachineName = loader.GetString("D_VER_STR_4");
                    string ProgramName = loader.GetString("DISC_COMMON_PROGRAM_NAME");
                    Title = MachineName + " " + ProgramName;
                }
                else
                {
                    Title = DefaultTitle;
                }
            }
            catch (Exception)
            {
                Title = DefaultTitle;
            }
            return Title;
        }

        /// <summary>
        /// Blocks the caller until the main window's wait event is set, then synchronously
        /// re-enters on the owning thread. A missing subscriber raises NullReferenceException
        /// there, which the catch swallows.
        /// </summary>
        private void NotifyAutoUpdateCheckDone(bool IsHaveNewVersion)
        {
            CurrentMainWindowManager.Instance.WaitWindowEvent.WaitOne();
            if (!CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new NotifyAutoUpdateCheckResultDelegate(NotifyAutoUpdateCheckDone), IsHaveNewVersion);
                return;
            }

            try
            {
                AutoUpdateCheckDone(IsHaveNewVersion);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Like NotifyAutoUpdateCheckDone but without waiting for the main window event.
        /// </summary>
        private void NotifyManualUpdateCheckDone(bool IsUpdate)
        {
            if (!CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new NotifyManualUpdateCheckDoneDelegate(NotifyManualUpdateCheckDone), IsUpdate);
                return;
            }

            try
            {
                ManualUpdateCheckDone(IsUpdate);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the update thread; an exception stops the remaining probes and keeps the earlier
        /// results.
        /// </summary>
        private void UpdateState()
        {
            try
            {
                m_IsServerInstalled = VUL_DetectPELVOVANUpdateInstalled();
                m_IsServerAvailable = VUL_DetectPELVOVANUpdateAvailable();
                m_MenuNameUpdate = VUL_GetUpdateMenuName();
                m_MenuNameSupport = VUL_GetHomePageMenuName();
                m_IsAdministrator = VUL_IsAdmin();
                VUL_DetectHomePageAvailable(m_AppID, ref m_IsHomePageAvailable);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region [ Public Interface ]
        public event AutoUpdateCheckDoneHandler AutoUpdateCheckDone;

        public event ManualUpdateCheckDoneHandler ManualUpdateCheckDone;

        /// <summary>
        /// Must run before CheckUpdate or ShowUpdateInformation, because those need the update
        /// thread's dispatcher. It blocks until the thread has probed the updater's state, and
        /// returns false if anything throws.
        /// </summary>
        public bool Initial()
        {
            try
            {
                m_AppID = LoadAppID();
                m_AppTitle = LoadAppTitle();
                m_CheckInterval = LoadCheckInterval();
                m_UpdateThreadInitialDone.Reset(); // 如果属性页重建后，该成员变量不会被实例化(=new EventWaitHandle(false, EventResetMode.ManualReset),因此需要Reset以下)
                m_UpdateThread.IsBackground = true;     //将线程指定为后台线程。  
                m_UpdateThread.Name = @"UpdateThread";
                m_UpdateThread.Priority = ThreadPriority.BelowNormal;
                // The apartment has to be chosen before Start; the library calls and the
                // dispatcher loop then run in a single-threaded apartment.
                m_UpdateThread.SetApartmentState(System.Threading.ApartmentState.STA);
                m_UpdateThread.Start();
                // Waits for the first probe, so the properties are set when Initial returns.
                m_UpdateThreadInitialDone.WaitOne();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// From any other thread the call is posted asynchronously to the update thread and returns
        /// at once. If that thread has no dispatcher, the null dereference is caught and
        /// ManualUpdateCheckDone(false) is raised.
        /// </summary>
        public void CheckUpdate(object ParentWnd)
        {
            try
            {
                if (!IsInUpdateThread)
                {
                    UpdateThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, new CheckUpdateDelegate(CheckUpdate), ToHWND(ParentWnd as Window));
                    return;
                }
                AssertState();

                m_IsCheckUpdateCalled = true;

                string ID_VU5_CLOSE_WINDOW_MSG_STRING = null;

                if (null != m_StringLoader)
                {
                    ID_VU5_CLOSE_WINDOW_MSG_STRING = m_StringLoader.GetString(ID_VU5_CLOSE_WINDOW_MSG);
                }

                if (null != m_vu5DlgShowFunc)
                {

                    // S_VU_OK ends the call with ManualUpdateCheckDone(false).
                    if (VUL_StateType.S_VU_OK == VUL_ShowUpdataInfoWithCallBack(m_AppID, m_AppTitle, ID_VU5_CLOSE_WINDOW_MSG_STRING , m_vu5DlgShowFunc))
                    {
                        NotifyManualUpdateCheckDone(false);

                        return;
                    }
                }
                bool Result = true;
                // For any other status the cancel flag decides: a flag cleared by the library
                // raises AutoUpdateCheckDone(false) and ManualUpdateCheckDone(true), and a flag
                // left true raises ManualUpdateCheckDone(false).
                VUL_GetUpdataState(ref Result);
                if (Result == false)
                {
                    NotifyAutoUpdateCheckDone(false);
                }
                NotifyManualUpdateCheckDone(! Result);
            }
            catch (Exception)
            {
                NotifyManualUpdateCheckDone(false);
            }
        }

        /// <summary>
        /// Posted to the update thread in the same way as CheckUpdate, but it raises no events and
        /// swallows every exception, including the one from a missing dispatcher.
        /// </summary>
        public void ShowUpdateInformation(object ParentWnd)
        {
            try
            {
                if (!IsInUpdateThread)
                {
                    UpdateThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowUpdateInformationDelegate(ShowUpdateInformation) , ToHWND(ParentWnd as Window));
                    return;
                }
                AssertState();
                {
                    string ID_VU5_CLOSE_WINDOW_MSG_STRING = null;
                    if (null != m_StringLoader)
                    {
                        ID_VU5_CLOSE_WINDOW_MSG_STRING = m_StringLoader.GetString(ID_VU5_CLOSE_WINDOW_MSG);
                    }

                    VUL_ShowUpdataInfoWithCallBack(m_AppID, m_AppTitle, ID_VU5_CLOSE_WINDOW_MSG_STRING, m_vu5DlgShowFunc);
                    // The check time is stored whatever the dialog returned, which postpones the
                    // next automatic check by a full interval.
                    SaveLastUpdateCheckTime();

                    bool Result = true;
                    // The flag is read but its value is not used.
                    VUL_GetUpdataState(ref Result);
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception)
            {           
            }
        }

        /// <summary>
        /// Runs on the calling thread rather than the update thread; true only for S_VU_OK.
        /// </summary>
        public bool OpenHomePage(object ParentWnd)
        {
            try
            {
                return VUL_GotoHomePage(ToHWND(ParentWnd as Window), m_AppID, m_AppTitle) == VUL_StateType.S_VU_OK;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
 #region[WarningDialog Replace]

        private VU5DLGSHOW m_vu5DlgShowFunc;
        // Pelvovan Update 的弹出窗口的方法的替换
        private int VU5DlgShow([In, MarshalAs(UnmanagedType.LPWStr)] String lpText, [In, MarshalAs(UnmanagedType.U4)] uint uType)
        {
            DialogShowRequest md = new DialogShowRequest()
            {
                lpText = lpText,
                uType = uType,
                Owner = this,
                ret = -1
            };
            string s = new string(md.lpText.ToCharArray());
            CurrentMainWindowManager.Instance.WaitWindowEvent.WaitOne();
            CurrentMainWindowManager.Instance.CurrentMainWindow.Dispatcher.Invoke(DispatcherPriority.Send, new ThreadStart(md.Show));
            // Either the button result from Win32MessageBox or -1 when no box was shown.
            return md.ret;
        }
 
#endregion       
 #region[Dialog Auto Close Property]

        /// <summary>
        /// Maps a base window type to the popup types over which DialogShowRequest.Show posts
        /// CheckUpdate instead of showing a box.
        /// </summary>
        private Dictionary<Type, List<Type>> m_AutoCloseWindowTypeDictionary;

        /// <summary>
        /// 初始化自动关闭窗口Type字典
        /// </summary>
        private void InitAutoCloseWindowTypeDictionary()
        {
            if (null != m_AutoCloseWindowTypeDictionary)
            {
                m_AutoCloseWindowTypeDictionary.Clear();
                m_AutoCloseWindowTypeDictionary = null;
            }

            m_AutoCloseWindowTypeDictionary = new Dictionary<Type, List<Type>>();

            // 实例化列表
            List<Type> TypeList = null;

            // 专辑素材选择画面的自动关闭窗口列表
            // 1. 自动关闭素材收集确认窗口
            // 2. 自动关闭外部导入进度条画面
            TypeList = new List<Type>();
            TypeList.Add(typeof(ProgressDialog));
            TypeList.Add(typeof(WaitForDiscInsertDialog));
            m_AutoCloseWindowTypeDictionary.Add(typeof(MaterialTrayUI), TypeList);


            // 项目选择画面的自动关闭窗口列表
            // 1. 自动关闭光盘插入确认窗口
            TypeList = new List<Type>();
            TypeList.Add(typeof(WaitForDiscInsertDialog));
            m_AutoCloseWindowTypeDictionary.Add(typeof(BDJPrjModeSelectDialog), TypeList);


            // 主页面的自动关闭窗口列表
            // 1. 自动关闭素材收集确认窗口
            // 2. 自动关闭创作档案菜单进度条画面
            // 3. 自动关闭DiscPreview界面AddContent按钮发起的进度条画面
            // 4. 自动关闭专辑页面发起的进度条画面
            TypeList = new List<Type>();
            TypeList.Add(typeof(ProgressDialog));
            TypeList.Add(typeof(DiscPreviewAddcontent));
            TypeList.Add(typeof(OnlineAlbumProgressUI));
            m_AutoCloseWindowTypeDictionary.Add(typeof(TemujinMainUI), TypeList);
        }

        /// <summary>
        /// 判断AutoClose关闭申请窗口(Warning/Confirm/Error等需要用户点击按钮进行后续操作的窗口)
        /// </summary>
        /// <param name="baseWindow">当前窗口</param>
        /// <param name="topWindow">当前窗口的下级窗口</param>
        /// <returns>是否自动关闭下级窗口</returns>
        public bool IsAutoCloseWindow(Window baseWindow, Window topWindow)
        {
            bool isAutoClose = false;

            if (null != baseWindow && null != topWindow && baseWindow != topWindow)
            {
                isAutoClose = IsAutoCloseWindow(baseWindow.GetType(), topWindow.GetType());
            }

            return isAutoClose;
        }

        /// <summary>
        /// 判断AutoClose关闭申请窗口(Warning/Confirm/Error等需要用户点击按钮进行后续操作的窗口)
        /// </summary>
        /// <param name="baseWindowType">当前窗口Type</param>
        /// <param name="topWindowType">当前窗口的下级窗口Type</param>
        /// <returns>是否自动关闭下级窗口</returns>
        private bool IsAutoCloseWindow(Type baseWindowType, Type topWindowType)
        {
            bool isAutoClose = false;

            if (null != m_AutoCloseWindowTypeDictionary
                && m_AutoCloseWindowTypeDictionary.ContainsKey(baseWindowType) 
                && m_AutoCloseWindowTypeDictionary[baseWindowType].Contains(topWindowType))
            {
                isAutoClose = true;
            }

            return isAutoClose;
        }
        #endregion
    }
}
