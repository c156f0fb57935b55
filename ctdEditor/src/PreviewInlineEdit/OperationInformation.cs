using System.Windows.Controls;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// The kind of preview operation a command carries: moving to another menu, or editing text.
    /// </summary>
    /// <summary>
    /// Data shared by all preview operations: the kind of operation, the menu folder, the preview
    /// type and the page it acts on.
    /// </summary>
    abstract class OperationInformation
    {
        #region Constructor and Setter/Getter Method
        public OperationInformation(OperationType type, uint menuFolderID, PreviewType pType, Page page)
        {
            m_commandType = type;
            m_menuFolderID = menuFolderID;
            m_previewType = pType;
            m_operatePage = page;
        }

        public OperationType CommandType
        {
            get { return m_commandType; }
        }

        public uint MenuFolderID { get { return m_menuFolderID; } }

        public PreviewType PreviewType { get { return m_previewType; } }

        public Page OperatePage { get { return m_operatePage; } }
        #endregion

        #region Private Member
        private OperationType m_commandType;
        private uint m_menuFolderID;
        private PreviewType m_previewType;
        private Page m_operatePage;
        #endregion
    }

    class TransitOptInformation : OperationInformation
    {
        /// <summary>
        /// Adds the id of the menu folder that the move leads to.
        /// </summary>
        public TransitOptInformation(int linkMenuFolderId, OperationType type, uint menuFolderID, PreviewType pType, Page page)
            : base(type, menuFolderID, pType, page)
        {
            m_linkMenuFolderId = linkMenuFolderId;
        }

        public int LinkMenuFolderId { get { return m_linkMenuFolderId; } }

        private int m_linkMenuFolderId;
    }
}
