using System.Windows.Controls;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The small arrow button of a MenuButton that opens its menu.
    /// </summary>
    public class TriangleButton : Button
    {
    }
}
