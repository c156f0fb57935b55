using System.Collections.ObjectModel;
using Bravenia.Model;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Plays an online album slideshow of the disc menu preview: the pictures of the project's web
    /// album playlist that the data set names (album and service), from the data set's picture on,
    /// with the slideshow settings (null: no music).
    /// </summary>
    public class OnLineListPlayDiscPreview : ListPlayDiscPreview
    {
        public OnLineListPlayDiscPreview(PlayDataSet dataSet, SliderShowInfo sliderShowInfo)
        {
            DataSet = dataSet;
            SliderShowInfo = sliderShowInfo;
        }

        public PlayDataSet DataSet { get; private set; }

        public SliderShowInfo SliderShowInfo { get; private set; }

        public override void Initialize(Bravenia.Logic.TemujinApp.TemujinApp temujinApp)
        {
            base.Initialize(temujinApp);
            if (temujinApp == null || DataSet == null)
            {
                return;
            }
            ObservableCollection<PlaylistData> playlists = new ObservableCollection<PlaylistData>();
            temujinApp.GetContentsEditorInterface().GetPlaylistData(playlists);
            foreach (PlaylistData playlist in playlists)
            {
                if (playlist.AlbumID == DataSet.PlayListId && playlist.ServiceID == DataSet.ServiceId)
                {
                    SetSource(playlist.ContentsData, DataSet.Index, -1);
                    return;
                }
            }
        }
    }
}
