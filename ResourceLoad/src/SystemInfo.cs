/*
 * Static helpers that read environment facts for the UI. They get the desktop DPI through GDI, the
 * primary screen size through Windows Forms, whether the session is remote through the Terminal
 * Services API, and the authoring-server language code for the current UI language. Each query
 * except GetLanguageType catches its own failures and returns a fallback rather than throwing. The
 * screen and session results are also kept in static fields shared by all callers.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.ResourceLoad
{
    public class SystemInfo
    {
        #region Attributes
        /// <summary>
        /// GDI device-capability index passed to GetDeviceCaps to read the horizontal logical DPI.
        /// </summary>
        const int LOGPIXELSX = 88;
        const string CULTURE_NAME_CS = "zh-CN"; 
        const string CULTURE_NAME_CT = "zh-TW"; 
        const string CULTURE_NAME_HK = "zh-HK"; 
        const string CULTURE_NAME_SG = "zh-SG"; 
        const string CULTURE_NAME_MO = "zh-MO"; 
        const string CULTURE_NAME_DE = "de-DE"; 
        const string CULTURE_NAME_EN_US = "en-US"; 
        const string CULTURE_NAME_EN_GB = "en-GB"; 
        const string CULTURE_NAME_ES = "es-ES"; 
        const string CULTURE_NAME_FR = "fr-FR"; 
        const string CULTURE_NAME_IT = "it-IT"; 
        const string CULTURE_NAME_JP = "ja-JP"; 
        const string CULTURE_NAME_KR = "ko-KR"; 
        const string CULTURE_NAME_NL = "nl-NL"; 
        const string CULTURE_NAME_RU = "ru-RU";
        /// <summary>
        /// Session string that CheckIsRemoteLaunch treats as a local login; the comparison is exact
        /// and case-sensitive.
        /// </summary>
        private const string CALL_FROM_LOCAL = "Console";
        /// <summary>
        /// Last size read; a failed read returns this cached value, which is 0 if no read has ever
        /// succeeded.
        /// </summary>
        private static int ScreenWidth = 0;
        private static int ScreenHeight = 0;
        /// <summary>
        /// Written on each CheckIsRemoteLaunch call and kept afterwards; only m_CheckResult and
        /// m_OwnerType affect its result.
        /// </summary>
        private static string m_OwnerType = string.Empty;
        private static int m_InfoLength = 0;
        private static bool m_CheckResult = false;
        #endregion
        
        #region Public licensed methods

        /// <summary> 
        /// Get system DPI of current desktop usr used.
        /// <param name="hwnd">window pointer </param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        private static extern int GetWindowDC(IntPtr hwnd);
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
        private static extern int GetDesktopWindow();
        /// <param name="hWnd">window pointer </param>
        /// <param name="hDC">hdc pointer </param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        /// <param name="hdc">hdc pointer </param>
        /// <param name="nIndex">DeviceParameter index </param>
        /// <returns></returns>
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        /// </summary>
        public static int GetSystemDPI()
        {
            // Reads the DPI from the desktop window's device context and releases the context
            // before returning; any exception yields 0, so callers must handle 0.
            int result = 0;
            IntPtr hwnd = IntPtr.Zero;
            IntPtr hdc = IntPtr.Zero;
            try
            {
                // The imports return handles as int, so they are widened into IntPtr here.
                hwnd = new IntPtr(GetDesktopWindow());
                hdc = new System.IntPtr(GetWindowDC(hwnd));
                result = GetDeviceCaps(hdc, LOGPIXELSX);
                ReleaseDC(hwnd, hdc);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        /// <summary>
        /// Get Windows Screen Width
        /// </summary>
        public static int GetWindowScreenWidth()
        {
            try
            {
                // Screen.PrimaryScreen is read on every call, so resolution changes are picked up;
                // the static field serves only as the fallback.
                ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            }
            catch
            {
            }
            return ScreenWidth;
        }

        /// <summary>
        /// Get Windows Screen Height
        /// </summary>
        public static int GetWindowScreenHeight()
        {
            try
            {
                ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            }
            catch
            {
            }
            return ScreenHeight;
        }
        /// <summary>
        /// To check if the current login is remote desktop.
        /// </summary>
        public static bool CheckIsRemoteLaunch()
        {
            try
            {
                IntPtr buffer;
                // Queries the current server's session information, copies the returned ANSI
                // string, and frees the native buffer in finally even if the copy throws.
                m_CheckResult = WTSQuerySessionInformation(IntPtr.Zero, 0xFFFFFFFF, 6, out buffer, out m_InfoLength);
                if (m_CheckResult)
                {
                    try
                    {
                        m_OwnerType = Marshal.PtrToStringAnsi(buffer);
                    }
                    finally
                    {
                        WTSFreeMemory(buffer);
                    }
                }
                // A failed query counts as remote, and so does any string other than "Console".
                // Only a successful query returning exactly that string gives false, and
                // exceptions also yield true.
                if (m_CheckResult == false)
                {
                    return true;
                }
                else
                {
                    if (m_OwnerType == CALL_FROM_LOCAL)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return true;
            }
        }
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSQuerySessionInformation")]
        private static extern bool WTSQuerySessionInformation(System.IntPtr hServer, uint SessionId, int WTSInfoClass, out IntPtr ppBuffer, out int pBytesReturned);
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSFreeMemory")]
        private static extern void WTSFreeMemory(IntPtr pMemory);

        /// <summary>
        /// Get Language Type
        /// </summary>
        public static ASProxy.LangType GetLanguageType()
        {
            // The CultureInfo constructor throws for an unknown culture name, and this method does
            // not catch it.
            System.Globalization.CultureInfo language = new System.Globalization.CultureInfo(LanguageLoader.GetLanguageName());
            // English is the fallback for any name not matched below.
            ASProxy.LangType languageType = ASProxy.LangType.LANG_EN;

            // Names are compared exactly, so a neutral name such as "de" does not match "de-DE"
            // and falls back to LANG_EN. "zh-SG" maps with "zh-CN" to LANG_ZH_CN, and "zh-HK" and
            // "zh-MO" map with "zh-TW" to LANG_ZH_TW.
            if ((language.Name == CULTURE_NAME_CS) || (language.Name == CULTURE_NAME_SG))
            {
                languageType = ASProxy.LangType.LANG_ZH_CN;
            }
            else if ((language.Name == CULTURE_NAME_CT) || (language.Name == CULTURE_NAME_HK) || (language.Name == CULTURE_NAME_MO))
            {
                languageType = ASProxy.LangType.LANG_ZH_TW;
            }
            else if (language.Name == CULTURE_NAME_DE)
            {
                languageType = ASProxy.LangType.LANG_DE;
            }
            else if ((language.Name == CULTURE_NAME_EN_GB) || (language.Name == CULTURE_NAME_EN_US))
            {
                languageType = ASProxy.LangType.LANG_EN;
            }
            else if (language.Name == CULTURE_NAME_ES)
            {
                languageType = ASProxy.LangType.LANG_ES;
            }
            else if (language.Name == CULTURE_NAME_FR)
            {
                languageType = ASProxy.LangType.LANG_FR;
            }
            else if (language.Name == CULTURE_NAME_IT)
            {
                languageType = ASProxy.LangType.LANG_IT;
            }
            else if (language.Name == CULTURE_NAME_JP)
            {
                languageType = ASProxy.LangType.LANG_JA;
            }
            else if (language.Name == CULTURE_NAME_KR)
            {
                languageType = ASProxy.LangType.LANG_KO;
            }
            else if (language.Name == CULTURE_NAME_NL)
            {
                languageType = ASProxy.LangType.LANG_NL;
            }
            else if (language.Name == CULTURE_NAME_RU)
            {
                languageType = ASProxy.LangType.LANG_RU;
            }
            return languageType;
        }
        #endregion
    }
}
