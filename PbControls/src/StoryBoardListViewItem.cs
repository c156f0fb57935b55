namespace PbControls
{
    /// <summary>
    /// The container of one scene on the story board. While something is dragged over it, a
    /// splitter shows on the side where the drop would insert it.
    /// </summary>
    public class StoryBoardListViewItem : ActiveListItem
    {
        private bool m_IsShowLeftSplitter;
        private bool m_IsShowRightSplitter;

        public bool IsShowLeftSplitter
        {
            get { return m_IsShowLeftSplitter; }
            set { m_IsShowLeftSplitter = value; }
        }

        public bool IsShowRightSplitter
        {
            get { return m_IsShowRightSplitter; }
            set { m_IsShowRightSplitter = value; }
        }
    }
}
