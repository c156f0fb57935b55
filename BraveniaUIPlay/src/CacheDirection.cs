namespace Bravenia.UI.Play
{
    /// <summary>
    /// Direction in which ImageCacheMgr loads images ahead of the one asked for.
    /// </summary>
    public enum CacheDirection
    {
        Forward,
        Backward
    }
}
