namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Sent when the channel tab's selection changed.
    /// </summary>
    public class ChangeChannelCommand : MusicBoxCommandBase
    {
        public ChangeChannelCommand()
        {
            base.OptionCore = MusicBoxCommandEnum.Body_ChangeChannel;
        }
    }
}
