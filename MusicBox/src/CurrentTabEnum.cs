namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The tabs of the music box, by index: the channels (CDC) and the folders (OFD).
    /// </summary>
    public enum CurrentTabEnum
    {
        CDC = 0,
        OFD = 1
    }
}
