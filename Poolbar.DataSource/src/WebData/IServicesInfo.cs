namespace Poolbar.DataSource.WebData
{
    /// <summary>
    /// A web service movies can be uploaded to, with its limits.
    /// </summary>
    public interface IServicesInfo
    {
        string ServiceId { get; }

        string Name { get; }

        int Order { get; }

        /// <summary>
        /// The content types it takes, e.g. "video/mp4".
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// Longest movie, in seconds.
        /// </summary>
        long MaxDuration { get; }

        /// <summary>
        /// Largest file, in bytes.
        /// </summary>
        double MaxSize { get; }

        int MaxWidth { get; }

        int MaxHeight { get; }
    }
}
