using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Starts the editor: holds the WPF application, the start data read from the command line
    /// and the single-instance lock. A second launch does not open a second editor; it hands its
    /// file to the running one through WM_COPYDATA (the material tray and the main window take it).
    /// A guest user never opens an editor of their own: a guest's launch is handed to a running
    /// editor, or refused.
    /// </summary>
    public class TemujinAppMgr
    {
        private const string MUTEX_NAME = "Local\\ctdEditor.TemujinAppMgr";
        private const int WM_COPYDATA = 0x4A;
        private const string ID_GUEST_CANNOT_LAUNCH = "DISC_MSG_GUEST_CANNOT_LAUNCH";
        private const string ID_DISC_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";

        private static TemujinAppMgr m_instance = null;
        private static StartedData m_appStartData = new StartedData();

        private App m_app = null;
        private Mutex m_instanceMutex = null;
        private ReadOnlyCollection<string> m_args = new ReadOnlyCollection<string>(new string[0]);
        private bool m_isRunningByGuest = false;

        private TemujinAppMgr()
        {
            m_app = new App();
        }

        /// <summary>
        /// The one manager of the process; null when the application cannot be created.
        /// </summary>
        public static TemujinAppMgr GetTemujinAppMgr()
        {
            try
            {
                if (m_instance == null)
                {
                    m_instance = new TemujinAppMgr();
                }
                return m_instance;
            }
            catch
            {
                return null;
            }
        }

        public static StartedData AppStartData
        {
            get { return m_appStartData; }
        }

        public App CurrentApp
        {
            get { return m_app; }
        }

        public bool IsRunningByGuest
        {
            get { return m_isRunningByGuest; }
        }

        /// <summary>
        /// The main window once it is up (the burn checks and the second launch reach it here).
        /// </summary>
        public ITemujinBaseUI MainUIInterface { get; set; }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool GetVersionEx(ref OSVERSIONINFO osVersionInfo);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        public bool CheckIsGuestUser()
        {
            try
            {
                WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                m_isRunningByGuest = principal.IsInRole(WindowsBuiltInRole.Guest);
            }
            catch
            {
                m_isRunningByGuest = false;
            }
            m_appStartData.sdUserType = m_isRunningByGuest;
            return m_isRunningByGuest;
        }

        /// <summary>
        /// A guest's launch: its files go to the running editor; with none running the guest is
        /// told that the editor cannot be started.
        /// </summary>
        public void GuestStartUp(ReadOnlyCollection<string> args)
        {
            m_args = args;
            CommandLineManager.ReadCommandLine(args, m_appStartData);
            if (!SendToRunningInstance(args.Count, m_appStartData))
            {
                StringLoader loader = new StringLoader();
                MessageBox.Show(loader.GetString(ID_GUEST_CANNOT_LAUNCH), loader.GetString(ID_DISC_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Reads the command line and runs the application (its Startup opens the entrance).
        /// </summary>
        public void Run(string[] args)
        {
            m_args = new ReadOnlyCollection<string>(args ?? new string[0]);
            CommandLineManager.ReadCommandLine(m_args, m_appStartData);
            m_app.Run();
            if (m_instanceMutex != null)
            {
                m_instanceMutex.Close();
                m_instanceMutex = null;
            }
        }

        /// <summary>
        /// The last start check: the command line must be one the editor knows, and no editor may
        /// be running yet; a second launch hands its file to the first and stops.
        /// </summary>
        public bool IsCanStartUpTheApplication()
        {
            if (!CommandLineManager.IsNormalCommandLine(m_args))
            {
                return false;
            }
            bool createdNew = false;
            m_instanceMutex = new Mutex(true, MUTEX_NAME, out createdNew);
            if (!createdNew)
            {
                m_instanceMutex.Close();
                m_instanceMutex = null;
                SendToRunningInstance(m_args.Count, m_appStartData);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hands the start data to the main window of a running editor; false when none runs.
        /// </summary>
        private static bool SendToRunningInstance(int argCount, StartedData data)
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process other in Process.GetProcessesByName(current.ProcessName))
            {
                if (other.Id == current.Id || other.MainWindowHandle == IntPtr.Zero)
                {
                    continue;
                }
                ParamInfo param = new ParamInfo();
                param.m_FileName = data.sdInputFileName ?? string.Empty;
                param.m_DisckType = data.sdDiscType;
                param.m_StartAppType = data.sdStartSource;
                param.iArgCount = argCount;

                int size = Marshal.SizeOf(typeof(ParamInfo));
                IntPtr buffer = Marshal.AllocHGlobal(size);
                try
                {
                    Marshal.StructureToPtr(param, buffer, false);
                    COPYDATASTRUCT cds = new COPYDATASTRUCT();
                    cds.dwData = IntPtr.Zero;
                    cds.cbData = size;
                    cds.lpData = buffer;
                    SendMessage(other.MainWindowHandle, WM_COPYDATA, IntPtr.Zero, ref cds);
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
                return true;
            }
            return false;
        }
    }
}
