using Briradex.PoolBar.Area.BackgroundMusic;
using Xunit;

namespace Tests.StoryMakerScreens
{
    /// <summary>
    /// The fade points of background music played on the music screen. Without a chorus found by
    /// the analysis (none is installed here) the track fades in over its first 3 seconds and out
    /// over its last 3.
    /// </summary>
    public class FadePlayDataTests
    {
        [Fact]
        public void TenSecondTrack_FadesInOverFirstThreeSeconds_AndOutOverLastThree()
        {
            FadePlayData fade = new FadePlayData("music.mp3", 10000);

            Assert.Equal(0, fade.BeginFadeInPoint);
            Assert.Equal(3000, fade.EndFadeInPoint);
            Assert.Equal(7000, fade.BeginFadeOutPoint);
            Assert.Equal(10000, fade.EndFadeOutPoint);
        }

        [Fact]
        public void TrackShorterThanAFade_KeepsEveryPointInsideTheTrack()
        {
            FadePlayData fade = new FadePlayData("short.mp3", 2000);

            Assert.Equal(0, fade.BeginFadeInPoint);
            Assert.Equal(2000, fade.EndFadeInPoint);
            Assert.Equal(0, fade.BeginFadeOutPoint);
            Assert.Equal(2000, fade.EndFadeOutPoint);
        }
    }
}
