/*
 * Lays out the Win32 OSVERSIONINFO structure with Unicode strings, so that GetVersionEx can fill
 * it in place.
 */
using System.Runtime.InteropServices;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// The Win32 OSVERSIONINFO structure filled by GetVersionEx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct OSVERSIONINFO
    {
        /// <summary>
        /// Must hold the structure's marshalled size before the call, because the API reads it to
        /// tell which structure it was given.
        /// </summary>
        public int dwOSVersionInfoSize;
        public int dwMajorVersion;
        public int dwMinorVersion;
        public int dwBuildNumber;
        public int dwPlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
    }
}
