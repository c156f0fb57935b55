/*
 * Holds private constants only: two registry root names, a key path under Software, two value
 * names and two version strings; the class has no members that read them.
 */
using System;
using Microsoft.Win32;

namespace Bravenia.Utility
{
    public class OnimushaSetOptions
    {
        #region const
        //registry root key definitions
        private const string HKCU = "hkcu";
        private const string HKLM = "hklm";
        private const string REG_KEY_ONIMUSHA_PATH = "Software\\Sony Corporation\\PELVOVAN VP Utilities";
        private const string CURRENT_VERSION = "CurrentVersion";
        private const string VERSION = "Version";
        private const string REQUIRE_ONIMUSHA_VERSION = "1.3.00.00000";
        private const string MAJOR_VERSION = "0.0";
        #endregion
    }

}
