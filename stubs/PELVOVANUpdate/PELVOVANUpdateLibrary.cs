// Stand-in for the updater library PELVOVANUpdate.dll (the software update service's client): its
// entry points under their own names. The update on offer is described in PELVOVANUpdate.xml
// beside the program:
//   <Update Version="" Installer="" SupportPage="" UpdateMenu="" SupportMenu=""
//     NewVersionMessage="... {0} ..." NewestMessage=""/>
// (Installer and SupportPage named relative to the file's folder, or in full). The service is
// installed and available while that file is there. An update is on offer when Version is newer
// than the program's; the update dialog (through the caller's dialog function) offers it, and an
// accepted update copies the installer into a temporary folder and starts it there. The home page
// is SupportPage, started as it is. The entry points that the editor does not call (IsAdmin aside)
// end with E_UV_FAIL (3, the library's undefined failure).
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Xml.Linq;

namespace PELVOVANUpdate
{
    public static class PELVOVANUpdateLibrary
    {
        /// <summary>The library's status codes that the stand-in gives.</summary>
        public const int S_VU_OK = 0;
        public const int E_UV_FAIL = 3;
        public const int E_UV_INFOFILENOTFOUND = 13;
        public const int E_UV_CANCELDOWNLOAD = 19;
        public const int E_UV_CANNOTOPENURLL = 21;

        /// <summary>Message box styles and the answer that the dialog function takes and gives.</summary>
        private const uint MB_OK_ICONINFORMATION = 0x40;
        private const uint MB_YESNO_ICONQUESTION = 0x24;
        private const int IDYES = 6;

        private const string UPDATE_FILE = "PELVOVANUpdate.xml";

        /// <summary>The last offered update was turned down.</summary>
        private static bool s_isCancelUpdate;

        public static bool IsAdmin() { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
        public static bool GetUpdataStatusCode() { return false; }
        public static bool DetectPELVOVANUpdataInstalled() { return File.Exists(UpdateFile); }
        public static bool DetectPELVOVANUpdataAvailable() { return File.Exists(UpdateFile); }
        public static bool CancelUpdata(string appID) { return false; }
        public static int ShowUpdataInfo(IntPtr hWnd, string appID, string appTitle, string dlgMsg) { return E_UV_FAIL; }
        public static int CheckforUpdata(IntPtr hWnd, string appID, string appTitle, string dlgMsg) { return E_UV_FAIL; }
        public static string GetUpdataMenuName() { return Read("UpdateMenu"); }
        public static string GetHomePageMenuName() { return Read("SupportMenu"); }
        public static void GetUndoCheckState(ref bool isCancelUpdate) { isCancelUpdate = s_isCancelUpdate; }

        public static int GotoHomePage(IntPtr hWnd, string appID, string appTitle)
        {
            try
            {
                Process.Start(Resolve(Read("SupportPage")));
                return S_VU_OK;
            }
            catch (Exception)
            {
                return E_UV_CANNOTOPENURLL;
            }
        }

        /// <summary>Whether an update newer than the program is on offer.</summary>
        public static int GetSupportInfo(string appID, ref bool isDownload)
        {
            isDownload = IsNewer();
            return File.Exists(UpdateFile) ? S_VU_OK : E_UV_INFOFILENOTFOUND;
        }

        public static int DetectHomepageAvailable(string appID, ref bool isValid)
        {
            isValid = Read("SupportPage").Length > 0;
            return S_VU_OK;
        }

        /// <summary>
        /// Offers the update through dlgShowFunc (text, style; gives the button pressed): when the
        /// user accepts, the installer is copied into a temporary folder and started there.
        /// Without a newer version the dialog says so.
        /// </summary>
        public static int ShowUpdataInfoWithCallBack(string appID, string appTitle, string dlgMsg, Delegate dlgShowFunc)
        {
            s_isCancelUpdate = false;
            if (!IsNewer())
            {
                dlgShowFunc.DynamicInvoke(Read("NewestMessage"), MB_OK_ICONINFORMATION);
                return S_VU_OK;
            }
            if ((int)dlgShowFunc.DynamicInvoke(string.Format(Read("NewVersionMessage"), Read("Version")), MB_YESNO_ICONQUESTION) != IDYES)
            {
                s_isCancelUpdate = true;
                return E_UV_CANCELDOWNLOAD;
            }
            try
            {
                string installer = Resolve(Read("Installer"));
                string folder = Path.Combine(Path.GetTempPath(), "PELVOVANUpdate");
                Directory.CreateDirectory(folder);
                string download = Path.Combine(folder, Path.GetFileName(installer));
                File.Copy(installer, download, true);
                Process.Start(download);
                return S_VU_OK;
            }
            catch (Exception)
            {
                return E_UV_INFOFILENOTFOUND;
            }
        }

        private static string UpdateFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UPDATE_FILE); }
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
    }
}
