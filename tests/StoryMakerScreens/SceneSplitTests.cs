using System.Collections.Generic;
using System.Linq;
using PbCore;
using Poolbar.DataSource.ProjectData;
using Xunit;

namespace Tests.StoryMakerScreens
{
    /// <summary>
    /// A video in the material tray split into scenes every N seconds (the tray's menu: 1 s, 5 s,
    /// 10 s, 1 min, 5 min); the ranges are in timeline frames (30 a second).
    /// </summary>
    public class SceneSplitTests
    {
        private static ulong[][] Ranges(List<IRange> scenes)
        {
            return scenes.Select(s => new[] { s.FrameBegin, s.FrameDuration }).ToArray();
        }

        [Fact]
        public void TenSecondClipEveryThreeSeconds_GivesThreeFullScenesAndTheRest()
        {
            List<IRange> scenes = SceneSplitter.Split(10000, 3000);

            Assert.Equal(new[] { new ulong[] { 0, 90 }, new ulong[] { 90, 90 }, new ulong[] { 180, 90 }, new ulong[] { 270, 30 } }, Ranges(scenes));
        }

        [Fact]
        public void ClipOfWholeIntervals_HasNoEmptyLastScene()
        {
            List<IRange> scenes = SceneSplitter.Split(10000, 5000);

            Assert.Equal(new[] { new ulong[] { 0, 150 }, new ulong[] { 150, 150 } }, Ranges(scenes));
        }

        [Fact]
        public void ClipShorterThanTheInterval_IsOneScene()
        {
            List<IRange> scenes = SceneSplitter.Split(4000, 60000);

            Assert.Equal(new[] { new ulong[] { 0, 120 } }, Ranges(scenes));
        }
    }
}
