/*
 * Searches a snapshot of the rows on a background thread, asking the strategy about each row and
 * passing every result to the callback. OnStartItemMatching runs on the caller's thread before the
 * worker starts. OnItemMatching and OnEndItemMatching run on the worker. Setting IsCancel on a
 * row's param ends the loop and skips OnEndItemMatching.
 */
using System.Collections.Generic;
using System.Threading;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Runs a search on a background thread over a copy of the rows: args[0] is the key. The
    /// receiver is told of each row and stops the search through IsCancel.
    /// </summary>
    public class ChannelFileSearch : IChannelFileSearch
    {
        private MusicBoxDataItemCollection m_searchCollection;
        private IChannelFileSearchStrategy m_searchStrategy;
        private string m_searchKey;

        public MusicBoxDataItemCollection SearchCollection
        {
            get { return m_searchCollection; }
            set { m_searchCollection = value; }
        }

        public IChannelFileSearchStrategy SearchStrategy
        {
            get { return m_searchStrategy; }
            set { m_searchStrategy = value; }
        }

        public string SearchKey
        {
            get { return m_searchKey; }
        }

        public void BeginSearch(IChannelFileSearchCallBack callBack, object[] args)
        {
            // args[0] must be a string or null. It stays readable through SearchKey until
            // ClearSearchKey is called.
            m_searchKey = (string)args[0];
            string searchKey = m_searchKey;
            IChannelFileSearchStrategy strategy = m_searchStrategy;
            // Copying the rows and the strategy into locals keeps the worker unaffected by later
            // changes to the collection or to SearchStrategy.
            List<IMusicBoxDataItem> items = new List<IMusicBoxDataItem>(m_searchCollection);
            callBack.OnStartItemMatching();
            Thread thread = new Thread(() =>
            {
                foreach (IMusicBoxDataItem item in items)
                {
                    FileSearchMatchingParam param = new FileSearchMatchingParam(strategy.IsMatch(searchKey, item));
                    callBack.OnItemMatching(item, param);
                    if (param.IsCancel)
                    {
                        return;
                    }
                }
                callBack.OnEndItemMatching();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void ClearSearchKey()
        {
            m_searchKey = null;
        }
    }
}
