using System;
using System.IO;

namespace PbCore
{
    /// <summary>
    /// A help file that opens at a topic.
    /// </summary>
    public interface ICHMHelp
    {
        IntPtr CallerHwnd { get; set; }

        HTMLHelpContextID ContextID { get; set; }

        void Show();
    }

    /// <summary>
    /// Gives the program's help file (VMStory.chm beside the program), or null when it is not there.
    /// </summary>
    public static class CHMHelpManager
    {
        private const string HELP_FILE_NAME = "VMStory.chm";

        public static ICHMHelp GetVMStoryHelpCHM()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HELP_FILE_NAME);
            return File.Exists(path) ? new CHMHelp(path) : null;
        }

        private sealed class CHMHelp : ICHMHelp
        {
            private string m_Path;

            public CHMHelp(string path)
            {
                m_Path = path;
            }

            public IntPtr CallerHwnd { get; set; }

            public HTMLHelpContextID ContextID { get; set; }

            public void Show()
            {
                System.Windows.Forms.Help.ShowHelp(null, m_Path, System.Windows.Forms.HelpNavigator.TopicId, ((int)ContextID).ToString());
            }
        }
    }
}
