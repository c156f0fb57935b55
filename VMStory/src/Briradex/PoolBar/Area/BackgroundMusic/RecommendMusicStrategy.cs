/*
 * Picks random pages of recommended music for the current channel through a lazily created
 * singleton. The first call, or a call whose channel id differs from the cached one, fills the
 * current channel's music and builds a new MusicRandomPageList over it with MaxCount. Every call
 * then moves to a random next page and returns that page.
 */
using System;
using Briradex.PoolBar;
using PbServiceCore;
using PbCore;
using PbControls;
using PbResource;
using PbApplication;

namespace Briradex.PoolBar.Area.BackgroundMusic
{
    /// <summary>
    /// おススメBGMの表示を簡単にするために、おススメBGMの選曲を行うクラスです。
    /// </summary>
    public class RecommendMusicStrategy
    {
        private const int MaxCount = 8;

        private PbControls.MusicRandomPageList musicRandomPage;

        private static RecommendMusicStrategy instance;

        private string oldChanelID=string.Empty;

        private RecommendMusicStrategy()
        {
        }

        public static RecommendMusicStrategy Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer test from each
                // creating one.
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null)
                        {
                            instance = new RecommendMusicStrategy();
                        }
                    }
                }
                return instance;
            }
        }

        
        /// <summary>
        /// 現在選択中のおススメBGMを取得します。
        /// </summary>
        /// <returns>現在選択中のおススメBGM</returns>
        public PbControls.IMusicRandomPage RandomMusicRecommend(string currentChannelId)
        {
            // currentChannelId must not be null, since it is trimmed. Example: calls with "A",
            // "A", "B" rebuild, reuse, then rebuild. The id serves only as the cache key; the
            // music itself comes from PbChannelMgr.CurrentChannelEx.
            if ( (!oldChanelID.Trim().Equals(currentChannelId.Trim())) ||(string.IsNullOrEmpty(oldChanelID)))
            {
                PbCore.PbChannelMgr.FillChannelExMusic(PbCore.PbChannelMgr.CurrentChannelEx);  
                musicRandomPage = new PbControls.MusicRandomPageList(PbCore.PbChannelMgr.CurrentChannelEx.MusicCollection, MaxCount);
                oldChanelID = currentChannelId;
            }
            musicRandomPage.RandomNextPage();
            return musicRandomPage.CurrentPage;
        }
        /// <summary>
        /// Static initializers run before the Instance getter can first execute, so the lock object
        /// exists by then even though it is declared last.
        /// </summary>
        private static object lockObject = new object();
    }
}
