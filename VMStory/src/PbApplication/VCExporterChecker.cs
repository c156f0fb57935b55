/*
 * Application check that passes only when PBEnvironment.VCExporterPath holds a non-empty string;
 * it does not test whether that path exists on disk.
 */
using PbResource;
using PbCore;

namespace PbApplication
{
    public class VCExporterChecker : IAppChecker   
    {
        /// <summary>
        /// for entry point
        /// </summary>
        /// <returns>Check OK or Fail</returns>
        public bool Check()
        {
            bool isPass = CheckVCEExist();

            return isPass;
        }

        public CheckerType CheckerType
        {
            get { return CheckerType.VCExporterChecker; }
        }

        #region private function
        /// <summary>
        /// Null and empty paths both fail.
        /// </summary>
        private bool CheckVCEExist()
        {
            if (string.IsNullOrEmpty(PBEnvironment.VCExporterPath))
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
