namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Sent when the folder tree's selection changed.
    /// </summary>
    public class ChangeDirectoryCommand : MusicBoxCommandBase
    {
        public ChangeDirectoryCommand()
        {
            base.OptionCore = MusicBoxCommandEnum.Body_ChangeDirectory;
        }
    }
}
