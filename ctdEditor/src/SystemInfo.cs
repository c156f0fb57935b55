/*
 * Reports display and session facts and checks an installed utility's version in the registry.
 * SystemInfo reads the desktop DPI and the primary screen size, and tells local console sessions
 * from remote ones through the Terminal Services API. OnimushaSetOptions reads a major version
 * from the registry and uses it to find the subkey holding the full version string. It then
 * compares that string part by part against a fixed minimum. All failures are caught and turned
 * into fallback return values rather than exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Security;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.AccessControl;

namespace Bravenia.UI.Base
{
    public class SystemInfo
    {
        /// <summary>
        /// GetDeviceCaps index for horizontal logical pixels per inch.
        /// </summary>
        private const int LOGPIXELSX = 88;

        /// <summary>
        /// Window station name that the session query returns for a session on the local console.
        /// </summary>
        private const string CALL_FROM_LOCAL = @"Console";

        /// <summary>
        /// Keeps the last width read successfully, so a failed read returns that value, or 0 if no
        /// read has ever succeeded.
        /// </summary>
        private static int ScreenWidth = 0;
        private static int ScreenHeight = 0;
        private static string m_OwnerType = string.Empty;
        private static int m_InfoLength = 0;
        /// <summary>
        /// The session query result, its buffer length and the station name are shared static
        /// state, overwritten on each call of CheckIsRemoteLaunch.
        /// </summary>
        private static bool m_CheckResult = false;

        #region native func

        [DllImport("user32", EntryPoint = "GetWindowDC")]
        static extern int GetWindowDC(IntPtr hwnd);

        [DllImport("user32", EntryPoint = "GetDesktopWindow")]
        static extern int GetDesktopWindow();

        [DllImport("gdi32", EntryPoint = "GetDeviceCaps")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);


        [DllImport( "Wtsapi32", EntryPoint = "WTSQuerySessionInformation" )]
        private static extern bool WTSQuerySessionInformation( IntPtr hwnd, uint session, Int32 target, out IntPtr result, out Int32 length );
        [DllImport( "Wtsapi32", EntryPoint = "WTSFreeMemory" )]
        private static extern void WTSFreeMemory( IntPtr memory );
        #endregion


        public static int GetSystemDPI()
        {
            int DPI = 0;
            IntPtr HDCDesktop = IntPtr.Zero;
            IntPtr HWNDDesktop = IntPtr.Zero;
            
            try
            {
                // The desktop window's device context gives the DPI of the whole screen, not of
                // one application window.
                HWNDDesktop = new IntPtr(GetDesktopWindow());
                HDCDesktop = new IntPtr(GetWindowDC(HWNDDesktop));
                DPI = GetDeviceCaps(HDCDesktop, LOGPIXELSX);
            }
            catch
            {
                // 0 tells the caller no DPI could be read.
                return 0;
            }

            return DPI;
        }

        /// <summary>
        /// 画面の幅(ピクセル)を取得します。
        /// </summary>
        /// <returns></returns>
        public static int GetWindowScreenWidth()
        {
            try
            {
                ScreenWidth = Screen.PrimaryScreen.Bounds.Width;
            }
            catch
            {
                ;
            }

            return ScreenWidth;
        }

        /// <summary>
        /// 画面の高さ(ピクセル)を取得します。
        /// </summary>
        /// <returns></returns>
        public static int GetWindowScreenHeight()
        {
            try
            {
                ScreenHeight = Screen.PrimaryScreen.Bounds.Height;
            }
            catch
            {
                ;
            }

            return ScreenHeight;
        }


        public static bool CheckIsRemoteLaunch()
        {
            try
            {
                IntPtr buffer;
                // The zero server handle, session 0xFFFFFFFF and info class 6 ask for the window
                // station name of the current session on this machine.
                m_CheckResult = WTSQuerySessionInformation( IntPtr.Zero, 0xFFFFFFFF, 6, out buffer, out m_InfoLength );
                if( m_CheckResult )
                {
                    try
                    {
                        m_OwnerType = Marshal.PtrToStringAnsi( buffer );
                    }
                    finally
                    {
                        // The API allocates the buffer, so it is released here even if reading the
                        // string throws.
                        WTSFreeMemory( buffer );
                    }
                }

                if(m_CheckResult == false)
                {   
                    // A failed query counts as remote, so callers take the remote path whenever
                    // the session type is unknown.
                    return true;
                }
                else
                {
                    /// Local -> False , 
                    /// RDP  -> True
                    if(m_OwnerType == CALL_FROM_LOCAL)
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


    }

    internal class OnimushaSetOptions
    {
        private const string HKEY_CURRENT_USER = @"hkcu";

        private const string HKEY_LOCAL_MACHINE = @"hklm";
        private const string REG_KEY_ONIMUSHA_PATH = @"Software\Sony Corporation\PELVOVAN VP Utilities";
        private const string CURRENT_VERSION = @"CurrentVersion";
        private const string VERSION = @"Version";
        private const string REQUIRE_ONIMUSHA_VERSION = @"1.3.00.00000";
        
        public static bool CheckOnimushaVersion()
        {
            bool CheckResult = true;
            string currentVersion = "";
            string requireVersion = REQUIRE_ONIMUSHA_VERSION;
            string[] currentVersions, requireVersions;
            int len;

            try
            {
                // When no installed version can be found, CheckResult stays true, so a missing
                // installation passes the check.
                if(GetOnimushaVersion(ref currentVersion) == true)
                {
                    currentVersions = currentVersion.Split('.');
                    requireVersions = requireVersion.Split('.');

                    len = 0;

                    // Only as many parts are compared as the shorter string has. For example,
                    // "1.3" against the four-part minimum compares two equal parts and passes.
                    if(currentVersions.Length <= requireVersions.Length)
                    {
                        len = currentVersions.Length;
                    }
                    else
                    {
                        len = requireVersions.Length;
                    }

                    for(int i = 0 ; i < len ; i++)
                    {
                        int currentPart = int.Parse(currentVersions[i]);
                        int requirePart = int.Parse(requireVersions[i]);

                        if(currentPart > requirePart)
                        {
                            break;
                        }

                        if(currentPart < requirePart)
                        {
                            CheckResult = false;
                            break;
                        }
                    }
                }

                return CheckResult;
            }
            catch
            {
                // A part that is not a number makes int.Parse throw, which ends here as a failed
                // check.
                return false;
            }
        }

        public static bool GetOnimushaVersion(ref string ver)
        {
            string SubItemPath = "";
            string MajorVersion = "0.0";

            try
            {
                // The major version read from the CurrentVersion value names the subkey, under the
                // same path, that holds the full Version value.
                if(GetCtdeMajorVersion(ref MajorVersion))
                {
                    SubItemPath = REG_KEY_ONIMUSHA_PATH + @"\" + MajorVersion;   
                }
                else
                {
                    return false;
                }

                // The value must exist under HKLM, but Read looks in HKCU first, so a per-user
                // value of the same name takes precedence.
                if(IsRegisterItemExist(HKEY_LOCAL_MACHINE, SubItemPath, VERSION) == false)
                {
                    return false;
                }

                ver = Read(SubItemPath, VERSION);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool GetCtdeMajorVersion(ref string ver)
        {
            string tempMajorVersion = "";

            try
            {
                tempMajorVersion = Read(REG_KEY_ONIMUSHA_PATH, CURRENT_VERSION);

                // Read returns null when the value is missing, so this test covers both a missing
                // and an empty value; ver is left unchanged on failure.
                if(!string.IsNullOrEmpty(tempMajorVersion) && tempMajorVersion != "")
                {
                    ver = tempMajorVersion;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Looks for the value under HKCU first, then HKLM, and returns its ToString text. It
        /// returns null when neither hive has it or any step throws.
        /// </summary>
        public static string Read(string registerPath, string name)
        {
            try
            {
                string value = "";
                // Each existence check opens the key separately before it is opened again here for
                // reading.
                if (IsRegisterItemExist(HKEY_CURRENT_USER, registerPath, name) == true)
                {
                    RegistryKey root = Registry.CurrentUser;
                    RegistryKey register = root.OpenSubKey(registerPath, true);
                    value = register.GetValue(name).ToString();

                    return value;
                }
                else if (IsRegisterItemExist(HKEY_LOCAL_MACHINE, registerPath, name) == true)
                {
                    RegistryKey root = Registry.LocalMachine;
                    RegistryKey register = root.OpenSubKey(registerPath, false);
                    value = register.GetValue(name).ToString();

                    return value;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        // Determines whether the specified key exists within the root
        public static bool IsRegisterItemExist(string root, string strPath, string strName)
        {
            bool ret = false;
            try
            {
                string[] KeyNames, ValueNames;
                RegistryKey rootKey;

                // "hklm" selects the local machine hive, and any other non-empty string selects
                // the current user hive. A null or empty root gives false.
                if (!string.IsNullOrEmpty(root))
                {
                    if (root.Equals(HKEY_LOCAL_MACHINE))
                    {
                        rootKey = Microsoft.Win32.Registry.LocalMachine;
                    }
                    else
                    {
                        rootKey = Microsoft.Win32.Registry.CurrentUser;
                    }
                }
                else
                {
                    return false;
                }

                // OpenSubKey returns null for a missing path, and that is reported as false.
                RegistryKey futureRootKey = rootKey.OpenSubKey(strPath, false);

                if (futureRootKey != null)
                {
                    KeyNames = futureRootKey.GetSubKeyNames();
                    ValueNames = futureRootKey.GetValueNames();
                }
                else
                {
                    return false;
                }

                if (KeyNames != null && ValueNames != null)
                {
                    // Only value names are searched; a subkey whose name matches strName does not
                    // count.
                    if(KeyNames.Length > 0 || ValueNames.Length > 0)
                    {
                        foreach (string item in ValueNames)
                        {
                            // Names are compared in upper case, so the match ignores case, like
                            // registry names themselves.
                            if (item.ToUpper().Equals(strName.ToUpper()))
                            {
                                ret = true;
                                return ret;
                            }
                        }
                    }
                }

                
            }
            catch
            {
                // Any registry error, such as denied access, reports the value as absent.
                return ret;
            }

            return ret;
        }
    }
}
