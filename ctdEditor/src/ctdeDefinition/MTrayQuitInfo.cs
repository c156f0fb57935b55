namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// What the material tray (or a navigator in it) hands on when it closes.
    /// </summary>
    public class MTrayQuitInfo
    {
        public MTrayQuitMode Mode = MTrayQuitMode.NomalExit;
        public string ProjectFilePath = string.Empty;
        public bool IsVECProject = false;
    }
}
