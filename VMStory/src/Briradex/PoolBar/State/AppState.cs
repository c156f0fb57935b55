namespace Briradex.PoolBar.State
{
    /// <summary>
    /// The program's states; each but the loading ones has its own main window.
    /// </summary>
    public enum AppState
    {
        asUnknown,
        asMaterial,
        asSelectTemplate,
        asUpdateTemplate,
        asSelectBGM,
        asUpdateBGM,
        asLoadProject,
        asMakeTimeline,
        asPreview,
        asClose,
        asExit,
    }
}
