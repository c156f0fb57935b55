using System.Collections.Generic;
using Poolbar.DataSource.ProjectData;
using Poolbar.EngineFacade;

namespace PbCore
{
    /// <summary>
    /// Cuts a movie into scenes of a set length for the material tray.
    /// </summary>
    public static class SceneSplitter
    {
        /// <summary>
        /// The scenes of a movie of the given length (milliseconds), each as long as the interval
        /// but the last, which takes what is left; in frames of the timeline.
        /// </summary>
        public static List<IRange> Split(ulong timelength, ulong interval)
        {
            List<IRange> scenes = new List<IRange>();
            if (0 == interval)
            {
                return scenes;
            }
            for (ulong begin = 0; begin < timelength; begin += interval)
            {
                ulong length = (timelength - begin < interval) ? timelength - begin : interval;
                scenes.Add(new Range(ToFrames(begin), ToFrames(length)));
            }
            return scenes;
        }

        private static ulong ToFrames(ulong milliseconds)
        {
            return milliseconds * EngineFacade.FRAME_RATE / 1000;
        }
    }
}
