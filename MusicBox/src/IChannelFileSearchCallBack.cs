namespace Bravenia.UI.MusicBox
{
    public delegate void OnItemMatchingDelegate(IMusicBoxDataItem dataItem, FileSearchMatchingParam param);

    /// <summary>
    /// Receives a search's progress: start, each row with its result, end.
    /// </summary>
    public interface IChannelFileSearchCallBack
    {
        void OnStartItemMatching();

        void OnItemMatching(IMusicBoxDataItem dataItem, FileSearchMatchingParam param);

        void OnEndItemMatching();
    }
}
