/*
 * Names the one search strategy, which matches on file name.
 */
namespace Bravenia.UI.MusicBox
{
    public enum ChannelFileSearchStrategyEnum
    {
        AllProperty
    }
}
