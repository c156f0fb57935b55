namespace Poolbar.DataSource.MusicData
{
    /// <summary>
    /// A music track that can be the movie's background music.
    /// </summary>
    public interface IMusicData
    {
        string Filename { get; }

        string MusicName { get; }

        string Artist { get; }

        /// <summary>
        /// Length in milliseconds.
        /// </summary>
        long Duration { get; }

        string ThumbnailPath { get; }
    }
}
