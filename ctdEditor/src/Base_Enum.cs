/*
 * Defines the shared enumerations and one value struct that name menus, views, project types,
 * start sources, playlists and progress kinds across the UI. Most of these enums number their
 * members implicitly from zero, so the first member is the default value and reordering members
 * changes every stored or cast number. A few enums pin or alias their values explicitly.
 */
using System;

namespace Bravenia.UI.Base
{
    internal enum InfoType
    {
        Ctd,
        Vms,
        Ksl,
    }

    internal enum LatiOrLongitude
    {
        Latitude,
        Longitude,
    }

    public enum LoginAlbumStatus
    {
        RefreshAlbum,
        LoginAlbums,
        SkipAlbum,
        Unkonwn,
    }

    public enum MaterialTypeEnum
    {
        PMB,
        VMP,
        VEC,
        Explorer,
        Galactico,
        Unknown,
    }

    public enum MenuButtonModeEnum
    {
        SplitButton,
        DropdownButton,
        Button,
    }

    /// <summary>
    /// Holds menu buttons, items and separators, so its numbers do not line up with MenuSelectEnum:
    /// miOpenObject is 1 here while OpenObject is 0 there, and casting between the two by value
    /// picks the wrong entry.
    /// </summary>
    public enum MenuEnum
    {
        mbFile,
        miOpenObject,
        miSaveObject,
        miSaveObjectAs,
        mbTemplateSelect,
        mbDiscEdit,
        mbContentEdit,
        mbOnlineAlbum,
        mbTools,
        miSelectMovie,
        sep_Tools_First,
        miBDJUpdate,
        sep_Tools_Second,
        miDiscSetting,
        miComSetting,
        mbHelp,
        miHelp,
        sep_Help_First,
        miPelvovanUpdate,
        miPelvovanSupport,
        sep_Help_Second,
        miAbout,
    }

    public enum MenuSelectEnum
    {
        OpenObject,
        SaveObject,
        SaveObjectAs,
        TemplateSelect,
        DiscEdit,
        AddFile,
        OnlineAlbum,
        ChangeMovie,
        BDJUpdate,
        DiscSetting,
        ComSetting,
        Help,
        PelvovanUpdate,
        PelvovanSupport,
        About,
    }

    public enum MenuStateEnum
    {
        Enable,
        Disable,
        Visible,
        Collapsed,
    }

    /// <summary>
    /// Plain value type: a default instance has Size 0, a null Path and DateTime.MinValue as
    /// CreationTime.
    /// </summary>
    public struct MidFileAttribs
    {
        public double Size;
        public string Path;
        public DateTime CreationTime;
    }

    public enum NavigateType
    {
        NavigatePlay,
        NavigateListPlay,
        NavigateOnlinePlay,
        NavigatteSlideShowPlay,
        NavigateOnlineMultiPlay,
        NavigateShowHelp,
        NavigateThumbnailEdit,
    }

    public enum PlayListType
    {
        MixPlayList,
        VideoPlayList,
        StillMapPlayList,
        UnKnownPlayList,
    }

    public enum PreviewAreaBkType
    {
        PreviewArea_Empty,
        PreviewArea_PromptMes,
        PreviewArea_PreviewImage,
    }

    public enum ProgressType
    {
        AddFile,
        ReadProject,
    }

    /// <summary>
    /// default(ProjectType) is CTD, not UnknownType, because CTD comes first and gets 0.
    /// </summary>
    public enum ProjectType
    {
        CTD,
        CTDE,
        Onimusha,
        PMB,
        UnknownType,
    }

    public enum StartMode
    {
        DiscPreview,
        ContentEditor,
        UnKnown,
    }

    public enum StartSource
    {
        ProjectFile,
        /// <summary>
        /// Temujin aliases ProjectFile, so both are 0 and Onimusha continues as 1. The two names
        /// cannot be told apart at run time, and ToString may return either one.
        /// </summary>
        Temujin = ProjectFile,
        Onimusha,
        Omacase,
        PMB,
        UnKnown,
    }

    internal enum UpdateMediaInfoStatus
    {
        Unknown,
        Updating,
        Completed,
    }

    /// <summary>
    /// Values are set explicitly and do not follow declaration order. StartUpFail is negative while
    /// Cancel, ConfigureFail and ReStartUp are positive, so only a comparison with Success
    /// identifies success.
    /// </summary>
    public enum PELVOVANOriginalResault
    {
        Success = 0,
        StartUpFail = -1,
        Cancel = 1,
        ConfigureFail = 2,
        ReStartUp = 3,
    }

    public enum ViewModeEnum
    {
        DiscPreviewEditMode,
        DiscPreviewMode,
        PlayMode,
        ContentEditMode,
        OpenPrjMode,
        SavePrjMode,
        SaveAsPrjMode,
        TemplateSelectMode,
        OnlineAlbumMode,
        HelpMode,
        PelvovanUpdateMode,
        PelvovanSupportMode,
        AboutBoxMode,
        ChangeMovieMode,
        BDJUpdateMode,
        DiscSettingMode,
        ComSettingMode,
        DiscCreateMode,
        UnKnown,
    }
}
