using PbCore;

namespace Poolbar.FileSelect
{
    /// <summary>Makes the music picker and hands out the one open now (as the owner of message boxes).</summary>
    public static class MusicBoxDispacher
    {
        private static MusicBox s_Current;

        public static MusicBox GetMusicBox(MusicBoxInitializeParam param)
        {
            MusicBox box = new MusicBox(param);
            box.Closed += delegate
            {
                if (s_Current == box)
                {
                    s_Current = null;
                }
            };
            s_Current = box;
            return box;
        }

        /// <summary>The open music picker; null when none is open.</summary>
        public static IMessageBoxParent GetWindowPart()
        {
            return s_Current;
        }
    }
}
