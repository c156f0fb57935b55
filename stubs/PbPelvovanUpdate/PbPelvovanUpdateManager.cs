// Stands in for the software update service. The update on offer is described in
// PbPelvovanUpdate.xml beside the program:
//   <Update Version="" Installer="" SupportPage=""><String ID="" Text=""/></Update>
// (Installer and SupportPage named relative to the file's folder, or in full; the strings are the
// ones asked for by ID, the menu names). The update menu item is offered while that file is there,
// the home page item while it names a support page. An update is on offer when Version is newer
// than the program's: its download copies the installer into a temporary folder on a worker
// thread and reports its end (StartDown); the install starts the copy. Every result comes back
// through the events, ErrorCode 0 for success.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;

namespace PbCore
{
    public static class PbPelvovanUpdateManager
    {
        /// <summary>
        /// Error code for a request that the service could not carry out.
        /// </summary>
        private const int ERROR_SERVICE_UNAVAILABLE = 1;

        private const string UPDATE_FILE = "PbPelvovanUpdate.xml";

        public static event EventHandler<StringEventArgs> GetStringed;
        public static event EventHandler<MenuItemEventArgs> MenuItemed;
        public static event EventHandler<ErrorEventArgs> OccurErrored;
        public static event EventHandler<DownloadCancelEventArgs> Canceled;

        /// <summary>
        /// True while an update is being installed (its installer runs).
        /// </summary>
        public static bool InstallUpdating
        {
            get
            {
                string installer = Read("Installer");
                return installer.Length > 0 && Process.GetProcessesByName(Path.GetFileNameWithoutExtension(installer)).Length > 0;
            }
        }

        /// <summary>
        /// The requests that wait (downloads) run on worker threads of their own.
        /// </summary>
        public static void CreateCommandThread()
        {
        }

        public static void CloseCommandThread()
        {
        }

        public static void MenuItemEnable()
        {
            Raise(MenuItemed, new MenuItemEventArgs(File.Exists(UpdateFile), Read("SupportPage").Length > 0));
        }

        public static void GetPelvovanUpdateStringByID(int id)
        {
            XElement text = File.Exists(UpdateFile) ? XDocument.Load(UpdateFile).Root.Elements("String").FirstOrDefault(item => (int)item.Attribute("ID") == id) : null;
            Raise(GetStringed, new StringEventArgs(id, text == null ? string.Empty : (string)text.Attribute("Text")));
        }

        /// <summary>
        /// Downloads the update on offer; with none, the download is given up.
        /// </summary>
        public static void DownLoadInfoByID()
        {
            if (IsNewer())
            {
                StartDownload();
            }
            else
            {
                Raise(Canceled, new DownloadCancelEventArgs());
            }
        }

        /// <summary>
        /// Starts the downloaded installer.
        /// </summary>
        public static void InstallInfoByID(IntPtr owner)
        {
            Raise(OccurErrored, new ErrorEventArgs(PelvovanUpdateCommand.StartInstall, Start(Download)));
        }

        /// <summary>
        /// Checks for an update: one on offer is downloaded, else the check ends.
        /// </summary>
        public static void UpdateSoftWareByID(IntPtr owner)
        {
            if (IsNewer())
            {
                StartDownload();
            }
            else
            {
                Raise(OccurErrored, new ErrorEventArgs(PelvovanUpdateCommand.CheckUpdate, 0));
            }
        }

        public static void GoToHomePageByID(IntPtr owner)
        {
            Raise(OccurErrored, new ErrorEventArgs(PelvovanUpdateCommand.Command_Launch, Start(Resolve(Read("SupportPage")))));
        }

        private static void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(null, e);
            }
        }

        private static string UpdateFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UPDATE_FILE); }
        }

        /// <summary>Where the installer is downloaded to.</summary>
        private static string Download
        {
            get { return Path.Combine(Path.GetTempPath(), "PbPelvovanUpdate", Path.GetFileName(Read("Installer"))); }
        }

        private static string Read(string name)
        {
            return File.Exists(UpdateFile) ? (string)XDocument.Load(UpdateFile).Root.Attribute(name) ?? string.Empty : string.Empty;
        }

        private static string Resolve(string name)
        {
            return name.Length == 0 ? name : Path.Combine(Path.GetDirectoryName(UpdateFile), name);
        }

        /// <summary>Version newer than the program's (its start assembly's).</summary>
        private static bool IsNewer()
        {
            Version version;
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return Version.TryParse(Read("Version"), out version) && version > program.GetName().Version;
        }

        private static void StartDownload()
        {
            Thread worker = new Thread(() =>
            {
                int errorCode = 0;
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Download));
                    File.Copy(Resolve(Read("Installer")), Download, true);
                }
                catch (Exception)
                {
                    errorCode = ERROR_SERVICE_UNAVAILABLE;
                }
                Raise(OccurErrored, new ErrorEventArgs(PelvovanUpdateCommand.StartDown, errorCode));
            });
            worker.IsBackground = true;
            worker.Start();
        }

        private static int Start(string fileName)
        {
            try
            {
                Process.Start(fileName);
                return 0;
            }
            catch (Exception)
            {
                return ERROR_SERVICE_UNAVAILABLE;
            }
        }
    }
}
