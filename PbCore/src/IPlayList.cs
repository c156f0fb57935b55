namespace PbCore
{
    /// <summary>
    /// A playlist handed over on the command line.
    /// </summary>
    public interface IPlayList
    {
        /// <summary>
        /// The media files that the playlist names, in its order.
        /// </summary>
        string[] ReadFiles();
    }
}
