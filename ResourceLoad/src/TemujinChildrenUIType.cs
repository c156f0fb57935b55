/*
 * Lists the kinds of child window the base UI can open; the values are numbered by position from
 * zero.
 */
namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// The child windows that ITemujinBaseUI.ChangeUI opens.
    /// </summary>
    public enum TemujinChildrenUIType
    {
        /// <summary>
        /// ChangeMovieType is 0 and each later name is one more, so inserting or reordering names
        /// changes the numbers of all that follow, including any stored or compared as integers.
        /// </summary>
        ChangeMovieType,
        ChooseBDJUIType,
        ChooseMvUIType,
        ChooseOnlineAlbumPlayListUIType,
        ChooseOnlineAlbumUIType,
        ComSettingType,
        ContentPreview,
        DiscSettingType,
        FILE_NOTEXIST_DISPLAY,
        HDMVMOVIE,
        ListPlayer,
        MusicBoxUI,
        OnlineAlbum,
        OnlineAlbumAddUIType,
        OnlineAndSNSGalleryContentPreview,
        OnlineAndSNSGalleryPreview,
        OnlineMultiPlayer,
        OnlineSlideShowUI,
        Play,
        PlayListContentPreview,
        PlayMovieUI,
        PlayUI,
        PlayUIType,
        Player,
        RecordedDateTimeEditUI,
        RecordedDateTimeEditUIType,
        SimpleFrameEdit,
        SlideShowPlayer,
        SlideShowSoundSelectEditUI,
        SliderShowEditUI,
        SliderShowSettingType,
        TemplateSelectEditUI,
        TemplateSelectType,
        ThumbnailEditor,
        ThumbnailType,
        UpdateBDJ,
    }
}
