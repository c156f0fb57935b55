namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A channel of the channel tab: a named group of music.
    /// </summary>
    public interface IChannelAdvance
    {
        ChannalEnum Type { get; }

        string Name { get; }
    }
}
