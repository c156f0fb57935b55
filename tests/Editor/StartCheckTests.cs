using Bravenia.UI.Base;
using Xunit;

namespace Tests.Editor
{
    /// <summary>
    /// The editor's start checks (E1): the screen the window needs at the screen's DPI, and the
    /// plug-in versions that need an update.
    /// </summary>
    public class StartCheckTests
    {
        [Fact]
        public void ScreenPrompt_NothingIsAskedAt96DpiOrOnAScreenLargeEnough()
        {
            // at 96 DPI even a small screen starts without a question
            Assert.Equal(StartScreenPrompt.None, StartChecks.GetScreenPrompt(800, 480, 96));
            // at 120 DPI the window needs 1240 by 742 pixels
            Assert.Equal(StartScreenPrompt.None, StartChecks.GetScreenPrompt(1240, 742, 120));
            Assert.Equal(StartScreenPrompt.None, StartChecks.GetScreenPrompt(1920, 1080, 144));
        }

        [Fact]
        public void ScreenPrompt_AsksAboutTheScreenOrTheScalingWhenTheWindowDoesNotFit()
        {
            // one pixel short of 742 high at 120 DPI, on a screen above 1024 x 600
            Assert.Equal(StartScreenPrompt.DpiScale, StartChecks.GetScreenPrompt(1240, 741, 120));
            Assert.Equal(StartScreenPrompt.DpiScale, StartChecks.GetScreenPrompt(1280, 720, 144));
            // a screen below 1024 x 600
            Assert.Equal(StartScreenPrompt.ScreenResolution, StartChecks.GetScreenPrompt(1000, 600, 120));
            // exactly 1024 x 600 is neither
            Assert.Equal(StartScreenPrompt.None, StartChecks.GetScreenPrompt(1024, 600, 120));
        }

        [Fact]
        public void IsNeedUpdate_ComparesTheVersionsAsStrings()
        {
            Assert.True(StartChecks.IsNeedUpdate("2.0.00.00000", "2.5.00.00000"));
            Assert.False(StartChecks.IsNeedUpdate("2.5.00.00000", "2.5.00.00000"));
            Assert.False(StartChecks.IsNeedUpdate("3.0.00.00000", "2.5.00.00000"));
            // not installed, or nothing required: no update
            Assert.False(StartChecks.IsNeedUpdate(string.Empty, "2.5.00.00000"));
            Assert.False(StartChecks.IsNeedUpdate("2.0.00.00000", null));
            // as strings "10.0" comes before "2.5"
            Assert.True(StartChecks.IsNeedUpdate("10.0.00.00000", "2.5.00.00000"));
        }
    }
}
