/*
 * SliderShowListViewItem is a list item with one settable flag, IsPlayedCheck, that starts false.
 * PlayParam holds volume and mute settings in static fields.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;

namespace Bravenia.UI.SliderShowSetting
{
    public class SliderShowListViewItem : ListViewItem
    {
        /// <summary>
        /// 判断预览是否已经被播放最后一帧
        /// </summary>
        private bool m_isPlayedCheck = false;

        public bool IsPlayedCheck
        {
            get { return m_isPlayedCheck; }
            set { m_isPlayedCheck = value; }
        }
        public SliderShowListViewItem()
        {
        }
    }

    /// <summary>
    /// Play Movie parameter
    /// </summary>
    public static class PlayParam
    {
        /// <summary>
        /// Being static, these values are shared by every caller in the process; volume starts at
        /// 100 and mute starts off.
        /// </summary>
        private static double m_soundValue = 100;
        private static bool m_isMute = false;

        public static double SoundValue
        {
            get { return m_soundValue; }
            set { m_soundValue = value; }
        }

        public static bool IsMute
        {
            get { return m_isMute; }
            set { m_isMute = value; }
        }
    }
}
