namespace Briradex.Export
{
    /// <summary>
    /// AVCHD picture qualities by video rate (HP24 is 24 Mbps), for the file size estimate.
    /// </summary>
    public enum AVCHD1080iVideoquality
    {
        HP24,
        HP16,
        HP14,
        HP9,
        HP7,
        HP5,
    }
}
