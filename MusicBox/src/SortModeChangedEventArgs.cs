using System;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.MusicBox
{
    public delegate void SortModeChangedEventHandler(object sender, SortModeChangedEventArgs e);

    /// <summary>
    /// A column header of the music list was clicked: the property and the new order.
    /// </summary>
    public class SortModeChangedEventArgs : EventArgs
    {
        private GridViewSortMode m_sortMode;
        private string m_sortPath;

        public SortModeChangedEventArgs(string sortPath, GridViewSortMode sortMode)
        {
            m_sortPath = sortPath;
            m_sortMode = sortMode;
        }

        public GridViewSortMode SortMode
        {
            get { return m_sortMode; }
        }

        public string SortPath
        {
            get { return m_sortPath; }
        }
    }
}
