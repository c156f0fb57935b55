namespace Bravenia.UI.Base
{
    /// <summary>
    /// What the editor's start asks the user before it opens (App.CheckSystemItem): nothing, or
    /// to confirm a start on a screen too small for the window, or on a scaled screen.
    /// </summary>
    public enum StartScreenPrompt
    {
        None,
        ScreenResolution,
        DpiScale
    }

    /// <summary>
    /// The arithmetic of the editor's start checks, kept apart from App (a WPF class) so it can
    /// be told without a window: the screen size the window needs at the screen's DPI, and
    /// whether an installed plug-in is older than the version the editor works with.
    /// </summary>
    public static class StartChecks
    {
        /// <summary>1024 * 600 pixels</summary>
        public const int NORMAL_RESOLUTION = 614400;
        public const int NORMAL_WIDTH = 992;
        public const int NORMAL_HEIGHT = 568;
        public const int NORMAL_DPI = 96;
        /// <summary>Added to the scaled height for the window's frame</summary>
        public const int FRAME_HEIGHT = 32;

        /// <summary>
        /// The confirmation asked before starting on a screen of width * height pixels at dpi.
        /// The window needs 992 * dpi / 96 by 568 * dpi / 96 + 32 pixels (at 120 DPI 1240 by
        /// 742). Only when the screen is smaller than that and the DPI above 96 is anything
        /// asked: about the screen below 1024 * 600 pixels, about the scaling above; a screen
        /// of exactly 1024 * 600 pixels, or any screen at 96 DPI, starts without a question.
        /// </summary>
        public static StartScreenPrompt GetScreenPrompt(int width, int height, int dpi)
        {
            int baseWidth = NORMAL_WIDTH * dpi / NORMAL_DPI;
            int baseHeight = (NORMAL_HEIGHT * dpi / NORMAL_DPI) + FRAME_HEIGHT;
            if ((baseWidth > width || baseHeight > height) && dpi > NORMAL_DPI)
            {
                int resolution = width * height;
                if (resolution < NORMAL_RESOLUTION)
                {
                    return StartScreenPrompt.ScreenResolution;
                }
                if (resolution > NORMAL_RESOLUTION)
                {
                    return StartScreenPrompt.DpiScale;
                }
            }
            return StartScreenPrompt.None;
        }

        /// <summary>
        /// Whether the installed version is older than the one required. The versions are
        /// compared as strings, not as numbers ("10.0" comes before "2.5"); a plug-in not
        /// installed (empty version) or no required version never needs an update.
        /// </summary>
        public static bool IsNeedUpdate(string installedVersion, string requiredVersion)
        {
            return !string.IsNullOrEmpty(installedVersion)
                && !string.IsNullOrEmpty(requiredVersion)
                && requiredVersion.CompareTo(installedVersion) > 0;
        }
    }
}
