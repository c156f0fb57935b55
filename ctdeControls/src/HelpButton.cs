using System.Windows.Controls;

namespace Bravenia.UI.ctdeControl
{
    /// <summary>
    /// The "?" button of a dialog; the window that holds it handles its Click.
    /// </summary>
    public class HelpButton : Button
    {
        public HelpButton()
        {
            Content = "?";
            MinWidth = 23;
        }
    }
}
