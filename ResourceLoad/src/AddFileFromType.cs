namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// Source from which files are added; Normal is 0.
    /// </summary>
    public enum AddFileFromType :int
    {
        Normal = 0,
        Forder,
        PMB,
        Picasa,
        MsnLive,
        UnKnown,

        // The names the editor's windows (010) use: files one by one (from a dialog, a menu, a
        // drop), one folder, several folders, a photo browser drag, and online album pictures
        // or movies. The file add controller handles each of these in its own way.
        File = Normal,
        MENU = Normal,
        Explorer = Normal,
        DragDrop = Normal,
        From_MultiSelect = Normal,
        BDJ = Normal,
        Other = Normal,
        NONE = Normal,
        Folder = Forder,
        OnlyFolder = Forder,
        From_MultiSelect_Directory = Forder,
        PMBFolder = PMB,
        PMBOnlyFolder = PMB,
        ManyFolders = 6,
        Folders = ManyFolders,
        PMBDrag = 7,
        From_PMB_DragDrop = PMBDrag,
        ONAPic = 8,
        ONAMov = 9
    }
}
