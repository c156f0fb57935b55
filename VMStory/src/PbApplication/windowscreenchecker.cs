/*
 * Startup check that fails when the screen is narrower or shorter than the application's minimum
 * window size while the DPI is at or below the default.
 */
using PbCore;

namespace PbApplication
{
    public class WindowScreenChecker : IAppChecker
    {
        private ISystemInfo m_systemInfo = null;
        #region IAppChecker メンバ

        public WindowScreenChecker()
        {
            m_systemInfo = SystemInfoManager.CreateInstance();
        }
        public bool Check()
        {
            if ((AppCheckerHelper.GetPBWinMinWidth() > AppCheckerHelper.GetWindowScreenWidth() ||
                AppCheckerHelper.GetPBWinMinHeight() > AppCheckerHelper.GetWindowScreenHeight()))
            {
                // The >= mirrors the < in SystemDPIChecker, so for a too-small screen exactly one
                // of the two checks fails.
                if (m_systemInfo.DefaultDPIValue >= m_systemInfo.DPIValue)
                {
                    return false;
                }
            }
            return true;
        }

        public CheckerType CheckerType
        {
            get { return CheckerType.WindowScreenChecker; }
        }
        #endregion
    }
}
