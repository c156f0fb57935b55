using System.Windows.Controls;

namespace Bravenia.UI.ctdeControl
{
    /// <summary>
    /// The combo box that picks the sort order of a list; its items are filled by the list's owner.
    /// </summary>
    public class SortComboBox : ComboBox
    {
    }
}
