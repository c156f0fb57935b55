namespace Bravenia.UI.SliderShowSetting
{
    /// <summary>
    /// Registry value names of the slideshow's picture time: the default, the largest and the
    /// smallest.
    /// </summary>
    public static class VideoAndSliderShowSettingKey
    {
        public const string ShowTime = "ShowTime";
        public const string ShowTimeMax = "ShowTimeMax";
        public const string ShowTimeMin = "ShowTimeMin";
    }
}
