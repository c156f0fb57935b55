namespace Bravenia.UI.Base
{
    /// <summary>
    /// Names shared by the editor's windows: the project file extension, the registry values that
    /// remember the folders of the open dialogs, and message IDs.
    /// </summary>
    internal static class ConstDef
    {
        public const string CTDE_FILE = ".ctde";
        public const string CONTENTADD_OPENDIALOG_KEYWORD_CONTENTOPENPATH = "ContentOpenPath";
        public const string PROJECTOPEN_OPENDIALOG_KEYWORD_PROJECTOPENPATH = "ProjectOpenPath";
        public const string ID_DVDTEMPLATE_NOTFIND = "DISC_MSG_TEMPLATE_FILES__INVALID";
        public const string ID_TEMPLATE_NOT_FOUND = "DISC_MSG_TEMPLATE_NOT_FOUND";
        public const string ID_CANT_RUN_MENU_MUSIC_NOT_FOUND = "DISC_MSG_CANT_RUN_MENU_MUSIC_NOT_FOUND";
        public const string ID_SLIDESHOW_MUSICS_NOT_FOUND = "DISC_MSG_SLIDESHOW_MUSICS_NOT_FOUND";
        public const string ID_CANT_LOAD_ALBUM = "DISC_MSG_CANT_LOAD_ALBUM";
    }
}
