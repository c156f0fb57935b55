namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// The disc type named at start (/bd, /dvd on the command line, or a second launch).
    /// </summary>
    public enum NewStartDiscType
    {
        None_DFORMAT,
        BLURAY,
        DVD,
    }
}
