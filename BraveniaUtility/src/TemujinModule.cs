/*
 * Enums that CreateRegistryPath turns into registry key names: a few members map to fixed strings,
 * and every other member's name is used as the key name exactly as written. Renaming a member
 * therefore moves its settings to a different key, while the numeric values play no part in the
 * path.
 */
namespace Bravenia.Utility
{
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

        /// <summary>
        /// Zero, so an unset TemujinModule field reads as General.
        /// </summary>
        General = 0,
        Message = 1,

        // module names used by the callers of RegistryEditor; each names its own subkey
        PLAY = 17,
        ContentsEditor = 18,
        /// <summary>
        /// Differs from PLAY only in case; registry key names ignore case, so both reach the same
        /// subkey.
        /// </summary>
        Play = 19,
        MAIN = 20,
        Temujin = 21,
        Sound = 22,
        MainModule = 23,
        Global = 24,
        CommonUtility = 25,
        BdjEditor = 26,
        Screen_Preview = 27,
        OnlineAlbum = 28,
        NONE = 29,
        MaterialTray = 30,
        MAIN_UI = 31,
        Disc = 32,
        ContentEditDialog = 33,
        ContentAdd = 34,
        ComTemujinEditor = 35,
        CTDE = 36,
        BASE_APP = 37,
        SrcEditor = 38,
        Res = 39,
        PMB = 40,
        OAProcSet = 41,
        Editor = 42,
        Common = 43,
        BDJEdit = 44,
        BDJContentEditDialog = 45,
        SliderShow = 46,
    }

    public enum PelvovanProject
    {
        /// <summary>
        /// Shares the key name of Click_to_Disc_Editor but stops at the project level, with no
        /// version or module.
        /// </summary>
        Click_to_Disc_Editor_InstallPath = 4,
        PELVOVAN_Disc_AuthoringServer_Menu_Data = 3,
        PELVOVAN_Disc_AuthoringServer = 2,
        Click_to_Disc_Editor = 1,
        PELVOVAN_VP_Common = 0,

        // project names used by the callers of RegistryEditor; each names its own key
        COMMON = 5,
        Temujin = 6,
        Movie = 7,
        /// <summary>
        /// Differs from COMMON only in case, as do Temujin and TEMUJIN, and ctde and CTDE; since
        /// registry key names ignore case, each pair reaches the same key.
        /// </summary>
        Common = 8,
        CSX = 9,
        ctde = 10,
        PCV = 11,
        PCG = 12,
        DiscEditor = 13,
        CtdEditorSE4 = 14,
        VSPM = 15,
        TMJ4 = 16,
        TJECT = 17,
        TEMUJIN = 18,
        Server = 19,
        PELVOVAN_OPEN_SOURCE_SOFTWARE = 20,
        OnlineAlbumo = 21,
        Movie2BluRay = 22,
        FrameWork = 23,
        Disc = 24,
        CtdeProj = 25,
        CTDE = 26,
        videoEdit = 27,
        PelvovanPhotoCreator = 28,
        PelvovanCommon = 29,
        PELVOVAN = 30,
        OnlineAlbum = 31,
        DiscApp2_5 = 32,
        CrossTheDate = 33,
        Contents = 34,
        Blurayv2 = 35
    }
}
