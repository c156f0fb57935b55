using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.ctdeControl
{
    /// <summary>
    /// The main instruction line of a dialog: a text block in the larger, bold instruction font.
    /// </summary>
    public class MainInstructionTextBlock : TextBlock
    {
        public MainInstructionTextBlock()
        {
            FontSize = 15;
            FontWeight = FontWeights.SemiBold;
            TextWrapping = TextWrapping.Wrap;
        }
    }
}
