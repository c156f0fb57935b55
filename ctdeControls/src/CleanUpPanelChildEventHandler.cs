using System.Windows.Controls;

namespace Bravenia.UI.ctdeControl
{
    /// <summary>
    /// Raised by VirtualizingWrapPanel when the container of an item leaves the visible range.
    /// </summary>
    public delegate void CleanUpPanelChildEventHandler(Control changeControl, int childIndex);
}
