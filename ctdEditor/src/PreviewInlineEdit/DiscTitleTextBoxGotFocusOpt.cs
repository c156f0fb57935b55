/*
 * Adds itself to a disc title text box's control operations when constructed. When attached, it
 * routes that box's GotFocus event to the TBoxGotFocusOpt handler of the box's command processer,
 * cast to DiscTitleEditCommandProcesser.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// DiscTitleTextBoxGotFocusOpt
    /// </summary>
    internal class DiscTitleTextBoxGotFocusOpt : IControlOperation
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="owner"></param>
        public DiscTitleTextBoxGotFocusOpt(LayoutDiscTitleTextBox owner)
        {
            m_EventOwner = owner;
            m_EventOwner.AddControlOperation(this);
        }

        #region IControlOperation メンバ

        /// <summary>
        /// AttachEvent
        /// </summary>
        public void AttachEvent()
        {
            // The owner's CommandProcesser has to be a non-null DiscTitleEditCommandProcesser when
            // this runs, or creating the handler throws.
            m_EventOwner.GotFocus += new RoutedEventHandler(((DiscTitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxGotFocusOpt);
        }

        /// <summary>
        /// DetachEvent
        /// </summary>
        public void DetachEvent()
        {
            // Removal builds a new delegate, which matches the attached one only while
            // CommandProcesser still returns the same processer object.
            m_EventOwner.GotFocus -= new RoutedEventHandler(((DiscTitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxGotFocusOpt);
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
        private LayoutDiscTitleTextBox m_EventOwner = null;
    }
}
