/*
 * Works out the fade-in and fade-out points, in milliseconds, for playing a music file in the
 * background. The constructor loads melody data for the file. When that data reports the sabi
 * state, the points come from the sabi item for the given length. Otherwise a three-second fade at
 * each end is clamped to the track length. All four points stay settable through properties after
 * construction.
 */
using Poolbar.HelperFacade;

namespace Briradex.PoolBar.Area.BackgroundMusic
{
    public class FadePlayData
    {
        /// <summary>
        /// Milliseconds per second, used to turn the three-second default into milliseconds.
        /// </summary>
        private const long SEC_TO_MSEC = (long)1e3;

        private long beginFadeInPoint = 0;     // in msec
        private long endFadeInPoint   = 0;     // in msec
        private long beginFadeOutPoint = 0;    // in msec
        private long endFadeOutPoint  = 0;     // in msec

        /// <summary>
        /// fading info for BGM playback
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="musicLength">in msec</param>
        public FadePlayData(string filePath, long musicLength)
        {
            Initialize(filePath, musicLength);
        }

        public long BeginFadeInPoint
        {
            get { return beginFadeInPoint; }
            set { beginFadeInPoint = value; }
        }

        public long EndFadeInPoint
        {
            get { return endFadeInPoint; }
            set { endFadeInPoint = value; }
        }

        public long BeginFadeOutPoint
        {
            get { return beginFadeOutPoint; }
            set { beginFadeOutPoint = value; }
        }

        public long EndFadeOutPoint
        {
            get { return endFadeOutPoint; }
            set { endFadeOutPoint = value; }
        }

        private void Initialize(string filePath, long musicLength)
        {
            // The item is passed to GetSamuraiMelodyData, and its State afterwards decides which
            // branch sets the points.
            PbControls.DataItemExtend dataItem = new PbControls.DataItemExtend(filePath);
            dataItem.FilePath = filePath;
            PbCore.SamuraiDataAdapter.GetSamuraiMelodyData(dataItem);

            if (samurai_state.SMRT_STATE_SABI == dataItem.State)
            {
                PbControls.ISabiItem sabiItem = dataItem.GetSabiItem(musicLength);

                // With no sabi item, all four points keep their initial 0, and the default fade is
                // not applied.
                if (null == sabiItem)
                {
                    return;
                }
                else
                {
                    beginFadeInPoint = sabiItem.BeginFadeInPoint;
                    endFadeInPoint = sabiItem.EndFadeInPoint;
                    beginFadeOutPoint = sabiItem.BeginFadeOutPoint;
                    endFadeOutPoint = sabiItem.EndFadeOutPoint;
                }
            }
            else
            {
                GetFadeData(musicLength);
            }
        }

        private void GetFadeData(long duration)
        {
            // For a 10,000 ms track this gives a fade-in from 0 to 3,000 and a fade-out from 7,000
            // to 10,000. For a 2,000 ms track the fade-in end is clamped to 2,000 and the fade-out
            // start to 0, so both fades span the whole track.
            beginFadeInPoint = 0;
            endFadeInPoint = 3 * SEC_TO_MSEC;

            if (endFadeInPoint > duration)
            {
                endFadeInPoint = duration;
            }

            beginFadeOutPoint = duration - 3 * SEC_TO_MSEC;

            if (beginFadeOutPoint < 0)
            {
                beginFadeOutPoint = 0;
            }

            endFadeOutPoint = duration;
        }
    }
}
