namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// ALL lists every music file; ChannelALL lists its child channels.
    /// </summary>
    public enum ChannelListEnum
    {
        ALL,
        ChannelALL
    }
}
