/*
 * App check that passes when no exporter path is set. Otherwise it passes only when the exporter's
 * version string, read as one number, reaches the limit; a missing or unparsable version fails.
 */
using System;
using PbCore;

namespace PbApplication
{
    public class VCExporterVersionChecker : IAppChecker
    {
        const long VCEEXPORTER_LIMIT_VERSION = 146000000;

        #region IAppChecker 成員

        public bool Check()
        {
            if (string.IsNullOrEmpty(PBEnvironment.VCExporterPath))
            {
                return true;
            }
            return VersionCheck();
        }

        public CheckerType CheckerType
        {
            get { return CheckerType.VCExporterVersionChecker; }
        }

        #endregion


        private bool VersionCheck()
        {
            string strVCEVersion = PBEnvironment.VCExporterVersion;

            if (string.IsNullOrEmpty(strVCEVersion))
                return false;

            // The dots are removed and the remaining digits read as one number: "1.2.3" becomes
            // 123 and fails, any string whose digits form 146000000 or more passes, and non-digit
            // characters make TryParse fail.
            string strVCEVerNum = strVCEVersion.Replace(".", "");

            long lVCEVerNum = 0;

            if (long.TryParse(strVCEVerNum, out lVCEVerNum))
            {
                if ( lVCEVerNum >= VCEEXPORTER_LIMIT_VERSION)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
    }
}
