namespace Bravenia.UI.TemplateNavigator
{
    /// <summary>
    /// Where the template choice is opened: at start for a BD or a DVD, from the main window for a
    /// new project, or before creating a disc.
    /// </summary>
    public enum APPMODE
    {
        STARTUP_BDMV,
        STARTUP_DVD,
        NEWPROJ,
        CREATEDISC,
    }
}
