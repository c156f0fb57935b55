namespace PbCore
{
    /// <summary>
    /// Prepares Windows Forms for the dialogs and message boxes that use it.
    /// </summary>
    public static class WinFormEnvironment
    {
        private static bool m_Initialized;

        public static void RunWinFormEnviron()
        {
            if (!m_Initialized)
            {
                System.Windows.Forms.Application.EnableVisualStyles();
                m_Initialized = true;
            }
        }
    }
}
