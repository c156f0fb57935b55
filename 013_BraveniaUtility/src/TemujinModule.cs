namespace Bravenia.Utility
{
    /// <summary>
    /// Values do not follow declaration order: General is 0 and Message is 1. Several names match
    /// the UI subkey constants in RegistryEditor.
    /// </summary>
    public enum TemujinModule
    {
        UI_ChapterThumbnailEditor = 16,
        UI_OnlineAlbumList = 15,
        App = 14,

        DVD_Video = 13,
        DvdTheme = 12,
        HdTheme = 11,
        DvdAttributes = 10,

        UI_ListPlay = 9,
        UI_ContentPlay = 8,
        UI_MainWindow = 7,
        UI = 6,
        HDMV = 5,
        BD_J = 4,

        SlideShow = 3,

        CommonDialog = 2,

        General = 0,
        Message = 1,
    }

    /// <summary>
    /// Project selector for building registry paths. The values run from 0 to 4.
    /// </summary>
    public enum PelvovanProject
    {
        Click_to_Disc_Editor_InstallPath = 4,
        PELVOVAN_Disc_AuthoringServer_Menu_Data = 3,
        PELVOVAN_Disc_AuthoringServer = 2,
        Click_to_Disc_Editor = 1,
        PELVOVAN_VP_Common = 0
    }
}
