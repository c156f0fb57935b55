using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lanletec.DataSource.MusicData;
using Lanletec.MusicAccessFacade;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Builds the channel tree once and hands the music of a channel to the track loader. The
    /// "all music" channel holds the music files of the user's Music folder.
    /// </summary>
    public static class ChannelMgr
    {
        private const string ALL_MUSIC_FILTER = "*.wav;*.mp3;*.ac3;*.m4a";

        private static ChannelAdvanceListContainer s_root;

        public static ChannelAdvanceListContainer GetRootChannelList()
        {
            if (s_root == null)
            {
                s_root = new ChannelAdvanceListContainer();
                s_root.Add(new MusicAllList(new ObservableCollection<IChannelAdvance>()));
            }
            return s_root;
        }

        public static void SearchMusicInChannelContainer(IChannelAdvance channel, IAudioLoadTrack loadTrack)
        {
            List<MusicData> musics = new List<MusicData>();
            if (channel is IHasChannelData)
            {
                musics.AddRange(((IHasChannelData)channel).GetData().Musics);
            }
            else if (channel is ChannelAdvanceList && ((ChannelAdvanceList)channel).ListType == ChannelListEnum.ALL)
            {
                musics.AddRange(MusicFolder.GetMusics(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), ALL_MUSIC_FILTER));
            }
            CAudioLoadTrack.LoadTracks(loadTrack, musics);
        }
    }
}
