namespace Briradex.Export
{
    /// <summary>
    /// MPEG-2 picture qualities by video rate, for the file size estimate.
    /// </summary>
    public enum MPEG2Videoquality
    {
        NINEMBPS,
        SIXMBPS,
        THREEEMBPS,
    }
}
