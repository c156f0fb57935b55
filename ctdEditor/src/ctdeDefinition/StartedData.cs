namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// How the editor was started: the source, the disc type, the file given and the start menu
    /// that the templates allow; sdUserType is true for a start by a guest user.
    /// </summary>
    public class StartedData
    {
        public NewStartSource sdStartSource = NewStartSource.NORMAL_START;
        public NewStartDiscType sdDiscType = NewStartDiscType.None_DFORMAT;
        public string sdInputFileName = string.Empty;
        public StartMenuCheck sdMenu = StartMenuCheck.IMO_StartMenuCheck_NotRunning;
        public bool sdUserType = false;

        public StartedData()
        {
        }

        /// <summary>
        /// A copy of the given start data (none: a plain start).
        /// </summary>
        public StartedData(StartedData source)
        {
            if (source != null)
            {
                sdStartSource = source.sdStartSource;
                sdDiscType = source.sdDiscType;
                sdInputFileName = source.sdInputFileName;
                sdMenu = source.sdMenu;
                sdUserType = source.sdUserType;
            }
        }
    }
}
