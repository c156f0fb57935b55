namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Searches the rows of the music list for a key.
    /// </summary>
    public interface IChannelFileSearch
    {
        MusicBoxDataItemCollection SearchCollection { get; set; }

        IChannelFileSearchStrategy SearchStrategy { get; set; }

        string SearchKey { get; }

        void BeginSearch(IChannelFileSearchCallBack callBack, object[] args);

        void ClearSearchKey();
    }
}
