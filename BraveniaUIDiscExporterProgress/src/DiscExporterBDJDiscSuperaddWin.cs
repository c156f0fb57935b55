namespace Bravenia.UI.DiscExporterProgress
{
    /// <summary>
    /// Append choice for a BD-J disc. Only its mode is named by the editor (TemujinBaseUI keeps
    /// one, starting at None); no file holds the window itself.
    /// </summary>
    public class DiscExporterBDJDiscSuperaddWin
    {
        public enum BDJSupperAddMode
        {
            None
        };
    }
}
