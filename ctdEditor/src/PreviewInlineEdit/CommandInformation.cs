/*
 * Models a tree of command entries: each node pairs control information with operation
 * information, holds the parent reference given at construction, and gathers child nodes through
 * AddChildren. The parent link is set only by the constructor and the child list only by
 * AddChildren, so callers must keep the two sides consistent themselves.
 */
using System.Collections.ObjectModel;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// コマンド情報クラスです
    /// </summary>
    internal class CommandInformation
    {
        private ControlInformation m_contorlInfo = null;
        private CommandInformation m_parent = null;
        private OperationInformation m_operationInfo = null;
        /// <summary>
        /// Stays null until the first AddChildren call, so a node that never received children
        /// returns null from ChildCollection rather than an empty collection.
        /// </summary>
        private Collection<CommandInformation> m_childCollection = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="controlInfo"></param>
        /// <param name="operationInfo"></param>
        public CommandInformation(ControlInformation controlInfo,
                                  OperationInformation operationInfo,
                                  CommandInformation parent)
        {
            m_contorlInfo = controlInfo;
            m_operationInfo = operationInfo;
            // Parent may be null for a root node; this constructor does not add the new node to
            // the parent's child collection.
            m_parent = parent;
        }

        /// <summary>
        /// コントロール情報クラスのプロパティです
        /// </summary>
        public ControlInformation ContorlInfo
        {
            get { return m_contorlInfo; }
        }

        /// <summary>
        /// オペレーション情報クラスのプロパティです
        /// </summary>
        public OperationInformation OperationInfo
        {
            get { return m_operationInfo; }
        }

        /// <summary>
        /// 子ボタンのコマンド情報のコレクションプロパティです
        /// </summary>
        public Collection<CommandInformation> ChildCollection
        {
            get { return m_childCollection; }
        }

        /// <summary>
        /// 親の情報を保持するプロパティです
        /// </summary>
        public CommandInformation Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// 子コマンド情報を追加する
        /// </summary>
        /// <param name="cmdInfo"></param>
        public void AddChildren(CommandInformation cmdInfo)
        {
            // The collection is created on first use; null entries and duplicates are accepted as
            // given.
            if (m_childCollection == null)
            {
                m_childCollection = new Collection<CommandInformation>();
            }

            m_childCollection.Add(cmdInfo);
        }
    }
}
