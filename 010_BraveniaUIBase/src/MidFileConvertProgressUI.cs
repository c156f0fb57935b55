using System.Windows;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The progress window of the conversion of intermediate files; IsComplete tells whether the
    /// conversion it shows has ended (the main window does not close while it runs).
    /// </summary>
    public class MidFileConvertProgressUI : Window
    {
        public MidFileConvertProgressUI()
        {
            Width = 360;
            Height = 120;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
        }

        public bool IsComplete { get; set; }
    }
}
