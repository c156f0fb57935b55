namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The start of a track's chorus, as found by the music analysis.
    /// </summary>
    public interface ISamuraiMelodyMark
    {
        ulong StartPoint { get; }
    }
}
