// Stands in for the software update service. No service is reachable here: the menu items are
// reported off, asked-for strings come back empty, a download is cancelled at once, and the
// update and home page requests end with an error.
using System;

namespace PbCore
{
    public static class PbPelvovanUpdateManager
    {
        /// <summary>
        /// Error code for a service that cannot be reached.
        /// </summary>
        private const int ERROR_SERVICE_UNAVAILABLE = 1;

        public static event EventHandler<StringEventArgs> GetStringed;
        public static event EventHandler<MenuItemEventArgs> MenuItemed;
        public static event EventHandler<ErrorEventArgs> OccurErrored;
        public static event EventHandler<DownloadCancelEventArgs> Canceled;

        /// <summary>
        /// True while an update is being installed.
        /// </summary>
        public static bool InstallUpdating
        {
            get { return false; }
        }

        public static void CreateCommandThread()
        {
        }

        public static void CloseCommandThread()
        {
        }

        public static void MenuItemEnable()
        {
            Raise(MenuItemed, new MenuItemEventArgs(false, false));
        }

        public static void GetPelvovanUpdateStringByID(int id)
        {
            Raise(GetStringed, new StringEventArgs(id, string.Empty));
        }

        public static void DownLoadInfoByID()
        {
            Raise(Canceled, new DownloadCancelEventArgs());
        }

        public static void InstallInfoByID(IntPtr owner)
        {
            Raise(OccurErrored, new ErrorEventArgs(PelvovanUpdateCommand.StartInstall, ERROR_SERVICE_UNAVAILABLE));
        }

        public static void UpdateSoftWareByID(IntPtr owner)
        {
            Raise(OccurErrored, new ErrorEventArgs(PelvovanUpdateCommand.CheckUpdate, ERROR_SERVICE_UNAVAILABLE));
        }

        public static void GoToHomePageByID(IntPtr owner)
        {
            Raise(OccurErrored, new ErrorEventArgs(PelvovanUpdateCommand.Command_Launch, ERROR_SERVICE_UNAVAILABLE));
        }

        private static void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(null, e);
            }
        }
    }
}
