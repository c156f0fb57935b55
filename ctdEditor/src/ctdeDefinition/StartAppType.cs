namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// How the main window was reached. The files name one start under several names: a plain
    /// start Normal / NormalStart / WORK_NORMAL_MODE, a project opened at start ProjectStart /
    /// FromProject, and the BD append mode that the entrance sets as BDStart and the preview and
    /// title code read as Add / BDAuhor_Append.
    /// </summary>
    public enum StartAppType
    {
        Normal,
        NormalStart = Normal,
        WORK_NORMAL_MODE = Normal,
        ProjectStart,
        FromProject = ProjectStart,
        BDStart,
        Add = BDStart,
        BDAuhor_Append = BDStart,
        BDMVStart,
        DVDStart,
        CreateProject,
        NewOnline,
        VCDE,
    }
}
