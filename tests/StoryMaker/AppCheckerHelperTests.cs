/*
 * Checks the smallest main window size against the DPI in the current user's LogPixels registry
 * value. Each case writes its DPI, reads both sizes, and then puts the registry back as it was.
 */
using Microsoft.Win32;
using PbApplication;
using Xunit;

namespace Tests.StoryMaker
{
    /// <summary>
    /// The smallest main window the screen checks of the start ask for, at the user's DPI
    /// (HKCU\Control Panel\Desktop, LogPixels).
    /// </summary>
    public class AppCheckerHelperTests
    {
        private const string DESKTOP_KEY = "Control Panel\\Desktop";

        /// <summary>
        /// The 144 case is 1.5 times the 96 case: 930 × 1.5 = 1395 and 644 × 1.5 = 966.
        /// </summary>
        [Theory]
        [InlineData(96, 930, 644)]
        [InlineData(144, 1395, 966)]
        public void MinimumWindowSizeFollowsTheDpi(int dpi, int width, int height)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DESKTOP_KEY))
            {
                object before = key.GetValue("LogPixels");
                key.SetValue("LogPixels", dpi);
                try
                {
                    Assert.Equal(width, AppCheckerHelper.GetPBWinMinWidth());
                    Assert.Equal(height, AppCheckerHelper.GetPBWinMinHeight());
                }
                finally
                {
                    // A value that was absent before is deleted again; the false argument stops
                    // DeleteValue from throwing if it is already gone.
                    if (before == null)
                    {
                        key.DeleteValue("LogPixels", false);
                    }
                    else
                    {
                        key.SetValue("LogPixels", before);
                    }
                }
            }
        }
    }
}
