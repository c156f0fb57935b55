// Stand-in for the updater library PELVOVANUpdate.dll (the software update service's client): its
// entry points under their own names. No update service is installed here: it reports itself not
// installed and not available, gives no menu names, and every request ends with E_UV_FAIL (3, the
// library's undefined failure); nothing is downloaded or opened.
using System;

namespace PELVOVANUpdate
{
    public static class PELVOVANUpdateLibrary
    {
        /// <summary>The library's status code for a failure it does not name.</summary>
        public const int E_UV_FAIL = 3;

        public static bool IsAdmin() { return false; }
        public static bool GetUpdataStatusCode() { return false; }
        public static bool DetectPELVOVANUpdataInstalled() { return false; }
        public static bool DetectPELVOVANUpdataAvailable() { return false; }
        public static int GotoHomePage(IntPtr hWnd, string appID, string appTitle) { return E_UV_FAIL; }
        public static bool CancelUpdata(string appID) { return false; }
        public static int ShowUpdataInfo(IntPtr hWnd, string appID, string appTitle, string dlgMsg) { return E_UV_FAIL; }
        public static int CheckforUpdata(IntPtr hWnd, string appID, string appTitle, string dlgMsg) { return E_UV_FAIL; }
        public static int GetSupportInfo(string appID, ref bool isDownload) { isDownload = false; return E_UV_FAIL; }
        public static string GetUpdataMenuName() { return string.Empty; }
        public static string GetHomePageMenuName() { return string.Empty; }
        public static int DetectHomepageAvailable(string appID, ref bool isValid) { isValid = false; return E_UV_FAIL; }
        public static void GetUndoCheckState(ref bool isCancelUpdate) { isCancelUpdate = false; }
        public static int ShowUpdataInfoWithCallBack(string appID, string appTitle, string dlgMsg, Delegate dlgShowFunc) { return E_UV_FAIL; }
    }
}
