/*
 * Holds process-wide background-music state in static fields: one shared BgmListItemCollection,
 * created when the type is first used and exposed read-only through BGMListItemContainer, plus two
 * flags that any caller can read and set. The container reference is never reassigned, so every
 * caller sees the same instance.
 */
using PbControls;
using Briradex.PoolBar.Area.BackgroundMusic;
using PbCore;

namespace Briradex.PoolBar.Area.BackgroundMusic
{
    public class BackGroundMusicListCollection
    {
        private static BgmListItemCollection m_bgmListItemColl=new BgmListItemCollection();
        private static bool m_bIsTemplateChanged = false;//テンプレートを切り替えたかどうか。
        /// <summary>
        /// Starts true, unlike the template flag, which starts false; only the IsFirstBGMView
        /// setter changes it.
        /// </summary>
        private static bool m_bIsFirstBGMView = true;

        public static BgmListItemCollection BGMListItemContainer
        {
            get
            {
                return BackGroundMusicListCollection.m_bgmListItemColl;
            }
        }

        public static bool IsTemplateChaged
        {
            get
            {
                return BackGroundMusicListCollection.m_bIsTemplateChanged;
            }
            set
            {
                BackGroundMusicListCollection.m_bIsTemplateChanged = value;
            }
        }

        public static bool IsFirstBGMView
        {
            get
            {
                return BackGroundMusicListCollection.m_bIsFirstBGMView;
            }
            set
            {
                BackGroundMusicListCollection.m_bIsFirstBGMView = value;
            }
        }
    }
}
