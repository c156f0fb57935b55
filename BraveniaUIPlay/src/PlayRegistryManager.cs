/*
 * Moves the player's window size, maximized state, volume and mute setting between the registry
 * and PlayParam's static settings. Window values go under the Play module; volume and mute go
 * under the Sound module. On load, a missing or empty value is skipped, so PlayParam keeps its
 * current value. On save, numbers are truncated to whole integers (a width of 800.7 is saved as
 * "800") and flags are written as 0 or 1.
 */
using System;
using System.Windows;
using Bravenia.Utility;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// PlayRegistryManager
    /// </summary>
    internal static class PlayRegistryManager
    {
        #region MACRO
        /// <summary>
        /// 横幅のキー。
        /// </summary>
        private const string MAC_WIDTH = "Width";
        /// <summary>
        /// 高さのキー。
        /// </summary>
        private const string MAC_HEIGHT = "Height";
        /// <summary>
        /// ウインド最大表示のキー。
        /// </summary>
        private const string MAC_MAXSTATE = "MaxState";
        /// <summary>
        /// ボリュームのキー。
        /// </summary>
        private const string MAC_VOLUME = "Volume";
        /// <summary>
        /// ミュートのキー。
        /// </summary>
        private const string MAC_MUTE = "Mute";
        #endregion

        #region Method

        /// <summary>
        /// 初期値設定。
        /// </summary>
        public static void InitializeRegistryValue()
        {
            //Width
            string strWidth = "";
            strWidth = PlayRegistry.ReadRegistryValue(TemujinModule.Play, MAC_WIDTH);
            if (!string.IsNullOrEmpty(strWidth))
            {
                PlayParam.WindowStates.Width = Convert.ToDouble(strWidth);
            }

            // Height
            string strHeight = "";
            strHeight = PlayRegistry.ReadRegistryValue(TemujinModule.Play, MAC_HEIGHT);
            if (!string.IsNullOrEmpty(strHeight))
            {
                PlayParam.WindowStates.Height = Convert.ToDouble(strHeight);
            }

            // MaxState
            string strMaxState = "";
            strMaxState = PlayRegistry.ReadRegistryValue(TemujinModule.Play, MAC_MAXSTATE);
            // Only the exact string "1" maximizes the window. Any other value leaves WindowState
            // as it was rather than setting it to Normal.
            if (strMaxState == "1")
            {
                PlayParam.WindowStates.WindowState = WindowState.Maximized;
            }

            // Volume
            string strVolume = "";
            strVolume = PlayRegistry.ReadRegistryValue(TemujinModule.Sound, MAC_VOLUME);
            if (!String.IsNullOrEmpty(strVolume))
            {
                // Volume is saved as a truncated integer, so a volume of 42.9 reloads as 42.
                PlayParam.SoundValue = Convert.ToDouble(strVolume);
            }

            // Mute
            string strMute = "";
            strMute = PlayRegistry.ReadRegistryValue(TemujinModule.Sound, MAC_MUTE);
            if (!string.IsNullOrEmpty(strMute))
            {
                // Mute is stored as an integer: "0" gives false and any other integer gives true.
                // Non-numeric text throws FormatException.
                PlayParam.IsMute = Convert.ToBoolean(Int32.Parse(strMute));
            }
        }

        /// <summary>
        /// 保存。
        /// </summary>
        public static void SaveRegistryValue()
        {
            // Volume
            PlayRegistry.WriteRegistryValue(TemujinModule.Sound, MAC_VOLUME, ((Int32)(PlayParam.SoundValue)).ToString());

            // Mute
            PlayRegistry.WriteRegistryValue(TemujinModule.Sound, MAC_MUTE, Convert.ToInt16(PlayParam.IsMute).ToString());

            // Width
            PlayRegistry.WriteRegistryValue(TemujinModule.Play, MAC_WIDTH, ((Int32)PlayParam.WindowStates.Width).ToString());

            // Height
            PlayRegistry.WriteRegistryValue(TemujinModule.Play, MAC_HEIGHT, ((Int32)PlayParam.WindowStates.Height).ToString());

            // MaxState
            Int32 iMaxState = 0;
            // Only Maximized writes "1"; normal and minimized both write "0", and load treats both
            // as not maximized.
            if (PlayParam.WindowStates.WindowState == WindowState.Maximized)
            {
                iMaxState = 1;
            }
            PlayRegistry.WriteRegistryValue(TemujinModule.Play, MAC_MAXSTATE, iMaxState.ToString());
        }
        #endregion
    }
}
