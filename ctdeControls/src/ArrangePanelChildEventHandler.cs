using System.Windows.Controls;

namespace Bravenia.UI.ctdeControl
{
    /// <summary>
    /// Raised by VirtualizingWrapPanel when the container of an item is placed at (posX, posY)
    /// in a cell of childSize.
    /// </summary>
    public delegate void ArrangePanelChildEventHandler(Control changeControl, int childIndex, double posX, double posY, double childSize);
}
