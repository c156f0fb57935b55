/*
 * Event data that hands double-click handlers the ActiveListItem container clicked, fixed at
 * construction; its DataItem gives the shown item.
 */
using System;

namespace PbControls
{
    /// <summary>The container that was double-clicked.</summary>
    public class ContainerItemMouseDoubleClickEventArgs : EventArgs
    {
        private readonly ActiveListItem m_SourceItem;

        public ContainerItemMouseDoubleClickEventArgs(ActiveListItem sourceItem)
        {
            m_SourceItem = sourceItem;
        }

        public ActiveListItem SourceItem
        {
            get { return m_SourceItem; }
        }
    }
}
