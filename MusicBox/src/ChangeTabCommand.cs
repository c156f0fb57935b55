namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Sent when the tab changed.
    /// </summary>
    public class ChangeTabCommand : MusicBoxCommandBase
    {
        public ChangeTabCommand()
        {
            base.OptionCore = MusicBoxCommandEnum.Body_ChangeTab;
        }
    }
}
