using System;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// AllProperty: a row matches when its file name contains the key, ignoring case; an empty key
    /// matches every row.
    /// </summary>
    public static class ChannelFileSearchStrategyFactory
    {
        public static IChannelFileSearchStrategy CreateSearchStrategy(ChannelFileSearchStrategyEnum strategy)
        {
            return new AllPropertyStrategy();
        }

        private class AllPropertyStrategy : IChannelFileSearchStrategy
        {
            public bool IsMatch(string searchKey, IMusicBoxDataItem item)
            {
                if (string.IsNullOrEmpty(searchKey))
                {
                    return true;
                }
                return item.FileName != null && item.FileName.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }
    }
}
