/*
 * Steps MediaTimer by hand through TestMediaTimer and checks frame counting, the Started,
 * Progressing and Ended events, seeking, pausing, fast stepping and stopping. Each test builds its
 * own timer with a frame rate of 1.0, so frame numbers can be counted tick by tick. Player
 * settings are round-tripped through PlayRegistry, one value per module.
 */
using System;
using System.Collections.Generic;
using Bravenia.UI.Play;
using Bravenia.Utility;
using Xunit;

namespace Tests.Play
{
    // E10: the online slideshow timeline's frame clock (MediaTimer) and the player's settings in
    // the registry (part 002). PreviewTimeline, its track, ImagePool / ImageCacheMgr (their items
    // carry a WPF ImageSource) and PlayRegistryManager (a WPF WindowState) hold WPF types and
    // cannot load under Mono.
    public class PreviewTimelineTests
    {
        /// <summary>
        /// A MediaTimer whose ticks come from the test instead of the winmm timer.
        /// </summary>
        private class TestMediaTimer : MediaTimer
        {
            /// <summary>
            /// Passes the total frame count, start frame and frame rate straight to MediaTimer.
            /// </summary>
            public TestMediaTimer(long totalFrame, long startFrame, double frameRate)
                : base(totalFrame, startFrame, frameRate)
            {
            }

            public void RaiseTick()
            {
                // OnTick is protected, so this subclass is how the tests step the timer.
                OnTick();
            }
        }

        [Fact]
        public void TimerStepsThroughTheSlidesFromTheStartSlideToTheEnd()
        {
            // Three slides of 2 frames each, started at the second slide (frame 2), as
            // PreviewTimeline.Initialize sets the timer up.
            TestMediaTimer timer = new TestMediaTimer(6, 2, 1.0);
            List<long> progress = new List<long>();
            int started = 0;
            int ended = 0;
            timer.Started += delegate { started++; };
            timer.Progressing += delegate(object sender, MediaTimerEventArgs e) { progress.Add(e.CurrentFrames); };
            timer.Ended += delegate { ended++; };

            // Start raises Started once. From frame 2 the four ticks report 3, 4, 5 and 6, and
            // reaching the total of 6 raises Ended and sets the frame back to 0.
            timer.Start();
            for (int i = 0; i < 4; i++)
            {
                timer.RaiseTick();
            }

            Assert.Equal(1, started);
            Assert.Equal(new long[] { 3, 4, 5, 6 }, progress.ToArray());
            Assert.Equal(1, ended);
            Assert.Equal(0, timer.CurrentFrame);
        }

        [Fact]
        public void SeekStaysInsideTheTimelineAndRewindRunsBackToTheStart()
        {
            TestMediaTimer timer = new TestMediaTimer(10, 0, 1.0);
            int stopped = 0;
            int ended = 0;
            timer.Stoped += delegate { stopped++; };
            timer.Ended += delegate { ended++; };

            // Seek keeps the frame between 0 and the total, so -3 becomes 0 and 25 becomes 10.
            timer.Seek(-3);
            Assert.Equal(0, timer.CurrentFrame);
            timer.Seek(25);
            Assert.Equal(10, timer.CurrentFrame);

            timer.Start();
            timer.Seek(5);
            // After Fastward(-2) each tick steps two frames back, so 5 goes to 3 and then 1. The
            // next step, to below 0, raises Ended once.
            timer.Fastward(-2);
            timer.RaiseTick();
            Assert.Equal(3, timer.CurrentFrame);
            timer.RaiseTick();
            timer.RaiseTick();
            Assert.Equal(1, ended);

            timer.Seek(7);
            // Stop puts the frame at 0 rather than keeping the sought frame 7, and raises Stoped
            // once.
            timer.Stop();
            Assert.Equal(0, timer.CurrentFrame);
            Assert.Equal(1, stopped);
        }

        [Fact]
        public void PauseHoldsTheFrameUntilPlayedAgain()
        {
            TestMediaTimer timer = new TestMediaTimer(10, 0, 1.0);
            timer.Start();
            timer.RaiseTick();
            timer.Pause();
            // A tick while paused leaves the frame at 1, the value reached before Pause.
            timer.RaiseTick();
            Assert.Equal(1, timer.CurrentFrame);
        }

        [Fact]
        public void StartingAgainStillStepsOneFramePerTick()
        {
            TestMediaTimer timer = new TestMediaTimer(10, 0, 1.0);
            timer.Start();
            timer.Stop();
            timer.Start();
            // After Start, Stop and Start again, one tick still moves one frame, so a restart adds
            // no second step per tick.
            timer.RaiseTick();
            Assert.Equal(1, timer.CurrentFrame);
        }

        [Fact]
        public void PlayerSettingsAreReadBackFromTheirModules()
        {
            // A random volume shows that the value read back was written by this run and not left
            // in the registry before.
            string volume = new Random().Next(1, 100).ToString();
            PlayRegistry.WriteRegistryValue(TemujinModule.Sound, "Volume", volume);
            PlayRegistry.WriteRegistryValue(TemujinModule.Play, "MaxState", "1");

            Assert.Equal(volume, PlayRegistry.ReadRegistryValue(TemujinModule.Sound, "Volume"));
            Assert.Equal("1", PlayRegistry.ReadRegistryValue(TemujinModule.Play, "MaxState"));
            // A value never written reads as an empty string, not null.
            Assert.Equal(string.Empty, PlayRegistry.ReadRegistryValue(TemujinModule.Play, "NoSuchValue"));
        }
    }
}
