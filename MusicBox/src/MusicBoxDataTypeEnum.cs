namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A row of the music list: a music file or a channel.
    /// </summary>
    public enum MusicBoxDataTypeEnum
    {
        MusicFile,
        Channel
    }
}
