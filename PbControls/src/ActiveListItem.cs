using System.Windows.Controls;

namespace PbControls
{
    /// <summary>The container of one data item in an ActiveListView.</summary>
    public class ActiveListItem : ListViewItem
    {
        private object m_DataItem;

        /// <summary>The data item this container shows.</summary>
        public object DataItem
        {
            get { return m_DataItem; }
            set { m_DataItem = value; }
        }
    }
}
