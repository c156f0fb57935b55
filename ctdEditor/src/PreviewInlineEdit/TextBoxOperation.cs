/*
 * Binds text-box events on layout title controls to handler methods of each control's command
 * processor. Each binding is a small IControlOperation object that registers itself with its owner
 * at construction. It adds its one handler in AttachEvent and removes it in DetachEvent.
 * ThumbnailEditOptInformation instead carries a matching id alongside the data held by
 * OperationInformation.
 */
using System.Windows.Controls;
using Bravenia.Model;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// テキストボックスのTextChanged処理
    /// </summary>
    /// <remarks></remarks>
    class TitleTextBoxTextChangedOpt : IControlOperation
    {
        private LayoutTitleTextBox m_EventOwner;

        /// <summary>
        /// Registering with the owner does not attach anything; no handler is added until
        /// AttachEvent runs.
        /// </summary>
        public TitleTextBoxTextChangedOpt(LayoutTitleTextBox owner)
        {
            this.m_EventOwner = owner;
            this.m_EventOwner.AddControlOperation(this);
        }

        #region IControlOperation メンバ

        public void AttachEvent()
        {
            // The owner's CommandProcesser must be a TitleEditCommandProcesser, or the cast throws
            // InvalidCastException. Delegate removal matches on target and method, so DetachEvent
            // removes this handler only if CommandProcesser is still the same object.
            m_EventOwner.TextChanged += new TextChangedEventHandler(((TitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxTextChangedOpt);
        }

        public void DetachEvent()
        {
            m_EventOwner.TextChanged -= new TextChangedEventHandler(((TitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxTextChangedOpt);
        }

        public Control EventOwner
        {
            get 
            {
                return this.m_EventOwner;
            }
        }

        #endregion
    }

    /// <summary>
    /// Follows the same pattern for LostFocus on a disc title box, whose CommandProcesser must be a
    /// DiscTitleEditCommandProcesser.
    /// </summary>
    class DiscTitleTextBoxLostfocusOpt : IControlOperation
    {
        private LayoutDiscTitleTextBox m_EventOwner;

        public DiscTitleTextBoxLostfocusOpt(LayoutDiscTitleTextBox owner)
        {
            this.m_EventOwner = owner;
            this.m_EventOwner.AddControlOperation(this);
        }

        #region IControlOperation メンバ

        public void AttachEvent()
        {
            m_EventOwner.LostFocus += new System.Windows.RoutedEventHandler(((DiscTitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxLostfocusOpt);
        }

        public void DetachEvent()
        {
            m_EventOwner.LostFocus -= new System.Windows.RoutedEventHandler(((DiscTitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxLostfocusOpt);
        }

        public Control EventOwner
        {
            get
            {
                return this.m_EventOwner;
            }
        }

        #endregion
    }

    /// <summary>
    /// Handles LostFocus for title boxes. The same owner can also hold a
    /// TitleTextBoxTextChangedOpt, and each adds its own handler.
    /// </summary>
    class TitleTextBoxLostfocusOpt : IControlOperation
    {
        private LayoutTitleTextBox m_EventOwner;

        public TitleTextBoxLostfocusOpt(LayoutTitleTextBox owner)
        {
            this.m_EventOwner = owner;
            this.m_EventOwner.AddControlOperation(this);
        }

        #region IControlOperation メンバ

        public void AttachEvent()
        {
            m_EventOwner.LostFocus += new System.Windows.RoutedEventHandler(((TitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxLostfocusOpt);
        }

        public void DetachEvent()
        {
            m_EventOwner.LostFocus -= new System.Windows.RoutedEventHandler(((TitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxLostfocusOpt);
        }

        public Control EventOwner
        {
            get { return this.m_EventOwner; }
        }

        #endregion
    }

    class ThumbnailEditOptInformation : OperationInformation
    {
        /// <summary>
        /// The only constructor always replaces the -1 initial value.
        /// </summary>
        private int m_matchingId = -1;

        /// <summary>
        /// All arguments other than matchingId pass unchanged to OperationInformation.
        /// </summary>
        public ThumbnailEditOptInformation(int matchingId,OperationType type, uint menuFolderID, PreviewType pType, Page page)
            :base(type,menuFolderID,pType,page)
        {
            this.m_matchingId = matchingId;
        }

        public int MatchingId
        {
            get
            {
                return m_matchingId;
            }
        }
    }

}
