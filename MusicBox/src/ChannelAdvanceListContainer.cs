using System.Collections.ObjectModel;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The top channels shown in the channel tree.
    /// </summary>
    public class ChannelAdvanceListContainer : ObservableCollection<IChannelAdvance>
    {
    }
}
