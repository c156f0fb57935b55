/*
 * Provides four event-argument types that each carry the MaterialListViewItem a mouse event came
 * from. MaterialListView builds them in its container handlers and passes them to its matching
 * public events. The item is set only by the constructor and is read-only afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Raised after a left button release on a container; SourceItem is the container that was
    /// clicked.
    /// </summary>
    public class ContainerItemMouseLeftButtonUpEventArgs : EventArgs
    {
        private MaterialListViewItem m_SourceItem;
        #region Public Methods

        public ContainerItemMouseLeftButtonUpEventArgs(MaterialListViewItem sourceItem)
        {
            m_SourceItem = sourceItem;
        }

        #endregion

        #region Methods


        #endregion

        #region Public Properties

        public MaterialListViewItem SourceItem
        {
            get { return m_SourceItem; }
        }

        #endregion
    }

    /// <summary>
    /// Raised after a right button release on a container; SourceItem is the container that was
    /// clicked.
    /// </summary>
    public class ContainerItemMouseRightButtonUpEventArgs : EventArgs
    {
        private MaterialListViewItem m_SourceItem;
        #region Public Methods

        public ContainerItemMouseRightButtonUpEventArgs(MaterialListViewItem sourceItem)
        {
            m_SourceItem = sourceItem;
        }

        #endregion

        #region Methods


        #endregion

        #region Public Properties

        public MaterialListViewItem SourceItem
        {
            get { return m_SourceItem; }
        }

        #endregion
    }
    /// <summary>
    /// Built from the container's PreviewMouseDoubleClick, so listeners see the double click in the
    /// tunnelling phase, before MouseDoubleClick.
    /// </summary>
    public class ContainerItemPreviewMouseDoubleClickEventArgs : EventArgs
    {
        private MaterialListViewItem m_SourceItem;
        #region Public Methods

        public ContainerItemPreviewMouseDoubleClickEventArgs(MaterialListViewItem sourceItem)
        {
            m_SourceItem = sourceItem;
        }

        #endregion

        #region Methods


        #endregion

        #region Public Properties

        public MaterialListViewItem SourceItem
        {
            get { return m_SourceItem; }
        }

        #endregion
    }

    /// <summary>
    /// Built from the container's MouseDoubleClick, after the preview phase.
    /// </summary>
    public class ContainerItemMouseDoubleClickEventArgs : EventArgs
    {
        private MaterialListViewItem m_SourceItem;
        #region Public Methods

        public ContainerItemMouseDoubleClickEventArgs(MaterialListViewItem sourceItem)
        {
            m_SourceItem = sourceItem;
        }

        #endregion

        #region Methods


        #endregion

        #region Public Properties

        public MaterialListViewItem SourceItem
        {
            get { return m_SourceItem; }
        }

        #endregion
    }
}
