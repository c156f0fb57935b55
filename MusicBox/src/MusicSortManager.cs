using System.ComponentModel;
using System.Windows.Controls;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Sorts the music list by one property: Up is ascending, Down descending, None unsorted.
    /// </summary>
    public static class MusicSortManager
    {
        public static void SortMusic(string sortPath, ItemCollection items, MusicSortMode mode)
        {
            items.SortDescriptions.Clear();
            if (mode == MusicSortMode.None || string.IsNullOrEmpty(sortPath))
            {
                return;
            }
            items.SortDescriptions.Add(new SortDescription(sortPath, mode == MusicSortMode.Up ? ListSortDirection.Ascending : ListSortDirection.Descending));
        }
    }
}
