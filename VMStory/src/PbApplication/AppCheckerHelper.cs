/*
 * Scales fixed minimum window sizes and taskbar allowances by the ratio of the current DPI to the
 * default DPI. One ISystemInfo, created in the static constructor, is read on every call.
 */
namespace PbApplication
{
	using System.Windows;
	using System.Windows.Forms;

	// ##ユーザーサポートツール対応PJ Add Begin
	using System.Runtime.Remoting.Lifetime;
	using System.Security.Permissions;
	// ##ユーザーサポートツール対応PJ Add End
    using PbCore;
    using PbControls;

    using Briradex.PoolBar;
	


	public static class AppCheckerHelper
	{
        // ##MagickEffect_PJ Add Begin
        public const int MAIN_WINDOW_MINIMUM_WIDTH      = 930;
        public const int MAIN_WINDOW_MINIMUM_HEIGHT     = 644;
        public const int TASK_BAR_HEIGHT_DEFAULT        = 32;
        public const int TASK_BAR_WIDTH_DEFAULT         = 32;
        static ISystemInfo m_systemInfo;

        static AppCheckerHelper()
        {
            m_systemInfo = SystemInfoManager.CreateInstance();
        }
        // ##MagickEffect_PJ Add End

        // ##MagickEffect_PJ Add Begin
        public static int GetPBWinMinWidth()
        {
            // Integer math multiplies before dividing to keep precision. For example, at DPIValue
            // 144 and DefaultDPIValue 96, 930 * 144 / 96 = 1395.
            return MAIN_WINDOW_MINIMUM_WIDTH * m_systemInfo.DPIValue / m_systemInfo.DefaultDPIValue;
        }

        public static int GetPBWinMinHeight()
        {
            return MAIN_WINDOW_MINIMUM_HEIGHT * m_systemInfo.DPIValue / m_systemInfo.DefaultDPIValue;
        }

        public static int GetWindowScreenWidth()
        {
            // Subtracts the DPI-scaled taskbar allowance from the primary screen's full bounds
            // width. For example, at 120 over 96, 32 becomes 40.
            int width = Screen.PrimaryScreen.Bounds.Width - (TASK_BAR_WIDTH_DEFAULT * m_systemInfo.DPIValue / m_systemInfo.DefaultDPIValue);

            return width;
        }

        public static int GetWindowScreenHeight()
        {
            int height = Screen.PrimaryScreen.Bounds.Height - (TASK_BAR_HEIGHT_DEFAULT * m_systemInfo.DPIValue / m_systemInfo.DefaultDPIValue);

            return height;
        }
        // ##MagickEffect_PJ Add End
	}
}
