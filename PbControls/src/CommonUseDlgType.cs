namespace PbControls
{
    /// <summary>How the font setting dialog applies the settings: not at all, as the basic setting, or to all at once.</summary>
    public enum CommonUseDlgType
    {
        NONE,
        BasicSetting,
        BulkSetting,
    }
}
