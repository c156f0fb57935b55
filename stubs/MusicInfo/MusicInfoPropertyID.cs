// Stands in for the property codes of the music file information reader.
namespace Poolbar.FileSelect
{
    public enum MusicInfoPropertyID
    {
        TITLE,
        ARTIST,
        GENRE,
        /// <summary>The play time as "hh:mm:ss".</summary>
        DURATION,
    }
}
