namespace Bravenia.UI.Base.PreviewInlineEdit
{
    using System.Windows.Controls;

    /// <summary>
    /// this class involves AddPreviewMouseLeftButtonDownEvent operation logic for title textbox
    /// </summary>
    internal class TitleTextBoxPreMLBtnDownOpt : IControlOperation
    {
        #region Field
        /// <summary>
        /// Storage message source of event
        /// </summary>
        private LayoutTitleTextBox m_EventOwner;
        #endregion

        #region Constructor
        /// <summary>
        /// Registers itself with the owner when constructed; the owner decides when AttachEvent and
        /// DetachEvent run.
        /// </summary>
        public TitleTextBoxPreMLBtnDownOpt(LayoutTitleTextBox owner)
        {
            this.m_EventOwner = owner;
            this.m_EventOwner.AddControlOperation(this);
        }
        #endregion

        #region Method
        /// <summary>
        /// implement AddPreviewMouseLeftButtonDownEvent opration logic
        /// </summary>
        public void AttachEvent()
        {
            // The owner's CommandProcesser must be a TitleEditCommandProcesser, or the cast
            // throws.
            this.m_EventOwner.PreviewMouseLeftButtonDown += ((TitleEditCommandProcesser)this.m_EventOwner.CommandProcesser).TBoxPreMLBtnDownOpt;
        }

        /// <summary>
        /// implement RemovePreviewMouseLeftButtonDownEvent opration logic
        /// </summary>
        public void DetachEvent()
        {
            // Must cast to the same processer type as AttachEvent so that the same handler is
            // removed.
            this.m_EventOwner.PreviewMouseLeftButtonDown -= ((TitleEditCommandProcesser)this.m_EventOwner.CommandProcesser).TBoxPreMLBtnDownOpt;
        }
        #endregion

        #region Proerties
        /// <summary>
        /// IControlOperation interface implementation, get event owner
        /// </summary>
        public Control EventOwner
        {
            get
            {
                return this.m_EventOwner;
            }
        }
        #endregion
    }
}
