namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// Operation during which files were gathered.
    /// </summary>
    public enum FromType :int
    {
        FromAddFile = 0,
        FromReadProject,
        FromCheckContents
    }
}
