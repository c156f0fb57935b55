// Stands in for the system information library: the OS version from Environment.OSVersion and
// the DPI from the user's desktop setting (HKCU\Control Panel\Desktop, LogPixels), 96 when unset.
using System;
using Microsoft.Win32;

namespace PbCore
{
    public static class SystemInfoManager
    {
        public static ISystemInfo CreateInstance()
        {
            return new SystemInfo();
        }

        private sealed class SystemInfo : ISystemInfo
        {
            private const int DEFAULT_DPI = 96;

            public OS_VERSION Version
            {
                get
                {
                    Version version = Environment.OSVersion.Version;
                    if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    {
                        return OS_VERSION.OTHER;
                    }
                    if (version.Major == 5)
                    {
                        return OS_VERSION.XP;
                    }
                    if (version.Major == 6 && version.Minor == 0)
                    {
                        return OS_VERSION.VISTA;
                    }
                    return (version.Major == 6 && version.Minor == 1) ? OS_VERSION.WIN7 : OS_VERSION.OTHER;
                }
            }

            public int DPIValue
            {
                get
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop"))
                    {
                        object value = (key == null) ? null : key.GetValue("LogPixels");
                        return (value is int) ? (int)value : DEFAULT_DPI;
                    }
                }
            }

            public int DefaultDPIValue
            {
                get { return DEFAULT_DPI; }
            }
        }
    }
}
