namespace Briradex.PoolBar.Area.BackgroundMusic
{
    /// <summary>A recommended track's list item and the path of its thumbnail, handed to the UI thread.</summary>
    public struct RecommendMusicParameters
    {
        public BgmListItem recommendMusic;
        public string thumbnailPath;
    }
}
