using Lanletec.DataSource.MusicData;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A channel that holds music of its own.
    /// </summary>
    public interface IHasChannelData
    {
        ChannelData GetData();
    }
}
