using System.Collections.Generic;
using Poolbar.DataSource.MusicData;

namespace PbCore
{
    /// <summary>
    /// A template's music channel and, once filled, its tracks.
    /// </summary>
    public class MusicChannelEx
    {
        public MusicChannelEx(string channelId)
        {
            ChannelId = channelId;
        }

        public string ChannelId { get; private set; }

        /// <summary>
        /// Null until the channel is filled.
        /// </summary>
        public List<IMusicData> MusicCollection { get; set; }
    }
}
