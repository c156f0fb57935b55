namespace Briradex.Export
{
    /// <summary>
    /// MPEG-4 AVC picture qualities, for the file size estimate.
    /// </summary>
    public enum MPEG4Videoquality
    {
        AVC_HP_15M,
        AVC_MP_9M,
        AVC_MP_3M,
        HIGHT,
        LOW,
    }
}
