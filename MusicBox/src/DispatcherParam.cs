/*
 * Holds a read-only snapshot of the tab, folder path, search key and file filter. The constructor
 * sets them once, and they are exposed through IDispatcherParam for commands to carry.
 */
namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The state of the parts, taken by MusicBoxDispatcher.ConfigureCommand.
    /// </summary>
    public class DispatcherParam : IDispatcherParam
    {
        private CurrentTabEnum m_tabEnum;
        private string m_folderPath;
        private string m_searchKey;
        private IMusicFilter m_musicFilter;

        /// <summary>
        /// No argument is checked, so a null path, key or filter passes straight through to whoever
        /// reads it.
        /// </summary>
        public DispatcherParam(CurrentTabEnum tabEnum, string folderPath, string searchKey, IMusicFilter musicFilter)
        {
            m_tabEnum = tabEnum;
            m_folderPath = folderPath;
            m_searchKey = searchKey;
            m_musicFilter = musicFilter;
        }

        public CurrentTabEnum TabEnum
        {
            get { return m_tabEnum; }
        }

        public string FolderPath
        {
            get { return m_folderPath; }
        }

        public string SearchKey
        {
            get { return m_searchKey; }
        }

        public IMusicFilter MusicFilter
        {
            get { return m_musicFilter; }
        }
    }
}
