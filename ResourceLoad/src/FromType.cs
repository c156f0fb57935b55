namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// Operation during which files were gathered.
    /// </summary>
    public enum FromType :int
    {
        FromAddFile = 0,
        FromReadProject,
        FromCheckContents,

        // where else the editor's windows (010) start a file conversion: the material tray's
        // resources, the multi-slide settings, the append burn
        FromResources,
        MuliSlide,
        BURNNING_ADDED
    }
}
