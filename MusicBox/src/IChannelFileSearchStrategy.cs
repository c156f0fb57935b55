namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Decides whether a row matches a search key.
    /// </summary>
    public interface IChannelFileSearchStrategy
    {
        bool IsMatch(string searchKey, IMusicBoxDataItem item);
    }
}
