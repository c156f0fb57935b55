using System;
using Bravenia.Utility;

namespace Bravenia.UI.SliderShowSetting
{
    /// <summary>
    /// Saves the preview volume and mute of PlayParam under the Sound key.
    /// </summary>
    internal static class RegistryManager
    {
        private const string MAC_VOLUME = "Volume";
        private const string MAC_MUTE = "Mute";

        public static void SaveRegistryValue()
        {
            Registry.WriteRegistryValue(TemujinModule.Sound, MAC_VOLUME, ((Int32)PlayParam.SoundValue).ToString());
            Registry.WriteRegistryValue(TemujinModule.Sound, MAC_MUTE, Convert.ToInt16(PlayParam.IsMute).ToString());
        }
    }
}
