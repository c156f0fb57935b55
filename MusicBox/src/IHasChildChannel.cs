namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A channel whose children are channels.
    /// </summary>
    public interface IHasChildChannel
    {
        ChannelAdvanceList Children { get; }
    }
}
