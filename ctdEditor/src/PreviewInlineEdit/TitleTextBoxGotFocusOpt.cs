using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// TitleTextBoxGotFocusOpt
    /// </summary>
    internal class TitleTextBoxGotFocusOpt : IControlOperation
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="owner"></param>
        public TitleTextBoxGotFocusOpt(LayoutTitleTextBox owner)
        {
            // Registers with the owner at construction; the owner then calls AttachEvent and
            // DetachEvent.
            m_EventOwner = owner;
            m_EventOwner.AddControlOperation(this);
        }

        #region IControlOperation メンバ

        /// <summary>
        /// AttachEvent
        /// </summary>
        public void AttachEvent()
        {
            // The owner's CommandProcesser must be a TitleEditCommandProcesser, or the cast
            // throws.
            m_EventOwner.GotFocus += new RoutedEventHandler(((TitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxGotFocusOpt);
        }

        /// <summary>
        /// DetachEvent
        /// </summary>
        public void DetachEvent()
        {
            // Removal relies on delegate equality with the same processor instance that was
            // attached.
            m_EventOwner.GotFocus -= new RoutedEventHandler(((TitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxGotFocusOpt);
        }

        /// <summary>
        /// イベントオーナーを取得する
        /// </summary>
        public Control EventOwner
        {
            get
            {
                return this.m_EventOwner;
            }
        }

        #endregion
        private LayoutTitleTextBox m_EventOwner = null;
    }
}
