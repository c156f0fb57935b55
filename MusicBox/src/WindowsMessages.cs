namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The window messages the music box sends.
    /// </summary>
    internal static class WindowsMessages
    {
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_KILLFOCUS = 0x0008;
    }
}
