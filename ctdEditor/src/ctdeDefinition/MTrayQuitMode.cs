namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// How the material tray was left. The navigators, the tray, the entrance and the main window
    /// each name the same choices in their own words; here each choice is one value:
    /// a new BD-J disc (BluRay, NewBD, Create, BDMV, TROUBLE_MATERIALTRAY_MODE), appending to a BD
    /// (QuickBURN, AddBD, Add, BDAV, END_MODE), a new DVD (DVD, NewDVD, DiscNew, CREATE_DISC_MODE),
    /// opening a project (OpenProject, Project, ProjectOpen, ProjectFile), and leaving (NomalExit,
    /// None, VIDEODIRECT_MODE). OpenProjectCancel keeps the tray open.
    /// </summary>
    public enum MTrayQuitMode
    {
        NomalExit,
        None = NomalExit,
        VIDEODIRECT_MODE = NomalExit,

        BluRay,
        NewBD = BluRay,
        Create = BluRay,
        BDMV = BluRay,
        TROUBLE_MATERIALTRAY_MODE = BluRay,

        QuickBURN,
        AddBD = QuickBURN,
        Add = QuickBURN,
        BDAV = QuickBURN,
        END_MODE = QuickBURN,

        DVD,
        NewDVD = DVD,
        DiscNew = DVD,
        CREATE_DISC_MODE = DVD,

        OpenProject,
        Project = OpenProject,
        ProjectOpen = OpenProject,
        ProjectFile = OpenProject,

        OpenProjectCancel,
    }
}
