using System.Windows.Controls;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// One choice of the file type filter, from a dialog filter string: its first
    /// "description|patterns" pair gives the text shown and the pattern.
    /// </summary>
    public class MusicBoxFilterComboBoxItem : ComboBoxItem
    {
        private IMusicFilter m_filterPath;

        public MusicBoxFilterComboBoxItem(string filter)
        {
            string[] parts = filter.Split('|');
            string descript = parts[0];
            string pattern = parts.Length > 1 ? parts[1] : string.Empty;
            m_filterPath = new MusicFilter(descript, pattern);
            this.Content = descript;
        }

        public IMusicFilter FilterPath
        {
            get { return m_filterPath; }
        }
    }
}
