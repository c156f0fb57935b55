namespace Bravenia.Model
{
    /// <summary>
    /// Where files being added go: the current playlist, a new one, split over new playlists, or
    /// the playlists that the material tray made.
    /// </summary>
    public enum CreatePlaylistType
    {
        None,
        AddToCurrentPlaylist,
        NewPlaylist,
        SplitPlaylist,
        MTRAY,
    }
}
