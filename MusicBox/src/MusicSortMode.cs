namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Same values as GridViewSortMode, which callers cast to it.
    /// </summary>
    public enum MusicSortMode
    {
        None = 0,
        Up = 1,
        Down = 2
    }
}
