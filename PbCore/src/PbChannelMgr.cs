using System.Collections.Generic;
using Poolbar.DataSource.MusicData;
using Poolbar.EngineFacade;

namespace PbCore
{
    /// <summary>
    /// The music channels of the templates: the channel of the picked template and the tracks
    /// each channel holds.
    /// </summary>
    public static class PbChannelMgr
    {
        private static Dictionary<string, MusicChannelEx> m_Channels = new Dictionary<string, MusicChannelEx>();

        public static MusicChannelEx CurrentChannelEx { get; private set; }

        public static void ChangeCurrentChannelEx(TemplateAdvance template)
        {
            CurrentChannelEx = GetChannel(template.Template.MusicChannelID);
        }

        public static void FillChannelExMusic(MusicChannelEx channel)
        {
            if (null != channel)
            {
                channel.MusicCollection = MusicLibrary.GetChannelMusic(channel.ChannelId);
            }
        }

        /// <summary>
        /// Fills the channel of the template.
        /// </summary>
        public static void FillChannelExMusic(TemplateAdvance template)
        {
            FillChannelExMusic(GetChannel(template.Template.MusicChannelID));
        }

        /// <summary>
        /// Fills the channels of every template.
        /// </summary>
        public static void FillAllTemplate(TemplateAdvanceCollection templates)
        {
            foreach (TemplateAdvance template in templates)
            {
                FillChannelExMusic(template);
            }
        }

        /// <summary>
        /// Reads every known channel's tracks again.
        /// </summary>
        public static void CheckAllChannelMusicCount()
        {
            foreach (MusicChannelEx channel in m_Channels.Values)
            {
                FillChannelExMusic(channel);
            }
        }

        public static int FindMusicCountOfChannel(uint channel)
        {
            return MusicLibrary.GetChannelMusic(channel.ToString()).Count;
        }

        public static bool CheckAudio(string fileName)
        {
            return MusicLibrary.IsAudioFile(fileName);
        }

        public static IMusicData GetMusicInfo(string fileName)
        {
            return MusicLibrary.GetMusic(fileName);
        }

        /// <summary>
        /// The picture of the channel named by the music's genre.
        /// </summary>
        public static string GetMusicThumbnailPath(string channelId)
        {
            return MusicLibrary.GetChannelPicture(channelId);
        }

        public static void ReleaseChannels()
        {
            m_Channels.Clear();
            CurrentChannelEx = null;
        }

        private static MusicChannelEx GetChannel(string channelId)
        {
            string key = channelId ?? string.Empty;
            MusicChannelEx channel;
            if (!m_Channels.TryGetValue(key, out channel))
            {
                channel = new MusicChannelEx(key);
                m_Channels[key] = channel;
            }
            return channel;
        }
    }
}
