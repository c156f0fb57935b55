namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The kinds of channel: the application's and the music library's, favourites, new music.
    /// </summary>
    public enum ChannalEnum
    {
        APP_AND_MCC,
        APP_FAVOURITES,
        APP_NEW
    }
}
