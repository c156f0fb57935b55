/*
 * Startup check that fails only when the screen is narrower or shorter than the application's
 * minimum window size and the DPI is above the default.
 */
using PbCore;

namespace PbApplication
{
    public class SystemDPIChecker : IAppChecker
    {
        private ISystemInfo m_systemInfo = null;

        #region IAppChecker メンバ

        public SystemDPIChecker()
        {
            m_systemInfo = SystemInfoManager.CreateInstance();
        }

        public bool Check()
        {
            if ((AppCheckerHelper.GetPBWinMinWidth() > AppCheckerHelper.GetWindowScreenWidth() ||
                AppCheckerHelper.GetPBWinMinHeight() > AppCheckerHelper.GetWindowScreenHeight()))
            {
                // A too-small screen at default or lower DPI passes here and is caught by
                // WindowScreenChecker instead.
                if (m_systemInfo.DefaultDPIValue < m_systemInfo.DPIValue)
                {
                    return false;
                }
            }
            return true;
        }

        public CheckerType CheckerType
        {
            get { return CheckerType.SystemDPIChecker; }
        }
        #endregion
    }
}
