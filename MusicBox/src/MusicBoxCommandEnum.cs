namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// What a command sent through MusicBoxDispatcher announces, by the part that sends it.
    /// </summary>
    public enum MusicBoxCommandEnum
    {
        Header_PathUpdate,
        Header_ChannelFileSearch,
        Body_ChangeTab,
        Body_ChangeChannel,
        Body_ChangeDirectory,
        Body_ChangeFile,
        Foot_PlayMusic,
        Foot_ChaneFileFiilter,
        Foot_ClickSabiButton,
        Foot_ClickDecideButton,
        Foot_ClickCancelButton
    }
}
