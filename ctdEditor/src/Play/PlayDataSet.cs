namespace Bravenia.UI.Play
{
    /// <summary>
    /// Which online album an online slideshow plays: the start picture's index, the album's
    /// playlist and its service.
    /// </summary>
    public class PlayDataSet
    {
        public PlayDataSet(int index, string playListId, int serviceId)
        {
            Index = index;
            PlayListId = playListId;
            ServiceId = serviceId;
        }

        public int Index { get; private set; }
        public string PlayListId { get; private set; }
        public int ServiceId { get; private set; }
    }
}
